/*
 * Lets a user pick a trip date, list that day's pickup or drop report in a grid, and record a
 * tracking status for a row. The pickup and drop buttons parse the date, store it and the report
 * type in ViewState, and call BindReportDetails, which also runs on every load so the grid stays
 * bound across postbacks. A row command resets and opens the tracking popup. The save handler
 * writes the chosen status, date, hour, minute and user name through
 * ConfigurationFacade.UpdateTracking, then splits that text between the row's link and label.
 * Login details copied into ViewState on first load supply the ids the report query and log lines
 * use, and each event handler catches and logs exceptions instead of rethrowing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using log4net;
using BusinessFacade;
using DevExpress.Web;
using System.Globalization;

public class Forms_TripSheetMenu : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected UserControls_New_Header ucHeader;
    protected System.Web.UI.WebControls.ImageButton lnkBackToFilters;
    protected AjaxControlToolkit.CalendarExtender ceStartDate;
    protected System.Web.UI.WebControls.Label lblFrom;
    protected System.Web.UI.WebControls.TextBox txtDateOfTrip;
    protected System.Web.UI.WebControls.ImageButton btnPickUp;
    protected System.Web.UI.WebControls.ImageButton btnDrop;
    protected System.Web.UI.WebControls.Label lblNoRecords;
    protected System.Web.UI.HtmlControls.HtmlTable tblReportFilters;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divFilter;
    protected System.Web.UI.WebControls.Panel pnlReportFilter;
    protected DevExpress.Web.ASPxGridView gvReportDetails;
    protected System.Web.UI.WebControls.Panel pnlReportdetails;
    protected System.Web.UI.WebControls.Button btnTest;
    protected System.Web.UI.WebControls.Button btnPopup;
    protected AjaxControlToolkit.ModalPopupExtender mptrackingDetails;
    protected System.Web.UI.WebControls.Label lblTrackingDetails;
    protected System.Web.UI.WebControls.ImageButton ImageButton1;
    protected System.Web.UI.WebControls.RadioButton rbtNoShow;
    protected System.Web.UI.WebControls.RadioButton rbtPicked;
    protected System.Web.UI.WebControls.TextBox txtDateofPicked;
    protected System.Web.UI.WebControls.DropDownList ddlTimeOfPicked;
    protected System.Web.UI.WebControls.DropDownList ddlMinutesOfPicked;
    protected AjaxControlToolkit.CalendarExtender ceDateOfTracking;
    protected System.Web.UI.HtmlControls.HtmlTableCell trDateOfPick;
    protected System.Web.UI.WebControls.RadioButton rbtWaitMove;
    protected System.Web.UI.WebControls.TextBox txtDateOfMove;
    protected System.Web.UI.WebControls.DropDownList ddlTimeOfMove;
    protected System.Web.UI.WebControls.DropDownList ddlMinuesOfMove;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected System.Web.UI.HtmlControls.HtmlTableCell trDateOfMove;
    protected System.Web.UI.WebControls.ImageButton btnImportEmployeeSave;
    protected System.Web.UI.WebControls.ImageButton btnImportEmployeeCancel;
    protected System.Web.UI.WebControls.Panel pnlTrackingDetails;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected UserControls_New_Footer ucFooter;
    protected System.Web.UI.WebControls.HiddenField hdnLogout;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Every catch block in this class writes through this logger with the user id, user name,
    /// session id and exception message, using empty strings when ViewState lacks the id or name.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(Forms_TripSheetMenu).Name);
    protected static readonly ILog logging = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    private  string jScriptValidator = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A request with no Referer header, such as a typed-in address, clears the session,
            // signs out and goes to the login page.
            if (Request.ServerVariables["HTTP_REFERER"] == null)
            {
                Session.Clear();
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                Response.Redirect("~/Login.aspx?Logout=true");
            }
            else if (Session["UserGroupPrivileges"] == null)
            {
                Session.Abandon();
                FormsAuthentication.SignOut();
                Response.Redirect("~/Login.aspx?Logout=false");
            }
            else if (hdnLogout != null && !string.IsNullOrEmpty(hdnLogout.Value))
            {
                // A pending logout value is cleared and loading is skipped for this request.
                hdnLogout.Value = string.Empty;
            }
            else
            { 
                Session["ModuleID"] = 7;
                if (!IsPostBack)
                {
                    // Login details go into ViewState only on first load; later postbacks read
                    // them back from ViewState.
                    LoadLoginDetailsInViewState();
                    // The report panel stays hidden until BindReportDetails finds rows.
                    pnlReportdetails.Style.Add("display", "none");
                    BindTimes();
                }
                // Rebinds on every request using the date and type already in ViewState, so the
                // grid holds its rows when row commands and the save handler look up its template
                // controls.
                BindReportDetails();
            }
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Tracking page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    private void ImplementUserPrivileges()
    {
        // A row whose OperationTypeId is 17 shows the pickup button and one with 18 shows the drop
        // button. DataTable.Select filters the rights table, and with no match the button is
        // hidden.
        DataTable dtPriv = UserGroupPrivileges.GetUserRights("5", Session.SessionID);
        if (dtPriv.Select("OperationTypeId=17").Length > 0)
            btnPickUp.Visible = true;
        else
            btnPickUp.Visible = false;
        if (dtPriv.Select("OperationTypeId=18").Length > 0)
            btnDrop.Visible = true;
        else
            btnDrop.Visible = false;
        
    }

    public void BindTimes()
    {
        try
        {
            // Index 0 is the "Hr" placeholder and indexes 1 to 24 are hours 00 to 23, so a
            // SelectedIndex of 0 means no hour chosen. The same array feeds both hour lists.
            string[] lstTimes = { "Hr", "00", "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12", "13", "14", "15", "16", "17", "18", "19", "20", "21", "22", "23" };
            ddlTimeOfPicked.DataSource = lstTimes;
            ddlTimeOfPicked.DataBind();

            ddlTimeOfMove.DataSource = lstTimes;
            ddlTimeOfMove.DataBind();

        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Scheduled Vehicle Requisition page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    public void BindReportDetails()
    {
        DataSet ds = new DataSet();
        try
        {
            // All inputs come from ViewState. The requisition date was written with
            // DateTime.ToString in the current culture, and Convert.ToDateTime reads it back in
            // that culture. A missing ViewState value throws here and lands in the catch, which
            // logs and leaves the grid unchanged.
            ds = ConfigurationFacade.GetReportDetails(Convert.ToDateTime(this.ViewState["dtRequisitionDate"].ToString()), this.ViewState["ReportType"].ToString(), Convert.ToInt64(this.ViewState["UserId"].ToString()), Convert.ToInt64(this.ViewState["OrgId"].ToString()), null);
            // Only the first returned table is used; any rows show the panel and bind the grid.
            if (ds.Tables[0].Rows.Count > 0)
            {
                lblNoRecords.Text = string.Empty;
                pnlReportdetails.Style.Add("display", "display");
                gvReportDetails.DataSource = ds.Tables[0];
                gvReportDetails.DataBind();
            }
            else
            {
                // With no rows the message is shown, the panel is hidden and the grid is bound to
                // null so earlier rows disappear.
                lblNoRecords.Text = "No Data found";
                pnlReportdetails.Style.Add("display", "none");
                gvReportDetails.DataSource = null;
                gvReportDetails.DataBind();
            }
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Tracking page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
        finally
        {
            // The DataSet is disposed in finally whether or not binding succeeded.
            ds.Dispose();
        }
    }

    public void LoadLoginDetailsInViewState()
    {
        DataTable dtLoginDetails = new DataTable();
        try
        {
            if (Session["LoginDetails"] != null)
            {
                // The admin flag in session picks the source: the table stored in session, or a
                // fresh load keyed by the session id.
                if (!Convert.ToBoolean(Session["IsTalmelinAdmin"]))
                    dtLoginDetails = (Session["LoginDetails"] as DataTable);
                else
                    ConfigurationFacade.LoadLoginDetails(Session.SessionID, ref dtLoginDetails);
                // Only the first row is read; an empty table leaves these ViewState keys unset,
                // and BindReportDetails then fails on the missing user or org id.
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
                // With no login details in session, the session is abandoned and the user is sent
                // to the login page.
                Session.Abandon();
                FormsAuthentication.SignOut();
                Response.Redirect("~/Login.aspx?Logout=false");
            }

        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Tracking page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
        finally
        {
            // The table is disposed in finally, after its values have been copied into ViewState
            // as strings.
            dtLoginDetails.Dispose();
        }
    }

    #region "Control Events"
   
    protected void btnPickUp_Click(object sender, EventArgs e)
    {
        try
        {
            // A blank trip date only raises a client alert; ViewState and the grid stay as they
            // were.
            if (txtDateOfTrip.Text.Trim() == string.Empty)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "popup", "alert('Please select a Trip Date.')", true);
            }
            else
            {
                // The text is parsed strictly as two-digit day, two-digit month and four-digit
                // year with the invariant culture, so 05/03/YYYY is 5 March. A value in any other
                // shape throws FormatException and is logged.
                this.ViewState["dtRequisitionDate"] = DateTime.ParseExact(txtDateOfTrip.Text.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture).ToString();
                this.ViewState["ReportType"] = "Pickup";
                pnlReportdetails.Visible = true;
                // Binding happens before the column toggles, and it uses the date and type just
                // stored.
                BindReportDetails();
                // Pickup shows the login time and Tracking columns and hides their drop
                // counterparts.
                gvReportDetails.Columns["LoginTime"].Visible = true;
                gvReportDetails.Columns["LogoutTime"].Visible = false;
                gvReportDetails.Columns["Tracking"].Visible = true;
                gvReportDetails.Columns["TrackingDrop"].Visible = false;
            }
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Tracking page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    protected void btnDrop_Click(object sender, EventArgs e)
    {
        try
        {
            if (txtDateOfTrip.Text.Trim() == string.Empty)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "popup", "alert('Please select a Trip Date.')", true);
            }
            else
            {
                this.ViewState["dtRequisitionDate"] = DateTime.ParseExact(txtDateOfTrip.Text.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture).ToString();
                this.ViewState["ReportType"] = "Drop";
                pnlReportdetails.Visible = true;
                BindReportDetails();
                // Drop mirrors pickup: the logout time and TrackingDrop columns show, and the
                // pickup ones hide.
                gvReportDetails.Columns["LogoutTime"].Visible = true;
                gvReportDetails.Columns["LoginTime"].Visible = false;
                gvReportDetails.Columns["TrackingDrop"].Visible = true;
                gvReportDetails.Columns["Tracking"].Visible = false;
            }
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Tracking page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    #endregion

    #region "Grid View Events"

    protected void gvReportDetails_RowCommand(object sender, ASPxGridViewRowCommandEventArgs e)
    {
        try
        {
            // Resets the popup: both dates become today in short date format, the hour lists
            // return to the "Hr" placeholder and all three status radios are cleared.
            txtDateOfMove.Text = System.DateTime.Now.ToShortDateString();
            txtDateofPicked.Text = System.DateTime.Now.ToShortDateString();
            ddlTimeOfMove.SelectedIndex = 0;
            ddlTimeOfPicked.SelectedIndex = 0;
            rbtNoShow.Checked = false;
            rbtPicked.Checked = false;
            rbtWaitMove.Checked = false;
           
            // Shows the modal server-side and also registers the ShowTracker client function to
            // run on load.
            mptrackingDetails.Show();
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Popup", "ShowTracker();", true);
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Tracking page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }
    #endregion

    #region "Save & Deletetion"

    protected void btnSaveTrackingDetails_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Template controls are found in the grid's focused row, so the focused row is the one
            // updated.
            LinkButton lbtnUpdate = gvReportDetails.FindRowCellTemplateControl(gvReportDetails.FocusedRowIndex, null, "lbtnUpdate") as LinkButton;
            Label lblTrackingDetails = gvReportDetails.FindRowCellTemplateControl(gvReportDetails.FocusedRowIndex, null, "lblTrackingDetails") as Label;
            // Both controls are cleared first, so if no radio is checked the row is left blank and
            // nothing is saved.
            lbtnUpdate.Text = "";
            lblTrackingDetails.Text = "";
            // Only the first checked status in the order no-show, picked, wait-and-move is saved.
            if (rbtNoShow.Checked == true)
            {
                // The saved text joins status and user name with "<br/>,". After the update, the
                // link keeps only the status and the label gets the user name.
                lbtnUpdate.Text = "No Show <br/>," + this.ViewState["UserName"].ToString();
                // UpdateTracking receives the requisition date from ViewState, the full status
                // text, and the row key parsed as Int64 from the link's CommandArgument.
                ConfigurationFacade.UpdateTracking(Convert.ToDateTime(this.ViewState["dtRequisitionDate"].ToString()), lbtnUpdate.Text.Trim(), Convert.ToInt64(lbtnUpdate.CommandArgument.ToString()));
                lbtnUpdate.Text = "No Show <br/>";
                lblTrackingDetails.Text = this.ViewState["UserName"].ToString();
            }
            else if (rbtPicked.Checked == true)
            {
                // The typed date is HTML-encoded because it is embedded in markup-bearing text
                // that is both saved and shown in the label.
                string strDateOfPicked = HttpUtility.HtmlEncode(txtDateofPicked.Text);
                // With hour "09" and minute "30", the saved text is "Picked <br/>,", the encoded
                // date, " -</t> 09:30<br/>" and then the user name.
                lbtnUpdate.Text = "Picked <br/>," + strDateOfPicked + " -</t> " + ddlTimeOfPicked.SelectedItem.Text + ":" + ddlMinutesOfPicked.SelectedItem.Text + "<br/>" + this.ViewState["UserName"].ToString();
                ConfigurationFacade.UpdateTracking(Convert.ToDateTime(this.ViewState["dtRequisitionDate"].ToString()), lbtnUpdate.Text.Trim(), Convert.ToInt64(lbtnUpdate.CommandArgument.ToString()));
                lbtnUpdate.Text = "Picked <br/> ";
                lblTrackingDetails.Text = strDateOfPicked + " -</t> " + ddlTimeOfPicked.SelectedItem.Text + ":" + ddlMinutesOfPicked.SelectedItem.Text + "<br/>" + this.ViewState["UserName"].ToString();
            }
            else if (rbtWaitMove.Checked == true)
            {
                // Same layout as the picked case, using the move date, hour and minute lists.
                string strDateOfMove = HttpUtility.HtmlEncode(txtDateOfMove.Text);
                lbtnUpdate.Text = "Wait&Move <br/>," + strDateOfMove + " -</t> " + ddlTimeOfMove.SelectedItem.Text + ":" + ddlMinuesOfMove.SelectedItem.Text + "<br/>" + this.ViewState["UserName"].ToString();
                ConfigurationFacade.UpdateTracking(Convert.ToDateTime(this.ViewState["dtRequisitionDate"].ToString()), lbtnUpdate.Text.Trim(), Convert.ToInt64(lbtnUpdate.CommandArgument.ToString()));
                lbtnUpdate.Text = "Wait&Move <br/> ";
                lblTrackingDetails.Text = strDateOfMove + " -</t> " + ddlTimeOfMove.SelectedItem.Text + ":" + ddlMinuesOfMove.SelectedItem.Text + "<br/>" + this.ViewState["UserName"].ToString();
            }
            
        }
        catch (Exception ex)
        {
            log.ErrorFormat("{0} <{1}> {2}- Error in Tracking page : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", Session.SessionID, ex.Message);
        }
    }

    #endregion

    /// <summary>
    /// Typed accessor that casts the request's profile to DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

}
