#!/usr/bin/env bash
# The start command: starts stubs/CherryServer, points the proxy at it, runs PhoneHost, stops the server.
set -euo pipefail
cd "$(dirname "$0")/../.."
dotnet build stubs/CherryServer/CherryServer.csproj -v q -nologo >/dev/null
dotnet build stubs/PhoneHost/PhoneHost.csproj -v q -nologo >/dev/null
fifo=$(mktemp -u); mkfifo "$fifo"; log=$(mktemp)
# the server keeps what clients change beside the app's isolated store, so both outlive a start
data="${XDG_DATA_HOME:-$HOME/.local/share}/CherryServer"
dotnet stubs/CherryServer/bin/Debug/net10.0/CherryServer.dll --data "$data" <"$fifo" >"$log" 2>&1 &
server=$!
exec 3>"$fifo"
trap 'exec 3>&-; wait $server 2>/dev/null; rm -f "$fifo" "$log"' EXIT
until grep -q "listening on" "$log"; do sleep 0.2; done
port=$(grep -o 'http://127.0.0.1:[0-9]*' "$log" | grep -o '[0-9]*$')
export http_proxy="http://127.0.0.1:$port" HTTP_PROXY="http://127.0.0.1:$port" no_proxy= NO_PROXY=
dotnet stubs/PhoneHost/bin/Debug/net10.0/PhoneHost.dll
