#!/bin/bash
# START SCRIPT for local runs, written for this project (not part of the product). In one go it
#  1. runs the installer stand-in (stubs/install.sh <invoice root>),
#  2. points the program at this machine: galrarel.ini [param] teszt=1 (test endpoint),
#     tesztinterfesz=http://127.0.0.1:<port>, tcpszerver=127.0.0.1, ftpszerver=ftp://127.0.0.1
#     (the program's own defaults are written first when galrarel.ini does not exist yet),
#  3. optionally starts the 30-day demo the way Regisztral's Demo button does: with
#     GALRAREL_DEMO="<11-digit tax number>;<company name>;<e-mail>" and no demo or registration
#     started yet, it writes the same dnreg.ini [REGISTRY] default entry (the program's own
#     CipherUtility, dated the install day as Regisztral dates it) and reg.ini [alap] datum,
#     cegnev, email. Without it the first start opens Regisztral on the Xvfb display.
#  4. starts the NAV stand-in on 127.0.0.1:<port> (stubs/nav/navstub.txt) and the vendor's FTP
#     (stubs/vendor/ftp.py, port 21) and message server (stubs/vendor/tcp.sh, port 1024) stand-ins,
#     logging to $TMPDIR/galrarel-vendor-ftp.log and galrarel-vendor-tcp.log,
#  5. runs src/bin/Debug/net48/galrarel.exe under xvfb-run with the trayer system tray (Debian
#     has no stalonetray here), printing DISPLAY and XAUTHORITY for xdotool/import, and stops
#     the tray and the NAV stand-in when the program ends.
# Usage (repository root, after building src and stubs/nav): stubs/start.sh <invoice root> [port]
set -e
cd "$(dirname "$0")/.."
if [ -z "$1" ]; then echo "usage: $0 <invoice root> [port]" >&2; exit 2; fi
port=${2:-8089}
. stubs/ini.sh
stubs/install.sh "$1"

ini=${XDG_CONFIG_HOME:-$HOME/.config}/galrarel/ini/galrarel.ini
if [ ! -f "$ini" ]; then
    for kv in offlinedir=nav2016 ridprefix=RID confreq=20 invoicemax=100 proxy= proxyport= autinvq=1 jtendoperc=480 hibasjelent=0; do
        ini_set "$ini" param "${kv%%=*}" "${kv#*=}"
    done
fi
ini_set "$ini" param teszt 1
ini_set "$ini" param tesztinterfesz "http://127.0.0.1:$port"
ini_set "$ini" param tcpszerver 127.0.0.1
ini_set "$ini" param ftpszerver ftp://127.0.0.1

dnreg=/usr/share/galrarel/dnreg.ini
default=$(ini_get "$dnreg" REGISTRY default)
if [ -n "$GALRAREL_DEMO" ] && { [ -z "$default" ] || [ "$default" = 1 ]; }; then
    IFS=';' read -r tax nev email <<< "$GALRAREL_DEMO"
    map=$(ini_get "$dnreg" REGISTRY map)
    entry=$(csharp -r:src/bin/Debug/net48/galrarel.exe -e "print(galrarel.CipherUtility.Encrypt<System.Security.Cryptography.AesManaged>(\"adoszam|$tax|\" + new System.DateTime(1900, 1, 1).AddDays($map) + \"|$nev|$email\", \"ENCRYPTION_PASSWORD\", \"salt\"))")
    ini_set "$dnreg" REGISTRY default "$entry"
    reg=$(dirname "$ini")/reg.ini
    ini_set "$reg" alap datum "$(date -d "1900-01-01 + $map days" +%Y.%m.%d)"
    ini_set "$reg" alap cegnev "$nev"
    ini_set "$reg" alap email "$email"
fi

mono stubs/nav/bin/Debug/net48/navstub.exe "$port" stubs/nav/navstub.txt &
nav=$!
/usr/bin/python3 stubs/vendor/ftp.py 2> "${TMPDIR:-/tmp}/galrarel-vendor-ftp.log" &
ftp=$!
sh stubs/vendor/tcp.sh > "${TMPDIR:-/tmp}/galrarel-vendor-tcp.log" &
tcp=$!
trap 'kill $nav $ftp $tcp 2>/dev/null' EXIT
xvfb-run -a -s "-screen 0 1024x768x24" bash -c '
    echo "DISPLAY=$DISPLAY XAUTHORITY=$XAUTHORITY"
    trayer --edge top --align left --widthtype pixel --width 64 --heighttype pixel --height 24 --transparent false &
    tray=$!
    sleep 1
    mono src/bin/Debug/net48/galrarel.exe
    kill $tray'
