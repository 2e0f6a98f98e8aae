/*
 * Drives Forms/RFIDAssignment.aspx through a logged-in SiteBrowser, starting each test with box
 * 1001 chosen. Assigning or unassigning posts the page form with the ticked cards; only the
 * tmrCheck postback that follows shows the card moved between grids. The tests also cover refusals
 * that send no command, the CSV export, and a direct call to the report service client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>RFID cards assigned to a vehicle's device through the SLS service stand-in.</summary>
[Collection("Database")]
public class RFIDAssignmentPageTests
{
    private const string Page = "Forms/RFIDAssignment.aspx";
    private readonly SiteBrowser browser = new SiteBrowser();

    /// <summary>Opens the page on Truck 01 (box 1001).</summary>
    public RFIDAssignmentPageTests()
    {
        browser.LogIn();
        browser.Get(Page);
        // The ddlVehicle postback fills both grids for box 1001, and its hidden fields travel with
        // every later post in the test.
        browser.PostBack(Page, "ddlVehicle", "", Form());
    }

    /// <summary>
    /// Builds the fields every post sends, with fleet 1, vehicle 1001 and rdbRFIDMgmt 0. The
    /// arguments are name/value pairs that override or add entries, so Form("gvUnAssignedRFID$Sel",
    /// "114002") ticks one card. An odd count makes fields[i + 1] throw.
    /// </summary>
    private static Dictionary<string, string> Form(params string[] fields)
    {
        var form = new Dictionary<string, string> { { "ddlFleet", "1" }, { "ddlVehicle", "1001" }, { "rdbRFIDMgmt", "0" },
            { "gvUnAssignedRFID$Posted", "1" }, { "gvAssignedRFID$Posted", "1" } };
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        return form;
    }

    /// <summary>
    /// A card counts as assigned when the last page renders a gvAssignedRFID$Sel check box with its
    /// number; the card text goes into the pattern as given.
    /// </summary>
    private bool Assigned(string card)
    {
        return Regex.IsMatch(browser.Html, "name=\"gvAssignedRFID\\$Sel\" value=\"" + card + "\"");
    }

    [Fact]
    public void ACardIsAssignedOnceTheDeviceAcknowledgesTheCommand()
    {
        browser.PostBack(Page, "lnkAssign", "", Form("gvUnAssignedRFID$Sel", "114002"));
        // Right after lnkAssign the markup carries "enabled":true, yet the card is not in the
        // assigned grid; it only moves after the tmrCheck postback below.
        Assert.Contains("\"enabled\":true", browser.Html);
        Assert.False(Assigned("114002"));

        browser.PostBack(Page, "tmrCheck", "", Form());

        Assert.True(Assigned("114002"));
        Assert.Contains("The selected RFID(s) have been assigned", browser.Html);
    }

    [Fact]
    public void ACardIsUnassignedOnceTheDeviceAcknowledgesTheCommand()
    {
        browser.PostBack(Page, "lnkUnassignGEozones", "", Form("gvAssignedRFID$Sel", "114001"));
        browser.PostBack(Page, "tmrCheck", "", Form());

        Assert.False(Assigned("114001"));
    }

    [Fact]
    public void NothingSelectedOrMoreCardsThanTheLimitAreRefusedAndNoCommandIsSent()
    {
        browser.PostBack(Page, "lnkAssign", "", Form());
        Assert.Contains("Please select the RFID(s) to assign", browser.Html);

        // Collects every unassigned card number and posts each as a repeated gvUnAssignedRFID$Sel
        // value, which Form's dictionary cannot hold. More than 10 are needed to reach the limit
        // message.
        var cards = Regex.Matches(browser.Html, "name=\"gvUnAssignedRFID\\$Sel\" value=\"(\\d+)\"").Cast<Match>()
            .Select(card => new KeyValuePair<string, string>("gvUnAssignedRFID$Sel", card.Groups[1].Value)).ToList();
        Assert.True(cards.Count > 10);
        // With the raw Post, __EVENTTARGET and __EVENTARGUMENT have to be set by hand to raise
        // lnkAssign, as PostBack does.
        var changes = Form("__EVENTTARGET", "lnkAssign", "__EVENTARGUMENT", "");
        browser.Post(Page, changes, cards);

        Assert.Contains("You can select a maximum of 10 RFID(s) at a time", browser.Html);
        Assert.DoesNotContain("\"enabled\":true", browser.Html);
    }

    [Fact]
    public void TheAssignedCardsAreExportedAsCsvUnderTheirHeader()
    {
        // ASPxCboExport 4 asks for CSV here, and the response is the file as an attachment rather
        // than a page.
        HttpResponseMessage export = browser.PostBack(Page, "btnExport", "", Form("ASPxCboExport", "4"));

        // The disposition is read from the content headers when present; otherwise it is joined
        // from the response headers.
        Assert.Equal("attachment; filename=VehicleRFIDAssignment_Details.csv", export.Content.Headers.ContentDisposition?.ToString() ?? string.Join("", export.Headers.GetValues("Content-Disposition")));
        string[] lines = export.Content.ReadAsStringAsync().Result.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines are dropped by the split, so the column header is expected on the third
        // remaining line.
        Assert.Equal("RFID,Key,Driver Name", lines[2]);
        Assert.Contains("114003,0A1B2C3F,Sami Aziz", lines);
    }

    [Fact]
    public void TheReportClientFetchesTheDocumentOfTheReportService()
    {
        // Calls the report service directly over a basic HTTP binding, bypassing the site.
        ReportGenerationServiceClient client = new ReportGenerationServiceClient(new BasicHttpBinding(), new EndpointAddress("http://127.0.0.1:8092/ReportGenerationService"));

        // The returned bytes are decoded as UTF-8, and the text must name the requested vehicle
        // and period.
        string report = Encoding.UTF8.GetString(client.GetReportData(3, 1, 1, "1001", new DateTime(2026, 12, 1), new DateTime(2026, 12, 2), 1, "", "", "", true, true, "pdf", "", "Main Fleet", "Truck 01", "Resources.LanguageEn", "r1"));

        Assert.Contains("Vehicle: 1001 Truck 01", report);
        Assert.Contains("Period: 2026-12-01 00:00 - 2026-12-02 00:00", report);
    }

    [Fact]
    public void AssigningOnAVehicleWithoutACommunicationAddressTellsSoAndSendsNothing()
    {
        // Choosing fleet and vehicle 24001 first loads that vehicle's grids, and its cards 17001
        // and 17002 are then posted together.
        browser.PostBack(Page, "ddlVehicle", "", Form("ddlFleet", "24001", "ddlVehicle", "24001"));
        var cards = new[] { "17001", "17002" }.Select(card => new KeyValuePair<string, string>("gvUnAssignedRFID$Sel", card));
        browser.Post(Page, Form("ddlFleet", "24001", "ddlVehicle", "24001", "__EVENTTARGET", "lnkAssign", "__EVENTARGUMENT", ""), cards);

        Assert.Contains("No communication details are available for this vehicle", browser.Html);
        Assert.DoesNotContain("\"enabled\":true", browser.Html);
    }
}
