#!/usr/bin/env bash
# Builds and starts the editor on the 32-bit Mono. Starts a MariaDB server for the game database
# when none answers on the address in App.config, creates the database and its user when they
# are missing and loads db/schema.sql into it. Arguments are passed on to the program.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet build -nologo -v q -clp:ErrorsOnly
setting() { sed -nE "s/.*key=\"$1\" value=\"([^\"]*)\".*/\1/p" App.config; }
host=$(setting DbHost) port=$(setting DbPort) name=$(setting DbName)
user=$(setting DbUser) password=$(setting DbPassword)
data=${MMOSDK_DATA:-$HOME/.local/share/mmosdk}
sock=$data/mysqld.sock
if ! mariadb-admin -h"$host" -P"$port" -u"$user" -p"$password" ping >/dev/null 2>&1; then
  if [ ! -d "$data/db" ]; then
    mkdir -p "$data"
    mariadb-install-db --user=root --datadir="$data/db" --auth-root-authentication-method=normal >/dev/null
  fi
  setsid mariadbd --user=root --datadir="$data/db" --socket="$sock" --port="$port" \
    --bind-address="$host" --skip-log-bin --pid-file="$data/mysqld.pid" >"$data/mysqld.log" 2>&1 < /dev/null &
  for _ in $(seq 60); do mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1 && break; sleep 0.5; done
fi
if [ -S "$sock" ]; then
  mariadb --socket="$sock" -uroot <<SQL
CREATE DATABASE IF NOT EXISTS \`$name\`;
CREATE USER IF NOT EXISTS '$user'@'$host' IDENTIFIED BY '$password';
GRANT ALL ON \`$name\`.* TO '$user'@'$host';
SQL
fi
if [ -z "$(mariadb -h"$host" -P"$port" -u"$user" -p"$password" "$name" -N -e 'SHOW TABLES' 2>/dev/null)" ]; then
  mariadb -h"$host" -P"$port" -u"$user" -p"$password" "$name" < db/schema.sql
fi
run=(env MONO_IOMAP=all LD_LIBRARY_PATH=/opt/mono32/usr/lib /opt/mono32/usr/bin/mono-sgen
  --config /opt/mono32/config bin/Debug/net48/mmosdk_editor.exe "$@")
if [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a -s "-screen 0 1920x1200x24" "${run[@]}"); fi
exec "${run[@]}"
