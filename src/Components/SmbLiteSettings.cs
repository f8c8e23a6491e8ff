// Lite lightbox settings of a module instance ("2" and "3") and their database read.
using System;
using System.Data;
using LanraVex.Modules.LanraVexGallery.SocialMediaBox.Config;

namespace LanraVex.Modules.LanraVexGallery
{
    /// <summary>
    /// Carries the lite lightbox options of one module. GetSmbLiteSettings starts from the property
    /// defaults and overwrites them from the module's LVG_SmbLiteSettings row in the portal, if
    /// that row exists.
    /// </summary>
    public class SmbLiteSettings
    {
        public int ModuleID { get; set; }
        /// <summary>
        /// A module without a settings row keeps true here, Normal below and false for every
        /// sharing switch.
        /// </summary>
        public bool ShowTitle { get; set; } = true;
        public bool ShowFacebook { get; set; }
        public bool ShowTwitter { get; set; }
        public bool ShowGooglePlus { get; set; }
        public bool ShowLinkedin { get; set; }
        public bool ShowPinterest { get; set; }
        public WrapperResizeDurationValues WrapperResizeDuration { get; set; } = WrapperResizeDurationValues.Normal;
    }

    public static class SmbLiteSettingsDataDB
    {
        // The module's row, or the defaults when it has none.
        public static SmbLiteSettings GetSmbLiteSettings(int portalId, int moduleId)
        {
            SmbLiteSettings s = new SmbLiteSettings();
            s.ModuleID = moduleId;
            // @p0 is the module and @p1 the portal, the reverse of the method's argument order.
            DataTable t = DataAcess.Query(new DataTable(), "SELECT * FROM LVG_SmbLiteSettings WHERE ModuleID = @p0 AND PortalID = @p1", moduleId, portalId);
            if (t.Rows.Count > 0)
            {
                DataRow r = t.Rows[0];
                s.ShowTitle = Convert.ToBoolean(r["ShowTitle"]);
                s.ShowFacebook = Convert.ToBoolean(r["ShowFacebook"]);
                s.ShowTwitter = Convert.ToBoolean(r["ShowTwitter"]);
                s.ShowGooglePlus = Convert.ToBoolean(r["ShowGooglePlus"]);
                s.ShowLinkedin = Convert.ToBoolean(r["ShowLinkedin"]);
                s.ShowPinterest = Convert.ToBoolean(r["ShowPinterest"]);
                WrapperResizeDurationValues w;
                // Names match without regard to case, and a numeric text maps by value, so "slow"
                // and "1" both give Slow. Text that parses as neither keeps Normal.
                if (Enum.TryParse(r["WrapperResizeDuration"].ToString(), true, out w))
                {
                    s.WrapperResizeDuration = w;
                }
            }
            return s;
        }
    }
}
