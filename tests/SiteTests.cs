/*
 * Drives the running site over plain HTTP through SiteBrowser to check login, the logout and
 * expiry messages, session takeover, the redirect without a session, and a page method. xUnit
 * builds a new instance for each test, so each test starts with its own browser and no cookies,
 * and cookies carry across the calls inside one test. A second SiteTests instance acts as another
 * client with the same credentials. The test that changes a user's status puts it back in a
 * finally block, because the "Database" collection shares one database.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The site as a browser sees it, served by start.sh at http://127.0.0.1:8080.
/// </summary>
[Collection("Database")]
public class SiteTests
{
    /// <summary>
    /// Each instance gets its own browser, so no session cookie leaks from one test into the next.
    /// </summary>
    private readonly SiteBrowser browser = new SiteBrowser();

    private HttpResponseMessage LogIn(string userName, string password) { return browser.LogIn(userName, password); }

    private HttpResponseMessage Open(string page) { return browser.Get(page); }

    [Fact]
    public void TheSeedUserLogsInAndLandsOnTheRoutePanelWithCaptionsAndMenu()
    {
        // A successful login answers with a 302 to the route panel instead of a page, so the
        // status code and the Location header are the proof that the login worked.
        HttpResponseMessage login = LogIn("admin", "Admin@123");
        Assert.Equal(HttpStatusCode.Found, login.StatusCode);
        Assert.Equal("/Forms/RoutePanel.aspx", login.Headers.Location.OriginalString);

        HttpResponseMessage panel = Open("Forms/RoutePanel.aspx");
        string html = panel.Content.ReadAsStringAsync().Result;
        Assert.Equal(HttpStatusCode.OK, panel.StatusCode);
        Assert.Contains("Employee Master", html);
        Assert.Contains("admin", html);
        Assert.Contains("href=\"AlertsPage.aspx\">Alerts</a>", html);
    }

    [Fact]
    public void TheLoginTellsAWrongPasswordAndWhyTheUserIsBack()
    {
        // This password differs from the seed's only in the case of its first letter, so the test
        // also shows that the comparison is case-sensitive.
        HttpResponseMessage login = LogIn("admin", "admin@123");

        // A failed login sends the login page again with 200 instead of redirecting, and the
        // message is in that page.
        Assert.Equal(HttpStatusCode.OK, login.StatusCode);
        Assert.Contains("Invalid user name or password.", login.Content.ReadAsStringAsync().Result);
        // The Logout query value picks the message: true gives the logged-out text and false gives
        // the session-expired text.
        Assert.Contains("You have been logged out.", Open("Login.aspx?Logout=true").Content.ReadAsStringAsync().Result);
        Assert.Contains("Your session has expired.", Open("Login.aspx?Logout=false").Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void ASecondLoginWithTheSameCredentialsClosesTheFirstSession()
    {
        LogIn("admin", "Admin@123");
        Assert.DoesNotContain("another live session", Open("Forms/RoutePanel.aspx").Content.ReadAsStringAsync().Result);

        // A fresh SiteTests holds its own browser and cookies, so this is a second client logging
        // in as the same user.
        new SiteTests().LogIn("admin", "Admin@123");

        // The first browser still sends its old cookie and now gets the notice about the other
        // session.
        Assert.Contains("another live session", Open("Forms/RoutePanel.aspx").Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void TheRoutePanelWithoutASessionGoesBackToLogin()
    {
        // No LogIn runs first, so the request carries no session cookie.
        HttpResponseMessage panel = Open("Forms/RoutePanel.aspx");

        Assert.Equal(HttpStatusCode.Found, panel.StatusCode);
        Assert.StartsWith("/Login.aspx", panel.Headers.Location.OriginalString);
    }

    [Fact]
    public void TheRoutePanelsPageMethodsAnswerForALoggedInUser()
    {
        LogIn("admin", "Admin@123");

        // Page methods only answer inside the logged-in session, and ASP.NET wraps the result in a
        // JSON object under the key d.
        string reply = browser.PageMethod("Forms/RoutePanel.aspx/CloseReminderMeLater");

        Assert.Equal("{\"d\":\"y\"}", reply);
    }

    [Fact]
    public void ALockedOrInactiveUserGetsNoSessionUntilSetBack()
    {
        try
        {
            // The status values passed here keep the user out, and the login page shows the same
            // message as it does for a wrong password.
            BusinessFacade.ConfigurationFacade.UpdateUserStatus("20003", 1, 1, 0, 1, DateTime.Now, 1);
            Assert.Contains("Invalid user name or password.", LogIn("guard20", "Guard@20").Content.ReadAsStringAsync().Result);
            BusinessFacade.ConfigurationFacade.UpdateUserStatus("20003", 0, 0, 0, 1, DateTime.Now, 1);
            // With these values the login page is sent again with 200 instead of a redirect, so
            // the user still gets no session.
            Assert.Equal(HttpStatusCode.OK, LogIn("guard20", "Guard@20").StatusCode);
        }
        finally
        {
            // The finally block puts back the values that let the user log in, even when an
            // assertion above throws, so later tests in the shared database see the seed state.
            BusinessFacade.ConfigurationFacade.UpdateUserStatus("20003", 1, 0, 0, 1, DateTime.Now, 1);
        }
        // The login only redirects after that reset, which shows the earlier refusals came from
        // the status.
        Assert.Equal(HttpStatusCode.Found, LogIn("guard20", "Guard@20").StatusCode);
    }
}
