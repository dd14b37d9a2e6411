#!/bin/bash
# Stops the dovecot stand-in started by start.sh.
S=${IMAPSTUB_DIR:-/tmp/imapstub}
[ -f "$S/dovecot.conf" ] && dovecot -c "$S/dovecot.conf" stop 2>/dev/null; exit 0
