/*
 * Runs feedback and device-login stored procedures on the database named by the decrypted
 * "Constring" setting, returning a bool, a reply string or DataSets. Each method creates its own
 * local DbCommand, so calls don't share command state.
 */
#region Using

using System;
using System.Data;
using System.Configuration;
using System.Data.Common;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.SqlClient;

#endregion

namespace BusinessFacade
{
    /// <summary>
    /// Feedback and reply facade operations
    /// </summary>
    public class MobileFacade
    {
        /// <summary>
        /// Command object
        /// </summary>
        public static DbCommand objCMD;
        /// <summary>
        /// Static initializers run in textual order, so this string is ready before objDB below is
        /// built from it. If the setting is missing, ToString throws and the type cannot be
        /// initialized.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());// we define this as static so we need to inntiltise

        /// <summary>
        /// Database object
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);

        public static SqlDataReader sqlReader;

        /// <summary>
        /// To Find if user has logged in in any device
        /// </summary>
        /// <param name="UserID">Current User ID</param>
        /// <returns>Boolean</returns>
        public static bool DeviceIDExists(long UserID)
        {
            DbCommand objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDeviceAvailability");

            objDB.AddInParameter(objCMD, "@bigUserID", DbType.Int64, UserID);
            // ExecuteScalar gives the first column of the first row, or null when there are no
            // rows, in which case ToString throws NullReferenceException.
            string returnValue = objDB.ExecuteScalar(objCMD).ToString();

            // Convert.ToBoolean on a string accepts only "True" or "False" in any case; text such
            // as "1" throws FormatException.
            return Convert.ToBoolean((returnValue));
        }



        public static DataSet GetUserFeedbacks()
        {
            DbCommand objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUserFeedbacks");
            DataSet dsData = objDB.ExecuteDataSet(objCMD);
            return dsData;
        }

        public static DataSet LoadFeedbackText(long UserFeedbackId)
        {


            DbCommand objCMD = objDB.GetStoredProcCommand("rvlf_sp_LoadFeedbackText");
            objDB.AddInParameter(objCMD, "@bigUserFeedbackId", DbType.Int64, UserFeedbackId);

            DataSet dsData = objDB.ExecuteDataSet(objCMD);
            return dsData;
        }

        public static string SaveFeedbackReply(long UserFeedbackId, string ReplyText)
        {
            string Result = string.Empty;
            DbCommand objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveFeedbackReply");
            objDB.AddInParameter(objCMD, "@bigUserFeedbackId", DbType.Int64, UserFeedbackId);
            objDB.AddInParameter(objCMD, "@vcReplyText", DbType.String, ReplyText);
            // The reply result is the first column of the first row, as text; a procedure that
            // returns no rows makes ToString throw.
            Result = objDB.ExecuteScalar(objCMD).ToString();
            return Result;
        }

        public static DataSet LoadFeedbackforUsers(long bigUserId)
        {
            DbCommand objCMD = objDB.GetStoredProcCommand("rvlf_sp_LoadFeedbackforUsers");
            // The user ID is sent as text with DbType.String, while the other methods here send
            // IDs as Int64.
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            DataSet DsData = objDB.ExecuteDataSet(objCMD);
            return DsData;
        }
    }
}
