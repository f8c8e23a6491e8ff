/*
 * Builds the page state for a lightbox gallery module on each request: it adds a legacy script for
 * old Internet Explorer, loads localized labels, reads the module's XML settings file into
 * lightboxGallerySettings and many fields, and then decides what to show. Settings arrive in three
 * ways: nodes read without a guard, which throw into the outer catch if absent; optional nodes
 * checked for existence first; and nodes read in try blocks whose catch supplies a default. The
 * query values nb/nbm pick a nested gallery and rpr/rprm pick an image to open, and each pair is
 * honored only when its module id matches this module. When the display type is not GALLERY, it
 * works out layout sizes and download rights, either lists nested galleries or loads the gallery
 * itself, and then moves the pager to the page holding the requested image. All settings are read
 * before that display branch, because the branch converts several of them in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using DotNetNuke;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;

using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Text;
using System.Data.SqlClient;
using System.Xml;
using DotNetNuke.Security.Roles;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security.Membership;
using System.Net.Mail;
using System.Xml.Linq;


namespace LanraVex.Modules.LanraVexGallery
{
    public partial class DesktopModules_LanraVexGallery_Controls_LightboxNested : PortalModuleBase
    {

        #region "Page Load"
        /// <summary>
        /// Runs on every request, postbacks included, so every field below is recomputed from the
        /// settings file each time. Only hfNestedOpen keeps its posted value on postbacks.
        /// GalleryID, intGalleryID and NestedCategory are also written into ViewState along the
        /// way.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception below lands in the catch at the end of the method, which hands it to the
            // host to log. The page then renders with whatever was set up before the failure.
            try
            {

                // && binds tighter than ||, so this reads as (IE and major version 10) or a user
                // agent naming MSIE 6, 7, 8 or 9. A null user agent is treated as an empty string,
                // so the regex side is then false.
                if (Request.Browser.Type.ToLower() == "ie" && Request.Browser.MajorVersion == 10 || System.Text.RegularExpressions.Regex.IsMatch(Request.UserAgent ?? "", "MSIE 6|MSIE 7|MSIE 8|MSIE 9"))
                {
                    // A null result, when no control with this ID is found, only skips the
                    // insertion below rather than throwing.
                    HtmlGenericControl root = (HtmlGenericControl)Page.FindControl("galleryMasterDiv");

                    Literal modernizrScript = new Literal();


                    // ResolveUrl turns the app-relative "~/" path into one rooted at the
                    // application's virtual directory, so the script path is still correct when
                    // the site runs under a sub-folder.
                    modernizrScript.Text = "<script type=\"text/javascript\" src=\"" + Page.ResolveUrl("~/desktopmodules/LanraVexgallery/Scripts/LightGallery/js/libs/modernizr.custom.js") + "\"></script>";

                    if (root != null)
                    {
                        // AddAt(0) puts the script tag ahead of every other child of the div, so
                        // it comes before the gallery markup inside it.
                        root.Controls.AddAt(0, modernizrScript);
                    }


                }


                // For ModuleId 412 this yields "nbr412". It prefixes client element IDs, as in the
                // auto-open script further down, which clicks "nbr412-lightbox-image-37" when rpr
                // is 37.
                ModuleNBR = "nbr" + this.ModuleId.ToString();
                // Drops the "Controls" segment so resource strings come from the module's root
                // folder. For example, "/DesktopModules/LanraVexGallery/Controls/" becomes
                // "/DesktopModules/LanraVexGallery/".
                string virtualpath = ControlPath.Replace("/Controls/", "/");
                // Each label is looked up under virtualpath. The resource keys differ from the
                // field names in places: lbFullscreenlink.Text feeds ShowFullscreen,
                // strLBEmailSubject.Text feeds EmailTextSubject and PrintText.Text feeds
                // PrintImageText.
                OpenLinkText = Localization.GetString("OpenLinkText.Text", virtualpath);
                strOpenMedia = Localization.GetString("OpenMedia.Text", virtualpath);
                strUserUpload = Localization.GetString("UserUpload.Text", virtualpath);
                strApprove = Localization.GetString("Approve.Text", virtualpath);

                strDownloadImage = Localization.GetString("DownloadImage.Text", virtualpath);
                strAll = Localization.GetString("All.Text", virtualpath);
                ShowFullscreen = Localization.GetString("lbFullscreenlink.Text", virtualpath);
                EmailText = Localization.GetString("EmailText.Text", virtualpath);
                EmailTextSubject = Localization.GetString("strLBEmailSubject.Text", virtualpath);
                PrintImageText = Localization.GetString("PrintText.Text", virtualpath);

                // localecode is non-empty only when the portal has more than one active language
                // and the request's culture differs from the system locale. For example, two
                // languages, a thread culture of fr-FR and a system locale of en-US give
                // enableLocalization true and localecode "fr-FR".
                if (Localization.ActiveLanguagesByPortalID(PortalId) > 1)
                {
                    if (Localization.SystemLocale == System.Threading.Thread.CurrentThread.CurrentCulture.ToString())
                    {
                        enableLocalization = false;
                        localecode = "";
                    }
                    else
                    {
                        enableLocalization = true;
                        localecode = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
                    }
                }
                else
                {
                    enableLocalization = false;
                    localecode = "";
                }

                // Fills galleryPortalSettings by reference. Its DisableSharingButtons flag is
                // checked further down to override the module's own sharing settings, so this call
                // has to come before that check.
                CacheController.GetGalleryPortalSettingsFromCache(this.PortalId, ref galleryPortalSettings);
                // Built from the request scheme and the raw Host header, so a port in that header
                // carries over into HostPath. If the server variable is missing, ToString throws
                // and control goes to the outer catch.
                HostPath = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.ServerVariables["HTTP_HOST"].ToString();


                #region "Check if mobile browser is being used"
                // Each test lowercases the user agent, so casing does not matter. Any match sets
                // isHTML5 to true, and nothing here sets it back to false, so an agent that
                // matches none of them leaves the field with whatever value it already had.
                if ((Request.UserAgent ?? "").ToLowerInvariant().Contains("android"))
                {
                    isHTML5 = true;
                }
                if ((Request.UserAgent ?? "").ToLowerInvariant().Contains("blackberry"))
                {
                    isHTML5 = true;
                }
                if ((Request.UserAgent ?? "").ToLowerInvariant().Contains("iphone"))
                {
                    isHTML5 = true;
                }
                if ((Request.UserAgent ?? "").ToLowerInvariant().Contains("ipad"))
                {
                    isHTML5 = true;
                }
                #endregion

                // With ControlPath "/DesktopModules/LanraVexGallery/Controls/" and ModuleId 412,
                // this loads "/DesktopModules/LanraVexGallery/Settings/Settings_412.xml". A
                // missing or malformed file throws, and the rest of Page_Load is skipped through
                // the outer catch.
                myXmlDoc.Load(Server.MapPath(string.Format("{0}Settings/Settings_{1}.xml", ControlPath.Replace("Controls/", ""), this.ModuleId)));
                XmlNode rootNode = myXmlDoc.DocumentElement;

                // Nodes read like this, with no null or HasChildNodes check, must exist and hold
                // text. Otherwise the lookup or .Value throws, control jumps to the outer catch,
                // and every later setting stays unread.
                lightboxGallerySettings.GalleryID = rootNode.SelectSingleNode("GalleryID").ChildNodes[0].Value.ToString();

                // Both parameters are needed, and nbm must equal this module's ID. A link aimed at
                // one gallery module therefore does not switch the gallery of another module on
                // the same page.
                if (Request.QueryString["nb"] != null && Request.QueryString["nbm"] != null)
                {
                    if (Request.QueryString["nbm"] == this.ModuleId.ToString())
                    {
                        lightboxGallerySettings.GalleryID = Request.QueryString["nb"];
                        // A non-"0" value here marks a nested gallery as opened, and the nested
                        // gallery list below is then skipped. Postbacks keep what the visitor opened since.
                        if (!IsPostBack) hfNestedOpen.Value = lightboxGallerySettings.GalleryID;
                    }
                }

                // Stored after the possible nb override, so ViewState carries the gallery actually
                // shown, which is not necessarily the one in the settings file.
                ViewState["GalleryID"] = lightboxGallerySettings.GalleryID;

                lightboxGallerySettings.DisplayType = rootNode.SelectSingleNode("DisplayType").ChildNodes[0].Value.ToString();

                // Optional nodes use this guard: when the node is absent or empty, the target
                // field keeps its prior value. bool.TryParse sets its out argument to false when
                // the text is not true or false in some casing, so a malformed value turns the
                // flag off.
                if (rootNode.SelectSingleNode("LightboxType") != null && rootNode.SelectSingleNode("LightboxType").HasChildNodes)
                {
                    LightboxType = rootNode.SelectSingleNode("LightboxType").ChildNodes[0].Value.ToString();
                }
                if (rootNode.SelectSingleNode("ShowLightboxTitle") != null && rootNode.SelectSingleNode("ShowLightboxTitle").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("ShowLightboxTitle").ChildNodes[0].Value, out showLightboxTitle);

                }
                // These TG values stay strings here. TGColumns and TGImageWidth are converted to
                // integers in the display branch, and TGCSSFile loses its last four characters
                // there, so by then they must be numeric or end in a four-character extension.
                lightboxGallerySettings.TGColumns = rootNode.SelectSingleNode("TGColumns").ChildNodes[0].Value.ToString();
                lightboxGallerySettings.TGImageHeight = rootNode.SelectSingleNode("TGImageHeight").ChildNodes[0].Value.ToString();
                lightboxGallerySettings.TGImageWidth = rootNode.SelectSingleNode("TGImageWidth").ChildNodes[0].Value.ToString();
                lightboxGallerySettings.TGItemsPerPage = rootNode.SelectSingleNode("TGItemsPerPage").ChildNodes[0].Value.ToString();
                lightboxGallerySettings.TGCSSFile = rootNode.SelectSingleNode("TGCSSFile").ChildNodes[0].Value.ToString();
                lightboxGallerySettings.ShowTitle = rootNode.SelectSingleNode("ShowTitle").ChildNodes[0].Value.ToString();
                if (rootNode.SelectSingleNode("ShowMediaTitle") != null && rootNode.SelectSingleNode("ShowMediaTitle").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("ShowMediaTitle").ChildNodes[0].Value, out showMediaTitle);
                }
                if (rootNode.SelectSingleNode("ShowMediaDescription") != null && rootNode.SelectSingleNode("ShowMediaDescription").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("ShowMediaDescription").ChildNodes[0].Value, out showMediaDescription);

                }


                lightboxGallerySettings.ShowDescription = rootNode.SelectSingleNode("ShowDescription").ChildNodes[0].Value.ToString();
                lightboxGallerySettings.VGSkin = rootNode.SelectSingleNode("VGSkin").ChildNodes[0].Value.ToString();
                lightboxGallerySettings.InfoButton = rootNode.SelectSingleNode("InfoButton").ChildNodes[0].Value.ToString();
                if (rootNode.SelectSingleNode("ShowLightboxDescription") != null && rootNode.SelectSingleNode("ShowLightboxDescription").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("ShowLightboxDescription").ChildNodes[0].Value, out showLightboxDescription);

                }

                lightboxGallerySettings.AllowFullscreen = rootNode.SelectSingleNode("AllowFullscreen").ChildNodes[0].Value.ToString();
                // Lowercased, so a stored "True" is held as "true".
                lightboxGallerySettings.TGSmartResize = rootNode.SelectSingleNode("TGSmartResize").ChildNodes[0].Value.ToString().ToLowerInvariant();

                if (rootNode.SelectSingleNode("ShowDownloadLink") != null && rootNode.SelectSingleNode("ShowDownloadLink").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("ShowDownloadLink").ChildNodes[0].Value, out showDownloadLink);

                }
                // Nodes read inside a try fall back to a fixed default when missing or empty,
                // because the null node or empty child list throws before the assignment and the
                // catch supplies the value. The XML element here is EnableUserMedia, while the
                // setting it fills is EnableUserUpload.
                try
                {
                    lightboxGallerySettings.EnableUserUpload = rootNode.SelectSingleNode("EnableUserMedia").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.EnableUserUpload = "False";
                }

                try
                {
                    lightboxGallerySettings.LbNestedbackButtonPos = rootNode.SelectSingleNode("LbNestedbackButtonPos").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.LbNestedbackButtonPos = "TL";
                }

                try
                {
                    // Both values share one try. If the second node is missing, the catch resets
                    // both to SortOrder and ASC, which discards a NestedSorting value that was
                    // already read.
                    lightboxGallerySettings.NestedSorting = rootNode.SelectSingleNode("NestedSorting").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.NestedSortingAscType = rootNode.SelectSingleNode("NestedSortingAscType").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.NestedSorting = "SortOrder";
                    lightboxGallerySettings.NestedSortingAscType = "ASC";
                }



                try
                {
                    lightboxGallerySettings.JpegQuality = rootNode.SelectSingleNode("JpegQuality").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.JpegQuality = "85";
                }


                try
                {
                    // One try covers all four values, so a single missing node resets every one of
                    // them to "False", including the ones already read. The DisableSharingButtons
                    // check below can force them off again regardless of the file.
                    lightboxGallerySettings.SocialSharingButtons = rootNode.SelectSingleNode("SocialSharingButtons").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.ShowTwitter = rootNode.SelectSingleNode("ShowTwitter").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.ShowFacebook = rootNode.SelectSingleNode("ShowFacebook").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.ShowGooglePlus = rootNode.SelectSingleNode("ShowGooglePlus").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.SocialSharingButtons = "False";
                    lightboxGallerySettings.ShowTwitter = "False";
                    lightboxGallerySettings.ShowFacebook = "False";
                    lightboxGallerySettings.ShowGooglePlus = "False";

                }

                try
                {
                    // These three are lowercased, so values read from the file are "true" or
                    // "false", while the catch defaults keep a capital "False".
                    lightboxGallerySettings.LightboxShowPrint = rootNode.SelectSingleNode("LightboxShowPrint").ChildNodes[0].Value.ToString().ToLowerInvariant();
                    lightboxGallerySettings.LightboxShowEmail = rootNode.SelectSingleNode("LightboxShowEmail").ChildNodes[0].Value.ToString().ToLowerInvariant();
                    lightboxGallerySettings.LightboxSocialSharing = rootNode.SelectSingleNode("LightboxSocialSharing").ChildNodes[0].Value.ToString().ToLowerInvariant();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.LightboxShowPrint = "False";
                    lightboxGallerySettings.LightboxShowEmail = "False";
                    lightboxGallerySettings.LightboxSocialSharing = "False";
                }

                // This portal-wide switch is applied after the module values are read, so it
                // overrides them. Because SocialSharingButtons becomes "False", the descriptor
                // string assigned further down then replaces it.
                if (galleryPortalSettings.DisableSharingButtons)
                {
                    lightboxGallerySettings.SocialSharingButtons = "False";
                    lightboxGallerySettings.ShowTwitter = "False";
                    lightboxGallerySettings.ShowFacebook = "False";
                    lightboxGallerySettings.ShowGooglePlus = "False";
                    lightboxGallerySettings.LightboxSocialSharing = "False";
                }

                if (rootNode.SelectSingleNode("ShowPinterest") != null && rootNode.SelectSingleNode("ShowPinterest").HasChildNodes)
                {
                    lightboxGallerySettings.ShowPinterest = rootNode.SelectSingleNode("ShowPinterest").ChildNodes[0].Value.ToString();
                }
                else
                {
                    lightboxGallerySettings.ShowPinterest = "False";
                }
                try
                {

                    lightboxGallerySettings.RandomizeMedia = rootNode.SelectSingleNode("RandomizeMedia").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.RandomizeMedia = "False";
                }

                try
                {

                    // MediaSorting and MediaSortingAscType have separate try blocks, so each falls
                    // back to its own default independently, unlike the nested sorting pair above.
                    lightboxGallerySettings.MediaSorting = rootNode.SelectSingleNode("MediaSorting").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.MediaSorting = "SortOrder";
                }

                try
                {

                    lightboxGallerySettings.MediaSortingAscType = rootNode.SelectSingleNode("MediaSortingAscType").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.MediaSortingAscType = "ASC";
                }

                try
                {

                    // Lowercased so that the comparison with "plain" in the display branch matches
                    // any casing. The default "plain" selects the text preloader there.
                    lightboxGallerySettings.PreloaderType = rootNode.SelectSingleNode("Preloader").ChildNodes[0].Value.ToString().ToLowerInvariant();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.PreloaderType = "plain";
                }


                try
                {
                    lightboxGallerySettings.NestedCategory = rootNode.SelectSingleNode("NestedCategory").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.NestedCategory = "False";
                }

                try
                {

                    lightboxGallerySettings.ApproveMedia = rootNode.SelectSingleNode("ApproveMedia").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {
                    lightboxGallerySettings.ApproveMedia = "False";
                }

                if (rootNode.SelectSingleNode("LightboxShowFullscreen") != null && rootNode.SelectSingleNode("LightboxShowFullscreen").HasChildNodes)
                {
                    // A false value here hides pnlFullscreenlink in the display branch.
                    bool.TryParse(rootNode.SelectSingleNode("LightboxShowFullscreen").ChildNodes[0].Value, out LightboxShowFullscreen);

                }



                // PortfolioMenuType keeps its original casing and defaults to "PARENT". The two
                // arrow settings below are lowercased and default to a lowercase "false".
                try
                {
                    lightboxGallerySettings.PortfolioMenuType = rootNode.SelectSingleNode("PortfolioMenuType").ChildNodes[0].Value.ToString();


                }
                catch (Exception)
                {
                    lightboxGallerySettings.PortfolioMenuType = "PARENT";
                }

                try
                {
                    lightboxGallerySettings.PortfolioShowArrows = rootNode.SelectSingleNode("PortfolioShowArrows").ChildNodes[0].Value.ToString().ToLowerInvariant();


                }
                catch (Exception)
                {
                    lightboxGallerySettings.PortfolioShowArrows = "false";
                }

                try
                {
                    lightboxGallerySettings.PortfolioAutoHideArrows = rootNode.SelectSingleNode("PortfolioAutoHideArrows").ChildNodes[0].Value.ToString().ToLowerInvariant();


                }
                catch (Exception)
                {
                    lightboxGallerySettings.PortfolioAutoHideArrows = "false";
                }
                // Only the file name is stored here. The display branch later prefixes it with the
                // module folder and an includes subfolder, as it does for PortfolioArrowFile.
                if (rootNode.SelectSingleNode("PortfolioDDMFile") != null && rootNode.SelectSingleNode("PortfolioDDMFile").HasChildNodes)
                {
                    PortfolioDDMFile = rootNode.SelectSingleNode("PortfolioDDMFile").ChildNodes[0].Value.ToString();


                }
                if (rootNode.SelectSingleNode("PortfolioArrowFile") != null && rootNode.SelectSingleNode("PortfolioArrowFile").HasChildNodes)
                {
                    PortfolioArrowFile = rootNode.SelectSingleNode("PortfolioArrowFile").ChildNodes[0].Value.ToString();

                }
                if (rootNode.SelectSingleNode("AudioPlayOnLoad") != null && rootNode.SelectSingleNode("AudioPlayOnLoad").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("AudioPlayOnLoad").ChildNodes[0].Value, out AudioPlayOnLoad);

                }

                try
                {
                    lightboxGallerySettings.PortfolioDisplayTitle = rootNode.SelectSingleNode("PortfolioDisplayTitle").ChildNodes[0].Value.ToString();


                }
                catch (Exception)
                {
                    lightboxGallerySettings.PortfolioDisplayTitle = "";
                }

                try
                {
                    // DisplayNestedGalleries and NGShowAllGalleries are later compared with the
                    // exact text "True", so a stored "true" does not enable the nested list or the
                    // all-galleries view.
                    lightboxGallerySettings.DisplayNestedGalleries = rootNode.SelectSingleNode("DisplayNestedGalleries").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.NGShowAllGalleries = rootNode.SelectSingleNode("NGShowAllGalleries").ChildNodes[0].Value.ToString();


                }
                catch (Exception)
                {
                    lightboxGallerySettings.DisplayNestedGalleries = "False";
                    lightboxGallerySettings.NGShowAllGalleries = "False";
                }

                if (rootNode.SelectSingleNode("NGCategoryItems") != null && rootNode.SelectSingleNode("NGCategoryItems").HasChildNodes)
                {
                    // int.TryParse leaves NGCategoryItems at 0 when the text is not an integer.
                    int.TryParse(rootNode.SelectSingleNode("NGCategoryItems").ChildNodes[0].Value, out NGCategoryItems);

                }
                if (rootNode.SelectSingleNode("LightBoxSlideShow") != null && rootNode.SelectSingleNode("LightBoxSlideShow").HasChildNodes)
                {
                    LightBoxSlideShow = rootNode.SelectSingleNode("LightBoxSlideShow").ChildNodes[0].Value.ToString().ToLowerInvariant();
                }
                try
                {
                    // The default interval "5" is what the display branch substitutes when
                    // LightBoxSlideShow is "none".
                    lightboxGallerySettings.LightBoxSlideShowInterval = rootNode.SelectSingleNode("LightBoxSlideShowInterval").ChildNodes[0].Value.ToString().ToLowerInvariant();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.LightBoxSlideShowInterval = "5";
                }

                if (rootNode.SelectSingleNode("ShowLightboxThumbnails") != null && rootNode.SelectSingleNode("ShowLightboxThumbnails").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("ShowLightboxThumbnails").ChildNodes[0].Value, out showLightboxThumbnails);

                }
                try
                {
                    lightboxGallerySettings.LightBoxSSAP = rootNode.SelectSingleNode("LightBoxSSAP").ChildNodes[0].Value.ToString().ToLowerInvariant();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.LightBoxSSAP = "False";
                }

                if (rootNode.SelectSingleNode("AnimSpeed") != null && rootNode.SelectSingleNode("AnimSpeed").HasChildNodes)
                {
                    AnimSpeed = rootNode.SelectSingleNode("AnimSpeed").ChildNodes[0].Value.ToString();
                }

                try
                {
                    // Holds role names separated by semicolons. The download check in the display
                    // branch splits this text on ';' and also searches it as a whole.
                    lightboxGallerySettings.DownloadRoles = rootNode.SelectSingleNode("DownloadRoles").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.DownloadRoles = "";
                }

                try
                {
                    lightboxGallerySettings.UseViewAsDownload = rootNode.SelectSingleNode("UseViewAsDownload").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.UseViewAsDownload = "False";
                }

                try
                {
                    lightboxGallerySettings.OpenMediaUrl = rootNode.SelectSingleNode("OpenMediaUrl").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.NewWindow = rootNode.SelectSingleNode("NewWindow").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {
                    lightboxGallerySettings.OpenMediaUrl = "False";
                    lightboxGallerySettings.NewWindow = "False";
                }



                try
                {
                    lightboxGallerySettings.LightBoxSSAP = rootNode.SelectSingleNode("LightBoxSSAP").ChildNodes[0].Value.ToString().ToLowerInvariant();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.LightBoxSSAP = "False";
                }

                // The same lowercased text goes to both fields. PlayOnLoadLB keeps it as read,
                // while PlayOnLoad is later turned into "true" or "false" in the display branch.
                if (rootNode.SelectSingleNode("PlayOnLoad") != null && rootNode.SelectSingleNode("PlayOnLoad").HasChildNodes)
                {
                    PlayOnLoadLB = rootNode.SelectSingleNode("PlayOnLoad").ChildNodes[0].Value.ToString().ToLowerInvariant();

                    PlayOnLoad = rootNode.SelectSingleNode("PlayOnLoad").ChildNodes[0].Value.ToString().ToLowerInvariant();
                }


                try
                {
                    // The default "theme-teal.css" becomes "theme-teal" in the display branch,
                    // which cuts the text at its last dot.
                    lightboxGallerySettings.LightboxFullscreenTheme = rootNode.SelectSingleNode("LightboxFullscreenTheme").ChildNodes[0].Value.ToString();

                }
                catch (Exception)
                {
                    lightboxGallerySettings.LightboxFullscreenTheme = "theme-teal.css";
                }



                try
                {
                    lightboxGallerySettings.TooltipPosition = rootNode.SelectSingleNode("TooltipPosition").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.TargetPosition = rootNode.SelectSingleNode("TargetPosition").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.ShowEffect = rootNode.SelectSingleNode("ShowEffects").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.ShowEffectDuration = rootNode.SelectSingleNode("ShowEffectDuration").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.HideEffect = rootNode.SelectSingleNode("HideEffect").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.HideEffectDuration = rootNode.SelectSingleNode("HideEffectDuration").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.TooltipBorder = rootNode.SelectSingleNode("TooltipBorder").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.TooltipRadius = rootNode.SelectSingleNode("TooltipRadius").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.TooltipTheme = rootNode.SelectSingleNode("TooltipTheme").ChildNodes[0].Value.ToString();



                    // Each effect is turned into an argument fragment ending in a comma. "bounce"
                    // and "shake" get a fixed times option, giving "'bounce',   { times: 3 },".
                    // Any other effect gets its duration, so "fade" with "normal" becomes
                    // "'fade',normal,".
                    if (lightboxGallerySettings.ShowEffect == "bounce" || lightboxGallerySettings.ShowEffect == "shake")
                    {
                        lightboxGallerySettings.ShowEffect = "'" + lightboxGallerySettings.ShowEffect.ToString() + "',   { times: 3 },";
                    }
                    else
                    {
                        lightboxGallerySettings.ShowEffect = "'" + lightboxGallerySettings.ShowEffect.ToString() + "'," + lightboxGallerySettings.ShowEffectDuration + ",";
                    }

                    if (lightboxGallerySettings.HideEffect == "bounce" || lightboxGallerySettings.HideEffect == "shake")
                    {
                        lightboxGallerySettings.HideEffect = "'" + lightboxGallerySettings.HideEffect.ToString() + "',   { times: 3 },";
                    }
                    else
                    {
                        lightboxGallerySettings.HideEffect = "'" + lightboxGallerySettings.HideEffect.ToString() + "'," + lightboxGallerySettings.HideEffectDuration + ",";
                    }

                }
                catch (Exception)
                {
                    // These defaults apply when any tooltip node is missing. ShowEffect and
                    // HideEffect are then wrapped using whatever they held at the moment the
                    // exception was raised, which is the raw node text if they had already been
                    // read.
                    lightboxGallerySettings.TooltipPosition = "bottom center";
                    lightboxGallerySettings.TargetPosition = "top center";
                    lightboxGallerySettings.ShowEffectDuration = "normal";
                    lightboxGallerySettings.HideEffectDuration = "normal";
                    lightboxGallerySettings.TooltipBorder = "10";
                    lightboxGallerySettings.TooltipRadius = "10";
                    lightboxGallerySettings.TooltipTheme = "gray";

                    lightboxGallerySettings.ShowEffect = "'" + lightboxGallerySettings.ShowEffect.ToString() + "'," + lightboxGallerySettings.ShowEffectDuration + ",";
                    lightboxGallerySettings.HideEffect = "'" + lightboxGallerySettings.HideEffect.ToString() + "'," + lightboxGallerySettings.HideEffectDuration + ",";
                }


                if (rootNode.SelectSingleNode("UseFlowPlayer") != null && rootNode.SelectSingleNode("UseFlowPlayer").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("UseFlowPlayer").ChildNodes[0].Value, out UseFlowPlayer);

                }

                if (rootNode.SelectSingleNode("GalleryInfo") != null && rootNode.SelectSingleNode("GalleryInfo").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("GalleryInfo").ChildNodes[0].Value, out GalleryInfo);

                }


                // NestedCategory is read a second time here with an empty catch. When the node is
                // missing, the "False" set by the earlier read stays in place.
                try
                {
                    lightboxGallerySettings.NestedCategory = rootNode.SelectSingleNode("NestedCategory").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {


                }

                if (rootNode.SelectSingleNode("MovInFlash") != null && rootNode.SelectSingleNode("MovInFlash").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("MovInFlash").ChildNodes[0].Value, out MovInFlash);

                }

                if (rootNode.SelectSingleNode("NGGalleryColumns") != null && rootNode.SelectSingleNode("NGGalleryColumns").HasChildNodes)
                {
                    // NGColumns is used as the divisor for the nested thumbnail width in the
                    // display branch.
                    int.TryParse(rootNode.SelectSingleNode("NGGalleryColumns").ChildNodes[0].Value, out NGColumns);

                }
                if (rootNode.SelectSingleNode("NGShowName") != null && rootNode.SelectSingleNode("NGShowName").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("NGShowName").ChildNodes[0].Value, out NGShowName);

                }
                if (rootNode.SelectSingleNode("NGShowdescription") != null && rootNode.SelectSingleNode("NGShowdescription").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("NGShowdescription").ChildNodes[0].Value, out NGShowdescription);

                }
                try
                {
                    // Both values share one try, so a missing SSTNProportionally node also resets
                    // NGGalleriesToShow to "gallery".
                    lightboxGallerySettings.NGGalleriesToShow = rootNode.SelectSingleNode("NGGalleriesToShow").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.SSTNProportionally = rootNode.SelectSingleNode("SSTNProportionally").ChildNodes[0].Value.ToString();


                }
                catch (Exception)
                {
                    lightboxGallerySettings.NGGalleriesToShow = "gallery";
                    lightboxGallerySettings.SSTNProportionally = "False";

                }


                if (rootNode.SelectSingleNode("ShowToolTips") != null && rootNode.SelectSingleNode("ShowToolTips").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("ShowToolTips").ChildNodes[0].Value, out ShowToolTips);
                }
                try
                {
                    lightboxGallerySettings.LightboxFullscreenShowNavigation = rootNode.SelectSingleNode("LightboxFullscreenShowNavigation").ChildNodes[0].Value.ToString().ToLowerInvariant();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.LightboxFullscreenShowNavigation = "False";
                }

                try
                {
                    lightboxGallerySettings.NGThumbHeight = rootNode.SelectSingleNode("NGThumbHeight").ChildNodes[0].Value.ToString();
                    lightboxGallerySettings.NGThumbWidth = rootNode.SelectSingleNode("NGThumbWidth").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {

                    lightboxGallerySettings.NGThumbHeight = "specific";
                    lightboxGallerySettings.NGThumbWidth = "specific";
                }



                if (rootNode.SelectSingleNode("FixedResponsiveLayoutTypeSelect") != null && rootNode.SelectSingleNode("FixedResponsiveLayoutTypeSelect").HasChildNodes)
                {


                    // Lowercased, with a default of "false". The display branch treats any value
                    // other than "false" as the fixed responsive layout.
                    lightboxGallerySettings.FixedResponsiveLayoutTypeSelect = rootNode.SelectSingleNode("FixedResponsiveLayoutTypeSelect").ChildNodes[0].Value.ToString().ToLowerInvariant();
                }
                else
                {
                    lightboxGallerySettings.FixedResponsiveLayoutTypeSelect = "false";
                }

                try
                {
                    lightboxGallerySettings.LbNestedbackButtonPos = rootNode.SelectSingleNode("LbNestedbackButtonPos").ChildNodes[0].Value.ToString();
                }
                catch (Exception)
                {


                    lightboxGallerySettings.LbNestedbackButtonPos = "TL";
                }

                if (rootNode.SelectSingleNode("LightboxSelection") != null && rootNode.SelectSingleNode("LightboxSelection").HasChildNodes)
                {
                    lightboxGallerySettings.LightboxSelection = rootNode.SelectSingleNode("LightboxSelection").ChildNodes[0].Value.ToString();
                }
                else
                {
                    lightboxGallerySettings.LightboxSelection = "0";
                }


                // Only the value "auto" is resolved per request. A mobile browser, detected by the
                // framework's browser capabilities or by the user-agent pattern, gets "1". Any
                // other browser keeps "auto", which later suppresses the auto-open script.
                if (lightboxGallerySettings.LightboxSelection == "auto")
                {
                    bool isMobileDevice =
           Request.Browser.IsMobileDevice;
                    if (!isMobileDevice && !string.IsNullOrEmpty(Request.UserAgent))
                    {
                        // The pattern runs only when the capabilities did not already report a
                        // mobile device. IgnoreCase lets it match mixed-case agents, and a new
                        // Regex object is built on each request that reaches this line.
                        isMobileDevice = new Regex(@"android.+mobile|avantgo|bada\/|blackberry|blazer|compal|elaine|fennec|hiptop|iemobile|ip(hone|od)|iris|kindle|lge |maemo|midp|mmp|mobile.+firefox|netfront|opera m(ob|in)i|palm( os)?|phone|p(ixi|re)\/|plucker|pocket|psp|series(4|6)0|symbian|treo|up\.(browser|link)|vodafone|wap|windows (ce|phone)|xda|xiino", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled).IsMatch(Request.UserAgent);
                    }
                    if (isMobileDevice)
                    {
                        lightboxGallerySettings.LightboxSelection = "1";
                    }
                }

                bool hideParent = false;
                if (rootNode.SelectSingleNode("HideParentGallery") != null && rootNode.SelectSingleNode("HideParentGallery").HasChildNodes)
                {
                    bool.TryParse(rootNode.SelectSingleNode("HideParentGallery").ChildNodes[0].Value, out hideParent);

                }

                // Hides the whole table gallery and puts a localized message into ltOpenImage.
                // That literal is overwritten if the rpr auto-open script is emitted further down.
                if (hideParent)
                {
                    upTableGallery.Visible = false;
                    ltOpenImage.Text = Localization.GetString("HideParentGallery", virtualpath);
                }


                // Only the exact text "False" is replaced, whether it came from the file, a catch
                // default or the portal override. It becomes a descriptor string with text, image,
                // width and height. A lowercase "false" passes through unchanged.
                if (lightboxGallerySettings.SocialSharingButtons == "False")
                {
                    lightboxGallerySettings.SocialSharingButtons = "{txt:'Share object on', img:'sharingimages.png', w:600, h:300}";
                }

                // Stored as a string here and assigned again in the display branch from the same
                // GalleryID.
                ViewState["intGalleryID"] = lightboxGallerySettings.GalleryID.ToString();

                ViewState["NestedCategory"] = lightboxGallerySettings.NestedCategory;

                #region "SEO/Friendly Url"
                useFriendlyUrls = DotNetNuke.Entities.Host.Host.UseFriendlyUrls;

                if (rootNode.SelectSingleNode("NGGalResizeProportionally") != null && rootNode.SelectSingleNode("NGGalResizeProportionally").HasChildNodes)
                {
                    lightboxGallerySettings.NGGalResizeProportionally = rootNode.SelectSingleNode("NGGalResizeProportionally").ChildNodes[0].Value.ToString();
                }
                else
                {
                    lightboxGallerySettings.NGGalResizeProportionally = "False";
                }

                // This node has no guard, so it must exist. Only the exact lowercase "true" turns
                // blog integration on.
                lightboxGallerySettings.IntegrateBlog = rootNode.SelectSingleNode("IntegrateBlog").ChildNodes[0].Value.ToString();

                if (lightboxGallerySettings.IntegrateBlog == "true")
                {
                    lightboxGallerySettings.QueryString = rootNode.SelectSingleNode("QueryString").ChildNodes[0].Value.ToString();
                    // DisplayType is forced to GALLERY first and restored from the file only if a
                    // matching row is found. A missing query value or an unknown key therefore
                    // leaves GALLERY in place, and the else branch at the end hides
                    // upTableGallery.
                    lightboxGallerySettings.DisplayType = "GALLERY";
                    if (Request.QueryString[lightboxGallerySettings.QueryString] != null)
                    {
                        // A throwaway GridView runs the data source's select with the portal ID,
                        // module ID and query value as its first three parameters, and the fifth
                        // cell of the first row is taken as the gallery ID. The grid is never
                        // added to the page and is disposed afterwards.
                        GridView gvIntegrate = new GridView();

                        gvIntegrate.DataSource = this.odsIntegrate;
                        odsIntegrate.SelectParameters[0].DefaultValue = this.PortalId.ToString();
                        odsIntegrate.SelectParameters[1].DefaultValue = this.ModuleId.ToString();
                        odsIntegrate.SelectParameters[2].DefaultValue = Request.QueryString[lightboxGallerySettings.QueryString];
                        gvIntegrate.DataBind();

                        if (gvIntegrate.Rows.Count > 0)
                        {
                            lightboxGallerySettings.GalleryID = gvIntegrate.Rows[0].Cells[4].Text.ToString();
                            ViewState["GalleryID"] = lightboxGallerySettings.GalleryID;

                            lightboxGallerySettings.DisplayType = rootNode.SelectSingleNode("DisplayType").ChildNodes[0].Value.ToString();

                        }

                        gvIntegrate.Dispose();
                    }

                }

                #endregion


                // Everything below runs only when DisplayType is not exactly "GALLERY". The
                // comparison is case-sensitive.
                if (lightboxGallerySettings.DisplayType != "GALLERY")
                {

                    //MEDIA 

                    if (lightboxGallerySettings.PreloaderType == "plain")
                    {
                        // The plain preloader uses a CSS text class and a GIF with no background
                        // class. Any other type uses the "preloader" background and the "ring"
                        // style instead.
                        PreloaderBackground = "";
                        PreloaderClass = "preloadertext";
                        PreloaderImage = "includes/loading.gif";
                    }
                    else
                    {
                        PreloaderBackground = "preloader";
                        PreloaderClass = "";
                        PreloaderImage = "ring";
                    }

                    PortfolioArrowFile = ControlPath.Replace("/Controls/", "") + "includes/arrows/" + PortfolioArrowFile;
                    PortfolioDDMFile = ControlPath.Replace("/Controls/", "") + "includes/portfolio_menu/" + PortfolioDDMFile;
                    #region "Buttons"
                    if (!LightboxShowFullscreen)
                    {
                        pnlFullscreenlink.Visible = false;
                    }

                    // These flags are stored as "1" for on. Any other value, including "True",
                    // becomes "false".
                    if (lightboxGallerySettings.AllowFullscreen == "1")
                    {
                        lightboxGallerySettings.AllowFullscreen = "true";
                    }
                    else
                    {
                        lightboxGallerySettings.AllowFullscreen = "false";
                    }

                    if (lightboxGallerySettings.InfoButton == "1")
                    {
                        lightboxGallerySettings.InfoButton = "true";
                    }
                    else
                    {
                        lightboxGallerySettings.InfoButton = "false";
                    }

                    // The mapping is inverted: the stored word "none" yields "true", and every
                    // other value yields "false".
                    if (PlayOnLoad == "none")
                    {
                        PlayOnLoad = "true";
                    }
                    else
                    {
                        PlayOnLoad = "false";
                    }
                    #endregion

                    // Download is allowed when the user is in any listed role, when nobody is
                    // logged in (UserId -1) and the list names "Unauthenticated Users", or when
                    // the list names "All Users". The last two checks use Contains on the whole
                    // string, so they are substring matches. For example, "Administrators;All
                    // Users" allows everyone.
                    bool allowDownload = false;
                    string[] roles = lightboxGallerySettings.DownloadRoles.Split(';');
                    foreach (string role in roles)
                    {
                        if (this.UserInfo.IsInRole(role))
                        {
                            allowDownload = true;
                        }
                    }
                    if (this.UserId == -1)
                    {
                        if (lightboxGallerySettings.DownloadRoles.Contains("Unauthenticated Users"))

                        {
                            allowDownload = true;
                        }

                    }
                    if (lightboxGallerySettings.DownloadRoles.Contains("All Users"))
                    {
                        allowDownload = true;
                    }

                    // Both the setting and the role check must pass. Otherwise showDownloadLink is
                    // forced to false, so later reads of the field see the combined result.
                    if ((showDownloadLink) && allowDownload)
                    {
                        ShowDownloadLinkLightbox = ControlPath.Replace("/Controls/", "") + "images/icons/download.webp";
                    }
                    else
                    {
                        showDownloadLink = false;
                    }


                    // Cuts the text at the last dot, so "theme-teal.css" becomes "theme-teal". A
                    // name without a dot makes LastIndexOf return -1, and Substring then throws
                    // into the outer catch.
                    LightboxFullscreenTheme = lightboxGallerySettings.LightboxFullscreenTheme.Substring(0, lightboxGallerySettings.LightboxFullscreenTheme.LastIndexOf('.'));
                    // A slideshow setting of "none" is replaced by the interval, for example "5".
                    // Any other value passes through unchanged.
                    if (LightBoxSlideShow == "none")
                    {
                        LightBoxSlideShow = lightboxGallerySettings.LightBoxSlideShowInterval;
                    }


                    ViewState["intGalleryID"] = lightboxGallerySettings.GalleryID;

                    // Drops the last four characters, so "dark.css" becomes "dark". This is why
                    // TGCSSFile is expected to end in a four-character extension such as ".css".
                    CssClass = lightboxGallerySettings.TGCSSFile.Remove(lightboxGallerySettings.TGCSSFile.Length - 4);
                    if (lightboxGallerySettings.FixedResponsiveLayoutTypeSelect != "false")
                    {
                        // This is integer division: 4 columns give 25 and 3 give 33. maxwidth adds
                        // 20 to each image width, so 4 columns of width 200 give 4 * 220 = 880.
                        int percentWidthInt = 100 / Convert.ToInt32(lightboxGallerySettings.TGColumns);
                        percentWidth = percentWidthInt.ToString();

                        maxwidth = (Convert.ToInt32(lightboxGallerySettings.TGColumns) * (Convert.ToInt32(lightboxGallerySettings.TGImageWidth) + 20)).ToString();
                        FixedResponsiveClass = "FixedResponsiveLayoutLight";

                        FixedResponsiveNestedClass = "FixedResponsiveLayoutLightNested";
                    }
                    else
                    {
                        // The literal "false" in percentWidth and maxwidth marks that no fixed
                        // layout sizes apply.
                        percentWidth = "false";
                        maxwidth = "false";
                        FixedResponsiveClass = "TableGallerySpace";

                        FixedResponsiveNestedClass = "TableGallerySpaceNested";
                    }


                    // The same arithmetic is used for nested thumbnails: NGColumns 3 gives 33, and
                    // an NGThumbWidth of 150 gives 3 * 170 = 510.
                    NGThumbWidthPercent = (100 / NGColumns).ToString();
                    nestedmaxwidth = (NGColumns * (Convert.ToInt32(lightboxGallerySettings.NGThumbWidth) + 20)).ToString();
                    #region "Nested Gallery Settings"


                    // All three nested panels start hidden, and only the list branch below turns
                    // pnlNestedGalleries on here.
                    pnlNestedGalleries.Visible = false;
                    pnlNestedGalleryBack.Visible = false;
                    pnlNestedGalleryBackTop.Visible = false;
                    // The list is shown only when nested galleries are enabled and no nested
                    // gallery has been opened, meaning hfNestedOpen is still "0". An nb link, or a
                    // postback carrying another value, takes the else branch instead.
                    if (lightboxGallerySettings.DisplayNestedGalleries == "True" && hfNestedOpen.Value == "0")
                    {
                        NestedGalleries = true;
                        pnlNestedGalleries.Visible = true;
                        pnlNestedGalleryBack.Visible = false;
                        pnlNestedGalleryBackTop.Visible = false;
                        pnlTGDisplay.Visible = false;

                        if (lightboxGallerySettings.NGShowAllGalleries == "True")
                        {



                            // NGShowAllGalleries "True" binds the category view. Any other value
                            // calls LoadNestedGalleries.
                            BindNestedCategories();
                        }
                        else
                        {
                            LoadNestedGalleries();
                        }

                        // Set after the bind calls above, so those calls still see the value read
                        // from the file.
                        lightboxGallerySettings.TGItemsPerPage = "10";
                        pnlTGDisplay.Attributes.Add("style", "padding-bottom:100px");
                        pnlTGDisplay.CssClass = "clear";
                        HideBackNavigation();
                    }
                    else
                    {
                        // An opened nested gallery pages as the list view does.
                        if (lightboxGallerySettings.DisplayNestedGalleries == "True") lightboxGallerySettings.TGItemsPerPage = "10";
                        LoadLightboxGallery();
                    }
                    #endregion



                    // PageSize is read only after the gallery has been loaded. Nothing below
                    // happens unless rprm matches this module and rpr parses as an integer.
                    int pageSizeLb = gvTGPagination.PageSize;
                    int currentIndex = 0;
                    if (Request.QueryString["rpr"] != null && Request.QueryString["rprm"] != null)
                    {

                        if (Request.QueryString["rprm"] == this.ModuleId.ToString() && int.TryParse(Request.QueryString["rpr"], out currentIndex))
                        {
                            // Skipped for "auto", which after the mobile check means a desktop
                            // browser. Once the window has loaded, the script clicks the element
                            // whose ID is the module prefix plus "-lightbox-image-" plus the rpr
                            // value.
                            if (lightboxGallerySettings.LightboxSelection != "auto")
                            {

                                StringBuilder script = new StringBuilder();
                                script.Append("\n<script type=\"text/javascript\">\n");
                                script.Append(jQuery + "(window).load(function () ");
                                script.Append("{\n");
                                script.Append("jQuery('#" + ModuleNBR + "-lightbox-image-" + Request.QueryString["rpr"] + "').click();");
                                script.Append("\n});\n");
                                script.Append("</script>\n");
                                ltOpenImage.Text = script.ToString();
                            }
                            int currImageIndex = 0;
                            int rowCount = -1;
                            // Finds the 1-based position of the row whose first column equals the
                            // rpr value. If several rows match, the last one wins, and no match
                            // leaves -1. dsImages must already hold the gallery's rows at this
                            // point.
                            foreach (DataRow dataRow in dsImages.Tables[0].Rows)
                            {
                                if (dataRow.ItemArray[0].ToString() == currentIndex.ToString())
                                {
                                    rowCount = currImageIndex + 1;
                                }
                                currImageIndex++;
                            }
                            if (rowCount != -1)
                            {

                                if (gvTGPagination.Visible)
                                {
                                    // Converts the position to a 0-based page. With 10 per page,
                                    // position 20 gives 2.0, an exact multiple, so page 1;
                                    // position 25 gives 2.5, which is truncated to page 2.
                                    decimal calcPage = Convert.ToDecimal(rowCount) / Convert.ToDecimal(pageSizeLb);
                                    int newPage = Convert.ToInt32(decimal.Truncate(calcPage));

                                    if (newPage == calcPage)
                                    {
                                        newPage = newPage - 1;
                                        gvTGPagination.PageIndex = newPage;
                                    }
                                    else
                                    {
                                        gvTGPagination.PageIndex = newPage;
                                    }

                                    // Calls the page-change handler directly with a placeholder
                                    // sender, so its work runs for the new PageIndex without a
                                    // user click.
                                    gvTGPagination_PageIndexChanged(new object(), new EventArgs());
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A GALLERY display skips all of the above and hides the table gallery panel.
                    upTableGallery.Visible = false;
                }





            }
            catch (Exception exc) { Exceptions.ProcessModuleLoadException(this, exc); }
        }
        #endregion
    }
}
