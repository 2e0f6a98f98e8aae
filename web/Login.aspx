<%@ Page Language="C#" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Fleet Tracking - Login</title>
</head>
<body>
    <form id="form1" runat="server" defaultbutton="btnLogin">
        <h1>Fleet Tracking</h1>
        <p><asp:Label ID="lblMessage" runat="server" ForeColor="Red" /></p>
        <p>
            <asp:Label ID="lblUserName" runat="server" AssociatedControlID="txtUserName" Text="User name" /><br />
            <asp:TextBox ID="txtUserName" runat="server" />
        </p>
        <p>
            <asp:Label ID="lblPassword" runat="server" AssociatedControlID="txtPassword" Text="Password" /><br />
            <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
        </p>
        <asp:Button ID="btnLogin" runat="server" Text="Log in" OnClick="btnLogin_Click" />
    </form>
</body>
</html>
