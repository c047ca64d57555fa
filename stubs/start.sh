#!/usr/bin/env bash
# Starts the API stand-in (stubs/ApiStandIn) on the address sysconfig.xml names, then a checker
# against it with the sample registry (stubs/registry); stops the stand-in after.
# Usage: stubs/start.sh <checker options...>       the command-line checker
#        stubs/start.sh gui <checker options...>   the windowed checker (under xvfb-run without a display)
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
program="VersionCheckerCUI.exe"
project="VersionCheckerCUI/VersionCheckerCUI.csproj"
if [ "${1:-}" = gui ]; then
	shift
	program="VersionChecker.exe"
	project="VersionChecker/VersionChecker.csproj"
fi
dotnet build -nologo -v q "$root/stubs/ApiStandIn/ApiStandIn.csproj" >/dev/null &&
dotnet build -nologo -v q "$root/$project" >/dev/null || exit 1

cd "$root/6_Tool"
log=$(mktemp)
mono ApiStandIn.exe ../4_Reference/CONF/sysconfig.xml ../stubs/data >"$log" 2>&1 &
pid=$!
trap 'kill $pid; rm -f "$log"' EXIT
until grep -q listening "$log"; do
	kill -0 $pid 2>/dev/null || { cat "$log"; exit 1; }
	sleep 0.2
done

export MONO_REGISTRY_PATH="$root/stubs/registry"
if [ "$program" = VersionChecker.exe ] && [ -z "${DISPLAY:-}" ]; then
	xvfb-run -a mono "$program" "$@"
else
	mono "$program" "$@"
fi
