#!/usr/bin/env bash
# Builds the solution's tests and runs them under Mono (xunit console runner, headless under Xvfb).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/DSM.Tests.csproj -nologo -v q 2>&1 | grep -E "error|Build succeeded" | sort -u
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
cd tests/bin/Debug/net48
set +e
xvfb-run -a mono "$runner" DSM.Tests.dll -noappdomain > ../../../test-output.txt 2>&1
rc=$?
set -e
cat ../../../test-output.txt
# The plain closing line: "N passed, N failed".
grep -E "Total: [0-9]+" ../../../test-output.txt | tail -1 | \
  sed -E 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/' | \
  awk '{printf "%d passed, %d failed, %d skipped\n", $1-$2-$3-$4, $2+$3, $4}'
exit $rc
