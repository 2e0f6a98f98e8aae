/*
 * Calls TalmelinAdminProcessFacade directly against the seeded database to check saving and
 * listing organisations, duplicate checks, partner lookups and vehicle counts. Organizations, Save
 * and SaveWithAppSettings wrap the facade's long positional parameter lists, so each test sets
 * only the values it varies. Tests create organisations with fresh codes and find them again by
 * code. The querying user decides what the listing returns, and the ordinary user sees nothing
 * where the admin does.
 */
using System;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

/// <summary>Organisation 19001 (two vehicles, partner 19001), Talmelin admin 19002 and user 19001 (db/seed.sql).</summary>
[Collection("Database")]
public class TalmelinAdminProcessFacadeTests
{
    /// <summary>
    /// Searches by code alone with every other filter null; the querying user is the last
    /// parameter.
    /// </summary>
    private static DataTable Organizations(string code, int queryingUser)
    {
        return TalmelinAdminProcessFacade.GetOrganizations(null, null, null, code, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, queryingUser).Tables[0];
    }

    /// <summary>
    /// A null id creates an organisation and a set id updates it. Partners and logo options go in
    /// as id strings, and an empty partner string leaves PartnerIds null.
    /// </summary>
    private static void Save(long? id, string name, string code, string vat, string partners, string logoOptions)
    {
        TalmelinAdminProcessFacade.SaveOrganization(id, name, name + " Ltd", code, vat, "1 Ice Road", "Pune", "MH", 19001,
            "020-1", "98-1", null, "ops@" + code + ".example", null, null, 1, "Mira", "Manager", null, null, 1,
            new DateTime(2026, 12, 13, 9, 0, 0), 100, 100, 5, 3, 10, 8, 1, 30, 1, 1, 0, "Polar@1", 5, 3, partners, 500, 1,
            logoOptions, null, null, null, null, null, null, null, null, null, null, 1, "en", 3, null, 10, 10, 5);
    }

    /// <summary>Saves a new organisation with the app settings 1, 12, 30 and 12/13/2026 09:30:00.</summary>
    private static DataTable SaveWithAppSettings(string name, string displayName, string code)
    {
        // The last four arguments are the app settings; the edit test later reads them back from
        // the stored columns.
        return TalmelinAdminProcessFacade.SaveOrganizationWithBulkDevice(null, name, displayName, code, "VAT-" + code,
            null, null, null, 19002, null, null, null, null, null, null, 1, "Ola", null, null, null, 1, new DateTime(2026, 12, 13),
            null, null, null, 4, null, null, 0, null, 0, 0, 0, displayName + "@1", null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, 1, "en", 3, null, null, null, null, 1, 12, 30, "12/13/2026 09:30:00");
    }

    [Fact]
    public void CountriesAreListed()
    {
        // Single fails if the country id is missing or appears more than once.
        Assert.Equal("India", TalmelinAdminProcessFacade.LoadCountries().Tables[0].Rows.Cast<DataRow>()
            .Single(row => Convert.ToInt64(row["CountryID"]) == 19001)["CountryName"]);
    }

    [Fact]
    public void AnOrganisationIsSavedWithItsPartnersAndLogoOptionsListedAndChanged()
    {
        Save(null, "Polar Freight", "PF19", "VAT-PF19", "19001", "19001");
        DataRow saved = Organizations("PF19", 19002).Rows.Cast<DataRow>().Single();
        long id = Convert.ToInt64(saved["OrganizationID"]);
        Assert.Equal("India", saved["CountryName"]);
        Assert.Equal(3, Convert.ToInt32(saved["TotalNoOfVehicles"]));
        Assert.Equal("19001", saved["PartnerIds"]);
        // After saving one logo option, the options come back as IsSelected flags, the first set
        // and the second not.
        Assert.Equal(new[] { 1L, 0L }, TalmelinAdminProcessFacade.rvlf_sp_GetLogoOption(id).Tables[0].Rows.Cast<DataRow>().Select(row => Convert.ToInt64(row["IsSelected"])));

        // Saving with the same id renames the organisation, clears the partners with an empty
        // string and switches the logo option.
        Save(id, "Polar Freight Two", "PF19", "VAT-PF19", "", "19002");
        DataRow changed = Organizations("PF19", 19002).Rows.Cast<DataRow>().Single();
        Assert.Equal("Polar Freight Two", changed["OrganizationName"]);
        Assert.Equal(DBNull.Value, changed["PartnerIds"]);
        // The ordinary user finds nothing under this code while the admin finds the row.
        Assert.Empty(Organizations("PF19", 19001).Rows);
    }

    [Fact]
    public void SavingWithTheAppSettingsReturnsTheNewOrganisation()
    {
        DataTable result = SaveWithAppSettings("Tundra Movers", "Tundra", "TM19");

        DataRow saved = Organizations("TM19", 19002).Rows[0];
        // The first row of the returned table holds the new id, the same id the listing shows.
        Assert.Equal(saved["OrganizationID"], result.Rows[0]["OrganizationID"]);
        Assert.Equal("Tundra", saved["OrganizationDisplayName"]);
    }

    [Fact]
    public void ADuplicateIsAnotherOrganisationsCodeNameDisplayNameOrVatNumber()
    {
        // One clash is enough: an existing code in the first call, an existing VAT number in the
        // second.
        Assert.True(TalmelinAdminProcessFacade.CheckDuplicates(null, "LL19", "New", "New", "VAT-NEW"));
        Assert.True(TalmelinAdminProcessFacade.CheckDuplicates(null, "NEW", "New", "New", "VAT-19001"));
        Assert.False(TalmelinAdminProcessFacade.CheckDuplicates(null, "NEW", "New", "New", "VAT-NEW"));
        // Passing the organisation's own id leaves it out of the check, so its own values do not
        // count as duplicates.
        Assert.False(TalmelinAdminProcessFacade.CheckDuplicates(19001, "LL19", "Licensed Logistics", "LL Logistics", "VAT-19001"));
    }

    [Fact]
    public void PartnerDetailsVehicleStatisticsAndTheVehicleLimit()
    {
        Assert.Equal("Cool Services", TalmelinAdminProcessFacade.GetPartnerDetails(19001, false).Tables[0].Rows[0]["PartnerName"]);
        DataRow statistics = TalmelinAdminProcessFacade.GetVehicleStatistics(19001).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(2, Convert.ToInt32(statistics["NoOfVehicles"]));
        Assert.Equal(0, Convert.ToInt32(statistics["RemainingVehicles"]));

        // For this organisation the limit check accepts 1 and rejects 2, and with no organisation
        // id it accepts 2.
        Assert.True(TalmelinAdminProcessFacade.CheckVehicleCount(19001, 1));
        Assert.False(TalmelinAdminProcessFacade.CheckVehicleCount(19001, 2));
        Assert.True(TalmelinAdminProcessFacade.CheckVehicleCount(null, 2));
    }

    [Fact]
    public void EditingAnOrganisationKeepsTheAppSettingsItDoesNotSend()
    {
        long id = Convert.ToInt64(SaveWithAppSettings("Aurora Vans", "Aurora", "AV19").Rows[0]["OrganizationID"]);

        // The edit goes through Save, which has no app settings arguments, yet the stored values
        // must survive.
        Save(id, "Aurora Vans", "AV19", "VAT-AV19", "", "");

        // CONCAT_WS joins the four columns with pipes, and the date comes back in the database's
        // own format, not the one that was sent.
        Assert.Equal("1|12|30|2026-12-13 09:30:00", FleetDatabase.Query("SELECT CONCAT_WS('|', AppEnable, AppExpiryMonth, AppReminder, AppInstallDate) FROM Organizations WHERE OrganizationId = " + id));
    }

    [Fact]
    public void EachOrganisationFilterSentNarrowsTheSearch()
    {
        // Counts the organisations found for organisation 19001 as the admin with at most one text
        // filter set: value returns the text only for the named filter and null for all the
        // others.
        Func<string, string, DateTime?, int> found = (filter, text, expiresOn) =>
        {
            Func<string, string> value = name => name == filter ? text : null;
            return TalmelinAdminProcessFacade.GetOrganizations(19001, null, null, null, null, value("address"), null, value("state"), null,
                value("phone"), value("mobile"), value("website"), null, value("description"), value("logo"), null, null,
                value("designation"), value("contactEmail"), value("contactPhone"), expiresOn, 19002).Tables[0].Rows.Count;
        };
        // The two expiry values sit one day apart: the later one finds the organisation and the
        // earlier one finds nothing.
        Assert.Equal(1, found(null, null, new DateTime(2027, 6, 30)));
        Assert.Equal(0, found(null, null, new DateTime(2027, 6, 29)));
        // Each text filter on its own, with text that matches nothing, empties the result, so
        // every one of them is applied.
        foreach (string filter in new[] { "address", "state", "phone", "mobile", "website", "description", "logo", "designation", "contactEmail", "contactPhone" })
            Assert.Equal(0, found(filter, "Nowhere", null));
    }

    [Fact]
    public void PartnerDetailsGiveTheNameOrTheAddressAsAsked()
    {
        Assert.Equal("Cool Services", TalmelinAdminProcessFacade.GetPartnerDetails(19001, false).Tables[0].Rows[0]["PartnerName"]);
        // Passing true switches the result to the address columns, which have no partner name.
        DataTable address = TalmelinAdminProcessFacade.GetPartnerDetails(19001, true).Tables[0];
        Assert.Equal("4 Cold Store Lane", address.Rows[0]["Address"]);
        Assert.False(address.Columns.Contains("PartnerName"));
    }
}
