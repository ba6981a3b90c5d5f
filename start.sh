#!/bin/bash
# Starts the built site on http://127.0.0.1:$PORT (default 8080): fastcgi-mono-server4 behind nginx,
# both in the foreground; Ctrl-C ends both. WEBROOT (default src) is the folder served.
# A missing App_Data/pharmacy.db is made from App_Data/schema.sql.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGIPORT=${FCGIPORT:-$((PORT + 1))}
WEBROOT=$(realpath "${WEBROOT:-src}")
[ -f "$WEBROOT/App_Data/pharmacy.db" ] || sqlite3 "$WEBROOT/App_Data/pharmacy.db" < "$WEBROOT/App_Data/schema.sql"
RUN=$(mktemp -d)
sed -e "s|RUN|$RUN|g; s|FCGIPORT|$FCGIPORT|; s|PORT|$PORT|; s|WEBROOT|$WEBROOT|" nginx.conf > "$RUN/nginx.conf"
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$RUN"' EXIT
trap exit INT TERM
fastcgi-mono-server4 /applications=/:"$WEBROOT" /socket=tcp:127.0.0.1:$FCGIPORT &
nginx -c "$RUN/nginx.conf" &
echo "site: http://127.0.0.1:$PORT/"
wait -n
