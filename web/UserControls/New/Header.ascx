<%@ Control Language="C#" Inherits="UserControls_New_Header" %>
<div class="header">
    <asp:HiddenField ID="hdnLogout" runat="server" />
    <span class="user">Welcome, <asp:Label ID="lblUserName" runat="server" /></span>
    <asp:LinkButton ID="lnkLogout" runat="server" Text="Logout" CausesValidation="false" OnClick="lnkLogout_Click" />
    <ul class="menu">
        <asp:Repeater ID="rptMenu" runat="server">
            <ItemTemplate>
                <li><asp:HyperLink ID="lnkModule" runat="server" NavigateUrl='<%# Eval("PageUrl") %>' Text='<%# Eval("ModuleName") %>' /></li>
            </ItemTemplate>
        </asp:Repeater>
    </ul>
</div>
