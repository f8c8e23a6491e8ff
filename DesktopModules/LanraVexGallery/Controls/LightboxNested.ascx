<%@ Control Language="C#" AutoEventWireup="true" Inherits="LanraVex.Modules.LanraVexGallery.DesktopModules_LanraVexGallery_Controls_LightboxNested" %>
<style type="text/css">.lbn-hidden{display:none}.lbn-bcgallery:not(:empty):before{content:" > "}</style>
<script type="text/javascript" src="<%= ControlPath %>scripts/lightboxnested.js"></script>
<asp:Literal ID="ltOpenImage" runat="server" />
<asp:Literal ID="ltedsLightBoxData" runat="server" />
<asp:UpdatePanel ID="upTableGallery" runat="server" OnUnload="UpdatePanel_Unload">
<ContentTemplate>
<div id="dg<%= ModuleId %>" class="lbnested <%= CssClass %>">
    <asp:HiddenField ID="hfNestedOpen" runat="server" Value="0" />
    <asp:Panel ID="pnlNestedGalleries" runat="server">
        <div class="lbn-breadcrumb"><asp:LinkButton ID="lbBCTOPGallery" runat="server" OnClick="lbBCTOPGallery_Click" /> <asp:HyperLink ID="lblBCGallery" runat="server" CssClass="lbn-bcgallery" /></div>
        <asp:DataList ID="dlNestedCategory" runat="server" RepeatDirection="Horizontal" CssClass="<%# FixedResponsiveNestedClass %>" OnItemCommand="dlNestedCategory_ItemCommand">
            <ItemTemplate>
                <asp:HiddenField ID="HFgalleryId" runat="server" Value='<%# Eval("GalleryID") %>' />
                <asp:LinkButton ID="lbOpenGallery" runat="server" CommandName="sele" CssClass='<%# NGTitleClass(Eval("Title"), Eval("Description")) %>'><img src='<%# GetGalleryThumbPath(Eval("GalleryID")) %>' alt="" /></asp:LinkButton>
                <asp:Label ID="lblNGTitle" runat="server" CssClass="lbn-ngtitle" Visible='<%# NGTitleToDisplay(Eval("Title")) %>' Text='<%# Server.HtmlEncode(ShowNestedGalleryTitle(Eval("Title"), Eval("GalleryID"))) %>' />
                <asp:Label ID="lblNGDescription" runat="server" CssClass="lbn-ngdescription" Visible='<%# NGDescriptionToDisplay(Eval("Description")) %>' Text='<%# Server.HtmlEncode(ShowNestedGalleryDescription(Eval("Description"), Eval("GalleryID"))) %>' />
                <%# GetMediaInfo(Eval("GalleryID")) %>
            </ItemTemplate>
        </asp:DataList>
        <asp:GridView ID="gvNestedPaging" runat="server" AllowPaging="true" AutoGenerateColumns="false" ShowHeader="false" Visible="false" RowStyle-CssClass="lbn-hidden" OnPageIndexChanging="gvNestedPaging_PageIndexChanging">
            <Columns><asp:TemplateField /></Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlTGDisplay" runat="server">
        <asp:Panel ID="pnlNestedGalleryBack" runat="server">
            <asp:Panel ID="pnlNestedGalleryBackBottom" runat="server"><asp:LinkButton ID="lbBackTop" runat="server" OnClick="btnBack_Click" Text="&laquo; Back" /></asp:Panel>
        </asp:Panel>
        <asp:Panel ID="pnlBreadCrumb" runat="server"><asp:Button ID="btnBack" runat="server" OnClick="btnBack_Click" Text="Back" /></asp:Panel>
        <asp:Label ID="lblTGTitle" runat="server" CssClass="lbn-title" />
        <asp:Label ID="lblTGDescription" runat="server" CssClass="lbn-description" />
        <asp:Panel ID="pnlFullscreenlink" runat="server"><a href="#" class="lbn-fullscreen"><%= ShowFullscreen %></a></asp:Panel>
        <a id="hlUploadQuerstr" runat="server" visible="false" class="lbn-upload"><%= strUserUpload %></a>
        <a id="hlApproveMedia" runat="server" visible="false" class="lbn-approve"><%= strApprove %></a>
        <asp:DataList ID="dlTableGallery" runat="server" RepeatDirection="Horizontal" CssClass="<%# FixedResponsiveClass %>" OnItemCreated="dlTableGallery_ItemCreated" OnPreRender="dlTableGallery_PreRender">
            <ItemTemplate>
                <a id='<%# ModuleNBR + "-lightbox-image-" + Eval("mediaID") %>' class="lbn-item" href='<%# Eval("encodeResource") %>' rel='<%# Eval("relLink") %>' target='<%# Eval("lightboxTarget") %>' data-mediaid='<%# Eval("mediaID") %>' data-index='<%# Eval("rowIndex") %>'><img src='<%# Eval("encodeThumbPath") %>' alt='<%# Server.HtmlEncode(Eval("encodeAlt").ToString()) %>' /></a>
                <div class='<%# Eval("titleClass") %>'>
                    <asp:Label ID="lblTitle" runat="server" CssClass="lbn-mediatitle" Visible='<%# Eval("showTitle") %>' Text='<%# Server.HtmlEncode(Eval("encodedTitle").ToString()) %>' />
                    <asp:Label ID="lblDescription" runat="server" CssClass="lbn-mediadescription" Visible='<%# Eval("showMedia3Description") %>' Text='<%# Server.HtmlEncode(Eval("encodedMedia3Description").ToString()) %>' />
                    <asp:HyperLink ID="hlDownload" runat="server" CssClass="lbn-download" Visible='<%# Eval("visible") %>' NavigateUrl='<%# Eval("encodedResourceDownload") %>' Text='<%# strDownloadImage %>' />
                    <%# Eval("facebookPublish") %><%# Eval("googlePlus") %><%# Eval("twitterButton") %><%# Eval("pinterestButton") %>
                </div>
            </ItemTemplate>
        </asp:DataList>
        <asp:Button ID="btnPrev" runat="server" Text="&lt;" Enabled="false" OnClick="btnPrev_Click" />
        <asp:Button ID="btnNext" runat="server" Text="&gt;" Enabled="false" OnClick="btnNext_Click" />
        <asp:GridView ID="gvTGPagination" runat="server" DataSourceID="odsTGMedia" AllowPaging="true" AutoGenerateColumns="false" ShowHeader="false" RowStyle-CssClass="lbn-hidden" OnPageIndexChanged="gvTGPagination_PageIndexChanged" OnPreRender="gvTGPagination_PreRender">
            <Columns><asp:TemplateField /></Columns>
        </asp:GridView>
        <asp:Panel ID="pnlTopButton" runat="server">
            <asp:Panel ID="pnlNestedGalleryBackTop" runat="server"><asp:LinkButton ID="lbBackBottom" runat="server" OnClick="btnBack_Click" Text="&laquo; Back" /></asp:Panel>
        </asp:Panel>
    </asp:Panel>
</div>
</ContentTemplate>
</asp:UpdatePanel>
<asp:ObjectDataSource ID="odsTGMedia" runat="server" TypeName="LanraVex.Modules.LanraVexGallery.DataAcess" SelectMethod="GetGalleryMedia">
    <SelectParameters>
        <asp:Parameter Name="galleryId" Type="Int32" />
        <asp:Parameter Name="randomize" Type="Boolean" />
    </SelectParameters>
</asp:ObjectDataSource>
<asp:ObjectDataSource ID="odsIntegrate" runat="server" TypeName="LanraVex.Modules.LanraVexGallery.DataAcess" SelectMethod="GetIntegratedGallery">
    <SelectParameters>
        <asp:Parameter Name="portalId" Type="Int32" />
        <asp:Parameter Name="moduleId" Type="Int32" />
        <asp:Parameter Name="queryValue" Type="String" />
    </SelectParameters>
</asp:ObjectDataSource>
