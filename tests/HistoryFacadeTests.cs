/*
 * Tests the history facade over one day. It covers pickers for fleets, geozones, vehicles,
 * controllers and box ids, and the live map values. It also covers history grids, trends, trips,
 * summaries and alarms, sent commands and messages, and the background jobs that store addresses
 * and weather. Column turns any column into strings, so expectations use the stored decimal scale
 * and DBNull becomes an empty string. Calls that return an open SqlDataReader are disposed with
 * using. The background-job and address tests write addresses that the grids then read back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class HistoryFacadeTests
{
    /// <summary>
    /// The day the seed data covers; most calls take Day to Day plus one.
    /// </summary>
    private static readonly DateTime Day = new DateTime(2026, 12, 5);

    private static string[] Column(DataTable table, string column)
    {
        // Convert.ToString keeps decimal scale and uses the current culture, so "30.00" and
        // "180.000" depend on both the column's precision and a period as decimal separator.
        return table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row[column])).ToArray();
    }

    [Fact]
    public void ThePickersListTheFleetsGeozonesVehiclesControllersAndBoxIds()
    {
        Assert.Contains("Waste Fleet", Column(HistoryFacade.LoadFleets("15001").Tables[0], "FleetName"));
        // A second argument narrows the fleet list to that one fleet.
        Assert.Equal(new[] { "Waste Fleet" }, Column(HistoryFacade.LoadFleets("15001", "15001").Tables[0], "FleetName"));
        Assert.Contains("Depot 15", Column(HistoryFacade.LoadGeozones("15001").Tables[0], "GeozoneName"));
        Assert.Equal(new[] { "Moving" }, Column(HistoryFacade.LoadVehicles_live("15001", "15001", "15001").Tables[0], "Status"));
        Assert.Equal(new[] { "Compactor 15", "Generator 15" }, Column(HistoryFacade.LoadAllVehicles("15001", "15001").Tables[0], "VehicleDescription"));
        Assert.Equal(new[] { "15002" }, Column(HistoryFacade.LoadBoxId("15002", "15001").Tables[0], "BoxId"));
        // The typed set has two tables: the matching vehicles and their count.
        DataSet typed = HistoryFacade.LoadDeviceByType("15001", "15001", "15003");
        Assert.Equal(new[] { "Generator 15" }, Column(typed.Tables[0], "VehicleDescription"));
        Assert.Equal(1, Convert.ToInt32(typed.Tables[1].Rows[0]["VehicleCount"]));
        Assert.Equal(new[] { "Generator 15" }, Column(HistoryFacade.LoadAllAssignedAssets("15001", "15001").Tables[0], "VehicleDescription"));
        Assert.Equal(new[] { "Compactor 15" }, Column(HistoryFacade.LoadAllVehicles_Adr("15001", "15001").Tables[0], "VehicleDescription"));
        Assert.Equal(new[] { "Hydraulic Controller" }, Column(HistoryFacade.LoadControllers("15001", "15001", "15001").Tables[0], "ControllerName"));
    }

    [Fact]
    public void TheMapShowsTheLatestPositionOfEachVehicle()
    {
        DataSet monitor = HistoryFacade.LoadMonitorData("15001", "15001");
        // The first monitor row is the vehicle's latest position and is compared as a DateTime.
        Assert.Equal(new DateTime(2026, 12, 5, 9, 10, 0), monitor.Tables[0].Rows[0]["DateTime"]);
        Assert.Equal(new[] { "Harsh braking" }, Column(monitor.Tables[1], "AlarmDesc"));
        // Vehicle ids go as one comma-separated string; one row comes back for each vehicle, in
        // this order.
        Assert.Equal(new[] { "Compactor 15", "Generator 15" }, Column(HistoryFacade.GetMapitvalues(15001, "15001,15002"), "VehicleDescription"));
        // Sensor details come back as one comma-joined string of name and state pairs.
        Assert.Equal("Door,Closed,Bin lift,Down", HistoryFacade.GetMapitvaluesDS(15001, "15001").Tables[0].Rows[0]["SensorDetails"]);
        Assert.Equal("Depot Road 1", HistoryFacade.GetMapItValuesForFullScreen("15002", "15001").Rows[0]["Address"]);
        Assert.Equal(30m, HistoryFacade.GetMapItValuesForFullScreenAdv("15002", "15001").Rows[0]["Temperature"]);
        using (SqlDataReader reader = HistoryFacade.GetGPSData_ByID("15002", "15001"))
        {
            Assert.True(reader.Read());
            Assert.Equal("Idle", reader["Status"]);
        }
        // Vehicle 15002 has one reply waiting, with MessageID typed long. ValidGps goes through
        // ToString, so any column type that prints 1 passes. Vehicle 15001 has none, as checked
        // later.
        using (SqlDataReader reader = HistoryFacade.GetUpdatePosition(15002, "15001"))
        {
            Assert.True(reader.Read());
            Assert.Equal(15002L, reader["MessageID"]);
            Assert.Equal(1, Convert.ToInt32(reader["ValidGps"].ToString()));
        }
    }

    [Fact]
    public void TheHistoryGridsTrendsTripsAndSummariesCoverTheDay()
    {
        // Interval 0 with "ASC" returns all five positions in time order.
        DataTable grid = HistoryFacade.GetGPSData_Grid("15001", Day, Day.AddDays(1), 0, "ASC", 15001, false, 0).Tables[0];
        Assert.Equal(new[] { "0.00", "30.00", "50.00", "0.00", "40.00" }, Column(grid, "Speed"));
        Assert.Equal(21.5m, HistoryFacade.GetGPSData_Grid_temp("15001", Day, Day.AddDays(1), 0, "ASC", 15001, false, 0).Tables[0].Rows[0]["Temperature"]);
        Assert.Equal("Hydraulic Controller", HistoryFacade.GetGPSData_Grid_talvibex("15001", Day, Day.AddDays(1), 0, "ASC", 15001, false, 0, "15001", "15001").Tables[0].Rows[0]["ControllerName"]);
        Assert.Equal(5, HistoryFacade.GetGPSData_MapIT("15001", Day, Day.AddDays(1), 0, "ASC", 15001).Tables[0].Rows.Count);

        // Parameters go in a dictionary keyed by the parameter name, including the @.
        Assert.Equal(new[] { "Oil Pressure", "Oil Temperature" }, Column(HistoryFacade.LoadTrendParams(new System.Collections.Generic.Dictionary<string, string> { { "@bigVehicleId", "15001" } }).Tables[0], "ParamName"));
        DataTable trend = HistoryFacade.GetTrendHistory("15001", Day, Day.AddDays(1), 0, "ASC", 15001, false, 0, "15001", "15001", "").Tables[0];
        Assert.Equal(new[] { "180.000", "185.000", "190.000" }, Column(trend, "ParamValue"));

        DataTable trips = HistoryFacade.TripHistory_Grid("15001", Day, Day.AddDays(1), 0, "ASC", 15001, false, 0).Tables[0];
        Assert.Equal(new[] { "5.50", "0.00" }, Column(trips, "Distance"));
        Assert.Equal("Canal Street 4", trips.Rows[0]["StartAddress"]);

        Assert.Equal(new[] { "Compactor 15" }, Column(HistoryFacade.GetCompleteVehicleSummary("15001", "0", 15001, 15001, 1).Tables[0], "VehicleDescription"));
        Assert.Equal(new[] { "Harsh braking" }, Column(HistoryFacade.GetAlarms("15001", "15001", "15001", Day, Day.AddDays(1), true, false, false, false).Tables[0], "AlarmDesc"));
        // With the last two flags set instead of the first, two tables come back.
        Assert.Equal(2, HistoryFacade.GetAlarms("15001", "15001", "15001", Day, Day.AddDays(1), false, false, true, true).Tables.Count);
        Assert.Equal(new[] { "190.000", "65.000" }, Column(HistoryFacade.LoadSLDData("15001", "15001").Tables[0], "ParamValue"));
        Assert.Equal("Rear Loader", HistoryFacade.GetCompactorType("15001", "15001", "15001").Tables[0].Rows[0]["CompactorType"]);
    }

    [Fact]
    public void TheIntervalOrderAndMessageFlagsShapeTheGrid()
    {
        // Interval 15 with "DESC" keeps four of the five positions, newest first.
        DataTable sampled = HistoryFacade.GetGPSData_Grid("15001", Day, Day.AddDays(1), 15, "DESC", 15001, false, 0).Tables[0];
        Assert.Equal(new[] { "12/05/2026 09:10:00", "12/05/2026 08:30:00", "12/05/2026 08:20:00", "12/05/2026 08:00:00" },
            sampled.Rows.Cast<DataRow>().Select(row => ((DateTime)row["DateTime"]).ToString("MM/dd/yyyy HH:mm:ss")).ToArray());
        // With the message flag true and 1 as the last argument, only the row carrying a message
        // text is listed.
        Assert.Equal(new[] { "Arrived at bin 7" }, Column(HistoryFacade.GetGPSData_Grid("15001", Day, Day.AddDays(1), 0, "ASC", 15001, true, 1).Tables[0], "MessageText"));
        // The next day has no positions, and the result is an empty table rather than an error.
        Assert.Empty(HistoryFacade.GetGPSData_Grid("15001", Day.AddDays(1), Day.AddDays(2), 0, "ASC", 15001, false, 0).Tables[0].Rows);
        // An unknown vehicle id gives an empty monitor table, not an exception.
        Assert.Empty(HistoryFacade.LoadMonitorData("99999", "15001").Tables[0].Rows);
    }

    [Fact]
    public void SentCommandsMessagesAndCommandListsComeBack()
    {
        Assert.Equal(new[] { "Pending", "Acknowledged" }, Column(HistoryFacade.GetSentMsg_Grid("15001", Day, Day.AddDays(1)).Tables[0], "AckStatus"));
        using (SqlDataReader reader = HistoryFacade.GetMsgInfo(15001, new DateTime(2026, 12, 5, 8, 40, 0), 0, "15001", null, null))
        {
            Assert.True(reader.Read());
            Assert.Equal("Position sent", reader["AckText"]);
        }
        // Looks up a received message by its Guid text.
        DataTable received = HistoryFacade.DSGetMsgInfo("", Day, 3, "15001", "15000000-0000-0000-0000-000000000005", "15001").Tables[0];
        Assert.Equal("Arrived at bin 7", received.Rows[0]["MessageText"]);

        // The boolean flag adds "Immobilise" to the command list.
        Assert.DoesNotContain("Immobilise", Column(HistoryFacade.GetCommands(15001, 15001, false).Tables[0], "BoxcmdTypeDesc"));
        Assert.Contains("Immobilise", Column(HistoryFacade.GetCommands(15001, 15001, true).Tables[0], "BoxcmdTypeDesc"));
        Assert.DoesNotContain("Update Position", Column(HistoryFacade.GetOTACommands(15001, 15001, false, true).Tables[0], "BoxcmdTypeDesc"));
        Assert.DoesNotContain("Diagnostics", Column(HistoryFacade.GetMessageInTypes(15001, 15001, false).Tables[0], "MessageInTypeName"));
        Assert.Contains("FW 2.1", Column(HistoryFacade.GetCommandsMessage(15001).Tables[0], "CommandText"));
        Assert.Equal("Door,Closed,Bin lift,Down", HistoryFacade.SendCommandChecking("15001", "15001", "15001").Rows[0]["SensorDetails"]);
        Assert.Equal(new[] { "Pending" }, Column(HistoryFacade.UpdateHistory(Day, Day.AddDays(1), "15001", 15001, 15001), "UpdateStatus"));

        // No reply is waiting for 15001, unlike 15002 above.
        using (SqlDataReader reader = HistoryFacade.GetUpdatePosition(15001, "15001"))
            Assert.False(reader.HasRows);
    }

    [Fact]
    public void TheBackgroundJobsStoreAddressesAndWeatherForTheRowsTheyRead()
    {
        // The parallel batch set's second table lists the messages still waiting for an address,
        // including message ...06.
        DataSet pending = HistoryFacade.GetLatLng_ForBG_ParallelBatchProcess();
        Assert.Contains("15000000-0000-0000-0000-000000000006", Column(pending.Tables[1], "MessageInID"));
        // Each background query returns two tables.
        foreach (DataSet ds in new[] { HistoryFacade.GetLatLng_ForBG(), HistoryFacade.GetLatLng_ForBG_Back(), HistoryFacade.GetLatLng_ForBG_Back_BatchProcess(),
                                       HistoryFacade.GetLatLng_ForBG_Back_ByOrg(), HistoryFacade.GetLatLng_ForBG_Google(), HistoryFacade.GetLatLng_ForBG_WeatherInfo() })
            Assert.Equal(2, ds.Tables.Count);

        // The table and column names are the ones the update reads. The number of rows updated
        // comes back through count as a string, here "1".
        DataTable addresses = new DataTable("Address");
        addresses.Columns.Add("MessageInID");
        addresses.Columns.Add("StreetAddress");
        addresses.Columns.Add("NearestLandmark");
        // The ampersand is stored as text, and the grid below must read it back unchanged.
        addresses.Rows.Add("15000000-0000-0000-0000-000000000006", "Harbour Road 9 & Pier", "Pier");
        string count;
        HistoryFacade.UpdateAddress_withBGParallelProcess(addresses, out count);
        Assert.Equal("1", count);

        DataTable weather = new DataTable("Weather");
        weather.Columns.Add("MessageInID");
        weather.Columns.Add("Weather");
        weather.Rows.Add("15000000-0000-0000-0000-000000000006", "Sunny, 24 C");
        HistoryFacade.UpdateWeather_withBGParallelProcess(weather, out count);
        Assert.Equal("1", count);
        // Once weather is stored, the message leaves the weather queue.
        Assert.DoesNotContain("15000000-0000-0000-0000-000000000006", Column(HistoryFacade.GetLatLng_ForBG_WeatherInfo().Tables[1], "MessageInID"));

        // Changes one row of the fetched set in place and sends the whole set back, and count
        // reports one row updated.
        DataSet google = HistoryFacade.GetLatLng_ForBG_Google();
        DataRow row = google.Tables[1].Select("MessageInID = '15000000-0000-0000-0000-000000000005'")[0];
        row["StreetAddress"] = "Bin Street 7";
        HistoryFacade.UpdateAddress_withBGXML(google, out count);
        Assert.Equal("1", count);

        // The 09:00 to 10:00 window holds exactly the two messages given addresses above, in time
        // order.
        DataTable grid = HistoryFacade.GetGPSData_Grid("15001", Day.AddHours(9), Day.AddHours(10), 0, "ASC", 15001, true, 0).Tables[0];
        Assert.Equal(new[] { "Bin Street 7", "Harbour Road 9 & Pier" }, Column(grid, "Address"));
    }

    [Fact]
    public void AnAddressFoundForOneMessageChangesOnlyThatMessageAndItsPlace()
    {
        // Latitude and longitude go as strings together with the message's Guid.
        HistoryFacade.UpdateAddress_withBG("25.22", "55.28", "Ring Road 3", "Bridge", new Guid("15000000-0000-0000-0000-000000000003"));

        DataTable grid = HistoryFacade.GetGPSData_Grid("15001", Day.AddHours(8), Day.AddHours(8.5), 0, "ASC", 15001, false, 0).Tables[0];
        // Only message ...03 takes the new address; the rows around it keep theirs.
        Assert.Equal(new[] { "Depot Road 1", "Canal Street 4", "Ring Road 3", "Market Square" }, Column(grid, "Address"));
        // A non-numeric id reaches the database and fails there with SqlException.
        Assert.Throws<SqlException>(() => HistoryFacade.LoadFleets("first"));
    }
}
