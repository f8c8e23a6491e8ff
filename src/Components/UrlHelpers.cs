// Redirects for the module's handlers.
using System.Web;

namespace LanraVex.Modules.LanraVexGallery
{
    public static class UrlHelpers
    {
        public static void Redirect(HttpResponse response, string url)
        {
            // Passing true calls Response.End, so nothing after this call in the request runs.
            response.Redirect(url, true);
        }
    }
}
