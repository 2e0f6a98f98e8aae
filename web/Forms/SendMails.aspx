<%@ Page Language="C#" Inherits="Forms_SendMails" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Mail server test</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Mail server test</h2>
    </form>
</body>
</html>
