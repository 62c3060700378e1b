#!/bin/bash
# Builds the site and the tests, loads a fresh database, starts the site, runs the tests,
# stops what it started and prints "N passed, N failed" last.
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
export MONO_IOMAP=all
set -e
dotnet build "$ROOT/tests/CAP.Tests/CAP.Tests.csproj" -nologo -v q
dotnet build "$ROOT/stubs/TdsServer/TdsServer.csproj" -nologo -v q
pg_ctlcluster 15 main start 2>/dev/null || true
until pg_isready -h 127.0.0.1 -q; do sleep 0.5; done
"$ROOT/scripts/stop.sh"
su postgres -c "psql -qc 'drop database if exists cap with (force)'"
su postgres -c "psql -qc 'drop database if exists capold with (force)'"
"$ROOT/scripts/start.sh"
set +e
RUNNER="$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe"
mono "$RUNNER" "$ROOT/tests/CAP.Tests/bin/CAP.Tests.dll" -noshadow -parallel none | tee "$ROOT/run/tests.log"
"$ROOT/scripts/stop.sh"
# The runner's summary line reads "CAP.Tests  Total: N, Errors: E, Failed: F, Skipped: S, ...".
python3 - "$ROOT/run/tests.log" <<'PY'
import re, sys
m = re.findall(r"Total: (\d+), Errors: (\d+), Failed: (\d+), Skipped: (\d+)", open(sys.argv[1]).read())
total, errors, failed, skipped = map(int, m[-1]) if m else (0, 1, 0, 0)
print("%d passed, %d failed" % (total - failed - skipped, failed + errors))
sys.exit(1 if failed + errors or not m else 0)
PY
