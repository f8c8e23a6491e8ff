// One test a job of the view, each through the example host page, then the rules those jobs rest on.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LanraVexGallery.Tests
{
    /// <summary>
    /// Each test drives the shared site with Get and PostBack and checks the rendered HTML. The
    /// optional string after the URL ("2", "3") changes who asks; for example, the download link
    /// appears for "2" but not for the plain request on tab 12.
    /// </summary>
    public class GalleryTests
    {
        /// <summary>
        /// Every test in the class uses this one reference. Files written under site.Root, such as
        /// the hi-res file, the cover thumbnail and the event log, therefore stay for later tests.
        /// </summary>
        private static readonly Site site = Site.Instance;

        /// <summary>
        /// Media ids in page order, taken from anchors whose id is
        /// nbr&lt;module&gt;-lightbox-image-&lt;id&gt;. For example, id='nbr10-lightbox-image-3' in
        /// module 10 gives 3. Anchors of other modules on the same page are not counted.
        /// </summary>
        private static int[] Items(Response page, int module)
        {
            return Regex.Matches(page.Html, "id='nbr" + module + "-lightbox-image-(\\d+)'").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }

        /// <summary>
        /// Gallery titles in page order, taken from the text of elements with class lbn-ngtitle. A
        /// title containing '&lt;' would be cut there.
        /// </summary>
        private static string[] Galleries(Response page)
        {
            return Regex.Matches(page.Html, "class=\"lbn-ngtitle\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>
        /// Postback target of the index-th lbOpenGallery link, with its quotes HTML-encoded as
        /// &amp;#39;. ElementAt throws when there are fewer links than index + 1.
        /// </summary>
        private static string OpenGallery(Response page, int index)
        {
            return Regex.Matches(page.Html, "__doPostBack\\(&#39;([^&]*lbOpenGallery)&#39;").Cast<Match>().ElementAt(index).Groups[1].Value;
        }

        /// <summary>
        /// Module 10 shows three media on its first page (ids 1 to 3) with the gallery and media
        /// texts. It has one Twitter button per item, no +1 button, and a single download link
        /// among the three items.
        /// </summary>
        [Fact]
        public void ShowsTheConfiguredGalleryPage()
        {
            Response page = site.Get("/Default.aspx?tabid=10");
            Assert.Equal(new[] { 1, 2, 3 }, Items(page, 10));
            Assert.Contains("class=\"lbn-title\">Landscapes<", page.Html);
            Assert.Contains("class=\"lbn-description\">Hills and lakes<", page.Html);
            Assert.Contains("class=\"lbn-mediatitle\">Alpha<", page.Html);
            Assert.Contains("class=\"lbn-mediadescription\">First<", page.Html);
            Assert.Equal(3, Regex.Matches(page.Html, "class=\"twitter-share-button\"").Count);
            // Pins the exact share URL as rendered, including the HTML-encoded &amp; separators
            // and the trailing '&'.
            Assert.Contains("data-url=\"/Default.aspx?tabid=10&amp;tabid=10&amp;edslb10=1&amp;edslb10=1&amp;\"", page.Html);
            string pin = Regex.Match(site.Get("/Default.aspx?tabid=11").Html, "<a href=\"(http://pinterest[^\"]*)\"").Groups[1].Value;
            // The media part must be an absolute URL whose host ([^%]+) is left open, followed by
            // the encoded thumbnail path. The url and description values are UrlEncoded, so the
            // title's quotes become %22 and its spaces '+'.
            Assert.Matches("^" + Regex.Escape("http://pinterest.com/pin/create/button/?media=http%3a%2f%2f") + "[^%]+" + Regex.Escape(HttpUtility.UrlEncode("/Portals/0/t/p.png") + "&url="
                + HttpUtility.UrlEncode("/Default.aspx?tabid=11&tabid=11&edslb11=16&edslb11=16&") + "&description=" + HttpUtility.UrlEncode("Twelfth, \"the last\"")) + "$", pin);
            Assert.DoesNotContain("g-plusone", page.Html);
            Assert.Single(Regex.Matches(page.Html, "class=\"lbn-download\"").Cast<Match>());
            // Tab 22 is expected to fail inside its module while the page is still served. The
            // stub's ProcessModuleLoadException appends "<time> <control id> <exception>", hence
            // the space before ctr22.
            site.Get("/Default.aspx?tabid=22");
            Assert.Contains(" ctr22 System.NullReferenceException", File.ReadAllText(Path.Combine(site.Root, "App_Data/EventLog.txt")));
        }

        /// <summary>
        /// The item list holds all 12 media of the gallery, not just the three of the current page.
        /// The close button is hidden on tab 10 and shown on tab 11.
        /// </summary>
        [Fact]
        public void LiteLightboxGetsItsItemsAndLabels()
        {
            string html = site.Get("/Default.aspx?tabid=10").Html;
            Assert.Contains("$.simpleLightboxNested({", html);
            Assert.Contains("showCloseButton: false", html);
            Assert.Contains("labelClose: 'Close'", html);
            // The non-greedy .*? stops at the first "]);", so the array itself must not contain
            // that sequence. Item 7 carries videoId M7lc1UVf-VE and item 8 has type audio.
            JArray items = JArray.Parse(Regex.Match(html, @"var smbItemDefinition=(\[.*?\]);").Groups[1].Value);
            Assert.Equal(12, items.Count);
            Assert.Equal("image", (string)items[0]["type"]);
            Assert.Equal("/Portals/0/t/a.png", (string)items[0]["src"]);
            Assert.Equal("M7lc1UVf-VE", (string)items[7]["videoId"]);
            Assert.Equal("audio", (string)items[8]["type"]);
            Assert.Contains("showCloseButton: true", site.Get("/Default.aspx?tabid=11").Html);
        }

        [Fact]
        public void SocialMediaBoxGetsItsItemsAndPermissions()
        {
            string anonymous = site.Get("/Default.aspx?tabid=12").Html;
            Assert.Contains("jQuery.socialMediaBox(", anonymous);
            Assert.Contains("<div id=\"smbData12\"", anonymous);
            // The items are flat JSON objects, so [^{}]* keeps each match inside one object. The
            // pattern also requires moduleID to come before mediaID. The rating is a string ("4"),
            // and downloadUrl is absent for the plain request.
            JObject first = JObject.Parse(Regex.Match(anonymous, "(\\{\"moduleID\":12,[^{}]*\"mediaID\":1,[^{}]*\\})").Groups[1].Value);
            Assert.Equal("Alpha", (string)first["title"]);
            Assert.Equal("First", (string)first["description"]);
            Assert.Equal("4", (string)first["ratingValue"]);
            Assert.Null(first["downloadUrl"]);
            Assert.Equal(5, (int)first["journaID"]);
            // Item 2 has no journaID, while item 1 has 5. The request with "2" is expected to get
            // an imagedown.axd download link.
            Assert.Null(JObject.Parse(Regex.Match(anonymous, "(\\{\"moduleID\":12,[^{}]*\"mediaID\":2,[^{}]*\\})").Groups[1].Value)["journaID"]);
            Assert.Contains("imagedown.axd", site.Get("/Default.aspx?tabid=12", "2").Html);
            // Tab 21 expects item 17's itemResource to be the plain file path.
            Assert.Matches("\"mediaID\":17,[^{}]*\"itemResource\":\"/Portals/0/t/q.mp4\"", site.Get("/Default.aspx?tabid=21").Html);
        }

        /// <summary>
        /// With three items a page in module 10, Next from page 1 gives 4 to 6 and marks 2 in the
        /// pager, and Prev goes back. The pages follow the sort order 1 to 9, then 14, 15, 16.
        /// </summary>
        [Fact]
        public void NextPrevAndThePageGridAgree()
        {
            Response first = site.Get("/Default.aspx?tabid=10");
            Response next = site.PostBack("/Default.aspx?tabid=10", first, "ctr10$btnNext", button: true);
            Assert.Equal(new[] { 4, 5, 6 }, Items(next, 10));
            Assert.Contains("<td><span>2</span></td>", next.Html);
            Response prev = site.PostBack("/Default.aspx?tabid=10", next, "ctr10$btnPrev", button: true);
            Assert.Equal(new[] { 1, 2, 3 }, Items(prev, 10));
            // Page$4 is the GridView paging argument for page 4, the last of 12 items at three a
            // page, which gives ids 14, 15 and 16.
            Response grid = site.PostBack("/Default.aspx?tabid=10", prev, "ctr10$gvTGPagination|Page$4");
            Assert.Equal(new[] { 14, 15, 16 }, Items(grid, 10));
            Assert.Contains("<td><span>4</span></td>", grid.Html);
            // On the last page the Next button renders disabled.
            Assert.Contains("value=\">\" disabled=\"disabled\" id=\"ctr10_btnNext\"", grid.Html);
            // Prev from page 4 lands on page 3 (ids 7 to 9), so paging follows the page the grid
            // chose, not the earlier Next and Prev clicks.
            Assert.Equal(new[] { 7, 8, 9 }, Items(site.PostBack("/Default.aspx?tabid=10", grid, "ctr10$btnPrev", button: true), 10));
        }

        /// <summary>
        /// rpr names a media id and rprm the module. Item 8 is eighth in order, and at three a page
        /// it sits on page 3 (ids 7 to 9), so that page is shown and a load script clicks its
        /// anchor. Item 6 gives page 2 (ids 4 to 6).
        /// </summary>
        [Fact]
        public void AnAddressOpensThePageThatHoldsTheItem()
        {
            Response page = site.Get("/Default.aspx?tabid=10&rpr=8&rprm=10");
            Assert.Equal(new[] { 7, 8, 9 }, Items(page, 10));
            // The \n in the expected text means the script lines are joined by a bare line feed.
            Assert.Contains("jQuery(window).load(function () {\njQuery('#nbr10-lightbox-image-8').click();", page.Html);
            Assert.Equal(new[] { 4, 5, 6 }, Items(site.Get("/Default.aspx?tabid=10&rpr=6&rprm=10"), 10));
        }

        /// <summary>
        /// A non-numeric rpr leaves page 1 and adds no auto-open script.
        /// </summary>
        [Fact]
        public void AnAddressThatIsNoItemIsIgnored()
        {
            Response page = site.Get("/Default.aspx?tabid=10&rpr=abc&rprm=10");
            Assert.Equal(new[] { 1, 2, 3 }, Items(page, 10));
            Assert.DoesNotContain("(window).load", page.Html);
        }

        /// <summary>
        /// nb picks gallery 2 only when nbm is this module's id. With nbm=11, module 10 keeps its
        /// own gallery.
        /// </summary>
        [Fact]
        public void AnAddressOpensAGalleryInItsModuleOnly()
        {
            Assert.Equal(new[] { 10, 11 }, Items(site.Get("/Default.aspx?tabid=10&nb=2&nbm=10"), 10));
            Assert.Equal(new[] { 1, 2, 3 }, Items(site.Get("/Default.aspx?tabid=10&nb=2&nbm=11"), 10));
        }

        /// <summary>
        /// Tab 13 lists two galleries a page (Landscapes and Animals, then Night on Page$2). It
        /// also shows a per-type media count, the Nature breadcrumb and a cover thumbnail that must
        /// exist on disk under LanraVexGalleryThumbs/13/TABLE.
        /// </summary>
        [Fact]
        public void NestedListShowsTheGalleriesWithCoversCountsAndBreadcrumb()
        {
            Response page = site.Get("/Default.aspx?tabid=13");
            Assert.Equal(new[] { "Landscapes", "Animals" }, Galleries(page));
            Assert.Contains("[Pictures:10][Clips:1][Audio:1]", page.Html);
            Assert.Contains(">Nature</a>", page.Html);
            Assert.Contains("Page$2", page.Html);
            // Single quotes are turned into double ones so the check holds whichever quote the src
            // attribute uses.
            Assert.Contains("src=\"/Portals/0/LanraVexGalleryThumbs/13/TABLE/1_ssa.png\"", page.Html.Replace('\'', '"'));
            Assert.True(File.Exists(Path.Combine(site.Root, "Portals/0/LanraVexGalleryThumbs/13/TABLE/1_ssa.png")));
            Assert.Equal(new[] { "Night" }, Galleries(site.PostBack("/Default.aspx?tabid=13", page, "ctr13$gvNestedPaging|Page$2")));
        }

        /// <summary>
        /// Opening the first gallery as "2" shows ten items a page (1 to 9 and 14), the breadcrumb
        /// Nature then Landscapes, back links at top and bottom, and an upload link that is still
        /// there after paging. The approve link appears only when the gallery is opened as "3".
        /// </summary>
        [Fact]
        public void OpeningANestedGalleryShowsItsTableBreadcrumbAndLinks()
        {
            Response list = site.Get("/Default.aspx?tabid=13", "2");
            Response open = site.PostBack("/Default.aspx?tabid=13", list, OpenGallery(list, 0), "2");
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 14 }, Items(open, 13));
            Assert.Contains(">Nature</a> <a id=\"ctr13_lblBCGallery\" class=\"lbn-bcgallery\"", open.Html);
            Assert.Contains(">Landscapes</a>", open.Html);
            Assert.Contains("ctr13_lbBackTop", open.Html);
            Assert.Contains("ctr13_lbBackBottom", open.Html);
            Assert.Contains("class=\"lbn-upload\"", open.Html);
            Assert.Contains("class=\"lbn-upload\"", site.PostBack("/Default.aspx?tabid=13", open, "ctr13$gvTGPagination|Page$2", "2").Html);
            Assert.DoesNotContain("class=\"lbn-approve\"", open.Html);
            Response subscriber = site.Get("/Default.aspx?tabid=13", "3");
            Assert.Contains("class=\"lbn-approve\"", site.PostBack("/Default.aspx?tabid=13", subscriber, OpenGallery(subscriber, 0), "3").Html);
        }

        /// <summary>
        /// The open gallery is kept across postbacks: Next and Page$2 both give 15 and 16, and Prev
        /// returns to the first ten. Opening the second gallery from that state gives 10 and 11,
        /// and paging the gallery list afterwards keeps those items.
        /// </summary>
        [Fact]
        public void WalkingThroughNestedGalleriesKeepsGalleryAndPage()
        {
            Response list = site.Get("/Default.aspx?tabid=13");
            Response open = site.PostBack("/Default.aspx?tabid=13", list, OpenGallery(list, 0));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 14 }, Items(open, 13));
            Response next = site.PostBack("/Default.aspx?tabid=13", open, "ctr13$btnNext", button: true);
            Assert.Equal(new[] { 15, 16 }, Items(next, 13));
            Assert.Contains("<td><span>2</span></td>", next.Html);
            Assert.Equal(new[] { 15, 16 }, Items(site.PostBack("/Default.aspx?tabid=13", open, "ctr13$gvTGPagination|Page$2"), 13));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 14 }, Items(site.PostBack("/Default.aspx?tabid=13", next, "ctr13$btnPrev", button: true), 13));
            Response other = site.PostBack("/Default.aspx?tabid=13", next, OpenGallery(next, 1));
            Assert.Equal(new[] { 10, 11 }, Items(other, 13));
            Response paged = site.PostBack("/Default.aspx?tabid=13", other, "ctr13$gvNestedPaging|Page$2");
            Assert.Equal(new[] { "Night" }, Galleries(paged));
            Assert.Equal(new[] { 10, 11 }, Items(paged, 13));
            // This address opens gallery 2 at once. Back, and the top breadcrumb link after
            // reopening, must both give the same list as the plain tab 13 request. Next in the
            // reopened gallery still reaches 15 and 16.
            string address = "/Default.aspx?tabid=13&nb=2&nbm=13";
            Response back = site.PostBack(address, site.Get(address), "ctr13$lbBackTop");
            Assert.Equal(Galleries(list), Galleries(back));
            Response reopened = site.PostBack(address, back, OpenGallery(back, 0));
            Assert.Equal(new[] { 15, 16 }, Items(site.PostBack(address, reopened, "ctr13$btnNext", button: true), 13));
            Assert.Equal(Galleries(list), Galleries(site.PostBack(address, reopened, "ctr13$lbBCTOPGallery")));
        }

        /// <summary>
        /// Tab 14 lists only Animals and Night. After Back no media of module 14 remain, and
        /// opening the second listed gallery (Night) gives 13 and 17.
        /// </summary>
        [Fact]
        public void BackReturnsToTheList()
        {
            Response list = site.Get("/Default.aspx?tabid=14&nb=2&nbm=14");
            Assert.Equal(new[] { 10, 11 }, Items(list, 14));
            Response back = site.PostBack("/Default.aspx?tabid=14&nb=2&nbm=14", list, "ctr14$lbBackTop");
            Assert.Empty(Items(back, 14));
            Assert.Equal(new[] { "Animals", "Night" }, Galleries(back));
            Response open = site.PostBack("/Default.aspx?tabid=14&nb=2&nbm=14", back, OpenGallery(back, 1));
            Assert.Equal(new[] { 13, 17 }, Items(open, 14));
            Assert.Equal(new[] { "Animals", "Night" }, Galleries(site.PostBack("/Default.aspx?tabid=14&nb=2&nbm=14", open, "ctr14$lbBCTOPGallery")));
        }

        /// <summary>
        /// With mid and ngg in the address, both Back and the breadcrumb link answer 302. The
        /// location is the same URL with mid and ngg removed and other keys such as keep=1 kept.
        /// </summary>
        [Fact]
        public void BackFromAnAddressedGalleryRedirectsWithoutItsKeys()
        {
            Response list = site.Get("/Default.aspx?tabid=13&mid=13&ngg=2&keep=1");
            Response open = site.PostBack("/Default.aspx?tabid=13&mid=13&ngg=2&keep=1", list, OpenGallery(list, 0));
            foreach (string control in new[] { "ctr13$lbBackTop", "ctr13$lbBCTOPGallery" })
            {
                Response back = site.PostBack("/Default.aspx?tabid=13&mid=13&ngg=2&keep=1", open, control);
                Assert.Equal(302, back.Status);
                Assert.Equal("/Default.aspx?tabid=13&keep=1", back.Headers["Location"]);
            }
        }

        /// <summary>
        /// Writes a hi-res copy of a.png, follows the first download link (HtmlDecode turns
        /// &amp;amp; back into &amp;), and expects that file's content sent as an attachment named
        /// a.png.
        /// </summary>
        [Fact]
        public void DownloadLinkSendsTheHiResFile()
        {
            File.WriteAllText(Path.Combine(site.Root, "Portals/0/t/hires/a.png"), "the hi-res file");
            string link = Regex.Match(site.Get("/Default.aspx?tabid=10").Html, "class=\"lbn-download\" href=\"([^\"]+)\"").Groups[1].Value;
            Response file = site.Get(System.Web.HttpUtility.HtmlDecode(link));
            Assert.Equal("the hi-res file", file.Html);
            Assert.Equal("attachment; filename=\"a.png\"", file.Headers["Content-Disposition"]);
        }

        /// <summary>
        /// The stylesheet must be inside the head, found by cutting the HTML at the first
        /// &lt;/head&gt;. If &lt;/head&gt; is missing, IndexOf gives -1 and Substring throws
        /// instead of failing an assert. The nestedGallery call for dg10 may be anywhere.
        /// </summary>
        [Fact]
        public void PageHeadGetsTheAssetsAndTheLayoutScript()
        {
            Response page = site.Get("/Default.aspx?tabid=10");
            string head = page.Html.Substring(0, page.Html.IndexOf("</head>"));
            Assert.Contains("href=\"/DesktopModules/LanraVexGallery/Controls/css/content.css\"", head);
            Assert.Contains("$('#dg10').nestedGallery({", page.Html);
        }

        /// <summary>
        /// post=hello picks the gallery holding 10 and 11, and an unmatched value shows no media.
        /// </summary>
        [Fact]
        public void BlogIntegrationPicksTheGalleryOfTheQueryValue()
        {
            Assert.Equal(new[] { 10, 11 }, Items(site.Get("/Default.aspx?tabid=15&post=hello"), 15));
            Assert.Empty(Items(site.Get("/Default.aspx?tabid=15&post=nothing"), 15));
        }

        /// <summary>
        /// With de-DE, translated texts replace the stored ones where they exist (Landschaften,
        /// Alpha-de, Natur), and the rest stay as stored (Bravo, Animals).
        /// </summary>
        [Fact]
        public void LocalizedTextsFallBackToTheStoredOnes()
        {
            Response page = site.Get("/Default.aspx?tabid=10", language: "de-DE");
            Assert.Contains("class=\"lbn-title\">Landschaften<", page.Html);
            Assert.Contains(">Alpha-de<", page.Html);
            Assert.Contains(">Bravo<", page.Html);
            Response list = site.Get("/Default.aspx?tabid=13", language: "de-DE");
            Assert.Equal(new[] { "Landschaften", "Animals" }, Galleries(list));
            Assert.Contains(">Natur</a>", list.Html);
        }

        /// <summary>
        /// Tab 16 shows the hidden notice and no media. Tab 17 shows no media either.
        /// </summary>
        [Fact]
        public void HiddenTablesShowNoMedia()
        {
            Response hidden = site.Get("/Default.aspx?tabid=16");
            Assert.Contains("This gallery is hidden.", hidden.Html);
            Assert.Empty(Items(hidden, 16));
            Assert.Empty(Items(site.Get("/Default.aspx?tabid=17"), 17));
        }

        /// <summary>
        /// Tab 18's only item, 12, shows for "3" but not for the plain request. For "3", tab 13
        /// lists four galleries over two pages, Streets among them, which the plain list lacks.
        /// </summary>
        [Fact]
        public void ViewRolesDecideWhoSeesMediaAndGalleries()
        {
            Assert.Empty(Items(site.Get("/Default.aspx?tabid=18"), 18));
            Assert.Equal(new[] { 12 }, Items(site.Get("/Default.aspx?tabid=18", "3"), 18));
            Assert.Equal(new[] { "Landscapes", "Animals", "Streets", "Night" }, Galleries(site.Get("/Default.aspx?tabid=13", "3")).Concat(Galleries(site.PostBack("/Default.aspx?tabid=13", site.Get("/Default.aspx?tabid=13", "3"), "ctr13$gvNestedPaging|Page$2", "3"))));
        }

        /// <summary>
        /// Tab 11 is expected in the order 16, 15, 14. Tab 19 is read eight times, and the test
        /// passes only when those eight orders are not all the same.
        /// </summary>
        [Fact]
        public void MediaFollowTheSortOrderOrChance()
        {
            Assert.Equal(new[] { 16, 15, 14 }, Items(site.Get("/Default.aspx?tabid=11"), 11));
            var orders = Enumerable.Range(0, 8).Select(i => string.Join(",", Items(site.Get("/Default.aspx?tabid=19"), 19))).ToList();
            Assert.True(orders.Distinct().Count() > 1);
        }

        /// <summary>
        /// Tabs 14 and 20 must list the same two galleries. Tab 23 lists none but still shows the
        /// Nature breadcrumb.
        /// </summary>
        [Fact]
        public void GalleryListsTakeIdsOrNames()
        {
            Assert.Equal(new[] { "Animals", "Night" }, Galleries(site.Get("/Default.aspx?tabid=14")));
            Assert.Equal(new[] { "Animals", "Night" }, Galleries(site.Get("/Default.aspx?tabid=20")));
            Response none = site.Get("/Default.aspx?tabid=23");
            Assert.Empty(Galleries(none));
            Assert.Contains(">Nature</a>", none.Html);
        }

        /// <summary>
        /// On tab 11 the plain request gets the download link and "2" does not, while "2" does get
        /// it on tab 10, so the rule differs by module.
        /// </summary>
        [Fact]
        public void DownloadRolesDecideWhoGetsTheLink()
        {
            Assert.Contains("class=\"lbn-download\"", site.Get("/Default.aspx?tabid=11").Html);
            Assert.DoesNotContain("class=\"lbn-download\"", site.Get("/Default.aspx?tabid=11", "2").Html);
            Assert.Contains("class=\"lbn-download\"", site.Get("/Default.aspx?tabid=10", "2").Html);
        }

        /// <summary>
        /// The first request makes the cover 2_ssj.png, and the test then overwrites it with
        /// "kept". A second request must leave it unchanged, so an existing thumbnail is not made
        /// again.
        /// </summary>
        [Fact]
        public void CoverThumbnailIsMadeOnceThenReused()
        {
            site.Get("/Default.aspx?tabid=20");
            string cover = Path.Combine(site.Root, "Portals/0/LanraVexGalleryThumbs/20/TABLE/2_ssj.png");
            File.WriteAllText(cover, "kept");
            site.Get("/Default.aspx?tabid=20");
            Assert.Equal("kept", File.ReadAllText(cover));
        }
    }
}
