/*
 * Checks that EncryptString output differs from its input and that Decrypt turns it back. It also
 * checks that GetVehicleInfo, given string ids in a dictionary, returns one vehicle's type and
 * report settings, the whole fleet for vehicle id 0, and nothing for another organisation.
 */
using System.Collections.Generic;
using System.Data;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class ConfigurationFacadeEncryptionTests
{
    [Fact]
    public void AnEncryptedStringIsReadBack()
    {
        string cipher = ConfigurationFacade.EncryptString("Alerts & Reports");

        Assert.NotEqual("Alerts & Reports", cipher);
        Assert.Equal("Alerts & Reports", ConfigurationFacade.Decrypt(cipher));
    }

    [Fact]
    public void AVehiclesInfoIsItsTypeAndIntervalAndVehicleZeroIsTheFleets()
    {
        DataTable one = ConfigurationFacade.GetVehicleInfo(new Dictionary<string, string> { { "VehicleID", "19001" }, { "OrganizationID", "19001" }, { "bigFleetId", "19001" } }).Tables[0];
        Assert.Equal("Reefer Truck|60|Dual|true", one.Rows[0]["VehicleTypeName"] + "|" + one.Rows[0]["RptInterval"] + "|" + one.Rows[0]["Fantype"] + "|" + one.Rows[0]["isAddParams"]);

        // Vehicle id 0 lists the two vehicles of fleet 19001.
        Assert.Equal(2, ConfigurationFacade.GetVehicleInfo(new Dictionary<string, string> { { "VehicleID", "0" }, { "OrganizationID", "19001" }, { "bigFleetId", "19001" } }).Tables[0].Rows.Count);
        Assert.Empty(ConfigurationFacade.GetVehicleInfo(new Dictionary<string, string> { { "VehicleID", "19001" }, { "OrganizationID", "1" }, { "bigFleetId", "1" } }).Tables[0].Rows);
    }
}
