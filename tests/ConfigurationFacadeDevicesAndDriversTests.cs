/*
 * Exercises ConfigurationFacade's box sensor, authentication user, device, severity template,
 * driver, route, message and employee calls against the rows of organisation 21000. Tests write
 * through the facade and check the effect through its DataSet reads or through SqlDataReader
 * results read inside using blocks. Other checks query tables directly with FleetDatabase.Scalar.
 * Row picks one row by a numeric id column, and AuthUser builds the field dictionary the
 * authentication calls take.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

// ConfigurationFacade.DevicesAndDrivers.cs and ConfigurationFacade.DriverImportAndRoutes.cs against the stand-in, on the rows of
// organisation 21000 (db/seed.sql, "Rows for ConfigurationFacade.DevicesAndDrivers.cs and ConfigurationFacade.DriverImportAndRoutes.cs").
[Collection("Database")]
public class ConfigurationFacadeDevicesAndDriversTests
{
    /// <summary>
    /// Each id goes through Convert.ToInt64, so int and long columns compare alike. Single fails on
    /// zero or several matches.
    /// </summary>
    private static DataRow Row(DataTable table, string column, long id)
    {
        return table.Rows.Cast<DataRow>().Single(row => Convert.ToInt64(row[column]) == id);
    }

    /// <summary>
    /// Password and last name carry surrounding spaces, so later reads show whether saving trims
    /// them.
    /// </summary>
    private static Dictionary<string, string> AuthUser(string userName, string mobile)
    {
        return new Dictionary<string, string> {
            { "UserName", userName }, { "Password", " Start@21 " }, { "Firstname", "Tom" }, { "LastName", "Kerr " },
            { "Email", "tom@harbour.example" }, { "PhoneNo", "0421001" }, { "MobileNo", mobile }, { "DisplayName", "Tom K" } };
    }

    [Fact]
    public void ABoxSensorGetsTheSeverityItIsGivenAndTheOtherSensorKeepsItsOwn()
    {
        // The sensor id " 1 " is padded with spaces and still selects sensor 1, which then shows
        // severity 4 as Shutdown while sensor 2 keeps Warning.
        ConfigurationFacade.Update_BoxsensorsCFG(new Dictionary<string, string> { { "VehicleId", "21001" }, { "SensorId", " 1 " }, { "SeverityID", "4" } });

        DataSet sensors = ConfigurationFacade.GetSensorDetails(21001L);
        Assert.Equal("Shutdown", Row(sensors.Tables[0], "SensorId", 1)["SeverityName"]);
        Assert.Equal("Warning", Row(sensors.Tables[0], "SensorId", 2)["SeverityName"]);
        Assert.Equal(4, sensors.Tables[1].Rows.Count);
    }

    [Fact]
    public void AnAuthenticationUserIsAddedChangedListedAndReadAndLoginDetailsComeBySession()
    {
        ConfigurationFacade.Insert_userAuthendication(AuthUser("tom21", "0501000022"));
        long userId = Convert.ToInt64(ConfigurationFacade.GetAllUserAuthendicationdetails().Tables[0].Select("UserName = 'tom21'").Single()["UserId"]);
        // The stored password is "Start@21", without the spaces AuthUser gave it.
        Assert.Equal("Start@21", FleetDatabase.Scalar("SELECT Password FROM UserAuthentications WHERE UserName = 'tom21'"));

        Dictionary<string, string> changed = AuthUser("tom21", "0501000023");
        changed["UserId"] = userId.ToString();
        ConfigurationFacade.Update_userAuthendication(changed);
        // The old password given must match the stored one; a wrong one is refused, as the next
        // test shows.
        ConfigurationFacade.UpdateUserPassword(new Dictionary<string, string> { { "UserId", userId.ToString() }, { "Password", "Next@21" }, { "OldPassword", "Start@21" } });
        // The using block disposes the reader, and Read must return true before any column is
        // read.
        using (SqlDataReader reader = ConfigurationFacade.GetUserAuthenidicationdetail(userId))
        {
            Assert.True(reader.Read());
            Assert.Equal("0501000023", reader["MobileNo"]);
            // "Kerr " was saved, and the trailing space is gone.
            Assert.Equal("Kerr", reader["LastName"]);
        }
        Assert.Equal("Next@21", FleetDatabase.Scalar("SELECT Password FROM UserAuthentications WHERE UserName = 'tom21'"));

        using (SqlDataReader reader = ConfigurationFacade.CheckMobileNo(21000))
        {
            Assert.True(reader.Read());
            Assert.Equal("0509990021", reader["MobileNo"]);
        }
        // The login details are found by session id alone.
        Assert.Equal("dispatch21", ConfigurationFacade.GetLoginUserDetails("session-i21").Tables[0].Rows[0]["UserName"]);
    }

    [Fact]
    public void AWrongOldPasswordIsRefusedAndAUserWithoutMobileSaysSo()
    {
        // A wrong old password surfaces as a SqlException mentioning the old password, and the
        // stored password stays unchanged.
        SqlException error = Assert.Throws<SqlException>(() => ConfigurationFacade.UpdateUserPassword(
            new Dictionary<string, string> { { "UserId", "21001" }, { "Password", "Other@21" }, { "OldPassword", "wrong" } }));
        Assert.Contains("old password", error.Message);
        Assert.Equal("Secret@21", FleetDatabase.Scalar("SELECT Password FROM UserAuthentications WHERE UserId = 21001"));

        using (SqlDataReader reader = ConfigurationFacade.CheckMobileNo(21001))
        {
            Assert.True(reader.Read());
            // A user without a mobile number still gets a row, with IsMobileNoExists 0.
            Assert.Equal(0, Convert.ToInt32(reader["IsMobileNoExists"]));
        }
    }

    [Fact]
    public void ADeviceIsSavedWithItsSettingsSensorsAndOutputsAndTemplatesAreKept()
    {
        DataSet settings = ConfigurationFacade.GetDeviceSettings();
        // The settings call returns eight tables; table 2 holds communication modes and table 7
        // firmware categories.
        Assert.Equal(8, settings.Tables.Count);
        Assert.Equal("GPRS", Row(settings.Tables[2], "CommModeId", 21001)["CommModeName"]);
        Assert.Equal("Tracker firmware", Row(settings.Tables[7], "FwCategoryID", 21001)["FwCategotyName"]);
        Assert.Equal("FW=TK-2.2;PORT=9000", ConfigurationFacade.GetFirmwareVersions(21001).Tables[0].Select("FwName = 'TK 2.2'").Single()["Paraminfo"]);
        // All three seeded sensor ids, 21001 to 21003, must be listed.
        Assert.Equal(3, ConfigurationFacade.GetAllDeviceSensorsOutputs().Tables[0].Select("SensorId >= 21001 AND SensorId <= 21003").Length);

        // GenerateBoxId returns a DataTable, not a DataSet; its first row holds the id used for
        // the new device.
        int boxId = Convert.ToInt32(ConfigurationFacade.GenerateBoxId().Rows[0]["BoxId"]);
        // The sensor list "21001, 21003" has a space after the comma; the read below still finds
        // both sensors, Door and Panic button.
        ConfigurationFacade.SaveDeviceDetails("Insert", boxId, 21001, 21001, 21002, "21001, 21003", "21002");
        // The update changes the device's communication mode, which the read below shows as SMS.
        ConfigurationFacade.UpdateDeviceDetails(boxId, 21002);
        DataSet device = ConfigurationFacade.GetDeviceSensorsOutputs(boxId);
        Assert.Equal("TK 2.2", device.Tables[0].Rows[0]["FwName"]);
        Assert.Equal("SMS", device.Tables[0].Rows[0]["CommModeName"]);
        Assert.Equal(new[] { "Door", "Panic button" }, device.Tables[1].Rows.Cast<DataRow>().Select(r => (string)r["SensorName"]));
        Assert.Equal("Immobiliser", device.Tables[2].Rows[0]["OutputName"]);
        // Once the device is saved, the next generated id is one above the saved box.
        Assert.Equal(boxId + 1L, Convert.ToInt64(ConfigurationFacade.GenerateBoxId().Rows[0]["BoxId"]));

        // Table 0 of GetSeverityTemplate lists templates and table 1 the sensors of the template
        // asked for; with null it is read only for the list.
        ConfigurationFacade.SaveSeverityTemplate("Van template 21", "21003", "21001,21002");
        DataSet templates = ConfigurationFacade.GetSeverityTemplate(null);
        int templateId = Convert.ToInt32(templates.Tables[0].Select("SeverityTemplateName = 'Van template 21'").Single()["SeverityTemplateId"]);
        Assert.Equal("Panic button", ConfigurationFacade.GetSeverityTemplate(templateId).Tables[1].Rows.Cast<DataRow>().Single()["SensorName"]);
        // With a null id, any template of that name counts as a duplicate; with the template's own
        // id it does not.
        Assert.True(ConfigurationFacade.CheckDuplicateTemplate(null, "Van template 21"));
        Assert.False(ConfigurationFacade.CheckDuplicateTemplate(templateId, "Van template 21"));
        ConfigurationFacade.DeleteTemplate(templateId);
        Assert.Equal(0, ConfigurationFacade.GetSeverityTemplate(templateId).Tables[0].Rows.Count);

        // Two devices are asked for and two rows come back; the second carries fleet 21000, and
        // the first already has two sensors.
        DataTable bulk = ConfigurationFacade.SaveBulkDeviceDetails(2, 21001, 21001, 21001, 21001, 21001, 21001, 21000, 21000, 1).Tables[0];
        Assert.Equal(2, bulk.Rows.Count);
        long first = Convert.ToInt64(bulk.Rows[0]["BoxId"]);
        Assert.Equal(21000L, Convert.ToInt64(bulk.Rows[1]["FleetId"]));
        Assert.Equal(2, ConfigurationFacade.GetDeviceSensorsOutputs((int)first).Tables[1].Rows.Count);
    }

    [Fact]
    public void DriversTheirGroupsTripsRatingsAndAssignmentsAreReadAndChanged()
    {
        // Asked with 21000 as second argument, the call returns driver 21001 as Omar Said. With 0
        // there, its first row carries the Day shift group name.
        Assert.Equal("Omar Said", Row(ConfigurationFacade.GetDriverDetails(21001, 21000, 21000).Tables[0], "DriverId", 21001)["DriverName"]);
        Assert.Equal("Day shift", ConfigurationFacade.GetDriverDetails(21001, 0, 21000).Tables[0].Rows[0]["DriverGroupName"]);
        Assert.Equal(2, ConfigurationFacade.GetDriver(null, 21000, "21000").Tables[0].Select("DriverId IN (21001, 21002)").Length);
        Assert.Equal("Rollover", ConfigurationFacade.GetAccidentDefinedDetails(21002, 21000, 21000).Tables[0].Rows[0]["TypeName"]);
        Assert.False(ConfigurationFacade.CheckDuplicateIncentiveInfo(null, "Van", 21000, "Long haul"));

        // Assigning two drivers and then unassigning one leaves Lina Haddad alone in the assigned
        // table, with Yusuf Old among the unassigned.
        ConfigurationFacade.AssignOrUnAssignDriverGroup(21002, 21000, true, "21002,21003", 21000);
        ConfigurationFacade.AssignOrUnAssignDriverGroup(21002, 21000, false, "21003", 21000);
        DataSet night = ConfigurationFacade.GetDriverGroupAssignments(21002, 21000, "21000");
        Assert.Equal("Lina Haddad", night.Tables[0].Rows.Cast<DataRow>().Single()["DriverName"]);
        Assert.Single(night.Tables[1].Select("DriverName = 'Yusuf Old'"));
        Assert.Empty(night.Tables[1].Select("DriverName = 'Lina Haddad'"));

        // The period 1 to 2 December holds exactly one batta row, a trip starting at 10:00 with
        // total 200.
        DataRow batta = ConfigurationFacade.GetDriverBattaDetails(21001, new DateTime(2026, 12, 1), new DateTime(2026, 12, 2), 21000, 4, 0).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), batta["TripStartDate"]);
        Assert.Equal(200m, batta["TotalAmt"]);
        // With a null driver, the wider call over 1 to 3 December still returns only driver 21002.
        Assert.Equal(21002L, Convert.ToInt64(ConfigurationFacade.GetDriverBattaDetails1(null, new DateTime(2026, 12, 1), new DateTime(2026, 12, 3), 0, 0, 0, false, "21000").Tables[0].Rows.Cast<DataRow>().Single()["DriverId"]));
        Assert.Equal(480m, ConfigurationFacade.GetDriverTripSheet(21001, 21000, 0, 0).Tables[0].Rows[0]["IncentiveAmount"]);
        Assert.Equal(320m, ConfigurationFacade.GetDriverTripSheet1(21001, 21000, 0, 0, new DateTime(2026, 12, 31), new DateTime(2026, 11, 1), false).Tables[0].Rows[0]["Distance"]);

        // Rating 7 for message type 4 comes back both on the type's row and as the single row's
        // rating points.
        ConfigurationFacade.SaveDriverRating(21000, null, 4, 7);
        DataSet rating = ConfigurationFacade.GetDriverRatingDetails(21000, 21001, null, 21000);
        Assert.Equal(7, Convert.ToInt32(Row(rating.Tables[0], "MsgInTypeId", 4)["Rating"]));
        Assert.Equal(7, Convert.ToInt32(rating.Tables[1].Rows.Cast<DataRow>().Single()["RatingPoints"]));

        // true and false select the driver assignment and the vehicle schedule with id 21001; the
        // scalar adds both counts and must be zero.
        ConfigurationFacade.DeleteDriverAssignment(21001, true);
        ConfigurationFacade.DeleteDriverAssignment(21001, false);
        Assert.Equal(0L, Convert.ToInt64(FleetDatabase.Scalar("SELECT (SELECT COUNT(*) FROM DriverAssignments WHERE AssignmentId = 21001) + (SELECT COUNT(*) FROM VehicleSchedules WHERE ScheduleId = 21001)")));
    }

    [Fact]
    public void DuplicateChecksFindTheOtherRowButNotTheRowItself()
    {
        // A match on either name or licence counts: Omar with a new licence and a new name with
        // L-21002 are duplicates, while driver 21001 with its own details is not.
        Assert.True(ConfigurationFacade.CheckDuplicateDriverInfo(null, "Omar", "L-99999", 21000));
        Assert.True(ConfigurationFacade.CheckDuplicateDriverInfo(null, "Someone", "L-21002", 21000));
        Assert.False(ConfigurationFacade.CheckDuplicateDriverInfo(21001, "Omar", "L-21001", 21000));
        Assert.True(ConfigurationFacade.CheckDuplicateIncentiveInfo(null, "Truck", 21000, "Long haul"));
        Assert.True(ConfigurationFacade.CheckDuplicateDriverGroup(null, "Day shift", 21000));
        Assert.False(ConfigurationFacade.CheckDuplicateDriverGroup(21001, "Day shift", 21000));
        // Group names are checked within one organisation, so Day shift under organisation 1 is
        // free.
        Assert.False(ConfigurationFacade.CheckDuplicateDriverGroup(null, "Day shift", 1));
        Assert.True(ConfigurationFacade.CheckDuplicateRoute(null, "Harbour to Airport", 21000));
        Assert.False(ConfigurationFacade.CheckDuplicateRoute(21001, "Harbour to Airport", 21000));
        Assert.True(ConfigurationFacade.CheckDuplicateTemplate(null, "Standard truck"));
    }

    [Fact]
    public void APeriodWithoutTripsOrMessagesGivesEmptyTables()
    {
        // Nothing falls in January 2025, so the batta read and both message tables have zero rows.
        Assert.Equal(0, ConfigurationFacade.GetDriverBattaDetails(21001, new DateTime(2025, 1, 1), new DateTime(2025, 1, 2), 21000, 0, 0).Tables[0].Rows.Count);
        DataSet messages = ConfigurationFacade.GetOrganizationMSGDetails(new DateTime(2025, 1, 1), new DateTime(2025, 1, 2), 21000, null, null, null, null, null, 21000);
        Assert.Equal(new[] { 0, 0 }, messages.Tables.Cast<DataTable>().Select(t => t.Rows.Count));
    }

    [Fact]
    public void ImportedDriversReplaceTheirNamesakesInTheDriverMaster()
    {
        DataTable drivers = new DataTable();
        // The columns are typed, ids as long and names and licences as string.
        drivers.Columns.Add("IButtonId", typeof(long));
        drivers.Columns.Add("OrganizationId", typeof(long));
        drivers.Columns.Add("DriverName", typeof(string));
        drivers.Columns.Add("LicenseNo", typeof(string));
        drivers.Rows.Add(21011L, 21000L, "Hamid Import", "L-21011");
        drivers.Rows.Add(21012L, 21000L, "Karim New", "L-21012");

        // Afterwards Karim New's driver id equals the IButtonId he was imported with, 21012.
        ConfigurationFacade.InsertInto_AI_Tbl_DriverMaster(drivers, "21000");

        DataTable listed = ConfigurationFacade.GetDriverDetails(null, 21000, 21000).Tables[0];
        Assert.Equal("L-21011", listed.Select("DriverName = 'Hamid Import'").Single()["LicenseNo"]);
        Assert.Equal(21012L, Convert.ToInt64(listed.Select("DriverName = 'Karim New'").Single()["DriverId"]));

        // An extra column makes the import throw, and Karim New is still listed once, so the
        // failed run adds no row.
        drivers.Columns.Add("Motto");
        Assert.ThrowsAny<Exception>(() => ConfigurationFacade.InsertInto_AI_Tbl_DriverMaster(drivers, "21000"));
        Assert.Single(ConfigurationFacade.GetDriverDetails(null, 21000, 21000).Tables[0].Select("DriverName = 'Karim New'"));
    }

    [Fact]
    public void DeletingAVehicleKeepsTheOrganisationAndDeletingTheOrganisationTakesItsRows()
    {
        // Given a vehicle id, only that vehicle is removed: 21003 is gone and 21001 stays.
        ConfigurationFacade.DeleteOrgorVehicle(21000, 21003, "");
        Assert.Equal(0L, Convert.ToInt64(FleetDatabase.Scalar("SELECT COUNT(*) FROM Vehicles WHERE BoxId = 21003")));
        Assert.Equal(1L, Convert.ToInt64(FleetDatabase.Scalar("SELECT COUNT(*) FROM Vehicles WHERE BoxId = 21001")));

        // Given a null vehicle, the whole organisation 21900 goes, with its vehicle and user rows,
        // which the summed count shows.
        ConfigurationFacade.DeleteOrgorVehicle(21900, null, "");
        Assert.Equal(0L, Convert.ToInt64(FleetDatabase.Scalar("SELECT (SELECT COUNT(*) FROM Organizations WHERE OrganizationId = 21900) + (SELECT COUNT(*) FROM Vehicles WHERE BoxId = 21900) + (SELECT COUNT(*) FROM Users WHERE UserId = 21900)")));
    }

    [Fact]
    public void MessagesRoutesSchedulesAndEmployeesAreReadAndChanged()
    {
        // This longer overload is narrowed to one box and mobile number; table 0 is empty and
        // table 1 holds one acknowledgement.
        DataSet messages = ConfigurationFacade.GetOrganizationMSGDetails(new DateTime(2026, 12, 3), new DateTime(2026, 12, 4), 21000, 21000, 21001, null, null, "0501110021", 21000, null, true, null, true);
        Assert.Equal(0, messages.Tables[0].Rows.Count);
        Assert.Equal("Position sent", messages.Tables[1].Rows.Cast<DataRow>().Single()["AckText"]);

        // The comma lists are parallel, one entry per stop, so the second stop takes each list's
        // second entry and its TravelDistance is "7.5". The last argument marks the route
        // circular.
        ConfigurationFacade.AddEditDeleteRouteDetails(false, null, "Port loop 21", "Round", "21001,21002", "1,2", 21000,
            "10,20", "600,1200", "11,21", "5.5,7.5", "5.5,13", "12,22", "5,5", "2,2", true);
        DataTable routes = ConfigurationFacade.GetRouteDetails(null, 21000, 21000).Tables[0];
        long route = Convert.ToInt64(routes.Select("RouteName = 'Port loop 21'").Single()["RouteId"]);
        DataTable stops = ConfigurationFacade.GetRouteDetails(null, 21000, 21000).Tables[1];
        Assert.Equal("7.5", stops.Select("RouteId = " + route + " AND SeqNo = 2").Single()["TravelDistance"]);
        Assert.Equal(true, routes.Select("RouteId = " + route).Single()["IsCircularTrip"]);

        // With true the call lists driver schedules; route 21001 has two in the 5 to 6 December
        // window.
        DataTable drivers = ConfigurationFacade.GetRouteDriverOrVehicleSchedules(null, new DateTime(2026, 12, 5), new DateTime(2026, 12, 6), 21000, true, 0, 0).Tables[0];
        Assert.Equal(2, drivers.Select("RouteId = 21001").Length);
        // Deleting schedule 21002 leaves Omar Said as the route's only listed driver.
        ConfigurationFacade.DeleteRouteDriverOrVehicleSchedules(21001, true, 21002);
        Assert.Equal("Omar Said", ConfigurationFacade.GetRouteDriverOrVehicleSchedules(null, new DateTime(2026, 12, 5), new DateTime(2026, 12, 6), 21000, true, 0, 0).Tables[0].Select("RouteId = 21001").Single()["DriverName"]);

        // The check joins Localities, so the employee's locality id must resolve to Dock Area, the
        // locality name passed near the end.
        ConfigurationFacade.UpdateEmployee(21001, null, "Nadia", "Rahim", new DateTime(1990, 5, 1), false, "0503000021", "", "Dock Road 2", 21001, 25.1, 55.2,
            new DateTime(2026, 1, 10), true, null, null, null, "nadia@harbour.example", null, "Sami", "", "", "", "Brother", "", "0503000022", "",
            "Nadia R", "nadia21", "Nadia@21", 21000, "C-12", "212", "Block B", new DateTime(2026, 12, 5), 21000, null, 0, null, "Dock Area", 25.1, 55.2, "E-21001");
        Assert.Equal("Rahim|Dock Area|E-21001", FleetDatabase.Scalar("SELECT CONCAT(e.LastName, '|', l.LocalityName, '|', e.EmployeeCode) FROM Employees e JOIN Localities l ON l.LocalityId = e.LocalityId WHERE e.EmployeeId = 21001"));
    }
}
