// The module's data layer over the site's SQLite database (schema: DesktopModules/LanraVexGallery/Install/LanraVexGallery.sql).
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web.Hosting;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using Mono.Data.Sqlite;

namespace LanraVex.Modules.LanraVexGallery
{
    /// <summary>
    /// Runs the module's SQL against a SQLite file and returns the rows as DataTables, mostly
    /// wrapped in DataSets. Every call of Query opens its own connection from the SiteSqlServer
    /// string, binds its arguments by position and disposes the connection before returning. The
    /// media and gallery reads join localization rows for a culture and fall back to the base title
    /// and description. View rights go through CanView and InRoles against ';'-separated role
    /// names. Sort settings are matched against a fixed column list in Order before they become
    /// part of the SQL.
    /// </summary>
    public class GalleryMediaCount
    {
        public int ImageCount { get; set; }
        public int VideoCount { get; set; }
        public int EmbededVideoCount { get; set; }
        public int AudioCount { get; set; }
    }

    public static class DataAcess
    {
        private const string MediaSql = "SELECT m.MediaID AS mediaID, COALESCE(l.Title, m.Title) AS title, COALESCE(l.Description, m.Description) AS description,"
            + " CASE m.MediaType WHEN 'Pic' THEN '.image' WHEN 'Audio' THEN '.audio' ELSE '.video' END AS mediaExt,"
            + " CASE WHEN m.MediaType <> 'Embed' THEN '' WHEN m.EmbedType <> '' THEN '.' || lower(m.EmbedType) WHEN m.FilePath LIKE '%youtu%' THEN '.youtube'"
            + " WHEN m.FilePath LIKE '%vimeo%' THEN '.vimeo' WHEN m.FilePath LIKE '%wistia%' THEN '.wistia' ELSE '' END AS subtype3,"
            + " m.FilePath AS videoID, m.ThumbnailName AS thumbnailID, m.HiResFile AS enableDownload, m.ResourceURL AS resourceURL, m.UserID AS userID,"
            + " m.DateCreated AS dateCreated, COALESCE((SELECT AVG(Rating) FROM LVG_Rating WHERE MediaID = m.MediaID), 0) AS rating,"
            + " (SELECT Rating FROM LVG_Rating WHERE MediaID = m.MediaID AND UserID = @p3) AS myRating, m.JournalID AS journalID,"
            + " m.MediaID AS ID, m.MediaType AS MediaType, m.FilePath AS FilePath, m.CustomSettings AS CustomSettings"
            + " FROM LVG_Media m JOIN LVG_Gallery g ON g.GalleryID = m.GalleryID LEFT JOIN LVG_MediaLocalization l ON l.MediaID = m.MediaID AND l.Culture = @p2"
            + " WHERE m.GalleryID = @p0 AND g.PortalID = @p1 AND @p4";
        private const string GalleryLoc = " FROM LVG_GalleryLocalization l JOIN LVG_Gallery g ON g.GalleryID = l.GalleryID WHERE l.GalleryID = @p0 AND l.Culture = @p1 AND g.PortalID = @p2";
        /// <summary>
        /// Same shape for media: the localized media must lie in a gallery of the portal.
        /// </summary>
        private const string MediaLoc = " FROM LVG_MediaLocalization l JOIN LVG_Media m ON m.MediaID = l.MediaID JOIN LVG_Gallery g ON g.GalleryID = m.GalleryID"
            + " WHERE l.MediaID = @p0 AND l.Culture = @p1 AND g.PortalID = @p2";

        /// <summary>
        /// The caller owns the returned open connection and must dispose it.
        /// </summary>
        private static SqliteConnection Open()
        {
            string cs = ConfigurationManager.ConnectionStrings["SiteSqlServer"].ConnectionString;
            string dir = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? HostingEnvironment.MapPath("~/App_Data/");
            // Trailing slashes are trimmed and one separator is added, so both "App_Data/" and
            // "App_Data" end in exactly one separator before the file name.
            SqliteConnection cn = new SqliteConnection(cs.Replace("|DataDirectory|", dir.TrimEnd('/', '\\') + Path.DirectorySeparatorChar));
            cn.Open();
            return cn;
        }

        // Fills t with the rows of sql; args are bound as @p0, @p1, ...
        internal static DataTable Query(DataTable t, string sql, params object[] args)
        {
            using (SqliteConnection cn = Open())
            using (SqliteCommand cmd = new SqliteCommand(sql, cn))
            {
                // Position decides the name: the first argument is @p0, so the SQL and the
                // argument order must agree. A null argument is sent as SQL NULL.
                for (int i = 0; i < args.Length; i++)
                {
                    cmd.Parameters.Add(new SqliteParameter("@p" + i, args[i] ?? DBNull.Value));
                }
                // Fill adds any column the table lacks and converts values into the columns it
                // already has, which is how Typed tables end up with int and decimal columns.
                new SqliteDataAdapter(cmd).Fill(t);
            }
            return t;
        }

        // True when the user holds one of the ';'-separated roles; anonymous (-1) only has "All Users" and "Unauthenticated Users".
        internal static bool InRoles(int portalId, int userId, string roles)
        {
            // A userId below 0 means anonymous, and a lookup that yields no user is handled the
            // same way. Example: for "Registered Users; Editors", anonymous gets false and a
            // signed-in holder of Editors gets true. The blank piece after a trailing ';' matches
            // nobody.
            UserInfo user = userId < 0 ? null : UserController.GetUserById(portalId, userId);
            foreach (string role in roles.Split(';'))
            {
                string r = role.Trim();
                if (r == "All Users" || (user == null ? r == "Unauthenticated Users" : r != "" && user.IsInRole(r)))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool CanView(int portalId, int userId, object viewRoles)
        {
            // Convert.ToString turns null (no gallery row) and DBNull into "", and a blank value
            // counts as visible to everyone.
            string roles = Convert.ToString(viewRoles).Trim();
            return roles == "" || InRoles(portalId, userId, roles);
        }

        private static object Scalar(string sql, params object[] args)
        {
            DataTable t = Query(new DataTable(), sql, args);
            // First cell of the first row, or null when the query returns no rows.
            return t.Rows.Count > 0 ? t.Rows[0][0] : null;
        }

        private static DataSet Set(DataTable t)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(t);
            return ds;
        }

        private static DataTable Typed(string columns)
        {
            // Builds empty columns from "name:i", "name:d" or a plain "name". Example:
            // "mediaID:i,rating:d,Title" gives an int, a decimal and a string column; any suffix
            // other than d gives int.
            DataTable t = new DataTable();
            foreach (string c in columns.Split(','))
            {
                string[] p = c.Split(':');
                t.Columns.Add(p[0], p.Length == 1 ? typeof(string) : p[1] == "d" ? typeof(decimal) : typeof(int));
            }
            return t;
        }

        private static string Culture(string locale)
        {
            // null and the text "false" both become the empty culture, so the localization joins
            // match only rows stored with Culture ''.
            return locale == null || locale == "false" ? "" : locale;
        }

        // Sort column from a fixed list (Title = the localized result column), then ASC or DESC.
        private static string Order(string column, string direction, string alias, string idColumn)
        {
            // Example: Order("title", "desc", "m.", "MediaID") gives " ORDER BY Title DESC,
            // m.MediaID". An unknown column such as "Views" falls back to SortOrder, and any
            // direction other than DESC gives ASC. The id is added last so rows with equal keys
            // always come in the same order.
            string c = Array.Find(new[] { "SortOrder", "Title", "DateCreated", idColumn }, s => s.Equals(column, StringComparison.OrdinalIgnoreCase)) ?? "SortOrder";
            string d = "DESC".Equals(direction, StringComparison.OrdinalIgnoreCase) ? " DESC" : " ASC";
            return " ORDER BY " + (c == "Title" ? "" : alias) + c + d + ", " + alias + idColumn;
        }

        public static DataSet GetLocalizedMediaWithPermissions(int portalId, int galleryId, bool randomize, string mediaSorting, string mediaSortingAscType, string locale, int userId)
        {
            // The gallery's view check is done once here and passed as @p4, so the media rows need
            // no role filter of their own.
            bool see = CanView(portalId, userId, Scalar("SELECT ViewRoles FROM LVG_Gallery WHERE GalleryID = @p0", galleryId));
            // randomize replaces the chosen sorting with RANDOM(), and mediaSorting and
            // mediaSortingAscType are then ignored.
            string sql = MediaSql + (randomize ? " ORDER BY RANDOM()" : Order(mediaSorting, mediaSortingAscType, "m.", "MediaID"));
            // The arguments fill @p0 to @p4 of MediaSql in order. The typed table makes the id
            // columns come back as int and the ratings as decimal.
            return Set(Query(Typed("mediaID:i,ID:i,userID:i,journalID:i,rating:d,myRating:d"), sql, galleryId, portalId, Culture(locale), userId, see ? 1 : 0));
        }

        public static DataSet GetGalleryMedia(int galleryId, bool randomize)
        {
            // Current portal and user, SortOrder ascending, no culture.
            return GetLocalizedMediaWithPermissions(PortalSettings.Current.PortalId, galleryId, randomize, "SortOrder", "ASC", "", UserController.GetCurrentUserInfo().UserID);
        }

        public static DataSet GetIntegratedGallery(int portalId, int moduleId, string queryValue)
        {
            return Set(Query(new DataTable(), "SELECT IntegrationID, PortalID, ModuleID, QueryValue, GalleryID FROM LVG_BlogIntegration WHERE PortalID = @p0 AND ModuleID = @p1 AND QueryValue = @p2",
                portalId, moduleId, queryValue));
        }

        // Galleries of the portal (of one category unless 0) the user may see; list (when given) keeps only the ids and titles it names.
        private static DataSet Galleries(int portalId, int categoryId, string list, string sorting, string ascType, int userId, string locale)
        {
            // ViewRoles and the untranslated title (as Name) are read only for the filtering below
            // and are dropped before returning. @p2 = 0 turns the category filter off.
            DataTable t = Query(Typed("GalleryID:i,Title,Description"), "SELECT g.GalleryID, COALESCE(l.Title, g.Title) AS Title, COALESCE(l.Description, g.Description) AS Description,"
                + " g.ViewRoles, g.Title AS Name FROM LVG_Gallery g LEFT JOIN LVG_GalleryLocalization l ON l.GalleryID = g.GalleryID AND l.Culture = @p1"
                + " WHERE g.PortalID = @p0 AND (@p2 = 0 OR g.CategoryID = @p2)" + Order(sorting, ascType, "g.", "GalleryID"), portalId, Culture(locale), categoryId);
            // Example: "'3','Summer'" splits on quotes, commas and semicolons into "3" and
            // "Summer" once blanks are dropped, and the word GalleryId is dropped too. A null list
            // means no list filter, while an empty text gives no tokens and keeps no gallery.
            string[] tokens = list == null ? null : Array.FindAll(list.Split('\'', ',', ';'), s => s.Trim() != "" && !s.Trim().Equals("GalleryId", StringComparison.OrdinalIgnoreCase));
            // Select() returns an array of the rows, so removing rows from the table inside the
            // loop is allowed.
            foreach (DataRow r in t.Select())
            {
                bool listed = tokens == null || Array.Exists(tokens, s =>
                {
                    int id;
                    // A numeric token matches the id; any other token matches the untranslated
                    // title, ignoring case.
                    return int.TryParse(s.Trim(), out id) ? id == (int)r["GalleryID"] : s.Trim().Equals((string)r["Name"], StringComparison.OrdinalIgnoreCase);
                });
                if (!listed || !CanView(portalId, userId, r["ViewRoles"]))
                {
                    t.Rows.Remove(r);
                }
            }
            t.Columns.Remove("ViewRoles");
            t.Columns.Remove("Name");
            return Set(t);
        }

        public static DataSet SelectCategoryGalleriesWithPermissions(int portalId, int categoryId, string nestedSorting, string nestedSortingAscType, int userId)
        {
            // No list and no culture here, so titles and descriptions are the base ones.
            return Galleries(portalId, categoryId, null, nestedSorting, nestedSortingAscType, userId, null);
        }

        public static DataSet SelectGalleryListWithPermissions(int portalId, int moduleId, string galleryList, string nestedSorting, string nestedSortingAscType, int userId, string locale)
        {
            // Category 0 takes galleries of all categories; a null list becomes "", which keeps
            // none.
            return Galleries(portalId, 0, galleryList ?? "", nestedSorting, nestedSortingAscType, userId, locale);
        }

        public static int SelectCategoryId(int portalId, int galleryId)
        {
            // Convert.ToInt32 gives 0 when no gallery of the portal has that id.
            return Convert.ToInt32(Scalar("SELECT CategoryID FROM LVG_Gallery WHERE GalleryID = @p0 AND PortalID = @p1", galleryId, portalId));
        }

        public static DataSet SelectLocalizedCategoryTitleDescription(int portalId, int categoryId, string locale)
        {
            // The parameter order differs from the GalleryLoc tail: @p0 portal, @p1 category, @p2
            // culture.
            return Set(Query(new DataTable(), "SELECT c.CategoryID, COALESCE(l.Title, c.Title) AS Title, COALESCE(l.Description, c.Description) AS Description FROM LVG_Category c"
                + " LEFT JOIN LVG_CategoryLocalization l ON l.CategoryID = c.CategoryID AND l.Culture = @p2 WHERE c.CategoryID = @p1 AND c.PortalID = @p0", portalId, categoryId, Culture(locale)));
        }

        public static DataSet SelectLocalizedGalleryTitleDescription(int portalId, int galleryId, string locale)
        {
            return Set(Query(new DataTable(), "SELECT g.GalleryID, COALESCE(l.Title, g.Title) AS Title, COALESCE(l.Description, g.Description) AS Description FROM LVG_Gallery g"
                + " LEFT JOIN LVG_GalleryLocalization l ON l.GalleryID = g.GalleryID AND l.Culture = @p2 WHERE g.GalleryID = @p1 AND g.PortalID = @p0", portalId, galleryId, Culture(locale)));
        }

        public static bool CheckForGalleryContentLocalization(int galleryId, string culture, int portalId)
        {
            // COUNT(*) always yields one row, so Scalar returns a number here.
            return Convert.ToInt32(Scalar("SELECT COUNT(*)" + GalleryLoc, galleryId, culture, portalId)) > 0;
        }

        public static string SelectLocalizedGalleryTitle(int galleryId, string culture, int portalId)
        {
            // Convert.ToString gives "" when there is no localization row.
            return Convert.ToString(Scalar("SELECT l.Title" + GalleryLoc, galleryId, culture, portalId));
        }

        public static string SelectLocalizedGalleryDescription(int galleryId, string culture, int portalId)
        {
            return Convert.ToString(Scalar("SELECT l.Description" + GalleryLoc, galleryId, culture, portalId));
        }

        public static bool CheckForMediaContentLocalization(int mediaId, string culture, int portalId)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*)" + MediaLoc, mediaId, culture, portalId)) > 0;
        }

        public static string SelectLocalizedDescription(int mediaId, string culture, int portalId)
        {
            return Convert.ToString(Scalar("SELECT l.Description" + MediaLoc, mediaId, culture, portalId));
        }

        public static GalleryMediaCount GetNumberOfMediaInGallery(int portalId, int galleryId)
        {
            // An aggregate without GROUP BY always returns one row, so Rows[0] exists even for an
            // empty gallery. TOTAL sums the 1/0 comparisons and gives 0.0, not NULL, when nothing
            // matches.
            DataRow r = Query(new DataTable(), "SELECT TOTAL(m.MediaType = 'Pic'), TOTAL(m.MediaType = 'Video'), TOTAL(m.MediaType = 'Embed'), TOTAL(m.MediaType = 'Audio')"
                + " FROM LVG_Media m JOIN LVG_Gallery g ON g.GalleryID = m.GalleryID WHERE m.GalleryID = @p0 AND g.PortalID = @p1", galleryId, portalId).Rows[0];
            GalleryMediaCount count = new GalleryMediaCount();
            count.ImageCount = Convert.ToInt32(r[0]);
            count.VideoCount = Convert.ToInt32(r[1]);
            count.EmbededVideoCount = Convert.ToInt32(r[2]);
            count.AudioCount = Convert.ToInt32(r[3]);
            return count;
        }

        // First picture of the gallery: 4 = gallery id, 8 = hi-res file, 9 = file, 11 = "True" when the hi-res file is the source, 13 = file name.
        public static DataSet GetImagesFromGalleryTop1(int portalId, int galleryId)
        {
            // Only Pic rows are read, ordered by SortOrder then MediaID and limited to one. A
            // gallery without pictures yields an empty table. UseHiRes comes back as the text True
            // or False.
            return Set(Query(new DataTable(), "SELECT m.MediaID, m.Title, m.Description, m.MediaType, m.GalleryID, m.ThumbnailName, m.UserID, m.DateCreated, m.HiResFile, m.FilePath,"
                + " m.SortOrder, CASE WHEN m.UseHiRes <> 0 AND m.HiResFile <> '' THEN 'True' ELSE 'False' END AS UseHiRes, m.ResourceURL, m.FileName"
                + " FROM LVG_Media m JOIN LVG_Gallery g ON g.GalleryID = m.GalleryID WHERE m.GalleryID = @p0 AND g.PortalID = @p1 AND m.MediaType = 'Pic'"
                + " ORDER BY m.SortOrder, m.MediaID LIMIT 1", galleryId, portalId));
        }

        public static DataSet GetUploadRoles(int portalId, int moduleId)
        {
            // One RoleName column per row; GetApproveRoles below filters by module only, not by
            // portal.
            return Set(Query(new DataTable(), "SELECT RoleName FROM LVG_UploadRoles WHERE PortalID = @p0 AND ModuleID = @p1", portalId, moduleId));
        }

        public static DataSet GetApproveRoles(int moduleId)
        {
            return Set(Query(new DataTable(), "SELECT RoleName FROM LVG_ApproveRoles WHERE ModuleID = @p0", moduleId));
        }
    }
}
