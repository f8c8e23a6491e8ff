// The tests' own rows and module instances.
using System.Collections.Generic;

namespace LanraVexGallery.Tests
{
    /// <summary>
    /// Holds the data Site loads into the site: Sql runs after the module's install script, and
    /// each Modules entry is merged over BaseSettings into one settings file for that module id.
    /// </summary>
    public static class TestData
    {
        /// <summary>
        /// Pairs of Name=Value joined by '&amp;', which every module starts from before its own
        /// overrides replace matching keys; for example module 18 takes GalleryID=3 instead of 1,
        /// and module 22 gets an empty GalleryID. Values such as "All Users" keep their spaces
        /// because only keys are trimmed, and the overrides for NGGalleriesToShow use ';' inside a
        /// value, which the '&amp;' split leaves intact.
        /// </summary>
        public const string BaseSettings = "GalleryID=1&DisplayType=TABLE&LightboxSelection=2&TGColumns=3&TGImageHeight=100&TGImageWidth=150&TGItemsPerPage=3"
            + "&TGCSSFile=gray.css&TGSmartResize=True&ShowTitle=True&ShowDescription=True&ShowMediaTitle=True&ShowMediaDescription=True&VGSkin=default"
            + "&InfoButton=0&AllowFullscreen=0&ShowDownloadLink=True&DownloadRoles=All Users&UseViewAsDownload=False&SocialSharingButtons=True"
            + "&ShowTwitter=True&ShowFacebook=False&ShowGooglePlus=False&ShowPinterest=False&IntegrateBlog=false&NGThumbWidth=60&NGThumbHeight=40"
            + "&NGGalleryColumns=2&NGShowName=True&NGShowdescription=True&LbNestedbackButtonPos=Both&EnableUserMedia=true&ApproveMedia=true"
            + "&NGGalleriesToShow=1&SSTNProportionally=False&NGCategoryItems=10";

        // Module id -> its settings beside the base ones.
        public static readonly Dictionary<int, string> Modules = new Dictionary<int, string>
        {
            { 10, "" },
            { 11, "LightboxSelection=3&MediaSorting=Title&MediaSortingAscType=DESC&DownloadRoles=Unauthenticated Users&UseViewAsDownload=True&ShowPinterest=True" },
            { 12, "LightboxSelection=1" },
            { 13, "DisplayNestedGalleries=True&NGShowAllGalleries=True&NGCategoryItems=2" },
            { 14, "DisplayNestedGalleries=True&NGShowAllGalleries=False&NGGalleriesToShow=2;4&LbNestedbackButtonPos=Top" },
            { 15, "IntegrateBlog=true&QueryString=post" },
            { 16, "HideParentGallery=True" },
            { 17, "DisplayType=GALLERY" },
            { 18, "GalleryID=3&DownloadRoles=Registered Users" },
            { 19, "RandomizeMedia=True" },
            { 20, "DisplayNestedGalleries=True&NGShowAllGalleries=False&NGGalleriesToShow=Animals;Night" },
            { 21, "LightboxSelection=1&GalleryID=4" },
            { 22, "GalleryID=" },
            { 23, "DisplayNestedGalleries=True&NGShowAllGalleries=False&NGGalleriesToShow=;" },
        };

        /// <summary>
        /// Gallery 1 gets twelve media rows, ids 1 to 9 and 14 to 16, with SortOrder 1 to 12, so id
        /// order and sort order differ; twelve rows at the base TGItemsPerPage=3 make four groups
        /// of three. Only media 1 has a hi-res file, which Site also places. A doubled quote in
        /// this verbatim string is one '"' in the SQL, so media 16's description holds literal
        /// quotes. The role, Smb and blog rows use module ids 10, 11, 12, 13, 15 and 21 from
        /// Modules, and gallery 3 alone has ViewRoles set.
        /// </summary>
        public const string Sql = @"
INSERT INTO LVG_Category VALUES (1, 0, 'Nature', 'Open land', 1), (2, 0, 'City', 'Streets', 2);
INSERT INTO LVG_Gallery (GalleryID, PortalID, CategoryID, Title, Description, ViewRoles, SortOrder) VALUES
 (1, 0, 1, 'Landscapes', 'Hills and lakes', '', 1), (2, 0, 1, 'Animals', 'Wildlife', '', 2),
 (3, 0, 2, 'Streets', 'For subscribers', 'Subscribers', 3), (4, 0, 2, 'Night', 'After dark', '', 4);
INSERT INTO LVG_Media (MediaID, GalleryID, MediaType, Title, Description, FilePath, FileName, ThumbnailName, HiResFile, UseHiRes, CustomSettings, UserID, SortOrder) VALUES
 (1, 1, 'Pic', 'Alpha', 'First', '/Portals/0/t/a.png', 'a.png', 'a.png', '/Portals/0/t/hires/a.png', 1, '', 2, 1),
 (2, 1, 'Pic', 'Bravo', 'Second', '/Portals/0/t/b.png', 'b.png', 'b.png', '', 0, '', 2, 2),
 (3, 1, 'Pic', 'Charlie', 'Third', '/Portals/0/t/c.png', 'c.png', 'c.png', '', 0, '', 2, 3),
 (4, 1, 'Pic', 'Delta', 'Fourth', '/Portals/0/t/d.png', 'd.png', 'd.png', '', 0, '', 2, 4),
 (5, 1, 'Pic', 'Echo', 'Fifth', '/Portals/0/t/e.png', 'e.png', 'e.png', '', 0, '', 2, 5),
 (6, 1, 'Pic', 'Foxtrot', 'Sixth', '/Portals/0/t/f.png', 'f.png', 'f.png', '', 0, '', 2, 6),
 (7, 1, 'Pic', 'Golf', 'Seventh', '/Portals/0/t/g.png', 'g.png', 'g.png', '', 0, '', 2, 7),
 (8, 1, 'Embed', 'Hotel', 'A clip', 'https://www.youtube.com/watch?v=M7lc1UVf-VE', '', 'h.png', '', 0, '<iframe width=""560"" height=""315"" src=""https://www.youtube.com/embed/M7lc1UVf-VE""></iframe>', 2, 8),
 (9, 1, 'Audio', 'India', 'A song', '/Portals/0/t/i.mp3', 'i.mp3', 'i.png', '', 0, '', 2, 9),
 (14, 1, 'Pic', 'November', 'Tenth', '/Portals/0/t/n.png', 'n.png', 'n.png', '', 0, '', 2, 10),
 (15, 1, 'Pic', 'Oscar', 'Eleventh', '/Portals/0/t/o.png', 'o.png', 'o.png', '', 0, '', 2, 11),
 (16, 1, 'Pic', 'Papa', 'Twelfth, ""the last""', '/Portals/0/t/p.png', 'p.png', 'p.png', '', 0, '', 2, 12),
 (10, 2, 'Pic', 'Juliet', 'Fox', '/Portals/0/t/j.png', 'j.png', 'j.png', '', 0, '', 2, 1),
 (11, 2, 'Pic', 'Kilo', 'Owl', '/Portals/0/t/k.png', 'k.png', 'k.png', '', 0, '', 2, 2),
 (12, 3, 'Pic', 'Lima', 'Market', '/Portals/0/t/l.png', 'l.png', 'l.png', '', 0, '', 2, 1),
 (13, 4, 'Pic', 'Mike', 'Skyline', '/Portals/0/t/m.png', 'm.png', 'm.png', '', 0, '', 2, 1),
 (17, 4, 'Video', 'Quebec', 'Tram', '/Portals/0/t/q.mp4', 'q.mp4', 'q.png', '', 0, 'width=640;height=360', 2, 2);
UPDATE LVG_Media SET JournalID = 5 WHERE MediaID = 1;
INSERT INTO LVG_Rating VALUES (1, 2, 4);
INSERT INTO LVG_CategoryLocalization VALUES (1, 'de-DE', 'Natur', 'Offenes Land');
INSERT INTO LVG_GalleryLocalization VALUES (1, 'de-DE', 'Landschaften', 'Huegel und Seen');
INSERT INTO LVG_MediaLocalization VALUES (1, 'de-DE', 'Alpha-de', 'Erstes');
INSERT INTO LVG_UploadRoles VALUES (0, 13, 'Registered Users');
INSERT INTO LVG_ApproveRoles VALUES (13, 'Subscribers');
INSERT INTO LVG_SmbLiteSettings (ModuleID, PortalID, ShowTitle, ShowFacebook, ShowTwitter) VALUES (10, 0, 1, 1, 1), (11, 0, 1, 0, 0);
INSERT INTO LVG_SmbSettings (ModuleID, PortalID, ShowTitle, ShowDescription, ShowUploaderInfo, ShowRating) VALUES (12, 0, 1, 1, 1, 1), (21, 0, 1, 1, 1, 1);
INSERT INTO LVG_SmbPermissions VALUES (12, 'Download', 'Registered Users');
INSERT INTO LVG_BlogIntegration VALUES (1, 0, 15, 'hello', 2);";
    }
}
