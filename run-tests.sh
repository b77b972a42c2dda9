#!/usr/bin/env bash
# Builds the program, its tests and the stand-ins, then runs the tests under Mono.
set -uo pipefail
cd "$(dirname "$0")"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
dotnet build -nologo -v q tests/Launcher.Tests/Launcher.Tests.csproj || exit 1
source stubs/env.sh || exit 1
results="$stub_run/results.xml"
mono "$runner" tests/Launcher.Tests/bin/Debug/net48/Launcher.Tests.dll -noshadow -xml "$results"
rc=$?
rm -rf /usr/share/BRIVERIA/Launcher.Tests
grep -o '<assembly [^>]*>' "$results" | sed -E 's/.* passed="([0-9]+)" failed="([0-9]+)" skipped="([0-9]+)".*/\1 passed, \2 failed, \3 skipped/'
exit $rc
