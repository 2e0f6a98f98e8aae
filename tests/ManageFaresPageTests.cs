/*
 * Drives the fare page over HTTP as a browser would, posting form fields and reading back the HTML
 * or the exported file. Each test logs in, loads the page and chooses a vendor by postback before
 * it searches, edits, cancels or exports. Fields supplies the vendor and vehicle values that the
 * later posts send. xUnit builds a new instance of the class for each test, so each test gets its
 * own SiteBrowser.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xunit;

/// <summary>
/// The fare page as the site serves it: the seed's vendor Airport Cabs (112001) hires out Van 112
/// and Truck 112, with three fares of yesterday (trips 112001 to 112003, in that order).
/// </summary>
[Collection("Database")]
public class ManageFaresPageTests
{
    private const string Page = "Forms/ManageFares.aspx";
    private readonly SiteBrowser browser = new SiteBrowser();

    /// <summary>
    /// Blocks on the body with Result, since the tests are synchronous.
    /// </summary>
    private static string Text(HttpResponseMessage response) { return response.Content.ReadAsStringAsync().Result; }

    private static Dictionary<string, string> Fields(params string[] pairs)
    {
        // Defaults are vendor 112001 and vehicle All. Later pairs are written through the indexer,
        // not Add, so a caller can replace either default without an exception.
        var fields = new Dictionary<string, string> { { "ddlFleet", "112001" }, { "ddlVehicle", "All" } };
        for (int i = 0; i < pairs.Length; i += 2) fields[pairs[i]] = pairs[i + 1];
        return fields;
    }

    /// <summary>Opens the page and chooses the vendor; returns the page with its fares.</summary>
    private string ChooseVendor(string vendor = "112001")
    {
        browser.LogIn();
        browser.Get(Page);
        // Posts back with ddlFleet as the event target, carrying the chosen vendor.
        return Text(browser.PostBack(Page, "ddlFleet", "", new Dictionary<string, string> { { "ddlFleet", vendor } }));
    }

    /// <summary>
    /// Rows count from zero, so Edit(1) opens the second fare, trip 112002, through the edit link's
    /// control name.
    /// </summary>
    private string Edit(int row) { return Text(browser.PostBack(Page, "gvFuelEntry$r" + row + "c0$lbnEdit", "", Fields())); }

    private string Update(string toll)
    {
        // Image buttons post the click coordinates as .x and .y, which is how the page sees the
        // update button. Every editable field is sent with them.
        return Text(browser.Post(Page, Fields("txtpkglocation", "Cargo Gate 2", "txtuserdept", "Logistics", "txtdistanceadj", "1.50",
            "txtunwdist", "0", "txtTollCharges", toll, "txtMaintenanceDay", "15.00", "txtnewfuelrate", "2.60",
            "ibtnUpdateModelDriver.x", "1", "ibtnUpdateModelDriver.y", "1")));
    }

    [Fact]
    public void SearchingOneVehicleOfTheVendorListsItsFares()
    {
        ChooseVendor();

        string html = Text(browser.Post(Page, Fields("ddlVehicle", "112001", "ibtnSearch.x", "1", "ibtnSearch.y", "1")));

        Assert.Contains("Terminal 1", html);
        Assert.Contains("Terminal 3", html);
        Assert.DoesNotContain("Cargo Village", html);
        Assert.Contains("Total Distance (Kms)", html);
    }

    [Fact]
    public void EditingAFareShowsItAndStoresTheNewValues()
    {
        ChooseVendor();

        string form = Edit(1);
        Assert.Contains("<span id=\"lbl_tripid\">112002</span>", form);
        Assert.Contains("value=\"Cargo Village\"", form);
        // The form shows the stored total of 23.00 before anything is changed.
        Assert.Contains("<span id=\"lbltotfarecost\">23.00</span>", form);

        string html = Update("9.50");

        Assert.Contains("Fare Details has been updated successfully.", html);
        Assert.Contains("Cargo Gate 2", html);
        Assert.Contains("9.50", html);
        Assert.DoesNotContain("id=\"lbl_tripid\"", html);
    }

    [Fact]
    public void CancellingAnEditLeavesTheFare()
    {
        ChooseVendor();
        Edit(2);

        string html = Text(browser.Post(Page, Fields("txtpkglocation", "Elsewhere", "ibtncancelupdate.x", "1", "ibtncancelupdate.y", "1")));

        Assert.DoesNotContain("id=\"lbl_tripid\"", html);
        Assert.Contains("Terminal 3", html);
        Assert.DoesNotContain("Elsewhere", html);
    }

    [Fact]
    public void TheExportSendsTheFaresUnderTheFileNameAndTypeAskedFor()
    {
        ChooseVendor();

        // Export type 4 gives the CSV file. Its six lines are the title, caption, column header
        // and the three fares.
        HttpResponseMessage export = browser.Post(Page, Fields("ASPxCboExport", "4", "btnExport.x", "1", "btnExport.y", "1"));
        string[] lines = Text(export).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

        Assert.Equal("Fare_Details.csv", export.Content.Headers.ContentDisposition.FileName);
        Assert.Equal("Fare Details", lines[0]);
        Assert.StartsWith("Fare details of the Vendor : 'Airport Cabs'  Vehicle :'All'", lines[1]);
        Assert.StartsWith("Trip,Vehicle,Date,Package Location,Users Department,Total Distance", lines[2]);
        Assert.StartsWith("112001,Van 112,", lines[3]);
        Assert.Equal(6, lines.Length);
    }

    [Fact]
    public void AnEmptyOrInvalidFareIsRefusedWithItsMessage()
    {
        ChooseVendor();
        Edit(0);

        // An empty or non-numeric toll shows the parsing error and leaves the form in edit mode.
        // Cancelling then brings back the list.
        Assert.Contains("Input string was not in a correct format.", Update(""));
        Assert.Contains("Input string was not in a correct format.", Update("nine"));
        Assert.Contains("Terminal 1", Text(browser.Post(Page, Fields("ibtncancelupdate.x", "1", "ibtncancelupdate.y", "1"))));
    }

    [Fact]
    public void AVendorWithoutVehiclesFindsNoFaresAndHasNothingToExport()
    {
        ChooseVendor("25002");

        // These posts build their own fields rather than using Fields, sending vendor 25002 with
        // "- Select -" as the vehicle for the search.
        string search = Text(browser.Post(Page, new Dictionary<string, string> { { "ddlFleet", "25002" }, { "ddlVehicle", "- Select -" }, { "ibtnSearch.x", "1" }, { "ibtnSearch.y", "1" } }));
        string export = Text(browser.Post(Page, new Dictionary<string, string> { { "ddlFleet", "25002" }, { "ASPxCboExport", "4" }, { "btnExport.x", "1" }, { "btnExport.y", "1" } }));

        Assert.Contains("No fares for this choice", search);
        Assert.Contains("CyrivioCustomAlerts('No data to export !')", export);
    }
}
