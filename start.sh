#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:8080 with what it needs: PostgreSQL with db/, Redis, Mono's FastCGI server behind nginx.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
run=$root/.run
mkdir -p "$run"

packages="mono-complete mono-fastcgi-server4 nginx-light postgresql redis-server curl"
if ! dpkg -s $packages >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi

pg_ctlcluster 15 main start 2>/dev/null || true
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
drop database if exists zentenor with (force);
drop role if exists zentenor;
create role zentenor login password 'zentenor';
create database zentenor owner zentenor;
SQL
PGPASSWORD=zentenor psql -q -h 127.0.0.1 -U zentenor -d zentenor -v ON_ERROR_STOP=1 -f db/schema.sql -f db/seed.sql

redis-cli -p 6379 ping >/dev/null 2>&1 || redis-server --port 6379 --bind 127.0.0.1 --save "" --daemonize yes
redis-cli -p 6379 flushall >/dev/null

dotnet build src/DortaVik.csproj -nologo -v q

pkill -f fastcgi-mono-server4 || true
pkill -f '\.run/nginx\.conf' || true
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 >"$run/mono.log" 2>&1 &
cat >"$run/nginx.conf" <<NGINX
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:8080;
    location / {
      root $root/src;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
NGINX
nginx -c "$run/nginx.conf"

for i in $(seq 1 120); do
  curl -sf -o /dev/null http://127.0.0.1:8080/thong-ke-nganh && { echo "site started on http://127.0.0.1:8080"; exit 0; }
  sleep 2
done
echo "the site did not answer; see $run/mono.log" >&2
exit 1
