#!/bin/bash
# Creates the database "fleet" and the user the SQL Server stand-in logs in with, then loads the
# tables, the procedures and the seed. Run as root while MariaDB is up; an existing database is
# dropped first.
set -e
cd "$(dirname "$0")"
mariadb -u root <<'SQL'
DROP DATABASE IF EXISTS fleet;
CREATE DATABASE fleet CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'fleet'@'localhost' IDENTIFIED BY 'fleet';
CREATE USER IF NOT EXISTS 'fleet'@'127.0.0.1' IDENTIFIED BY 'fleet';
GRANT ALL ON fleet.* TO 'fleet'@'localhost';
GRANT ALL ON fleet.* TO 'fleet'@'127.0.0.1';
GRANT SELECT ON mysql.proc TO 'fleet'@'localhost';
GRANT SELECT ON mysql.proc TO 'fleet'@'127.0.0.1';
SQL
cat schema.sql procs/*.sql seed.sql | mariadb -u root fleet
