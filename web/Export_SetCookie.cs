/*
 * Sends a CheckExport cookie on the current response, carrying the given user id and page name,
 * each encrypted first.
 */
using System.Web;
using System.Web.UI;

	public class Export_SetCookie
	{
	public Export_SetCookie()
	{
	}
	public void SetCookie(string UserId, string PageName)
	{
		System.Web.HttpCookie cookie = new HttpCookie("CheckExport");
		cookie.Values.Add("UserId", BusinessFacade.ConfigurationFacade.EncryptString(UserId));
		cookie.Values.Add("PageName", BusinessFacade.ConfigurationFacade.EncryptString(PageName));
		// HttpContext.Current is only set while a request is being handled.
		HttpContext.Current.Response.Cookies.Add(cookie);
	}
}
