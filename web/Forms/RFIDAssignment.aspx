<%@ Page Language="C#" Inherits="Forms_RFIDAssignment" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/New/Header.ascx" TagPrefix="uc" TagName="Header" %>
<%@ Register Src="~/UserControls/New/Footer.ascx" TagPrefix="uc" TagName="Footer" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>RFID Assignment</title>
    <link id="reset" runat="server" rel="stylesheet" href="../css/reset.css" />
    <link id="stylesheet2" runat="server" rel="stylesheet" href="../css/stylesheet2.css" />
    <link id="dropdown" runat="server" rel="stylesheet" href="../css/dropdown.css" />
    <link id="ieonly" runat="server" rel="stylesheet" href="../css/ieonly.css" />
    <link id="GridView" runat="server" rel="stylesheet" href="../css/GridView.css" />
    <link id="Editors" runat="server" rel="stylesheet" href="../css/Editors.css" />
    <link id="uicore" runat="server" rel="stylesheet" href="../css/ui.core.css" />
    <link id="uitheme" runat="server" rel="stylesheet" href="../css/ui.theme.css" />
    <link id="uidatepicker" runat="server" rel="stylesheet" href="../css/ui.datepicker.css" />
    <link id="BootStrapCss" runat="server" rel="stylesheet" href="../css/bootstrap.css" />
    <link id="mainstyle" runat="server" rel="stylesheet" href="../css/mainstyle.css" />
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <uc:Header ID="ucHeader" runat="server" />
        <asp:HiddenField ID="hdnLogout" runat="server" />
        <h2><asp:Image ID="imgGeozone" runat="server" /> <asp:Literal ID="lblGeozoneCaption" runat="server" /></h2>
        <asp:LinkButton ID="lnkHomeCaption" runat="server" OnClick="lnkHomeCaption_click" /> &gt;
        <asp:LinkButton ID="lnkGeozoneCaption" runat="server" /> &gt;
        <asp:LinkButton ID="lnkAssignmentCaption" runat="server" OnClick="lnkAssignmentCaption_click" />
        <asp:UpdatePanel ID="updVehicleGeozoneAssignment" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <p>
                    <asp:Image ID="imgFleetName" runat="server" />
                    <asp:DropDownList ID="ddlFleet" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFleet_SelectedIndexChanged" />
                    <asp:Image ID="imgVehicle" runat="server" />
                    <asp:DropDownList ID="ddlVehicle" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlVehicle_SelectedIndexChanged" />
                </p>
                <asp:RadioButtonList ID="rdbRFIDMgmt" runat="server" RepeatDirection="Horizontal">
                    <asp:ListItem Value="0" Text="Driver" Selected="True" />
                    <asp:ListItem Value="1" Text="Passenger" />
                </asp:RadioButtonList>
                <asp:Label ID="lblGeozoneSpeedThMetrics" runat="server" />
                <asp:Image ID="Image1" runat="server" />
                <asp:ImageButton ID="ibtManageGeozones1" runat="server" Visible="false" />
                <asp:LinkButton ID="ibtManageGeozones" runat="server"><span id="ManageGeozoneDiv" runat="server"></span></asp:LinkButton>
                <asp:ImageButton ID="btnGeozoneVehicleAssignment1" runat="server" Visible="false" />
                <asp:LinkButton ID="btnGeozoneVehicleAssignment" runat="server"><span id="BacktoConfigurationDiv" runat="server">Back</span></asp:LinkButton>
                <asp:Timer ID="tmrCheck" runat="server" Enabled="false" Interval="1000" OnTick="tmrCheck_Tick" />
                <asp:HiddenField ID="hdnGeozoneIDs" runat="server" />

                <h3><asp:Image ID="imgUnassGeozone" runat="server" /> <asp:Label ID="lblUnassGeozones" runat="server" /></h3>
                <asp:HiddenField ID="hdnGeozoneIdsToBeAssinged" runat="server" />
                <asp:HiddenField ID="hdnGeozoneNosToBeAssinged" runat="server" />
                <dx:ASPxGridView ID="gvUnAssignedRFID" runat="server" KeyFieldName="IButtonId" OnHtmlRowCreated="gvUnAssignedRFID_HtmlRowCreated">
                    <Columns>
                        <dx:GridViewCommandColumn ShowSelectCheckbox="true" Caption=" " />
                        <dx:GridViewDataTextColumn FieldName="IButtonId" Caption="RFID" />
                        <dx:GridViewDataTextColumn FieldName="IButtonKey" Caption="Key" />
                        <dx:GridViewDataTextColumn FieldName="DriverName" Caption="Driver Name" />
                    </Columns>
                </dx:ASPxGridView>
                <asp:ImageButton ID="lnkAssign1" runat="server" Visible="false" />
                <asp:LinkButton ID="lnkAssign" runat="server" OnClick="lnkAssignGeozones_Click"><span id="AssignGeozoneDiv" runat="server"></span></asp:LinkButton>
                <asp:ImageButton ID="btnSchedule1" runat="server" Visible="false" />
                <asp:LinkButton ID="btnSchedule" runat="server" OnClick="btnSchedule_Click"><span id="AddScheduleDiv" runat="server"></span></asp:LinkButton>

                <h3><asp:Image ID="imgAssignGeozone" runat="server" /> <asp:Label ID="lblAssignedGeozones" runat="server" /></h3>
                <dx:ASPxComboBox ID="ASPxCboExport" runat="server">
                    <Items>
                        <dx:ListEditItem Text="PDF" Value="pdf" />
                        <dx:ListEditItem Text="XLS" Value="xls" />
                        <dx:ListEditItem Text="XLSX" Value="xlsx" />
                        <dx:ListEditItem Text="RTF" Value="rtf" />
                        <dx:ListEditItem Text="CSV" Value="csv" />
                    </Items>
                </dx:ASPxComboBox>
                <asp:ImageButton ID="btnExport1" runat="server" Visible="false" />
                <asp:LinkButton ID="btnExport" runat="server" OnClick="btnExport_Click"><span id="ExportButDiv" runat="server"></span><span id="Span5" runat="server"></span></asp:LinkButton>
                <asp:HiddenField ID="hdnGeozoneIdsToBeUnassigned" runat="server" />
                <asp:HiddenField ID="hdnGeozoneNosToBeUnassigned" runat="server" />
                <dx:ASPxGridView ID="gvAssignedRFID" runat="server" KeyFieldName="IButtonId" OnHtmlRowCreated="gvAssignedRFID_HtmlRowCreated">
                    <Columns>
                        <dx:GridViewCommandColumn ShowSelectCheckbox="true" Caption=" " />
                        <dx:GridViewDataTextColumn FieldName="IButtonId" Caption="RFID" />
                        <dx:GridViewDataTextColumn FieldName="IButtonKey" Caption="Key" />
                        <dx:GridViewDataTextColumn FieldName="DriverName" Caption="Driver Name" />
                    </Columns>
                </dx:ASPxGridView>
                <dx:ASPxGridViewExporter ID="ASPxGridViewExporter1" runat="server" GridViewID="gvAssignedRFID" />
                <asp:ImageButton ID="lnkUnassignGEozones1" runat="server" Visible="false" />
                <asp:LinkButton ID="lnkUnassignGEozones" runat="server" OnClick="lnkUnassignGeozones_Click"><span id="UnassignGeozoneDiv" runat="server"></span></asp:LinkButton>
                <asp:ImageButton ID="btnSchedule_Unassign1" runat="server" Visible="false" />
                <asp:LinkButton ID="btnSchedule_Unassign" runat="server" OnClick="btnSchedule_Unassign_Click"><span id="AddScheduleUnDiv" runat="server"></span></asp:LinkButton>
            </ContentTemplate>
            <Triggers>
                <asp:PostBackTrigger ControlID="btnExport" />
            </Triggers>
        </asp:UpdatePanel>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Button ID="btnTesting" runat="server" Style="display: none" />
                <ajaxToolkit:ModalPopupExtender ID="mpeProgressIndicator" runat="server" TargetControlID="btnTesting" PopupControlID="progressPopUp" />
                <asp:Panel ID="progressPopUp" runat="server" Style="display: none">
                    <img id="imgLoad" runat="server" src="../images/47.gif" alt="" />
                    <asp:Label ID="lbl_msg12" runat="server" />
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:Panel ID="pnlDelayNotify" runat="server" Style="display: none">
            <asp:UpdatePanel ID="upDelayNotify" runat="server">
                <ContentTemplate>
                    <asp:Label ID="lblDelaynotify" runat="server" />
                    <asp:ImageButton ID="imgCloseDelay" runat="server" />
                    <asp:CheckBox ID="chkDelayNotification" runat="server" />
                    <span id="rec" runat="server"></span>
                    <asp:CheckBox ID="chkSelectAllDelay" runat="server" />
                    <asp:CheckBoxList ID="chkRecurringDelay" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="1" Text="Sun" /><asp:ListItem Value="2" Text="Mon" /><asp:ListItem Value="3" Text="Tue" />
                        <asp:ListItem Value="4" Text="Wed" /><asp:ListItem Value="5" Text="Thu" /><asp:ListItem Value="6" Text="Fri" />
                        <asp:ListItem Value="7" Text="Sat" />
                    </asp:CheckBoxList>
                    <asp:Panel ID="Panel1" runat="server">
                        <span id="time" runat="server"></span>
                        <asp:CheckBox ID="chkTrip1" runat="server" /> <asp:Label ID="lblTrip1Time" runat="server" />
                        <MKB:TimeSelector ID="tmTrip1" runat="server" /> <dx:ASPxTimeEdit ID="taTrip" runat="server" />
                        <asp:Label ID="lblTrip1Grace" runat="server" />
                        <asp:DropDownList ID="ddlTrip1Grace" runat="server"><asp:ListItem Value="0" /><asp:ListItem Value="5" /><asp:ListItem Value="10" /><asp:ListItem Value="15" /></asp:DropDownList>
                        <asp:CheckBox ID="chkTrip2" runat="server" /> <asp:Label ID="lblTrip2Time" runat="server" />
                        <MKB:TimeSelector ID="tmTrip2" runat="server" /> <dx:ASPxTimeEdit ID="tbTrip" runat="server" />
                        <asp:Label ID="lblTrip2Grace" runat="server" />
                        <asp:DropDownList ID="ddlTrip2Grace" runat="server"><asp:ListItem Value="0" /><asp:ListItem Value="5" /><asp:ListItem Value="10" /><asp:ListItem Value="15" /></asp:DropDownList>
                        <asp:CheckBox ID="chkTrip3" runat="server" /> <asp:Label ID="lblTrip3Time" runat="server" />
                        <MKB:TimeSelector ID="tmTrip3" runat="server" /> <dx:ASPxTimeEdit ID="tcTrip3" runat="server" />
                        <asp:Label ID="lblTrip3Grace" runat="server" />
                        <asp:DropDownList ID="ddlTrip3Grace" runat="server"><asp:ListItem Value="0" /><asp:ListItem Value="5" /><asp:ListItem Value="10" /><asp:ListItem Value="15" /></asp:DropDownList>
                    </asp:Panel>
                    <asp:Panel ID="Panel2" runat="server">
                        <asp:CheckBox ID="chkEnableGeozoneSpeed" runat="server" />
                        <dx:ASPxComboBox ID="ddlGeozoneSpeedTh" runat="server" />
                        <asp:Label ID="Label1" runat="server" />
                        <asp:CheckBox ID="chkEnableGRestricted" runat="server" />
                        <asp:CheckBox ID="chkEnableGeozoneAlarm" runat="server" />
                        <asp:CheckBox ID="chkEnableGTimeLimit" runat="server" />
                        <dx:ASPxComboBox ID="ddlGTimeLimit" runat="server" />
                        <asp:Label ID="lblGTimeLimitMetrics" runat="server" />
                        <asp:CheckBox ID="chkEXtTimelimit" runat="server" />
                    </asp:Panel>
                    <asp:Panel ID="Panel3" runat="server">
                        <asp:Button ID="btnCloseDelay" runat="server" />
                        <div id="divClose" runat="server"></div>
                    </asp:Panel>
                </ContentTemplate>
            </asp:UpdatePanel>
        </asp:Panel>
        <asp:HiddenField ID="hdnRecurrenceDays" runat="server" />
        <asp:HiddenField ID="ddlFrequency" runat="server" />
        <asp:HiddenField ID="hdnRecurrenceDaysDelay" runat="server" />
        <uc:Footer ID="ucFooter" runat="server" />
    </form>
</body>
</html>
