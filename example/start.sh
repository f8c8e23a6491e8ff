#!/usr/bin/env bash
# Starts the example: builds the module, lays out the site in site/, makes its database from the module's
# install script plus example/data.sql, and serves it with fastcgi-mono-server4 behind nginx on 127.0.0.1.
# PORT (default 8080) is the address's port, FASTCGI_PORT (default 9000) the one between the two servers.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$here")
port=${PORT:-8080}
fcgi=${FASTCGI_PORT:-9000}
site=${SITE:-$root/site}
if ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete libgdiplus mono-fastcgi-server4 nginx-light
fi
dotnet build "$root/src/LanraVexGallery.csproj" -c Release -o "$root/src/bin/site"
bash "$here/layout.sh" "$site" "$root/src/bin/site"
python3 "$here/makedb.py" "$site" "$root/DesktopModules/LanraVexGallery/Install/LanraVexGallery.sql" "$here/data.sql"
conf=$(mktemp -d)
cat > "$conf/nginx.conf" <<CONF
daemon off;
pid $conf/nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    client_body_temp_path $conf;
    fastcgi_temp_path $conf;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            fastcgi_pass 127.0.0.1:$fcgi;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_index Default.aspx;
        }
    }
}
CONF
fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:$fcgi &
trap 'kill 0' EXIT
nginx -c "$conf/nginx.conf" &
echo "Example running at http://127.0.0.1:$port/Default.aspx"
wait
