/*
 * Checks RoutingFacade's route-planning reads for organisation 15001: organisation data in four
 * tables, employees with distances, user and zone searches, ETAs along a route, and assigned
 * routes. The second test shows that filters matching nothing yield empty tables.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class RoutingFacadeTests
{
    /// <summary>
    /// Reads one column of every row as strings in row order, so comparing arrays also checks the
    /// order the calls return.
    /// </summary>
    private static string[] Column(DataTable table, string column)
    {
        return table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row[column])).ToArray();
    }

    [Fact]
    public void RoutePlanningFindsTheOrganisationEmployeesDistancesAndEtas()
    {
        DataSet organisation = RoutingFacade.GetOrgData(15001);
        Assert.Equal(4, organisation.Tables.Count);
        Assert.Equal(new[] { "Early" }, Column(organisation.Tables[3], "ShiftName"));
        // The long? overload of GetOrgData is exercised too; its table 2 lists the departments.
        Assert.Equal(new[] { "Collection" }, Column(RoutingFacade.GetOrgData((long?)15001).Tables[2], "DepartmentName"));

        Assert.Equal(new[] { "Asha Patel", "Ben Okafor" }, Column(RoutingFacade.GetDistanceForRoutePlan(15001, "15001,15002"), "EmployeeName"));
        Assert.Equal(new[] { "Asha Patel" }, Column(RoutingFacade.GetUsers("Asha", 15001, null, null, null), "EmployeeName"));
        DataSet zones = RoutingFacade.GetZoneDetails("", 15001, null, null, 15001);
        Assert.Equal(new[] { "East", "North" }, Column(zones.Tables[1], "ZoneName"));

        DataTable eta = RoutingFacade.GetRouteETA("15001", "15001").Tables[0];
        Assert.Equal(new[] { "Pickup Point A", "Head Office" }, Column(eta, "LandmarkName"));
        Assert.Equal(new DateTime(2026, 12, 5, 9, 12, 0), eta.Rows[0]["ETA"]);
        // GetRoutesAssigned2 takes its filters as a hashtable of named parameters with string
        // values; filters not wanted are simply not added.
        Hashtable package = new Hashtable { { "@bigOrganizationID", "15001" }, { "@bigFleetID", "15001" } };
        Assert.Equal("Compactor 15", RoutingFacade.GetRoutesAssigned2(package).Tables[0].Rows[0]["VehicleDescription"]);
    }

    [Fact]
    public void FiltersThatMatchNoEmployeeReturnEmptyTables()
    {
        Assert.Empty(RoutingFacade.GetUsers("Asha", 15001, null, null, 99999).Rows);
        Assert.Empty(RoutingFacade.GetDistanceForRoutePlan(15001, "").Rows);
        Assert.Empty(RoutingFacade.GetRoutesAssigned2(new Hashtable { { "@bigRouteID", "99999" } }).Tables[0].Rows);
    }
}
