#!/usr/bin/env bash
# Builds the tests and runs them under Mono (xunit console runner, headless under Xvfb), with RabbitMQ
# and the stand-ins of stubs/ started by scripts/services.sh and stopped afterwards.
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/services.sh
dotnet build tests/DSM.Tests.csproj -nologo -v q 2>&1 | grep -E " error |Build succeeded" | sort -u
services_up
trap services_down EXIT
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
out=$PWD/tests/test-output.txt
cd tests/bin/Debug/net48
# -noreset: Mono closes its first X connection at once, and an X server resetting then can refuse the next.
setsid xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" mono "$runner" DSM.Tests.dll -noappdomain "$@" > "$out" 2>&1 &
pid=$!
# The program's MSMQ (RabbitMQ) connections keep the runner's process alive once the run has ended,
# so it is stopped when its summary is out.
while kill -0 "$pid" 2>/dev/null && ! grep -qE "Total: [0-9]+" "$out"; do sleep 1; done
sleep 1
kill -- -"$pid" 2>/dev/null || true
grep -v "^Insert: " "$out"
# The plain closing line: "N passed, N failed".
summary=$(grep -E "Total: [0-9]+" "$out" | tail -1 | \
  sed -E 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/')
[ -n "$summary" ] || { echo "the test run ended without a summary"; exit 1; }
echo "$summary" | awk '{printf "%d passed, %d failed, %d skipped\n", $1-$2-$3-$4, $2+$3, $4}'
echo "$summary" | awk '{exit ($2+$3 > 0)}'
