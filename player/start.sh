#!/usr/bin/env bash
# The start: builds and starts the licence server and Edge server stand-ins on 127.0.0.1, then the player, whose console
# touchscreen reads this terminal (type "quit" to end). Usage: player/start.sh [SCENE], e.g. TestEdgeConnection.
# The stand-ins' output goes to player/bin/license-server.log and player/bin/edge-server.log; they stop with the player.
set -euo pipefail
cd "$(dirname "$0")/.."
for project in stubs/LicenseServer/LicenseServer.csproj stubs/EdgeServer/EdgeServer.csproj player/Player.csproj; do
  dotnet build "$project" -v q -nologo > /dev/null || { echo "Build of $project failed: dotnet build $project" >&2; exit 1; }
done
mono stubs/LicenseServer/bin/Debug/LicenseServer.exe > player/bin/license-server.log 2>&1 &
license=$!
mono stubs/EdgeServer/bin/Debug/EdgeServer.exe > player/bin/edge-server.log 2>&1 &
edge=$!
trap 'kill $license $edge 2> /dev/null' EXIT
sleep 1
mono player/bin/Debug/Player.exe "$@"
