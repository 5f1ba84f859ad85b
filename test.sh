#!/usr/bin/env bash
# Builds every part and runs all tests under Mono, with Windows Forms on a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build SyveTia.slnx -nologo -v:q
# One test project at a time: some share per-user state (notification settings, the licence-server port).
xvfb-run -a dotnet test SyveTia.slnx --no-build -nologo -m:1
