using System;
using System.Web;

namespace ASP
{
    /// <summary>
    /// The site's application class, which the pages reach through Context.ApplicationInstance;
    /// it starts log4net from Web.config.
    /// </summary>
    public class global_asax : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();
        }
    }
}
