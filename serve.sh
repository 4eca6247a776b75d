#!/usr/bin/env bash
# Serves a built web root at http://127.0.0.1:<port>/ through fastcgi-mono-server4 behind nginx,
# until stopped. Usage: serve.sh [web root, default src] [port, default 8080]
# The server runs in the folder above the web root, where Web.config's dir (logs/) is created.
set -e
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "${1:-$here/src}" && pwd)
port=${2:-8080}
run=$(mktemp -d)
cd "$root/.."
mkdir -p logs
sed -e "s|@ROOT@|$root|g" -e "s|@PORT@|$port|g" -e "s|@RUN@|$run|g" "$here/nginx.conf" > "$run/nginx.conf"
fastcgi-mono-server4 --applications=/:"$root" --socket=unix --filename="$run/fastcgi.socket" &
trap 'kill $! 2>/dev/null; rm -rf "$run"' EXIT
# nginx's workers run as the starting user, so that they may use the server's socket.
[ "$(id -u)" != 0 ] || user='user root;'
nginx -c "$run/nginx.conf" -g "daemon off; $user"
