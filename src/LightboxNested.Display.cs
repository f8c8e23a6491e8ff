/*
 * Supplies the helper methods that the nested lightbox gallery calls while rendering. Each helper
 * takes row values as plain objects and returns a URL, a CSS class, a rel or target value, or a
 * bool that decides whether a block is shown. Most of them read the module's
 * lightboxGallerySettings together with instance flags such as isHTML5, MovInFlash, UseFlowPlayer
 * and the show-title and show-description switches, so those must hold their values before any
 * helper runs. Download links are made by encrypting an image path and passing it to
 * imagedown.axd. GetGalleryThumbPath finds a gallery's first media row and reuses, copies or
 * generates its cover thumbnail on disk. SetupSSValues starts the client-side nestedGallery plugin
 * with the same settings.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Common;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Drawing.Drawing2D;
using DotNetNuke.Entities.Host;

namespace LanraVex.Modules.LanraVexGallery
{
    public partial class DesktopModules_LanraVexGallery_Controls_LightboxNested : DotNetNuke.Entities.Modules.PortalModuleBase
    {
        /// <summary>
        /// Builds the final media URL from a stored URL plus its player settings query string.
        /// Image and document paths are then rerouted through image.ashx in the module's root
        /// folder.
        /// </summary>
        protected string FixVimeo(object objUrl, string videosettings)
        {
            // This test is case-sensitive and uses the bare URL. Turning every '?' into '&' lets
            // the settings append as further parameters instead of opening a second query.
            if(objUrl.ToString().Contains("vimeo.com"))
            {
                videosettings = videosettings.Replace('?', '&');
            }

            string _url = objUrl.ToString() + videosettings;

            if(_url.Contains("youtube.com"))
            {
                _url = _url.Replace("http:", "");
                _url = _url.Replace("https:", "");
            }

            // The test uses the lowercased URL with the settings appended. The replacement below
            // uses the bare URL, so the settings are dropped. For example, "a/images/b.jpg"
            // becomes image.ashx?image=ab.jpg.
            if(_url.ToLowerInvariant().Contains("/images/"))
            {
                var url = objUrl.ToString().Replace("/images/", "");
                // Removing "/Controls" from ControlPath points at the module's root folder. For
                // example, "/DesktopModules/LanraVexGallery/Controls/" becomes
                // "/DesktopModules/LanraVexGallery/".
                _url = ControlPath.Replace("/Controls", "") + "/image.ashx?image=" + url;
            }
            else if(_url.ToLowerInvariant().Contains("/document/"))
            {
                // The URL without its settings is encoded so it travels as the single image
                // parameter; the settings follow it.
                var url = Server.UrlEncode(objUrl.ToString());

                // For Vimeo, videosettings already had its '?' turned into '&' above. Here the
                // settings are joined with '&' for Vimeo and with '?' for anything else.
                if(_url.Contains("vimeo.com")) url = url + "&" + videosettings;
                else url = url + "?" + videosettings;

                _url = ControlPath.Replace("/Controls", "") + "/image.ashx?image=" + url;
            }
            return _url;
        }

        /// <summary>
        /// Links to the current page with two parameters. For gallery 12 in module 345, NavigateURL
        /// receives "g=12" and "module=345".
        /// </summary>
        protected string NestedGalleryLink(object objGalleryID)
        {
            string[] _urlParam = new string[] { "g=" + objGalleryID.ToString(), "module=" + ModuleId.ToString() };
            return DotNetNuke.Common.Globals.NavigateURL("", _urlParam);
        }

        /// <summary>
        /// Returns an empty string unless NestedGalleries is on. Otherwise it returns a view link
        /// for the gallery ID held in ViewState.
        /// </summary>
        protected string GetLightboxNestedURL()
        {
            string _lightboxNestedURL = "";

            if(NestedGalleries)
            {
                // A single entry packs two parameters, do and image. If ViewState["mGallId"] was
                // never set, concatenating null leaves the image value empty.
                string[] _urlParam = new string[] { "do=view&image=" + ViewState["mGallId"], "module=" + ModuleId.ToString() };
                _lightboxNestedURL = DotNetNuke.Common.Globals.NavigateURL("", _urlParam);
                // With friendly URLs on, a link that is not a plain default.aspx query is made
                // absolute. The request's host is prepended and AddHTTP adds the scheme. Plain
                // default.aspx? links stay relative.
                if(DotNetNuke.Entities.Host.Host.UseFriendlyUrls && !_lightboxNestedURL.ToLowerInvariant().StartsWith("/default.aspx?") && !_lightboxNestedURL.ToLowerInvariant().StartsWith("default.aspx?"))
                {
                    _lightboxNestedURL = DotNetNuke.Common.Globals.AddHTTP(Request.Url.Host + _lightboxNestedURL);
                }
            }
            return _lightboxNestedURL;
        }
        
        /// <summary>
        /// Returns a download URL only while showDownloadLink is on. The normal image is used when
        /// UseViewAsDownload is "True". A hi-res path longer than 10 characters is assigned second,
        /// so it overrides the normal image. With neither condition met, the result is empty.
        /// </summary>
        protected string GetLightboxImageDownURL(object oHiresImage, object oNormalImage)
        {
            string _downURL = "";

            if(showDownloadLink)
            {
                if(lightboxGallerySettings.UseViewAsDownload == "True")
                {
                    // The path is encrypted and then base64-encoded. It is URL-encoded afterwards
                    // because base64 output can contain '+', '/' and '=', which a query string
                    // would otherwise alter.
                    byte[] _encodedText = StringHelpers.Encryption(oNormalImage.ToString(), "YOUR_ENCRYPTION_KEY");
                    string _encodedTextStripped = Convert.ToBase64String(_encodedText, Base64FormattingOptions.None);
                    _encodedTextStripped = HttpContext.Current.Server.UrlEncode(_encodedTextStripped);
                    _downURL = ControlPath.Replace("/Controls", "") + "/imagedown.axd?imagedown=" + _encodedTextStripped;
                }

                // The length test treats short values, such as an empty column, as having no
                // hi-res image.
                if(oHiresImage.ToString().Length > 10)
                {
                    byte[] _encodedText2 = StringHelpers.Encryption(oHiresImage.ToString(), "YOUR_ENCRYPTION_KEY");
                    string _encodedTextStripped2 = Convert.ToBase64String(_encodedText2, Base64FormattingOptions.None);
                    _encodedTextStripped2 = HttpContext.Current.Server.UrlEncode(_encodedTextStripped2);
                    _downURL = ControlPath.Replace("/Controls", "") + "/imagedown.axd?imagedown=" + _encodedTextStripped2;
                }
            }
            return _downURL;
        }

        /// <summary>
        /// Unlike GetLightboxImageDownURL, this ignores showDownloadLink and UseViewAsDownload and
        /// always returns a URL. It uses the hi-res path when that is longer than 10 characters and
        /// the normal image otherwise.
        /// </summary>
        protected string GetImageDownURL(object oHiresImage, object oNormalImage)
        {
            string _downURL = "";
            
            if(oHiresImage.ToString().Length > 10)
            {
                byte[] _encodedText = StringHelpers.Encryption(oHiresImage.ToString(), "YOUR_ENCRYPTION_KEY");
                string _encodedTextStripped = Convert.ToBase64String(_encodedText, Base64FormattingOptions.None);
                _encodedTextStripped = HttpContext.Current.Server.UrlEncode(_encodedTextStripped);
                _downURL = ControlPath.Replace("/Controls", "") + "/imagedown.axd?imagedown=" + _encodedTextStripped;
            }
            else
            {
                byte[] _encodedText = StringHelpers.Encryption(oNormalImage.ToString(), "YOUR_ENCRYPTION_KEY");
                string _encodedTextStripped = Convert.ToBase64String(_encodedText, Base64FormattingOptions.None);
                _encodedTextStripped = HttpContext.Current.Server.UrlEncode(_encodedTextStripped);
                _downURL = ControlPath.Replace("/Controls", "") + "/imagedown.axd?imagedown=" + _encodedTextStripped;
            }
            return _downURL;
        }

        /// <summary>
        /// Registers the plugin start-up script only when ASP.NET AJAX is installed; otherwise
        /// nothing is registered. It returns an empty string, so calling it emits no text.
        /// </summary>
        protected string SetupSSValues()
        {
            if(DotNetNuke.Framework.AJAX.IsInstalled())
            {
                DotNetNuke.Framework.AJAX.RegisterScriptManager();
                // The key combines ModuleId with "SF". Each module on a page therefore registers
                // its own script, and a repeat call within the same module registers nothing new.
                // Unquoted settings must already hold valid JavaScript literals.
                // enableLocalization is sent as 0 or 1 because C# bools print as "True" and
                // "False". The target element id is "dg" followed by ModuleId.
                ScriptManager.RegisterStartupScript(this.pnlTGDisplay, pnlTGDisplay.GetType(), ModuleId.ToString() + "SF", "$('#dg" + ModuleId.ToString() + "').nestedGallery({ galleryType: " + lightboxGallerySettings.GalleryType + ", enableLocalization: " + System.Convert.ToInt32(enableLocalization) + ", galleryWidth: " + lightboxGallerySettings.GalleryWidth + ", galleryHeight: " + lightboxGallerySettings.GalleryHeight + ", thumbWidth: " + lightboxGallerySettings.ThumbWidth + ", thumbHeight: " + lightboxGallerySettings.ThumbHeight + ", thumbColumns: " + lightboxGallerySettings.ThumbColumns + ", thumbRows: " + lightboxGallerySettings.ThumbRows + ",showBullets: " + lightboxGallerySettings.ThumbnailBullets + ", backgroundThumbColor: '" + lightboxGallerySettings.BackgroundThumbColor + "', backgroundHoverColor: '" + lightboxGallerySettings.BackgroundHoverColor + "', frameColor: '" + lightboxGallerySettings.FrameColor + "', showArrows: " + lightboxGallerySettings.ShowArrows + ", thumbnailAreaWidth: '" + lightboxGallerySettings.ThumbnailAreaWidth + "', thumbnailAreaHeight: '" + lightboxGallerySettings.ThumbnailAreaHeight + "', transition: '" + lightboxGallerySettings.Transition + "', thumbnailPosition: '" + lightboxGallerySettings.ThumbnailPosition + "', captionColor: '" + lightboxGallerySettings.CaptionColor + "', captionBackColor: '" + lightboxGallerySettings.CaptionBackColor + "', expandImage: true, frameWidth: " + lightboxGallerySettings.FrameWidth + ", imageCrop: " + lightboxGallerySettings.ImageCrop + ", autoStart: " + lightboxGallerySettings.AutoStart + ", displayInterval: " + lightboxGallerySettings.DisplayInterval + ", hideThumbs: " + lightboxGallerySettings.HideThumbs + ", showInfo: " + lightboxGallerySettings.ShowInfo + ", rowsPerPage: " + lightboxGallerySettings.NGRowsPerPage + ", mobileMaxColumns: " + lightboxGallerySettings.MobileMaxColumns + ", tabletMaxColumns: " + lightboxGallerySettings.TabletMaxColumns + " });", true);
            }
            return "";
        }

        /// <summary>
        /// With localization off, the stored title is returned unchanged. Otherwise a localized
        /// title replaces it only if one exists for this gallery, culture and portal.
        /// </summary>
        protected string ShowNestedGalleryTitle(object oTitle, object oGalleryID)
        {
            if(!enableLocalization)
            {
                return oTitle.ToString();
            }

            string _title = "";
            // The culture name comes from the current thread, for example "en-US", and is the key
            // for the localization lookup.
            string _culture = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
            _title = oTitle.ToString();
            int _galleryId = Convert.ToInt32(oGalleryID);
            if(DataAcess.CheckForGalleryContentLocalization(_galleryId, _culture, PortalId))
            {
                _title = DataAcess.SelectLocalizedGalleryTitle(_galleryId, _culture, PortalId);
            }
            return _title;
        }

        /// <summary>
        /// Works like ShowNestedGalleryTitle but for the description, and falls back to the stored
        /// value when no localized row exists.
        /// </summary>
        protected string ShowNestedGalleryDescription(object oDescription, object oGalleryID)
        {
            if(!enableLocalization)
            {
                return oDescription.ToString();
            }

            string _description = "";
            string _culture = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
            _description = oDescription.ToString();
            int _galleryId = Convert.ToInt32(oGalleryID);
            if(DataAcess.CheckForGalleryContentLocalization(_galleryId, _culture, PortalId))
            {
                _description = DataAcess.SelectLocalizedGalleryDescription(_galleryId, _culture, PortalId);
            }
            return _description;
        }

        protected bool GetDownloadVisible(object oHiresImage)
        {
            if(showDownloadLink)
            {
                // These conditions match GetLightboxImageDownURL, so the link is shown exactly when
                // that method produces a URL.
                if(oHiresImage.ToString().Length > 10 || lightboxGallerySettings.UseViewAsDownload == "True")
                {
                    return true;
                }
            }
            else
            {
                return false;
            }

            // This is reached when downloads are enabled but there is neither a hi-res path nor
            // the view-as-download setting.
            return false;
        }

        //-------------------------------------------------------------------//
        // Nested galleties call to get single thumb for display in main view
        //-------------------------------------------------------------------//
        protected string GetGalleryThumbPath(object objGalleryID)
        {
            // Returns an empty string for a null or DBNull ID. Any exception inside the try
            // returns whatever path was built before it failed. That path is empty if the first
            // row could not be read.
            string _viewerSingleRegeneratedThumb = "";
            //check to make sure these values aren't null
            if(objGalleryID != null && objGalleryID != DBNull.Value)
            {
                // int.Parse sits outside the try block, so a non-numeric ID throws to the caller
                // instead of yielding an empty path.
                DataSet _firstMedia = DataAcess.GetImagesFromGalleryTop1(PortalId, int.Parse(objGalleryID.ToString()));
                //If the regenerated image is still there it will be used.
                try
                {
                    // For gallery 7 and a column-13 value of "photo.jpg", the name is
                    // ".../LanraVexGalleryThumbs/{ModuleId}/{DisplayType}/7_ssphoto.jpg".
                    _viewerSingleRegeneratedThumb = PortalSettings.HomeDirectory + "LanraVexGalleryThumbs/" + ModuleId + "/" + lightboxGallerySettings.DisplayType + "/" + objGalleryID.ToString() + "_ss" + _firstMedia.Tables[0].Rows[0].ItemArray[13].ToString();

                    // MapPath turns the virtual portal path into a physical file path for the
                    // existence check.
                    if(System.IO.File.Exists(Server.MapPath(_viewerSingleRegeneratedThumb)))
                    {
                        _firstMedia.Dispose();
                        return _viewerSingleRegeneratedThumb;
                    }
                    else
                    {
                        //Check to see if the host user has already generated this slideshow (lets them override the auto created image)
                        string _viewerSingleRegeneratedThumbAvailable = PortalSettings.HomeDirectory + "LanraVexGalleryThumbs/" + ModuleId.ToString() + "/" + lightboxGallerySettings.DisplayType + "/" + _firstMedia.Tables[0].Rows[0].ItemArray[13].ToString();

                        if(System.IO.File.Exists(Server.MapPath(_viewerSingleRegeneratedThumbAvailable)))
                        {
                            // File.Copy is called without overwrite. That is acceptable here
                            // because the target file was just found to be missing.
                            File.Copy(Server.MapPath(_viewerSingleRegeneratedThumbAvailable), Server.MapPath(_viewerSingleRegeneratedThumb));
                        }
                        else
                        {
                            //generate a new additional images for display in the gallery viewer
                            int _ColumnIndex = 9;
                            // When column 11 holds exactly "True", the source image path is read
                            // from column 8; otherwise it comes from column 9.
                            if(_firstMedia.Tables[0].Rows[0].ItemArray[11].ToString() == "True")
                            {
                                _ColumnIndex = 8;
                            }

                            // Opening the bitmap makes a missing or unreadable source file throw
                            // here, and the catch then returns the path built above. The using
                            // block releases the file once generation ends.
                            using (Bitmap _sourceImage = new Bitmap(Server.MapPath(_firstMedia.Tables[0].Rows[0].ItemArray[_ColumnIndex].ToString())))
                            {
                                // Only the exact string "False" selects SmartResizeAndCrop; any
                                // other value uses GenerateViewerThumb. A non-numeric NGThumbWidth
                                // or NGThumbHeight makes int.Parse throw, and the catch absorbs
                                // it.
                                if(lightboxGallerySettings.NGGalResizeProportionally == "False")
                                {
                                    ImageCreation.SmartResizeAndCrop(PortalSettings.HomeDirectoryMapPath, PortalSettings.HomeDirectory, Server.MapPath(_firstMedia.Tables[0].Rows[0].ItemArray[_ColumnIndex].ToString()), ModuleId, lightboxGallerySettings.DisplayType, int.Parse(lightboxGallerySettings.NGThumbWidth), int.Parse(lightboxGallerySettings.NGThumbHeight), _firstMedia.Tables[0].Rows[0].ItemArray[4].ToString() + "_ss", Convert.ToInt32(lightboxGallerySettings.JpegQuality), false, 95);
                                }
                                else
                                {
                                    ImageCreation.GenerateViewerThumb(PortalSettings.HomeDirectoryMapPath, PortalSettings.HomeDirectory, Server.MapPath(_firstMedia.Tables[0].Rows[0].ItemArray[_ColumnIndex].ToString()), ModuleId, lightboxGallerySettings.DisplayType, int.Parse(lightboxGallerySettings.NGThumbWidth), int.Parse(lightboxGallerySettings.NGThumbHeight), _firstMedia.Tables[0].Rows[0].ItemArray[4].ToString() + "_ss", Convert.ToInt32(lightboxGallerySettings.JpegQuality), false, 95);
                                }
                            }
                        }

                        // The DataSet is disposed only on the two normal return paths, after the
                        // last read of its rows.
                        _firstMedia.Dispose();

                        return _viewerSingleRegeneratedThumb;
                    }
                }
                catch(Exception)
                {
                }
            }
            return _viewerSingleRegeneratedThumb;
        }
        
        /// <summary>
        /// Chooses an item's href. When OpenMediaUrl is "True" and the media URL is non-empty, that
        /// URL wins in both modes. Otherwise editItem mode links the file itself and other modes
        /// get "#". A DBNull media URL prints as empty, so it counts as absent.
        /// </summary>
        protected string LinkOrLightbox(object oFilename, object oMediaUrl, object oPictureID)
        {
            if(lightboxGallerySettings.LightboxSelection == "editItem")
            {
                if(lightboxGallerySettings.OpenMediaUrl == "True" && !string.IsNullOrEmpty(oMediaUrl.ToString()))
                {
                    return oMediaUrl.ToString();
                }
                else
                {
                    return oFilename.ToString();
                }
            }
            else
            {
                if(lightboxGallerySettings.OpenMediaUrl == "True" && !string.IsNullOrEmpty(oMediaUrl.ToString()))
                {
                    return oMediaUrl.ToString();
                }
                else
                {
                    return "#";
                }
            }
        }
        
        /// <summary>
        /// In editItem mode, returns the group "image_&lt;ModuleId&gt;" (for example "image_345")
        /// when OpenMediaUrl is "False" or the filename is empty. Any other OpenMediaUrl value, or
        /// a different LightboxSelection, leaves rel empty.
        /// </summary>
        protected string RelLink(object oFilename)
        {
            string _relLink = "";
            if(lightboxGallerySettings.LightboxSelection == "editItem")
            {
                if(lightboxGallerySettings.OpenMediaUrl == "False" || String.IsNullOrEmpty(oFilename.ToString()))
                {
                    _relLink = "image_" + ModuleId.ToString();
                }
            }
            return _relLink;
        }

        //For the embed to enable if only showing embeds
        protected string RelLink2()
        {
            // This ignores LightboxSelection. Only the exact string "False" yields the "image2_"
            // group, so an empty or other setting leaves rel empty.
            string _relLink = "";
            if(lightboxGallerySettings.OpenMediaUrl == "False")
            {
                _relLink = "image2_" + ModuleId.ToString();
            }

            return _relLink;
        }

        //New window or same window
        protected string TargetWin()
        {
            // Any value other than exactly "True", including an empty setting, opens the link in
            // the same window.
            string _target = "";
            if(lightboxGallerySettings.NewWindow == "True")
            {
                _target = "_blank";
            }
            else
            {
                _target = "_self";
            }

            return _target;
        }

        //Judge whether to use it in the viewer module or not.
        protected bool ShowMainGal()
        {
            // The ViewState entry is read as a string. A missing entry or a non-string value gives
            // null, which Convert.ToBoolean turns into false. Text other than true or false, in
            // any casing, throws FormatException.
            bool _showMainLB = Convert.ToBoolean(ViewState["mShowLB"] as String);
            return _showMainLB;
        }

        protected bool ToDisplay(string DisplayWhat, object oType)
        {
            if(oType != null && oType != DBNull.Value)
            {
                // The comparison with DisplayWhat is exact and case-sensitive, so "embed" does not
                // match "Embed".
                string _type = oType.ToString();

                if(DisplayWhat == _type)
                {
                    //If this is html5 then we need to look for video or html, but not have this embed
                    if(isHTML5 && DisplayWhat == "Embed")
                    {
                        return false;
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //HTML5 player only pay attention to html5 videos
        protected bool ShowHTML5Player(string DisplayWhat, object oType)
        {
            // oType must not be null. DBNull gives an empty string and so matches no type.
            string _type = oType.ToString();

            if(DisplayWhat == _type && isHTML5)
            {
                return true;
            }

            return false;
        }

        protected bool ToDisplayVideoFlashMov(string DisplayWhat, object oType, object objFE)
        {
            // When MovInFlash is on, a row whose format field is "Embed" or "embed" is hidden
            // outright in non-HTML5 mode. Otherwise the row is shown only on an exact type match
            // while isHTML5 is off. objFE is read only when MovInFlash is on.
            if(MovInFlash)
            {
                //check to see if it has an embed, if so then we need to check for HTML, otherwise we need to always show!
                if(objFE.ToString() == "Embed" || objFE.ToString() == "embed")
                {
                    //if this setting is set to true, continue, otherwise if set to false then it can never be displayed
                    if(!isHTML5)
                    {
                        return false;
                    }
                }
            }

            if(oType != null && oType != DBNull.Value)
            {
                string _type = oType.ToString();

                if(DisplayWhat == _type && !isHTML5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        protected bool ToDisplayVideoFlashMovHtml5(string DisplayWhat, object oType, object objFE)
        {
            // This mirrors ToDisplayVideoFlashMov with isHTML5 inverted. An embedded row is hidden
            // in HTML5 mode, and a type match is shown only while isHTML5 is on.
            if(MovInFlash)
            {
                //check to see if it has an embed, if so then we need to check for HTML, otherwise we need to always show!
                if(objFE.ToString() == "Embed" || objFE.ToString() == "embed")
                {
                    //if this setting is set to true, continue, otherwise if set to false then it can never be displayed
                    if(isHTML5)
                    {
                        return false;
                    }
                }
            }

            if(oType != null && oType != DBNull.Value)
            {
                string _type = oType.ToString();

                if(DisplayWhat == _type && isHTML5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true for non-HTML5 rendering in either of two cases: the type matches, with a
        /// "Youtube" block also accepting Vimeo rows, or MovInFlash is on and the row is an embed.
        /// The embed path ignores DisplayWhat and the row's type entirely. For example, DisplayWhat
        /// "Youtube" with type "Vimeo" and isHTML5 off returns true.
        /// </summary>
        protected bool ToDisplayVideo(string DisplayWhat, object oType, object objFE)
        {
            if(oType != null && oType != DBNull.Value)
            {
                string _type = oType.ToString();

                if(DisplayWhat == _type || (DisplayWhat == "Youtube" && _type == "Vimeo"))
                {
                    if(!isHTML5)
                    {
                        return true;
                    }
                }
            }

            if(MovInFlash)
            {
                //check to see if it has an embed, if so then we need to check for HTML, otherwise we need to always show!
                if(objFE.ToString() == "Embed" || objFE.ToString() == "embed")
                {
                    //if this setting is set to true, continue, otherwise if set to false then it can never be displayed
                    if(!isHTML5)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same rules as ToDisplayVideo, with the player argument also deciding the
        /// result. "flow" succeeds only with UseFlowPlayer on, and "flash" only with it off. Any
        /// other player string never returns true, so exactly one of those two blocks renders a
        /// given video.
        /// </summary>
        protected bool ToDisplayVideoFlow(string DisplayWhat, object oType, object objFE, string player)
        {
            if(oType != null && oType != DBNull.Value)
            {
                string _type = oType.ToString();

                if(DisplayWhat == _type || (DisplayWhat == "Youtube" && _type == "Vimeo"))
                {
                    if(!isHTML5)
                    {
                        if(UseFlowPlayer && player == "flow")
                        {
                            return true;
                        }

                        if(!UseFlowPlayer && player == "flash")
                        {
                            return true;
                        }
                    }
                }
            }

            if(MovInFlash)
            {
                //check to see if it has an embed, if so then we need to check for HTML, otherwise we need to always show!
                if(objFE.ToString() == "Embed" || objFE.ToString() == "embed")
                {
                    //if this setting is set to true, continue, otherwise if set to false then it can never be displayed
                    if(!isHTML5)
                    {
                        if(UseFlowPlayer && player == "flow")
                        {
                            return true;
                        }

                        if(!UseFlowPlayer && player == "flash")
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This is the HTML5 counterpart of ToDisplayVideo. It needs isHTML5 on and has no
        /// Youtube-to-Vimeo aliasing. With MovInFlash on, embeds are shown for any DisplayWhat.
        /// </summary>
        protected bool ToDisplayHtml5Video(string DisplayWhat, object oType, object objFE)
        {
            if(oType != null && oType != DBNull.Value)
            {
                string _type = oType.ToString();

                if(DisplayWhat == _type && isHTML5)
                {
                    return true;
                }
            }

            if(MovInFlash)
            {
                //check to see if it has an embed, if so then we need to check for HTML, otherwise we need to always show!
                if(objFE.ToString() == "Embed" || objFE.ToString() == "embed")
                {
                    //if this setting is set to true, continue, otherwise if set to false then it can never be displayed
                    if(isHTML5)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        //-------------------//
        //FLASH PLAYER FUNCTIONS
        //-------------------//

        //Replace the witdth and height values of the embed code with the user defined values
        protected string RepNames(object vidType, object embedCode)
        {
            // Only Youtube rows produce text; other types return an empty string. int.Parse throws
            // unless the width and height helpers return bare digits. For example, 640 and 360
            // give " width=\"650, height: 390".
            string _newTags = "";

            string _type = vidType.ToString();

            string _height = GetVideoHeight(vidType, embedCode);
            string _width = GetVideoWidth(vidType, embedCode);

            if(_type == "Youtube")
            {
                int _w = int.Parse(_width) + 10;
                int _h = int.Parse(_height) + 30;
                _newTags = " width=\"" + _w.ToString() + ", height: " + _h.ToString();
            }

            return _newTags;
        }

        /// <summary>
        /// Uses the same parsing as RepNames but pads each value by 5 instead of 10 and 30. For
        /// example, 640 by 360 gives 645 by 365.
        /// </summary>
        protected string RepNamesFlow(object vidType, object embedCode)
        {
            string _newTags = "";

            string _type = vidType.ToString();

            string _height = GetVideoHeight(vidType, embedCode);
            string _width = GetVideoWidth(vidType, embedCode);

            if(_type == "Youtube")
            {
                int w = int.Parse(_width) + 5;
                int h = int.Parse(_height) + 5;
                _newTags = " width=\"" + w.ToString() + ", height: " + h.ToString();
            }
            return _newTags;
        }

        //Replace the cc-load-policy with the autoplay statement
        protected string RepVidNames(object vidType, object embedCode)
        {
            string _newTags = "";

            string _type = vidType.ToString();
            string _embed = embedCode.ToString();

            // Only the exact text with its leading space, ' cc_load_policy="1"', is swapped for
            // autoplay. A non-Youtube row returns an empty string rather than the original embed.
            if(_type == "Youtube")
            {
                _newTags = _embed.Replace(" cc_load_policy=\"1\"", " autoplay=\"1\"");
                _newTags = _newTags.Replace("SWClsID", "height=\"" + _newTags + "\"");
            }

            return _newTags;
        }

        //Retrieve the width value of the YouTube Embed so we can replace it for the viewer
        protected string GetVideoWidth(object vidType, object embedCode)
        {
            string _videoWidth = "";
            string _type = vidType.ToString();
            string _embed = embedCode.ToString();

            // Takes everything after the first "width" plus one separator character, cut at
            // "Column" if that appears. For example, "width=640Column..." gives "640". If "width"
            // is missing, IndexOf returns -1 and the substring starts at index 5.
            if(_type == "Youtube")
            {
                _videoWidth = _embed.Substring(_embed.IndexOf("width") + 6);
                if(_videoWidth.Contains("Column"))
                {
                    _videoWidth = _videoWidth.Substring(0, _videoWidth.IndexOf("Column"));
                }
            }
            return _videoWidth;
        }

        //Retrieve the height value of the YouTube Embed so we can replace it for the viewer
        protected string GetVideoHeight(object vidType, object embedCode)
        {
            string _videoHeight = "";
            string _type = vidType.ToString();
            string _embed = embedCode.ToString();

            if(_type == "Youtube")
            {
                // Takes everything after the first "height" plus one separator character up to the
                // end of the string. "height=360" yields "360" only when nothing follows it. If
                // "height" is missing, the substring starts at index 6.
                _videoHeight = _embed.Substring(_embed.IndexOf("height") + 7);
            }
            return _videoHeight;            
        }

        protected bool TitleToDisplay(object oTitle)
        {
            // Unlike NGTitleToDisplay, an empty title string still counts as displayable here when
            // showMediaTitle is on.
            if(oTitle != null && oTitle != DBNull.Value && showMediaTitle)
            {
                return true;
            }
            return false;
        }

        protected bool NGTitleToDisplay(object oTitle)
        {
            // Requires a non-empty title as well as NGShowName, so a blank title hides the block.
            if(oTitle != null && oTitle != DBNull.Value && NGShowName)
            {
                string _title = oTitle.ToString();
                if(_title.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }
        
        protected bool DescriptionToDisplay(object oDescription)
        {
            // Like TitleToDisplay, an empty description still passes when showMediaDescription is
            // on.
            if(oDescription != null && oDescription != DBNull.Value && showMediaDescription)
            {
                return true;
            }
            return false;
        }

        protected bool NGDescriptionToDisplay(object oDescription)
        {
            // Requires a non-empty description as well as NGShowdescription.
            if(oDescription != null && oDescription != DBNull.Value && NGShowdescription)
            {
                string _description = oDescription.ToString();

                if(_description.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        protected string TitleClass(object oTitle, object oDescription)
        {
            // Returns "lbImage" when a shown title or a shown description is non-empty, and
            // "lbImageEmbed" otherwise. DBNull values print as empty and count as absent.
            if((showMediaTitle && !String.IsNullOrEmpty(oTitle.ToString())) || (!String.IsNullOrEmpty(oDescription.ToString()) && showMediaDescription))
            {
                return "lbImage";
            }
            return "lbImageEmbed";
        }

        protected string NGTitleClass(object oTitle, object oDescription)
        {
            // GalleryInfo alone is enough for "lbImage", but only when oTitle is neither null nor
            // DBNull.
            if(oTitle != null && oTitle != DBNull.Value)
            {
                string _title = oTitle.ToString();
                // oDescription is read only after the title check passes. A DBNull description
                // prints as empty, so only the title or GalleryInfo can then choose "lbImage".
                string _description = oDescription.ToString();
                if(_title.Length > 0 && NGShowName)
                {
                    return "lbImage";
                }
                else if(_description.Length > 0 && NGShowdescription)
                {
                    return "lbImage";
                }
                else if(GalleryInfo)
                {
                    return "lbImage";
                }
            }

            return "lbImageEmbed";
        }

        //Retrieve the width and height values of the embed for the lightbox size
        protected string GetLightBoxSize(object info, object embedCode)
        {
            string _size = "";

            string _type = info.ToString();

            // The embed is HTML-decoded first so that encoded quotes become the '"' characters the
            // parser searches for.
            string _embed = Server.HtmlDecode(embedCode.ToString());

            if(info != null && info != DBNull.Value && _type == "Youtube")
            {
                // Skips 'width="' (7 characters), cuts at the next quote, then skips 'height="' (8
                // characters) the same way. For example, 'width="560" height="315"' gives " width:
                // 560, height: 315". The Youtube and Vimeo branches have no catch, so a malformed
                // embed there throws.
                _embed = _embed.Substring(_embed.IndexOf("width") + 7);
                string _w = _embed.Substring(0, _embed.IndexOf('\"'));
                _embed = _embed.Substring(_embed.IndexOf("height") + 8);
                string _h = _embed.Substring(0, _embed.IndexOf('\"'));
                _size = " width: " + _w + ", height: " + _h;
            }
            else if(info != null && info != DBNull.Value && _type == "Vimeo")
            {
                _embed = _embed.Substring(_embed.IndexOf("width") + 7);
                string _w = _embed.Substring(0, _embed.IndexOf('\"'));
                _embed = _embed.Substring(_embed.IndexOf("height") + 8);
                string _h = _embed.Substring(0, _embed.IndexOf('\"'));
                _size = " width: " + _w + ", height: " + _h;
            }
            else
            {
                // Any other type, including a DBNull type that prints as empty, parses the same
                // way. Here a missing attribute or quote is caught and leaves the size empty.
                try
                {
                    _embed = _embed.Substring(_embed.IndexOf("width") + 7);
                    string _w = _embed.Substring(0, _embed.IndexOf('\"'));
                    _embed = _embed.Substring(_embed.IndexOf("height") + 8);
                    string _h = _embed.Substring(0, _embed.IndexOf('\"'));
                    _size = " width: " + _w + ", height: " + _h;
                }
                catch
                {
                }
            }
            return _size;
        }
    }
}
