/*
 * Checks the landmark facade against seeded landmark 18001 and its vehicles. Landmarks and
 * categories go through add, edit, duplicate check and delete, and vehicle searches are compared
 * with the seed. Some facade calls return an open SqlDataReader, which Read loads into a table and
 * disposes, while others return DataSets.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class LandMarkFacadeTests
{
    /// <summary>
    /// One-row notification list, passed with every add or update.
    /// </summary>
    private static DataTable Notify()
    {
        DataTable table = new DataTable();
        table.Columns.Add("Email");
        table.Rows.Add("ops@example.com");
        return table;
    }

    /// <summary>
    /// Load reads the reader to its end, and the using block closes it even if loading throws.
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

    [Fact]
    public void ALandmarkIsAddedUpdatedFoundAsDuplicateAndDeleted()
    {
        // The long overload adds the landmark with id 0 and category 18001. The new id is then
        // found by name in the list.
        LandmarkFacade.Add_UpdateLandMark(0, 1, "City Mall", 1, "25.118", "55.2", "Mall gate", 300, "mall@example.com", "Al Barsha", "", 1, 0, 0, 4, 1, 18001, Notify());
        long id = Convert.ToInt64(LandmarkFacade.GetLandMarks(1, 18001, "1").Tables[0].Select("LandmarkName = 'City Mall'")[0]["LandmarkId"]);
        // With no id, any row with the name counts as a duplicate. With the landmark's own id that
        // row is excluded, so a name never clashes with itself.
        Assert.True(LandmarkFacade.CheckDuplicateLandmarkName(null, "City Mall", 1));
        Assert.False(LandmarkFacade.CheckDuplicateLandmarkName(id, "City Mall", 1));

        // The shorter overload updates by id and takes no category, yet the category is expected
        // to stay 18001.
        LandmarkFacade.Add_UpdateLandMark((int)id, 1, "City Mall North", "25.119", "55.201", "North gate", 400, "mall@example.com", "Al Barsha", "", 1, 0, 0, 4, Notify());
        // Mode 1 reads the landmark back. Mode 2 below deletes it, after which the list no longer
        // holds it and its name is free again.
        DataRow edited = Read(LandmarkFacade.Edit_Delete_LandMarks(id.ToString(), 1)).Rows[0];
        Assert.Equal("City Mall North", edited["LandmarkName"]);
        Assert.Equal(400, Convert.ToInt32(edited["Radius"]));
        Assert.Equal(18001L, edited["CategoryId"]);
        Assert.Equal("Zayed Fuel Station", LandmarkFacade.GetLandMarks((long?)1).Tables[0].Select("LandmarkId = 18001")[0]["LandmarkName"]);

        Read(LandmarkFacade.Edit_Delete_LandMarks(id.ToString(), 2));
        Assert.Empty(LandmarkFacade.GetLandMarks(1, null, "1").Tables[0].Select("LandmarkId = " + id));
        Assert.False(LandmarkFacade.CheckDuplicateLandmarkName(null, "City Mall North", 1));
    }

    [Fact]
    public void ACategoryIsAddedFoundAsDuplicateListedAndDeleted()
    {
        // Passing "0" as the second argument adds a category and returns its new CategoryId.
        long id = Convert.ToInt64(LandmarkFacade.GetCategory("1", "0", "Parking", "Parking lots", "parking.png").Tables[0].Rows[0]["CategoryId"]);
        Assert.True(LandmarkFacade.CheckDuplicateLandmarkCategory(null, "Parking", 1));
        Assert.False(LandmarkFacade.CheckDuplicateLandmarkCategory(id, "Parking", 1));
        Assert.Equal("parking.png", LandmarkFacade.GetAllCategory(1).Tables[0].Select("CategoryId = " + id)[0]["ImagePath"]);
        Assert.Equal("Parking", Read(LandmarkFacade.GetLandMarksCategory("1", id.ToString(), 1)).Rows.Cast<DataRow>().Single()["CategoryName"]);

        Read(LandmarkFacade.DeleteCategory(id, 1));
        Assert.Empty(Read(LandmarkFacade.GetLandMarksCategory("1", null, 0)).Select("CategoryId = " + id));
    }

    [Fact]
    public void VehiclesAreFoundByCriteriaAndMeasuredToTheLandmarks()
    {
        // Only seeded landmarks, ids 18000 to 18999, are considered. The nearest must be under 0.1
        // km from the vehicle.
        DataRow nearest = LandmarkFacade.GetLandmarks_SelectedVehicle(1, 18001).Tables[0].Select("LandmarkId >= 18000 AND LandmarkId < 19000")[0];
        Assert.Equal("Zayed Fuel Station", nearest["LandmarkName"]);
        Assert.True(Convert.ToDecimal(nearest["DistanceKm"]) < 0.1m);

        // Searching near landmark 18001 with "Zayed" finds only Van 18, and "1802" in another slot
        // finds only Van 19. Truck or Al Khail in their slots give no rows.
        DataTable nearZayed = LandmarkFacade.SearchVehicleByCriteria(18001, "", "", "", "Zayed", "", "1").Tables[0];
        Assert.Equal(new[] { "Van 18" }, nearZayed.Rows.Cast<DataRow>().Select(row => (string)row["VehicleDescription"]));
        Assert.Equal("Van 19", LandmarkFacade.SearchVehicleByCriteria(0, "", "", "", "", "1802", "1").Tables[0].Rows.Cast<DataRow>().Single()["VehicleDescription"]);
        Assert.Empty(LandmarkFacade.SearchVehicleByCriteria(18001, "Truck", "", "", "", "", "1").Tables[0].Rows);
        Assert.Empty(LandmarkFacade.SearchVehicleByCriteria(18001, "", "Al Khail", "", "", "", "1").Tables[0].Rows);
    }
}
