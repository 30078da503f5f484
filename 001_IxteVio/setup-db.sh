#!/bin/bash
# Starts MariaDB when it is not running, then makes the program's database (ixtevio), the tests'
# database (ixtevio_test) and a user for each. Safe to run again. Needs root (as in CI).
set -e
SOCK=/run/mysqld/mysqld.sock
if ! mysqladmin --socket="$SOCK" ping >/dev/null 2>&1; then
	mkdir -p /run/mysqld
	chown mysql:mysql /run/mysqld
	[ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql >/dev/null
	setsid mysqld_safe >/dev/null 2>&1 < /dev/null &
	for i in $(seq 60); do
		mysqladmin --socket="$SOCK" ping >/dev/null 2>&1 && break
		sleep 1
	done
fi
mariadb --socket="$SOCK" -u root <<'SQL'
CREATE DATABASE IF NOT EXISTS ixtevio CHARACTER SET utf8mb4;
CREATE DATABASE IF NOT EXISTS ixtevio_test CHARACTER SET utf8mb4;
-- One user per database: NHibernate's schema update sees every table its user can read.
CREATE USER IF NOT EXISTS 'ixtevio'@'localhost' IDENTIFIED BY 'ixtevio';
CREATE USER IF NOT EXISTS 'ixtevio'@'127.0.0.1' IDENTIFIED BY 'ixtevio';
GRANT ALL ON ixtevio.* TO 'ixtevio'@'localhost', 'ixtevio'@'127.0.0.1';
CREATE USER IF NOT EXISTS 'ixtevio_test'@'localhost' IDENTIFIED BY 'ixtevio_test';
CREATE USER IF NOT EXISTS 'ixtevio_test'@'127.0.0.1' IDENTIFIED BY 'ixtevio_test';
GRANT ALL ON ixtevio_test.* TO 'ixtevio_test'@'localhost', 'ixtevio_test'@'127.0.0.1';
SQL
