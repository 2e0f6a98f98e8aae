/*
 * Checks ConfigurationFacade's duplicate-name checks for box inputs and outputs. It also covers
 * assign, unassign and list calls for fleets, user groups, equipment and students, with student
 * history and attendance. Each test changes rows through the facade and reads them back through
 * its list calls. Values are compared as strings through the Column helper shared with
 * ConfigurationFacadeFleetsTests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ConfigurationFacadeAssignmentsTests
{
    /// <summary>
    /// Delegates to the fleet tests' helper so both classes read a column the same way.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<string> Column(DataTable table, string column)
    {
        return ConfigurationFacadeFleetsTests.Column(table, column);
    }

    [Fact]
    public void ASensorOrOutputNameOfAnotherInputOfTheBoxIsADuplicate()
    {
        // "Door" is a duplicate when checked for input 2 but not for input 1; outputs behave alike
        // with "Buzzer" and "Horn".
        Assert.True(ConfigurationFacade.IsSensorNameDuplicated(20001, "Door", 2));
        Assert.False(ConfigurationFacade.IsSensorNameDuplicated(20001, "Door", 1));
        Assert.True(ConfigurationFacade.IsOutputNameDuplicated(20001, "Buzzer", 2));
        Assert.False(ConfigurationFacade.IsOutputNameDuplicated(20001, "Horn", 2));
    }

    [Fact]
    public void AssignedVehiclesAndUsersTitlesAndUserStatusAreUpdated()
    {
        ConfigurationFacade.UpdateAssignedVehicles(ConfigurationFacadeFleetsTests.Of("FleetId", "20002", "VehicleId", "20004"));
        ConfigurationFacade.UpdateAssignedUsers(ConfigurationFacadeFleetsTests.Of("FleetId", "20002", "UserId", "20003"));
        // Assert.Equal on sequences also proves vehicle 20004 is the only vehicle assigned to
        // fleet 20002.
        Assert.Equal(new[] { "20004" }, Column(ConfigurationFacade.GetAssignedVehicles(20002).Tables[0], "VehicleId"));
        Assert.DoesNotContain("20004", Column(ConfigurationFacade.GetUnAssignedVehicles(20002).Tables[0], "VehicleId"));
        Assert.Equal(new[] { "guard20" }, Column(ConfigurationFacade.GetAssignedUsers(20002).Tables[0], "UserName"));
        Assert.DoesNotContain("guard20", Column(ConfigurationFacade.GetUnAssignedusers(20002).Tables[0], "UserName"));

        // Deleting by fleet id clears both assignment lists of fleet 20002.
        ConfigurationFacade.DeleteAssignedVehicles(20002);
        ConfigurationFacade.DeleteAssignedusers(20002);
        Assert.Empty(ConfigurationFacade.GetAssignedVehicles(20002).Tables[0].Rows.Cast<DataRow>());
        Assert.Empty(ConfigurationFacade.GetAssignedUsers(20002).Tables[0].Rows.Cast<DataRow>());

        Assert.Contains("Ms", Column(ConfigurationFacade.GetAllTitles().Tables[0], "TitleName"));
        // Afterwards guard20 must read as inactive, locked and SMS-based active, in that order.
        ConfigurationFacade.UpdateUserStatus("20003", 0, 1, 0, 1, new DateTime(2026, 12, 13), 1);
        DataRow guard = ConfigurationFacade.GetUserGroupAssignments(1, true, 1, 1).Tables[0].Select("UserName = 'guard20'").Single();
        Assert.Equal(new object[] { false, true, true }, new[] { guard["IsActive"], guard["IsLocked"], guard["IsSMSBasedActive"] });
    }

    [Fact]
    public void UserGroupsEquipmentAndStudentsAreAssignedAndListed()
    {
        // With true the call lists the group's assigned users and with false the unassigned ones,
        // so clerk20 moves from one list to the other.
        ConfigurationFacade.AssignUserGroup(20001, 1, 1, "20002");
        Assert.Contains("clerk20", Column(ConfigurationFacade.GetUserGroupAssignments(20001, true, 1, 1).Tables[0], "UserName"));
        ConfigurationFacade.UnassignUserGroup(20001, "20002");
        Assert.Contains("clerk20", Column(ConfigurationFacade.GetUserGroupAssignments(20001, false, 1, 1).Tables[0], "UserName"));

        // "A" assigns and "U" unassigns. After the "U" call, First Aid Kit is among the unfitted
        // items and Fire Extinguisher is not.
        ConfigurationFacade.AssignEquipmentorUnassign("A", "20001", 1, 1, "20002");
        DataSet fitted = ConfigurationFacade.GetEquipmentAssignments("20001", 1, 1, true);
        Assert.Equal(new[] { "Fire Extinguisher", "First Aid Kit" }, Column(fitted.Tables[0], "ItemTypeName"));
        Assert.Equal("Bus", fitted.Tables[1].Rows[0]["VehicleTypeName"]);
        ConfigurationFacade.AssignEquipmentorUnassign("U", "20001", 1, 1, "20001");
        IEnumerable<string> unfitted = Column(ConfigurationFacade.GetEquipmentAssignments("20001", 1, 1, false).Tables[0], "ItemTypeName");
        Assert.Contains("First Aid Kit", unfitted);
        Assert.DoesNotContain("Fire Extinguisher", unfitted);
        // "I" stores the remark "Full", which the "S" call reads back.
        ConfigurationFacade.GetEquipmentItemList("I", "20002", "20001", "20003", "1", 1, "Full");
        DataRow item = ConfigurationFacade.GetEquipmentItemList("S", "20002", "20001", "", "1", 1, "").Tables[0].Rows[0];
        Assert.Equal("Full", item["Remarks"]);

        Assert.Equal(new[] { "Amal Aziz", "Bilal Bakr" }, Column(ConfigurationFacade.GetStudentAssignments(20001, true, 1, 1).Tables[0], "StudentName"));
        IEnumerable<string> unassigned = Column(ConfigurationFacade.GetStudentAssignments(20001, false, 1, 1).Tables[0], "StudentName");
        Assert.Contains("Carla Cruz", unassigned);
        Assert.DoesNotContain("Amal Aziz", unassigned);
        // History is cut at 07:30 on 1 December and holds two In events. Attendance over the whole
        // day shows Amal's out time of 07:50, after that window.
        DataTable history = ConfigurationFacade.GetStudentHistory(20001, 1, new DateTime(2026, 12, 1), new DateTime(2026, 12, 1, 7, 30, 0), 1).Tables[0];
        Assert.Equal(new[] { "In", "In" }, Column(history, "EventType"));
        DataRow amal = ConfigurationFacade.GetStudentAttendance(20001, 1, new DateTime(2026, 12, 1), new DateTime(2026, 12, 2), 1).Tables[0].Rows[0];
        Assert.Equal(new DateTime(2026, 12, 1, 7, 50, 0), amal["OutTime"]);
    }

    [Fact]
    public void APeriodWithoutEventsGivesEmptyHistoryAndAttendance()
    {
        // November has no events, so both reads return an empty first table.
        Assert.Empty(ConfigurationFacade.GetStudentHistory(20001, 1, new DateTime(2026, 11, 1), new DateTime(2026, 11, 2), 1).Tables[0].Rows.Cast<DataRow>());
        Assert.Empty(ConfigurationFacade.GetStudentAttendance(20001, 1, new DateTime(2026, 11, 1), new DateTime(2026, 11, 2), 1).Tables[0].Rows.Cast<DataRow>());
    }
}
