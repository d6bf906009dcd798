#!/usr/bin/env bash
# Starts the outside-server stand-in on 127.0.0.1:18080 (the port example/appsettings.json names),
# runs the example with the given arguments through it, and stops it after.
#   bash example/run.sh --practice 6f1c2a9e-4b3d-4e8a-9c1f-2d7e5b8a0c11 --to ann@patients.example --name Ann
set -euo pipefail
cd "$(dirname "$0")/.."
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
dotnet build stubs/Servers/Servers.csproj -v quiet -nologo > /dev/null
dotnet build example/Example.csproj -v quiet -nologo > /dev/null

state=$(mktemp -d)
dotnet stubs/Servers/bin/Debug/net10.0/StandInServers.dll --port 18080 --state-dir "$state" > "$state/log" 2>&1 &
standin=$!
trap 'kill $standin 2>/dev/null || true; rm -rf "$state"' EXIT
for _ in $(seq 1 100); do [ -s "$state/port" ] && break; sleep 0.1; done
[ -s "$state/port" ] || { cat "$state/log"; echo "stand-in did not start"; exit 1; }
cat /etc/ssl/certs/ca-certificates.crt "$state/ca.pem" > "$state/bundle.pem"

cd example
DOTNET_ENVIRONMENT=Development HTTPS_PROXY=http://127.0.0.1:18080 NO_PROXY=127.0.0.1,localhost \
	SSL_CERT_FILE="$state/bundle.pem" AWS_CA_BUNDLE="$state/bundle.pem" dotnet bin/Debug/net10.0/Example.dll "$@"
