<%@ Page Language="C#" Inherits="Forms_AlertsPage" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/New/Header.ascx" TagPrefix="uc" TagName="Header" %>
<%@ Register Src="~/UserControls/New/Footer.ascx" TagPrefix="uc" TagName="Footer" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Alerts</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
        <uc:Header ID="ucHeader" runat="server" />
        <h2><asp:Label ID="lblAlertPageCaption" runat="server" /></h2>
        <asp:HiddenField ID="hdnDateFormat" runat="server" Value="dd-MMM-yyyy" />
        <asp:HiddenField ID="hdnAlarmIDs" runat="server" />
        <asp:HiddenField ID="hdnEmailUsers" runat="server" />
        <asp:HiddenField ID="hdnUsersEmail" runat="server" />
        <p>
            <asp:DropDownList ID="ddlFleet" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFleet_SelectedIndexChanged" />
            <asp:DropDownList ID="ddlVehicle" runat="server" />
            <asp:DropDownList ID="ddlAlarmStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAlarmStatus_SelectedIndexChanged" />
            <asp:Image ID="imgUser" runat="server" />
            <asp:DropDownList ID="ddlAcceptedBy" runat="server" />
            <asp:DropDownList ID="ddlSeverities" runat="server" />
            <asp:TextBox ID="txtStartDate" runat="server" /> <asp:TextBox ID="txtEndDate" runat="server" />
            <asp:LinkButton ID="lbtViewAlerts" runat="server" Text="View" OnClick="lbtViewAlerts_Click" />
        </p>
        <p>
            <asp:Label ID="VPending" runat="server" /> <asp:Label ID="VClose" runat="server" /> <asp:Label ID="VWarning" runat="server" />
            <asp:Label ID="VCritical" runat="server" /> <asp:Label ID="VNoAlarms" runat="server" />
            <asp:Button ID="btnLegends" runat="server" />
        </p>
        <asp:ObjectDataSource ID="odsUnclosedAlarms" runat="server" TypeName="BusinessFacade.AlarmsFacade" SelectMethod="GetUnClosedAlarmByUserID">
            <SelectParameters><asp:SessionParameter Name="UserId" SessionField="SUserId" Type="Int64" /></SelectParameters>
        </asp:ObjectDataSource>
        <dxchartsui:WebChartControl ID="wcCriticalAlertReport" runat="server" DataSourceID="odsUnclosedAlarms" OnCustomDrawSeriesPoint="wcCriticalAlertReport_CustomDrawSeriesPoint">
            <Series><dxcharts:Series Name="Severity" ViewType="Pie" ArgumentDataMember="AlarmLevelName" SummaryFunction="COUNT()" /></Series>
        </dxchartsui:WebChartControl>
        <dxchartsui:WebChartControl ID="chartControl1" runat="server" DataSourceID="odsUnclosedAlarms" OnCustomDrawSeriesPoint="chartControl1_CustomDrawSeriesPoint">
            <Series><dxcharts:Series Name="Status" ViewType="Bar" ArgumentDataMember="AlarmStatusDesc" SummaryFunction="COUNT()" /></Series>
        </dxchartsui:WebChartControl>
        <asp:UpdatePanel ID="updGrid" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <asp:Label ID="lblChangeStatus" runat="server" />
                <asp:DropDownList ID="ddlMassUpdateStatus" runat="server" />
                <asp:Button ID="btnChangeStatus" runat="server" OnClick="btnChangeStatus_Click" />
                <asp:Button ID="btnMap" runat="server" OnClick="btnMap_Click" />
                <asp:Button ID="btnResizeEventHandling" runat="server" OnClick="btnResizeEventHandling_Click" Style="display: none" />
                <dx:ASPxGridView ID="gvData" runat="server" KeyFieldName="AlarmId" OnHtmlRowCreated="gvData_HtmlRowCreated" OnFillContextMenuItems="gvData_FillContextMenuItems">
                    <Columns>
                        <dx:GridViewCommandColumn Name="Checkbox" ShowSelectCheckbox="true" Caption=" " />
                        <dx:GridViewDataTextColumn FieldName="AlarmStatusDesc" Caption="Status">
                            <HeaderTemplate><asp:Image ID="imgStatusCaption" runat="server" /></HeaderTemplate>
                            <DataItemTemplate>
                                <asp:Image ID="imgStatus" runat="server" />
                                <asp:ImageButton ID="imgbtnClose" runat="server" AlternateText='<%# Eval("AlarmStatusDesc") %>' OnClick="btnGetvalue_click" />
                            </DataItemTemplate>
                        </dx:GridViewDataTextColumn>
                        <dx:GridViewDataTextColumn FieldName="AlarmLevelName" Caption="Severity">
                            <DataItemTemplate><asp:Image ID="imgSeveritySatus" runat="server" /> <%# Eval("AlarmLevelName") %></DataItemTemplate>
                        </dx:GridViewDataTextColumn>
                        <dx:GridViewDataTextColumn FieldName="VehicleDescription" Caption="Vehicle" />
                        <dx:GridViewDataTextColumn FieldName="AlarmDesc" Caption="Alarm">
                            <DataItemTemplate><asp:Label ID="lblAlarmDesc" runat="server" Text='<%# Eval("AlarmDesc") %>' /></DataItemTemplate>
                        </dx:GridViewDataTextColumn>
                        <dx:GridViewDataTextColumn FieldName="DateTimeCreated" Caption="Date Time" />
                        <dx:GridViewDataTextColumn FieldName="DateTimeCreatedSort" Caption="Sort" Visible="false" />
                        <dx:GridViewDataTextColumn FieldName="AcceptedUser" Caption="Acknowledged By" />
                        <dx:GridViewDataTextColumn FieldName="ClosedUser" Caption="Closed By" />
                        <dx:GridViewDataTextColumn FieldName="Remarks" Caption="Remarks" />
                        <dx:GridViewDataTextColumn FieldName="DateTimeClosed" Caption="Closed On" />
                        <dx:GridViewDataTextColumn FieldName="ACKStatus" Caption="Acknowledged" Visible="false" />
                    </Columns>
                </dx:ASPxGridView>
                <dx:ASPxGridViewExporter ID="ASPxGridViewExporter1" runat="server" GridViewID="gvData" />
                <asp:Panel ID="pnlNotificationsList" runat="server">
                    <asp:Label ID="lblComments" runat="server" />
                    <asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" />
                    <asp:CheckBox ID="chk_AlarmSend" runat="server" Text="Send mail" />
                    <dx:ASPxGridView ID="gvUsersList1" runat="server" KeyFieldName="UserID" OnHtmlRowCreated="gvUsersList1_OnHtmlRowCreated">
                        <Columns>
                            <dx:GridViewDataTextColumn FieldName="Email" Caption="Mail">
                                <DataItemTemplate>
                                    <asp:CheckBox ID="chkEmailUser" runat="server" />
                                    <asp:Label ID="lblEmailUser" runat="server" />
                                    <asp:HiddenField ID="hdnEmailUsers" runat="server" />
                                    <asp:HiddenField ID="hdnUsersEmail" runat="server" />
                                </DataItemTemplate>
                            </dx:GridViewDataTextColumn>
                            <dx:GridViewDataTextColumn FieldName="UserName" Caption="User">
                                <DataItemTemplate><asp:Label ID="glblUserName" runat="server" /></DataItemTemplate>
                            </dx:GridViewDataTextColumn>
                            <dx:GridViewDataTextColumn FieldName="DisplayName" Caption="Name">
                                <DataItemTemplate><asp:Label ID="glblDisplayName" runat="server" /></DataItemTemplate>
                            </dx:GridViewDataTextColumn>
                            <dx:GridViewDataTextColumn FieldName="GroupBelongsTo" Caption="Group">
                                <DataItemTemplate><asp:Label ID="glblGroupBelongsTo" runat="server" /></DataItemTemplate>
                            </dx:GridViewDataTextColumn>
                            <dx:GridViewDataTextColumn FieldName="LockedStatus" Caption="Status">
                                <DataItemTemplate><asp:Label ID="lblUserLockedStatus" runat="server" /> <asp:LinkButton ID="imgLockedStatus" runat="server" /></DataItemTemplate>
                            </dx:GridViewDataTextColumn>
                        </Columns>
                    </dx:ASPxGridView>
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
        <p>
            <dx:ASPxComboBox ID="ASPxCboExport" runat="server">
                <Items>
                    <dx:ListEditItem Text="PDF" Value="pdf" />
                    <dx:ListEditItem Text="XLS" Value="xls" />
                    <dx:ListEditItem Text="XLSX" Value="xlsx" />
                    <dx:ListEditItem Text="RTF" Value="rtf" />
                    <dx:ListEditItem Text="CSV" Value="csv" />
                </Items>
            </dx:ASPxComboBox>
            <asp:Button ID="btnExport" runat="server" OnClick="btnExport_Click" />
            <asp:ImageButton ID="ibtnExportToExcel" runat="server" AlternateText="Excel" OnClick="ExportToExcel" />
            <asp:ImageButton ID="ibtnExportToPDF" runat="server" AlternateText="PDF" OnClick="ExportToPDF" />
            <asp:ImageButton ID="ibtnExportToWord" runat="server" AlternateText="Word" OnClick="ExportToWord" />
        </p>
        <dx:ASPxPopupMenu ID="ExportContextMenu" runat="server" OnItemClick="ExportContextMenu_ItemClick">
            <Items>
                <dx:MenuItem Name="ExportToPDF" Text="PDF" />
                <dx:MenuItem Name="ExportToXLS" Text="XLS" />
                <dx:MenuItem Name="ExportToXLSX" Text="XLSX" />
                <dx:MenuItem Name="ExportToRTF" Text="RTF" />
                <dx:MenuItem Name="csv" Text="CSV" />
            </Items>
        </dx:ASPxPopupMenu>
        <asp:Label ID="lbl_msg12" runat="server" />
        <uc:Footer ID="ucFooter" runat="server" />
    </form>
</body>
</html>
