#!/usr/bin/env bash
# Starts the database (a fresh cluster in var/test) and the site, runs the tests in tests/, and stops what it started.
set -uo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
STATE=$ROOT/var/test
"$ROOT/scripts/stop.sh" "$STATE"; rm -rf "$STATE"
"$ROOT/scripts/start.sh" "$STATE" || { "$ROOT/scripts/stop.sh" "$STATE"; exit 1; }
dotnet test "$ROOT/tests/ReconSS.Tests.csproj" -nologo "$@"
rc=$?
"$ROOT/scripts/stop.sh" "$STATE"
exit $rc
