#!/usr/bin/env bash
# Starts the stand-in game server beside the player, as README's start command; the player reads its
# commands (tap <path>, wait <seconds>, screen, type <path> <text>, open <link>, quit) from standard input.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.slnx -v q -clp:NoSummary >&2
port=${GAME_SERVER_PORT:-8686}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
export GAME_SERVER_URL=${GAME_SERVER_URL:-http://127.0.0.1:$port/}
export GAME_DATA_DIR=${GAME_DATA_DIR:-$PWD/save}
dotnet player/bin/Debug/net10.0/Player.dll
