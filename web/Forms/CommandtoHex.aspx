<%@ Page Language="C#" Inherits="Forms_CommandtoHex" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Command framing</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Command framing</h2>
    </form>
</body>
</html>
