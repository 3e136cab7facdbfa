#!/usr/bin/env bash
# Installs what DalleLia needs, builds it and runs it on 127.0.0.1: MariaDB, Mono's FastCGI server
# and nginx in front of it.
#   bash run.sh        start, and keep running until Ctrl-C; the data stays in DATA_DIR
#   bash run.sh test   start on a fresh database with one user, run the tests, stop
# Settings: HTTP_PORT (8080), DB_PORT (3307), FCGI_PORT (9000), DATA_DIR (.data)
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
WEB="$ROOT/DalleLia"
MODE=${1:-start}
if [ "$MODE" = test ]; then
  HTTP_PORT=${HTTP_PORT:-8181} DB_PORT=${DB_PORT:-3317} FCGI_PORT=${FCGI_PORT:-9101}
  DATA_DIR=$(mktemp -d)
else
  HTTP_PORT=${HTTP_PORT:-8080} DB_PORT=${DB_PORT:-3307} FCGI_PORT=${FCGI_PORT:-9000}
  DATA_DIR=${DATA_DIR:-$ROOT/.data}
fi
RUN="$DATA_DIR/run"
DB="Server=127.0.0.1;Port=$DB_PORT;Database=dallelia;User ID=dallelia;Password=dallelia;SslMode=None"
PIDS=()

stop() {
  for pid in "${PIDS[@]}"; do kill "$pid" 2>/dev/null || true; done
  wait 2>/dev/null || true
  if [ "$MODE" = test ]; then rm -rf "$DATA_DIR"; fi
}
trap stop EXIT
trap 'exit 130' INT TERM

sql() { mariadb -S "$RUN/db.sock" -u root "$@"; }

install() {
  local missing=
  for tool in fastcgi-mono-server4 nginx mariadbd curl; do command -v "$tool" >/dev/null || missing=1; done
  if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends \
      mono-fastcgi-server4 nginx-light mariadb-server curl >/dev/null
  fi
  dotnet build "$WEB/DalleLia.csproj" -nologo -v q
}

start_db() {
  mkdir -p "$RUN"
  if [ ! -d "$DATA_DIR/db/mysql" ]; then
    mariadb-install-db --user=root --datadir="$DATA_DIR/db" --auth-root-authentication-method=normal >/dev/null
  fi
  mariadbd --no-defaults --user=root --datadir="$DATA_DIR/db" --socket="$RUN/db.sock" --port="$DB_PORT" \
    --bind-address=127.0.0.1 --lower-case-table-names=1 --pid-file="$RUN/db.pid" --log-error="$RUN/db.log" &
  PIDS+=($!)
  for _ in $(seq 120); do sql -e "select 1" >/dev/null 2>&1 && break; sleep 0.5; done
  # The schema is loaded once, into a new database.
  if ! sql -e "use dallelia" 2>/dev/null; then
    sql -e "CREATE DATABASE dallelia; CREATE USER dallelia@'127.0.0.1' IDENTIFIED BY 'dallelia';
      GRANT ALL ON dallelia.* TO dallelia@'127.0.0.1';"
    sql dallelia < "$ROOT/DalleLia.Data/schema.sql"
  fi
  cat > "$WEB/ConnectionStrings.config" <<EOF
<connectionStrings>
  <add name="ConnectionStringDB" providerName="MySqlConnector" connectionString="$DB" />
</connectionStrings>
EOF
}

start_web() {
  mkdir -p "$RUN/tmp"
  TMPDIR="$RUN/tmp" fastcgi-mono-server4 --applications=/:"$WEB" --socket=tcp:127.0.0.1:"$FCGI_PORT" \
    >"$RUN/fastcgi.log" 2>&1 &
  PIDS+=($!)
  cat > "$RUN/nginx.conf" <<EOF
daemon off;
user root;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN/nginx-body;
  fastcgi_temp_path $RUN/nginx-fastcgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$HTTP_PORT;
    root $WEB;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
EOF
  nginx -c "$RUN/nginx.conf" &
  PIDS+=($!)
  # The first request compiles the application; wait until it answers.
  for _ in $(seq 180); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$HTTP_PORT/User/PhoneTypes")" = 302 ] && return
    sleep 1
  done
  echo "DalleLia did not start; see $RUN" >&2
  exit 1
}

install
start_db
start_web
if [ "$MODE" = test ]; then
  sql dallelia -e "INSERT INTO users (Username, Password, Firstname, Lastname, Created, CreatedBy)
    VALUES ('tester', MD5('tester-password'), 'Tess', 'Tester', NOW(), 'run.sh');
    INSERT INTO userroles (UserId, RoleId) SELECT Id, 1 FROM users WHERE Username = 'tester';"
  DALLELIA_URL="http://127.0.0.1:$HTTP_PORT" \
  DALLELIA_DB="$DB" \
    dotnet test "$ROOT/tests/DalleLia.Tests/DalleLia.Tests.csproj" -nologo
else
  echo "DalleLia runs at http://127.0.0.1:$HTTP_PORT/"
  wait
fi
