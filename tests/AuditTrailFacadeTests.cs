/*
 * Saves the audit settings of tables and columns for organization 1 and reads them back through
 * each listing the facade offers.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class AuditTrailFacadeTests
{
    [Fact]
    public void SavedAuditSettingsComeBackFromTheListings()
    {
        // Assigns table 1 with insert columns 1,2, update column 2 and no delete columns. The
        // Password row then shows insert and update but not delete.
        AuditTrailFacade.SaveAuditTablesandColumns("1", "1,2", "2", "", 1);

        DataSet settings = AuditTrailFacade.GetAuditTrailSettings(1);
        Assert.Equal(new[] { "Users" }, settings.Tables[0].Rows.Cast<DataRow>().Select(row => (string)row["TableName"]));
        DataRow password = settings.Tables[1].Select("ColumnName = 'Password'")[0];
        Assert.True((bool)password["IsInsert"]);
        Assert.True((bool)password["IsUpdate"]);
        Assert.False((bool)password["IsDelete"]);
        Assert.Equal("Users", AuditTrailFacade.GetAssignAuditTables(1).Tables[0].Rows[0]["TableName"]);

        // A second save with another table replaces the assignment, so only that table is listed
        // afterward.
        AuditTrailFacade.SaveAuditTablesandColumns("2", "3", "", "3", 1);
        Assert.Equal("Vehicles", AuditTrailFacade.GetAssignAuditTables(1).Tables[0].Rows.Cast<DataRow>().Single()["TableName"]);
    }

    [Fact]
    public void TheTableListingDropsParametersTheProcedureDoesNotDeclare()
    {
        DataSet tables = AuditTrailFacade.Get_TableName(new Dictionary<string, string> { { "@bigOrganizationId", "1" } });

        Assert.Equal(new[] { "Users", "Vehicles" }, tables.Tables[0].Rows.Cast<DataRow>().Select(row => (string)row["TableName"]));
        Assert.Equal(4, AuditTrailFacade.GetAuditTablesAndColumns(1).Tables[0].Rows.Count);
        // Every column listed for table 2 carries TableId 2, so Distinct leaves one value.
        Assert.Equal(new[] { 2L }, AuditTrailFacade.GetAuditColumns(1, 2).Tables[0].Rows.Cast<DataRow>().Select(row => System.Convert.ToInt64(row["TableId"])).Distinct());
    }
}
