// The name of the jQuery object that the module's scripts use.
namespace LanraVex.Modules.LanraVexGallery
{
    public static class edsJquery
    {
        public static readonly string jQVersion = "jQuery";
    }
}
