/*
 * Runs ConfigurationFacade's fuel import, accident, lease, temporary ticket, OTA, parameter and
 * ESP calls against the shared database. Each test writes through the facade, then reads the
 * result back through the facade's list calls or a direct SQL scalar. The seeded rows of
 * organisations 1 and 26000 are the fixtures, which is why ids such as 26001 recur. Row picks the
 * single row a DataTable filter matches, and Keys builds a parameter table for organisation 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ConfigurationFacadeAccidentsLeasesAndEspTests
{
    /// <summary>
    /// DataTable.Select takes a filter expression such as "BoxId = 26001". Single throws when no
    /// row or several match, so a duplicated row fails the test too.
    /// </summary>
    private static DataRow Row(DataTable table, string filter)
    {
        return table.Select(filter).Single();
    }

    /// <summary>
    /// Pairs are key then value and may override the organisation entry. Hashtable keys compare
    /// case-sensitively, so a key spelled with other casing is added beside it, not over it.
    /// </summary>
    private static Hashtable Keys(params string[] keysAndValues)
    {
        Hashtable parameters = new Hashtable { { "@bigOrganizationId", "1" } };
        for (int i = 0; i < keysAndValues.Length; i += 2)
            parameters[keysAndValues[i]] = keysAndValues[i + 1];
        return parameters;
    }

    [Fact]
    public void FuelIsImportedAccidentsAndTheirListsSavedAndVehiclesKpisListed()
    {
        DataSet import = new DataSet();
        DataTable fuel = import.Tables.Add("Fuel");
        // Every column is untyped, so the import receives dates and quantities as text.
        fuel.Columns.Add("ContainerName"); fuel.Columns.Add("FuelDate"); fuel.Columns.Add("FuelQty"); fuel.Columns.Add("Value");
        fuel.Rows.Add("Container 26A", "2026-12-11 08:00:00", "120.5", "301.25");
        fuel.Rows.Add("Container 26A", "2026-12-12 08:00:00", "80", "200");
        // The DataSet is passed by ref, so the facade may hand back a different instance in
        // import.
        ConfigurationFacade.ImportContainerFuelDetails(ref import, "1", "1");
        // Both rows name the same container, so their quantities add up: 120.5 + 80 = 200.5.
        Assert.Equal(200.5m, Convert.ToDecimal(FleetDatabase.Scalar("SELECT SUM(FuelQty) FROM FuelEntries WHERE Mode = 2 AND RefId = 26001")));

        // The date string is read month first: "12/09/2026" is stored as 9 December 2026, which
        // the next assertion checks.
        ConfigurationFacade.SaveAMS(1, 0, 26001, 26002, 26001, 26001, "12/09/2026 16:30:00", "Port Road", 2, "Port loop", "Sam", 26001, true, "Driver bruised", 0, 0, "Bumper", "1500", "0", true, false, "Policy 7", "0", "", 26001, "Retrained", 1, 1);
        Assert.Equal("2026-12-09 16:30:00 1 Retrained", FleetDatabase.Scalar("SELECT CONCAT(AccidentDate, ' ', IsInsuranceCoverage, ' ', ActionTaken) FROM Accidents WHERE BoxId = 26002"));

        // The operation code goes both into the parameter table and as the second argument; "I"
        // inserts and "S" lists, as the reads below show.
        ConfigurationFacade.funAMSType(Keys("@Operation", "I", "@vName", "Rollover"), "I");
        Assert.Contains("Rollover", ConfigurationFacade.funAMSType(Keys("@Operation", "S"), "S").Tables[0].Rows.Cast<DataRow>().Select(row => row["AccidentTypeName"]));
        ConfigurationFacade.funAMSAction(Keys("@Operation", "I", "@vName", "Vehicle check"), "I");
        Assert.Contains("Vehicle check", ConfigurationFacade.funAMSAction(Keys("@Operation", "S"), "S").Tables[0].Rows.Cast<DataRow>().Select(row => row["ActionName"]));
        ConfigurationFacade.funAMSReasons(Keys("@Operation", "I", "@vName", "Fatigue", "@nGroupId", "26001"), "I");
        // Assert.Equal on sequences also compares order, so group 26001 must return the new
        // Fatigue before the seeded Over speeding.
        Assert.Equal(new[] { "Fatigue", "Over speeding" }, ConfigurationFacade.funAMSReasons(Keys("@Operation", "S", "@nGroupId", "26001"), "S").Tables[0].Rows.Cast<DataRow>().Select(row => (string)row["ReasonName"]));
        Assert.Equal("Driver errors", Row(ConfigurationFacade.funAMSReaonGroups("1").Tables[0], "AccidentGroupId = 26001")["GroupName"]);

        // The vehicle filter is a null value inside the dictionary, and the period is the single
        // day 10 December in month-first form.
        DataTable vor = ConfigurationFacade.GetVORInfo(new Dictionary<string, string> { { "@bigOrganizationID", "1" }, { "@bigFleetID", "26001" }, { "@dtFromDate", "12/10/2026 00:00:00" }, { "@dtToDate", "12/10/2026 23:59:59" }, { "@bigVehicleID", null } }).Tables[0];
        Assert.Equal("On Road", Row(vor, "BoxId = 26001")["Status"]);
        Assert.Equal("Off Road", Row(vor, "BoxId = 26002")["Status"]);
        Assert.Contains("Vehicles", ConfigurationFacade.GetKPITypes().Tables[0].Rows.Cast<DataRow>().Select(row => row["KpiName"]));
    }

    [Fact]
    public void ALeaseIsSummarisedAndRenewed()
    {
        Assert.Equal("Reefer 01", ConfigurationFacade.GetLeaseSummary(26001, 0, 0, 1, 1).Tables[0].Rows.Cast<DataRow>().Single()["VehicleDescription"]);

        // The renewal runs to 31 December 2027; LoadLeaseSettings for the same id must then return
        // exactly one row holding that date, the renew flag and the remark.
        ConfigurationFacade.SaveLeaseRenewal("26001", new DateTime(2027, 1, 1), new DateTime(2027, 12, 31), "1", "30", "7", "5000", true, "200", false, "1", "Renewed for 2027", 1, null);
        DataRow settings = ConfigurationFacade.LoadLeaseSettings(26001, 1, 1).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(new DateTime(2027, 12, 31), settings["ContractTo"]);
        Assert.True((bool)settings["IsRenew"]);
        Assert.Equal("Renewed for 2027", settings["Remarks"]);
        // With a null id, LoadLeaseSettings lists every setting of the organisation, among them
        // 26001.
        Assert.Contains(26001L, ConfigurationFacade.LoadLeaseSettings(null, 1, 1).Tables[0].Rows.Cast<DataRow>().Select(row => Convert.ToInt64(row["VendorVehicleSettingsId"])));
    }

    [Fact]
    public void ATicketShowsItsVehiclesLiveUntilItIsUnassigned()
    {
        // The ticket window runs from a day before to a day after the current UTC time, so it is
        // valid while the test runs.
        ConfigurationFacade.AssignTempUserVehicles("26001,26002", "guest@example.com", "0501112222", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddDays(1), "Port visit", 1, null);
        DataTable assigned = ConfigurationFacade.GetTempUserVehicles("26001", "1", "1", "1").Tables[0];
        // The token is the only handle the ticket reads below take.
        string token = (string)Row(assigned, "BoxId = 26001")["UniTokenId"];

        Assert.Equal(25.1m, Convert.ToDecimal(Row(ConfigurationFacade.GetTicketLiveData(token).Tables[0], "BoxId = 26001")["Latitude"]));
        DataSet temp = ConfigurationFacade.GetTicketLiveDataTempUser(token);
        Assert.True((bool)temp.Tables[0].Rows[0]["IsValid"]);
        Assert.Equal("Port Road 1", Row(temp.Tables[1], "BoxId = 26001")["StreetAddress"]);

        // After unassigning, both live reads for the token are empty. The vehicle list with "0" as
        // third argument still returns the 26001 row exactly once.
        ConfigurationFacade.UnAssignTempUserVehicle(token, "1", 1, DateTime.UtcNow, "Visit over");
        Assert.Equal(0, ConfigurationFacade.GetTicketLiveData(token).Tables[0].Rows.Count);
        Assert.Equal(0, ConfigurationFacade.GetTicketLiveDataTempUser(token).Tables[1].Rows.Count);
        Assert.Single(ConfigurationFacade.GetTempUserVehicles("26001", "1", "0", "1").Tables[0].Select("BoxId = 26001"));
    }

    [Fact]
    public void OtaWriteParametersEspsControllersAndParameterRangesAreKept()
    {
        // The sequence number comes back as 5 whether the call passes "5" with "1" or an empty
        // string with "0".
        Assert.Equal(5L, Convert.ToInt64(ConfigurationFacade.GetOTASeqNo("26002", "5", "1").Tables[0].Rows[0]["SeqNo"]));
        Assert.Equal(5L, Convert.ToInt64(ConfigurationFacade.GetOTASeqNo("26002", "", "0").Tables[0].Rows[0]["SeqNo"]));
        Assert.Equal(new[] { "Set point", "Defrost interval" }, ConfigurationFacade.GetWriteParam("26001").Tables[0].Rows.Cast<DataRow>().Select(row => (string)row["ParamName"]));

        // The ESPs, controllers and ranges of the seed are organisation 26000's (equipment 26003 and 26004).
        ConfigurationFacade.SaveUpdateDeleteESPConfigData(new Hashtable { { "@OperationType", "1" }, { "@vcEspName", "Gate ESP" }, { "@bigSiteId", "26001" }, { "@bigEquipmentId", "26004" }, { "@bigOrganizationID", "26000" }, { "@bigUserID", "1" } });
        // The new ESP is found by name and its id turned to text, since the controller and lookup
        // calls take it as a string.
        string espId = Row(ConfigurationFacade.LoadESPConfigData("26000", "1").Tables[0], "EspName = 'Gate ESP'")["EspId"].ToString();
        ConfigurationFacade.SaveUpdateDeleteController(new Hashtable { { "@OperationType", "1" }, { "@bigEquipmentId", "26004" }, { "@vcControllerName", "Gate controller" }, { "@tintDSCIMId", "2" }, { "@bigEspId", espId }, { "@bigUserID", "1" } });
        Assert.Equal("Gate controller", ConfigurationFacade.BindControllerIdsByESP(new Hashtable { { "@bigEspId", espId } }).Tables[0].Rows.Cast<DataRow>().Single()["ControllerName"]);
        Assert.Equal("Gate controller", ConfigurationFacade.LoadControllersByDCSIM("26004", "2", "26000", "1").Tables[0].Rows.Cast<DataRow>().Single()["ControllerName"]);
        // Both sides are compared as strings, whatever type the EspId column has.
        Assert.Contains(espId, ConfigurationFacade.LoadSitesWithESPs("26000", "1", false).Tables[1].Rows.Cast<DataRow>().Select(row => row["EspId"].ToString()));
        DataSet details = ConfigurationFacade.LoadControllerDetails("26001", "26003", "0", "26000", "1");
        Assert.Equal("Port ESP", details.Tables[0].Rows.Cast<DataRow>().Single()["EspName"]);
        // MinValue is held as text, so the expected value is the string "-20".
        Assert.Equal("-20", details.Tables[1].Rows.Cast<DataRow>().Single()["MinValue"]);

        // The range is saved for equipment 26004. The next reads show equipment 26003 keeping its
        // maximum of 5, while 26004 now has 6.
        ConfigurationFacade.SaveParameterDetails("26001", "26004", "0", "6", "-15", 26000, 1, 1, 0, "26000", 0);
        Assert.Equal("5", Row(ConfigurationFacade.GetParameterdetails("26000", "26003").Tables[0], "ParamId = 26001")["MaxValue"]);
        Assert.Equal("6", Row(ConfigurationFacade.GetParameter("26000", "1").Tables[0], "BoxId = 26004")["MaxValue"]);
        Assert.Equal("Supply air", ConfigurationFacade.GetESPLayout(new Hashtable { { "@bigEspId", "26001" } }).Tables[2].Rows[0]["ParamName"]);
        Assert.Equal("Supply air", ConfigurationFacade.GetReportParameter(new Dictionary<string, string> { { "@bigOrganizationID", "26000" }, { "@bigVehicleID", "26003" } }).Tables[0].Rows.Cast<DataRow>().Single()["ParamName"]);
    }

    [Fact]
    public void UpdatesAndDeletesTouchOnlyTheirRowsAndDuplicateControllersAreFound()
    {
        // Only name and organisation are given. Operation 1 inserts, and operation 3 below deletes
        // by id.
        ConfigurationFacade.SaveUpdateDeleteESPConfigData(new Hashtable { { "@OperationType", "1" }, { "@vcEspName", "Spare ESP" }, { "@bigOrganizationID", "26000" } });
        string spare = Row(ConfigurationFacade.LoadESPConfigData("26000", "1").Tables[0], "EspName = 'Spare ESP'")["EspId"].ToString();
        ConfigurationFacade.SaveUpdateDeleteESPConfigData(new Hashtable { { "@OperationType", "3" }, { "@bigEspId", spare }, { "@bigOrganizationID", "26000" } });
        DataTable esps = ConfigurationFacade.LoadESPConfigData("26000", "1").Tables[0];
        Assert.Empty(esps.Select("EspName = 'Spare ESP'"));
        // The delete must leave the seeded ESP 26001 in place.
        Assert.Single(esps.Select("EspId = 26001"));

        // Without a controller id, the seeded name counts as taken (1). With that controller's own
        // id, 26001, the result is 0, so a row never clashes with itself.
        Assert.Equal(1L, Convert.ToInt64(ConfigurationFacade.CheckControllerExists(new Hashtable { { "@bigEquipmentId", "26003" }, { "@vcControllerName", "Reefer controller" } }).Tables[0].Rows[0]["Result"]));
        Assert.Equal(0L, Convert.ToInt64(ConfigurationFacade.CheckControllerExists(new Hashtable { { "@bigEquipmentId", "26003" }, { "@vcControllerName", "Reefer controller" }, { "@bigControllerId", "26001" } }).Tables[0].Rows[0]["Result"]));

        ConfigurationFacade.SaveParameterDetails("26001", "26003", "0", "9", "-19", 26000, 1, 1, 0, "26000", 0);
        // MaxValue is text, hence the quoted '9' in the filter.
        int rangeId = Convert.ToInt32(Row(ConfigurationFacade.GetParameter("26000", "1").Tables[0], "BoxId = 26003 AND MaxValue = '9'")["ParamValueId"]);
        // The insert passed 1 and 0; this call passes 2 with the new range's id and 1 last.
        // Afterwards that range is gone, while range 26001 keeps its 5.
        ConfigurationFacade.SaveParameterDetails("26001", "26003", "0", "9", "-19", 26000, 1, 2, rangeId, "26000", 1);
        DataTable ranges = ConfigurationFacade.GetParameter("26000", "1").Tables[0];
        Assert.Empty(ranges.Select("ParamValueId = " + rangeId));
        Assert.Equal("5", Row(ranges, "ParamValueId = 26001")["MaxValue"]);
    }

    [Fact]
    public void AnExpiredTicketShowsNothingToItsUserAndABadValueIsASqlException()
    {
        // The window lies wholly in January 2026, before the test's current time, and the mobile
        // number is null.
        ConfigurationFacade.AssignTempUserVehicles("26002", "late@example.com", null, new DateTime(2026, 1, 1), new DateTime(2026, 1, 2), "Past visit", 1, null);
        string token = (string)FleetDatabase.Scalar("SELECT UniTokenId FROM TempUserTickets WHERE Email = 'late@example.com'");
        DataSet temp = ConfigurationFacade.GetTicketLiveDataTempUser(token);
        Assert.False((bool)temp.Tables[0].Rows[0]["IsValid"]);
        Assert.Equal(0, temp.Tables[1].Rows.Count);

        // A non-numeric first argument surfaces as a SqlException whose message contains the
        // value.
        SqlException error = Assert.Throws<SqlException>(() => ConfigurationFacade.GetOTASeqNo("box one", "", "0"));
        Assert.Contains("box one", error.Message);
    }
}
