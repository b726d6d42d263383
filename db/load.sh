#!/usr/bin/env bash
# (Re)creates the role and the database of the server and loads db/[0-9]*.sql in name order.
# Run as root; the names go into the DbConnect_Main section of the server's .config.
set -euo pipefail
cd "$(dirname "$0")"
DB_USER=ais DB_PASS=ais DB_NAME=ais7

pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start

runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -d postgres <<SQL
SET client_min_messages = warning;
DROP DATABASE IF EXISTS $DB_NAME WITH (FORCE);
SELECT 'CREATE ROLE $DB_USER LOGIN' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = '$DB_USER') \\gexec
ALTER ROLE $DB_USER PASSWORD '$DB_PASS';
GRANT postgres TO $DB_USER; -- history.sys_history and system.update_otc_last_trigger() are given to postgres (022 triggers_v1, otc_trigger)
CREATE DATABASE $DB_NAME OWNER $DB_USER ENCODING 'UTF8' TEMPLATE template0;
SQL

for f in [0-9]*.sql; do
  PGPASSWORD=$DB_PASS PGCLIENTENCODING=UTF8 psql -q -X -v ON_ERROR_STOP=1 -h 127.0.0.1 -U $DB_USER -d $DB_NAME -f "$f"
done
echo "database $DB_NAME loaded (role $DB_USER)"
