/*
 * Shows a vehicle service history screen: every request first checks the referrer or export
 * cookie, the session's privileges and whether this login still owns the user's session, and only
 * then binds data. The first load copies login values into ViewState, fills the fleet, vehicle and
 * plan dropdowns and sets a default date range; every request then rebinds the history grid from a
 * table cached under "dtVehicleServiceHistory" plus the session id. Clicking a reference link
 * splits a '~'-separated row argument into a details popup and loads a details grid cached under
 * "dtServicesDetails" plus the session id. Exports go through a DevExpress composite link, and
 * document links open in an iframe. LoadLoginDetailsInViewState must run before any binding,
 * because the facade calls read UserId and OrganizationID from ViewState.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.IO;
using log4net;
using System.Globalization;
using DevExpress.Web;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using System.Resources;
using System.Reflection;

public partial class Forms_VehicleMaintenanceHistory : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    private MemoryStream stream = new MemoryStream();
    /// <summary>
    /// Two loggers: this one is named by the class's short name, while logging below takes the
    /// declaring type, so its name is the full type name; the document handlers write
    /// logging.Logger.Name into their messages.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(Forms_VehicleMaintenanceHistory).Name);
    protected static readonly ILog logging = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Stays null unless the session holds ResourceFileName; it is rebuilt on each request by
    /// SetCaptions, so handlers that run later in the same request can read it.
    /// </summary>
    private ResourceManager resourceManager;

    #region Page Level Methods

    protected void Page_Load(object sender, EventArgs e)
    {


        // A request with no referrer, such as a download opened directly, is let through only when
        // the CheckExport cookie decrypts to "ServiceHistory"; ibtnExport_Click calls
        // Export_SetCookie with that same page name.
        if (Request.ServerVariables["HTTP_REFERER"] == null)
        {
            if (Request.Cookies["CheckExport"] == null || BusinessFacade.ConfigurationFacade.Decrypt(Request.Cookies["CheckExport"]["PageName"].ToString()) != "ServiceHistory")
            {
                Session.Clear();
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                Response.Redirect("~/Login.aspx?Logout=true");
                // Returning stops the rest of Page_Load once the redirect has been issued.
                return;
            }
        }

        // Without UserGroupPrivileges in the session the user is treated as logged out, so the
        // session is abandoned before redirecting.
        if (Session["UserGroupPrivileges"] == null)
        {
            Session.Abandon();
            FormsAuthentication.SignOut();
            Response.Redirect("~/Login.aspx?Logout=false");
            return;
        }
        // A non-empty hdnLogout value is cleared, and every caption, binding and concurrency step
        // is skipped for this request.
        if (hdnLogout != null && !string.IsNullOrEmpty(hdnLogout.Value))
        {
            hdnLogout.Value = string.Empty;
            return;
        }

        // Runs on postbacks too, because resourceManager is a per-request field that
        // CheckConcurrentUsers and the export handler read later.
        SetCaptions();

        if (!IsPostBack)
        {
            // The module id matches the one ImplementUserPrivileges passes when it looks up
            // rights.
            Session["ModuleID"] = "29";

            // Must come before BindFleets and BindMaintenancePlan, which read UserId and
            // OrganizationID from ViewState.
            LoadLoginDetailsInViewState();

            BindFleets();
            BindMaintenancePlan();
            // Takes the current year and month with tomorrow's day number, then goes back three
            // months; on the 15th this gives the 16th of the month three months earlier.
            DateTime firstDayOfPreviousMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.AddDays(1).Day).AddMonths(-3);
            // The text uses hdnDateFormat, but BindVehicleServiceHistory parses with the fixed
            // pattern "dd-MMM-yyyy", so both formats have to match.
            txtHistoryStartDate.Text = firstDayOfPreviousMonth.ToString(hdnDateFormat.Value);
            txtHistoryEndDate.Text = System.DateTime.Now.ToString(hdnDateFormat.Value);

            string s = "<script>ShowServiceHistory(false);</script>";
            ScriptManager.RegisterStartupScript(this, this.GetType(), "hideServiceHistory", s, false);

            // Drops any history table left from an earlier visit in this session, so the first
            // bind queries with the default filters.
            Cache.Remove("dtVehicleServiceHistory" + Session.SessionID);
        }

        // Runs on every request; only the first load and searches query the facade, while other
        // postbacks rebind from the cached table.
        BindVehicleServiceHistory();
        // The details grid is rebound only while a details table is cached; the zero ids are never
        // used on the cache-hit path.
        if (Cache["dtServicesDetails" + Session.SessionID] != null)
        {
            LoadServiceDetails(0, 0);
        }
        // The result is ignored here because the method signs out or redirects on its own.
        CheckConcurrentUsers();
    }

    // Function to security checks.
    private void ImplementUserPrivileges()
    {
        // Each button is shown only when the user's rights for module 29 contain its operation
        // type: 130 for nearing maintenance and 129 for adhoc services.
        DataTable dtUserPrivileges = UserGroupPrivileges.GetUserRights("29", Session.SessionID);

        ibtnNearingMaintenance.Visible = dtUserPrivileges.Select("OperationTypeID in (130)").Length > 0;
        ibtnAdhocServices.Visible = dtUserPrivileges.Select("OperationTypeID in (129)").Length > 0;
    }

    private void SetCaptions()
    {

        // ResourceFileName names a resource set in the App_GlobalResources assembly; its
        // JS_FormValidation entry gives the validation script path, and without a resource file
        // the default script path is used.
        if (Session["ResourceFileName"] != null)
        {
            resourceManager = new ResourceManager((Convert.ToString(Session["ResourceFileName"])), Assembly.Load("App_GlobalResources"));
            // A new Guid key is used on each call, so the include is never skipped as a duplicate
            // registration.
            ClientScript.RegisterClientScriptInclude(Guid.NewGuid().ToString(), resourceManager.GetString("JS_FormValidation"));
            lblFleetMaintenanceCaption.Text = resourceManager.GetString("Caption_FleetMaintenance");
            lblServiceHistory.Text = resourceManager.GetString("Caption_ServiceHistory");
            lblFleet.Text = resourceManager.GetString("Caption_Fleet");
            lblVehicle.Text = resourceManager.GetString("Caption_Vehicle");
            lblServiceStatus.Text = resourceManager.GetString("Caption_Status");
        }
        else
        {
            ClientScript.RegisterClientScriptInclude(Guid.NewGuid().ToString(), "../js/FormValidations.js");
        }

    }
    #endregion

    #region Concurrent Users
    /// <summary>
    /// The cache entry keyed by the upper-cased UserId holds a comma-separated string whose first
    /// item is the session id that owns the login. If the entry is missing, the user is signed out
    /// and false is returned. If the entry names another session, for example "s2,..." while
    /// ViewState holds "s1", the user is alerted and sent to login. A page with no UserId in
    /// ViewState always passes.
    /// </summary>
    private bool CheckConcurrentUsers()
    {
        if (this.ViewState["UserId"] != null)
        {
            string refreshCache = Convert.ToString(Cache[this.ViewState["UserId"].ToString().ToUpper()]);
            // Convert.ToString returns an empty string for a null cache value, so the empty check
            // is the one that catches a missing entry.
            if (refreshCache == null || refreshCache == string.Empty)
            {
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                return false;
            }

            string[] arrsCache = refreshCache.Split(',');
            string strSessionId = arrsCache[0].ToString();

            if (this.ViewState["SessionId"].ToString().Trim() != strSessionId)
            {
                FormsAuthentication.SignOut();
                string s = "<script language='javascript' type='text/javascript'>";
                if (resourceManager != null)
                    s = s + "alert('" + resourceManager.GetString("Alert_Session_Closed") + "');";
                s += "location.href='../Login.aspx';";
                s += " </script>";
                ScriptManager.RegisterStartupScript(this, this.GetType(), "errorScript", s, false);
                return false;
            }
        }
        return true;
    }
    #endregion

    #region Client Callbacks

    private void BindFleets()
    {
        DataTable dtFleets = new DataTable();

        // Admins get every fleet of the organization; other users get only the fleets tied to
        // their user id.
        if (Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]) == true)
        {
            dtFleets = BusinessFacade.ConfigurationFacade.GetAllFleets(null, Convert.ToInt64(this.ViewState["OrganizationID"]), Convert.ToInt64(this.ViewState["UserId"].ToString())).Tables[0];
        }
        else
        {
            dtFleets = BusinessFacade.ConfigurationFacade.GetFleetByUser(Convert.ToInt64(this.ViewState["UserId"].ToString())).Tables[0];
        }

        ddlFleet.DataValueField = "FleetID";
        ddlFleet.DataTextField = "FleetName";
        ddlFleet.DataSource = dtFleets;
        ddlFleet.DataBind();

        if (Session["DefaultFleetID"] != null && Session["DefaultFleetID"].ToString() != string.Empty)
        {
            // The session's default fleet, when set, is preselected before the vehicles are
            // loaded.
            ddlFleet.SelectedValue = Convert.ToString(Session["DefaultFleetID"]);
        }
        // Setting SelectedValue from code does not raise SelectedIndexChanged, so the handler is
        // called directly to fill the vehicle list.
        ddlFleet_SelectedIndexChanged(ddlFleet, new EventArgs());

    }

    // Function to bind maintenance plan dropdown.
    private void BindMaintenancePlan()
    {
        try
        {
            // The plan list is scoped by the organization and user ids taken from ViewState.
            DataSet _dsMaintenancePlan = BusinessFacade.FleetMaintenanceFacade.GetMaintenancePlan('S', null, Convert.ToInt32(this.ViewState["OrganizationID"].ToString()), Convert.ToInt32(this.ViewState["UserId"].ToString()));
            ddlMainPlans.Items.Clear();
            if (_dsMaintenancePlan.Tables[0].Rows.Count > 0)
            {
                // The placeholder items have only text, so their value is "All" or "- Select -";
                // BindVehicleServiceHistory maps those texts to 0.
                ddlMainPlans.Items.Insert(0, "All");
                ddlMainPlans.DataValueField = "PlanId";
                ddlMainPlans.DataTextField = "PlanName";
                ddlMainPlans.DataSource = _dsMaintenancePlan.Tables[0];
                ddlMainPlans.DataBind();
            }
            else
            {
                ddlMainPlans.Items.Insert(0, "- Select -");
            }
            ddlMainPlans.SelectedIndex = 0;
        }
        catch (Exception ex)
        {
            // Failures are only logged, and the dropdown keeps whatever items it had at that
            // point.
            log.ErrorFormat("{0} <{1}> {2}- Error in binding Maintenance Plans : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    // Fleet value changed event.
    protected void ddlFleet_SelectedIndexChanged(object sender, EventArgs e)
    {


        // With no fleet selected, the vehicle list is left as it was.
        if (ddlFleet.SelectedItem != null)
        {

            LoadVehicles(ddlVehicle, ddlFleet.SelectedValue);
            ddlFleet.Focus();
        }

    }

    // Function to load Vehicles in Dropdown
    private void LoadVehicles(DropDownList ddlDropDownList, string fleetID)
    {
        try
        {
            // An empty fleet id is sent as null instead of an empty string.
            DataSet _dstVehicles = BusinessFacade.HistoryFacade.LoadAllVehicles(!string.IsNullOrEmpty(fleetID.ToString()) ? fleetID : null, this.ViewState["UserId"].ToString());


            ddlDropDownList.Items.Clear();
            if (_dstVehicles.Tables[0].Rows.Count > 0)
            {
                // An "All" entry is added only when vehicles exist; otherwise "- Select -" is the
                // only item, and the history query maps both to vehicle 0.
                ddlDropDownList.Items.Insert(0, "All");
                ddlDropDownList.DataValueField = "VehicleId";
                ddlDropDownList.DataTextField = "VehicleDescription";
                ddlDropDownList.DataSource = _dstVehicles.Tables[0];
                ddlDropDownList.DataBind();
            }
            else
            {
                ddlDropDownList.Items.Insert(0, "- Select -");
            }
            ddlDropDownList.SelectedIndex = 0;
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in binding Vehicles : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    private void BindVehicleServiceHistory()
    {
        // Queries the facade only when no table is cached for this session; otherwise it binds the
        // cached table.
        DataTable dtVehicleServiceHistory = new DataTable();

        if (Cache["dtVehicleServiceHistory" + Session.SessionID] == null)
        {

            // An empty date box leaves DateTime.MinValue, so two empty boxes pass the range check
            // with both bounds at MinValue.
            DateTime dtFromDate = new DateTime();
            DateTime dtToDate = new DateTime();

            if (txtHistoryStartDate.Text.Trim() != string.Empty)
            {
                dtFromDate = DateTime.ParseExact(txtHistoryStartDate.Text.Trim(), "dd-MMM-yyyy", CultureInfo.CurrentCulture);
                dtFromDate = new DateTime(dtFromDate.Year, dtFromDate.Month, dtFromDate.Day);
            }

            if (txtHistoryEndDate.Text.Trim() != string.Empty)
            {
                dtToDate = DateTime.ParseExact(txtHistoryEndDate.Text.Trim(), "dd-MMM-yyyy", CultureInfo.CurrentCulture);
                dtToDate = new DateTime(dtToDate.Year, dtToDate.Month, dtToDate.Day);
            }

            // A start after the end, such as the 20th against the 10th, shows an alert and returns
            // without querying, caching or binding the grid.
            if (dtFromDate > dtToDate)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Guid.NewGuid().ToString(), "<script>HidePopUp();TrinetraCustomAlerts('Please select a valid date range');</script>", false);
                return;
            }
            // Vehicle, plan and service type send 0 when the selection is "All", "- Select -" or,
            // for vehicles, empty; the fleet id and service status are converted as they are.
            dtVehicleServiceHistory = BusinessFacade.FleetMaintenanceFacade.GetVehicleMaintenanceHistory(Convert.ToInt64(this.ViewState["OrganizationID"]), Convert.ToInt64(ddlFleet.SelectedValue), ddlVehicle.SelectedValue == "All" || ddlVehicle.SelectedValue == "- Select -" || ddlVehicle.SelectedValue == "" ? 0 : Convert.ToInt64(ddlVehicle.SelectedValue), int.Parse(ddlServiceStatus.SelectedValue), dtFromDate, dtToDate, Convert.ToInt64(this.ViewState["UserId"]), ddlMainPlans.SelectedValue == "All" || ddlMainPlans.SelectedValue == "- Select -" ? 0 : Convert.ToInt64(ddlMainPlans.SelectedValue), ddlServiceType.SelectedValue == "All" || ddlServiceType.SelectedValue == "- Select -" ? 0 : Convert.ToInt32(ddlServiceType.SelectedValue)).Tables[0];
            // No expiration is given, so the entry stays until Page_Load's first load or a search
            // removes it, or the cache evicts it.
            Cache.Insert("dtVehicleServiceHistory" + Session.SessionID, dtVehicleServiceHistory);
        }
        else
        {
            dtVehicleServiceHistory = (DataTable)Cache["dtVehicleServiceHistory" + Session.SessionID];
        }
        gvVehicleServiceHistory.DataSource = dtVehicleServiceHistory;
        gvVehicleServiceHistory.DataBind();
    }

    protected void glbtnRefNo_Click(object sender, EventArgs e)
    {
        try
        {
            // The sender is cast to LinkButton, so this handler only works for link-button
            // senders.
            LinkButton lnkBtn = (LinkButton)sender;
            if (!CheckConcurrentUsers())
                return;

            // Field order in the '~'-separated argument: 0 service details id, 1 execution date, 2
            // planned cost, 3 actual cost, 4 comments, 5 plan id, 6 rescheduled date or empty, 7
            // heading prefix, 8 detail name, 9 service type, 10 readings on close, 11 kind, and 12
            // and 13 the two document file names.
            string rowData = lnkBtn.CommandArgument.ToString();
            ViewState["ServiceDetailsId"] = rowData.Split('~')[0];
            lblExecutionDate.Text = Convert.ToDateTime(rowData.Split('~')[1]).ToString("dd-MMM-yyyy");
            // Only a kind of "Planned" shows the planned cost; every other kind shows "N/A".
            lblTotalPlannedCost.Text = rowData.Split('~')[11] == "Planned" ? rowData.Split('~')[2] : "N/A";
            lblTotalActualCost.Text = rowData.Split('~')[3];
            string imgpath1 = rowData.Split('~')[12];
            string imgpath2 = rowData.Split('~')[13];

            string Comments = Convert.ToString(rowData.Split('~')[4]);
            string formattedComments = string.Empty;
            // Split comments to separate lines after every 70 characters
            if (Comments.Length >= 211 && Comments.Length <= 250)
            {
                // Each insertion shifts later text by two characters, so a 150-character comment
                // becomes lines of 69, 68 and 13 characters.
                Comments = Comments.Insert(69, "\r\n");
                Comments = Comments.Insert(139, "\r\n");
                Comments = Comments.Insert(209, "\r\n");
                formattedComments = Comments;
            }
            else if (Comments.Length >= 141 && Comments.Length <= 210)
            {
                Comments = Comments.Insert(69, "\r\n");
                Comments = Comments.Insert(139, "\r\n");
                formattedComments = Comments;
            }
            else if (Comments.Length >= 71 && Comments.Length <= 140)
            {
                Comments = Comments.Insert(69, "\r\n");
                formattedComments = Comments;
            }
            else
            {
                // Comments under 71 characters or over 250 characters are shown without breaks.
                formattedComments = Comments;
            }

            lblComments.Text = formattedComments;

            ViewState["PlanId"] = rowData.Split('~')[5];
            lblResheduledDateH.Visible = rowData.Split('~')[6] == string.Empty ? false : true;
            lblResheduledDate.Text = rowData.Split('~')[6] == string.Empty ? "" : Convert.ToDateTime(rowData.Split('~')[6]).ToString("dd-MMM-yyyy");
            // Planned rows title the popup with field 8 plus " Details", and other kinds with
            // "Service Call log".
            lblServiceDetailsHeading.Text = rowData.Split('~')[7] + " - " + (rowData.Split('~')[11] != "Planned" ? "Service Call log" : rowData.Split('~')[8] + " Details");
            lblPServiceType.Text = rowData.Split('~')[9];

            lblReadingsOnClose.Text = rowData.Split('~')[10];
            trReadingsOnClose.Visible = rowData.Split('~')[11] == "Planned" ? true : false;
            // A document link is shown only when its file name is neither empty nor "N/A"; the
            // documents label appears if either link does.
            lnkimgname1.Visible = ((imgpath1 != "") && (imgpath1 != "N/A")) ? true : false;
            lnkimgname2.Visible = ((imgpath2 != "") && (imgpath2 != "N/A")) ? true : false;
            lbldocuments.Visible = (((imgpath1 != "") && (imgpath1 != "N/A")) || ((imgpath2 != "") && (imgpath2 != "N/A"))) ? true : false;
            // An empty name leaves the hidden field's earlier value in place, while "N/A" is
            // stored even though its link stays hidden.
            if (imgpath1 != "")
            {
                hdfImage1.Value = imgpath1;
            }
            if (imgpath2 != "")
            {
                hdfImage2.Value = imgpath2;
            }
            // The Serviced, Serviced On and Planned Cost columns are shown only for the Planned
            // kind.
            gvServiceDetails.Columns["Serviced"].Visible = rowData.Split('~')[11] == "Planned" ? true : false;
            gvServiceDetails.Columns["Serviced On"].Visible = rowData.Split('~')[11] == "Planned" ? true : false;
            gvServiceDetails.Columns["Planned Cost"].Visible = rowData.Split('~')[11] == "Planned" ? true : false;
            // Clearing the cached details makes LoadServiceDetails query this row's ids instead of
            // reusing the previous row's table.
            Cache.Remove("dtServicesDetails" + Session.SessionID);


            LoadServiceDetails(Convert.ToInt64(ViewState["ServiceDetailsId"].ToString()), Convert.ToInt64(ViewState["PlanId"].ToString()));
            upServiceDetails.Update();
            // The update panel is refreshed before the popup is opened on the client.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenPopup", "HidePopUp(); CategoryPopup(true);", true);
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Ref No : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    string GetBase64StringForImage(string imgPath)

    {

        // Reads the whole file into memory; n bytes give 4 × ceil(n / 3) Base64 characters, so 10
        // bytes give 16.
        byte[] imageBytes = System.IO.File.ReadAllBytes(imgPath);

        string base64String = Convert.ToBase64String(imageBytes);


        return base64String;

    }

    private void LoadServiceDetails(long ServiceDetailsId, long PlanId)
    {
        DataTable dtServiceDetails = new DataTable();

        if (Cache["dtServicesDetails" + Session.SessionID] == null)
        {

            // Only the second table of the facade result holds the detail rows that are cached and
            // bound.
            dtServiceDetails = BusinessFacade.FleetMaintenanceFacade.GetNearingServiceDetails(ServiceDetailsId, PlanId).Tables[1];
            Cache.Insert("dtServicesDetails" + Session.SessionID, dtServiceDetails);
        }
        else
        {
            // On a cache hit the id arguments are ignored, which lets Page_Load pass zeros.
            dtServiceDetails = Cache["dtServicesDetails" + Session.SessionID] as DataTable;
        }
        gvServiceDetails.DataSource = dtServiceDetails;
        gvServiceDetails.DataBind();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            // Removing the cached table forces BindVehicleServiceHistory to query with the current
            // filters and dates.
            Cache.Remove("dtVehicleServiceHistory" + Session.SessionID);
            BindVehicleServiceHistory();
            ScriptManager.RegisterStartupScript(this, this.GetType(), "HidePopup", "HidePopUp();", true); ;
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in search data : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    public void DisplayMessage(Control btnControl, string Message)
    {
        string script1 = "<script> alert('" + Message + " !') </script>";
        // The fixed key "alertuser" means that only the first such alert registered in a request
        // is emitted.
        ScriptManager.RegisterStartupScript(btnControl, this.GetType(), "alertuser", script1, false);
    }

    protected void ibtnExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (!CheckConcurrentUsers())
                return;

            Export_SetCookie _validate = new Export_SetCookie();
            // Sets the export cookie that Page_Load checks when a request comes with no referrer.
            _validate.SetCookie(this.ViewState["UserId"].ToString(), "ServiceHistory");
            if (gvVehicleServiceHistory.VisibleRowCount > 0)
            {
                // With no format chosen in the combo box the export returns without any message.
                if (ASPxCboExport.Value == null)
                {
                    return;
                }
                ASPxGridViewExporter1.Landscape = true;
                ASPxGridViewExporter1.LeftMargin = 30;
                ASPxGridViewExporter1.RightMargin = 0;
                ASPxGridViewExporter1.FileName = "ServiceHistory";
                // The display-formatted date column replaces the sort column only for the export,
                // and visibility is switched back after the format switch.
                gvVehicleServiceHistory.Columns["ExecutionDate"].Visible = true;
                gvVehicleServiceHistory.Columns["ExecutionDateSort"].Visible = false;
                ASPxGridViewExporter1.GridView.Columns["BeforeService"].Width = Unit.Pixel(300);
                ASPxGridViewExporter1.GridView.Columns["AfterService"].Width = Unit.Pixel(300);


                string organizationString = "Services of the '" + ViewState["OrganizationName"].ToString() + "' organization";
                CompositeLink compositeBaseLink = Export_Grid.CompositeDocument(ASPxGridViewExporter1, organizationString, "Service History", true, 25, 25);


                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Each format writes to the same in-memory stream before Export_Grid writes it
                    // to the response; a value outside these five produces no output.
                    switch (ASPxCboExport.Value.ToString())
                    {
                        case "pdf":
                            compositeBaseLink.PrintingSystem.ExportToPdf(memoryStream);
                            Export_Grid.WriteToResponse(this.Page, "ServiceHistory", true, "pdf", memoryStream);
                            break;
                        case "xls":
                            compositeBaseLink.PrintingSystem.ExportToXls(memoryStream);
                            Export_Grid.WriteToResponse(this.Page, "ServiceHistory", true, "xls", memoryStream);
                            break;

                        case "xlsx":
                            compositeBaseLink.PrintingSystem.ExportToXlsx(memoryStream);
                            Export_Grid.WriteToResponse(this.Page, "ServiceHistory", true, "xlsx", memoryStream);
                            break;

                        case "rtf":
                            compositeBaseLink.PrintingSystem.ExportToRtf(memoryStream);
                            Export_Grid.WriteToResponse(this.Page, "ServiceHistory", true, "rtf", memoryStream);
                            break;
                        case "csv":
                            compositeBaseLink.PrintingSystem.ExportToCsv(memoryStream);
                            Export_Grid.WriteToResponse(this.Page, "ServiceHistory", true, "csv", memoryStream);
                            break;
                    }
                }

                gvVehicleServiceHistory.Columns["ExecutionDate"].Visible = false;
                gvVehicleServiceHistory.Columns["ExecutionDateSort"].Visible = true;
            }
            else
            {
                // Reached only when the grid has no visible rows.
                DisplayMessage(ibtnExport, resourceManager.GetString("Alert_Export_No_Data"));
            }
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in export data : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    protected void ddlcustomer_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    public void LoadLoginDetailsInViewState()
    {
        if (Session["LoginDetails"] != null)
        {
            DataTable dtLoginDetails = new DataTable();
            // Non-admins take the login table stored in the session; admins reload it from the
            // facade by session id.
            if (!Convert.ToBoolean(Session["IsTalmelinAdmin"]))
                dtLoginDetails = Session["LoginDetails"] as DataTable;
            else
                BusinessFacade.ConfigurationFacade.LoadLoginDetails(Session.SessionID, ref dtLoginDetails);
            // Only the first row is copied; ViewState keeps these values across postbacks, so
            // later requests do not read the session again.
            if (dtLoginDetails.Rows.Count > 0)
            {
                this.ViewState["UserId"] = dtLoginDetails.Rows[0]["UserId"].ToString();
                this.ViewState["UserName"] = dtLoginDetails.Rows[0]["UserName"].ToString();
                this.ViewState["OrganizationID"] = dtLoginDetails.Rows[0]["OrgId"].ToString();
                this.ViewState["OrganizationName"] = dtLoginDetails.Rows[0]["OrganizationName"].ToString();
                this.ViewState["IsTalmelinAdmin"] = dtLoginDetails.Rows[0]["IsTalmelinAdmin"].ToString();
                this.ViewState["SessionId"] = dtLoginDetails.Rows[0]["SessionId"].ToString();
            }
        }
        else
        {
            // Without LoginDetails in the session the user is logged out and sent to the login
            // page.
            Session.Abandon();
            FormsAuthentication.SignOut();
            Response.Redirect("~/Login.aspx?Logout=false");
        }
    }

    protected void ViewDocuments(string FilePath)
    {
        // Clearing the placeholder first means each call shows only the most recently chosen
        // document's frame.
        IpdfViewer.Controls.Clear();
        IpdfViewer.Dispose();
        LiteralControl dynFrame = new LiteralControl();
        dynFrame.Controls.Clear();
        dynFrame.Dispose();
        dynFrame.Text = "<iframe name='testiFrame' id='runtimeIFrame' width='100%' height='300px' frameborder='no' scrolling='auto' src='" +
                    HttpUtility.HtmlAttributeEncode(FilePath) + "' style='left:0; background-color: beige;'></iframe>";
        IpdfViewer.Controls.Add(dynFrame);
    }

    protected void lnkimgname1_Click(object sender, EventArgs e)
    {
        string spath;
        try
        {
            // The download is logged with the user id, user name and organization before the frame
            // is built.
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Vehicle Document file Downloaded>", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "");
            spath = "../UploadedFiles/ServiceDocuments/";
            // The file name comes from the hidden field that glbtnRefNo_Click set for the first
            // document.
            spath += hdfImage1.Value;
            ViewDocuments(spath);
            ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
        catch (Exception ex)
        {
            // A StackFrame of the current method supplies the handler's name for the error log
            // entry.
            StackFrame frame = new StackFrame();
            MethodBase method = frame.GetMethod();
            logging.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + method.Name + "> <" + ex.Message + ">", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "");
            ScriptManager.RegisterStartupScript(this, this.GetType(), "ErrorMsg", "HidePopUp();TrinetraCustomAlerts('There is an error in Download. Please Try again later.');", true);
        }

    }
    /// <summary>
    /// Same flow as lnkimgname1_Click, but uses the second document's hidden field and its own log
    /// text.
    /// </summary>
    protected void lnkimgname2_Click(object sender, EventArgs e)
    {
        string spath;
        try
        {
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Service Insurance Document file Downloaded>", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "");
            spath = "../UploadedFiles/ServiceDocuments/";
            spath += hdfImage2.Value;
            ViewDocuments(spath);
            ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
        catch (Exception ex)
        {
            StackFrame frame = new StackFrame();
            MethodBase method = frame.GetMethod();
            logging.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + method.Name + "> <" + ex.Message + ">", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "");
            ScriptManager.RegisterStartupScript(this, this.GetType(), "ErrorMsg", "HidePopUp();TrinetraCustomAlerts('There is an error in Download. Please Try again later.');", true);
        }
    }
    #endregion
}
