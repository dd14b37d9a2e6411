#!/bin/bash
# Starts the Office 365 stand-in (o365.py: Graph REST, sign-in, EWS) on 127.0.0.1:443. Makes a local CA and a
# certificate for the three Microsoft host names once (into state/), points those names at this machine in
# /etc/hosts, trusts the CA for the system and for Mono, starts the server in the background (pid and log in
# state/) and waits until it answers. Data folder: $O365_DATA or stubs/o365/data.
set -e
D=$(cd "$(dirname "$0")" && pwd); S=$D/state; H="graph.microsoft.com login.microsoftonline.com outlook.office365.com"
mkdir -p "$S"
if [ -f "$S/o365.pid" ] && kill -0 "$(cat "$S/o365.pid")" 2>/dev/null; then echo "o365 stand-in already running"; exit 0; fi
if [ ! -f "$S/server.crt" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -sha256 -subj "/CN=Office 365 Stand-in CA" -keyout "$S/ca.key" -out "$S/ca.crt" \
    -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
  openssl req -newkey rsa:2048 -nodes -subj "/CN=outlook.office365.com" -keyout "$S/server.key" -out "$S/server.csr" 2>/dev/null
  printf 'subjectAltName=DNS:%s,DNS:%s,DNS:%s\nextendedKeyUsage=serverAuth\nkeyUsage=critical,digitalSignature,keyEncipherment\n' $H > "$S/ext.cnf"
  openssl x509 -req -in "$S/server.csr" -CA "$S/ca.crt" -CAkey "$S/ca.key" -CAcreateserial -days 825 -sha256 -extfile "$S/ext.cnf" -out "$S/server.crt" 2>/dev/null
fi
for h in $H; do grep -qE "^127\.0\.0\.1\s.*\b$h\b" /etc/hosts || echo "127.0.0.1 $h" >> /etc/hosts; done
if ! cmp -s "$S/ca.crt" /usr/local/share/ca-certificates/o365-standin.crt; then
  cp "$S/ca.crt" /usr/local/share/ca-certificates/o365-standin.crt
  update-ca-certificates >/dev/null 2>&1
  cert-sync --quiet /etc/ssl/certs/ca-certificates.crt >/dev/null
fi
nohup python3 "$D/o365.py" --cert "$S/server.crt" --key "$S/server.key" "$@" >>"$S/o365.log" 2>&1 &
echo $! > "$S/o365.pid"
for i in $(seq 1 50); do
  curl -sf -o /dev/null "https://login.microsoftonline.com/common/discovery/instance?api-version=1.1" && { echo "o365 stand-in started (pid $(cat "$S/o365.pid"))"; exit 0; }
  kill -0 "$(cat "$S/o365.pid")" 2>/dev/null || break
  sleep 0.2
done
echo "o365 stand-in did not start; see $S/o365.log" >&2; tail -5 "$S/o365.log" >&2; exit 1
