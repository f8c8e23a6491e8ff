/*
 * Builds the nested lightbox gallery view. It works out which gallery is open from the hidden
 * field hfNestedOpen and ViewState, loads that gallery's media rows, and adds display columns to
 * every row. When the lightbox selection setting asks for it, it also builds client script for
 * each item, for either the social media box lightbox or the lite lightbox, and registers that
 * script as startup script on the update panel. The rows then go into a paged data source bound to
 * the table DataList. Finally, settings decide the gallery title, description, breadcrumb and
 * back-button panels. Between postbacks the open gallery and page index are carried in the
 * ViewState keys "NestedOpen", "TopOpen", "GalleryID" and "TGPageIndex".
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using DotNetNuke.Common;
using DotNetNuke.Entities.Users;
using LanraVex.Modules.LanraVexGallery.Common;
using DotNetNuke.Security;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Services.Localization;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Globalization;
using Newtonsoft.Json.Linq;
using DotNetNuke.Entities.Portals;
using LanraVex.Modules.LanraVexGallery.SocialMediaBox;
using LanraVex.Modules.LanraVexGallery.SocialMediaBox.Config;
using System.Text;
using System.Collections.Generic;
using LanraVex.Modules.LanraVexGallery.SocialMediaBox.Light;
using DotNetNuke.Instrumentation;
using System.Web.SessionState;
using System.Web.UI.WebControls.Expressions;





namespace LanraVex.Modules.LanraVexGallery
{
    /// <summary>
    /// ASCX module to display LanraVex Gallery data in a Lightbox wrapped table layout
    /// </summary>
    public partial class DesktopModules_LanraVexGallery_Controls_LightboxNested : DotNetNuke.Entities.Modules.PortalModuleBase
    {
        


        #region  Private function to control the display of the controls



        /// <summary>
        /// Fills the gallery table, the lightbox script and the navigation panels for the gallery
        /// that is currently open. ViewState["NestedOpen"] (or ViewState["GalleryID"] as fallback),
        /// TGColumns and TGItemsPerPage must hold integer strings, or int.Parse throws. The title
        /// and description query must return at least one row, because its first row is read
        /// whenever title, description or nested display is switched on.
        /// </summary>
        private void LoadLightboxGallery()
        {
            
            // Stays null unless the lightbox selection is "1". Only that branch and its closing
            // script use it.
            SmbScriptInitOptions ednnInitOptions = null;
            // The nested gallery list is hidden first and only shown again at the end when
            // DisplayNestedGalleries is "True".
            pnlNestedGalleries.Visible = false;
            pnlTGDisplay.Visible = true;
            // A value of "0" means no nested gallery was picked on the client. Any other id
            // becomes the open gallery in ViewState and in the settings, and the settings'
            // GalleryID is used later for the title and description lookup.
            if (hfNestedOpen.Value != "0")
            {
                ViewState["NestedOpen"] = hfNestedOpen.Value;
                lightboxGallerySettings.GalleryID = hfNestedOpen.Value;
            }
            // The hidden field is refilled from ViewState so the open gallery id survives the next
            // postback; the module's own gallery is the first one loaded.
            if (ViewState["NestedOpen"] == null) ViewState["NestedOpen"] = ViewState["GalleryID"];
            hfNestedOpen.Value = ViewState["NestedOpen"] as string;

            // TopOpen gets the same id as NestedOpen. It is read further down to find the category
            // shown at the top of the breadcrumb.
            ViewState["TopOpen"] = ViewState["NestedOpen"] as string;


            // get records from database
            dsImages = DataAcess.GetLocalizedMediaWithPermissions(PortalId, int.Parse(ViewState["NestedOpen"] as string),
                                                                            System.Convert.ToBoolean(lightboxGallerySettings.RandomizeMedia),
                                                                            lightboxGallerySettings.MediaSorting,
                                                                            lightboxGallerySettings.MediaSortingAscType,
                                                                            localecode,
                                                                            UserId);

           

            // add new fields encode for SimpleLightBox module
            if (!dsImages.Tables[0].Columns.Contains("encodeResource"))
            {
                // The check on "encodeResource" adds the whole set of columns only once. Adding a
                // column name that already exists would throw. Columns added without a type are
                // strings, while showTitle, showMedia3Description and visible are typed bool so
                // the bound template can use them as flags.
                dsImages.Tables[0].Columns.Add("encodeResource");
                dsImages.Tables[0].Columns.Add("encodedResourceDownload");
                dsImages.Tables[0].Columns.Add("lightboxTarget");
                dsImages.Tables[0].Columns.Add("nestedURL");
                dsImages.Tables[0].Columns.Add("encodeMedia3Description");
                dsImages.Tables[0].Columns.Add("relLink");
                dsImages.Tables[0].Columns.Add("encodeThumbPath");
                dsImages.Tables[0].Columns.Add("encodeAlt");
                dsImages.Tables[0].Columns.Add("titleClass");
                dsImages.Tables[0].Columns.Add("encodedTitle");
                dsImages.Tables[0].Columns.Add("showTitle", typeof(bool));
                dsImages.Tables[0].Columns.Add("encodedMedia3Description");
                dsImages.Tables[0].Columns.Add("showMedia3Description", typeof(bool));
                dsImages.Tables[0].Columns.Add("encodeDownloadVisible");
                dsImages.Tables[0].Columns.Add("visible", typeof(bool));
                dsImages.Tables[0].Columns.Add("facebookPublish");
                dsImages.Tables[0].Columns.Add("googlePlus");
                dsImages.Tables[0].Columns.Add("twitterButton");
                dsImages.Tables[0].Columns.Add("rowIndex");
                dsImages.Tables[0].Columns.Add("pinterestButton");
            }

         
            // Both builders live outside this method. They are emptied here so text from an
            // earlier call is not written out a second time.
            edsLightboxData.Remove(0, edsLightboxData.Length);
            edsLightboxItemJavaScript.Remove(0, edsLightboxItemJavaScript.Length);

            //Define serializing settings
            var SerializerSettings = new JsonSerializerSettings();
            // With nulls ignored, properties left unset on a lite item are left out of its JSON
            // entirely instead of being written as null.
            SerializerSettings.NullValueHandling = NullValueHandling.Ignore;

            // initial item options
            SmbItemInitOptions edItem = new SmbItemInitOptions();

            // None means no lightbox script is built, and the literal holding lightbox data is
            // hidden at the end.
            LightBoxType lbType = LightBoxType.None;

            // "1" selects the social media box lightbox, and "2" or "3" select the lite lightbox.
            // Any other value leaves lbType at None.
            if (lightboxGallerySettings.LightboxSelection == "1")
            {
                // The "[L]" placeholder in the control path is replaced by the current locale
                // code.
                string localisedPath = ControlPath.Replace("[L]", localecode);
                // The controller is told the user is an administrator when they are a super user
                // or belong to the portal's administrator role. The locale is passed only when
                // localization is enabled, otherwise an empty string.
                socialMediaController.loadSettingsAndPermissions(base.PortalId, base.ModuleId, base.UserId, base.UserInfo.IsSuperUser || base.UserInfo.IsInRole(PortalSettings.AdministratorRoleName), (enableLocalization ? localecode : ""), localisedPath);
                // The full absolute URI of the current request is given to the controller as the
                // page URL.
                socialMediaController.pageURL = Request.Url.AbsoluteUri;

                // This data markup ends up in the ltedsLightBoxData literal, separate from the
                // script text.
                edsLightboxData.Append(socialMediaController.GenerateDataInit(base.ModuleId));

           
                ednnInitOptions = new SmbScriptInitOptions();
                ednnInitOptions.moduleID = base.ModuleId;
                // The client ID of the DataList tells the script which rendered container holds
                // the gallery items.
                ednnInitOptions.containerID = dlTableGallery.ClientID;
                // Anonymous visitors have UserId -1. For them the script is told author
                // information is required.
                if (base.UserId == -1)
                {
                    ednnInitOptions.requireAuthorInfo = true;
                }
                else
                {
                    ednnInitOptions.requireAuthorInfo = false;
                }
                edItem.moduleID = base.ModuleId;
                edItem.portalID = base.PortalId;
                edItem.tabID = base.TabId;
                edItem.userIDVisitor = base.UserId;


                // The init script must come first in the builder. The item scripts follow,
                // separated by commas, and GenerateScriptEnd closes it after the loop.
                edsLightboxItemJavaScript.Append(socialMediaController.GenerateScriptInit(ednnInitOptions, galleryPortalSettings.DisableSharingButtons, null));
                // Query strings are read once here and reused for the back URL of every item.
                CurrentPageQueryStrings = GetCurrentPageQueryStrings();
                lbType = LightBoxType.LanraVex;
            }
            else if (lightboxGallerySettings.LightboxSelection == "2" || lightboxGallerySettings.LightboxSelection == "3")
            {
                lbType = LightBoxType.SMBLite;
                // Lite settings are loaded per portal and module. They feed both
                // GenerateSmbLightItem and the options object written after the loop.
                smbLightSettings = SmbLiteSettingsDataDB.GetSmbLiteSettings(base.PortalId, base.ModuleId);
                // The lite lightbox gets its items as one JavaScript array. Each serialized item
                // is appended after this opening text, and the closing "];" is added after the
                // loop.
                edsLightboxItemJavaScript.Append("var smbItemDefinition=[");
            }

            // rowIndex counts every row, including lite rows that produce no item. It fills the
            // rowIndex column and the social media box mediaPosition.
            int rowIndex = 0;
            

            foreach (DataRow drLanraVexGallery in dsImages.Tables[0].Rows)
            {
                
                
                // Each helper result is stored in one of the added columns, so the DataList
                // template can bind to ready-made values instead of calling the helpers itself.
                drLanraVexGallery["encodeResource"] = LinkOrLightbox(drLanraVexGallery["videoID"],drLanraVexGallery["mediaExt"],drLanraVexGallery["mediaID"]);
                drLanraVexGallery["encodedResourceDownload"] = GetLightboxImageDownURL(drLanraVexGallery["enableDownload"], drLanraVexGallery["videoID"]);
                drLanraVexGallery["lightboxTarget"] = TargetWin();
                drLanraVexGallery["nestedURL"] = GetLightboxNestedURL();
                drLanraVexGallery["encodeMedia3Description"] = GetDescription3(drLanraVexGallery["description"],drLanraVexGallery["mediaID"]);
                drLanraVexGallery["relLink"] = RelLink(drLanraVexGallery["mediaExt"]);
                drLanraVexGallery["encodeThumbPath"] = GetThumbPath(drLanraVexGallery["thumbnailID"],drLanraVexGallery["mediaID"]);
                drLanraVexGallery["encodeAlt"] = LanraVex.Modules.LanraVexGallery.Common.MediaMethods.GetAlt(drLanraVexGallery["title"].ToString(), drLanraVexGallery["mediaExt"].ToString());
                // When neither title nor description is shown, every item gets the "sflb-acenter"
                // class instead of a class worked out from its own title and description.
                if (showMediaTitle || showMediaDescription)
                {
                    drLanraVexGallery["titleClass"] = TitleClass(drLanraVexGallery["title"], drLanraVexGallery["description"]);
                }
                else
                {
                    drLanraVexGallery["titleClass"] = "sflb-acenter";
                }
                // With titles off, the title text is blanked and showTitle is false, whatever the
                // row holds.
                if (showMediaTitle)
                {
                    drLanraVexGallery["encodedTitle"] = drLanraVexGallery["title"].ToString();
                    drLanraVexGallery["showTitle"] = TitleToDisplay(drLanraVexGallery["title"]);
                }
                else
                {
                    drLanraVexGallery["encodedTitle"] = "";
                    drLanraVexGallery["showTitle"] = false;
                }
                // Descriptions follow the same rule as titles: blank text and a false flag when
                // they are switched off.
                if (showMediaDescription)
                {
                    drLanraVexGallery["encodedMedia3Description"] = drLanraVexGallery["description"].ToString();
                    drLanraVexGallery["showMedia3Description"] = DescriptionToDisplay(drLanraVexGallery["description"]);
                }
                else
                {
                    drLanraVexGallery["encodedMedia3Description"] = "";
                    drLanraVexGallery["showMedia3Description"] = false;
                }
                // Download URL and visibility are worked out from the same enableDownload value,
                // so the link text and its visibility stay in step.
                drLanraVexGallery["encodeDownloadVisible"] = GetImageDownURL(drLanraVexGallery["enableDownload"], drLanraVexGallery["videoID"]);
                drLanraVexGallery["visible"] = GetDownloadVisible(drLanraVexGallery["enableDownload"]);
                drLanraVexGallery["facebookPublish"] = GetFacebookIframeLikeButton(drLanraVexGallery["mediaID"]);
                drLanraVexGallery["googlePlus"] = GetGooglePlusButton(drLanraVexGallery["mediaID"]);
                drLanraVexGallery["twitterButton"] = GetTwitterButton(drLanraVexGallery["mediaID"]);
                // The sharing button columns are filled for every row, whatever the lightbox type.
                drLanraVexGallery["pinterestButton"] = GetPinterestButton(drLanraVexGallery["mediaID"], drLanraVexGallery["videoID"], drLanraVexGallery["resourceURL"], drLanraVexGallery["MediaType"], drLanraVexGallery["description"]);

                drLanraVexGallery["rowIndex"] = rowIndex;
                // Only the social media box branch uses edItem. The lite branch builds its own
                // item object from the row.
                if (lbType == LightBoxType.LanraVex)
                {
                    edItem.mediaID = System.Convert.ToInt32(drLanraVexGallery["mediaID"]);
                    edItem.userIDUploader = System.Convert.ToInt32(drLanraVexGallery["userID"]);
                    edItem.mediaPosition = rowIndex;
                    edItem.thumbnailPath = drLanraVexGallery["encodeThumbPath"].ToString();
                    // Title, description and upload date are copied only when the controller's
                    // main settings show them.
                    if (socialMediaController.smbMainSettings.ShowTitle)
                    {
                        edItem.title = drLanraVexGallery["title"].ToString();
                    }
                    if (socialMediaController.smbMainSettings.ShowDescription)
                    {
                        edItem.description = drLanraVexGallery["description"].ToString();
                    }
                    if (socialMediaController.smbMainSettings.ShowUploaderInfo)
                    {
                        // A missing creation date is replaced by the current time so the uploader
                        // info always has a date.
                        edItem.DateUploaded = (drLanraVexGallery["dateCreated"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(drLanraVexGallery["dateCreated"]));
                    }

                    // mediaExt holds a media kind (".image", ".swf", ".video", ".audio") that
                    // picks how the resource and type are set. Any other value leaves type and
                    // resource unchanged by this row.
                    if (drLanraVexGallery["mediaExt"].ToString() == ".image")
                    {
                        // The download URL is passed only when the controller's permissions allow
                        // downloads.
                        if (socialMediaController.smbPermissions.AllowToDownload)
                        {
                            edItem.downloadUrl = drLanraVexGallery["encodeDownloadVisible"].ToString();
                        }
                        edItem.itemResource = drLanraVexGallery["videoID"].ToString();
                        edItem.type = "image";
                    }
                    else if (drLanraVexGallery["mediaExt"].ToString() == ".swf")
                    {
                        edItem.type = "video";
                        edItem.videoType = "flash";
                        string flashPath = drLanraVexGallery["videoID"].ToString();

                        string strFlashWidth = "35px", strFlashHeight = "35px";
                        // Width and height are taken from the query string of the flash path only
                        // when "?", "width=" and "&height=" are all present; otherwise both stay
                        // "35px". For "movie.swf?width=400&height=300", width is the text after
                        // "width=" up to the first "&", giving "400". Height is everything after
                        // "&height=", giving "300". The path is cut at "?", giving "movie.swf".
                        if (flashPath.Contains("?") && flashPath.Contains("width=") && flashPath.Contains("&height="))
                        {
                            strFlashWidth = flashPath.Substring(flashPath.IndexOf("width=") + 6);
                            strFlashWidth = strFlashWidth.Substring(0, strFlashWidth.IndexOf("&"));

                            strFlashHeight = flashPath.Substring(flashPath.IndexOf("&height=") + 8);

                            flashPath = flashPath.Substring(0, flashPath.IndexOf("?"));
                        }

                        edItem.mWidth = strFlashWidth;
                        edItem.mHeight = strFlashHeight;
                        edItem.itemResource = flashPath;
                        // Marks that a flash item is present. The same flag is passed by reference
                        // to GenerateSmbLightItem in the lite branch.
                        loadFlwPlayer5 = true;


                    }
                    else if (drLanraVexGallery["mediaExt"].ToString() == ".video")
                    {
                        // An unknown video subtype is a video file: it keeps the default VideoIDSize
                        // size, and the file is the resource.
                        VideoIDSize videoResolution = new VideoIDSize();

                        // subtype3 picks how videoID is read into an id and a size. The wistia
                        // case uses StartsWith, so any subtype beginning with ".wistia" matches.
                        if (drLanraVexGallery["subtype3"].ToString() == ".youtube")
                        {
                            edItem.videoType = "youtube";
                            videoResolution = StringHelpers.GetYouTubeCode(drLanraVexGallery["videoID"].ToString());
                        }
                        else if (drLanraVexGallery["subtype3"].ToString() == ".vimeo")
                        {
                            edItem.videoType = "vimeo";
                            videoResolution = StringHelpers.GetVimeoCode(drLanraVexGallery["videoID"].ToString());
                        }
                        else if (drLanraVexGallery["subtype3"].ToString().StartsWith(".wistia"))
                        {
                            edItem.videoType = "wistia";
                            videoResolution = StringHelpers.GetWistiaCode(drLanraVexGallery["videoID"].ToString());
                        }
                        else
                        {
                            edItem.videoType = "other";
                            videoResolution.videoID = drLanraVexGallery["videoID"].ToString();
                        }
                        // Size and resource come from videoResolution whichever subtype was
                        // matched.
                        edItem.mWidth = videoResolution.videoWidth;
                        edItem.mHeight = videoResolution.videoHeight;
                        edItem.itemResource = videoResolution.videoID;
                        edItem.type = "video";

                    }
                    else if (drLanraVexGallery["mediaExt"].ToString() == ".audio")
                    {
                        edItem.itemResource = drLanraVexGallery["videoID"].ToString();
                        edItem.type = "audio";
                        // Marks that an audio item is present, the same flag the lite branch can
                        // set by reference.
                        loadAudioJS = true;
                    }
                    // The rating is cast straight to decimal and written with the invariant
                    // culture, so 3.5 becomes "3.5" on every server locale rather than "3,5".
                    edItem.ratingValue = ((decimal)drLanraVexGallery["rating"]).ToString(System.Globalization.CultureInfo.InvariantCulture);

                    // Reset for each row, because edItem carries values over from the previous row
                    // and only rows with a journal id should send one.
                    edItem.journaID = null;
                    if (drLanraVexGallery["journalID"] != DBNull.Value)
                    {
                        edItem.journaID = System.Convert.ToInt32(drLanraVexGallery["journalID"]);
                    }
                    // The back URL adds the media query string as "moduleId-mediaId" and an anchor
                    // "#mediaID" + moduleId + "_" + mediaId. For module 12 and media 7 that is
                    // "...=12-7#mediaID12_7". "&amp;" is used because the URL is written into
                    // markup.
                    edItem.mediaBackURL = GetCurrentPageURL(CurrentPageQueryStrings, "&amp;" + MediaMethods.cs_queryString_MediaID + "=" + base.ModuleId + "-" + drLanraVexGallery["mediaID"]) + "#mediaID" + base.ModuleId + "_" + drLanraVexGallery["mediaID"];
                    // No comma before the first row (rowIndex 0), so the items after the init
                    // script form a comma-separated list.
                    if (rowIndex != 0)
                    {
                        edsLightboxItemJavaScript.Append(",");
                    }

                    // A row the current user has not rated sends "0". Otherwise the decimal is
                    // written with the invariant culture.
                    edItem.isRatedByCurrentUser = drLanraVexGallery["myRating"] == DBNull.Value ? "0" : ((decimal)drLanraVexGallery["myRating"]).ToString(System.Globalization.CultureInfo.InvariantCulture);

                    edsLightboxItemJavaScript.Append(socialMediaController.GenerateItemScript(edItem));
                }
                else if (lbType == LightBoxType.SMBLite)
                {
                    // The two flags are passed by reference so a lite item can mark that flash or
                    // audio support is needed.
                    var smbItem = GenerateSmbLightItem(drLanraVexGallery, smbLightSettings, CurrentPageQueryStrings, useFriendlyUrls, base.PortalId, base.TabId, ref loadFlwPlayer5, ref loadAudioJS);
                    // A null result means the row produces no lite item, and it is skipped.
                    if (smbItem != null)
                    {
                        // The comma goes before every item but the first written, so rows for
                        // which GenerateSmbLightItem returns null leave no empty entry.
                        if (edsLightboxItemJavaScript[edsLightboxItemJavaScript.Length - 1] != '[')
                        {
                            edsLightboxItemJavaScript.Append(",");
                        }
                        edsLightboxItemJavaScript.Append(JsonConvert.SerializeObject(smbItem, Formatting.None, SerializerSettings));
                    }
                }

                // Incremented for every row, whichever branch ran.
                rowIndex = rowIndex + 1;
            }

           

            //Build the JS for displaying the lightbox
            switch (lbType)
            {
                // The social media box script is closed with GenerateScriptEnd. False means
                // ScriptManager adds no script tags, so the generated text is written as it
                // stands.
                case LightBoxType.LanraVex:
                    edsLightboxItemJavaScript.Append(socialMediaController.GenerateScriptEnd(ednnInitOptions));
                    ltedsLightBoxData.Text = edsLightboxData.ToString();
                    ScriptManager.RegisterStartupScript(upTableGallery, upTableGallery.GetType(), "LightboxGallery" + base.ModuleId, edsLightboxItemJavaScript.ToString(), false);
                    break;
                // Closes the smbItemDefinition array opened before the loop. If no item was
                // written, this leaves an empty array.
                case LightBoxType.SMBLite:
                    edsLightboxItemJavaScript.Append("];");
                    ltedsLightBoxData.Text = edsLightboxData.ToString();
                    int resizeDuration = 0;
                    // Normal gives 200 and Slow gives 500. Any other value keeps 0.
                    switch (smbLightSettings.WrapperResizeDuration)
                    {
                        case WrapperResizeDurationValues.Normal:
                            resizeDuration = 200;
                            break;
                        case WrapperResizeDurationValues.Slow:
                            resizeDuration = 500;
                            break;
                        default:
                            break;
                    }

                    // TrimEnd turns an application path of "/" into "" so the paths built from it
                    // never start with "//". For an application at "/site", languagesPath becomes
                    // "/site/DesktopModules/LanraVexGallery/Controls/images/smlb/languages/en.json".
                    string appPath = Request.ApplicationPath.TrimEnd('/');
                    string languagesPath = appPath + "/DesktopModules/LanraVexGallery/Controls/images/smlb/languages/en.json";

                    // Builds the lite lightbox options object. Every label is read from the
                    // language resource file and escaped, because it sits inside single quotes in
                    // the script.
                    string js = @"";
                    js += System.Environment.NewLine + "var easySLBWrapperSelector = '#" + dlTableGallery.ClientID + "';";
                    js += System.Environment.NewLine + "var easySLBLightbox = $.simpleLightboxNested({";
                    js += System.Environment.NewLine + "      wName: easySLBWrapperSelector,";
                    js += System.Environment.NewLine + "";
                    js += System.Environment.NewLine + "";
                    js += System.Environment.NewLine + "";
                    js += System.Environment.NewLine + "      resizeDuration: " + resizeDuration.ToString() + ",";
                    js += System.Environment.NewLine + "      baseurl: '" + appPath + "',";
                    // bool.ToString gives "True" or "False", so it is lowercased to make a valid
                    // script literal. The close button is on only for selection "3".
                    js += System.Environment.NewLine + "      showCloseButton: " + (lightboxGallerySettings.LightboxSelection == "3").ToString().ToLower() + ",";
                    js += System.Environment.NewLine + "      addPlugins: {";
                    // Each sharing plugin is on only when the portal does not disable sharing
                    // buttons and the lite settings show that plugin.
                    js += System.Environment.NewLine + "          facebook: " + (!galleryPortalSettings.DisableSharingButtons && smbLightSettings.ShowFacebook).ToString().ToLower() + ",";
                    js += System.Environment.NewLine + "          twitter: " + (!galleryPortalSettings.DisableSharingButtons && smbLightSettings.ShowTwitter).ToString().ToLower() + ",";
                    js += System.Environment.NewLine + "          googlePlus: " + (!galleryPortalSettings.DisableSharingButtons && smbLightSettings.ShowGooglePlus).ToString().ToLower() + ",";
                    js += System.Environment.NewLine + "          linkedin: " + (!galleryPortalSettings.DisableSharingButtons && smbLightSettings.ShowLinkedin).ToString().ToLower() + ",";
                    js += System.Environment.NewLine + "          pinterest: " + (!galleryPortalSettings.DisableSharingButtons && smbLightSettings.ShowPinterest).ToString().ToLower() + "";
                    js += System.Environment.NewLine + "      },";
                    js += System.Environment.NewLine + "";
                    js += System.Environment.NewLine + "      altUrl: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("altUrl", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelCopied: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelCopied", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelCopy: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelCopy", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelClose: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelClose", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelItemNa: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelItemNa", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelItemChecking: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelItemChecking", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelItemLoaded: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelItemLoaded", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelNa: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelNa", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelLoading: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelLoading", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelHiThere: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelHiThere", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelSummary: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelSummary", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelAll: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelAll", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelPhotos: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelPhotos", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelAudios: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelAudios", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelVideos: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelVideos", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelDocuments: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelDocuments", languagesPath)) + "',";
                    js += System.Environment.NewLine + "      labelSearch: '" + StringHelpers.escapeJavaScriptString(Localization.GetString("labelSearch", languagesPath)) + "'";

                    js += System.Environment.NewLine + "});";
                    js += System.Environment.NewLine + "";
                    js += System.Environment.NewLine + "";
                    // The item array is appended after the lightbox call, so smbItemDefinition is
                    // declared after easySLBLightbox is created in the same script block.
                    js += edsLightboxItemJavaScript.ToString() + "";
                    js += System.Environment.NewLine + "";
                    js += System.Environment.NewLine + "";
                    js += System.Environment.NewLine + "";

                    // True here makes ScriptManager wrap the text in script tags. The same key as
                    // the social media box branch means one script per module.
                    ScriptManager.RegisterStartupScript(upTableGallery, upTableGallery.GetType(), "LightboxGallery" + base.ModuleId, js, true);
                    break;
                default:
                    // Without a lightbox, the data literal is not rendered.
                    ltedsLightBoxData.Visible = false;
                    break;
            }

            // RepeatColumns sets how many items the DataList places in each table row.
            dlTableGallery.RepeatColumns = int.Parse(lightboxGallerySettings.TGColumns);
            // The paged source wraps the table's default view, so the DataList receives one page
            // of rows at a time.
            objPageSource.DataSource = dsImages.Tables[0].DefaultView;
            objPageSource.AllowPaging = true;
            objPageSource.PageSize = int.Parse(lightboxGallerySettings.TGItemsPerPage);
            dlTableGallery.DataSource = objPageSource;
            gvTGPagination.PageSize = int.Parse(lightboxGallerySettings.TGItemsPerPage);
            gvTGPagination.Width = dlTableGallery.Width;
            // Next is enabled only when there is more than one page. After binding, Prev and Next
            // are set from IsFirstPage and IsLastPage.
            if (objPageSource.DataSourceCount > int.Parse(lightboxGallerySettings.TGItemsPerPage))
            {
                btnNext.Enabled = true;
            }
            // The page index is reset here, then taken from ViewState. On the first load "0" is
            // stored, and later the index is read from the stored string.
            objPageSource.CurrentPageIndex = 0;
           
            if (ViewState["TGPageIndex"] == null)
            {
                ViewState["TGPageIndex"] = "0";
                objPageSource.CurrentPageIndex = 0;
            }
            else
            {
                objPageSource.CurrentPageIndex = System.Convert.ToInt32(ViewState["TGPageIndex"] as string);
            }

            // DataBind the tables to the datalists
            dlTableGallery.DataBind();
            // Parameter 0 gets the open gallery id and parameter 1 the randomize setting, so the
            // data source order of these parameters must stay the same.
            odsTGMedia.SelectParameters[0].DefaultValue = ViewState["NestedOpen"] as string;
            odsTGMedia.SelectParameters[1].DefaultValue = lightboxGallerySettings.RandomizeMedia;

            gvTGPagination.DataBind();
            // Prev and Next are set from the current page after binding, replacing the Enabled
            // value set earlier for Next.
            btnPrev.Enabled = !objPageSource.IsFirstPage;
            btnNext.Enabled = !objPageSource.IsLastPage;

            //hide prev/next buttons if all the images fit on a single page
            btnNext.Visible = objPageSource.PageCount > 1;
            // With one page or none, both buttons are hidden.
            btnPrev.Visible = objPageSource.PageCount > 1;
            // The lookup uses the settings' GalleryID, which changes only when a nested gallery is
            // picked. Item 1 of the first row is the title and item 2 the description.
            DataSet dsGalleryTitleDescription = DataAcess.SelectLocalizedGalleryTitleDescription(PortalId, System.Convert.ToInt32(lightboxGallerySettings.GalleryID), localecode);
            // Settings hold strings, so the check is a case-sensitive comparison with "True".
            if (lightboxGallerySettings.ShowDescription == "True" || lightboxGallerySettings.ShowTitle == "True")
            {
                if (lightboxGallerySettings.ShowDescription == "True")
                {
                    lblTGDescription.Visible = true;
                    lblTGDescription.Text = dsGalleryTitleDescription.Tables[0].Rows[0].ItemArray[2].ToString();
                }
                else
                {
                    lblTGDescription.Visible = false;
                }
                if (lightboxGallerySettings.ShowTitle == "True")
                {
                    lblTGTitle.Visible = true;
                    lblTGTitle.Text = dsGalleryTitleDescription.Tables[0].Rows[0].ItemArray[1].ToString();
                }
                else
                {
                    lblTGTitle.Visible = false;
                }
            }
            // Nested display shows the nested gallery list, sets a minimum height on the table
            // panel, and fills the breadcrumb.
            if (lightboxGallerySettings.DisplayNestedGalleries == "True")
            {
                pnlNestedGalleries.Visible = true;
                // The minimum height and corner classes apply only when the nested gallery list is
                // shown.
                pnlTGDisplay.Attributes.Add("style", "min-height: 500px;");
                pnlTGDisplay.CssClass = "sfgallery ui-corner-bl ui-corner-br ui-cornerall";
                HideBackNavigation();
                // BreadCrumb
                int iCatId = DataAcess.SelectCategoryId(PortalId, int.Parse(ViewState["TopOpen"] as string));
                // The category of the gallery stored in TopOpen gives the first breadcrumb entry.
                // Item 1 of its first row is the category title.
                DataSet dsTopCategory = DataAcess.SelectLocalizedCategoryTitleDescription(PortalId, iCatId, localecode);
                lbBCTOPGallery.Text = dsTopCategory.Tables[0].Rows[0].ItemArray[1].ToString();
                dsTopCategory.Dispose();
                // The second breadcrumb entry takes the open gallery's title from the earlier
                // lookup.
                lblBCGallery.Text = dsGalleryTitleDescription.Tables[0].Rows[0].ItemArray[1].ToString();
                // The link carries the open gallery as "l" and the module id as "g".
                lblBCGallery.NavigateUrl = DotNetNuke.Common.Globals.NavigateURL("", new string[] { "l=" + ViewState["NestedOpen"], "g=" + this.ModuleId.ToString() });
                // "Top" shows pnlNestedGalleryBack and pnlNestedGalleryBackBottom and hides
                // pnlTopButton and pnlNestedGalleryBackTop. "Bottom" does the reverse and "Both"
                // shows all four. Any other value leaves them as they are.
                switch (lightboxGallerySettings.LbNestedbackButtonPos)
                {
                    case "Top":
                        pnlNestedGalleryBack.Visible = true;
                        pnlNestedGalleryBackBottom.Visible = true;
                        pnlTopButton.Visible = false;
                        pnlNestedGalleryBackTop.Visible = false;
                        break;
                    case "Bottom":
                        pnlNestedGalleryBack.Visible = false;
                        pnlNestedGalleryBackBottom.Visible = false;
                        pnlTopButton.Visible = true;
                        pnlNestedGalleryBackTop.Visible = true;
                        break;
                     case "Both":
                        pnlNestedGalleryBack.Visible = true;
                        pnlNestedGalleryBackBottom.Visible = true;
                        pnlTopButton.Visible = true;
                        pnlNestedGalleryBackTop.Visible = true;
                        break;
                    default:
                        break;
                }

            }
            else
            {
                // Without nested display, the breadcrumb is hidden.
                pnlBreadCrumb.Visible = false;
            }
            // The title and description DataSet is disposed last, because the title, description
            // and breadcrumb steps above all read from it.
            dsGalleryTitleDescription.Dispose();
        }
        #endregion
    }
}
