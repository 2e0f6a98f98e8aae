/*
 * Drives the fleet, notification, cost, vehicle and e-mail methods of ConfigurationFacade against
 * a live database and reads every write back through the facade's own query methods. Of turns
 * alternating key and value strings into the dictionaries most calls take, and Column flattens one
 * column of a result table to strings so that assertions compare text. The tests rely on rows they
 * never write, such as fleets 20001 and 20002, user 20002 named clerk20 and the vehicle type
 * "Van", and they mostly use IDs in the 20000 range. The Database collection makes xUnit run these
 * tests one at a time with the other classes in that collection, since they all share the same
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ConfigurationFacadeFleetsTests
{
    /// <summary>
    /// Reads the arguments in pairs, so ("FleetID", "20002") becomes one entry. An odd count throws
    /// IndexOutOfRangeException on the missing value, and a repeated key keeps its last value. The
    /// dictionary uses the default case-sensitive comparer, so the facade sees each key exactly as
    /// it is written here.
    /// </summary>
    internal static Dictionary<string, string> Of(params string[] keysAndValues)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        for (int i = 0; i < keysAndValues.Length; i += 2)
            values[keysAndValues[i]] = keysAndValues[i + 1];
        return values;
    }

    /// <summary>
    /// Converts each value through Convert.ToString, so a numeric column such as VehicleId compares
    /// equal to "20002". The sequence is lazy: the rows are read only when the assertion enumerates
    /// it.
    /// </summary>
    internal static IEnumerable<string> Column(DataTable table, string column)
    {
        return table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row[column]));
    }

    [Fact]
    public void NotificationsCostsAndLandingPagesAreSavedAndReadBack()
    {
        // The flags go in as the strings "True" and "False"; the read-back below expects them as
        // booleans.
        ConfigurationFacade.UpdateNotifications(Of("FleetID", "20002", "Email", "south@fleet.test", "SMS", "0500020002",
            "Notify", "True", "Warning", "False", "Critical", "True"));
        // NotificationId "0" returns the whole list. Single also fails if fleet 20002 has more
        // than one notification row.
        DataRow south = ConfigurationFacade.GetAllNotifications(Of("NotificationId", "0")).Tables[0].Select("FleetID = 20002").Single();
        Assert.Equal("south@fleet.test", south["Email"]);
        // The boxed values are compared with Equals, so the columns must come back typed as bool;
        // the strings "True" and "False" would not match.
        Assert.Equal(new object[] { true, false, true }, new[] { south["Notify"], south["Warning"], south["Critical"] });
        ConfigurationFacade.DeleteFleetNotifications(Of("FleetID", "20002"));
        Assert.Empty(ConfigurationFacade.GetAllNotifications(Of("NotificationId", "0")).Tables[0].Select("FleetID = 20002"));

        // A null first argument creates a new cost. The listing call below passes 0 instead of an
        // ID to get all costs.
        ConfigurationFacade.SaveROICosts(null, "Tyres", "Four tyres", 20002, 1, 1, false);
        DataSet costs;
        ConfigurationFacade.GetAllROICosts(0, 1, 1, out costs);
        Assert.Contains("Tyres", Column(costs.Tables[0], "CostName"));
        // Amounts are passed as a table whose rows pair a CostId with its Amount, both as text.
        DataTable amounts = new DataTable();
        amounts.Columns.Add("CostId");
        amounts.Columns.Add("Amount");
        amounts.Rows.Add("20002", "300.50");
        ConfigurationFacade.SaveVehicleCosts(null, 20004, amounts, 1, 1);
        ConfigurationFacade.GetVehicleCostAssignment(null, 1, 1, 20004, null, null, out costs);
        // The expected value is boxed and compared with decimal Equals, so the column must be
        // decimal. Trailing zeros are ignored, so a stored 300.5 still matches 300.50m.
        Assert.Equal(300.50m, costs.Tables[0].Rows.Cast<DataRow>().Single()["Amount"]);

        // With true, the call returns the fleet's chosen landing page. With false, it lists the
        // modules, and 4 must come before 7.
        Assert.Equal("~/Forms/RoutePanel.aspx", ConfigurationFacade.GetLandingPages(null, 20001, true).Tables[0].Rows[0]["PageUrl"]);
        Assert.Equal(new[] { "4", "7" }, Column(ConfigurationFacade.GetLandingPages(null, 20001, false).Tables[0], "ModuleId"));
    }

    [Fact]
    public void AFleetIsCreatedEditedGivenVehiclesAndUsersAndDeleted()
    {
        // An empty FleetID makes this an insert, so the next line looks up the new ID by name.
        ConfigurationFacade.SaveFleet(Of("FleetID", "", "FleetName", "West Fleet", "Description", "Cars", "Notify", "True",
            "Warning", "True", "Critical", "False", "Emails", "west@fleet.test", "SMS", "0500020009", "OrgnID", "1",
            "CreatedBy", "1", "Timezone", "4"));
        string west = Convert.ToString(ConfigurationFacade.CheckFleet(Of("FleetName", "West Fleet")).Rows[0]["FleetID"]);
        // Insert_Fleet returns the saved row, and its Description has lost the spaces around it.
        DataTable inserted = ConfigurationFacade.Insert_Fleet(Of("FleetName", "East Fleet", "Description", " Trucks ")).Tables[0];
        Assert.Equal("Trucks", inserted.Rows[0]["Description"]);
        Assert.Contains("East Fleet", Column(ConfigurationFacade.GetAllFleets(null, 1, 1).Tables[0], "FleetName"));

        // Names are trimmed on edit too, as the reader check shows.
        ConfigurationFacade.Edit_FleetMgmtdetails(Of("FleetID", west, "FleetName", " West Fleet B ", "Description", "Renamed"));
        // The reader keeps its connection open, so the using block closes it before the next
        // facade call.
        using (SqlDataReader reader = ConfigurationFacade.GetFleetdetail(long.Parse(west)))
        {
            Assert.True(reader.Read());
            Assert.Equal("West Fleet B", reader["FleetName"]);
        }

        // Vehicle 20002 and user 20002 already exist; the user's name, clerk20, is checked below.
        ConfigurationFacade.SaveAssignedVehicles(Of("FleetID", west, "VehicleId", "20002", "IsActive", "1", "AssignedBy", "1"));
        ConfigurationFacade.SaveAssignedUsers(Of("FleetID", west, "UserId", "20002", "AssignedBy", "1"));
        Assert.Equal(new[] { "20002" }, Column(ConfigurationFacade.GetAllVehicles(Of("FleetID", west)).Tables[0], "VehicleId"));
        // This method reads the key spelled "FleetId". The last test in this class shows that
        // "FleetID" is not found there.
        Assert.DoesNotContain("20002", Column(ConfigurationFacade.GetUnassignedFleetVehicles(Of("FleetId", west)).Tables[0], "VehicleId"));
        Assert.Equal(new[] { "clerk20" }, Column(ConfigurationFacade.GetAllUsers(Of("FleetID", west)).Tables[0], "UserName"));
        Assert.Contains(west, Column(ConfigurationFacade.GetFleetByUser(20002).Tables[0], "FleetID"));

        // The deletes only clear the fleet's assignments. User 20002 afterwards appears among the
        // fleet's unassigned users.
        ConfigurationFacade.DeleteVehicles(Of("FleetID", west));
        ConfigurationFacade.DeleteUsers(Of("FleetID", west));
        Assert.Empty(ConfigurationFacade.GetAllVehicles(Of("FleetID", west)).Tables[0].Rows.Cast<DataRow>());
        Assert.Contains("clerk20", Column(ConfigurationFacade.GetUnassignedFleetUsers(Of("FleetID", west)).Tables[0], "UserName"));
        ConfigurationFacade.DeleteFleet(Of("FleetID", west));
        Assert.Empty(ConfigurationFacade.GetAllFleets(Of("FleetID", west)).Tables[0].Rows.Cast<DataRow>());
    }

    [Fact]
    public void EmailDetailsVehiclesAndVehicleInformationAreSavedAndReadBack()
    {
        // Here the flags are passed as "1" and "0" and the SMS key is the lower-case "sms". The
        // e-mail is trimmed before it is stored.
        ConfigurationFacade.Edit_Emaildetails(Of("FleetID", "20001", "FleetName", "North Fleet", "Email", " ops@fleet.test ",
            "Notify", "1", "Warning", "0", "Critical", "1", "sms", "0500029999"));
        using (SqlDataReader reader = ConfigurationFacade.GetEmaildetail(20001))
        {
            Assert.True(reader.Read());
            Assert.Equal("ops@fleet.test", reader["Email"]);
            Assert.Equal("0500029999", reader["SMS"]);
        }
        Assert.Contains("ops@fleet.test", Column(ConfigurationFacade.GetAllEmailDetails().Tables[0], "Email"));

        Assert.Contains("Van", Column(ConfigurationFacade.GetAllVehicleType().Tables[0], "VehicleTypeName"));
        // VehicleTypeId 20002 is the type named "Van", as the details query below confirms. The
        // VIN has spaces around it.
        ConfigurationFacade.Insert_Vehicle(Of("VehicleDescription", "Truck 20003", "Vin", " VIN20003 ", "LicensePlate", "DXB-20003",
            "VehicleTypeId", "20002", "MakeId", "3", "ModelId", "4", "ModelYear", "2024", "Color", "Red", "Email", "t@fleet.test", "BoxId", "20003"));
        Assert.Contains("20003", Column(ConfigurationFacade.GetAllBoxid().Tables[0], "BoxId"));
        Assert.Equal("Van", ConfigurationFacade.GetAllVehicleDetails().Tables[0].Select("VehicleId = 20003")[0]["VehicleTypeName"]);
        // The update changes the description, year, colour and type of the vehicle inserted above;
        // only the description and year are checked.
        ConfigurationFacade.Update_Vehicle(Of("VehicleDescription", "Truck 20003 B", "Vin", "VIN20003", "LicensePlate", "DXB-20003",
            "VehicleTypeId", "20001", "MakeId", "3", "ModelId", "4", "ModelYear", "2025", "Color", "Blue", "VehicleId", "20003",
            "Email", "t@fleet.test", "BoxId", "20003"));
        using (SqlDataReader reader = ConfigurationFacade.GetVehicleDetailsforedit(20003))
        {
            Assert.True(reader.Read());
            Assert.Equal("Truck 20003 B", reader["VehicleDescription"]);
            Assert.Equal(2025, Convert.ToInt32(reader["ModelYear"]));
        }
        // Returns true because the plate belongs to vehicle 20001, not to vehicle 20003, which is
        // the one being checked.
        Assert.True(ConfigurationFacade.CheckDuplicate(20003, 1, null, null, "DXB-20001", null));
        Assert.Equal(new[] { "Bus 20001" }, Column(ConfigurationFacade.GetVehicleByFleetID(20001, "1").Tables[0], "VehicleDescription"));

        // Each recipient row becomes a notification for the vehicle's box, which is found below
        // with BoxId 20001.
        DataTable recipients = new DataTable();
        recipients.Columns.Add("Email");
        recipients.Columns.Add("MobileNo");
        recipients.Rows.Add("bus@fleet.test", "0500021111");
        // For 20001L to match, VehicleId in the returned table must be a 64-bit integer.
        DataTable saved = ConfigurationFacade.SaveVehicleInformation(20001, 20001, 20001, "Bus 20001", 1, "INT-1", "VIN20001", 2,
            "DXB-20001", 2023, "Yellow", true, true, false, 1, new DateTime(2026, 12, 13), 1, recipients, "Bus One", "Depot", "School",
            null, null, null, null, 100, 200, null, 1, 40, 1, 1, 10, null, null, 0, null, true);
        Assert.Equal(20001L, saved.Rows[0]["VehicleId"]);
        Assert.Equal("bus@fleet.test", ConfigurationFacade.GetAllNotifications(Of("NotificationId", "")).Tables[0].Select("BoxId = 20001")[0]["Email"]);
        // No read-back follows, so this only requires that the document save does not throw.
        ConfigurationFacade.SaveVehicleDocuments(20001, "Insurance.pdf", null, 1, new DateTime(2026, 12, 13));
    }

    [Fact]
    public void AFleetNameIsCheckedAndAnEditChangesOnlyItsFleet()
    {
        // The name must match exactly. An unknown name yields an empty table, not an exception.
        Assert.Single(ConfigurationFacade.CheckFleet(Of("FleetName", "North Fleet")).Rows.Cast<DataRow>());
        Assert.Empty(ConfigurationFacade.CheckFleet(Of("FleetName", "No Such Fleet")).Rows.Cast<DataRow>());

        // Editing fleet 20002 must leave the existing description of fleet 20001 unchanged, so the
        // update is keyed by FleetID alone.
        ConfigurationFacade.Edit_FleetMgmtdetails(Of("FleetID", "20002", "FleetName", "South Fleet", "Description", "Changed"));
        using (SqlDataReader reader = ConfigurationFacade.GetFleetdetail(20001))
        {
            Assert.True(reader.Read());
            Assert.Equal("Buses of the north depot", reader["Description"]);
        }
    }

    [Fact]
    public void AFleetIdThatIsNotANumberComesBackAsSqlException()
    {
        // The text "north" reaches the database unconverted. The failure therefore surfaces as
        // SqlException from SQL Server rather than as a FormatException in C#.
        Assert.Throws<SqlException>(() => ConfigurationFacade.GetAllVehicles(Of("FleetID", "north")));
        // The dictionary lookup is case-sensitive, so "FleetID" misses the "FleetId" key this
        // method reads, and the indexer throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => ConfigurationFacade.GetUnassignedFleetVehicles(Of("FleetID", "20001")));
    }
}
