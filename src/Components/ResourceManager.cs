// Puts the module's style sheets and scripts into the page head, each once. Module paths are given
// relative to the DesktopModules folder.
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace LanraVex.FileSystemUtils
{
    /// <summary>
    /// Adds link and script tags for the module's style sheets and scripts to the head of one page,
    /// each URL at most once. The once-check lives in Page.Items, so it holds for the whole request
    /// even when several ResourceManager instances serve the same page.
    /// </summary>
    public class ResourceManager
    {
        private readonly Page page;

        public ResourceManager(Page page)
        {
            this.page = page;
        }

        public void RegisterStyleSheet(string path)
        {
            // path starts with a slash, so "/LanraVexGallery/x.css" resolves from
            // "~/DesktopModules/LanraVexGallery/x.css". page.Header requires a server-side head
            // element.
            string url = page.ResolveUrl("~/DesktopModules" + path);
            if (Once(url))
            {
                HtmlLink link = new HtmlLink();
                link.Href = url;
                link.Attributes["rel"] = "stylesheet";
                link.Attributes["type"] = "text/css";
                page.Header.Controls.Add(link);
            }
        }

        public void RegisterScript(string path)
        {
            ExplicitlyRegisterScript(page.ResolveUrl("~/DesktopModules" + path));
        }

        /// <summary>
        /// Takes a finished URL unchanged and shares the once-check with RegisterScript.
        /// </summary>
        public void ExplicitlyRegisterScript(string url)
        {
            if (Once(url))
            {
                page.Header.Controls.Add(new LiteralControl("<script type=\"text/javascript\" src=\"" + url + "\"></script>"));
            }
        }

        private bool Once(string url)
        {
            if (page.Items["lvres:" + url] != null) return false;
            page.Items["lvres:" + url] = true;
            return true;
        }
    }
}
