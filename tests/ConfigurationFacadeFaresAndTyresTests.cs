/*
 * Runs the vendor, fare, route, position and tyre calls of ConfigurationFacade against seeded
 * data. Parameters go in as dictionaries or hashtables whose keys are mostly written like SQL
 * parameter names. Vendor and tyre saves return ids that later reads and deletes use. Deletes
 * return 1 for a removed row and 0 when the vendor or tyre is kept. Vendor assignments are read
 * straight from the VendorVehicles table through ActiveVendorVehicles rather than through the
 * facade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ConfigurationFacadeFaresAndTyresTests
{
    /// <summary>
    /// Filter for GetFareDetails: vendor, organisation and user are fixed, and only the trip, box
    /// and date range vary, with null meaning no value.
    /// </summary>
    private static Dictionary<string, string> Fares(string tripId, string boxId, string start, string end)
    {
        return new Dictionary<string, string> { { "@VendorID", "25001" }, { "TripId", tripId }, { "@boxid", boxId },
            { "@bigOrganizationId", "1" }, { "@bigUserId", "1" }, { "@StartDate", start }, { "@EndDate", end } };
    }

    /// <summary>
    /// Tyre vendor record with an empty vendor id, so a save inserts unless the name is already
    /// taken.
    /// </summary>
    private static Dictionary<string, string> TyreVendor(string name)
    {
        return new Dictionary<string, string> { { "@vendorid", "" }, { "@VendorName", name }, { "@Address", "Al Quoz 3" },
            { "@VendorDesc", "Truck tyres" }, { "@VendorType", "Tyre" }, { "@ContactNo", "04-1" }, { "@MobileNo", "050-1" },
            { "@EmailId", "sales@grip.ae" }, { "@EmailId1", "" }, { "@EmailId2", "" }, { "@State", "Dubai" },
            { "@Zipcode", "000" }, { "@City", "Sharjah" }, { "@bigUserId", "1" }, { "@bigOrganizationId", "1" } };
    }

    /// <summary>
    /// Tyre record with an empty id, so each save inserts; only the cost varies, which lets a test
    /// pass text that is not a number.
    /// </summary>
    private static Dictionary<string, string> Tyre(string cost)
    {
        return new Dictionary<string, string> { { "@TyreID", "" }, { "@VendorId", "25002" }, { "@BillNo", "B-26" },
            { "@Warranty", "2 years" }, { "@BrandName", "Michelin" }, { "@PurchaseDate", "12/05/2026" }, { "@Cost", cost },
            { "@LifeTime", "90000" }, { "@Modal", "X Line" }, { "@Qty", "2" }, { "@Size", "22.5" }, { "@Width", "295" },
            { "@TotalAmount", "1701" }, { "@bigUserId", "1" }, { "@bigOrganizationId", "1" } };
    }

    // The active vendor assignments as "VendorId:BoxId" lines, read straight from the database.
    private static string[] ActiveVendorVehicles()
    {
        // Query returns one line per row, so splitting on newlines with empty entries removed
        // yields just the pairs.
        return FleetDatabase.Query("SELECT CONCAT(VendorId, ':', BoxId) FROM VendorVehicles WHERE IsActive = 1 AND VendorId = 25001 ORDER BY BoxId")
            .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void VendorVehiclesAreAssignedAndUnassignedAndATripFareIsUpdated()
    {
        // Boxes are passed as one comma-separated string with a space after the comma; the pair
        // 25001:25001 is not in that list, so it was already active and stays.
        ConfigurationFacade.AssignVendorVehicles("25001", "1", "1", "25002, 1001", new DateTime(2026, 1, 1), new DateTime(2026, 12, 31),
            "1", "30", "7", "5000", true, "200", false, "1", "hired", 1, null, "ops@example.com");
        Assert.Equal(new[] { "25001:1001", "25001:25001", "25001:25002" }, ActiveVendorVehicles());
        // Unassigning box 1001 removes only that pair.
        ConfigurationFacade.UnAssignedVendorVehicle("25001", "1", "1001", 1, null);
        Assert.Equal(new[] { "25001:25001", "25001:25002" }, ActiveVendorVehicles());

        ConfigurationFacade.UpdateFareDetails(new Dictionary<string, string> { { "TripId", "25002" }, { "PackageLocation", "Port" },
            { "UsersDepartment", "Ops" }, { "AddDistance", "5" }, { "UwDistance", "2.5" }, { "TollCharge", "12" }, { "MaintFare", "30" },
            { "FuelRate", "2.75" }, { "FuelHike", "0.25" }, { "ModifiedBy", "1" } });
        // Filtering by trip id alone returns just that trip, with the updated fare fields beside
        // fields the update did not pass, such as the cost per litre and the vehicle description.
        DataRow trip = ConfigurationFacade.GetFareDetails(Fares("25002", null, null, null)).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal("Port", trip["PackageLocation"]);
        Assert.Equal(2.75m, trip["FuelRate"]);
        Assert.Equal(30m, trip["MaintFare"]);
        Assert.Equal(2.50m, trip["FuelCostPerLit"]);
        Assert.Equal("Van 25", trip["VehicleDescription"]);
        // The other trip keeps its own location, so the update touched only trip 25002.
        Assert.Equal("Jebel Ali", ConfigurationFacade.GetFareDetails(Fares("25001", null, null, null)).Tables[0].Rows[0]["PackageLocation"]);
    }

    [Fact]
    public void RoutesVehicleTypesSalikFareGprsPositionsAndVehiclesNearALandmarkComeBack()
    {
        // The stops string is stored as given and read back unchanged for box 25002.
        ConfigurationFacade.SaveGarminRoute(new Hashtable { { "@RouteName", "Evening run" }, { "@BoxId", "25002" },
            { "@Stops", "25.1,55.2;25.3,55.4" }, { "@bigOrganizationId", "1" }, { "@bigUserId", "1" } });
        DataRow route = ConfigurationFacade.GetGarminRoute(new Hashtable { { "@bigOrganizationId", "1" }, { "@BoxId", "25002" } }).Rows.Cast<DataRow>().Single();
        Assert.Equal("25.1,55.2;25.3,55.4", route["Stops"]);
        Assert.Contains("Trailer", ConfigurationFacade.GetVehicleType().Tables[0].Rows.Cast<DataRow>().Select(row => row["VehicleTypeName"]));

        // The fare passed as text is read back as a decimal.
        ConfigurationFacade.SaveGeozoneSalikFare("5.50");
        Assert.Equal(5.50m, ConfigurationFacade.GetSalikFare("1", 1).Tables[0].Rows[0]["SalikFare"]);

        const string unresolved = "25000000-0000-0000-0000-000000000003";
        // With no position passed, GetGPRSData lists messages still lacking one; passing
        // coordinates with a message id stores them, after which that message drops off the list.
        Assert.Contains(unresolved, ConfigurationFacade.GetGPRSData(null, null, null).Rows.Cast<DataRow>().Select(row => row["MessageInID"]));
        Assert.Equal(25.2049m, ConfigurationFacade.GetGPRSData("25.2049", "55.2709", unresolved).Rows[0]["Latitude"]);
        Assert.DoesNotContain(unresolved, ConfigurationFacade.GetGPRSData(null, null, null).Rows.Cast<DataRow>().Select(row => row["MessageInID"]));

        // Nearest first: the resolved position of 25002 lies about 15 m from the depot, 25001 about 30 m.
        Func<string, long[]> near = radius => ConfigurationFacade.GetVehicleByLandmark(new Hashtable { { "@LandmarkId", "25001" },
            { "@bigOrganizationId", "1" }, { "@Radius", radius } }).Tables[0].Rows.Cast<DataRow>()
            .Select(row => (long)row["BoxId"]).Where(box => box > 25000).ToArray();
        Assert.Equal(new[] { 25002L, 25001L }, near("0"));
        Assert.Equal(new[] { 25002L }, near("20"));
    }

    [Fact]
    public void TyreVendorsTyresAndTheirListsAreSavedReadImportedAndDeleted()
    {
        // The returned vendor id is what the read and delete below use.
        int vendorId = ConfigurationFacade.InsertUpdateVendorTyreInfo(TyreVendor("Road Grip"));
        DataRow vendor = ConfigurationFacade.GetVendorTyreInfo(new Dictionary<string, string> { { "@Vendorid", vendorId.ToString() },
            { "@VendorType", "Tyre" }, { "@bigOrganizationId", "1" } }).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal("Sharjah", vendor["City"]);
        Assert.Contains("Road Grip", ConfigurationFacade.GetVendorNames(1, "Tyre").Tables[0].Rows.Cast<DataRow>().Select(row => row["VendorName"]));
        ConfigurationFacade.DeleteVendorTyreInfo(vendorId);
        // After the delete the same name can be saved again, and DeleteVendorTyreInfo1 returns 1
        // for the row it removes.
        Assert.Equal(1, ConfigurationFacade.DeleteVendorTyreInfo1(ConfigurationFacade.InsertUpdateVendorTyreInfo(TyreVendor("Road Grip"))));
        // Even with an empty vendor type the name is no longer listed.
        Assert.DoesNotContain("Road Grip", ConfigurationFacade.GetVendorNames(1, "").Tables[0].Rows.Cast<DataRow>().Select(row => row["VendorName"]));

        int tyreId = ConfigurationFacade.InsertUpdateTyreDetails(Tyre("850.5"));
        DataRow tyre = ConfigurationFacade.GetTyreInfo(new Dictionary<string, string> { { "@TyreID", tyreId.ToString() }, { "@bigOrganizationId", "1" } }).Tables[0].Rows[0];
        // The month-first purchase date string comes back as a DateTime, and the vendor name is
        // joined in from vendor 25002.
        Assert.Equal(new DateTime(2026, 12, 5), tyre["PurchaseDate"]);
        Assert.Equal("Tyre House", tyre["VendorName"]);
        Assert.Contains(tyreId, ConfigurationFacade.GetTyreId(1).Tables[0].Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["TyreID"])));
        Assert.Equal(1, ConfigurationFacade.DeleteTyreInfo(tyreId));

        // The import reads a table named Sheet1 whose columns are all strings; the vendor is given
        // by name and resolved to its id.
        DataSet import = new DataSet();
        DataTable sheet = import.Tables.Add("Sheet1");
        foreach (string column in new[] { "VendorName", "BillNo", "BrandName", "Modal", "PurchaseDate", "Cost", "Qty" })
            sheet.Columns.Add(column);
        sheet.Rows.Add("Tyre House", "B-30", "Bridgestone", "R249", "2026-12-10", "700", "6");
        ConfigurationFacade.ImportTyreDetails(ref import, "1", "1");
        // A tyre id of "0" lists every tyre of the organisation, so the imported one is picked out
        // by bill number.
        DataRow imported = ConfigurationFacade.GetTyreInfo(new Dictionary<string, string> { { "@TyreID", "0" }, { "@bigOrganizationId", "1" } })
            .Tables[0].Select("BillNo = 'B-30'").Single();
        // The text quantity "6" is stored and read back as an int.
        Assert.Equal(25002, imported["VendorId"]);
        Assert.Equal(6, imported["Qty"]);

        Assert.Contains("Van 25", ConfigurationFacade.GetVehicleTyreNames(1).Tables[0].Rows.Cast<DataRow>().Select(row => row["VehicleName"]));
        Assert.Equal("Front Right", ConfigurationFacade.GetAxleLocation(1).Tables[0].Select("TyreLocationID = 2")[0]["LocationName"]);
    }

    [Fact]
    public void AVendorOrTyreInUseIsKeptAndAnUnreadableCostIsRefused()
    {
        // Saving a vendor under a name that already exists returns -1 instead of an id.
        Assert.Equal(-1, ConfigurationFacade.InsertUpdateVendorTyreInfo(TyreVendor("Tyre House")));
        // Vendor 25002 and tyre 25001 are kept, each delete returning 0, and the tyre can still be
        // read afterwards.
        Assert.Equal(0, ConfigurationFacade.DeleteVendorTyreInfo1(25002));
        Assert.Equal(0, ConfigurationFacade.DeleteTyreInfo(25001));
        Assert.Equal(1, ConfigurationFacade.GetTyreInfo(new Dictionary<string, string> { { "@TyreID", "25001" }, { "@bigOrganizationId", "1" } }).Tables[0].Rows.Count);

        // A cost that is not a number makes the save throw SqlException instead of returning an
        // id.
        Assert.Throws<SqlException>(() => ConfigurationFacade.InsertUpdateTyreDetails(Tyre("nine hundred")));
        // Trip "0" with box 25002 and a date range finds no fare rows.
        Assert.Equal(0, ConfigurationFacade.GetFareDetails(Fares("0", "25002", "12/01/2026", "12/31/2026")).Tables[0].Rows.Count);
    }
}
