/*
 * xUnit tests that call ConfigurationFacade's static methods against organisation 19001 of the
 * seeded database and check what each call wrote. A test makes one or more write calls, then reads
 * the result back in one of two ways: through the facade's own DataSet readers, or through
 * FleetDatabase.Scalar when a column is not returned by the facade. Several tests depend on seed
 * rows, such as report interval 19001, the sent command 19001 and user 19003. The "Database"
 * collection makes xUnit run these tests one after another with the other classes of that
 * collection, not in parallel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

/// <summary>ConfigurationFacade.cs against organisation 19001 of db/seed.sql: vehicles 19001 and 19002,
/// users 19001 to 19003, group 19001 'Dispatchers', the command sent to 19001 at 2026-12-10 09:00.</summary>
[Collection("Database")]
public class ConfigurationFacadeTests
{
    /// <summary>
    /// Reads vehicle info with organisation and fleet both set to 19001 and returns the first row
    /// of the first table. It throws when no row matches instead of returning null.
    /// </summary>
    private static DataRow Vehicle(string vehicleId)
    {
        return ConfigurationFacade.GetVehicleInfo(new Dictionary<string, string> { { "VehicleID", vehicleId }, { "OrganizationID", "19001" }, { "bigFleetId", "19001" } }).Tables[0].Rows[0];
    }

    [Fact]
    public void APacketIsStoredAndTheCommandSentBeforeIsAcknowledged()
    {
        // The times are day-first and in 12-hour form: 13/12/2026 02:15:30 PM is expected back at
        // the next assertion as 2026-12-13 14:15:30. The assertion also expects "MSG-12" to end up
        // as message type 12.
        Hashtable packet = new Hashtable { { "boxID", "19002" }, { "origTime", "13/12/2026 02:15:30 PM" }, { "recvTime", "13/12/2026 02:15:35 PM" },
            { "commMode", "GPRS" }, { "msg", "MSG-12" }, { "protocolType", "TCP" }, { "comm1", "10.0.0.19" }, { "comm2", "5019" }, { "okGPS", "1" },
            { "lat", "12.97" }, { "lon", "77.59" }, { "speed", "42" }, { "heading", "90" }, { "Param", "T1=4.5" }, { "seqN", "77" },
            { "isArmed", "0" }, { "priority", "1" }, { "Ignition", "1" }, { "Odometer", "12345" } };
        ConfigurationFacade.InsertDataInMessageHistory(packet, true, false, false);
        // CONCAT_WS joins five columns with '|', so one string comparison checks message type,
        // origin time, speed, alarm flag and odometer together.
        Assert.Equal("12|2026-12-13 14:15:30|42|1|12345", FleetDatabase.Scalar("SELECT CONCAT_WS('|', BoxMsgInTypeId, OriginDateTime, Speed, IsAlarm, OdometerReading) FROM BoxMessagesIn WHERE BoxId = 19002"));

        // The message id and send time must match the seeded command exactly. The assertion shows
        // that "NA" lands in AckText.
        ConfigurationFacade.UpdateMessageACKOrExpiry("19001", new DateTime(2026, 12, 10, 9, 0, 0), "NA");
        Assert.Equal("NA", FleetDatabase.Scalar("SELECT AckText FROM SentCommands WHERE MessageId = 19001"));
    }

    [Fact]
    public void AUserIsDeletedFromItsOwnOrganisationOnly()
    {
        // A wrong organisation id (1) leaves the user in place: the count is still 1. Only the
        // user's own organisation, 19001, removes it.
        ConfigurationFacade.DeleteUser(19003, 1, "1");
        Assert.Equal(1, Convert.ToInt32(FleetDatabase.Scalar("SELECT COUNT(*) FROM Users WHERE UserId = 19003")));
        ConfigurationFacade.DeleteUser(19003, 19001, "1");
        Assert.Equal(0, Convert.ToInt32(FleetDatabase.Scalar("SELECT COUNT(*) FROM Users WHERE UserId = 19003")));
    }

    [Fact]
    public void ReportIntervalsAreAddedChangedAndDeletedButNotDuplicated()
    {
        // The fifth argument is 1, 2 and 3 in the add, change and delete calls. An add with id 0
        // reports Result 1.
        Assert.Equal(1, Convert.ToInt32(ConfigurationFacade.SaveUpdateRptIntervalDuration(0, 120, 19001, "1", 1, true).Tables[0].Rows[0]["Result"]));
        // A second add for the same organisation and flag reports Result 0. The final list shows
        // that 60 was not stored.
        Assert.Equal(0, Convert.ToInt32(ConfigurationFacade.SaveUpdateRptIntervalDuration(0, 60, 19001, "1", 1, true).Tables[0].Rows[0]["Result"]));
        // Changes seeded interval 19002 to 600 and clears its flag; Result 1 reports success.
        Assert.Equal(1, Convert.ToInt32(ConfigurationFacade.SaveUpdateRptIntervalDuration(19002, 600, 19001, "1", 2, false).Tables[0].Rows[0]["Result"]));
        // Removes seeded interval 19001; the final list no longer contains it.
        ConfigurationFacade.SaveUpdateRptIntervalDuration(19001, 0, 19001, "1", 3, true);

        // The order matters: 120 then 600. Booleans format as True/False when concatenated.
        Assert.Equal(new[] { "120:True", "600:False" }, ConfigurationFacade.GetAllRptIntervals(19001, 1).Tables[0].Rows.Cast<DataRow>()
            .Select(row => row["Value"] + ":" + row["IsRptInterval"]));
    }

    [Fact]
    public void TheLastGridFilterOfAUsersModuleIsKept()
    {
        ConfigurationFacade.SaveGridViewFilterExpression(19001, 4, "[BoxId] = 1");
        // Saving again for the same user and module replaces the filter instead of adding a second
        // row; Single on the next line fails if two rows exist.
        ConfigurationFacade.SaveGridViewFilterExpression(19001, 4, "[BoxId] = 19001");

        Assert.Equal("[BoxId] = 19001", ConfigurationFacade.GetGridViewFilterExpression(19001, 4).Tables[0].Rows.Cast<DataRow>().Single()["FilterExpression"]);
        // A module with no saved filter gives an empty table, not a missing one.
        Assert.Empty(ConfigurationFacade.GetGridViewFilterExpression(19001, 7).Tables[0].Rows);
    }

    [Fact]
    public void AnEmployeeIsSavedUpdatedAndLoadedInBulk()
    {
        ConfigurationFacade.SaveEmployee(0, 0, "Nila", "Rao", 31, "1", "98-19", "", "Pune", 0, 12.97, 77.59, new DateTime(2026, 1, 5), 1, 0, 0,
            19001, "nila@ll.example", 0, "Raj", null, "98-20", null, "Brother", null, null, null, "Nila Rao", 19001);
        // SaveEmployee's return value is not used, so the new id is looked up by display name.
        long id = Convert.ToInt64(FleetDatabase.Scalar("SELECT EmployeeId FROM Employees WHERE DisplayName = 'Nila Rao'"));
        // Many arguments are null here, yet the assertion below still finds shift 19001 and the
        // original join date.
        ConfigurationFacade.UpdateEmployee(id, null, "Nila", "Iyer", 32, "1", "98-21", null, "Mumbai", null, 19.07, 72.87, new DateTime(2026, 1, 5), 1,
            null, null, 19001, "nila@ll.example", null, null, null, null, null, null, null, null, null, "Nila Iyer", 19001);
        Assert.Equal("Iyer|32|Mumbai|19001|2026-01-05 00:00:00", FleetDatabase.Scalar("SELECT CONCAT_WS('|', LastName, Age, Address, ShiftId, DateOfJoin) FROM Employees WHERE EmployeeId = " + id));

        // The bulk table has 28 untyped columns, c0 to c27, read by position: column 0 ends up as
        // EmployeeCode, 1 as FirstName and 26 as OrganizationId.
        DataTable bulk = new DataTable();
        for (int i = 0; i < 28; i++) bulk.Columns.Add("c" + i);
        DataRow row = bulk.Rows.Add();
        row[0] = "E-19"; row[1] = "Asha"; row[26] = "19001"; row[27] = "1";
        ConfigurationFacade.SaveBulkEmployee(bulk);
        Assert.Equal("Asha", FleetDatabase.Scalar("SELECT FirstName FROM rvlfEmployee WHERE EmployeeCode = 'E-19' AND OrganizationId = 19001"));
    }

    [Fact]
    public void AUserGroupIsSavedCheckedEditedGivenItsPrivilegesAndDeleted()
    {
        // Id 0 creates the group with created-by 1 and a created date; the two trailing nulls
        // leave the modified fields empty.
        ConfigurationFacade.EditUserGroup(0, "Planners", "Plan routes", 0, 19001, 1, new DateTime(2026, 12, 13), null, null);
        Assert.True(ConfigurationFacade.CheckDuplicateUserGroup(null, "Planners", 19001));
        Assert.False(ConfigurationFacade.CheckDuplicateUserGroup(null, "Planners", 1));
        int id = Convert.ToInt32(FleetDatabase.Scalar("SELECT UserGroupId FROM UserGroups WHERE UserGroupName = 'Planners' AND OrganizationId = 19001"));
        // Passing the group's own id excludes that row, so its own name is not a duplicate. The
        // org-1 check above shows that names are scoped per organisation.
        Assert.False(ConfigurationFacade.CheckDuplicateUserGroup(id, "Planners", 19001));

        ConfigurationFacade.EditUserGroup(id, "Planners", "Plan all routes", 1, 19001, null, null, 1, new DateTime(2026, 12, 14));
        DataRow group = ConfigurationFacade.GetUserGroup(id).Tables[0].Rows[0];
        Assert.Equal("Plan all routes", group["UserGroupDescription"]);
        Assert.Equal(new DateTime(2026, 12, 13), group["CreatedDate"]);

        DataTable privileges = ConfigurationFacade.GetUserGroupPriviledges(19001, 19001, 1).Tables[0];
        Assert.Equal(new[] { "4:19001:1", "7:19001:0" }, privileges.Rows.Cast<DataRow>().Select(r => r["ModuleId"] + ":" + r["OperationTypeId"] + ":" + r["IsAllowed"]));
        Assert.Equal(4, ConfigurationFacade.GetUserGroupPriviledges(19001, 19001, 0).Tables[0].Select("ModuleId IN (4, 7)").Length);

        ConfigurationFacade.DeleteUserGroup(id);
        Assert.Empty(ConfigurationFacade.GetUserGroup(id).Tables[0].Rows);
    }

    [Fact]
    public void SensorsAndABulkUpdateOfOneVehicleOfTheOrganisation()
    {
        Assert.Equal(new object[] { "Door", "Temperature" }, ConfigurationFacade.GetSensorDetails(19001, 19001, 1).Tables[0].Rows.Cast<DataRow>().Select(row => row["SensorName"]));
        // The same vehicle under organisation 1 returns no sensors.
        Assert.Empty(ConfigurationFacade.GetSensorDetails(19001, 1, 1).Tables[0].Rows);

        ConfigurationFacade.BulkVehUpdate(19002, "Reefer 02B", "KA-19-2", "I-2", "VIN19", 2024, "White", new DateTime(2027, 3, 1), null, null, null,
            100, 300, 10, 1, 19001, "Reefer 16T");
        // Vehicle 19001 belongs to 19001, so an update under organisation 1 is not applied and the
        // description stays "Reefer 01".
        ConfigurationFacade.BulkVehUpdate(19001, "Elsewhere", null, null, null, null, null, null, null, null, null, null, null, null, 1, 1, null);
        Assert.Equal("KA-19-2", Vehicle("19002")["LicensePlate"]);
        Assert.Equal("Reefer 01", Vehicle("19001")["VehicleDescription"]);
        // MySQL CONCAT_WS skips NULLs, so four columns giving three parts shows that PermitExpired
        // stayed null.
        Assert.Equal("Reefer 02B|19001|2027-03-01 00:00:00", FleetDatabase.Scalar("SELECT CONCAT_WS('|', VehicleDescription, ModelId, InsuranceExpired, PermitExpired) FROM Vehicles WHERE BoxId = 19002"));
    }
}
