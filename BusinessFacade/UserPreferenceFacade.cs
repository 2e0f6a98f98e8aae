using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace BusinessFacade
{
    /// <summary>
    /// A user's preferences (default fleet and vehicle, map zoom, refresh interval, date format,
    /// language), read with the action "View".
    /// </summary>
    public class UserPreferenceFacade
    {
        public static Database objDB = new SqlDatabase(WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString()));

        /// <summary>The preferences as a reader; the caller closes it.</summary>
        public static SqlDataReader ViewUserPreferences(string action, long userId, long defaultFleetId, long defaultVehicleId, int defaultZoom, int refreshInterval)
        {
            DbCommand command = PreferencesCommand(action, userId, defaultFleetId, defaultVehicleId, defaultZoom, refreshInterval);
            return (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(command)).InnerReader;
        }

        /// <summary>The preferences as a data set; column 7 of its first row is the language.</summary>
        public static DataSet GetLang(string action, int userId)
        {
            return objDB.ExecuteDataSet(PreferencesCommand(action, userId, 0, 0, 0, 0));
        }

        private static DbCommand PreferencesCommand(string action, long userId, long defaultFleetId, long defaultVehicleId, int defaultZoom, int refreshInterval)
        {
            DbCommand command = objDB.GetStoredProcCommand("rvlf_sp_UserPreferences");
            objDB.AddInParameter(command, "@vcAction", DbType.String, action);
            objDB.AddInParameter(command, "@bigUserId", DbType.String, userId.ToString());
            objDB.AddInParameter(command, "@bigDefaultFleetId", DbType.String, defaultFleetId.ToString());
            objDB.AddInParameter(command, "@bigDefaultVehicleId", DbType.String, defaultVehicleId.ToString());
            objDB.AddInParameter(command, "@intDefaultZoom", DbType.String, defaultZoom.ToString());
            objDB.AddInParameter(command, "@intRefreshInterval", DbType.String, refreshInterval.ToString());
            return command;
        }
    }
}
