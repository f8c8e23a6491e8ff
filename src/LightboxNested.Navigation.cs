/*
 * Drives navigation in the nested gallery view, which lists galleries or categories and also shows
 * a paged table of images for the one a visitor opens. The list is paged through
 * objNestedPageSource and the gvNestedPaging grid. The image table is paged through objPageSource,
 * and its page number is kept between postbacks as a string in ViewState["TGPageIndex"]. Picking
 * an item stores its id in ViewState and in hfNestedOpen and sets up the upload and approve links
 * before the table is loaded. Going back to the list resets the table to page 0 and rebinds the
 * list, unless a redirect to the page without this module's query keys is needed first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Localization;
using System.Xml;
using System.Xml.Xsl;
using System.Linq;
using Newtonsoft.Json;
using DotNetNuke.Framework.JavaScriptLibraries;
using System.Reflection;
using System.Web.Configuration;

namespace LanraVex.Modules.LanraVexGallery
{
    public partial class DesktopModules_LanraVexGallery_Controls_LightboxNested : PortalModuleBase
    {
        /// <summary>
        /// Settings that every handler here reads for sorting, column counts, paging and the upload
        /// and approve flags; most values are strings compared by text.
        /// </summary>
        public SSSettings lightboxGallerySettings = new SSSettings();

        /// <summary>
        /// Sets the starting values of the instance fields. Flags such as PlayOnLoad are strings
        /// ("false"), because the code compares them as text rather than parsing them as booleans.
        /// </summary>
        public DesktopModules_LanraVexGallery_Controls_LightboxNested()
        {
            dsImages = new DataSet();
            dsGalleriesToshow = new DataSet();
            myXmlDoc = new XmlDocument();
            objPageSource = new PagedDataSource();
            objNestedPageSource = new PagedDataSource();
            nestedmaxwidth = String.Empty;
            localecode = "false";
            AnimSpeed = "300";
            LightBoxSlideShow = "false";
            PlayOnLoadLB = "false";
            PlayOnLoad = "false";
            LightboxType = "App_LocalResources/lb_Lightbox3.png";
            PortfolioArrowFile = "App_LocalResources/arrow_normal.gif";
            PortfolioDDMFile = "App_LocalResources/portfolioDDM.png";
            ShowDownloadLinkLightbox = "false";
            jQuery = edsJquery.jQVersion;
            idNameCounter = 10;
            // NGCategoryItems is the page size of the nested list and NGColumns its column count,
            // used by every bind of dlNestedCategory.
            NGCategoryItems = 100;
            NGColumns = 2;
            edsLightboxData = new StringBuilder();
            edsLightboxItemJavaScript = new StringBuilder();
            galleryPortalSettings = new GalleryPortalSettings();
        }

        /// <summary>
        /// Loads all category galleries the user may see, binds the current page to
        /// dlNestedCategory and fills the breadcrumb title. For the other list mode, btnBack_Click
        /// and lbBCTOPGallery_Click bind the list inline instead of calling this.
        /// </summary>
        private void BindNestedCategories()
        {
            dsGalleriesToshow.Clear();
            // The returned data set replaces the field, so later handlers in the same request,
            // such as gvNestedPaging_PageIndexChanging, page over this data.
            dsGalleriesToshow = DataAcess.SelectCategoryGalleriesWithPermissions(PortalId, 0, lightboxGallerySettings.NestedSorting, lightboxGallerySettings.NestedSortingAscType, UserId);
            dlNestedCategory.RepeatColumns = this.NGColumns;

            objNestedPageSource.DataSource = dsGalleriesToshow.Tables[0].DefaultView;
            objNestedPageSource.PageSize = NGCategoryItems;
            gvNestedPaging.PageSize = NGCategoryItems;

            // The page comes from the pager grid, so a rebind keeps the page the visitor is on.
            // For example, 250 rows at a page size of 100 give 3 pages; an index of 2 shows rows
            // 201 to 250.
            objNestedPageSource.CurrentPageIndex = gvNestedPaging.PageIndex;
            objNestedPageSource.AllowPaging = true;

            dlNestedCategory.DataSource = objNestedPageSource;
            dlNestedCategory.DataBind();

            // The pager grid is bound and shown only when there is more than one page.
            if (objNestedPageSource.PageCount > 1)
            {
                pnlNestedGalleries.Visible = true;
                gvNestedPaging.Visible = true;
                gvNestedPaging.DataSource = dsGalleriesToshow;
                gvNestedPaging.DataBind();
            }
            else
            {
                gvNestedPaging.Visible = false;
            }

            // The breadcrumb shows the category of the module's gallery, which Page_Load keeps in
            // ViewState. Rows[0] requires the title lookup to return at least one row.
            int CatId = DataAcess.SelectCategoryId(PortalId, int.Parse(this.ViewState["GalleryID"] as string));
            DataSet top = DataAcess.SelectLocalizedCategoryTitleDescription(PortalId, CatId, localecode);
            lbBCTOPGallery.Text = top.Tables[0].Rows[0].ItemArray[1].ToString();
        }

        /// <summary>
        /// Before rendering, gives the pager grid the table's width, then runs SetupSSValues.
        /// </summary>
        protected void dlTableGallery_PreRender(System.Object sender, System.EventArgs e)
        {
            this.gvTGPagination.Width = this.dlTableGallery.Width;
            this.SetupSSValues();
        }

        protected void gvTGPagination_PreRender(System.Object sender, System.EventArgs e)
        {
            this.gvTGPagination.Width = this.pnlTGDisplay.Width;
        }

        /// <summary>
        /// Moves the image table one page forward from the page stored in ViewState. Any error,
        /// such as a missing page value or a non-numeric setting, is caught and its message is
        /// written to the response.
        /// </summary>
        protected void btnNext_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Stored as a string; int.Parse below throws if it was never set, and the catch
                // block handles that.
                string currPage = this.ViewState["TGPageIndex"] as string;
                objPageSource.DataSource = this.dsImages.Tables[0].DefaultView;
                objPageSource.AllowPaging = true;

                objPageSource.PageSize = int.Parse(this.lightboxGallerySettings.TGItemsPerPage);
                // For example, a stored "1" makes the index 2, and "2" is written back so the next
                // click continues from there.
                objPageSource.CurrentPageIndex = int.Parse(currPage) + 1;
                this.ViewState["TGPageIndex"] = objPageSource.CurrentPageIndex.ToString();

                this.dlTableGallery.DataSource = objPageSource;
                this.dlTableGallery.RepeatColumns = int.Parse(lightboxGallerySettings.TGColumns);
                this.dlTableGallery.DataBind();

                // Next is disabled on the last page and Prev on the first, so the buttons cannot
                // step beyond the data on a later click.
                btnNext.Enabled = !objPageSource.IsLastPage;
                btnPrev.Enabled = !objPageSource.IsFirstPage;

                // Keeps the pager grid on the same page as the table.
                gvTGPagination.PageIndex = objPageSource.CurrentPageIndex;
            }
            catch (Exception ex)
            {
                Response.Output.Write(ex.Message);
            }
        }

        /// <summary>
        /// Moves the image table one page back. The index starts at 0 and is only lowered when the
        /// stored page is above 0: "3" gives 2, while "0" stays 0.
        /// </summary>
        protected void btnPrev_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                string currPage = this.ViewState["TGPageIndex"] as string;
                objPageSource.DataSource = this.dsImages.Tables[0].DefaultView;
                objPageSource.AllowPaging = true;
                objPageSource.PageSize = int.Parse(this.lightboxGallerySettings.TGItemsPerPage);
                objPageSource.CurrentPageIndex = 0;

                if (int.Parse(currPage) > 0)
                {
                    objPageSource.CurrentPageIndex = int.Parse(currPage) - 1;
                }

                this.ViewState["TGPageIndex"] = objPageSource.CurrentPageIndex.ToString();

                this.dlTableGallery.DataSource = objPageSource;
                this.dlTableGallery.RepeatColumns = int.Parse(lightboxGallerySettings.TGColumns);
                this.dlTableGallery.DataBind();

                // Set the pagination grid of TG
                this.gvTGPagination.PageIndex = objPageSource.CurrentPageIndex;

                btnNext.Enabled = !objPageSource.IsLastPage;
                btnPrev.Enabled = !objPageSource.IsFirstPage;
            }
            catch (Exception ex)
            {
                Response.Output.Write(ex.Message);
            }
        }

        /// <summary>
        /// Called after the pager grid changes page. It restores the open category from
        /// hfNestedOpen and stores the new page index before LoadLightboxGallery runs.
        /// </summary>
        protected void gvTGPagination_PageIndexChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // CanUpload is set in dlNestedCategory_ItemCommand when a category is picked.
                hlUploadQuerstr.Visible = this.CanUpload;

                // "0" means nothing is open, as in Page_Load. Any other value is a category id
                // picked in dlNestedCategory_ItemCommand and becomes the current category.
                if (hfNestedOpen.Value != "0")
                {
                    this.ViewState["CurrentCategoryID"] = hfNestedOpen.Value;
                }

                this.ViewState["TGPageIndex"] = this.gvTGPagination.PageIndex.ToString();

                LoadLightboxGallery();
            }
            catch (Exception ex)
            {
                Response.Output.Write(ex.Message);
            }
        }

        protected void dlTableGallery_ItemCreated(object sender, DataListItemEventArgs e)
        {
        }

        /// <summary>
        /// Returns from an open gallery to the nested list. If the query string targets this module
        /// and carries "ngg", the page is redirected to the same tab with the remaining query keys;
        /// otherwise the list is rebound in place.
        /// </summary>
        protected void btnBack_Click(System.Object sender, System.EventArgs e)
        {
            // The query keys are only rewritten when "mid" equals this module's id, so other
            // modules on the page keep their own keys.
            if (Request.QueryString["mid"] == base.ModuleId.ToString())
            {
                if (Request.QueryString["ngg"] != null)
                {
                    string parms = "";
                    foreach (string key in Request.QueryString.Keys)
                    {
                        // Drops "ngg", "mid", "returnurl", "language", "tabid" and "excluded_key"
                        // in any letter case, and skips any key or value that
                        // StringHelpers.IsXSSAttack flags.
                        if (key != null && !StringHelpers.IsXSSAttack(key) && key.ToLowerInvariant() != "ngg" &&
                            key.ToLowerInvariant() != "mid" && key.ToLowerInvariant() != "returnurl" &&
                            key.ToLowerInvariant() != "language" && key.ToLowerInvariant() != "tabid" &&
                            key.ToLowerInvariant() != "excluded_key")
                        {
                            string value = Request.QueryString[key];
                            if (!StringHelpers.IsXSSAttack(value))
                            {
                                // Values are URL-encoded and each pair ends in '&'. For example,
                                // key "page" with value "a b" adds "page=a+b&".
                                parms = parms + key + "=" + Server.UrlEncode(value) + "&";
                            }
                        }

                    }

                    // Splitting on '&' without empty entries turns "page=2&" into the single item
                    // "page=2", the form NavigateURL takes for extra parameters.
                    string[] p = parms.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                    UrlHelpers.Redirect(this.Response, DotNetNuke.Common.Globals.NavigateURL(this.TabId, "", p));
                }
            }
            // Null when the query string has no "ngg".
            this.lightboxGallerySettings.GalleryID = Request.QueryString["ngg"];
            this.hfNestedOpen.Value = "0";
            // The table starts again at its first page.
            this.ViewState["TGPageIndex"] = "0";
            this.objPageSource.CurrentPageIndex = 0;
            this.gvTGPagination.PageIndex = 0;

            #region NGOption

            {
                // The check is case-sensitive, so only "True" selects the all-galleries list; any
                // other value uses the NGGalleriesToShow list.
                if (this.lightboxGallerySettings.NGShowAllGalleries == "True")
                {
                    this.BindNestedCategories();
                }
                else
                {
                    // NGGalleriesToShow is a comma-separated list of ids, and empty entries such
                    // as the one in "3,,7" are skipped.
                    string[] split = lightboxGallerySettings.NGGalleriesToShow.Split(
                        new Char[] { ',' },
                        StringSplitOptions.RemoveEmptyEntries);
                    string GalleriesAsString = "'GalleryId', ";

                    foreach (string s in split)
                    {
                        GalleriesAsString = GalleriesAsString + s + "', '";
                    }

                    // Cuts the last two characters. With "3,7" the loop builds 'GalleryId', 3',
                    // '7', ' and this leaves 'GalleryId', 3', '7',; with no ids it leaves
                    // 'GalleryId'.
                    GalleriesAsString = GalleriesAsString.Substring(0,
                                                                   GalleriesAsString.Length - 2);

                    dsGalleriesToshow.Clear();
                    dsGalleriesToshow = DataAcess.SelectGalleryListWithPermissions(PortalId, ModuleId, GalleriesAsString,
                                                    lightboxGallerySettings.NestedSorting, lightboxGallerySettings.NestedSortingAscType, UserId, localecode);
                    dlNestedCategory.RepeatColumns = this.NGColumns;

                    objNestedPageSource.DataSource = dsGalleriesToshow.Tables[0].DefaultView;
                    objNestedPageSource.PageSize = NGCategoryItems;
                    gvNestedPaging.PageSize = NGCategoryItems;

                    objNestedPageSource.CurrentPageIndex = gvNestedPaging.PageIndex;
                    objNestedPageSource.AllowPaging = true;

                    dlNestedCategory.DataSource = objNestedPageSource;
                    dlNestedCategory.DataBind();

                    // Here the pager is always bound but only made visible when there is more than
                    // one page.
                    gvNestedPaging.DataSource = dsGalleriesToshow;
                    gvNestedPaging.DataBind();

                    if (objNestedPageSource.PageCount > 1)
                    {
                        pnlNestedGalleries.Visible = true;
                        gvNestedPaging.Visible = true;
                    }
                }

                // As in BindNestedCategories, the breadcrumb shows the category of the module's gallery.
                int catId = DataAcess.SelectCategoryId(PortalId, int.Parse(this.ViewState["GalleryID"] as string));
                DataSet top = DataAcess.SelectLocalizedCategoryTitleDescription(PortalId, catId, localecode);
                lbBCTOPGallery.Text = top.Tables[0].Rows[0].ItemArray[1].ToString();
                // Clears the second breadcrumb level and shows only the list panel, hiding the
                // image table and both back panels.
                lblBCGallery.Text = "";
                pnlNestedGalleries.Visible = true;
                pnlTGDisplay.Visible = false;
                pnlNestedGalleryBack.Visible = false;
                pnlNestedGalleryBackTop.Visible = false;
                return;
            }

            #endregion //NGOptions
        }

        /// <summary>
        /// Handles a click on an item in the nested list. Only the "sele" command is acted on: it
        /// opens that item's images at page 0 and sets the upload and approve links for the current
        /// user.
        /// </summary>
        protected void dlNestedCategory_ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (e.CommandName == "sele")
            {
                HiddenField hfGalleryCategoryID = (HiddenField)e.Item.FindControl("HFgalleryId");
                this.ViewState["CurrentCategoryID"] = hfGalleryCategoryID.Value;
                // Category and gallery ids share the selected HFgalleryId value. hfNestedOpen
                // keeps it so that gvTGPagination_PageIndexChanged can restore the category.
                this.ViewState["CurrentGalleryID"] = hfGalleryCategoryID.Value;
                this.hfNestedOpen.Value = hfGalleryCategoryID.Value;
                this.ViewState["TGPageIndex"] = "0";

                DataSet dsUploadRoles = DataAcess.GetUploadRoles(base.PortalId, base.ModuleId);
                string roles = "";

                // For example, rows "Editors" and "Uploaders" give "Editors;Uploaders;".
                foreach (DataRow row in dsUploadRoles.Tables[0].Rows)
                {
                    // Role names are joined with a trailing semicolon, which gives the list format
                    // IsInRoles expects. With no rows the string is empty.
                    roles = roles + row.ItemArray[0].ToString() + ";";
                }

                if (DotNetNuke.Security.PortalSecurity.IsInRoles(roles))
                {
                    // With module 5 and category 12 this is "edn-ng=5&afu&mid=5&gid=12". Splitting
                    // on ',' gives a single element, so NavigateURL receives the whole string as
                    // one parameter.
                    string sQuery = "edn-ng=" + base.ModuleId.ToString() + "&afu&mid=" + base.ModuleId.ToString() + "&gid=" + this.ViewState["CurrentCategoryID"];
                    string[] splitSQuery = sQuery.Split(',');
                    this.hlUploadQuerstr.Visible = true;
                    this.CanUpload = true;
                    this.hlUploadQuerstr.HRef = DotNetNuke.Common.Globals.NavigateURL("", splitSQuery);
                }
                else
                {
                    this.hlUploadQuerstr.Visible = false;
                    this.CanUpload = false;
                }

                // Runs after the role check, so when user uploads are off ("false") the upload and
                // approve links stay hidden even for users in the upload roles.
                if (lightboxGallerySettings.EnableUserUpload == "false")
                {
                    this.CanUpload = false;
                    this.hlUploadQuerstr.Visible = false;
                    this.hlApproveMedia.Visible = false;
                }

                dsUploadRoles.Dispose();

                // Any exception while reading the approve roles is swallowed, which leaves
                // hlApproveMedia as it was set above.
                try
                {
                    if (lightboxGallerySettings.ApproveMedia == "true")
                    {
                        DataSet dsApproveRoles = DataAcess.GetApproveRoles(base.ModuleId);
                        string roles2 = "";

                        foreach (DataRow row in dsApproveRoles.Tables[0].Rows)
                        {
                            roles2 = roles2 + row.ItemArray[0].ToString() + ";";
                        }

                        // Members of the approve roles and portal administrators see the approve
                        // link.
                        if (DotNetNuke.Security.PortalSecurity.IsInRoles(roles2) || (base.UserInfo.IsInRole(base.PortalSettings.AdministratorRoleName)))
                        {
                            this.hlApproveMedia.Visible = true;
                            List<string> approveParams = new List<string>();
                            approveParams.Add("edn-ng=" + base.ModuleId.ToString());
                            approveParams.Add("mid=" + base.ModuleId.ToString());
                            approveParams.Add("gid=" + this.ViewState["CurrentCategoryID"]);
                            this.hlApproveMedia.HRef = LanraVex.Modules.LanraVexGallery.Common.General.GetNoSkinUrl(base.TabId, base.ModuleId,
                                "control_key", approveParams);
                        }

                        dsApproveRoles.Dispose();
                    }
                }
                catch (Exception)
                {
                }

                // Runs after the category id and page index are stored in ViewState.
                this.LoadLightboxGallery();

                pnlNestedGalleries.Visible = true;
                // Sets both an inline style and a CSS class so that the image table starts below
                // the floated list items.
                pnlTGDisplay.Attributes.Add("style", "clear:both;");
                pnlTGDisplay.CssClass = "clearboth";
            }
        }

        /// <summary>
        /// Handles a click on the top breadcrumb. It follows btnBack_Click, but keeps
        /// "excluded_key" in the redirect, leaves GalleryID unchanged and does not reload the
        /// breadcrumb title.
        /// </summary>
        protected void lbBCTOPGallery_Click(object sender, EventArgs e)
        {
            if (Request.QueryString["mid"] == base.ModuleId.ToString())
            {
                if (Request.QueryString["ngg"] != null)
                {
                    string parms = "";
                    foreach (string key in Request.QueryString.Keys)
                    {
                        if (key != null && !StringHelpers.IsXSSAttack(key) && key.ToLowerInvariant() != "ngg" &&
                            key.ToLowerInvariant() != "mid" && key.ToLowerInvariant() != "returnurl" &&
                            key.ToLowerInvariant() != "language" && key.ToLowerInvariant() != "tabid")
                        {
                            string value = Request.QueryString[key];
                            if (!StringHelpers.IsXSSAttack(value))
                            {
                                parms = parms + key + "=" + Server.UrlEncode(value) + "&";
                            }
                        }

                    }

                    string[] p = parms.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                    UrlHelpers.Redirect(this.Response, DotNetNuke.Common.Globals.NavigateURL(this.TabId, "", p));
                }
            }
            this.hfNestedOpen.Value = "0";
            this.ViewState["TGPageIndex"] = "0";
            this.objPageSource.CurrentPageIndex = 0;
            this.gvTGPagination.PageIndex = 0;

            #region NGOption

            {
                if (this.lightboxGallerySettings.NGShowAllGalleries == "True")
                {
                    this.BindNestedCategories();
                }
                else
                {
                    string[] split = lightboxGallerySettings.NGGalleriesToShow.Split(
                        new Char[] { ',' },
                        StringSplitOptions.RemoveEmptyEntries);
                    string GalleriesAsString = "'GalleryId', ";

                    foreach (string s in split)
                    {
                        GalleriesAsString = GalleriesAsString + s + "', '";
                    }

                    GalleriesAsString = GalleriesAsString.Substring(0,
                                                                   GalleriesAsString.Length - 2);

                    DataSet dsGalleries = DataAcess.SelectGalleryListWithPermissions(PortalId, ModuleId, GalleriesAsString,
                                                    lightboxGallerySettings.NestedSorting, lightboxGallerySettings.NestedSortingAscType, UserId, localecode);
                    dlNestedCategory.RepeatColumns = this.NGColumns;

                    objNestedPageSource.DataSource = dsGalleries.Tables[0].DefaultView;
                    objNestedPageSource.PageSize = NGCategoryItems;
                    gvNestedPaging.PageSize = NGCategoryItems;

                    objNestedPageSource.CurrentPageIndex = gvNestedPaging.PageIndex;
                    objNestedPageSource.AllowPaging = true;

                    dlNestedCategory.DataSource = objNestedPageSource;
                    dlNestedCategory.DataBind();

                    gvNestedPaging.DataSource = dsGalleries;
                    gvNestedPaging.DataBind();

                    // dsGalleries is disposed and then kept as dsGalleriesToshow, which
                    // gvNestedPaging_PageIndexChanging reads later in the same request.
                    dsGalleries.Dispose();
                    dsGalleriesToshow = dsGalleries;

                    // When there is only one page, nothing here changes the pager's visibility.
                    if (objNestedPageSource.PageCount > 1)
                    {
                        pnlNestedGalleries.Visible = true;
                        gvNestedPaging.Visible = true;
                    }
                }
                lblBCGallery.Text = "";
                pnlNestedGalleries.Visible = true;
                
                pnlTGDisplay.Visible = false;
                pnlNestedGalleryBack.Visible = false;
                pnlNestedGalleryBackTop.Visible = false;
                return;
            }

            #endregion //NGOptions
        }

        /// <summary>
        /// Moves the nested list to the page picked in gvNestedPaging, and binds the list and the
        /// pager to that page.
        /// </summary>
        protected void gvNestedPaging_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            // dsGalleriesToshow is filled earlier in the same request only when the list is shown;
            // with a gallery open it is loaded here.
            if (dsGalleriesToshow.Tables.Count == 0)
            {
                // Reloads the data in the same mode used when the list was first shown.
                if (lightboxGallerySettings.NGShowAllGalleries == "True") BindNestedCategories(); else LoadNestedGalleries();
            }
            objNestedPageSource.DataSource = dsGalleriesToshow.Tables[0].DefaultView;
            objNestedPageSource.PageSize = NGCategoryItems;
            // Both the data source and the grid take the new index, so the list and the pager show
            // the same page.
            objNestedPageSource.CurrentPageIndex = e.NewPageIndex;
            objNestedPageSource.AllowPaging = true;
            dlNestedCategory.DataSource = objNestedPageSource;
            dlNestedCategory.DataBind();

            gvNestedPaging.DataSource = dsGalleriesToshow;
            gvNestedPaging.PageIndex = e.NewPageIndex;
            gvNestedPaging.DataBind();
            // The data set is disposed once both controls are bound.
            dsGalleriesToshow.Dispose();
        }

        /// <summary>
        /// Handles the Unload event of an UpdatePanel.
        /// </summary>
        protected void UpdatePanel_Unload(object sender, EventArgs e)
        {
            // ScriptManager keeps a private interface method for registering an UpdatePanel;
            // calling it through reflection when the panel unloads registers the panel again with
            // the current ScriptManager. .NET names it after the interface, Mono RegisterUpdatePanel.
            var methods = typeof(ScriptManager).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic);
            // First throws InvalidOperationException if neither method name is found.
            var method = methods
                .Where(e1 => (e1.Name.Equals("System.Web.UI.IScriptManagerInternal.RegisterUpdatePanel") || e1.Name.Equals("RegisterUpdatePanel")))
                .First();
            method.Invoke(ScriptManager.GetCurrent(Page), new[] { sender as UpdatePanel });
        }
    }
}
