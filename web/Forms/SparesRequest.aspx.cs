/*
 * Runs a web page for raising spare-part requests. On first load it copies the login row into
 * ViewState, fills the customer, device and equipment dropdowns in a cascade, and lists existing
 * requests. On each postback it rebinds the item grid and reads typed quantities before any event
 * handler runs. Adding selected items for one customer, device and equipment combination adds or
 * replaces a row in the pending request table kept in ViewState["SparesRequest"]. Sending trims
 * that table to its ID columns, saves it as XML through a stored procedure, and mails an HTML
 * summary built from a full copy; viewing reloads a saved request into the same table read-only.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.IO;
using System.Web.UI.WebControls.Expressions;
using BusinessFacade;
using DevExpress.Data;
using DevExpress.XtraPrinting;
using DevExpress.Web;
using DevExpress.XtraPrintingLinks;

public partial class Forms_SparesRequest : System.Web.UI.Page
{
    long gintUserId;
    StringBuilder selectedate = new StringBuilder();
    DataTable dt = new DataTable();
    DataTable dt_Selecteddates = new DataTable();
    public bool isAssign = true;
    System.Resources.ResourceManager resourceManager;
    DataSet UserLangds;
    /// <summary>
    /// log records request-level events such as forced logouts and exports, and Errorlog records
    /// caught exceptions. logging only supplies its logger name, this page's type, to every message
    /// prefix.
    /// </summary>
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger("FormLog");
    private static readonly log4net.ILog Errorlog = log4net.LogManager.GetLogger("ErrorLog");
    protected static readonly log4net.ILog logging = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Static, so one reference is shared by every request for this page; TriggerMail assigns a new
    /// SmtpClient to it on each send.
    /// </summary>
    static SmtpClient client = null;

    #region EVENTS

    /// <summary>
    /// Sets the form's encoding to multipart and registers the form validation script. The script
    /// path comes from the resource file named in Session["ResourceFileName"], and a fixed default
    /// path is used when that entry is absent. Each registration uses a new GUID key, so it is
    /// never merged with an earlier include.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        this.Page.Form.Attributes.Add("enctype", "multipart/form-data");

        if (Session["ResourceFileName"] != null)
        {
            resourceManager = new System.Resources.ResourceManager(Session["ResourceFileName"].ToString(),
               System.Reflection.Assembly.Load("App_GlobalResources"));
            ClientScript.RegisterClientScriptInclude(System.Guid.NewGuid().ToString(), resourceManager.GetString("JS_FormValidation"));

        }

        else
        {
            ClientScript.RegisterClientScriptInclude(System.Guid.NewGuid().ToString(), "../js/FormValidations.js");
        }

    }

    /// <summary>
    /// Runs the guards first, then does either first-load setup or postback restoration. The
    /// referer and session checks end the request before any data is read. On postback,
    /// BindItemInfo must rebind the item grid before BindServices looks up its template textboxes,
    /// because those boxes only exist once rows are bound. LoadSpares and the ModuleID assignment
    /// run on every request that passes the guards.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        
        // A non-empty value here means the header's logout control posted back. The page clears
        // the value and returns early, skipping all data loading for this request.
        HiddenField hide = (HiddenField)ucHeader.FindControl("hdnLogout");

        // A request with no referer, such as a typed or bookmarked URL, ends the session. The only
        // exception is when a CheckExport cookie is present and its decrypted PageName equals
        // "ItemInfo". Request.Cookies returns null for a missing cookie, so the null test runs
        // before the decrypt.
        if (Request.ServerVariables["HTTP_REFERER"] == null)
        {
            if (Request.Cookies["CheckExport"] == null || ConfigurationFacade.Decrypt(Request.Cookies["CheckExport"]["PageName"].ToString()) != "ItemInfo")
            {
                log.InfoFormat(" <{0}-{1}> <Org:" + ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <HTTP_REFERER is NULL>", ViewState["UserId"] == null ? "" : ViewState["UserId"].ToString(), ViewState["UserName"] == null ? "" : ViewState["UserName"].ToString());
                System.Web.HttpContext.Current.Session.Clear();
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                Response.Redirect("~/Login.aspx?Logout=true");
                return;
            }
        }

        // A missing privileges entry is treated as an expired session. The session is abandoned
        // and the user is sent to the login page with Logout=false, not true.
        if (Session["UserGroupPrivileges"] == null)
        {
            log.InfoFormat(" <{0}-{1}> <Org:" + ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Session has been expired>", ViewState["UserId"] == null ? "" : ViewState["UserId"].ToString(), ViewState["UserName"] == null ? "" : ViewState["UserName"].ToString());
            System.Web.HttpContext.Current.Session.Abandon();
            FormsAuthentication.SignOut();
            Response.Redirect("~/Login.aspx?Logout=false");
            return;
        }

        if (hide != null && !string.IsNullOrEmpty(hide.Value))
        {
            hide.Value = string.Empty;
            return;
        }

        System.Int32 userID = Convert.ToInt32(Session["UserID"].ToString());

        UserLangds = UserPreferenceFacade.GetLang("View", userID);

        // Column index 7 of the first language row holds the user's preferred language key. When
        // the dataset is null or that cell is empty, the page falls back to "LanguageEn".
        if (UserLangds != null && UserLangds.Tables[0].Rows[0][7].ToString() != "")
        {
            ViewState["UserLang"] = UserLangds.Tables[0].Rows[0][7].ToString();
        }
        else
        {
            ViewState["UserLang"] = "LanguageEn";
        }

        // On first load, LoadAssignedEquipment runs before ImplementUserPrivileges, which can call
        // LoadDevice and so repeat the device and equipment cascade. CustomerList runs last. Any
        // exception is logged under this method's name and not rethrown, so the page still renders
        // with whatever was filled before the failure.
        if (!IsPostBack)
        {
            try
            {
                imgItemImage.Src ="~/images/empty.png";
                LoadLoginDetailsInViewState();
                
                LoadAssignedEquipment();
                ImplementUserPrivileges();
                CustomerList();
            }

            catch (Exception ex)
            {
                // A StackFrame made with no arguments describes the method that creates it, so
                // method.Name supplies the enclosing method's name for the error prefix. The same
                // pattern is used in every logging catch block below.
                StackFrame sf = new StackFrame();
                MethodBase method = sf.GetMethod();
                Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + method.Name + "> <" + ex.Message + ">", ViewState["UserId"] == null ? "" : ViewState["UserId"].ToString(), ViewState["UserName"] == null ? "" : ViewState["UserName"].ToString());
            }

        }
        else
        {
            // The equipment placeholder was inserted with Items.Insert(0, string), so its value
            // equals its text "- Select -". Any other value is an ItemTypeID, and the item grid is
            // rebound from the database so its row templates exist for BindServices. Both branches
            // clear the inline display style on the image container.
            if (ddlEquipment.SelectedValue!="- Select -")
            {
                BindItemInfo(ddlEquipment.SelectedValue.ToString());
                
                diveqImage.Style.Remove("display");
                diveqImage.Style.Add("display","");
            }
            else
            {
                diveqImage.Style.Remove("display");
                diveqImage.Style.Add("display","");
            }
            // Runs on every postback, so quantities typed into the visible grid page are copied
            // into ViewState["ItemDetails"] before click handlers such as btnAddRequest_Click read
            // them.
            BindServices();

        }
        
        // LoadSpares refreshes the request list and the mail recipient fields in ViewState on
        // every request, including postbacks that later switch views.
        LoadSpares();
        Session["ModuleID"] = 58;
    }

    #endregion

    #region METHODS


    /// <summary>
    /// Fills the device dropdown for one customer and restarts the pending request. Items use BoxId
    /// as value and EquipmentName as text, with a "- Select -" placeholder whose value is also "-
    /// Select -". The ViewState request table is then replaced by an empty one, so switching
    /// customers drops any rows already added. The equipment cascade is triggered by calling
    /// ddlDevice_SelectedIndexChanged directly with null arguments, and errors are logged and
    /// swallowed.
    /// </summary>
    private void LoadDevice(string CustomerID)
    {
        try
        {
            DataSet equipmentsds = new DataSet();

            equipmentsds = MakcontrolsFacade.GetBriteroDevices_MngEquip(ViewState["OrganizationID"] == null ? "0" : ViewState["OrganizationID"].ToString(), ViewState["UserId"] == null ? "0" : ViewState["UserId"].ToString(), "0", 0L, "0", CustomerID);

            ddlDevice.Items.Clear();

            if (equipmentsds.Tables[0].Rows.Count > 0)
            {
                ddlDevice.DataSource = equipmentsds.Tables[0].DefaultView.ToTable();
                ddlDevice.DataValueField = "BoxId";
                ddlDevice.DataTextField = "EquipmentName";
                ddlDevice.DataBind();

                ddlDevice.Items.Insert(0, new ListItem("- Select -", "- Select -"));
                ddlDevice.SelectedIndex = 0;
            }
            else
            {
                ddlDevice.Items.Insert(0, new ListItem("- Select -", "- Select -"));
                ddlDevice.SelectedIndex = 0;
            }
          
            // The same 14-column schema is built in ddlCustomerID_SelectedIndexChanged and
            // controlShowHide. getMailString, SaveSparesRequest,
            // ddlEquipment_SelectedIndexChanged, btnAddRequest_Click and btnGriddelete_Click read
            // these column names by string, so a change must reach all three builders. CustomerID,
            // DeviceID and EquipmentID together identify a row, and the item columns hold
            // comma-joined lists.
            DataTable dtreq = new DataTable();
            dtreq.TableName = "Request";
            dtreq.Columns.Add("CustomerID", typeof(string));
            dtreq.Columns.Add("DeviceID", typeof(string));
            dtreq.Columns.Add("EquipmentID", typeof(string));
            dtreq.Columns.Add("ItemsID", typeof(string));
            dtreq.Columns.Add("CustomerName", typeof(string));
            dtreq.Columns.Add("DeviceName", typeof(string));
            dtreq.Columns.Add("EquipmentName", typeof(string));
            dtreq.Columns.Add("ItemNames", typeof(string));
            dtreq.Columns.Add("ItemCategory", typeof(string));
            dtreq.Columns.Add("Itemcode", typeof(string));
            dtreq.Columns.Add("SlNo", typeof(string));
            dtreq.Columns.Add("ItemDetails", typeof(string));
            dtreq.Columns.Add("TotalQty", typeof(string));
            dtreq.Columns.Add("Qty", typeof(string));
            ViewState["SparesRequest"] = dtreq;

            // Clearing the request grid keeps it matched to the now-empty ViewState table.
            gvSparesRequest.DataSource = null;
            gvSparesRequest.DataBind();

            // Selection is at the placeholder here, so the cascade loads equipment for the "-
            // Select -" box value.
            ddlDevice_SelectedIndexChanged(null, null);
        }
        catch (Exception ex)
        {
            StackFrame sf = new StackFrame();
            MethodBase method = sf.GetMethod();
            Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + method.Name + "> <" + ex.Message + ">", ViewState["UserId"] == null ? "" : ViewState["UserId"].ToString(), ViewState["UserName"] == null ? "" : ViewState["UserName"].ToString());
        }
    }

    public void CustomerList()
    {
        try
        {
            Hashtable htselectCustomer = new Hashtable();
            htselectCustomer.Add("@OrgId", Convert.ToInt64(ViewState["OrganizationID"].ToString()));
            htselectCustomer.Add("@UserID", Convert.ToInt64(ViewState["UserId"].ToString()));

            DataSet dsSelectCustomer = new DataSet();
            htselectCustomer.Add("@Operation", "Select");
            dsSelectCustomer = MakcontrolsFacade.CheckCustomerName(htselectCustomer);

            ddlCustomerID.Items.Clear();

            if (dsSelectCustomer.Tables[0].Rows.Count > 0)
            {
                ddlCustomerID.DataSource = dsSelectCustomer.Tables[0].DefaultView.ToTable();
                ddlCustomerID.DataValueField = "CustomerId";
                ddlCustomerID.DataTextField = "CustomerName";
                ddlCustomerID.DataBind();

                // The placeholder's value is "0", but ddlCustomerID_SelectedIndexChanged tests
                // SelectedIndex, not this value, to decide whether a customer was chosen.
                ddlCustomerID.Items.Insert(0, new ListItem("- Select -", "0"));
                ddlCustomerID.SelectedIndex = 0;
            }
            else
            {
                ddlCustomerID.Items.Insert(0, new ListItem("- Select -", "0"));
                ddlCustomerID.SelectedIndex = 0;
            }

        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Copies the login row for this session ID into ViewState, so later postbacks read IDs and
    /// names without another lookup. When no row matches, nothing is written, and the "null ? 0"
    /// fallbacks used elsewhere take effect. The local dt hides the class field of the same name.
    /// </summary>
    public void LoadLoginDetailsInViewState()
    {
        DataTable dt = new DataTable();
        ConfigurationFacade.LoadLoginDetails(Session.SessionID, ref dt);
        if (dt.Rows.Count > 0)
        {
            ViewState["UserId"] = dt.Rows[0]["UserId"].ToString();
            ViewState["UserName"] = dt.Rows[0]["UserName"].ToString();
            ViewState["OrganizationID"] = dt.Rows[0]["OrgId"].ToString();
            ViewState["OrganizationName"] = dt.Rows[0]["OrganizationName"].ToString();
            ViewState["IsTalmelinAdmin"] = dt.Rows[0]["IsTalmelinAdmin"].ToString();
            ViewState["HasPackageId"] = dt.Rows[0]["HasPackageId"].ToString();
            ViewState["SessionId"] = dt.Rows[0]["SessionId"].ToString();
            ViewState["TitleName"] = dt.Rows[0]["TitleName"].ToString();
            ViewState["CustomerID"] = dt.Rows[0]["CustomerID"].ToString();
            ViewState["CustomerName"] = dt.Rows[0]["CustomerName"].ToString();
        }
    }

    /// <summary>
    /// Applies module 51 rights and decides how the customer is chosen. When Session["LastName"],
    /// lower-cased, contains either of two fixed markers, the customer dropdown is shown and
    /// devices load only after a customer is picked. Otherwise the dropdown is hidden and devices
    /// load at once for the login row's customer. Because that path calls LoadDevice, running this
    /// method also empties the pending request table.
    /// </summary>
    public void ImplementUserPrivileges()
    {
        DataTable dt = UserGroupPrivileges.GetUserRights("51", Session.SessionID);

        // Rights are looked up by the module ID string "51" and the current session ID, and
        // operation type 354 is tested within that table.
        if (dt.Select("ModuleId=51 AND OperationTypeID IN (354)").Length > 0)
        {
            lbtUserMgt.Visible = false;
            ibtManageUserGroup.Visible = false;
        }
        else
        {
            lbtUserMgt.Visible = false;
            ibtManageUserGroup.Visible = false;
        }

        if (Convert.ToString(Session["LastName"]).ToLower().Contains("lorvebex") || Convert.ToString(Session["LastName"]).ToLower().Contains("cyrivio"))
        {
            divCustomer.Attributes.Add("class", "ControlShow col-ks-16");

            gvSparesRequest.Columns["CustomerName"].Visible = false;
        }
        else
        {
            divCustomer.Attributes.Add("class", "ControlHide");

            gvSparesRequest.Columns["CustomerName"].Visible = false;
            // If no login row was stored, ViewState["CustomerID"] is null, which is not DBNull.
            // Convert.ToString(null) then passes an empty string here, not "0".
            LoadDevice(Convert.ToString(ViewState["CustomerID"] != System.DBNull.Value ? ViewState["CustomerID"] : "0"));
        }
       
    }

    /// <summary>
    /// Handles a real device change and also direct calls with null arguments from other methods.
    /// It resets the image to the placeholder, empties the item grid, and reloads equipment for the
    /// device that is now selected. Exceptions are rethrown to the caller.
    /// </summary>
    protected void ddlDevice_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            imgItemImage.Src = "~/images/empty.png";
            gvAssignedEquipment.DataSource = null;
            gvAssignedEquipment.DataBind();
            LoadEquipmentList();
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Always discards pending rows by installing a fresh request table before anything else, so a
    /// request cannot mix customers.
    /// </summary>
    protected void ddlCustomerID_SelectedIndexChanged(object sender, EventArgs e)
    {
         try
        {
            DataTable dtreq = new DataTable();
            dtreq.TableName = "Request";
            dtreq.Columns.Add("CustomerID", typeof(string));
            dtreq.Columns.Add("DeviceID", typeof(string));
            dtreq.Columns.Add("EquipmentID", typeof(string));
            dtreq.Columns.Add("ItemsID", typeof(string));
            dtreq.Columns.Add("CustomerName", typeof(string));
            dtreq.Columns.Add("DeviceName", typeof(string));
            dtreq.Columns.Add("EquipmentName", typeof(string));
            dtreq.Columns.Add("ItemNames", typeof(string));
            dtreq.Columns.Add("ItemCategory", typeof(string));
            dtreq.Columns.Add("Itemcode", typeof(string));
            dtreq.Columns.Add("SlNo", typeof(string));
            dtreq.Columns.Add("ItemDetails", typeof(string));
            dtreq.Columns.Add("TotalQty", typeof(string));
            dtreq.Columns.Add("Qty", typeof(string));
            ViewState["SparesRequest"] = dtreq;
           


            // Index 0 is the placeholder. Only a real customer triggers LoadDevice, which resets
            // the request table a second time and cascades to equipment.
            if (ddlCustomerID.SelectedIndex!=0)
            {
                LoadDevice(ddlCustomerID.SelectedValue.ToString());
            }
            else
            {
                ddlDevice.Items.Clear();
                ddlDevice.Items.Insert(0, new ListItem("- Select -", "- Select -"));
                ddlDevice.SelectedIndex = 0;
            }

             // HidePopUp is registered through ScriptManager with a fresh GUID key, so it runs
             // after every customer change, including partial postbacks.
             ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
        catch (Exception)
        {
            throw;
        }

    }

    /// <summary>
    /// Wraps LoadAssignedEquipment so that any error it throws is logged and does not reach the
    /// device-change handler.
    /// </summary>
    private void LoadEquipmentList()
    {
        try
        {
            gvAssignedEquipment.DataSource = null;
            LoadAssignedEquipment();
        }
        catch (Exception ex)
        {
            StackFrame sf = new StackFrame();
            MethodBase method = sf.GetMethod();
            Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + method.Name + "> <" + ex.Message + ">", ViewState["UserId"] == null ? "" : ViewState["UserId"].ToString(), ViewState["UserName"] == null ? "" : ViewState["UserName"].ToString());
        }
    }

    /// <summary>
    /// Fills the equipment dropdown from table 0 of the current device's assignments, using
    /// ItemTypeID as value and ItemTypeName as text. Table 1's first row overwrites ViewState
    /// CustomerName and VehicleTypeName. btnAddRequest_Click later stores that CustomerName for
    /// users without the customer dropdown.
    /// </summary>
    private void LoadAssignedEquipment()
    {
        // This call sits outside the try, so a failure in the facade reaches the caller unlogged,
        // and LoadEquipmentList's catch handles it.
        DataSet myGridData = GetEquipmentInformation(true);

        try
        {
            ddlEquipment.Items.Clear();
            ddlEquipment.DataSource = null;
            ddlEquipment.DataBind();

            if (myGridData.Tables[0].Rows.Count > 0)
            {
                ddlEquipment.DataSource = myGridData.Tables[0].DefaultView.ToTable();
                ddlEquipment.DataValueField = "ItemTypeID";
                ddlEquipment.DataTextField = "ItemTypeName";
                ddlEquipment.DataBind();

                // Inserting a bare string makes the placeholder's value the same as its text,
                // which is what Page_Load compares against.
                ddlEquipment.Items.Insert(0,"- Select -");
                ddlEquipment.SelectedIndex = 0;

                if (myGridData.Tables[1].Rows.Count > 0)
                {
                    ViewState["CustomerName"] = myGridData.Tables[1].Rows[0]["CustomerName"].ToString();
                    ViewState["VehicleTypeName"] = myGridData.Tables[1].Rows[0]["VehicleTypeName"].ToString();
                }
               


            }
            else
            {
                // With no equipment, the dropdown holds only the placeholder and the image, item
                // grid and cached customer and vehicle names are all blanked.
                ddlEquipment.Items.Insert(0, "- Select -");
                ddlEquipment.SelectedIndex = 0;
                imgItemImage.Src = "~/images/empty.png";

                gvAssignedEquipment.DataSource = null;
                gvAssignedEquipment.DataBind();

                ViewState["CustomerName"] = "";
                ViewState["VehicleTypeName"] = "";
            }

        }
        catch (Exception ex)
        {
            StackFrame sf = new StackFrame();
            MethodBase method = sf.GetMethod();
            Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + method.Name + "> <" + ex.Message + ">", ViewState["UserId"] == null ? "" : ViewState["UserId"].ToString(), ViewState["UserName"] == null ? "" : ViewState["UserName"].ToString());
        }

    }

    /// <summary>
    /// Returns the equipment assignments for the box chosen in ddlDevice, passing isAssigned
    /// through. OrganizationID falls back to 0, but UserId must already be in ViewState because it
    /// is converted without a check.
    /// </summary>
    public DataSet GetEquipmentInformation(Boolean isAssigned)
    {
        return ConfigurationFacade.GetEquipmentAssignments(ddlDevice.SelectedValue, ViewState["OrganizationID"] == null ? 0 : Convert.ToInt32(ViewState["OrganizationID"].ToString()), Convert.ToInt32(ViewState["UserId"].ToString()), isAssigned);
    }

    /// <summary>
    /// Loads one equipment type's details (tag "S") for the selected device and binds its item rows
    /// to the grid. Table 0's first row supplies ItemListID, ItemTypeID and an optional base64 PNG
    /// image. Table 1 holds the items and gains a decimal TotalQty column when it lacks one. If
    /// table 0 is empty, the grid, image and ViewState keep their previous content.
    /// </summary>
    private void BindItemInfo(string ItemTypeID)
    {
        string Itemtype_id = ItemTypeID;
        DataSet ds = new DataSet();

        Dictionary<string, string> dic = new Dictionary<string, string>();

        dic.Add("@tag", "S");
        dic.Add("@bigOrganizationId", ViewState["OrganizationID"] == null ? "0" : ViewState["OrganizationID"].ToString());
        dic.Add("@bigUserId", ViewState["UserId"] == null ? "0" : ViewState["UserId"].ToString());
        dic.Add("@ItemTypeID", Itemtype_id);
        dic.Add("@boxID",ddlDevice.SelectedValue);

        ds = InventoryMgmtFacade.GetItemTypeDetails(dic);

        if (ds.Tables[0].Rows.Count > 0)
        {
            // Session["ItemDetailsID"], dt and ViewState["ItemDetails"] all refer to the same
            // table object, so the TotalQty column added below also appears in the session copy
            // during this request.
            ViewState["ItemList"] = Convert.ToString(ds.Tables[0].Rows[0]["ItemListID"]);
            Session["ItemDetailsID"] = ds.Tables[1];
            hdfItemTypeID.Value = Convert.ToString(ds.Tables[0].Rows[0]["ItemTypeID"]);
            // The image is replaced only when the base64 text is non-empty, so an equipment type
            // without an image keeps whatever src was set before.
            if (Convert.ToString(ds.Tables[0].Rows[0]["Image"]) != "")
            {
                imgItemImage.Src = "data:image/png;base64," + Convert.ToString(ds.Tables[0].Rows[0]["Image"]);
                hdfImage.Value = Convert.ToString(ds.Tables[0].Rows[0]["Image"]);
            }

            DataTable dt = new DataTable();
            dt = ds.Tables[1];
            // TotalQty is decimal so BindServices and ddlEquipment_SelectedIndexChanged can store
            // parsed quantities, and the grid's quantity template can bind to it.
            if (!dt.Columns.Contains("TotalQty"))
            {
                DataColumn col1 = new DataColumn("TotalQty", System.Type.GetType("System.Decimal"));
                dt.Columns.Add(col1);
            }

            ViewState["ItemDetails"] = dt;
            gvAssignedEquipment.DataSource = dt;
            gvAssignedEquipment.DataBind();
        }
        
    }

    /// <summary>
    /// Copies quantities typed into the visible page of the item grid into
    /// ViewState["ItemDetails"], and does so only on postbacks where that table exists. The loop
    /// assumes five rows per page: page index 2 scans visible indices 10 to 14. Each row's hidden
    /// hdnServiceId in column 2 is matched to ItemSNo, and the quantity box sits in column 7, so
    /// both indexes must follow the grid's column order.
    /// </summary>
    private void BindServices()
    {
        DataTable dt = new DataTable();
      
        if (Page.IsPostBack)
        {
            if (ViewState["ItemDetails"] != null)
           {
            dt = (DataTable)ViewState["ItemDetails"];

                HiddenField hdnSevId = new HiddenField();
                ASPxTextBox txtunit = null;
                Label lbl = new Label();


                // A visible index outside the current page finds no control and is skipped by the
                // null test.
                int currentPageIndex = gvAssignedEquipment.PageIndex;
                for (int i = currentPageIndex * 5; i <= (currentPageIndex * 5) + 4; i++)
                {
                    hdnSevId = gvAssignedEquipment.FindRowCellTemplateControl(i, (GridViewDataColumn)gvAssignedEquipment.Columns[2], "hdnServiceId") as HiddenField;
                    if (hdnSevId != null)
                    {
                        foreach (DataRow row in dt.Rows)
                        {

                            if (row["ItemSNo"].ToString().Trim() == hdnSevId.Value.Trim())
                            {

                                GridViewDataColumn col = gvAssignedEquipment.Columns[7] as GridViewDataColumn;
                                

                                // LoadPostData fills the textbox from Request.Form at this point,
                                // because the rows were bound during Page_Load, before the box
                                // would receive its posted value on its own.
                                txtunit = gvAssignedEquipment.FindRowCellTemplateControl(i, col, "txtQty") as ASPxTextBox;
                                ((IPostBackDataHandler)txtunit).LoadPostData("", Request.Form);
                                if (txtunit != null && txtunit.Text.Trim() != string.Empty)
                                {
                                    // Convert.ToDecimal follows the server culture, so "1.5" and
                                    // "1,5" parse differently depending on it; text that is not
                                    // numeric throws.
                                    row["TotalQty"] = Convert.ToDecimal(txtunit.Text.Trim());
                                }

                                else
                                {
                                    // The string "1" is converted to 1 by the decimal column, so a
                                    // blank box means a quantity of one.
                                    row["TotalQty"] = "1";
                                }
                            }
                            
                        }
                    }
                        
                }
            }
            // The rows were changed in place; writing the table back keeps ViewState pointing at
            // it, and an empty table is not stored.
            if (dt != null && dt.Rows.Count > 0)
            {
                
                ViewState["ItemDetails"] = dt;
            }
        }
    }

    /// <summary>
    /// Returns to the list view; controlShowHide("List") also discards the pending request rows.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        controlShowHide("List");
    }

    /// <summary>
    /// Saves the pending request as a new one and reports the outcome in a client alert.
    /// SaveSparesRequest catches its own exceptions and records the full exception text in
    /// ViewState["Status"]. A non-empty Status therefore means the save failed. Both outcomes
    /// return to the list, which rebuilds the request table that the save trimmed.
    /// </summary>
    protected void btnSendMail_Click(object sender, EventArgs e)
    {
        try
        {
            string falsescript = "";


            // Status is cleared first so that only an error from this save counts as a failure.
            ViewState["Status"] = null;
            SaveSparesRequest(null);

            if (!string.IsNullOrEmpty(Convert.ToString(ViewState["Status"])))
            {
                string status = Convert.ToString(ViewState["Status"]);
                // The status is JavaScript-encoded so quotes or line breaks in exception text
                // cannot end the string literal early. On failure this alert comes in addition to
                // the one SaveSparesRequest registered.
                falsescript = "<script> CyrivioCustomAlerts(\"" + HttpUtility.JavaScriptStringEncode(status) + "\");";
                falsescript += "  </script>";
                ScriptManager.RegisterStartupScript(btnSendMail, this.GetType(), Guid.NewGuid().ToString(), falsescript, false);

                controlShowHide("List");
               
            }
            else
            {
                string Message = "Spares request send successfully";
                falsescript = "<script> CyrivioCustomAlerts(\"" + Message + "\");";
                falsescript += "  </script>";
                ScriptManager.RegisterStartupScript(btnSendMail, this.GetType(), Guid.NewGuid().ToString(), falsescript, false);

                controlShowHide("List");
            }
        }
        catch(Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// A null RequestID inserts (tag "I") and any other value updates (tag "U"). The mail HTML is
    /// built before the save and sent after it, so a save failure skips the mail. A mail failure is
    /// only logged inside TriggerMail, which leaves Status empty and reports success.
    /// </summary>
    private void SaveSparesRequest(string RequestID)
    {
        try
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string Items = string.Empty;

            var checkedItems = this.gvAssignedEquipment.GetSelectedFieldValues("ItemSNo");
            string strname = string.Join(",", checkedItems.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());

            var checkedCategory = this.gvAssignedEquipment.GetSelectedFieldValues("ItemCategoryName");
            var checkedcode = this.gvAssignedEquipment.GetSelectedFieldValues("Itemcode");
            var checkedname = this.gvAssignedEquipment.GetSelectedFieldValues("ItemName");
            var checkedSlno = this.gvAssignedEquipment.GetSelectedFieldValues("SlNo");

            if (RequestID != null)
            {
                dic.Add("@tag", "U");
                dic.Add("@RequestID", Convert.ToString(RequestID));  
            }
            else
            {
                dic.Add("@tag", "I");   
            }

            // The table comes straight from ViewState, and a null entry makes Copy throw into the
            // catch below.
            DataTable dt = (DataTable)ViewState["SparesRequest"];
            // Copy duplicates the schema and rows, so SpareCopy keeps the display columns that
            // getMailString needs after the removals below.
            DataTable dtMail=dt.Copy();
            ViewState["SpareCopy"] = dtMail;

            string RequestDetails = string.Empty;
            // These removals change the ViewState table itself. Only DeviceID, EquipmentID,
            // ItemsID and TotalQty remain, and the table must be rebuilt before it is used again,
            // which btnSendMail_Click does through controlShowHide("List").
            dt.Columns.Remove("CustomerID");
            dt.Columns.Remove("CustomerName");
            dt.Columns.Remove("DeviceName");
            dt.Columns.Remove("EquipmentName");
            dt.Columns.Remove("ItemNames");
            dt.Columns.Remove("ItemCategory");
            dt.Columns.Remove("Itemcode");
            dt.Columns.Remove("SlNo");
            dt.Columns.Remove("ItemDetails");
            dt.Columns.Remove("Qty");

            if (dt != null)
            {
                using (StringWriter sw = new StringWriter())
                {
                    // WriteXml writes one element named after the table, "Request", per row, with
                    // the four remaining columns as child elements. This XML is the whole payload
                    // of @RequestDetails.
                    dt.WriteXml(sw);
                    RequestDetails = sw.ToString();
                }
            }
            dic.Add("@RequestDetails", RequestDetails);
            dic.Add("@RequestBy", Convert.ToString(ViewState["UserId"]));
            dic.Add("@OrganizationID", Convert.ToString(ViewState["OrganizationID"]));

            // The mail body is built from SpareCopy before the save. An empty pending table still
            // saves and mails an empty outer table.
            string Data=getMailString();
            InventoryMgmtFacade.SaveorUpdateItemType(dic, "rvlf_sp_SaveorupdateSparesRequest");
            // The device and equipment texts are passed to the mail step, but the mail body and
            // subject are built only from the template, the ViewState names and data.
            SendProcessedMail(Data, ddlDevice.SelectedItem.ToString(), ddlEquipment.SelectedItem.ToString());

        }
        catch(Exception ex)
        {
            // The alert shows only the exception message, while Status keeps the full text
            // including the stack trace.
            string falsescript = string.Empty;
            falsescript = "<script> CyrivioCustomAlerts(\"" + HttpUtility.JavaScriptStringEncode(ex.Message.ToString()) + "\");";
            falsescript += "  </script>";
            ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), falsescript, false);
            ViewState["Status"] = ex.ToString();
        }
    }

    /// <summary>
    /// Builds the mail body from ViewState["SpareCopy"]. Each request row produces a header row, a
    /// customer, device and equipment row, and a nested item table. The comma lists are split and
    /// matched by index, and the SlNo count drives the loop, so each other list needs at least that
    /// many entries or an IndexOutOfRangeException follows. Example: SlNo "4,9", Itemcode "A1,B2",
    /// ItemDetails "Bolt,Nut", ItemCategory "Fix,Fix", Qty "3," give rows numbered 1 and 2 with
    /// quantities "3" and "".
    /// </summary>
    private string getMailString()
    {
        string value = "<table border=\"1\" cellpadding=\"2\" cellspacing=\"0\" style=\"width: 600px; color: rgb(0, 102, 153); font-family: Verdana;\">";
        DataTable dtMail=(DataTable)ViewState["SpareCopy"];

               foreach (DataRow dr in dtMail.Rows)
               {
                string customer =Convert.ToString(dr["CustomerName"]);
                string DeviceName=Convert.ToString(dr["DeviceName"]);
                string EquipmentName=Convert.ToString(dr["EquipmentName"]);
                string[] ItemSno=Convert.ToString(dr["SlNo"]).Split(',');
                string[] ItemCode=Convert.ToString(dr["Itemcode"]).Split(',');
                string[] ItemDetails=Convert.ToString(dr["ItemDetails"]).Split(',');
                string[] ItemCategory=Convert.ToString(dr["ItemCategory"]).Split(',');
                string[] Qty=Convert.ToString(dr["Qty"]).Split(',');
                value += "<tr style=\"font-family: Verdana; font-size: 12px; border: solid 1px rgb(0, 102, 153); background-color: #E0E0E0; color: black;\"><td> Customer Name </td> <td> Device Name </td> <td> Equipment Name </td> </tr>";
                // Every value is HTML-encoded here because SendProcessedMail inserts the finished
                // HTML into the template without encoding.
                value += "<tr style=\"font-family:Verdana;color:black;font-size:14px;\"><td>" + HttpUtility.HtmlEncode(customer) + "</td><td>" + HttpUtility.HtmlEncode(DeviceName) + "</td><td>" + HttpUtility.HtmlEncode(EquipmentName) + "</td></tr>";
                value += "<tr><td colspan=\"3\"><table border=\"1\" cellpadding=\"2\" cellspacing=\"0\" style=\"width: 600px; color: rgb(0, 102, 153); font-family: Verdana;\"><thead><tr style=\"font-family: Verdana; font-size: 12px; border: solid 1px rgb(0, 102, 153); background-color: #E0E0E0; color: black;\"><th>S.no</th><th>Item Code</th><th>Item Name</th><th>Item Category</th><th>Qty</th></tr></thead>";
                
                
                    for (int i = 0; i < ItemSno.Length; i++)
                    {
                        // The first cell shows the position i+1, not the stored SlNo value.
                        value += "<tr style=\"font-family:Verdana;color:black;font-size:14px;\"><td>" + Convert.ToString(i+1) + "</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(ItemCode[i])) + "</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(ItemDetails[i])) + "</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(ItemCategory[i])) + "</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(Qty[i])) + "</td></tr>";
                    }
                
                value += "</table></td></tr>";
              }

        // The returned string closes only the outer table; each nested table was closed inside the
        // row loop.
        return value += "</table>";
    }
    
    /// <summary>
    /// Choosing the placeholder clears the image and item grid. Any other choice binds that
    /// equipment's items and, if a pending row exists for the same customer, device and equipment,
    /// restores its quantities and selection. This lets the user reopen a combination already added
    /// and edit it, after which btnAddRequest_Click replaces that row.
    /// </summary>
    protected void ddlEquipment_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ddlEquipment.SelectedIndex == 0)
            {
                imgItemImage.Src = "~/images/empty.png";

                gvAssignedEquipment.DataSource = null;
                gvAssignedEquipment.DataBind();
            }
            else
            {
                BindItemInfo(ddlEquipment.SelectedValue.ToString());
                // The request table must already exist in ViewState; LoadDevice, the customer
                // handler and controlShowHide each install one.
                DataTable dtSpareded = (DataTable)ViewState["SparesRequest"];

                if (dtSpareded.Rows.Count > 0)
                {
                    // The three dropdown values are placed inside single-quoted DataTable.Select
                    // literals; this is the same three-column key that btnAddRequest_Click and
                    // btnGriddelete_Click compare.
                    string sFilterExpression = "CustomerID = '" + Convert.ToString(ddlCustomerID.SelectedValue) + "' and DeviceID='" + Convert.ToString(ddlDevice.SelectedValue) + "' and EquipmentID='" + Convert.ToString(ddlEquipment.SelectedValue) +"'" ;
                    DataRow[] foundRow = dtSpareded.Select(sFilterExpression);

                    if (foundRow.Length>0)
                {
                   DataTable dt=new DataTable();
                       dt= (DataTable)ViewState["ItemDetails"];  
                    
                    foreach (DataRow row in dt.Rows)
                    {
                        string[] value;
                        // TotalQty has the form "ids$qtys". For "12,15$2,1", item 12 gets quantity
                        // 2 and item 15 gets quantity 1. value[1] exists because
                        // btnAddRequest_Click always writes a '$'. The pending row is parsed again
                        // for every item row.
                        String itemValue = Convert.ToString(foundRow[0]["TotalQty"]).Trim();
                        value = itemValue.Split('$');
                        string[] itemselected;
                        string[] itemselectedQty;
                        itemselected = Convert.ToString(value[0]).Split(',');
                        itemselectedQty = Convert.ToString(value[1]).Split(',');
                        // IDs and quantities are matched by position, so the two comma lists must
                        // be the same length.
                        for (int i = 0; i < itemselected.Length; i++)
                        {
                            if (Convert.ToString(row["ItemSNo"])==Convert.ToString(itemselected[i]))
                            {
                                row["TotalQty"] = Convert.ToDecimal(Convert.ToString(itemselectedQty[i]));
                            }
                        }
                        
                        
                    }
                     if (dt != null && dt.Rows.Count > 0)
                    {
                        ViewState["ItemDetails"] = dt;
                    }
                }
                    // ItemsID holds the comma list of selected ItemSNo keys. Without a pending
                    // row, SelectData("") clears any selection left from the previous equipment.
                    if (foundRow.Length > 0)
                    {
                       SelectData(foundRow[0]["ItemsID"].ToString()); 
                    }
                    else
                    {
                        SelectData("");
                    }
                }
                else
                {
                    SelectData("");
                }
            }

        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Exports the request list grid in the format chosen in ASPxCboExport. The concurrent-session
    /// check runs first, and the export cookie is set before the data check. The View column is
    /// hidden during rendering, the composite document is fitted to one page wide, and the stream
    /// is written to the response as SparesList with the matching extension. A format value outside
    /// the five cases writes nothing.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {
        if (CheckConcurrentUsers() == false) { return; }

        Export_SetCookie ES = new Export_SetCookie();
        // Stores a cookie tagged "SparesList" for this user before the export begins.
        ES.SetCookie(ViewState["UserId"].ToString(), "SparesList");

        // With no visible rows, the user gets an alert instead of a file.
        if (gvSpares.VisibleRowCount > 0)
        {
            log.InfoFormat(" <{0}-{1}> <Org:" + ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + ASPxCboExport.SelectedItem.Text + " Exported>", ViewState["UserId"] == null ? "" : ViewState["UserId"].ToString(), ViewState["UserName"] == null ? "" : ViewState["UserName"].ToString());

            if (ASPxCboExport.Value == null)
                return;


            ASPxGridViewExporter1.Landscape = false;
            ASPxGridViewExporter1.LeftMargin = 10;
            ASPxGridViewExporter1.RightMargin = 10;
            ASPxGridViewExporter1.MaxColumnWidth = 200;

            // true hides the View column so it does not appear in the exported document.
            HideColumnsForExport(true);

            var reportTitle = string.Empty;
            var composite = Export_Grid.CompositeDocument(ASPxGridViewExporter1, reportTitle, "Spares Request", false, 10, 10);
            composite.CreateDocument();
            // AutoFitToPagesWidth = 1 scales the whole grid to fit one page across.
            composite.PrintingSystem.PrintingDocument.AutoFitToPagesWidth = 1;

            using (var stream = new MemoryStream())
            {
                switch (ASPxCboExport.Value.ToString())
                {
                    case "pdf":
                        composite.PrintingSystem.ExportToPdf(stream);
                        Export_Grid.WriteToResponse(this.Page, "SparesList", true, "pdf", stream);
                        break;
                    case "xls":
                        composite.PrintingSystem.ExportToXls(stream);
                        Export_Grid.WriteToResponse(this.Page, "SparesList", true, "xls", stream);
                        break;
                    case "xlsx":
                        composite.PrintingSystem.ExportToXlsx(stream);
                        Export_Grid.WriteToResponse(this.Page, "SparesList", true, "xlsx", stream);
                        break;
                    case "rtf":
                        composite.PrintingSystem.ExportToRtf(stream);
                        Export_Grid.WriteToResponse(this.Page, "SparesList", true, "rtf", stream);
                        break;
                    case "csv":
                        composite.PrintingSystem.ExportToCsv(stream);
                        Export_Grid.WriteToResponse(this.Page, "SparesList", true, "csv", stream);
                        break;

                }
            }

            // The View column is shown again after the stream is written, so the page grid keeps
            // it.
            HideColumnsForExport(false);

            // Non-admin users have privileges applied again. For users without the customer
            // dropdown this reloads devices and empties the pending request table.
            // Convert.ToBoolean parses the stored "True" or "False" text.
            if (Convert.ToBoolean(ViewState["IsTalmelinAdmin"]) != true)
                ImplementUserPrivileges();
        }

        else
        {
            DisplayMessage(btnExport, "No data to be exported");
        }
    }

    /// <summary>
    /// true hides the View column and false shows it again, whatever the parameter name suggests.
    /// </summary>
    private void HideColumnsForExport(bool show)
    {
        gvSpares.Columns["View"].Visible = !show;
    }

    /// <summary>
    /// Shows Message, followed by " !", through the client alert helper. The message is placed
    /// inside a single-quoted script literal. The fixed key "alertuser" means a second registration
    /// with the same key and page type in one request is ignored.
    /// </summary>
    public void DisplayMessage(Control btnControl, string Message)
    {
        string falsescript = "<script> CyrivioCustomAlerts('" + Message + " !') </script>";
        ScriptManager.RegisterStartupScript(btnControl, this.GetType(), "alertuser", falsescript, false);
    }

    /// <summary>
    /// Returns false and signs the user out when this page's session is no longer the one recorded
    /// for the user. The application cache, keyed by the upper-cased user ID, holds a
    /// comma-separated string whose first part is the active session ID; for "abc,x" that is "abc".
    /// An empty entry redirects to login at once, while a different session ID redirects through a
    /// startup script. A missing UserId in ViewState passes the check.
    /// </summary>
    private bool CheckConcurrentUsers()
    {
        if (ViewState["UserId"] != null)
        {
            string currentUserSessionID = Convert.ToString(Cache[ViewState["UserId"].ToString().ToUpper()]);
            if (currentUserSessionID == null || currentUserSessionID == string.Empty)
            {
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                return false;
            }
            string[] TokenSplitValue = currentUserSessionID.Split(',');
            string currentSessionId = TokenSplitValue[0].ToString();
            // ViewState["SessionId"] is trimmed before the comparison, and the cached part is
            // compared as stored.
            if (ViewState["SessionId"].ToString().Trim() != currentSessionId)
            {
                FormsAuthentication.SignOut();
                string falsescript = "<script language='javascript' type='text/javascript'>";
                falsescript += "location.href='../Login.aspx';";
                falsescript += " </script>";
                ScriptManager.RegisterStartupScript(this, this.GetType(), "errorScript", falsescript, false);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// For data cells in the "Item List" column, the exported text becomes the ItemList value with
    /// tildes removed. The second assignment starts again from the raw value. Because removing
    /// every single "~" also removes any "~~", the result is ItemList with all tildes stripped.
    /// </summary>
    protected void ASPxGridViewExporter1_RenderBrick(object sender, ASPxGridViewExportRenderingEventArgs e)
    {
        if (e.RowType == GridViewRowType.Data && (e.Column != null && e.Column.Caption == "Item List"))
        {
            e.Text = e.GetValue("ItemList").ToString().Replace("~~", "");
            e.Text = e.GetValue("ItemList").ToString().Replace("~", "");
        }
    }

    protected void gvSpares_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
       
    }

    protected void gvSpares_DataBinding(object sender, EventArgs e)
    {
      
       
    }

    /// <summary>
    /// Opens a saved request read-only. The button's CommandArgument is the request ID, and its
    /// rows are loaded with tag "M". Renaming the table to "Request" matches the name used by the
    /// pending table. The rows replace ViewState["SparesRequest"], and "View" mode does not rebuild
    /// that table, so they stay in place. When no rows come back, nothing changes.
    /// </summary>
    protected void ibView_Click(object sender, EventArgs e)
    {

        try
        {
            LinkButton ibView = (LinkButton)sender;

            string requestID = ibView.CommandArgument;

            DataSet myGridData = new DataSet();

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("@tag", "M");

            dic.Add("@OrganizationID", ViewState["OrganizationID"] == null ? "0" : ViewState["OrganizationID"].ToString());
            dic.Add("@bigUserId", ViewState["UserId"] == null ? "0" : ViewState["UserId"].ToString());
            dic.Add("@RequestID", requestID);
            myGridData = InventoryMgmtFacade.GetSparesDetails(dic);

            if (myGridData.Tables[0].Rows.Count > 0)
            {
                myGridData.Tables[0].TableName = "Request";
                gvSparesRequest.DataSource = myGridData.Tables[0];
                gvSparesRequest.DataBind();

                ViewState["SparesRequest"] = myGridData.Tables[0];
                controlShowHide("View");
                  
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    protected void btnUpdateItem_Click(object sender, EventArgs e)
    {
       

    }

    /// <summary>
    /// Switches between three modes. "Add" shows the entry panel with editable dropdowns and a
    /// cleared item grid. "List" shows the saved requests and reloads them. "View" shows the entry
    /// panel read-only, with the add controls and the Delete column hidden. Any mode other than
    /// "View" also installs an empty 14-column request table and clears the request grid, which
    /// drops pending rows. An unknown mode string skips the three branches but still resets that
    /// table.
    /// </summary>
    private void controlShowHide(string AddEdit)
    {
        try
        {
            if (AddEdit == "Add")
            {
                pnlSparesInfo.Visible = true;
                pnlSparesList.Visible = false;
                btnSparesRequest.Visible = false;
                btnSendMail.Visible = true;

                // The add view starts with no items selected, device and equipment at their
                // placeholders, and an empty equipment list until a device is chosen.
                gvAssignedEquipment.Selection.UnselectAll();
                ddlDevice.SelectedIndex = 0;
                ddlEquipment.SelectedIndex = 0;
                ddlEquipment.DataSource = null;
                ddlEquipment.DataBind();
                imgItemImage.Src="~/images/empty.png";

                gvAssignedEquipment.DataSource = null;
                gvAssignedEquipment.DataBind();

                ddlDevice.Enabled = true;
                ddlEquipment.Enabled = true;
                ddlCustomerID.Enabled = true;
                gvAssignedEquipment.Enabled = true;
                btnAddRequest.Visible = true;
                divAddSpares.Style.Add("display", "");
                divSparesGrid.Attributes.Add("class", "col-md-6");
                // Delete is shown only while building a request; "View" hides it so a saved
                // request cannot be edited from the grid.
                gvSparesRequest.Columns["Delete"].Visible = true;
                hdnAddItem.Value = "0";
                ddlCustomerID.Focus();
            }
            else if (AddEdit == "List")
            {
                // The customer dropdown returns to its placeholder here, but its device list is
                // not reloaded at this point.
                pnlSparesInfo.Visible = false;
                pnlSparesList.Visible = true;
                btnSparesRequest.Visible = true;
                btnSendMail.Visible = true;

                gvAssignedEquipment.Selection.UnselectAll();
                ddlDevice.SelectedIndex = 0;
                ddlCustomerID.SelectedIndex = 0;
                ddlEquipment.SelectedIndex = 0;
                ddlEquipment.DataSource = null;
                ddlEquipment.DataBind();

                gvAssignedEquipment.DataSource = null;
                gvAssignedEquipment.DataBind();
                ddlDevice.Enabled = true;
                ddlEquipment.Enabled = true;
                ddlCustomerID.Enabled = true;
                gvAssignedEquipment.Enabled = true;
                LoadSpares();
                gvSparesRequest.Columns["Delete"].Visible = true;
                hdnAddItem.Value = "0";
                
                    
            }
            else if (AddEdit == "View")
            {
                // The dropdowns are disabled rather than cleared, so they keep their current
                // selections while the saved rows are shown.
                pnlSparesInfo.Visible = true;
                pnlSparesList.Visible = false;
                btnSparesRequest.Visible = false;
                btnSendMail.Visible = false;

               
                ddlDevice.Enabled = false;
                ddlEquipment.Enabled = false;
                ddlCustomerID.Enabled = false;
                diveqImage.Style.Remove("display");
                diveqImage.Style.Add("display","");
                btnAddRequest.Visible = false;
                divAddSpares.Style.Add("display", "none");
                divSparesGrid.Attributes.Add("class", "col-md-12");
                gvSparesRequest.Columns["Delete"].Visible = false;
                hdnAddItem.Value = "0";
            }

            // "View" must keep the table that ibView_Click has just stored, so only the other
            // modes rebuild it.
            if (AddEdit!="View")
            {
                DataTable dtreq = new DataTable();
                dtreq.TableName = "Request";
                dtreq.Columns.Add("CustomerID", typeof(string));
                dtreq.Columns.Add("DeviceID", typeof(string));
                dtreq.Columns.Add("EquipmentID", typeof(string));
                dtreq.Columns.Add("ItemsID", typeof(string));
                dtreq.Columns.Add("CustomerName", typeof(string));
                dtreq.Columns.Add("DeviceName", typeof(string));
                dtreq.Columns.Add("EquipmentName", typeof(string));
                dtreq.Columns.Add("ItemNames", typeof(string));
                dtreq.Columns.Add("ItemCategory", typeof(string));
                dtreq.Columns.Add("Itemcode", typeof(string));
                dtreq.Columns.Add("SlNo", typeof(string));
                dtreq.Columns.Add("ItemDetails", typeof(string));
                dtreq.Columns.Add("TotalQty", typeof(string));
                dtreq.Columns.Add("Qty", typeof(string));
                ViewState["SparesRequest"] = dtreq;

                gvSparesRequest.DataSource = null;
                gvSparesRequest.DataBind();
                hdnAddItem.Value = "0";
            }

        }
        catch (Exception)
        {
            throw;
        }
        
    }

    /// <summary>
    /// Loads the request list (tag "S") and the mail recipient details. Table 0 is bound to
    /// gvSpares and also stored in Session["SparesDetails"] when it has rows. With no rows, the
    /// grid is not rebound and keeps any earlier data. Table 1's first row supplies the email
    /// address, display name and title that SendProcessedMail uses, and all three become empty
    /// strings without it. Page_Load calls this on every request.
    /// </summary>
    private void LoadSpares()
    {
        try
        {
            DataSet myGridData = new DataSet();

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("@tag", "S");
            dic.Add("@OrganizationID", ViewState["OrganizationID"] == null ? "0" : ViewState["OrganizationID"].ToString());
            dic.Add("@bigUserId", ViewState["UserId"] == null ? "0" : ViewState["UserId"].ToString());
            myGridData = InventoryMgmtFacade.GetSparesDetails(dic);

            if (myGridData.Tables[0].Rows.Count > 0)
            {
                Session["SparesDetails"] = myGridData.Tables[0];
                gvSpares.DataSource = myGridData.Tables[0];
                gvSpares.DataBind();
            }

            // An empty recipient email makes the later mail fail when the address is added, and
            // TriggerMail only logs that failure.
            if (myGridData.Tables[1].Rows.Count > 0)
            {
                ViewState["SparesUserMailID"] =myGridData.Tables[1].Rows[0]["Email"].ToString();
                ViewState["SparesUserName"] = myGridData.Tables[1].Rows[0]["DisplayName"].ToString();
                ViewState["SparesTitleName"] = myGridData.Tables[1].Rows[0]["TitleName"].ToString();
            }
            else
            {
                ViewState["SparesUserMailID"] =string.Empty;
                ViewState["SparesUserName"] =string.Empty;
                ViewState["SparesTitleName"] = string.Empty;
            }

        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Opens the add view, which resets the pending request table and the selectors.
    /// </summary>
    protected void btnSparesRequest_Click(object sender, EventArgs e)
    {
        controlShowHide("Add");
    }

    /// <summary>
    /// Replaces the item grid's selection with the comma-separated keys in str. Empty entries are
    /// removed, so ",12,,15" selects keys 12 and 15, and "" just clears the selection. A null
    /// argument leaves the selection untouched.
    /// </summary>
    private void SelectData(string str)
    {
        // BeginUpdate batches the unselect and select calls into one grid update, and the finally
        // block makes sure EndUpdate runs even if a key lookup throws.
        gvAssignedEquipment.BeginUpdate();
        try
        {
            if (str != null)
            {
                string data = str.ToString();
                string[] parts = data.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                gvAssignedEquipment.Selection.UnselectAll();
                for (int i = 0; i <= parts.Length - 1; i++)
                {
                    gvAssignedEquipment.Selection.SetSelectionByKey(parts[i], true);
                }
            }

        }
        finally
        {
            gvAssignedEquipment.EndUpdate();
        }
    }

    /// <summary>
    /// Fills the mail template read from ~/EmailTemplates/SparesRequest2.html and sends it to the
    /// recipient loaded by LoadSpares. &lt;#processedby#&gt; becomes the sender's title and name,
    /// for example "Mr" and "User" give "Mr. User", and &lt;#user#&gt; becomes the recipient's
    /// title and name, both HTML-encoded. &lt;#data#&gt; receives the table HTML unencoded, since
    /// getMailString has already encoded its cells. The subject ends with the current server time.
    /// </summary>
    private void SendProcessedMail(string data,string DeviceName,string Equipmentname)
    {
        string strSubscriberEmailTemplate = "";

        using (StreamReader srSubscriberEmailtemplate = new StreamReader(Server.MapPath("~/EmailTemplates/SparesRequest2.html")))
        {
            strSubscriberEmailTemplate = srSubscriberEmailtemplate.ReadToEnd();
            strSubscriberEmailTemplate = strSubscriberEmailTemplate.Replace("<#processedby#>", HttpUtility.HtmlEncode(Convert.ToString(ViewState["TitleName"]) + ". " + Convert.ToString(ViewState["UserName"])));

            strSubscriberEmailTemplate = strSubscriberEmailTemplate.Replace("<#user#>", HttpUtility.HtmlEncode(Convert.ToString(ViewState["SparesTitleName"]) + ". " + Convert.ToString(ViewState["SparesUserName"])));

            strSubscriberEmailTemplate = strSubscriberEmailTemplate.Replace("<#data#>", data);

            // The time format "dd-MMM-yyyy HH:mm:ss tt" puts an AM/PM designator after a 24-hour
            // hour.
            TriggerMail(strSubscriberEmailTemplate, "LORVEBEX Group | Spares Request | " + Convert.ToString(DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss tt")) + "", Convert.ToString(ViewState["SparesUserMailID"]), "");

        }
    }

    /// <summary>
    /// Sends an HTML mail through the SMTP server, port, credentials and sender address read from
    /// appSettings. Any failure, including a missing setting, a bad port or an empty recipient, is
    /// caught and logged with desc, so callers cannot detect that the send failed.
    /// </summary>
    private void TriggerMail(string bodyContent, string subject, string toAddresses, string desc)
    {
        try
        {
            client = new SmtpClient(ConfigurationManager.AppSettings["ExchangeServer"], Convert.ToInt32(ConfigurationManager.AppSettings["PortForEmail"].ToString()));
            client.Credentials = new NetworkCredential(ConfigurationManager.AppSettings["LoginCredentialUserName"].ToString(),
                                                        ConfigurationManager.AppSettings["LoginCredentialPassword"].ToString());
            MailMessage mail = new MailMessage();
            mail.Body = bodyContent;
            mail.IsBodyHtml = true;
            mail.Subject = subject;
            mail.From = new MailAddress(ConfigurationManager.AppSettings["DefaultFromAddress"].ToString());
            // MailAddressCollection.Add accepts a comma-separated list, so toAddresses may name
            // several recipients.
            mail.To.Add(toAddresses);
            client.Send(mail);
            
            mail = null;
        }
        catch (Exception ex)
        {
            log.Error("Error in emailing " + desc + " " + ex.Message);
        }
    }

    /// <summary>
    /// Gives each request-grid Delete link a client confirmation. The button's UniqueID is passed
    /// to the confirm helper, and the trailing "return false" stops the link from posting back on
    /// the first click.
    /// </summary>
    protected void gvSparesRequest_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            // A null column searches the whole row for the template control, and rows without the
            // button, such as non-data rows, are skipped.
            LinkButton btnDelete = gvSparesRequest.FindRowCellTemplateControl(e.VisibleIndex, null, "btnGriddelete") as LinkButton;

            if (btnDelete != null)
            {
                btnDelete.OnClientClick = "CyrivioConfirm('" + btnDelete.UniqueID + "','Do you want to delete this request ?'); return false;";
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    protected void gvSparesRequest_AfterPerformCallback(object sender, ASPxGridViewAfterPerformCallbackEventArgs e)
    {
        
    }

    /// <summary>
    /// Turns the current item selection into a pending request row. Every list is read from the
    /// same grid selection, so entry i of each list belongs to the same item. Page_Load has already
    /// run BindItemInfo and BindServices on this postback, which write typed quantities into the
    /// TotalQty column of the bound table. A row with the same customer, device and equipment is
    /// updated in place; otherwise a new row is added. Either way the device is reset and the
    /// cascade clears equipment and items for the next pick.
    /// </summary>
    protected void btnAddRequest_Click(object sender, EventArgs e)
    {
        try
        {
            DataTable dtreq = (DataTable)ViewState["SparesRequest"];
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string Items = string.Empty;

            // ItemSNo values become ItemsID, the keys that SelectData later selects again.
            var checkedItems = this.gvAssignedEquipment.GetSelectedFieldValues("ItemSNo");
            string strname = string.Join(",", checkedItems.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());

            var checkeditemnames = this.gvAssignedEquipment.GetSelectedFieldValues("ItemName");

            string checkedItemDetails = string.Join(",", checkeditemnames.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());

            var checkedCategory = this.gvAssignedEquipment.GetSelectedFieldValues("ItemCategoryName");
            string strcheckedCategory = string.Join(",", checkedCategory.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());

            var checkedcode = this.gvAssignedEquipment.GetSelectedFieldValues("Itemcode");
            string strcheckedcode = string.Join(",", checkedcode.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());

            var checkedSlno = this.gvAssignedEquipment.GetSelectedFieldValues("SlNo");
            string strcheckedSlno = string.Join(",", checkedSlno.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());

            var checkedImage = this.gvAssignedEquipment.GetSelectedFieldValues("ItemImage");
            string strcheckedImage = string.Join(",", checkedImage.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());

            var checkedqty1 = this.gvAssignedEquipment.GetSelectedFieldValues("TotalQty");
            string strcheckedqty1 = string.Join(",", checkedqty1.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());

            string strcheckedqty = string.Empty;

            // BindServices runs again here, rereading the visible quantity boxes into
            // ViewState["ItemDetails"].
            BindServices();
            

            // An empty selection produces an alert and adds nothing.
            if (strname == "")
            {
                string falsescript = "<script> CyrivioCustomAlerts('Please choose the item(s).') </script>";
                ScriptManager.RegisterStartupScript(btnAddRequest, this.GetType(), "alertuser", falsescript, false);
                return;
            }

            string ImageTag=string.Empty;
            ImageTag= "<table class=\"table table-responsive table-bordered\"><thead><tr><td>Item Name</td><td>Image</td><td>Qty</td></tr></thead><tbody>";
            for (int i = 0; i < checkeditemnames.Count; i++)
            {
                // Each item gets a row with its name, a 100×100 image from the base64 ItemImage,
                // and its quantity, or "1" when the quantity is empty. This HTML is stored in
                // ItemNames for the request grid to display.
                ImageTag += "<tr><td>" + HttpUtility.HtmlEncode(Convert.ToString(checkeditemnames[i])) + "</td><td><img runat=\"server\" src='data:image/png;base64," + HttpUtility.HtmlEncode(Convert.ToString(checkedImage[i])) + "' width=\"100\" height=\"100\" /></td><td>" + HttpUtility.HtmlEncode(Convert.ToString(checkedqty1[i])==string.Empty?"1":Convert.ToString(checkedqty1[i])) + "</td></tr>";
                string spath=Convert.ToString(checkeditemnames[i]);    
            }
          
             ImageTag+="</tbody></table>";

            // Builds "ids$qtys". Selected IDs "12,15" with quantities "2,1" give "12,15$2,1", the
            // form ddlEquipment_SelectedIndexChanged parses. An empty quantity leaves an empty
            // slot, for example "12,15$2,".
            strcheckedqty = strname + "$" + strcheckedqty1;

            foreach (DataRow dr in dtreq.Rows)
            {
                // In this update branch, CustomerName, DeviceName and EquipmentName keep the
                // values from when the row was first added.
                if (Convert.ToString(dr["CustomerID"]) == Convert.ToString(ddlCustomerID.SelectedValue) && Convert.ToString(dr["DeviceID"]) == Convert.ToString(ddlDevice.SelectedValue) && Convert.ToString(dr["EquipmentID"]) == Convert.ToString(ddlEquipment.SelectedValue))
                {
                    // Only the item columns are refreshed, and hdnAddItem is not changed in this
                    // branch.
                    dr["ItemNames"] = ImageTag;
                    dr["ItemDetails"] = checkedItemDetails;
                    dr["ItemsID"] = strname;
                    dr["ItemCategory"] = strcheckedCategory;
                    dr["Itemcode"] = strcheckedcode;
                    dr["SlNo"] = strcheckedSlno;
                    dr["TotalQty"] =strcheckedqty;
                    dr["Qty"] = strcheckedqty1;

                    ViewState["SparesRequest"] = dtreq;
                    gvSparesRequest.DataSource = dtreq;
                    gvSparesRequest.DataBind();

                    // Resetting the device and calling the cascade clears equipment and items, so
                    // the user starts the next combination from a clean state.
                    ddlDevice.SelectedIndex = 0;
                    ddlDevice_SelectedIndexChanged(null, null);
                        return;
                }
            }


            // The new row uses the same customer rule as ImplementUserPrivileges. Users with a
            // marker take the customer from the dropdown, and others take the login row's ID
            // together with the name last cached by LoadAssignedEquipment.
            DataRow dtrow = dtreq.NewRow();

            if (Convert.ToString(Session["LastName"]).ToLower().Contains("lorvebex") || Convert.ToString(Session["LastName"]).ToLower().Contains("cyrivio"))
            {
                dtrow["CustomerID"] = Convert.ToString(ddlCustomerID.SelectedValue);
                dtrow["CustomerName"] = Convert.ToString(ddlCustomerID.SelectedItem); 
            }
            else
            {
                dtrow["CustomerID"] = Convert.ToString(ViewState["CustomerID"]);
                dtrow["CustomerName"] = Convert.ToString(ViewState["CustomerName"]);
            }

            
            // Device and equipment names come from the selected items' display text, and the IDs
            // come from their values.
            dtrow["DeviceID"] = Convert.ToString(ddlDevice.SelectedValue);
            dtrow["EquipmentID"] = Convert.ToString(ddlEquipment.SelectedValue);
            dtrow["ItemsID"] = strname;
            dtrow["DeviceName"] = Convert.ToString(ddlDevice.SelectedItem);
            dtrow["EquipmentName"] = Convert.ToString(ddlEquipment.SelectedItem);
            dtrow["ItemNames"] = ImageTag;
            dtrow["ItemCategory"]=strcheckedCategory;
            dtrow["Itemcode"]=strcheckedcode;
            dtrow["SlNo"] = strcheckedSlno;
            dtrow["ItemDetails"] = checkedItemDetails;
            dtrow["TotalQty"] = strcheckedqty;
            dtrow["Qty"] = strcheckedqty1;
            
            dtreq.Rows.Add(dtrow);
            
            ViewState["SparesRequest"] = dtreq;
            gvSparesRequest.DataSource = dtreq;
            gvSparesRequest.DataBind();

            // Set to "1" only when a new row is added; every view change resets it to "0".
            hdnAddItem.Value="1";
            ddlDevice.SelectedIndex = 0;
            ddlDevice_SelectedIndexChanged(null, null);
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Removes the pending row whose key matches the button's CommandArgument,
    /// "customerID,deviceID,equipmentID", for example "7,BX1,3". Fewer than three comma parts
    /// throws an IndexOutOfRangeException, which is rethrown. Only the first matching row is
    /// removed.
    /// </summary>
    protected void btnGriddelete_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton ibView = (LinkButton)sender;

            string itemVal = ibView.CommandArgument.ToString();

            string[] value;
               value = itemVal.Split(',');

            DataTable dt = (DataTable)ViewState["SparesRequest"];
            if (value.Length > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (Convert.ToString(dr["CustomerID"]) == Convert.ToString(value[0])
                        && Convert.ToString(dr["DeviceID"]) == Convert.ToString(value[1]) && Convert.ToString(dr["EquipmentID"]) == Convert.ToString(value[2]))
                    {
                        // Removing a row while enumerating the collection would make the next
                        // iteration throw, so the loop breaks straight after the removal.
                        // AcceptChanges makes the removal final before the table is stored and
                        // rebound.
                        dt.Rows.Remove(dr);
                        dt.AcceptChanges(); 
                        ViewState["SparesRequest"] = dt;
                        gvSparesRequest.DataSource = dt;
                        gvSparesRequest.DataBind();
                        break;
                    }
                }
            }

        }
        catch(Exception)
        {
            throw;
        }
    }

    #endregion
}
