#!/bin/bash
# Stops the Office 365 stand-in started by start.sh (by the pid in state/o365.pid).
P=$(cd "$(dirname "$0")" && pwd)/state/o365.pid
[ -f "$P" ] && kill "$(cat "$P")" 2>/dev/null; rm -f "$P"; exit 0
