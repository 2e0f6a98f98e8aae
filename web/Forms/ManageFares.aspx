<%@ Page Language="C#" Inherits="Forms_ManageFares" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/New/Header.ascx" TagPrefix="uc" TagName="Header" %>
<%@ Register Src="~/UserControls/New/Footer.ascx" TagPrefix="uc" TagName="Footer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Manage Fares</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <uc:Header ID="ucHeader" runat="server" />
        <asp:HiddenField ID="hdnLogout" runat="server" />
        <h2><asp:Label ID="lblHomeCaption" runat="server" /> - <asp:Label ID="lblConfigurationSetupCaption" runat="server" /> - Fare Details</h2>
        <asp:Panel ID="pnlVendorEntryInfo" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgFleetIcon" runat="server" AlternateText="" /> Vendor</td>
                    <td><asp:DropDownList ID="ddlFleet" runat="server" AutoPostBack="true" AppendDataBoundItems="true" OnSelectedIndexChanged="ddlFleet_SelectedIndexChanged" /></td>
                    <td><asp:Image ID="imgVehicleIcon" runat="server" AlternateText="" /> Vehicle <span id="mVehicle" runat="server">*</span></td>
                    <td><asp:DropDownList ID="ddlVehicle" runat="server" AutoPostBack="true" AppendDataBoundItems="true" OnSelectedIndexChanged="ddlVehicle_SelectedIndexChanged" /></td>
                </tr>
                <tr>
                    <td><asp:Image ID="imgInterval" runat="server" AlternateText="" /> From <span id="mFromDate" runat="server">*</span></td>
                    <td><asp:TextBox ID="txtVStartDate" runat="server" /></td>
                    <td><asp:Image ID="Image1" runat="server" AlternateText="" /> To <span id="mToDate" runat="server">*</span></td>
                    <td><asp:TextBox ID="txtVEndDate" runat="server" /></td>
                </tr>
            </table>
            <asp:ImageButton ID="ibtnSearch" runat="server" AlternateText="Search" OnClick="ibtnSearch_Click" />
            <dx:ASPxComboBox ID="ASPxCboExport" runat="server">
                <Items>
                    <dx:ListEditItem Text="PDF" Value="pdf" />
                    <dx:ListEditItem Text="XLS" Value="xls" />
                    <dx:ListEditItem Text="XLSX" Value="xlsx" />
                    <dx:ListEditItem Text="RTF" Value="rtf" />
                    <dx:ListEditItem Text="CSV" Value="csv" />
                </Items>
            </dx:ASPxComboBox>
            <asp:ImageButton ID="btnExport" runat="server" AlternateText="Export" OnClick="btnExport_Click" />
        </asp:Panel>
        <asp:Panel ID="pnlVendorDetailsList" runat="server">
            <dx:ASPxGridViewExporter ID="ASPxGridViewExporter" runat="server" GridViewID="gvFuelEntry" />
            <dx:ASPxGridView ID="gvFuelEntry" runat="server" KeyFieldName="TripId" SettingsText-EmptyDataRow="No fares for this choice">
                <Columns>
                    <dx:GridViewDataTextColumn Name="Edit" Caption="Edit">
                        <DataItemTemplate>
                            <asp:LinkButton ID="lbnEdit" runat="server" Text="Edit" CommandArgument='<%# Eval("TripId") %>' OnClick="lbnEdit_Click" />
                            <asp:LinkButton ID="lbnDelete" runat="server" Text="Delete" CommandArgument='<%# Eval("TripId") %>' OnClick="lbnDelete_Click" />
                        </DataItemTemplate>
                    </dx:GridViewDataTextColumn>
                    <dx:GridViewDataTextColumn FieldName="TripId" Caption="Trip" />
                    <dx:GridViewDataTextColumn FieldName="VehicleDescription" Caption="Vehicle" />
                    <dx:GridViewDataDateColumn FieldName="TripDate" Caption="Date" />
                    <dx:GridViewDataTextColumn FieldName="PackageLocation" Caption="Package Location" />
                    <dx:GridViewDataTextColumn FieldName="UsersDepartment" Caption="Users Department" />
                    <dx:GridViewDataTextColumn FieldName="TotalDistance" Caption="Total Distance">
                        <HeaderTemplate><asp:Label ID="lbltotdistance" runat="server" Text="Total Distance" /></HeaderTemplate>
                    </dx:GridViewDataTextColumn>
                    <dx:GridViewDataTextColumn FieldName="AddDistance" Caption="Distance Adjustment">
                        <HeaderTemplate><asp:Label ID="lbladddistance" runat="server" Text="Distance Adjustment" /></HeaderTemplate>
                    </dx:GridViewDataTextColumn>
                    <dx:GridViewDataTextColumn FieldName="UwDistance" Caption="Unwanted Distance">
                        <HeaderTemplate><asp:Label ID="lbluwdistance" runat="server" Text="Unwanted Distance" /></HeaderTemplate>
                    </dx:GridViewDataTextColumn>
                    <dx:GridViewDataTextColumn FieldName="TollCharge" Caption="Toll Charge" />
                    <dx:GridViewDataTextColumn FieldName="MaintFare" Caption="Maintenance Fare" />
                    <dx:GridViewDataTextColumn FieldName="FuelRate" Caption="Fuel Rate" />
                    <dx:GridViewDataTextColumn FieldName="FuelHike" Caption="Fuel Hike" />
                </Columns>
            </dx:ASPxGridView>
        </asp:Panel>
        <asp:Panel ID="pnlVendorUpdateInfo" runat="server" Visible="false">
            <table>
                <tr><td>Vehicle</td><td><asp:Label ID="lbl_vehicle" runat="server" /></td></tr>
                <tr><td>Trip</td><td><asp:Label ID="lbl_tripid" runat="server" /></td></tr>
                <tr><td>Package location</td><td><asp:TextBox ID="txtpkglocation" runat="server" /></td></tr>
                <tr><td>Users department</td><td><asp:TextBox ID="txtuserdept" runat="server" /></td></tr>
                <tr><td>Total distance</td><td><asp:TextBox ID="txttotdistance" runat="server" /> <span id="spantotdist" runat="server"></span></td></tr>
                <tr><td>Distance adjustment</td><td><asp:TextBox ID="txtdistanceadj" runat="server" /> <span id="spandisadj" runat="server"></span></td></tr>
                <tr><td>Unwanted distance</td><td><asp:TextBox ID="txtunwdist" runat="server" /> <span id="spanunwdist" runat="server"></span></td></tr>
                <tr><td>Toll charges</td><td><asp:TextBox ID="txtTollCharges" runat="server" /></td></tr>
                <tr>
                    <td id="tdmaint" runat="server"><asp:Label ID="lblMaintenanceDay" runat="server" Text="Maintenance fare" /></td>
                    <td id="tdmaintenance" runat="server"><asp:TextBox ID="txtMaintenanceDay" runat="server" /></td>
                </tr>
                <tr><td>New fuel rate</td><td><asp:TextBox ID="txtnewfuelrate" runat="server" /></td></tr>
                <tr><td>Fuel hike</td><td><asp:Label ID="lbl_fuelhike" runat="server" /></td></tr>
                <tr><td>Total fare</td><td><asp:Label ID="lbltotfarecost" runat="server" /></td></tr>
            </table>
            <asp:HiddenField ID="hdnfuelhike" runat="server" />
            <asp:HiddenField ID="hdnfuelcostlitre" runat="server" />
            <asp:HiddenField ID="hdnkmlitre" runat="server" />
            <asp:HiddenField ID="hdnismantenance" runat="server" />
            <asp:HiddenField ID="hdntotdistancekm" runat="server" />
            <asp:ImageButton ID="ibtnUpdateModelDriver" runat="server" AlternateText="Update" OnClick="ibtnUpdateModelDriver_Click" />
            <asp:ImageButton ID="ibtncancelupdate" runat="server" AlternateText="Cancel" OnClick="ibtncancelupdate_Click" />
        </asp:Panel>
        <uc:Footer ID="Footer1" runat="server" />
    </form>
</body>
</html>
