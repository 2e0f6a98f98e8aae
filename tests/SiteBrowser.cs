using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// A browser on the site that start.sh serves (FLEET_SITE, http://127.0.0.1:8080/ unless set):
/// it keeps its cookies, sends back a page's hidden fields with each postback, and calls page
/// methods as JSON.
/// </summary>
public class SiteBrowser
{
    public static readonly string Site = Environment.GetEnvironmentVariable("FLEET_SITE") ?? "http://127.0.0.1:8080/";
    private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Site) };

    /// <summary>The last page received, whose hidden fields the next postback sends back.</summary>
    public string Html { get; private set; }

    public HttpResponseMessage LogIn(string userName = "admin", string password = "Admin@123")
    {
        Get("Login.aspx");
        return Post("Login.aspx", new Dictionary<string, string> { { "txtUserName", userName }, { "txtPassword", password }, { "btnLogin", "Log in" } });
    }

    public HttpResponseMessage Get(string page)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, page);
        request.Headers.Referrer = new Uri(Site + "Login.aspx");
        return Keep(client.SendAsync(request).Result);
    }

    /// <summary>Posts the form of the last page with these fields changed or added.</summary>
    public HttpResponseMessage Post(string page, IDictionary<string, string> changes)
    {
        return Post(page, changes, new KeyValuePair<string, string>[0]);
    }

    /// <summary>The same, with these fields added too: a name given more than once posts each value, as ticked check boxes do.</summary>
    public HttpResponseMessage Post(string page, IDictionary<string, string> changes, IEnumerable<KeyValuePair<string, string>> added)
    {
        var fields = new Dictionary<string, string>();
        foreach (Match hidden in Regex.Matches(Html ?? "", "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
            fields[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
        foreach (var change in changes) fields[change.Key] = change.Value;
        var request = new HttpRequestMessage(HttpMethod.Post, page) { Content = new FormUrlEncodedContent(fields.Concat(added)) };
        request.Headers.Referrer = new Uri(Site + page);
        return Keep(client.SendAsync(request).Result);
    }

    /// <summary>Raises a control's server event: __doPostBack(target, argument).</summary>
    public HttpResponseMessage PostBack(string page, string target, string argument = "", IDictionary<string, string> fields = null)
    {
        var changes = new Dictionary<string, string>(fields ?? new Dictionary<string, string>()) { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", argument } };
        return Post(page, changes);
    }

    public string PageMethod(string pageAndMethod, string json = "{}")
    {
        var call = new HttpRequestMessage(HttpMethod.Post, pageAndMethod) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
        return client.SendAsync(call).Result.Content.ReadAsStringAsync().Result;
    }

    private HttpResponseMessage Keep(HttpResponseMessage response)
    {
        string text = response.Content.ReadAsStringAsync().Result;
        if (response.StatusCode == HttpStatusCode.OK) Html = text;
        return response;
    }
}
