#!/usr/bin/env python3
"""Makes the example site's database from the given SQL scripts (the module's install script, then data)
and the blank placeholder images for every media file and table thumbnail the data names."""
import glob, os, re, shutil, sqlite3, sys

site, scripts = sys.argv[1], sys.argv[2:]
db = os.path.join(site, "App_Data", "LanraVexGallery.db")
if os.path.exists(db):
    os.remove(db)
con = sqlite3.connect(db)
for script in scripts:
    con.executescript(open(script, encoding="utf-8").read())
con.commit()
placeholder = os.path.join(os.path.dirname(os.path.abspath(__file__)), "placeholder.png")

def lay(virtual):
    target = os.path.join(site, virtual.lstrip("/"))
    os.makedirs(os.path.dirname(target), exist_ok=True)
    shutil.copyfile(placeholder, target)

rows = con.execute("SELECT FilePath, HiResFile, ThumbnailName FROM LVG_Media").fetchall()
for path, hires, thumb in rows:
    for virtual in (path, hires):
        if virtual.startswith("/Portals/"):
            lay(virtual)
for settings in glob.glob(os.path.join(site, "DesktopModules/LanraVexGallery/Settings/Settings_*.xml")):
    module = re.search(r"Settings_(\d+)", settings).group(1)
    display = re.search(r"<DisplayType>(.*?)</DisplayType>", open(settings).read()).group(1)
    for _, _, thumb in rows:
        lay("/Portals/0/DNNGallery/%s/%s/Thumbs/%s" % (module, display, thumb))
