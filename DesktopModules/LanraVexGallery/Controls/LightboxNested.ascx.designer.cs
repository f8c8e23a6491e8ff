// The controls of LightboxNested.ascx, as the page parser fills them.
namespace LanraVex.Modules.LanraVexGallery
{
    public partial class DesktopModules_LanraVexGallery_Controls_LightboxNested
    {
        protected global::System.Web.UI.WebControls.Literal ltOpenImage;
        protected global::System.Web.UI.WebControls.Literal ltedsLightBoxData;
        protected global::System.Web.UI.UpdatePanel upTableGallery;
        protected global::System.Web.UI.WebControls.HiddenField hfNestedOpen;
        protected global::System.Web.UI.WebControls.Panel pnlBreadCrumb;
        protected global::System.Web.UI.WebControls.LinkButton lbBCTOPGallery;
        protected global::System.Web.UI.WebControls.HyperLink lblBCGallery;
        protected global::System.Web.UI.WebControls.Panel pnlNestedGalleries;
        protected global::System.Web.UI.WebControls.DataList dlNestedCategory;
        protected global::System.Web.UI.WebControls.GridView gvNestedPaging;
        protected global::System.Web.UI.WebControls.Panel pnlTGDisplay;
        protected global::System.Web.UI.WebControls.Panel pnlNestedGalleryBack;
        protected global::System.Web.UI.WebControls.Panel pnlNestedGalleryBackBottom;
        protected global::System.Web.UI.WebControls.Button btnBack;
        protected global::System.Web.UI.WebControls.Label lblTGTitle;
        protected global::System.Web.UI.WebControls.Label lblTGDescription;
        protected global::System.Web.UI.WebControls.Panel pnlFullscreenlink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor hlUploadQuerstr;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor hlApproveMedia;
        protected global::System.Web.UI.WebControls.DataList dlTableGallery;
        protected global::System.Web.UI.WebControls.Button btnPrev;
        protected global::System.Web.UI.WebControls.Button btnNext;
        protected global::System.Web.UI.WebControls.GridView gvTGPagination;
        protected global::System.Web.UI.WebControls.Panel pnlTopButton;
        protected global::System.Web.UI.WebControls.Panel pnlNestedGalleryBackTop;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsTGMedia;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsIntegrate;
    }
}
