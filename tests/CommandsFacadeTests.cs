/*
 * Exercises the command facade against the shared database: framing commands for a box,
 * scheduling, sending and logging commands, precanned messages, MDT users and forms, filters, RFID
 * drivers and APN settings. Most write calls choose insert, update or delete by a mode number or a
 * flag together with an id. Each test checks the effect by reading rows back through the matching
 * Get method. Rows turns a table into an array so that xUnit collection asserts can be used.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class CommandsFacadeTests
{
    private static DataRow[] Rows(DataTable table) { return table.Rows.Cast<DataRow>().ToArray(); }

    [Fact]
    public void ACommandIsFramedWithTheBoxAddressAndItsParameterRanges()
    {
        // The box id is passed with an _0 suffix, and the row found carries BoxID 17001, the part
        // before the underscore.
        DataRow box = CommandsFacade.FrameCommandByBoxID("17001_0").Rows[0];
        Assert.Equal("10.0.0.17:5017", box["CommAddressValue"]);
        Assert.Equal(17001L, box["BoxID"]);
        Assert.Equal("DCL17", box["SystemInstalled"]);
        Assert.Equal("Compactor 18", CommandsFacade.FrameCommand("17002").Rows[0]["VehicleDescription"]);
        // Parameter ranges come back as text, so the expected minimum is the string 12.5.
        Assert.Equal("12.5", CommandsFacade.GetParamRang("17001").Rows[0]["T1_Min"]);
        Assert.Equal("W38", CommandsFacade.GetSchedulingOfCommandMaster("W38", 0).Rows[0]["CommandCode"]);

        // An unknown box, and a box without ranges, both give empty tables rather than exceptions.
        Assert.Empty(Rows(CommandsFacade.FrameCommandByBoxID("99_0")));
        Assert.Empty(Rows(CommandsFacade.GetParamRang("17002")));
    }

    [Fact]
    public void AScheduleIsSavedListedUpdatedRescheduledAndDeleted()
    {
        // The flag false with a null id inserts a schedule that runs for two hours.
        CommandsFacade.SaveUpdateAndDeleteSchedules(false, null, "OTA", "p1", new DateTime(2026, 12, 20, 6, 0, 0),
            new DateTime(2026, 12, 20, 8, 0, 0), 1, 2, 1, 1, 17002, "Once", null, 17002);
        // Listing with a null id returns every schedule of the organization, so the new one is
        // found by its command code.
        DataRow saved = Rows(CommandsFacade.GetSchedulingOfCommands(null, 1).Tables[0]).First(r => r["CommandCode"].Equals("OTA"));
        long id = Convert.ToInt64(saved["SchedulingId"]);
        Assert.Equal(new DateTime(2026, 12, 20, 6, 0, 0), saved["EffectiveFrom"]);

        // The variant with extra settings updates the same id in place, changing the command code
        // and storing a percent value of 50.
        CommandsFacade.SaveUpdateAndDeleteSchedules_Talvibex(false, id, "VIC", "p2", new DateTime(2026, 12, 21, 6, 0, 0),
            new DateTime(2026, 12, 21, 8, 0, 0), 1, 2, 1, 1, 17002, "Once", null, 17002, 2, 50, 3, 7);
        DataRow updated = CommandsFacade.GetSchedulingOfCommands(id, 1).Tables[0].Rows[0];
        Assert.Equal("Set VI curve", updated["CommandName"]);
        Assert.Equal(50, updated["Percent"]);
        Assert.Equal("Reset device", CommandsFacade.GetSchedulingOfCommands(17001, 1).Tables[0].Rows[0]["CommandName"]);
        // Only a window that covers the updated schedule's day returns a row.
        Assert.Single(Rows(CommandsFacade.GetScheduledDetails(17002, null, new DateTime(2026, 12, 21), new DateTime(2026, 12, 22), 1, 1).Tables[0]));
        Assert.Empty(Rows(CommandsFacade.GetScheduledDetails(17002, null, new DateTime(2026, 12, 23), new DateTime(2026, 12, 24), 1, 1).Tables[0]));

        // After rescheduling, the check expects the two-hour span to be kept and the start to fall
        // later than the first of that month.
        CommandsFacade.RescheduleForExpiredCommand((int)id);
        DataRow moved = CommandsFacade.GetSchedulingOfCommands(id, 1).Tables[0].Rows[0];
        Assert.Equal(TimeSpan.FromHours(2), (DateTime)moved["EffectiveTo"] - (DateTime)moved["EffectiveFrom"]);
        Assert.True((DateTime)moved["EffectiveFrom"] > new DateTime(2026, 12, 1));

        // The delete flag true needs only the id and the organization, so the other arguments are
        // null.
        CommandsFacade.SaveUpdateAndDeleteSchedules(true, id, null, null, null, null, null, null, 1, 1, null, null, null, null);
        Assert.Empty(Rows(CommandsFacade.GetSchedulingOfCommands(id, 1).Tables[0]));
    }

    [Fact]
    public void ASentCommandIsRecordedAndShowsInTheHistories()
    {
        // Each SendCommand call hands out the next message id, one above the previous one.
        int first = Convert.ToInt32(CommandsFacade.SendCommand(17002).Tables[0].Rows[0]["MsgID"]);
        Assert.Equal(first + 1, Convert.ToInt32(CommandsFacade.SendCommand(17002).Tables[0].Rows[0]["MsgID"]));

        // The final flag is stored as IsScheduled: false here, and true for the second command.
        CommandsFacade.InsertCommandSent("17002", "W38", "0", "0", "37,1,1,17001", 1, "1", null, false);
        DataRow sent = CommandsFacade.GetHistoryOut(17002, null, "", "", 1, 1).Tables[0].Rows[0];
        Assert.Equal("37,1,1,17001", sent["CommandText"]);
        Assert.Equal("W38", sent["CommandCode"]);
        Assert.Equal("admin", sent["UserName"]);
        Assert.Equal(false, sent["IsScheduled"]);
        CommandsFacade.InsertCommandSent("17002", "W38", "0", "0", "37,1,1,17002", 2, "1", null, true);
        Assert.Equal(true, CommandsFacade.GetHistoryOut(17002, null, "", "", 1, 1).Tables[0].Select("CommandText = '37,1,1,17002'")[0]["IsScheduled"]);

        DataRow scheduled = CommandsFacade.GetScheduledHistory(17001, null, "12/01/2026 00:00:00", "12/02/2026 00:00:00", 1, 1).Tables[0].Rows[0];
        Assert.Equal(17001L, scheduled["SchedulingId"]);
        Assert.Equal(new[] { "GTXT" }, Rows(CommandsFacade.GetGarminCommands()).Select(r => r["CommandCode"]));
        Assert.Equal("Quadratic", CommandsFacade.GetVICurve().Tables[0].Rows[1]["VICurveName"]);
    }

    [Fact]
    public void PrecannedMessagesAreSavedAssignedAndUnassigned()
    {
        // With no id, the check finds the message text already in use. Passing id 17001 leaves
        // that row out, so no clash is found.
        Assert.True(CommandsFacade.CheckDuplicateMDTUserId(null, null, "Return to depot", null, true, 1, false));
        Assert.False(CommandsFacade.CheckDuplicateMDTUserId(null, null, "Return to depot", 17001, true, 1, false));
        CommandsFacade.SaveUpdateAndDeletePreCanMsgs(null, "Load full", false, 1, 1, false);
        long id = Convert.ToInt64(Rows(CommandsFacade.GetPrecannedMsgs(1, null, 1, 1, null, false).Tables[0])
            .Single(r => r["Message"].Equals("Load full"))["CannedId"]);

        // Mode 1 assigns the comma-separated message ids to box 17002. In the per-vehicle listing,
        // table 0 holds the assigned messages and table 1 the others.
        CommandsFacade.SaveAndDeleteAssginedMsgs(1, 17002, 1, id + ",17002", 1, false);
        DataSet vehicle = CommandsFacade.GetPrecannedMsgs(1, 17002, 2, 1, null, false);
        Assert.Equal(new object[] { 17002L, id }, Rows(vehicle.Tables[0]).Select(r => r["CannedId"]));
        Assert.Contains(17001L, Rows(vehicle.Tables[1]).Select(r => r["CannedId"]));

        // Mode 2 removes only the id given, so 17002 stays assigned.
        CommandsFacade.SaveAndDeleteAssginedMsgs(2, 17002, 1, id.ToString(), 1, false);
        CommandsFacade.SaveUpdateAndDeletePreCanMsgs(id, "Load full now", false, 1, 1, false);
        Assert.Equal("Load full now", CommandsFacade.GetPrecannedMsgs(1, null, 1, 1, id, false).Tables[0].Rows[0]["Message"]);
        Assert.Equal("Call the office", CommandsFacade.GetPrecannedMsgs(1, null, 1, 1, 17002, false).Tables[0].Rows[0]["Message"]);
        Assert.Equal(new object[] { 17002L }, Rows(CommandsFacade.GetPrecannedMsgs(1, 17002, 2, 1, null, false).Tables[0]).Select(r => r["CannedId"]));
        // The delete flag true removes the message, whatever the text argument holds.
        CommandsFacade.SaveUpdateAndDeletePreCanMsgs(id, "", true, 1, 1, false);
        Assert.Empty(Rows(CommandsFacade.GetPrecannedMsgs(1, null, 1, 1, id, false).Tables[0]));
    }

    [Fact]
    public void MdtUsersFormsFiltersAndRfidDriversChangeTheirRows()
    {
        // Mode 1 inserts a user, mode 2 updates the row named by userId, and mode 3 deletes it.
        CommandsFacade.SaveUpdateAndDeleteMDTUsers(1, 17002, "DRV18", "Driver 18", "pw", null, 1);
        Assert.True(CommandsFacade.CheckDuplicateMDTUserId(null, "DRV18", null, null, null, 1, false));
        Assert.False(CommandsFacade.CheckDuplicateMDTUserId(null, "DRV99", null, null, null, 1, false));
        DataRow user = CommandsFacade.GetMDTUsers(null, 17002, 1, 1).Tables[0].Rows[0];
        long userId = Convert.ToInt64(user["UserId"]);
        // Passing the user's own id leaves that row out, so a login is not a duplicate of itself.
        Assert.False(CommandsFacade.CheckDuplicateMDTUserId(userId, "DRV18", null, null, null, 1, false));
        CommandsFacade.SaveUpdateAndDeleteMDTUsers(2, 17002, "DRV18", "Driver Eighteen", "pw", userId, 1);
        Assert.Equal("Driver Eighteen", CommandsFacade.GetMDTUsers(userId, null, 1, 1).Tables[0].Rows[0]["MDTUserName"]);
        Assert.Equal("Driver Seventeen", CommandsFacade.GetMDTUsers(17001, null, 1, 1).Tables[0].Rows[0]["MDTUserName"]);
        CommandsFacade.SaveUpdateAndDeleteMDTUsers(3, null, "DRV18", "", "", userId, 1);
        Assert.Empty(Rows(CommandsFacade.GetMDTUsers(userId, null, 1, 1).Tables[0]));

        // With the sixth argument 1 the form row comes back with its text. With 2 and empty text,
        // no row remains for the same form.
        DataRow form = CommandsFacade.MDTFormOperation(17002, "Delivery", 5, "Delivered", 1, 1, 1, 2).Tables[0].Rows[0];
        Assert.Equal("Delivered", form["MsgName"]);
        Assert.Empty(Rows(CommandsFacade.MDTFormOperation(17002, "Delivery", 5, "", 1, 2, 1, 2).Tables[0]));

        // With the last flag true, the customer list starts with an All entry.
        object[] customers = Rows(CommandsFacade.FilterOperation("0", "0", 1, 1, 1, "C", true).Tables[0]).Select(r => r["Name"]).ToArray();
        Assert.Equal("All", customers[0]);
        Assert.Contains("City Waste", customers);
        Assert.Equal("North Depot", CommandsFacade.FilterOperation("17001", "0", 1, 1, 1, "S", false).Tables[0].Rows[0]["Name"]);

        // Each id list ends with a :0 suffix. Mode 1 saves both ids, and mode 2 then removes the
        // id it is given.
        CommandsFacade.SaveRFIDDrivers(1, 17002, 1, 1, "17002,17003:0");
        Assert.Equal("17002,17003", FleetDatabase.Scalar("SELECT GROUP_CONCAT(IButtonId ORDER BY IButtonId) FROM VehicleRFIDDrivers WHERE BoxId = 17002"));
        CommandsFacade.SaveRFIDDrivers(1, 17002, 1, 2, "17003:0");
        Assert.Equal("17002", FleetDatabase.Scalar("SELECT GROUP_CONCAT(IButtonId ORDER BY IButtonId) FROM VehicleRFIDDrivers WHERE BoxId = 17002"));
    }

    [Fact]
    public void ApnSettingsAreSavedFoundAsDuplicateUpdatedAndGivenToABox()
    {
        // Id 0 with mode 1 adds a provider. The calls below use mode 5 to check the name, mode 4
        // to list all settings and mode 3 to read one.
        CommandsFacade.SaveUpdateAndSelectAPNSetting(0, "Test Tel", "Test Tel APN", "d", "net.test", "6e6574", "u", "75", "p", "70", "DCL17", "3", 1);
        Assert.Single(Rows(CommandsFacade.ChkDuplicateProviderSettings("Test Tel", 5).Tables[0]));
        Assert.Empty(Rows(CommandsFacade.ChkDuplicateProviderSettings("Other Tel", 5).Tables[0]));
        Assert.Contains("Test Tel", Rows(CommandsFacade.GetAPNSettingsAll(4).Tables[0]).Select(r => r["ProviderName"]));

        // Mode 2 updates setting 17001 and leaves the new provider's APN unchanged.
        CommandsFacade.SaveUpdateAndSelectAPNSetting(17001, "Demo Mobile", "Demo 2", "d", "internet2.demo", "", "", "", "", "", "DCL17", "2", 2);
        Assert.Equal("internet2.demo", CommandsFacade.GetAPNSettings(17001, 3).Tables[0].Rows[0]["APNName"]);
        Assert.Equal("net.test", Rows(CommandsFacade.GetAPNSettingsAll(4).Tables[0]).Single(r => r["ProviderName"].Equals("Test Tel"))["APNName"]);

        // Points box 17002 at setting 17001, and the framed command then shows that id as its
        // CommModeId.
        CommandsFacade.UpdateBoxSettingsForAPN("17002", 17001);
        Assert.Equal(17001L, CommandsFacade.FrameCommand("17002").Rows[0]["CommModeId"]);
    }
}
