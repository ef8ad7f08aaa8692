#!/usr/bin/env bash
# Restores and builds Parts.sln, then runs every test assembly under Mono (inside Xvfb for WinForms).
# Prints the runner's summary and, last, a line "N passed, N failed".
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
if ! dotnet build Parts.sln -nologo -v:q -clp:ErrorsOnly > build.log 2>&1; then
  grep -E "error" build.log | sort -u | head -50
  echo "build failed"
  echo "0 passed, 1 failed"
  exit 1
fi
runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)
: > test.log
crashed=0
for proj in $(dotnet sln Parts.sln list | grep -E "^tests/.*\.Tests\.csproj$"); do
  dll="$(dirname "$proj")/bin/$(basename "$proj" .csproj).dll"
  out=$(timeout 900 xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" "$dll" -noshadow -parallel none 2>&1)
  echo "$out" >> test.log
  echo "$out" | grep -E "^\s*\[FAIL\]|Total: " || { echo "$dll: runner gave no summary"; crashed=$((crashed + 1)); }
done
read total failed skipped < <(grep -oE "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+" test.log |
  awk -F'[:,] *' '{t+=$2; f+=$4+$6; s+=$8} END {print t+0, f+0, s+0}')
failed=$((failed + crashed))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
