#!/bin/bash
# Creates the database (FLEET_DB, "fleet" unless set) and the user the SQL Server stand-in logs in
# with, then loads the tables, the procedures and the seed. Run as root while MariaDB is up; an
# existing database is dropped first.
set -e
cd "$(dirname "$0")"
DB="${FLEET_DB:-fleet}"
mariadb -u root <<SQL
DROP DATABASE IF EXISTS \`$DB\`;
CREATE DATABASE \`$DB\` CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'fleet'@'localhost' IDENTIFIED BY 'fleet';
CREATE USER IF NOT EXISTS 'fleet'@'127.0.0.1' IDENTIFIED BY 'fleet';
GRANT ALL ON \`$DB\`.* TO 'fleet'@'localhost';
GRANT ALL ON \`$DB\`.* TO 'fleet'@'127.0.0.1';
GRANT SELECT ON mysql.proc TO 'fleet'@'localhost';
GRANT SELECT ON mysql.proc TO 'fleet'@'127.0.0.1';
SQL
cat schema.sql procs/*.sql seed.sql | mariadb -u root "$DB"
