// Shared helpers of the module's views.
using System.Collections.Generic;

namespace LanraVex.Modules.LanraVexGallery.Common
{
    public static class General
    {
        // A link to a module control shown without the site's skin.
        public static string GetNoSkinUrl(int tabId, int moduleId, string controlKey, List<string> parameters)
        {
            List<string> all = new List<string>(parameters);
            if (!all.Contains("mid=" + moduleId)) all.Add("mid=" + moduleId);
            all.Add("popUp=true");
            return DotNetNuke.Common.Globals.NavigateURL(tabId, controlKey, all.ToArray());
        }
    }

    public static class MediaMethods
    {
        public const string cs_queryString_MediaID = "mediaid";

        public static string GetAlt(string title, string mediaExt)
        {
            return string.IsNullOrEmpty(title) ? mediaExt.TrimStart('.') : title;
        }
    }
}
