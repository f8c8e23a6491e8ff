// imagedown.axd: turns the encrypted path of a download link back and sends that file as an attachment.
using System;
using System.IO;
using System.Web;

namespace LanraVex.Modules.LanraVexGallery
{
    /// <summary>
    /// Serves a file named by the imagedown query value. The value is Base64-decoded, passed to
    /// StringHelpers.Decryption and mapped to a disk path. When that file exists it is streamed as
    /// an attachment; otherwise the response is 404. The handler keeps no per-request state, which
    /// is why IsReusable can be true.
    /// </summary>
    public class ImageDownHandler : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            string path = StringHelpers.Decryption(Convert.FromBase64String(context.Request.QueryString["imagedown"]), "YOUR_ENCRYPTION_KEY");
            string file = context.Server.MapPath(path);
            if (!File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentType = "application/octet-stream";
            context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + Path.GetFileName(file) + "\"");
            context.Response.TransmitFile(file);
        }
    }
}
