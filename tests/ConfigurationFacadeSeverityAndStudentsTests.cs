/*
 * Covers package assignment, box message, sensor and output severities, MDT tables, driver
 * assignments, students and schools through ConfigurationFacade, mostly with IDs in the 26000
 * range. Writes are read back through the facade where it has a read method, and otherwise through
 * direct SQL on FleetDatabase. Row picks the single row that matches a DataTable filter, so every
 * use also asserts that exactly one row matches. Some rows must exist before the tests run, such
 * as the packages, school 26001, its student HS-26001, and the drivers and vehicle tied to 26001.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ConfigurationFacadeSeverityAndStudentsTests
{
    private static DataRow Row(DataTable table, string filter)
    {
        // Single throws when the filter matches no row or several rows, so a duplicate row fails
        // the lookup as well.
        return table.Select(filter).Single();
    }

    [Fact]
    public void PackagesAreAssignedInBothFormsAndListed()
    {
        // The positional overload takes DateTime values. The Hashtable overload on the next line
        // takes the same fields as text, keyed by parameter name.
        ConfigurationFacade.AssignPackages("1", "26001", new DateTime(2026, 12, 1), new DateTime(2027, 11, 30), "1", new DateTime(2026, 12, 1, 10, 0, 0));
        ConfigurationFacade.AssignPackages(new Hashtable { { "@bigOrganizationID", "1" }, { "@bigPackageId", "26002" }, { "@dtPurchasedOn", "2026-12-02" }, { "@dtExpiresOn", "2027-06-01" }, { "@bigCreatedBy", "1" } });

        // Each assignment row carries the package and organization names, which come from existing
        // rows.
        DataTable assignments = ConfigurationFacade.GetPackageAssignments().Tables[0];
        DataRow gold = Row(assignments, "PackageId = 26001");
        Assert.Equal("Gold Tracking", gold["PackageName"]);
        Assert.Equal("Demo Transport", gold["OrganizationName"]);
        Assert.Equal(new DateTime(2027, 11, 30), gold["ExpiresOn"]);
        Assert.Equal(new DateTime(2027, 6, 1), Row(assignments, "PackageId = 26002")["ExpiresOn"]);
    }

    [Fact]
    public void SeveritiesOutputsAndMdtTablesOfABoxAreSavedReadAndDeleted()
    {
        // After this save and the delete for message type 4, type 2 carries an alarm level and
        // type 4 has none, which reads back as DBNull.
        ConfigurationFacade.SaveBoxMsgSeverity("26001", "26001", "2", "4", false);
        ConfigurationFacade.DeleteBoxMsgSeverity("26001", "4", true);
        DataTable messages = ConfigurationFacade.GetBoxSeverity("26001", "26001", "1", "1").Tables[0];
        Assert.Equal("Shutdown", Row(messages, "BoxMsgInTypeId = 2")["AlarmLevelName"]);
        Assert.Equal(DBNull.Value, Row(messages, "BoxMsgInTypeId = 4")["AlarmLevelId"]);

        // The text arguments set sensor 1's name, alarm levels and on/off actions; the final false
        // saves rather than clears.
        ConfigurationFacade.SaveBoxSensorSeverity("26001", "1", "2", "1", "Rear door", "Door closed", "Door opened", false);
        DataRow door = Row(ConfigurationFacade.GetBoxSensorSeverity("26001", "26001", "1", "1").Tables[0], "SensorId = 1");
        Assert.Equal("Rear door", door["SensorName"]);
        Assert.Equal("Warning", door["AlarmLevelOnName"]);
        Assert.Equal("Door closed", door["ActionOff"]);
        // With true and null levels, the save clears the sensor's alarm level while the sensor row
        // is kept.
        ConfigurationFacade.SaveBoxSensorSeverity("26001", "1", null, null, "Rear door", null, null, true);
        Assert.Equal(DBNull.Value, Row(ConfigurationFacade.GetBoxSensorSeverity("26001", "26001", "1", "1").Tables[0], "SensorId = 1")["AlarmLevelOnId"]);

        ConfigurationFacade.SaveBoxOutputs("26001", "1", "Siren", "Siren on", "Siren off");
        Assert.Equal("Siren on", Row(ConfigurationFacade.GetBoxOutputs("26001", "26001", "1").Tables[0], "OutputID = 1")["OutputOn"]);

        // No read method is used for these tables, so the rows are checked with direct SQL.
        ConfigurationFacade.SaveMDTUserTable(1, "26002", "MDT-26", "Omar", "secret");
        Assert.Equal("Omar", FleetDatabase.Scalar("SELECT MDTUserName FROM MDTUsers WHERE BoxId = 26002 AND MDTUserId = 'MDT-26' AND OrganizationId = 1"));
        ConfigurationFacade.SaveMDTMessageTable(1, "26002", 1, 26001);
        Assert.Equal(1L, Convert.ToInt64(FleetDatabase.Scalar("SELECT COUNT(*) FROM VehiclePreCannedMessages WHERE BoxId = 26002 AND CannedId = 26001")));
        // The one-argument overload returns the next message ID. The second call gives one more
        // than the first, so each call moves the number on.
        long first = Convert.ToInt64(ConfigurationFacade.SaveMDTMessageTable("26002").Tables[0].Rows[0]["MsgID"]);
        Assert.Equal(first + 1, Convert.ToInt64(ConfigurationFacade.SaveMDTMessageTable("26002").Tables[0].Rows[0]["MsgID"]));
    }

    [Fact]
    public void DriverGroupsDriverVehiclesAndGarminPointsAreRead()
    {
        // Table 0 holds the single driver of 26001, and table 1 holds other drivers.
        DataSet group = ConfigurationFacade.GetDriverGroupAssignment("26001");
        Assert.Equal("Omar Haddad", group.Tables[0].Rows.Cast<DataRow>().Single()["DriverName"]);
        Assert.Contains("Lena Fischer", group.Tables[1].Rows.Cast<DataRow>().Select(row => row["DriverName"]));
        Assert.Equal("Reefer 01", ConfigurationFacade.GetDriverAssignment("26001").Tables[0].Rows.Cast<DataRow>().Single()["VehicleDescription"]);

        // A "@bitIsStopPoint" of "0" saves a way point. CONCAT of the stored message and flag
        // reads back the message followed by 0.
        ConfigurationFacade.SaveGarminWayOrStopPoint(new Hashtable { { "@StopId", "26001" }, { "@intBoxId", "26001" }, { "@LandmarkId", "0" }, { "@Message", "Deliver at gate 3" }, { "@bitIsStopPoint", "0" }, { "@bigOrganizationID", "1" }, { "@bigUserId", "1" } });
        Assert.Equal("Deliver at gate 3 0", FleetDatabase.Scalar("SELECT CONCAT(Message, ' ', IsStopPoint) FROM GarminStops WHERE StopId = 26001 AND BoxId = 26001"));
    }

    [Fact]
    public void AStudentIsAddedReadFlaggedAndDeletedAndASchoolAddedAndUpdated()
    {
        // When the first argument is 0, this call inserts a student. Its pickup time "07:10" is
        // read back unchanged as text.
        ConfigurationFacade.GetStudentInfo(0, "HS-26002", "Liam", "J", "Brook", "Reefer Fleet", "26001", "5", "M", "Nora Brook", "Mother", "0501234567", "", "nora@example.com", "Main Depot", "07:10", "14:30", 3, "Hill Road 2", "", "Harbour Town", "North", "Hill Road", "UAE", "1", "1", "12/13/2026 10:00:00", "", "", "", "", "", "1", "0", "RF-26002", "SMS", "0");
        // A StudentMasterID of "0" lists all students, and the new ID is then used to fetch that
        // one student.
        DataRow liam = Row(ConfigurationFacade.GetStudentDetails("1", "0").Tables[0], "StudentID = 'HS-26002'");
        string id = liam["StudentMasterID"].ToString();
        Assert.Equal("Hillside School", ConfigurationFacade.GetStudentDetails("1", id).Tables[0].Rows[0]["SchoolName"]);
        Assert.Equal("07:10", liam["PickupTime"]);
        ConfigurationFacade.DeleteStudent(id, "1");
        Assert.Equal(0, ConfigurationFacade.GetStudentDetails("1", id).Tables[0].Rows.Count);

        // These two calls leave student 26001 inactive and with mobile access allowed; both
        // columns are read back as bool.
        ConfigurationFacade.UpdateActiveStatus("26001", "1", "0");
        ConfigurationFacade.UpdateMobileAppStatus("9", "26001", "1", "1");
        DataRow maya = ConfigurationFacade.GetStudentDetails("1", "26001").Tables[0].Rows[0];
        Assert.False((bool)maya["Active"]);
        Assert.True((bool)maya["AllowmobAccess"]);

        // Both saves use school ID 26002, and the second updates the row instead of adding one,
        // because Single below needs exactly one row. WaitingTime comes back as the text "15".
        ConfigurationFacade.AddUpdateSchoolDetails("26002", "Bayview School", "", "", "07:30", "14:00", "Bay Road 1", "", "Harbour Town", "Bay Road", "North", "UAE", "1", "", "3", "1", "0", "10", "0509876543", "Ms Reed");
        ConfigurationFacade.AddUpdateSchoolDetails("26002", "Bayview Academy", "", "", "08:00", "14:00", "Bay Road 1", "", "Harbour Town", "Bay Road", "North", "UAE", "", "1", "4", "1", "0", "15", "0509876543", "Ms Reed");
        DataRow school = ConfigurationFacade.GetSchoolInfo(26002, "1").Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal("Bayview Academy", school["SchoolName"]);
        Assert.Equal("15", school["WaitingTime"]);
        // School 26001 keeps its name, so the update touches only 26002.
        Assert.Equal("Hillside School", ConfigurationFacade.GetSchoolInfo(26001, "1").Tables[0].Rows[0]["SchoolName"]);
    }

    [Fact]
    public void TheStudentAndSchoolChecksFindDuplicatesButNotTheRecordItself()
    {
        // The second argument is the record to ignore. "0" ignores none, so HS-26001 is found;
        // with its own ID 26001 it is excluded and nothing else matches.
        Assert.True(ConfigurationFacade.StudentIDExist("HS-26001", "0"));
        Assert.False(ConfigurationFacade.StudentIDExist("HS-26001", "26001"));
        Assert.True(ConfigurationFacade.StudentRFIDExist("RF-26001", "0"));
        Assert.False(ConfigurationFacade.StudentRFIDExist("RF-26001", "26001"));
        // This check takes no record to ignore and only reports whether the card is in use.
        Assert.True(ConfigurationFacade.CheckRFIDExists_Student("RF-26001"));
        Assert.False(ConfigurationFacade.CheckRFIDExists_Student("RF-26099"));

        Assert.True(ConfigurationFacade.SchoolIDExist("26001", "", "5"));
        Assert.False(ConfigurationFacade.SchoolIDExist("26099", "", "5"));
        // Result is 1 when another school uses the name, and 0 when the only match is the school
        // being edited.
        Assert.Equal(1L, Convert.ToInt64(ConfigurationFacade.SchoolNameExistsValidation("1", "0", "Hillside School", "6").Tables[0].Rows[0]["Result"]));
        Assert.Equal(0L, Convert.ToInt64(ConfigurationFacade.SchoolNameExistsValidation("1", "26001", "Hillside School", "6").Tables[0].Rows[0]["Result"]));
    }
}
