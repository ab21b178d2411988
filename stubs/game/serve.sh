#!/bin/sh
# Stand-in for the game download server: builds RD_GAME.zip (the game client stand-in as RD_MTA/Multi Theft Auto.exe,
# and RD_GTA with one placeholder file) and serves it over HTTP on port 80 of this machine.
set -e
dir=$(mktemp -d)
mkdir "$dir/RD_MTA" "$dir/RD_GTA" "$dir/www"
mcs -out:"$dir/RD_MTA/Multi Theft Auto.exe" "$(dirname "$0")/client.cs"
echo placeholder > "$dir/RD_GTA/placeholder.txt"
(cd "$dir" && python3 -m zipfile -c www/RD_GAME.zip RD_MTA RD_GTA)
exec python3 -m http.server 80 --bind 127.0.0.1 --directory "$dir/www"
