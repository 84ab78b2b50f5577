#!/usr/bin/env bash
# Restores, builds the whole solution and runs the tests under Mono; ends with 'N passed, N failed'.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
[ -n "${NO_RESTORE:-}" ] || dotnet restore Wordwall.sln -nologo -v:q
dotnet build Wordwall.sln --no-restore -nologo -v:q -clp:NoSummary
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472 | head -n 1)
out=tests/Wordwall.Tests/bin/Debug
rm -f "$out/results.xml"
set +e
mono "$runner/xunit.console.exe" "$out/Wordwall.Tests.dll" -noshadow -nocolor -xml "$out/results.xml"
rc=$?
set -e
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
p = f = s = 0
try:
    for a in ET.parse(sys.argv[1]).getroot().iter('assembly'):
        p += int(a.get('passed', 0)); f += int(a.get('failed', 0)) + int(a.get('errors', 0)); s += int(a.get('skipped', 0))
except Exception:
    f = max(f, 1)
print("%d passed, %d failed" % (p, f) + (", %d skipped" % s if s else ""))
PY
exit $rc
