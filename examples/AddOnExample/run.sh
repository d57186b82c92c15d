#!/usr/bin/env bash
# Starts the licence and data server's stand-in (stubs/LicensingServer) in the background and runs
# the add-on's example against it. Usage: examples/AddOnExample/run.sh <product> <ticker or $index>...
# HOME is a temporary folder, so the default user data folder is $HOME/Documents/NinjaTrader 8/; a
# placeholder licence file there makes the check-in reach the server, which refuses it.
set -euo pipefail
cd "$(dirname "$0")/../.."
port=${SJ_PORT:-8787}

dotnet build -v q -nologo stubs/LicensingServer/LicensingServer.csproj >/dev/null
dotnet build -v q -nologo examples/AddOnExample/AddOnExample.csproj >/dev/null

export HOME DOTNET_CLI_HOME=$HOME
HOME=$(mktemp -d)
mkdir -p "$HOME/Documents/NinjaTrader 8"
printf placeholder-licence > "$HOME/Documents/NinjaTrader 8/ixtabex.license"

dotnet stubs/LicensingServer/bin/Debug/net10.0/LicensingServer.dll "$port" &
server=$!
trap 'kill $server 2>/dev/null; rm -rf "$HOME"' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done

SJ_SERVER=http://127.0.0.1:$port SJ_ROUTE_ADDRESS=127.0.0.1 \
	dotnet examples/AddOnExample/bin/Debug/net10.0/AddOnExample.dll "$@"
