/*
 * Holds the display settings of a nested lightbox gallery control and builds its share links,
 * media items, thumbnail paths and media-count labels. GenerateSmbLightItem turns one media data
 * row into a social-media-box item and raises the audio or video script flags it needs. The
 * Facebook, Google+, Twitter and Pinterest buttons each call GetMediaURLBackLink, which copies the
 * request's query string without the gallery's own keys and adds an edslb key naming this module
 * and the item. GetCurrentPageQueryStrings produces the "key=value&" string that GetCurrentPageURL
 * expects, and GetCurrentPageURL reads useFriendlyUrls, so that field must be set before it is
 * called.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;
using System.Web.Profile;
using LanraVex.Modules.LanraVexGallery;
using System.Web.Hosting;
using DotNetNuke.Services.Localization;
using DotNetNuke.Services.Url.FriendlyUrl;
using DotNetNuke.Common;
using DotNetNuke.Entities.Tabs;

using Newtonsoft.Json;

namespace LanraVex.Modules.LanraVexGallery
{
    public partial class DesktopModules_LanraVexGallery_Controls_LightboxNested : DotNetNuke.Entities.Modules.PortalModuleBase
    {
        /// <summary>
        /// Chooses which branch GetCurrentPageURL takes: the friendly-URL provider, or NavigateURL
        /// with the query split into parts.
        /// </summary>
        private bool useFriendlyUrls;

        protected DataSet dsImages;

        protected DataSet dsGalleriesToshow;

        protected XmlDocument myXmlDoc;

        protected PagedDataSource objPageSource;

        protected PagedDataSource objNestedPageSource;

        protected string CSSFile = "";

        public string MyFlashPath = "";

        public string CurrentPageQueryStrings = "";

        public string ModuleNBR = "";

        public string OpenLinkText = "";

        public string strOpenMedia = "";

        public string strUserUpload = "";

        public string strApprove = "";

        public string strDownloadImage = "";

        public string strAll = "";

        public string ShowFullscreen = "False";

        public string EmailText = "";

        public string EmailTextSubject = "";

        public string PrintImageText = "";

        public string PreloaderBackground = "";

        public string PreloaderClass = "";

        public string PreloaderImage = "";

        public string LightboxFullscreenTheme = "";

        public string CssClass = "";

        public string percentWidth = "";

        public string maxwidth = "";

        public string FixedResponsiveClass = "";

        public string FixedResponsiveNestedClass = "";

        public string NGThumbWidthPercent = "";

        public string HostPath = "";

        public string nestedmaxwidth = "";

        public string localecode = "";

        public string AnimSpeed = "";

        public string LightBoxSlideShow = "";

        public string PlayOnLoadLB = "";

        public string PlayOnLoad = "";

        public string LightboxType = "";

        public string PortfolioArrowFile = "";

        public string PortfolioDDMFile = "";

        public string ShowDownloadLinkLightbox = "";

        public string jQuery = "";

        /// <summary>
        /// Starts at 1, not 0.
        /// </summary>
        public int idNameCounter = 1;

        public int NGCategoryItems = 0;

        public int NGColumns = 0;

        public bool idNameStored = false;

        // Kept for postbacks: the gallery is opened on one request and paged on later ones.
        public bool CanUpload { get { return ViewState["CanUpload"] is bool && (bool)ViewState["CanUpload"]; } set { ViewState["CanUpload"] = value; } }

        public bool isHTML5 = false;

        /// <summary>
        /// Left null here, unlike edsLightboxItemJavaScript below, so it must be created before
        /// anything is appended to it.
        /// </summary>
        public StringBuilder edsLightboxData;

        public StringBuilder edsLightboxItemJavaScript = new StringBuilder();

        protected GalleryPortalSettings galleryPortalSettings;
        SocialMediaBoxController socialMediaController = new SocialMediaBoxController();

        SmbLiteSettings smbLightSettings = new SmbLiteSettings();

        bool smbScriptsLoaded = false;

        public bool loadAudioJS = false;

        public bool loadFlwPlayer5 = false;

        public bool showLightboxTitle = false;

        public bool showMediaTitle = false;

        public bool showMediaDescription = false;

        public bool showLightboxDescription = false;

        public bool showDownloadLink = false;

        public bool showSmbComments = false;

        public bool showSmbRating = false;

        public bool showLightboxThumbnails = false;

        public bool showSmbSocialSharing = false;

        public bool enableLocalization = false;

        public bool ShowToolTips = false;

        public bool AudioPlayOnLoad = false;

        public bool LightboxShowFullscreen = false;

        public bool UseFlowPlayer = false;

        public bool GalleryInfo = false;

        public bool MovInFlash = false;

        public bool NGShowName = false;

        public bool NGShowdescription = false;

        public bool NestedGalleries = false;

        /// <summary>
        /// Returns null for any MediaType other than Pic, Audio, Video or Embed, and for an Embed
        /// whose video id cannot be found, so callers must skip null results. The two ref flags are
        /// only ever set to true here, never cleared, so they stay raised across a loop over many
        /// rows and tell the caller which player scripts to load.
        /// </summary>
        protected LanraVex.Modules.LanraVexGallery.SocialMediaBox.Light.Item GenerateSmbLightItem(System.Data.DataRow drMediaRow, SmbLiteSettings smbLightSettings, string currentPageQueryStrings, bool useFriendlyUrls, int portalId, int tabId, ref bool loadFlwPlayer5, ref bool loadAudioJS)
        {
            // return
            LanraVex.Modules.LanraVexGallery.SocialMediaBox.Light.Item smbItem = new LanraVex.Modules.LanraVexGallery.SocialMediaBox.Light.Item();

            //get media item id
            smbItem.id = drMediaRow["ID"].ToString();

            //set title if smbLightSettings specify
            if (smbLightSettings.ShowTitle && (!String.IsNullOrEmpty(drMediaRow["Title"].ToString())))
            {
                // The title is set only when the settings ask for it and the row has a non-empty
                // title; otherwise it keeps its default.
                smbItem.title = drMediaRow["Title"].ToString();
            }

            // A share URL is built only when at least one of the five networks is enabled, so with
            // all of them off socialUrl is never assigned.
            if (smbLightSettings.ShowFacebook || smbLightSettings.ShowGooglePlus || smbLightSettings.ShowLinkedin || smbLightSettings.ShowPinterest || smbLightSettings.ShowTwitter)
            {
                // The page URL gets an edslb<ModuleID>=<item id> pair, then two lookup-table
                // strings that join the module id and item id onto the end.
                smbItem.socialUrl = this.GetCurrentPageURL(currentPageQueryStrings, "edslb" + smbLightSettings.ModuleID.ToString() + "=" + smbItem.id.ToString())
                    + StringLookup.LookupTable.KJMiNGbBx(74) + smbLightSettings.ModuleID.ToString()
                    + StringLookup.LookupTable.KJMiNGbBx(98) + smbItem.id.ToString();
            }

            switch (drMediaRow["MediaType"].ToString())
            {
                case "Pic":
                    smbItem.type = "image";
                    smbItem.src = drMediaRow["FilePath"].ToString();
                    break;
                case "Audio":
                    loadAudioJS = true;
                    smbItem.type = "audio";
                    smbItem.src = drMediaRow["FilePath"].ToString();
                    break;
                case "Video":
                    loadFlwPlayer5 = true;
                    smbItem.type = "video";
                    smbItem.source = "flowplayer";
                    smbItem.src = drMediaRow["FilePath"].ToString();
                    // Drops any query string from the video path, so "clip.mp4?v=2" becomes
                    // "clip.mp4" before it reaches the player.
                    if (smbItem.src.Contains("?")) smbItem.src = smbItem.src.Substring(0, smbItem.src.IndexOf("?"));
                    // When the custom settings give no usable dimensions, a 480 by 360 player size
                    // is used.
                    if (!smbItem.setFlowplayerDimensions(drMediaRow["CustomSettings"].ToString()))
                    {
                        //apply fallback dimensions
                        smbItem.width = 480;
                        smbItem.height = 360;
                    }
                    break;
                case "Embed":
                    //get embedded video id and source
                    smbItem.type = "video";
                    smbItem.source = StringHelpers.GetEmbedVideoSource(drMediaRow["FilePath"].ToString().ToLower());
                    smbItem.videoId = StringHelpers.VideoIdFromUrl(smbItem.source, drMediaRow["CustomSettings"].ToString());
                    // An embed without a recognisable video id cannot be played, so no item is
                    // produced for it.
                    if (String.IsNullOrEmpty((smbItem.videoId))) return null;
                    if (!smbItem.setEmbeddedVideoDimensions(drMediaRow["CustomSettings"].ToString()))
                    {
                        //apply fallback dimensions
                        smbItem.width = 480;
                        smbItem.height = 360;
                    }
                    break;
                default:
                    return null;
            }


            return smbItem;
        }

		
		
        /// <summary>
        /// Hides all five back and breadcrumb controls together, so none of them shows on its own.
        /// </summary>
        private void HideBackNavigation()
        {
            pnlNestedGalleryBackTop.Visible = false;
            pnlNestedGalleryBackBottom.Visible = false;
            pnlNestedGalleryBack.Visible = false;
            pnlBreadCrumb.Visible = false;
            btnBack.Visible = false;
        }


        /// <summary>
        /// Rebuilds the current page URL for one media item. Each query key and value is kept
        /// unless the key matches one of the five gallery keys (case-insensitively) or either part
        /// fails the XSS check; then edslb&lt;ModuleId&gt;=&lt;id&gt;&amp; is added. With
        /// ?page=2&amp;edslb5=9 and id 12 on module 5 the query part becomes
        /// "page=2&amp;edslb5=12&amp;".
        /// </summary>
        protected string GetMediaURLBackLink(object oPictureID)
        {
            string strQueryStrings = string.Empty;

            foreach (string objQuerystring in Request.QueryString.Keys)
            {
                // Query string keys can be null, for example for a bare parameter with no "=", so
                // they are skipped before any string method is called on them.
                if (objQuerystring != null && !StringHelpers.IsXSSAttack(objQuerystring))
                {
                    if (objQuerystring.ToLowerInvariant() != "lightboximage" &&
                        objQuerystring.ToLowerInvariant() != "lbgaltype" &&
                        objQuerystring.ToLowerInvariant() != "lbgal" &&
                        objQuerystring.ToLowerInvariant() != "tpggl" &&
                        objQuerystring.ToLowerInvariant() != "edslb")
                    {



                        string searchQueryValue = Request.QueryString[objQuerystring];

                        if (StringHelpers.IsXSSAttack(searchQueryValue) == false)
                        {
                            strQueryStrings = strQueryStrings + objQuerystring + "=" + searchQueryValue + "&";
                        }
                    }
                }
            }

            // Throws if the id cannot be converted to an int, so callers must pass a numeric id.
            int oImgID = System.Convert.ToInt32(oPictureID);


            strQueryStrings = strQueryStrings + "edslb" + ModuleId + "=" + oImgID + "&";



            // NavigateURL is called with an empty control key and an empty parameter, and the
            // result is followed by "&" if it already holds a "?", otherwise by "?".
            string strPathOut = DotNetNuke.Common.Globals.NavigateURL("", new string[] { "" });
            strPathOut = strPathOut + (strPathOut.Contains("?") ? "&" : "?") + strQueryStrings;

            return strPathOut;
        }

        /// <summary>
        /// Same filtering as GetMediaURLBackLink without the edslb pair, so the result is either
        /// empty or ends in "&amp;", e.g. "page=2&amp;sort=asc&amp;".
        /// </summary>
        protected string GetCurrentPageQueryStrings()
        {
            string strQueryStrings = string.Empty;

            foreach (string objQuerystring in Request.QueryString.Keys)
            {
                if (objQuerystring != null && !StringHelpers.IsXSSAttack(objQuerystring))
                {
                    if (objQuerystring.ToLowerInvariant() != "lightboximage" &&
                        objQuerystring.ToLowerInvariant() != "lbgaltype" &&
                        objQuerystring.ToLowerInvariant() != "lbgal" &&
                        objQuerystring.ToLowerInvariant() != "tpggl" &&
                        objQuerystring.ToLowerInvariant() != "edslb")
                    {



                        string searchQueryValue = Request.QueryString[objQuerystring];

                        if (StringHelpers.IsXSSAttack(searchQueryValue) == false)
                        {
                            strQueryStrings = strQueryStrings + objQuerystring + "=" + searchQueryValue + "&";
                        }
                    }
                }
            }

            return strQueryStrings;
        }

        /// <summary>
        /// mediaURL is the "key=value&amp;" string from GetCurrentPageQueryStrings and
        /// outQueryStrings is a single extra pair added at the end.
        /// </summary>
        protected string GetCurrentPageURL(string mediaURL, string outQueryStrings)
        {

            string[] objURLSplitQuery;
            if (useFriendlyUrls)
            {
                if (!string.IsNullOrEmpty(mediaURL))
                {
                    // Removes the trailing "&" and adds a leading "?", so "page=2&" becomes
                    // "?page=2" before it is appended to the /tabid/ path; an empty string is left
                    // empty.
                    mediaURL = "?" + mediaURL.Remove(mediaURL.Length - 1);
                }

                mediaURL = FriendlyUrlProvider.Instance().FriendlyUrl(new TabController().GetTab(TabId, PortalId, false), "/tabid/" + TabId.ToString() + mediaURL);
            }
            else
            {
                //split
                objURLSplitQuery = mediaURL.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                mediaURL = DotNetNuke.Common.Globals.NavigateURL(TabId, "", objURLSplitQuery);
            }

            //we allready have ? do not add again
            if (mediaURL.Contains("?"))
            {
                mediaURL = mediaURL + "&" + outQueryStrings;
            }
            else //we still didnt had any queyr strins
            {
                mediaURL = mediaURL + "?" + outQueryStrings;
            }

            return mediaURL;
        }

        /// <summary>
        /// Returns an empty string unless both settings are exactly "True", so the template below
        /// is used only when sharing and Facebook are both switched on.
        /// </summary>
        protected string GetFacebookIframeLikeButton(object oPictureID)
        {
            string strLikeButton = "";

            if (lightboxGallerySettings.SocialSharingButtons == "True" && lightboxGallerySettings.ShowFacebook == "True")
            {
                int oImgID = System.Convert.ToInt32(oPictureID);
                strLikeButton = "<iframe src=\"http://www.facebook.com/plugins/like.php?app_id=YOUR_FACEBOOK_APP_ID&amp;href=" +
                    "[URL]&amp;send=false&amp;layout=button_count&amp;width=150&amp;show_faces=false&amp;" +
                    "action=recommend&amp;colorscheme=light&amp;font=arial&amp;height=22" +
                    "&amp;appId=YOUR_FACEBOOK_APP_ID" +
                    "\" width=\"150\" height=\"22\" frameborder=\"0\" scrolling=\"no\"" +
                    " style=\"border:none; overflow:hidden; background-color:white; width:150; height:22; margin-left:3px; \"" +
                    " allowTransparency=\"true\" ></iframe>";

                string strURL = GetMediaURLBackLink(oPictureID);

                // The whole page URL is URL-encoded because it sits inside the href parameter of
                // the iframe's own query string.
                string strPathOut = Server.UrlEncode(strURL);
                strPathOut = strPathOut + Server.UrlEncode("edslb" + ModuleId + "=" + oImgID + "&");

                // Only the [URL] token is replaced; the rest of the template is emitted as
                // written.
                strLikeButton = strLikeButton.Replace("[URL]", strPathOut);
            }

            return strLikeButton;
        }

        /// <summary>
        /// Uses the same rule as the other buttons: markup only when sharing and Google+ are both
        /// "True", else an empty string.
        /// </summary>
        protected string GetGooglePlusButton(object oPictureID)
        {
            string strLikeButton = "";

            if (lightboxGallerySettings.SocialSharingButtons == "True" && lightboxGallerySettings.ShowGooglePlus == "True")
            {
                int oImgID = System.Convert.ToInt32(oPictureID);

                strLikeButton += "<div class=\"g-plusone\" data-size=\"medium\" data-href=\"[URL]&\"></div>";

                string strURL = GetMediaURLBackLink(oPictureID);

                string strPathOut = strURL;
                strPathOut = strPathOut + "edslb" + ModuleId + "=" + oImgID + "&";

                // The URL goes into an HTML attribute, so it is attribute-encoded rather than
                // URL-encoded.
                strLikeButton = strLikeButton.Replace("[URL]", HttpUtility.HtmlAttributeEncode(strPathOut));
            }

            return strLikeButton;
        }


        protected string GetTwitterButton(object oPictureID)
        {
            string strLikeButton = "";

            // Markup is produced only when sharing and Twitter are both "True"; otherwise the
            // empty string is returned.
            if (lightboxGallerySettings.SocialSharingButtons == "True" && lightboxGallerySettings.ShowTwitter == "True")
            {
                int oImgID = System.Convert.ToInt32(oPictureID);

                  strLikeButton = "<a href=\"https://twitter.com/share\" class=\"twitter-share-button\" data-url=\"[URL]\" "+
                                " data-text=\"Gallery Image Url\" data-count=\"horizontal\" data-via=\"\">Tweet</a>";


                string strURL = GetMediaURLBackLink(oPictureID);

                string strPathOut = strURL;

                strPathOut = strPathOut + "edslb" + ModuleId + "=" + oImgID + "&";
                strLikeButton = strLikeButton.Replace("[URL]", HttpUtility.HtmlAttributeEncode(strPathOut));
            }

            return strLikeButton;
        }

        /// <summary>
        /// Returns the Pinterest button markup for the media item.
        /// </summary>
        /// <param name="oPictureID"></param>
        /// <returns></returns>
        protected string GetPinterestButton(object oPictureID, object oFileName, object oThumbURL, object MediaType, object Description)
        {
            string strLikeButton = "";


            if (lightboxGallerySettings.SocialSharingButtons == "True" && lightboxGallerySettings.ShowPinterest == "True")
            {
                int oImgID = Convert.ToInt32(oPictureID);

                strLikeButton = "<a href=\"http://pinterest.com/pin/create/[Button]/?media=[MEDIAURL]&url=[URL]&description=" + Server.UrlEncode(Description.ToString()) + "\" class=\"pin-it-button\" count-layout=\"horizontal\">Pin It</a>";


                string strURL = GetMediaURLBackLink(oPictureID);

                // Encoded here because the page URL is the value of the url parameter in
                // Pinterest's query string.
                string strPathOut = Server.UrlEncode(strURL);
                strPathOut = strPathOut + Server.UrlEncode("edslb" + ModuleId + "=" + oImgID + "&");

                //need to get thumb path if there is no op
                string strFilepath = "";
                if (MediaType.ToString() == "Pic")
                {
                    strFilepath = System.Web.HttpContext.Current.Request.Url.Scheme + "://" + System.Web.HttpContext.Current.Request.Url.Authority + oFileName.ToString();
                }
                else
                {
                    strFilepath = System.Web.HttpContext.Current.Request.Url.Scheme + "://" + System.Web.HttpContext.Current.Request.Url.Authority + oThumbURL.ToString();
                }



                // [Button] becomes "button" and the media URL is URL-encoded for the same reason
                // as the page URL.
                strLikeButton = strLikeButton.Replace("[Button]", "button").Replace("[MEDIAURL]", Server.UrlEncode(strFilepath));

                strLikeButton = strLikeButton.Replace("[URL]", strPathOut);
            }

            return strLikeButton;
        }

        /// <summary>
        /// Gets the path of the thumbnail file, copying an older thumbnail into place when one exists.
        /// </summary>
        protected string GetThumbPath(object oThumbnailID, object oMediaID)
        {
            string strThumbPath = "";
            string oldThumb = "";

            // With a null or DBNull thumbnail id the path stays empty and the method returns an
            // empty string.
            if (oThumbnailID != null && oThumbnailID != DBNull.Value)
            {
                strThumbPath = this.PortalSettings.HomeDirectory.ToString() + "DNNGallery/" + this.ModuleId + "/" + lightboxGallerySettings.DisplayType + "/Thumbs/" + oMediaID + oThumbnailID;
            }

            if (File.Exists(Server.MapPath(strThumbPath)))
            {
                return strThumbPath;
            }

            oldThumb = this.PortalSettings.HomeDirectory.ToString() + "DNNGallery/" + this.ModuleId + "/" + lightboxGallerySettings.DisplayType + "/Thumbs/" + oThumbnailID;

            // The copy is made only when the new name was just found missing, so the destination
            // does not already exist.
            if (File.Exists(Server.MapPath(oldThumb)))
            {
                File.Copy(Server.MapPath(oldThumb), Server.MapPath(strThumbPath));
            }

            // The path is returned even when neither file exists, so the caller may get a path to
            // a file that is not there.
            return strThumbPath;

        }

        /// <summary>
        /// Method return gallery media count
        /// </summary>
        /// <param name="objGalleryID"></param>
        /// <returns></returns>
        protected string GetMediaInfo(object objGalleryID)
        {
            // The resource file lives one folder above /Controls/, so that segment is removed from
            // the control path before the strings are looked up.
            string srcPath = ControlPath.Replace("/Controls/", "/");
            string localTextPictures = DotNetNuke.Services.Localization.Localization.GetString("GalPictures.Text", srcPath);
            string localTextVideos = DotNetNuke.Services.Localization.Localization.GetString("GalVideos.Text", srcPath);
            string localTextMusic = DotNetNuke.Services.Localization.Localization.GetString("GalAudio.Text", srcPath);
            string localTextCLips = DotNetNuke.Services.Localization.Localization.GetString("GalEmbeded.Text", srcPath);


            int iGalId = System.Convert.ToInt32(objGalleryID);
            GalleryMediaCount objMediaCount = DataAcess.GetNumberOfMediaInGallery(PortalId, iGalId);
            string mediaInfoLine = "";

            if (objMediaCount.ImageCount > 0)
            {
                mediaInfoLine = mediaInfoLine + "[" + localTextPictures + ":" + objMediaCount.ImageCount + "]";
            }
            if (objMediaCount.VideoCount > 0)
            {
                mediaInfoLine = mediaInfoLine + "[" + localTextVideos + ":" + objMediaCount.VideoCount + "]";
            }
            if (objMediaCount.EmbededVideoCount > 0)
            {
                mediaInfoLine = mediaInfoLine + "[" + localTextCLips + ":" + objMediaCount.EmbededVideoCount + "]";
            }
            if (objMediaCount.AudioCount > 0)
            {
                mediaInfoLine = mediaInfoLine + "[" + localTextMusic + ":" + objMediaCount.AudioCount + "]";
            }

            // Any non-empty result is longer than five characters, so this wraps every result in a
            // Normal span and leaves an empty result as an empty string.
            if (mediaInfoLine.Length > 5)
            {

                mediaInfoLine = "<span class=\"Normal\">" + mediaInfoLine + "</span>";
            }

            return mediaInfoLine;
        }
    }
}
