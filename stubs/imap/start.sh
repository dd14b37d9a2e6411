#!/bin/bash
# Starts Debian's dovecot (package dovecot-imapd) as the IMAP stand-in: dovecot.conf beside this script, filled in,
# plain IMAP on 127.0.0.1:143, state, log and mail under $IMAPSTUB_DIR (default /tmp/imapstub). Users are the
# user:password lines of the users file here plus any user:password arguments; run it again (running or not)
# to add users, as dovecot rereads its passwd file. As root the mail belongs to nobody.
set -e
D=$(cd "$(dirname "$0")" && pwd); S=${IMAPSTUB_DIR:-/tmp/imapstub}
if [ "$(id -u)" = 0 ]; then U=nobody; I=dovecot; L=dovenull; else U=$(id -un); I=$U; L=$U; fi
G=$(id -gn "$U")
mkdir -p "$S/mail" "$S/run" "$S/state"; chown "$U:$G" "$S/mail"
sed -e "s#@DIR@#$S#g; s/@USER@/$U/g; s/@GROUP@/$G/g; s/@INTERNAL@/$I/g; s/@LOGIN@/$L/g" "$D/dovecot.conf" > "$S/dovecot.conf"
{ sed 's/:{PLAIN}/:/' "$S/users.passwd" 2>/dev/null || true; cat "$D/users"; printf '%s\n' "$@"; } |
  awk -F: 'NF>1 { if (!($1 in p)) o[n++]=$1; p[$1]=$2 } END { for (i=0;i<n;i++) print o[i]":{PLAIN}"p[o[i]] }' > "$S/users.tmp"
mv "$S/users.tmp" "$S/users.passwd"
if [ -f "$S/run/master.pid" ] && kill -0 "$(cat "$S/run/master.pid")" 2>/dev/null; then echo "dovecot stand-in already running"; exit 0; fi
# Debian's own dovecot service, where the package install started it, holds port 143: stop it first.
(echo > /dev/tcp/127.0.0.1/143) 2>/dev/null && { service dovecot stop || /etc/init.d/dovecot stop; } >/dev/null 2>&1 || true
dovecot -c "$S/dovecot.conf"
for i in $(seq 1 50); do
  (echo > /dev/tcp/127.0.0.1/143) 2>/dev/null && { echo "dovecot stand-in started on 127.0.0.1:143 ($S)"; exit 0; }
  sleep 0.2
done
echo "dovecot stand-in did not start; see $S/dovecot.log" >&2; tail -5 "$S/dovecot.log" >&2; exit 1
