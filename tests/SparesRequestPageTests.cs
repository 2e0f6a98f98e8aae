/*
 * Drives the spares request page of the running site as the stores user: pick customer, device and
 * equipment through chained dropdown postbacks, tick item rows with quantities, add them to the
 * request, then send, update, delete, view, cancel or export. Each post sends the dropdown values
 * again, because the tests supply the selection with every request. Requested cuts the request
 * grid out of the last page so that assertions don't match the item grid. Sending writes a mail
 * file under run/mail/new; the mail tests list that folder before they act and decode the new file
 * with Body.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using BusinessFacade;
using Xunit;

/// <summary>
/// The spares request page through the running site, as the seed's stores user (who picks the
/// customer) drives it: Harbour Logistics, its device Reach Stacker 11 and the Lift Cylinder's items
/// Hose 2m, Piston Rod and Seal Kit (grid rows 0, 1 and 2).
/// </summary>
[Collection("Database")]
public class SparesRequestPageTests
{
    private const string Page = "Forms/SparesRequest.aspx";
    private readonly SiteBrowser browser = new SiteBrowser();

    /// <summary>
    /// Builds a form from alternating name and value arguments; a repeated name keeps its last
    /// value.
    /// </summary>
    private static Dictionary<string, string> Fields(params string[] pairs)
    {
        var fields = new Dictionary<string, string>();
        for (int i = 0; i < pairs.Length; i += 2) fields[pairs[i]] = pairs[i + 1];
        return fields;
    }

    /// <summary>Logs in, opens a new request and chooses the customer, the device and the equipment.</summary>
    private void ChooseEquipment(string equipmentId = "111001")
    {
        // Steps run in this order: log in, load the page, then press New Spares Request before
        // choosing from the dropdowns.
        browser.LogIn("stores11", "Stores@123");
        browser.Get(Page);
        browser.Post(Page, Fields("btnSparesRequest", "New Spares Request"));
        ChooseAgain(equipmentId);
    }

    /// <summary>
    /// Replays the three dropdown postbacks in cascade order: each event posts the values chosen so
    /// far, with the lower lists still on the placeholder. Customer and device are fixed to the
    /// seed ids; only the equipment varies.
    /// </summary>
    private void ChooseAgain(string equipmentId)
    {
        browser.PostBack(Page, "ddlCustomerID", "", Fields("ddlCustomerID", "111001", "ddlDevice", "- Select -", "ddlEquipment", "- Select -"));
        browser.PostBack(Page, "ddlDevice", "", Fields("ddlCustomerID", "111001", "ddlDevice", "111001", "ddlEquipment", "- Select -"));
        browser.PostBack(Page, "ddlEquipment", "", Fields("ddlCustomerID", "111001", "ddlDevice", "111001", "ddlEquipment", equipmentId));
    }

    /// <summary>Ticks these rows of the item grid with these quantities (row, item id, quantity) and adds them.</summary>
    private void Add(string equipmentId, params string[] rowItemQty)
    {
        // The Posted field is always sent, even when no row is ticked, and the no-item test relies
        // on that.
        var ticked = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("gvAssignedEquipment$Posted", "1") };
        // Arguments come in threes: row index, item id, quantity. For example, "2","111001","2"
        // ticks item 111001 and puts 2 into the box named gvAssignedEquipment$r2c7$txtQty.
        for (int i = 0; i < rowItemQty.Length; i += 3)
        {
            // Every ticked checkbox uses the same name, so these pairs go in a list; the
            // dictionary could hold each name only once.
            ticked.Add(new KeyValuePair<string, string>("gvAssignedEquipment$Sel", rowItemQty[i + 1]));
            ticked.Add(new KeyValuePair<string, string>("gvAssignedEquipment$r" + rowItemQty[i] + "c7$txtQty", rowItemQty[i + 2]));
        }
        // Fixed fields travel in the dictionary and the repeated checkbox fields in the list.
        browser.Post(Page, Fields("btnAddRequest", "Add to Request", "ddlCustomerID", "111001", "ddlDevice", "111001", "ddlEquipment", equipmentId), ticked);
    }

    /// <summary>
    /// A lazy, Singleline match runs from the request grid's opening tag to its first $Posted
    /// marker, across line breaks. It is an empty string when the grid is not on the page.
    /// </summary>
    private string Requested { get { return Regex.Match(browser.Html, "<table id=\"gvSparesRequest\".*?\\$Posted", RegexOptions.Singleline).Value; } }

    private static string Body(string mailFile)
    {
        string mail = File.ReadAllText(mailFile);
        // The headers end at the first blank line, written here as two line feeds, and the body is
        // everything after it.
        string body = mail.Substring(mail.IndexOf("\n\n", StringComparison.Ordinal) + 2);
        // The base64 check searches the whole file, headers included, and whitespace is removed
        // first because the encoded body is wrapped over several lines.
        return mail.Contains("Content-Transfer-Encoding: base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(body, "\\s", ""))) : body;
    }

    [Fact]
    public void ChoosingCustomerDeviceAndEquipmentFillsTheListsAndTheItemGrid()
    {
        ChooseEquipment();

        // After the last postback the lists hold the seed's entries with the chosen device
        // selected, and the item grid has row 2's quantity box that Add fills.
        Assert.Contains("value=\"111001\">Harbour Logistics</option>", browser.Html);
        Assert.Contains("<option selected=\"selected\" value=\"111001\">Reach Stacker 11</option>", browser.Html);
        Assert.Contains("<option value=\"111002\">Spreader</option>", browser.Html);
        Assert.Contains("<td>SK-11</td>", browser.Html);
        Assert.Contains("name=\"gvAssignedEquipment$Sel\" value=\"111003\"", browser.Html);
        Assert.Contains("name=\"gvAssignedEquipment$r2c7$txtQty\"", browser.Html);
    }

    [Fact]
    public void ARequestOfTwoItemsIsListedSavedAndMailedWithBothRows()
    {
        // Mail is written as files in this folder. Listing it first lets Except and Single find
        // exactly the one message this test sent, and Single fails if there is none or more than
        // one.
        string maildir = Path.Combine(FleetDatabase.RepositoryRoot, "run", "mail", "new");
        string[] before = Directory.Exists(maildir) ? Directory.GetFiles(maildir) : new string[0];
        ChooseEquipment();

        // Ticks two rows with quantities 2 and 1. The request row then joins the quantities with a
        // comma as 1,2, in the same order the mail lists the items.
        Add("111001", "2", "111001", "2", "1", "111002", "1");
        Assert.Contains("<td>Piston Rod</td>", Requested);
        Assert.Contains("<td>1,2</td>", Requested);
        // Send is posted with device and equipment back on the placeholder.
        browser.Post(Page, Fields("btnSendMail", "Send Request", "ddlCustomerID", "111001", "ddlDevice", "- Select -", "ddlEquipment", "- Select -"));

        Assert.Contains("Spares request send successfully", browser.Html);
        Assert.Contains("<td>stores11</td>", browser.Html);
        string mail = Directory.GetFiles(maildir).Except(before).Single();
        Assert.Contains("Subject: LORVEBEX Group | Spares Request", File.ReadAllText(mail));
        string body = Body(mail);
        Assert.Contains("<td>Harbour Logistics</td><td>Reach Stacker 11</td><td>Lift Cylinder</td>", body);
        // The item number, code, name, group and quantity sit in adjacent cells of each mailed
        // row.
        Assert.Contains("<td>1</td><td>PR-11</td><td>Piston Rod</td><td>Hydraulics</td><td>1</td>", body);
        Assert.Contains("<td>2</td><td>SK-11</td><td>Seal Kit</td><td>Hydraulics</td><td>2</td>", body);
    }

    [Fact]
    public void AddingTheSameEquipmentAgainUpdatesItsRowAndDeleteRemovesIt()
    {
        ChooseEquipment();
        // Adds one ticked row with quantity 3.
        Add("111001", "2", "111001", "3");
        // Choosing the same equipment again brings the grid back with the saved item ticked.
        ChooseAgain("111001");
        Assert.Contains("name=\"gvAssignedEquipment$Sel\" value=\"111001\" checked=\"checked\"", browser.Html);

        // Now only row 0 is ticked, with a different item and quantity 4. After Update Item the
        // request holds the new item instead of the old one.
        Add("111001", "0", "111003", "4");
        browser.Post(Page, Fields("btnUpdateItem", "Update Item", "ddlCustomerID", "111001", "ddlDevice", "- Select -", "ddlEquipment", "- Select -"));
        Assert.Contains("<td>Hose 2m</td>", Requested);
        Assert.DoesNotContain("Seal Kit", Requested);
        // Exactly one delete button shows that the update replaced the row and did not add a
        // second one.
        Assert.Single(Regex.Matches(Requested, "id=\"gvSparesRequest_r\\d+c5_btnGriddelete\"").Cast<Match>());
        // The postback target is the delete button in row 0, column 5, of the request grid.
        browser.PostBack(Page, "gvSparesRequest$r0c5$btnGriddelete", "", Fields("ddlCustomerID", "111001", "ddlDevice", "- Select -", "ddlEquipment", "- Select -"));

        Assert.Contains("No items requested", Requested);
    }

    [Fact]
    public void EquipmentAddedAgainWithOtherItemsIsMailedWithTheNewItems()
    {
        string maildir = Path.Combine(FleetDatabase.RepositoryRoot, "run", "mail", "new");
        string[] before = Directory.Exists(maildir) ? Directory.GetFiles(maildir) : new string[0];
        ChooseEquipment();
        Add("111001", "2", "111001", "3");
        ChooseAgain("111001");

        // Same replacement as in the update test, but sent at once without Update Item; the mail
        // carries only the new item.
        Add("111001", "0", "111003", "4");
        browser.Post(Page, Fields("btnSendMail", "Send Request", "ddlCustomerID", "111001", "ddlDevice", "- Select -", "ddlEquipment", "- Select -"));

        string body = Body(Directory.GetFiles(maildir).Except(before).Single());
        Assert.Contains("<td>Hose 2m</td>", body);
        Assert.DoesNotContain("Seal Kit", body);
    }

    [Fact]
    public void ViewShowsTheRowsOfASavedRequestReadOnly()
    {
        browser.LogIn("stores11", "Stores@123");
        browser.Get(Page);
        // Takes the postback name of the first view button after the list cell that holds request
        // 111001.
        string row = Regex.Match(browser.Html, "<td>111001</td>.*?(gvSpares\\$r\\d+c5\\$ibView)", RegexOptions.Singleline).Groups[1].Value;

        browser.PostBack(Page, row);

        // Whitespace between tags is removed so that the device and equipment cells compare as
        // adjacent.
        Assert.Contains("<td>Reach Stacker 11</td><td>Lift Cylinder</td>", Regex.Replace(Requested, ">\\s+<", "><"));
        Assert.Contains("Seal Kit,Hose 2m", Requested);
        Assert.Contains("<td>2,6</td>", Requested);
        // The view has no Send button, so the request cannot be sent again from it.
        Assert.DoesNotContain("btnSendMail", browser.Html);
    }

    [Fact]
    public void TheRequestListIsExportedInTheChosenTypeUnderItsFileNameWithTheExportCookie()
    {
        browser.LogIn("stores11", "Stores@123");
        browser.Get(Page);

        // The export answers with the file itself and not a page, so its headers are checked on
        // this response.
        HttpResponseMessage export = browser.Post(Page, Fields("btnExport", "Export", "ASPxCboExport", "4"));

        Assert.Equal("attachment; filename=SparesList.csv", export.Content.Headers.ContentDisposition.ToString());
        Assert.Contains(export.Headers.GetValues("Set-Cookie"), cookie => cookie.StartsWith("CheckExport=UserId="));
        // Splits on CRLF or LF and keeps empty entries, so index 1 is the blank line after the
        // title and the column header is at index 2.
        string[] lines = export.Content.ReadAsStringAsync().Result.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        Assert.Equal("Spares Request", lines[0]);
        Assert.Equal("Request No,Request Date,Requested By,Equipment,Status", lines[2]);
        Assert.Contains("111001,12/06/2026 09:00:00,stores11,1,Requested", lines);
    }

    [Fact]
    public void AddingWithNoItemTickedAsksForItemsAndAddsNothing()
    {
        ChooseEquipment();

        // With no row arguments only the Posted field goes out, so no item is ticked.
        Add("111001");

        Assert.Contains("Please choose the item(s).", browser.Html);
        Assert.Contains("No items requested", Requested);
    }

    [Fact]
    public void TheDeviceListsPlaceholderFindsNoEquipmentAndLeavesTheEquipmentsItemsUnfiltered()
    {
        // Calls the facades directly with the placeholder text as the device value. The assignment
        // lookup returns two empty tables, while the item lookup with the placeholder box still
        // returns all three items of the equipment, in the order asserted.
        DataSet none = ConfigurationFacade.GetEquipmentAssignments("- Select -", 1, 111001, true);
        DataSet items = InventoryMgmtFacade.GetItemTypeDetails(new Dictionary<string, string> {
            { "@tag", "S" }, { "@bigOrganizationId", "1" }, { "@bigUserId", "111001" }, { "@ItemTypeID", "111001" }, { "@boxID", "- Select -" } });

        Assert.Empty(none.Tables[0].Rows);
        Assert.Empty(none.Tables[1].Rows);
        Assert.Equal(new[] { "Hose 2m", "Piston Rod", "Seal Kit" }, items.Tables[1].Rows.Cast<DataRow>().Select(r => (string)r["ItemName"]));
    }

    [Fact]
    public void CancelAfterViewShowsTheRequestListAgain()
    {
        browser.LogIn("stores11", "Stores@123");
        browser.Get(Page);
        // Opens the first view button in the list.
        browser.PostBack(Page, Regex.Match(browser.Html, "gvSpares\\$r\\d+c5\\$ibView").Value);
        Assert.DoesNotContain("btnSparesRequest", browser.Html);

        // Cancel posts no dropdown values, and the list and its New Spares Request button come
        // back.
        browser.Post(Page, Fields("btnCancel", "Cancel"));

        Assert.Contains("btnSparesRequest", browser.Html);
        Assert.Contains("gvSpares$r0c5$ibView", browser.Html);
    }
}
