#!/usr/bin/env bash
# Builds the example and serves it on http://127.0.0.1:8080: nginx-light in front of
# mono-fastcgi-server4 (on 127.0.0.1:9071). Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
dotnet build Example.csproj
site=$PWD tmp=$(mktemp -d)
cat > "$tmp/nginx.conf" <<CONF
daemon off;
pid $tmp/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  client_body_temp_path $tmp;
  fastcgi_temp_path $tmp;
  server {
    listen 127.0.0.1:8080;
    root $site;
    index Default.aspx;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9071;
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9071 & fcgi=$!
nginx -c "$tmp/nginx.conf" & web=$!
trap 'kill $fcgi $web 2>/dev/null; wait; rm -rf "$tmp"' EXIT
trap 'exit 0' INT TERM
echo "Serving http://127.0.0.1:8080/ (Ctrl-C stops)"
wait
