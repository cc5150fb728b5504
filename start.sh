#!/usr/bin/env bash
# Starts RestTest with its stand-ins: the data server and GUS (stubs/Servers, on 127.0.0.1:18080, seeded
# from RestTest/start-seed.json), the print spooler (stubs/winspool: printer "Bonowa" is the folder
# $WINSPOOL_DIR/Bonowa) and the fiscal printer's journal ($OICFP_JOURNAL). The window opens on the X
# display $XDISPLAY (default :99), an Xvfb started here; e.g. DISPLAY=:99 import -window root shot.png.
set -euo pipefail
cd "$(dirname "$0")"
TOP=$(pwd)
export MONO_IOMAP=all
# the port of Settings.SerwerDanych and GusServer (user settings, default http://127.0.0.1:18080)
POS_PORT=18080
export WINSPOOL_DIR=${WINSPOOL_DIR:-$TOP/run/spool}
export OICFP_JOURNAL=${OICFP_JOURNAL:-$TOP/run/oicfp-journal.txt}
XDISPLAY=${XDISPLAY:-:99}
BIN=RestTest/bin/Debug/net48

dotnet build RestTest.slnx -nologo -v q -clp:ErrorsOnly
gcc -shared -fPIC -o "$BIN/libwinspool.Drv.so" stubs/winspool/winspool.c
mkdir -p "$TOP/run" "$WINSPOOL_DIR/Bonowa"
cp -n RestTest/dsZamowienia.xml "$BIN/"
# The user settings point the program at the stand-ins: Mono reads them from user.config in the folder named
# after the SHA-1 of the program's file:// address, under $XDG_DATA_HOME.
export XDG_DATA_HOME=$TOP/run/data
CFG=$XDG_DATA_HOME/RestTest/RestTest.exe_Url_$(printf 'file://%s' "$TOP/$BIN/RestTest.exe" | sha1sum | cut -c1-40)
mkdir -p "$CFG"
ustaw() { echo "<setting name=\"$1\" serializeAs=\"String\"><value>$2</value></setting>"; }
cat > "$CFG/user.config" <<EOF
<?xml version="1.0" encoding="utf-8"?>
<configuration>
  <configSections>
    <sectionGroup name="userSettings" type="System.Configuration.UserSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089">
      <section name="RestTest.Properties.Settings" type="System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" allowExeDefinition="MachineToLocalUser" requirePermission="false" />
    </sectionGroup>
  </configSections>
  <userSettings><RestTest.Properties.Settings>
    $(ustaw SerwerDanych "http://127.0.0.1:$POS_PORT")
    $(ustaw GusServer "http://127.0.0.1:$POS_PORT/wsBIR/UslugaBIRzewnPubl.svc")
    $(ustaw GusKey "klucz-lokalny")
  </RestTest.Properties.Settings></userSettings>
</configuration>
EOF

PIDS=()
trap 'kill "${PIDS[@]}" 2>/dev/null || true' EXIT
mono stubs/Servers/bin/Debug/net48/Servers.exe "$POS_PORT" RestTest/start-seed.json > "$TOP/run/servers.log" 2>&1 &
PIDS+=($!)
# the scale's serial line: a pty pair (run/ttyWaga for the program, run/ttyUrzadzenie the scale's side)
gcc -shared -fPIC -o "$TOP/run/libptyserial.so" stubs/serial/ptyserial.c -ldl
socat pty,raw,echo=0,link="$TOP/run/ttyWaga" pty,raw,echo=0,link="$TOP/run/ttyUrzadzenie" &
PIDS+=($!)
Xvfb "$XDISPLAY" -screen 0 1024x768x24 > "$TOP/run/xvfb.log" 2>&1 &
PIDS+=($!)
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$POS_PORT) 2>/dev/null && break; sleep 0.2; done
echo "RestTest on DISPLAY=$XDISPLAY; spooler $WINSPOOL_DIR; fiscal journal $OICFP_JOURNAL; data server http://127.0.0.1:$POS_PORT"
cd "$BIN"
DISPLAY=$XDISPLAY LD_PRELOAD="$TOP/run/libptyserial.so" mono RestTest.exe
