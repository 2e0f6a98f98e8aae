/*
 * Exercises the driver settings calls of ConfigurationFacade against the seeded database. Results
 * are checked through the facade's own readers or by direct SQL through FleetDatabase.Scalar. Each
 * test writes rows and reads them back, so the order of calls inside a test matters: an insert
 * with a null id must come before the update or delete that uses the id it produced. All tests
 * share the Database collection, so xUnit does not run them in parallel against the same rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

/// <summary>Drivers (RFIDDrivers rows) of organisation 19001 of db/seed.sql: driver 19001 'Ravi' of group 19001,
/// assigned vehicle 19002 from 2026-12-01 to 12-05; vehicles 19001 and 19002, landmark 19001, shift 19001.</summary>
[Collection("Database")]
public class ConfigurationFacadeDriverSettingsTests
{
    /// <summary>
    /// Window for the assignment and schedule queries; it covers both the seeded assignment and the
    /// one the assignment test saves.
    /// </summary>
    private static readonly DateTime From = new DateTime(2026, 12, 1), To = new DateTime(2026, 12, 31);

    /// <summary>
    /// Builds the notified-users table the save call takes; UserId is left null on every row, so
    /// only the Email column identifies who is notified.
    /// </summary>
    private static DataTable Notified(params string[] emails)
    {
        DataTable list = new DataTable();
        list.Columns.Add("UserId");
        list.Columns.Add("Email");
        foreach (string email in emails) list.Rows.Add(null, email);
        return list;
    }

    /// <summary>
    /// A null id inserts a driver and a given id updates it; every other argument is fixed, and the
    /// 19050 passed after the 8 is the value the assertions later find the driver by.
    /// </summary>
    private static void SaveDriver(long? id, string name, string licenseNo, DataTable notified)
    {
        ConfigurationFacade.SaveAndUpdateDriverInfo(id, name, name + " K", true, "05/04/1990", "Pune", "98-30", licenseNo, "HMV", "01/01/2015",
            "01/01/2030", "", 8, 19050, 19001, true, "photo.jpg", 19001, notified, "iButton", "KEY-19050", null, "12/31/2026", null);
    }

    [Fact]
    public void ADriverIsSavedWithTheUsersNotifiedUpdatedAndDeleted()
    {
        SaveDriver(null, "Suresh", "DL-19", Notified("ops@ll.example", "night@ll.example"));
        // CONCAT_WS skips NULL values, so four parts for five columns mean DateOfJoin is stored as
        // NULL; the expected value also shows the birth date string is read month first.
        Assert.Equal("Suresh|DL-19|1990-05-04 00:00:00|19001", FleetDatabase.Scalar("SELECT CONCAT_WS('|', DriverName, LicenseNo, DateOfBirth, DriverGroupId, DateOfJoin) FROM RFIDDrivers WHERE IButtonId = 19050"));
        // Ordering by NotificationId checks that both addresses were stored in the order they were
        // passed.
        Assert.Equal("ops@ll.example,night@ll.example", FleetDatabase.Scalar("SELECT GROUP_CONCAT(Email ORDER BY NotificationId) FROM Notifications WHERE OwnerType = 'Driver' AND OwnerId = 19050"));

        // Saving again with the id replaces the notified list instead of adding to it: afterwards
        // only the single new address is left.
        SaveDriver(19050, "Suresh", "DL-20", Notified("day@ll.example"));
        Assert.Equal("DL-20", FleetDatabase.Scalar("SELECT LicenseNo FROM RFIDDrivers WHERE IButtonId = 19050"));
        Assert.Equal("day@ll.example", FleetDatabase.Scalar("SELECT GROUP_CONCAT(Email) FROM Notifications WHERE OwnerType = 'Driver' AND OwnerId = 19050"));

        // A delete whose second argument is not the driver's organisation 19001 leaves the row in
        // place; only the call with 19001 removes it.
        ConfigurationFacade.DeleteDriver(19050, 1);
        Assert.Equal(1, Convert.ToInt32(FleetDatabase.Scalar("SELECT COUNT(*) FROM RFIDDrivers WHERE IButtonId = 19050")));
        ConfigurationFacade.DeleteDriver(19050, 19001);
        Assert.Equal(0, Convert.ToInt32(FleetDatabase.Scalar("SELECT COUNT(*) FROM RFIDDrivers WHERE IButtonId = 19050")));
    }

    [Fact]
    public void IncentiveSettingsAreSavedChangedAndTheActiveOnesListed()
    {
        // A null id inserts a new setting; the second call passes id 19001 with most fields null
        // and updates that existing setting's name and rate.
        ConfigurationFacade.SaveAndUpdateDriverIncentiveSettings(null, "Reefer Truck", 2, "Long haul", 2.25, 100, 19001, 100, 500, true,
            new TimeSpan(22, 0, 0), new TimeSpan(6, 0, 0), true, 5, 10, false);
        ConfigurationFacade.SaveAndUpdateDriverIncentiveSettings(19001, null, null, "Night run", 1.75, null, 19001, null, null, true, null, null, false, null, null, null);

        // With the last flag true only active settings come back: the inserted one and the updated
        // one, in that order.
        DataTable active = ConfigurationFacade.GetDriverIncentiveSettings(null, 19001, true).Tables[0];
        Assert.Equal(new object[] { "Long haul", "Night run" }, active.Rows.Cast<DataRow>().Select(row => row["IncentiveName"]));
        Assert.Equal(new TimeSpan(22, 0, 0), active.Rows[0]["FromTime"]);
        // The rate given as the double 1.75 is read back as a decimal, so the assertion compares
        // with 1.75m.
        Assert.Equal(1.75m, ConfigurationFacade.GetDriverIncentiveSettings(19001, 19001, false).Tables[0].Rows[0]["RatePerKM"]);
        // With the flag false inactive settings are listed too, giving three rows against two
        // active ones.
        Assert.Equal(3, ConfigurationFacade.GetDriverIncentiveSettings(null, 19001, false).Tables[0].Rows.Count);
    }

    [Fact]
    public void TheBattaOfATripIsRecordedOnce()
    {
        // The first call records a partial amount of 250.5; the second, for the same driver,
        // vehicle and trip start, adds the end time and turns the partial flag off.
        ConfigurationFacade.UpdateDriverBattaDetails(19001, 19002, new DateTime(2026, 12, 1, 8, 0, 0), null, true, 250.5, 500);
        ConfigurationFacade.UpdateDriverBattaDetails(19001, 19002, new DateTime(2026, 12, 1, 8, 0, 0), new DateTime(2026, 12, 1, 18, 0, 0), false, null, 500);

        // One row after two calls shows the second call updated the first call's row; its null
        // partial amount ends up as 0.00.
        Assert.Equal("1|2026-12-01 18:00:00|0|0.00|500.00", FleetDatabase.Scalar("SELECT CONCAT_WS('|', COUNT(*), MAX(TripEndDate), MAX(IsPartialAmt), MAX(PartialAmt), MAX(TotalAmt)) FROM DriverBatta WHERE IButtonId = 19001"));
    }

    [Fact]
    public void ADriverAssignmentIsFoundByDriverByVehicleAndByPeriod()
    {
        // Adds vehicle 19001 for driver 19001 beside the seeded assignment of vehicle 19002; the
        // new row is the one later read back with IsSecondDriver set.
        ConfigurationFacade.SaveDriverAssignment(19001, 19001, new DateTime(2026, 12, 10), new DateTime(2026, 12, 12), new TimeSpan(20, 0, 0),
            new TimeSpan(4, 0, 0), 1, new DateTime(2026, 12, 9), 5, 30, 19001, null, true);

        DataTable ofDriver = ConfigurationFacade.GetDriverAssignmentDetails(19001, null, From, To, 19001, 5, 30).Tables[0];
        Assert.Equal(new[] { 19002L, 19001L }, ofDriver.Rows.Cast<DataRow>().Select(row => Convert.ToInt64(row["BoxId"])));
        Assert.Equal(true, ofDriver.Rows[1]["IsSecondDriver"]);
        // Filtering by vehicle 19001 with no dates finds only the new assignment.
        Assert.Single(ConfigurationFacade.GetDriverAssignmentDetails(null, 19001, null, null, 19001, null, null).Tables[0].Rows);
        // A window whose end lies an hour before its start matches no assignment.
        Assert.Empty(ConfigurationFacade.GetDriverAssignmentDetails(19001, null, From, From.AddHours(-1), 19001, null, null).Tables[0].Rows);

        // With the flag true the schedules are looked up by driver and both assignments count;
        // with false they are looked up by vehicle 19001, whose single schedule names the seeded
        // driver.
        Assert.Equal(2, ConfigurationFacade.GetDriverOrVehicleSchedules(19001, null, 19001, From, To, true, 19001, null, null).Tables[0].Rows.Count);
        Assert.Equal("Ravi", ConfigurationFacade.GetDriverOrVehicleSchedules(null, 19001, 19001, From, To, false, 19001, null, null).Tables[0].Rows.Cast<DataRow>().Single()["DriverName"]);
    }

    [Fact]
    public void AVehicleScheduleIsSavedShownInTheGridAndChanged()
    {
        // A null schedule id inserts; the new row is then found in the grid by the box id passed
        // as a string, with its landmark name joined in.
        ConfigurationFacade.SaveModelScheduleAssignment(19002, new DateTime(2026, 12, 14), new DateTime(2026, 12, 20), new TimeSpan(7, 30, 0),
            new TimeSpan(0, 15, 0), 1, new DateTime(2026, 12, 13), 5, 30, 19001, 19001, null, 19001);
        DataRow saved = ConfigurationFacade.GetModelScheduleForGrid("19002", null, null, null, null, null, null, null, null, null, 19001, null, 19001).Rows.Cast<DataRow>().Single();
        Assert.Equal("Cold Store", saved["LandmarkName"]);
        int id = Convert.ToInt32(saved["ScheduleId"]);

        // Passing the id read from the grid updates that schedule instead of adding one, which the
        // Single below relies on.
        ConfigurationFacade.SaveModelScheduleAssignment(19002, new DateTime(2026, 12, 14), new DateTime(2026, 12, 21), new TimeSpan(8, 0, 0),
            null, 1, new DateTime(2026, 12, 13), null, null, null, 19001, id, null);
        DataRow changed = ConfigurationFacade.GetModelAssignmentDetails(19002, From, To, 19001, null, null).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(new TimeSpan(8, 0, 0), changed["FromTime"]);
        Assert.Equal(new DateTime(2026, 12, 21), changed["ToDate"]);
        // No schedule has the next id, so filtering by it returns an empty grid.
        Assert.Empty(ConfigurationFacade.GetModelScheduleForGrid(null, null, null, null, null, null, null, null, null, null, 19001, id + 1, null).Rows);
    }

    [Fact]
    public void DriverGroupsAreSavedRenamedAndDeletedBesideTheShifts()
    {
        // The first flag chooses delete; with it false a null id inserts the group and a given id
        // renames it.
        ConfigurationFacade.SaveUpdateAndDeleteDriverGroup(false, null, "Day drivers", "8 to 4", 1, 19001);
        // Table 0 holds the organisation's shifts and table 1 its driver groups; the new group is
        // picked out by name because other groups share the table.
        DataSet details = ConfigurationFacade.GetDriverShiftAndGroupDetails(19001, null, null);
        Assert.Equal("Day", details.Tables[0].Rows.Cast<DataRow>().Single()["ShiftName"]);
        long id = Convert.ToInt64(details.Tables[1].Rows.Cast<DataRow>().Single(row => row["GroupName"].Equals("Day drivers"))["DriverGroupId"]);

        ConfigurationFacade.SaveUpdateAndDeleteDriverGroup(false, id, "Early drivers", "6 to 2", 1, 19001);
        Assert.Equal("Early drivers", ConfigurationFacade.GetDriverShiftAndGroupDetails(19001, 19001, id).Tables[1].Rows[0]["GroupName"]);
        ConfigurationFacade.SaveUpdateAndDeleteDriverGroup(true, id, null, null, 1, 19001);
        // After the delete, filtering by the group id yields no group rows.
        Assert.Empty(ConfigurationFacade.GetDriverShiftAndGroupDetails(19001, 19001, id).Tables[1].Rows);
    }
}
