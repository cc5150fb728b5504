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
gcc -shared -fPIC -O2 -o "$RUN/libwinspool.Drv.so" stubs/winspool/winspool.c
for d in "$OUT" RestTest/bin/Debug/net48 examples/*/bin/Debug/net48; do
    if [ -d "$d" ]; then cp "$RUN/libwinspool.Drv.so" "$d/"; fi
done
export WINSPOOL_DIR=$RUN/spool
mkdir -p "$WINSPOOL_DIR"

# --- serial line stand-in (stubs/serial) ---
gcc -shared -fPIC -o "$RUN/libptyserial.so" stubs/serial/ptyserial.c -ldl
socat pty,raw,echo=0,link="$RUN/ttyWaga" pty,raw,echo=0,link="$RUN/ttyUrzadzenie" &
PIDS+=($!)
export SCALE_PORT="$RUN/ttyWaga" SCALE_DEVICE="$RUN/ttyUrzadzenie"
for i in $(seq 50); do [ -e "$SCALE_DEVICE" ] && break; sleep 0.1; done

# --- data server and GUS stand-in (stubs/Servers) ---
mono stubs/Servers/bin/Debug/net48/Servers.exe "$POS_PORT" tests/data/pos-seed.json > "$RUN/servers.log" 2>&1 &
PIDS+=($!)
export POS_SERVER=http://127.0.0.1:$POS_PORT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$POS_PORT) 2>/dev/null && break; sleep 0.2; done

# --- MariaDB ---
mariadb-install-db --no-defaults --datadir="$RUN/mysql" --user=root --skip-test-db >"$RUN/mysql-install.log" 2>&1
mariadbd --no-defaults --datadir="$RUN/mysql" --user=root --bind-address=127.0.0.1 --port="$MYSQL_PORT" \
    --socket="$RUN/mysql.sock" --pid-file="$RUN/mysql.pid" --skip-name-resolve \
    --old-mode=UTF8_IS_UTF8MB3,NO_NULL_COLLATION_IDS >"$RUN/mysql.log" 2>&1 &
PIDS+=($!)
for _ in $(seq 100); do
    mariadb-admin --no-defaults --socket="$RUN/mysql.sock" -uroot ping >/dev/null 2>&1 && break
    sleep 0.2
done
export MYSQL_DB=postest MYSQL_USER=postest MYSQL_PASSWORD=postest
mariadb --no-defaults --socket="$RUN/mysql.sock" -uroot -e "CREATE DATABASE $MYSQL_DB;
    CREATE USER '$MYSQL_USER'@'127.0.0.1' IDENTIFIED BY '$MYSQL_PASSWORD';
    GRANT ALL ON $MYSQL_DB.* TO '$MYSQL_USER'@'127.0.0.1';"

# --- fiscal printer stand-in ---
export OICFP_JOURNAL="$RUN/oicfp-journal.txt"

# --- tests ---
set +e
xvfb-run -a env LD_PRELOAD="$RUN/libptyserial.so" mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
    "$OUT/Tests.dll" -parallel none -noshadow -xml "$RUN/results.xml"
rc=$?
set -e
python3 - "$RUN/results.xml" <<'PY' || true
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print("Tests: %s passed, %s failed, %s skipped" % (a.get("passed"), a.get("failed"), a.get("skipped")))
PY
exit $rc
