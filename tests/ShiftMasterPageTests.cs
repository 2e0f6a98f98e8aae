/*
 * Drives Forms/ShiftMaster.aspx through SiteBrowser. Shifts are added and updated by posting
 * image-button click coordinates, and an existing row is opened through its grid edit button. The
 * name check is exercised both as a page callback and through the buttons. Each post resends the
 * hidden fields of the last page, so tests fetch the page again before a callback when earlier
 * posts changed that state.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Forms/ShiftMaster.aspx as the site serves it: the shifts of admin's organisation (seed: General
/// 09:00-18:00), adding and updating one, and the shift-name check by button and by callback.
/// </summary>
[Collection("Database")]
public class ShiftMasterPageTests
{
    private const string Page = "Forms/ShiftMaster.aspx";
    private readonly SiteBrowser browser = new SiteBrowser();

    private void Open()
    {
        browser.LogIn();
        browser.Get(Page);
    }

    private string PostForm(Dictionary<string, string> fields)
    {
        // Returns the raw response text; SiteBrowser also keeps it as Html when the status is OK,
        // so Edit and later posts build on it.
        return browser.Post(Page, fields).Content.ReadAsStringAsync().Result;
    }

    /// <summary>
    /// Image buttons post their click position as name.x and name.y, which names the pressed
    /// button. Hours and minutes go in as text such as "14" and "30", or "Hr" and "Min" for none.
    /// </summary>
    private static Dictionary<string, string> Shift(string name, string inHour, string inMinutes, string outHour, string outMinutes, string button)
    {
        return new Dictionary<string, string> { { "txtShiftName", name }, { "ddlLogInTime", inHour }, { "ddlLogInTimeMinutes", inMinutes },
            { "ddlLogOutTime", outHour }, { "ddlLogOutTimeMinutes", outMinutes }, { button + ".x", "5" }, { button + ".y", "5" } };
    }

    /// <summary>Opens the shift of this name for editing through its row's edit button.</summary>
    private string Edit(string name)
    {
        // Takes the first edit button after the cell holding the name, matching across lines, and
        // posts its coordinates; the name enters the pattern unescaped.
        string button = Regex.Match(browser.Html, "<td>" + name + "</td>.*?name=\"(gvShifts\\$ctl\\d+\\$btnUpdateShift)\"", RegexOptions.Singleline).Groups[1].Value;
        return PostForm(new Dictionary<string, string> { { button + ".x", "3" }, { button + ".y", "3" } });
    }

    private string Callback(string argument)
    {
        // A page callback posts __CALLBACKID __Page with the argument as __CALLBACKPARAM, and the
        // answer is the callback's text rather than a page.
        return PostForm(new Dictionary<string, string> { { "__CALLBACKID", "__Page" }, { "__CALLBACKPARAM", argument } });
    }

    [Fact]
    public void AShiftIsAddedAndUpdatedAndTheListShowsIt()
    {
        Open();
        Assert.Contains("<td>General</td><td>09:00</td><td>18:00</td>", browser.Html);
        browser.PostBack(Page, "lbtnAddShift");

        string added = PostForm(Shift("Dusk", "14", "30", "22", "30", "ibtnAddShift"));
        Assert.Contains("alert('Shift details have been saved successfully.');", added);
        Assert.Contains("<td>Dusk</td><td>14:30</td><td>22:30</td>", added);

        string form = Edit("Dusk");
        Assert.Contains("value=\"Dusk\"", form);
        Assert.Contains("<option selected=\"selected\" value=\"14\">", form);
        string updated = PostForm(Shift("Late", "15", "00", "23", "45", "ibtnUpdateShift"));
        Assert.Contains("alert('Shift details have been updated successfully.');", updated);
        Assert.Contains("<td>Late</td><td>15:00</td><td>23:45</td>", updated);
        Assert.DoesNotContain("<td>Dusk</td>", updated);
    }

    [Fact]
    public void TheCallbackTellsATakenNameExceptTheEditedShiftsOwn()
    {
        Open();
        // A taken name answers "0|sSf|" and a free one "0|p|sS"; extra spaces in "  Day   Shift "
        // still give the free answer.
        Assert.Equal("0|sSf|", Callback("General|S"));
        // Fetched again so that the next callback carries fresh hidden fields.
        browser.Get(Page);
        Assert.Equal("0|p|sS", Callback("  Day   Shift |S"));

        browser.Get(Page);
        Edit("General");
        Assert.Equal("0|p|sS", Callback("General|S"));
    }

    [Fact]
    public void TheButtonsRefuseATakenName()
    {
        Open();
        browser.PostBack(Page, "lbtnAddShift");
        string refused = PostForm(Shift("General", "08", "00", "17", "00", "ibtnAddShift"));
        Assert.Contains("alert('Shift Name already exists.');", refused);

        browser.PostBack(Page, "lbtnAddShift");
        PostForm(Shift("Split", "06", "00", "12", "00", "ibtnAddShift"));
        Edit("Split");
        refused = PostForm(Shift("General", "06", "00", "12", "00", "ibtnUpdateShift"));
        Assert.Contains("alert('Shift Name already exists.');", refused);
        Assert.Single(Regex.Matches(browser.Get(Page).Content.ReadAsStringAsync().Result, "<td>General</td>"));
    }

    [Fact]
    public void AnUnchosenTimeShowsItsMessageAndSavesNothing()
    {
        Open();
        browser.PostBack(Page, "lbtnAddShift");
        // "Hr" and "Min" leave the in hour and the out minutes unchosen, so both messages appear
        // and no row is saved.
        string noTime = PostForm(Shift("Early", "Hr", "00", "17", "Min", "ibtnAddShift"));
        Assert.Contains(">Please select the shift in time.<", noTime);
        Assert.Contains(">Please select the shift out minutes.<", noTime);
        Assert.Contains("alert('Shift details could not be saved. Please check the entered values.');", noTime);
        Assert.DoesNotContain("saved successfully", noTime);
        Assert.DoesNotContain("<td>Early</td>", browser.Get(Page).Content.ReadAsStringAsync().Result);
    }
}
