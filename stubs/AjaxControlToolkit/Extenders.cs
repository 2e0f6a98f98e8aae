// Stand-in for the AjaxControlToolkit extenders (CalendarExtender, ModalPopupExtender), which no
// package registry here serves: only the members this project calls. A plain stand-in with no
// client script library: the calendar leaves its text box a plain text field for a date in its
// Format, and the modal pop-up shows its panel when Show() was called on the server (hidden
// otherwise).
using System.Web.UI;

namespace AjaxControlToolkit
{
    public abstract class ExtenderControlBase : Control
    {
        public string TargetControlID { get; set; }
        public string BehaviorID { get; set; }
    }

    public class CalendarExtender : ExtenderControlBase
    {
        public string Format { get; set; }
        public string PopupButtonID { get; set; }
        public string CssClass { get; set; }
    }

    public class ModalPopupExtender : ExtenderControlBase
    {
        public string PopupControlID { get; set; }
        public string BackgroundCssClass { get; set; }
        public string CancelControlID { get; set; }
        public string OkControlID { get; set; }
        public string DropShadow { get; set; }

        public void Show() { ViewState["Shown"] = true; }
        public void Hide() { ViewState["Shown"] = false; }

        protected override void Render(HtmlTextWriter writer)
        {
            Control popup = NamingContainer.FindControl(PopupControlID);
            if (popup == null) return;
            string display = (bool)(ViewState["Shown"] ?? false) ? "block" : "none";
            writer.Write("<script type=\"text/javascript\">(function(){{var p=document.getElementById('{0}');if(p)p.style.display='{1}';}})();</script>", popup.ClientID, display);
        }
    }
}
