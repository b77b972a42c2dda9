#!/usr/bin/env bash
# Builds Launcher.exe and the stand-ins, then starts it with them (see README).
# --relaunched sets the DeElevate flag first, as the elevated copy does before it relaunches.
set -uo pipefail
cd "$(dirname "$0")"
dotnet build -nologo -v q Launcher.csproj || exit 1
source stubs/env.sh || exit 1
if [ "${1:-}" = "--relaunched" ]; then
    key="$MONO_REGISTRY_PATH/LocalMachine/software/briveria/tx mascot"
    mkdir -p "$key"
    printf '<values>\n<value name="DeElevate"\ntype="string">True</value>\n</values>\n' > "$key/values.xml"
fi
folder="/usr/share/BRIVERIA/TX Mascot/Log/Installer"
# Root counts as admin and writes Launcher_<version>.log; other users write Launcher_<version>-u.log.
[ "$(id -u)" = 0 ] && pattern="Launcher_*[0-9].log" || pattern="Launcher_*-u.log"
before=$(cat "$folder"/$pattern 2>/dev/null | wc -l)
mono bin/Debug/net48/Launcher.exe
log=$(ls "$folder"/$pattern 2>/dev/null | head -n 1)
if [ -z "$log" ]; then
    echo "No log written: $folder must be writable for this user."
    exit 1
fi
echo "Log file: $log"
tail -n +$((before + 1)) "$log"
