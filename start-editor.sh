#!/usr/bin/env bash
# Starts the editor under Mono with what it needs from stubs/: the Steam Web API stand-in,
# running and named in $HOME/NMSSE/settings.ini as [Steam] ApiUrl, and the user32 stand-in
# (libuser32.so, beside the exe). Build first with the README's test command.
# STEAM_API_PORT sets the stand-in's port (27080 by default).
set -eu
here=$(cd "$(dirname "$0")" && pwd)
port=${STEAM_API_PORT:-27080}
url="http://127.0.0.1:$port"
ini="$HOME/NMSSE/settings.ini"

mkdir -p "$(dirname "$ini")"
touch "$ini"
if grep -q '^ApiUrl' "$ini"; then
    sed -i "s|^ApiUrl.*|ApiUrl = $url|" "$ini"
else
    printf '\n[Steam]\nApiUrl = %s\n' "$url" >> "$ini"
fi

mono "$here/stubs/SteamWebApi/bin/Debug/net48/SteamWebApi.exe" "$port" &
steam=$!
trap 'kill $steam' EXIT
for _ in $(seq 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
    sleep 0.1
done

mono "$here/src/bin/Debug/net48/NoMansSaveEditor.exe"
