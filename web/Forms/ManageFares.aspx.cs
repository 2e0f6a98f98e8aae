/*
 * Page for listing and editing fare details per trip for a chosen fleet and vehicle, with export
 * of the listed rows. Page_Load first checks the referer or export cookie, the session and the
 * concurrent-login cache. On the first load it copies the user's identity into ViewState, then
 * binds fleets, which cascades into vehicles and the fare grid. Every facade call reads
 * OrganizationID and UserId from ViewState, so LoadLoginDetailsInViewState must run before any
 * binding. The Edit link loads one trip into the update panel. The update and cancel buttons
 * switch back to the list panels and rebind through the fleet handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web;
using System.Resources;
using System.Reflection;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using System.IO;
using System.Diagnostics;
using BusinessFacade;
using System.Data.OleDb;


public partial class Forms_ManageFares : System.Web.UI.Page 
{
/// <summary>
/// Receives user actions and timings; every message is prefixed with the user id and name, the
/// organization name and the tag from the logger below.
/// </summary>
private static readonly log4net.ILog log = log4net.LogManager.GetLogger("FormLog");
/// <summary>
/// Receives the messages of caught exceptions, in the same prefixed format as the form log.
/// </summary>
private static readonly log4net.ILog Errorlog = log4net.LogManager.GetLogger("ErrorLog");
/// <summary>
/// Named after the page type, but only its Name is used, as a tag inside messages written to the
/// other two loggers.
/// </summary>
protected static readonly log4net.ILog logging = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

/// <summary>
/// Created per request by SetCaptions, and only when the session holds a resource file name;
/// otherwise it stays null for the whole request.
/// </summary>
private ResourceManager resourceManager;

/// <summary>
/// Runs a four-way guard (missing referer, expired session, logout flag, normal request) before any
/// binding happens.
/// </summary>
protected void Page_Load(object sender, EventArgs e)
{
  // A request without a referer passes only if the CheckExport cookie's PageName decrypts to
  // "FareDetails", the same value btnExport_Click hands to Export_SetCookie. The decrypt runs only
  // when the cookie exists, because || short-circuits.
  if(Request.ServerVariables["HTTP_REFERER"] == null && (Request.Cookies["CheckExport"] == null || ConfigurationFacade.Decrypt(Request.Cookies["CheckExport"]["PageName"].ToString()) != "FareDetails"))
	{
		// On a first request ViewState is still empty, so the user id and name are logged as empty
		// strings here.
		log.InfoFormat (" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <HTTP_REFERER is NULL>",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
		Session.Clear();
		FormsAuthentication.SignOut();
		FormsAuthentication.RedirectToLoginPage("Logout=true");
		Response.Redirect("~/Login.aspx?Logout=true");
	}
 else if (Session["UserGroupPrivileges"] == null)
        {
            // A missing UserGroupPrivileges entry is treated as an expired session, so the session
            // is abandoned and the user is signed out.
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Session has been expired>",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
            Session.Abandon();
            FormsAuthentication.SignOut();
            Response.Redirect("~/Login.aspx?Logout=false");

        }
        else if (hdnLogout != null && !string.IsNullOrEmpty(hdnLogout.Value))
       {
           // When the logout flag is set, it is only cleared; captions, binding and the
           // concurrency check are all skipped for this request.
           hdnLogout.Value = string.Empty;
       }
          
          else
          
          { 
            // Runs on postbacks too, because resourceManager is a per-request field that
            // CheckConcurrentUsers and DisplayMessage read later in the same request.
            SetCaptions(); //..Set Field Captions       
            if (!Page.IsPostBack)
            {
				// Read back below to log the total time of the first load.
				ViewState["tmpStartTime"] = DateTime.Now.ToString();
                Session["ModuleID"] = "12";

                ibtnSearch.Visible = true;

            
                mFromDate.Visible = false;
                mToDate.Visible = false;
                mVehicle.Visible = false;
                imgFleetIcon.Visible = true;
                imgVehicleIcon.Visible = true;
                imgInterval.Visible = true;
                Image1.Visible = true;

                // Must run before SetDateTxtBox and BindFleets, because the fleet and grid queries
                // take OrganizationID and UserId from ViewState.
                LoadLoginDetailsInViewState();
                SetDateTxtBox();
                //....Bind Fleet
                BindFleets();
            }
            // Rebinds the grid on every request. On the first load this is a second bind after the
            // BindFleets cascade. On postbacks, change and click handlers run after Page_Load and
            // may bind again with the new selection.
            BindManualEntryDetails();
			
		  // The flag is stored as a string; Convert.ToBoolean parses "True" or "False", and a
		  // missing value gives false.
		  if(!Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]))
		     {
                 ImplementUserPrivileges();
             }     
            // Returning here also skips the HidePopUp registration and the timing log below.
            if (CheckConcurrentUsers() == false)
                return;         
        }


        //..Window refresh pop up close       
        ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);
		// Only the first load is timed, from the start time stored in ViewState to now.
		if(!Page.IsPostBack)
	     {
				log.InfoFormat (" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Page Load Total Time:" + ConfigurationFacade.CalculateTimeDiff(this.ViewState["tmpStartTime"].ToString() , DateTime.Now.ToString()) + ">",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
	     }
}

#region User Defined Functions:
/// <summary>
/// Non-admin users take their details from the session DataTable; admins reload them through the
/// facade, keyed by the session id. Only the first row is read. With no rows the ViewState keys
/// stay unset, and BindFleets falls back to "0" for them.
/// </summary>
public void LoadLoginDetailsInViewState()
    {
        if (Session["LoginDetails"] != null)
        {
            DataTable dtUserInfo = new DataTable();
            
            if (!Convert.ToBoolean(Session["IsTalmelinAdmin"]))
            {
                dtUserInfo = Session["LoginDetails"] as DataTable;
            }
            else
                ConfigurationFacade.LoadLoginDetails(Session.SessionID, ref dtUserInfo);           

            if (dtUserInfo.Rows.Count > 0)
            {
                //..Load User Details into View State
                this.ViewState["UserId"] = dtUserInfo.Rows[0]["UserId"].ToString();
                this.ViewState["UserName"] = dtUserInfo.Rows[0]["UserName"].ToString();
                this.ViewState["OrganizationID"] = dtUserInfo.Rows[0]["OrgId"].ToString();
                this.ViewState["OrganizationName"] = dtUserInfo.Rows[0]["OrganizationName"].ToString();
                this.ViewState["IsTalmelinAdmin"] = dtUserInfo.Rows[0]["IsTalmelinAdmin"].ToString();
                // Compared by CheckConcurrentUsers with the session id held in the application
                // cache.
                this.ViewState["SessionId"] = dtUserInfo.Rows[0]["SessionId"].ToString();
                this.ViewState["UserGroupId"] = dtUserInfo.Rows[0]["UserGroupId"].ToString();
                this.ViewState["Fuel"] = dtUserInfo.Rows[0]["Fuel"].ToString();
                // Decides the unit labels across the page: "0" shows "MIs" and any other value
                // shows "Kms".
                this.ViewState["Distance"] = dtUserInfo.Rows[0]["Distance"].ToString();
            }
    
        }
        else
        {
            // With no login details in the session, the session is ended and the browser is sent
            // to the login page.
            Session.Abandon();
            FormsAuthentication.SignOut();
            Response.Redirect("~/Login.aspx?Logout=false");

        }

    }

    /// <summary>
    /// Loads resources from App_GlobalResources using the base name in the session. A new Guid key
    /// per call keeps each script include a separate registration. Without a resource name,
    /// captions are left as they are and the fixed validation script path is used.
    /// </summary>
    private void SetCaptions()
    {
        if (Session["ResourceFileName"] != null)
        {
            resourceManager = new ResourceManager(Session["ResourceFileName"].ToString(), System.Reflection.Assembly.Load("App_GlobalResources"));

            lblConfigurationSetupCaption.Text = resourceManager.GetString("Caption_Configuration");           
            lblHomeCaption.Text = resourceManager.GetString("Caption_Home");

            ClientScript.RegisterClientScriptInclude(Guid.NewGuid().ToString(), resourceManager.GetString("JS_FormValidation"));
        }
        else
        {
            ClientScript.RegisterClientScriptInclude(Guid.NewGuid().ToString(), "../js/FormValidations.js");
        }

    }

    void ImplementUserPrivileges()
    {
    }


    /// <summary>
    /// The cache entry is keyed by the upper-cased user id and holds a comma-separated string whose
    /// first field is a session id. A matching ViewState SessionId returns true; for example, a
    /// cache value "abc,..." with SessionId "abc" passes. A missing entry or a different session id
    /// signs the user out and returns false. With no UserId in ViewState the method returns true.
    /// </summary>
    private bool CheckConcurrentUsers()
    {
        //..Check Concurrent User

        if (this.ViewState["UserId"] != null)
        {
            string UserInfoCache = Convert.ToString(Cache[this.ViewState["UserId"].ToString().ToUpper()]);
            // Convert.ToString turns a missing cache entry into an empty string, so the empty test
            // is what catches it.
            if (UserInfoCache == null || UserInfoCache == string.Empty)
            {
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                return false;
            }

            string[] SessionInfo = UserInfoCache.Split(',');
            string SessionID = SessionInfo[0].ToString();
            // Only the ViewState side is trimmed before the comparison.
            if (this.ViewState["SessionId"].ToString().Trim() != SessionID)
            {
                FormsAuthentication.SignOut();
                string strScript = "<script language='javascript' type='text/javascript'>";
                // Without a resource manager the script only redirects, without showing an alert.
                if (resourceManager != null)
                    strScript = strScript + "CyrivioCustomAlerts('" + resourceManager.GetString("Alert_Session_Closed") + "');";
                strScript += "location.href='../Login.aspx';";
                strScript += " </script>";
                // The fixed key "errorScript" means repeated registrations in one request emit the
                // script once.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "errorScript", strScript, false);
                return false;

            }
        }

        return true;

    }



    #endregion

    #region Fleet Based Binding

    /// <summary>
    /// Queries vendors with vendor id "0" for the current organization and user, selects the first
    /// entry, and then calls the fleet handler directly. Calling it directly fills the vehicle list
    /// and the grid on the first load without waiting for a postback.
    /// </summary>
    private void BindFleets()
    {
        DataSet dsVendorInfo = new DataSet();
        Dictionary<string, string> paramValues = new Dictionary<string, string>();
        paramValues.Add("@Vendorid", "0");
        paramValues.Add("@bigOrganizationId", this.ViewState["OrganizationID"] == null ? "0" : this.ViewState["OrganizationID"].ToString());
        paramValues.Add("@bigUserId", this.ViewState["UserId"] == null ? "0" : this.ViewState["UserId"].ToString());
        dsVendorInfo = ConfigurationFacade.GetVendorInfo(paramValues);

        // Tables[0] is read without a table-count check; an empty result leaves only the "- Select
        // -" placeholder, whose value is that same text.
        if (dsVendorInfo.Tables[0].Rows.Count > 0)
        {

            ddlFleet.DataValueField = "Vendorid";
            ddlFleet.DataTextField = "VendorName";
            ddlFleet.DataSource = dsVendorInfo;
            ddlFleet.DataBind();
        }
        else
        {
            ddlFleet.Items.Insert(0, "- Select -");
        }

        ddlFleet.SelectedIndex =0;
        //..Load Vehicles
        ddlVehicle.Items.Insert(0, "- Select -");
        ddlFleet_SelectedIndexChanged(ddlFleet, new EventArgs());
    }
    #endregion


 #region Bind Manual Entry
    /// <summary>
    /// Does nothing unless ddlVehicle.AutoPostBack is true. It builds the filter from the fleet,
    /// the date boxes and the vehicle, and maps placeholders and empty text to null. If no vehicle
    /// item is selected, no query runs and the grid keeps its previous data. Exceptions are logged
    /// and swallowed.
    /// </summary>
    public void BindManualEntryDetails()
    {
        try
        {
            if (ddlVehicle.AutoPostBack == true)
            {

                DataSet dsModelDriver = new DataSet();
                Dictionary<string, string> paramValues = new Dictionary<string, string>();
                // A placeholder inserted as a plain string has the same text and value, so
                // comparing SelectedValue to "- Select -" detects it.
                paramValues.Add("@VendorID", ddlFleet.SelectedValue == "- Select -" ? null : ddlFleet.SelectedValue);
                paramValues.Add("@bigOrganizationId", this.ViewState["OrganizationID"].ToString());
                // The dates go to the facade as the dd-MMM-yyyy text written by SetDateTxtBox, or
                // as typed by the user.
                paramValues.Add("@StartDate", string.IsNullOrEmpty(txtVStartDate.Text.Trim()) ? null : txtVStartDate.Text.Trim());
                paramValues.Add("@EndDate", string.IsNullOrEmpty(txtVEndDate.Text.Trim()) ? null : txtVEndDate.Text.Trim());
                paramValues.Add("@bigUserId", this.ViewState["UserId"].ToString());
                 // This key has no @ prefix; null asks for no specific trip, while BindFuelDetails
                 // fills the same key with a trip id.
                 paramValues.Add("TripId", null);

                    if (ddlVehicle != null && ddlVehicle.SelectedItem != null && ddlVehicle.SelectedItem.Text != null)
                {
                    // The "All" item's value is also "All", so the code sends "0" explicitly
                    // instead of using SelectedValue.
                    if (ddlVehicle.SelectedItem.Text == "All")
                    {
                        paramValues.Add("@boxid", "0");
                        dsModelDriver = ConfigurationFacade.GetFareDetails(paramValues);
                    }
                    else
                    {
                        paramValues.Add("@boxid", ddlVehicle.SelectedValue == "- Select -" ? null : ddlVehicle.SelectedValue);
                        dsModelDriver = ConfigurationFacade.GetFareDetails(paramValues);
                    }

                }

                if (dsModelDriver != null && dsModelDriver.Tables.Count > 0)
                {

                    // Header labels get their unit suffix only when rows exist; otherwise the
                    // empty table is bound and the old rows disappear.
                    if (dsModelDriver.Tables[0].Rows.Count > 0)
                    {

                            gvFuelEntry.DataSource = dsModelDriver.Tables[0];
                            gvFuelEntry.DataBind();

                            // Header template labels can only be reached after DataBind, which is
                            // why this lookup follows it.
                            Control c = gvFuelEntry.FindHeaderTemplateControl(gvFuelEntry.Columns["TotalDistance"], "lbltotdistance");
                            if (c != null)
                            {
                                (c as System.Web.UI.WebControls.Label).Text = "Total Distance (" + (this.ViewState["Distance"].ToString() == "0" ? "MIs" : "Kms") + ")";
                            }


                            Control c1 = gvFuelEntry.FindHeaderTemplateControl(gvFuelEntry.Columns["UwDistance"], "lbluwdistance");
                            if (c1 != null)
                            {
                                (c1 as System.Web.UI.WebControls.Label).Text = "Unwanted Distance (" + (this.ViewState["Distance"].ToString() == "0" ? "MIs" : "Kms") + ")";
                            }

                            Control c2 = gvFuelEntry.FindHeaderTemplateControl(gvFuelEntry.Columns["AddDistance"], "lbladddistance");
                            if (c2 != null)
                            {
                                (c2 as System.Web.UI.WebControls.Label).Text = "Distance Adjustment (" + (this.ViewState["Distance"].ToString() == "0" ? "MIs" : "Kms") + ")";
                            }

                        log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Fare Details for Trips : " + ddlFleet.SelectedItem.Text + " Vehicle :" + ddlVehicle.SelectedItem.Text + "> ", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
                    }        
                    else
                    {
                        gvFuelEntry.DataSource = dsModelDriver.Tables[0];
                        gvFuelEntry.DataBind();

                    }

                }

            }
        }
        catch (Exception ex)
        {
            
				// A StackFrame created with no arguments describes the current method, so the
				// logged name is this method's own name.
				StackFrame stackFrame = new StackFrame();
			   System.Reflection.MethodBase methodBase = stackFrame.GetMethod();
			   Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
        }
    }
    #endregion
    #region Dropdown Selected Changed
    /// <summary>
    /// Also called directly from BindFleets and from the update and cancel handlers with other
    /// senders; the sender is ignored. It reloads the vehicles for the selected fleet, which resets
    /// the vehicle selection to its first item, and then rebinds the grid.
    /// </summary>
    protected void ddlFleet_SelectedIndexChanged(object sender, EventArgs e)
    {

        if (ddlFleet.SelectedItem != null)
        {
            LoadVehicles(ddlVehicle, ddlFleet.SelectedValue);
            ddlFleet.Focus();
            BindManualEntryDetails();
        }

    }

    /// <summary>
    /// Clears the list, then adds "All" followed by the fleet's vehicles, or only "- Select -" when
    /// the fleet has none, and selects index 0. An empty fleet id is sent to the facade as null.
    /// </summary>
    private void LoadVehicles(DropDownList ddlDropDownList, string fleetID)
    {
        try
        {
            DataSet dsVehicle = ConfigurationFacade.GetVendorVehicles(!string.IsNullOrEmpty(fleetID.ToString()) ? fleetID : null, this.ViewState["OrganizationID"].ToString(), "1");
            ddlDropDownList.Items.Clear();

            if (dsVehicle.Tables[0].Rows.Count > 0)
            {
                ddlDropDownList.Items.Insert(0, "All");
                ddlDropDownList.DataValueField = "BoxId";
                ddlDropDownList.DataTextField = "VehicleDescription";
                ddlDropDownList.DataSource = dsVehicle.Tables[0];
                ddlDropDownList.DataBind();
            }
            else
            {
                ddlDropDownList.Items.Insert(0, "- Select -");
            }
            ddlDropDownList.SelectedIndex = 0;

            // When the vehicle list does not post back, its first item is removed and both date
            // boxes are emptied.
            if (ddlVehicle.AutoPostBack == false)
            {
                ddlVehicle.Items.RemoveAt(0);
                txtVStartDate.Text = string.Empty;
                txtVEndDate.Text = string.Empty;
            }
        }
        catch (Exception ex)
        {
            StackFrame stackFrame = new StackFrame();
            System.Reflection.MethodBase methodBase = stackFrame.GetMethod();
            Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
        }


    }

    #endregion

    #region Button Clicks

    #region ClearData
    /// <summary>
    /// Clears the controls on the client by passing two comma-separated lists of client ids to a
    /// page script. The first list holds the header organization list and the two dropdowns; the
    /// second holds the date boxes and the export combo's input. The hidden fare fields are reset
    /// on the server.
    /// </summary>
    public void ClearData()
    {
   String TextBoxId = "ucHeader_ddlOrganizationList,ddlFleet,ddlVehicle";
        String LabelId = "txtVEndDate,txtVStartDate,ASPxCboExport_I";

        String script;

        script = "<script> CyrivioClearCtrls('" + TextBoxId + "','" + LabelId + "',false) </script>";
        ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), script, false);
        hdnfuelcostlitre.Value = string.Empty;
        hdnismantenance.Value = string.Empty;
        hdnkmlitre.Value = string.Empty;

    }
    #endregion

    #region Search Button Click

    /// <summary>
    /// BindManualEntryDetails catches its own exceptions, so both paths end up registering the same
    /// "OpenPopup" script that closes the popup.
    /// </summary>
    protected void ibtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            BindManualEntryDetails();
            ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenPopup", "HidePopUp();", true);

        }
        catch
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenPopup", "HidePopUp();", true);
        }
    }
    #endregion

    #region Export
    /// <summary>
    /// Checks the concurrent login first, then hides the Edit column on the exporter's grid and
    /// sets the export cookie before checking rows. With no rows it shows an alert; with no format
    /// chosen it returns without writing anything.
    /// </summary>
    protected void btnExport_Click(object sender, ImageClickEventArgs e)
    {
        if (CheckConcurrentUsers() == false)
            return;      
        this.ASPxGridViewExporter.GridView.Columns["Edit"].Visible = false;
        //Export in session
        Export_SetCookie cookie = new Export_SetCookie();
        cookie.SetCookie(this.ViewState["UserId"].ToString(), "FareDetails");
        if (gvFuelEntry.VisibleRowCount > 0)
        {
            if (ASPxCboExport.Value == null)
                return;

           log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Fare Details " + ASPxCboExport.SelectedItem.Text + " Exported for Vendor : " + ddlFleet.SelectedItem.Text + " Vehicle :" + ddlVehicle.SelectedItem.Text + "> ",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
           HideColumnsForExport(true);

            // Becomes the heading of the exported document and records the fleet, vehicle and date
            // range filters.
            string whereStatement = "Fare details of the Vendor : '" + ddlFleet.SelectedItem.Text + "'  Vehicle :'"+ddlVehicle.SelectedItem.Text+"'  Date Range : '" + txtVStartDate.Text + "' To '" + txtVEndDate.Text + "'";

            CompositeLink compositeLink = Export_Grid.CompositeDocument(ASPxGridViewExporter, whereStatement, "Fare Details", true, 10, 10);
           
            MemoryStream stream = new MemoryStream();
            try
            {
                // Only the five listed keys produce output; any other value writes nothing, and
                // the stream is still disposed in finally.
                switch (ASPxCboExport.Value.ToString())
                {
                    case "pdf":
                        compositeLink.PrintingSystem.ExportToPdf(stream);
                        Export_Grid.WriteToResponse(Page,"Fare_Details", true, "pdf", stream);
                        break;

                    case "xls":
                        compositeLink.PrintingSystem.ExportToXls(stream);
                        Export_Grid.WriteToResponse(Page,"Fare_Details", true, "xls", stream);
                        break;

                    case "xlsx":
                        compositeLink.PrintingSystem.ExportToXlsx(stream);
                        Export_Grid.WriteToResponse(Page,"Fare_Details", true, "xlsx", stream);
                        break;

                    case "rtf":
                        compositeLink.PrintingSystem.ExportToRtf(stream);
                        Export_Grid.WriteToResponse(Page, "Fare_Details", true, "rtf", stream);
                        break;

                    case "csv":
                        compositeLink.PrintingSystem.ExportToCsv(stream);
                        Export_Grid.WriteToResponse(Page,"Fare_Details", true, "csv", stream);
                        break;

                }
            }
            finally
            {
                stream.Dispose();
            }

            // Shows the Edit column again after the export.
            HideColumnsForExport(false);
        }
        else
        {
            
            // This path uses resourceManager, which is set only when the session holds a resource
            // file name.
            DisplayMessage(btnExport, resourceManager.GetString("Alert_Export_No_Data"));
        }
    }

    /// <summary>
    /// Passing true hides the Edit column and passing false shows it.
    /// </summary>
    private void HideColumnsForExport(bool show)
    {
        this.gvFuelEntry.Columns["Edit"].Visible = !show;
    }

    /// <summary>
    /// The message is placed unencoded inside a script call with " !" appended. The fixed key
    /// "alertuser" limits this to one alert per request.
    /// </summary>
    public void DisplayMessage(Control btnControl, string Message)
    {
        string strScript = "<script> CyrivioCustomAlerts('" + Message + " !') </script>";
        ScriptManager.RegisterStartupScript(btnControl, this.GetType(), "alertuser", strScript, false);

    }
    #endregion

    /// <summary>
    /// A new vehicle selection rebinds the grid with the current fleet and date filters.
    /// </summary>
    protected void ddlVehicle_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindManualEntryDetails();

    }
     /// <summary>
     /// The link's CommandArgument holds the trip id, parsed as Int32 and widened to Int64. It is
     /// kept in ViewState under FuelID before the edit form is loaded.
     /// </summary>
     protected void lbnEdit_Click(object sender, EventArgs e)
    {
        if (CheckConcurrentUsers() == false)
            return;
        Int64 trip = 0;
        LinkButton lnkBtn = (LinkButton)sender;
        trip = Convert.ToInt32(lnkBtn.CommandArgument.ToString());
        this.ViewState["FuelID"] = trip;
        log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Fuel entry : " + trip + " Selected> ",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
        BindFuelDetails(trip);



    }

    /// <summary>
    /// Reuses the fare query with TripId set and dates and box id null, then fills the edit form
    /// from the first row. The list panels are hidden and the update panel shown even when no row
    /// comes back. The popup is closed in finally on every path.
    /// </summary>
    public void BindFuelDetails(Int64 TripID)
    {
        try
        {
            DataSet dsModelDriver = new DataSet();
            Dictionary<string, string> paramValues = new Dictionary<string, string>();
            paramValues.Add("@VendorID", ddlFleet.SelectedValue.ToString());
            paramValues.Add("@bigOrganizationId", this.ViewState["OrganizationID"].ToString());
            paramValues.Add("@StartDate", null);
            paramValues.Add("@EndDate", null);
            paramValues.Add("@bigUserId", this.ViewState["UserId"].ToString());
            paramValues.Add("TripId", Convert.ToString(TripID));
            paramValues.Add("@boxid", null);
            dsModelDriver = ConfigurationFacade.GetFareDetails(paramValues);

            if (dsModelDriver.Tables[0].Rows.Count > 0)
            {

                lbl_vehicle.Text = dsModelDriver.Tables[0].Rows[0]["VehicleDescription"].ToString();
                lbl_tripid.Text = dsModelDriver.Tables[0].Rows[0]["TripId"].ToString();
                // The query returns "-" for missing values. Text fields turn it into empty text,
                // distances into "0" and amounts into "0.00".
                txtpkglocation.Text = dsModelDriver.Tables[0].Rows[0]["PackageLocation"].ToString() == "-" ? string.Empty : dsModelDriver.Tables[0].Rows[0]["PackageLocation"].ToString();
                txtuserdept.Text = dsModelDriver.Tables[0].Rows[0]["UsersDepartment"].ToString() == "-" ? string.Empty : dsModelDriver.Tables[0].Rows[0]["UsersDepartment"].ToString();
                txttotdistance.Text = dsModelDriver.Tables[0].Rows[0]["TotalDistance"].ToString();
                txtdistanceadj.Text = dsModelDriver.Tables[0].Rows[0]["AddDistance"].ToString() == "-" ? "0" : dsModelDriver.Tables[0].Rows[0]["AddDistance"].ToString();
                txtunwdist.Text = dsModelDriver.Tables[0].Rows[0]["UwDistance"].ToString() == "-" ? "0" : dsModelDriver.Tables[0].Rows[0]["UwDistance"].ToString();

                txtTollCharges.Text = dsModelDriver.Tables[0].Rows[0]["TollCharge"].ToString() == "-" ? "0.00" : dsModelDriver.Tables[0].Rows[0]["TollCharge"].ToString();
                txtMaintenanceDay.Text = dsModelDriver.Tables[0].Rows[0]["MaintFare"].ToString() == "-" ? "0.00" : dsModelDriver.Tables[0].Rows[0]["MaintFare"].ToString();
                txtnewfuelrate.Text = dsModelDriver.Tables[0].Rows[0]["FuelRate"].ToString() == "-" ? "0.00" : dsModelDriver.Tables[0].Rows[0]["FuelRate"].ToString();

                lbl_fuelhike.Text = dsModelDriver.Tables[0].Rows[0]["FuelHike"].ToString() == "-" ? "0.00" : dsModelDriver.Tables[0].Rows[0]["FuelHike"].ToString(); ;
                hdnfuelhike.Value = dsModelDriver.Tables[0].Rows[0]["FuelHike"].ToString() == "-" ? "0.00" : dsModelDriver.Tables[0].Rows[0]["FuelHike"].ToString();
                // Hidden fields are rendered to the client, carrying the rate, consumption and
                // maintenance values along with the page.
                hdnfuelcostlitre.Value = dsModelDriver.Tables[0].Rows[0]["FuelCostPerLit"].ToString() == "-" ? "0.00" : dsModelDriver.Tables[0].Rows[0]["FuelCostPerLit"].ToString();
                hdnkmlitre.Value = dsModelDriver.Tables[0].Rows[0]["LiterPerKm"].ToString() == "-" ? "0.00" : dsModelDriver.Tables[0].Rows[0]["LiterPerKm"].ToString();
                hdnismantenance.Value = dsModelDriver.Tables[0].Rows[0]["ismaintenace"].ToString();
                hdntotdistancekm.Value = dsModelDriver.Tables[0].Rows[0]["totdistanceKm"].ToString();
                spandisadj.InnerText = this.ViewState["Distance"].ToString() == "0" ? "MIs" : "Kms";
                spantotdist.InnerText = this.ViewState["Distance"].ToString() == "0" ? "MIs" : "Kms";
                spanunwdist.InnerText = this.ViewState["Distance"].ToString() == "0" ? "MIs" : "Kms";
                // Total distance is shown read-only and is not among the values sent by the update
                // handler.
                txttotdistance.ReadOnly = true;
                 // A positive maintenance flag shows the maintenance field and cells and adds the
                 // maintenance fare to the total.
                 if (Convert.ToInt32(dsModelDriver.Tables[0].Rows[0]["ismaintenace"]) > 0)
                {
                      lblMaintenanceDay.Visible = true;
                     txtMaintenanceDay.Visible = true;
                    tdmaint.Visible = true;
                    tdmaintenance.Visible = true;
                    // Total fare is the sum of the toll and the maintenance fare; for example,
                    // "50.00" and "120.00" give "170.00". Parsing uses the current culture.
                    lbltotfarecost.Text = Convert.ToString(decimal.Parse(txtTollCharges.Text) + decimal.Parse(txtMaintenanceDay.Text));
                }
                 else
                 {
                     lblMaintenanceDay.Visible = false;
                     txtMaintenanceDay.Visible = false;
                     tdmaint.Visible = false;
                     tdmaintenance.Visible = false;
                     // Without maintenance the total is the toll charge alone.
                     lbltotfarecost.Text = Convert.ToString(decimal.Parse(txtTollCharges.Text));
                 }
                   
                 
           

            }
            pnlVendorDetailsList.Visible = false;
            pnlVendorEntryInfo.Visible = false;
            pnlVendorUpdateInfo.Visible = true;

        }
        catch (Exception ex)
        {
           StackFrame stackFrame = new StackFrame();
			System.Reflection.MethodBase methodBase = stackFrame.GetMethod();
         Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
        }
        finally
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);
        }

    }

    protected void lbnDelete_Click(object sender, EventArgs e)
    {
    }






    /// <summary>
    /// Sends the edited fields keyed by the trip id shown in the label; the fuel hike comes from
    /// the hidden field, not from its label. On success it alerts, clears, rebinds and switches
    /// back to the list panels. On failure it logs and shows the JavaScript-encoded message, and
    /// the update panel stays open.
    /// </summary>
    protected void ibtnUpdateModelDriver_Click(object sender, ImageClickEventArgs e)
    {
        if (CheckConcurrentUsers() == false)
            return;
        try
        {
  
            Dictionary<string, string> paramValues = new Dictionary<string, string>();

            paramValues.Add("TripId", lbl_tripid.Text);
            paramValues.Add("PackageLocation", txtpkglocation.Text);
            paramValues.Add("UsersDepartment", txtuserdept.Text);
            paramValues.Add("AddDistance", txtdistanceadj.Text);
            paramValues.Add("UwDistance", txtunwdist.Text);
            paramValues.Add("TollCharge", txtTollCharges.Text);
            // Sent even when the maintenance field is hidden, in which case it holds the value
            // loaded by BindFuelDetails.
            paramValues.Add("MaintFare", txtMaintenanceDay.Text);
            paramValues.Add("FuelRate", txtnewfuelrate.Text);
            paramValues.Add("FuelHike", hdnfuelhike.Value);
            paramValues.Add("ModifiedBy", this.ViewState["UserId"].ToString());
            ConfigurationFacade.UpdateFareDetails(paramValues);
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Fare Details for Vendor : " + ddlFleet.SelectedItem.Text + " Vehicle :" + ddlVehicle.SelectedItem.Text + " Updated with Fuel Hike:" + lbl_fuelhike.Text + " New Fuel Cost :" + txtnewfuelrate.Text + "> ",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
            ScriptManager.RegisterStartupScript(this, this.GetType(), "savemsg", "CyrivioCustomAlerts('Fare Details has been updated successfully.');", true);
            ClearData();
            BindManualEntryDetails();
            pnlVendorDetailsList.Visible = true;
            pnlVendorEntryInfo.Visible = true;
            pnlVendorUpdateInfo.Visible = false;
            ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);


            // Resets the vehicle list to its first item and rebinds the grid again after the bind
            // above, so the list shows the whole fleet.
            ddlFleet_SelectedIndexChanged(this, new EventArgs());
    
        }
        catch (Exception ex)
        {
            StackFrame stackFrame = new StackFrame();
			System.Reflection.MethodBase methodBase = stackFrame.GetMethod();
			Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">",(this.ViewState["UserId"]!=null?this.ViewState["UserId"].ToString():""),(this.ViewState["UserName"]!=null?this.ViewState["UserName"].ToString():""));
            ScriptManager.RegisterStartupScript(this, this.GetType(), "savemsg", "CyrivioCustomAlerts(' " + HttpUtility.JavaScriptStringEncode(ex.Message) + "  ');", true);
        }
    }

    /// <summary>
    /// Clears the hidden fields, as ClearData also does, returns to the list panels, and reloads
    /// vehicles and the grid through the fleet handler.
    /// </summary>
    protected void ibtncancelupdate_Click(object sender, ImageClickEventArgs e)
    {

        hdnfuelcostlitre.Value = string.Empty;
        hdnismantenance.Value = string.Empty;
        hdnkmlitre.Value = string.Empty;
        ClearData();
        pnlVendorDetailsList.Visible = true;
        pnlVendorEntryInfo.Visible = true;
        pnlVendorUpdateInfo.Visible = false;
        ddlFleet_SelectedIndexChanged(sender, e);
    }
    #endregion

    #region Set Date
    /// <summary>
    /// The start date is two days before the server's current time and the end date is today, both
    /// as dd-MMM-yyyy; for example, if today is the 10th, the start is the 8th. The default
    /// assigned first is always overwritten.
    /// </summary>
    private void SetDateTxtBox()
    {
        DateTime fromday;
        fromday = default(DateTime);
              
            fromday = DateTime.Now.AddDays(-2);
            txtVStartDate.Text = fromday.ToString("dd-MMM-yyyy");
     
        
        txtVEndDate.Text = DateTime.Now.ToString("dd-MMM-yyyy");
    }
    #endregion
}
