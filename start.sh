#!/bin/bash
# Builds the site into web/bin.
set -e
cd "$(dirname "$0")"
dotnet build FleetTracking.csproj -nologo -v q
