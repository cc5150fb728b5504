#!/usr/bin/env bash
# Builds everything and runs all tests under Mono (windows under Xvfb), with the stand-ins started for the
# run and stopped after.
set -euo pipefail
cd "$(dirname "$0")"
TOP=$(pwd)
export MONO_IOMAP=all
export POS_PORT=${POS_PORT:-18080}
export MYSQL_PORT=${MYSQL_PORT:-13306}
RUN=$(mktemp -d)
export RUN
PIDS=()
cleanup() {
    for p in "${PIDS[@]:-}"; do [ -n "$p" ] && kill "$p" 2>/dev/null || true; done
    wait 2>/dev/null || true
    rm -rf "$RUN"
}
trap cleanup EXIT

dotnet build RestTest.slnx -nologo -v q -clp:ErrorsOnly
OUT=tests/bin/Debug/net48

# --- spooler stand-in (stubs/winspool) ---

# --- serial line stand-in (stubs/serial) ---

# --- data server and GUS stand-in (stubs/Servers) ---
mono stubs/Servers/bin/Debug/net48/Servers.exe "$POS_PORT" tests/data/pos-seed.json > "$RUN/servers.log" 2>&1 &
PIDS+=($!)
export POS_SERVER=http://127.0.0.1:$POS_PORT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$POS_PORT) 2>/dev/null && break; sleep 0.2; done

# --- MariaDB ---

# --- fiscal printer stand-in ---
export OICFP_JOURNAL="$RUN/oicfp-journal.txt"

# --- tests ---
set +e
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
    "$OUT/Tests.dll" -parallel none -noshadow -xml "$RUN/results.xml"
rc=$?
set -e
python3 - "$RUN/results.xml" <<'PY' || true
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print("Tests: %s passed, %s failed, %s skipped" % (a.get("passed"), a.get("failed"), a.get("skipped")))
PY
exit $rc
