#!/usr/bin/env bash
# device.sh - starts the device stand-in for TeldaVik. Not part of TeldaVik and
# not a real device's software: a simulator (stubs/DeviceSim) plays an A341, A350, FU252 or FU210 on a
# pseudo-terminal pair, so the program can be used and tested without the device.
#
#   bash stubs/device.sh DEVICE PORT [--old-firmware] [--state FILE]
#
# DEVICE is A341, A350, FU252 or FU210. PORT is the name the program opens: under /dev as
# /dev/ttyUSB*, /dev/ttyACM* or /dev/ttyS* the program's "(auto)" search finds it; anywhere else
# (e.g. /tmp/ttyV0) type it into the port box. The script
#   1. builds the LD_PRELOAD shim stubs/bin/libptyserial.so (from stubs/ptyserial.c) and the simulator
#      stubs/bin/DeviceSim/ (from stubs/DeviceSim/) when missing or older than their sources;
#   2. starts `socat pty,raw,echo=0,link=PORT pty,raw,echo=0,link=PORT.dev` in the background;
#   3. runs the simulator on PORT.dev until it ends, Ctrl-C, or a SIGTERM to this script, and then
#      stops socat (the links go with it).
# Start the program with the shim preloaded, as printed below (Mono's SerialPort cannot open a pty
# without it).
set -u

usage() {
    echo "usage: bash stubs/device.sh DEVICE PORT [--old-firmware] [--state FILE]" >&2
    echo "  DEVICE: A341, A350, FU252 or FU210; PORT: e.g. /tmp/ttyV0 or /dev/ttyUSB9" >&2
    exit 2
}

[ $# -ge 2 ] || usage
DEVICE=$1
PORT=$2
shift 2
case "${DEVICE^^}" in
    A341|A350|FU252|FU210) ;;
    *) echo "device.sh: unknown device '$DEVICE'" >&2; usage ;;
esac
case "$PORT" in
    /*) ;;
    *) PORT="$PWD/$PORT" ;;
esac
DEVPORT="$PORT.dev"

STUBS=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
BIN="$STUBS/bin"
SHIM="$BIN/libptyserial.so"
SIMDIR="$BIN/DeviceSim"
SIMDLL="$SIMDIR/DeviceSim.dll"
export DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_SKIP_FIRST_TIME_EXPERIENCE=1

command -v socat >/dev/null || { echo "device.sh: socat is not installed (Debian package socat)" >&2; exit 1; }
command -v dotnet >/dev/null || { echo "device.sh: dotnet is not installed" >&2; exit 1; }

# --- build (one build at a time, when something is missing or older than its sources) ------------
mkdir -p "$BIN"
exec 9>"$BIN/.build.lock"
flock 9

if [ ! -f "$SHIM" ] || [ "$STUBS/ptyserial.c" -nt "$SHIM" ]; then
    echo "device.sh: building $SHIM" >&2
    gcc -shared -fPIC -o "$SHIM.tmp" "$STUBS/ptyserial.c" -ldl || { echo "device.sh: shim build failed" >&2; exit 1; }
    mv -f "$SHIM.tmp" "$SHIM"
fi

need_sim=0
if [ ! -f "$SIMDLL" ]; then
    need_sim=1
else
    for src in "$STUBS"/DeviceSim/*.cs "$STUBS"/DeviceSim/*.csproj; do
        [ "$src" -nt "$SIMDLL" ] && need_sim=1
    done
fi
if [ $need_sim = 1 ]; then
    echo "device.sh: building $SIMDIR" >&2
    if ! dotnet build "$STUBS/DeviceSim/DeviceSim.csproj" -c Release -o "$SIMDIR" -nologo -v q >"$BIN/build.log" 2>&1; then
        cat "$BIN/build.log" >&2
        echo "device.sh: simulator build failed" >&2
        exit 1
    fi
    touch "$SIMDLL"
fi
flock -u 9
exec 9>&-

# --- the pty pair ----------------------------------------------------------------------------------
for link in "$PORT" "$DEVPORT"; do
    if [ -L "$link" ]; then
        # A link left by an earlier run (its pty is gone, or it points at a pty nobody serves).
        rm -f "$link"
    elif [ -e "$link" ]; then
        echo "device.sh: $link exists and is not a link from an earlier run: not touching it" >&2
        exit 1
    fi
done
mkdir -p "$(dirname "$PORT")"

SOCAT_PID=""
SIM_PID=""
cleanup() {
    trap - EXIT INT TERM HUP
    if [ -n "$SIM_PID" ]; then kill "$SIM_PID" 2>/dev/null; fi
    if [ -n "$SOCAT_PID" ]; then kill "$SOCAT_PID" 2>/dev/null; fi
    [ -n "$SIM_PID" ] && wait "$SIM_PID" 2>/dev/null
    [ -n "$SOCAT_PID" ] && wait "$SOCAT_PID" 2>/dev/null
    # socat removes its links on a clean exit; a link left behind points at nothing.
    for link in "$PORT" "$DEVPORT"; do
        if [ -L "$link" ] && [ ! -e "$link" ]; then rm -f "$link"; fi
    done
}
on_signal() {
    cleanup
    exit "$1"
}
trap cleanup EXIT
trap 'on_signal 130' INT
trap 'on_signal 143' TERM
trap 'on_signal 129' HUP

socat pty,raw,echo=0,link="$PORT" pty,raw,echo=0,link="$DEVPORT" </dev/null &
SOCAT_PID=$!

for _ in $(seq 1 100); do
    [ -e "$PORT" ] && [ -e "$DEVPORT" ] && break
    kill -0 "$SOCAT_PID" 2>/dev/null || break
    sleep 0.05
done
if ! [ -e "$PORT" ] || ! [ -e "$DEVPORT" ]; then
    echo "device.sh: socat did not make $PORT and $DEVPORT" >&2
    exit 1
fi

echo "device.sh: $DEVICE stand-in on $PORT ($PORT -> $(readlink "$PORT"); the simulator uses $DEVPORT)"
case "$PORT" in
    /dev/ttyUSB*|/dev/ttyACM*|/dev/ttyS*)
        echo "device.sh: type $PORT into the port box (or leave \"(auto)\": SerialPort.GetPortNames lists it)" ;;
    *)
        echo "device.sh: type $PORT into the port box" ;;
esac
echo "device.sh: start the program with: LD_PRELOAD=$SHIM mono src/bin/<cfg>/net48/TeldaVik.exe"

# The simulator runs in the background so that a signal to this script reaches the traps at once;
# its output still goes to this script's stdout.
dotnet "$SIMDLL" "${DEVICE^^}" "$DEVPORT" "$@" </dev/null &
SIM_PID=$!
wait "$SIM_PID"
rc=$?
SIM_PID=""
exit $rc
