/*
 * Checks the licensing facade on packages that group module operations: listing operations with
 * the package's marks, saving, updating and deleting packages, organisation rights and the header
 * menu. Operations reduces rows to "module:operation" pairs in row order, so whole lists compare
 * as arrays. Seed package 19001 is assigned to organisation 19001, and the delete, rights and menu
 * tests depend on that. The last test changes that assignment and puts it back.
 */
using System;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

/// <summary>Packages of module operations and organisation 19001, which holds package 19001 (db/seed.sql).</summary>
[Collection("Database")]
public class LicensingFacadeTests
{
    private static string[] Operations(DataTable table)
    {
        return table.Rows.Cast<DataRow>().Select(row => row["ModuleId"] + ":" + row["OperationTypeId"]).ToArray();
    }

    /// <summary>
    /// Finds a saved package's id by exact name. Single fails when no row, or more than one row,
    /// has that name.
    /// </summary>
    private static long SavedPackage(string name)
    {
        return Convert.ToInt64(LicensingFacade.GetPackageDetails(name).Tables[0].Rows.Cast<DataRow>()
            .Single(row => row["PackageName"].Equals(name))["PackageId"]);
    }

    [Fact]
    public void TheModulesOperationsMarkThoseOfThePackage()
    {
        // For module 4 all three operations are listed, and IsSelected is 1 only for the one in
        // package 19001.
        DataTable operations = LicensingFacade.GetModulesOperations(4, 19001).Tables[0];

        Assert.Equal(new[] { "4:19001", "4:19002", "4:19003" }, Operations(operations));
        Assert.Equal(new[] { 1L, 0L, 0L }, operations.Rows.Cast<DataRow>().Select(row => Convert.ToInt64(row["IsSelected"])));
    }

    [Fact]
    public void APackageIsSavedFoundViewedCheckedAsDuplicateAndDeleted()
    {
        // Modules and operations go in as comma-separated strings. The stored result has three
        // pairs rather than four: 7:19002 is not among them.
        LicensingFacade.SavePackages(null, "Cold Pack", "Alerts and routes", "4,7", "19001,19002", 1, new DateTime(2026, 12, 13, 10, 0, 0));
        long id = SavedPackage("Cold Pack");

        DataSet view = LicensingFacade.ViewPackageDetails(id);
        Assert.Equal("Alerts and routes", view.Tables[0].Rows[0]["PackageDesc"]);
        Assert.Equal(new[] { "4:19001", "4:19002", "7:19001" }, Operations(view.Tables[1]));
        // With no id the saved name counts as a duplicate; with the package's own id it does not.
        Assert.True(LicensingFacade.CheckDuplicatePackage(null, "Cold Pack"));
        Assert.False(LicensingFacade.CheckDuplicatePackage(id, "Cold Pack"));

        // Result 1 means the package was deleted, and viewing it afterwards gives no package row.
        Assert.Equal(1, Convert.ToInt32(LicensingFacade.DeletePackage(id).Tables[0].Rows[0]["Result"]));
        Assert.Empty(LicensingFacade.ViewPackageDetails(id).Tables[0].Rows);
    }

    [Fact]
    public void AnUpdatedPackageHoldsOnlyItsNewOperationsAndAnAssignedOneIsNotDeleted()
    {
        LicensingFacade.SavePackages(null, "Route Pack", null, "7", "19001", 1, new DateTime(2026, 12, 13));
        long id = SavedPackage("Route Pack");
        // Saving with an id renames the package and replaces its operations, so 7:19001 is gone
        // and only 4:19003 remains.
        LicensingFacade.SavePackages(id, "Route Pack 2", null, "4", "19003", 1, new DateTime(2026, 12, 13));

        Assert.Equal(new[] { "4:19003" }, Operations(LicensingFacade.ViewPackageDetails(id).Tables[1]));
        Assert.Equal("Route Pack 2", LicensingFacade.ViewPackageDetails(id).Tables[0].Rows[0]["PackageName"]);
        // Package 19001 is assigned to an organisation, so delete returns 0 and the package stays.
        Assert.Equal(0, Convert.ToInt32(LicensingFacade.DeletePackage(19001).Tables[0].Rows[0]["Result"]));
        Assert.Single(LicensingFacade.ViewPackageDetails(19001).Tables[0].Rows);
    }

    [Fact]
    public void AnOrganisationHasTheRightsOfItsPackagesAndItsSolution()
    {
        // With no module, every right from the organisation's packages comes back. With module 7,
        // only that module's rights come back. Organisation 1 holds none.
        Assert.Equal(new[] { "4:19001", "7:19001" }, Operations(LicensingFacade.GetOrganizationRights(null, 19001).Tables[0]));
        Assert.Equal(new[] { "7:19001" }, Operations(LicensingFacade.GetOrganizationRights(7, 19001).Tables[0]));
        Assert.Empty(LicensingFacade.GetOrganizationRights(null, 1).Tables[0].Rows);
        Assert.Equal("Cold Chain", LicensingFacade.GetOrganizationSolution(19001).Tables[0].Rows[0]["SolutionName"]);
    }

    [Fact]
    public void TheHeaderMenuHoldsTheModulesOfTheGroupsPrivileges()
    {
        Assert.Equal(new object[] { "Alerts" }, LicensingFacade.GetHeaderMenuDetails(19001, 19001, false).Tables[0].Rows.Cast<DataRow>().Select(row => row["ModuleName"]));
        Assert.Equal("~/Forms/AlertsPage.aspx", LicensingFacade.GetHeaderMenuDetails_test(19001, 19001, false).Tables[0].Rows[0]["PageUrl"]);
        Assert.Single(LicensingFacade.GetHeaderMenuDetails((long?)19001).Tables[0].Rows);
    }

    [Fact]
    public void PackageAssignmentsAreEveryOrganisationsForATalmelinAdminOnly()
    {
        // Called with 19002, the list includes organisation 19001's assignment. Called with 1, it
        // does not.
        DataRow assigned = LicensingFacade.GetPackageDetails(19002L).Tables[0].Rows.Cast<DataRow>()
            .Single(row => Convert.ToInt64(row["OrganizationId"]) == 19001);
        Assert.Equal("Basic Tracking", assigned["PackageName"]);
        Assert.DoesNotContain(LicensingFacade.GetPackageDetails(1L).Tables[0].Rows.Cast<DataRow>(), row => Convert.ToInt64(row["OrganizationId"]) == 19001);
    }

    [Fact]
    public void TheHeaderMenuLeavesOutTheModulesOfAnEndedPackageAndAdminKeepsHisMenu()
    {
        try
        {
            // Reassigning the package over a period that has already ended empties the group's
            // menu. The finally block restores the seed's period, so later tests still see the
            // menu even if the assertion fails.
            ConfigurationFacade.AssignPackages("19001", "19001", new DateTime(2025, 1, 1), new DateTime(2025, 12, 31), "1", DateTime.Now);
            Assert.Empty(LicensingFacade.GetHeaderMenuDetails(19001, 19001, false).Tables[0].Rows);
        }
        finally
        {
            ConfigurationFacade.AssignPackages("19001", "19001", new DateTime(2026, 1, 1), new DateTime(2027, 6, 30), "1", DateTime.Now);
        }
        // The admin group's menu must have one row per distinct module in its privileges, counted
        // straight from the table.
        Assert.Equal(Convert.ToInt32(FleetDatabase.Scalar("SELECT COUNT(DISTINCT ModuleId) FROM UserGroupPrivileges WHERE UserGroupId = 1")),
            LicensingFacade.GetHeaderMenuDetails(1, 1, false).Tables[0].Rows.Count);
    }
}
