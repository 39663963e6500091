#!/usr/bin/env bash
# Starts the launcher against the stand-ins of stubs/: builds, lays the launcher out in run/launcher,
# puts the dashboard and launcher zips into run/releases, serves them on 127.0.0.1:8091 and runs the
# launcher with controller files in run/devices. Under xvfb-run when no DISPLAY is set.
set -euo pipefail
[ -n "${DISPLAY:-}" ] || exec xvfb-run -a "$0" "$@"
root="$(cd "$(dirname "$0")/.." && pwd)"
run="$root/run"
cd "$root"

dotnet build launcher.slnx
version=$(dotnet msbuild src/launcher.csproj -getProperty:Version)
mkdir -p "$run/launcher" "$run/releases" "$run/devices"
cp -r src/bin/Debug/net48/. "$run/launcher/"
rm -f "$run/releases/dashboard-1.0.0.zip" "$run/releases/launcher-$version.zip"
(cd stubs/dashboard/bin/Debug/net48 && zip -qr "$run/releases/dashboard-1.0.0.zip" .)
(cd src/bin/Debug/net48 && zip -qr "$run/releases/launcher-$version.zip" .)

mono stubs/version-server/bin/Debug/net48/version-server.exe "$run/releases" 8091 &
trap 'kill $!' EXIT

cd "$run/launcher"
LAUNCHER_VERSION_URL=http://127.0.0.1:8091/game/launcher/version DIRECTINPUT_DEVICES="$run/devices" \
    mono iracing-dashboard-launcher.exe
# After a self-update the updater starts the launcher again: wait for that one too.
while pgrep -f "$run/launcher/iracing-dashboard-launcher.exe" >/dev/null; do sleep 1; done
