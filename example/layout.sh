#!/usr/bin/env bash
# Lays out the example site in SITE from the module's build output BIN: bin/, the module tree with the
# example instances' settings, the host page, its web.config and jQuery 1.x from the npm registry.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
site=$1
bin=$2
mkdir -p "$site/bin" "$site/App_Data" "$site/scripts" "$site/DesktopModules"
cp "$bin"/*.dll "$site/bin/"
rm -rf "$site/DesktopModules/LanraVexGallery"
cp -r "$here/../DesktopModules/LanraVexGallery" "$site/DesktopModules/"
cp "$here"/Settings/*.xml "$site/DesktopModules/LanraVexGallery/Settings/"
cp "$here/Default.aspx" "$here/web.config" "$site/"
if [ ! -f "$site/scripts/jquery.min.js" ]; then
    tmp=$(mktemp -d)
    (cd "$tmp" && npm pack jquery@1.12.4 --silent >/dev/null && tar xzf jquery-1.12.4.tgz)
    cp "$tmp/package/dist/jquery.min.js" "$site/scripts/"
    rm -rf "$tmp"
fi
