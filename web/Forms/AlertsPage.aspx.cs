/*
 * Lists vehicle alarms in a grid filtered by fleet, vehicle, severity, status and date range, and
 * lets the user close selected alarms with an optional email, show them on a map or export them.
 * Page_Load checks the referrer, the session and the single-login entry, then on first load fills
 * the filters and runs a 24-hour search, while later postbacks rebind the grid from a cached copy.
 * Search results live in the application Cache under keys ending in the session id, and the status
 * update, mail and map steps read them back from there. Static page methods answer client scripts
 * with JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Web;
using BusinessFacade;
using Image = System.Web.UI.WebControls.Image;
using Label = System.Web.UI.WebControls.Label;

public partial class Forms_AlertsPage : System.Web.UI.Page
{
    /// <summary>
    /// Form events go to the "FormLog" logger and caught exceptions to "ErrorLog"; the third logger
    /// is named after this class, and only its Name is written into each message as a source tag.
    /// </summary>
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger("FormLog");
    private static readonly log4net.ILog Errorlog = log4net.LogManager.GetLogger("ErrorLog");
    protected static readonly log4net.ILog logging = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Shape of one unclosed alarm as GetUnClosedAlarmByUserID serializes it to JSON; every value
    /// but AlarmId is carried as the text of its data column.
    /// </summary>
    public class AlarmResponse
    {
        public Int64 AlarmId { get; set; }
        public string DateTimeCreated { get; set; }
        public string BoxId { get; set; }
        public string Description { get; set; }
        public string CustomerName { get; set; }
        public string IsClosed { get; set; }
        public string AlarmLevelName { get; set; }
    }

    /// <summary>
    /// One result row of AcknowledgeAlarm or CloseAlarm, copied from the Response_Code and
    /// Response_Message columns before it is serialized to JSON.
    /// </summary>
    public class CloseAlarmResponse
    {
        public int ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
    }

    #region GlobalVariableDecalration

    /// <summary>
    /// resourceManager reads the per-session resource file named in Session["ResourceFileName"],
    /// which holds the column visibility flags, while resourceManagerMultiLang reads the
    /// Resources.&lt;language&gt; file for captions and alerts. Both are rebuilt on each request in
    /// SetCaptions, so resourceManagerMultiLang is null in any code that runs before it.
    /// </summary>
    private System.Resources.ResourceManager resourceManager;
    private ResourceManager resourceManagerMultiLang;
    /// <summary>
    /// True only on first load and after lbtViewAlerts_Click. As a plain field it starts false on
    /// every postback, and BindAlerts then reuses the cached alarm list instead of querying again.
    /// </summary>
    private bool ISSearchClick;
    private long userId;
    private long gintUserId;
    /// <summary>
    /// Holds the cached "tmpDatasource" table for the per-alarm log loop and for the mail step; it
    /// is fetched from Cache again each time rather than kept across requests.
    /// </summary>
    private DataTable alertTable;
    private DataTable dtForCallback;
    private DataTable dtForCallbackAlarm;
    private DataSet UserLangds;
    private DataSet dsAlarmStatistics;
    /// <summary>
    /// Counts of pending, acknowledged and closed alarms, filled at the end of BindAlerts from the
    /// first result table; like every plain field they last only for the current request.
    /// </summary>
    private int AlarmsPendingCount;
    private int AlarmAcknowlegedCount;
    private int AlarmClosedCount;
    private bool AlarmStatus;
    /// <summary>
    /// Kept in ViewState so that values chosen on the postback that opens the confirm panel are
    /// still there on the later postback that performs the update. AlarmackStatus holds the
    /// localized mail subject and details text set in btnGetvalue_click, AlamSts the status code of
    /// the chosen row or mass-update choice, and obj the row values of a single alarm picked by its
    /// image button, which UpdateAlarmStatus reads once and then clears.
    /// </summary>
    private string AlarmackStatus { get { return (string)ViewState["AlarmackStatus"]; } set { ViewState["AlarmackStatus"] = value; } }
    private string AlamSts { get { return (string)ViewState["AlamSts"]; } set { ViewState["AlamSts"] = value; } }
    private object[] obj { get { return (object[])ViewState["AlarmRow"]; } set { ViewState["AlarmRow"] = value; } }
    protected System.Web.UI.HtmlControls.HtmlLink stylesheet2;
    protected System.Web.UI.HtmlControls.HtmlLink GridView;
    protected System.Web.UI.HtmlControls.HtmlLink Editors;
    protected System.Web.UI.HtmlControls.HtmlLink mainstyle;
    /// <summary>
    /// Both properties read the hdnUsersEmail hidden field, and their setters also copy the value
    /// into ViewState under "ListEmail" or "EmailList". Despite the name, the field holds a
    /// comma-separated list of user ids, as GetSelectedIDs and SendAlarmAckMail split it.
    /// </summary>
    public string selectedUsersEmailList { get { return this.hdnUsersEmail.Value.ToString(); } set { this.hdnUsersEmail.Value = value; this.ViewState["ListEmail"] = value; } }
    public string selectedEmailUsersList { get { return this.hdnUsersEmail.Value.ToString(); } set { this.hdnUsersEmail.Value = this.hdnUsersEmail.Value = value; this.ViewState["EmailList"] = value; } }
    /// <summary>
    /// selectedEmailUsers is rebuilt from hdnUsersEmail by GetSelectedIDs and is read while the
    /// user rows are drawn, to restore the tick of each chosen user.
    /// </summary>
    private ArrayList selectedUsersEmail = new ArrayList();
    private ArrayList selectedEmailUsers = new ArrayList();
    #endregion

    /// <summary>
    /// Runs before Page_Load so that the export menu is registered as a full-postback control; a
    /// file written to the response can't travel back through a partial UpdatePanel postback.
    /// </summary>
    public void Page_Init()
    {
        RegisterPostBackControl();
    }

    private void RegisterPostBackControl()
    {
        // The local variable shadows the ScriptManager type, so the call is made on the instance
        // found under the id "ScriptManager1"; if no control has that id the call throws.
        ScriptManager ScriptManager = (ScriptManager)this.Page.FindControl("ScriptManager1");
        ScriptManager.RegisterPostBackControl(this.ExportContextMenu);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The header user control's hidden logout field; when it carries a value, the rest of the
        // page setup is skipped for this request and the field is only emptied.
        HiddenField hdnlogout = this.ucHeader.FindControl("hdnLogout") as HiddenField;

        // On browsers other than IE the resize button is made a full-postback trigger of the
        // grid's update panel; IE gets an asynchronous trigger further down.
        if (Request.Browser.Browser.ToString() != "IE")
        {
            PostBackTrigger trigger = new PostBackTrigger();
            trigger.ControlID = btnResizeEventHandling.UniqueID;
            updGrid.Triggers.Add(trigger);
        }

        // A request without a referrer signs the user out and goes to the login page, unless the
        // CheckExport cookie decrypts to "Alerts". The export handlers call Export_SetCookie with
        // that same page name before streaming a file.
        if (Request.ServerVariables["HTTP_REFERER"] == null && (Request.Cookies["CheckExport"] == null || BusinessFacade.ConfigurationFacade.Decrypt(Request.Cookies["CheckExport"]["PageName"].ToString()) != "Alerts"))
        {
            // Each log line has the form " <userId-userName> <Org:name> <logger> <message>", with
            // the user id and name taken from ViewState or left empty when they are missing.
            log.InfoFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <HTTP_REFERER is NULL>" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));

            // Clears the session and signs out before redirecting; Response.Redirect with one
            // argument ends the request, so nothing later in Page_Load runs for this case.
            Session.Clear();
            FormsAuthentication.SignOut();
            FormsAuthentication.RedirectToLoginPage("Logout=true");
            Response.Redirect("~/Login.aspx?Logout=true");
        }
        else if (Session["UserGroupPrivileges"] == null)
        {
            // A missing UserGroupPrivileges entry is handled as an expired session: it is logged,
            // the session is abandoned and the user is sent to the login page with Logout=false.
            log.InfoFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Session has been expired>" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            Session.Abandon();
            FormsAuthentication.SignOut();
            Response.Redirect("~/Login.aspx?Logout=false");
        }
        else
        {
            // When the header's logout field is set, the page loads nothing on this request and
            // only empties the field.
            if (hdnlogout != null && !string.IsNullOrEmpty(hdnlogout.Value))
            {
                hdnlogout.Value = string.Empty;
            }
            else
            {
                // Built here so that code before SetCaptions can read the per-session resource
                // file; SetCaptions builds it again from the same name.
                resourceManager = new ResourceManager(Session["ResourceFileName"].ToString(), Assembly.Load("App_GlobalResources"));

                if (!IsPostBack)
                {
                    Convert.ToInt32(Session["UserID"].ToString());

                    // The user's language is copied into ViewState once, on first load;
                    // "LanguageEn" is the fallback, and "LanguageArNew" switches the page to
                    // right-to-left with Arabic month names.
                    if (Session["UserLang"] != null && Session["UserLang"].ToString().Trim() != string.Empty)
                    {
                        this.ViewState["UserLang"] = Session["UserLang"].ToString().Trim();
                    }
                    else
                    {
                        this.ViewState["UserLang"] = "LanguageEn";
                    }
                }

                // IE gets an asynchronous trigger on the resize button's Click event, other
                // browsers a full-postback trigger.
                if (Request.Browser.Browser.ToString() == "IE")
                {
                    AsyncPostBackTrigger trigger = new AsyncPostBackTrigger();
                    trigger.ControlID = btnResizeEventHandling.UniqueID;
                    trigger.EventName = "Click";
                    updGrid.Triggers.Add(trigger);
                }
                else
                {
                    PostBackTrigger trigger = new PostBackTrigger();
                    trigger.ControlID = btnResizeEventHandling.UniqueID;
                    updGrid.Triggers.Add(trigger);
                }

                // SetCaptions must run before any code that uses resourceManagerMultiLang, which
                // it creates; it also sets the grid's column visibility before any binding.
                SetCaptions();

                if (this.ViewState["UserId"] != null && this.ViewState["UserId"].ToString() != string.Empty)
                {
                    gintUserId = long.Parse(this.ViewState["UserId"].ToString());
                }

                // The start and end boxes hold "<date> hh:mm tt"; splitting on space and colon
                // gives four parts, so "<date> 03:45 PM" yields the date, "03", "45" and "PM",
                // which go into ViewState for BindAlerts and lnkTest_Click. If the date format
                // itself contains a space or colon the count isn't four and the earlier ViewState
                // values stay.
                if (txtStartDate.Text.Trim() != "")
                {
                    string[] _fromDate = null;
                    _fromDate = txtStartDate.Text.Split(new char[] { ' ', ':' });
                    if (_fromDate.Length == 4)
                    {
                        this.ViewState["_startDate"] = Convert.ToString(_fromDate[0]);
                        this.ViewState["_startHrs"] = Convert.ToString(_fromDate[1]);
                        this.ViewState["_startMin"] = Convert.ToString(_fromDate[2]);
                        this.ViewState["_startAMPM"] = Convert.ToString(_fromDate[3]);
                    }
                }

                if (txtEndDate.Text.Trim() != "")
                {
                    string[] _fromDate = null;
                    _fromDate = txtEndDate.Text.Split(new char[] { ' ', ':' });
                    if (_fromDate.Length == 4)
                    {
                        this.ViewState["_endDate"] = Convert.ToString(_fromDate[0]);
                        this.ViewState["_endHrs"] = Convert.ToString(_fromDate[1]);
                        this.ViewState["_endMin"] = Convert.ToString(_fromDate[2]);
                        this.ViewState["_endAMPM"] = Convert.ToString(_fromDate[3]);
                    }
                }

                if (!this.Page.IsPostBack)
                {
                    // Session["ModuleID"] is read back by LoadGridViewAdvancedFilterSettings when
                    // it loads the saved grid filter.
                    Session["ModuleID"] = 4;

                    // Removing this session's cached list, together with ISSearchClick set just
                    // below, makes BindAlerts query the database instead of reusing an older
                    // result.
                    Cache.Remove("AlarmsList" + Session.SessionID);

                    this.ViewState["tmpStartTime"] = System.DateTime.Now.ToString();

                    ISSearchClick = true;

                    // Must precede ImplementUserPrivileges and BindData, which read UserId,
                    // OrganizationID, UserGroupId and the admin flag from ViewState.
                    LoadLoginDetailsInViewState();

                    this.ImplementUserPrivileges();

                    // The default range is the last 24 hours, formatted with the page's date
                    // format from hdnDateFormat plus " hh:mm tt"; for Arabic, GetMonthValueArbic
                    // swaps the English month abbreviations for Arabic month names. The split
                    // below is repeated because the boxes were only just filled, after the earlier
                    // split had read their posted values.
                    DateTime yesterday = new DateTime();
                    DateTime currentDt = new DateTime();

                    yesterday = System.DateTime.Now;
                    yesterday = yesterday.AddHours(-24);
                    currentDt = System.DateTime.Now;

                    if (this.ViewState["UserLang"].ToString() == "LanguageArNew")
                    {
                        txtStartDate.Text = Export_Grid.GetMonthValueArbic(yesterday.ToString(hdnDateFormat.Value + " hh:mm tt"));
                        txtEndDate.Text = Export_Grid.GetMonthValueArbic(currentDt.ToString(hdnDateFormat.Value + " hh:mm tt"));
                    }
                    else
                    {
                        txtStartDate.Text = yesterday.ToString(hdnDateFormat.Value + " hh:mm tt");
                        txtEndDate.Text = currentDt.ToString(hdnDateFormat.Value + " hh:mm tt");
                    }

                    if (txtStartDate.Text.Trim() != "")
                    {
                        string[] _fromDate = null;
                        _fromDate = txtStartDate.Text.Split(new char[] { ' ', ':' });
                        if (_fromDate.Length == 4)
                        {
                            this.ViewState["_startDate"] = Convert.ToString(_fromDate[0]);
                            this.ViewState["_startHrs"] = Convert.ToString(_fromDate[1]);
                            this.ViewState["_startMin"] = Convert.ToString(_fromDate[2]);
                            this.ViewState["_startAMPM"] = Convert.ToString(_fromDate[3]);
                        }
                    }

                    if (txtEndDate.Text.Trim() != "")
                    {
                        string[] _fromDate = null;
                        _fromDate = txtEndDate.Text.Split(new char[] { ' ', ':' });
                        if (_fromDate.Length == 4)
                        {
                            this.ViewState["_endDate"] = Convert.ToString(_fromDate[0]);
                            this.ViewState["_endHrs"] = Convert.ToString(_fromDate[1]);
                            this.ViewState["_endMin"] = Convert.ToString(_fromDate[2]);
                            this.ViewState["_endAMPM"] = Convert.ToString(_fromDate[3]);
                        }
                    }

                    // BindData fills fleets, vehicles, severities, the status lists and users, and
                    // runs the first search with isFirstTimeLoad set and no date filter, so no
                    // fleet, vehicle or date parameter is sent.
                    BindData();  //gvData is loaded here

                    updGrid.Update();

                    // Sorts newest first on the DateTimeCreatedSort column; the search handler
                    // later sorts on DateTimeCreated instead.
                    gvData.SortBy(gvData.Columns["DateTimeCreatedSort"], DevExpress.Data.ColumnSortOrder.Descending);

                    ddlFleet.Focus();

                    this.LoadGridViewAdvancedFilterSettings();
                }
                else
                {
                    ImplementUserPrivileges();

                    // The client can post the event target "UpdateAlarmStatus" to run the status
                    // update without a button event, or "ClearSelection" to empty the grid
                    // selection.
                    if (Request.Params[postEventSourceID] != null && Request.Params[postEventSourceID] == "UpdateAlarmStatus")
                    {
                        UpdateAlarmStatus(null, new EventArgs());
                    }
                    else if (Request.Params[postEventSourceID] != null && Request.Params[postEventSourceID] == "ClearSelection")
                    {
                        gvData.Selection.UnselectAll();
                    }

                    // The grid is given its data source again on every postback when this
                    // session's cached alarm list exists, so it can serve its own paging, sorting
                    // and selection.
                    if (Cache["AlarmsList" + Session.SessionID] != null)
                    {
                        this.gvData.AutoGenerateColumns = true;
                        this.gvData.DataSource = Cache["AlarmsList" + Session.SessionID] as DataTable;
                        this.gvData.DataBind();
                        updGrid.Update();
                    }
                    // LoadUsers rebinds the notification user grid and restores the ticks from the
                    // hidden id list on every postback.
                    LoadUsers();

                    string Hm = "<script language='javascript' type='text/javascript'>";
                    Hm += "CheckTimePicker(document.getElementById('ddlFromHours'),'ddlFromAMPM'); CheckTimePicker(document.getElementById('ddlToHours'),'ddlToAMPM');";
                    Hm += " </script>";
                    // A new GUID key each time keeps the script from being dropped as a duplicate
                    // of one registered earlier under the same type and key.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), Hm, false);
                }

                // The single-login check runs last; when it fails it has already signed the user
                // out, and the return only ends Page_Load early.
                if (!CheckConcurrentUsers())
                    return;
            }
        }

        // On first load the total time since tmpStartTime is logged.
        if (!IsPostBack)
        {
            log.InfoFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Page Load Total Time:" + ConfigurationFacade.CalculateTimeDiff(this.ViewState["tmpStartTime"].ToString(), System.DateTime.Now.ToString()) + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
        }

    }

    /// <summary>
    /// Turns the comma-separated ids in hdnUsersEmail into selectedEmailUsers; empty entries are
    /// dropped, so ",12,,15," gives "12" and "15", and an empty field leaves the list empty.
    /// </summary>
    protected void GetSelectedIDs()
    {
        string[] IDs = new string[0];

        if (hdnUsersEmail.Value != string.Empty)
        {
            IDs = hdnUsersEmail.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        selectedEmailUsers = new ArrayList();

        if (IDs.Length > 0)
        {
            selectedEmailUsers.AddRange(IDs);
        }
    }

    /// <summary>
    /// Sizes the chart to 585 by 200 and returns the given control unchanged.
    /// </summary>
    public HtmlGenericControl SetControlVisiblity(HtmlGenericControl controlName, WebChartControl wcc)
    {   
        HtmlGenericControl h1 = controlName;
        wcc.Height = 200;
        wcc.Width = 585;
        return h1;   
    }

    public void GetAlarmStatus()
    {
        if (ddlAlarmStatus.Items.Count == 0)
        {

            ListItem all = new ListItem();
            all.Text = resourceManagerMultiLang.GetString("Caption_All");
            all.Value = "All";
            ddlAlarmStatus.Items.Add(all);


            ListItem unaccepted = new ListItem();
            unaccepted.Text = resourceManagerMultiLang.GetString("Caption_Pending");
            unaccepted.Value = "New";
            ddlAlarmStatus.Items.Add(unaccepted);


            ListItem closed = new ListItem();
            closed.Text = resourceManagerMultiLang.GetString("Caption_Closed");
            closed.Value = "Closed";
            ddlAlarmStatus.Items.Add(closed);


            ListItem Pending = new ListItem();
            Pending.Text = resourceManagerMultiLang.GetString("Caption_Closed");
            Pending.Value = "2";
            ddlMassUpdateStatus.Items.Add(Pending);


            ListItem select = new ListItem();
            select.Text = resourceManagerMultiLang.GetString("Caption_Select");
            select.Value = "0";
            ddlMassUpdateStatus.Items.Insert(0, select);


            ddlAlarmStatus.SelectedIndex = 0;
            ddlMassUpdateStatus.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Variant whose status values are "0", "1" and "4" and whose mass-update choices depend on the
    /// privilege: 1 adds items with values "1" and "2", 2 adds only "1", 3 adds only "2", and any
    /// other value leaves just the select item at index 0. Like the other overload it does nothing
    /// once the status list has items.
    /// </summary>
    public void GetAlarmStatus(int priviledge)
    {
        if (ddlAlarmStatus.Items.Count == 0)
        {

            ListItem all = new ListItem();
            all.Text = resourceManagerMultiLang.GetString("Caption_All");
            all.Value = "0";
            ddlAlarmStatus.Items.Add(all);


            ListItem unaccepted = new ListItem();
            unaccepted.Text = resourceManagerMultiLang.GetString("Caption_Pending");
            unaccepted.Value = "1";
            ddlAlarmStatus.Items.Add(unaccepted);


            ListItem closed = new ListItem();
            closed.Text = resourceManagerMultiLang.GetString("Caption_Closed");
            closed.Value = "4";
            ddlAlarmStatus.Items.Add(closed);

            if (priviledge == 1)
            {
                ListItem Acknowledged = new ListItem();
                Acknowledged.Text = resourceManagerMultiLang.GetString("Tooltip_Command_Ack_Status");
                Acknowledged.Value = "1";
                ddlMassUpdateStatus.Items.Add(Acknowledged);

                ListItem Pending = new ListItem();
                Pending.Text = resourceManagerMultiLang.GetString("Caption_Closed");
                Pending.Value = "2";
                ddlMassUpdateStatus.Items.Add(Pending);
            }
            else if (priviledge == 2)
            {
                ListItem Acknowledged = new ListItem();
                Acknowledged.Text = resourceManagerMultiLang.GetString("Tooltip_Command_Ack_Status");
                Acknowledged.Value = "1";
                ddlMassUpdateStatus.Items.Add(Acknowledged);
            }
            else if (priviledge == 3)
            {
                ListItem Pending = new ListItem();
                Pending.Text = resourceManagerMultiLang.GetString("Caption_Closed");
                Pending.Value = "2";
                ddlMassUpdateStatus.Items.Add(Pending);
            }


            ListItem select = new ListItem();
            select.Text = resourceManagerMultiLang.GetString("Caption_Select");
            select.Value = "0";
            ddlMassUpdateStatus.Items.Insert(0, select);
            

            ddlAlarmStatus.SelectedIndex = 0;
            ddlMassUpdateStatus.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Builds the two resource managers and applies the language, captions, column visibility and
    /// client scripts. Without Session["ResourceFileName"] only the default validation script is
    /// registered, and resourceManagerMultiLang stays null for the rest of the request.
    /// </summary>
    private void SetCaptions()
    {
        if (Session["ResourceFileName"] != null)
        {
            resourceManager = new ResourceManager(Session["ResourceFileName"].ToString(), Assembly.Load("App_GlobalResources"));
            // The language resource name is "Resources." plus the ViewState language, e.g.
            // "Resources.LanguageArNew".
            resourceManagerMultiLang = new ResourceManager("Resources." + ((this.ViewState["UserLang"].ToString() == "LanguageEn") ? "LanguageEn" : this.ViewState["UserLang"].ToString()), Assembly.Load("App_GlobalResources"));
            resourceManager = new ResourceManager(Session["ResourceFileName"].ToString(), Assembly.Load("App_GlobalResources"));

            // Arabic turns the grid and the export menu right to left, puts the column
            // customization window on the left and loads the Arabic date picker script; other
            // languages get the left-to-right setup and the default picker.
            if (this.ViewState["UserLang"].ToString() == "LanguageArNew")
            {
                this.gvData.RightToLeft = DevExpress.Utils.DefaultBoolean.True;
                this.gvData.SettingsPopup.CustomizationWindow.HorizontalAlign = DevExpress.Web.PopupHorizontalAlign.LeftSides;
                ClientScript.RegisterClientScriptInclude(System.Guid.NewGuid().ToString(), "../js/ui.datepicker_Ar.js");
                this.ExportContextMenu.RightToLeft = DevExpress.Utils.DefaultBoolean.True;
            }
            else
            {
                this.gvData.RightToLeft = DevExpress.Utils.DefaultBoolean.False;
                ClientScript.RegisterClientScriptInclude(System.Guid.NewGuid().ToString(), "../js/ui.datepicker.js");
                this.ExportContextMenu.RightToLeft = DevExpress.Utils.DefaultBoolean.False;
            }
            this.gvData.SettingsPager.Summary.Text= resourceManagerMultiLang.GetString("Caption_GridPagingFormat");
            btnChangeStatus.Text = "&nbsp;" + resourceManagerMultiLang.GetString("Caption_Update");
            btnMap.Text = "&nbsp;" + resourceManagerMultiLang.GetString("Caption_MapitBut");
            btnExport.Text = "&nbsp;" + resourceManagerMultiLang.GetString("Caption_Export");

            lbl_msg12.Text = resourceManagerMultiLang.GetString("Caption_ProcessingPleasewait");
            lblAlertPageCaption.Text = resourceManagerMultiLang.GetString("Caption_Alarms");
            lblChangeStatus.Text = resourceManagerMultiLang.GetString("Caption_ChangeStatus");

            imgUser.Attributes.Add("title", resourceManagerMultiLang.GetString("Caption_UserName"));

            // Column visibility comes from the per-session resource file as text parsed by
            // Convert.ToBoolean, so each value must read "True" or "False" in any case; a missing
            // entry gives false, and any other text throws and stops the caption setup.
            this.gvData.Columns["AlarmStatusDesc"].Visible = Convert.ToBoolean(resourceManager.GetString("Visibility_Alarm_Status"));
            this.gvData.Columns["VehicleDescription"].Visible = Convert.ToBoolean(resourceManager.GetString("Visbility_VehicleName"));
            this.gvData.Columns["AlarmLevelName"].Visible = Convert.ToBoolean(resourceManager.GetString("Visibility_Severity"));
            this.gvData.Columns["AlarmDesc"].Visible = Convert.ToBoolean(resourceManager.GetString("Visibility_AlarmDesc"));
            this.gvData.Columns["ACKStatus"].Visible = false;
            this.gvData.Columns["DateTimeClosed"].Visible = Convert.ToBoolean(resourceManager.GetString("Visibility_ClosedStatus"));

            gvData.SettingsText.EmptyDataRow = resourceManagerMultiLang.GetString("Alert_GridEmpty");
            this.gvData.SettingsLoadingPanel.Text = resourceManagerMultiLang.GetString("Caption_GridLoading");
            // Passes ten localized messages to the client function SetAlertMessages in a fixed
            // positional order, so adding or moving one means changing that function's parameters
            // as well.
            string str = "SetAlertMessages('" + resourceManagerMultiLang.GetString("Alert_Select_Vehicle") + "',";
            str = str + "'" + resourceManagerMultiLang.GetString("Alert_Alerts_SelectAlarms") + "',";
            str = str + "'" + resourceManagerMultiLang.GetString("Alert_Alerts_SelectAlarmStatus") + "',";
            str = str + "'" + resourceManagerMultiLang.GetString("Alert_Alerts_ConfirmAcknowledgeAlarms") + "',";
            str = str + "'" + resourceManagerMultiLang.GetString("Alert_Alerts_ConfirmCloseAlarms") + "',";
            str = str + "'" + resourceManagerMultiLang.GetString("Alert_Alerts_AckConfirmation") + "',";
            str = str + "'" + resourceManagerMultiLang.GetString("Alert_SelectAlarms") + "',";
            str = str + "'" + resourceManagerMultiLang.GetString("Alert_Alerts_CloseConfirmation") + "',";
            str = str + "'" + resourceManagerMultiLang.GetString("Alert_AcknowledgedAlarms") + "',";
            str = str + "'" + resourceManagerMultiLang.GetString("Alert_AlreadyClosed") + "');";
            ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), str, true);

            VWarning.Text = resourceManagerMultiLang.GetString("Caption_Warning");
            VPending.Text = resourceManagerMultiLang.GetString("Caption_Pending");
            VClose.Text = resourceManagerMultiLang.GetString("Caption_Closed");
            VCritical.Text = resourceManagerMultiLang.GetString("Caption_CriticalToolTip");
            VNoAlarms.Text = resourceManagerMultiLang.GetString("Caption_NoAlarms");
            btnLegends.Text = "&nbsp;" + resourceManagerMultiLang.GetString("Caption_Legend");

            // The validation script path itself comes from the language file under
            // "JS_FormValidation".
            ClientScript.RegisterClientScriptInclude(System.Guid.NewGuid().ToString(), resourceManagerMultiLang.GetString("JS_FormValidation"));
        }
        else
        {
            ClientScript.RegisterClientScriptInclude(System.Guid.NewGuid().ToString(), "../js/FormValidations.js");
        }
    }

    /// <summary>
    /// Checks that this page's session is the one the application Cache records for the user: the
    /// entry keyed by the upper-cased user id holds a comma list whose first part is a session id.
    /// A missing entry signs out and redirects to login; a different id signs out and registers a
    /// script that shows the localized session-closed alert and moves the browser to ../Login.aspx.
    /// With no UserId in ViewState it returns true.
    /// </summary>
    private bool CheckConcurrentUsers()
    {
        if (this.ViewState["UserId"] != null)
        {
            // Convert.ToString of a missing Cache entry gives an empty string, which the check
            // below handles the same way as null.
            string values = Convert.ToString(Cache[this.ViewState["UserId"].ToString().ToUpper()]);

            if (values == null || values == string.Empty)
            {
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                return false;
            }

            string[] arrValues = values.Split(new char[] { ',' });
            string sid = arrValues[0].ToString();

            if (this.ViewState["SessionId"].ToString().Trim() != sid)
            {
                FormsAuthentication.SignOut();
                string Hm = "<script language='javascript' type='text/javascript'>";
                Hm = Hm + "CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Session_Closed") + "');";
                Hm += "location.href='../Login.aspx';";
                Hm += " </script>";
                ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), Hm, false);
                return false;
            }

        }
        return true;
    }

    private void ImplementUserPrivileges()
    {
        // Rights are looked up for module "4" with the session id; the ApplnIsServer setting
        // "Server02" selects one set of operation type ids and other servers another, and the
        // grid's Checkbox column is set hidden on both paths.
        DataTable dtUserRights = UserGroupPrivileges.GetUserRights("4", Session.SessionID);

        if (System.Configuration.ConfigurationManager.AppSettings["ApplnIsServer"] == "Server02")
        {
            if (dtUserRights.Select("OperationTypeID IN (365,366,15)").Length > 0)
            {
                gvData.Columns["Checkbox"].Visible = false;
            }
            else
            {
                gvData.Columns["Checkbox"].Visible = false;
            }
        }
        else
        {
            if (dtUserRights.Select("OperationTypeID IN (369,370,15)").Length > 0)
            {
                gvData.Columns["Checkbox"].Visible = false;
            }
            else
            {
                gvData.Columns["Checkbox"].Visible = false;
            }
        }

        dtUserRights = UserGroupPrivileges.GetUserRights("28", Session.SessionID);
    }

    /// <summary>
    /// Severities must be bound before BindAlerts, which reads the selected severity's text; the
    /// status list is still empty during that first search (index -1), so no status parameter is
    /// sent. Any exception stops the remaining steps and is only logged.
    /// </summary>
    private void BindData()
    {
        try
        {
            this.BindFleets();
            this.BindVehicles();
            this.BindSeverities();
            this.BindAlerts(false, true);
            this.GetAlarmStatus();
            this.LoadUsers();
        }
        catch (Exception ex)
        {
            StackFrame stackFrame = new StackFrame();
            System.Reflection.MethodBase methodBase = stackFrame.GetMethod();

            Errorlog.ErrorFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
        }
    }

    /// <summary>
    /// Loads this user's severities and adds an "All" entry with value "0" at index 0, which
    /// BindAlerts treats as no severity filter.
    /// </summary>
    private void BindSeverities()
    {
        ddlSeverities.DataSource = GeozoneFacade.GetSeveritiesAlarm(this.ViewState["UserId"].ToString()).Tables[0];
        ddlSeverities.DataTextField = "AlarmLevelName";
        ddlSeverities.DataValueField = "AlarmLevelID";
        ddlSeverities.DataBind();
        ddlSeverities.Items.Insert(0, new ListItem("All", "0"));
    }

    /// <summary>
    /// Users with the admin flag or user group "35" get every fleet of the organization, others
    /// only their own fleets. After binding, non-admins start on the session's default fleet when
    /// one is set, and the vehicle list is filled for whichever fleet is selected. With no fleets
    /// the list stays empty and no vehicles are loaded.
    /// </summary>
    private void BindFleets()
    {
        DataTable dtFleets = new DataTable();
        // Convert.ToBoolean reads the "True"/"False" text stored by LoadLoginDetailsInViewState; a
        // missing value counts as false.
        if (Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]) || this.ViewState["UserGroupId"].ToString() == "35")
        {
            dtFleets = ConfigurationFacade.GetAllFleets(null, Convert.ToInt64(this.ViewState["OrganizationID"]), Convert.ToInt64(this.ViewState["UserId"].ToString())).Tables[0];
        }
        else
        {
            dtFleets = ConfigurationFacade.GetFleetByUser(Convert.ToInt64(this.ViewState["UserId"].ToString())).Tables[0];
        }

        if (dtFleets.Rows.Count > 0)
        {
            this.ddlFleet.DataValueField = "FleetID";
            this.ddlFleet.DataTextField = "FleetName";
            this.ddlFleet.DataSource = dtFleets;
            this.ddlFleet.DataBind();
            this.ddlFleet.SelectedIndex = 0;

            // The session default fleet applies only to non-admin users and only when it is set;
            // it must be one of the fleets just bound.
            if (!Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]))
                if (Session["DefaultFleetID"] != null && Session["DefaultFleetID"].ToString() != string.Empty)
                {
                    this.ddlFleet.SelectedValue = Convert.ToString(Session["DefaultFleetID"]);
                }

            // Called directly because setting SelectedValue in code raises no change event; it
            // fills the vehicle list for the fleet now selected.
            this.ddlFleet_SelectedIndexChanged(this.ddlFleet, new EventArgs());
        }
    }

    /// <summary>
    /// Searches alarms and binds them to the grid. A database query runs only when this session has
    /// no cached list and ISSearchClick is set; otherwise the cached table is reused, so new
    /// filters take effect only through lbtViewAlerts_Click or a first load. Datefilter adds the
    /// start and end time, and isFirstTimeLoad leaves out fleet and vehicle. Result tables are used
    /// by position: 0 holds the alarms, 1 decides whether mass update is offered, and 3 and 4 are
    /// cached under their own keys.
    /// </summary>
    private void BindAlerts(bool Datefilter, bool isFirstTimeLoad)
    {
        DataSet dsAlerts = new DataSet();
        StringBuilder strSearch = new StringBuilder();
        strSearch.Append(((this.ViewState["UserId"] != null) ? (this.ViewState["UserId"].ToString() + " <" + this.ViewState["UserName"]) == null ? this.ViewState["UserName"].ToString() : "> " : "Not logged in ") + " - " + Session.SessionID + " ,");

        try
        {
            DataTable dtAlerts;

            if (Cache["AlarmsList" + Session.SessionID] == null && ISSearchClick)
            {
                string sp = "rvlf_sp_GetAlarms_Opt_Techno";
                strSearch.Append(" Procedure name : " + sp + ",");
                // Parameters go into a Hashtable keyed by stored-procedure parameter name; a
                // filter is left out when its list is on index 0 ("All") or has no selection.
                Hashtable htParams = new Hashtable();
                if (!isFirstTimeLoad)
                {
                    if (ddlFleet.SelectedIndex != -1)
                    {
                        htParams.Add("@bigFleetID", ddlFleet.SelectedValue);                        
                    }
                    if (ddlVehicle.SelectedIndex != 0)
                    {
                        htParams.Add("@intBoxID", ddlVehicle.SelectedItem.Value.ToString());
                    }
                    strSearch.Append("Fleet : " + ddlFleet.SelectedItem.Text + "{" + ddlFleet.SelectedItem.Value != null ? ddlFleet.SelectedValue : "All}, Vehicle : " + ddlVehicle.SelectedItem.Text + "{" + ddlVehicle.SelectedValue != null ? ddlVehicle.SelectedValue : "All}");
                }
                else
                {
                    // On first load the log records "All" for fleet and vehicle, since neither is
                    // sent.
                    strSearch.Append("Fleet : All {All}, Vehicle : All {All}");
                }

                if (ddlAlarmStatus.SelectedIndex != 0 && ddlAlarmStatus.SelectedIndex != -1)
                {
                    // With the values from the parameterless GetAlarmStatus this adds "@bitIsNew"
                    // or "@bitIsClosed" set to true.
                    htParams.Add("@bitIs" + ddlAlarmStatus.SelectedItem.Value, true);
                    strSearch.Append("Status:" + ddlAlarmStatus.SelectedItem.Value + " ,");
                }
                // Index 2 is the closed entry of that list; it also sends @bigClosedBy, null when
                // the closed-by list is on "All" or has no selection.
                if (ddlAlarmStatus.SelectedIndex == 2)
                {
                    htParams["@bitIsClosed"] = true;
                    htParams.Add("@bigClosedBy", ddlAcceptedBy.SelectedIndex == 0 || ddlAcceptedBy.SelectedIndex == -1 ? null : ddlAcceptedBy.SelectedItem.Value.ToString());
                    strSearch.Append("ClosedBy : " + ddlAcceptedBy.SelectedItem.Text);
                }
                // Index 0 of the severity list is the "All" entry added by BindSeverities.
                strSearch.Append(",Severity:" + ddlSeverities.SelectedItem.Text);
                if (ddlSeverities.SelectedIndex != 0)
                {
                    htParams.Add("@siSeverityLevel", ddlSeverities.SelectedValue);
                }

                DateTime _startDate = DateTime.Now;
                DateTime _endDate = DateTime.Now;
                if (Datefilter)
                {
                    int _startHrs = 0;
                    int _endHrs = 0;
                    // Converts the 12-hour parts to a 24-hour hour: "12" AM gives 0, "12" PM gives
                    // 12, other AM hours stay as they are (9 AM gives 9), and other PM hours add
                    // 12 (3 PM gives 15). The same rule runs for the end time below and in
                    // lnkTest_Click.
                    if (Convert.ToString(this.ViewState["_startAMPM"]) == "AM" || (Convert.ToString(this.ViewState["_startHrs"]) == "12"))
                    {
                        if ((Convert.ToString(this.ViewState["_startHrs"]) == "12" && Convert.ToString(this.ViewState["_startAMPM"]) == "AM"))
                        {
                            _startHrs = 0;
                        }
                        else
                        {
                            _startHrs = Convert.ToInt32(this.ViewState["_startHrs"]);
                        }
                    }
                    else
                    {
                        _startHrs = 12 + Convert.ToInt32(this.ViewState["_startHrs"]);
                    }

                    if (Convert.ToString(this.ViewState["_endAMPM"]) == "AM" || (Convert.ToString(this.ViewState["_endHrs"]) == "12"))
                    {
                        if ((Convert.ToString(this.ViewState["_endHrs"]) == "12" && Convert.ToString(this.ViewState["_endAMPM"]) == "AM"))
                        {
                            _endHrs = 0;
                        }
                        else
                        {
                            _endHrs = Convert.ToInt32(this.ViewState["_endHrs"]);
                        }
                    }
                    else
                    {
                        _endHrs = 12 + Convert.ToInt32(this.ViewState["_endHrs"]);
                    }

                    // Arabic dates get their English month abbreviations back before ParseExact,
                    // which uses the page's date format in the current culture; the hour and
                    // minute from the ViewState parts are then put back in with seconds at zero.
                    if (this.ViewState["UserLang"].ToString() == "LanguageArNew")
                    {
                        _startDate = DateTime.ParseExact(Export_Grid.GetMonthValueEnglish(Convert.ToString(this.ViewState["_startDate"])), hdnDateFormat.Value, System.Globalization.CultureInfo.CurrentCulture);
                        _endDate = DateTime.ParseExact(Export_Grid.GetMonthValueEnglish(Convert.ToString(this.ViewState["_endDate"])), hdnDateFormat.Value, System.Globalization.CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        _startDate = DateTime.ParseExact(Convert.ToString(this.ViewState["_startDate"]), hdnDateFormat.Value, System.Globalization.CultureInfo.CurrentCulture);
                        _endDate = DateTime.ParseExact(Convert.ToString(this.ViewState["_endDate"]), hdnDateFormat.Value, System.Globalization.CultureInfo.CurrentCulture);
                    }

                    _startDate = new DateTime(_startDate.Year, _startDate.Month, _startDate.Day, _startHrs, Convert.ToInt32(this.ViewState["_startMin"]), 00);
                    _endDate = new DateTime(_endDate.Year, _endDate.Month, _endDate.Day, _endHrs, Convert.ToInt32(this.ViewState["_endMin"]), 00);

                    // A start after the end shows a localized alert and returns without querying;
                    // the finally block still runs the client HidePopUp call.
                    if (_startDate > _endDate)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), System.Guid.NewGuid().ToString(), "<script>HidePopUp();CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Caption_PleaseSelectValidDate") + "');</script>", false);
                        return;
                    }
                    htParams.Add("@dtStartDate", _startDate);
                    htParams.Add("@dtEndDate", _endDate);
                    // hdfStartDate and hdfEndDate keep the range as entered, e.g. "<date> 03 : 45
                    // PM", for the From and To placeholders of the export header.
                    this.ViewState["hdfStartDate"] = Convert.ToString(this.ViewState["_startDate"]) + " " + Convert.ToString(this.ViewState["_startHrs"]) + " : " + Convert.ToString(this.ViewState["_startMin"]) + " " + Convert.ToString(this.ViewState["_startAMPM"]);
                    this.ViewState["hdfEndDate"] = Convert.ToString(this.ViewState["_endDate"]) + " " + Convert.ToString(this.ViewState["_endHrs"]) + " : " + Convert.ToString(this.ViewState["_endMin"]) + " " + Convert.ToString(this.ViewState["_endAMPM"]);
                    strSearch.Append(ddlFleet.SelectedItem.Text + "   From : " + _startDate.ToString("dd-MMM-yyyy hh:mm:ss tt") + "  To : " + _endDate.ToString("dd-MMM-yyyy hh:mm:ss tt"));

                }
                // User and organization are sent on every query; a missing user id goes as "0".
                htParams.Add("@bigQueryingUser", this.ViewState["UserId"] == null ? "0" : this.ViewState["UserId"].ToString());
                htParams.Add("@bigOrganizationID", this.ViewState["OrganizationID"].ToString());
                strSearch.Append(" User:1 , ");
                dsAlerts = AlarmsFacade.ExecuteDataset(htParams);

                dtAlerts = dsAlerts.Tables[0];


                // The mass-update list and button are offered only when the second result table
                // has rows.
                if (dsAlerts.Tables[1].Rows.Count > 0)
                {
                    ddlMassUpdateStatus.Enabled = true;
                    btnChangeStatus.Visible = true;
                }
                else
                {
                    ddlMassUpdateStatus.Enabled = false;
                    btnChangeStatus.Visible = false;
                }

                // Caches the result for this session until lbtViewAlerts_Click or the next first
                // load removes it; ISSearchClick is reset so any further bind in this request
                // reuses it.
                Cache.Insert("AlarmsList" + Session.SessionID, dtAlerts);
                ISSearchClick = false;
            }
            else
            {
                dtAlerts = Cache["AlarmsList" + Session.SessionID] as DataTable;
            }

            // Writes the SortExpression and SortDirection ViewState keys, which LoadUsers also
            // overwrites with its own values; each method sets them just before it uses them.
            this.ViewState["SortExpression"] = "DateTimeCreated";
            this.ViewState["SortDirection"] = "DESC";
        
            dtAlerts.DefaultView.Sort = this.ViewState["SortExpression"].ToString() + " " + this.ViewState["SortDirection"].ToString();
        
            this.gvData.DataSource = null;
            // ToTable copies the rows in sorted order, newest first; one copy is cached as
            // "tmpDatasource" for the update log and the mail, and another becomes the grid's data
            // source.
            Cache.Insert("tmpDatasource" + Session.SessionID, dtAlerts.DefaultView.ToTable());
            this.gvData.DataSource = dtAlerts.DefaultView.ToTable();
            this.gvData.DataBind();



            DataTable dtAlerMarsBox;
            DataTable dtAlertsCount;

            dtAlerMarsBox = new DataTable();
            dtAlertsCount = new DataTable();


            dtAlerMarsBox = dsAlerts.Tables[3];
            dtAlertsCount = dsAlerts.Tables[4];


            Cache.Insert("AlermData" + Session.SessionID, dtAlerMarsBox.DefaultView.ToTable());
            Cache.Insert("AlertDataStatistics" + Session.SessionID, dtAlertsCount.DefaultView.ToTable());


            // The three row filters count rows with neither an accepted nor a closed user as
            // pending, rows with an accepted user but no closed user as acknowledged, and rows
            // with a closed user as closed.
            dsAlarmStatistics = dsAlerts.Copy();

            if (dsAlarmStatistics != null && dsAlarmStatistics.Tables[0].Rows.Count > 0)
            {
                dsAlarmStatistics.Tables[0].DefaultView.RowFilter = "(AcceptedUser is null or AcceptedUser = '') and (ClosedUser is null or ClosedUser = '')";
                AlarmsPendingCount = dsAlarmStatistics.Tables[0].DefaultView.ToTable().Rows.Count;

                dsAlarmStatistics.Tables[0].DefaultView.RowFilter = "(AcceptedUser not is null or AcceptedUser <> '') and (ClosedUser is null or ClosedUser = '')";
                AlarmAcknowlegedCount = dsAlarmStatistics.Tables[0].DefaultView.ToTable().Rows.Count;

                dsAlarmStatistics.Tables[0].DefaultView.RowFilter = "(ClosedUser not is null or ClosedUser <> '')";
                AlarmClosedCount = dsAlarmStatistics.Tables[0].DefaultView.ToTable().Rows.Count;
            }
        }
        catch (Exception ex)
        {
            StackFrame stackFrame = new StackFrame();
            System.Reflection.MethodBase methodBase = stackFrame.GetMethod();

            Errorlog.ErrorFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
        }
        finally
        {
            // Runs the client HidePopUp call whether the search succeeded, failed or returned
            // early.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
    }

    #region WebchartEvents
    /// <summary>
    /// Colors pie slices and their legend marks by argument text, with a bottom-to-top gradient
    /// from the first color to the second; arguments other than the four listed keep the chart's
    /// own colors. It returns at once when the series isn't drawn as a pie.
    /// </summary>
    protected void wcCriticalAlertReport_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
    {

        PieDrawOptions point = e.SeriesDrawOptions as PieDrawOptions;
        PieDrawOptions legpoint = e.LegendDrawOptions as PieDrawOptions;

        if (point == null)
            return;

        string argument = e.SeriesPoint.Argument;
        switch (argument)
        {
            case "Notify":
                point.Color = Color.FromArgb(25, 25, 112);
                point.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;
                legpoint.Color = Color.FromArgb(25, 25, 112);
                ((PolygonGradientFillOptions)point.FillStyle.Options).Color2 = Color.FromArgb(70, 130, 180);
                ((PolygonGradientFillOptions)legpoint.FillStyle.Options).Color2 = Color.FromArgb(70, 130, 180);
                ((PolygonGradientFillOptions)point.FillStyle.Options).GradientMode = PolygonGradientMode.BottomToTop;
                break;
            case "No Alarm":
                point.Color = Color.FromArgb(34, 139, 34);
                point.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;
                legpoint.Color = Color.FromArgb(34, 139, 34);
                ((PolygonGradientFillOptions)point.FillStyle.Options).Color2 = Color.FromArgb(154, 205, 50);
                ((PolygonGradientFillOptions)legpoint.FillStyle.Options).Color2 = Color.FromArgb(154, 205, 50);
                ((PolygonGradientFillOptions)point.FillStyle.Options).GradientMode = PolygonGradientMode.BottomToTop;
                break;
            case "Warning":
                point.Color = Color.FromArgb(255, 215, 0);
                point.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;
                legpoint.Color = Color.FromArgb(255, 215, 0);
                ((PolygonGradientFillOptions)legpoint.FillStyle.Options).Color2 = Color.FromArgb(238, 232, 170);
                ((PolygonGradientFillOptions)point.FillStyle.Options).Color2 = Color.FromArgb(238, 232, 170);
                ((PolygonGradientFillOptions)point.FillStyle.Options).GradientMode = PolygonGradientMode.BottomToTop;
                break;
            case "Critical":
                point.Color = Color.FromArgb(255, 0, 0);
                point.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;
                legpoint.Color = Color.FromArgb(255, 0, 0);
                ((PolygonGradientFillOptions)point.FillStyle.Options).Color2 = Color.FromArgb(242, 177, 166);
                ((PolygonGradientFillOptions)legpoint.FillStyle.Options).Color2 = Color.FromArgb(242, 177, 166);
                ((PolygonGradientFillOptions)point.FillStyle.Options).GradientMode = PolygonGradientMode.BottomToTop;
                break;
        }

    }

    /// <summary>
    /// Applies a shared legend style: centered above the chart, left to right, bold 8-point Arial,
    /// with no border or fill. The white background set first is replaced by the transparent one
    /// that follows.
    /// </summary>
    private void BindChartSettings(WebChartControl wcc)
    {
        wcc.Legend.Antialiasing = false;
        wcc.Legend.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Empty;
        wcc.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
        wcc.Legend.Direction = LegendDirection.LeftToRight;
        wcc.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Center;
        wcc.Legend.AlignmentVertical = LegendAlignmentVertical.TopOutside;
        wcc.Legend.BackColor = Color.FromArgb(255, 255, 255);
        wcc.Legend.BackColor = Color.Transparent;
        wcc.Legend.TextColor = Color.LightSlateGray;
        wcc.Legend.Border.Color = Color.FromArgb(255, 255, 255);
        wcc.Legend.Font = new System.Drawing.Font("Arial", 8, FontStyle.Bold);
        wcc.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
    }

    #endregion



    /// <summary>
    /// Colors bar points and their legend marks for the "Closed", "Acknowledged" and "Pending"
    /// arguments, pairing a main color with a lighter second gradient color and a border. It relies
    /// on bar draw options with a rectangle gradient fill, as the casts show.
    /// </summary>
    protected void chartControl1_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
    {

        BarDrawOptions point = e.SeriesDrawOptions as BarDrawOptions;
        BarDrawOptions legpoint = e.LegendDrawOptions as BarDrawOptions;
        point.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;
        legpoint.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;

        RectangleGradientFillOptions options = point.FillStyle.Options as RectangleGradientFillOptions;
        RectangleGradientFillOptions legoptions = legpoint.FillStyle.Options as RectangleGradientFillOptions;
        string argument = e.SeriesPoint.Argument;
        switch (argument)
        {
            case "Closed":
                options.Color2 = Color.FromArgb(34, 139, 34);
                legoptions.Color2 = Color.FromArgb(34, 139, 34);
                point.Color = Color.FromArgb(34, 139, 34);
                legpoint.Color = Color.FromArgb(34, 139, 34);
                point.Border.Color = Color.FromArgb(154, 205, 50);
                legpoint.Border.Color = Color.FromArgb(154, 205, 50);
                break;
            case "Acknowledged":
                options.Color2 = Color.FromArgb(238, 232, 170);
                legoptions.Color2 = Color.FromArgb(238, 232, 170);
                point.Color = Color.FromArgb(255, 215, 0);
                legpoint.Color = Color.FromArgb(255, 215, 0);
                point.Border.Color = Color.FromArgb(255, 215, 0);
                legpoint.Border.Color = Color.FromArgb(255, 215, 0);
                break;
            case "Pending":
                options.Color2 = Color.FromArgb(242, 177, 166);
                legoptions.Color2 = Color.FromArgb(242, 177, 166);
                point.Color = Color.FromArgb(255, 0, 0);
                legpoint.Color = Color.FromArgb(255, 0, 0);
                point.Border.Color = Color.FromArgb(255, 0, 0);
                legpoint.Border.Color = Color.FromArgb(255, 0, 0);
                break;
        }
    }

    /// <summary>
    /// Uses the same legend style as BindChartSettings, plus an XY diagram rotated so bars run
    /// horizontally, transparent backgrounds, an empty no-data text, Y labels that are never
    /// hidden, rotated or staggered, and hidden Y axis and grid lines. The chart's diagram must be
    /// an XYDiagram for the casts to work.
    /// </summary>
    private void BindChartSettingsForAlarm(WebChartControl wcc)
    {
        XYDiagram diagram;
        wcc.Legend.Antialiasing = false;
        wcc.Legend.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Empty;
        wcc.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
        wcc.Legend.Direction = LegendDirection.LeftToRight;
        wcc.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Center;
        wcc.Legend.AlignmentVertical = LegendAlignmentVertical.TopOutside;
        wcc.Legend.BackColor = Color.FromArgb(255, 255, 255);
        wcc.Legend.BackColor = Color.Transparent;
        wcc.Legend.TextColor = Color.LightSlateGray;
        wcc.Legend.Font = new System.Drawing.Font("Arial", 8, FontStyle.Bold);
        wcc.Legend.Border.Visibility = DevExpress.Utils.DefaultBoolean.False;
        diagram = wcc.Diagram as XYDiagram;
        diagram.Rotated = true;
        ((XYDiagram)(wcc.Diagram)).DefaultPane.BackColor = Color.Transparent;
        ((XYDiagram)(wcc.Diagram)).AxisY.Label.TextColor = Color.FromArgb(0, 102, 153);
        ((XYDiagram)(wcc.Diagram)).AxisX.Label.TextColor = Color.FromArgb(0, 102, 153);
        wcc.BackColor = Color.Transparent;
        wcc.EmptyChartText.Text = "";
        wcc.LoadingPanelStyle.BackColor = Color.Transparent;
        ((XYDiagram)(wcc.Diagram)).AxisY.Label.Staggered = false;
        ((XYDiagram)(wcc.Diagram)).AxisY.Label.ResolveOverlappingOptions.AllowHide = false;
        ((XYDiagram)(wcc.Diagram)).AxisY.Label.ResolveOverlappingOptions.AllowRotate = false;
        ((XYDiagram)(wcc.Diagram)).AxisY.Label.ResolveOverlappingOptions.AllowStagger = false;
        wcc.LoadingPanelStyle.Border.BorderStyle = System.Web.UI.WebControls.BorderStyle.None;
        wcc.EmptyChartText.Text = "";
        wcc.LoadingPanelStyle.BackColor = Color.Transparent;
        ((XYDiagram)(wcc.Diagram)).AxisY.Visibility = DevExpress.Utils.DefaultBoolean.False;
        ((XYDiagram)(wcc.Diagram)).AxisY.GridLines.Visible = false;
        ((XYDiagram)(wcc.Diagram)).AxisX.GridLines.Visible = false;

    }

    /// <summary>
    /// Reloads the vehicle list for the selected fleet and adds a localized "All" entry with value
    /// "0" at index 0, selected, which BindAlerts reads as no vehicle filter. With no fleet
    /// selected nothing changes, and load errors are only logged.
    /// </summary>
    private void BindVehicles()
    {
        if (this.ddlFleet.SelectedIndex != -1)
        {
            try
            {
                // Clearing first keeps the "All" entry from being inserted twice when the fleet
                // changes on a postback.
                this.ddlVehicle.DataSource = null;
                this.ddlVehicle.Items.Clear();
                Hashtable htParams = new Hashtable();
                htParams.Add("@bigFleedID", this.ddlFleet.SelectedItem.Value.ToString());
                log.InfoFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Getting Vehicles:" + this.ddlFleet.SelectedItem.Text + " Selected>" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
                // An empty fleet value is passed as null to HistoryFacade.LoadAllVehicles.
                DataSet dtVehicles = HistoryFacade.LoadAllVehicles(!string.IsNullOrEmpty(this.ddlFleet.SelectedItem.Value.ToString()) ? this.ddlFleet.SelectedItem.Value : null, this.ViewState["UserId"].ToString());
                if (dtVehicles.Tables[0].Rows.Count > 0)
                {
                    this.ddlVehicle.DataValueField = "BoxId";
                    this.ddlVehicle.DataTextField = "VehicleDescription";
                    this.ddlVehicle.DataSource = dtVehicles.Tables[0];
                    this.ddlVehicle.DataBind();
                }

                this.ddlVehicle.Items.Insert(0, new ListItem(resourceManagerMultiLang.GetString("Caption_All"), "0"));
                this.ddlVehicle.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                StackFrame stackFrame = new StackFrame();
                System.Reflection.MethodBase methodBase = stackFrame.GetMethod();

                Errorlog.ErrorFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            }
        }
    }

    /// <summary>
    /// Applies the user's saved grid filter for the module in Session["ModuleID"], taken from the
    /// first row of the returned table, and styles the filter bar when that expression isn't blank.
    /// It needs UserId in ViewState and the module id in the session; errors are only logged.
    /// </summary>
    public void LoadGridViewAdvancedFilterSettings()
    {
        try
        {
            var gridFilterEdit = new System.Data.DataSet();

            gridFilterEdit = ConfigurationFacade.GetGridViewFilterExpression(Convert.ToInt64(this.ViewState["UserId"].ToString()), Convert.ToInt64(Session["ModuleID"].ToString()));

            if (gridFilterEdit != null)
            {
                if (gridFilterEdit.Tables.Count > 0)
                {
                    if (gridFilterEdit.Tables[0].Rows.Count > 0)
                    {
                        this.gvData.FilterExpression = gridFilterEdit.Tables[0].Rows[0]["FilterExpression"].ToString();
                    }

                    if (!string.IsNullOrWhiteSpace(gridFilterEdit.Tables[0].Rows[0]["FilterExpression"].ToString()))
                    {
                        gvData.Styles.FilterBarLink.CssClass = "dxgvFilterBar";
                    }

                }
            }
        }
        catch (Exception ex)
        {
            StackFrame stackFrame = new StackFrame();
            System.Reflection.MethodBase methodBase = stackFrame.GetMethod();

            Errorlog.ErrorFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
        }
    }

    /// <summary>
    /// Runs a fresh search: clears the chosen alarm ids, drops this session's cached list and sets
    /// ISSearchClick so BindAlerts queries with the current filters and date range, then sorts
    /// newest first and clears the selection. Other handlers call it to refresh the grid after an
    /// update.
    /// </summary>
    protected void lbtViewAlerts_Click(object sender, EventArgs e)
    {
        this.hdnAlarmIDs.Value = string.Empty;
        Cache.Remove("AlarmsList" + Session.SessionID);
        ISSearchClick = true;
        this.BindAlerts(true, false);
        // This sort is on DateTimeCreated, while first load sorts on DateTimeCreatedSort.
        this.gvData.SortBy(this.gvData.Columns["DateTimeCreated"], DevExpress.Data.ColumnSortOrder.Descending);

        this.gvData.Selection.UnselectAll();
        this.updGrid.Update();
    }

    /// <summary>
    /// Reloads vehicles when a fleet is chosen; BindFleets also calls it directly after binding.
    /// </summary>
    protected void ddlFleet_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.ddlFleet.SelectedItem != null)
        {
            Hashtable htParams = new Hashtable();
            if (!string.IsNullOrEmpty(this.ddlFleet.SelectedItem.Value.ToString()))
            {
                htParams.Add("@bigFleedID", this.ddlFleet.SelectedItem.Value.ToString());
            }

            try
            {
                this.BindVehicles();
            }
            catch (Exception ex)
            {
                StackFrame stackFrame = new StackFrame();
                System.Reflection.MethodBase methodBase = stackFrame.GetMethod();

                Errorlog.ErrorFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            }
        }
    }

    /// <summary>
    /// Index 2 or 3 of the status list shows the closed-by user list, filled by BindUsers, and its
    /// icon; other choices hide both by CSS class. The grid is then rebound, which reuses the
    /// cached list because ISSearchClick is false on a postback.
    /// </summary>
    protected void ddlAlarmStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlAlarmStatus.SelectedIndex == 2 || ddlAlarmStatus.SelectedIndex == 3)
        {
            BindUsers();
            // Showing and hiding work only through CSS classes; the list is rendered either way.
            ddlAcceptedBy.CssClass = "ControlShow form-control select2";
            imgUser.Attributes.Add("class", "fas fa-user-tie headericonsize ControlShow");
        }
        else
        {
            ddlAcceptedBy.CssClass = "ControlHide";
            imgUser.Attributes.Add("class", "fas fa-user-tie headericonsize ControlHide");
        }

        this.BindAlerts(false, false);
    }

    /// <summary>
    /// Loads the organization's users into the closed-by list with a localized "All" entry at index
    /// 0, which BindAlerts reads as no closed-by filter.
    /// </summary>
    private void BindUsers()
    {
        try
        {
            DataTable dsUsers = ConfigurationFacade.GetUserDetails(0, Convert.ToInt64(this.ViewState["OrganizationID"]), null, null, null, null, string.Empty).Tables[0];
            this.ddlAcceptedBy.DataTextField = "DisplayName";
            this.ddlAcceptedBy.DataValueField = "UserID";
            this.ddlAcceptedBy.DataSource = dsUsers;
            this.ddlAcceptedBy.DataBind();
            this.ddlAcceptedBy.Items.Insert(0, new ListItem(resourceManagerMultiLang.GetString("Caption_All"), null));
            this.ddlAcceptedBy.SelectedIndex = 0;
        }
        catch (Exception ex)
        {
            StackFrame stackFrame = new StackFrame();
            System.Reflection.MethodBase methodBase = stackFrame.GetMethod();

            Errorlog.ErrorFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
        }
    }

    /// <summary>
    /// The empty override turns off the page's check that server controls render inside a server
    /// form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    /// <summary>
    /// Rebinds the current list, reusing this session's cache, so gvData.DataSource is a DataTable,
    /// then hands it to Export_Grid, whose download writes the column names and rows as
    /// tab-separated text named "Alerts_Details" with the given extension and ends the response. An
    /// empty list shows the localized no-data alert instead.
    /// </summary>
    protected void ExportToExcel(object sender, ImageClickEventArgs e)
    {
        this.BindAlerts(true, false);
        if ((this.gvData.DataSource as DataTable).Rows.Count > 0)
        {
            Export_Grid tt1 = new Export_Grid(Export_Grid.PageType.Alerts, this.gvData.DataSource as DataTable);
            tt1.DownloadExcel();
            tt1.Dispose();
        }
        else
        {

            string Hm = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Export_No_Data") + "'); </script>";
            ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), Hm, false);
        }
    }

    /// <summary>
    /// Same steps as ExportToExcel, with the "pdf" extension.
    /// </summary>
    protected void ExportToPDF(object sender, ImageClickEventArgs e)
    {
        this.BindAlerts(true, false);
        if ((this.gvData.DataSource as DataTable).Rows.Count > 0)
        {
            Export_Grid tt1 = new Export_Grid(Export_Grid.PageType.Alerts, this.gvData.DataSource as DataTable);
            tt1.DownloadPDF();
            tt1.Dispose();
        }
        else
        {

            string Hm = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Export_No_Data") + "'); </script>";
            ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), Hm, false);
        }
    }

    /// <summary>
    /// Same steps as ExportToExcel, with the "doc" extension.
    /// </summary>
    protected void ExportToWord(object sender, ImageClickEventArgs e)
    {
        this.BindAlerts(true, false);
        if ((this.gvData.DataSource as DataTable).Rows.Count > 0)
        {
            Export_Grid tt1 = new Export_Grid(Export_Grid.PageType.Alerts, this.gvData.DataSource as DataTable);
            tt1.DownloadWord();
            tt1.Dispose();
        }
        else
        {

            string Hm = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Export_No_Data") + "'); </script>";
            ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), Hm, false);
        }
    }

    /// <summary>
    /// Checks the selected alarms against the chosen mass-update action before the client asks for
    /// confirmation. The selected ids are joined with commas into a row filter on the grid's table,
    /// so ids 5 and 9 give "AlarmID in (5,9) and ...".
    /// </summary>
    protected void btnChangeStatus_Click(object sender, EventArgs e)
    {
        if (!CheckConcurrentUsers())
            return;

        string strAlerts = string.Empty;

        // gvData.DataSource is the table bound earlier in this request from the cache, while the
        // selected ids come from the grid's own selection state.
        DataTable dtAlerts = (DataTable)this.gvData.DataSource;
        List<object> alarmsToBeProcessed = this.gvData.GetSelectedFieldValues(new string[] { "AlarmId" });

        if (this.gvData.Selection.Count == 0)
        {
            strAlerts = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Caption_AlarmNeedtobeUpdated") + "'); </script>";
            ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), strAlerts, false);
        }
        else
        {
            string alarmIds = string.Join(",", alarmsToBeProcessed.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());

            // Choice 1 is refused when any selected alarm already has an Acceptedby or ClosedBy
            // value, and choice 2 when any is already closed. A refusal alerts, clears the
            // selection and the chosen ids and reruns the search; otherwise the client's
            // ProcessFurther continues.
            if (this.ddlMassUpdateStatus.SelectedIndex == 1)
            {

                dtAlerts.DefaultView.RowFilter = "AlarmID in (" + alarmIds + ") and (Acceptedby is not null OR ClosedBy is not null)";

                if (dtAlerts.DefaultView.ToTable().Rows.Count > 0)
                {
                    strAlerts = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Alerts_Alarms_AlreadyAcknowledgedOrClosed") + "'); </script>";
                    ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), strAlerts, false);
                    this.gvData.Selection.UnselectAll();
                    this.hdnAlarmIDs.Value = string.Empty;
                    this.lbtViewAlerts_Click(this.lblChangeStatus, new EventArgs());
                }
                else
                {
                    strAlerts = "<script> ProcessFurther() ;</script>";
                    ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), strAlerts, false);
                }


            }
            else if (this.ddlMassUpdateStatus.SelectedIndex == 2)
            {
                dtAlerts.DefaultView.RowFilter = "AlarmID in (" + alarmIds + ") and ClosedBy is not null";


                if (dtAlerts.DefaultView.ToTable().Rows.Count > 0)
                {
                    strAlerts = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Alerts_Alarms_AlreadyClosed") + "'); </script>";
                    ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), strAlerts, false);
                    this.gvData.Selection.UnselectAll();
                    this.hdnAlarmIDs.Value = string.Empty;
                    this.lbtViewAlerts_Click(this.lblChangeStatus, new EventArgs());
                }
                else
                {
                    strAlerts = "<script> ProcessFurther() ;</script>";
                    ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), strAlerts, false);
                }

            }



        }
        ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
    }

    /// <summary>
    /// Closes the chosen alarms and can mail chosen users. Alarm details come either from the
    /// single row saved in obj by btnGetvalue_click, which is then cleared, or from the grid
    /// selection, as parallel lists in the same order. Both status branches call
    /// ReportsFacade.AcceptOrCloseAlarm with the comma-separated ids, the user id, the current UTC
    /// time and the comments, and show the closed message, or the closed-and-mailed one when mail
    /// was sent.
    /// </summary>
    protected void UpdateAlarmStatus(object sender, EventArgs e)
    {
        string strAlerts;

        // Asking to mail without any user chosen stops before anything changes: the alert shows,
        // the user panel stays open and the mail box is unticked.
        if (this.chk_AlarmSend.Checked && this.hdnUsersEmail.Value == "")
        {
            strAlerts = "<script> CyrivioCustomAlerts('Please select the email to send alarm(s).'); HidePopUp(); </script>";
            ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), strAlerts, false);
            this.pnlNotificationsList.Style.Add("display", "block");
            this.chk_AlarmSend.Checked = false;
            return;
        }

        string strMessage = string.Empty;
        string strMapitValue;
        List<object> alarmsToBeProcessed = new List<object>();
        List<object> alarmsVehicle = new List<object>();
        List<object> DateTimeCreated = new List<object>();
        List<object> alarmMsg = new List<object>();
        List<object> alarmType = new List<object>();

        // obj is set only by a row's image button and is cleared after one use, so a later mass
        // update falls back to the grid selection.
        if (obj != null)
        {
            alarmsToBeProcessed.Add(obj[0].ToString());
            alarmsVehicle.Add(obj[1].ToString());
            DateTimeCreated.Add(obj[2].ToString());
            alarmMsg.Add(obj[3].ToString());
            alarmType.Add(obj[4].ToString());

            strMapitValue = string.Join(",", alarmsToBeProcessed.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());
            obj = null;
        }
        else
        {
            alarmsToBeProcessed = this.gvData.GetSelectedFieldValues(new string[] { "AlarmId" });
            alarmsVehicle = this.gvData.GetSelectedFieldValues(new string[] { "VehicleDescription" });
            DateTimeCreated = this.gvData.GetSelectedFieldValues(new string[] { "DateTimeCreated" });
            alarmMsg = this.gvData.GetSelectedFieldValues(new string[] { "AlarmDesc" });
            alarmType = this.gvData.GetSelectedFieldValues(new string[] { "AlarmLevelName" });

            strMapitValue = string.Join(",", alarmsToBeProcessed.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());
        }

        string strComments = this.txtComments.Text;
        if (ddlMassUpdateStatus.SelectedIndex == 1 || AlamSts == "1")
        {
            ReportsFacade.AcceptOrCloseAlarm(strMapitValue, false, this.ViewState["UserId"].ToString(), System.DateTime.Now.ToUniversalTime(), strComments);
            strMessage = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Alerts_Alarms_Closed") + "'); </script>";
            if (this.chk_AlarmSend.Checked && this.hdnUsersEmail.Value != string.Empty)
            {
                SendAlarmAckMail(alarmsToBeProcessed, alarmsVehicle, DateTimeCreated, alarmMsg, alarmType);
                strMessage = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Alerts_Alarms_Closedemail") + "'); </script>";
            }
            AlarmStatus = true;
            ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), strMessage, false);
        }
        else
        {
            ReportsFacade.AcceptOrCloseAlarm(strMapitValue, false, this.ViewState["UserId"].ToString(), System.DateTime.Now.ToUniversalTime(), strComments);
            strMessage = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Alerts_Alarms_Closed") + "'); </script>";

            if (this.chk_AlarmSend.Checked && this.hdnUsersEmail.Value != string.Empty)
            {
                SendAlarmAckMail(alarmsToBeProcessed, alarmsVehicle, DateTimeCreated, alarmMsg, alarmType);
                strMessage = "<script> CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Alerts_Alarms_Closedemail") + "'); </script>";
            }

            ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), strMessage, false);
            AlarmStatus = true;
        }


        // Logs one line per closed alarm with its device, vehicle and creation time, found in the
        // "tmpDatasource" copy cached by BindAlerts; each id goes into the filter as written, e.g.
        // "AlarmId =5", and ids missing from that copy log nothing.
        string[] Alarms = strMapitValue.Split(new char[] { ',' });
        alertTable = (DataTable)Cache["tmpDatasource" + Session.SessionID];
        for (int al = 0; al < Alarms.Length; al++)
        {
            DataRow[] rows = alertTable.Select("AlarmId =" + Alarms[al]);

            foreach (DataRow row in rows)
            {
                log.InfoFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + ddlMassUpdateStatus.SelectedItem.Text + " for Device :" + row["BoxId"].ToString() + " Vehicle :" + row["VehicleDescription"].ToString() + " Origin Date :" + row["DateTimeCreated"].ToString() + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
            }
        }

        // Resets the selection, the user grid, the hidden fields and the comments, then reruns the
        // search through lbtViewAlerts_Click so the grid shows the new statuses.
        this.gvData.Selection.UnselectAll();
        gvUsersList1.Selection.UnselectAll();

        gvUsersList1.PageIndex = 0;
        LoadUsers();

        this.hdnAlarmIDs.Value = string.Empty;

        this.lbtViewAlerts_Click(this.lblChangeStatus, new EventArgs());
        this.hdnUsersEmail.Value = "";
        this.hdnEmailUsers.Value = "";
        chk_AlarmSend.Checked = false;
        this.txtComments.Text = "";
        ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), "document.getElementById('pnlNotificationsList').style.display = 'none';", true);
        ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
    }

    /// <summary>
    /// Runs for each rendered grid row: sets the status header tooltip, colors the alarm text by
    /// level name and picks the severity and status images.
    /// </summary>
    protected void gvData_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
        Control c;
        if (resourceManager != null)
        {
            c = this.gvData.FindHeaderTemplateControl(this.gvData.Columns["AlarmStatusDesc"], "imgStatusCaption");
            if (c != null)
            {
                ((Image)c).AlternateText = ((Image)c).ToolTip = ((Image)c).ToolTip = resourceManagerMultiLang.GetString("Caption_Alarm_Status");
            }
        }
        DataRowView drv_Data = (DataRowView)this.gvData.GetRow(e.VisibleIndex);
        var imgStatus = this.gvData.FindRowCellTemplateControl(e.VisibleIndex, null, "imgStatus") as Image;
        var imgSeverityStatus = this.gvData.FindRowCellTemplateControl(e.VisibleIndex, null, "imgSeveritySatus") as Image;

        var lblAlarmDesc = this.gvData.FindRowCellTemplateControl(e.VisibleIndex, null, "lblAlarmDesc") as Label;

        if (lblAlarmDesc != null)
        {
            // The level name is compared upper-cased, so "Warning" and "WARNING" get the same
            // color; other levels keep the default color.
            if (drv_Data["AlarmLevelName"].ToString().ToUpper() == "INFORMATION")
            {
                lblAlarmDesc.ForeColor = System.Drawing.ColorTranslator.FromHtml("#249cee");
            }
            else if (drv_Data["AlarmLevelName"].ToString().ToUpper() == "ELECTRICAL TRIP")
            {
                lblAlarmDesc.ForeColor = System.Drawing.ColorTranslator.FromHtml("#AC3DDF");
            }
            else if (drv_Data["AlarmLevelName"].ToString().ToUpper() == "SHUTDOWN")
            {
                lblAlarmDesc.ForeColor = System.Drawing.ColorTranslator.FromHtml("#C11515");
            }
            else if (drv_Data["AlarmLevelName"].ToString().ToUpper() == "WARNING")
            {
                lblAlarmDesc.ForeColor = System.Drawing.ColorTranslator.FromHtml("#dec714");
            }
        }

        if (imgSeverityStatus != null)
        {
            // Image files are named from the data, so level "Warning" gives
            // "~/Images/Warning-alert.gif" and status "Closed" gives
            // "~/Images/icn-Closed-alarms.gif"; each level and status text needs a matching file.
            imgSeverityStatus.ImageUrl = "~/Images/" + drv_Data["AlarmLevelName"].ToString() + "-alert.gif";
            if (drv_Data["AlarmLevelId"] != null)
            {
                // Level ids "1", "2" and "3" get the localized notify, warning and critical
                // tooltips; other ids show the level name.
                imgSeverityStatus.ToolTip = imgSeverityStatus.AlternateText = drv_Data["AlarmLevelId"].ToString() == "1" ? resourceManagerMultiLang.GetString("Caption_Notify") : (drv_Data["AlarmLevelId"].ToString() == "2" ? resourceManagerMultiLang.GetString("Caption_Warning") : (drv_Data["AlarmLevelId"].ToString() == "3" ? resourceManagerMultiLang.GetString("Caption_CriticalToolTip") : drv_Data["AlarmLevelName"].ToString()));
            }
        }

        if (imgStatus != null)
        {
            imgStatus.ImageUrl = "~/Images/icn-" + drv_Data["AlarmStatusDesc"].ToString() + "-alarms.gif";
            imgStatus.ToolTip = drv_Data["AlarmStatusDesc"].ToString() == "Closed" ? "Alarm closed" : " Click here close alarm";
        }
    }

    /// <summary>
    /// Validates the range before searching: hours are turned into 24-hour form as in BindAlerts,
    /// the dates are parsed from their ViewState parts, and a start after the end or a span longer
    /// than the AlarmsTime setting in minutes is refused with a localized alert. With a setting of
    /// 1440, a 25-hour range (1500 minutes) is refused. A range that passes reruns the search and
    /// logs the filters.
    /// </summary>
    protected void lnkTest_Click(object sender, EventArgs e)
    {
        if (!CheckConcurrentUsers())
            return;

        DateTime _startDate = new DateTime();
        DateTime _endDate = new DateTime();

        int _startHrs = 0;
        int _endHrs = 0;

        // The same 12-to-24 hour rule in conditional form: "12" AM gives 0 and "7" PM gives 19.
        _startHrs = Convert.ToString(this.ViewState["_startAMPM"]) == "AM" || (Convert.ToString(this.ViewState["_startHrs"]) == "12") ? ((Convert.ToString(this.ViewState["_startHrs"]) == "12" && Convert.ToString(this.ViewState["_startAMPM"]) == "AM") ? 0 : Convert.ToInt32(this.ViewState["_startHrs"])) : 12 + Convert.ToInt32(this.ViewState["_startHrs"]);
        _endHrs = Convert.ToString(this.ViewState["_endAMPM"]) == "AM" || (Convert.ToString(this.ViewState["_endHrs"]) == "12") ? ((Convert.ToString(this.ViewState["_endHrs"]) == "12" && Convert.ToString(this.ViewState["_endAMPM"]) == "AM") ? 0 : Convert.ToInt32(this.ViewState["_endHrs"])) : 12 + Convert.ToInt32(this.ViewState["_endHrs"]);


        // An empty box leaves its date at DateTime.MinValue, so an empty end with a filled start
        // fails the start-after-end check.
        if (txtStartDate.Text != null && txtStartDate.Text.Trim() != string.Empty)
        {
            if (this.ViewState["UserLang"].ToString() == "LanguageArNew")
            {
                _startDate = DateTime.ParseExact(Export_Grid.GetMonthValueEnglish(Convert.ToString(this.ViewState["_startDate"])), hdnDateFormat.Value, System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                _startDate = DateTime.ParseExact(Convert.ToString(this.ViewState["_startDate"]), hdnDateFormat.Value, System.Globalization.CultureInfo.CurrentCulture);
            }
            _startDate = new DateTime(_startDate.Year, _startDate.Month, _startDate.Day, _startHrs, Convert.ToInt16(this.ViewState["_startMin"]), 00);
        }

        if (txtEndDate.Text != null && txtEndDate.Text.Trim() != string.Empty)
        {
            if (this.ViewState["UserLang"].ToString() == "LanguageArNew")
            {
                _endDate = DateTime.ParseExact(Export_Grid.GetMonthValueEnglish(Convert.ToString(this.ViewState["_endDate"])), hdnDateFormat.Value, System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                _endDate = DateTime.ParseExact(Convert.ToString(this.ViewState["_endDate"]), hdnDateFormat.Value, System.Globalization.CultureInfo.CurrentCulture);
            }
            _endDate = new DateTime(_endDate.Year, _endDate.Month, _endDate.Day, _endHrs, Convert.ToInt16(this.ViewState["_endMin"]), 00);
        }
        TimeSpan difference = _endDate - _startDate;

        if (_startDate > _endDate)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), System.Guid.NewGuid().ToString(), "<script>HidePopUp();CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_SelectDateRange") + "');</script>", false);
            return;
        }

        // A missing AlarmsTime setting converts to 0, so any positive span is refused.
        if (difference.TotalMinutes > Convert.ToInt64(ConfigurationManager.AppSettings["AlarmsTime"]))
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), System.Guid.NewGuid().ToString(), "<script>HidePopUp();CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_DateTimeValidation_Alarm") + "');</script>", false);
            return;
        }

        this.lbtViewAlerts_Click(sender, new EventArgs());
        log.InfoFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Searched for Fleet:" + this.ddlFleet.SelectedItem.Text + " Vehicle:" + this.ddlVehicle.SelectedItem.Text + " Severity:" + this.ddlSeverities.SelectedItem.Text + " AlarmStatus:" + this.ddlAlarmStatus.SelectedItem.Text + " From:" + Convert.ToString(this.ViewState["_startDate"]) + " To:" + Convert.ToString(this.ViewState["_endDate"]) + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
    }

    /// <summary>
    /// Exports the grid's rows as a composite document made of a localized title, a header line
    /// built from a template, and the grid. The template is chosen by whether the vehicle list is
    /// on "All" (value "0"), and its &lt;#VehicleName#&gt;, &lt;#FleetName#&gt;, &lt;#FromTime#&gt;
    /// and &lt;#ToTime#&gt; placeholders are filled from the lists and the stored range.
    /// Export_SetCookie is called with "Alerts", the page name Page_Load accepts in the CheckExport
    /// cookie.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {
        if (!CheckConcurrentUsers())
            return;

        Export_SetCookie SetCookie = new Export_SetCookie();
        SetCookie.SetCookie(this.ViewState["UserId"].ToString(), "Alerts");

        if (this.gvData.VisibleRowCount > 0)
        {
            // With no format chosen in the combo the handler returns without exporting or
            // alerting.
            if (this.ASPxCboExport.Value == null)
            {
                return;
            }
            else
            {
                this.ASPxGridViewExporter1.Landscape = true;
                this.ASPxGridViewExporter1.LeftMargin = 30;
                this.ASPxGridViewExporter1.RightMargin = 30;

                string strVehicleName = this.ddlVehicle.SelectedValue.Equals("0") ? resourceManagerMultiLang.GetString("Alarm_Export_Details_Desc_1") : resourceManagerMultiLang.GetString("Alarm_Export_Details_Desc_2");
                strVehicleName = strVehicleName.Replace("<#VehicleName#>", this.ddlVehicle.SelectedItem.Text);
                strVehicleName = strVehicleName.Replace("<#FleetName#>", this.ddlFleet.SelectedItem.Text);
                // Uses hdfStartDate when a dated search has run; otherwise the range is rebuilt
                // from the ViewState parts in the same "<date> hh : mm tt" shape.
                strVehicleName = strVehicleName.Replace("<#FromTime#>", this.ViewState["hdfStartDate"] != null ? this.ViewState["hdfStartDate"].ToString() : Convert.ToString(this.ViewState["_startDate"]) + " " + Convert.ToString(this.ViewState["_startHrs"]) + " : " + Convert.ToString(this.ViewState["_startMin"]) + " " + Convert.ToString(this.ViewState["_startAMPM"]));
                strVehicleName = strVehicleName.Replace("<#ToTime#>", this.ViewState["hdfEndDate"] != null ? this.ViewState["hdfEndDate"].ToString() : Convert.ToString(this.ViewState["_endDate"]) + " " + Convert.ToString(this.ViewState["_endHrs"]) + " : " + Convert.ToString(this.ViewState["_endMin"]) + " " + Convert.ToString(this.ViewState["_endAMPM"]));

                this.ASPxGridViewExporter1.MaxColumnWidth = 160;
                DevExpress.XtraPrintingLinks.CompositeLink link = Export_Grid.CompositeDocument(this.ASPxGridViewExporter1, strVehicleName, resourceManagerMultiLang.GetString("Alarm_Export_Header"), true, 25, 25);

                // AutoFitToPagesWidth = 1 scales the document so its width fits on one page.
                link.PrintingSystem.Document.AutoFitToPagesWidth = 1;

                using (MemoryStream stream = new MemoryStream())
                {
                    // The combo value names the format; each case exports into the stream and
                    // sends it through Export_Grid.WriteToResponse, which ends the response.
                    // Values outside the list export nothing.
                    switch (this.ASPxCboExport.Value.ToString())
                    {
                        case "pdf":
                            link.PrintingSystem.ExportToPdf(stream);
                            Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "pdf", stream);
                            break;
                        case "xls":
                            link.PrintingSystem.ExportToXls(stream);
                            Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "xls", stream);
                            break;
                        case "xlsx":
                            link.PrintingSystem.ExportToXlsx(stream);
                            Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "xlsx", stream);
                            break;
                        case "rtf":
                            link.PrintingSystem.ExportToRtf(stream);
                            Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "rtf", stream);
                            break;
                        case "csv":
                            link.PrintingSystem.ExportToCsv(stream);
                            Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "csv", stream);
                            break;
                        default:
                            break;
                    }

                    log.InfoFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + this.ASPxCboExport.SelectedItem.Text + " Exported for Fleet:" + ddlFleet.SelectedItem.Text + " Vehicle:" + ddlVehicle.SelectedItem.Text + " Severity:" + ddlSeverities.SelectedItem.Text + " AlarmStatus:" + ddlAlarmStatus.SelectedItem.Text + " From:" + txtStartDate.Text + " To:" + txtEndDate.Text + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
                }
            }
        }
        else
        {
            DisplayMessage(btnExport, resourceManagerMultiLang.GetString("Alert_Export_No_Data"));
        }
    }
    /// <summary>
    /// Shows the message with " !" appended through the client alert function, registered against
    /// the given control.
    /// </summary>
    public void DisplayMessage(Control btnControl, string Message)
    {
        string Hm = "<script> CyrivioCustomAlerts('" + Message + " !') </script>";
        ScriptManager.RegisterStartupScript(btnControl, this.GetType(), System.Guid.NewGuid().ToString(), Hm, false);
    }

    /// <summary>
    /// Copies the user's login details into ViewState: admins have them loaded by session id
    /// through ConfigurationFacade, other users take them from Session["LoginDetails"]. Only the
    /// first row is used. Without login details in the session, the session is abandoned and the
    /// user is redirected to the login page.
    /// </summary>
    public void LoadLoginDetailsInViewState()
    {
        if (Session["LoginDetails"] != null)
        {
            DataTable dtUserDetails = new DataTable();
            if (!Convert.ToBoolean(Session["IsTalmelinAdmin"]))
            {
                dtUserDetails = Session["LoginDetails"] as DataTable;
            }
            else
            {
                ConfigurationFacade.LoadLoginDetails(Session.SessionID, ref dtUserDetails);
            }

            if (dtUserDetails.Rows.Count > 0)
            {
                // Values are stored as text, and later code parses them back with Convert or
                // long.Parse.
                this.ViewState["UserId"] = dtUserDetails.Rows[0]["UserId"].ToString();
                this.ViewState["UserName"] = dtUserDetails.Rows[0]["UserName"].ToString();
                this.ViewState["OrganizationID"] = dtUserDetails.Rows[0]["OrgId"].ToString();
                this.ViewState["OrganizationName"] = dtUserDetails.Rows[0]["OrganizationName"].ToString();
                this.ViewState["IsTalmelinAdmin"] = dtUserDetails.Rows[0]["IsTalmelinAdmin"].ToString();
                this.ViewState["SessionId"] = dtUserDetails.Rows[0]["SessionId"].ToString();
                this.ViewState["UserGroupId"] = dtUserDetails.Rows[0]["UserGroupId"].ToString();
                userId = Convert.ToInt64(dtUserDetails.Rows[0]["UserId"].ToString());
            }
        }
        else
        {
            Session.Abandon();
            FormsAuthentication.SignOut();
            Response.Redirect("~/Login.aspx?Logout=false");
        }
    }

    /// <summary>
    /// Clears the grid selection and runs the client HidePopUp call.
    /// </summary>
    protected void btnClearGrid_click(object sender, EventArgs e)
    {
        this.gvData.Selection.UnselectAll();
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
    }

    /// <summary>
    /// Builds map data for the selected alarms from the cached list: records are joined with
    /// "~&amp;~" and fields with "~#~" in a fixed order, and the accepted-by field also carries
    /// HTML table rows for the closed-by user and the comments. Rows whose address is "N/A" are
    /// left off the map and listed in an alert instead, as "1. &lt;vehicle&gt; - &lt;alarm&gt;\n2.
    /// ...".
    /// </summary>
    protected void btnResizeEventHandling_Click(object sender, EventArgs e)
    {
        string result = string.Empty;
        string strInvalidMsg = string.Empty;
        List<object> selectedAlarmIds = this.gvData.GetSelectedFieldValues(new string[] { "AlarmId" });
        string alarmIds = string.Join(",", selectedAlarmIds.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());
        if (selectedAlarmIds.Count > 0)
        {
            // Reads this session's cached list rather than the grid, so the selected rows must
            // still be in the cache.
            DataTable dtAlerts = Cache["AlarmsList" + Session.SessionID] as DataTable;

            DataRow[] drAlarms = dtAlerts.Select("AlarmId in (" + alarmIds + ")");
            if (drAlarms.Length > 0)
            {
                int count = 1;
                foreach (DataRow dr in drAlarms)
                {
                    if (dr["StreetAddress"].ToString().ToUpper() == "N/A")
                    {
                        strInvalidMsg += count + ". " + dr["VehicleDescription"].ToString() + " - " + dr["AlarmDesc"].ToString() + "\\n";
                        count++;
                    }
                    else
                    {
                        string dateTimeCreated = dr["DateTimeCreated"].ToString();
                        // Accepted and closed users and comments are HTML-encoded and then
                        // JavaScript-encoded because they end up as HTML inside a quoted script
                        // string; empty values show as "-".
                        string acceptedBy = HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(dr["AcceptedUser"].ToString()));
                        string closedBy = HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(dr["ClosedUser"].ToString()));
                        string Comments = HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(dr["Comments"].ToString()));
                        result = result + dr["Lat"].ToString() + "~#~" + dr["Long"].ToString() + "~#~" + dr["StreetAddress"].ToString().Replace("'", "\\'") + "~#~0 KMPH~#~A-" + dateTimeCreated + "~#~" + dr["VehicleDescription"].ToString() + "~#~0~#~" + dr["AlarmDesc"].ToString() + "~#~" + (acceptedBy == string.Empty ? "-" : acceptedBy) + "</td></tr><tr><td width=\"50px\"><b>" + resourceManagerMultiLang.GetString("Caption_ClosedBy") + "</b></td><td>" + (closedBy == string.Empty ? "-" : closedBy) + "</td></tr><tr><td width=\"40px\"><b>" + resourceManagerMultiLang.GetString("Caption_Comments") + "</b></td><td>" + (Comments == string.Empty ? "-" : Comments) + "~#~" + dr["DriverName"].ToString() + "~&~";
                    }
                }
            }

            string strMapitValue = string.Empty;

            // DisplayMapIt gets the records followed by a label and a show flag for each
            // info-bubble field.
            strMapitValue = "<script>DisplayMapIt('" + result + "','M','" + resourceManagerMultiLang.GetString("Caption_Monitor_Info_Bubble_Main") + "',true,'" + resourceManagerMultiLang.GetString("Caption_History_Info_Bubble_Message") + "',true,'" + resourceManagerMultiLang.GetString("Caption_DateTime") + "',true,'" + resourceManagerMultiLang.GetString("Address") + "',false,'" + resourceManagerMultiLang.GetString("Caption_Ackby") + "',false,'" + resourceManagerMultiLang.GetString("Caption_History_Info_Bubble_Speed") + "','',true,'" + resourceManagerMultiLang.GetString("Caption_Vehicle") + "',false,'" + resourceManagerMultiLang.GetString("Caption_Drv_Name") + "',false);";
            strMapitValue += " drawCircleForLandmark('');HidePopUp();</script>";

            // The map script is stored in Session["MapAlertData"] rather than registered here;
            // only the valid-GPS flag, the alert and FullscreenMap run on this response.
            Session["MapAlertData"] = strMapitValue;

            if (!string.IsNullOrEmpty(strInvalidMsg))
            {
                strMapitValue = "<script>document.getElementById('hdnValidGps').value = 'false';CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Alerts_Vehicle_NoValid_LocationInfo") + "\\n" + strInvalidMsg + "');</script>";
                ScriptManager.RegisterStartupScript(this.btnMap, this.GetType(), System.Guid.NewGuid().ToString(), strMapitValue, false);
            }

            // The valid-GPS flag is set true and the full-screen map opened only when at least one
            // row has an address.
            if (result != string.Empty)
            {
                ScriptManager.RegisterStartupScript(this.btnMap, this.GetType(), System.Guid.NewGuid().ToString(), "document.getElementById('hdnValidGps').value = 'true';FullscreenMap();", true);
            }
        }
        else
        {
            // With nothing selected, the localized select prompt is shown.
            ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), "CyrivioCustomAlerts('" + resourceManagerMultiLang.GetString("Alert_Select_Vehicle") + "');", true);

        }
    }

    /// <summary>
    /// Builds the map data as in the resize handler, then registers FullscreenMap once more against
    /// the map button.
    /// </summary>
    protected void btnMap_Click(object sender, EventArgs e)
    {
        this.btnResizeEventHandling_Click(this, new EventArgs());

        string strMapitValue = "<script>FullscreenMap();</script>";

        ScriptManager.RegisterStartupScript(this.btnMap, this.GetType(), System.Guid.NewGuid().ToString(), strMapitValue, false);
    }

    /// <summary>
    /// First step of closing: records which alarms are chosen and lets the client open the confirm
    /// panel. An image button in a grid row picks that one row, saved in obj, and maps its status
    /// text to AlamSts ("Pending" gives "1", "Acknowledged" gives "2", anything else "0"); other
    /// senders take the grid selection and the mass-update value.
    /// </summary>
    protected void btnGetvalue_click(object sender, EventArgs e)
    {
        string alarmIds = null;
        List<object> mapitValues = new List<object>();

        AlamSts = null;

        // The sender's type name tells a row image button apart from the mass-update button.
        if (sender.GetType().Name == "ImageButton")
        {
            var imgbtn = (ImageButton)sender;

            // The row template container gives the grid and the clicked row's visible index;
            // GetRowValues returns the seven fields in the order listed, so obj[0] to obj[4] are
            // what UpdateAlarmStatus reads, and obj[5] and obj[6] are the status and map values.
            var item = (GridViewDataItemTemplateContainer)imgbtn.NamingContainer;

            obj = (object[])item.Grid.GetRowValues(item.VisibleIndex,
                "AlarmId", "VehicleDescription", "DateTimeCreated", "AlarmDesc", "AlarmLevelName", "AlarmStatusDesc", "MapitValues");

            mapitValues.Add(obj[6]);

            alarmIds = string.Join("#", mapitValues.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());
            AlamSts = obj[5].ToString() == "Pending" ? "1" : (obj[5].ToString() == "Acknowledged" ? "2" : "0");
        }
        else
        {
            mapitValues = this.gvData.GetSelectedFieldValues(new string[] { "MapitValues" });
            alarmIds = string.Join("#", mapitValues.ConvertAll<string>(new Converter<object, string>(new GeneralFunctions().ObjectToString)).ToArray());
            AlamSts = ddlMassUpdateStatus.SelectedValue.ToString();
        }

        // Codes "1" and "2" both set the closing prompt and the mail details text; for any other
        // code the label and AlarmackStatus keep their earlier values.
        if (AlamSts == "1")
        {
            lblComments.Text = resourceManagerMultiLang.GetString("Alert_Alerts_CloseConfirmation");
            AlarmackStatus = resourceManagerMultiLang.GetString("Caption_Alarm_ClosedEmailDetails");
        }
        else if (AlamSts == "2")
        {
            lblComments.Text = resourceManagerMultiLang.GetString("Alert_Alerts_CloseConfirmation");
            AlarmackStatus = resourceManagerMultiLang.GetString("Caption_Alarm_ClosedEmailDetails");
        }

        // The MapitValues of the chosen rows are joined with "#" and a final "#" is appended, so
        // two rows with values a and b give "a#b#".
        this.hdnAlarmIDs.Value = alarmIds + "#";

        // The client decides through CheckShowOption and ProcessFurther_Alert, given that id
        // string, whether to show the notification panel.
        ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), "if(CheckShowOption()&& ProcessFurther_Alert('" + this.hdnAlarmIDs.Value + "')){document.getElementById('pnlNotificationsList').style.display = 'block';} else {};", true);

        ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
    }

    /// <summary>
    /// Page method that marks Session["LoadReleasePanel"] inactive and returns "y".
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string CloseReminder()
    {
        HttpContext.Current.Session["LoadReleasePanel"] = "InActive";
        return "y";
    }

    [WebMethod(EnableSession = true)]
    public static string CloseReminderMeLater()
    {
        HttpContext.Current.Session["LoadReleasePanel"] = "InActive";
        if (HttpContext.Current.Session["LoadReleasePanel"] != null && HttpContext.Current.Session["LoadReleasePanel"].ToString() == "InActive")
        {
            Hashtable htParams = new Hashtable();
            htParams.Add("@UserId", HttpContext.Current.Session["SUserId"].ToString());
            htParams.Add("@UpdateRemnder", "1");
            ReportsFacade.ExecuteDataset("rvlf_sp_GetLatestPopupNews", htParams);
        }
        return "y";
    }

    #region AlarmNotification

    /// <summary>
    /// Fills one user row of the notification grid from its data row; rows without an email hide
    /// their tick box. Ticks are restored from selectedEmailUsers, which LoadUsers fills from
    /// hdnUsersEmail before binding, and a click calls the client CheckListOfIDs with the hidden
    /// field's client id and the user id.
    /// </summary>
    protected void gvUsersList1_OnHtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {

        // Header, footer and other non-data rows have no data row, so they are skipped.
        if (e.RowType != GridViewRowType.Data)
            return;

        DataRowView drv_users = (DataRowView)gvUsersList1.GetRow(e.VisibleIndex);

        if (drv_users == null)
            return;

        CheckBox chkEmailUser1 = gvUsersList1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)gvUsersList1.Columns["Email"], "chkEmailUser") as CheckBox;
        Label lblUserName_Settings = gvUsersList1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)gvUsersList1.Columns["UserName"], "glblUserName") as Label;
        Label lblDisplayName_Settings = gvUsersList1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)gvUsersList1.Columns["DisplayName"], "glblDisplayName") as Label;
        Label lblgroupversion = gvUsersList1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)gvUsersList1.Columns["GroupBelongsTo"], "glblGroupBelongsTo") as Label;
        Label lbUserLockedStatus = gvUsersList1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)gvUsersList1.Columns["LockedStatus"], "lblUserLockedStatus") as Label;
        Label lblEmailAddress = gvUsersList1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)gvUsersList1.Columns["Email"], "lblEmailUser") as Label;
        // These hidden fields are the row template's own controls; inside this method they hide
        // the page's fields of the same names.
        HiddenField hdnEmailUsers = gvUsersList1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)gvUsersList1.Columns["Email"], "hdnEmailUsers") as HiddenField;
        HiddenField hdnUsersEmail = gvUsersList1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)gvUsersList1.Columns["Email"], "hdnUsersEmail") as HiddenField;

        if (lblUserName_Settings != null)
        {
            lblUserName_Settings.Text = drv_users["UserName"].ToString();
        }

        if (lblDisplayName_Settings != null)
        {
            lblDisplayName_Settings.Text = drv_users["DisplayName"].ToString();
        }

        if (lblgroupversion != null)
        {
            lblgroupversion.Text = drv_users["GroupBelongsTo"].ToString();
        }

        if (lbUserLockedStatus != null)
        {
            lbUserLockedStatus.Text = drv_users["LockedStatus"].ToString();
        }

        if (lblEmailAddress != null)
        {
            lblEmailAddress.Text = drv_users["Email"].ToString();
        }

        if (hdnEmailUsers != null)
        {
            hdnEmailUsers.Value = drv_users["UserID"].ToString();
        }

        if (hdnUsersEmail != null)
        {
            hdnUsersEmail.Value = drv_users["Email"].ToString();
        }

        if (chkEmailUser1 != null)
        {
            if (string.IsNullOrEmpty(drv_users["Email"].ToString()))
            {
                chkEmailUser1.CssClass = "ControlHide";
                chkEmailUser1.Checked = false;
            }
            else
            {
                chkEmailUser1.CssClass = "ControlShow";
                if (selectedEmailUsers.Contains(drv_users["UserID"].ToString()))
                {
                    chkEmailUser1.Checked = true;
                }
                chkEmailUser1.Checked = selectedEmailUsers.Contains(drv_users["UserID"].ToString());
                chkEmailUser1.Attributes.Add("onclick", "CheckListOfIDs(this, '" + hdnUsersEmail.ClientID + "', '" + drv_users["UserId"].ToString() + "');DevExpressGridCheckOrUnCheckSelectAll(20);");
            }
        }
        LinkButton imgLockedStatus = gvUsersList1.FindRowCellTemplateControl(e.VisibleIndex, null, "imgLockedStatus") as LinkButton;
        if (imgLockedStatus != null)
        {
            // The lock icon class follows the LockedStatus text: "Locked" shows a closed lock,
            // anything else an open one.
            imgLockedStatus.CssClass = drv_users["LockedStatus"].ToString() == "Locked" ? "fas fa-lock" : "fas fa-lock-open";

        } 


    }
    /// <summary>
    /// Rebinds the notification user grid sorted by user name. GetSelectedIDs runs first so row
    /// creation can restore the ticks, and the dataset is kept in ViewState "usersList" because
    /// SendAlarmAckMail later looks up each chosen user's email and display name there. Login
    /// details are loaded first when the organization id is missing from ViewState.
    /// </summary>
    public void LoadUsers()
    {
        this.GetSelectedIDs();

        if (this.ViewState["OrganizationID"] == null) LoadLoginDetailsInViewState();
        DataSet dsUsers = ConfigurationFacade.GetUserDetails(0, this.ViewState["OrganizationID"] == null ? 0 : Convert.ToInt64(this.ViewState["OrganizationID"].ToString()), true, null, null, null, string.Empty, Convert.ToInt32(this.ViewState["UserId"].ToString()));
        this.ViewState["SortExpression"] = "UserName";
        this.ViewState["SortDirection"] = "ASC";
        this.ViewState["usersList"] = dsUsers;
        dsUsers.Tables[0].DefaultView.Sort = this.ViewState["SortExpression"].ToString() + " " + this.ViewState["SortDirection"].ToString();

        gvUsersList1.DataSource = dsUsers.Tables[0].DefaultView.ToTable();
        gvUsersList1.DataBind();
        if (dsUsers.Tables[0].DefaultView.ToTable().Rows.Count > 0)
        {
            string strMsg = "<script>  DevExpressGridCheckOrUnCheckSelectAll(20); DevExpressGridCheckOrUnCheckSelectAll(8);</script>";
            ScriptManager.RegisterStartupScript(this.gvUsersList1, this.GetType(), System.Guid.NewGuid().ToString(), strMsg, false);
        }
    }

    /// <summary>
    /// Mails the closed alarms to each chosen user. One table row per alarm is built from the row
    /// template with HTML-encoded values, and the body is read from
    /// EmailTemplates/AlarmMailTemplate.html with the rows, comments, AlarmackStatus and localized
    /// headings put in. For each id found in the "usersList" dataset the recipient is set, the
    /// &lt;#User#&gt; greeting filled and the mail sent; ids not found are skipped.
    /// </summary>
    private void SendAlarmAckMail(List<object> alarmsToBeProcessed, List<object> alarmsVehicle, List<object> DateTimeCreated, List<object> alarmMsg, List<object> alarmType)
    {
        string[] IDs = new string[0];


        if (this.hdnUsersEmail.Value != string.Empty)
        {
            IDs = this.hdnUsersEmail.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
        else
        {
            string str = "<script> CyrivioCustomAlerts('Please select the email to send alarm(s).'); </script>";
            ScriptManager.RegisterStartupScript(this.gvData, this.GetType(), System.Guid.NewGuid().ToString(), str, false);
            return;
        }

        DataSet dsUserDetails = new DataSet();
        dsUserDetails = (DataSet)this.ViewState["usersList"];
        alertTable = (DataTable)Cache["tmpDatasource" + Session.SessionID];


        string strAlarms = null;

        string alarmAckClosedRow = "<tr style='font-family: Verdana; font-size: 12px;'>";
        string alarmAckClosedCell = "<td align='left' valign='top'" + "style='border: solid 1px rgb(0, 102, 153);'>";
        // The row template has five cells: vehicle, time, message, type and user; the message and
        // type cells carry two spaces before their placeholders.
        string alarmAckClosedRowCell = alarmAckClosedRow + alarmAckClosedCell + "<#VehicleDescription#></td>" + alarmAckClosedCell + "<#DateTime#></td>" + alarmAckClosedCell + "  <#AlarmMsg#></td>" + alarmAckClosedCell + "  <#AlarmType#></td>" + alarmAckClosedCell + "  <#ByUser#></td></tr>";

        // Each pass appends a fresh row and then replaces in the whole string; earlier rows are
        // already filled, so only the new row's placeholders change. The message placeholder is
        // matched together with its two leading spaces, which go with it.
        for (int q = 0; q < alarmsToBeProcessed.Count; q++)
        {
            strAlarms += alarmAckClosedRowCell;
            strAlarms = strAlarms.Replace("<#VehicleDescription#>", HttpUtility.HtmlEncode(Convert.ToString(alarmsVehicle[q]))).Replace("<#DateTime#>", HttpUtility.HtmlEncode(Convert.ToString(DateTimeCreated[q]))).Replace("  <#AlarmMsg#>", HttpUtility.HtmlEncode(Convert.ToString(alarmMsg[q]))).Replace("<#AlarmType#>", HttpUtility.HtmlEncode(Convert.ToString(alarmType[q]))).Replace("<#ByUser#>", HttpUtility.HtmlEncode(Convert.ToString(this.ViewState["UserName"])));
        }

        // The reader is closed in the finally block even when a replacement throws.
        StreamReader sr = new StreamReader(Server.MapPath("~/EmailTemplates/AlarmMailTemplate.html"));

        string strBody = null;
        try
        {
            strBody = sr.ReadToEnd();
            strBody = strBody.Replace("<#tablerow#>", strAlarms).Replace("<#Message Type#>", HttpUtility.HtmlEncode(this.txtComments.Text)).Replace("<#Details#>", AlarmackStatus);
            strBody = strBody.Replace("<#VehicleName#>", resourceManagerMultiLang.GetString("Caption_Vehicle_Name"));
            strBody = strBody.Replace("<#Date&Time#>", resourceManagerMultiLang.GetString("Caption_DateandTime"));
            strBody = strBody.Replace("<#AlarmMessage#>", resourceManagerMultiLang.GetString("Alarm_Export_Header"));
            strBody = strBody.Replace("<#AlarmType#>", resourceManagerMultiLang.GetString("Caption_Severity"));
            strBody = strBody.Replace("<#ByUser#>", resourceManagerMultiLang.GetString("Caption_ByUser"));
        }
        finally
        {
            sr.Close();
        }

        try
        {

            // SMTP host, port, credentials and sender come from app settings; any failure stops
            // the remaining recipients and is only logged, and HidePopUp runs either way.
            SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["ExchangeServer"], Convert.ToInt32(ConfigurationManager.AppSettings["PortForEmail"].ToString()));
            client.Credentials = new System.Net.NetworkCredential(ConfigurationManager.AppSettings["LoginCredentialUserName"].ToString(), ConfigurationManager.AppSettings["LoginCredentialPassword"].ToString());
            MailMessage mailMsg = new MailMessage();

            mailMsg.From = new MailAddress(ConfigurationManager.AppSettings["DefaultFromAddress"].ToString());

            for (int i = 0; i < IDs.Length; i++)
            {
                // Each chosen id is matched against the UserId column and goes into the filter as
                // written.
                DataRow[] mailIds = dsUserDetails.Tables[0].Select("UserId = " + Convert.ToString(IDs[i]));
                if (mailIds.Length > 0)
                {
                    // The same message object is reused, so To is cleared before each user's
                    // address is added, and the body is rebuilt from strBody each time.
                    mailMsg.To.Clear();
                    mailMsg.To.Add(Convert.ToString(mailIds[0]["Email"]));
                    mailMsg.Subject = "CYRIVIO - " + AlarmackStatus;
                    mailMsg.IsBodyHtml = true;

                    mailMsg.Body = strBody.Replace("<#User#>", HttpUtility.HtmlEncode(Convert.ToString(mailIds[0]["DisplayName"])) + ",");

                    client.Send(mailMsg);

                    log.InfoFormat("AlarmDetailsEmail<Email Sent:" + Convert.ToString(IDs[i]) + "--" + Convert.ToString(IDs[i]) + ">", (this.ViewState["UserId"] != null ? Convert.ToString(IDs[i]) : ""), (this.ViewState["UserName"] != null ? Convert.ToString(IDs[i]) : ""));
                }
            }
        }
        catch (Exception ex)
        {
            StackFrame stackFrame = new StackFrame();
            System.Reflection.MethodBase methodBase = stackFrame.GetMethod();

            Errorlog.ErrorFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + methodBase.Name + "> <" + ex.Message + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
        }
        finally
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), System.Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
    }

    protected void onCheckChanged(object sender, EventArgs e)
    {
    }
    #endregion

    /// <summary>
    /// Adds "Select All" and "Deselect All" items to the grid's context menu under those names.
    /// </summary>
    protected void gvData_FillContextMenuItems(object sender, ASPxGridViewContextMenuEventArgs e)
    {
        e.Items.Add("Select All", "SelectAll");
        e.Items.Add("Deselect All", "DeselectAll");
    }

    /// <summary>
    /// Handles the export menu: "MapIT" builds the map data, and other item names export like
    /// btnExport_Click with MaxColumnWidth 140. "ExportToPDF", "ExportToXLS", "ExportToXLSX",
    /// "ExportToRTF" and "csv" choose the format, and any other name produces no file. Page_Init
    /// registered this menu for full postback so the file can be written to the response.
    /// </summary>
    protected void ExportContextMenu_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
    {
        if (!CheckConcurrentUsers())
            return;

        // Items without a name do nothing.
        if (e.Item.Name == null)
            return;

        if (e.Item.Name == "MapIT")
        {
            this.btnResizeEventHandling_Click(this, new EventArgs());
            return;
        }

        Export_SetCookie SetCookie = new Export_SetCookie();
        SetCookie.SetCookie(this.ViewState["UserId"].ToString(), "Alerts");

        // Exports only when the grid has visible rows; otherwise the no-data alert is shown.
        if (this.gvData.VisibleRowCount > 0)
        {
            this.ASPxGridViewExporter1.Landscape = true;
            this.ASPxGridViewExporter1.LeftMargin = 30;
            this.ASPxGridViewExporter1.RightMargin = 30;

            string strVehicleName = this.ddlVehicle.SelectedValue.Equals("0") ? resourceManagerMultiLang.GetString("Alarm_Export_Details_Desc_1") : resourceManagerMultiLang.GetString("Alarm_Export_Details_Desc_2");
            strVehicleName = strVehicleName.Replace("<#VehicleName#>", this.ddlVehicle.SelectedItem.Text);
            strVehicleName = strVehicleName.Replace("<#FleetName#>", this.ddlFleet.SelectedItem.Text);
            strVehicleName = strVehicleName.Replace("<#FromTime#>", this.ViewState["hdfStartDate"] != null ? this.ViewState["hdfStartDate"].ToString() : Convert.ToString(this.ViewState["_startDate"]) + " " + Convert.ToString(this.ViewState["_startHrs"]) + " : " + Convert.ToString(this.ViewState["_startMin"]) + " " + Convert.ToString(this.ViewState["_startAMPM"]));
            strVehicleName = strVehicleName.Replace("<#ToTime#>", this.ViewState["hdfEndDate"] != null ? this.ViewState["hdfEndDate"].ToString() : Convert.ToString(this.ViewState["_endDate"]) + " " + Convert.ToString(this.ViewState["_endHrs"]) + " : " + Convert.ToString(this.ViewState["_endMin"]) + " " + Convert.ToString(this.ViewState["_endAMPM"]));

            this.ASPxGridViewExporter1.MaxColumnWidth = 140;
            DevExpress.XtraPrintingLinks.CompositeLink link = Export_Grid.CompositeDocument(this.ASPxGridViewExporter1, strVehicleName, resourceManagerMultiLang.GetString("Alarm_Export_Header"), true, 25, 25);

            link.PrintingSystem.Document.AutoFitToPagesWidth = 1;

            using (MemoryStream stream = new MemoryStream())
            {
                switch (e.Item.Name)
                {
                    case "ExportToPDF":
                        link.PrintingSystem.ExportToPdf(stream);
                        Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "pdf", stream);
                        break;
                    case "ExportToXLS":
                        link.PrintingSystem.ExportToXls(stream);
                        Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "xls", stream);
                        break;
                    case "ExportToXLSX":
                        link.PrintingSystem.ExportToXlsx(stream);
                        Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "xlsx", stream);
                        break;
                    case "ExportToRTF":
                        link.PrintingSystem.ExportToRtf(stream);
                        Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "rtf", stream);
                        break;
                    case "csv":
                        link.PrintingSystem.ExportToCsv(stream);
                        Export_Grid.WriteToResponse(this.Page, "Alarms_Details", true, "csv", stream);
                        break;
                    default:
                        break;
                }
            }

            log.InfoFormat("" + " <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + e.Item.Name + " Exported for Fleet:" + ddlFleet.SelectedItem.Text + " Vehicle:" + ddlVehicle.SelectedItem.Text + " Severity:" + ddlSeverities.SelectedItem.Text + " AlarmStatus:" + ddlAlarmStatus.SelectedItem.Text + " From:" + txtStartDate.Text + " To:" + txtEndDate.Text + ">" + "", (this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : ""), (this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : ""));
        }
        else
        {
            DisplayMessage(btnExport, resourceManagerMultiLang.GetString("Alert_Export_No_Data"));
        }
    }


    /// <summary>
    /// Page method returning the signed-in user's unclosed alarms, found by Session["SUserId"], as
    /// a JSON array of AlarmResponse; an unauthenticated call is redirected to the login page and
    /// gets an empty string, and any exception gives "error".
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetUnClosedAlarmByUserID()
    {
        try
        {  
            // Redirect with false doesn't end the request, so the return that follows is what
            // stops the method.
            if (!HttpContext.Current.User.Identity.IsAuthenticated)
            {
                HttpContext.Current.Response.Redirect("~/Tsenselogin.aspx", false);
                return "";
            }
            DataTable dtGeoFences = new System.Data.DataTable();
            dtGeoFences = BusinessFacade.AlarmsFacade.GetUnClosedAlarmByUserID(Convert.ToInt64(HttpContext.Current.Session["SUserId"].ToString())).Tables[0];
            List<AlarmResponse>  responseData = new List<AlarmResponse>();
            AlarmResponse row;
            if (dtGeoFences.Rows.Count > 0)
            {
                foreach (DataRow dr in dtGeoFences.Rows)
                {
                    row = new AlarmResponse() {
                        AlarmId = Convert.ToInt64(dr["AlarmId"].ToString()),
                        BoxId = dr["BoxId"].ToString(),
                        CustomerName = dr["CustomerName"].ToString(),
                        DateTimeCreated = dr["DateTimeCreated"].ToString(),
                        Description = dr["Description"].ToString(),
                        IsClosed = dr["IsClosed"].ToString(),
                        AlarmLevelName = dr["AlarmLevelName"].ToString()
                    };
                    responseData.Add(row);
                }


            }
            // JavaScriptSerializer writes the list as a JSON array, which is "[]" when there are
            // no rows.
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string Json = serializer.Serialize(responseData);
            return Json;

        }
        catch (Exception)
        {
            return "error";
        }
    }
    /// <summary>
    /// Page method that acknowledges one alarm by calling AlarmsFacade.CloseAlarm with 2 as the
    /// first argument and no remarks for Session["SUserId"], returning the stored procedure's
    /// response rows as JSON, "" when not signed in, or "error" on any exception.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string AcknowledgeAlarm(Int64 alarmId)
    {
        try
        {
            if (!HttpContext.Current.User.Identity.IsAuthenticated)
            {
                HttpContext.Current.Response.Redirect("~/Tsenselogin.aspx", false);
                return "";
            }
            DataTable dtGeoFences = new System.Data.DataTable();
            List<CloseAlarmResponse> responseData = new List<CloseAlarmResponse>();
            dtGeoFences = BusinessFacade.AlarmsFacade.CloseAlarm(2, alarmId, Convert.ToInt64(HttpContext.Current.Session["SUserId"].ToString()), null).Tables[0];
            CloseAlarmResponse row;
            foreach (DataRow dr in dtGeoFences.Rows)
            {
                row = new CloseAlarmResponse()
                {
                    ResponseCode = Convert.ToInt32(dr["Response_Code"].ToString()),
                    ResponseMessage = Convert.ToString(dr["Response_Message"].ToString())
                };
                responseData.Add(row);
            }
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string Json = serializer.Serialize(responseData);
            return Json;

        }
        catch (Exception)
        {
            return "error";
        }
    }
    /// <summary>
    /// Same as AcknowledgeAlarm, but passes 1 as the first argument along with the optional
    /// remarks.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string CloseAlarm(Int64 alarmId, string remarks = null)
    {
        try
        {
            if (!HttpContext.Current.User.Identity.IsAuthenticated)
            {
                HttpContext.Current.Response.Redirect("~/Tsenselogin.aspx", false);
                return "";
            }
            DataTable dtGeoFences = new System.Data.DataTable();
            List<CloseAlarmResponse> responseData = new List<CloseAlarmResponse>();
            dtGeoFences = BusinessFacade.AlarmsFacade.CloseAlarm(1, alarmId, Convert.ToInt64(HttpContext.Current.Session["SUserId"].ToString()), remarks).Tables[0];
            CloseAlarmResponse row;
            foreach (DataRow dr in dtGeoFences.Rows)
            {
                row = new CloseAlarmResponse()
                {
                    ResponseCode = Convert.ToInt32(dr["Response_Code"].ToString()),
                    ResponseMessage = Convert.ToString(dr["Response_Message"].ToString())
                };
                responseData.Add(row);
            }
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string Json = serializer.Serialize(responseData);
            return Json;

        }
        catch (Exception)
        {
            return "error";
        }
    }
}
