#!/usr/bin/env bash
# Builds the game, starts the stub server on a free loopback port, runs the player with it as the
# game's HTTP proxy (commands from standard input), and stops the server when the player ends.
# Settings: CO_PLATFORM=windows, CO_DATA=<folder>, CO_OFFLINE=1, CO_GENUINE_FAIL=1, CO_VERSION,
# CO_PLAYER_NAME, STUB_SETTINGS=<settings file the stub serves>.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build player/Player.csproj -v q -nologo -clp:NoSummary >&2
dotnet build stubs/server/StubServer.csproj -v q -nologo -clp:NoSummary >&2
log=$(mktemp)
dotnet stubs/server/bin/Debug/net10.0/StubServer.dll --data data </dev/null >"$log" 2>/dev/null &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
until grep -q Listening "$log"; do sleep 0.1; done
export http_proxy="http://$(sed -n 's/Listening on //p' "$log")"
dotnet player/bin/Debug/net10.0/Player.dll
