#!/bin/sh
# Stand-in for the game download server: builds RD_GAME.zip (the game client stand-in as RD_MTA/Multi Theft Auto.exe,
# and RD_GTA with one placeholder file) and serves it over HTTPS on port 443 of this machine, with a certificate for
# cdn-host.example that it adds to this machine's trusted certificates (Mono's too).
set -e
dir=$(mktemp -d)
mkdir "$dir/RD_MTA" "$dir/RD_GTA" "$dir/www"
mcs -out:"$dir/RD_MTA/Multi Theft Auto.exe" "$(dirname "$0")/client.cs"
echo placeholder > "$dir/RD_GTA/placeholder.txt"
(cd "$dir" && python3 -m zipfile -c www/RD_GAME.zip RD_MTA RD_GTA)
openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=cdn-host.example -addext subjectAltName=DNS:cdn-host.example \
    -keyout "$dir/key.pem" -out /usr/local/share/ca-certificates/cdn-host.example.crt 2>/dev/null
update-ca-certificates >/dev/null 2>&1
cd "$dir/www"
exec python3 -c 'import http.server, ssl, sys
server = http.server.ThreadingHTTPServer(("127.0.0.1", 443), http.server.SimpleHTTPRequestHandler)
tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
tls.load_cert_chain("/usr/local/share/ca-certificates/cdn-host.example.crt", sys.argv[1])
server.socket = tls.wrap_socket(server.socket, server_side=True)
server.serve_forever()' "$dir/key.pem"
