/*
 * Covers news, tips, fuel entries, sheet imports, firmware, car makes and models, time differences
 * and iButton keys for one branch organization. Write calls choose insert, update or delete by a
 * delete flag with an optional id, or by a mode number, and reads confirm each change. The import
 * tests build sheets in memory in the shape the import pages read, then check the stored rows with
 * direct queries. Several checks depend on rows already present for the branch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BusinessFacade;
using Xunit;

/// <summary>News, tips, fuel, imports, firmware, car makes, iButton keys of branch 23000 (db/seed.sql).</summary>
[Collection("Database")]
public class ConfigurationFacadeNewsFuelAndImportsTests
{
    /// <summary>
    /// Organization id of the branch that every news, tips and fuel call here is scoped to.
    /// </summary>
    private const long Branch = 23000;

    private static IEnumerable<string> Column(DataTable table, string column)
    {
        // Reuses the fleets tests' helper, which lists a column's values as strings.
        return ConfigurationFacadeFleetsTests.Column(table, column);
    }

    /// <summary>A sheet as the import pages read it: one table, the given headers, rows of text.</summary>
    private static DataSet Sheet(string[] headers, params string[][] rows)
    {
        DataSet sheet = new DataSet();
        // The table name Sheet1 and each header become the names the imports read, and every cell
        // is text.
        DataTable table = sheet.Tables.Add("Sheet1");
        foreach (string header in headers) table.Columns.Add(header);
        foreach (string[] row in rows) table.Rows.Add(row);
        return sheet;
    }

    [Fact]
    public void TipsAreSavedCheckedUpdatedAndDeletedAndTheLatestNewsAndTipsListed()
    {
        // An existing news name counts as a duplicate when no id is given.
        Assert.True(ConfigurationFacade.CheckDuplicateNews(null, "Road closure", Branch));
        // The delete flag false with a null id inserts a tip, and passing the tip's id later
        // updates it.
        ConfigurationFacade.SaveAndUpdateAndDeleteTips(false, null, "Seat belts", "Buckle up.", "Safety", Branch, 23001);
        long id = Convert.ToInt64(ConfigurationFacade.GetTipsDetails(Branch, null).Tables[0].Select("TipsName = 'Seat belts'")[0]["TipsId"]);
        Assert.True(ConfigurationFacade.CheckDuplicateTips(null, "Seat belts", Branch));
        // Passing the tip's own id leaves it out of the duplicate check.
        Assert.False(ConfigurationFacade.CheckDuplicateTips(id, "Seat belts", Branch));
        ConfigurationFacade.SaveAndUpdateAndDeleteTips(false, id, "Seat belts", "Buckle up, always.", "Safety", Branch, 23001);
        Assert.Equal("Buckle up, always.", ConfigurationFacade.GetTipsDetails(Branch, id).Tables[0].Rows[0]["TipsDesc"]);

        // Table 0 holds the latest news and table 1 the latest tips.
        DataSet latest = ConfigurationFacade.GetLatestNewsAndTips(Branch, null);
        Assert.Contains("Road closure", Column(latest.Tables[0], "NewsName"));
        Assert.Contains("Seat belts", Column(latest.Tables[1], "TipsName"));

        ConfigurationFacade.DeleteTips(true, id, Branch);
        Assert.Empty(ConfigurationFacade.GetTipsDetails(Branch, id).Tables[0].Rows.Cast<DataRow>());
        ConfigurationFacade.SaveUpdateAndDeleteNews(false, null, "Old notice", "-", "Info", "", null, null, Branch, 23001, "", "", "", false);
        long news = Convert.ToInt64(ConfigurationFacade.GetNewsDetails(Branch, null).Tables[0].Select("NewsName = 'Old notice'")[0]["NewsId"]);
        ConfigurationFacade.DeleteNews(true, news, Branch);
        Assert.False(ConfigurationFacade.CheckDuplicateNews(null, "Old notice", Branch));
    }

    [Fact]
    public void AFuelEntryIsSavedListedUpdatedImportedAndDeleted()
    {
        // Saves 35.5 units at 1.6 each, so the stored total is 35.5 × 1.6 = 56.80.
        ConfigurationFacade.SaveFuelEntry(23002, new DateTime(2026, 12, 12, 7, 30, 0), "Ring Road Fuels", 35.5m, 1.6m, "Full tank", 23001);
        DataRow entry = ConfigurationFacade.GetFuelEntryDetails(23002, null, Branch, new DateTime(2026, 12, 1), new DateTime(2026, 12, 31), 23001).Tables[0].Rows[0];
        long id = Convert.ToInt64(entry["FuelEntryId"]);
        Assert.Equal(56.80m, entry["TotalCost"]);
        Assert.Equal("Van 23", entry["VehicleName"]);

        // The update passes a null cost, which is stored as DBNull rather than zero.
        ConfigurationFacade.UpdateFuelEntry(id, 23002, new DateTime(2026, 12, 12, 7, 30, 0), "Ring Road Fuels", 36m, null, "Corrected", 23001);
        entry = ConfigurationFacade.GetFuelDetails(id, 23001, Branch).Tables[0].Rows[0];
        Assert.Equal(36m, entry["Fuel"]);
        Assert.Equal(DBNull.Value, entry["FuelCost"]);
        Assert.Equal(new[] { id.ToString() }, Column(ConfigurationFacade.GetFuel(Branch, id).Tables[0], "FuelEntryId"));
        // The branch listing must contain at least the new entry and entry 23001.
        Assert.Subset(new HashSet<string>(Column(ConfigurationFacade.GetFuelEntry(Branch, 23001).Tables[0], "FuelEntryId")), new HashSet<string> { id.ToString(), "23001" });
        ConfigurationFacade.DeleteManualFuelDetails(id);
        Assert.Empty(ConfigurationFacade.GetFuelDetails(id, 23001, Branch).Tables[0].Rows.Cast<DataRow>());

        // The second row names a vehicle the branch does not have.
        DataSet sheet = Sheet(new[] { "VehicleName", "Date", "FuelFilled(ltr/Gln)", "FuelCost( Per ltr/Gln)", "FuelStation" },
            new[] { "Bus 23", "12/20/2026 10:00:00", "50", "1.7", "Depot" }, new[] { "Bus 99", "12/20/2026 11:00:00", "10", "1.7", "Depot" });
        ConfigurationFacade.ImportFuelEntry(ref sheet, "23000", "23001");
        DataTable imported = ConfigurationFacade.GetFuelEntryDetails(null, 23000, Branch, new DateTime(2026, 12, 20), new DateTime(2026, 12, 21), 23001).Tables[0];
        // Only the known vehicle is imported, with fuel and cost shown to two decimals. The row
        // for the unknown vehicle is skipped without failing the import.
        Assert.Equal(new[] { "Bus 23 50.00 1.70" }, imported.Rows.Cast<DataRow>().Select(row => row["VehicleName"] + " " + row["Fuel"] + " " + row["FuelCost"]));
    }

    [Fact]
    public void ContactsLandmarksGeozonesNotificationsAndModelSchedulesAreImported()
    {
        DataSet contacts = Sheet(new[] { "ContactName", "Designation", "Email" }, new[] { "Nina Roy", "Transport head", "nina@campus.example" });
        ConfigurationFacade.ImportContacts(ref contacts, "23000", "23001");
        DataSet landmarks = Sheet(new[] { "LandmarkName", "Latitude", "Longitude", "Radius" }, new[] { "Library", "28.5501", "77.2102", "150" });
        ConfigurationFacade.ImportLandmarks(ref landmarks, "23000", "23001");
        DataSet geozones = Sheet(new[] { "GeozoneName", "Latitude", "Longitude" },
            new[] { "Campus", "28.55", "77.20" }, new[] { "Campus", "28.56", "77.20" }, new[] { "Campus", "28.56", "77.21" });
        // Rows that share a geozone name become one geozone with one coordinate per row. The last
        // argument sets the type, so the check expects type 2 with three points.
        ConfigurationFacade.ImportGeozones(ref geozones, "23000", "23001", "2");
        // Marks the listed incoming message ids as read.
        ConfigurationFacade.ImportNotificationUpdation(new StringBuilder("23001"), "23001");
        DataSet schedule = Sheet(new[] { "ModelName", "FromTime(hh:mm)", "GraceTime(Mins)" }, new[] { "Morning run", "07:15", "10" });
        // A time given as hh:mm is stored with seconds, so 07:15 reads back as 07:15:00.
        ConfigurationFacade.ImportData(ref schedule, "23000", "23001");

        Assert.Equal("Transport head", FleetDatabase.Query("SELECT Designation FROM Contacts WHERE OrganizationId = 23000 AND ContactName = 'Nina Roy'"));
        Assert.Equal("150", FleetDatabase.Query("SELECT Radius FROM Landmarks WHERE OrganizationId = 23000 AND LandmarkName = 'Library'"));
        Assert.Equal("2 3", FleetDatabase.Query("SELECT CONCAT(MIN(g.GeozoneType), ' ', COUNT(*)) FROM Geozones g JOIN GeozoneCoordinates c ON c.GeozoneNo = g.GeozoneNo WHERE g.OrganizationId = 23000 AND g.GeozoneName = 'Campus'"));
        Assert.Equal("1", FleetDatabase.Query("SELECT IsRead FROM BoxMessagesIn WHERE MessageInId = 23001"));
        Assert.Equal("07:15:00 10", FleetDatabase.Query("SELECT CONCAT(FromTime, ' ', GraceTime) FROM ModelSchedules WHERE ModelId = 23001"));
    }

    [Fact]
    public void FirmwareCarMakesAndModelsTimeDifferenceAndIButtonKeysAreKept()
    {
        // The check reads back port 5023, which is passed as the sixth argument.
        ConfigurationFacade.SaveFirmware(3, 1, "FW-23.1", "/fw/fw-23.1.bin", 20, 5023, 1, 0, 0);
        Assert.Equal("5023", FleetDatabase.Query("SELECT OAPPort FROM Firmwares WHERE FwName = 'FW-23.1'"));

        // Ids of 0 insert a make or model, and passing an existing id twice updates it.
        ConfigurationFacade.SaveAndUpdateCarMakeSettings(0, 0, "Eicher");
        int make = Convert.ToInt32(ConfigurationFacade.GetCarMakeandModelDetails(null, true, false, null).Tables[0].Select("MakeName = 'Eicher'")[0]["MakeId"]);
        ConfigurationFacade.SaveAndUpdateCarModelSettings(0, 0, "Skyline", make, 22001);
        int model = Convert.ToInt32(ConfigurationFacade.GetCarMakeandModelDetails(make, true, false, 22001).Tables[1].Rows[0]["ModelId"]);
        ConfigurationFacade.SaveAndUpdateCarModelSettings(model, model, "Skyline Pro", make, 22001);
        ConfigurationFacade.SaveAndUpdateCarMakeSettings(make, make, "Eicher Motors");
        // With both flags false, the id given is read as a model id. Table 0 then holds the make,
        // and table 1 holds the model with its vehicle type.
        DataSet found = ConfigurationFacade.GetCarMakeandModelDetails(model, false, false, null);
        Assert.Equal("Eicher Motors / Skyline Pro / Bus", found.Tables[0].Rows[0]["MakeName"] + " / " + found.Tables[1].Rows[0]["ModelName"] + " / " + found.Tables[1].Rows[0]["VehicleTypeName"]);
        // Result 0 means the name belongs to the id given, so it is not a duplicate.
        Assert.Equal(0, Convert.ToInt32(ConfigurationFacade.CheckDuplicateMakeName(make, "Eicher Motors").Tables[0].Rows[0]["Result"]));
        // Deleting the make leaves none of its models.
        ConfigurationFacade.DeleteCarMakeandModelDetails(make, 1, true);
        Assert.Empty(ConfigurationFacade.GetCarMakeandModelDetails(make, true, false, null).Tables[1].Rows.Cast<DataRow>());

        // From 08:00:05 to 09:02:07 is 1 hour, 2 minutes and 2 seconds, written without zero
        // padding as 1:2:2.
        Assert.Equal("1:2:2", ConfigurationFacade.CalculateTimeDiff("12/13/2026 08:00:05", "12/13/2026 09:02:07"));

        // Id 0 with mode 1 inserts the key, and mode 2 with its id renames it.
        ConfigurationFacade.SaveUpdateAndSelectIbuttonSetting(0, "01AAAA230003", "Key Quinn", "23000", 1, 1, "Quinn Ray");
        int key = Convert.ToInt32(ConfigurationFacade.GetIbuttonSettingsAll("23000", 5, 1).Tables[0].Select("IButtonName = 'Key Quinn'")[0]["IButtonId"]);
        ConfigurationFacade.SaveUpdateAndSelectIbuttonSetting(key, "01AAAA230003", "Key Quinn R", "23000", 2, 1, "Quinn Ray");
        Assert.Equal("Key Quinn R", ConfigurationFacade.GetIbuttonSettings(key, 3).Tables[0].Rows[0]["IButtonName"]);
        // With the second argument 1 a single key is listed, while with 0 the list includes the
        // new key.
        Assert.Equal(new[] { "Key Omar" }, Column(ConfigurationFacade.GetKeys("23000", 1, 1).Tables[0], "IButtonName"));
        Assert.Contains("Key Quinn R", Column(ConfigurationFacade.GetKeys("23000", 0, 1).Tables[0], "IButtonName"));
        // After the call with mode 4, the key no longer reads back under mode 3.
        ConfigurationFacade.GetIbuttonSettings(key, 4);
        Assert.Empty(ConfigurationFacade.GetIbuttonSettings(key, 3).Tables[0].Rows.Cast<DataRow>());
    }

    [Fact]
    public void DuplicatesAreFoundAndTheLatestNewsLeaveOutUnpublishedAndExpiredOnes()
    {
        // Result 1 marks a clash. The key code counts as taken when the id is 0, but not when the
        // id is the key's own.
        Assert.Equal(1, Convert.ToInt32(ConfigurationFacade.ChkDuplicateIbuttonSettings("0", "01A2B3C4D5E6", "New key", "23000", 6).Tables[0].Rows[0]["Result"]));
        Assert.Equal(0, Convert.ToInt32(ConfigurationFacade.ChkDuplicateIbuttonSettings("23001", "01A2B3C4D5E6", "Key Omar", "23000", 6).Tables[0].Rows[0]["Result"]));
        Assert.Equal(1, Convert.ToInt32(ConfigurationFacade.CheckDuplicateMakeName(null, "Leyland").Tables[0].Rows[0]["Result"]));
        Assert.False(ConfigurationFacade.CheckDuplicateTips(23001, "Check tyres", Branch));

        // One news item starts in the future and another has an end date that has passed. Both are
        // saved, and neither should appear among the latest.
        ConfigurationFacade.SaveUpdateAndDeleteNews(false, null, "Next term", "-", "Info", "", new DateTime(2099, 1, 1), null, Branch, 23001, "", "", "", false);
        ConfigurationFacade.SaveUpdateAndDeleteNews(false, null, "Last term", "-", "Info", "", new DateTime(2020, 1, 1), new DateTime(2020, 6, 1), Branch, 23001, "", "", "", false);
        IEnumerable<string> latest = Column(ConfigurationFacade.GetLatestNewsAndTips(Branch, null).Tables[0], "NewsName").ToList();
        Assert.DoesNotContain("Next term", latest);
        Assert.DoesNotContain("Last term", latest);
        // Passing 1 as the second argument returns exactly one tip.
        Assert.Single(ConfigurationFacade.GetLatestNewsAndTips(Branch, 1).Tables[1].Rows.Cast<DataRow>());
        // A year with no entries for the vehicle returns an empty table.
        Assert.Empty(ConfigurationFacade.GetFuelEntryDetails(23001, null, Branch, new DateTime(2025, 1, 1), new DateTime(2025, 12, 31), 23001).Tables[0].Rows.Cast<DataRow>());
    }
}
