#!/bin/bash
# Builds both programs and the tests, then runs the tests under Mono (DISPLAY must name a running X server).
set -e
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q
dotnet build RealTalkApkInstaller/RealTalkApkInstaller.csproj -nologo -v q
cp PelveRex/System.Data.SQLite.dll.config tests/bin/Debug/net48/
# the runner runs from the tests' folder, so that the program folder the code reads (Application.StartupPath) is that one
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.* tests/bin/Debug/net48/
set +e
MONO_IOMAP=all mono tests/bin/Debug/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -noshadow -parallel none | tee tests/bin/Debug/net48/xunit.out
rc=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' tests/bin/Debug/net48/xunit.out | tail -1 | while read t e f s; do echo "$((t-e-f-s)) passed, $((f+e)) failed, $s skipped"; done
exit $rc
