/*
 * Checks ReportsFacade against the shared database. It covers report categories and types with and
 * without administrator rights, and alarms marked viewed, acknowledged and closed by comma-joined
 * ids. It also covers box message filters and a schedule's life from save through next-generation
 * update and log to delete. Alarms are read back through AlarmsFacade, so the assertions see
 * stored state.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ReportsFacadeTests
{
    /// <summary>
    /// Queries as user 1 of organisation 1 for one box's alarms. Single throws unless the box holds
    /// exactly one, which boxes 18001 and 18002 must.
    /// </summary>
    private static DataRow AlarmOf(long boxId)
    {
        Hashtable search = new Hashtable { { "@bigQueryingUser", "1" }, { "@bigOrganizationID", "1" }, { "@intBoxID", boxId.ToString() } };
        return AlarmsFacade.ExecuteDataset(search).Tables[0].Rows.Cast<DataRow>().Single();
    }

    /// <summary>
    /// Recipient table for the schedule save: a UserId and an Email column, with one row for user
    /// 1.
    /// </summary>
    private static DataTable Notify()
    {
        DataTable table = new DataTable();
        table.Columns.Add("UserId");
        table.Columns.Add("Email");
        table.Rows.Add("1", "ops@example.com");
        return table;
    }

    [Fact]
    public void CategoryAndReportTypesHideTheAdministratorsReportsFromOthers()
    {
        Assert.Equal("Trips", ReportsFacade.GetCategoryTypes(1, 1).Tables[0].Select("CategoryTypesId = 2")[0]["CategoryTypeName"]);
        // Without the administrator flag, System Audit is absent; with it, category 1 lists Alarm
        // Summary then System Audit in that order.
        Assert.Empty(ReportsFacade.GetReportTypes(1, 1, false).Tables[0].Select("ReportTypeName = 'System Audit'"));
        Assert.Equal(new[] { "Alarm Summary", "System Audit" },
            ReportsFacade.GetReportType(1, 1, true, 1).Tables[0].Rows.Cast<DataRow>().Select(row => (string)row["ReportTypeName"]));

        // The generic ExecuteDataset takes a procedure name and its parameters by name, with
        // string values; category 2 yields a single type.
        Hashtable byName = new Hashtable { { "@bigUserID", "1" }, { "@bigOrganizationID", "1" }, { "@bitIsNonTalmelinAdmin", "False" }, { "@bigCategoryTypesID", "2" } };
        Assert.Equal("Trip Details", ReportsFacade.ExecuteDataset("rvlf_sp_GetReportTypes", byName).Tables[0].Rows.Cast<DataRow>().Single()["ReportTypeName"]);
    }

    [Fact]
    public void AlarmsAreMarkedAcceptedAndClosedByTheirIds()
    {
        long first = Convert.ToInt64(AlarmOf(18001)["AlarmID"]), second = Convert.ToInt64(AlarmOf(18002)["AlarmID"]);
        // Both ids go in one comma-separated string, after which SUM(IsViewed) over the two boxes
        // is 2.
        ReportsFacade.UpdateAlarmsByID(first + "," + second, 1);
        Assert.Equal(2, Convert.ToInt32(FleetDatabase.Scalar("SELECT SUM(IsViewed) FROM Alarms WHERE BoxId IN (18001, 18002)")));

        // true acknowledges only the listed first alarm and leaves the second Pending. The false
        // call below closes both, storing the remark and the closing user's name.
        ReportsFacade.AcceptOrCloseAlarm(first.ToString(), true, "1", new DateTime(2026, 12, 13, 9, 0, 0), "");
        Assert.Equal("Acknowledged", AlarmOf(18001)["AlarmStatusDesc"]);
        Assert.Equal("Pending", AlarmOf(18002)["AlarmStatusDesc"]);

        ReportsFacade.AcceptOrCloseAlarm(first + "," + second, false, "1", new DateTime(2026, 12, 13, 10, 0, 0), "Checked with driver");
        Assert.Equal("Checked with driver", AlarmOf(18002)["Remarks"]);
        Assert.Equal("admin", AlarmOf(18002)["ClosedUser"]);
    }

    [Fact]
    public void BoxMessagesAreFilteredByWhatIsGiven()
    {
        Assert.Equal(new[] { "Harsh Braking", "Over Speed" }, ReportsFacade.GetBoxMessages(true, null, null, null, 1).Rows.Cast<DataRow>().Select(row => (string)row["BoxMsgInTypeName"]));
        Assert.Equal("Over Speed", ReportsFacade.GetBoxMessages(true, true, null, 1, 1).Rows.Cast<DataRow>().Single()["BoxMsgInTypeName"]);
        Assert.Empty(ReportsFacade.GetBoxMessages(false, true, null, null, 1).Rows);
    }

    [Fact]
    public void AScheduleIsSavedReadMovedOnLoggedAndDeleted()
    {
        // A null first argument creates a schedule for box 18001 with the recipient table; the
        // window and next generation time given here are what the read-back checks.
        ReportsFacade.SaveScheduleReportsSettings(null, 1, 1, 18001, "18001", new DateTime(2026, 12, 1), null, "00:00", "23:59", "06:00",
            new DateTime(2026, 12, 1), new DateTime(2026, 12, 7, 23, 59, 59), 1, 0, "", "", "DateTimeCreated", 0, 1, 2,
            new DateTime(2026, 12, 8, 6, 0, 0), 1, 1, 7, 1, 0, Notify(), true);
        // With a null id, table 0 holds the schedules of user 1 and organisation 1, and table 1
        // their recipients keyed by ReportScheduleId.
        DataSet saved = ReportsFacade.GetScheduleReportsSettings(null, 1, 1);
        DataRow schedule = saved.Tables[0].Select("VehicleDescription = 'Van 18'").Single();
        long id = Convert.ToInt64(schedule["ReportScheduleId"]);
        Assert.Equal("Alarm Summary", schedule["ReportTypeName"]);
        Assert.Equal(new DateTime(2026, 12, 8, 6, 0, 0), schedule["NextGenerationDateTime"]);
        Assert.False((bool)schedule["IsDetailsVisible"]);
        Assert.Equal("ops@example.com", saved.Tables[1].Select("ReportScheduleId = " + id)[0]["Email"]);

        // Moves the next generation a week later and replaces the start date, while the null
        // leaves the end date unchanged; the call also logs a Generated run.
        ReportsFacade.UpdateScheduledReportNextGeneration(id, true, new DateTime(2026, 12, 15, 6, 0, 0), new DateTime(2026, 12, 8), null, new DateTime(2026, 12, 8, 6, 0, 5));
        DataRow moved = ReportsFacade.GetScheduleReportsSettings(id, 1, 1).Tables[0].Rows[0];
        Assert.Equal(new DateTime(2026, 12, 15, 6, 0, 0), moved["NextGenerationDateTime"]);
        Assert.Equal(new DateTime(2026, 12, 8), moved["ReportStartDate"]);
        Assert.Equal(new DateTime(2026, 12, 7, 23, 59, 59), moved["ReportEndDate"]);
        DataRow run = ReportsFacade.GetReportSchedulingLog(1, id, null).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal("Generated", run["Status"]);
        Assert.Single(ReportsFacade.GetReportSchedulingLog(null, null, (string)run["ReportRef"]).Tables[0].Rows);

        // Deleting the schedule removes its log rows too.
        ReportsFacade.DeleteScheduleReportsSettings(id);
        Assert.Empty(ReportsFacade.GetScheduleReportsSettings(id, 1, 1).Tables[0].Rows);
        Assert.Empty(ReportsFacade.GetReportSchedulingLog(1, id, null).Tables[0].Rows);
    }
}
