using System;
using System.IO;
using System.Web;
using BusinessFacade;
using Xunit;

public class ExportCookieTests
{
    /// <summary>
    /// Runs in an application domain of its own, since System.Web, given an application path
    /// outside a site, takes over the configuration that the other tests read.
    /// </summary>
    public class CookieRequest : MarshalByRefObject
    {
        public string[] SetCookie(string userId, string pageName)
        {
            // The facade reads its settings before System.Web takes over the configuration.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ConfigurationFacade).TypeHandle);
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/Forms/AlertsPage.aspx", ""), new HttpResponse(new StringWriter()));

            new Export_SetCookie().SetCookie(userId, pageName);

            HttpCookie cookie = HttpContext.Current.Response.Cookies["CheckExport"];
            return new[] { cookie["UserId"], cookie["PageName"] };
        }
    }

    [Fact]
    public void SetCookieStoresPageNameThatDecryptReadsBack()
    {
        AppDomain domain = AppDomain.CreateDomain("CookieRequest", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            var request = (CookieRequest)domain.CreateInstanceAndUnwrap(typeof(CookieRequest).Assembly.FullName, typeof(CookieRequest).FullName);
            string[] values = request.SetCookie("42", "Alerts");

            Assert.NotEqual("Alerts", values[1]);
            Assert.Equal("Alerts", ConfigurationFacade.Decrypt(values[1]));
            Assert.Equal("42", ConfigurationFacade.Decrypt(values[0]));
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }
}
