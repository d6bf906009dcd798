# Sourced by test.sh and example/run.sh from the repository root, after the build: starts the
# outside-server stand-in on 127.0.0.1, port $1 (0 picks a free one), and sets STANDIN_PORT and
# STANDIN_BUNDLE (the system CAs plus the stand-in's CA). It is stopped when the calling script exits.
standin_state=$(mktemp -d)
dotnet stubs/Servers/bin/Debug/net10.0/StandInServers.dll --port "${1:-0}" --state-dir "$standin_state" > "$standin_state/log" 2>&1 &
standin_pid=$!
trap 'kill $standin_pid 2>/dev/null || true; rm -rf "$standin_state"' EXIT
for _ in $(seq 1 100); do [ -s "$standin_state/port" ] && break; sleep 0.1; done
[ -s "$standin_state/port" ] || { cat "$standin_state/log"; echo "stand-in did not start"; exit 1; }
STANDIN_PORT=$(cat "$standin_state/port")
STANDIN_BUNDLE="$standin_state/bundle.pem"
cat /etc/ssl/certs/ca-certificates.crt "$standin_state/ca.pem" > "$STANDIN_BUNDLE"
