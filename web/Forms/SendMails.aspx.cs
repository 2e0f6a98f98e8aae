/*
 * Sends a fixed HTML test mail to two recipients on every page load, through an SMTP client whose
 * host and port come from the ExchangeServer and PortForEmail app settings.
 */
using System;
using System.Web.Security;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Forms_SendMails : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing PortForEmail setting makes ToString throw, and a non-numeric value makes
        // Convert.ToInt32 throw.
        SmtpClient sc = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["ExchangeServer"], Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["PortForEmail"].ToString()));
        sc.Credentials = new System.Net.NetworkCredential("notification@mailhost.example", "<SMTP_PASSWORD>");
        MailMessage msg = new MailMessage();
        msg.From = new MailAddress("notify@mailhost.example");
        msg.To.Clear();
        msg.To.Add("recipient.one@mail.example");
        msg.Subject = "Testing Mail server";
        msg.IsBodyHtml = true;
        msg.Body = "Test Success";
        sc.Send(msg);

        // The message object is reused, so To is cleared first or the second send would reach the
        // first recipient again.
        msg.To.Clear();
        msg.To.Add("recipient.two@mail.example");
        msg.Subject = "Testing Mail server";
        msg.IsBodyHtml = true;
        msg.Body = "Test Success";
        sc.Send(msg);
    }
}
