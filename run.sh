#!/usr/bin/env bash
# Starts the site: builds it, creates App_Data/ipo.db from db/ipo.sql when it is missing, and
# serves the web root (default: this repository; the tests pass a copy) on
# http://127.0.0.1:PORT/ (default 8080) with nginx in front of mono's FastCGI server on PORT+1.
# Usage: ./run.sh [PORT] [WEBROOT]. Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")"
port=${1:-8080}
root=$(cd "${2:-.}" && pwd)
run="$root/.run/$port"
dotnet build BidEntry.csproj -nologo -v q
mkdir -p "$root/App_Data" "$run"
[ -f "$root/App_Data/ipo.db" ] || sqlite3 "$root/App_Data/ipo.db" < db/ipo.sql
sed -e "s|@PORT@|$port|g; s|@FCGI_PORT@|$((port + 1))|g; s|@ROOT@|$root|g; s|@RUN@|$run|g" host/nginx.conf > "$run/nginx.conf"
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$((port + 1)) > "$run/fastcgi.log" 2>&1 &
fcgi=$!
nginx -c "$run/nginx.conf" -p "$run" &
web=$!
trap 'kill $web $fcgi 2>/dev/null' EXIT
trap 'exit 0' INT TERM
echo "Site: http://127.0.0.1:$port/IPO/frmIPOList.aspx"
wait
