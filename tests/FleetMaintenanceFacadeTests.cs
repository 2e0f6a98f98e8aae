/*
 * Drives the fleet-maintenance facade end to end against the shared database. Services, categories
 * and plans are saved, read back, assigned and removed; a nearing service is completed and
 * rescheduled. Ad hoc services, manual entries and unregistered users are stored, and work orders
 * move through generation, approval, closing and reopening. Table-valued inputs are built with
 * TableOf. New rows are found again by name through RowWhere, because their ids are only known
 * after the save. All tests share one database load, so rows added by one test remain visible to
 * the others.
 */
using System;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class FleetMaintenanceFacadeTests
{
    /// <summary>
    /// Columns are added without a type, so they are strings and every value is stored as its text.
    /// Values fill rows left to right, names.Length at a time: TableOf("A,B", 1, 2, 3, 4) gives
    /// rows (1,2) and (3,4). With no values the table has its columns but no rows.
    /// </summary>
    internal static DataTable TableOf(string columns, params object[] values)
    {
        DataTable table = new DataTable();
        string[] names = columns.Split(',');
        foreach (string name in names)
            table.Columns.Add(name);
        for (int i = 0; i < values.Length; i += names.Length)
            table.Rows.Add(values.Skip(i).Take(names.Length).ToArray());
        return table;
    }

    /// <summary>
    /// Compares by ToString, so a long id matches a column holding an int or a string.
    /// SingleOrDefault returns null when nothing matches and throws when two rows match, so a name
    /// saved twice in one database load fails the test.
    /// </summary>
    private static DataRow RowWhere(DataTable table, string column, object value)
    {
        return table.Rows.Cast<DataRow>().SingleOrDefault(row => row[column].ToString() == value.ToString());
    }

    [Fact]
    public void AServiceIsSavedWithItsNotifiedUserAssignedToACategoryAndFoundAsDuplicate()
    {
        // A null id with 'A' saves a new service; the one-row UserId table is its list of notified
        // users.
        FleetMaintenanceFacade.SaveMaintenanceService('A', null, "Tyre rotation", "Swap front and rear", 1, 1, TableOf("UserId", 16001));
        DataSet services = FleetMaintenanceFacade.GetMaintenanceServices(null, 1);
        // The id is read back by name because nothing from the save call is kept.
        long serviceId = Convert.ToInt64(RowWhere(services.Tables[0], "ServiceName", "Tyre rotation")["ServiceId"]);
        // Table 1 of the same set links services to users, so the lookup there matches on
        // ServiceId.
        Assert.Equal("workshop16", RowWhere(services.Tables[1], "ServiceId", serviceId)["UserName"]);

        FleetMaintenanceFacade.SaveMaintenanceServiceCategory('A', null, "Tyres", "Wheels and tyres", 1);
        long categoryId = Convert.ToInt64(RowWhere(FleetMaintenanceFacade.GetMaintenanceServiceCategories(0, 1).Tables[0], "ServiceCategoryName", "Tyres")["ServiceCategoryId"]);
        // The ids go as one comma-separated string, the new service plus 16002. The returned table
        // lists both assigned services in the order Brake check, Tyre rotation.
        DataTable assigned = FleetMaintenanceFacade.AssignMaintenanceService(categoryId, serviceId + ",16002", 1).Tables[0];
        Assert.Equal(new[] { "Brake check", "Tyre rotation" }, assigned.Rows.Cast<DataRow>().Select(row => row["ServiceName"].ToString()));
        Assert.Equal(2, FleetMaintenanceFacade.GetCategoryServiceAssignments(1, categoryId).Tables[0].Rows.Count);

        // With no id, a name already in use counts as a duplicate. Passing the service's own id
        // excludes that service, so keeping a name unchanged on edit is not flagged.
        Assert.True(FleetMaintenanceFacade.CheckDuplicates(null, "Tyre rotation", "Service", 1));
        Assert.False(FleetMaintenanceFacade.CheckDuplicates(serviceId, "Tyre rotation", "Service", 1));
    }

    [Fact]
    public void APlanIsSavedAssignedToAVehicleSwitchedOffAndUnassigned()
    {
        // Three table arguments: per-category intervals (7 days or 1000 km), planned services with
        // their cost, and an empty UserId table for no notified users.
        FleetMaintenanceFacade.SaveMaintenancePlan('A', null, "Weekly check", "Every 7 days", 1, 1, 0, 30m, 1,
            TableOf("ServiceCategoryId,IntervalDays,IntervalKm", 16001, 7, 1000),
            TableOf("ServiceCategoryId,ServiceId,PlannedCost", 16001, 16001, 30), TableOf("UserId"), 5m);
        // 'S' lists the plans; 'I' reads one plan, whose table 2 holds its services.
        long planId = Convert.ToInt64(RowWhere(FleetMaintenanceFacade.GetMaintenancePlan('S', null, 1, 1).Tables[0], "PlanName", "Weekly check")["PlanId"]);
        Assert.Equal("Oil change", FleetMaintenanceFacade.GetMaintenancePlan('I', planId, 1, 1).Tables[2].Rows[0]["ServiceName"]);

        FleetMaintenanceFacade.AssignMaintenancePlan(1, planId, TableOf("VehicleId", 16002), 1);
        DataRow assignment = FleetMaintenanceFacade.GetVehiclePlanAssignments('A', 1, null, 16002, planId, 1, 3, 1).Tables[0].Rows[0];
        Assert.Equal("Truck 16", assignment["VehicleDescription"]);
        // NextDueDate must be today in UTC plus the seven-day interval saved above; only the date
        // part is compared.
        Assert.Equal(DateTime.UtcNow.Date.AddDays(7), Convert.ToDateTime(assignment["NextDueDate"]).Date);

        long vehiclePlanId = Convert.ToInt64(assignment["VehiclePlanId"]);
        // Setting status 0 moves the assignment from the status-1 list to the status-0 list, as
        // the next two queries check.
        FleetMaintenanceFacade.UpdateVehiclePlanStatus(vehiclePlanId, 0);
        Assert.Equal(1, FleetMaintenanceFacade.GetVehiclePlanAssignments('A', 1, null, 16002, planId, 0, 3, 1).Tables[0].Rows.Count);
        Assert.Equal(0, FleetMaintenanceFacade.GetVehiclePlanAssignments('A', 1, null, 16002, planId, 1, 3, 1).Tables[0].Rows.Count);

        // Vehicle ids go as a comma-separated string.
        FleetMaintenanceFacade.UnassignMaintenancePlan(planId, "16002");
        Assert.Equal(0, FleetMaintenanceFacade.GetVehiclePlanDetails(16002, 1).Tables[0].Rows.Count);
        // After the unassign, this query with 'U' and no vehicle returns two rows.
        Assert.Equal(2, FleetMaintenanceFacade.GetVehiclePlanAssignments('U', 1, 16000, null, planId, 1, 3, 1).Tables[0].Rows.Count);
    }

    [Fact]
    public void ANearingServiceIsCompletedGetsItsNextScheduleAndShowsInTheHistory()
    {
        // The first row of the nearing list must be service detail 16002; the same call later
        // returns no rows once that service is completed.
        DataTable nearing = FleetMaintenanceFacade.GetVehicleNearingMaintenance(1, 16000, null, 1, null, null, null, 90, "", "").Tables[0];
        Assert.Equal(16002L, Convert.ToInt64(nearing.Rows[0]["ServiceDetailsId"]));
        Assert.Equal("Oil change", FleetMaintenanceFacade.GetNearingServiceDetails(16002, 16001).Tables[1].Rows[0]["ServiceName"]);

        // Completes the service with an actual cost of 62.5 and a next date. The history, the
        // vehicle's next schedule and the emptied nearing list below all reflect this call.
        FleetMaintenanceFacade.UpdateMaintenanceServiceDetails(16002, 2, 1250, new DateTime(2026, 12, 12, 9, 0, 0),
            TableOf("ServiceId,ActualCost,IsServiced", 16001, 62.5, 1), 0, new DateTime(2027, 1, 14), "Oil and filter changed", 1);

        DataTable history = FleetMaintenanceFacade.GetVehicleMaintenanceHistory(1, 16000, 16001, 2, new DateTime(2026, 12, 1), new DateTime(2026, 12, 31), 1, 0, 1).Tables[0];
        Assert.Equal("Oil and filter changed", history.Rows.Cast<DataRow>().Single()["Comments"]);
        // The decimal literal requires TotalActualCost to come back as decimal for boxed equality.
        Assert.Equal(62.5m, history.Rows[0]["TotalActualCost"]);
        // Single() fails unless completing the service left exactly one scheduled row, dated by
        // the next date passed above.
        DataRow next = FleetMaintenanceFacade.GetVehiclePlanDetails(16001, 1).Tables[1].Rows.Cast<DataRow>().Single();
        Assert.Equal(new DateTime(2027, 1, 14), next["DueOnDate"]);
        Assert.Equal(0, FleetMaintenanceFacade.GetVehicleNearingMaintenance(1, 16000, null, 1, null, null, null, 90, "", "").Tables[0].Rows.Count);
    }

    [Fact]
    public void AdHocServicesManualEntriesAndUnregisteredUsersAreStored()
    {
        // Stores an ad hoc service with before and after image names. The history call below
        // limits itself to that day and reads it back with ServiceType "Adhoc".
        FleetMaintenanceFacade.SaveAdhocServices(16002, new DateTime(2026, 12, 3, 14, 0, 0), 80m, "Brakes squeaking",
            TableOf("ServiceId,ActualCost", 16002, 80), 1, "before.jpg", "after.jpg", 16001);
        DataRow adhoc = FleetMaintenanceFacade.GetVehicleMaintenanceHistory(1, 16000, 16002, null, new DateTime(2026, 12, 3), new DateTime(2026, 12, 3), 1, 0, 2).Tables[0].Rows[0];
        Assert.Equal("Adhoc", adhoc["ServiceType"]);
        Assert.Equal("after.jpg", adhoc["AfterService"]);

        FleetMaintenanceFacade.SaveManualEntry(16002, new DateTime(2026, 12, 1), new DateTime(2026, 12, 7), 12, 640, "First week", 1);
        DataRow entry = FleetMaintenanceFacade.GetManualEntryDetails(1, 1).Tables[0].Rows[0];
        // Convert.ToInt64 lets any integer column type pass.
        Assert.Equal(640L, Convert.ToInt64(entry["KilometersRun"]));
        Assert.Equal("Truck 16", entry["VehicleDescription"]);

        FleetMaintenanceFacade.SaveUnregisteredUsers("garage.lead", "Gary", "Lead", 1, "Gary Lead", "gary@localhost", "555-0100", 1);
        // "gar" is a search text that matches the person just saved; Single() requires exactly one
        // match.
        DataTable people = FleetMaintenanceFacade.GetAllNotificationUsers(1, null, null, "gar", 1).Tables[0];
        Assert.Equal("gary@localhost", people.Rows.Cast<DataRow>().Single()["Email"]);
        // IsRegistered 0 marks a person saved through SaveUnregisteredUsers.
        Assert.Equal(0, Convert.ToInt32(people.Rows[0]["IsRegistered"]));
    }

    [Fact]
    public void AWorkOrderIsGeneratedApprovedClosedAndReopened()
    {
        // Dates go as month/day/year strings, and the order is inserted under the number "WO-T1".
        FleetMaintenanceFacade.GenerateWO("I", "WO-T1", "16001", "2", "16001", "12/14/2026 00:00:00", "12/16/2026 00:00:00", "Warranty",
            "06/30/2027 00:00:00", "16001", "Engine noise", "1", "12/13/2026 10:00:00", 1, "quote.pdf");
        Assert.Equal("Breakdown", FleetMaintenanceFacade.GetWO("V", "WO-T1", 1).Tables[0].Rows[0]["WOTypeName"]);
        // Null as the last argument keeps the quotation file stored at insert, as the next
        // assertion checks.
        FleetMaintenanceFacade.UpdateWO("U", "WO-T1", "2", "16001", "12/14/2026 00:00:00", "12/18/2026 00:00:00", "Warranty",
            "06/30/2027 00:00:00", "16001", "Engine noise, parts ordered", 1, null);
        Assert.Equal("quote.pdf", FleetMaintenanceFacade.GetWO("V", "WO-T1", 1).Tables[0].Rows[0]["QuotationFile"]);
        Assert.Contains("admin", FleetMaintenanceFacade.GetWOApprovalUserList("AU", 1, 1).Tables[0].Rows.Cast<DataRow>().Select(row => row["UserName"]));
        Assert.Equal(1, FleetMaintenanceFacade.GetWOGeneratedList("G", "WO-T1", 1).Tables[0].Rows.Count);

        // Approval comes before closing; the last work-order test shows that a close attempted
        // before approval leaves the status unchanged.
        FleetMaintenanceFacade.ApproveRejectWO("S", "", "WO-T1", "Approved", "Go ahead", "1", "12/13/2026 11:00:00", "1", "16001", 1);
        Assert.Equal("admin", FleetMaintenanceFacade.GetWOApprovedList("L", "WO-T1", "Approved", 16000, null, "", 1).Tables[0].Rows[0]["ApprovedByName"]);
        Assert.Single(FleetMaintenanceFacade.GetWOClosingUserList("CU", 1, 1).Tables[0].Rows.Cast<DataRow>(), row => row["UserName"].Equals("workshop16"));
        FleetMaintenanceFacade.CloseReopenWO("S", "", "WO-T1", "Closed", "Fixed", "16001", "12/15/2026 17:00:00", "16001", 1);
        Assert.Equal("Fixed", FleetMaintenanceFacade.GetWOClosedList("L", "WO-T1", "", null, 16001, "16001", 1).Tables[0].Rows[0]["ClosingRemarks"]);
        // Reopening a closed order sets its Status to "Reopened".
        FleetMaintenanceFacade.CloseReopenWO("S", "", "WO-T1", "Reopened", "Noise is back", "1", "12/16/2026 08:00:00", "1", 1);
        Assert.Equal("Reopened", FleetMaintenanceFacade.GetWO("V", "WO-T1", 1).Tables[0].Rows[0]["Status"]);

        // The attachment set holds three tables: vendor, services and the recipient's email.
        DataSet attachment = FleetMaintenanceFacade.GenerateWOEmailAttachment("WO-T1", "16001", "1");
        Assert.Equal("Quick Parts", attachment.Tables[0].Rows[0]["VendorName"]);
        Assert.Equal("Oil change", attachment.Tables[1].Rows[0]["ServiceName"]);
        Assert.Equal("workshop16@localhost", attachment.Tables[2].Rows[0]["Email"]);
    }

    [Fact]
    public void WorkOrderStatisticsCountByStateAndADeletedOrderLeavesThem()
    {
        // With an empty number the facade assigns one starting with "WO". The row is then found by
        // its Remarks text, which must be unique for Single().
        FleetMaintenanceFacade.GenerateWO("I", "", "16001", "1", "16001", "12/20/2026 00:00:00", "12/21/2026 00:00:00", "",
            "12/21/2026 00:00:00", "1", "Raised twice", "1", "12/13/2026 10:00:00", 1, null);
        DataRow generated = FleetMaintenanceFacade.GetWO("A", "", 1).Tables[0].Rows.Cast<DataRow>().Single(row => row["Remarks"].Equals("Raised twice"));
        Assert.StartsWith("WO", generated["WONo"].ToString());
        // TotalWO is counted before the delete, so the assertion does not depend on how many
        // orders other tests created.
        int before = Convert.ToInt32(FleetMaintenanceFacade.GetWOStatistics("", 1).Tables[0].Rows[0]["TotalWO"]);

        FleetMaintenanceFacade.DeleteWO("D", generated["WONo"].ToString(), "Duplicate", 1);
        DataRow after = FleetMaintenanceFacade.GetWOStatistics("0", 1).Tables[0].Rows[0];
        // The delete lowers TotalWO by exactly one, and the order can no longer be read.
        Assert.Equal(before - 1, Convert.ToInt32(after["TotalWO"]));
        Assert.Equal(0, FleetMaintenanceFacade.GetWO("V", generated["WONo"].ToString(), 1).Tables[0].Rows.Count);
    }

    [Fact]
    public void AnOrderNotApprovedCannotBeClosedAndARejectedOneIsListedAsRejected()
    {
        // Closing an order that was never approved throws nothing and leaves its Status at
        // "Generated".
        FleetMaintenanceFacade.CloseReopenWO("S", "", "WO16001", "Closed", "Too early", "1", "12/13/2026 12:00:00", "1", 1);
        Assert.Equal("Generated", FleetMaintenanceFacade.GetWO("V", "WO16001", 1).Tables[0].Rows[0]["Status"]);

        // Once rejected, the order appears in the Rejected list with its remarks and drops out of
        // the generated list.
        FleetMaintenanceFacade.ApproveRejectWO("S", "", "WO16001", "Rejected", "Not needed", "1", "12/13/2026 12:00:00", "1", "16001", 1);
        Assert.Equal("Not needed", FleetMaintenanceFacade.GetWOApprovedList("L", null, "Rejected", null, null, null, 1).Tables[0].Rows[0]["ApprovalRemarks"]);
        Assert.Equal(0, FleetMaintenanceFacade.GetWOGeneratedList("G", "WO16001", 1).Tables[0].Rows.Count);
    }

    [Fact]
    public void EditingACategoryChangesOnlyItsRowAndItsNameIsADuplicateOnlyForOthers()
    {
        FleetMaintenanceFacade.SaveMaintenanceServiceCategory('A', null, "Body", "Paint and panels", 1);
        long bodyId = Convert.ToInt64(RowWhere(FleetMaintenanceFacade.GetMaintenanceServiceCategories(null, 1).Tables[0], "ServiceCategoryName", "Body")["ServiceCategoryId"]);
        // 'E' with an id edits only that category; category 16001 keeps its own description.
        FleetMaintenanceFacade.SaveMaintenanceServiceCategory('E', bodyId, "Bodywork", "Paint, panels and glass", 1);

        Assert.Equal("Bodywork", FleetMaintenanceFacade.GetMaintenanceServiceCategories(bodyId, 1).Tables[0].Rows[0]["ServiceCategoryName"]);
        Assert.Equal("Engine care", FleetMaintenanceFacade.GetMaintenanceServiceCategories(16001, 1).Tables[0].Rows[0]["Description"]);
        // Category 16001 sees "Bodywork" as another category's name, while the edited category
        // does not. The type string "Plan" makes the same check look in plans instead.
        Assert.True(FleetMaintenanceFacade.CheckDuplicates(16001, "Bodywork", "ServiceCategory", 1));
        Assert.False(FleetMaintenanceFacade.CheckDuplicates(bodyId, "Bodywork", "ServiceCategory", 1));
        Assert.True(FleetMaintenanceFacade.CheckDuplicates(null, "Monthly service", "Plan", 1));

        // 'D' deletes the category; name and description can be null.
        FleetMaintenanceFacade.SaveMaintenanceServiceCategory('D', bodyId, null, null, 1);
        Assert.Equal(0, FleetMaintenanceFacade.GetMaintenanceServiceCategories(bodyId, 1).Tables[0].Rows.Count);
    }

    [Fact]
    public void AHistoryPeriodWithoutServicesIsEmptyAndTheSessionGivesItsUser()
    {
        Assert.Equal(0, FleetMaintenanceFacade.GetVehicleMaintenanceHistory(1, 16000, null, 5, new DateTime(2025, 1, 1), new DateTime(2025, 1, 31), 1, 0, 4).Tables[0].Rows.Count);
        // A known session gives its user, and an unknown session gives an empty table rather than
        // an error.
        Assert.Equal("workshop16", FleetMaintenanceFacade.LoadLoginDetails("session-16").Rows[0]["UserName"]);
        Assert.Equal(0, FleetMaintenanceFacade.LoadLoginDetails("no-such-session").Rows.Count);
    }

    [Fact]
    public void AnUnregisteredPersonOnAServicesListIsReadBackApartFromTheUserOfTheSameId()
    {
        // Id 16001 appears twice, once with IsRegistered 1 and once with 0, so one service list
        // holds a user and a person who share an id.
        FleetMaintenanceFacade.SaveMaintenanceService('A', null, "Wheel alignment", "Front axle", 1, 1, TableOf("UserId,IsRegistered", 16001, 1, 16001, 0));
        DataSet services = FleetMaintenanceFacade.GetMaintenanceServices(null, 1);
        long serviceId = Convert.ToInt64(RowWhere(services.Tables[0], "ServiceName", "Wheel alignment")["ServiceId"]);

        // Each row is reduced to name, flag and email and then sorted, so row order does not
        // matter. The two rows must stay apart despite sharing 16001.
        Assert.Equal(new[] { "fleet.owner 0 owner16@localhost", "workshop16 1 workshop16@localhost" }, services.Tables[1].Rows.Cast<DataRow>()
            .Where(row => Convert.ToInt64(row["ServiceId"]) == serviceId)
            .Select(row => row["UserName"] + " " + Convert.ToInt32(row["IsRegistered"]) + " " + row["Email"]).OrderBy(text => text));
    }
}
