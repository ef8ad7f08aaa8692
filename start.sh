#!/usr/bin/env bash
# ./start.sh [args]            : the program SeeCompareProjects under Mono
# ./start.sh host <verb> [args]: the host CAD program's stand-in (stubs/Host)
set -u
here=$(cd "$(dirname "$0")" && pwd)
export MONO_IOMAP=all
if [ "${1:-}" = host ]; then
  shift
  exe="$here/stubs/Host/bin/HostStandIn.exe"
  [ -f "$exe" ] || dotnet build "$here/stubs/Host/HostStandIn.csproj" -nologo -v:q >/dev/null
else
  exe="$here/013_SeeCompareProjects/bin/SeeCompareProjects.exe"
  [ -f "$exe" ] || dotnet build "$here/013_SeeCompareProjects/SeeCompareProjects.csproj" -nologo -v:q >/dev/null
fi
if [ -z "${DISPLAY:-}" ]; then exec xvfb-run -a mono "$exe" "$@"; fi
exec mono "$exe" "$@"
