#!/usr/bin/env bash
# The start command. Builds the app and the school API stand-in, starts the stand-in on
# 127.0.0.1:5080, runs the app on this console with its requests sent there through an HTTP proxy
# setting, and stops the stand-in when the app ends.
set -euo pipefail
cd "$(dirname "$0")/.."
log="${TMPDIR:-/tmp}/schoolapi.log"
for project in stubs/SchoolApi src; do
  dotnet build "$project" --nologo -v q >"$log" 2>&1 || { cat "$log" >&2; exit 1; }
done
dotnet stubs/SchoolApi/bin/Debug/net10.0/SchoolApi.dll --urls http://127.0.0.1:5080 >"$log" 2>&1 &
server=$!
trap 'kill "$server" 2>/dev/null' EXIT
for _ in $(seq 100); do
  (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null && break
  kill -0 "$server" 2>/dev/null || { cat "$log" >&2; exit 1; }
  sleep 0.2
done
http_proxy=http://127.0.0.1:5080 dotnet src/bin/Debug/net10.0/MySchoolApp.dll
