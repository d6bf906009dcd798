#!/usr/bin/env bash
# Builds the solution, starts the outside-server stand-in, and runs every test through it.
set -euo pipefail
cd "$(dirname "$0")"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
dotnet build GodsEye.slnx

state=$(mktemp -d)
dotnet stubs/Servers/bin/Debug/net10.0/StandInServers.dll --port 0 --state-dir "$state" > "$state/log" 2>&1 &
standin=$!
trap 'kill $standin 2>/dev/null || true; rm -rf "$state"' EXIT
for _ in $(seq 1 100); do [ -s "$state/port" ] && break; sleep 0.1; done
[ -s "$state/port" ] || { cat "$state/log"; echo "stand-in did not start"; exit 1; }
port=$(cat "$state/port")
cat /etc/ssl/certs/ca-certificates.crt "$state/ca.pem" > "$state/bundle.pem"

STANDIN_URL="http://127.0.0.1:$port" HTTPS_PROXY="http://127.0.0.1:$port" NO_PROXY=127.0.0.1,localhost \
	SSL_CERT_FILE="$state/bundle.pem" AWS_CA_BUNDLE="$state/bundle.pem" dotnet test GodsEye.slnx --no-build
