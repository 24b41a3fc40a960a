#!/usr/bin/env bash
# Runs the tests: builds the pty shim of the device stand-in, preloads it (Mono's SerialPort needs it
# to open a pty), then `dotnet test` under Mono. Without a DISPLAY it starts Xvfb and a window
# manager itself. Exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")/.."
mkdir -p stubs/bin
gcc -shared -fPIC -o stubs/bin/libptyserial.so stubs/ptyserial.c -ldl
if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:57
    Xvfb "$DISPLAY" -screen 0 1280x1024x24 >/dev/null 2>&1 &
    sleep 1
fi
# dialogs and File/close need an active window, which a window manager gives
matchbox-window-manager -use_titlebar no >/dev/null 2>&1 &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
sleep 1
# a test that hangs (a dialog nobody answers) ends the run as failed after 5 minutes
LD_PRELOAD="$PWD/stubs/bin/libptyserial.so" dotnet test tests/TeldaVik.Tests --blame-hang-timeout 5m --blame-hang-dump-type none
