/*
 * Fills the page's combo boxes with fixed option sets: speed thresholds, idling and
 * engine-parameter intervals, report intervals and distances, and sensor reporting switches.
 * Several methods read two ViewState entries: "Distance" picks the speed unit set, and
 * "IsTalmelinAdmin" decides whether extra options are offered. Those entries must be set before
 * the methods run. Every list is cleared before it is filled and then has its first item selected,
 * so calling a method again rebuilds its list instead of appending to it.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using BusinessFacade;
using DevExpress.Web;
using DevExpress.Data;
using System.Data.SqlClient;
using System.Net.Mail;

public partial class Forms_SendCommands : System.Web.UI.Page
{


    public void FillSpeedThreshold()
    {
        string[] val = null, display = null;
        // ToString() on a missing "Distance" entry throws. The exact string "0" selects the MPH
        // set, and any other value selects the KMPH set.
        if (this.ViewState["Distance"].ToString().Equals("0"))
        {
            // These are parallel arrays paired by index. Because ListEditItem takes the text first
            // and the value second, val supplies the shown text and display supplies the value.
            // For example, MPH index 0 shows "30" and carries "50".
            val = new string[] { "30", "37", "43","50","55", "62", "68", "75", "80", "87", "93", "100" };
            display = new string[] { "50", "60", "70", "80", "90", "100", "110", "120", "130", "140", "150", "160" };
            lblSpeedMetrics.Text = lblGeozoneSpeedThMetrics.Text = " MPH";
        }
        else
        {
            val = new string[] { "30", "40", "50", "60", "70", "80", "90", "100", "110", "120", "130", "140", "150", "160" };
            display = new string[] { "30", "40", "50", "60", "70", "80", "90", "100", "110", "120", "130", "140", "150", "160" };
            lblSpeedMetrics.Text = lblGeozoneSpeedThMetrics.Text = " KMPH";
        }

        ddlSpeed.Items.Clear();
        ddlGeozoneSpeedTh.Items.Clear();
        // Convert.ToBoolean returns false for a missing entry, so a non-admin is assumed.
        // Non-admins skip the first three pairs, so the MPH list starts at text "50" with value
        // "80", and the KMPH list starts at "60".
        int start = Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"])==true?0:3;
        // Both speed combos get identical items, so their indexes stay aligned.
        for (int i = start; i < val.Length; i++)
        {
            ddlSpeed.Items.Add(new ListEditItem(val[i], display[i]));
            ddlGeozoneSpeedTh.Items.Add(new ListEditItem(val[i], display[i]));
        }
            ddlSpeed.SelectedIndex = 0;
            ddlGeozoneSpeedTh.SelectedIndex = 0;
    }

    public void FillIdlingInterval()
    {
        ddlIdlingTime.Items.Clear();
        ddlExtIdlingTime.Items.Clear();
        // Bounds are inclusive, giving 10, 15, …, 1800, which is 359 items with integer values.
        for (int val = 10; val <= 1800; val += 5)
        {
            ddlIdlingTime.Items.Add(val.ToString(), val);
            ddlExtIdlingTime.Items.Add(val.ToString(), val);
        }
        ddlIdlingTime.SelectedIndex = 0;
        ddlExtIdlingTime.SelectedIndex = 0;

        // The arguments are the start value, the inclusive upper bound and the step.
        FillInterval(ddlEngineDisp, 500, 9500, 100);
        FillInterval(ddlVolEff, 10, 100, 10);
        FillInterval(ddlIdlingRPM, 700, 2000, 100);
        FillInterval(ddlOdoOffset, 60, 100, 10);
        FillInterval(ddlFuelOffset, 60, 100, 10);
        FillInterval(ddlEngTemp, 25, 250, 25);
        FillInterval(ddlthrottle, 5, 60, 5);
}

    /// <summary>
    /// Adds startValue, then startValue + iterator, and so on while the value stays at or below
    /// interval, which acts as the upper bound. For example, (25, 250, 25) yields ten items from 25
    /// to 250. iterator must be positive for the loop to end.
    /// </summary>
    private void FillInterval(ASPxComboBox ddlCombo, int startValue, int interval, int iterator)
    {
        ddlCombo.Items.Clear();
        for (int val = startValue; val <= interval; val += iterator)
        {
            ddlCombo.Items.Add(val.ToString(), val);
        }
        ddlCombo.SelectedIndex = 0;
    }

    public void FillReportInterval()
    {
        ddlRPTInterval.Items.Clear();
        // The text is the label and the value is the interval in seconds kept as a string, e.g. "2
        // mins" maps to "120".
        ddlRPTInterval.Items.Add(new ListEditItem("30 secs", "30"));
        ddlRPTInterval.Items.Add(new ListEditItem("1 min", "60"));
        ddlRPTInterval.Items.Add(new ListEditItem("2 mins", "120"));
        ddlRPTInterval.Items.Add(new ListEditItem("5 mins", "300"));
        ddlRPTInterval.Items.Add(new ListEditItem("8 mins", "480"));
        ddlRPTInterval.Items.Add(new ListEditItem("10 mins", "600"));
        ddlRPTInterval.Items.Add(new ListEditItem("15 mins", "900"));
        ddlRPTInterval.Items.Add(new ListEditItem("30 mins", "1800"));
        ddlRPTInterval.Items.Add(new ListEditItem("60 mins", "3600"));
        ddlRPTInterval.SelectedIndex = 0;
    }

    public void FillReportIntervalDistance()
    {
        ddlRPTDistance.Items.Clear();
        // Here the shown text and the value are the same string.
        ddlRPTDistance.Items.Add(new ListEditItem("250", "250"));
        ddlRPTDistance.Items.Add(new ListEditItem("500", "500"));
        ddlRPTDistance.Items.Add(new ListEditItem("1000", "1000"));
        ddlRPTDistance.Items.Add(new ListEditItem("2000", "2000"));
        ddlRPTDistance.Items.Add(new ListEditItem("4000", "4000"));
        ddlRPTDistance.Items.Add(new ListEditItem("6000", "6000"));
        ddlRPTDistance.Items.Add(new ListEditItem("10000", "10000"));
        ddlRPTDistance.SelectedIndex = 0;
    }

    public void FillReportIntervalBB()
    {
        // The list is emptied here and then refilled through data binding rather than Items.Add.
        ddlRPTInterval.Items.Clear();
        ddlRPTInterval.Items.Clear();
        // SortedDictionary orders the entries by key, so the admin-only odd keys interleave with
        // the even ones: 1 "30 mins", 2 "1 hrs", 3 "1.5 hrs". Non-admins get only the even keys,
        // starting at 2 "1 hrs". Each key equals the number of half-hour steps in its label.
        // Adding a duplicate key would throw.
        var itemsDictionary = new System.Collections.Generic.SortedDictionary<int, string>();
        if (Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]) == true)
        {
            itemsDictionary.Add(1, "30 mins");
            itemsDictionary.Add(3, "1.5 hrs");
            itemsDictionary.Add(5, "2.5 hrs");
            itemsDictionary.Add(7, "3.5 hrs");
            itemsDictionary.Add(9, "4.5 hrs");
            itemsDictionary.Add(11, "5.5 hrs");
            itemsDictionary.Add(13, "6.5 hrs");
            itemsDictionary.Add(15, "7.5 hrs");
            itemsDictionary.Add(17, "8.5 hrs");
            itemsDictionary.Add(19, "9.5 hrs");
            itemsDictionary.Add(21, "10.5 hrs");
            itemsDictionary.Add(23, "11.5 hrs");

        }
        itemsDictionary.Add(2, "1 hrs");
        itemsDictionary.Add(4, "2 hrs");
        itemsDictionary.Add(6, "3 hrs");
        itemsDictionary.Add(8, "4 hrs");
        itemsDictionary.Add(10, "5 hrs");
        itemsDictionary.Add(12, "6 hrs");
        itemsDictionary.Add(14, "7 hrs");
        itemsDictionary.Add(16, "8 hrs");
        itemsDictionary.Add(18, "9 hrs");
        itemsDictionary.Add(20, "10 hrs");
        itemsDictionary.Add(22, "11 hrs");
        itemsDictionary.Add(24, "12 hrs");
        // The BindingSource exposes the dictionary's KeyValuePair entries, which is why ValueField
        // and TextField name "Key" and "Value". The selected value is the integer key.
        ddlRPTInterval.DataSource = new System.Windows.Forms.BindingSource(itemsDictionary, null);
        ddlRPTInterval.ValueField = "Key";
        ddlRPTInterval.TextField = "Value";
        ddlRPTInterval.DataBind(); 
        ddlRPTInterval.SelectedIndex = 0;

    }

    public void FillExtSensorReportInterval()
    {
        ASPxCboTempSensorRI.Items.Clear();

        // Admins get "Disabled" (value "0") ahead of "Enabled", so index 0 defaults them to
        // disabled. Non-admins have "Enabled" (value "1") as their only option. The same pattern
        // repeats below for each of the five sensor combos.
        if (Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]) == true)
        {
            ASPxCboTempSensorRI.Items.Add(new ListEditItem("Disabled", "0"));
        }

        ASPxCboTempSensorRI.Items.Add(new ListEditItem("Enabled", "1"));
        ASPxCboTempSensorRI.SelectedIndex = 0;

        ASPxCboTempSensor2RI.Items.Clear();

        if (Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]) == true)
        {
            ASPxCboTempSensor2RI.Items.Add(new ListEditItem("Disabled", "0"));
        }

        ASPxCboTempSensor2RI.Items.Add(new ListEditItem("Enabled", "1"));
        ASPxCboTempSensor2RI.SelectedIndex = 0;

        ASPxCboTempSensor3RI.Items.Clear();

        if (Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]) == true)
        {
            ASPxCboTempSensor3RI.Items.Add(new ListEditItem("Disabled", "0"));
        }

        ASPxCboTempSensor3RI.Items.Add(new ListEditItem("Enabled", "1"));
        ASPxCboTempSensor3RI.SelectedIndex = 0;

        ASPxCboTempSensor4RI.Items.Clear();

        if (Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]) == true)
        {
            ASPxCboTempSensor4RI.Items.Add(new ListEditItem("Disabled", "0"));
        }

        ASPxCboTempSensor4RI.Items.Add(new ListEditItem("Enabled", "1"));
        ASPxCboTempSensor4RI.SelectedIndex = 0;

        ASPxCboFuelSensorRI.Items.Clear();

        if (Convert.ToBoolean(this.ViewState["IsTalmelinAdmin"]) == true)
        {
            ASPxCboFuelSensorRI.Items.Add(new ListEditItem("Disabled", "0"));
        }

        ASPxCboFuelSensorRI.Items.Add(new ListEditItem("Enabled", "1"));
        ASPxCboFuelSensorRI.SelectedIndex = 0;
    }
    public void FillPrecannedMessages()
    {
        
    }

}
