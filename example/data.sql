-- Example data for the example host (portal 0, modules 1-8); run after Install/LanraVexGallery.sql.
INSERT INTO LVG_Category (CategoryID, PortalID, Title, Description, SortOrder) VALUES
    (1, 0, 'Nature', 'Landscapes and animals', 1),
    (2, 0, 'City', 'Streets by day and by night', 2);

INSERT INTO LVG_Gallery (GalleryID, PortalID, CategoryID, Title, Description, ViewRoles, SortOrder, DateCreated) VALUES
    (1, 0, 1, 'Landscapes', 'Hills, lakes and coasts', '', 1, '2024-01-10 09:00:00'),
    (2, 0, 1, 'Animals', 'Wildlife and pets', '', 2, '2024-01-12 09:00:00'),
    (3, 0, 2, 'Streets', 'Street scenes for subscribers', 'Subscribers', 3, '2024-01-14 09:00:00'),
    (4, 0, 2, 'Night', 'The city after dark', '', 4, '2024-01-16 09:00:00');

INSERT INTO LVG_Media (MediaID, GalleryID, MediaType, Title, Description, FilePath, FileName, ThumbnailName, HiResFile, UseHiRes, ResourceURL, EmbedType, CustomSettings, UserID, DateCreated, SortOrder, JournalID) VALUES
    (1, 1, 'Pic', 'Green hills', 'Rolling hills in spring', '/Portals/0/LanraVexGallery/pic1.png', 'pic1.png', 'pic1.png', '/Portals/0/LanraVexGallery/hires/pic1.png', 1, '', '', '', 1, '2024-02-01 10:00:00', 1, 1),
    (2, 1, 'Pic', 'Mountain lake', 'A calm lake below the peaks', '/Portals/0/LanraVexGallery/pic2.png', 'pic2.png', 'pic2.png', '/Portals/0/LanraVexGallery/hires/pic2.png', 0, '', '', '', 1, '2024-02-02 10:00:00', 2, NULL),
    (3, 1, 'Pic', 'Coastline', 'Cliffs over the sea', '/Portals/0/LanraVexGallery/pic3.png', 'pic3.png', 'pic3.png', '/Portals/0/LanraVexGallery/hires/pic3.png', 0, '', '', '', 2, '2024-02-03 10:00:00', 3, NULL),
    (4, 1, 'Pic', 'Desert dunes', 'Sand in the evening light', '/Portals/0/LanraVexGallery/pic4.png', 'pic4.png', 'pic4.png', '', 0, '', '', '', 1, '2024-02-04 10:00:00', 4, NULL),
    (5, 1, 'Pic', 'Forest path', 'A trail through the woods', '/Portals/0/LanraVexGallery/pic5.png', 'pic5.png', 'pic5.png', '', 0, '', '', '', 1, '2024-02-05 10:00:00', 5, NULL),
    (6, 1, 'Pic', 'Waterfall', 'Falling water in the gorge', '/Portals/0/LanraVexGallery/pic6.png', 'pic6.png', 'pic6.png', '', 0, '', '', '', 2, '2024-02-06 10:00:00', 6, NULL),
    (7, 1, 'Pic', 'Meadow', '', '/Portals/0/LanraVexGallery/pic7.png', 'pic7.png', 'pic7.png', '', 0, '', '', '', 1, '2024-02-07 10:00:00', 7, NULL),
    (8, 1, 'Pic', 'Glacier', 'Ice in the high valley', '/Portals/0/LanraVexGallery/pic8.png', 'pic8.png', 'pic8.png', '', 0, '', '', '', 1, '2024-02-08 10:00:00', 8, NULL),
    (9, 1, 'Pic', 'Sunset', 'The last light over the fields', '/Portals/0/LanraVexGallery/pic9.png', 'pic9.png', 'pic9.png', '', 0, '', '', '', 1, '2024-02-09 10:00:00', 9, NULL),
    (10, 1, 'Pic', 'Island', 'A small island in the bay', '/Portals/0/LanraVexGallery/pic10.png', 'pic10.png', 'pic10.png', '', 0, '', '', '', 3, '2024-02-10 10:00:00', 10, NULL),
    (11, 1, 'Video', 'River clip', 'A short video of the river', '/Portals/0/LanraVexGallery/clip.mp4', 'clip.mp4', 'clip.png', '', 0, '', '', 'width=640;height=360', 1, '2024-02-11 10:00:00', 11, NULL),
    (12, 1, 'Embed', 'YouTube video', 'An embedded YouTube video', '<iframe width="560" height="315" src="https://www.youtube.com/embed/M7lc1UVf-VE" frameborder="0" allowfullscreen></iframe>', '', 'youtube.png', '', 0, 'https://www.youtube.com/watch?v=M7lc1UVf-VE', 'youtube', '<iframe width="560" height="315" src="https://www.youtube.com/embed/M7lc1UVf-VE" frameborder="0" allowfullscreen></iframe>', 1, '2024-02-12 10:00:00', 12, NULL),
    (13, 1, 'Embed', 'Vimeo video', 'An embedded Vimeo video', '<iframe src="https://player.vimeo.com/video/76979871" width="640" height="360" frameborder="0" allowfullscreen></iframe>', '', 'vimeo.png', '', 0, 'https://vimeo.com/76979871', 'vimeo', '<iframe src="https://player.vimeo.com/video/76979871" width="640" height="360" frameborder="0" allowfullscreen></iframe>', 1, '2024-02-13 10:00:00', 13, NULL),
    (14, 1, 'Audio', 'Birdsong', 'Morning birds by the lake', '/Portals/0/LanraVexGallery/song.mp3', 'song.mp3', 'song.png', '', 0, '', '', '', 2, '2024-02-14 10:00:00', 14, NULL),
    (15, 2, 'Pic', 'Fox', 'A red fox in the snow', '/Portals/0/LanraVexGallery/pic11.png', 'pic11.png', 'pic11.png', '/Portals/0/LanraVexGallery/hires/pic11.png', 0, '', '', '', 1, '2024-03-01 10:00:00', 1, NULL),
    (16, 2, 'Pic', 'Owl', 'An owl at dusk', '/Portals/0/LanraVexGallery/pic12.png', 'pic12.png', 'pic12.png', '', 0, '', '', '', 1, '2024-03-02 10:00:00', 2, NULL),
    (17, 2, 'Pic', 'Cat', 'A cat on the windowsill', '/Portals/0/LanraVexGallery/pic13.png', 'pic13.png', 'pic13.png', '', 0, '', '', '', 2, '2024-03-03 10:00:00', 3, NULL),
    (18, 3, 'Pic', 'Old town', 'Narrow streets of the old town', '/Portals/0/LanraVexGallery/pic14.png', 'pic14.png', 'pic14.png', '', 0, '', '', '', 1, '2024-04-01 10:00:00', 1, NULL),
    (19, 3, 'Pic', 'Market', 'The Saturday market', '/Portals/0/LanraVexGallery/pic15.png', 'pic15.png', 'pic15.png', '', 0, '', '', '', 1, '2024-04-02 10:00:00', 2, NULL),
    (20, 4, 'Pic', 'Skyline', 'The skyline at night', '/Portals/0/LanraVexGallery/pic16.png', 'pic16.png', 'pic16.png', '', 0, '', '', '', 1, '2024-05-01 10:00:00', 1, NULL),
    (21, 4, 'Pic', 'Bridge lights', 'Lights on the bridge', '/Portals/0/LanraVexGallery/pic17.png', 'pic17.png', 'pic17.png', '', 0, '', '', '', 1, '2024-05-02 10:00:00', 2, NULL),
    (22, 4, 'Pic', 'Neon signs', 'Signs in the main street', '/Portals/0/LanraVexGallery/pic18.png', 'pic18.png', 'pic18.png', '', 0, '', '', '', 2, '2024-05-03 10:00:00', 3, NULL),
    (23, 4, 'Pic', 'Night tram', 'The last tram of the day', '/Portals/0/LanraVexGallery/pic19.png', 'pic19.png', 'pic19.png', '', 0, '', '', '', 3, '2024-05-04 10:00:00', 4, NULL);

INSERT INTO LVG_Rating (MediaID, UserID, Rating) VALUES (1, 2, 4), (1, 3, 5), (2, 3, 3);

INSERT INTO LVG_CategoryLocalization (CategoryID, Culture, Title, Description) VALUES
    (1, 'de-DE', 'Natur', 'Landschaften und Tiere');
INSERT INTO LVG_GalleryLocalization (GalleryID, Culture, Title, Description) VALUES
    (1, 'de-DE', 'Landschaften', 'Hügel, Seen und Küsten'),
    (2, 'de-DE', 'Tiere', 'Wildtiere und Haustiere');
INSERT INTO LVG_MediaLocalization (MediaID, Culture, Title, Description) VALUES
    (1, 'de-DE', 'Grüne Hügel', 'Sanfte Hügel im Frühling'),
    (2, 'de-DE', 'Bergsee', 'Ein stiller See unter den Gipfeln');

INSERT INTO LVG_UploadRoles (PortalID, ModuleID, RoleName) VALUES (0, 4, 'Registered Users'), (0, 5, 'Registered Users');
INSERT INTO LVG_ApproveRoles (ModuleID, RoleName) VALUES (4, 'Subscribers'), (5, 'Subscribers');

INSERT INTO LVG_PortalSettings (PortalID, DisableSharingButtons) VALUES (0, 0);

INSERT INTO LVG_SmbLiteSettings (ModuleID, PortalID, ShowTitle, ShowFacebook, ShowTwitter, ShowGooglePlus, ShowLinkedin, ShowPinterest, WrapperResizeDuration) VALUES
    (1, 0, 1, 1, 1, 0, 0, 0, 'Normal'),
    (2, 0, 1, 1, 1, 0, 0, 0, 'Normal'),
    (4, 0, 1, 1, 1, 0, 0, 0, 'Normal'),
    (5, 0, 1, 1, 1, 0, 0, 0, 'Normal'),
    (6, 0, 1, 1, 1, 0, 0, 0, 'Normal'),
    (7, 0, 1, 1, 1, 0, 0, 0, 'Normal');

INSERT INTO LVG_SmbSettings (ModuleID, PortalID, Culture, ShowTitle, ShowDescription, ShowUploaderInfo, ShowRating, ShowTwitter, ShowGooglePlus, ShowLinkedin, ShowPinterest) VALUES
    (3, 0, '', 1, 1, 1, 1, 1, 0, 0, 0),
    (8, 0, '', 1, 1, 1, 1, 1, 0, 0, 0);
INSERT INTO LVG_SmbPermissions (ModuleID, Permission, RoleName) VALUES (3, 'Download', 'Registered Users'), (8, 'Download', 'Registered Users');

INSERT INTO LVG_BlogIntegration (IntegrationID, PortalID, ModuleID, QueryValue, GalleryID) VALUES (1, 0, 6, 'welcome', 2);
