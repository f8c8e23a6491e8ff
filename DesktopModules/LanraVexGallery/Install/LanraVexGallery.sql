-- LanraVexGallery module install script (SQLite): the tables read by DataAcess, CacheController,
-- SmbLiteSettingsDataDB and SocialMediaBoxController.
CREATE TABLE LVG_Category (
    CategoryID INTEGER PRIMARY KEY,
    PortalID INTEGER NOT NULL,
    Title TEXT NOT NULL DEFAULT '',
    Description TEXT NOT NULL DEFAULT '',
    SortOrder INTEGER NOT NULL DEFAULT 0
);

-- ViewRoles: role names separated by ';', empty = everyone.
CREATE TABLE LVG_Gallery (
    GalleryID INTEGER PRIMARY KEY,
    PortalID INTEGER NOT NULL,
    CategoryID INTEGER NOT NULL REFERENCES LVG_Category (CategoryID),
    Title TEXT NOT NULL DEFAULT '',
    Description TEXT NOT NULL DEFAULT '',
    ViewRoles TEXT NOT NULL DEFAULT '',
    SortOrder INTEGER NOT NULL DEFAULT 0,
    DateCreated DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- FilePath: virtual path of the file (Embed: the embed code or URL); HiResFile: virtual path or ''.
CREATE TABLE LVG_Media (
    MediaID INTEGER PRIMARY KEY,
    GalleryID INTEGER NOT NULL REFERENCES LVG_Gallery (GalleryID),
    MediaType TEXT NOT NULL CHECK (MediaType IN ('Pic', 'Video', 'Embed', 'Audio')),
    Title TEXT NOT NULL DEFAULT '',
    Description TEXT NOT NULL DEFAULT '',
    FilePath TEXT NOT NULL DEFAULT '',
    FileName TEXT NOT NULL DEFAULT '',
    ThumbnailName TEXT NOT NULL DEFAULT '',
    HiResFile TEXT NOT NULL DEFAULT '',
    UseHiRes INTEGER NOT NULL DEFAULT 0,
    ResourceURL TEXT NOT NULL DEFAULT '',
    EmbedType TEXT NOT NULL DEFAULT '',
    CustomSettings TEXT NOT NULL DEFAULT '',
    UserID INTEGER NOT NULL DEFAULT -1,
    DateCreated DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    SortOrder INTEGER NOT NULL DEFAULT 0,
    JournalID INTEGER
);
CREATE INDEX IX_LVG_Media_GalleryID ON LVG_Media (GalleryID);

CREATE TABLE LVG_Rating (
    MediaID INTEGER NOT NULL REFERENCES LVG_Media (MediaID),
    UserID INTEGER NOT NULL,
    Rating INTEGER NOT NULL CHECK (Rating BETWEEN 1 AND 5),
    PRIMARY KEY (MediaID, UserID)
);

CREATE TABLE LVG_CategoryLocalization (
    CategoryID INTEGER NOT NULL REFERENCES LVG_Category (CategoryID),
    Culture TEXT NOT NULL CHECK (Culture <> ''),
    Title TEXT NOT NULL DEFAULT '',
    Description TEXT NOT NULL DEFAULT '',
    PRIMARY KEY (CategoryID, Culture)
);

CREATE TABLE LVG_GalleryLocalization (
    GalleryID INTEGER NOT NULL REFERENCES LVG_Gallery (GalleryID),
    Culture TEXT NOT NULL CHECK (Culture <> ''),
    Title TEXT NOT NULL DEFAULT '',
    Description TEXT NOT NULL DEFAULT '',
    PRIMARY KEY (GalleryID, Culture)
);

CREATE TABLE LVG_MediaLocalization (
    MediaID INTEGER NOT NULL REFERENCES LVG_Media (MediaID),
    Culture TEXT NOT NULL CHECK (Culture <> ''),
    Title TEXT NOT NULL DEFAULT '',
    Description TEXT NOT NULL DEFAULT '',
    PRIMARY KEY (MediaID, Culture)
);

CREATE TABLE LVG_UploadRoles (
    PortalID INTEGER NOT NULL,
    ModuleID INTEGER NOT NULL,
    RoleName TEXT NOT NULL,
    PRIMARY KEY (ModuleID, RoleName)
);

CREATE TABLE LVG_ApproveRoles (
    ModuleID INTEGER NOT NULL,
    RoleName TEXT NOT NULL,
    PRIMARY KEY (ModuleID, RoleName)
);

CREATE TABLE LVG_PortalSettings (
    PortalID INTEGER PRIMARY KEY,
    DisableSharingButtons INTEGER NOT NULL DEFAULT 0
);

-- Social media box settings per module; Culture '' = the module's default row.
CREATE TABLE LVG_SmbSettings (
    ModuleID INTEGER NOT NULL,
    PortalID INTEGER NOT NULL,
    Culture TEXT NOT NULL DEFAULT '',
    ShowTitle INTEGER NOT NULL DEFAULT 1,
    ShowDescription INTEGER NOT NULL DEFAULT 1,
    ShowUploaderInfo INTEGER NOT NULL DEFAULT 0,
    ShowRating INTEGER NOT NULL DEFAULT 0,
    ShowTwitter INTEGER NOT NULL DEFAULT 0,
    ShowGooglePlus INTEGER NOT NULL DEFAULT 0,
    ShowLinkedin INTEGER NOT NULL DEFAULT 0,
    ShowPinterest INTEGER NOT NULL DEFAULT 0,
    PRIMARY KEY (ModuleID, Culture)
);

-- Social media box permissions per module (Permission 'Download').
CREATE TABLE LVG_SmbPermissions (
    ModuleID INTEGER NOT NULL,
    Permission TEXT NOT NULL,
    RoleName TEXT NOT NULL,
    PRIMARY KEY (ModuleID, Permission, RoleName)
);

CREATE TABLE LVG_SmbLiteSettings (
    ModuleID INTEGER PRIMARY KEY,
    PortalID INTEGER NOT NULL,
    ShowTitle INTEGER NOT NULL DEFAULT 1,
    ShowFacebook INTEGER NOT NULL DEFAULT 0,
    ShowTwitter INTEGER NOT NULL DEFAULT 0,
    ShowGooglePlus INTEGER NOT NULL DEFAULT 0,
    ShowLinkedin INTEGER NOT NULL DEFAULT 0,
    ShowPinterest INTEGER NOT NULL DEFAULT 0,
    WrapperResizeDuration TEXT NOT NULL DEFAULT 'Normal' CHECK (WrapperResizeDuration IN ('Normal', 'Slow', 'None'))
);

-- Blog integration: a query string value of a module picks a gallery (GalleryID is the 5th column).
CREATE TABLE LVG_BlogIntegration (
    IntegrationID INTEGER PRIMARY KEY,
    PortalID INTEGER NOT NULL,
    ModuleID INTEGER NOT NULL,
    QueryValue TEXT NOT NULL,
    GalleryID INTEGER NOT NULL REFERENCES LVG_Gallery (GalleryID),
    UNIQUE (PortalID, ModuleID, QueryValue)
);
