/*
 * Part of the nested lightbox gallery control: during prerender it registers stylesheets and
 * scripts with ResourceManager based on the gallery settings, and LoadNestedGalleries fills a
 * paged data list of galleries and a breadcrumb label. Prerender picks one of three lightbox
 * families by lightboxGallerySettings.LightboxSelection and adds social sharing scripts unless the
 * portal disables them. LoadNestedGalleries turns the semicolon-separated NGGalleriesToShow
 * setting into a name list for the gallery query. It then binds the result both to a
 * PagedDataSource for dlNestedCategory and to gvNestedPaging, whose PageIndex selects the visible
 * page. It reads the module's gallery id from ViewState, so that value must already be stored when
 * it runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlTypes;
using DotNetNuke.Security.Roles;
using DotNetNuke.Entities.Users;
using LanraVex.FileSystemUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace LanraVex.Modules.LanraVexGallery
{
    public partial class DesktopModules_LanraVexGallery_Controls_LightboxNested : DotNetNuke.Entities.Modules.PortalModuleBase
    {
        /// <summary>
        /// Runs in the ASP.NET prerender stage, after postback events are handled; base.OnPreRender
        /// is called first so the base class's prerender work happens before these registrations.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // register modules css and js
            ResourceManager resManager = new ResourceManager(this.Page);

            if (isHTML5)
            {
                // Every local path is ControlPath with its DesktopModules/ segment removed, plus a
                // folder and file under the control.
                resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/slideshows/css/slideshow.css"));
            }

            resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("css/content.css"));

            // all other styles 
            resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/themes/default/") + lightboxGallerySettings.TGCSSFile);
            // Both theme files come from settings: TGCSSFile and LightboxFullscreenTheme are file
            // names appended to the Controls/themes/default/ folder.
            resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/themes/default/") + lightboxGallerySettings.LightboxFullscreenTheme);
            


            // The Flash and audio player styles are added for every lightbox type when their flags
            // are set, but the matching scripts are added only in the realbox branch below.
            if (loadFlwPlayer5)
            {
                resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/legacycontrols/fw5/protective.css"));
            }
            if (loadAudioJS)
            {
                resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/slideshows/css/audioplayerstyle.css"));
            }
            
            // Tooltips need both their stylesheet and the qTip jQuery plugin script.
            if (ShowToolTips)
            {
                resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/themes/default/") + "lightboxcustomtooltip.css");
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/scripts/") + "jquery.qtip.min.js");
            }

            // The fullscreen script is added independently of the lightbox type chosen below.
            if (LightboxShowFullscreen)
            {
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/scripts/") + "fscreen.js");
            }


            // all scripts
            if (lightboxGallerySettings.LightboxSelection == "simple")
            {
                // The simple lightbox is built on the colorbox plugin; the light player script is
                // added only in HTML5 mode.
                if (isHTML5)
                {
                    resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/slideshows/scripts/") + "jwplayerLight.js");
                }
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/objectsShared/") + "jquery.colorbox-min.js");
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/slideshows/scripts/") + "lightboxSimple.js");

            }
            else if (lightboxGallerySettings.LightboxSelection == "realbox")
            {
                // Realbox loads the responsive justified gallery styles, the Jssor styles and its
                // linker script from the JSNE53 folder.
                resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/RealboxSettings/JSNE53/css/jsne/justifiedcustom/justifiedgalleryresponsive.css"));
                resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/RealboxSettings/Jssor/css/jssor.css"));
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/RealboxSettings/JSNE53/scripts/") + "linker.js");

                // In this branch sharing follows the module's main social settings, and each
                // enabled network adds its own external widget script.
                if (galleryPortalSettings.DisableSharingButtons == false)
                {
                    if (socialMediaController.smbMainSettings.ShowTwitter)
                    {
                        // Protocol-relative URLs load with the page's own scheme; external URLs go
                        // through ExplicitlyRegisterScript instead of the module-path
                        // RegisterScript.
                        resManager.ExplicitlyRegisterScript("//platform.twitter.com/widgets.js");
                    }
                    if (socialMediaController.smbMainSettings.ShowGooglePlus)
                    {
                        resManager.ExplicitlyRegisterScript("//apis.google.com/js/plusone.js");
                    }
                    if (socialMediaController.smbMainSettings.ShowLinkedin)
                    {
                        resManager.ExplicitlyRegisterScript("//platform.linkedin.com/in.js");
                    }
                    if (socialMediaController.smbMainSettings.ShowPinterest)
                    {
                        resManager.ExplicitlyRegisterScript("//assets.pinterest.com/js/pinit.js");
                    }

                }

                // Unlike the older realbox variants, swfobject and the audio player load here only
                // when their flags ask for them.
                if (loadFlwPlayer5)
                {
                    resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/legacycontrols/fw5/") + "swfobject.js");
                }

                if (loadAudioJS)
                {
                    resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/slideshows/scripts/") + "audioplayer.js");

                }
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/slideshows/scripts/") + "realboxOpen.js");

            }
            else if (lightboxGallerySettings.LightboxSelection == "realboxold" || lightboxGallerySettings.LightboxSelection == "realboxrainbow")
            {
                // Both older variants share one set of JSNE42 assets and always load the Flash and
                // audio scripts and styles.
                resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/RealboxSettings/JSNE42/css/jsne/window/justifiedgallerywindow.css"));
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/scripts/") + "jquery.custom.js");
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/slideshows/scripts/") + "jpreLoader.js");
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/RealboxSettings/JSNE42/scripts/") + "linkerrealbox.js");
                resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/legacycontrols/fw5/protective.css"));
                resManager.RegisterStyleSheet(ControlPath.Replace("DesktopModules/", "") + ("Controls/slideshows/css/") + "new.css");

                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/legacycontrols/fw5/") + "swfobject.js");
                resManager.RegisterScript(ControlPath.Replace("DesktopModules/", "") + ("Controls/slideshows/scripts/") + "audioplayer.js");

                // Here sharing follows smbLightSettings rather than the main social settings used
                // by the realbox branch.
                if (galleryPortalSettings.DisableSharingButtons == false)
                {
                    if (smbLightSettings.ShowTwitter)
                    {
                        resManager.ExplicitlyRegisterScript("//platform.twitter.com/widgets.js");
                    }
                    if (smbLightSettings.ShowGooglePlus)
                    {
                        resManager.ExplicitlyRegisterScript("//apis.google.com/js/plusone.js");
                    }
                    if (smbLightSettings.ShowLinkedin)
                    {
                        resManager.ExplicitlyRegisterScript("//platform.linkedin.com/in.js");
                    }
                    if (smbLightSettings.ShowPinterest)
                    {
                        resManager.ExplicitlyRegisterScript("//assets.pinterest.com/js/pinit.js");
                    }
                }
            }
            
            // If LightboxSelection matches none of the branches, only the shared styles and
            // optional scripts above are registered. The jQuery version from edsJquery is copied
            // into jQuery at the end of prerender.
            jQuery = edsJquery.jQVersion;
        }

        /// <summary>
        /// Builds the list of galleries named in settings, queried for the current user and locale,
        /// and binds one page of it with a pager.
        /// </summary>
        private void LoadNestedGalleries()
        {
            // Clears the previous contents before the query result replaces the dataset.
            dsGalleriesToshow.Clear();
            // Splitting on ';' with RemoveEmptyEntries drops blank names, so "a;;b;" yields two
            // entries.
            string[] galleryNamesArray = lightboxGallerySettings.NGGalleriesToShow.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string galleryNames = "";
            foreach (var item in galleryNamesArray)
            {
                // Each name is followed by the separator quote, comma, space, quote; the last two
                // characters are cut off after the loop.
                galleryNames = galleryNames + item + "', '";
            }
            // With no entries in NGGalleriesToShow, galleryNames stays empty and no gallery is listed.
            galleryNames = galleryNames.Substring(0, Math.Max(galleryNames.Length - 2, 0));
            // The query receives the name list, the nested sort field and direction, UserId and
            // localecode.
            dsGalleriesToshow = DataAcess.SelectGalleryListWithPermissions(PortalId, ModuleId, galleryNames, lightboxGallerySettings.NestedSorting, lightboxGallerySettings.NestedSortingAscType, UserId, localecode);

            // The breadcrumb shows the category of the module's gallery, which Page_Load keeps in ViewState.
            int cid = DataAcess.SelectCategoryId(PortalId, int.Parse(ViewState["GalleryID"] as string));
            DataSet dsCategoryTitlename = DataAcess.SelectLocalizedCategoryTitleDescription(PortalId, cid, localecode);
            
            // int.Parse above throws if the ViewState value is missing or not numeric; here the
            // category lookup must return at least one row, and column index 1 of that row is the
            // title shown.
            lbBCTOPGallery.Text = dsCategoryTitlename.Tables[0].Rows[0].ItemArray[1].ToString();

            // NGColumns sets how many galleries each row of the data list shows.
            dlNestedCategory.RepeatColumns = NGColumns;

            // PagedDataSource hands the data list only the current page: with 25 galleries and
            // NGCategoryItems of 10, PageCount is 3 and page index 2 shows rows 21 to 25.
            objNestedPageSource.DataSource = dsGalleriesToshow.Tables[0].DefaultView;
            objNestedPageSource.PageSize = NGCategoryItems;
            objNestedPageSource.CurrentPageIndex = gvNestedPaging.PageIndex;
            objNestedPageSource.AllowPaging = true;
            dlNestedCategory.DataSource = objNestedPageSource;
            dlNestedCategory.DataBind();

            // gvNestedPaging is bound to the full dataset with the same page size so its pager
            // counts the same pages, and its PageIndex drives CurrentPageIndex above.
            gvNestedPaging.PageSize = NGCategoryItems;
            gvNestedPaging.DataSource = dsGalleriesToshow;
            gvNestedPaging.DataBind();

            // The pager is shown only when there is more than one page.
            if (objNestedPageSource.PageCount > 1)
            {
                gvNestedPaging.Visible = true;
            }
            else
            {
                gvNestedPaging.Visible = false;
            }
        }
    }
}
