#!/usr/bin/env bash
# Starts the API stand-in (stubs/ApiStandIn) on the address sysconfig.xml names, then the
# command-line checker against it with the sample registry (stubs/registry); stops the stand-in after.
# Usage: stubs/start.sh <checker options...>
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build -nologo -v q "$root/stubs/ApiStandIn/ApiStandIn.csproj" >/dev/null &&
dotnet build -nologo -v q "$root/001_JpVelrivanChecker/VersionCheckerCUI.csproj" >/dev/null || exit 1

cd "$root/6_Tool"
log=$(mktemp)
mono ApiStandIn.exe ../4_Reference/CONF/sysconfig.xml ../stubs/data >"$log" 2>&1 &
pid=$!
trap 'kill $pid; rm -f "$log"' EXIT
until grep -q listening "$log"; do
	kill -0 $pid 2>/dev/null || { cat "$log"; exit 1; }
	sleep 0.2
done

MONO_REGISTRY_PATH="$root/stubs/registry" mono VersionCheckerCUI.exe "$@"
