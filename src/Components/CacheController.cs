// Portal-wide gallery settings, read from the database and kept per portal in the ASP.NET cache.
using System;
using System.Data;
using System.Web;
using System.Web.Caching;

namespace LanraVex.Modules.LanraVexGallery
{
    /// <summary>
    /// Reads a portal's gallery settings at most once per ten minutes.
    /// GetGalleryPortalSettingsFromCache looks in the ASP.NET cache under a key that holds the
    /// portal id. On a miss it queries LVG_PortalSettings and caches a new GalleryPortalSettings
    /// with an absolute expiry.
    /// </summary>
    public class GalleryPortalSettings
    {
        public bool DisableSharingButtons { get; set; }
    }

    public static class CacheController
    {
        public static void GetGalleryPortalSettingsFromCache(int portalId, ref GalleryPortalSettings settings)
        {
            string key = "LanraVexGallery_PortalSettings_" + portalId;
            GalleryPortalSettings cached = HttpRuntime.Cache[key] as GalleryPortalSettings;
            if (cached == null)
            {
                DataTable t = DataAcess.Query(new DataTable(), "SELECT DisableSharingButtons FROM LVG_PortalSettings WHERE PortalID = @p0", portalId);
                cached = new GalleryPortalSettings();
                // A portal with no settings row gets false.
                cached.DisableSharingButtons = t.Rows.Count > 0 && Convert.ToBoolean(t.Rows[0][0]);
                HttpRuntime.Cache.Insert(key, cached, null, DateTime.UtcNow.AddMinutes(10), Cache.NoSlidingExpiration);
            }
            // The cached object itself is handed out, so every caller within those ten minutes
            // shares one instance.
            settings = cached;
        }
    }
}
