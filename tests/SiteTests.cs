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
    private static readonly string Site = System.Environment.GetEnvironmentVariable("FLEET_SITE") ?? "http://127.0.0.1:8080/";
    private readonly HttpClient browser = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Site) };

    private HttpResponseMessage LogIn(string userName, string password)
    {
        string form = browser.GetStringAsync("Login.aspx").Result;
        var fields = new Dictionary<string, string> { { "txtUserName", userName }, { "txtPassword", password }, { "btnLogin", "Log in" } };
        foreach (Match hidden in Regex.Matches(form, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
            fields[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
        return browser.PostAsync("Login.aspx", new FormUrlEncodedContent(fields)).Result;
    }

    private HttpResponseMessage Open(string page)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, page);
        request.Headers.Referrer = new Uri(Site + "Login.aspx");
        return browser.SendAsync(request).Result;
    }

    [Fact]
    public void TheSeedUserLogsInAndLandsOnTheRoutePanelWithCaptionsAndMenu()
    {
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
        HttpResponseMessage login = LogIn("admin", "admin@123");

        Assert.Equal(HttpStatusCode.OK, login.StatusCode);
        Assert.Contains("Invalid user name or password.", login.Content.ReadAsStringAsync().Result);
        Assert.Contains("You have been logged out.", browser.GetStringAsync("Login.aspx?Logout=true").Result);
        Assert.Contains("Your session has expired.", browser.GetStringAsync("Login.aspx?Logout=false").Result);
    }

    [Fact]
    public void ASecondLoginWithTheSameCredentialsClosesTheFirstSession()
    {
        LogIn("admin", "Admin@123");
        Assert.DoesNotContain("another live session", Open("Forms/RoutePanel.aspx").Content.ReadAsStringAsync().Result);

        new SiteTests().LogIn("admin", "Admin@123");

        Assert.Contains("another live session", Open("Forms/RoutePanel.aspx").Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void TheRoutePanelWithoutASessionGoesBackToLogin()
    {
        HttpResponseMessage panel = Open("Forms/RoutePanel.aspx");

        Assert.Equal(HttpStatusCode.Found, panel.StatusCode);
        Assert.StartsWith("/Login.aspx", panel.Headers.Location.OriginalString);
    }

    [Fact]
    public void TheRoutePanelsPageMethodsAnswerForALoggedInUser()
    {
        LogIn("admin", "Admin@123");
        var call = new HttpRequestMessage(HttpMethod.Post, "Forms/RoutePanel.aspx/CloseReminderMeLater") { Content = new StringContent("{}", System.Text.Encoding.UTF8, "application/json") };

        HttpResponseMessage reply = browser.SendAsync(call).Result;

        Assert.Equal("{\"d\":\"y\"}", reply.Content.ReadAsStringAsync().Result);
    }
}
