#!/usr/bin/env bash
# Builds every project of Schedule.slnx and runs the xunit tests under Mono (Xvfb for Windows Forms).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Schedule.slnx -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')
# A test left waiting on a window would hang the run: it is stopped after 20 minutes.
timeout 1200 xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Release/Tests.dll "$@"
