/*
 * Tests scheduled vehicle requisitions, vendors, drivers, user groups and their grants, user and
 * student assignments, and news, all in branch 23000. For vendors, drivers, news and the
 * requisition, a null id creates a row and a real id updates it; user groups use 0 for a new group
 * instead. Each write is checked either through the facade's getters or, for columns they do not
 * return, through FleetDatabase.Query. Column delegates to the helper of
 * ConfigurationFacadeFleetsTests so both classes read columns the same way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

/// <summary>Scheduled requests, vendors, drivers, user groups, students and news of branch 23000 (db/seed.sql).</summary>
[Collection("Database")]
public class ConfigurationFacadeVendorsAndUserGroupsTests
{
    private const long Branch = 23000;
    /// <summary>
    /// In and Out are the 08:30 and 17:00 shift times; None (zero) fills the shift slots that have
    /// no times.
    /// </summary>
    private static readonly TimeSpan In = new TimeSpan(8, 30, 0), Out = new TimeSpan(17, 0, 0), None = TimeSpan.Zero;

    private static IEnumerable<string> Column(DataTable table, string column)
    {
        return ConfigurationFacadeFleetsTests.Column(table, column);
    }

    [Fact]
    public void AScheduledRequestAVendorAndItsDriverAreSaved()
    {
        // Five In/Out pairs are followed by four None slots. The assertion below expects
        // MondayShiftIn as 08:30:00 next to DistanceKM 12.
        ConfigurationFacade.SaveScheduleVehicleReq(null, 23001, new DateTime(2026, 12, 13), "Hostel", "Campus", 12, "Both",
            new DateTime(2027, 1, 1), new DateTime(2027, 1, 31), "Lectures", "", 'P', In, Out, In, Out, In, Out, In, Out, In, Out,
            None, None, None, None, "", 28.55, 77.21);
        DataRow request = ConfigurationFacade.GetScheduledVehicleRequisition(23001).Tables[0].Rows[0];
        Assert.Equal(new DateTime(2027, 1, 1), request["RequisitionFromDate"]);
        Assert.Equal("Both", request["RequisitionService"]);
        Assert.Equal("08:30:00 12", FleetDatabase.Query("SELECT CONCAT(MondayShiftIn, ' ', DistanceKM) FROM VehicleRequisitions WHERE EmployeeId = 23001"));

        ConfigurationFacade.SaveAndUpdateVendorDetails(null, "City Cabs", "City", "5 Ring Rd", true, "011-2300", "9800023002", "",
            "ops@citycabs.example", "", "India", "Delhi", "110001", new DateTime(2027, 6, 30), Branch);
        DataRow vendor = ConfigurationFacade.GetVendorDetails(null, Branch).Tables[0].Select("VendorName = 'City Cabs'")[0];
        long vendorId = Convert.ToInt64(vendor["VendorId"]);
        Assert.Equal(new DateTime(2027, 6, 30), vendor["ExpiresOn"]);
        // Updating with a null expiry clears ExpiresOn to DBNull rather than keeping the old date.
        ConfigurationFacade.SaveAndUpdateVendorDetails(vendorId, "City Cabs", "City Cabs Ltd", "5 Ring Rd", true, "", "9800023009", "",
            "", "", "India", "Delhi", "110001", null, Branch);
        vendor = ConfigurationFacade.GetVendorDetails(vendorId, Branch).Tables[0].Rows[0];
        Assert.Equal("City Cabs Ltd", vendor["DisplayName"]);
        Assert.Equal(DBNull.Value, vendor["ExpiresOn"]);

        ConfigurationFacade.SaveAndUpdateDriverDetails(null, "Ravi Sen", "Ravi", "Sector 4", true, "", "9800023010",
            new DateTime(1990, 5, 4), "DL-23-0042", new DateTime(2028, 5, 3), vendorId, Branch);
        // The driver row holds the vendor id from the update above and the licence expiry as a
        // date.
        Assert.Equal(vendorId + " 2028-05-03", FleetDatabase.Query("SELECT CONCAT(VendorId, ' ', LicenseExpiresOn) FROM Drivers WHERE LicenseNo = 'DL-23-0042'"));
    }

    [Fact]
    public void AUserGroupIsSavedGivenUsersAndDeletedAndStudentsMoveOnAndOffAVehicle()
    {
        // Modules and operation types go in as comma-separated strings. Afterwards only operation
        // 17 is listed for module 7.
        ConfigurationFacade.SaveUserGroup(0, "Guards", "Gate staff", 0, 23001, DateTime.UtcNow, null, null, "4,7", "15,17", (long?)Branch);
        int group = Convert.ToInt32(ConfigurationFacade.GetAllUserGroups(null, Branch).Tables[0].Select("UserGroupName = 'Guards'")[0]["UserGroupId"]);
        Assert.Equal(new[] { "17" }, Column(ConfigurationFacade.GetAllModules(7, null, group).Tables[1], "OperationTypeId"));
        // This overload takes the branch before the user ids. Re-saving with module "7" and
        // operation "15" leaves only 15 listed.
        ConfigurationFacade.SaveUserGroup(group, "Guards", "Night staff", 0, Branch, 23001, null, 23001, DateTime.UtcNow, "7", "15", "3");
        DataRow saved = ConfigurationFacade.GetAllUserGroups(group, Branch).Tables[0].Rows[0];
        Assert.Equal("Night staff", saved["UserGroupDescription"]);
        Assert.Equal(new[] { "15" }, Column(ConfigurationFacade.GetAllModules(null, null, group).Tables[1], "OperationTypeId"));

        ConfigurationFacade.AssignUserGroup(group, 23001, "23003", (long?)Branch);
        // Table 0 holds users in the group and table 1 holds the others. Unassigning 23003 empties
        // table 0.
        DataSet assignments = ConfigurationFacade.GetUserGroupAssignments(group, Branch);
        Assert.Equal(new[] { "guard23" }, Column(assignments.Tables[0], "UserName"));
        Assert.Contains("desk23", Column(assignments.Tables[1], "UserName"));
        ConfigurationFacade.UnassignUserGroup(group, "23003", (long?)Branch);
        Assert.Empty(ConfigurationFacade.GetUserGroupAssignments(group, Branch).Tables[0].Rows.Cast<DataRow>());
        ConfigurationFacade.DeleteUserGroup(group, (long?)Branch);
        Assert.Empty(ConfigurationFacade.GetAllUserGroups(group, Branch).Tables[0].Rows.Cast<DataRow>());

        // Puts student 23002 on vehicle 23001. The two reads that follow, with different filter
        // arguments, list the student once in table 0 and once only in the other students of table
        // 1.
        ConfigurationFacade.AssignUnassignStudent(23002, 23001, Branch, "23002", 1, 1);
        DataSet students = ConfigurationFacade.GetAssignUnassignStudent(23002, 23001, Branch, "", 0, 0);
        Assert.Equal(new[] { "23002" }, Column(students.Tables[0], "StudentId"));
        students = ConfigurationFacade.GetAssignUnassignStudent(23002, 23001, Branch, "23002", 0, 1);
        Assert.Empty(students.Tables[0].Rows.Cast<DataRow>());
        Assert.Contains("Ben Moss", Column(students.Tables[1], "StudentName"));
    }

    [Fact]
    public void ANewsItemIsSavedUpdatedAndDeleted()
    {
        // The first argument false with a null id creates the item. The same call with the id and
        // a null expiry updates it and clears ExpiryDate.
        ConfigurationFacade.SaveUpdateAndDeleteNews(false, null, "Exam week", "Buses run late.", "Info", "", new DateTime(2026, 12, 10),
            new DateTime(2027, 12, 31), Branch, 23001, "Desk", "exam.png", "", false);
        DataRow news = ConfigurationFacade.GetNewsDetails(Branch, null).Tables[0].Select("NewsName = 'Exam week'")[0];
        long id = Convert.ToInt64(news["NewsId"]);
        Assert.Equal("exam.png", news["ImageName"]);
        ConfigurationFacade.SaveUpdateAndDeleteNews(false, id, "Exam week", "Buses run 30 min late.", "Info", "", new DateTime(2026, 12, 10),
            null, Branch, 23001, "Desk", "", "", true);
        news = ConfigurationFacade.GetNewsDetails(Branch, id).Tables[0].Rows[0];
        Assert.Equal("Buses run 30 min late.", news["NewsDesc"]);
        Assert.Equal(DBNull.Value, news["ExpiryDate"]);
        // true deletes; the other text arguments are then blank.
        ConfigurationFacade.SaveUpdateAndDeleteNews(true, id, "", "", "", "", null, null, Branch, 23001, "", "", "", false);
        Assert.Empty(ConfigurationFacade.GetNewsDetails(Branch, id).Tables[0].Rows.Cast<DataRow>());
    }

    [Fact]
    public void DuplicateNamesAreFoundOnlyInTheBranchAndNotForTheRowItself()
    {
        // Each name check is scoped to one branch: the vendor's own id or another branch (22000)
        // gives false, and GetVendorDetails finds nothing across branches.
        Assert.True(ConfigurationFacade.CheckDuplicateVendorInfo(null, "Metro Cabs", Branch));
        Assert.False(ConfigurationFacade.CheckDuplicateVendorInfo(23001, "Metro Cabs", Branch));
        Assert.False(ConfigurationFacade.CheckDuplicateVendorInfo(null, "Metro Cabs", 22000));
        Assert.True(ConfigurationFacade.CheckDuplicateUserGroup(null, "Viewers", (long?)Branch));
        Assert.False(ConfigurationFacade.CheckDuplicateUserGroup(23002, "Viewers", (long?)Branch));
        Assert.Empty(ConfigurationFacade.GetVendorDetails(23001, 22000).Tables[0].Rows.Cast<DataRow>());
    }
}
