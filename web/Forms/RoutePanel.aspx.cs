/*
 * Guards the page behind the signed-in session and shows localized captions. Page_Load checks the
 * referrer, the privileges entry in session and the header's logout field, in that order. Only
 * when all three pass does it load captions and the user's id and session id into ViewState, on
 * first load. On each passing request CheckConcurrentUsers compares that stored session id with
 * the first value cached under the user's id. When they differ it sets isSessionClosed, which
 * RaisePostBackEvent reads to suppress the postback event, and two static page methods let client
 * script mark the reminder panel inactive in session.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Reflection;
using System.Web.Services;
using System.Text;
using log4net;
using BusinessFacade;

public class Forms_RoutePanel : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region "Variables"

    protected System.Web.UI.HtmlControls.HtmlLink reset;
    protected System.Web.UI.HtmlControls.HtmlLink stylesheet2;
    protected System.Web.UI.HtmlControls.HtmlLink dropdown;
    protected System.Web.UI.HtmlControls.HtmlLink BootStrapCss;
    protected System.Web.UI.HtmlControls.HtmlLink mainstyle;
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected UserControls_New_Header ucHeader;
    protected System.Web.UI.WebControls.Literal lblRouteCaption;
    protected System.Web.UI.WebControls.LinkButton lnkHomeCaption;
    protected System.Web.UI.WebControls.LinkButton hlDriverListing;
    protected System.Web.UI.WebControls.LinkButton lbtnManageTrack;
    protected System.Web.UI.WebControls.LinkButton lbtnManageconfig;
    protected System.Web.UI.UpdatePanel updConfigPanel;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected UserControls_New_Footer Footer1;
    private ResourceManager resourceManager;
    /// <summary>
    /// Set by CheckConcurrentUsers during Load when another login holds the same user id, and read
    /// later in the same request by RaisePostBackEvent. It is a plain field, so it starts false on
    /// every request.
    /// </summary>
    private bool isSessionClosed;

    #endregion

    #region "Base Page Methods"

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The logout hidden field sits inside the header user control, so it is found by id and is
        // null if the header has no such control.
        HiddenField hdnLogout = ucHeader.FindControl("hdnLogout") as HiddenField;
        
        // A request with no Referer header, such as an address typed straight into the browser,
        // ends the session and sends the user to the login page.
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
            // A pending logout value is cleared and the rest of the load is skipped for this
            // request.
            hdnLogout.Value = string.Empty;
        }
        else
        {
            if (!this.Page.IsPostBack)
            {
                // Captions and login details are set on first load only; ViewState carries the
                // user id and session id across postbacks.
                SetCaptions();
                LoadLoginDetailsInViewState();
            }

            // Runs on every passing request, postbacks included. Load comes before postback event
            // handling in the page lifecycle, so isSessionClosed is set before RaisePostBackEvent
            // reads it.
            CheckConcurrentUsers();
            Session["ModuleID"] = 7;
        }
    }

    private void SetCaptions()
    {
        if (Session["ResourceFileName"] != null)
        {
            // The resource base name comes from session and is resolved against the
            // App_GlobalResources assembly; with no name in session the captions stay as markup
            // defines them.
            resourceManager = new ResourceManager(Session["ResourceFileName"].ToString(), System.Reflection.Assembly.Load("App_GlobalResources"));
            lblRouteCaption.Text = resourceManager.GetString("Caption_EmployeeMaster");
            lnkHomeCaption.Text = resourceManager.GetString("Caption_Home");
            // The home link posts back to the landing page URL held in the same resource set.
            lnkHomeCaption.PostBackUrl = resourceManager.GetString("Landing_Page");
        }
    }

    private void CheckConcurrentUsers()
    {
        //check whether user id available in cache 
        if (this.ViewState["UserId"] != null)
        {
            string[] strCacheValues = null;

            // The cache key is the user id in upper case. Convert.ToString turns a missing entry
            // into an empty string, which the next test treats as a signed-out user.
            string strcacheValue = Convert.ToString(Cache[this.ViewState["UserId"].ToString().ToUpper()]);

            if (strcacheValue == null || strcacheValue == string.Empty)
            {
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage("Logout=true");
                Response.End();
            }
            else
            {
                // The cached value is comma-separated with the owning session id first. For
                // example, a cached "S2,..." against a ViewState SessionId of "S1" means a newer
                // login now owns the user id.
                strCacheValues = strcacheValue.Split(',');

                string strSessionId = strCacheValues[0].ToString();

                if (this.ViewState["SessionId"].ToString().Trim() != strSessionId)
                {
                    FormsAuthentication.SignOut();
                    isSessionClosed = true;
                    string strScript;
                    strScript = "<script language='javascript' type='text/javascript'>";
                    strScript += "alert('Your session is closed as your credentials are used to open another live session !');";
                    strScript += "location.href='../Login.aspx';";
                    strScript += " </script>";
                    // The script string carries its own script tags, so addScriptTags is false;
                    // the alert runs and then navigates to the login page.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "errorScript", strScript, false);
                }
            }
        }
    }

    #endregion

    protected override void RaisePostBackEvent(IPostBackEventHandler sourceControl, string eventArgument)
    {
        // A session closed by a newer login only renders the sign-out script.
        if (!isSessionClosed)
        {
            base.RaisePostBackEvent(sourceControl, eventArgument);
        }
    }

    #region "Login Details"

    public void LoadLoginDetailsInViewState()
    {
        if (Session["LoginDetails"] != null)
        {
            DataTable dtLoginDetails = new DataTable();

            // The admin flag in session decides the source: the table already in session, or a
            // fresh load keyed by the session id.
            if (!Convert.ToBoolean(Session["IsTalmelinAdmin"]))
            {
                dtLoginDetails = (Session["LoginDetails"] as System.Data.DataTable);
            }
            else
            {
                ConfigurationFacade.LoadLoginDetails(Session.SessionID, ref dtLoginDetails);
            }

            // Only the first row is read. An empty table leaves ViewState unset, and
            // CheckConcurrentUsers then skips its check.
            if (dtLoginDetails.Rows.Count > 0)
            {
                this.ViewState["UserId"] = dtLoginDetails.Rows[0]["UserId"].ToString();
                this.ViewState["SessionId"] = dtLoginDetails.Rows[0]["SessionId"].ToString();
            }
        }
        else
        {
            Session.Abandon();
            FormsAuthentication.SignOut();
            Response.Redirect("~/Login.aspx?Logout=false");
        }
    }

    #endregion

    /// <summary>
    /// Static page method that client script calls with session access; it marks the reminder panel
    /// inactive and returns "y".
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

        if (HttpContext.Current.Session["LoadReleasePanel"] != null)
        {
            if (HttpContext.Current.Session["LoadReleasePanel"].ToString() == "InActive")
            {
                DataSet ds = new DataSet();
                System.Collections.Hashtable htcols = new System.Collections.Hashtable();

                // Stored procedure parameters are passed as a Hashtable keyed by parameter name;
                // the user id comes from the SUserId session entry.
                htcols.Add("@UserId", HttpContext.Current.Session["SUserId"].ToString());
                htcols.Add("@UpdateRemnder", "1");
                ds = ReportsFacade.ExecuteDataset("rvlf_sp_GetLatestPopupNews", htcols);
            }
        }

        return "y";
    }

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
