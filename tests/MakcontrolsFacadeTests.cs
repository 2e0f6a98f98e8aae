/*
 * Tests MakcontrolsFacade against the seeded database of the "Database" collection, which uses ids
 * numbered from 17000. Keys builds the procedure parameters, which default to organisation and
 * user 1. Table builds string-column tables for rows such as notification recipients and shifts.
 * Several tests save a row, read it back through a list or get method, then change or delete it,
 * so each step depends on the one before. The mail test runs the facade in a second application
 * domain whose rewritten configuration points at MailSink, an SMTP listener on loopback inside the
 * test process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class MakcontrolsFacadeTests
{
    /// <summary>
    /// Copies the rows into an array so that LINQ and Assert.Empty can work on them.
    /// </summary>
    private static DataRow[] Rows(DataTable table) { return table.Rows.Cast<DataRow>().ToArray(); }

    private static Hashtable Keys(params string[] keysAndValues)
    {
        Hashtable table = new Hashtable { { "@OrgId", "1" }, { "@UserID", "1" } };
        for (int i = 0; i < keysAndValues.Length; i += 2)
            table[keysAndValues[i]] = keysAndValues[i + 1];
        return table;
    }

    /// <summary>
    /// Columns.Add with only a name makes every column a string column. Each string[] is passed as
    /// the whole values array of one row, not as a single value, because string[] converts to
    /// object[].
    /// </summary>
    private static DataTable Table(string[] columns, params string[][] rows)
    {
        DataTable table = new DataTable();
        foreach (string column in columns) table.Columns.Add(column);
        foreach (string[] row in rows) table.Rows.Add(row);
        return table;
    }

    [Fact]
    public void ADeviceIsSavedWithItsNotificationsAndFoundAsDuplicate()
    {
        // The third argument narrows the check: after the save, the same serial counts as a
        // duplicate with 1 but not with 2. The fourth argument checks by equipment name instead.
        Assert.False(MakcontrolsFacade.CheckDuplicate("SN-17003", null, 1, null));
        MakcontrolsFacade.Save_UpdateDevices(Keys("@bigboxid", "17003", "@Sno", "SN-17003", "@EquipmentName", "Press 3",
            "@CustomerID", "17001", "@bigFleetId", "17001", "@ProductId", "17001"),
            Table(new[] { "UserId", "Email", "MobileNo" }, new[] { "1", "anna@example.com", "555-17" }, new[] { "", "ben@example.com", null }), null, null);
        DataSet found = MakcontrolsFacade.GetBriteroDevices("1", "1", "0", 0, "SN-17003");
        DataRow device = found.Tables[0].Rows[0];
        // BoxId comes back as a long, so the expected value must be 17003L for the boxed
        // comparison.
        Assert.Equal(17003L, device["BoxId"]);
        Assert.Equal("Press 3", device["EquipmentName"]);
        // The customer name is joined in from CustomerID 17001.
        Assert.Equal("City Waste", device["CustomerName"]);
        Assert.Equal(new object[] { "anna@example.com", "ben@example.com" }, Rows(found.Tables[1]).Select(r => r["Email"]));
        // UserId 1 of the first recipient is resolved to the user name admin.
        Assert.Equal("admin", found.Tables[1].Rows[0]["UserName"]);
        Assert.True(MakcontrolsFacade.CheckDuplicate("SN-17003", null, 1, null));
        Assert.True(MakcontrolsFacade.CheckDuplicate(null, null, 1, "Compactor 17"));
        Assert.False(MakcontrolsFacade.CheckDuplicate("SN-17003", null, 2, null));

        // Saving again with the same box and an empty recipient table renames the device and
        // leaves it with no recipients.
        MakcontrolsFacade.Save_UpdateDevices(Keys("@bigboxid", "17003", "@Sno", "SN-17003", "@EquipmentName", "Press 3b"), Table(new[] { "UserId", "Email" }), null, null);
        DataSet changed = MakcontrolsFacade.GetBriteroDevices_MngEquip("1", "1", "0", 0, "SN-17003", "0");
        Assert.Equal("Press 3b", changed.Tables[0].Rows[0]["EquipmentName"]);
        Assert.Empty(Rows(changed.Tables[1]));
        // The seeded device SN-17001 keeps its own name, so the save above changed only box 17003.
        Assert.Equal("Compactor 17", MakcontrolsFacade.GetBriteroDevices("1", "1", "0", 0, "SN-17001").Tables[0].Rows[0]["EquipmentName"]);
        // With 17001 as the last argument instead of "0", the device is not listed.
        Assert.Empty(Rows(MakcontrolsFacade.GetBriteroDevices_MngEquip("1", "1", "0", 0, "SN-17003", "17001").Tables[0]));
    }

    [Fact]
    public void EquipmentEnergyAndShiftsAreStoredAndSelectDevicesForSystemConfig()
    {
        // Saves the rated power and tariff of equipment 17001 together with two shifts.
        // GetShiftDetails returns them in the order saved, and each EndTime comes back as
        // ShiftOutTime.
        MakcontrolsFacade.Save_Energyconsumption(new Hashtable { { "@EquipmentID", "17001" }, { "@RatedPower", "7.5" }, { "@TariffPerUnit", "0.12" } },
            Table(new[] { "ShiftName", "StartTime", "EndTime" }, new[] { "Morning", "06:00", "14:00" }, new[] { "Evening", "14:00", "22:00" }));
        DataTable shifts = MakcontrolsFacade.GetShiftDetails("17001").Tables[0];
        Assert.Equal(new object[] { "Morning", "Evening" }, Rows(shifts).Select(r => r["ShiftName"]));
        Assert.Equal("14:00", shifts.Rows[0]["ShiftOutTime"]);
        // A null shift table still updates the rated power to 8 and keeps both stored shifts.
        MakcontrolsFacade.Save_Energyconsumption(new Hashtable { { "@EquipmentID", "17001" }, { "@RatedPower", "8" }, { "@TariffPerUnit", "0.12" } }, null);
        DataTable kept = MakcontrolsFacade.GetShiftDetails("17001").Tables[0];
        Assert.Equal(2, kept.Rows.Count);
        Assert.Equal(8m, kept.Rows[0]["RatedPower"]);
        // Equipment without shifts yields an empty table, not an error.
        Assert.Empty(Rows(MakcontrolsFacade.GetShiftDetails("17002").Tables[0]));

        // "Edit" with equipment 17001 returns that device. "New" with "0" leaves out SN-17001.
        Assert.Equal("Compactor 17", MakcontrolsFacade.GetBriteroDevicesForSystemConfig("1", "1", "17001", 0, "0", "0", "Edit").Tables[0].Rows[0]["EquipmentName"]);
        Assert.DoesNotContain("SN-17001", Rows(MakcontrolsFacade.GetBriteroDevicesForSystemConfig("1", "1", "0", 0, "0", "0", "New").Tables[0]).Select(r => r["Sno"]));
    }

    [Fact]
    public void CustomersAreListedCheckedAndAddedAndAlarmLimitsAreStored()
    {
        // The @Operation key selects the action. Select lists the customers, Check reports whether
        // the name is taken, and Save adds the customer and returns the list.
        Assert.Equal("City Waste", MakcontrolsFacade.CheckCustomerName(Keys("@Operation", "Select")).Tables[0].Rows[0]["CustomerName"]);
        // The boxed 1 only matches if Result is an int column.
        Assert.Equal(1, MakcontrolsFacade.CheckCustomerName(Keys("@Operation", "Check", "@CustomerName", "City Waste")).Tables[0].Rows[0]["Result"]);
        // Naming the customer that already holds the name makes the check report 0, since a
        // customer does not clash with itself.
        Assert.Equal(0, MakcontrolsFacade.CheckCustomerName(Keys("@Operation", "Check", "@CustomerName", "City Waste", "@CustomerId", "17001")).Tables[0].Rows[0]["Result"]);
        Assert.Contains("Harbour Works", Rows(MakcontrolsFacade.CheckCustomerName(Keys("@Operation", "Save", "@CustomerName", "Harbour Works")).Tables[0]).Select(r => r["CustomerName"]));

        Dictionary<string, string> limits = new Dictionary<string, string> { { "@Operation", "Save" }, { "@bigboxid", "17001" },
            { "@ParamId", "17001" }, { "@MinLimit", "10" }, { "@MaxLimit", "90" }, { "@AlarmLevelId", "2" }, { "@UserID", "1" } };
        MakcontrolsFacade.SaveorUpdateAlarmConfig(limits, "rvlf_sp_SaveAlarmConfig");
        limits["@MaxLimit"] = "95";
        // Single proves that the second save with the same box, parameter and level updated the
        // first limit instead of adding another. The level and parameter names are joined in from
        // the seed.
        DataRow limit = MakcontrolsFacade.SaveorUpdateAlarmConfig(limits, "rvlf_sp_SaveAlarmConfig").Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(95m, limit["MaxLimit"]);
        Assert.Equal("Warning", limit["AlarmLevelName"]);
        Assert.Equal("Oil temperature", limit["ParamName"]);
    }

    [Fact]
    public void EquipmentListsAndGatewaysComeFromTheirTables()
    {
        Assert.Equal(new object[] { "Rear loader", "Side loader" }, Rows(MakcontrolsFacade.GetSubProduct("17001").Tables[0]).Select(r => r["SubProductName"]));
        // An unknown product yields an empty table.
        Assert.Empty(Rows(MakcontrolsFacade.GetSubProduct("99").Tables[0]));
        Assert.Equal("Yard A", MakcontrolsFacade.GetEquipmentLocation("17001").Tables[0].Rows[0]["LocationName"]);
        Assert.Contains("Conveyor", Rows(MakcontrolsFacade.GetUnassignedEquipIds("1", "1").Tables[0]).Select(r => r["EquipmentName"]));
        Assert.Equal(new object[] { "SN-17001" }, Rows(MakcontrolsFacade.GetProductSno("1", "17001", 17001).Tables[0]).Select(r => r["Sno"]));

        // A null first argument excludes no gateway from the check.
        Assert.False(MakcontrolsFacade.CheckDuplicates(null, "GW-18", 1, "Check"));
        // A first argument of 0 creates the gateway. The result lists the gateways, and the new id
        // is read from that list.
        DataTable gateways = MakcontrolsFacade.SaveGatewayID(0, "GW-18", "pw18", "1", "1", "Save").Tables[0];
        long gateway = Convert.ToInt64(Rows(gateways).Single(r => r["GatewayId"].Equals("GW-18"))["GatewayMasterId"]);
        Assert.True(MakcontrolsFacade.CheckDuplicates(null, "GW-18", 1, "Check"));
        // Passing the new gateway's own id excludes it, so its name no longer counts as a
        // duplicate.
        Assert.False(MakcontrolsFacade.CheckDuplicates(gateway, "GW-18", 1, "Check"));
    }

    [Fact]
    public void SpareOrdersAndServiceReportsAreSavedUpdatedAndDeleted()
    {
        // Order 0 saves a new order, and the comma-separated item and quantity lists are stored as
        // given.
        MakcontrolsFacade.Save_Orderspares(Keys("@OrderId", "0", "@DeviceID", "17001", "@EquipmentID", "17001", "@ItemsID", "5,6", "@TotalQty", "4,1"));
        // Rows[0] is taken as the new order, so this relies on the list returning it first. The
        // last argument 0 lists every order.
        DataRow order = MakcontrolsFacade.GetOrderedSpares("1", "1", 0).Tables[0].Rows[0];
        Assert.Equal("5,6", order["ItemsID"]);
        Assert.Equal("Hydraulic pump", order["EquipmentName"]);
        Assert.Equal("admin", order["RequestBy"]);
        // Deletes by the OrderId read back above, which the next assertion then no longer finds.
        MakcontrolsFacade.DeleteSpareOrders("1", "1", Convert.ToInt64(order["OrderId"]));
        Assert.DoesNotContain(order["OrderId"], Rows(MakcontrolsFacade.GetOrderedSpares("1", "1", 0).Tables[0]).Select(r => r["OrderId"]));

        // FSRID 0 creates a report, and the next line finds it by its remarks among all reports.
        MakcontrolsFacade.SaveUpdateServiceLog(Keys("@FSRID", "0", "@DeviceID", "17001", "@ServiceDate", "12/10/2026 00:00:00", "@Engineer", "Finn", "@Remarks", "Checked"));
        long report = Convert.ToInt64(Rows(MakcontrolsFacade.GetServiceLog("1", "1", 0).Tables[0]).First(r => r["Remarks"].Equals("Checked"))["FSRID"]);
        MakcontrolsFacade.SaveUpdateServiceLog(Keys("@FSRID", report.ToString(), "@DeviceID", "17001", "@ServiceDate", "12/11/2026 00:00:00", "@Engineer", "Finn", "@Remarks", "Fixed"));
        // Passing the report id returns just that report.
        DataRow updated = MakcontrolsFacade.GetServiceLog("1", "1", report).Tables[0].Rows[0];
        Assert.Equal("Fixed", updated["Remarks"]);
        // The date string reads month first: 12/11/2026 is stored as 11 December 2026.
        Assert.Equal(new DateTime(2026, 12, 11), updated["ServiceDate"]);
        // Report 17001 is a seeded report that the updates above leave unchanged.
        Assert.Equal("Replaced filter", MakcontrolsFacade.GetServiceLog("1", "1", 17001).Tables[0].Rows[0]["Remarks"]);
        MakcontrolsFacade.DeleteServiceLog("1", "1", report);
        Assert.Empty(Rows(MakcontrolsFacade.GetServiceLog("1", "1", report).Tables[0]));
    }

    [Fact]
    public void ParameterValuesCyclesSnapshotsAndCompactorsAreReturned()
    {
        // The first table holds two parameters, and the second holds their values.
        DataSet parameters = MakcontrolsFacade.GetParam("1");
        Assert.Equal(2, parameters.Tables[0].Rows.Count);
        Assert.Equal(64m, Rows(parameters.Tables[1]).Single(r => r["ParamName"].Equals("Oil temperature"))["ParamValue"]);
        // With a null first argument the values are filtered by the other two ids, giving 64 and
        // 61.5 in that order.
        Assert.Equal(new object[] { 64m, 61.5m }, Rows(MakcontrolsFacade.GetParametersList_BRITERO(null, "17001", "17001").Tables[0]).Select(r => r["ParamValue"]));
        Assert.Equal(2, MakcontrolsFacade.GetParametersList_BRITERO("17001", null, null).Tables[0].Rows.Count);

        DataSet cycles = MakcontrolsFacade.GetCycleSummary(new Hashtable { { "@VehicleId", "17001" }, { "@FromDate", "12/01/2026 00:00:00" }, { "@ToDate", "12/02/2026 00:00:00" } });
        Assert.Equal(2, cycles.Tables[0].Rows.Count);
        // Convert.ToInt32 accepts whatever integer or decimal type the minutes column holds. The
        // first table lists the two cycles in the range, and the second holds the totals.
        Assert.Equal(30, Convert.ToInt32(cycles.Tables[1].Rows[0]["TotalMinutes"]));
        // Without dates the summary still returns a row, which holds a count of 0.
        Assert.Equal(0, Convert.ToInt32(MakcontrolsFacade.GetCycleSummary(new Hashtable { { "@VehicleId", "17002" } }).Tables[1].Rows[0]["CycleCount"]));

        Assert.Equal(64m, MakcontrolsFacade.GetSnapshotParam(new Hashtable { { "@VehicleId", "17001" } }).Tables[0].Rows[0]["ParamValue"]);
        Assert.Equal("Rear loader", MakcontrolsFacade.GetCompactorDetails("17001").Tables[0].Rows[0]["CompactorType"]);
    }

    [Fact]
    public void AnAcknowledgementMailGoesToEachAddressWithItsUserName()
    {
        MailSink sink = new MailSink();
        string config = Path.GetTempFileName();
        // Copies this domain's configuration into a temporary file and adds the mail settings just
        // before the closing appSettings tag, so the facade sends to the sink's port on loopback.
        File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("</appSettings>",
            "<add key=\"ExchangeServer\" value=\"127.0.0.1\" /><add key=\"PortForEmail\" value=\"" + sink.Port + "\" />" +
            "<add key=\"LoginCredentialUserName\" value=\"fleet\" /><add key=\"LoginCredentialPassword\" value=\"fleet\" />" +
            "<add key=\"DefaultFromAddress\" value=\"fleet@localhost\" /></appSettings>"));
        // The facade reads its mail settings from the configuration, so it runs in a domain whose
        // configuration names this sink.
        AppDomain domain = AppDomain.CreateDomain("mail", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
        // The facade runs and sends in the new domain, and the domain is unloaded before the
        // messages are read.
        domain.DoCallBack(SendTwoAcknowledgements);
        AppDomain.Unload(domain);
        File.Delete(config);

        // Waits for two messages. The first must go to Anna only, and the expected text shows the
        // user marker replaced by the name followed by a comma.
        string[] mails = sink.Received(2);
        Assert.Contains("To: anna@example.com", mails[0]);
        Assert.Contains("Dear Anna, your order is in.", mails[0]);
        Assert.Contains("Dear Ben, your order is in.", mails[1]);
        // One message per row: the second mail must not carry the first address.
        Assert.DoesNotContain("anna@example.com", mails[1]);
    }

    /// <summary>
    /// Static, so the callback delegate carries no object into the mail domain. It sends one row
    /// per recipient with the template that holds the user marker.
    /// </summary>
    private static void SendTwoAcknowledgements()
    {
        MakcontrolsFacade.SendAckMail(Table(new[] { "Email", "UserName" }, new[] { "anna@example.com", "Anna" }, new[] { "ben@example.com", "Ben" }),
            "Spare order received", "Dear <#User#> your order is in.");
    }

    /// <summary>A minimal SMTP server on a free port that keeps the messages it receives.</summary>
    private class MailSink
    {
        /// <summary>
        /// Filled by the listener thread and read by the test thread, so the adds and the final
        /// copy take a lock on it.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// Port 0 lets the system choose a free port, which Port reads once the listener has
        /// started.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public MailSink()
        {
            listener.Start();
            // A background thread, so the endless accept loop does not keep the test process
            // alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public string[] Received(int count)
        {
            // Polls for up to 50 × 100 ms = 5 seconds and then returns whatever has arrived, even
            // if that is fewer than count.
            for (int wait = 0; wait < 50 && messages.Count < count; wait++) Thread.Sleep(100);
            lock (messages) return messages.ToArray();
        }

        /// <summary>
        /// Serves one connection at a time: it greets with 220, answers every command except DATA
        /// and QUIT with 250, and then accepts the next client.
        /// </summary>
        private void Serve()
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 sink");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // The verb is the first word, upper-cased, so "data" and "DATA" are
                        // treated alike.
                        string verb = line.Split(' ')[0].ToUpperInvariant();
                        if (verb == "DATA")
                        {
                            writer.WriteLine("354 go on");
                            StringBuilder text = new StringBuilder();
                            while ((line = reader.ReadLine()) != null && line != ".") text.AppendLine(line);
                            lock (messages) messages.Add(text.ToString());
                            writer.WriteLine("250 stored");
                        }
                        else if (verb == "QUIT") { writer.WriteLine("221 bye"); break; }
                        else writer.WriteLine("250 ok");
                    }
                }
            }
        }
    }
}
