# Sourced by run-tests.sh and start.sh: builds the stand-ins and sets up this machine in place of
# Windows for one run. Exports DISPLAY (a new Xvfb when none is set), LD_LIBRARY_PATH (libuser32.so),
# PATH (explorer.exe), MONO_IOMAP, a throwaway MONO_REGISTRY_PATH and HOME (whose Mono store alone
# trusts the test signer), ProgramW6432 (holding the signed stand-in as
# BRIVERIA/TX Mascot/TX Mascot.exe), LAUNCHER_UNSIGNED_MASCOT (an unsigned copy) and
# LAUNCHER_UNTRUSTED_MASCOT (a copy whose signer's root only another store trusts).
stubs=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)

mkdir -p "$stubs/user32/bin"
gcc -shared -fPIC -O2 -Wall -o "$stubs/user32/bin/libuser32.so" "$stubs/user32/user32.c" -lX11 -lXRes || return 1
dotnet build -nologo -v q "$stubs/TXMascot/TXMascot.csproj" || return 1
dotnet build -nologo -v q "$stubs/explorer/explorer.csproj" || return 1
chmod +x "$stubs/explorer/bin/Debug/net48/explorer.exe"

stub_run=$(mktemp -d)
stub_cleanup() {
    [ -n "${stub_xvfb:-}" ] && kill "$stub_xvfb" 2>/dev/null
    rm -rf "$stub_run"
}
trap stub_cleanup EXIT

if [ -z "${DISPLAY:-}" ]; then
    n=90
    while [ -e "/tmp/.X$n-lock" ]; do n=$((n + 1)); done
    Xvfb ":$n" -screen 0 1024x768x24 -nolisten tcp >/dev/null 2>&1 &
    stub_xvfb=$!
    for _ in $(seq 100); do [ -S "/tmp/.X11-unix/X$n" ] && break; sleep 0.1; done
    export DISPLAY=":$n"
fi

export LD_LIBRARY_PATH="$stubs/user32/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export PATH="$stubs/explorer/bin/Debug/net48:$PATH"
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="$stub_run/registry"
export HOME="$stub_run/home"
export ProgramW6432="$stub_run/programs"
export LAUNCHER_UNSIGNED_MASCOT="$stub_run/unsigned/TX Mascot.exe"
export LAUNCHER_UNTRUSTED_MASCOT="$stub_run/untrusted/TX Mascot.exe"
mkdir -p "$MONO_REGISTRY_PATH" "$HOME" "$ProgramW6432/BRIVERIA/TX Mascot" "$stub_run/unsigned" "$stub_run/untrusted"
cp "$stubs/TXMascot/bin/Debug/net48/TX Mascot.exe" "$LAUNCHER_UNSIGNED_MASCOT"
"$stubs/sign.sh" "$LAUNCHER_UNSIGNED_MASCOT" "$ProgramW6432/BRIVERIA/TX Mascot/TX Mascot.exe" || return 1
HOME="$stub_run/untrusted" "$stubs/sign.sh" "$LAUNCHER_UNSIGNED_MASCOT" "$LAUNCHER_UNTRUSTED_MASCOT" || return 1
