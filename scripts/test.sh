#!/usr/bin/env bash
# Builds the program and its tests, starts a private MariaDB server on 127.0.0.1:3307 for the
# tests (database and user as in tests/mmosdk_editor.Tests/App.config), runs the xunit tests on
# the 32-bit Mono under Xvfb and stops the server. Exits non-zero when a test fails or none ran.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet build tests/mmosdk_editor.Tests -nologo -v q -p:WarningLevel=0 -clp:ErrorsOnly
out=tests/mmosdk_editor.Tests/bin/Debug/net48

db=$(mktemp -d /tmp/mmosdk-testdb.XXXXXX)
sock=$db/mysqld.sock
mariadb-install-db --user=root --datadir="$db/data" --auth-root-authentication-method=normal >/dev/null
mariadbd --user=root --datadir="$db/data" --socket="$sock" --port=3307 --bind-address=127.0.0.1 \
  --skip-log-bin --pid-file="$db/pid" >"$db/log" 2>&1 &
dbpid=$!
trap 'kill $dbpid 2>/dev/null; wait $dbpid 2>/dev/null; rm -rf "$db"' EXIT
for _ in $(seq 60); do mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1 && break; sleep 0.5; done
mariadb --socket="$sock" -uroot <<SQL
CREATE DATABASE mmosdk_test;
CREATE USER 'mmosdk'@'127.0.0.1' IDENTIFIED BY 'mmosdk';
GRANT ALL ON mmosdk_test.* TO 'mmosdk'@'127.0.0.1';
SQL
mariadb --socket="$sock" -uroot mmosdk_test < db/schema.sql

runner=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
set +e
MONO_IOMAP=all LD_LIBRARY_PATH=/opt/mono32/usr/lib xvfb-run -a -s "-screen 0 1920x1200x24" \
  /opt/mono32/usr/bin/mono-sgen --config /opt/mono32/config "$runner" \
  "$out/mmosdk_editor.Tests.dll" -noshadow -parallel none 2>&1 | tee "$db/xunit.log"
rc=${PIPESTATUS[0]}
set -e
summary=$(grep -E "Total: [0-9]+" "$db/xunit.log" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
[ -n "$total" ] || { echo "test.sh: no test summary"; exit 1; }
echo "$((total - failed - skipped)) passed, $failed failed, $skipped skipped"
[ "$rc" -eq 0 ] && [ "$total" -gt 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
