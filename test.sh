#!/bin/bash
# Builds the site and the tests, then runs the tests under Mono.
set -e
cd "$(dirname "$0")"
dotnet build tests/FleetTracking.Tests.csproj -nologo -v q
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/FleetTracking.Tests.dll "$@"
