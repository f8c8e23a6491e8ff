<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="DotNetNuke.Entities.Portals" %>
<%@ Import Namespace="DotNetNuke.Entities.Tabs" %>
<%@ Import Namespace="DotNetNuke.Entities.Modules" %>
<script runat="server">
    // The example host: does the host's part for one module instance per tab, as DotNetNuke would.
    protected void Page_Init(object sender, EventArgs e)
    {
        int tabId;
        if (!int.TryParse(Request.QueryString["tabid"], out tabId)) tabId = 1;
        if (Request.QueryString["signin"] != null)
        {
            Response.Cookies.Add(new HttpCookie("exampleuser", Request.QueryString["signin"]));
            Response.Redirect("Default.aspx?tabid=" + tabId, true);
        }
        PortalSettings settings = new PortalSettings();
        settings.PortalId = 0;
        settings.HomeDirectory = ResolveUrl("~/Portals/0/");
        settings.ActiveTab = new TabInfo { TabID = tabId, PortalID = 0 };
        PortalSettings.Current = settings;
        PortalModuleBase module = (PortalModuleBase)LoadControl("~/DesktopModules/LanraVexGallery/Controls/LightboxNested.ascx");
        module.ID = "ctr" + tabId;
        module.ModuleId = tabId;
        module.TabId = tabId;
        module.PortalId = 0;
        phModule.Controls.Add(module);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Gallery example</title>
    <script type="text/javascript" src="scripts/jquery.min.js"></script>
</head>
<body>
    <form method="get" action="Default.aspx">
        <input type="hidden" name="tabid" value="<%= Server.HtmlEncode(Request.QueryString["tabid"] ?? "1") %>" />
        <select name="signin">
            <option value="">anonymous</option><option value="1">admin</option><option value="2">member</option><option value="3">subscriber</option>
        </select>
        <input type="submit" value="Sign in" />
        <% for (int tab = 1; tab <= 8; tab++) { %><a href="Default.aspx?tabid=<%= tab %>">Tab <%= tab %></a> <% } %>
    </form>
    <form id="Form" runat="server">
        <asp:ScriptManager ID="ScriptManager" runat="server" />
        <asp:PlaceHolder ID="phModule" runat="server" />
    </form>
</body>
</html>
