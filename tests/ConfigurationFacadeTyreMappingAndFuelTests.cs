/*
 * Tests the tyre fitting lifecycle, tyre makes and models, refrigeration units and fuel entries
 * through ConfigurationFacade, against rows numbered from 25001 in the seed. Fitting builds the
 * '@'-keyed parameter dictionary the tyre mapping methods take. Fittings, StatusOf and TyresOn
 * read the results back, so each step of a test can assert on the previous one. The lifecycle test
 * is a single ordered sequence: the ids it captures early (first, second) are reused by every
 * later call, so steps cannot be reordered or split.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ConfigurationFacadeTyreMappingAndFuelTests
{
    /// <summary>
    /// Derives the axle from the location: "1" and "2" give axle "1", any other location gives "2",
    /// so location "4" maps to axle "2". Retread cost is "150" only when retread is "1", otherwise
    /// empty. The empty default mode is what plain saves use.
    /// </summary>
    private static Dictionary<string, string> Fitting(string mapId, string box, string location, string tid, string mode = "", string retread = "0")
    {
        return new Dictionary<string, string> { { "@TyreMapId", mapId }, { "@TyreID", "25001" }, { "@VehicleID", box },
            { "@AxleID", location == "1" || location == "2" ? "1" : "2" }, { "@PurchaseDate", "12/10/2026" }, { "@TyreLocationID", location },
            { "@LifeTime", "100000" }, { "@Odometer", "16000" }, { "@bigUserId", "1" }, { "@Notification1", "80" },
            { "@Notification2", "90" }, { "@Notification3", "95" }, { "@Mode", mode }, { "@TyreName", "Tyre " + tid }, { "@TID", tid },
            { "@BrandID", "25001" }, { "@ModelID", "25001" }, { "@VendorId", "25002" }, { "@Comments", "" }, { "@IsRethread", retread },
            { "@RetreadVendorId", "25002" }, { "@RetreadCost", retread == "1" ? "150" : "" }, { "@bigOrganizationId", "1" } };
    }

    /// <summary>
    /// The default map id "0" and fleet "1" are passed through unchanged.
    /// </summary>
    private static DataTable Fittings(string mapId = "0")
    {
        return ConfigurationFacade.GetTyreMappingInfo(new Dictionary<string, string> { { "@TyreMapId", mapId },
            { "@bigOrganizationId", "1" }, { "@FleetID", "1" } }).Tables[0];
    }

    /// <summary>
    /// Returns null when no fitting row exists, which the cancel check relies on. SingleOrDefault
    /// throws if more than one row comes back.
    /// </summary>
    private static string StatusOf(int mapId)
    {
        return Fittings(mapId.ToString()).Rows.Cast<DataRow>().Select(row => (string)row["Status"]).SingleOrDefault();
    }

    /// <summary>
    /// Yields one "TID@LocationName" entry per tyre, in the order the query returns them. For
    /// example, seed vehicle 25001 gives "T-25001@Front Left".
    /// </summary>
    private static string[] TyresOn(long box)
    {
        return ConfigurationFacade.GetTyreNames(1, box).Tables[0].Rows.Cast<DataRow>()
            .Select(row => row["TID"] + "@" + row["LocationName"]).ToArray();
    }

    [Fact]
    public void ATyreIsFittedConfirmedSwappedRetreadedRemovedAndDeleted()
    {
        // The table name does not matter here; the test only needs a single Email column. The
        // e-mail comes back later as the second table of GetTyreMappingInfo.
        DataTable notify = new DataTable("anything");
        notify.Columns.Add("Email");
        notify.Rows.Add("fleet@example.com");
        // Both insert and swap return the new map id when the id is empty; those ids are used by
        // every later step.
        int first = ConfigurationFacade.InsertUpdateTyreMapping(Fitting("", "25002", "3", "T-3"), notify);
        int second = ConfigurationFacade.TyreSwapping(Fitting("", "25002", "4", "T-4"));
        DataSet saved = ConfigurationFacade.GetTyreMappingInfo(new Dictionary<string, string> { { "@TyreMapId", first.ToString() },
            { "@bigOrganizationId", "1" }, { "@FleetID", "0" } });
        Assert.Equal("Michelin", saved.Tables[0].Rows[0]["BrandName"]);
        Assert.Equal("fleet@example.com", saved.Tables[1].Rows.Cast<DataRow>().Single()["Email"]);
        // A new fitting stays Pending until UpdateMapping runs; after that the swapped one reads
        // Mapped.
        Assert.Equal("Pending", StatusOf(first));
        ConfigurationFacade.UpdateMapping();
        Assert.Equal("Mapped", StatusOf(second));

        // Mode "2" on the existing map id moves T-3 to location 4. The expected list gives each
        // tyre's position after the swap.
        ConfigurationFacade.TyreSwapping(Fitting(first.ToString(), "25002", "4", "T-3", "2"));
        Assert.Equal(new[] { "T-4@Rear Left Outer", "T-3@Rear Left Inner" }, TyresOn(25002));

        // Saving again with retread "1" sets the status to Retread. CancelMapping(2) then clears
        // IsRethread.
        ConfigurationFacade.InsertUpdateTyreMapping(Fitting(first.ToString(), "25002", "4", "T-3", "", "1"), null);
        Assert.Equal("Retread", StatusOf(first));
        ConfigurationFacade.CancelMapping(2);
        Assert.Equal(false, Fittings(first.ToString()).Rows[0]["IsRethread"]);
        // The retread is saved again so that UpdateMappingAfterRetread has one to complete; it
        // returns the status to Mapped and keeps the 150 cost from Fitting.
        ConfigurationFacade.InsertUpdateTyreMapping(Fitting(first.ToString(), "25002", "4", "T-3", "", "1"), null);
        ConfigurationFacade.UpdateMappingAfterRetread();
        DataRow retreaded = Fittings(first.ToString()).Rows[0];
        Assert.Equal("Mapped", retreaded["Status"]);
        Assert.Equal(150m, retreaded["RetreadCost"]);

        // CancelMapping(1) removes a pending fitting entirely, so StatusOf returns null.
        int pending = ConfigurationFacade.InsertUpdateTyreMapping(Fitting("", "25002", "5", "T-5"), null);
        ConfigurationFacade.CancelMapping(1);
        Assert.Null(StatusOf(pending));
        Assert.Contains(ConfigurationFacade.GetVendorNamesMapping(1).Tables[0].Rows.Cast<DataRow>(), row => row["VendorName"].Equals("Tyre House"));

        // After removal with a comment, the removed-tyre list holds the row. Deleting the first
        // map then leaves vehicle 25002 with no tyres.
        ConfigurationFacade.RemoveTyreMapping(second, 1, "Worn out");
        DataRow removed = ConfigurationFacade.GetRemovedTyreDetails(1).Tables[0].Select("TyreMapId = " + second).Single();
        Assert.Equal("Worn out", removed["Comments"]);
        ConfigurationFacade.DeleteTyreMapping(first);
        Assert.Empty(TyresOn(25002));
    }

    [Fact]
    public void TyreMakesAndModelsAreSavedListedRenamedAndDeleted()
    {
        ConfigurationFacade.SaveAndUpdateTyreMakeSettings(0, 0, "Bridgestone", 1, "Fuel saving");
        // The duplicate check with a null id returns the matching make row, so it doubles as a way
        // to read the new make's id.
        int make = Convert.ToInt32(ConfigurationFacade.CheckDuplicateTyreModelName(null, "Bridgestone", 1).Tables[0].Rows[0]["MakeId"]);
        ConfigurationFacade.SaveAndUpdateTyreMakeSettings(make, 0, "Bridgestone Corp", 1, "Fuel saving");
        ConfigurationFacade.SaveAndUpdateTyreModelSettings(0, 0, "R249", make, 25001, "22.5", "315", "120000");
        // Reads all makes and models and picks R249 by name. Lifetime comes back as the string
        // "120000".
        DataRow model = ConfigurationFacade.GetTyreMakeandModelDetails(null, false, false, 1).Tables[0].Select("ModelName = 'R249'").Single();
        Assert.Equal("Bridgestone Corp", model["MakeName"]);
        Assert.Equal("Light Truck", model["VehicleTypeName"]);
        Assert.Equal("120000", model["LifeTime"]);
        // With the second argument true, one row per make carries ModelCount, here 1 after adding
        // R249.
        Assert.Equal(1, ConfigurationFacade.GetTyreMakeandModelDetails(make, true, false, 1).Tables[0].Rows[0]["ModelCount"]);

        // Vehicle 25002 yields one brand and one model. Vehicle 0 yields two brand rows.
        DataSet names = ConfigurationFacade.GetBrandModelNamesMapping(1, 25002);
        Assert.Equal("Michelin", names.Tables[0].Rows.Cast<DataRow>().Single()["BrandName"]);
        Assert.Equal("X Multi", names.Tables[1].Rows.Cast<DataRow>().Single()["ModelName"]);
        Assert.Equal(2, ConfigurationFacade.GetBrandModelNamesMapping(1, 0).Tables[0].Rows.Count);
        Assert.Equal(new[] { "T-25001@Front Left" }, TyresOn(25001));

        // Deleting the make with the flag true also removes its model, as the two checks below
        // show.
        ConfigurationFacade.DeleteTyreMakeandModelDetails(make, 1, true, 1);
        Assert.Equal(0, ConfigurationFacade.GetTyreMakeandModelDetails(make, true, false, 1).Tables[0].Rows.Count);
        Assert.Empty(ConfigurationFacade.GetTyreMakeandModelDetails(null, false, false, 1).Tables[0].Select("ModelName = 'R249'"));
    }

    [Fact]
    public void RefrigerationUnitsAreSavedListedByVehicleAndDeleted()
    {
        // Id "0" creates the unit for vehicle 25001. All numbers and flags travel as strings, and
        // the one empty value reads back later as a DBNull AssessedValue.
        ConfigurationFacade.SaveRefrigDetails("0", "Cold Box 26", "Carrier", "X2", "E-26", "C-26", "1.2", new DateTime(2026, 3, 1), "15000", "2025",
            null, "", "Cash", "-20C", "1", "1", "1", "1", "25001");
        DataRow unit = ConfigurationFacade.refgassignedvehicle("25001").Tables[0].Rows.Cast<DataRow>().Single();
        // The id comes back as long but GetRefrigDetails takes an int, hence the cast.
        long unitId = (long)unit["RefrigerationId"];
        DataRow saved = ConfigurationFacade.GetRefrigDetails("1", (int)unitId).Tables[0].Rows[0];
        Assert.Equal(15000m, saved["PurchaseValue"]);
        Assert.Equal(DBNull.Value, saved["AssessedValue"]);
        Assert.Equal("Van 25", saved["VehicleDescription"]);
        Assert.Contains("Cold Box 26", ConfigurationFacade.GetAssinedContainerNames("1").Tables[0].Rows.Cast<DataRow>().Select(row => row["RefrigerationName"]));

        // The first odometer row for vehicle 25001 is expected to be 30500.
        DataRow last = ConfigurationFacade.GetOdometerReadings("25001", 1).Tables[0].Rows[0];
        Assert.Equal(30500m, last["Odometer"]);

        ConfigurationFacade.DeleteRefrigeration(unitId, "1");
        Assert.Equal(0, ConfigurationFacade.refgassignedvehicle("25001").Tables[0].Rows.Count);
    }

    [Fact]
    public void FuelEntriesAreSavedReadForEditUpdatedAndDeleted()
    {
        // Sno 0 inserts. The entry is then found by mode 2 and odometer 1500 because the save
        // returns nothing used here.
        ConfigurationFacade.SaveFuelDetails(0, "25001", "1500", "35", "87.5", "1.5", "1.4", new DateTime(2026, 12, 8), "0.1", "", "1", "1", 2, "2.5", "");
        DataRow entry = ConfigurationFacade.GetFuelManageDetails(0, "1").Tables[0].Select("Mode = 2 AND Odometer = 1500").Single();
        int sno = Convert.ToInt32(entry["Sno"]);
        Assert.Equal("Cold Box 25", entry["Name"]);
        DataRow forEdit = ConfigurationFacade.GetFuelManageDetailsForEdit(sno, "1").Tables[0].Rows[0];
        // PreviousOdometer 1200 comes from the entry before this one; the price is 2.5.
        Assert.Equal(1200m, forEdit["PreviousOdometer"]);
        Assert.Equal(2.5m, forEdit["Price"]);

        // The same call with the real sno updates the entry in place, changing the odometer to
        // 1550.
        ConfigurationFacade.SaveFuelDetails(sno, "25001", "1550", "35", "87.5", "1.5", "1.4", new DateTime(2026, 12, 8), "0.1", "", "1", "1", 2, "2.5", "");
        Assert.Equal(1550m, ConfigurationFacade.GetFuelManageDetails(sno, "1").Tables[0].Rows[0]["Odometer"]);
        // Delete with a second argument of 1 leaves the row in place; only 2 removes it.
        ConfigurationFacade.DeleteFuelDetails(sno, 1);
        Assert.Equal(1, ConfigurationFacade.GetFuelManageDetails(sno, "1").Tables[0].Rows.Count);
        ConfigurationFacade.DeleteFuelDetails(sno, 2);
        Assert.Equal(0, ConfigurationFacade.GetFuelManageDetails(sno, "1").Tables[0].Rows.Count);
    }

    [Fact]
    public void DuplicateFittingsMakesAndUnitsAreFoundButNotTheRowItself()
    {
        // -1 comes back for T-new at location 1 of vehicle 25001, where T-25001 is already fitted,
        // and for fitting T-25001 onto vehicle 25002. In the second case the insert returns -1 and
        // not a new id.
        Assert.Equal(-1, ConfigurationFacade.CheckDuplicateTyreMapping(Fitting("", "25001", "1", "T-new"), null));
        Assert.Equal(-1, ConfigurationFacade.InsertUpdateTyreMapping(Fitting("", "25002", "6", "T-25001"), null));
        // Checking the existing fitting with its own map id returns that id, 25001, not -1.
        Assert.Equal(25001, ConfigurationFacade.CheckDuplicateTyreMapping(Fitting("25001", "25001", "1", "T-25001"), null));

        Assert.Equal(1, ConfigurationFacade.CheckDuplicateTyreModelName(null, "Michelin", 1).Tables[0].Rows.Count);
        // Passing the make's own id excludes it, so no row comes back.
        Assert.Equal(0, ConfigurationFacade.CheckDuplicateTyreModelName(25001, "Michelin", 1).Tables[0].Rows.Count);

        Assert.True(ConfigurationFacade.CheckDuplicateRefrigerator("Cold Box 25", null, "1"));
        Assert.False(ConfigurationFacade.CheckDuplicateRefrigerator("Cold Box 25", 25001, "1"));
        // The same name in organisation "2" is not a duplicate.
        Assert.False(ConfigurationFacade.CheckDuplicateRefrigerator("Cold Box 25", null, "2"));
    }
}
