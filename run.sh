#!/usr/bin/env bash
# ./run.sh test   installs what is missing, builds the solution and runs the tests under Xvfb.
# ./run.sh start  builds, starts the SQL Server stand-in with the sample database, then the program.
set -euo pipefail
cd "$(dirname "$0")"

# mono-devel brings the facades (netstandard.dll) that the test host loads.
packages="mono-runtime libmono-system-windows-forms4.0-cil libmono-system-data4.0-cil libmono-sqlite4.0-cil mono-devel libgdiplus xvfb xauth"
missing=$(for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $missing
fi
dotnet build SPDbFileExtractor.slnx

case "${1:-}" in
  test)
    xvfb-run -a dotnet test --no-build SPDbFileExtractor.slnx
    ;;
  start)
    mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe "${SQLSERVER_PORT:-1433}" stubs/SqlServer/data &
    server=$!
    trap 'kill $server' EXIT
    mono SPDbFileExtractor/bin/Debug/net48/SPDbFileExtractor.exe
    ;;
  *)
    echo "usage: $0 test|start" >&2
    exit 2
    ;;
esac
