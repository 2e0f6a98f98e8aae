<%@ Page Language="C#" Inherits="Forms_RoutePanel" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/New/Header.ascx" TagPrefix="uc" TagName="Header" %>
<%@ Register Src="~/UserControls/New/Footer.ascx" TagPrefix="uc" TagName="Footer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Route Panel</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
        <uc:Header ID="ucHeader" runat="server" />
        <h2><asp:Literal ID="lblRouteCaption" runat="server" /></h2>
        <asp:LinkButton ID="lnkHomeCaption" runat="server" />
        <asp:UpdatePanel ID="updConfigPanel" runat="server">
            <ContentTemplate>
                <ul>
                    <li><asp:LinkButton ID="hlDriverListing" runat="server" Text="Shift Master" PostBackUrl="~/Forms/ShiftMaster.aspx" /></li>
                    <li><asp:LinkButton ID="lbtnManageTrack" runat="server" Text="Trip Sheet" PostBackUrl="~/Forms/TripSheetMenu.aspx" /></li>
                    <li><asp:LinkButton ID="lbtnManageconfig" runat="server" Text="Send Commands" PostBackUrl="~/Forms/SendCommands.aspx" /></li>
                </ul>
            </ContentTemplate>
        </asp:UpdatePanel>
        <uc:Footer ID="Footer1" runat="server" />
    </form>
</body>
</html>
