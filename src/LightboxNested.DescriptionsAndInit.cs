using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Imaging;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using System.Text;
using DotNetNuke.Entities.Portals;
using System.Threading;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;

namespace LanraVex.Modules.LanraVexGallery
{
    public partial class DesktopModules_LanraVexGallery_Controls_LightboxNested : PortalModuleBase
    {
        protected string GetDescription(object Descp)
        {
         // Descp must not be null, because ToString would throw.
         string tempMessage = Descp.ToString().Replace("[n\\]", "<br />");
         string finalMessage = tempMessage.Replace(Environment.NewLine, string.Empty);
         return finalMessage;
        }

        protected string GetDescription2(object Descp)
        {
            string finalMessage = "";
            string tempMessage = Descp.ToString().Replace("[n\\]", "<br />");
            // Returns an empty string unless InfoButton is exactly "Other".
            if (lightboxGallerySettings.InfoButton == "Other")
            {
                finalMessage = tempMessage.Replace(Environment.NewLine, string.Empty);
                finalMessage = Server.HtmlDecode(finalMessage);
                // Decoding runs first so that encoded tags also become real tags and are stripped.
                finalMessage = Regex.Replace(finalMessage, "<.*?>", string.Empty);
                return finalMessage;
            }
            return finalMessage;
        }

        protected string GetDescription3(object Descp, object oPictureID)
        {
            string finalMessage = "";
            string tempMessage = Descp.ToString().Replace("[n\\]", "<br />");
            // Returns an empty string when the lightbox description is hidden.
            if (showLightboxDescription == true)
            {
             finalMessage = tempMessage;
                if (enableLocalization == false)
             {
             return finalMessage;
             }
             string activeCulture = Thread.CurrentThread.CurrentCulture.ToString();
             finalMessage = Descp.ToString().Replace("[n\\]", "<br />");
             int mediacontentid = Convert.ToInt32( oPictureID); // id slike iz baze koji je proslijeđen
             //provjera da li je bar za ovu kulturu opis/info button definisan
             if (DataAcess.CheckForMediaContentLocalization(mediacontentid, activeCulture, PortalId))
             {finalMessage = DataAcess.SelectLocalizedDescription(mediacontentid, activeCulture, PortalId).Replace("[n\\]", "<br />");}
            }
         return finalMessage;

        }

        /// <summary>
        /// Calls alternate: an odd call builds a new id and stores it in ViewState, and the next
        /// call returns that stored id and resets the flag.
        /// </summary>
        protected string Getidname()
        {
         /*In Page_Load function we should load this control for the second time, with different id. Lets say for the first
          * call we create random id, then for second calling of this control instead of random id we will use same id as in 
          * previous call with simple counter added on the end of string
          */
            if (idNameStored == false)
            {
             StringBuilder builder = new StringBuilder();
             Random random = new Random(Guid.NewGuid().GetHashCode());
             for (int i = 0; i < 10; i++)
             { // kreiramo ime
             // Character codes 65 to 90 give ten uppercase letters A to Z.
             char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
             builder.Append(ch);
             }
            idNameCounter = idNameCounter + 1;

            // now we get double value, id of id stored and then attached counter
            ViewState["random31"] = builder.ToString() + idNameCounter.ToString();
            idNameStored = true;
            return builder.ToString() + idNameCounter.ToString();
            }
            else
            {
                idNameStored = false;
            return ViewState["random31"] as string;
            }
        }

        protected string Getidname2()
        {
            Random random2 = new Random(Guid.NewGuid().GetHashCode());
            return random2.Next().ToString();
        }

        protected bool DisplayAudit()
        {
            bool display = false;
            // Only the exact value "Yes" enables the display, and a missing setting gives false.
            if ((String)Settings["bDisplayAudit"] == "Yes")
            {
                display = true;
            }
            return display;
        }

        protected void Page_Init()
        {
            string localPath = HttpContext.Current.Request.ApplicationPath;
            // to get http protocol and append on the beginning HttpContext.Current.Request.Url.Scheme to .Host property we must use
            string completeWebaddress = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Authority + HttpContext.Current.Request.ApplicationPath;
            // ApplicationPath is "/" at the site root, so no slash is added there. For example,
            // "/portal" becomes "/portal/".
            socialMediaController = new SocialMediaBoxController(localPath + (localPath.Length == 1 ? string.Empty : "/"), completeWebaddress);
        }



    }



}
