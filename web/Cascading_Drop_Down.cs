using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// The items of a list that depends on choices made in other lists. The known choices come as
/// "Category:value;Category:value;" (for example "Vehicle:12;"), and the category asked for names
/// the list: "Version" is the firmware versions that fit the vehicle's device.
/// </summary>
public class Cascading_Drop_Down
{
    public DataTable GetInformation(string knownCategoryValues, string category)
    {
        Dictionary<string, string> known = new Dictionary<string, string>();
        foreach (string pair in knownCategoryValues.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = pair.Split(':');
            known[parts[0]] = parts.Length > 1 ? parts[1] : "";
        }
        using (SqlConnection connection = new SqlConnection(Export_Grid.WebDecrypt(ConfigurationManager.AppSettings["Constring"])))
        using (SqlCommand command = new SqlCommand("rvlf_sp_GetCascadingInformation", connection) { CommandType = CommandType.StoredProcedure })
        {
            command.Parameters.AddWithValue("@vcCategory", category);
            command.Parameters.AddWithValue("@bigVehicleId", known.ContainsKey("Vehicle") ? known["Vehicle"] : (object)DBNull.Value);
            DataTable items = new DataTable();
            new SqlDataAdapter(command).Fill(items);
            return items;
        }
    }
}
