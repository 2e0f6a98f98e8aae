using System;
using System.Data;
using System.Web.Security;
using System.Web.UI.WebControls;
using BusinessFacade;

/// <summary>
/// The pages' header: the user, the menu of the modules the user's group may open, and logout.
/// A logout first fills hdnLogout, so that the page skips its own work on that postback.
/// </summary>
public class UserControls_New_Header : System.Web.UI.UserControl
{
    protected HiddenField hdnLogout;
    protected Label lblUserName;
    protected LinkButton lnkLogout;
    protected Repeater rptMenu;

    protected void Page_Load(object sender, EventArgs e)
    {
        lnkLogout.OnClientClick = "document.getElementById('" + hdnLogout.ClientID + "').value = '1';";
        DataTable dtLoginDetails = Session["LoginDetails"] as DataTable;
        if (!IsPostBack && dtLoginDetails != null && dtLoginDetails.Rows.Count > 0)
        {
            DataRow user = dtLoginDetails.Rows[0];
            lblUserName.Text = Server.HtmlEncode(user["UserName"].ToString());
            DataSet dsMenu = LicensingFacade.GetHeaderMenuDetails(Convert.ToInt64(user["OrgId"]), Convert.ToInt64(user["UserGroupId"]), Convert.ToBoolean(Session["IsTalmelinAdmin"]));
            rptMenu.DataSource = dsMenu.Tables[0];
            rptMenu.DataBind();
        }
    }

    protected void lnkLogout_Click(object sender, EventArgs e)
    {
        DataTable dtLoginDetails = Session["LoginDetails"] as DataTable;
        if (dtLoginDetails != null && dtLoginDetails.Rows.Count > 0)
        {
            Cache.Remove(dtLoginDetails.Rows[0]["UserId"].ToString().ToUpper());
        }
        Session.Abandon();
        FormsAuthentication.SignOut();
        Response.Redirect("~/Login.aspx?Logout=true");
    }
}
