#!/usr/bin/env bash
# Starts the web service stand-in (stubs/Server) on 127.0.0.1:5080 and the phone stand-in
# (stubs/PhoneHost) pointed at it; the server stops when the phone quits. PHONE_STORAGE (default
# ./phone) and SERVER_DATA (default ./server-data.json) keep their state between starts.
set -euo pipefail
cd "$(dirname "$0")"
for project in stubs/Server/Server.csproj stubs/PhoneHost/PhoneHost.csproj; do
    out=$(dotnet build $project --nologo -v q 2>&1) || { echo "$out"; exit 1; }
done
export PHONE_STORAGE="${PHONE_STORAGE:-$PWD/phone}" SERVER_DATA="${SERVER_DATA:-$PWD/server-data.json}"
# In a process group of its own, so that stopping it stops the server that dotnet run starts.
set -m
dotnet run --no-build --project stubs/Server -- --urls http://127.0.0.1:5080 > server.log 2>&1 &
server=$!
trap "kill -- -$server 2> /dev/null || true" EXIT
for i in $(seq 100); do
    (echo > /dev/tcp/127.0.0.1/5080) 2> /dev/null && break
    kill -0 $server 2> /dev/null || { cat server.log; exit 1; }
    sleep 0.2
done
GALVIZA_ENDPOINT=http://127.0.0.1:5080/app-endpoint.php dotnet run --no-build --project stubs/PhoneHost
