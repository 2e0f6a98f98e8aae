/*
 * Runs dashboard stored procedures against one SQL Server database and returns their results as
 * DataSets, or as a single table for GetRAGChart. The connection string is read once from the app
 * settings when the class is first used, and one shared Database object runs every call. Each
 * public method replaces the calling thread's objCMD with a new stored-procedure command, adds its
 * parameters, executes it and returns the result. No command is reused between calls. Every
 * parameter is sent as DbType.String, including dates and numeric ids.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Configuration;
namespace BusinessFacade
{
    public class DashboardFacade
    {      
        /// <summary>
        /// The "Constring" setting is passed through WebConfigEnDecryption.WebConfigDecrypt once,
        /// during type initialization. If the key is missing, ToString on null throws, the type
        /// initializer fails, and every later use of the class throws TypeInitializationException.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
        /// <summary>
        /// This single Database instance is shared by all threads; only the command in objCMD is
        /// kept per thread.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// Kept separately for each thread. Each public method replaces it with a new stored-procedure
        /// command before adding parameters.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        public static SqlDataReader sqlReader;

        /// <summary>
        /// Only affects the calling thread's command. On a thread where no static method has run
        /// yet, objCMD is null and nothing happens. None of the static methods needs an instance.
        /// </summary>
        public DashboardFacade()
        {
            if (objCMD != null)
                objCMD.CommandType = CommandType.StoredProcedure;
        }

        /// <summary>
        /// Each optional filter is left off the command entirely rather than sent empty, so SQL
        /// Server uses the procedure's declared default for it. The omission rule differs per
        /// filter. Dates here use the culture-independent format, unlike the other methods.
        /// </summary>
        public static DataSet GetDashboardCharts(string bigOrganizationID, string bigFleetID, DateTime? dtStartDate, DateTime? dtEndDate, string bigQueryingUser, string bigVehicleTypeID, string bigVehicleID, string CustomerID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlfDashboard_ADOR");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID);

            // Fleet is omitted for null, "0" or "", so all three produce the same command.
            if (bigFleetID != null && bigFleetID != "0" && bigFleetID !="")
            {
                objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID);
            }

            // A null DateTime? is sent as a null value. A set value is formatted independently of
            // the culture, so 5 March 2024 arrives as "2024-03-05T00:00:00".
            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartDate.HasValue ? dtStartDate.Value.ToString("s") : null);

            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtEndDate.HasValue ? dtEndDate.Value.ToString("s") : null);

            // Organization, user and customer are always added, whatever value they hold, with no
            // ToString call that could throw on null.
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser);

            objDB.AddInParameter(objCMD, "@CustomerID", DbType.String, CustomerID);
           
            // Vehicle type is omitted for null or "0", but an empty string is still sent.
            if (bigVehicleTypeID != null && bigVehicleTypeID != "0")
            {
                objDB.AddInParameter(objCMD, "@bigVehicleTypeID", DbType.String, bigVehicleTypeID);
            }

            // Vehicle is omitted only for null; "0" and "" are sent as given.
            if (bigVehicleID != null)
            {
                objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, bigVehicleID);
            }
                    
           DataSet l = new DataSet();

           // Every result set the procedure returns becomes a table in this DataSet, in the order
           // the procedure produces them.
           l = objDB.ExecuteDataSet(objCMD);

           return l;
        }

        /// <summary>
        /// Every string argument is required, because ToString on a null string throws
        /// NullReferenceException before the command runs. A null date instead becomes "", and a
        /// set date uses the current culture's general format. For example, midnight on 5 March
        /// 2024 arrives as "3/5/2024 12:00:00 AM" under en-US but as "05/03/2024 00:00:00" under
        /// en-GB.
        /// </summary>
        public static DataSet GetDashboardChartsFleetBased(string bigOrganizationID,string bigFleetID, DateTime? dtStartDate, DateTime? dtEndDate, string bigQueryingUser,string bigTopNos)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrgStatisticsforFleetBasedDashboard");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());

            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());        

            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartDate.ToString());

            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtEndDate.ToString());

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());

            objDB.AddInParameter(objCMD, "@bigTopNos", DbType.String, bigTopNos.ToString());

            DataSet l = new DataSet();

            l = objDB.ExecuteDataSet(objCMD);

            return l;
        }

        /// <summary>
        /// Follows the same rules as GetDashboardChartsFleetBased: string arguments must be
        /// non-null, and dates are culture-formatted, with null becoming "". The speed-alert and
        /// driving-behaviour drill-downs take the same six values in the same parameter order and
        /// differ only in the procedure they name.
        /// </summary>
        public static DataSet GetDashboardDrillDownAlarmChart(string bigOrganizationID,string bigQueryingUser,string VehicleDesc,string bigFleetID, DateTime? dtStartDate, DateTime? dtEndDate)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAlarmsForDrillDownCriticalChart");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());

            objDB.AddInParameter(objCMD, "@VehicleDesc", DbType.String, VehicleDesc.ToString());

            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());

            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartDate.ToString());

            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtEndDate.ToString());

            DataSet l = new DataSet();

            l = objDB.ExecuteDataSet(objCMD);

            return l;
        }

        /// <summary>
        /// Its parameters match GetDashboardDrillDownAlarmChart exactly; only the procedure
        /// differs.
        /// </summary>
        public static DataSet GetSpeedAlertsForDrillDownChart(string bigOrganizationID,string bigQueryingUser,string VehicleDesc,string bigFleetID, DateTime? dtStartDate, DateTime? dtEndDate)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSpeedAlertsForDrillDownCriticalChart");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());

            objDB.AddInParameter(objCMD, "@VehicleDesc", DbType.String, VehicleDesc.ToString());

            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());

            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartDate.ToString());

            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtEndDate.ToString());

            DataSet l = new DataSet();

            l = objDB.ExecuteDataSet(objCMD);

            return l;
        }

        /// <summary>
        /// Its parameters match GetDashboardDrillDownAlarmChart exactly; only the procedure
        /// differs.
        /// </summary>
        public static DataSet GetDashboardDrillDownDrivingBehavior(string bigOrganizationID, string bigQueryingUser,string VehicleDesc,string bigFleetID, DateTime? dtStartDate, DateTime? dtEndDate)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAlertsForDrillDownDrivingBehavior");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());

            objDB.AddInParameter(objCMD, "@VehicleDesc", DbType.String, VehicleDesc.ToString());

            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());

            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartDate.ToString());

            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtEndDate.ToString());

            DataSet l = new DataSet();

            l = objDB.ExecuteDataSet(objCMD);

            return l;
        }

        /// <summary>
        /// UserID and bigTopNos are passed without ToString, so a null there does not throw in this
        /// method. Only the two dates are converted, and a null date becomes "".
        /// </summary>
        public static DataTable GetRAGChart(DateTime? dtStartDate, DateTime? dtToDate, string UserID, string bigTopNos)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverBehaviour_RAG_New");

            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartDate.ToString());

            // The dtToDate argument feeds the @dtEndDate parameter.
            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtToDate.ToString());

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            objDB.AddInParameter(objCMD, "@bigTopNos", DbType.String, bigTopNos);

            DataSet l = new DataSet();

            l = objDB.ExecuteDataSet(objCMD);

            // Only the first result set is returned. If the procedure produces none, Tables[0]
            // throws IndexOutOfRangeException.
            return l.Tables[0];
        }

        /// <summary>
        /// The numeric ids are sent as text: organization 42 arrives as "42". A null user id
        /// arrives as "" because ToString on an empty long? returns an empty string.
        /// </summary>
        public static DataSet GetChartPositions(long bigOrganizationId, long? bigUserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDashboardChartPosition");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Takes the same arguments, with the same null and date rules, as
        /// GetDashboardDrillDownAlarmChart; only the procedure differs.
        /// </summary>
        public static DataSet GetDashboardDrillDownAlarmChartFleetBased(string bigOrganizationID, string bigQueryingUser, string VehicleDesc, string bigFleetID, DateTime? dtStartDate, DateTime? dtEndDate)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAlarmsForDrillDownCriticalChart_FleetBased");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());

            objDB.AddInParameter(objCMD, "@VehicleDesc", DbType.String, VehicleDesc.ToString());

            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());

            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartDate.ToString());

            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtEndDate.ToString());

            DataSet l = new DataSet();

            l = objDB.ExecuteDataSet(objCMD);

            return l;
        }

        /// <summary>
        /// Takes the same arguments, with the same null and date rules, as
        /// GetSpeedAlertsForDrillDownChart; only the procedure differs.
        /// </summary>
        public static DataSet GetSpeedAlertsForDrillDownChartFleetBased(string bigOrganizationID, string bigQueryingUser, string VehicleDesc, string bigFleetID, DateTime? dtStartDate, DateTime? dtEndDate)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSpeedAlertsForDrillDownCriticalChart_FleetBased");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());

            objDB.AddInParameter(objCMD, "@VehicleDesc", DbType.String, VehicleDesc.ToString());

            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());

            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartDate.ToString());

            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtEndDate.ToString());

            DataSet l = new DataSet();

            l = objDB.ExecuteDataSet(objCMD);

            return l;
        }

        /// <summary>
        /// Has the same six leading arguments and rules as the other drill-downs, plus bigTopNos,
        /// which must also be non-null because ToString is called on it.
        /// </summary>
        public static DataSet GetDashboardDrillDownDistanceChart(string bigOrganizationID, string bigQueryingUser, string VehicleDesc, string bigFleetID, DateTime? dtStartDate, DateTime? dtEndDate, string bigTopNos)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDrillDownDistanceChart");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());

            objDB.AddInParameter(objCMD, "@VehicleDesc", DbType.String, VehicleDesc.ToString());

            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());

            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartDate.ToString());

            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtEndDate.ToString());

            // The bigTopNos argument is bound to @bigLastDays, not to the @bigTopNos name used by
            // GetDashboardChartsFleetBased and GetRAGChart.
            objDB.AddInParameter(objCMD, "@bigLastDays", DbType.String, bigTopNos.ToString());

            DataSet l = new DataSet();

            l = objDB.ExecuteDataSet(objCMD);

            return l;
        }
    }
}
