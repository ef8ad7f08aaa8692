#!/usr/bin/env bash
# Restores and builds Parts.sln, then runs every test assembly under Mono (inside Xvfb for WinForms).
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Parts.sln -nologo -v:q -clp:ErrorsOnly > build.log 2>&1
rc=$?
grep -E "error" build.log | sort -u | head -50
if [ $rc -ne 0 ]; then echo "build failed"; echo "0 passed, 1 failed"; exit 1; fi
runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)
dlls=$(ls tests/*/bin/*.Tests.dll)
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" $dlls -noshadow -parallel none > test.log 2>&1
rc=$?
cat test.log | grep -vE "^\s*$" | tail -60
total=$(grep -oE "Total: [0-9]+" test.log | tail -1 | grep -oE "[0-9]+")
failed=$(( $(grep -oE "Failed: [0-9]+" test.log | tail -1 | grep -oE "[0-9]+" || echo 0) + $(grep -oE "Errors: [0-9]+" test.log | tail -1 | grep -oE "[0-9]+" || echo 0) ))
skipped=$(grep -oE "Skipped: [0-9]+" test.log | tail -1 | grep -oE "[0-9]+" || echo 0)
total=${total:-0}
passed=$(( total - failed - skipped ))
if [ "$total" -eq 0 ] && [ $rc -ne 0 ]; then failed=1; fi
echo "$passed passed, $failed failed"
[ $rc -eq 0 ] && [ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
