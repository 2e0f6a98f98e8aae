<%@ Page Language="C#" Inherits="Forms_ShiftMaster" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/New/Header.ascx" TagPrefix="uc" TagName="Header" %>
<%@ Register Src="~/UserControls/New/Footer.ascx" TagPrefix="uc" TagName="Footer" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Shift Master</title>
    <script type="text/javascript">
        // The shift name is checked on the server as it is typed (RaiseCallbackEvent): "value|S".
        function ClientCallback(box, operation) { CallServer(box.value + '|' + operation, operation); }
        // "sSf|" means another shift of the branch has this name.
        function ReceiveServerData(result, context) {
            if (result && result.indexOf('f|') > 0) alert('This shift name is already taken.');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <uc:Header ID="ucHeader" runat="server" />
        <asp:HiddenField ID="hdnLogout" runat="server" />
        <h2>Shift Master</h2>
        <asp:Panel ID="pnlShiftDetailsList" runat="server">
            <asp:LinkButton ID="lbtnAddShift" runat="server" Text="Add Shift" CausesValidation="false" OnClick="lbtnAddShift_Click" />
            <asp:GridView ID="gvShifts" runat="server" AutoGenerateColumns="false" EmptyDataText="No shifts found">
                <Columns>
                    <asp:BoundField DataField="ShiftName" HeaderText="Shift Name" />
                    <asp:BoundField DataField="ShiftinTime" HeaderText="Shift In Time" />
                    <asp:BoundField DataField="ShiftoutTime" HeaderText="Shift Out Time" />
                    <asp:TemplateField HeaderText="Edit">
                        <ItemTemplate>
                            <asp:ImageButton ID="btnUpdateShift" runat="server" AlternateText="Edit" CausesValidation="false"
                                CommandArgument='<%# Eval("ShiftID") %>' OnClick="btnUpdateShift_click" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Panel ID="pnlShiftInfo" runat="server">
            <table>
                <tr>
                    <td>Shift Name</td>
                    <td>
                        <asp:TextBox ID="txtShiftName" runat="server" MaxLength="100" />
                        <asp:RequiredFieldValidator ID="rfvShiftName" runat="server" ControlToValidate="txtShiftName"
                            ValidationGroup="Shift" ErrorMessage="Please enter the shift name." />
                    </td>
                </tr>
                <tr>
                    <td>Shift In Time</td>
                    <td>
                        <asp:DropDownList ID="ddlLogInTime" runat="server" />
                        <asp:DropDownList ID="ddlLogInTimeMinutes" runat="server">
                            <asp:ListItem>Min</asp:ListItem><asp:ListItem>00</asp:ListItem><asp:ListItem>05</asp:ListItem>
                            <asp:ListItem>10</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>20</asp:ListItem>
                            <asp:ListItem>25</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>35</asp:ListItem>
                            <asp:ListItem>40</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>50</asp:ListItem>
                            <asp:ListItem>55</asp:ListItem>
                        </asp:DropDownList>
                        <asp:RequiredFieldValidator ID="rfvLogInTime" runat="server" ControlToValidate="ddlLogInTime" InitialValue="Hr"
                            ValidationGroup="Shift" ErrorMessage="Please select the shift in time." />
                        <asp:RequiredFieldValidator ID="rfvLogInTimeMinutes" runat="server" ControlToValidate="ddlLogInTimeMinutes" InitialValue="Min"
                            ValidationGroup="Shift" ErrorMessage="Please select the shift in minutes." />
                    </td>
                </tr>
                <tr>
                    <td>Shift Out Time</td>
                    <td>
                        <asp:DropDownList ID="ddlLogOutTime" runat="server" />
                        <asp:DropDownList ID="ddlLogOutTimeMinutes" runat="server">
                            <asp:ListItem>Min</asp:ListItem><asp:ListItem>00</asp:ListItem><asp:ListItem>05</asp:ListItem>
                            <asp:ListItem>10</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>20</asp:ListItem>
                            <asp:ListItem>25</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>35</asp:ListItem>
                            <asp:ListItem>40</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>50</asp:ListItem>
                            <asp:ListItem>55</asp:ListItem>
                        </asp:DropDownList>
                        <asp:RequiredFieldValidator ID="rfvLogOutTime" runat="server" ControlToValidate="ddlLogOutTime" InitialValue="Hr"
                            ValidationGroup="Shift" ErrorMessage="Please select the shift out time." />
                        <asp:RequiredFieldValidator ID="rfvLogOutTimeMinutes" runat="server" ControlToValidate="ddlLogOutTimeMinutes" InitialValue="Min"
                            ValidationGroup="Shift" ErrorMessage="Please select the shift out minutes." />
                    </td>
                </tr>
            </table>
            <asp:ImageButton ID="ibtnAddShift" runat="server" AlternateText="Save" ValidationGroup="Shift" OnClick="ibtnAddShift_Click" />
            <asp:ImageButton ID="ibtnUpdateShift" runat="server" AlternateText="Update" ValidationGroup="Shift" OnClick="ibtnUpdateShift_Click" />
            <asp:ImageButton ID="btnShiftCancel" runat="server" AlternateText="Cancel" CausesValidation="false" OnClick="btnShiftCancel_Click" />
        </asp:Panel>
        <uc:Footer ID="ucFooter" runat="server" />
    </form>
</body>
</html>
