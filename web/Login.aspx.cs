using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI.WebControls;
using BusinessFacade;

/// <summary>
/// The program's start: checks the user's name and password, fills the session the pages read
/// and goes on to the route panel.
/// </summary>
public class Login : System.Web.UI.Page
{
    protected TextBox txtUserName;
    protected TextBox txtPassword;
    protected Label lblMessage;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["Logout"] == "true")
                lblMessage.Text = "You have been logged out.";
            else if (Request.QueryString["Logout"] == "false")
                lblMessage.Text = "Your session has expired. Please log in again.";
        }
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        DataSet dsUser = ConfigurationFacade.GetAuthenticatedUser(txtUserName.Text.Trim(), txtPassword.Text, Request.UserHostAddress);
        if (dsUser.Tables.Count == 0 || dsUser.Tables[0].Rows.Count == 0)
        {
            lblMessage.Text = "Invalid user name or password.";
            return;
        }

        DataTable dtLoginDetails = dsUser.Tables[0];
        DataRow user = dtLoginDetails.Rows[0];
        user["SessionId"] = Session.SessionID;
        string userId = user["UserId"].ToString();

        Session["LoginDetails"] = dtLoginDetails;
        SaveLoginSession(userId, user["OrgId"].ToString());
        UserGroupPrivileges.SetUserGroupPrivileges(dsUser.Tables[1], Session.SessionID);
        Session["ResourceFileName"] = user["ResourceFileName"].ToString();
        Session["UserLang"] = user["UserLang"].ToString();
        Session["IsTalmelinAdmin"] = Convert.ToBoolean(user["IsTalmelinAdmin"]);
        Session["DefaultFleetID"] = user["DefaultFleetID"].ToString();
        Session["SUserId"] = userId;
        Session["UserId"] = userId;
        Session["UserID"] = userId;
        Session["LastName"] = user["LastName"].ToString();
        Session["SelectedOrg"] = user["OrgId"].ToString();
        // The pages sign out a session whose id is no longer the first item of this entry.
        Cache.Insert(userId.ToUpper(), Session.SessionID + "," + Request.UserHostAddress);

        FormsAuthentication.SetAuthCookie(user["UserName"].ToString(), false);
        Response.Redirect("~/Forms/RoutePanel.aspx", false);
    }

    /// <summary>
    /// Records that this session belongs to the user: the pages find the user of their session
    /// through ConfigurationFacade.LoadLoginDetails.
    /// </summary>
    private void SaveLoginSession(string userId, string organizationId)
    {
        using (SqlConnection connection = new SqlConnection(WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"])))
        using (SqlCommand command = new SqlCommand("rvlf_sp_SaveLoginSession", connection) { CommandType = CommandType.StoredProcedure })
        {
            command.Parameters.AddWithValue("@SessionId", Session.SessionID);
            command.Parameters.AddWithValue("@UserId", userId);
            command.Parameters.AddWithValue("@OrgId", organizationId);
            connection.Open();
            command.ExecuteNonQuery();
        }
    }
}
