using System;
using System.IO;
using System.Web;
using BusinessFacade;
using Xunit;

public class ExportCookieTests
{
    [Fact]
    public void SetCookieStoresPageNameThatDecryptReadsBack()
    {
        // The facade reads its settings from this assembly's config before System.Web, outside a
        // site, takes over the configuration.
        Assert.Equal("Alerts", ConfigurationFacade.Decrypt(ConfigurationFacade.EncryptSring("Alerts")));
        AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/Forms/AlertsPage.aspx", ""), new HttpResponse(new StringWriter()));

        new Export_SetCookie().SetCookie("42", "Alerts");

        HttpCookie cookie = HttpContext.Current.Response.Cookies["CheckExport"];
        Assert.NotEqual("Alerts", cookie["PageName"]);
        Assert.Equal("Alerts", ConfigurationFacade.Decrypt(cookie["PageName"]));
        Assert.Equal("42", ConfigurationFacade.Decrypt(cookie["UserId"]));
    }
}
