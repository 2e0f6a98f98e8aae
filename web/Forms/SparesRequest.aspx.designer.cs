public partial class Forms_SparesRequest
{
    protected global::DevExpress.Web.ASPxComboBox ASPxCboExport;
    protected global::DevExpress.Web.ASPxGridViewExporter ASPxGridViewExporter1;
    protected global::System.Web.UI.WebControls.Button btnAddRequest;
    protected global::System.Web.UI.WebControls.Button btnExport;
    protected global::System.Web.UI.WebControls.Button btnSendMail;
    protected global::System.Web.UI.WebControls.Button btnSparesRequest;
    protected global::System.Web.UI.WebControls.DropDownList ddlCustomerID;
    protected global::System.Web.UI.WebControls.DropDownList ddlDevice;
    protected global::System.Web.UI.WebControls.DropDownList ddlEquipment;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAddSpares;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCustomer;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSparesGrid;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl diveqImage;
    protected global::DevExpress.Web.ASPxGridView gvAssignedEquipment;
    protected global::DevExpress.Web.ASPxGridView gvSpares;
    protected global::DevExpress.Web.ASPxGridView gvSparesRequest;
    protected global::System.Web.UI.WebControls.HiddenField hdfImage;
    protected global::System.Web.UI.WebControls.HiddenField hdfItemTypeID;
    protected global::System.Web.UI.WebControls.HiddenField hdnAddItem;
    protected global::System.Web.UI.WebControls.ImageButton ibtManageUserGroup;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgItemImage;
    protected global::System.Web.UI.WebControls.LinkButton lbtUserMgt;
    protected global::System.Web.UI.WebControls.Panel pnlSparesInfo;
    protected global::System.Web.UI.WebControls.Panel pnlSparesList;
    protected global::UserControls_New_Header ucHeader;
}
