/*
 * Drives Forms/SendCommands.aspx for the reefer fleet. Open logs in and requests the page with an
 * AES-encrypted query string, and each later Post resends the page's text boxes with the given
 * changes. Tests choose a command from ddlCommands, send it, read the stored row from
 * SentCommands, then tick the page timer until a reply or timeout message shows. Others cover the
 * schedule panel, per-command rows, a second login and a vehicle with no status.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using BusinessFacade;
using Xunit;

/// <summary>
/// The SendCommands page as the site runs it, for the seed's reefer fleet: the page is opened for a
/// vehicle with the encrypted query string it reads (Fleet, FleetID, vehicle, VehicleID, pageName),
/// commands go to the MQTT broker, and the devices' stand-in (stubs/Device) answers them.
/// </summary>
[Collection("Database")]
public class SendCommandsPageTests
{
    private readonly SiteBrowser browser = new SiteBrowser();
    /// <summary>
    /// Set by Open, so every later post goes to the same encrypted address.
    /// </summary>
    private string page;

    private string Open(string vehicleIds = "109001", string vehicle = "Reefer 01")
    {
        browser.LogIn();
        // VehicleID may hold several comma-separated boxes, which gives the multi-vehicle form
        // that shows box 0.
        page = "Forms/SendCommands.aspx?" + ConfigurationFacade.EncryptAES(
            "Fleet=Reefer Fleet&FleetID=109001&vehicle=" + vehicle + "&VehicleID=" + vehicleIds + "&pageName=M");
        browser.Get(page);
        return browser.Html;
    }

    /// <summary>Posts the form as a browser does: its text boxes as shown, with these changes.</summary>
    private string Post(params string[] changes)
    {
        var fields = new Dictionary<string, string>();
        // Keeps each text input's name and shown value, HTML-decoded, with an empty value when the
        // attribute is absent. It only matches tags written with type first and value before name.
        foreach (Match input in Regex.Matches(browser.Html, "<input type=\"text\" (?:value=\"([^\"]*)\" )?[^>]*name=\"([^\"]+)\""))
            fields[input.Groups[2].Value] = WebUtility.HtmlDecode(input.Groups[1].Value);
        // Changes come as name/value pairs and override the collected fields; SiteBrowser.Post
        // adds the hidden fields.
        for (int i = 0; i < changes.Length; i += 2) fields[changes[i]] = changes[i + 1];
        browser.Post(page, fields);
        return browser.Html;
    }

    private string Choose(string command)
    {
        // Looks up the option value whose text is exactly the command label and posts it with
        // __EVENTTARGET ddlCommands; an unknown label yields an empty index.
        string index = Regex.Match(browser.Html, "<option value=\"(\\d+)\"[^>]*>" + Regex.Escape(command) + "</option>").Groups[1].Value;
        return Post("__EVENTTARGET", "ddlCommands", "ddlCommands", index);
    }

    private static string Field(string html, string id)
    {
        // Reads a text box by id; this needs value before id in the tag and returns "" when
        // nothing matches.
        return WebUtility.HtmlDecode(Regex.Match(html, "<input type=\"text\" value=\"([^\"]*)\"[^>]*id=\"" + id + "\"").Groups[1].Value);
    }

    private static string Message(string html)
    {
        return Regex.Match(html, "<div id=\"divMsg\"[^>]*>([^<]*)</div>").Groups[1].Value;
    }

    private static string LastSent(int box)
    {
        // Latest SentCommands row for the box as code and text joined by a space, so a command
        // without text reads "w ".
        return Convert.ToString(FleetDatabase.Scalar("SELECT CONCAT(CommandCode, ' ', IFNULL(CommandText, '')) FROM SentCommands WHERE BoxId = " + box + " ORDER BY MessageId DESC LIMIT 1"));
    }

    /// <summary>Lets the page's timer tick until it shows a message or its deadline is long past.</summary>
    private string TickUntilAnswered(int seconds)
    {
        // Ticks once a second, at most seconds times, and stops as soon as divMsg holds text.
        for (int i = 0; i < seconds && Message(browser.Html) == ""; i++)
        {
            Thread.Sleep(1000);
            browser.PostBack(page, "tmrCheck");
        }
        return Message(browser.Html);
    }

    [Fact]
    public void ChoosingAVehicleShowsItsDeviceLastStatusSensorsAndCommands()
    {
        string html = Open();

        Assert.Contains("Reefer Fleet</span> / <span id=\"lblVehicle\">Reefer 01", html);
        Assert.Contains("<span id=\"lblBoxId\">109001</span>", html);
        Assert.Contains("<span id=\"lblSpeed\">42.00 km/h</span>", html);
        Assert.Contains("<span id=\"lblStatus\">Moving</span>", html);
        Assert.Contains("Jebel Ali Free Zone Gate 5", html);
        Assert.Contains("<td class='label'>Temp 2</td><td class='b'>5.1 C</td>", html);
        Assert.Contains(">Set report interval</option>", html);
        Assert.Contains("id=\"btnSend\"", html);
    }

    [Fact]
    public void ChoosingACommandShowsItsFieldsFilledWithTheDevicesRanges()
    {
        Open();

        string html = Choose("Set temperature ranges");

        Assert.Contains("id=\"tr_Temperature\"", html);
        Assert.Equal("002.0", Field(html, "txt_Temp1Mn"));
        Assert.Equal("008.0", Field(html, "txt_Temp1Mx"));
        Assert.Equal("000.0", Field(html, "txt_Temp5Mx"));
        Assert.DoesNotContain("id=\"tr_Pressure\"", html);
    }

    [Fact]
    public void ASentCommandIsPublishedRecordedAndTheDevicesReplyShowsSuccess()
    {
        Open();
        Choose("Set report interval");

        // Option 1 is stored as "F 00060", the interval in seconds padded to five digits; option
        // 4, labelled 8 mins, gives 00480 = 8 × 60.
        Post("ddlRPTInterval", "1", "btnSend", "Send");

        // The markup reads "enabled":true while the reply is awaited and "enabled":false once the
        // message has appeared.
        Assert.Contains("\"enabled\":true", browser.Html);
        Assert.Equal("F 00060", LastSent(109001));
        Assert.Equal("The command was sent successfully.", TickUntilAnswered(10));
        Assert.Contains("\"enabled\":false", browser.Html);
    }

    [Fact]
    public void EachReportIntervalSendsTheSecondsOfItsLabel()
    {
        Open();
        string html = Choose("Set report interval");

        Assert.Contains("<option value=\"3\">5 mins</option><option value=\"4\">8 mins</option>", html);
        Post("ddlRPTInterval", "4", "btnSend", "Send");
        Assert.Equal("F 00480", LastSent(109001));
    }

    [Fact]
    public void SendingAnApnChangeStoresTheVehiclesNewCommunicationMode()
    {
        Open("109002", "Reefer 02");
        Choose("Write EEPROM / change APN");
        // The rbtAPNChange postback swaps the address and data rows for ddlAPNChange, whose SMS
        // option value is read from the page.
        string html = Post("__EVENTTARGET", "rbtAPNChange", "EEPROM", "rbtAPNChange");
        string sms = Regex.Match(html, "<option value=\"(\\d+)\"[^>]*>SMS</option>").Groups[1].Value;

        Post("EEPROM", "rbtAPNChange", "ddlAPNChange", sms, "btnSend", "Send");

        Assert.Equal(21002L, Convert.ToInt64(FleetDatabase.Scalar("SELECT CommModeId FROM Vehicles WHERE BoxId = 109002")));
    }

    [Fact]
    public void ACommandNoDeviceAnswersTimesOutAfterItsDeadline()
    {
        Open("109002", "Reefer 02");
        Choose("Write EEPROM / change APN");

        // With no fields changed the stored command is w with no text, and no reply comes for
        // 109002, so polling runs to the timeout message.
        Post("btnSend", "Send");

        Assert.Equal("w ", LastSent(109002));
        Assert.Equal("The command timed out. Please try again.", TickUntilAnswered(40));
    }

    [Fact]
    public void SeveralVehiclesAreScheduledFromTheSchedulePanel()
    {
        string html = Open("109001,109002", "Reefer 01,Reefer 02");
        Assert.Contains("<span id=\"lblBoxId\">0</span>", html);
        Assert.Contains("<span id=\"lblSpeed\">-</span>", html);

        html = Post("btnScheduleCommands", "Schedule Command");

        Assert.Contains("id=\"pnlScheduleCmds\"", html);
        Assert.DoesNotContain("id=\"btnSend\"", html);
        html = Post("__EVENTTARGET", "ibtnCancel");
        Assert.DoesNotContain("id=\"pnlScheduleCmds\"", html);
        Assert.Contains("id=\"btnSend\"", html);
    }

    [Fact]
    public void TheEepromApnAndRfidOptionsShowTheirRows()
    {
        Open();

        string html = Choose("Write EEPROM / change APN");
        Assert.Contains("id=\"txtAddressByte\"", html);
        Assert.Contains("id=\"txtData\"", html);
        html = Post("__EVENTTARGET", "rbtAPNChange", "EEPROM", "rbtAPNChange");
        Assert.Contains("id=\"ddlAPNChange\"", html);
        Assert.DoesNotContain("id=\"txtAddressByte\"", html);

        html = Choose("Add RFID drivers");
        Assert.Contains("id=\"rdbRFIDAction\"", html);
    }

    [Fact]
    public void EachRangeCommandIsFramedPaddedAndStoredWithItsLabels()
    {
        Open();

        Choose("Set temperature ranges");
        // Each label is followed by its value and a |, and ranges not posted keep the values the
        // page filled in.
        Post("txt_Temp1Mn", "-5.0", "btnSend", "Send");
        Assert.Equal("T T1MIN-5.0|T1MAX008.0|T2MIN0-5.0|T2MAX012.5|T3MIN000.0|T3MAX000.0|T4MIN000.0|T4MAX000.0|T5MIN000.0|T5MAX000.0|",
            LastSent(109001));

        Choose("Set pressure ranges");
        Post("txt_P4Mn", "7", "btnSend", "Send");
        // Pressure values are padded to four digits, so 7 goes out as 0007.
        Assert.StartsWith("P P3Mn0035|P3Mx0120|P4Mn0007|P4Mx0000|P5Mn0000|", LastSent(109001));
        Assert.EndsWith("|DPsMIN0000|DPsMAX0000|DPpMIN0000|DPpMAX0000|DPp1MIN0000|DPp1MAX0000|", LastSent(109001));

        Choose("Set current ranges");
        Post("btnSend", "Send");
        Assert.StartsWith("E V1Mn012|V1Mx028|C1Mn001.5|C1Mx012.5|RC1_002.5|C2Mn000.0|", LastSent(109001));
    }

    [Fact]
    public void ASecondSessionOfTheSameUserClosesThePageOfTheFirst()
    {
        Open();
        // A second SiteBrowser logs in as the same user, and the first browser's next postback
        // gets the closing script.
        new SiteBrowser().LogIn();

        string html = Choose("Set report interval");

        Assert.Contains("alert('Your session has been closed because this user has logged in from another location');location.href='../Login.aspx';", html);
    }

    [Fact]
    public void AVehicleThatNeverReportedHasNoLastStatusAndNoSend()
    {
        browser.LogIn();
        browser.Get("Forms/SendCommands.aspx?" + ConfigurationFacade.EncryptAES("Fleet=Service Fleet&FleetID=112001&vehicle=Van 112&VehicleID=112001&pageName=M"));

        Assert.Contains("No last status is available for this vehicle.", browser.Html);
        Assert.DoesNotContain("id=\"btnSend\"", browser.Html);
    }
}
