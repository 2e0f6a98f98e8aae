/*
 * Tests the employee transport methods of ConfigurationFacade, mostly for one organization held in
 * Branch. The save-and-update methods take a nullable ID: a null ID inserts and an ID updates. The
 * matching duplicate checks take the same ID, so a record is not reported as a duplicate of
 * itself. New rows are found again by name through the list call with a null ID. Many assertions
 * depend on existing rows with IDs 22001 to 22003, and times come back as "HH:mm" text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using BusinessFacade;
using Xunit;

/// <summary>Vehicles, localities, trip sheets, requisitions, shifts and leave of branch 22000 (db/seed.sql).</summary>
[Collection("Database")]
public class ConfigurationFacadeShiftsAndRequisitionsTests
{
    /// <summary>
    /// Most calls use this organization; the last test uses organization 1 instead.
    /// </summary>
    private const long Branch = 22000;

    [Fact]
    public void AVehicleIsSavedFoundAsDuplicateAndUpdated()
    {
        // A null ID inserts the vehicle. The validity left null reads back as DBNull, while the
        // insurance date is kept.
        ConfigurationFacade.SaveAndUpdateVehicleInfo(null, "Bus 24", "Bus 24", 40, 22001, 2025, "White", "DL01AB2224", 22001,
            22001, "ENG22024", "CH22024", "Full", new DateTime(2027, 3, 31), null, 22001, Branch);
        // The row is found by name because the save returns nothing. Model and vendor 22001
        // already exist, and the row carries their model name and vendor ID.
        DataRow bus = ConfigurationFacade.GetVehicleDetails(null, Branch).Tables[0].Select("VehicleName = 'Bus 24'")[0];
        long id = Convert.ToInt64(bus["VehicleId"]);
        Assert.Equal("Winger", bus["ModelName"]);
        Assert.Equal(22001L, Convert.ToInt64(bus["VendorId"]));
        Assert.Equal(new DateTime(2027, 3, 31), bus["InsuranceValidity"]);
        Assert.Equal(DBNull.Value, bus["PermitValidity"]);

        // With a null ID, a plate already used by "Bus 24" counts as a duplicate even though the
        // other fields differ.
        Assert.True(ConfigurationFacade.CheckDuplicateVehicleInfo(null, "Bus 25", "DL01AB2224", "Bus 25", "E", "C", Branch));
        // Passing the vehicle's own ID with its own values does not count as a duplicate.
        Assert.False(ConfigurationFacade.CheckDuplicateVehicleInfo(id, "Bus 24", "DL01AB2224", "Bus 24", "ENG22024", "CH22024", Branch));
        // The update passes null validity dates; only Capacity is checked afterwards.
        ConfigurationFacade.SaveAndUpdateVehicleInfo(id, "Bus 24", "Bus 24", 45, 22001, 2025, "Blue", "DL01AB2224", 22001,
            22001, "ENG22024", "CH22024", "Full", null, null, 22001, Branch);
        Assert.Equal(45, Convert.ToInt32(ConfigurationFacade.GetVehicleDetails(id, Branch).Tables[0].Rows[0]["Capacity"]));
        // Vehicle 22001 is not changed by the saves above.
        Assert.Equal("Bus 22", ConfigurationFacade.GetVehicleDetails(22001, Branch).Tables[0].Rows[0]["VehicleName"]);

        // Returns three tables: makes, models and vehicle types.
        DataSet makes = ConfigurationFacade.GetVehModelAndMake(22001, null, null);
        Assert.Equal("Tata", makes.Tables[0].Rows[0]["VehMakeName"]);
        Assert.Equal("Winger", makes.Tables[1].Rows[0]["VehModelName"]);
        // Subset takes the superset first, so both "Bus" and "Van" must be among the types, and
        // other types may appear too.
        Assert.Subset(new HashSet<string>(makes.Tables[2].Rows.Cast<DataRow>().Select(row => (string)row["VehTypeName"])), new HashSet<string> { "Bus", "Van" });
    }

    [Fact]
    public void ALocalityIsSavedUpdatedAndPutOnARouteAndTheOfficeAndPasswordSettingsHold()
    {
        // A null ID inserts. The duplicate check with a null ID then finds the name, while the
        // locality's own ID below does not.
        ConfigurationFacade.SaveAndUpdateLocalityDetails(null, "Okhla", "Okhla", 28.53, 77.27, Branch);
        Assert.True(ConfigurationFacade.CheckDuplicatelocalityInfo(null, "Okhla", Branch));
        long id = Convert.ToInt64(ConfigurationFacade.GetLocalityDetails(null, Branch).Tables[0].Select("LocalityName = 'Okhla'")[0]["LocalityId"]);
        Assert.False(ConfigurationFacade.CheckDuplicatelocalityInfo(id, "Okhla", Branch));
        // The update keeps LocalityName and changes DisplayName and the coordinates.
        ConfigurationFacade.SaveAndUpdateLocalityDetails(id, "Okhla", "Okhla Phase 1", 28.531, 77.271, Branch);
        Assert.Equal("Okhla Phase 1", ConfigurationFacade.GetLocalityDetails(id, Branch).Tables[0].Rows[0]["DisplayName"]);

        // The action string sets the direction. After "Assign", the locality is in table 0 of the
        // assignments for 22002; after "UnAssign", it is in table 1.
        ConfigurationFacade.AssignAndUnAssignLocalities(22002, id.ToString(), "Assign");
        Assert.Contains(ConfigurationFacade.GetLocalityAssignments(22002, Branch).Tables[0].Rows.Cast<DataRow>(),
            row => Convert.ToInt64(row["LocalityId"]) == id);
        ConfigurationFacade.AssignAndUnAssignLocalities(22002, id.ToString(), "UnAssign");
        Assert.Contains(ConfigurationFacade.GetLocalityAssignments(22002, Branch).Tables[1].Rows.Cast<DataRow>(),
            row => Convert.ToInt64(row["LocalityId"]) == id);

        Assert.Equal("Head Office", ConfigurationFacade.GetOfficeDetails(22001).Tables[0].Rows[0]["OfficeName"]);
        ConfigurationFacade.SavePasswordConfig(Branch, 6);
        // The setting is read with direct SQL and compared as text.
        Assert.Equal("6", FleetDatabase.Query("SELECT PasswordExpiryMonths FROM Organizations WHERE OrganizationId = 22000"));
    }

    [Fact]
    public void TheTripSheetListsTheDaysApprovedTripsAndKeepsTheirTracking()
    {
        DateTime day = new DateTime(2026, 12, 15);
        // For 22001 on this day there is exactly one pickup, employee 22002, whose login and
        // logout times come back as "HH:mm" text.
        DataRow ravi = ConfigurationFacade.GetReportDetails(day, "Pickup", 22001, Branch, null).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(22002L, Convert.ToInt64(ravi["EmployeeId"]));
        Assert.Equal("10:00", ravi["LoginTime"]);
        Assert.Equal("19:00", ravi["LogoutTime"]);

        // The tracking text is stored as given, markup and comma included, and comes back in
        // TrackingDrop.
        ConfigurationFacade.UpdateTracking(day, "No Show <br/>,transport22", 22002);
        Assert.Equal("No Show <br/>,transport22", ConfigurationFacade.GetReportDetails(day, "Drop", 22001, Branch, "22002").Tables[0].Rows[0]["TrackingDrop"]);
        // The last argument filters by employee, and 22003 has no trip on this day.
        Assert.Equal(0, ConfigurationFacade.GetReportDetails(day, "Drop", 22001, Branch, "22003").Tables[0].Rows.Count);

        // The trip at nine o'clock records one employee; the row is checked with direct SQL by its
        // time and trip type.
        ConfigurationFacade.SaveTripSheetGeneration(day.AddHours(9), 22001, 1, "Pickup", new DateTime(2026, 12, 14, 18, 0, 0));
        Assert.Equal("1", FleetDatabase.Query("SELECT NoOfEmployees FROM TripSheets WHERE TripDateTime = '2026-12-15 09:00:00' AND TripType = 'Pickup'"));
    }

    [Fact]
    public void RequisitionsAreListedSavedAndDecidedByTheManager()
    {
        // Manager 22001 sees requisitions 22001 and 22002, in that order.
        Assert.Equal(new[] { 22001L, 22002L }, ConfigurationFacade.GetManagerScheduledVehicleRequisition(22001).Tables[0].Rows
            .Cast<DataRow>().Select(row => Convert.ToInt64(row["RequisitionId"])));
        Assert.Equal("Pickup", ConfigurationFacade.GetScheduledVehicleRequisition(22003).Tables[0].Rows[0]["RequisitionService"]);
        Assert.Equal(new DateTime(2026, 12, 31), ConfigurationFacade.GetEditScheduledVehicleRequisition(22001).Tables[0].Rows[0]["RequisitionToDate"]);

        // A null ID inserts an unscheduled requisition for employee 22003; the TimeSpan values
        // read back as "HH:mm" text.
        ConfigurationFacade.SaveUnscheduledVehicleRequisition(null, 22003, new DateTime(2026, 12, 22), "Head Office", "Station",
            "Drop", "Training", 'P', 'P', new TimeSpan(17, 0, 0), new TimeSpan(18, 30, 0), 0, 3, 22001);
        // Rows[0] is taken as the new requisition, so employee 22003 must have no other
        // unscheduled rows.
        DataRow saved = ConfigurationFacade.GetUnScheduledVehicleRequisition(22003, null).Tables[0].Rows[0];
        long id = Convert.ToInt64(saved["RequisitionId"]);
        Assert.Equal("17:00", saved["FromTime"]);
        // The details carry both the employee's name and the manager's name.
        DataRow details = ConfigurationFacade.GetUnscheduledEmployeeDetails(id).Tables[0].Rows[0];
        Assert.Equal("Anita Das", details["EmployeeName"]);
        Assert.Equal("Maya Rao", details["ManagerName"]);

        // The last argument selects the kind of requisition. "Scheduled" leaves this unscheduled
        // row at "P", while "Unscheduled" sets it to "R".
        ConfigurationFacade.ManagerAction(id, "Reject", "Scheduled");
        Assert.Equal("P", ConfigurationFacade.GetUnScheduledVehicleRequisition(null, 22001).Tables[0].Select("RequisitionId = " + id)[0]["ManagerAction"]);
        ConfigurationFacade.ManagerAction(id, "Reject", "Unscheduled");
        Assert.Equal("R", ConfigurationFacade.GetUnScheduledVehicleRequisition(null, 22001).Tables[0].Select("RequisitionId = " + id)[0]["ManagerAction"]);
    }

    [Fact]
    public void TheScheduledRequestAndLeaveChecksFindOnlyOverlaps()
    {
        // A check is true only when the same service overlaps an existing request of the employee;
        // a different service or a later range gives false.
        Assert.True(ConfigurationFacade.CheckScheduledReqInfo(22003, "Pickup", new DateTime(2026, 12, 10), new DateTime(2026, 12, 12)));
        Assert.True(ConfigurationFacade.CheckScheduledReqInfo(22002, "Drop", new DateTime(2026, 12, 30), new DateTime(2027, 1, 2)));
        Assert.False(ConfigurationFacade.CheckScheduledReqInfo(22003, "Drop", new DateTime(2026, 12, 10), new DateTime(2026, 12, 12)));
        Assert.False(ConfigurationFacade.CheckScheduledReqInfo(22003, "Pickup", new DateTime(2027, 1, 5), new DateTime(2027, 1, 6)));
        // Employee 22003 is on leave on the first day checked but not on the day after.
        Assert.True(ConfigurationFacade.CheckLeaveInfo(22003, new DateTime(2026, 12, 26)));
        Assert.False(ConfigurationFacade.CheckLeaveInfo(22003, new DateTime(2026, 12, 27)));
    }

    [Fact]
    public void AShiftIsSavedCheckedAndUpdated()
    {
        ConfigurationFacade.SaveandUpdateShiftInfo(null, "Evening", new TimeSpan(14, 0, 0), new TimeSpan(23, 0, 0), Branch);
        // Duplicates are checked per organization and exclude the given ID, so both the shift's
        // own ID and organization 1 give false.
        Assert.True(ConfigurationFacade.CheckDuplicateShiftInfo("Evening", Branch, null));
        long id = Convert.ToInt64(ConfigurationFacade.GetShiftDetails(null, Branch).Tables[0].Select("ShiftName = 'Evening'")[0]["ShiftID"]);
        Assert.False(ConfigurationFacade.CheckDuplicateShiftInfo("Evening", Branch, id));
        Assert.False(ConfigurationFacade.CheckDuplicateShiftInfo("Evening", 1, null));

        ConfigurationFacade.SaveandUpdateShiftInfo(id, "Evening", new TimeSpan(14, 30, 0), new TimeSpan(23, 30, 0), Branch);
        DataRow shift = ConfigurationFacade.GetShiftDetails(id, Branch).Tables[0].Rows.Cast<DataRow>().Single();
        // The times are saved as TimeSpan and read back as "HH:mm" text.
        Assert.Equal("14:30", shift["ShiftinTime"]);
        Assert.Equal("23:30", shift["ShiftoutTime"]);
    }

    [Fact]
    public void LeaveAndAnExceptionDayChangeWhoTravelsWhen()
    {
        // The leave is saved with status "Applied". The list can filter by a from date, or by a to
        // date; a to date before the leave returns nothing.
        ConfigurationFacade.SaveLeaveDetails(22001, new DateTime(2027, 1, 4), new DateTime(2027, 1, 5), "Applied");
        DataRow leave = ConfigurationFacade.GetLeaveDetails(22001, new DateTime(2027, 1, 1), null).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(new DateTime(2027, 1, 5), leave["LeaveToDate"]);
        Assert.True(ConfigurationFacade.CheckLeaveInfo(22001, new DateTime(2027, 1, 4)));
        Assert.Equal(0, ConfigurationFacade.GetLeaveDetails(22001, null, new DateTime(2026, 12, 31)).Tables[0].Rows.Count);

        ConfigurationFacade.SaveExceptionDayDetails(22001, new DateTime(2026, 12, 18), new TimeSpan(8, 0, 0), new TimeSpan(17, 0, 0));
        // On the exception day, the drop for the 08:00 in-time lists only employee 22001, at that
        // day's own out time of 17:00.
        DataRow maya = ConfigurationFacade.GetShiftEmployees(new TimeSpan(8, 0, 0), null, new DateTime(2026, 12, 18), null, null, null,
            "Drop", Branch).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(22001L, Convert.ToInt64(maya["EmployeeId"]));
        Assert.Equal("17:00", maya["TripTime"]);
    }

    [Fact]
    public void TheOrganisationsShiftsLeaveOutThoseOfItsEquipment()
    {
        // Shifts saved for equipment 17001 through another facade must neither appear among
        // organization 1's shifts nor count as duplicates there.
        MakcontrolsFacade.Save_Energyconsumption(new System.Collections.Hashtable { { "@EquipmentID", "17001" }, { "@RatedPower", "7.5" }, { "@TariffPerUnit", "0.12" } },
            FleetMaintenanceFacadeTests.TableOf("ShiftName,StartTime,EndTime", "Morning", "06:00", "14:00"));

        Assert.DoesNotContain("Morning", ConfigurationFacade.GetShiftDetails(null, 1).Tables[0].Rows.Cast<DataRow>().Select(row => row["ShiftName"]));
        Assert.False(ConfigurationFacade.CheckDuplicateShiftInfo("Morning", 1, null));
    }
}
