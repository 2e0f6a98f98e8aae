using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

/// <summary>
/// Switches a page to its right-to-left (Arabic) look: each style sheet link points at the
/// "_Ar" version of its file, and the Internet Explorer sheet is kept only for that browser.
/// </summary>
public static class CssChanger
{
    public static void ArabicCSSChanger(Page page, HtmlLink reset, HtmlLink dropdown, HtmlLink stylesheet2, HtmlLink bootStrapCss, HtmlLink mainstyle, HttpRequest request, HtmlLink ieonly)
    {
        foreach (HtmlLink link in new[] { reset, dropdown, stylesheet2, bootStrapCss, mainstyle, ieonly })
        {
            if (link != null && link.Href.EndsWith(".css") && !link.Href.EndsWith("_Ar.css"))
                link.Href = link.Href.Substring(0, link.Href.Length - ".css".Length) + "_Ar.css";
        }
        if (ieonly != null)
            ieonly.Visible = request.Browser.Browser == "IE" || request.Browser.Browser == "InternetExplorer";
        if (page.Header != null)
            page.Header.Attributes["dir"] = "rtl";
    }
}
