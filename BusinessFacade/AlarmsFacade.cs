/*
 * Runs three alarm stored procedures through one shared Enterprise Library database object built
 * from a decrypted connection string in app settings. Each static method creates its own command,
 * binds its parameters, and returns the procedure's results as a DataSet.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Configuration;

namespace BusinessFacade
{
    public class AlarmsFacade
    {
        /// <summary>
        /// This runs during static initialization, so if the "Constring" setting is missing, the
        /// ToString call throws and no member of the class can be used.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());

        /// <summary>
        /// Static fields initialize in textual order, so this must stay below sqlConnection, which
        /// it reads.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);

        /// <summary>
        /// Each static method builds its own local command, so this field is not assigned by
        /// them.
        /// </summary>
        public static DbCommand objCMD;
        public static SqlDataReader sqlReader;

        public  AlarmsFacade()
        {
            // objCMD is static and may be unset, so it is only configured when assigned.
            if (objCMD != null)
                objCMD.CommandType = CommandType.StoredProcedure;
        }

        public static DataSet ExecuteDataset(Hashtable Param)
        {
            DbCommand objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAlarms_Opt_Techno");

            IDictionaryEnumerator enumerator = Param.GetEnumerator();

            while (enumerator.MoveNext())
            {
                // Every entry is bound as a string parameter named by its key, so keys must match
                // the procedure's parameter names. A null value is sent as an empty string, so
                // {"@Status", null} binds "@Status" = "".
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value == null ? "" : enumerator.Value.ToString());
            }

            DataSet DS = objDB.ExecuteDataSet(objCMD);
            
            return DS;
        }


        public static DataSet GetUnClosedAlarmByUserID(long userID)
        {
            try
            {
                DbCommand objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUnClosedAlarmByUserID");
                // The user id is bound as a 64-bit integer, matching the long argument.
                objDB.AddInParameter(objCMD, "@UserId", DbType.Int64, userID);

                DataSet ds = objDB.ExecuteDataSet(objCMD);
                return ds;

            }
            catch (Exception ex) { throw; }
        }

        public static DataSet CloseAlarm(int tag, long alarmId, long userID, string remarks = null)
        {
            try
            {
                DbCommand objCMD = objDB.GetStoredProcCommand("rvlf_sp_CloseAlarm");

                objDB.AddInParameter(objCMD, "@nTag", DbType.Int32, tag);
                objDB.AddInParameter(objCMD, "@AlarmID", DbType.Int64, alarmId);
                objDB.AddInParameter(objCMD, "@UserId", DbType.Int64, userID);
                // The optional remarks argument defaults to null when callers omit it.
                objDB.AddInParameter(objCMD, "@Remarks", DbType.String, remarks);


                DataSet ds = objDB.ExecuteDataSet(objCMD);
                return ds;

            }
            catch (Exception ex) { throw; }
        }


    }
}
