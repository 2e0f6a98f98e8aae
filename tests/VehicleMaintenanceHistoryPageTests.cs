/*
 * Drives the service history page as the default user: pick a fleet, search one vehicle or All
 * over a date range, open a record by its reference number, follow its document links, and export.
 * Search first posts the fleet dropdown's change event and then the search itself with the fleet
 * again; the later postbacks also send ddlFleet again. Dates are built relative to today, so the
 * default last-sixty-days window keeps covering the seeded services.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Xunit;

/// <summary>
/// The service history page as the site serves it: the seed's Service Fleet (112001) holds Van 112
/// with a planned service and Truck 112 with an ad hoc one, each with two stored documents.
/// </summary>
[Collection("Database")]
public class VehicleMaintenanceHistoryPageTests
{
    private const string Page = "Forms/VehicleMaintenanceHistory.aspx";
    private readonly SiteBrowser browser = new SiteBrowser();

    /// <summary>
    /// The invariant culture keeps month abbreviations in English on any machine; Day(-60) is the
    /// date sixty days before today in dd-MMM-yyyy.
    /// </summary>
    private static string Day(int days) { return DateTime.Now.AddDays(days).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture); }

    private static string Text(HttpResponseMessage response) { return response.Content.ReadAsStringAsync().Result; }

    /// <summary>Opens the page, chooses the fleet, and searches its history for the vehicle given.</summary>
    private string Search(string fleet, string vehicle, string from = null, string to = null)
    {
        browser.LogIn();
        browser.Get(Page);
        browser.PostBack(Page, "ddlFleet", "", new Dictionary<string, string> { { "ddlFleet", fleet } });
        // A from or to left null falls back to the last sixty days. An empty string is not null,
        // so it goes through unchanged, and the whole-history test relies on that.
        return Text(browser.Post(Page, new Dictionary<string, string> {
            { "ddlFleet", fleet }, { "ddlVehicle", vehicle }, { "txtHistoryStartDate", from ?? Day(-60) },
            { "txtHistoryEndDate", to ?? Day(0) }, { "btnSearch", "Search" } }));
    }

    private string Open(int row)
    {
        // Posts the reference-number link in column 0 of the given grid row; row 0 is the first
        // record listed.
        return Text(browser.PostBack(Page, "gvVehicleServiceHistory$r" + row + "c0$glbtnRefNo", "", new Dictionary<string, string> { { "ddlFleet", "112001" } }));
    }

    [Fact]
    public void SearchingTheFleetForOneVehicleListsOnlyItsServices()
    {
        string html = Search("112001", "112001");

        Assert.Contains("van112-invoice.txt", html);
        Assert.Contains("Monthly service", html);
        // Searching one vehicle leaves out the other vehicle's documents.
        Assert.DoesNotContain("truck112-invoice.txt", html);
    }

    [Fact]
    public void ARecordOpensByItsReferenceNumberWithItsServicesAndDocuments()
    {
        Search("112001", "112001");

        string html = Open(0);

        Assert.Contains("Van 112 - Engine Details", html);
        Assert.Contains("Oil and filter changed", html);
        Assert.Contains("Oil change", html);
        Assert.Contains("lnkimgname1", html);
        Assert.Contains("lnkimgname2", html);
    }

    [Fact]
    public void EachDocumentLinkShowsTheStoredFile()
    {
        Search("112001", "112001");
        Open(0);

        // The document links are plain postbacks, and each answer embeds the file by a relative
        // src path.
        string first = Text(browser.PostBack(Page, "lnkimgname1", "", new Dictionary<string, string> { { "ddlFleet", "112001" } }));
        string second = Text(browser.PostBack(Page, "lnkimgname2", "", new Dictionary<string, string> { { "ddlFleet", "112001" } }));

        Assert.Contains("src='../UploadedFiles/ServiceDocuments/van112-invoice.txt'", first);
        Assert.Contains("src='../UploadedFiles/ServiceDocuments/van112-insurance.txt'", second);
        // The stored file is also served directly from the upload folder.
        Assert.StartsWith("Insurance note: Van 112", Text(browser.Get("UploadedFiles/ServiceDocuments/van112-insurance.txt")));
    }

    [Fact]
    public void TheExportSendsTheRowsUnderTheFileNameAndTypeAskedFor()
    {
        Search("112001", "All");

        // Export is an image button, posted as its x and y coordinates together with the export
        // choice.
        HttpResponseMessage export = browser.Post(Page, new Dictionary<string, string> {
            { "ddlFleet", "112001" }, { "ASPxCboExport", "4" }, { "ibtnExport.x", "1" }, { "ibtnExport.y", "1" } });
        // Empty lines are dropped, so the five lines are the title, the subtitle, the column
        // header and two service rows.
        string[] lines = Text(export).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

        Assert.Equal("ServiceHistory.csv", export.Content.Headers.ContentDisposition.FileName);
        Assert.Equal("text/csv", export.Content.Headers.ContentType.MediaType);
        Assert.Equal(new[] { "Service History", "Services of the 'Demo Transport' organization" }, new[] { lines[0], lines[1] });
        Assert.StartsWith("Ref No,Vehicle,Plan,Service Type,Status,Executed On", lines[2]);
        Assert.Equal(5, lines.Length);
        // The truck's row ends with both document names, separated by a comma.
        Assert.Contains(lines, l => l.StartsWith("112002,Truck 112,Ad hoc,Adhoc,Completed,") && l.EndsWith(",truck112-invoice.txt,truck112-insurance.txt"));
    }

    [Fact]
    public void AnAdHocRecordIsAServiceCallLogWithoutPlannedCostOrReadings()
    {
        Search("112001", "112002");

        string html = Open(0);

        Assert.Contains("Truck 112 - Service Call log", html);
        // The planned cost label reads N/A, and the readings-on-close row is not rendered at all.
        Assert.Contains("<span id=\"lblTotalPlannedCost\">N/A</span>", html);
        Assert.DoesNotContain("trReadingsOnClose", html);
    }

    [Fact]
    public void AnInvertedDateRangeOrAnExportOfNoRowsShowsItsMessage()
    {
        // A from date later than the to date is refused with a message.
        string inverted = Search("112001", "All", Day(0), Day(-30));
        Assert.Contains("Please select a valid date range", inverted);

        // A range with no services leaves nothing to export, so the export answers with the
        // empty-grid text and a script alert.
        Search("112001", "All", "01-Jan-2000", "31-Jan-2000");
        string empty = Text(browser.Post(Page, new Dictionary<string, string> {
            { "ddlFleet", "112001" }, { "ASPxCboExport", "4" }, { "ibtnExport.x", "1" }, { "ibtnExport.y", "1" } }));
        Assert.Contains("No service history for this choice", empty);
        Assert.Contains("alert('No data to export !')", empty);
    }

    [Fact]
    public void BothDatesEmptySearchTheFleetsWholeHistory()
    {
        // Both dates reach the page empty, and the search then covers the fleet's whole history.
        string html = Search("112001", "All", "", "");

        Assert.Contains("van112-invoice.txt", html);
        Assert.Contains("truck112-invoice.txt", html);
    }
}
