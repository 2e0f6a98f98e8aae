/*
 * Tests the school and student imports, parent notifications, app models, stop points, vendors and
 * several listing methods of ConfigurationFacade on a shared database, mostly with IDs in the
 * 24000 range. The imports take whole DataTables. Many other calls take Hashtables or dictionaries
 * keyed by SQL parameter names with the "@" prefix, and each write is checked through the facade's
 * matching read method. Ids reads a numeric column as longs, and Vendor builds a full vendor
 * parameter set in which only the name and fuel cost vary. Some assertions depend on rows the
 * tests never write, such as student ST-001, landmark 24001 and vendor 24001.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ConfigurationFacadeSchoolsAndVendorsTests
{
    /// <summary>
    /// Convert.ToInt64 accepts int, long or numeric text but throws on DBNull, so a null ID in the
    /// column fails the test. ToArray reads all the rows at once.
    /// </summary>
    private static long[] Ids(DataTable table, string column)
    {
        return table.Rows.Cast<DataRow>().Select(row => Convert.ToInt64(row[column])).ToArray();
    }

    private static Dictionary<string, string> Vendor(string name, string fuelCost)
    {
        return new Dictionary<string, string> {
            { "@vendorid", "" }, { "@VendorName", name }, { "@WorkOrder", "WO-24" }, { "@ContractFrom", "12/01/2026 00:00:00" },
            { "@ContractTo", "11/30/2027 00:00:00" }, { "@FxCostPerMonth", "1500" }, { "@FxKMPerMonth", "3000" }, { "@DutyHourType", "12" },
            { "@FuelCostPerLit", fuelCost }, { "@LiterPerKm", "0.3" }, { "@ExCostPerKm", "0.8" }, { "@ExCostPerHr", "20" }, { "@bigUserId", "1" },
            { "@selectedate", "<Vehicles><BoxId>24002</BoxId></Vehicles>" }, { "@bigOrganizationId", "1" } };
    }

    [Fact]
    public void AnImportThatFailsKeepsTheRowsItWouldReplace()
    {
        // The first imports must succeed so that school 24004 and student ST-004 exist before the
        // failing imports below.
        DataTable schools = new DataTable();
        schools.Columns.Add("SchoolID", typeof(long));
        schools.Columns.Add("SchoolName");
        schools.Columns.Add("OrganizationID", typeof(long));
        schools.Rows.Add(24004L, "River School", 1L);
        ConfigurationFacade.InsertInto_AI_Tbl_SchoolMaster(schools, "1");
        DataTable students = new DataTable();
        students.Columns.Add("StudentMasterID", typeof(long));
        students.Columns.Add("StudentID");
        students.Columns.Add("StudentFirstName");
        students.Columns.Add("SchoolID", typeof(long));
        students.Columns.Add("OrganizationID", typeof(long));
        students.Rows.Add(24004L, "ST-004", "Ria", 24004L, 1L);
        ConfigurationFacade.InsertInto_AI_Tbl_StudentMaster(students, "1");

        // With the extra Motto column, each import throws; ThrowsAny accepts any exception type.
        schools.Columns.Add("Motto");
        students.Columns.Add("Motto");
        Assert.ThrowsAny<Exception>(() => ConfigurationFacade.InsertInto_AI_Tbl_SchoolMaster(schools, "1"));
        Assert.ThrowsAny<Exception>(() => ConfigurationFacade.InsertInto_AI_Tbl_StudentMaster(students, "1"));

        // The rows from the first imports are still there, so a failed import does not remove the
        // rows it would have replaced.
        Assert.Contains(24004L, Ids(ConfigurationFacade.GetSchoolDetails("1").Tables[0], "SchoolID"));
        Assert.Equal("1", ConfigurationFacade.StudentIDExist("ST-004"));
    }

    [Fact]
    public void ImportedSchoolsAndStudentsReplaceTheirRowsAndAreFound()
    {
        DataTable schools = new DataTable();
        schools.Columns.Add("SchoolID", typeof(long));
        schools.Columns.Add("SchoolName");
        schools.Columns.Add("OrganizationID", typeof(long));
        schools.Rows.Add(24002L, "Hill School", 1L);
        schools.Rows.Add(24003L, "Lake School", 1L);
        ConfigurationFacade.InsertInto_AI_Tbl_SchoolMaster(schools, "1");
        schools.Rows[1]["SchoolName"] = "Lake Academy";
        // Importing the same SchoolIDs again with a changed name updates the rows in place. If
        // copies were added, the Select would return four rows and the comparison would fail.
        ConfigurationFacade.InsertInto_AI_Tbl_SchoolMaster(schools, "1");
        DataRow[] imported = ConfigurationFacade.GetSchoolDetails("1").Tables[0].Select("SchoolID IN (24002, 24003)");
        Assert.Equal(new[] { "Hill School", "Lake Academy" }, imported.Select(row => (string)row["SchoolName"]));

        DataTable students = new DataTable();
        students.Columns.Add("StudentMasterID", typeof(long));
        students.Columns.Add("StudentID");
        students.Columns.Add("StudentFirstName");
        students.Columns.Add("SchoolID", typeof(long));
        students.Columns.Add("RFID");
        students.Columns.Add("OrganizationID", typeof(long));
        students.Rows.Add(24002L, "ST-002", "Rory", 24002L, "RF-24002", 1L);
        ConfigurationFacade.InsertInto_AI_Tbl_StudentMaster(students, "1");
        // The identical student row is imported a second time without error, and StudentIDExist
        // still answers "1".
        ConfigurationFacade.InsertInto_AI_Tbl_StudentMaster(students, "1");
        Assert.Equal("1", ConfigurationFacade.StudentIDExist("ST-002"));
        // With an empty student ID, mode "2" finds the student by the RFID card alone.
        Assert.Equal("Rory", ConfigurationFacade.CheckStudentDataDuplicate("", "1", "RF-24002", "2").Tables[0].Rows[0]["StudentFirstName"]);

        // The IDs are passed as one comma-separated string. The result gives a StudentCount per
        // school, in order: 1 for 24002, which holds the student imported above, and 0 for 24003.
        DataTable check = ConfigurationFacade.DeleteSchoolValidation("24002,24003", "1").Tables[0];
        Assert.Equal(new long[] { 1, 0 }, check.Rows.Cast<DataRow>().Select(row => Convert.ToInt64(row["StudentCount"])));
        // Only the school without students is deleted.
        ConfigurationFacade.DeleteSchool("24003", "1");
        Assert.DoesNotContain(24003L, Ids(ConfigurationFacade.GetSchoolDetails("1").Tables[0], "SchoolID"));
        // The station and the reporting person come from rows of organization 1 that already
        // exist.
        Assert.Equal("Oak Street Stop", ConfigurationFacade.GetStationName("School Buses", "0", "1", "1", "0").Tables[0].Rows[0]["StationName"]);
        Assert.Contains("Fleet Administrator", ConfigurationFacade.GetReportingPerson("1").Tables[0].Rows.Cast<DataRow>().Select(row => row["ReportingPerson"]));
    }

    [Fact]
    public void ParentNotificationsAppModelsAndAppVehicleNamesAreSavedReadAndDeleted()
    {
        // ID 0 inserts a new notification, and its new ID is then found by name.
        ConfigurationFacade.SaveUpdateAndDeleteParentNotification(0, "Bus late 24", "10 min late", new DateTime(2026, 12, 31), 1, "24001", 1, 1, false);
        DataRow saved = ConfigurationFacade.GetParentNotifications(1, null).Tables[0].Select("NotificationName = 'Bus late 24'").Single();
        long id = Convert.ToInt64(saved["NotificationId"]);
        Assert.Equal(new DateTime(2026, 12, 31), saved["ExpiryDate"]);
        // Passing the ID updates that row, and a null expiry date clears the stored one, which
        // then reads back as DBNull.
        ConfigurationFacade.SaveUpdateAndDeleteParentNotification(id, "Bus late 24", "20 min late", null, 1, "24001", 1, 1, false);
        DataRow updated = ConfigurationFacade.GetParentNotifications(1, id).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal("20 min late", updated["Description"]);
        Assert.Equal(DBNull.Value, updated["ExpiryDate"]);
        Assert.Equal("24001", updated["StudentIDs"]);
        // After the delete, asking for this ID returns an empty table rather than throwing.
        ConfigurationFacade.DeleteParentNotification(id, 1, true);
        Assert.Equal(0, ConfigurationFacade.GetParentNotifications(1, id).Tables[0].Rows.Count);
        Assert.Contains("ST-001", ConfigurationFacade.GetStudentsRegisteredWithParentApp(1).Tables[0].Rows.Cast<DataRow>().Select(row => row["StudentID"]));

        // A null "@ModelId" inserts. A 0 as the second LoadModelDetails_App argument lists all
        // models, while a model ID returns only that model.
        ConfigurationFacade.SaveModelDetails_App(new Hashtable { { "@ModelId", null }, { "@ModelName", "Model 24" }, { "@bigOrganizationID", "1" }, { "@bigUserId", "1" } });
        int modelId = Convert.ToInt32(ConfigurationFacade.LoadModelDetails_App(1, 0, 1).Tables[0].Select("ModelName = 'Model 24'").Single()["ModelId"]);
        Assert.Equal("Model 24", ConfigurationFacade.LoadModelDetails_App(1, modelId, 1).Tables[0].Rows.Cast<DataRow>().Single()["ModelName"]);
        ConfigurationFacade.DeleteModelDetails_App(new Hashtable { { "@ModelId", modelId }, { "@bigOrganizationID", "1" } });
        Assert.Equal(0, ConfigurationFacade.LoadModelDetails_App(1, modelId, 1).Tables[0].Rows.Count);

        // With true, this call stores the name "Yellow Bus" for VehId 24001. With false and no ID,
        // it returns the list read on the next line.
        ConfigurationFacade.LoadVehicleDetails_App(1, true, 24001, "Yellow Bus");
        Assert.Equal("Yellow Bus", ConfigurationFacade.LoadVehicleDetails_App(1, false, 0, null).Tables[0].Select("VehId = 24001").Single()["VehName"]);
    }

    [Fact]
    public void GarminStopsLandmarksVehiclesContactsGeozonesAndNewsAreListed()
    {
        Assert.Equal("Main Depot", ConfigurationFacade.LoadLandmarks(new Hashtable { { "@bigOrganizationID", "1" } }).Tables[0].Select("LandmarkId = 24001").Single()["LandmarkName"]);
        Hashtable box = new Hashtable { { "@intBoxId", "24001" }, { "@bitIsStopPoint", "1" } };
        // The query returns the next StopId for box 24001. Once a stop point is saved with that
        // ID, the same query returns one more.
        long stopId = Convert.ToInt64(ConfigurationFacade.StopstoGarmin(box).Tables[0].Rows[0]["StopId"]);
        ConfigurationFacade.SaveWayPointOrStopPoint(new Hashtable { { "@StopId", stopId }, { "@intBoxId", "24001" }, { "@LandmarkId", "24001" },
            { "@Message", "Go to depot" }, { "@bitIsStopPoint", "1" }, { "@bigOrganizationID", "1" }, { "@bigUserId", "1" } });
        Assert.Equal(stopId + 1, Convert.ToInt64(ConfigurationFacade.StopstoGarmin(box).Tables[0].Rows[0]["StopId"]));
        // The boolean selects between two status lists. Rows are picked by index, so the order of
        // each list matters.
        Assert.Equal("Sent", ConfigurationFacade.LoadStopStatusForGarmin(true).Tables[0].Rows[0]["StatusName"]);
        Assert.Equal("Reached", ConfigurationFacade.LoadStopStatusForGarmin(false).Tables[0].Rows[1]["StatusName"]);

        Assert.Contains(24002L, Ids(ConfigurationFacade.GetVehicleDetailsDS("1", "1").Tables[0], "BoxId"));
        // The boxes returned for "24001" must come back in the order 24001, 24002.
        Assert.Equal(new long[] { 24001, 24002 }, Ids(ConfigurationFacade.GetVehicleDetailsByUserDS("1", "24001").Tables[0], "BoxId"));
        Assert.Equal("Fleet Desk", ConfigurationFacade.GetOrganizationContactDetails(1).Tables[0].Rows[0]["ContactPerson"]);
        // In this result, box 1001 is already marked as assigned and box 24001 is not.
        DataTable geozone = ConfigurationFacade.GetAssignGeozoneVehicles(24001, 1, 1, 0).Tables[0];
        Assert.Equal(1L, Convert.ToInt64(geozone.Select("BoxId = 1001").Single()["IsAssigned"]));
        Assert.Equal(0L, Convert.ToInt64(geozone.Select("BoxId = 24001").Single()["IsAssigned"]));
        // Passing 1 as the second argument returns a single item. Null returns all items,
        // including the one titled "Welcome".
        Assert.Equal(1, ConfigurationFacade.GetLatestNewsAndTips(1, 1, 1).Tables[0].Rows.Count);
        Assert.Contains("Welcome", ConfigurationFacade.GetLatestNewsAndTips(1, null, 1).Tables[0].Rows.Cast<DataRow>().Select(row => row["Title"]));
    }

    [Fact]
    public void AVendorIsSavedWithItsVehiclesListedAndDeleted()
    {
        // InsertVendorInfo returns the new vendor's ID as an int, which the reads below pass back
        // as text.
        int id = ConfigurationFacade.InsertVendorInfo(Vendor("Desert Hire 24", "2.5"));
        DataRow vendor = ConfigurationFacade.GetVendorInfo(new Dictionary<string, string> { { "@Vendorid", id.ToString() }, { "@bigOrganizationId", "1" } }).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal("Desert Hire 24", vendor["VendorName"]);
        // 2.5m matches only if FuelCostPerLit is a decimal column, which means the text "2.5" was
        // converted on save.
        Assert.Equal(2.5m, vendor["FuelCostPerLit"]);
        Assert.Equal(new long[] { 24002 }, Ids(ConfigurationFacade.GetVendorVehicles(id.ToString(), "1", "1").Tables[0], "BoxId"));
        // Each tyre stock row carries its vendor's name, taken from an existing vendor.
        DataTable tyres = ConfigurationFacade.GetTyreStockInfo(new Dictionary<string, string> { { "@bigOrganizationId", "1" }, { "@bigUserId", "1" } }).Tables[0];
        Assert.Equal("City Hire", tyres.Select("TyreMake = 'Roadmaster'").Single()["VendorName"]);

        // A "@Vendorid" of "0" lists every vendor of the organization. The deleted vendor must be
        // gone while vendor 24001 remains, so only the given ID is removed.
        ConfigurationFacade.DeleteVendorInfo(id);
        DataTable all = ConfigurationFacade.GetVendorInfo(new Dictionary<string, string> { { "@Vendorid", "0" }, { "@bigOrganizationId", "1" } }).Tables[0];
        Assert.DoesNotContain((long)id, Ids(all, "Vendorid"));
        Assert.Contains(24001L, Ids(all, "Vendorid"));
    }

    [Fact]
    public void DuplicateChecksFindTheStudentByIdOrCardOnly()
    {
        // Mode "1" finds ST-001 by its student ID when no card is given.
        Assert.Equal(24001L, Convert.ToInt64(ConfigurationFacade.CheckStudentDataDuplicate("ST-001", "1", "", "1").Tables[0].Rows[0]["StudentMasterID"]));
        // Mode "2" looks only at the card, so the matching student ID alone produces no row.
        Assert.Equal(0, ConfigurationFacade.CheckStudentDataDuplicate("ST-001", "1", "RF-none", "2").Tables[0].Rows.Count);
        // This overload returns a string, "0" for an unknown ID.
        Assert.Equal("0", ConfigurationFacade.StudentIDExist("ST-999"));
    }

    [Fact]
    public void AVendorWithAFigureThatIsNoNumberIsRefusedAndNothingIsSaved()
    {
        // The text "cheap" cannot become a number in the database, which raises SqlException. The
        // listing then shows that no vendor with this name was left behind.
        Assert.Throws<SqlException>(() => ConfigurationFacade.InsertVendorInfo(Vendor("Broken Hire 24", "cheap")));
        DataTable all = ConfigurationFacade.GetVendorInfo(new Dictionary<string, string> { { "@Vendorid", "0" }, { "@bigOrganizationId", "1" } }).Tables[0];
        Assert.Empty(all.Select("VendorName = 'Broken Hire 24'"));
    }
}
