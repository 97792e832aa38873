#!/bin/bash
# INSTALLER STAND-IN, written for this project: it is not the product's setup program. It does
# what that missing setup program does before the first start of galrarel.exe under Mono:
#  - <CommonApplicationData>/galrarel/dnreg.ini [REGISTRY] (Mono: /usr/share/galrarel/dnreg.ini)
#      run = the invoice root (argument 1, stored ending in '/')
#      map = the install day as days since 1900-01-01 (kept when already set: a re-run is no new install)
#  - .NET 4.x in Mono's registry, which Form1.isdotnet45() reads from
#    HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client and ...\Full (value Release, int):
#    ${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/microsoft/net framework setup/ndp/v4/{client,full}/values.xml
# Usage: stubs/install.sh <invoice root>
set -e
if [ -z "$1" ]; then echo "usage: $0 <invoice root>" >&2; exit 2; fi
. "$(dirname "$0")/ini.sh"

root=$(realpath -m "$1")/
mkdir -p "$root"

dnreg=/usr/share/galrarel/dnreg.ini
ini_set "$dnreg" REGISTRY run "$root"
if [ -z "$(ini_get "$dnreg" REGISTRY map)" ]; then
    ini_set "$dnreg" REGISTRY map $(( ( $(date -u -d "$(date +%F)" +%s) - $(date -u -d 1900-01-01 +%s) ) / 86400 ))
fi

reg="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/microsoft/net framework setup/ndp/v4"
for k in client full; do
    mkdir -p "$reg/$k"
    printf '<values>\n<value name="Release"\ntype="int">528040</value>\n</values>\n' > "$reg/$k/values.xml"
done
echo "installed: $dnreg (run=$root), .NET 4.8 Release 528040 in $reg"
