/*
 * Lists, adds and edits shift records (a name with a start and end time) for the signed-in user's
 * organization. Page_Load turns away requests with no referrer or no privileges in session. On
 * first load it copies login details into ViewState, and on every request it rebinds the grid and
 * registers a client callback that checks shift names for duplicates without a full postback.
 * ViewState carries OrgId, the user's identity for log lines, and ShiftID, which marks the record
 * being edited. The add and update handlers both re-check the name, save through
 * SaveandUpdateShiftInfo, rebind the grid and return to the list panel.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;


public partial class Forms_ShiftMaster : System.Web.UI.Page, ICallbackEventHandler
{
    #region Logging
    /// <summary>
    /// This object is used for logging
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(Forms_ShiftMaster).Name);
    protected static readonly ILog logging = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    #endregion Logging
    #region Properties

    /// <summary>
    /// Set by RaiseCallbackEvent and read back by GetCallbackResult; ASP.NET calls them in that
    /// order within one callback request, so this field carries the answer between the two calls.
    /// </summary>
    private string callbackResult;

    #endregion Properties

    #region Methods

    protected void Page_Load(object sender, EventArgs e)
    {
        // Log lines here take user id and name from ViewState, which are still empty on a first
        // load that fails before LoadLoginDetailsInViewState has run.
        try
        {
            //If the request is from the other website that is outside current website then clear the session and redirect the page to login Page.
            if (Request.ServerVariables["HTTP_REFERER"] == null)
            {
                // A request with no referrer, such as a typed address, ends the session and signs
                // out before going to the login page.
                Session.Clear();
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                Response.Redirect("~/Login.aspx?Logout=false");
            }
            //If session is expired then redire the page to loginPage
            else if (Session["UserGroupPrivileges"] == null)
            {
                // Abandon, not just Clear, so the expired session's state is discarded entirely
                // before the redirect.
                Session.Abandon();
                FormsAuthentication.SignOut();
                Response.Redirect("~/Login.aspx?Logout=false");
            }
            else if (hdnLogout != null && !string.IsNullOrEmpty(hdnLogout.Value))
            {
                // When hdnLogout holds a value it is only cleared, and the grid binding and
                // callback registration below are skipped for this request.
                hdnLogout.Value = string.Empty;
            }
            else
            {
                Session["ModuleID"] = 7;
                // LoadLoginDetailsInViewState must run before Bindshifts, which reads OrgId from
                // ViewState; on postbacks ViewState restores those values, so this block runs only
                // once.
                if (!IsPostBack)
                {

                    LoadLoginDetailsInViewState();
                    BindTimes();
                    pnlShiftInfo.Visible = false;
                    pnlShiftDetailsList.Visible = true;
                    //set user group partvileges
                    ImplementUserPrivileges();
                }
                // Rebinds on every request, postbacks included, so the grid never relies on its
                // own stored state.
                Bindshifts();
                 //Check whether the new name is already exists or not
                txtShiftName.Attributes["onChange"] = "ClientCallback(this,'S');";
                //Get the reference of callback
                ClientScriptManager cm = this.Page.ClientScript;
                // GetCallbackEventReference builds the script that sends "arg" to
                // RaiseCallbackEvent and passes the returned string, with "context", to the client
                // function ReceiveServerData; wrapping it as CallServer gives page script a fixed
                // name to call.
                String cbReference = cm.GetCallbackEventReference(this,
                    "arg", "ReceiveServerData", "context");
                String callbackScript = String.Format(
                    "function CallServer(arg, context) {{ {0}; }} ",
                    cbReference);
                //Register Callback
                cm.RegisterClientScriptBlock(this.GetType(),
                    "CallServer", callbackScript, true);
            }

        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in scheduled vehicle requisition page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "",
               this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);

        }
    }
    #region Methods

    /// <summary>
    /// This method is used to check whether the shift name is already exists
    /// </summary>
    public bool CheckDuplicate(string ShiftName)
    {
        // An empty name becomes null, so "" and null reach the facade the same way.
        ShiftName = string.IsNullOrEmpty(ShiftName) ? null : ShiftName;
        
        Boolean flag = true;

        // A true result means the name is taken; callers reject the save in that case. ShiftID is
        // null when adding and holds the edited shift's id when updating. A missing OrgId makes
        // ToString throw here, and no catch in this method handles it.
        flag = BusinessFacade.ConfigurationFacade.CheckDuplicateShiftInfo(ShiftName, Convert.ToInt64(this.ViewState["OrgId"].ToString()), (ViewState["ShiftID"] != null) ? new long?(Convert.ToInt64(ViewState["ShiftID"].ToString())) : null);
        return flag;
    }

    /// <summary>
    /// This method is used to bind all shifts
    /// </summary>
    public void Bindshifts()
    {
        try
        {


            // Passes a null shift id with the organization, unlike BindshiftDetails, which passes
            // the selected one.
            gvShifts.DataSource = BusinessFacade.ConfigurationFacade.GetShiftDetails(null, Convert.ToInt64(this.ViewState["OrgId"].ToString()));
            gvShifts.DataBind();
        }
        catch (Exception ex)
        {

            log.ErrorFormat("{0} <{1}> {2}- Error in scheduled vehicle requisition page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "",
                    this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);


        }
    }

    /// <summary>
    /// This method is used to bind the shift details
    /// </summary>
    public void BindshiftDetails()
    {
        try
        {
            DataSet dsShift = new DataSet();
            // ShiftID comes from ViewState, set by btnUpdateShift_click from the grid row's
            // button.
            dsShift = BusinessFacade.ConfigurationFacade.GetShiftDetails(Convert.ToInt64(ViewState["ShiftID"].ToString()), Convert.ToInt64(this.ViewState["OrgId"].ToString()));
            // With no matching row the form fields keep whatever values they already had.
            if (dsShift.Tables[0].Rows.Count > 0)
            {
                txtShiftName.Text = dsShift.Tables[0].Rows[0]["ShiftName"].ToString();
                string _LoginrdpointsHH = dsShift.Tables[0].Rows[0]["ShiftinTime"].ToString();
                string[] strstime;
                // Times arrive as colon-separated text; for example "09:30:00" splits into "09"
                // and "30", which select the hour and minute entries. The hour part must match one
                // of the two-digit values bound by BindTimes.
                strstime = _LoginrdpointsHH.Split(':');

                ddlLogInTime.SelectedValue = strstime[0].ToString();
                ddlLogInTimeMinutes.SelectedValue = strstime[1].ToString();

                string _Logoutrdpoints = dsShift.Tables[0].Rows[0]["ShiftoutTime"].ToString();
                strstime = _Logoutrdpoints.Split(':');
                ddlLogOutTime.SelectedValue = strstime[0].ToString();
                ddlLogOutTimeMinutes.SelectedValue = strstime[1].ToString();
            }
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in scheduled vehicle requisition page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "",
                     this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);

        }
    }

    public string GetCallbackResult()
    {
        return callbackResult;
    }

    public void RaiseCallbackEvent(string eventArgument)
    {
        // The client sends "name|operation", for example "Day   Shift|S".
        string[] strEventArgument = eventArgument.Split('|');
        string txtValue = null;
        string operation = null;
        if (eventArgument.Length > 0)
        {
            //Get the value of the textbox which will be sent from client
            txtValue = strEventArgument[0];
            operation = strEventArgument[1];
        }

        if (txtValue != "")
        {
            // After Trim, the regex collapses each run of spaces to one, so "Day   Shift" is
            // checked as "Day Shift". Any operation other than "S" checks an empty string, which
            // CheckDuplicate turns into null.
            bool blnIsExists = CheckDuplicate(operation.Equals("S") ? Regex.Replace(txtValue.Trim(), " +( |$)", "$1") : "");//IMPORTATNT:Trim leading and multiple spaces
            // A taken name answers "sSf|" and a free one "p|sS"; "L" replaces the capital "S" when
            // the operation is not "S".
            if (blnIsExists)
                this.callbackResult = "s" + (operation.Equals("S") ? "S" : "L") + "f" + "|";
            else
                this.callbackResult = "p|" + "s" + (operation.Equals("S") ? "S" : "L");
        }

    }
    private void ImplementUserPrivileges()
    {
        
    }
    /// <summary>
    /// This method is used to bind the times.
    /// </summary>
    public void BindTimes()
    {
        try
        {
            // "Hr" sits at index 0 as a placeholder. ClearFields resets to it, and Convert.ToInt32
            // on it throws on save, which the save handler catches, logs and reports.
            String[] _time = {"Hr","00", "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12", "13", "14",
                    "15", "16", "17", "18", "19", "20", "21", "22", "23"
                            };
            // Both hour lists bind the same array, so each item's text and value are the same
            // string, such as "07".
            ddlLogInTime.DataSource = _time;
            ddlLogInTime.DataBind();

            ddlLogOutTime.DataSource = _time;
            ddlLogOutTime.DataBind();
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Scheduled Vehicle Requisition page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "",
                    this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);

        }
    }

    /// <summary>
    /// This method is used to retrieve the login details from session and assign it to the view state
    /// </summary>
    public void LoadLoginDetailsInViewState()
    {
        DataTable dtLoginDetails = new DataTable();
        try
        {
            // With no LoginDetails in session the user is sent to the login page, the same as when
            // privileges are missing.
            if (Session["LoginDetails"] != null)
            {
                // Ordinary users take the table cached in session. Users flagged IsTalmelinAdmin
                // have it loaded fresh by session ID.
                if (!Convert.ToBoolean(Session["IsTalmelinAdmin"]))
                {

                    dtLoginDetails = Session["LoginDetails"] as DataTable;
                }
                else
                {
                    //Get Login Details
                    BusinessFacade.ConfigurationFacade.LoadLoginDetails(Session.SessionID, ref dtLoginDetails);
                }
                //if the LoginDetails table exists or not
                if (dtLoginDetails.Rows.Count > 0)
                {
                    this.ViewState["UserId"] = dtLoginDetails.Rows[0]["UserId"].ToString();
                    this.ViewState["UserName"] = dtLoginDetails.Rows[0]["UserName"].ToString();
                    this.ViewState["UserGroupId"] = dtLoginDetails.Rows[0]["UserGroupId"].ToString();
                    this.ViewState["OrgId"] = dtLoginDetails.Rows[0]["OrgId"].ToString();
                }
            }
            else
            {
                Session.Abandon();
                FormsAuthentication.SignOut();
                Response.Redirect("~/Login.aspx?Logout=false");
            }
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in scheduled vehicle requisition page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "",
                    this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);

        }
        finally
        {
            // Disposed in finally, whichever branch supplied the table.
            dtLoginDetails.Dispose();
        }
    }
    public void ClearFields()
    {
        txtShiftName.Text = string.Empty;
        // Index 0 of each hour list is the "Hr" placeholder from BindTimes.
        ddlLogInTime.SelectedIndex = 0;
        ddlLogInTimeMinutes.SelectedIndex = 0;
        ddlLogOutTime.SelectedIndex = 0;
        ddlLogOutTimeMinutes.SelectedIndex = 0;
    }
    /// <summary>
    /// Builds a time of day with zero seconds from hour and minute; for example 9 and 30 give
    /// 09:30:00.
    /// </summary>
    public TimeSpan TimespanFormat(int time, int minutes)
    {
        TimeSpan ts = new TimeSpan(time, minutes, 0);
        return ts;
    }
    #endregion Methods
    #endregion Methods
    #region Events Region

    protected void lbtnAddShift_Click(object sender, EventArgs e)
    {
        // Shows the entry form in add mode, with only the add button visible, so the same panel
        // serves both add and edit.
        ClearFields();
        pnlShiftDetailsList.Visible = false;
        pnlShiftInfo.Visible = true;
        ibtnUpdateShift.Visible = false;
        ibtnAddShift.Visible = true;
    }
    protected void btnShiftCancel_Click(object sender, ImageClickEventArgs e)
    {
        // Leaves ShiftID in ViewState; the add handler clears it before its own duplicate check.
        ClearFields();
        pnlShiftDetailsList.Visible = true;
        pnlShiftInfo.Visible = false;
    }

    protected void ibtnAddShift_Click(object sender, ImageClickEventArgs e)
    {
        try
        {

            // Cleared first so CheckDuplicate treats the name as a new shift rather than as the
            // last shift opened for editing.
            ViewState["ShiftID"] = null;

            if (CheckDuplicate(txtShiftName.Text.Trim()))
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "popup", "alert('Shift Name already exists.');", true);
                txtShiftName.Focus();
                return;
            }

            // The null first argument saves a new record. Each hour and minute comes from its
            // dropdown's selected string, converted to int and joined by TimespanFormat.
            BusinessFacade.ConfigurationFacade.SaveandUpdateShiftInfo(null, txtShiftName.Text.Trim(), TimespanFormat(Convert.ToInt32(ddlLogInTime.SelectedValue), Convert.ToInt32(ddlLogInTimeMinutes.SelectedValue)), TimespanFormat(Convert.ToInt32(ddlLogOutTime.SelectedValue), Convert.ToInt32(ddlLogOutTimeMinutes.SelectedValue)), Convert.ToInt64(this.ViewState["OrgId"].ToString()));
            ScriptManager.RegisterStartupScript(this, GetType(), "SaveMsg", "alert('Shift details have been saved successfully.');", true);
            Bindshifts();
            // Fields reset only after a successful save; on failure the entered values stay for
            // correction.
            ClearFields();
            pnlShiftDetailsList.Visible = true;
            pnlShiftInfo.Visible = false;
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Shift Master page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "",
                    this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
            ScriptManager.RegisterStartupScript(this, GetType(), "SaveMsg", "alert('Shift details could not be saved. Please check the entered values.');", true);
        }
    }
    protected void btnUpdateShift_click(object sender, ImageClickEventArgs e)
    {
        ImageButton Cmd = sender as ImageButton;
        // The grid row's button carries the shift id in CommandArgument; keeping it in ViewState
        // lets it survive the postback that later saves the edit.
        ViewState["ShiftID"] = Cmd.CommandArgument.ToString();
        BindshiftDetails();
        pnlShiftDetailsList.Visible = false;
        pnlShiftInfo.Visible = true;
        ibtnUpdateShift.Visible = true;
        ibtnAddShift.Visible = false;
    }
    protected void ibtnUpdateShift_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // CheckDuplicate here passes the ShiftID stored when editing began, along with the new
            // name.
            if (CheckDuplicate(txtShiftName.Text.Trim()))
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "popup", "alert('Shift Name already exists.');", true);
                txtShiftName.Focus();
                return;
            }

            // Saves with the stored shift id, so the existing record is updated instead of a new
            // one being created.
            BusinessFacade.ConfigurationFacade.SaveandUpdateShiftInfo(Convert.ToInt64(ViewState["ShiftID"].ToString()), txtShiftName.Text.Trim(), TimespanFormat(Convert.ToInt32(ddlLogInTime.SelectedValue), Convert.ToInt32(ddlLogInTimeMinutes.SelectedValue)), TimespanFormat(Convert.ToInt32(ddlLogOutTime.SelectedValue), Convert.ToInt32(ddlLogOutTimeMinutes.SelectedValue)), Convert.ToInt64(this.ViewState["OrgId"].ToString()));
            ScriptManager.RegisterStartupScript(this, GetType(), "UpdateMsg", "alert('Shift details have been updated successfully.');", true);
            Bindshifts();
            ClearFields();
            pnlShiftDetailsList.Visible = true;
            pnlShiftInfo.Visible = false;
            // Cleared only after a successful update; if the save throws, the id stays so the user
            // can retry.
            ViewState["ShiftID"] = null;
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Shift Master page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "",
                    this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
            ScriptManager.RegisterStartupScript(this, GetType(), "UpdateMsg", "alert('Shift details could not be updated. Please check the entered values.');", true);
        }
    }

    #endregion
}
