#!/usr/bin/env bash
# Builds the solution, starts the outside-server stand-in, and runs every test through it.
set -euo pipefail
cd "$(dirname "$0")"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
dotnet build GodsEye.slnx

source stubs/Servers/start.sh 0
STANDIN_URL="http://127.0.0.1:$STANDIN_PORT" HTTPS_PROXY="http://127.0.0.1:$STANDIN_PORT" NO_PROXY=127.0.0.1,localhost \
	SSL_CERT_FILE="$STANDIN_BUNDLE" AWS_CA_BUNDLE="$STANDIN_BUNDLE" dotnet test GodsEye.slnx --no-build
