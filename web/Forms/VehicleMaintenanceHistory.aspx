<%@ Page Language="C#" Inherits="Forms_VehicleMaintenanceHistory" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/New/Header.ascx" TagPrefix="uc" TagName="Header" %>
<%@ Register Src="~/UserControls/New/Footer.ascx" TagPrefix="uc" TagName="Footer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Service History</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <uc:Header ID="ucHeader" runat="server" />
        <asp:HiddenField ID="hdnLogout" runat="server" />
        <asp:HiddenField ID="hdnDateFormat" runat="server" Value="dd-MMM-yyyy" />
        <h2><asp:Label ID="lblFleetMaintenanceCaption" runat="server" /> - <asp:Label ID="lblServiceHistory" runat="server" /></h2>
        <asp:ImageButton ID="ibtnNearingMaintenance" runat="server" AlternateText="Nearing Maintenance" />
        <asp:ImageButton ID="ibtnAdhocServices" runat="server" AlternateText="Adhoc Services" />
        <table>
            <tr>
                <td><asp:Label ID="lblFleet" runat="server" Text="Fleet" /></td>
                <td><asp:DropDownList ID="ddlFleet" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFleet_SelectedIndexChanged" /></td>
                <td><asp:Label ID="lblVehicle" runat="server" Text="Vehicle" /></td>
                <td><asp:DropDownList ID="ddlVehicle" runat="server" AppendDataBoundItems="true" /></td>
                <td>Plan</td>
                <td><asp:DropDownList ID="ddlMainPlans" runat="server" AppendDataBoundItems="true" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblServiceStatus" runat="server" Text="Status" /></td>
                <td>
                    <asp:DropDownList ID="ddlServiceStatus" runat="server">
                        <asp:ListItem Text="All" Value="5" Selected="True" />
                        <asp:ListItem Text="Overdue" Value="0" />
                        <asp:ListItem Text="Scheduled" Value="1" />
                        <asp:ListItem Text="Completed" Value="2" />
                        <asp:ListItem Text="Deferred" Value="3" />
                        <asp:ListItem Text="Cancelled" Value="4" />
                    </asp:DropDownList>
                </td>
                <td>Service type</td>
                <td>
                    <asp:DropDownList ID="ddlServiceType" runat="server">
                        <asp:ListItem Text="All" Value="All" Selected="True" />
                        <asp:ListItem Text="Planned" Value="1" />
                        <asp:ListItem Text="Adhoc" Value="2" />
                    </asp:DropDownList>
                </td>
                <td>From</td>
                <td><asp:TextBox ID="txtHistoryStartDate" runat="server" /> To <asp:TextBox ID="txtHistoryEndDate" runat="server" /></td>
            </tr>
        </table>
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <dx:ASPxComboBox ID="ASPxCboExport" runat="server">
            <Items>
                <dx:ListEditItem Text="PDF" Value="pdf" />
                <dx:ListEditItem Text="XLS" Value="xls" />
                <dx:ListEditItem Text="XLSX" Value="xlsx" />
                <dx:ListEditItem Text="RTF" Value="rtf" />
                <dx:ListEditItem Text="CSV" Value="csv" />
            </Items>
        </dx:ASPxComboBox>
        <asp:ImageButton ID="ibtnExport" runat="server" AlternateText="Export" OnClick="ibtnExport_Click" />
        <dx:ASPxGridViewExporter ID="ASPxGridViewExporter1" runat="server" GridViewID="gvVehicleServiceHistory" />
        <dx:ASPxGridView ID="gvVehicleServiceHistory" runat="server" KeyFieldName="ServiceDetailsId"
            SettingsText-EmptyDataRow="No service history for this choice">
            <Columns>
                <dx:GridViewDataTextColumn FieldName="ServiceDetailsId" Caption="Ref No">
                    <DataItemTemplate>
                        <asp:LinkButton ID="glbtnRefNo" runat="server" Text='<%# Eval("ServiceDetailsId") %>' OnClick="glbtnRefNo_Click"
                            CommandArgument='<%# Eval("ServiceDetailsId") + "~" + Eval("ExecutionDate") + "~" + Eval("TotalPlannedCost") + "~" + Eval("TotalActualCost") + "~" + Eval("Comments") + "~" + Eval("PlanId") + "~" + Eval("RescheduledDate") + "~" + Eval("VehicleDescription") + "~" + Eval("ServiceCategoryName") + "~" + Eval("PlanName") + "~" + Eval("ReadingsOnClose") + "~" + Eval("ServiceType") + "~" + Eval("BeforeService") + "~" + Eval("AfterService") %>' />
                    </DataItemTemplate>
                </dx:GridViewDataTextColumn>
                <dx:GridViewDataTextColumn FieldName="VehicleDescription" Caption="Vehicle" />
                <dx:GridViewDataTextColumn FieldName="PlanName" Caption="Plan" />
                <dx:GridViewDataTextColumn FieldName="ServiceType" Caption="Service Type" />
                <dx:GridViewDataTextColumn FieldName="ServiceStatus" Caption="Status" />
                <dx:GridViewDataTextColumn FieldName="ExecutionDate" Caption="Executed On" Visible="false" />
                <dx:GridViewDataDateColumn FieldName="ExecutionDateSort" Caption="Executed On" />
                <dx:GridViewDataTextColumn FieldName="TotalPlannedCost" Caption="Planned Cost" />
                <dx:GridViewDataTextColumn FieldName="TotalActualCost" Caption="Actual Cost" />
                <dx:GridViewDataTextColumn FieldName="BeforeService" Caption="Document 1" />
                <dx:GridViewDataTextColumn FieldName="AfterService" Caption="Document 2" />
            </Columns>
        </dx:ASPxGridView>
        <asp:UpdatePanel ID="upServiceDetails" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <h3><asp:Label ID="lblServiceDetailsHeading" runat="server" /></h3>
                <table>
                    <tr><td>Executed on</td><td><asp:Label ID="lblExecutionDate" runat="server" /></td></tr>
                    <tr><td>Plan</td><td><asp:Label ID="lblPServiceType" runat="server" /></td></tr>
                    <tr><td>Total planned cost</td><td><asp:Label ID="lblTotalPlannedCost" runat="server" /></td></tr>
                    <tr><td>Total actual cost</td><td><asp:Label ID="lblTotalActualCost" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lblResheduledDateH" runat="server" Text="Rescheduled on" /></td><td><asp:Label ID="lblResheduledDate" runat="server" /></td></tr>
                    <tr id="trReadingsOnClose" runat="server"><td>Readings on close</td><td><asp:Label ID="lblReadingsOnClose" runat="server" /></td></tr>
                    <tr><td>Comments</td><td><asp:Label ID="lblComments" runat="server" /></td></tr>
                    <tr>
                        <td><asp:Label ID="lbldocuments" runat="server" Text="Documents" Visible="false" /></td>
                        <td>
                            <asp:LinkButton ID="lnkimgname1" runat="server" Text="Document 1" OnClick="lnkimgname1_Click" Visible="false" />
                            <asp:LinkButton ID="lnkimgname2" runat="server" Text="Document 2" OnClick="lnkimgname2_Click" Visible="false" />
                            <asp:HiddenField ID="hdfImage1" runat="server" />
                            <asp:HiddenField ID="hdfImage2" runat="server" />
                        </td>
                    </tr>
                </table>
                <dx:ASPxGridView ID="gvServiceDetails" runat="server" SettingsText-EmptyDataRow="No services">
                    <Columns>
                        <dx:GridViewDataTextColumn FieldName="ServiceName" Caption="Service" />
                        <dx:GridViewDataTextColumn FieldName="PlannedCost" Caption="Planned Cost" />
                        <dx:GridViewDataTextColumn FieldName="ActualCost" Caption="Actual Cost" />
                        <dx:GridViewDataTextColumn FieldName="Serviced" Caption="Serviced" />
                        <dx:GridViewDataDateColumn FieldName="ServicedOn" Caption="Serviced On" />
                    </Columns>
                </dx:ASPxGridView>
                <asp:PlaceHolder ID="IpdfViewer" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <uc:Footer ID="Footer1" runat="server" />
    </form>
</body>
</html>
