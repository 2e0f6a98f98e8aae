/*
 * Wraps a set of SQL Server stored procedures behind static methods. Each method asks the shared
 * Database object for a stored-procedure command and stores it in the per-thread objCMD. It then
 * adds input parameters and runs the command, returning a DataSet, discarding results through
 * ExecuteNonQuery, or, in one method, reading rows through a data reader. The connection string is
 * resolved once when the class is first used, and objDB is shared by all threads, while objCMD and
 * sqlReader are [ThreadStatic] so calls on different threads do not overwrite each other's
 * command. Most arguments are turned into text with ToString and sent as DbType.String, so a null
 * nullable argument becomes an empty string, and a null plain string that gets ToString throws
 * before any database work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Common;

namespace BusinessFacade
{
    /// <summary>
    /// Every method builds a fresh stored-procedure command into the per-thread static objCMD before
    /// adding parameters, so no parameters carry over from an earlier call.
    /// </summary>
    public class CommandsFacade
    {

        /// <summary>
        /// Evaluated once during type initialization from the "Constring" app setting, passed
        /// through WebConfigEnDecryption.WebConfigDecrypt. If the setting is missing, ToString
        /// throws here and the type fails to initialize, so every later call to any member of this
        /// class fails with TypeInitializationException.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
        /// <summary>
        /// A single SqlDatabase for the whole process, shared by every thread. The methods only ask
        /// it for a new command and execute that command, so no per-call state is kept on this
        /// object.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// [ThreadStatic] gives each thread its own copy, starting as null on every new thread. No
        /// initializer is used, which matters because a ThreadStatic initializer would run only for
        /// the first thread that touches the type.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        /// <summary>
        /// Per-thread holder for the unwrapped SqlClient reader. It is set only by
        /// CheckDuplicateMDTUserId and still refers to the closed reader after that method returns.
        /// </summary>
        [ThreadStatic]
        public static SqlDataReader sqlReader;


        /// <summary>
        /// Instances hold no state of their own. The constructor only switches the current thread's
        /// objCMD to stored-procedure mode when one already exists; on a thread that has made no
        /// call yet it does nothing. The static methods do not depend on it because each replaces
        /// objCMD.
        /// </summary>
        public CommandsFacade()
        {
            if (objCMD != null)
                objCMD.CommandType = CommandType.StoredProcedure;
        }

        /// <summary>
        /// Used to get the default control commands for all platforms
        /// </summary>
        /// <returns>Datatable containing details of default control commands</returns>
        public static DataTable FrameCommand(string vehicleID)
        {
            try
            {

                // Same procedure as FrameCommandByBoxID, but here only the vehicle ID is supplied
                // and the box parameter is not added.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBoxCommInfo");
                objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, vehicleID);
                DataSet objDS = objDB.ExecuteDataSet(objCMD);
                // Only the first result set is returned. If the procedure produces no result set,
                // Tables[0] throws IndexOutOfRangeException.
                return objDS.Tables[0];

            }
            catch
            {
                // The catch only rethrows, so database errors reach the caller unchanged, with
                // their original stack trace.
                throw;
            }
        }

        public static DataTable GetParamRang(string Boxid)
        {
            try
            {

                // Runs rvlf_sp_GetParamRang for one box and, like FrameCommand, keeps only the
                // first table of the result.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetParamRang");
                // Boxid is passed without calling ToString, so a null value is handed to the
                // provider rather than throwing here.
                objDB.AddInParameter(objCMD, "@boxid", DbType.String, Boxid);
                DataSet objDS = objDB.ExecuteDataSet(objCMD);
                return objDS.Tables[0];

            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Used to get the default control commands for all platforms given the box identifier
        /// </summary>
        /// <param name="boxID">Box identfier</param>
        /// <returns>Datatable containing info about the commands supported by the device</returns>
        public static DataTable FrameCommandByBoxID(string boxID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBoxCommInfo");

                DataSet objDS;

                // boxID is read as "box_vehicle". For example, "123_456" adds @intBoxID = "123"
                // and @bigVehicleID = "456", "0_456" adds only the vehicle, and "123" with no
                // underscore adds only the box. A null boxID throws NullReferenceException here.
                string[] arrBoxDetails = boxID.Split('_');

                // A part equal to "0" counts as absent, so its parameter is left off the command
                // entirely rather than sent as zero.
                if (arrBoxDetails[0] != null && arrBoxDetails[0] != "0")
                {
                    objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, arrBoxDetails[0]);
                }
                // The Length check keeps an input without '_' from indexing past the array. Any
                // parts after the second are ignored.
                if (arrBoxDetails.Length > 1 && arrBoxDetails[1] != null && arrBoxDetails[1] != "0")
                {
                    objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, arrBoxDetails[1]);
                }

                objDS = objDB.ExecuteDataSet(objCMD);



                return objDS.Tables[0];
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Used to get the scheduling properties of the command based in the command type
        /// </summary>
        /// <returns>A single row table containing the properties</returns>
        public static DataTable GetSchedulingOfCommandMaster(string commCode, int boxId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSchedulingOfCommandMaster");
                objDB.AddInParameter(objCMD, "@commandCode", DbType.String, commCode);
                // A boxId of 0 means no box. The parameter is filled from DBNull.Value.ToString()
                // instead of the number, so the text "0" is never sent for it.
                if (boxId == 0)
                {
                    objDB.AddInParameter(objCMD, "@boxId", DbType.String, DBNull.Value.ToString());
                }
                else
                {
                    objDB.AddInParameter(objCMD, "@boxId", DbType.String, boxId.ToString());
                }
                DataSet objDS = objDB.ExecuteDataSet(objCMD);
                return objDS.Tables[0];

            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Returns PreCannedMsgs or Commands
        /// </summary>
        public static DataSet GetPrecannedMsgs(short? tiMsgType, long? bigVehId, short? tiOpr, long? bigOrganizationID, long? bigCannedId, bool? isGarmin)
        {
            // Every argument is nullable. All but the last are turned into text, so null becomes
            // an empty string; the final boolean flag is passed as a nullable bool with
            // DbType.Boolean and is not converted.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetPreCannedMsg");
            objDB.AddInParameter(objCMD, "@bigCannedId", DbType.String, bigCannedId.ToString());
            objDB.AddInParameter(objCMD, "@tiMsgType", DbType.String, tiMsgType.ToString());
            objDB.AddInParameter(objCMD, "@bigVehId", DbType.String, bigVehId.ToString());
            objDB.AddInParameter(objCMD, "@tiOpr", DbType.String, tiOpr.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@IsGarmin", DbType.Boolean, isGarmin);
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns MDT User
        /// </summary>
        public static DataSet GetMDTUsers(long? bigUserId, long? bigVehId, long bigOrganizationId, short? tiOpr)
        {
            // bigOrganizationId is the only non-nullable argument, so it always arrives as digits.
            // The user ID, vehicle ID and operation may arrive as empty strings.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMDTUsers");
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@bigVehId", DbType.String, bigVehId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@tiOpr", DbType.String, tiOpr.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Save MDT User
        /// </summary>
        public static void SaveUpdateAndDeleteMDTUsers(short? tiOprType, long? bigVehId, string vcMDTUserId, string vcMDTUserName, string vcMDTUserPassword, long? bigUserId, long bigOrganizationId)
        {
            // ExecuteNonQuery's row count is discarded, so a caller learns of failure only through
            // an exception. vcMDTUserId, vcMDTUserName and vcMDTUserPassword get ToString called
            // on them, so each must be non-null or the method throws before reaching the database.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveMDTUserTable");
            objDB.AddInParameter(objCMD, "@tiOprType", DbType.String, tiOprType.ToString());
            objDB.AddInParameter(objCMD, "@bigVehId", DbType.String, bigVehId.ToString());
            objDB.AddInParameter(objCMD, "@vcMDTUserId", DbType.String, vcMDTUserId.ToString());
            objDB.AddInParameter(objCMD, "@vcMDTUserName", DbType.String, vcMDTUserName.ToString());
            objDB.AddInParameter(objCMD, "@vcMDTUserPassword", DbType.String, vcMDTUserPassword.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.ExecuteNonQuery(objCMD);
           
        }

        public static void SaveRFIDDrivers(long? bigUserId, long? bigVehId, long bigOrganizationId, int operation, string iButtonIds)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignRFIDDriversToVehicles");
            // iButtonIds may carry a suffix after ':'. For "5:1", @bigIButtonIDs is "5" and
            // @IsCmdPage is "1"; for "5" alone, @IsCmdPage is not added. Text after a second ':'
            // is dropped, and a null iButtonIds throws here.
            string[] iButtonId = iButtonIds.Split(':');
            objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, bigVehId.ToString());
            objDB.AddInParameter(objCMD, "@bigIButtonIDs", DbType.String, iButtonId[0].ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@operation", DbType.String, operation.ToString());
            // The flag parameter is added only when a second part exists, so the same call works
            // with and without the suffix.
            if (iButtonId.Length > 1)
            {
                objDB.AddInParameter(objCMD, "@IsCmdPage", DbType.String, iButtonId[1].ToString());            
            }
            objDB.ExecuteNonQuery(objCMD);
        }

        public static void UpdateBoxSettingsForAPN(string BoxId, int CommModeId)
        {
            try
            {
                // BoxId has ToString called on it and must be non-null. The catch below only
                // rethrows the original error.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateBoxSettingsForAPN");
                objDB.AddInParameter(objCMD, "@BoxId", DbType.String, BoxId.ToString());
                objDB.AddInParameter(objCMD, "@CommModeId", DbType.String, CommModeId.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch
            {
                throw;
            }
        }


        public static bool CheckDuplicateMDTUserId(long? bigUserId, string vcMDTUserId, string vcMsg, long? bigMsgId, bool? bitMsgType, long? bigOrganizationId, bool isGarmin)
        {
            // Starts as true, so if the procedure returns no rows the method reports that the ID
            // already exists.
            bool isExists = true;
            Dictionary<string, string> resultValue = new Dictionary<string, string>();
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckMDTUserId");
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@vcMDTUserId", DbType.String, vcMDTUserId);
            objDB.AddInParameter(objCMD, "@vcMsg", DbType.String, vcMsg);
            objDB.AddInParameter(objCMD, "@bigMsgId", DbType.String, bigMsgId.ToString());
            objDB.AddInParameter(objCMD, "@bitMsgType", DbType.String, bitMsgType.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@IsGarmin", DbType.Boolean, isGarmin);
            // ExecuteReader returns a DataReaderWrapper. The cast below expects its InnerReader to
            // be the SqlClient reader a SqlDatabase produces; any other inner type would throw
            // InvalidCastException.
            IDataReader wrappedReader = objDB.ExecuteReader(objCMD);
            sqlReader = (SqlDataReader)((DataReaderWrapper)wrappedReader).InnerReader;
            try
            {
                // Every row overwrites the flag, so only the last row's Result decides. Rows "1"
                // then "0" give false, and rows "0" then "1" give true. Any value other than
                // exactly "0", including a database null, counts as existing.
                while (sqlReader.Read())
                {
                    if (sqlReader["Result"].ToString().Equals("0")) { isExists = false; }
                    else { isExists = true; }
                }
            }
            finally
            {
                // Closing the wrapper in finally releases the reader even when Read or the column
                // lookup throws.
                wrappedReader.Close();
            }
            return isExists;
        }

        public static void SaveUpdateAndDeletePreCanMsgs(long? bigCannedId, string vcMsg, bool bitIsDelete, short? tiMsgType, long bigOrganizationID, bool IsGarmin)
        {
            try
            {
                // vcMsg has ToString called and must be non-null. bitIsDelete reaches the
                // procedure as the text "True" or "False". The organization ID is always sent as
                // digits, while a null canned ID or message type becomes an empty string.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUpdateAndDeletePreCanMsgs");
                objDB.AddInParameter(objCMD, "@bigCannedId", DbType.String, bigCannedId.ToString());
                objDB.AddInParameter(objCMD, "@vcMsg", DbType.String, vcMsg.ToString());
                objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
                objDB.AddInParameter(objCMD, "@tiMsgType", DbType.String, tiMsgType.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
                objDB.AddInParameter(objCMD, "@IsGarmin", DbType.Boolean, IsGarmin);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch
            {
                throw;
            }
        }


        public static void SaveAndDeleteAssginedMsgs(short? tiOprType, long? bigVehId, short? tiMsgType, string vcPrecannedMsgId, long? bigOrganizationId, bool? IsGarmin)
        {
            try
            {
                // vcPrecannedMsgId must be non-null because ToString is called on it. The nullable
                // boolean flag is passed with DbType.Boolean without conversion, unlike the other
                // arguments.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveMDTMessageTable");
                objDB.AddInParameter(objCMD, "@tiOprType", DbType.String, tiOprType.ToString());
                objDB.AddInParameter(objCMD, "@bigVehId", DbType.String, bigVehId.ToString());
                objDB.AddInParameter(objCMD, "@tiMsgType", DbType.String, tiMsgType.ToString());
                objDB.AddInParameter(objCMD, "@vcPrecannedMsgId", DbType.String, vcPrecannedMsgId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@isGarmin", DbType.Boolean, IsGarmin);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Used to save , update and delete the scheduled commands of the user selection 
        /// </summary>    
        public static void SaveUpdateAndDeleteSchedules(bool bitIsDelete, long? bigSchedulingId, string vcCommandCode, string vcPacketInfo, DateTime? dtEffectiveFrom, DateTime? dtEffectiveTo, short? tintExecutionType, short? tintNoofRetries, long? bigUserId, long bigOrganizationId, long? bigVehicleId, string vcExecutionOn, long? bigFleetId, int? bigBoxid)
        {
            // Shares its procedure with SaveUpdateAndDeleteSchedules_Talvibex, which adds the same
            // fourteen parameters and then four more. The DateTime? bounds are formatted by
            // ToString with the current thread culture, so the procedure receives
            // culture-dependent text, and a null bound becomes an empty string.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAndUpdateAndDeleteSchedulingOfCommands");
            // bitIsDelete becomes "True" or "False". The other non-nullable argument,
            // bigOrganizationId, always arrives as digits.
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            objDB.AddInParameter(objCMD, "@bigSchedulingId", DbType.String, bigSchedulingId.ToString());
            objDB.AddInParameter(objCMD, "@vcCommandCode", DbType.String, vcCommandCode);
            objDB.AddInParameter(objCMD, "@vcPacketInfo", DbType.String, vcPacketInfo);
            objDB.AddInParameter(objCMD, "@dtEffectiveFrom", DbType.String, dtEffectiveFrom.ToString());
            objDB.AddInParameter(objCMD, "@dtEffectiveTo", DbType.String, dtEffectiveTo.ToString());
            objDB.AddInParameter(objCMD, "@tintExecutionType", DbType.String, tintExecutionType.ToString());
            objDB.AddInParameter(objCMD, "@tintNoofRetries", DbType.String, tintNoofRetries.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@vcExecutionOn", DbType.String, vcExecutionOn);
            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, bigFleetId.ToString());
            objDB.AddInParameter(objCMD, "@bigBoxid", DbType.String, bigBoxid.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Used to save , update and delete the scheduled commands together with the VI curve settings
        /// </summary>
        public static void SaveUpdateAndDeleteSchedules_Talvibex(bool bitIsDelete, long? bigSchedulingId, string vcCommandCode, string vcPacketInfo, DateTime? dtEffectiveFrom, DateTime? dtEffectiveTo, short? tintExecutionType, short? tintNoofRetries, long? bigUserId, long bigOrganizationId, long? bigVehicleId, string vcExecutionOn, long? bigFleetId, int? bigBoxid,int? VICurve,int? Percentage,int? Count,int? ControllerID)
        {
            // Adds the same parameters, in the same way, as SaveUpdateAndDeleteSchedules before
            // appending the extra ones. A change to one parameter list usually has to be mirrored
            // in the other.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAndUpdateAndDeleteSchedulingOfCommands");
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            objDB.AddInParameter(objCMD, "@bigSchedulingId", DbType.String, bigSchedulingId.ToString());
            objDB.AddInParameter(objCMD, "@vcCommandCode", DbType.String, vcCommandCode);
            objDB.AddInParameter(objCMD, "@vcPacketInfo", DbType.String, vcPacketInfo);
            objDB.AddInParameter(objCMD, "@dtEffectiveFrom", DbType.String, dtEffectiveFrom.ToString());
            objDB.AddInParameter(objCMD, "@dtEffectiveTo", DbType.String, dtEffectiveTo.ToString());
            objDB.AddInParameter(objCMD, "@tintExecutionType", DbType.String, tintExecutionType.ToString());
            objDB.AddInParameter(objCMD, "@tintNoofRetries", DbType.String, tintNoofRetries.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@vcExecutionOn", DbType.String, vcExecutionOn);
            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, bigFleetId.ToString());
            objDB.AddInParameter(objCMD, "@bigBoxid", DbType.String, bigBoxid.ToString());
            // The four extra values go in as nullable ints with DbType.Int32, not as text. Two
            // names differ from the signature: VICurve is sent as @VIcurveValue and Percentage as
            // @Percent.
            objDB.AddInParameter(objCMD, "@VIcurveValue", DbType.Int32, VICurve);
            objDB.AddInParameter(objCMD, "@Percent", DbType.Int32, Percentage);
            objDB.AddInParameter(objCMD, "@Count", DbType.Int32, Count);
            objDB.AddInParameter(objCMD, "@ControllerID", DbType.Int32, ControllerID);          
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Used to get the latest scheduling details of the commands set for the user.
        /// </summary>      
        public static DataSet GetSchedulingOfCommands(long? bigSchedulingId, long bigOrganizationId)
        {
            // bigSchedulingId is optional, so a null becomes an empty string, while the
            // organization ID is always sent.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSchedulingOfCommands");
            objDB.AddInParameter(objCMD, "@bigSchedulingId", DbType.String, bigSchedulingId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet GetVICurve()
        {
            // Takes no parameters and returns the whole DataSet rather than only its first table.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVICurve");
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// To Get scheduled commands information.
        /// </summary>
        public static DataSet GetScheduledDetails(long? bigVehicleId, long? bigFleetId, DateTime? dtFromdateTime, DateTime? dtTodateTime, long? bigOrganizationId, long? bigQueryingUser)
        {
            // As in the scheduling save methods, the two DateTime? bounds reach the procedure as
            // text formatted with the current culture.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSchedulingDetails");
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, bigFleetId.ToString());
            objDB.AddInParameter(objCMD, "@dtFromdateTime", DbType.String, dtFromdateTime.ToString());
            objDB.AddInParameter(objCMD, "@dtTodateTime", DbType.String, dtTodateTime.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }

        public static DataSet GetScheduledHistory(long? bigVehicleId, long? bigFleetId, string dtFromdateTime, string dtTodateTime, long? bigOrganizationId, long? bigQueryingUser)
        {
            // Unlike GetScheduledDetails, the date bounds arrive as caller-formatted strings and
            // are passed on unchanged. They must be non-null because ToString is called on them.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetScheduledHistory");
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, bigFleetId.ToString());
            objDB.AddInParameter(objCMD, "@dtFromdateTime", DbType.String, dtFromdateTime.ToString());
            objDB.AddInParameter(objCMD, "@dtTodateTime", DbType.String, dtTodateTime.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }

        public static DataSet GetHistoryOut(long? bigVehicleId, long? bigFleetId, string dtFromdateTime, string dtTodateTime, long? bigOrganizationId, long? bigQueryingUser)
        {
            // Takes exactly the same parameters, built the same way, as GetScheduledHistory but
            // runs rvlf_SP_GetHistoryOut; the string date bounds must likewise be non-null.
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetHistoryOut");
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, bigFleetId.ToString());
            objDB.AddInParameter(objCMD, "@dtFromdateTime", DbType.String, dtFromdateTime.ToString());
            objDB.AddInParameter(objCMD, "@dtTodateTime", DbType.String, dtTodateTime.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }


        public static DataSet SendCommand(long Value)
        {
            // Only runs rvlf_sp_GenerateMDTMsgID for the given vehicle ID and returns its DataSet.
            // Nothing in this method talks to a device.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GenerateMDTMsgID");
            objDB.AddInParameter(objCMD, "@bigVehId", DbType.String, Value.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }


        /// <summary>
        /// Used to save/Delete to MDT Form 
        /// </summary>        
        public static DataSet MDTFormOperation(long Value, string title, int msgCode,string msgName,int userid,int operation,int OrgId, int typeid)
        {
            // title and msgName must be non-null because ToString is called on them, while the
            // numeric arguments always arrive as digits. The procedure's DataSet is returned to
            // the caller for both save and delete.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAndDeleteMDTFormMessages");
            objDB.AddInParameter(objCMD, "@vehID", DbType.String, Value.ToString());
            objDB.AddInParameter(objCMD, "@Title", DbType.String, title.ToString());
            objDB.AddInParameter(objCMD, "@MsgCode", DbType.String, msgCode.ToString());
            objDB.AddInParameter(objCMD, "@MsgName", DbType.String, msgName.ToString());
            objDB.AddInParameter(objCMD, "@Userid", DbType.String, userid.ToString());
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, operation.ToString());
            objDB.AddInParameter(objCMD, "@OrgId", DbType.String, OrgId.ToString());
            objDB.AddInParameter(objCMD, "@typeId", DbType.String, typeid.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet FilterOperation(string CustomerID, string SiteID, long UserID, int OrgId, int defaultFleet, string FlagType, bool EnableAlloption)
        {
            // CustomerID and SiteID are passed as given, so null is allowed for them. FlagType has
            // ToString called and must be non-null, and EnableAlloption becomes "True" or "False".
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CustomerFilterddl");

            objDB.AddInParameter(objCMD, "@CustomerID", DbType.String, CustomerID);
            objDB.AddInParameter(objCMD, "@SiteID", DbType.String, SiteID);
            objDB.AddInParameter(objCMD, "@OrgId", DbType.String, OrgId.ToString());
            objDB.AddInParameter(objCMD, "@UserID", DbType.String, UserID.ToString());
            objDB.AddInParameter(objCMD, "@FlagType", DbType.String, FlagType.ToString());
            objDB.AddInParameter(objCMD, "@defaultFleet", DbType.String, defaultFleet.ToString());
            objDB.AddInParameter(objCMD, "@EnableAlloption", DbType.String, EnableAlloption.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }


        public static DataTable GetGarminCommands()
        {

            // Takes no parameters and returns only the first table, which throws if the procedure
            // yields no result set.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetGarminCommands");
            System.Data.DataSet objDS = objDB.ExecuteDataSet(objCMD);
            return objDS.Tables[0];

        }

        /// <summary>
        /// Procedure to reschedule the commands that are about to expire
        /// </summary>
        public static void RescheduleForExpiredCommand(int scheduleId)
        {
            // Unlike most methods here, the schedule ID goes in as DbType.Int32 rather than as
            // text.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_rescheduleToExpireCommands");
            objDB.AddInParameter(objCMD, "@ScheduleID", DbType.Int32, scheduleId);
            objDB.ExecuteNonQuery(objCMD);

        }


        /// <summary>
        /// Used to record a command sent to a device
        /// </summary>    
        public static void InsertCommandSent(string deviceID, string message, string commninfor1, string comminfo2, string parameter, int sequenceNo, string userID, string sentDateTime, bool isScheduled)
        {
            try
            {
                // Records the send in rvlf_sp_UpdateCommandSent. The catch below only rethrows, so
                // a failed insert surfaces to the caller.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateCommandSent");
                objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, deviceID);
                // The sent time is read from the clock at the moment of the call, converted to UTC
                // and formatted with the current culture.
                objDB.AddInParameter(objCMD, "@dtSentDateTime", DbType.String, DateTime.Now.ToUniversalTime().ToString());
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, userID);
                // Priority is fixed at 0 for every command recorded through this method.
                objDB.AddInParameter(objCMD, "@tiPriority", DbType.String, 0);
                objDB.AddInParameter(objCMD, "@tiBoxMsgOutCmdTypeId", DbType.String, message);
                objDB.AddInParameter(objCMD, "@vcCommInfo1", DbType.String, commninfor1);
                objDB.AddInParameter(objCMD, "@siCommInfo2", DbType.String, comminfo2);
                objDB.AddInParameter(objCMD, "@vcCustomProp", DbType.String, parameter);
                // sequenceNo and isScheduled are passed as an int and a bool under DbType.String,
                // so their conversion to text is left to the provider.
                objDB.AddInParameter(objCMD, "@bigSequenceNum", DbType.String, sequenceNo);
                objDB.AddInParameter(objCMD, "@bitScheduled", DbType.String, isScheduled);

                objDB.ExecuteNonQuery(objCMD);
            }
            catch
            {
                throw;
            }
        }


        public static void SaveUpdateAndSelectAPNSetting(int BigIntCommModeId, string vcProviderName, string vcDisplayName, string vcDesc, string vcAPNName, string vcAPNHex, string vcUser, string vcUserHex, string vcPwd, string vcPwdHex, string vcSystemInstalled, string vcTotalChunks,int IntFlag)
        { 
            // Insert, update and select of APN settings all go through this one procedure. This
            // method sends every column; GetAPNSettings sends only the comm-mode ID,
            // GetAPNSettingsAll sends nothing else, and ChkDuplicateProviderSettings sends only
            // the provider name. IntFlag is the one parameter that all four add.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertUpdateSelectAPNSettings");
            objDB.AddInParameter(objCMD, "@BigIntCommModeId", DbType.String, BigIntCommModeId.ToString());
            objDB.AddInParameter(objCMD, "@vcProviderName", DbType.String, vcProviderName);
            objDB.AddInParameter(objCMD, "@vcDisplayName", DbType.String, vcDisplayName);
            objDB.AddInParameter(objCMD, "@vcDesc", DbType.String, vcDesc);
            objDB.AddInParameter(objCMD, "@vcAPNName", DbType.String, vcAPNName);
            objDB.AddInParameter(objCMD, "@vcAPNHex", DbType.String, vcAPNHex);
            objDB.AddInParameter(objCMD, "@vcUser", DbType.String, vcUser);
            objDB.AddInParameter(objCMD, "@vcUserHex", DbType.String, vcUserHex);
            objDB.AddInParameter(objCMD, "@vcPwd", DbType.String, vcPwd);
            objDB.AddInParameter(objCMD, "@vcPwdHex", DbType.String, vcPwdHex);
            objDB.AddInParameter(objCMD, "@vcSystemInstalled", DbType.String, vcSystemInstalled);
            objDB.AddInParameter(objCMD, "@vcTotalChunks", DbType.String, vcTotalChunks);
            objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
            // The string columns are passed without ToString, so null values go to the provider
            // unchanged. Any result set is discarded by ExecuteNonQuery.
            objDB.ExecuteNonQuery(objCMD);
        }

        public static DataSet GetAPNSettings(int BigIntCommModeId, int IntFlag)
        {
            // Same procedure as the save method, with only the comm-mode ID and IntFlag added; the
            // whole DataSet is returned.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertUpdateSelectAPNSettings");
            objDB.AddInParameter(objCMD, "@BigIntCommModeId", DbType.String, BigIntCommModeId.ToString());
            objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
        public static DataSet GetAPNSettingsAll(int IntFlag)
        {
            // Adds only IntFlag and returns the whole DataSet produced by the shared procedure.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertUpdateSelectAPNSettings");
            objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
      
        public static DataSet ChkDuplicateProviderSettings(string vcProviderName, int IntFlag)
        {
            // Returns the DataSet as produced. Deciding from its contents whether the provider
            // already exists is left to the caller.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertUpdateSelectAPNSettings");
            objDB.AddInParameter(objCMD, "@vcProviderName", DbType.String, vcProviderName);
            objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }  
    }
}
