// The test site: the example host laid out with the module, a database made from the module's install script
// plus the tests' own rows, settings files per test module, and an in-process ASP.NET host that serves it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Mono.Data.Sqlite;

namespace LanraVexGallery.Tests
{
    [Serializable]
    public class Response
    {
        public int Status;
        public byte[] Bytes;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Html { get { return Encoding.UTF8.GetString(Bytes); } }
    }

    public class Host : MarshalByRefObject
    {
        public Response Process(string verb, string pathAndQuery, string body, Dictionary<string, string> headers)
        {
            // Splits at the first '?' only, after dropping leading slashes:
            // "/Default.aspx?tabid=1&x=?" gives page "Default.aspx" and query "tabid=1&x=?", and a
            // URL without '?' gets an empty query.
            string[] parts = pathAndQuery.TrimStart('/').Split(new[] { '?' }, 2);
            // Replace works on non-overlapping pairs, so "a//b" becomes "a/b" but "a///b" only
            // becomes "a//b".
            parts[0] = parts[0].Replace("//", "/");
            WorkerRequest request = new WorkerRequest(parts[0], parts.Length > 1 ? parts[1] : "", verb, body, headers);
            HttpRuntime.ProcessRequest(request);
            // Waits at most 60 seconds for EndOfRequest; if that never comes, the response holds
            // only what was written so far and Status may still be 0.
            request.Done.WaitOne(TimeSpan.FromSeconds(60));
            request.Result.Bytes = request.Output.ToArray();
            return request.Result;
        }

        /// <summary>
        /// A null lease keeps the cross-domain proxy held by Site alive for the whole run instead
        /// of expiring between tests.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    public class WorkerRequest : SimpleWorkerRequest
    {
        private readonly string path, verb;
        private readonly byte[] body;
        private readonly Dictionary<string, string> headers;
        public readonly Response Result = new Response();
        public readonly MemoryStream Output = new MemoryStream();
        public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// The base writer is TextWriter.Null because every response byte goes through the
        /// overrides below into Output and Result.
        /// </summary>
        public WorkerRequest(string page, string query, string verb, string body, Dictionary<string, string> headers) : base(page, query, TextWriter.Null)
        {
            this.path = "/" + page;
            this.verb = verb;
            // A null body, as Get passes, becomes an empty array, so GetPreloadedEntityBody never
            // returns null.
            this.body = Encoding.UTF8.GetBytes(body ?? "");
            this.headers = headers;
        }

        public override string GetHttpVerbName() { return verb; }
        public override string GetUriPath() { return path; }
        public override string GetFilePath() { return path; }
        public override string GetPathInfo() { return ""; }
        /// <summary>
        /// Known headers are looked up by name in the same dictionary, which works because
        /// Site.Headers builds it with a case-insensitive comparer.
        /// </summary>
        public override string GetKnownRequestHeader(int index) { return GetUnknownRequestHeader(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { string v; return headers.TryGetValue(name, out v) ? v : null; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        /// <summary>
        /// The whole body is handed over up front, so the runtime does not try to read more entity
        /// data.
        /// </summary>
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override void SendStatus(int statusCode, string statusDescription) { Result.Status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { Result.Headers[GetKnownResponseHeaderName(index)] = value; }
        public override void SendUnknownResponseHeader(string name, string value) { Result.Headers[name] = value; }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
        /// <summary>
        /// The native buffer is copied into a managed array before being appended to Output.
        /// </summary>
        public override void SendResponseFromMemory(IntPtr data, int length) { byte[] copy = new byte[length]; Marshal.Copy(data, copy, 0, length); Output.Write(copy, 0, length); }
        /// <summary>
        /// A negative length means the rest of the file from offset; the whole file is read even
        /// when only a slice is sent.
        /// </summary>
        public override void SendResponseFromFile(string filename, long offset, long length) { byte[] all = File.ReadAllBytes(filename); Output.Write(all, (int)offset, length < 0 ? all.Length - (int)offset : (int)length); }
        /// <summary>
        /// Releases the wait in Host.Process.
        /// </summary>
        public override void EndOfRequest() { Done.Set(); }
    }

    // One site for all tests: built once, then each test asks it for pages.
    public class Site
    {
        /// <summary>
        /// Created on first use of Site, so the layout, database and hosting are set up once and
        /// shared by every test.
        /// </summary>
        public static readonly Site Instance = new Site();
        public readonly string Root;
        private readonly Host host;

        private Site()
        {
            // The repository root is five folders above the test binaries' folder.
            string repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // A fresh GUID-named temp folder per run keeps runs from sharing files or database
            // state.
            Root = Path.Combine(Path.GetTempPath(), "lvg-test-" + Guid.NewGuid().ToString("N"));
            // Run throws if the layout script exits non-zero, so a failed layout stops
            // construction of the site.
            Run("bash", Path.Combine(repo, "example/layout.sh") + " " + Root + " " + bin);
            // Settings files left by the layout are removed so that only the ones WriteSettings
            // creates below exist.
            foreach (string f in Directory.GetFiles(Path.Combine(Root, "DesktopModules/LanraVexGallery/Settings"))) File.Delete(f);
            using (SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(Root, "App_Data/LanraVexGallery.db")))
            {
                con.Open();
                // The install script runs before TestData.Sql because the test rows go into the
                // tables it creates.
                foreach (string script in new[] { File.ReadAllText(Path.Combine(repo, "DesktopModules/LanraVexGallery/Install/LanraVexGallery.sql")), TestData.Sql })
                {
                    using (SqliteCommand cmd = new SqliteCommand(script, con)) cmd.ExecuteNonQuery();
                }
                // UNION drops duplicate paths and the WHERE skips empty hi-res paths, so each
                // referenced media file is placed once from the placeholder image.
                using (SqliteCommand cmd = new SqliteCommand("SELECT FilePath FROM LVG_Media UNION SELECT HiResFile FROM LVG_Media WHERE HiResFile <> ''", con))
                using (SqliteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read()) Place(r.GetString(0), Path.Combine(repo, "example/placeholder.png"));
                }
            }
            // Settings files are written before the host is created, so they are on disk before
            // any request is served.
            foreach (KeyValuePair<int, string> module in TestData.Modules) WriteSettings(module.Key, module.Value);
            // The application is served at "/" from Root, in the app domain that hosts the Host
            // instance.
            host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Root);
        }

        public void Place(string virtualPath, string source)
        {
            // Virtual paths are resolved under Root; the copy creates missing folders and
            // overwrites an existing file.
            string target = Path.Combine(Root, virtualPath.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
        }

        // Settings_<id>.xml from TestData.BaseSettings, with "Name=Value&..." overrides.
        private void WriteSettings(int moduleId, string overrides)
        {
            // Overrides are appended after the base pairs, so a later key replaces an earlier one:
            // module 12's "LightboxSelection=1" replaces the base 2. An empty override leaves a
            // trailing '&' that RemoveEmptyEntries drops.
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string pair in (TestData.BaseSettings + "&" + overrides).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Splitting into at most two parts lets a value contain '='; "GalleryID=" yields
                // an empty value, and only the key is trimmed.
                string[] kv = pair.Split(new[] { '=' }, 2);
                values[kv[0].Trim()] = kv[1];
            }
            StringBuilder xml = new StringBuilder("<Settings>");
            // Keys become element names as they stand, values are HTML-encoded, and elements
            // follow the dictionary's insertion order.
            foreach (KeyValuePair<string, string> v in values) xml.Append("<" + v.Key + ">" + HttpUtility.HtmlEncode(v.Value) + "</" + v.Key + ">");
            File.WriteAllText(Path.Combine(Root, "DesktopModules/LanraVexGallery/Settings/Settings_" + moduleId + ".xml"), xml + "</Settings>");
        }

        private static void Run(string file, string args)
        {
            Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
            p.WaitForExit();
            if (p.ExitCode != 0) throw new Exception(file + " " + args + " failed");
        }

        public Response Get(string url, string user = null, string language = null)
        {
            return host.Process("GET", url, null, Headers(user, language, null));
        }

        // Posts the form of an earlier page back, with its hidden fields, as a click on the control named target.
        public Response PostBack(string url, Response page, string target, string user = null, bool button = false)
        {
            StringBuilder body = new StringBuilder();
            // Only hidden inputs written with exactly this attribute order (type, name, id, value)
            // are picked up.
            foreach (Match m in Regex.Matches(page.Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            {
                // The event fields are left out here because they are set from target below.
                if (m.Groups[1].Value == "__EVENTTARGET" || m.Groups[1].Value == "__EVENTARGUMENT") continue;
                // The HTML-encoded attribute value is decoded first, then URL-encoded for the form
                // body.
                body.Append(HttpUtility.UrlEncode(m.Groups[1].Value) + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(m.Groups[2].Value)) + "&");
            }
            // target is "name" or "name|argument": "Pager|2" posts
            // __EVENTTARGET=Pager&__EVENTARGUMENT=2, while with button set it posts "Pager=x" and
            // ignores any argument.
            string[] t = target.Split('|');
            body.Append(button ? HttpUtility.UrlEncode(t[0]) + "=x" : "__EVENTTARGET=" + HttpUtility.UrlEncode(t[0]) + "&__EVENTARGUMENT=" + (t.Length > 1 ? HttpUtility.UrlEncode(t[1]) : ""));
            Dictionary<string, string> headers = Headers(user, null, "application/x-www-form-urlencoded");
            // The length is counted in UTF-8 bytes to match the bytes WorkerRequest sends as the
            // body.
            headers["Content-Length"] = Encoding.UTF8.GetByteCount(body.ToString()).ToString();
            return host.Process("POST", url, body.ToString(), headers);
        }

        private static Dictionary<string, string> Headers(string user, string language, string contentType)
        {
            Dictionary<string, string> h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            h["Host"] = "localhost";
            h["User-Agent"] = "Mozilla/5.0 (X11; Linux x86_64) Tests";
            // A given user is sent as the "exampleuser" cookie; with no user, the request carries
            // no cookie.
            if (user != null) h["Cookie"] = "exampleuser=" + user;
            if (language != null) h["Accept-Language"] = language;
            if (contentType != null) h["Content-Type"] = contentType;
            return h;
        }
    }
}
