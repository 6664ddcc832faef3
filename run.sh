#!/usr/bin/env bash
# Starts DSM the way a user does: builds it, starts RabbitMQ and the stand-ins (scripts/services.sh),
# then runs DSM.exe from its output folder (its STMPath) under Mono, as the process DSM; headless under Xvfb when there is
# no display. The stand-ins are stopped when DSM exits.
set -euo pipefail
cd "$(dirname "$0")"
source scripts/services.sh
dotnet build BelraTix/BelraTix.csproj -nologo -v q 2>&1 | grep -E " error |Build succeeded" | sort -u
services_up
trap services_down EXIT
cd BelraTix/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then "$DSM_LAUNCHER" DSM.exe; else xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" "$DSM_LAUNCHER" DSM.exe; fi
