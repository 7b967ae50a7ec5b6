#!/usr/bin/env bash
# Starts the local MariaDB and creates the database and user that the database tests use.
set -e
mysqladmin ping >/dev/null 2>&1 || service mariadb start >/dev/null
mysql <<'SQL'
CREATE DATABASE IF NOT EXISTS welvovio_test;
CREATE USER IF NOT EXISTS 'welvovio'@'localhost' IDENTIFIED BY 'welvovio';
GRANT ALL PRIVILEGES ON welvovio_test.* TO 'welvovio'@'localhost';
SQL
