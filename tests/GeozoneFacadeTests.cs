/*
 * Tests the geozone facade. Covered are adding a geozone with its corners and vehicles, listing
 * and deleting it, duplicate checks for categories and names, and time-based, restricted and delay
 * settings per vehicle. Also covered are device position replies, RFID drivers and reference
 * lists. Calls that return a SqlDataReader go through Read, which loads it into a DataTable and
 * disposes it; DataTable results are filtered with Select. AddGeozone hides the long argument
 * list, so a test names only the geozone and its vehicles.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class GeozoneFacadeTests
{
    /// <summary>
    /// Builds a one-column untyped table with one row per value; with no values it has the column
    /// but no rows.
    /// </summary>
    private static DataTable Table(string column, params string[] values)
    {
        DataTable table = new DataTable();
        table.Columns.Add(column);
        foreach (string value in values)
            table.Rows.Add(value);
        return table;
    }

    /// <summary>
    /// Loading reads every row, and the using block then closes the reader, so the caller receives
    /// only the detached table.
    /// </summary>
    private static DataTable Read(SqlDataReader reader)
    {
        using (reader)
        {
            DataTable table = new DataTable();
            table.Load(reader);
            return table;
        }
    }

    /// <summary>
    /// Only the name and the BoxId list vary; the new number is read from the first returned table
    /// because later calls address the geozone by it.
    /// </summary>
    private static int AddGeozone(string name, params string[] boxIds)
    {
        DataSet added = GeozoneFacade.AddGeozone(0, 1, 0, name, 1, 0, 3, "Gate", "gate@example.com", 0, 1, 0, 1, 0, 4, "",
            Table("Email", "ops@example.com"), 18001, 1, "", "", Table("BoxId", boxIds));
        return Convert.ToInt32(added.Tables[0].Rows[0]["GeozoneNo"]);
    }

    [Fact]
    public void AGeozoneAddedWithItsCornersIsListedAssignedAndDeleted()
    {
        int no = AddGeozone("North Gate", "18002");
        // Adds corners 1 to 3 with latitudes built as the text "25.1", "25.2" and "25.3".
        // NoOfPoints and the second corner's latitude below come from these.
        for (int number = 1; number <= 3; number++)
            GeozoneFacade.AddGeozone_coordinates(no, "North Gate", "", number, "25." + number, "55.1");

        DataRow found = Read(GeozoneFacade.Select_GeoZoneNo(0, "North Gate", "", 0, "", "")).Rows[0];
        Assert.Equal(no, Convert.ToInt32(found["GeozoneNo"]));
        Assert.Equal(3, Convert.ToInt32(found["NoOfPoints"]));
        Assert.Equal("Electrical Trip", GeozoneFacade.GetAllGeozones("1", "1").Tables[0].Select("GeozoneNo = " + no)[0]["AlarmLevelName"]);
        // Row 1 is the second corner, so 25.2m must come back as a decimal.
        Assert.Equal(25.2m, Read(GeozoneFacade.Edit_Delete_Geozone(no.ToString(), 1, 1)).Rows[1]["Latitude"]);
        Assert.Contains(GeozoneFacade.GetVehicleGeozones("18002", "1", true, "1").Rows.Cast<DataRow>(), row => row["GeozoneName"].Equals("North Gate"));

        // Returns the number of geozones deleted; afterwards the geozone is gone from both the
        // list and the vehicle's assignments.
        Assert.Equal(1, Convert.ToInt32(GeozoneFacade.EditorDeleteGeozones(no.ToString(), 2, 0).Rows[0]["DeletedCount"]));
        Assert.Empty(GeozoneFacade.GetAllGeozones("1", "1").Tables[0].Select("GeozoneNo = " + no));
        Assert.Empty(GeozoneFacade.GetVehicleGeozones("18002", "1", true, "1").Select("GeozoneNo = " + no));
    }

    [Fact]
    public void CategoriesAndGeozoneNamesFindTheirDuplicatesButNotThemselves()
    {
        int id = Convert.ToInt32(GeozoneFacade.InsertCategory(0, "Warehouses", "Storage", 1).Tables[0].Rows[0]["CategoryId"]);
        // Id 0 checks the name against every category, while the category's own id excludes
        // itself. After the delete the name is free again.
        Assert.True(GeozoneFacade.CheckDuplicateCategory(0, "Warehouses", 1));
        Assert.False(GeozoneFacade.CheckDuplicateCategory(id, "Warehouses", 1));
        Assert.Equal("Storage", GeozoneFacade.GetAllCategory(1).Tables[0].Select("CategoryId = " + id)[0]["CategoryDescription"]);

        GeozoneFacade.DeleteCategory(id, 1);
        Assert.Empty(GeozoneFacade.GetAllCategory(1).Tables[0].Select("CategoryId = " + id));
        Assert.False(GeozoneFacade.CheckDuplicateCategory(0, "Warehouses", 1));

        Assert.True(GeozoneFacade.CheckDuplicateGeoName(null, "Main Depot", 1));
        Assert.False(GeozoneFacade.CheckDuplicateGeoName(18001, "Main Depot", 1));
        // The same name is not found when the last argument is 2 instead of 1.
        Assert.False(GeozoneFacade.CheckDuplicateGeoName(null, "Main Depot", 2));
    }

    [Fact]
    public void TimeBasedRestrictedAndDelayedAssignmentsChangeOnlyTheirVehicle()
    {
        int no = AddGeozone("Timed Gate");
        // Applies a time window to vehicle 18001 only. FromTime then reads back as a TimeSpan, and
        // vehicle 18002 is untouched.
        GeozoneFacade.SaveTimeBasedGeozone("18001", no.ToString(), "2026-12-01", "2026-12-31", "08:00", "18:00", "", "", "2,3,4", "0", "1", "");
        GeozoneFacade.SaveRestrictedGeozone("18001", "18001", true, true);

        DataTable assigned = GeozoneFacade.GetVehicleGeozones("18001", "1", true, "1");
        Assert.Equal(new TimeSpan(8, 0, 0), assigned.Select("GeozoneNo = " + no)[0]["FromTime"]);
        Assert.True((bool)assigned.Select("GeozoneNo = 18001")[0]["IsRestricted"]);
        // Vehicle 18001 now has two geozones: the timed one and 18001.
        Assert.Equal(2, Convert.ToInt32(GeozoneFacade.GetMaxGeozoneAssignment(18001).Rows[0]["AssignedGeozones"]));
        Assert.Empty(GeozoneFacade.GetVehicleGeozones("18002", "1", true, "1").Select("GeozoneNo = " + no));

        GeozoneFacade.SaveDelaynotification("18001", "18001", "00:00", "0", "", "", "", "", "", "0", "1", "", "1", 0);
        DataRow late = GeozoneFacade.GetDelayNotificationForGeozone().Tables[0].Select("BoxId = 18001")[0];
        Assert.Equal("depot@example.com", late["Email"]);
        // Calling the overload with arguments clears the pending delay row for 18001, as the next
        // assertion shows.
        GeozoneFacade.GetDelayNotificationForGeozone("18001", "18001", "1");
        Assert.Empty(GeozoneFacade.GetDelayNotificationForGeozone().Tables[0].Select("BoxId = 18001"));

        // Empty values with the flag "0" remove the time-based assignment but leave geozone 18001
        // assigned.
        GeozoneFacade.SaveTimeBasedGeozone("18001", no.ToString(), "", "", "", "", "", "", "", "0", "0", "");
        Assert.Empty(GeozoneFacade.GetVehicleGeozones("18001", "1", true, "1").Select("GeozoneNo = " + no));
        Assert.Single(GeozoneFacade.GetVehicleGeozones("18001", "1", true, "1").Select("GeozoneNo = 18001"));
    }

    [Fact]
    public void ADeviceReplyIsReadOnceAndRFIDDriversSplitByAssignment()
    {
        // The reply row carries the same value in MessageInID and MessageID. Afterwards the
        // by-vehicle call returns no rows, so the reply is read once.
        DataTable reply = Read(GeozoneFacade.GetUpdatePosition("18002"));
        Assert.Equal(25.3m, reply.Rows[0]["Latitude"]);
        Assert.Equal(reply.Rows[0]["MessageInID"], reply.Rows[0]["MessageID"]);
        Assert.Empty(Read(GeozoneFacade.GetUpdatePositionVehID("18002")).Rows);

        // True lists the assigned RFID drivers, and false the unassigned ones.
        DataRow assigned = GeozoneFacade.Get_Un_AssignedRFID("18001", "1", true, "1").Rows.Cast<DataRow>().Single();
        Assert.Equal("Ahmed Karim", assigned["DriverName"]);
        Assert.Equal(1, Convert.ToInt32(assigned["NoOfRFID"]));
        Assert.Single(GeozoneFacade.Get_Un_AssignedRFID("18001", "1", false, "1").Select("IButtonId = 18002"));
    }

    [Fact]
    public void TimeZonesAndSeveritiesAreListed()
    {
        Assert.Equal("Gulf Standard Time", GeozoneFacade.GetAllTimeZones("Geozone", 1).Tables[0].Select("TimeZoneId = 4")[0]["TimeZoneName"]);
        Assert.Equal("Shutdown", GeozoneFacade.GetSeverities("1").Tables[0].Select("AlarmLevelID = 4")[0]["AlarmLevelName"]);
        // Both severity lists must have the same number of rows.
        Assert.Equal(GeozoneFacade.GetSeverities("1").Tables[0].Rows.Count, GeozoneFacade.GetSeveritiesAlarm("1").Tables[0].Rows.Count);
    }
}
