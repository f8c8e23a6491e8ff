// Plain stand-in for the DotNetNuke host (which cannot be had here), not the real product:
// module base control, portal/tab settings and the example sign-in, written from the module's callers.
using System;
using System.Collections;
using System.Configuration;
using System.Web;
using System.Web.Hosting;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Entities.Users;

namespace DotNetNuke.Entities.Modules
{
    public class PortalModuleBase : System.Web.UI.UserControl
    {
        public int ModuleId { get; set; }
        public int TabId { get; set; }
        public int PortalId { get; set; }
        public Hashtable Settings { get; set; } = new Hashtable();

        public int UserId
        {
            get { return UserInfo.UserID; }
        }

        public UserInfo UserInfo
        {
            get { return UserController.GetCurrentUserInfo(); }
        }

        public Portals.PortalSettings PortalSettings
        {
            get { return Portals.PortalSettings.Current; }
        }

        public string ControlPath
        {
            get { return TemplateSourceDirectory + "/"; }
        }
    }
}

namespace DotNetNuke.Entities.Portals
{
    public class PortalSettings
    {
        public int PortalId { get; set; }
        public string HomeDirectory { get; set; }
        public string AdministratorRoleName { get; set; } = "Administrators";
        public TabInfo ActiveTab { get; set; }

        public string HomeDirectoryMapPath
        {
            get { return HostingEnvironment.MapPath(HomeDirectory); }
        }

        // Set by the host for each request.
        public static PortalSettings Current
        {
            get { return HttpContext.Current.Items[typeof(PortalSettings)] as PortalSettings; }
            set { HttpContext.Current.Items[typeof(PortalSettings)] = value; }
        }
    }
}

namespace DotNetNuke.Entities.Tabs
{
    public class TabInfo
    {
        public int TabID { get; set; }
        public int PortalID { get; set; }
    }

    public class TabController
    {
        /// <summary>
        /// This stub builds a new TabInfo from the ids without any lookup and ignores ignoreCache.
        /// DotNetNuke reads the tab from its cache or database and gives null for an unknown tab
        /// id.
        /// </summary>
        public TabInfo GetTab(int tabId, int portalId, bool ignoreCache)
        {
            return new TabInfo { TabID = tabId, PortalID = portalId };
        }
    }
}

namespace DotNetNuke.Entities.Host
{
    public static class Host
    {
        /// <summary>
        /// Read from appSettings in this stub. DotNetNuke reads it from its stored host settings.
        /// </summary>
        public static bool UseFriendlyUrls
        {
            get { return ConfigurationManager.AppSettings["UseFriendlyUrls"] == "true"; }
        }
    }
}

namespace DotNetNuke.Entities.Users
{
    public class UserInfo
    {
        public int UserID { get; set; } = -1;
        public string Username { get; set; } = "";
        public bool IsSuperUser { get; set; }
        public string[] Roles { get; set; } = new string[0];

        public bool IsInRole(string role)
        {
            return IsSuperUser || Array.Exists(Roles, r => string.Equals(r, role, StringComparison.OrdinalIgnoreCase));
        }
    }

    // Sign-in stand-in: the example host page's form sets the cookie "exampleuser" to a user id;
    // users are appSettings "user.<id>" = "username|role,role|isSuperUser".
    public static class UserController
    {
        public static UserInfo GetCurrentUserInfo()
        {
            HttpContext context = HttpContext.Current;
            HttpCookie cookie = context == null ? null : context.Request.Cookies["exampleuser"];
            int id;
            UserInfo user = null;
            if (cookie != null && int.TryParse(cookie.Value, out id))
            {
                user = GetUserById(0, id);
            }
            return user ?? new UserInfo();
        }

        public static UserInfo GetUserById(int portalId, int userId)
        {
            string entry = ConfigurationManager.AppSettings["user." + userId];
            if (entry == null)
            {
                return null;
            }
            string[] parts = entry.Split('|');
            return new UserInfo
            {
                UserID = userId,
                Username = parts[0],
                Roles = parts.Length > 1 ? parts[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries) : new string[0],
                IsSuperUser = parts.Length > 2 && parts[2].Trim() == "true"
            };
        }
    }
}
