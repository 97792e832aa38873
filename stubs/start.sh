#!/bin/bash
# START SCRIPT for local runs, written for this project (not part of the product). In one go it
#  1. runs the installer stand-in (stubs/install.sh <invoice root>),
#  2. points the program at this machine: galrarel.ini [param] teszt=1 (test endpoint),
#     tesztinterfesz=http://127.0.0.1:<port>, tcpszerver=127.0.0.1, ftpszerver=ftp://127.0.0.1
#     (the program's own defaults are written first when galrarel.ini does not exist yet),
#     and the passwords the program reads from there (smtpjelszo, cegsmtpjelszo,
#     uzenftpjelszo, regsmtpjelszo) with the placeholder values the code had,
#  3. writes no licence data: the first start opens Regisztral on the Xvfb display, and its Demo
#     button starts the 30-day demo,
#  4. starts the NAV stand-in on 127.0.0.1:<port> (stubs/nav/navstub.txt, keeping what it receives in
#     <invoice root>/navstub.xml, so each root keeps its own) and the vendor's FTP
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
ini_set "$ini" param smtpjelszo SMTP_PASSWORD
ini_set "$ini" param cegsmtpjelszo SMTP_PASSWORD
ini_set "$ini" param uzenftpjelszo FTP_PASSWORD_PLACEHOLDER
ini_set "$ini" param regsmtpjelszo SMTP_PASSWORD

mono stubs/nav/bin/Debug/net48/navstub.exe "$port" stubs/nav/navstub.txt "$(realpath -m "$1")/navstub.xml" &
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
