/*
 * Checks two pages through a logged-in SiteBrowser. Opening SendMails leaves one test mail per
 * recipient in the run/mail/new maildir. BrowserNotification answers with an empty body with or
 * without LicClose.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

/// <summary>The mail server test page and the browser notification, through the running site.</summary>
[Collection("Database")]
public class SendMailsPageTests
{
    private readonly SiteBrowser browser = new SiteBrowser();

    [Fact]
    public void OpeningSendMailsLeavesOneTestMessageForEachRecipientInTheMailSink()
    {
        string maildir = Path.Combine(FleetDatabase.RepositoryRoot, "run", "mail", "new");
        // Files already present are remembered so that only mails written by this request are
        // counted; the folder may not exist yet.
        string[] before = Directory.Exists(maildir) ? Directory.GetFiles(maildir) : new string[0];
        browser.LogIn();

        Assert.Equal(HttpStatusCode.OK, browser.Get("Forms/SendMails.aspx").StatusCode);

        string[] mails = Directory.GetFiles(maildir).Except(before).Select(File.ReadAllText).ToArray();
        // Exactly two new mails are expected, one per recipient, and all of them must carry the
        // same subject.
        Assert.Equal(2, mails.Length);
        Assert.Single(mails, m => m.Contains("To: recipient.one@mail.example"));
        Assert.Single(mails, m => m.Contains("To: recipient.two@mail.example"));
        Assert.All(mails, m => Assert.Contains("Subject: Testing Mail server", m));
    }

    [Fact]
    public void TheNotificationIsClosedWithAnEmptyAnswerWithOrWithoutTheKey()
    {
        browser.LogIn();

        HttpResponseMessage closed = browser.Get("Forms/BrowserNotification.aspx?LicClose=1");
        HttpResponseMessage plain = browser.Get("Forms/BrowserNotification.aspx");

        Assert.Equal(HttpStatusCode.OK, closed.StatusCode);
        Assert.Equal("", closed.Content.ReadAsStringAsync().Result);
        Assert.Equal("", plain.Content.ReadAsStringAsync().Result);
    }
}
