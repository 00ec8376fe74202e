#!/usr/bin/env bash
# Starts the server stand-in (stubs/Server) and the stand-in device (stubs/Device) with the app
# pointed at the server. The device reads its commands from standard input (see README).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Device/Device.csproj -nologo -v q >&2
dotnet build stubs/Server/Server.csproj -nologo -v q >&2
port=${SERVER_PORT:-5080}
SERVER_PORT=$port dotnet stubs/Server/bin/Debug/net10.0/Server.dll >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do
  (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break
  sleep 0.2
done
MIVETIX_API_URL=${MIVETIX_API_URL:-http://127.0.0.1:$port/Api} \
MIVETIX_HANDLER_API_URL=${MIVETIX_HANDLER_API_URL:-http://127.0.0.1:$port} \
  dotnet stubs/Device/bin/Debug/net10.0/GarsaLix.Device.dll
