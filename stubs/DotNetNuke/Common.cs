// Plain stand-in for the DotNetNuke host (which cannot be had here), not the real product:
// page URLs, role checks and the AJAX script manager, written from the module's callers.
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;

namespace DotNetNuke.Common
{
    public static class Globals
    {
        /// <summary>
        /// This stub always returns the plain Default.aspx query form, whereas DotNetNuke's
        /// NavigateURL also passes the URL through its friendly URL provider.
        /// </summary>
        public static string NavigateURL(int tabId, string controlKey, params string[] additionalParameters)
        {
            var url = new StringBuilder(VirtualPathUtility.ToAbsolute("~/Default.aspx") + "?tabid=" + tabId);
            if (!string.IsNullOrEmpty(controlKey))
            {
                url.Append("&ctl=").Append(controlKey);
            }
            foreach (string parameter in additionalParameters ?? new string[0])
            {
                if (!string.IsNullOrEmpty(parameter))
                {
                    url.Append('&').Append(parameter);
                }
            }
            return url.ToString();
        }

        public static string NavigateURL(string controlKey, params string[] additionalParameters)
        {
            return NavigateURL(PortalSettings.Current.ActiveTab.TabID, controlKey, additionalParameters);
        }

        public static string AddHTTP(string url)
        {
            if (string.IsNullOrEmpty(url) || url.StartsWith("//") || url.Contains("://"))
            {
                return url;
            }
            return "http://" + url;
        }
    }
}

namespace DotNetNuke.Security
{
    public static class PortalSecurity
    {
        // roles: semicolon-separated list (callers end it with ';'); true if any one applies.
        public static bool IsInRoles(string roles)
        {
            UserInfo user = UserController.GetCurrentUserInfo();
            if (user.IsSuperUser)
            {
                return true;
            }
            foreach (string entry in (roles ?? "").Split(';'))
            {
                string role = entry.Trim();
                if (role.Length == 0)
                {
                    continue;
                }
                if (role == "All Users" || (role == "Unauthenticated Users" && user.UserID == -1) || user.IsInRole(role))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

namespace DotNetNuke.Framework
{
    public static class AJAX
    {
        public static bool IsInstalled()
        {
            return Type.GetType("System.Web.UI.ScriptManager, System.Web.Extensions, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;
        }

        public static void RegisterScriptManager()
        {
            Page page = HttpContext.Current.Handler as Page;
            if (page != null && page.Form != null && ScriptManager.GetCurrent(page) == null)
            {
                page.Form.Controls.AddAt(0, new ScriptManager());
            }
        }
    }
}
