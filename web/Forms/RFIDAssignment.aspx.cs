/*
 * Lets a signed-in user pick a fleet and one of its vehicles, view that vehicle's assigned and
 * unassigned RFID driver keys in two DevExpress grids, and move selected keys between them.
 * Page_Load checks the referrer, the session and the concurrent login, then localizes captions; on
 * the first load it cascades fleet binding into vehicle binding and then into grid binding. An
 * assign or unassign click builds a W38 command and sends it through the SLS client. It then
 * starts a one-second timer that polls for a position update for up to thirty seconds, and the
 * first update found saves the change and rebinds the grids. Login details, sort orders, the key
 * limit and the pending command travel between postbacks in ViewState, while instance fields last
 * only one request.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.Web;
public partial class Forms_RFIDAssignment : System.Web.UI.Page
{
    /// <summary>
    /// Logger for routine form events such as page loads, fleet filtering, sent commands and
    /// exports.
    /// </summary>
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger("FormLog");
    /// <summary>
    /// Logger for exceptions caught in the handlers below; each entry carries the name of the
    /// method that caught it.
    /// </summary>
    private static readonly log4net.ILog Errorlog = log4net.LogManager.GetLogger("ErrorLog");
    /// <summary>
    /// Resolves to this page class's type, and only its Logger.Name is used, as a tag inside every
    /// log message prefix.
    /// </summary>
    protected static readonly log4net.ILog logging = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Holds client script text built during the current request, usually a custom alert call
    /// wrapped in script tags, before it is registered as a startup script.
    /// </summary>
    String jScriptValidator = String.Empty;
    String strAssignunassign = String.Empty;
    /// <summary>
    /// Used only to compose the timed-out message in tmrCheck_Tick.
    /// </summary>
    string messageText = string.Empty;
    bool blnValidate_Assigned = true;
    int strGeoZoneId;
    string GeozonePara = string.Empty;
    bool blnValidate_ForAssign = false;
    /// <summary>
    /// Comma-joined IButtonId and IButtonKey values taken from the grid selection by a click
    /// handler; ProcessSendCommands reads fieldValue in the same request. Each request gets a new
    /// page instance, so the ids needed later by the timer tick are copied into ViewState by
    /// SendCommand.
    /// </summary>
    string IButtonId, fieldValue;
    #region Language
    /// <summary>
    /// Built from the session's resource file name; supplies image URLs and the validation script
    /// path.
    /// </summary>
    System.Resources.ResourceManager resourceManager;
    /// <summary>
    /// Built from the user's language key; supplies captions, alert texts and grid texts. Both
    /// managers are recreated on every request because fields do not survive postbacks.
    /// </summary>
    System.Resources.ResourceManager resourceManagerMultiLang;
    DataSet UserLangds;
    #endregion

    #region Page Load
    /// <summary>
    /// Runs the session gates first, then localizes and binds; the grids are rebound on every
    /// request that passes the gates, not only on the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // The header control's hidden logout field; when it holds a value, this request only
        // clears it and skips captions and all binding below.
        HiddenField loggedOut = (HiddenField)ucHeader.FindControl("hdnLogout");

        // A request without a referrer, such as a typed or bookmarked URL, clears the session,
        // signs the user out and sends the browser to the login page.
        if (Request.ServerVariables["HTTP_REFERER"] == null)
        {

            // The user id and name fall back to empty strings when ViewState does not hold them
            // yet.
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <HTTP_REFERER is NULL>", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            Session.Clear();
            FormsAuthentication.SignOut();
            FormsAuthentication.RedirectToLoginPage("Logout=true");
            Response.Redirect("~/Login.aspx?Logout=true");
        }
        else
        {

            // Missing privileges in the session are treated as an expired session.
            if (Session["UserGroupPrivileges"] == null)
            {

                log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Session has been expired>", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
                // Abandon ends the session; here the login page gets Logout=false, unlike the
                // referrer path.
                Session.Abandon();
                FormsAuthentication.SignOut();
                Response.Redirect("~/Login.aspx?Logout=false");
            }
            else if (loggedOut != null && !string.IsNullOrEmpty(loggedOut.Value))
            {
                loggedOut.Value = string.Empty;
            }
            else
            {
                if (!Page.IsPostBack)
                {

                    int userId = Convert.ToInt32(Session["UserID"].ToString());
                    // The language defaults to LanguageEn when the session has none; SetCaptions
                    // reads this ViewState key on every request, so it must be set before the
                    // first call.
                    if (Session["UserLang"] != null && Session["UserLang"].ToString().Trim() != string.Empty)
                        ViewState["UserLang"] = Session["UserLang"].ToString().Trim();
                    else
                        ViewState["UserLang"] = "LanguageEn";
                    ddlGTimeLimit.SelectedIndex = 0;

                }
                resourceManager = new System.Resources.ResourceManager(Session["ResourceFileName"].ToString(), System.Reflection.Assembly.Load("App_GlobalResources"));
                // SetCaptions also rebuilds resourceManagerMultiLang, which the event handlers
                // below need for their alert texts on postbacks.
                SetCaptions();
                Session["ModuleID"] = 12;

                if (!Page.IsPostBack)
                {
                    this.ViewState["tmpStartTime"] = DateTime.Now.ToString();
                    // Login details must be loaded before the privilege and fleet steps, which
                    // read UserId, OrganizationID, UserGroupId and the admin flag from ViewState.
                    LoadLoginDetailsInViewState();
                    // Convert.ToBoolean parses the stored "True" or "False" string; a missing key
                    // converts to false, so user privileges are applied in that case.
                    if (!Convert.ToBoolean(ViewState["IsTalmelinAdmin"]))
                        ImplementUserPrivileges();

                    // BindFleets calls the fleet handler directly, which fills the vehicle list,
                    // sets the key limit and binds both grids.
                    BindFleets();
                    ddlFleet.Focus();
                    ddlGTimeLimit.SelectedIndex = 0;
                }
                // On postbacks this reads the organization id saved by LoadLoginDetailsInViewState
                // on the first load; for organization "30" the assign and unassign links are
                // disabled, otherwise they are enabled again on each request.
                if (this.ViewState["OrganizationID"].ToString() == "30")
                {
                    lnkAssign.Enabled = false;
                    lnkUnassignGEozones.Enabled = false;
                }
                else
                {
                    lnkAssign.Enabled = true;
                    lnkUnassignGEozones.Enabled = true;
                }
                // The grids get their data only from code, so both are rebound before postback
                // events read their selections; the assigned grid goes first because the
                // unassigned branch uses the assigned count it stores.
                BindGeozonesAssinged(true);
                BindGeozonesAssinged(false);
                // A failed concurrent-login check ends the load here; that method has already
                // signed the user out.
                if (!CheckConcurrentUsers())
                    return;

            }
        }
        if (!IsPostBack)
        {
            // Only the first load logs the elapsed time, measured from the tmpStartTime stamp set
            // earlier in the same request.
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Page Load Total Time:" + BusinessFacade.ConfigurationFacade.CalculateTimeDiff(this.ViewState["tmpStartTime"].ToString(), System.DateTime.Now.ToString()) + ">", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
        }

    }
    #endregion

    #region User Defined Methods



    /**
     * Method Name: SetCaptions
     * Purpose: Language Settings 
     * Parameters: None
     */
    private void SetCaptions()
    {
        // With no resource file name in the session, only the default validation script is
        // included, and every caption, grid text and alert setup below is skipped.
        if (Session["ResourceFileName"] != null)
        {
            resourceManager = new System.Resources.ResourceManager(Session["ResourceFileName"].ToString(), System.Reflection.Assembly.Load("App_GlobalResources"));
            // The language manager's base name is "Resources." plus the stored language key, so
            // LanguageEn gives Resources.LanguageEn.
            resourceManagerMultiLang = new System.Resources.ResourceManager("Resources." + (this.ViewState["UserLang"].ToString() == "LanguageEn" ? "LanguageEn" : this.ViewState["UserLang"].ToString()), System.Reflection.Assembly.Load("App_GlobalResources"));
            // LanguageArNew switches the stylesheets, swaps the loading image and turns both grids
            // right-to-left; any other language sets the grids back to left-to-right.
            if (this.ViewState["UserLang"].ToString() == "LanguageArNew")
            {
                CssChanger.ArabicCSSChanger(this.Page, reset, dropdown, stylesheet2, BootStrapCss, mainstyle, Request, ieonly);
                imgLoad.Src = "../images/47_Ar.gif";
                gvAssignedRFID.RightToLeft = DevExpress.Utils.DefaultBoolean.True;
                gvUnAssignedRFID.RightToLeft = DevExpress.Utils.DefaultBoolean.True;
            }
            else
            {
                gvAssignedRFID.RightToLeft = DevExpress.Utils.DefaultBoolean.False;
                gvUnAssignedRFID.RightToLeft = DevExpress.Utils.DefaultBoolean.False;
            }



            // The pager summary, empty-row text and loading text of both grids all come from the
            // language resources.
            gvAssignedRFID.SettingsPager.Summary.Text = resourceManagerMultiLang.GetString("Caption_GridPagingFormat");
            gvUnAssignedRFID.SettingsPager.Summary.Text = resourceManagerMultiLang.GetString("Caption_GridPagingFormat");
            ExportButDiv.InnerHtml = resourceManagerMultiLang.GetString("Caption_Export"); ;
            ManageGeozoneDiv.InnerHtml = resourceManagerMultiLang.GetString("Caption_Geozone_Manage"); ;
            AssignGeozoneDiv.InnerHtml = resourceManagerMultiLang.GetString("Caption_Assign");
            UnassignGeozoneDiv.InnerHtml = resourceManagerMultiLang.GetString("Caption_Unassign");
            AddScheduleDiv.InnerHtml = resourceManagerMultiLang.GetString("Caption_AddSchedule");
            AddScheduleUnDiv.InnerHtml = resourceManagerMultiLang.GetString("Caption_AddSchedule");
            // This title is a literal string and is not taken from the resources.
            lblGeozoneCaption.Text = "RFID Assignment";
            lnkHomeCaption.Text = resourceManagerMultiLang.GetString("Caption_Home");
            lnkGeozoneCaption.Text = resourceManagerMultiLang.GetString("Caption_Geozone");
            lnkAssignmentCaption.Text = resourceManagerMultiLang.GetString("Caption_AssignmentGeozone");
            imgFleetName.ImageUrl = resourceManager.GetString("Img_SensorGroupManagement_Icon");
            imgVehicle.ImageUrl = resourceManager.GetString("Img_Vehicle_Icon");
            imgUnassGeozone.ImageUrl = resourceManager.GetString("Img_UnassGeozone_Icon");
            lblUnassGeozones.Text = resourceManagerMultiLang.GetString("Caption_UnAssignedRFID");
            imgAssignGeozone.ImageUrl = resourceManager.GetString("Img_AssignGeozone_Icon");
            lblAssignedGeozones.Text = resourceManagerMultiLang.GetString("Caption_AssignedRFID");
            imgGeozone.ImageUrl = resourceManager.GetString("Img_Geozone_Icon");
            lbl_msg12.Text = resourceManagerMultiLang.GetString("Caption_ProcessingPleasewait");
            gvAssignedRFID.SettingsText.EmptyDataRow = resourceManagerMultiLang.GetString("Caption_NoAssignedRFID");
            gvUnAssignedRFID.SettingsText.EmptyDataRow = resourceManagerMultiLang.GetString("Caption_NoUnAssignedRFID");
            gvAssignedRFID.SettingsLoadingPanel.Text = resourceManagerMultiLang.GetString("Caption_GridLoading");
            gvUnAssignedRFID.SettingsLoadingPanel.Text = resourceManagerMultiLang.GetString("Caption_GridLoading");
            // Each call registers the validation script under a fresh GUID key, so the
            // registration is never merged with an earlier include of the same script.
            ClientScript.RegisterClientScriptInclude(Guid.NewGuid().ToString(), resourceManager.GetString("JS_FormValidation"));

            imgFleetName.ToolTip = resourceManagerMultiLang.GetString("Caption_Fleet_Name");
            imgVehicle.ToolTip = resourceManagerMultiLang.GetString("Caption_Rpt_Vehicle");

            lblDelaynotify.Text = resourceManagerMultiLang.GetString("Caption_DelayNotification");
            lblTrip1Time.Text = resourceManagerMultiLang.GetString("Caption_Time1");
            lblTrip2Time.Text = resourceManagerMultiLang.GetString("Caption_Time2");
            lblTrip3Time.Text = resourceManagerMultiLang.GetString("Caption_Time3");
            lblTrip1Grace.Text = resourceManagerMultiLang.GetString("Caption_GraceTime1");
            lblTrip2Grace.Text = resourceManagerMultiLang.GetString("Caption_GraceTime2");
            lblTrip3Grace.Text = resourceManagerMultiLang.GetString("Caption_GraceTime3");
            btnCloseDelay.Text = resourceManagerMultiLang.GetString("Caption_OK");
            rec.InnerHtml = resourceManagerMultiLang.GetString("Caption_Recurring") + " :";
            time.InnerHtml = resourceManagerMultiLang.GetString("Caption_Time") + " :";
            // Passes two localized alert texts to the client function SetAlertMessages, placing
            // each one between single quotes in the generated script.
            jScriptValidator = "SetAlertMessages('" + resourceManagerMultiLang.GetString("Alert_Geozone_SelectToAssign") + "','" + resourceManagerMultiLang.GetString("Alert_GeozoneAssignment_MaxGeozonesReached") + "');";
            ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, true);
        }
        else
            ClientScript.RegisterClientScriptInclude(Guid.NewGuid().ToString(), "../js/FormValidations.js");

    }

    /// <summary>
    /// Runs as each row of the unassigned grid is created and fills its header template labels and
    /// icons from the resource managers; the resourceManager check skips all of this when no
    /// managers were built for the request.
    /// </summary>
    protected void gvUnAssignedRFID_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        if (resourceManager != null)
        {
            // For the GeozoneName and Description columns only the label lookup is used, and those
            // labels receive the driver key and driver name captions.
            Control ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["GeozoneName"], "imgGeozoneName");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["GeozoneName"], "lblGeozoneName");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_DriverKey");

            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["Description"], "imgDescription");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["Description"], "lblDescription");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_DriverName");
            // Each remaining column gets an icon and a caption; a control that its template does
            // not contain is skipped by the null check.
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["Direction"], "imgDirection");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_Direction_Button");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["Direction"], "lblDirection");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_Key");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["AlarmLevelName"], "imgSeverity");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_Severity_Icon");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["AlarmLevelName"], "lblSeverity");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_Severity");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["CategoryName"], "imgCategory");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_Category_Icon");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["CategoryName"], "lblCategory");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_Category");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["Email"], "imgEmaiUsers");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_EmailUser_Icon");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["Email"], "lblEmailUsers");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_EmailUsers");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["SMSUserNameList"], "imgSMS");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_SMSUsers_Icon");
            ctrlfleet = gvUnAssignedRFID.FindHeaderTemplateControl(gvUnAssignedRFID.Columns["SMSUserNameList"], "lblSMS");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_SMS");
        }
    }
    /// <summary>
    /// Does the same header setup for the assigned grid, using that grid's own template control
    /// ids, which carry the Ass prefix.
    /// </summary>
    protected void gvAssignedRFID_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        if (resourceManager != null)
        {
            Control ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["GeozoneName"], "imgAssGeozoneName");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["GeozoneName"], "lblAssGeozoneName");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_DriverKey");

            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["Description"], "imgAssDescription");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["Description"], "lblAssDescription");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_DriverName");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["Direction"], "imgAssDirection");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_Direction_Button");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["Direction"], "lblAssDirection");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_Key");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["AlarmLevelName"], "imgAssSeverity");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_Severity_Icon");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["AlarmLevelName"], "lblAssSeverity");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_Severity");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["CategoryName"], "imgAssCategory");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_Category_Icon");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["CategoryName"], "lblAssCategory");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_Category");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["Email"], "imgAssEmailUsers");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_EmailUser_Icon");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["Email"], "lblAssEmailUsers");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_EmailUsers");

            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["SMSUserNameList"], "imgAssSMS");
            if (ctrlfleet != null)
                (ctrlfleet as Image).ImageUrl = resourceManager.GetString("Img_SMSUsers_Icon");
            ctrlfleet = gvAssignedRFID.FindHeaderTemplateControl(gvAssignedRFID.Columns["SMSUserNameList"], "lblAssSMS");
            if (ctrlfleet != null)
                (ctrlfleet as Label).Text = resourceManagerMultiLang.GetString("Caption_SMS");
        }
    }


    /**
     * Method Name: CheckConcurrentUsers
     * Purpose: To Check whether same user has logged in more than one site using UserId
     * Parameters: None
     */
    private bool CheckConcurrentUsers()
    {
        // With no UserId in ViewState the check is skipped and true is returned, so it only
        // applies once login details have been loaded.
        if (this.ViewState["UserId"] != null)
        {
            // The application cache holds, under the upper-cased user id, a comma-separated value
            // whose first field is the session id that is currently allowed; a missing entry
            // converts to an empty string.
            var result = Convert.ToString(Cache[this.ViewState["UserId"].ToString().ToUpper()]);
            // With no cache entry the user is signed out and redirected to the login page.
            if (result == null || result == string.Empty)
            {
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                return false;
            }
            else
            {
                // For example, a cached value "S1,x" yields "S1", which is compared with the
                // trimmed SessionId from the login details. On a mismatch the user is signed out,
                // and the browser shows a session-closed alert and then navigates to the login
                // page itself.
                string[] cookeiArray = result.Split(',');
                string UID = cookeiArray[0].ToString();

                if (this.ViewState["SessionId"].ToString().Trim() != UID)
                {
                    FormsAuthentication.SignOut();
                    string myScript = "<script language='javascript' type='text/javascript'>";
                    myScript += "TrinetraCustomAlerts('" + resourceManager.GetString("Alert_Session_Closed") + "');";
                    myScript += "location.href='../Login.aspx';";
                    myScript += " </script>";
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "errorScript", myScript, false);
                    return false;
                }
            }
        }
        return true;
    }
    #endregion
    /**
    * Method Name: ImplementUserPrivileges
    * Purpose:Load the features based on the Operation types-Set by Admin 
    * Parameters: None
    */
    private void ImplementUserPrivileges()
    {
        // Reads this session's rights for module "27"; the manage button is shown only when some
        // row has operation type 20 or 21.
        DataTable dtOperationTypes = UserGroupPrivileges.GetUserRights("27", Session.SessionID);
        ibtManageGeozones.Visible = dtOperationTypes.Select("OperationTypeID IN (20,21)").Length > 0;
    }
    /**
     * Method Name: BindFleets
     * Purpose: To Bind the Fleets which are assigned to the user  based on individual Organization ID
     * Parameters: None
     */
    private void BindFleets()
    {
        DataTable data = new DataTable();
        // Admins and members of user group "35" get every fleet of the organization; all other
        // users get only the fleets assigned to them.
        if (Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]) || (this.ViewState["UserGroupId"].ToString() == "35"))
            data = BusinessFacade.ConfigurationFacade.GetAllFleets(null, Convert.ToInt64(this.ViewState["OrganizationID"]), Convert.ToInt64(this.ViewState["UserId"].ToString())).Tables[0];
        else
            data = BusinessFacade.ConfigurationFacade.GetFleetByUser(Convert.ToInt64(this.ViewState["UserId"].ToString())).Tables[0];

        ddlFleet.DataValueField = "FleetID";
        ddlFleet.DataTextField = "FleetName";
        ddlFleet.DataSource = data;
        ddlFleet.DataBind();
        // The first fleet is selected by default; for non-admins the saved default fleet then
        // replaces it, and with several preference rows the last one read wins.
        ddlFleet.SelectedIndex = 0;

        if (!Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]))
        {
            using (SqlDataReader reader = BusinessFacade.UserPreferenceFacade.ViewUserPreferences("View", long.Parse(this.ViewState["UserId"].ToString()), 0, 0, 0, 0))
            {

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        ddlFleet.SelectedValue = reader["DefaultFleetId"].ToString();
                    }
                }
            }
        }
        // The handler is called directly because setting SelectedValue in code raises no change
        // event; the call fills the vehicle list and binds both grids for the chosen fleet.
        ddlFleet_SelectedIndexChanged(ddlFleet, new EventArgs());
    }
    /**
   * Method Name: ddlFleet_SelectedIndexChanged
   * Purpose: To Display filtered data based on user selection 
   * Parameters: objectsender, EventArgs
   */
    protected void ddlFleet_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Does nothing when the fleet list has no selected item.
        if (ddlFleet.SelectedItem != null)
        {
            try
            {
                ddlVehicle.Items.Clear();
                // An empty fleet value is passed to the vehicle lookup as null.
                DataSet data = BusinessFacade.HistoryFacade.LoadAllVehicles(!string.IsNullOrEmpty(ddlFleet.SelectedItem.Value.ToString()) ? ddlFleet.SelectedItem.Value : null, this.ViewState["UserId"].ToString());
                if (data.Tables[0].Rows.Count > 0)
                {
                    log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Fleet:" + ddlFleet.SelectedItem.Text + " Filterted>", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
                    ddlVehicle.DataValueField = "BoxId";
                    ddlVehicle.DataTextField = "VehicleDescription";
                    ddlVehicle.DataSource = data.Tables[0];
                    // The vehicle table is also kept in ViewState under VehiclesInfo.
                    this.ViewState["VehiclesInfo"] = data.Tables[0];
                    ddlVehicle.DataBind();
                    ddlVehicle.SelectedIndex = 0;
                    // Cascades into the vehicle handler with the first vehicle selected, so the
                    // grids and the key limit follow the new fleet.
                    ddlVehicle_SelectedIndexChanged(sender, e);

                }
                else
                {
                    // With no vehicles, the list holds only the "- Select -" placeholder, which
                    // BindGeozonesAssinged treats as having no vehicle, so it clears both grids.
                    ddlVehicle.Items.Insert(0, "- Select -");
                }

                ddlFleet.Focus();
            }
            catch (Exception ex)
            {
                // A new StackFrame refers to the current method, so the error entry names this
                // handler; the failure is only logged and the user sees no message.
                StackFrame stackFrame = new StackFrame();
                System.Reflection.MethodBase methodBase = stackFrame.GetMethod();
                Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            }
        }
    }
    /**
 * Method Name: ddlVehicle_SelectedIndexChanged
 * Purpose: To Display filtered data based on user selection 
 * Parameters: objectsender, EventArgs
 */
    protected void ddlVehicle_SelectedIndexChanged(object sender, EventArgs e)
    {

        if (ddlFleet.SelectedItem != null)
        {
            // Selections and pending ids from the previous vehicle are cleared before rebinding.
            ClearViewStateForGrids();
            // The per-command key limit comes from the RFIDDriverLimit app setting, or is 10 when
            // that setting is missing or empty. It is stored either as a string or as an int, so
            // every reader converts it with ToString first.
            if (!string.IsNullOrEmpty(System.Convert.ToString(System.Configuration.ConfigurationManager.AppSettings["RFIDDriverLimit"])))
                this.ViewState["MaxGeozones"] = System.Convert.ToString(System.Configuration.ConfigurationManager.AppSettings["RFIDDriverLimit"]);
            else
                this.ViewState["MaxGeozones"] = 10;
            // Order matters here: binding the assigned grid first stores AssignedRFIDs, which the
            // unassigned branch then writes into the assign link's client check.
            BindGeozonesAssinged(true);
            BindGeozonesAssinged(false);
            // Sends the refreshed grids in the update panel to the browser during partial
            // postbacks.
            updVehicleGeozoneAssignment.Update();
            // Both grids are then sorted by IButtonId in ascending order through the grid control
            // itself.
            this.gvAssignedRFID.SortBy(this.gvAssignedRFID.Columns["IButtonId"], DevExpress.Data.ColumnSortOrder.Ascending);
            this.gvUnAssignedRFID.SortBy(this.gvUnAssignedRFID.Columns["IButtonId"], DevExpress.Data.ColumnSortOrder.Ascending);
            ddlVehicle.Focus();
        }
    }
    /**
     * Method Name: BindGeozonesAssinged
     * Purpose: To Bind the grid data
     * Parameters: bool
     */
    public void BindGeozonesAssinged(bool isAssigned)
    {
        // Loads the one grid chosen by isAssigned from Get_Un_AssignedRFID for the selected
        // vehicle, organization and user; when no usable vehicle is selected, both grids are
        // cleared instead.
        if (ddlFleet.SelectedValue != null && ddlVehicle.SelectedValue != null && ddlVehicle.SelectedValue != "- Select -")
        {
            try
            {
                DataTable dtRFIDs = BusinessFacade.GeozoneFacade.Get_Un_AssignedRFID(ddlVehicle.SelectedValue, this.ViewState["OrganizationID"].ToString(), isAssigned, this.ViewState["UserId"].ToString());
                if (isAssigned)
                {
                    // The sort expression and direction default to IButtonId ASC once per grid and
                    // then persist in ViewState for later binds.
                    if (this.ViewState["AssignedGeozonesSortExpr"] == null)
                    {
                        this.ViewState["AssignedGeozonesSortExpr"] = "IButtonId";
                        this.ViewState["AssignedGeozonesSortDir"] = "ASC";
                    }
                    // For example, the defaults give the view sort "IButtonId ASC", and ToTable
                    // copies the rows in that order, so the grid receives data that is already
                    // sorted.
                    dtRFIDs.DefaultView.Sort = this.ViewState["AssignedGeozonesSortExpr"].ToString() + " " + this.ViewState["AssignedGeozonesSortDir"].ToString();
                    gvAssignedRFID.DataSource = dtRFIDs.DefaultView.ToTable();
                    gvAssignedRFID.DataBind();
                    // The assigned count is read from the NoOfRFID column of the first row, or is
                    // "0" for an empty result.
                    this.ViewState["AssignedRFIDs"] = (dtRFIDs.Rows.Count > 0 ? dtRFIDs.Rows[0]["NoOfRFID"].ToString() : "0");
                    // An empty grid shrinks to a 50-pixel scroll area; a grid with rows gets 150.
                    gvAssignedRFID.Settings.VerticalScrollableHeight = (dtRFIDs.Rows.Count == 0) ? 50 : 150;
                }
                else
                {
                    if (this.ViewState["UnAssignedGeozonesSortExpr"] == null)
                    {
                        this.ViewState["UnAssignedGeozonesSortExpr"] = "IButtonId";
                        this.ViewState["UnAssignedGeozonesSortDir"] = "ASC";
                    }
                    dtRFIDs.DefaultView.Sort = this.ViewState["UnAssignedGeozonesSortExpr"].ToString() + " " + this.ViewState["UnAssignedGeozonesSortDir"].ToString();
                    gvUnAssignedRFID.DataSource = dtRFIDs.DefaultView.ToTable();
                    gvUnAssignedRFID.DataBind();
                    this.ViewState["UnssignedGeozones"] = (dtRFIDs.Rows.Count > 0 ? dtRFIDs.Rows[0]["IButtonId"].ToString() : "0");
                    // For example, a limit of 10 and an assigned count of "3" give the onClick
                    // "return checkMaxGeozones(10,3);", and returning that function's result lets
                    // it cancel the postback. Both values go through Convert.ToInt16, so a value
                    // above 32767 throws, and the catch below logs it.
                    lnkAssign.Attributes.Add("onClick", "return checkMaxGeozones(" + (this.ViewState["MaxGeozones"] == null ? 0 : Convert.ToInt16(this.ViewState["MaxGeozones"].ToString())) + "," + (this.ViewState["AssignedRFIDs"] == null ? 0 : Convert.ToInt16(this.ViewState["AssignedRFIDs"].ToString())) + ");");
                    gvUnAssignedRFID.Settings.VerticalScrollableHeight = (dtRFIDs.Rows.Count == 0) ? 50 : 150;
                }

            }
            catch (Exception ex)
            {
                // Binding failures are logged with this method's name and show no message to the
                // user.
                StackFrame stackFrame = new StackFrame();
                System.Reflection.MethodBase methodBase = stackFrame.GetMethod();
                Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            }

        }
        else
        {
            // Clears both grids and shrinks them to 50 pixels when there is no usable fleet and
            // vehicle selection.
            gvAssignedRFID.DataSource = null;
            gvAssignedRFID.DataBind();
            gvUnAssignedRFID.DataSource = null;
            gvUnAssignedRFID.DataBind();
            gvAssignedRFID.Settings.VerticalScrollableHeight = 50;
            gvUnAssignedRFID.Settings.VerticalScrollableHeight = 50;

        }

    }
    public void ClearViewStateForGrids()
    {
        // Clears the hidden fields that hold pending key numbers, the per-request id lists and
        // both grid selections, so a vehicle change never carries a selection into the next
        // command.
        hdnGeozoneNosToBeUnassigned.Value = string.Empty;
        hdnGeozoneNosToBeAssinged.Value = string.Empty;
        IButtonId = fieldValue = string.Empty;
        gvAssignedRFID.Selection.UnselectAll();
        gvUnAssignedRFID.Selection.UnselectAll();


    }
    protected void tmrCheck_Tick(object sender, EventArgs e)
    {


        // Runs on each tick while a command is pending. The deadline was set thirty seconds after
        // SendCommand received a success reply; a missing dt_timeout converts to DateTime.MinValue
        // and so takes the timed-out branch.
        if (DateTime.Now <= Convert.ToDateTime(this.ViewState["dt_timeout"]))
        {
            // Polls for a position update from the selected vehicle; any row returned is taken as
            // the device's response to the command.
            using (SqlDataReader oReader = BusinessFacade.GeozoneFacade.GetUpdatePosition(ddlVehicle.SelectedValue))
            {
                if (oReader.HasRows)
                {
                    // Only the first row returned by the reader triggers a save, so
                    // SaveRFIDoperation runs once even if more than one row is returned.
                    if (oReader.Read())
                    {



                        var point = oReader["Latitude"].ToString() + "#" + oReader["Longitude"].ToString() + "&" + oReader["Latitude"].ToString() + "#" + oReader["Longitude"].ToString();
                        // The timer is stopped before saving, so a later tick cannot save the same
                        // operation a second time.
                        tmrCheck.Enabled = false;
                        // The operation code and ids come from ViewState because each tick is a
                        // new request with fresh instance fields.
                        SaveRFIDoperation(Convert.ToString(this.ViewState["operation"]), Convert.ToString(this.ViewState["IButtonId"]));
                        log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Got ACK / Response in Message-in ID:" + oReader["MessageInID"].ToString() + ">", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
                    }
                }
            }


        }
        else
        {

            // Once the deadline has passed, the popup is hidden, polling stops and a localized
            // timed-out, try-again alert is shown; nothing is saved.
            ScriptManager.RegisterStartupScript(lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
            tmrCheck.Enabled = false;
            messageText = resourceManagerMultiLang.GetString("Info_Command_TimedOut") + " " + resourceManagerMultiLang.GetString("Info_Try_Again");
            this.jScriptValidator = "<script> TrinetraCustomAlerts('" + messageText + "');";
            this.jScriptValidator += "  </script>";
            ScriptManager.RegisterStartupScript((Control)this.tmrCheck, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);
            ScriptManager.RegisterStartupScript(this.tmrCheck, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
    }

    protected void lnkUnassignGeozones_Click(object sender, EventArgs e)
    {
        // Stops at once if another login has replaced this session.
        if (!CheckConcurrentUsers())
            return;

        // An empty selection in the assigned grid shows a select-to-unassign alert and sends
        // nothing.
        if (gvAssignedRFID.Selection.Count == 0)
        {
            this.jScriptValidator = "<script> TrinetraCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_RFID_SelectToUnassign") + "');";
            this.jScriptValidator += "  </script>";
            ScriptManager.RegisterStartupScript(this.lnkUnassignGEozones, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);
        }
        else if (gvAssignedRFID.Selection.Count > Convert.ToInt32(this.ViewState["MaxGeozones"].ToString()))
        {
            this.jScriptValidator = resourceManagerMultiLang.GetString("Alert_RFID_MaxAssign");
            // The limit alert contains the placeholder <#maxRFID#>, which is replaced by the
            // limit, for example "10".
            this.jScriptValidator = "<script> TrinetraCustomAlerts('" + jScriptValidator.Replace("<#maxRFID#>", this.ViewState["MaxGeozones"].ToString()) + "')";
            this.jScriptValidator += "  </script>";
            ScriptManager.RegisterStartupScript(this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);
            ScriptManager.RegisterStartupScript(this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
        else
        {

            // The processing popup opens before the command is sent; ClearViewState, the timer's
            // timeout branch or the exception path in SendCommand hide it again.
            ScriptManager.RegisterStartupScript(this.lnkUnassignGEozones, this.GetType(), System.Guid.NewGuid().ToString(), "ShowPopUp();", true);
            // The IButtonId values become the key numbers that are counted; the IButtonKey values
            // become fieldValue, the key data placed at the end of the command parameter.
            List<object> lstDriverIDs = gvAssignedRFID.GetSelectedFieldValues("IButtonId");
            this.hdnGeozoneIdsToBeUnassigned.Value = String.Join(",", lstDriverIDs.ConvertAll<string>(new Converter<object, String>(new GeneralFunctions().ObjectToString)).ToArray());
            this.hdnGeozoneNosToBeUnassigned.Value = this.hdnGeozoneIdsToBeUnassigned.Value;
            strAssignunassign = "0";
            this.ViewState["Command"] = "W38";
            this.ViewState["RFIDsNos"] = this.hdnGeozoneNosToBeUnassigned.Value.ToString();
            // Counts the non-empty entries, so both "12,15" and "12,,15" give 2.
            this.ViewState["NoOfRFIDs"] = this.hdnGeozoneNosToBeUnassigned.Value.ToString().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
            // SendCommand reads the vehicle from SelectedVehicle rather than from the drop-down.
            this.ViewState["SelectedVehicle"] = ddlVehicle.SelectedValue;
            List<object> lstPerIDs = gvAssignedRFID.GetSelectedFieldValues("IButtonKey");
            IButtonId = string.Join(",", lstDriverIDs.ConvertAll<string>(new Converter<object, String>(new GeneralFunctions().ObjectToString)).ToArray());
            fieldValue = string.Join(",", lstPerIDs.ConvertAll<string>(new Converter<object, String>(new GeneralFunctions().ObjectToString)).ToArray());
            // "0010" marks an unassign; ProcessSendCommands appends it to the selected management
            // option bits.
            ProcessSendCommands(true, "0010", IButtonId);
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <RFID(s) added for assigned to the vehicle>", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            // Resets the schedule and delay inputs once the command has been handed off.
            this.ClearFields();
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Geozone(s) added for unassigned to the vehicle>", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));

        }
    }

    protected void lnkAssignGeozones_Click(object sender, EventArgs e)
    {


        // Mirrors the unassign handler for the unassigned grid with operation "0001"; here both
        // error paths also hide the popup.
        if (!CheckConcurrentUsers())
            return;

        if (gvUnAssignedRFID.Selection.Count == 0)
        {
            this.jScriptValidator = "<script> TrinetraCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_RFID_SelectToAssign") + "')";
            this.jScriptValidator += "  </script>";
            ScriptManager.RegisterStartupScript(this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);
            ScriptManager.RegisterStartupScript(this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
        else if (gvUnAssignedRFID.Selection.Count > Convert.ToInt32(this.ViewState["MaxGeozones"].ToString()))
        {
            this.jScriptValidator = resourceManagerMultiLang.GetString("Alert_RFID_MaxAssign");
            this.jScriptValidator = "<script> TrinetraCustomAlerts('" + jScriptValidator.Replace("<#maxRFID#>", this.ViewState["MaxGeozones"].ToString()) + "')";
            this.jScriptValidator += "  </script>";
            ScriptManager.RegisterStartupScript(this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);
            ScriptManager.RegisterStartupScript(this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
        else
        {

            ScriptManager.RegisterStartupScript(this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), "ShowPopUp();", true);
            List<object> lstDriverIDs = gvUnAssignedRFID.GetSelectedFieldValues("IButtonId");
            this.hdnGeozoneIdsToBeAssinged.Value = String.Join(",", lstDriverIDs.ConvertAll<string>(new Converter<object, String>(new GeneralFunctions().ObjectToString)).ToArray());
            strAssignunassign = "1";
            this.ViewState["Command"] = "W38";
            this.ViewState["RFIDsNos"] = this.hdnGeozoneIdsToBeAssinged.Value.ToString();
            this.ViewState["NoOfRFIDs"] = this.hdnGeozoneIdsToBeAssinged.Value.ToString().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
            this.ViewState["SelectedVehicle"] = ddlVehicle.SelectedValue;
            List<object> lstPerIDs = gvUnAssignedRFID.GetSelectedFieldValues("IButtonKey");
            IButtonId = string.Join(",", lstDriverIDs.ConvertAll<string>(new Converter<object, String>(new GeneralFunctions().ObjectToString)).ToArray());
            fieldValue = string.Join(",", lstPerIDs.ConvertAll<string>(new Converter<object, String>(new GeneralFunctions().ObjectToString)).ToArray());
            // "0001" marks an assign, which SaveRFIDoperation later saves with action 1.
            ProcessSendCommands(true, "0001", IButtonId);
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <RFID(s) added for assigned to the vehicle>", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            this.ClearFields();
        }

    }

    private void ClearFields()
    {
        // Resets the trip times to 6, 7 and 8 AM, every grace list to its first option, and
        // unchecks select-all and every recurring option.
        tmTrip1.SetTime(6, 0, MKB.TimePicker.TimeSelector.AmPmSpec.AM);
        tmTrip2.SetTime(7, 0, MKB.TimePicker.TimeSelector.AmPmSpec.AM);
        tmTrip3.SetTime(8, 0, MKB.TimePicker.TimeSelector.AmPmSpec.AM);
        chkSelectAllDelay.Checked = false;
        ddlTrip1Grace.SelectedIndex = 0;
        ddlTrip2Grace.SelectedIndex = 0;
        ddlTrip3Grace.SelectedIndex = 0;
        foreach (ListItem rec in chkRecurringDelay.Items)
        {
            rec.Selected = false;
        }
    }
    private void ProcessSendCommands(bool canProcess, string operation, string IButtonId)
    {
        // Sends the W38 parameter when allowed; otherwise it shows a failure alert, clears the
        // pending state and rebinds the grids.
        if (canProcess && this.ViewState["Command"].ToString().Equals("W38"))
        {
            int additionNum = Convert.ToInt32(this.ViewState["NoOfRFIDs"].ToString());
            string paramValue = this.ViewState["RFIDsNos"].ToString();
            string[] paramArray = paramValue.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // The selected radio value and the operation code are joined and read as a base-2
            // number. For example, option "1" with "0001" gives 10001, which is 17, and with
            // "0010" gives 10010, which is 18.
            int param = Convert.ToInt32(rdbRFIDMgmt.SelectedItem.Value.ToString() + operation, 2);
            // For example, two keys with field values K1 and K2 and a param of 17 give
            // "37,17,2,K1,K2"; the count comes from RFIDsNos, not from fieldValue.
            string paramToSend = "37," + param.ToString() + "," + paramArray.Count<string>().ToString() + "," + fieldValue;
            SendCommand(paramToSend, "W38", operation, IButtonId);
            // Returning here skips ClearViewState, which keeps the operation, ids and timer that
            // SendCommand has just stored for the polling ticks.
            return;
        }
        else if (this.ViewState["Command"].ToString().Equals("W38"))
            this.jScriptValidator = "<script> TrinetraCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Geozone_FailedDeletingGeozone") + "')";
        else
            this.jScriptValidator = "<script> TrinetraCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_RFID_FailedCommand").Replace("<#DriverNameForProcessing#>", "") + "')";
        // The closing tag is added for both failure alerts before the script is registered on the
        // timer control.
        this.jScriptValidator += "  </script>";

        ScriptManager.RegisterStartupScript((Control)this.tmrCheck, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);
        ClearViewState();
        // The vehicle handler is reused to clear selections and rebind both grids after a refused
        // command.
        ddlVehicle_SelectedIndexChanged(ddlVehicle, new EventArgs());
    }
    private void SaveRFIDoperation(string operation, string IButtonId)
    {
        // Operation "0001" saves action 1 and shows the assigned alert; any other operation saves
        // action 2 and shows the deleted alert.
        if (operation == "0001")
        {
            // ":0" is appended once, after the whole comma-joined id list, so "5,7" becomes
            // "5,7:0"; the selected vehicle value must parse as an Int32.
            BusinessFacade.CommandsFacade.SaveRFIDDrivers(Convert.ToInt32(this.ViewState["UserId"].ToString()), Convert.ToInt32(ddlVehicle.SelectedItem.Value.ToString()), Convert.ToInt32(this.ViewState["OrganizationID"].ToString()), 1, IButtonId + ":" + "0");
            jScriptValidator = "<script> TrinetraCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_RFID_Assigned") + "')";
            jScriptValidator += "  </script>";
        }
        else
        {
            BusinessFacade.CommandsFacade.SaveRFIDDrivers(Convert.ToInt32(this.ViewState["UserId"].ToString()), Convert.ToInt32(ddlVehicle.SelectedItem.Value.ToString()), Convert.ToInt32(this.ViewState["OrganizationID"].ToString()), 2, IButtonId + ":" + "0");
            jScriptValidator = "<script> TrinetraCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_RFID_Deleted") + "')";
            jScriptValidator += "  </script>";
        }

        ScriptManager.RegisterStartupScript((Control)this.tmrCheck, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);
        // Clears the pending command state and hides the popup, then rebinds both grids so the
        // saved change appears.
        ClearViewState();
        ddlVehicle_SelectedIndexChanged(ddlVehicle, new EventArgs());
    }
    public void ClearViewState()
    {
        // Empties the pending command keys, stops the polling timer and hides the popup;
        // dt_timeout is left unchanged and is replaced on the next successful send.
        this.ViewState["RFIDsNos"] = "";
        this.ViewState["GeozoneNames"] = "";
        this.ViewState["GeozoneNoForProcessing"] = "";
        this.ViewState["GeozoneNameForProcessing"] = "";
        this.ViewState["operation"] = "";
        this.ViewState["IButtonId"] = "";
        tmrCheck.Enabled = false;
        ScriptManager.RegisterStartupScript(lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
    }
    public void SendCommand(string param, string command, string operation, string IButtonId)
    {
        String sendToSLS = null;
        // Looks up the communication address, box id and installed system for the vehicle saved in
        // SelectedVehicle.
        DataTable dtIPPort = BusinessFacade.CommandsFacade.FrameCommandByBoxID(this.ViewState["SelectedVehicle"].ToString());
        if (dtIPPort.Rows.Count > 0)
        {
            // CommAddressValue is expected in host:port form; the part before the first colon is
            // taken as the IP and the next part as the port.
            string[] ipPort = dtIPPort.Rows[0]["CommAddressValue"].ToString().Split(':');

            // Example shape:
            // IP=host;Port=port;Message=W38;DeviceID=box;Param=37,17,2,K1,K2;DCLID=system;UserID=id.
            // The Param part is left out when param is empty, and UserID falls back to 0.
            sendToSLS = "IP=" + ipPort[0] + ";Port=" + ipPort[1] + ";Message=" + command + ";DeviceID=" + dtIPPort.Rows[0]["BoxID"] +
                (String.IsNullOrEmpty(param) ? "" : ";Param=" + param) + ";DCLID=" + dtIPPort.Rows[0]["SystemInstalled"].ToString() +
                ";UserID=" + (this.ViewState["UserId"] == null ? "0" : this.ViewState["UserId"].ToString());
            // Also writes the message to the process console.
            Console.WriteLine(sendToSLS);
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Message to be Sent :" + sendToSLS + "  - Operation : " + operation + ">", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            SLSClient client = new SLSClient();
            try
            {
                // Any reply other than "success", compared without regard to case, is logged and
                // reported with a timed-out alert, and polling does not start.
                StringBuilder result = client.ProcessIncomingNotification(sendToSLS);
                if (!result.ToString().ToLower().Equals("success"))
                {
                    log.ErrorFormat("{0} <{1}> {2}- Error in Processing the information by  SLS : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, result.ToString());
                    jScriptValidator = "<script> TrinetraCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Geozone_TimedOut") + "')";
                    jScriptValidator += "  </script>";
                    ScriptManager.RegisterStartupScript((Control)this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);
                }
                else
                {
                    // Success starts polling every 1000 ms and stores the operation, the ids and a
                    // deadline thirty seconds from now for tmrCheck_Tick.
                    tmrCheck.Enabled = true;
                    tmrCheck.Interval = 1000;
                    this.ViewState["operation"] = operation;
                    this.ViewState["IButtonId"] = IButtonId;
                    this.ViewState["dt_timeout"] = DateTime.Now.AddSeconds(30);
                    log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Processed the command by SLS : " + sendToSLS + ">", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the service call are logged and shown with a plain browser alert
                // that also hides the popup.
                StackFrame stackFrame = new StackFrame();
                System.Reflection.MethodBase methodBase = stackFrame.GetMethod();
                Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
                jScriptValidator = "<script> alert('" + resourceManagerMultiLang.GetString("Alert_Cannot_Process_Command") + "');HidePopUp();";
                jScriptValidator += "  </script>";
                ScriptManager.RegisterStartupScript((Control)this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);

            }
            finally
            {
                // The client is closed only when its channel is open; in any other state it is
                // left as it is.
                if (client.State == System.ServiceModel.CommunicationState.Opened)
                { client.Close(); }
            }
        }
        else
        {
            // With no address row for the vehicle, nothing is sent and a no-communication alert is
            // shown.
            jScriptValidator = "<script> TrinetraCustomAlerts('" + resourceManagerMultiLang.GetString("Info_Command_No_Communication") + "')";
            jScriptValidator += "  </script>";
            ScriptManager.RegisterStartupScript((Control)this.lnkAssign, this.GetType(), System.Guid.NewGuid().ToString(), jScriptValidator, false);

        }
    }

    private void InsertScheduleFunction(string commandCode, string packetInfo)
    {
    }

    protected void SearchUnAssignedGeozones(object sender, EventArgs e)
    {
    }

    protected void ClearUnAssignedSearch(object sender, EventArgs e)
    {
    }

    protected void ClearAssignedSearch(object sender, EventArgs e)
    {
    }

    public void LoadLoginDetailsInViewState()
    {
        DataTable data = new DataTable();
        // Fills the table with the login row for this session id.
        BusinessFacade.ConfigurationFacade.LoadLoginDetails(Session.SessionID, ref data);

        // With no row, every key below stays unset, and later reads of these keys on postbacks
        // depend on them.
        if (data.Rows.Count > 0)
        {

            this.ViewState["UserId"] = data.Rows[0]["UserId"].ToString();
            this.ViewState["UserName"] = data.Rows[0]["UserName"].ToString();
            this.ViewState["OrganizationID"] = data.Rows[0]["OrgId"].ToString();
            this.ViewState["OrganizationName"] = data.Rows[0]["OrganizationName"].ToString();
            // The admin flag is stored in its string form and converted back with
            // Convert.ToBoolean wherever it is read.
            this.ViewState["IsTalmelinAdmin"] = data.Rows[0]["IsTalmelinAdmin"].ToString();
            this.ViewState["SessionId"] = data.Rows[0]["SessionId"].ToString();
            this.ViewState["UserGroupId"] = data.Rows[0]["UserGroupId"].ToString();
            this.ViewState["Distance"] = data.Rows[0]["Distance"].ToString();
        }
    }

    protected void btnSchedule_Click(object sender, EventArgs e)
    {



    }

    protected void btnSchedule_Unassign_Click(object sender, EventArgs e)
    {


    }
    private bool CheckSchedule(DataTable dtSchedulingCommands, string param, string commandCode)
    {



        return true;
    }
    private bool validateCommands(DataTable dtCommands, string filter)
    {
        // Returns true only when the filter matches no rows, so an empty table always gives true.
        if (dtCommands.Select(filter).Length == 0)
            return true;
        return false;
    }

    private void SetMessageTextAfterValidation()
    {
    }


    private void AddMinutes()
    {
    }


    protected void btnExport_Click(object sender, EventArgs e)
    {
        // Stops at once if another login has replaced this session.
        if (!CheckConcurrentUsers())
            return;
        // Sets an export cookie for the user with the "Alerts" tag through Export_SetCookie before
        // any file is written.
        Export_SetCookie Setcookie = new Export_SetCookie();
        Setcookie.SetCookie(this.ViewState["UserId"].ToString(), "Alerts");
        // Only the assigned grid is exported; when it has no visible rows, a no-data message is
        // shown instead.
        if (gvAssignedRFID.VisibleRowCount > 0)
        {
            // With no format chosen, the handler ends without a message.
            if (this.ASPxCboExport.Value == null)
            {
                return;
            }
            // Exports in landscape with 30-unit side margins and column widths capped at 140.
            ASPxGridViewExporter1.Landscape = true;
            ASPxGridViewExporter1.LeftMargin = 30;
            ASPxGridViewExporter1.RightMargin = 30;
            // For Arabic, a PDF request is exported as RTF and written out with the "rtf"
            // type.
            bool _Arabic = (this.ViewState["UserLang"].ToString() == "LanguageArNew" ? true : false);
            // For example, the header reads the RFID vehicle assignment caption, a dash, the
            // vehicle-name caption, a colon and the selected vehicle's text.
            string HeaderCaption = resourceManagerMultiLang.GetString("Caption_RFIDVehicleAssignment") + " - " + resourceManagerMultiLang.GetString("Caption_Rpt_VehicleName") + " : " + ddlVehicle.SelectedItem.Text;
            ASPxGridViewExporter1.MaxColumnWidth = 140;
            CompositeLink compositeLink = Export_Grid.CompositeDocument(ASPxGridViewExporter1, HeaderCaption, resourceManagerMultiLang.GetString("Caption_RFIDVehicleAssignment"), false, 25, 25);

            // Scales the document to fit one page wide.
            compositeLink.PrintingSystem.Document.AutoFitToPagesWidth = 1;
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                // Each format writes the stream to the response under the file name
                // VehicleRFIDAssignment_Details; a value not listed here writes nothing.
                switch (this.ASPxCboExport.Value.ToString())
                {
                    case "pdf":
                        if (this.ViewState["UserLang"].ToString() == "LanguageArNew")
                            compositeLink.PrintingSystem.ExportToRtf(stream);
                        else
                            compositeLink.PrintingSystem.ExportToPdf(stream);
                        Export_Grid.WriteToResponse(this.Page, "VehicleRFIDAssignment_Details", true, (_Arabic ? "rtf" : "pdf"), stream);
                        break;
                    case "xls":
                        compositeLink.PrintingSystem.ExportToXls(stream);
                        Export_Grid.WriteToResponse(this.Page, "VehicleRFIDAssignment_Details", true, "xls", stream);
                        break;
                    case "xlsx":
                        compositeLink.PrintingSystem.ExportToXlsx(stream);
                        Export_Grid.WriteToResponse(this.Page, "VehicleRFIDAssignment_Details", true, "xlsx", stream);
                        break;
                    case "rtf":
                        compositeLink.PrintingSystem.ExportToRtf(stream);
                        Export_Grid.WriteToResponse(this.Page, "VehicleRFIDAssignment_Details", true, "rtf", stream);
                        break;
                    case "csv":
                        compositeLink.PrintingSystem.ExportToCsv(stream);
                        Export_Grid.WriteToResponse(this.Page, "VehicleRFIDAssignment_Details", true, "csv", stream);
                        break;

                }
            }

            // Logs the display text of the chosen export format.
            log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + ASPxCboExport.SelectedItem.Text + " Exported", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));

        }
        else
        {
            DisplayMessage(this.btnExport, resourceManagerMultiLang.GetString("Alert_Export_No_Data"));

        }
    }

    public void DisplayMessage(System.Web.UI.Control btnControl, string Message)
    {
        // Appends " !" to the message, so "No data" becomes "No data !", and registers it under a
        // fresh GUID key so that several messages can appear in one response.
        string strscript = "<script> TrinetraCustomAlerts('" + Message + " !') </script>";
        ScriptManager.RegisterStartupScript(btnControl, this.GetType(), System.Guid.NewGuid().ToString(), strscript, false);
    }
    #region Commands For MoveToGeozone
    protected void lnkAssignmentCaption_click(object sender, EventArgs e)
    {
        // Redirecting to the page itself gives a fresh first load, which resets the fleet, vehicle
        // and grid state.
        Response.Redirect("RFIDAssignment.aspx");
    }
    protected void lnkHomeCaption_click(object sender, EventArgs e)
    {
        // Sends the user to the configuration setup page.
        Response.Redirect("ConfigurationSetup.aspx");
    }
    #endregion
}
