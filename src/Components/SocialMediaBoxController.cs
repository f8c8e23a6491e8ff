// Social media box (lightbox "1"): writes the start script that hands the gallery items to
// $.socialMediaBox in Controls/scripts/lightboxnested.js; also the box's option and item types and the
// lite lightbox item. Settings and permissions are in SocialMediaBoxController.Data.cs.
using System;
using System.Text.RegularExpressions;
using System.Web;
using LanraVex.Modules.LanraVexGallery.SocialMediaBox;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanraVex.Modules.LanraVexGallery
{
    public partial class SocialMediaBoxController
    {
        /// <summary>
        /// Builds the inline script that starts the social media box for one module.
        /// GenerateScriptInit opens jQuery.socialMediaBox with the box options and an array.
        /// GenerateItemScript then yields one JSON object per gallery item, adding no separators,
        /// so the caller puts commas between items. GenerateScriptEnd closes the array, the call
        /// and the script tag. The box switches come from smbMainSettings, so
        /// loadSettingsAndPermissions must run first, or every switch is false.
        /// </summary>
        private static readonly JsonSerializerSettings scriptJson = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            StringEscapeHandling = StringEscapeHandling.EscapeHtml
        };

        private string siteAddress;

        /// <summary>
        /// Set by the caller; when not null it is the base for back URLs in place of siteAddress.
        /// </summary>
        public string pageURL;

        public SocialMediaBoxController()
        {
        }

        public SocialMediaBoxController(string appPath, string webAddress)
        {
            // Only webAddress is kept. With neither it nor pageURL set, back URLs are written as
            // given.
            siteAddress = webAddress;
        }

        public string GenerateDataInit(int moduleId)
        {
            // The id carries the module id, so several gallery modules on one page get distinct
            // hidden divs.
            return "<div id=\"smbData" + moduleId + "\" style=\"display:none\"></div>";
        }

        public string GenerateScriptInit(SmbScriptInitOptions o, bool disableSharing, object third)
        {
            var box = new
            {
                containerID = o.containerID,
                moduleID = o.moduleID,
                requireAuthorInfo = o.requireAuthorInfo,
                disableSharing = disableSharing,
                showTwitter = smbMainSettings.ShowTwitter,
                showGooglePlus = smbMainSettings.ShowGooglePlus,
                showLinkedin = smbMainSettings.ShowLinkedin,
                showPinterest = smbMainSettings.ShowPinterest,
                showRating = smbMainSettings.ShowRating
            };
            return "<script type=\"text/javascript\">\njQuery.socialMediaBox(" + JsonConvert.SerializeObject(box, scriptJson) + ", [";
        }

        public string GenerateItemScript(SmbItemInitOptions item)
        {
            // Building a JObject first lets mediaBackURL be replaced before the final text is
            // written.
            JObject json = JObject.FromObject(item, JsonSerializer.Create(scriptJson));
            string baseUrl = pageURL ?? siteAddress;
            // the back URL is written for markup ("&amp;"); the box needs it plain and absolute for sharing
            if (item.mediaBackURL != null && baseUrl != null)
            {
                // Example: "/Gallery?mid=5&amp;mediaid=3" is decoded to "&" and joined to the
                // base's scheme and host. An absolute back URL replaces the base entirely. baseUrl
                // must itself be absolute for new Uri(baseUrl).
                json["mediaBackURL"] = new Uri(new Uri(baseUrl), HttpUtility.HtmlDecode(item.mediaBackURL)).AbsoluteUri;
            }
            return JsonConvert.SerializeObject(json, scriptJson);
        }

        public string GenerateScriptEnd(SmbScriptInitOptions o)
        {
            return "]);\n</script>\n";
        }
    }
}

namespace LanraVex.Modules.LanraVexGallery.SocialMediaBox
{
    public class SmbScriptInitOptions
    {
        public int moduleID;
        public string containerID;
        public bool requireAuthorInfo;
    }

    /// <summary>
    /// Each field becomes a JSON key spelled exactly as here, including DateUploaded and journaID;
    /// null strings and nullables are left out of the item.
    /// </summary>
    public class SmbItemInitOptions
    {
        public int moduleID;
        public int portalID;
        public int tabID;
        public int userIDVisitor;
        public int mediaID;
        public int userIDUploader;
        public int mediaPosition;
        public string thumbnailPath;
        public string title;
        public string description;
        public DateTime? DateUploaded;
        public string downloadUrl;
        public string itemResource;
        public string type;
        public string videoType;
        public string mWidth;
        public string mHeight;
        public string ratingValue;
        public int? journaID;
        public string mediaBackURL;
        public string isRatedByCurrentUser;
    }
}

namespace LanraVex.Modules.LanraVexGallery.SocialMediaBox.Config
{
    public enum LightBoxType
    {
        None,
        LanraVex,
        SMBLite
    }

    /// <summary>
    /// SmbLiteSettingsDataDB parses these names from the WrapperResizeDuration column.
    /// </summary>
    public enum WrapperResizeDurationValues
    {
        Normal,
        Slow,
        None
    }
}

namespace LanraVex.Modules.LanraVexGallery.SocialMediaBox.Light
{
    /// <summary>
    /// width and height stay 0 until one of the dimension setters finds both numbers; both setters
    /// parse in the same way.
    /// </summary>
    public class Item
    {
        public string id;
        public string title;
        public string socialUrl;
        public string type;
        public string src;
        public string source;
        public string videoId;
        public int width;
        public int height;

        public bool setFlowplayerDimensions(string customSettings)
        {
            return SetDimensions(customSettings);
        }

        public bool setEmbeddedVideoDimensions(string customSettings)
        {
            return SetDimensions(customSettings);
        }

        // accepts "width=640;height=360", an embed code's width="640" height="360" or JSON "width":640
        private bool SetDimensions(string customSettings)
        {
            int w, h;
            // Example: "width=640;height=360", width="640" and "width":640 all give 640; only the
            // first match of each name is used.
            Match mw = Regex.Match(customSettings ?? "", @"width[""']?\s*[=:]\s*[""']?(\d+)", RegexOptions.IgnoreCase);
            Match mh = Regex.Match(customSettings ?? "", @"height[""']?\s*[=:]\s*[""']?(\d+)", RegexOptions.IgnoreCase);
            // When either number is missing or too large for an int, false is returned and width
            // and height keep their old values.
            if (!mw.Success || !mh.Success || !int.TryParse(mw.Groups[1].Value, out w) || !int.TryParse(mh.Groups[1].Value, out h))
            {
                return false;
            }
            width = w;
            height = h;
            return true;
        }
    }
}
