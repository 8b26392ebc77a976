#!/usr/bin/env bash
# Builds TallaRo and runs the service in the foreground under mono-service, with the stand-ins
# from stubs/ on the ports and with the key and token of src/Config.xml.
# Usage: bash start.sh RECORDS_FILE   (append SALE,... TOTAL,... TANK,... lines to it)
# Stop: kill $(cat src/bin/Debug/net48/LanraZo.lock) from another shell.
set -eu
cd "$(dirname "$0")"
records=$(realpath "${1:?usage: bash start.sh RECORDS_FILE}")
touch "$records"
dotnet build src/TallaRo.csproj
out=src/bin/Debug/net48
mkdir -p "$out/LogData"
ln -sf /usr/lib/mono/4.5/mono-service.exe "$out/mono-service.exe"
python3 stubs/galdevio.py 5010 KEY "$records" &
python3 stubs/cloud.py 5020 TOKEN &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
cd "$out"
MONO_IOMAP=all mono mono-service.exe -l:LanraZo.lock TallaRo.exe
