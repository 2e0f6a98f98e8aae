/*
 * Tests the configuration facade calls for keys, templates, logins, fleets, routes, lookups and
 * the employee bulk load against the shared database. Many calls return results through out or ref
 * parameters, or as DataSets whose first table is read. Assignment calls are paired with listings
 * that take an assigned-or-unassigned flag, so each test checks both sides of a move.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ConfigurationFacadeFleetAndRouteAssignmentsTests
{
    private static long[] Ids(DataTable table, string column)
    {
        // Converts through Convert.ToInt64 so ids compare alike whatever numeric type the cell
        // holds. A DBNull cell would throw.
        return table.Rows.Cast<DataRow>().Select(row => Convert.ToInt64(row[column])).ToArray();
    }

    [Fact]
    public void KeysTemplatesAndLoginDetailsAreSavedAndReadBack()
    {
        // A key saved for a user name is then found by the duplicate-name check, which returns the
        // key id.
        ConfigurationFacade.AssignKeySettings("77024", "dispatcher24", 1);
        Assert.Equal("77024", ConfigurationFacade.ChkDuplicateUserName(null, "dispatcher24", 2).Tables[0].Rows[0]["IButtonId"]);

        // Template id 0 inserts a template, and a real id updates that template.
        ConfigurationFacade.SaveTemplate("Trip mail 24", "Trip <#id#>", 1, 0);
        DataRow saved = ConfigurationFacade.GetTemplate(2).Tables[0].Select("TemplateName = 'Trip mail 24'").Single();
        int templateId = Convert.ToInt32(saved["TemplateId"]);
        Assert.Equal("Trip <#id#>", ConfigurationFacade.GetTemplate(templateId, 2).Tables[0].Rows.Cast<DataRow>().Single()["Template"]);
        // The duplicate check on a name that is taken returns the template's own id.
        Assert.Equal(templateId, Convert.ToInt32(ConfigurationFacade.ChkDuplicateTemplnameName("Trip mail 24", 3).Tables[0].Rows[0]["TemplateId"]));

        ConfigurationFacade.SaveUserLoginDetails("session-24", "Mobile", "1");
        Assert.Equal("Mobile", FleetDatabase.Scalar("SELECT LoginType FROM UserLogins WHERE SessionId = 'session-24'"));
        // LoadLoginDetails fills the table through the ref argument, so the table starts as null.
        DataTable login = null;
        ConfigurationFacade.LoadLoginDetails("session-24", ref login);
        Assert.Equal("dispatcher24", login.Rows[0]["UserName"]);
        Assert.Equal("session-24", login.Rows[0]["SessionId"]);
        Assert.Equal(1L, Convert.ToInt64(login.Rows[0]["OrgId"]));
    }

    [Fact]
    public void VehiclesAndUsersMoveInAndOutOfAFleet()
    {
        ConfigurationFacade.AssignVehicles("24001", "1", "1", "1001");
        // With flag 1 the fleet listing returns its assigned vehicles, including 1001, which was
        // just added.
        Assert.Equal(new long[] { 24001, 24002, 1001 }, Ids(ConfigurationFacade.GetFleetVehicles("24001", "1", "1").Tables[0], "BoxId"));
        ConfigurationFacade.UnAssignedVehicle("24001", "1", "1001");
        // Flag 0 lists unassigned vehicles, where 1001 appears once it has been removed.
        Assert.Contains(1001L, Ids(ConfigurationFacade.GetFleetVehicles("24001", "1", "0").Tables[0], "BoxId"));

        ConfigurationFacade.AssignUsers("24001", "1", "1", "1,24001");
        Assert.Equal(new long[] { 1, 24001 }, Ids(ConfigurationFacade.GetFleetUsers("24001", "1", true, 1).Tables[0], "UserId"));
        ConfigurationFacade.UnAssignFleetUser("24001", "24001");
        // Only the removed user moves to the unassigned list, and user 1 stays in the fleet.
        Assert.Contains(24001L, Ids(ConfigurationFacade.GetFleetUsers("24001", "1", false, 1).Tables[0], "UserId"));
        Assert.DoesNotContain(1L, Ids(ConfigurationFacade.GetFleetUsers("24001", "1", false, 1).Tables[0], "UserId"));

        // Notification addresses go in as a one-column table named Email.
        DataTable notifications = new DataTable();
        notifications.Columns.Add("Email");
        notifications.Rows.Add("ops@demo.example");
        ConfigurationFacade.SaveFleet(null, "Night Fleet 24", "Night shift", true, false, true, 1, 1, new DateTime(2026, 12, 13), notifications, "500kW", "11kV", 2);
        DataSet fleets;
        // The fleet list comes back through the out parameter and is searched by fleet name.
        ConfigurationFacade.SelectAllFleets(0, 1, true, 24001, 1, out fleets);
        DataRow fleet = fleets.Tables[0].Select("FleetName = 'Night Fleet 24'").Single();
        Assert.True((bool)fleet["IsCritical"]);
        Assert.Equal("11kV", fleet["RatingOfHVREquip"]);
    }

    [Fact]
    public void TheLookupsOfFleetsVehiclesUsersAndPartnersListTheirRows()
    {
        DataSet titles;
        ConfigurationFacade.GetAllFleets(out titles);
        // The first table returned by this call holds title names.
        Assert.Contains("Mr", titles.Tables[0].Rows.Cast<DataRow>().Select(row => row["TitleName"]));
        Assert.Contains("Administrators", ConfigurationFacade.GetUserGroups("1").Tables[0].Rows.Cast<DataRow>().Select(row => row["UserGroupName"]));
        Assert.Contains("Demo Transport", ConfigurationFacade.GetOrganizations().Tables[0].Rows.Cast<DataRow>().Select(row => row["OrganizationName"]));
        // A partner id of "0" with both flags true lists a single partner. A partner id with both
        // flags false reads that partner.
        Assert.Equal("Track Resellers", ConfigurationFacade.GetPartnerInformation("0", true, true).Rows.Cast<DataRow>().Single()["PartnerName"]);
        Assert.Equal("Fix Garage", ConfigurationFacade.GetPartnerInformation("24002", false, false).Rows[0]["PartnerName"]);
        Assert.Equal(new long[] { 24001, 24002 }, Ids(ConfigurationFacade.LoadVehicleList("24001", "1").Tables[0], "BoxId"));

        DataSet vehicle;
        ConfigurationFacade.GetVehiclesInformation(24002, 1, 1, out vehicle);
        Assert.Equal("Bus 25", vehicle.Tables[0].Rows.Cast<DataRow>().Single()["VehicleDescription"]);
        Assert.Equal("School Buses", ConfigurationFacade.GetVehiclesInfo("24002", "1", "1", "24001").Tables[0].Rows.Cast<DataRow>().Single()["FleetName"]);
        Assert.Equal("Registration", ConfigurationFacade.GetUploadedVehicleDocs(24001).Tables[0].Rows[0]["DocumentName"]);
    }

    [Fact]
    public void RoutesAreAssignedAndHoldTheirVehiclesAndDriversForThePeriod()
    {
        DateTime from = new DateTime(2027, 1, 5, 6, 0, 0), to = new DateTime(2027, 1, 5, 9, 0, 0);
        DataSet free;
        // A first argument of 1 lists vehicles that are free for the period, and 0 later lists
        // free drivers.
        ConfigurationFacade.LoadUaAssignedFleetVehicle(1, 24001, from, to, 1, 1, out free);
        Assert.Contains(24002L, Ids(free.Tables[0], "BoxId"));

        // Assigns vehicle 24002 and driver 24001 daily for the three-hour window.
        ConfigurationFacade.AssignRouteForVehiclesDrivers("24001", from, to, "24002", "24001", "1", "Daily", "", "");
        ConfigurationFacade.LoadUaAssignedFleetVehicle(0, 24001, from, to, 1, 1, out free);
        Assert.DoesNotContain(24001L, Ids(free.Tables[0], "DriverId"));
        // The clash check returns the route that already holds the vehicle in that window.
        DataRow engaged = ConfigurationFacade.CheckVehicleEngagged("24002", from, to, "24002,1001", "1", "Daily", "", "").Rows.Cast<DataRow>().Single();
        Assert.Equal("Morning Route", engaged["RouteName"]);

        // The two assign calls take dates as DateTime and as strings. The expected start of the
        // third schedule shows that the string form is read month first.
        ConfigurationFacade.AssignRouteVehicle("24002", from.AddDays(1), to.AddDays(1), "Once", "1", "24001", "1", "", "", "24002");
        ConfigurationFacade.AssignRouteVehicles("24002", "01/07/2027 06:00:00", "01/07/2027 09:00:00", "Once", "1", "24001", "1", "24002");
        DataRow[] schedules = ConfigurationFacade.GetAssignedRoute("0", "1", true).Select("VehicleIDs = '24002'");
        // The schedules come back in the order the routes were saved.
        Assert.Equal(new[] { "Morning Route", "Evening Route", "Evening Route" }, schedules.Select(row => (string)row["RouteName"]));
        Assert.Equal("Driver One", schedules[0]["Drivers"]);
        Assert.Equal(new DateTime(2027, 1, 7, 6, 0, 0), schedules[2]["FromDateTime"]);
    }

    [Fact]
    public void TheErrorPageLogOutEndsTheLogin()
    {
        // Reads the seeded login's id and ends the login by passing that id as a string.
        ConfigurationFacade.ErrorPageLogOut(FleetDatabase.Scalar("SELECT LoginId FROM UserLogins WHERE SessionId = 'seed-session'").ToString());

        DataTable login = null;
        ConfigurationFacade.LoadLoginDetails("seed-session", ref login);
        Assert.Equal(0, login.Rows.Count);
    }

    [Fact]
    public void TheEmployeeBulkLoadWritesTheMappedColumns()
    {
        DataTable employees = new DataTable();
        // The load reads columns by position, so the table has 28 columns, named Column0 to
        // Column27.
        for (int i = 0; i < 28; i++)
            employees.Columns.Add("Column" + i);
        // The row is a code, a first name, 24 filler values v2 to v25, then "1" and "24001". The
        // check shows v25 landing in Remarks and 24001 in CreatedBy.
        employees.Rows.Add(new object[] { "E-24", "Ann" }.Concat(Enumerable.Range(2, 24).Select(i => (object)("v" + i))).Concat(new object[] { "1", "24001" }).ToArray());

        ConfigurationFacade.BulkLoad(employees);

        Assert.Equal("Ann|v25|1|1|24001", FleetDatabase.Scalar("SELECT CONCAT_WS('|', FirstName, Remarks, IsActive, OrganizationId, CreatedBy) FROM rvlfEmployee WHERE EmployeeCode = 'E-24'"));
    }

    [Fact]
    public void DuplicateChecksFindOnlyTheSameNameAndAnUpdateChangesOnlyItsTemplate()
    {
        // Unknown names give empty tables, not errors.
        Assert.Equal(0, ConfigurationFacade.ChkDuplicateUserName(null, "nobody24", 2).Tables[0].Rows.Count);
        Assert.Equal(0, ConfigurationFacade.ChkDuplicateTemplnameName("Welcome mail 2", 3).Tables[0].Rows.Count);

        ConfigurationFacade.SaveTemplate("Shift mail 24", "Shift starts", 1, 0);
        int id = Convert.ToInt32(ConfigurationFacade.ChkDuplicateTemplnameName("Shift mail 24", 3).Tables[0].Rows[0]["TemplateId"]);
        // Saving with the found id updates only that template, while another template keeps its
        // text.
        ConfigurationFacade.SaveTemplate("Shift mail 24", "Shift moved", 1, id);
        DataTable all = ConfigurationFacade.GetTemplate(2).Tables[0];
        Assert.Equal("Shift moved", all.Select("TemplateId = " + id).Single()["Template"]);
        Assert.Equal("Dear <#user#>, welcome.", all.Select("TemplateName = 'Welcome mail'").Single()["Template"]);
    }

    [Fact]
    public void AnUnknownSessionHasNoLoginAndABadFleetIdIsASqlException()
    {
        DataTable login = null;
        ConfigurationFacade.LoadLoginDetails("no-such-session", ref login);
        Assert.Equal(0, login.Rows.Count);
        // A fleet id that is not a number fails in the database and surfaces as a SqlException.
        Assert.Throws<SqlException>(() => ConfigurationFacade.GetFleetVehicles("fleet one", "1", "1"));
    }
}
