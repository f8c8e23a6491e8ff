// Social media box (lightbox "1"): a module's settings and permissions, loaded from the database.
using System;
using System.Data;
using LanraVex.Modules.LanraVexGallery.SocialMediaBox.Config;

namespace LanraVex.Modules.LanraVexGallery
{
    public partial class SocialMediaBoxController
    {
        /// <summary>
        /// Loads a module's social media box options and download right into smbMainSettings and
        /// smbPermissions, which GenerateScriptInit then reads. Each call of
        /// loadSettingsAndPermissions replaces both objects, so nothing carries over from an
        /// earlier call. A missing settings row leaves every switch false.
        /// </summary>
        public SmbMainSettings smbMainSettings = new SmbMainSettings();
        public SmbPermissions smbPermissions = new SmbPermissions();

        // Settings row for the locale when there is one, else the module's default row ('' culture).
        public void loadSettingsAndPermissions(int portalId, int moduleId, int userId, bool isAdmin, string locale, string path)
        {
            smbMainSettings = new SmbMainSettings();
            // Culture '' sorts first, so DESC puts a row of the given locale ahead of the default
            // row. Example: with rows for '' and 'de-DE' and locale 'de-DE', the de-DE row is
            // chosen. With a null locale only the '' row qualifies.
            DataTable t = DataAcess.Query(new DataTable(), "SELECT * FROM LVG_SmbSettings WHERE ModuleID = @p0 AND PortalID = @p1 AND Culture IN ('', @p2) ORDER BY Culture DESC LIMIT 1",
                moduleId, portalId, locale ?? "");
            if (t.Rows.Count > 0)
            {
                DataRow r = t.Rows[0];
                smbMainSettings.ShowTitle = Convert.ToBoolean(r["ShowTitle"]);
                smbMainSettings.ShowDescription = Convert.ToBoolean(r["ShowDescription"]);
                smbMainSettings.ShowUploaderInfo = Convert.ToBoolean(r["ShowUploaderInfo"]);
                smbMainSettings.ShowRating = Convert.ToBoolean(r["ShowRating"]);
                smbMainSettings.ShowTwitter = Convert.ToBoolean(r["ShowTwitter"]);
                smbMainSettings.ShowGooglePlus = Convert.ToBoolean(r["ShowGooglePlus"]);
                smbMainSettings.ShowLinkedin = Convert.ToBoolean(r["ShowLinkedin"]);
                smbMainSettings.ShowPinterest = Convert.ToBoolean(r["ShowPinterest"]);
            }
            string roles = "";
            foreach (DataRow r in DataAcess.Query(new DataTable(), "SELECT RoleName FROM LVG_SmbPermissions WHERE ModuleID = @p0 AND Permission = 'Download'", moduleId).Rows)
            {
                // Role names are joined as "Editors;Admins;" for InRoles, and the empty piece
                // after the last ';' matches nobody. With no Download rows at all, only admins get
                // the right.
                roles += r[0] + ";";
            }
            smbPermissions = new SmbPermissions();
            smbPermissions.AllowToDownload = isAdmin || DataAcess.InRoles(portalId, userId, roles);
        }
    }
}

namespace LanraVex.Modules.LanraVexGallery.SocialMediaBox.Config
{
    public class SmbMainSettings
    {
        public bool ShowTitle { get; set; }
        public bool ShowDescription { get; set; }
        public bool ShowUploaderInfo { get; set; }
        public bool ShowRating { get; set; }
        public bool ShowTwitter { get; set; }
        public bool ShowGooglePlus { get; set; }
        public bool ShowLinkedin { get; set; }
        public bool ShowPinterest { get; set; }
    }

    public class SmbPermissions
    {
        public bool AllowToDownload { get; set; }
    }
}
