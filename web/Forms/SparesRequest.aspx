<%@ Page Language="C#" Inherits="Forms_SparesRequest" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/New/Header.ascx" TagPrefix="uc" TagName="Header" %>
<%@ Register Src="~/UserControls/New/Footer.ascx" TagPrefix="uc" TagName="Footer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Spares Request</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <uc:Header ID="ucHeader" runat="server" />
        <h2>Spares Request</h2>
        <asp:LinkButton ID="lbtUserMgt" runat="server" Text="User Management" />
        <asp:ImageButton ID="ibtManageUserGroup" runat="server" AlternateText="Manage user groups" />
        <asp:HiddenField ID="hdnAddItem" runat="server" Value="0" />
        <asp:HiddenField ID="hdfItemTypeID" runat="server" />
        <asp:HiddenField ID="hdfImage" runat="server" />

        <asp:Panel ID="pnlSparesList" runat="server">
            <asp:Button ID="btnSparesRequest" runat="server" Text="New Spares Request" OnClick="btnSparesRequest_Click" />
            <dx:ASPxComboBox ID="ASPxCboExport" runat="server" SelectedIndex="0">
                <Items>
                    <dx:ListEditItem Text="PDF" Value="pdf" />
                    <dx:ListEditItem Text="XLS" Value="xls" />
                    <dx:ListEditItem Text="XLSX" Value="xlsx" />
                    <dx:ListEditItem Text="RTF" Value="rtf" />
                    <dx:ListEditItem Text="CSV" Value="csv" />
                </Items>
            </dx:ASPxComboBox>
            <asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
            <dx:ASPxGridViewExporter ID="ASPxGridViewExporter1" runat="server" GridViewID="gvSpares" OnRenderBrick="ASPxGridViewExporter1_RenderBrick" />
            <dx:ASPxGridView ID="gvSpares" runat="server" KeyFieldName="RequestID" SettingsText-EmptyDataRow="No spares requests"
                OnHtmlRowCreated="gvSpares_HtmlRowCreated" OnDataBinding="gvSpares_DataBinding">
                <Columns>
                    <dx:GridViewDataTextColumn FieldName="RequestID" Caption="Request No" />
                    <dx:GridViewDataTextColumn FieldName="RequestDate" Caption="Request Date" />
                    <dx:GridViewDataTextColumn FieldName="RequestByName" Caption="Requested By" />
                    <dx:GridViewDataTextColumn FieldName="EquipmentCount" Caption="Equipment" />
                    <dx:GridViewDataTextColumn FieldName="Status" Caption="Status" />
                    <dx:GridViewDataTextColumn Name="View" Caption="View">
                        <DataItemTemplate>
                            <asp:LinkButton ID="ibView" runat="server" Text="View" CommandArgument='<%# Eval("RequestID") %>' OnClick="ibView_Click" />
                        </DataItemTemplate>
                    </dx:GridViewDataTextColumn>
                </Columns>
            </dx:ASPxGridView>
        </asp:Panel>

        <asp:Panel ID="pnlSparesInfo" runat="server" Visible="false">
            <div id="divAddSpares" runat="server">
                <div id="divCustomer" runat="server">
                    Customer <asp:DropDownList ID="ddlCustomerID" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCustomerID_SelectedIndexChanged" />
                </div>
                Device <asp:DropDownList ID="ddlDevice" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDevice_SelectedIndexChanged" />
                Equipment <asp:DropDownList ID="ddlEquipment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEquipment_SelectedIndexChanged" />
                <div id="diveqImage" runat="server">
                    <img id="imgItemImage" runat="server" alt="Equipment" width="100" height="100" />
                    <dx:ASPxGridView ID="gvAssignedEquipment" runat="server" KeyFieldName="ItemSNo" SettingsText-EmptyDataRow="No items" SettingsPager-PageSize="5">
                        <Columns>
                            <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
                            <dx:GridViewDataTextColumn FieldName="Itemcode" Caption="Item Code" />
                            <dx:GridViewDataTextColumn FieldName="ItemName" Caption="Item Name">
                                <DataItemTemplate>
                                    <asp:HiddenField ID="hdnServiceId" runat="server" Value='<%# Eval("ItemSNo") %>' />
                                    <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("ItemName"))) %>
                                </DataItemTemplate>
                            </dx:GridViewDataTextColumn>
                            <dx:GridViewDataTextColumn FieldName="ItemCategoryName" Caption="Category" />
                            <dx:GridViewDataTextColumn FieldName="SlNo" Caption="Sl No" />
                            <dx:GridViewDataTextColumn FieldName="UOMName" Caption="Unit" />
                            <dx:GridViewDataTextColumn FieldName="StockQty" Caption="In Stock" />
                            <dx:GridViewDataTextColumn FieldName="TotalQty" Caption="Qty">
                                <DataItemTemplate>
                                    <dx:ASPxTextBox ID="txtQty" runat="server" Text='<%# Eval("TotalQty") %>' />
                                </DataItemTemplate>
                            </dx:GridViewDataTextColumn>
                        </Columns>
                    </dx:ASPxGridView>
                </div>
                <asp:Button ID="btnAddRequest" runat="server" Text="Add to Request" OnClick="btnAddRequest_Click" />
                <asp:Button ID="btnUpdateItem" runat="server" Text="Update Item" OnClick="btnUpdateItem_Click" />
            </div>
            <div id="divSparesGrid" runat="server">
                <dx:ASPxGridView ID="gvSparesRequest" runat="server" SettingsText-EmptyDataRow="No items requested"
                    OnHtmlRowCreated="gvSparesRequest_HtmlRowCreated" OnAfterPerformCallback="gvSparesRequest_AfterPerformCallback">
                    <Columns>
                        <dx:GridViewDataTextColumn FieldName="CustomerName" Caption="Customer" />
                        <dx:GridViewDataTextColumn FieldName="DeviceName" Caption="Device" />
                        <dx:GridViewDataTextColumn FieldName="EquipmentName" Caption="Equipment" />
                        <dx:GridViewDataTextColumn FieldName="ItemNames" Caption="Items">
                            <DataItemTemplate>
                                <asp:Literal ID="litItemNames" runat="server" Mode="PassThrough" Text='<%# Eval("ItemNames") %>' />
                            </DataItemTemplate>
                        </dx:GridViewDataTextColumn>
                        <dx:GridViewDataTextColumn FieldName="Qty" Caption="Qty" />
                        <dx:GridViewDataTextColumn Name="Delete" Caption="Delete">
                            <DataItemTemplate>
                                <asp:LinkButton ID="btnGriddelete" runat="server" Text="Delete" OnClick="btnGriddelete_Click"
                                    CommandArgument='<%# Eval("CustomerID") + "," + Eval("DeviceID") + "," + Eval("EquipmentID") %>' />
                            </DataItemTemplate>
                        </dx:GridViewDataTextColumn>
                    </Columns>
                </dx:ASPxGridView>
            </div>
            <asp:Button ID="btnSendMail" runat="server" Text="Send Request" OnClick="btnSendMail_Click" />
            <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
        </asp:Panel>
        <uc:Footer ID="Footer1" runat="server" />
    </form>
</body>
</html>
