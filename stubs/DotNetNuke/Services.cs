// Plain stand-in for the DotNetNuke host (which cannot be had here), not the real product:
// string lookup in the module's resource files, plain friendly URLs and an event log of module load errors.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Script.Serialization;
using System.Xml;
using DotNetNuke.Entities.Tabs;

namespace DotNetNuke.Services.Localization
{
    public static class Localization
    {
        private static readonly Dictionary<string, Dictionary<string, string>> files = new Dictionary<string, Dictionary<string, string>>();

        public static string SystemLocale
        {
            get { return ConfigurationManager.AppSettings["SystemLocale"] ?? "en-US"; }
        }

        public static int ActiveLanguagesByPortalID(int portalId)
        {
            string list = ConfigurationManager.AppSettings["ActiveLanguages"] ?? "en-US";
            return list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        // A path ending in ".json" names a JSON file of strings; a folder path ("/") names
        // its App_LocalResources/SharedResources.resx. Missing file or key gives "".
        public static string GetString(string key, string resourcePath)
        {
            string path = resourcePath ?? "";
            if (path.EndsWith("/"))
            {
                path += "App_LocalResources/SharedResources.resx";
            }
            if (!path.StartsWith("/") && !path.StartsWith("~/"))
            {
                path = "~/" + path;
            }
            string file = HostingEnvironment.MapPath(path);
            Dictionary<string, string> table;
            lock (files)
            {
                if (!files.TryGetValue(file, out table))
                {
                    if (!File.Exists(file))
                    {
                        return "";
                    }
                    table = file.EndsWith(".json", StringComparison.OrdinalIgnoreCase) ? ReadJson(file) : ReadResx(file);
                    files[file] = table;
                }
            }
            string value;
            return table.TryGetValue(key, out value) ? value : "";
        }

        private static Dictionary<string, string> ReadJson(string file)
        {
            var table = new Dictionary<string, string>();
            var json = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(File.ReadAllText(file));
            foreach (var pair in json)
            {
                table[pair.Key] = Convert.ToString(pair.Value);
            }
            return table;
        }

        private static Dictionary<string, string> ReadResx(string file)
        {
            var table = new Dictionary<string, string>();
            var doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement data in doc.SelectNodes("/root/data"))
            {
                XmlNode value = data.SelectSingleNode("value");
                table[data.GetAttribute("name")] = value == null ? "" : value.InnerText;
            }
            return table;
        }
    }
}

namespace DotNetNuke.Services.Url.FriendlyUrl
{
    public class FriendlyUrlProvider
    {
        private static readonly FriendlyUrlProvider instance = new FriendlyUrlProvider();

        public static FriendlyUrlProvider Instance()
        {
            return instance;
        }

        // "/tabid/5?a=1&b=2" -> "<app>/Default.aspx?tabid=5&a=1&b=2"; only the "?" after the tab id joins the query.
        public string FriendlyUrl(TabInfo tab, string path)
        {
            if (path.StartsWith("/tabid/", StringComparison.OrdinalIgnoreCase))
            {
                string rest = path.Substring("/tabid/".Length);
                int query = rest.IndexOf('?');
                path = "?tabid=" + (query < 0 ? rest : rest.Substring(0, query) + "&" + rest.Substring(query + 1));
            }
            return VirtualPathUtility.ToAbsolute("~/Default.aspx") + path;
        }
    }
}

namespace DotNetNuke.Services.Exceptions
{
    public static class Exceptions
    {
        // The host writes the error to its event log (here App_Data/EventLog.txt); the module renders as far as it got.
        public static void ProcessModuleLoadException(System.Web.UI.Control ctrl, Exception exc)
        {
            File.AppendAllText(HostingEnvironment.MapPath("~/App_Data/EventLog.txt"), DateTime.Now.ToString("s") + " " + ctrl.ID + " " + exc + Environment.NewLine);
        }
    }
}
