# Sourced by the stand-in scripts of stubs/ (written for this project, not part of the program).
# ini_set FILE SECTION KEY VALUE: sets KEY=VALUE in [SECTION] of an ini file (UTF-8, the layout
# src/IniFile.cs reads), creating the file, the section or the key when missing.
ini_set() {
    mkdir -p "$(dirname "$1")"
    touch "$1"
    awk -v s="$2" -v k="$3" -v v="$4" '
        function key_of(line) { sub(/[ \t]*=.*/, "", line); sub(/^[ \t]*/, "", line); return tolower(line) }
        /^[ \t]*\[.*\][ \t]*$/ {
            if (bent && !kesz) { print k "=" v; kesz = 1 }
            nev = $0; gsub(/^[ \t]*\[[ \t]*|[ \t]*\][ \t]*$/, "", nev)
            bent = (tolower(nev) == tolower(s)); print; next
        }
        bent && /=/ && key_of($0) == tolower(k) { if (!kesz) print k "=" v; kesz = 1; next }
        { print }
        END { if (!kesz) { if (!bent) print "[" s "]"; print k "=" v } }' "$1" > "$1.tmp" && mv "$1.tmp" "$1"
}

# ini_get FILE SECTION KEY: prints the value ("" when missing).
ini_get() {
    [ -f "$1" ] || return 0
    awk -v s="$2" -v k="$3" '
        /^[ \t]*\[.*\][ \t]*$/ { nev = $0; gsub(/^[ \t]*\[[ \t]*|[ \t]*\][ \t]*$/, "", nev); bent = (tolower(nev) == tolower(s)); next }
        bent && /=/ { kk = $0; sub(/[ \t]*=.*/, "", kk); sub(/^[ \t]*/, "", kk)
                      if (tolower(kk) == tolower(k)) { sub(/^[^=]*=[ \t]*/, ""); sub(/[ \t\r]*$/, ""); print; exit } }' "$1"
}
