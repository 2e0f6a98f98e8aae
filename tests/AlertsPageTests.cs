/*
 * Drives the alerts web page over HTTP as a logged-in user and checks listing, acknowledging,
 * closing, mailing, filtering, page methods and export. The constructor gives each test a session
 * that has already run the default search, so browser.Html starts as that result. Every later
 * postback sends a whole form built by Form or OnDay. Tests that close alarms work on different
 * alarms or days, and the mail checks compare the mail drop folder before and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

/// <summary>The alerts page as the site runs it, on the October alarms of Truck 01.</summary>
[Collection("Database")]
public class AlertsPageTests
{
    private const string Page = "Forms/AlertsPage.aspx";
    private readonly SiteBrowser browser = new SiteBrowser();

    /// <summary>
    /// xUnit builds a new instance for every test, so each test logs in and searches afresh instead
    /// of reusing another test's session.
    /// </summary>
    public AlertsPageTests()
    {
        browser.LogIn();
        browser.Get(Page);
        browser.PostBack(Page, "lbtViewAlerts", "", Form());
    }

    /// <summary>
    /// Takes name/value pairs in alternating order and lays them over the defaults. A pair with an
    /// existing name replaces that value, and an odd count of strings throws at fields[i + 1].
    /// </summary>
    private static Dictionary<string, string> Form(params string[] fields)
    {
        // The defaults are the page's full search form over a two-day window, and they are sent on
        // every post, including the Posted fields of both grids.
        var form = new Dictionary<string, string> { { "ddlFleet", "1" }, { "ddlVehicle", "All" }, { "ddlAlarmStatus", "All" }, { "ddlSeverities", "0" },
            { "txtStartDate", "10-Oct-2026 12:00 AM" }, { "txtEndDate", "11-Oct-2026 11:59 PM" }, { "ddlMassUpdateStatus", "0" },
            { "gvData$Posted", "1" }, { "gvUsersList1$Posted", "1" } };
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        return form;
    }

    /// <summary>The form of a search of the one October day given, with the fields given.</summary>
    private static Dictionary<string, string> OnDay(int day, params string[] fields)
    {
        // Example: OnDay(20) sets the start to 12:00 AM and the end to 11:59 PM of day 20. The
        // extra fields come after the dates, so they can override even those.
        return Form(new[] { "txtStartDate", day + "-Oct-2026 12:00 AM", "txtEndDate", day + "-Oct-2026 11:59 PM" }.Concat(fields).ToArray());
    }

    [Fact]
    public void ThePeriodsAlertsAreListedWithTheirChartsPoints()
    {
        Assert.Contains("Harsh braking", browser.Html);
        Assert.Contains("Door opened", browser.Html);
        Assert.DoesNotContain("Engine shutdown", browser.Html);
        // Needs a severity row whose third cell is a count of one or more digits.
        Assert.Matches("<td>Severity</td><td>Warning</td><td>\\d+</td>", browser.Html);
    }

    [Fact]
    public void AnAcknowledgedAlarmIsClosedFromItsRowAndTheChosenUserIsMailed()
    {
        string maildir = Path.Combine(FleetDatabase.RepositoryRoot, "run", "mail", "new");
        // Snapshot of the mail folder, so that the new mail can be told apart from files already
        // there.
        string[] before = Directory.GetFiles(maildir);
        // Acknowledges the alarm through the page method, then searches again so the grid shows
        // the acknowledged state before the row is closed.
        browser.PageMethod(Page + "/AcknowledgeAlarm", "{\"alarmId\":113002}");
        browser.PostBack(Page, "lbtViewAlerts", "", Form());

        // An image-button click is posted as its .x and .y coordinates, so sending them for the
        // row 1 button opens the close form for that row.
        browser.PostBack(Page, "", "", Form("gvData$r1c1$imgbtnClose.x", "1", "gvData$r1c1$imgbtnClose.y", "1"));
        // Confirming with chk_AlarmSend on and a user id in hdnUsersEmail asks the page to mail
        // that user as well as close the alarm.
        browser.PostBack(Page, "UpdateAlarmStatus", "", Form("chk_AlarmSend", "on", "hdnUsersEmail", "1", "txtComments", "Battery replaced"));

        Assert.Contains("closed and the email has been sent", browser.Html);
        // Single throws unless exactly one new file appeared, so both a missing mail and a
        // duplicated mail fail the test.
        string mail = Directory.GetFiles(maildir).Except(before).Select(File.ReadAllText).Single();
        Assert.Contains("To: admin@localhost", mail);
        Assert.Contains("Battery low", mail);
    }

    [Fact]
    public void EachUsersRowButtonClosesTheAlarmOfItsOwnRow()
    {
        // A second session as another user, so that two users' row choices are held at the same
        // time.
        SiteBrowser other = new SiteBrowser();
        other.LogIn("watch13", "Watch@13");
        other.Get(Page);
        other.PostBack(Page, "lbtViewAlerts", "", OnDay(20));
        browser.PostBack(Page, "lbtViewAlerts", "", OnDay(20));

        // The default user picks row 1 and the other user then picks row 0. Only the default user
        // confirms, and the test expects alarm 113004 alone to be closed, so a choice made in one
        // session must not change another.
        browser.PostBack(Page, "", "", OnDay(20, "gvData$r1c1$imgbtnClose.x", "1", "gvData$r1c1$imgbtnClose.y", "1"));
        other.PostBack(Page, "", "", OnDay(20, "gvData$r0c1$imgbtnClose.x", "1", "gvData$r0c1$imgbtnClose.y", "1"));
        browser.PostBack(Page, "UpdateAlarmStatus", "", OnDay(20, "txtComments", "Tank checked"));

        Assert.Equal("113004", FleetDatabase.Query("SELECT AlarmId FROM Alarms WHERE AlarmId IN (113004, 113005) AND ClosedBy IS NOT NULL"));
    }

    [Fact]
    public void AlarmsClosedTogetherAreMailedToTheChosenUser()
    {
        string maildir = Path.Combine(FleetDatabase.RepositoryRoot, "run", "mail", "new");
        string[] before = Directory.GetFiles(maildir);
        browser.PostBack(Page, "lbtViewAlerts", "", OnDay(21));

        // gvData$Sel carries the ids of the checked rows. Status 2 in the mass-update list with
        // one id selected opens the close form for that alarm.
        browser.PostBack(Page, "btnChangeStatus", "", OnDay(21, "ddlMassUpdateStatus", "2", "gvData$Sel", "113006"));
        // Each postback sends the whole form, so the selection and status are repeated along with
        // the confirm fields.
        browser.PostBack(Page, "UpdateAlarmStatus", "", OnDay(21, "ddlMassUpdateStatus", "2", "gvData$Sel", "113006",
            "chk_AlarmSend", "on", "hdnUsersEmail", "1", "txtComments", "Seal checked"));

        Assert.Contains("closed and the email has been sent", browser.Html);
        Assert.Contains("Tamper alert", Directory.GetFiles(maildir).Except(before).Select(File.ReadAllText).Single());
    }

    [Fact]
    public void ClosedAlarmsAreSearchedByTheUserWhoClosedThem()
    {
        // The status change is posted on its own first, as a dropdown change would be. The search
        // that follows adds ddlAcceptedBy.
        browser.PostBack(Page, "ddlAlarmStatus", "", OnDay(22, "ddlAlarmStatus", "Closed"));
        browser.PostBack(Page, "lbtViewAlerts", "", OnDay(22, "ddlAlarmStatus", "Closed", "ddlAcceptedBy", "20002"));

        Assert.Contains("Geofence exit", browser.Html);
        Assert.DoesNotContain("Tow alert", browser.Html);
    }

    [Fact]
    public void ChangingStatusNeedsASelectionAndRefusesAClosedAlarm()
    {
        // With no gvData$Sel in the form, the page reports that nothing is selected.
        browser.PostBack(Page, "btnChangeStatus", "", Form("ddlMassUpdateStatus", "2"));
        Assert.Contains("Please select the alarm(s) to be updated", browser.Html);

        // Closes the alarm through the page method and then searches again, so the selection below
        // targets an alarm that is already closed.
        browser.PageMethod(Page + "/CloseAlarm", "{\"alarmId\":113001,\"remarks\":\"Checked\"}");
        browser.PostBack(Page, "lbtViewAlerts", "", Form());
        browser.PostBack(Page, "btnChangeStatus", "", Form("ddlMassUpdateStatus", "2", "gvData$Sel", "113001"));
        Assert.Contains("already acknowledged or closed", browser.Html);
    }

    [Fact]
    public void ThePageMethodsListAcknowledgeAndCloseTheUsersAlarms()
    {
        // Page methods answer with JSON, so each check looks for a substring of the raw body.
        Assert.Contains("Harsh braking", browser.PageMethod(Page + "/GetUnClosedAlarmByUserID"));

        Assert.Contains("Alarm closed", browser.PageMethod(Page + "/CloseAlarm", "{\"alarmId\":113003,\"remarks\":\"Driver briefed\"}"));

        Assert.DoesNotContain("Harsh braking", browser.PageMethod(Page + "/GetUnClosedAlarmByUserID"));
        // ASP.NET page methods wrap the return value in a "d" property, and here that value is y.
        Assert.Equal("{\"d\":\"y\"}", browser.PageMethod(Page + "/CloseReminder"));
    }

    [Fact]
    public void TheAlertsAreExportedUnderTheirHeader()
    {
        HttpResponseMessage export = browser.PostBack(Page, "btnExport", "", Form("ASPxCboExport", "4"));

        // Splits on both kinds of line ending and drops empty lines, so the checks do not depend
        // on how the export ends its lines.
        string[] lines = export.Content.ReadAsStringAsync().Result.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal("Alarm Details", lines[0]);
        // Each data row holds the vehicle, the alert name and the time, separated by commas.
        Assert.Contains(lines, line => line.Contains("Truck 01,Door opened,10/10/2026 08:00:00"));
    }

    [Fact]
    public void TheExportMenusCsvAndXlsxItemsEachSendTheirFile()
    {
        foreach (string[] type in new[] { new[] { "CSV", "text/csv" }, new[] { "XLSX", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" } })
        {
            // Each pass reloads the page and searches again, so the menu item is read from a fresh
            // page.
            browser.Get(Page);
            browser.PostBack(Page, "lbtViewAlerts", "", Form());
            // Captures the item key from the click-handler markup whose label is the type name.
            // &#39; is an HTML-encoded apostrophe, so for markup ending ItemClick:3&#39;)">CSV<
            // the captured group is 3.
            string item = System.Text.RegularExpressions.Regex.Match(browser.Html, "ItemClick:([^&]+)&#39;\\)\">" + type[0] + "<").Groups[1].Value;
            // Posts the menu's ItemClick argument as the event argument, which exports that item's
            // file.
            HttpResponseMessage export = browser.PostBack(Page, "ExportContextMenu", "ItemClick:" + item, Form());

            Assert.Equal(type[1], export.Content.Headers.ContentType.MediaType);
            Assert.StartsWith("Alarm Details", export.Content.ReadAsStringAsync().Result);
        }
    }
}
