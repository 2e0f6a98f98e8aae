/*
 * Drives the employee, login, route, zone and vendor assignment calls of ConfigurationFacade for
 * branch 22000 and checks each change through the facade's own readers. Employees are observed
 * mostly through ShiftEmployee, the pickup list of one shift day, so a change shows only while the
 * employee is on that list. SaveEmployee inserts and then finds the new id by user name, because
 * the later update and delete calls need it. The login test changes a shared password and restores
 * it in a finally block so the seeded login keeps working.
 */
using System;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

/// <summary>Employees, logins, routes, zones and vendor assignments of branch 22000 (db/seed.sql).</summary>
[Collection("Database")]
public class ConfigurationFacadeEmployeesAndRoutesTests
{
    private const long Branch = 22000;
    /// <summary>
    /// The shift day that the pickup list and the first route optimisation lookup use.
    /// </summary>
    private static readonly DateTime Day = new DateTime(2026, 12, 17);

    /// <summary>
    /// Returns the employee's row from the branch's pickup list for Day, optionally narrowed to one
    /// locality, or null when the employee is not on it; SingleOrDefault throws if the id appears
    /// twice.
    /// </summary>
    private static DataRow ShiftEmployee(long employeeId, string locality = null)
    {
        return ConfigurationFacade.GetShiftEmployees(null, null, Day, locality, null, null, "Pickup", Branch)
            .Tables[0].Rows.Cast<DataRow>().SingleOrDefault(row => Convert.ToInt64(row["EmployeeId"]) == employeeId);
    }

    /// <summary>
    /// A null first argument inserts; the new employee's id is then read back by looking its user
    /// name up with CheckBulkEmployees.
    /// </summary>
    private static long SaveEmployee(string userName, double? latitude, double? longitude, string localityName)
    {
        ConfigurationFacade.SaveEmployee(null, 1, "Kiran", "Shah", null, false, "9800022010", "", "Saket block A", null,
            latitude, longitude, new DateTime(2026, 12, 1), true, 0, 0, 22001, "kiran@example.com", 22001, "", "", "", "",
            "", "", "", "", "Kiran", userName, "Kiran@22", 1, "A-1", "101", "Tower A", DateTime.Now, 22001, null, 22001,
            null, localityName, 28.5101, 77.2201, "E" + userName);
        return Convert.ToInt64(ConfigurationFacade.CheckBulkEmployees(userName, Branch).Tables[0].Rows[0]["EmployeeId"]);
    }

    [Fact]
    public void AnEmployeeIsSavedUpdatedGivenALocalityFoundAsDuplicateAndDeleted()
    {
        long id = SaveEmployee("kiran22", 28.5240, 77.2060, null);
        // Saved without a locality name, the employee's shift row has no locality yet.
        Assert.Equal(DBNull.Value, ShiftEmployee(id)["LocalityName"]);

        // FindLocality runs for the whole branch before the profile update; after both calls the
        // shift row carries a locality name along with the new contact details.
        ConfigurationFacade.FindLocality(Branch);
        ConfigurationFacade.UpdateEmployeeProfile("9811122010", "Kiki", "", "Saket block B", "A-2", "102", "Tower A",
            "", id, 28.5240, 77.2060, "Kiran", "Shah", false);
        DataRow saved = ShiftEmployee(id);
        Assert.Equal("Saket", saved["LocalityName"]);
        Assert.Equal("9811122010", saved["MobileNumber"]);
        Assert.Equal("Kiki", saved["DisplayName"]);
        Assert.Equal("09:00", saved["TripTime"]);

        // CheckEmpDuplicates returns false while another employee of the branch holds the user
        // name and true once it is free, as the check after the delete shows.
        Assert.False(ConfigurationFacade.CheckEmpDuplicates(null, "kiran22", Branch));
        // Only known names come back, in this order rather than the order given; the unknown name
        // is dropped.
        Assert.Equal(new[] { "kiran22", "ravi22" }, ConfigurationFacade.CheckBulkEmployees("ravi22,nobody22,kiran22", Branch)
            .Tables[0].Rows.Cast<DataRow>().Select(row => (string)row["UserName"]));
        ConfigurationFacade.DeleteEmployee(id);
        Assert.True(ConfigurationFacade.CheckEmpDuplicates(null, "kiran22", Branch));
        // The deleted employee also leaves the pickup list.
        Assert.Null(ShiftEmployee(id));
    }

    [Fact]
    public void AnEmployeeWithoutCoordinatesGetsThemAndANewLocality()
    {
        // The "Get" action lists the branch's employees that lack coordinates; the save below uses
        // the "Save" action instead.
        Func<DataTable> missing = () => ConfigurationFacade.GetEmployeesWithOutLatLong(null, Branch, "Get", null, null, null,
            null, null, null, null, null).Tables[0];
        Assert.Contains(missing().Rows.Cast<DataRow>(), row => Convert.ToInt64(row["EmployeeId"]) == 22003);

        // Sets an address with its coordinates, then a locality name with its own coordinates, for
        // employee 22003, whose id is passed as a string.
        ConfigurationFacade.SaveEmployeesWithOutLatLong(null, Branch, "Save", "Hauz Khas village", 28.5530, 77.1940, null,
            "Hauz Khas Village", 28.5535, 77.1945, "22003");

        Assert.DoesNotContain(missing().Rows.Cast<DataRow>(), row => Convert.ToInt64(row["EmployeeId"]) == 22003);
        DataRow anita = ShiftEmployee(22003, "Hauz Khas Village");
        // The expected 28.553 is the first coordinate pair, not the locality's 28.5535, so the
        // employee keeps the address coordinates; six decimals tell the two apart.
        Assert.Equal(28.553, Convert.ToDouble(anita["Latitude"]), 6);
        Assert.Equal("Hauz Khas village", anita["Address"]);
    }

    [Fact]
    public void TheSessionsUserComesBackAndAChangedPasswordLogsIn()
    {
        // A session key resolves to its user and that user's organisation.
        DataRow user = ConfigurationFacade.GetLoginDetails("session-22").Rows[0];
        Assert.Equal("transport22", user["UserName"]);
        Assert.Equal(Branch, Convert.ToInt64(user["OrgId"]));

        // The finally block restores the seeded password even when an assertion fails, so later
        // tests can still log in.
        ConfigurationFacade.ChangePassword("transport22", "Changed@22", 0);
        try
        {
            // The old password returns no rows once it has been changed.
            Assert.Equal(0, ConfigurationFacade.GetAuthenticatedUser("transport22", "Desk@22", "127.0.0.1").Tables[0].Rows.Count);
            Assert.Equal(1, ConfigurationFacade.GetAuthenticatedUser("transport22", "Changed@22", "127.0.0.1").Tables[0].Rows.Count);
        }
        finally
        {
            ConfigurationFacade.ChangePassword("transport22", "Desk@22", 0);
        }
        // An unknown session key gives an empty table, not an exception.
        Assert.Equal(0, ConfigurationFacade.GetLoginDetails("no-such-session").Rows.Count);
    }

    [Fact]
    public void ARouteIsSavedCheckedUpdatedZonedAndMovedBetweenVendors()
    {
        ConfigurationFacade.SaveAndUpdateRouteDetails(null, "R9 Test", "Test loop", "for tests", null, Branch);
        // As with employees, the check is false while another route holds the name and true when
        // made against the route's own id.
        Assert.False(ConfigurationFacade.CheckDuplicateRouteInfo(null, "R9 Test", Branch));
        // The casts pick the nullable overload of GetRouteDetails; the new route is then found by
        // name with DataTable.Select.
        long id = Convert.ToInt64(ConfigurationFacade.GetRouteDetails((long?)null, (long?)Branch, (long?)1).Tables[0]
            .Select("RouteName = 'R9 Test'")[0]["RouteId"]);
        Assert.True(ConfigurationFacade.CheckDuplicateRouteInfo(id, "R9 Test", Branch));

        ConfigurationFacade.SaveAndUpdateRouteDetails(id, "R9 Test", "Test loop 2", "changed", null, Branch);
        Assert.Equal("Test loop 2", ConfigurationFacade.GetRouteDetails((long?)id, (long?)Branch, (long?)1).Tables[0].Rows[0]["DisplayName"]);
        Assert.Equal("R1 North", ConfigurationFacade.GetRouteDetails((long?)22001, (long?)Branch, (long?)1).Tables[0].Rows[0]["RouteName"]);

        // Route ids go in as a comma-separated string; table 0 of the assignments lists routes
        // assigned to the vendor and table 1 the ones still free.
        ConfigurationFacade.AssignAndUnAssignRoutes(22009, id.ToString(), "Assign", Branch);
        DataSet assigned = ConfigurationFacade.GetRouteAssignments(22009, Branch);
        Assert.Equal(new[] { id }, assigned.Tables[0].Rows.Cast<DataRow>().Select(row => Convert.ToInt64(row["RouteId"])));
        Assert.DoesNotContain(assigned.Tables[1].Rows.Cast<DataRow>(), row => Convert.ToInt64(row["RouteId"]) == id);
        ConfigurationFacade.AssignAndUnAssignRoutes(22009, id.ToString(), "UnAssign", Branch);
        Assert.Contains(ConfigurationFacade.GetRouteAssignments(22009, Branch).Tables[1].Rows.Cast<DataRow>(),
            row => Convert.ToInt64(row["RouteId"]) == id);

        // Gives locality 22003 a zone whose name starts with "Zone ".
        ConfigurationFacade.SaveAndUpdateZoneDetails("22003", Branch);
        Assert.StartsWith("Zone ", (string)ConfigurationFacade.GetLocalityDetails(22003, Branch).Tables[0].Rows[0]["ZoneName"]);
    }

    [Fact]
    public void TheRouteOptimisationGroupsTheShiftsEmployeesByRoute()
    {
        // Drop trips between the two times on Day; the first row is the seeded employee 22002 on
        // route R1 North at 18:00.
        DataTable trips = ConfigurationFacade.GetRouteOptimization(new TimeSpan(9, 0, 0), new TimeSpan(18, 0, 0), Day, "Drop", Branch).Tables[0];

        DataRow ravi = trips.Rows[0];
        Assert.Equal(22002L, Convert.ToInt64(ravi["EmployeeId"]));
        Assert.Equal("R1 North", ravi["RouteName"]);
        Assert.Equal("18:00", ravi["TripTime"]);
        // On another day the pickup trips do not include employee 22003.
        Assert.DoesNotContain(ConfigurationFacade.GetRouteOptimization(new TimeSpan(9, 0, 0), null, new DateTime(2026, 12, 25), "Pickup", Branch)
            .Tables[0].Rows.Cast<DataRow>(), row => Convert.ToInt64(row["EmployeeId"]) == 22003);
    }

    [Fact]
    public void AVehicleMovesToAVendorAndBackAndIsDeleted()
    {
        // A null id inserts the vehicle, which is then found by name among the branch's vehicles.
        ConfigurationFacade.SaveAndUpdateVehicleInfo(null, "Car 29", "Car 29", 4, 22002, null, "Red", "DL01AB2229", null, null,
            "ENG22029", "CH22029", null, null, null, 0, Branch);
        long id = Convert.ToInt64(ConfigurationFacade.GetVehicleDetails(null, Branch).Tables[0].Select("VehicleName = 'Car 29'")[0]["VehicleId"]);

        ConfigurationFacade.AssignAndUnAssignVehicles(22009, id.ToString(), "Assign", Branch);
        Assert.Equal(new[] { id }, ConfigurationFacade.GetVehicleAssignments(22009, Branch).Tables[0].Rows.Cast<DataRow>()
            .Select(row => Convert.ToInt64(row["VehicleId"])));
        // Unassigning through vendor 22008 leaves vendor 22009's assignment in place; only the
        // call naming 22009 frees the vehicle.
        ConfigurationFacade.AssignAndUnAssignVehicles(22008, id.ToString(), "UnAssign", Branch);
        Assert.Equal(1, ConfigurationFacade.GetVehicleAssignments(22009, Branch).Tables[0].Rows.Count);
        ConfigurationFacade.AssignAndUnAssignVehicles(22009, id.ToString(), "UnAssign", Branch);
        DataSet after = ConfigurationFacade.GetVehicleAssignments(22009, Branch);
        Assert.Equal(0, after.Tables[0].Rows.Count);
        // Once freed, the vehicle is listed in table 1, the unassigned vehicles.
        Assert.Contains(after.Tables[1].Rows.Cast<DataRow>(), row => Convert.ToInt64(row["VehicleId"]) == id);

        ConfigurationFacade.DeleteVehicle(id);
        // A deleted vehicle is not returned even when asked for by its id.
        Assert.Equal(0, ConfigurationFacade.GetVehicleDetails(id, Branch).Tables[0].Rows.Count);
    }

    [Fact]
    public void AnEmployeeDuplicateIsAnotherEmployeeWithTheNameInTheSameBranch()
    {
        Assert.False(ConfigurationFacade.CheckEmpDuplicates(null, "ravi22", Branch));
        // Passing the employee's own id 22002 keeps its own name from counting as a duplicate, and
        // the same name in branch 1 is free as well.
        Assert.True(ConfigurationFacade.CheckEmpDuplicates(22002, "ravi22", Branch));
        Assert.True(ConfigurationFacade.CheckEmpDuplicates(null, "ravi22", 1));
        // A bulk check of only unknown names returns an empty table.
        Assert.Equal(0, ConfigurationFacade.CheckBulkEmployees("nobody22", Branch).Tables[0].Rows.Count);
    }
}
