/*
 * Answers a bare request: a LicClose query parameter marks the alert closed in session state, and
 * the response carries only returnvalue's text.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
using System.Xml.XPath;
using System.Web.Services;
using DevExpress.XtraPrinting;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using DevExpress.XtraPrinting;
using BusinessFacade;

public partial class Forms_BrowserNotification : System.Web.UI.Page
{
    string returnvalue = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only presence matters, so any value, even an empty one, triggers the close.
        if (Request.QueryString["LicClose"] != null)
        {
            CloseLicNotify();
        }
        Response.Write(returnvalue);
        // Ending here skips the page's markup rendering.
        Response.End();
    }

    //alart close set session
    private void CloseLicNotify()
    {
        Session["AlartClose"] = "Close";
    }
}
