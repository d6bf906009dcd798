#!/usr/bin/env bash
# Starts the outside-server stand-in on 127.0.0.1:18080 (the port example/appsettings.json names),
# runs the example with the given arguments through it, and stops it after.
#   bash example/run.sh --practice 6f1c2a9e-4b3d-4e8a-9c1f-2d7e5b8a0c11 --to ann@patients.example --name Ann
set -euo pipefail
cd "$(dirname "$0")/.."
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
dotnet build example/Example.csproj -v quiet -nologo > /dev/null
dotnet build stubs/Servers/Servers.csproj -v quiet -nologo > /dev/null

source stubs/Servers/start.sh 18080
cd example
DOTNET_ENVIRONMENT=Development HTTPS_PROXY=http://127.0.0.1:18080 NO_PROXY=127.0.0.1,localhost \
	SSL_CERT_FILE="$STANDIN_BUNDLE" AWS_CA_BUNDLE="$STANDIN_BUNDLE" dotnet bin/Debug/net10.0/Example.dll "$@"
