#!/usr/bin/env bash
# Builds the program and its tests, runs the tests with Mono under Xvfb; the last line is "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/nav/navstub.csproj -nologo -v q || exit 1
dotnet build tests/galrarel.Tests/galrarel.Tests.csproj -nologo -v q || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=$(mktemp -d)
xvfb-run -a mono "$runner" tests/galrarel.Tests/bin/Debug/net48/galrarel.Tests.dll -noappdomain -xml "$out/r.xml" "$@"
rc=$?
python3 - "$out/r.xml" <<'PY' || exit 1
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print('%d passed, %d failed' % (int(a.get('passed')), int(a.get('failed')) + int(a.get('errors', 0))))
PY
exit $rc
