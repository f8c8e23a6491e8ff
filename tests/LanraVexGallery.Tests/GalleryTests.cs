using Xunit;

namespace LanraVexGallery.Tests
{
    public class GalleryTests
    {
        private static readonly Site site = Site.Instance;

        [Fact]
        public void ShowsTheConfiguredGalleryPage()
        {
            string html = site.Get("/Default.aspx?tabid=10").Html;
            Assert.Contains("Landscapes", html);
            Assert.Contains("nbr10-lightbox-image-1", html);
            Assert.Contains("nbr10-lightbox-image-3", html);
            Assert.DoesNotContain("nbr10-lightbox-image-4", html);
        }
    }
}
