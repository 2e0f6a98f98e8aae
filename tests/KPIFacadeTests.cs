/*
 * Tests KPIFacade against the database that the shared FleetDatabase fixture reloads once for the
 * "Database" collection. Each test reads seeded rows (fleets, users and assignments numbered from
 * 16000, plus organisation and user 1) or adds its own KPIs through AddKpi. Because the database
 * is loaded once and not reset between tests, KPIs added in one test stay visible to the others.
 */
using System;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class KPIFacadeTests
{
    /// <summary>
    /// Adds a KPI through SaveKPI and returns the AssignmentId from the first row of the first
    /// table. The values after the title are fixed, so callers choose only the KPI number, title,
    /// fleet and box list.
    /// </summary>
    private static long AddKpi(int kpiId, string title, int fleetId, string boxIds)
    {
        // The nineteenth argument is 1 here, followed by assignment 0. The change below passes 2
        // with an existing assignment id, and the removal passes 3.
        return Convert.ToInt64(KPIFacade.SaveKPI(kpiId, title, "", "#336699", fleetId, boxIds, 1, "", 0, 60, 0, 0, 0, false, "", "1,3",
            1, 1, 1, 0, false, 0, 0).Tables[0].Rows[0]["AssignmentId"]);
    }

    [Fact]
    public void FiltersAndTheUsersChosenFiltersOfAKpiAreListed()
    {
        Assert.Equal(3, KPIFacade.GetKPIFilters(1).Tables[0].Rows.Count);
        // In the second table every filter carries an IsSelected flag. For this assignment and
        // user only Fleet and Vehicle are set, and they come back in that order.
        DataTable filters = KPIFacade.GetKPIUserFilters(16002, 1, 1).Tables[1];
        Assert.Equal(new[] { "Fleet", "Vehicle" }, filters.Rows.Cast<DataRow>().Where(row => Convert.ToInt32(row["IsSelected"]) == 1).Select(row => row["FilterName"]));
    }

    [Fact]
    public void AKpiIsAddedChangedAndRemoved()
    {
        long assignmentId = AddKpi(2, "Open alarms", 1, "");
        // The fourth argument picks the assignment. Single also asserts that exactly one row
        // carries the saved title.
        Assert.Equal("Open alarms", KPIFacade.GetKPI(1, 1, false, (int)assignmentId).Tables[1].Rows.Cast<DataRow>().Single()["CustTitle"]);

        // RowsAffected of 1 shows that this call changed the existing row instead of adding a new
        // one.
        DataRow changed = KPIFacade.SaveKPI(2, "Alarms to handle", "", "#993333", 1, "", 1, "", 0, 60, 0, 0, 0, false, "", "", 1, 1, 2, (int)assignmentId, false, 0, 0).Tables[0].Rows[0];
        Assert.Equal(1, Convert.ToInt32(changed["RowsAffected"]));
        Assert.Equal("Alarms to handle", KPIFacade.GetKPIList("1").Tables[0].Rows.Cast<DataRow>().Single(row => Convert.ToInt64(row["AssignmentId"]) == assignmentId)["Title"]);

        // Nulls and zeros everywhere except the 3 and the assignment id still remove the KPI, as
        // the empty result after it shows.
        KPIFacade.SaveKPI(0, null, null, null, 0, null, 0, null, 0, 0, 0, 0, 0, false, null, null, 0, 0, 3, (int)assignmentId, false, 0, 0);
        Assert.Equal(0, KPIFacade.GetKPI(1, 1, false, (int)assignmentId).Tables[1].Rows.Count);
    }

    [Fact]
    public void TheDashboardWorksOutItsKpisAndExportsTheChosenOnes()
    {
        DataTable defaults = KPIFacade.LoadDefaultKPIs("1", "1").Tables[0];
        // 2m, not 2, because Assert.Equal compares boxed values, and a boxed int never equals a
        // decimal.
        Assert.Equal(2m, defaults.Rows.Cast<DataRow>().Single(row => row["Title"].Equals("Workshop vehicles"))["KPIValue"]);

        long vanId = AddKpi(1, "Van 16 only", 16000, "16001");
        // Assignment ids go in as one comma-separated string. The values are sorted before
        // comparing, so the row order does not matter.
        DataTable generated = KPIFacade.GenerateSelectedKPIs(vanId + ",16001", "1", "1").Tables[0];
        Assert.Equal(new[] { 1m, 2m }, generated.Rows.Cast<DataRow>().Select(row => (decimal)row["KPIValue"]).OrderBy(v => v));
        // The list overload with the same two ids yields the same two rows.
        Assert.Equal(2, KPIFacade.GenerateSelectedKPIs(new System.Collections.Generic.List<string> { vanId.ToString(), "16001" }, "1", "1").Tables[0].Rows.Count);

        DataRow exported = KPIFacade.ExportSelectedKPIs(vanId.ToString(), "1", "1").Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal("Van 16 only", exported["KPI"]);
        Assert.Equal("Vehicles tracked", exported["Description"]);
    }

    [Fact]
    public void ThePositionsOfTheKpisAreSaved()
    {
        // Gives 16002 position 1 and 16001 position 2, so the list must then start with 16002.
        KPIFacade.SaveKPIPosition(FleetMaintenanceFacadeTests.TableOf("AssignmentId,Position", 16001, 2, 16002, 1), "1");
        Assert.Equal(new[] { 16002L, 16001L }, KPIFacade.GetKPIList("1").Tables[0].Rows.Cast<DataRow>().Take(2).Select(row => Convert.ToInt64(row["AssignmentId"])));
    }

    [Fact]
    public void TheVehiclesOfAFleetAndTheUsersOfTheOrganisationAreListed()
    {
        DataTable vehicles = KPIFacade.LoadKPI_Vehicles("16000", "1", "1", "0").Tables[0];
        Assert.Equal(new[] { "Truck 16", "Van 16" }, vehicles.Rows.Cast<DataRow>().Select(row => row["VehicleDescription"]));
        Assert.Contains("workshop16", KPIFacade.Get_Userdetails_KPI("16000", "1").Tables[0].Rows.Cast<DataRow>().Select(row => row["UserName"]));
    }

    [Fact]
    public void AnotherUsersKpiIsNotTheirsUnlessTheyAreAdministrator()
    {
        // Asked for user 16001 instead of 1, the seeded KPI 1 yields no filters and no KPIs.
        // Passing true as GetKPI's third argument lists them anyway.
        Assert.Equal(0, KPIFacade.GetKPIUserFilters(16001, 1, 16001).Tables[0].Rows.Count);
        Assert.Equal(0, KPIFacade.GetKPI(1, 16001, false, null).Tables[1].Rows.Count);
        Assert.NotEqual(0, KPIFacade.GetKPI(1, 16001, true, null).Tables[1].Rows.Count);
        Assert.Equal(0, KPIFacade.GenerateSelectedKPIs("16001", "16001", "1").Tables[0].Rows.Count);
    }

    [Fact]
    public void OpenWorkOrdersAreCountedOverTheAssignmentsFleet()
    {
        long fleetOne = AddKpi(4, "Open orders", 1, "");

        // Fleet 1 has no open work orders in the seed, so the computed value is a decimal zero.
        Assert.Equal(0m, KPIFacade.GenerateSelectedKPIs(fleetOne.ToString(), "1", "1").Tables[0].Rows[0]["KPIValue"]);
    }
}
