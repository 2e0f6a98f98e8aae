/*
 * Drives the trip sheet page as admin: list the pick-up or drop trips for a date, open a row's
 * tracking pop-up and save a state. List logs in, opens the page and clicks with a date; later
 * Click calls reuse the same browser, and clicking again without txtDateOfTrip still lists the
 * trips of the date shown before. Cell cuts the tracking link's label and the span after it out of
 * the HTML, and the tests compare that text to check what was saved and whether it persists.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Forms/TripSheetMenu.aspx as the site serves it: the December 2026 trips of admin's organisation
/// (seed: E110001 both ways, E110002 pick-up only, shift 09:00-18:00) and their tracking details.
/// </summary>
[Collection("Database")]
public class TripSheetMenuPageTests
{
    private const string Page = "Forms/TripSheetMenu.aspx";
    private readonly SiteBrowser browser = new SiteBrowser();

    /// <summary>Logs in, opens the page and clicks Pick Up or Drop for the date.</summary>
    private string List(string button, string date)
    {
        browser.LogIn();
        browser.Get(Page);
        return Click(button, new Dictionary<string, string> { { "txtDateOfTrip", date } });
    }

    /// <summary>
    /// An image button posts its click as name.x and name.y, and any coordinates will do. The
    /// dictionary passed in is changed in place.
    /// </summary>
    private string Click(string imageButton, Dictionary<string, string> fields)
    {
        fields[imageButton + ".x"] = "4";
        fields[imageButton + ".y"] = "4";
        return browser.Post(Page, fields).Content.ReadAsStringAsync().Result;
    }

    /// <summary>The row command of the employee's tracking link: opens the pop-up for that row.</summary>
    private string OpenTracking(string employeeCode)
    {
        // Finds the first update link after the employee's code cell. The postback target sits
        // HTML-encoded inside the script call, so the quotes appear as &#39;.
        string link = Regex.Match(browser.Html, employeeCode + "</td>.*?__doPostBack\\(&#39;(gvReportDetails\\$r\\d+c\\d+\\$lbtnUpdate)&#39;", RegexOptions.Singleline).Groups[1].Value;
        return browser.PostBack(Page, link).Content.ReadAsStringAsync().Result;
    }

    /// <summary>The link and label of the employee's tracking cell.</summary>
    private static string Cell(string html, string employeeCode)
    {
        // Group 1 is the link text and group 2 the span after it. With no match both are empty and
        // the result is a bare pipe.
        Match cell = Regex.Match(html, employeeCode + "</td>.*?lbtnUpdate&#39;,&#39;&#39;\\)\">(.*?)</a>\\s*<span[^>]*>(.*?)</span>", RegexOptions.Singleline);
        return cell.Groups[1].Value.Trim() + "|" + cell.Groups[2].Value;
    }

    [Fact]
    public void APickUpIsRecordedThroughTheTrackingPopUp()
    {
        string list = List("btnPickUp", "14/12/2026");
        Assert.Contains("<th>Login Time</th>", list);
        Assert.Contains("<td>E110001</td><td>Lena Fischer</td>", list);
        Assert.Contains("<td>E110002</td><td>Omar Haddad</td>", list);
        // An untracked row shows only the Update link and an empty span.
        Assert.Equal("Update|", Cell(list, "E110002"));

        string popUp = OpenTracking("E110002");
        // The pop-up is made visible by script that sets display to block.
        Assert.Contains("p.style.display='block'", popUp);
        // The Tracking radio value picks the state, and the picked date, hour and minute go with
        // it.
        string saved = Click("btnImportEmployeeSave", new Dictionary<string, string> { { "Tracking", "rbtPicked" },
            { "txtDateofPicked", "14/12/2026" }, { "ddlTimeOfPicked", "08" }, { "ddlMinutesOfPicked", "30" } });
        // The link text becomes the state, and the span holds the date, the time and the user who
        // saved it.
        Assert.Equal("Picked <br/>|14/12/2026 -</t> 08:30<br/>admin", Cell(saved, "E110002"));

        // A new click without a date shows the same cell, so the state was stored and not just
        // echoed back.
        Assert.Equal("Picked <br/>|14/12/2026 -</t> 08:30<br/>admin", Cell(Click("btnPickUp", new Dictionary<string, string>()), "E110002"));
    }

    [Fact]
    public void TheDropListHoldsOnlyTripsBothWaysAndRecordsAWaitAndMove()
    {
        string list = List("btnDrop", "15/12/2026");
        Assert.Contains("<th>Logout Time</th><th>Drop Tracking</th>", list);
        // A drop row shows the logout time taken from the shift end.
        Assert.Contains("<td>E110001</td><td>Lena Fischer</td><td>9800110001</td><td>Park Road 1</td><td></td><td>18:00</td>", list);
        // The pick-up-only employee does not appear in the drop list.
        Assert.DoesNotContain("E110002", list);

        OpenTracking("E110001");
        // Wait and move sends its own date, hour and minute fields.
        string saved = Click("btnImportEmployeeSave", new Dictionary<string, string> { { "Tracking", "rbtWaitMove" },
            { "txtDateOfMove", "15/12/2026" }, { "ddlTimeOfMove", "18" }, { "ddlMinuesOfMove", "15" } });
        Assert.Equal("Wait&Move <br/>|15/12/2026 -</t> 18:15<br/>admin", Cell(saved, "E110001"));
        Assert.Equal("Wait&Move <br/>|15/12/2026 -</t> 18:15<br/>admin", Cell(Click("btnDrop", new Dictionary<string, string>()), "E110001"));
    }

    [Fact]
    public void ANoShowKeepsOnlyTheUserAndEachDayHasItsOwnState()
    {
        List("btnPickUp", "16/12/2026");
        OpenTracking("E110001");
        // No Show posts no date or time, so the span holds only the user.
        string saved = Click("btnImportEmployeeSave", new Dictionary<string, string> { { "Tracking", "rbtNoShow" } });
        Assert.Equal("No Show <br/>|admin", Cell(saved, "E110001"));

        // Another day shows the row untracked, and going back shows the No Show again, so each day
        // keeps its own state.
        string nextDay = Click("btnPickUp", new Dictionary<string, string> { { "txtDateOfTrip", "17/12/2026" } });
        Assert.Equal("Update|", Cell(nextDay, "E110001"));
        Assert.Equal("No Show <br/>|admin", Cell(Click("btnPickUp", new Dictionary<string, string> { { "txtDateOfTrip", "16/12/2026" } }), "E110001"));
    }

    [Fact]
    public void AMissingDateOrADayWithoutTripsShowsItsMessage()
    {
        // An empty date is answered with a script alert.
        Assert.Contains("alert('Please select a Trip Date.')", List("btnPickUp", ""));
        // A day without trips shows the no-records label and no rows.
        string empty = Click("btnDrop", new Dictionary<string, string> { { "txtDateOfTrip", "14/01/2027" } });
        Assert.Contains("<span id=\"lblNoRecords\">No Data found</span>", empty);
        Assert.DoesNotContain("E110001", empty);
    }
}
