<%@ Page Language="C#" Inherits="Forms_TripSheetMenu" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/New/Header.ascx" TagPrefix="uc" TagName="Header" %>
<%@ Register Src="~/UserControls/New/Footer.ascx" TagPrefix="uc" TagName="Footer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Trip Sheet</title>
    <script type="text/javascript">
        // The row command opens the tracking pop-up (the server also calls Show on its extender).
        function ShowTracker() { var p = document.getElementById('pnlTrackingDetails'); if (p) p.style.display = 'block'; }
        function HideTracker() { var p = document.getElementById('pnlTrackingDetails'); if (p) p.style.display = 'none'; return false; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <uc:Header ID="ucHeader" runat="server" />
        <asp:HiddenField ID="hdnLogout" runat="server" />
        <h2>Trip Sheet</h2>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Panel ID="pnlReportFilter" runat="server">
                    <div id="divFilter" runat="server">
                        <asp:ImageButton ID="lnkBackToFilters" runat="server" AlternateText="Back to filters" />
                        <table id="tblReportFilters" runat="server">
                            <tr>
                                <td><asp:Label ID="lblFrom" runat="server" Text="Date of Trip (dd/MM/yyyy)" AssociatedControlID="txtDateOfTrip" /></td>
                                <td>
                                    <asp:TextBox ID="txtDateOfTrip" runat="server" />
                                    <ajaxToolkit:CalendarExtender ID="ceStartDate" runat="server" TargetControlID="txtDateOfTrip" Format="dd/MM/yyyy" />
                                </td>
                                <td>
                                    <asp:ImageButton ID="btnPickUp" runat="server" AlternateText="Pick Up" OnClick="btnPickUp_Click" />
                                    <asp:ImageButton ID="btnDrop" runat="server" AlternateText="Drop" OnClick="btnDrop_Click" />
                                </td>
                            </tr>
                        </table>
                        <asp:Label ID="lblNoRecords" runat="server" />
                    </div>
                </asp:Panel>
                <asp:Panel ID="pnlReportdetails" runat="server">
                    <dx:ASPxGridView ID="gvReportDetails" runat="server" KeyFieldName="EmployeeId" OnRowCommand="gvReportDetails_RowCommand"
                        SettingsText-EmptyDataRow="No Data found">
                        <Columns>
                            <dx:GridViewDataTextColumn FieldName="EmployeeCode" Caption="Employee Code" />
                            <dx:GridViewDataTextColumn FieldName="EmployeeName" Caption="Employee Name" />
                            <dx:GridViewDataTextColumn FieldName="MobileNumber" Caption="Mobile" />
                            <dx:GridViewDataTextColumn FieldName="Address" Caption="Address" />
                            <dx:GridViewDataTextColumn FieldName="LocalityName" Caption="Locality" />
                            <dx:GridViewDataTextColumn FieldName="LoginTime" Caption="Login Time" />
                            <dx:GridViewDataTextColumn FieldName="LogoutTime" Caption="Logout Time" Visible="false" />
                            <dx:GridViewDataTextColumn FieldName="Tracking" Caption="Pick-up Tracking">
                                <DataItemTemplate>
                                    <asp:LinkButton ID="lbtnUpdate" runat="server" CommandName="Tracking" CommandArgument='<%# Eval("EmployeeId") %>'
                                        Text='<%# Convert.ToString(Eval("Tracking")) == "" ? "Update" : Convert.ToString(Eval("Tracking")).Split(new[] { "," }, StringSplitOptions.None)[0] %>' />
                                    <asp:Label ID="lblTrackingDetails" runat="server"
                                        Text='<%# Convert.ToString(Eval("Tracking")).Substring(Convert.ToString(Eval("Tracking")).IndexOf(",") + 1) %>' />
                                </DataItemTemplate>
                            </dx:GridViewDataTextColumn>
                            <dx:GridViewDataTextColumn FieldName="TrackingDrop" Caption="Drop Tracking" Visible="false">
                                <DataItemTemplate>
                                    <asp:LinkButton ID="lbtnUpdate" runat="server" CommandName="Tracking" CommandArgument='<%# Eval("EmployeeId") %>'
                                        Text='<%# Convert.ToString(Eval("TrackingDrop")) == "" ? "Update" : Convert.ToString(Eval("TrackingDrop")).Split(new[] { "," }, StringSplitOptions.None)[0] %>' />
                                    <asp:Label ID="lblTrackingDetails" runat="server"
                                        Text='<%# Convert.ToString(Eval("TrackingDrop")).Substring(Convert.ToString(Eval("TrackingDrop")).IndexOf(",") + 1) %>' />
                                </DataItemTemplate>
                            </dx:GridViewDataTextColumn>
                        </Columns>
                    </dx:ASPxGridView>
                </asp:Panel>
                <asp:Button ID="btnTest" runat="server" Text="Test" Style="display:none" />
                <asp:Button ID="btnPopup" runat="server" Text="Tracking" Style="display:none" />
                <ajaxToolkit:ModalPopupExtender ID="mptrackingDetails" runat="server" TargetControlID="btnPopup"
                    PopupControlID="pnlTrackingDetails" CancelControlID="btnImportEmployeeCancel" />
                <asp:Panel ID="pnlTrackingDetails" runat="server">
                    <asp:Label ID="lblTrackingDetails" runat="server" Text="Tracking Details" />
                    <asp:ImageButton ID="ImageButton1" runat="server" AlternateText="Close" OnClientClick="return HideTracker();" />
                    <table>
                        <tr>
                            <td><asp:RadioButton ID="rbtNoShow" runat="server" GroupName="Tracking" Text="No Show" /></td>
                        </tr>
                        <tr>
                            <td><asp:RadioButton ID="rbtPicked" runat="server" GroupName="Tracking" Text="Picked" /></td>
                            <td id="trDateOfPick" runat="server">
                                <asp:TextBox ID="txtDateofPicked" runat="server" />
                                <ajaxToolkit:CalendarExtender ID="ceDateOfTracking" runat="server" TargetControlID="txtDateofPicked" />
                                <asp:DropDownList ID="ddlTimeOfPicked" runat="server" />
                                <asp:DropDownList ID="ddlMinutesOfPicked" runat="server">
                                    <asp:ListItem>00</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>10</asp:ListItem>
                                    <asp:ListItem>15</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>25</asp:ListItem>
                                    <asp:ListItem>30</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>40</asp:ListItem>
                                    <asp:ListItem>45</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>55</asp:ListItem>
                                </asp:DropDownList>
                            </td>
                        </tr>
                        <tr>
                            <td><asp:RadioButton ID="rbtWaitMove" runat="server" GroupName="Tracking" Text="Wait &amp; Move" /></td>
                            <td id="trDateOfMove" runat="server">
                                <asp:TextBox ID="txtDateOfMove" runat="server" />
                                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtDateOfMove" />
                                <asp:DropDownList ID="ddlTimeOfMove" runat="server" />
                                <asp:DropDownList ID="ddlMinuesOfMove" runat="server">
                                    <asp:ListItem>00</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>10</asp:ListItem>
                                    <asp:ListItem>15</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>25</asp:ListItem>
                                    <asp:ListItem>30</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>40</asp:ListItem>
                                    <asp:ListItem>45</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>55</asp:ListItem>
                                </asp:DropDownList>
                            </td>
                        </tr>
                    </table>
                    <asp:ImageButton ID="btnImportEmployeeSave" runat="server" AlternateText="Save" OnClick="btnSaveTrackingDetails_Click" />
                    <asp:ImageButton ID="btnImportEmployeeCancel" runat="server" AlternateText="Cancel" OnClientClick="return HideTracker();" />
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
        <uc:Footer ID="ucFooter" runat="server" />
    </form>
</body>
</html>
