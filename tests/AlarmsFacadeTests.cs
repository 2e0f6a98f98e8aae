/*
 * Drives the alarm facade against the shared database. One test takes the first unclosed alarm of
 * user 1 through two CloseAlarm calls and then finds it in the closed search. One checks the shape
 * and period filter of the search, and one checks that an unconvertible value surfaces as a
 * SqlException. Every search goes through SearchOf, so each call carries user and organisation 1.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

/// <summary>
/// xUnit runs the classes of one collection one after another, so tests sharing database rows never
/// overlap.
/// </summary>
[Collection("Database")]
public class AlarmsFacadeTests
{
    /// <summary>
    /// Odd positions are keys and even ones values, and a later pair overwrites a default. An odd
    /// count throws IndexOutOfRangeException at keysAndValues[i + 1].
    /// </summary>
    private static Hashtable SearchOf(params object[] keysAndValues)
    {
        Hashtable parameters = new Hashtable { { "@bigQueryingUser", "1" }, { "@bigOrganizationID", "1" } };
        for (int i = 0; i < keysAndValues.Length; i += 2)
            parameters[keysAndValues[i]] = keysAndValues[i + 1];
        return parameters;
    }

    [Fact]
    public void AnAlarmIsAcknowledgedThenClosedAndLeavesTheUnclosedList()
    {
        long alarmId = Convert.ToInt64(AlarmsFacade.GetUnClosedAlarmByUserID(1).Tables[0].Rows[0]["AlarmId"]);

        // Called first with 2, the facade answers code 1; only then does the call with 1 and a
        // remark report the alarm closed.
        DataRow acknowledged = AlarmsFacade.CloseAlarm(2, alarmId, 1).Tables[0].Rows[0];
        Assert.Equal(1, Convert.ToInt32(acknowledged["Response_Code"]));
        DataRow closed = AlarmsFacade.CloseAlarm(1, alarmId, 1, "Driver called").Tables[0].Rows[0];
        Assert.Equal("Alarm closed", closed["Response_Message"]);

        Assert.DoesNotContain(AlarmsFacade.GetUnClosedAlarmByUserID(1).Tables[0].Rows.Cast<DataRow>(),
            row => Convert.ToInt64(row["AlarmId"]) == alarmId);
        // The column is written AlarmID here and AlarmId above; DataRow lookup falls back to a
        // case-insensitive match, so both reach one column.
        DataRow listed = AlarmsFacade.ExecuteDataset(SearchOf("@bitIsClosed", true)).Tables[0].Rows
            .Cast<DataRow>().Single(row => Convert.ToInt64(row["AlarmID"]) == alarmId);
        Assert.Equal("admin", listed["ClosedUser"]);
        Assert.Equal("Driver called", listed["Remarks"]);
        // Closing the same alarm a second time answers code 0.
        Assert.Equal(0, Convert.ToInt32(AlarmsFacade.CloseAlarm(1, alarmId, 1).Tables[0].Rows[0]["Response_Code"]));
    }

    [Fact]
    public void TheAlarmSearchReturnsItsFiveTablesTypedAndFilteredByPeriod()
    {
        // The one-hour window on 1 December 2026 takes in the alarm created at 08:30.
        DataSet all = AlarmsFacade.ExecuteDataset(SearchOf("@dtStartDate", new DateTime(2026, 12, 1, 8, 0, 0), "@dtEndDate", new DateTime(2026, 12, 1, 9, 0, 0)));

        Assert.Equal(5, all.Tables.Count);
        DataRow alarm = all.Tables[0].Rows[0];
        Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), alarm["DateTimeCreated"]);
        Assert.IsType<long>(alarm["BoxId"]);
        Assert.Equal(DBNull.Value, alarm["ClosedUser"]);
        Assert.Equal("Warning", alarm["AlarmLevelName"]);

        DataSet later = AlarmsFacade.ExecuteDataset(SearchOf("@dtStartDate", new DateTime(2026, 12, 3), "@siSeverityLevel", null));
        Assert.Equal(0, later.Tables[0].Rows.Count);
    }

    [Fact]
    public void AValueTheProcedureCannotConvertComesBackAsSqlException()
    {
        SqlException error = Assert.Throws<SqlException>(() => AlarmsFacade.ExecuteDataset(SearchOf("@bigFleetID", "fleet one")));

        Assert.Contains("fleet one", error.Message);
        Assert.Equal(1, AlarmsFacade.ExecuteDataset(SearchOf()).Tables[2].Rows.Cast<DataRow>().Count(row => row["AlarmLevelName"].Equals("Warning")));
    }
}
