#!/bin/bash
# The test command: builds the site, starts a copy of it on http://127.0.0.1:$PORT (default 8090)
# with a fresh database made from schema.sql and the first admin (admin/admin) made as the README says,
# runs tests/ against it, and stops it.
set -e
cd "$(dirname "$0")"
export PORT=${PORT:-8090}
dotnet build src
site=$(mktemp -d)
cp -r src/. "$site"
rm -f "$site/App_Data/pharmacy.db"
sqlite3 "$site/App_Data/pharmacy.db" < src/App_Data/schema.sql
sqlite3 "$site/App_Data/pharmacy.db" "INSERT INTO Users (name, password, email, num, address, type) VALUES ('admin', 'admin', 'admin@localhost', '-', '-', 'Admin');"
WEBROOT=$site ./start.sh > "$site.log" 2>&1 &
server=$!
trap 'kill $server; rm -rf "$site" "$site.log"' EXIT
for i in $(seq 60); do curl -sf -o /dev/null "http://127.0.0.1:$PORT/Home/Checkuser" && break; sleep 2; done
PHARMACY_DB=$site/App_Data/pharmacy.db SITE_URL=http://127.0.0.1:$PORT dotnet test tests || { tail -n 40 "$site.log"; exit 1; }
