// The options of one module instance, read from its settings file by Page_Load and kept as strings.
namespace LanraVex.Modules.LanraVexGallery
{
    /// <summary>
    /// Holds every option of a module instance as text. Nothing here parses or checks a value, so
    /// each reader converts the strings it needs. Fields left at their defaults hold an empty
    /// string, or, for the slideshow layout, "0" or "false".
    /// </summary>
    public class SSSettings
    {
        public string GalleryID = "", DisplayType = "", TGColumns = "", TGImageHeight = "", TGImageWidth = "", TGItemsPerPage = "", TGCSSFile = "";
        public string ShowTitle = "", ShowDescription = "", VGSkin = "", InfoButton = "", AllowFullscreen = "", TGSmartResize = "";
        public string EnableUserUpload = "", LbNestedbackButtonPos = "", NestedSorting = "", NestedSortingAscType = "", JpegQuality = "";
        public string SocialSharingButtons = "", ShowTwitter = "", ShowFacebook = "", ShowGooglePlus = "", ShowPinterest = "";
        public string LightboxShowPrint = "", LightboxShowEmail = "", LightboxSocialSharing = "";
        /// <summary>
        /// MediaSorting and NestedSorting match the sorting parameters of DataAcess, whose Order
        /// accepts SortOrder, Title, DateCreated or the id column and uses SortOrder for anything
        /// else. The AscType fields count as descending only for DESC. RandomizeMedia, when it
        /// turns on randomize there, overrides both.
        /// </summary>
        public string RandomizeMedia = "", MediaSorting = "", MediaSortingAscType = "", PreloaderType = "", NestedCategory = "", ApproveMedia = "";
        public string PortfolioMenuType = "", PortfolioShowArrows = "", PortfolioAutoHideArrows = "", PortfolioDisplayTitle = "";
        public string DisplayNestedGalleries = "", NGShowAllGalleries = "", NGGalleriesToShow = "", SSTNProportionally = "";
        public string NGThumbHeight = "", NGThumbWidth = "", NGGalResizeProportionally = "";
        public string LightBoxSlideShowInterval = "", LightBoxSSAP = "", DownloadRoles = "", UseViewAsDownload = "", OpenMediaUrl = "", NewWindow = "";
        public string LightboxFullscreenTheme = "", LightboxFullscreenShowNavigation = "", FixedResponsiveLayoutTypeSelect = "", LightboxSelection = "";
        public string TooltipPosition = "", TargetPosition = "", ShowEffect = "", ShowEffectDuration = "", HideEffect = "", HideEffectDuration = "";
        public string TooltipBorder = "", TooltipRadius = "", TooltipTheme = "", IntegrateBlog = "", QueryString = "";

        // Slideshow layout, written unquoted into the nestedGallery call by SetupSSValues; 0 and false leave a value unset.
        public string GalleryType = "0", GalleryWidth = "0", GalleryHeight = "0", ThumbWidth = "0", ThumbHeight = "0", ThumbColumns = "0", ThumbRows = "0";
        /// <summary>
        /// Because these are written unquoted into script, each must be a JavaScript literal:
        /// digits for sizes and counts, true or false for switches.
        /// </summary>
        public string ThumbnailBullets = "false", ShowArrows = "false", FrameWidth = "0", ImageCrop = "false", AutoStart = "false", DisplayInterval = "0";
        public string HideThumbs = "false", ShowInfo = "false", NGRowsPerPage = "0", MobileMaxColumns = "0", TabletMaxColumns = "0";

        // Slideshow colours and texts, written quoted.
        public string BackgroundThumbColor = "", BackgroundHoverColor = "", FrameColor = "", ThumbnailAreaWidth = "", ThumbnailAreaHeight = "";
        /// <summary>
        /// Quoted values may be any text, so their empty defaults are valid in the script.
        /// </summary>
        public string Transition = "", ThumbnailPosition = "", CaptionColor = "", CaptionBackColor = "";
    }
}
