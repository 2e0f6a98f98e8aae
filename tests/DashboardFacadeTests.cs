/*
 * Checks the dashboard facade's chart queries against the database that the Database collection's
 * fixture reloads once before these tests. The queries covered are the organisation-wide and
 * fleet-based chart sets, the drill-downs for one clicked vehicle or fleet, the RAG ranking, the
 * saved chart positions, and the empty and all-time cases. Each test reads DataSets from the
 * facade and compares single cells or whole columns with fixed values. Table indexes and boxed
 * value types are therefore part of what is checked.
 */
using System;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

/// <summary>
/// Joins the collection whose fixture, FleetDatabase, runs db/load.sh once before the first test;
/// xUnit runs the classes of one collection one after another, never in parallel.
/// </summary>
[Collection("Database")]
public class DashboardFacadeTests
{
    /// <summary>
    /// One period shared by the chart tests; every count asserted with From and To is the count
    /// inside this window.
    /// </summary>
    private static readonly DateTime From = new DateTime(2026, 11, 1), To = new DateTime(2026, 12, 31);

    /// <summary>
    /// Returns a column's values as boxed objects in row order, so Assert.Equal against an object[]
    /// checks both the values and their order.
    /// </summary>
    private static object[] Column(DataTable table, string name)
    {
        return table.Rows.Cast<DataRow>().Select(row => row[name]).ToArray();
    }

    [Fact]
    public void TheOrganisationAndFleetChartsCountTheirVehiclesInThePeriod()
    {
        // The facade returns its tables in a fixed order: alarms by level, speed alerts per
        // vehicle, then three more. The indexes used below depend on that order.
        DataSet charts = DashboardFacade.GetDashboardCharts("1", "18001", From, To, "1", "0", null, "");
        Assert.Equal(1, Convert.ToInt32(charts.Tables[0].Select("AlarmLevelName = 'Electrical Trip'")[0]["AlarmCount"]));
        Assert.Equal(2, Convert.ToInt32(charts.Tables[1].Select("VehicleDescription = 'Van 18'")[0]["SpeedAlertCount"]));
        Assert.Equal(3, charts.Tables[2].Rows.Count);
        // The decimal literal makes Assert.Equal compare as object, so DistanceKm must come back
        // typed decimal; a double 218.5 would not be equal.
        Assert.Equal(218.5m, charts.Tables[3].Select("VehicleDescription = 'Van 18'")[0]["DistanceKm"]);
        Assert.Equal(2, Convert.ToInt32(charts.Tables[4].Rows[0]["TotalVehicles"]));
        // The same call with the seventh argument set cuts TotalVehicles from two to one, so that
        // argument narrows the summary table.
        Assert.Equal(1, Convert.ToInt32(DashboardFacade.GetDashboardCharts("1", "18001", From, To, "1", "0", "18002", "").Tables[4].Rows[0]["TotalVehicles"]));

        // The fleet-based set has four tables where the organisation set has at least five, and
        // table 2 holds one row per fleet.
        DataSet fleets = DashboardFacade.GetDashboardChartsFleetBased("1", "0", From, To, "1", "1");
        Assert.Equal(4, fleets.Tables.Count);
        Assert.Equal(new object[] { "Delivery Fleet" }, Column(fleets.Tables[2], "FleetName"));
        Assert.Equal(263.75m, fleets.Tables[3].Rows[0]["DistanceKm"]);
    }

    [Fact]
    public void DrillDownsListTheVehicleOrFleetClicked()
    {
        // Each drill-down takes the clicked label ("Van 18" or "Delivery Fleet") as a string
        // rather than an id.
        Assert.Equal(new object[] { "Geozone exit" }, Column(DashboardFacade.GetDashboardDrillDownAlarmChart("1", "1", "Van 18", "0", From, To).Tables[0], "AlarmDesc"));
        // The speeds are compared as boxed ints, so the column must come back as Int32 in the
        // order 128, 132.
        Assert.Equal(new object[] { 128, 132 }, Column(DashboardFacade.GetSpeedAlertsForDrillDownChart("1", "1", "Van 18", "0", From, To).Tables[0], "Speed"));
        DataSet behaviour = DashboardFacade.GetDashboardDrillDownDrivingBehavior("1", "1", "Van 18", "0", From, To);
        Assert.Equal(new object[] { "Over Speed", "Harsh Braking" }, Column(behaviour.Tables[0], "EventType"));
        Assert.Equal(3, behaviour.Tables[1].Rows.Count);
        // Ending the period earlier leaves a single distance row. Decimal equality ignores scale,
        // so 98.00m also matches a stored 98.
        Assert.Equal(new object[] { 98.00m }, Column(DashboardFacade.GetDashboardDrillDownDistanceChart("1", "1", "Van 18", "0", From, new DateTime(2026, 12, 6), "1").Tables[0], "DistanceKm"));

        Assert.Equal(new object[] { "Van 18", "Van 19" }, Column(DashboardFacade.GetDashboardDrillDownAlarmChartFleetBased("1", "1", "Delivery Fleet", "0", From, To).Tables[0], "VehicleDescription"));
        Assert.Equal(2, DashboardFacade.GetSpeedAlertsForDrillDownChartFleetBased("1", "1", "Delivery Fleet", "0", From, To).Tables[1].Rows.Count);
    }

    [Fact]
    public void TheRAGChartRanksVehiclesAndChartPositionsFallBackToTheOrganisation()
    {
        DataTable rag = DashboardFacade.GetRAGChart(From, To, "1", "2");
        Assert.Equal(new object[] { "Van 18", "Van 19" }, Column(rag, "VehicleDescription"));
        Assert.Equal(new object[] { "Amber", "Green" }, Column(rag, "RAG"));

        // With both arguments, the layout for that pair comes back. With null as the second
        // argument, five rows come back, which the test name calls the organisation fallback.
        Assert.Equal("Alarms", DashboardFacade.GetChartPositions(1, 1).Tables[0].Rows[0]["ChartName"]);
        Assert.Equal(5, DashboardFacade.GetChartPositions(1, null).Tables[0].Rows.Count);
    }

    [Fact]
    public void APeriodWithoutEventsGivesEmptyChartsAndNoDatesMeanAllTime()
    {
        DateTime early = new DateTime(2025, 1, 1);
        DataSet empty = DashboardFacade.GetDashboardCharts("1", "18001", early, early.AddDays(1), "1", null, null, "");
        Assert.Empty(empty.Tables[1].Rows);
        // Sums AlarmCount instead of asserting that there are no rows, so the test passes whether
        // the table lists levels with zero counts or lists nothing; an empty sum is 0.
        Assert.Equal(0, empty.Tables[0].Rows.Cast<DataRow>().Sum(row => Convert.ToInt32(row["AlarmCount"])));
        Assert.Empty(DashboardFacade.GetDashboardDrillDownAlarmChart("1", "1", "Van 18", "0", early, early.AddDays(1)).Tables[0].Rows);

        // Null From and To make the query cover all time, which gives two vehicles with alarms.
        Assert.Equal(2, Convert.ToInt32(DashboardFacade.GetDashboardCharts("1", "18001", null, null, "1", null, null, "").Tables[4].Rows[0]["VehiclesWithAlarms"]));
    }
}
