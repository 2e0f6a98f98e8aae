// Stand-in for MKB.TimePicker's TimeSelector, which no package registry here serves: only the
// members this project calls. It renders hour, minute and AM/PM <select> lists and reads them back
// on postback.
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MKB.TimePicker
{
    public class TimeSelector : WebControl, IPostBackDataHandler
    {
        public enum AmPmSpec { AM, PM }

        public TimeSelector() : base(HtmlTextWriterTag.Span) { }

        public int Hour { get { return (int)(ViewState["Hour"] ?? 12); } set { ViewState["Hour"] = value; } }
        public int Minute { get { return (int)(ViewState["Minute"] ?? 0); } set { ViewState["Minute"] = value; } }
        public AmPmSpec AmPm { get { return (AmPmSpec)(ViewState["AmPm"] ?? AmPmSpec.AM); } set { ViewState["AmPm"] = value; } }

        /// <summary>The chosen time of day on today's date.</summary>
        public DateTime Date { get { return DateTime.Today.AddHours(Hour % 12 + (AmPm == AmPmSpec.PM ? 12 : 0)).AddMinutes(Minute); } }

        public void SetTime(int hour, int minute, AmPmSpec amPm) { Hour = hour; Minute = minute; AmPm = amPm; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int hour, minute;
            if (int.TryParse(postCollection[UniqueID + "$h"], out hour)) Hour = hour;
            if (int.TryParse(postCollection[UniqueID + "$m"], out minute)) Minute = minute;
            if (postCollection[UniqueID + "$t"] != null) AmPm = postCollection[UniqueID + "$t"] == "PM" ? AmPmSpec.PM : AmPmSpec.AM;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<select name=\"{0}$h\">", UniqueID);
            for (int h = 1; h <= 12; h++) writer.Write("<option{0}>{1}</option>", h == Hour ? " selected=\"selected\"" : "", h);
            writer.Write("</select>:<select name=\"{0}$m\">", UniqueID);
            for (int m = 0; m < 60; m++) writer.Write("<option value=\"{1}\"{0}>{1:00}</option>", m == Minute ? " selected=\"selected\"" : "", m);
            writer.Write("</select><select name=\"{0}$t\"><option{1}>AM</option><option{2}>PM</option></select>", UniqueID,
                AmPm == AmPmSpec.AM ? " selected=\"selected\"" : "", AmPm == AmPmSpec.PM ? " selected=\"selected\"" : "");
        }
    }
}
