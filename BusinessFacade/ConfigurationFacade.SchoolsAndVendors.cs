/*
 * Data access for schools, students, parent notifications, vehicle models, vehicles, landmarks,
 * way or stop points, geozones, news, vendors and tyre stock. Most methods overwrite the shared
 * static command objCMD with a stored procedure from objDB, add parameters, and run it, either
 * returning a DataSet or returning nothing. Many of these parameters are sent as DbType.String,
 * even for numbers, booleans and dates. A second path builds SqlConnection objects directly from
 * the decrypted "Constring" app setting: StudentIDExist, the bulk-copy import, and the GetString,
 * GetConnection, GetDataCommand and ExecuteCommand chain. The school and student imports pair a
 * delete procedure with a bulk copy inside one transaction, so re-imported keys replace rows
 * instead of duplicating them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
using System.Data.Common;
using System.Data.SqlClient;
using System.Configuration;
using System.Diagnostics;

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        /// <summary>
        /// Runs rvlf_SP_GetSchoolInfo with Mode 2 for one school. The school import's delete
        /// command uses the same procedure and mode, but passes a comma list of SchoolIDs instead
        /// of a single ID. Any result set the procedure returns is discarded.
        /// </summary>
        public static void DeleteSchool(string SchoolID, string OraganizationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetSchoolInfo");
            objDB.AddInParameter(objCMD, "@Mode", DbType.String, 2);
            objDB.AddInParameter(objCMD, "@SchoolID", DbType.String, SchoolID);
            objDB.AddInParameter(objCMD, "@OrganizationID", DbType.String, OraganizationID);
            objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Uses the same procedure and parameters as DeleteSchool, but with Mode 7. The resulting
        /// DataSet is returned to the caller instead of being discarded.
        /// </summary>
        public static DataSet DeleteSchoolValidation(string SchoolID, string OraganizationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetSchoolInfo");
            objDB.AddInParameter(objCMD, "@Mode", DbType.String, 7);
            objDB.AddInParameter(objCMD, "@SchoolID", DbType.String, SchoolID);
            objDB.AddInParameter(objCMD, "@OrganizationID", DbType.String, OraganizationID);
            DataSet Idt = objDB.ExecuteDataSet(objCMD);
            return Idt;
        }

        public static DataSet GetStationName(string FleetName, string StationID, string OraganizationID, string Mode, string SchoolID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetStationName");
            objDB.AddInParameter(objCMD, "@Mode", DbType.String, Mode);
            objDB.AddInParameter(objCMD, "@StationID", DbType.String, StationID);
            // The value of the FleetName argument is what gets sent as @FleetID. Callers must pass
            // the fleet's identifier here, not its display name.
            objDB.AddInParameter(objCMD, "@FleetID", DbType.String, FleetName);
            objDB.AddInParameter(objCMD, "@OrganizationID", DbType.String, OraganizationID);
            objDB.AddInParameter(objCMD, "@SchoolID", DbType.String, SchoolID);

            DataSet Idt = objDB.ExecuteDataSet(objCMD);

            return Idt;
        }
        public static DataSet GetSchoolDetails(string OrganizationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSchoolDetails");
            objDB.AddInParameter(objCMD, "@OrganizationID", DbType.String, OrganizationID);
            DataSet Idt = objDB.ExecuteDataSet(objCMD);

            return Idt;
        }

        /// <summary>
        /// All four values go to the duplicate-check procedure, and the DataSet it produces is
        /// returned unchanged. Mode is forwarded as given, so its meaning lives in the procedure.
        /// </summary>
        public static DataSet CheckStudentDataDuplicate(string StudentId, string organizationid,string RFID,string Mode)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckStudentDataduplicate");
            objDB.AddInParameter(objCMD, "@StudentId", DbType.String, StudentId);
            objDB.AddInParameter(objCMD, "@organizationid", DbType.String, organizationid);
            objDB.AddInParameter(objCMD, "@RFID", DbType.String, RFID);
            objDB.AddInParameter(objCMD, "@Mode", DbType.String, Mode);
            DataSet Idt = objDB.ExecuteDataSet(objCMD);
            return Idt;
        }

        /// <summary>
        /// Bypasses objDB and opens its own SqlConnection from the same decrypted setting that
        /// GetString reads. It returns the procedure's single scalar value as a string.
        /// </summary>
        public static string StudentIDExist(string StudentID) {
            string rslt = string.Empty;
            string connString = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());
            SqlConnection conn = new SqlConnection(connString);
            
            SqlCommand cmd = new SqlCommand("rvlf_sp_CheckStudentAvailability", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@StudentId", StudentID);
            conn.Open();
            // ExecuteScalar returns the first column of the first row. The procedure must
            // therefore produce a row, because a null result would throw here on ToString before
            // the connection is closed.
            rslt = cmd.ExecuteScalar().ToString();
            conn.Close();
            return rslt;
        
        }

        /// <summary>
        /// Replaces rows in one transaction: the delete command, given under keyParameter the comma
        /// list of the table's keyColumn values, removes the rows about to be written, and the
        /// table is then bulk-copied into destinationTable. Each column is mapped by name, so every
        /// DataTable column must exist with the same name in the destination table. An empty table
        /// deletes and writes nothing; a failed copy restores the deleted rows.
        /// </summary>
        private static void ReplaceByBulkCopy(DataTable rows, string destinationTable, string keyColumn, SqlCommand delete, string keyParameter)
        {
            // The connection string is decrypted from the "Constring" app setting on every call. A
            // missing setting throws before any connection is opened.
            using (var conn = new SqlConnection(WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString())))
            {
                conn.Open();
                // The transaction is handed to SqlBulkCopy, so the delete and the copy commit or
                // roll back together. TableLock holds a bulk update lock on the destination for
                // the length of the copy.
                using (var tran = conn.BeginTransaction())
                using (var sqlBulk = new SqlBulkCopy(conn, SqlBulkCopyOptions.TableLock, tran))
                {
                    sqlBulk.DestinationTableName = destinationTable;
                    // Source and destination names are identical in each mapping. An extra
                    // DataTable column with no matching destination column makes WriteToServer
                    // fail.
                    foreach (DataColumn col in rows.Columns)
                    {
                        sqlBulk.ColumnMappings.Add(new SqlBulkCopyColumnMapping(col.ColumnName, col.ColumnName));
                    }
                    // Every row's key is stringified and joined. For example, keys S1 and S2
                    // become "S1,S2", and a DBNull key contributes an empty entry. A keyColumn
                    // missing from the table throws here, before anything is deleted.
                    string keys = string.Join(",", rows.Rows.Cast<DataRow>().Select(row => row[keyColumn].ToString()));
                    // The delete is skipped only when the joined string is empty. That happens
                    // with zero rows, or with a single row whose key is empty. Two empty keys give
                    // "," and still run the delete.
                    if (keys != string.Empty)
                    {
                        // The caller's command is bound to this connection and transaction. The
                        // key parameter is then appended after whatever parameters the caller has
                        // already added.
                        delete.Connection = conn;
                        delete.Transaction = tran;
                        delete.CommandType = CommandType.StoredProcedure;
                        delete.Parameters.AddWithValue(keyParameter, keys);
                        delete.ExecuteNonQuery();
                    }
                    sqlBulk.WriteToServer(rows);
                    // Commit is reached only after WriteToServer returns. Any exception leaves the
                    // transaction uncommitted, and disposing it rolls back the delete.
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// Replaces school rows for an organization: deletes any existing rows whose SchoolID
        /// appears in the table, through the school delete procedure, then bulk-copies the whole
        /// table into rvlfSchoolMaster; re-importing the same SchoolID replaces the old row instead
        /// of adding a second one.
        /// </summary>
        public static void InsertInto_AI_Tbl_SchoolMaster(DataTable dtSchools, string OrganizationID)
        {
            try
            {
                using (var delete = new SqlCommand("rvlf_SP_GetSchoolInfo"))
                {
                    delete.Parameters.AddWithValue("@Mode", "2");
                    // A null organization is cast to object so that ?? can substitute
                    // DBNull.Value. The procedure then receives SQL NULL instead of the parameter
                    // being left out.
                    delete.Parameters.AddWithValue("@OrganizationID", (object)OrganizationID ?? DBNull.Value);
                    ReplaceByBulkCopy(dtSchools, "rvlfSchoolMaster", "SchoolID", delete, "@SchoolID");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Does the same replace for students as the school import. It deletes existing rows whose
        /// StudentMasterID appears in dtStudents through rvlf_SP_GetStudentInfo Mode 2, then
        /// bulk-copies the whole table into rvlfStudentMaster. Re-importing a StudentMasterID
        /// therefore replaces the row.
        /// </summary>
        public static void InsertInto_AI_Tbl_StudentMaster(DataTable dtStudents, string OrganizationID)
        {
            try
            {
                using (var delete = new SqlCommand("rvlf_SP_GetStudentInfo"))
                {
                    delete.Parameters.AddWithValue("@Mode", "2");
                    delete.Parameters.AddWithValue("@OrganizationID", (object)OrganizationID ?? DBNull.Value);
                    // StudentMasterID must be a column of dtStudents. Every other column must also
                    // exist by name in rvlfStudentMaster, because of the name-to-name mapping.
                    ReplaceByBulkCopy(dtStudents, "rvlfStudentMaster", "StudentMasterID", delete, "@StudentMasterID");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
        public static DataSet GetReportingPerson(string OrganizationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetReportingPerson");
            objDB.AddInParameter(objCMD, "@OrganizationID", DbType.String, OrganizationID);
            DataSet Idt = objDB.ExecuteDataSet(objCMD);

            return Idt;
        }
        /// <summary>
        /// Saves, updates or deletes one notification in a single call. The bitIsDelete flag and
        /// NotificationId are both forwarded, and the procedure decides which action to take. Every
        /// argument is converted to a string before it is sent.
        /// </summary>
        public static void SaveUpdateAndDeleteParentNotification(long NotificationId, string NotificationName, string Description, DateTime? ExpiryDate,
            short NotificationType, string StudentIDs, long OrganizationId, long UserId, bool bitIsDelete)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUpdateAndDeleteParentNotification");
            objDB.AddInParameter(objCMD, "@bigNotificationId", DbType.String, NotificationId.ToString());
            // NotificationName, Description and StudentIDs are dereferenced with ToString. A null
            // value for any of them throws NullReferenceException before the procedure runs.
            objDB.AddInParameter(objCMD, "@nvcNotificationName", DbType.String, NotificationName.ToString());
            objDB.AddInParameter(objCMD, "@nvcDescription", DbType.String, Description.ToString());
            // A null ExpiryDate becomes an empty string here, not SQL NULL. A set date is
            // formatted with the current culture's DateTime.ToString.
            objDB.AddInParameter(objCMD, "@dtExpiryDate", DbType.String, ExpiryDate.ToString());
            objDB.AddInParameter(objCMD, "@tintNotificationType", DbType.String, NotificationType.ToString());
            objDB.AddInParameter(objCMD, "@nvcharStudentIDs", DbType.String, StudentIDs.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId.ToString());
            // Sent as the text "True" or "False", not as 1 or 0.
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        public static DataSet GetParentNotifications(long OrganizationId, long? NotificationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetParentNotifications");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());
            // A null NotificationId becomes an empty string, so the procedure receives "" instead
            // of NULL.
            objDB.AddInParameter(objCMD, "@bigNotificationId", DbType.String, NotificationId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// Calls the same save, update and delete procedure, but supplies only the ID, organization
        /// and delete flag. The name, description and other parameters are not sent at all.
        /// </summary>
        public static void DeleteParentNotification(long?  NotificationId, long OrganizationId, bool bitIsDelete)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUpdateAndDeleteParentNotification");
            objDB.AddInParameter(objCMD, "@bigNotificationId", DbType.String, NotificationId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        public static DataSet GetStudentsRegisteredWithParentApp(long OrganizationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetStudentswithParentApp");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());
            DataSet Idt = objDB.ExecuteDataSet(objCMD);

            return Idt;
        }

        /// <summary>
        /// Sends the organization and the querying user on every call. The model filter is included
        /// only for a nonzero modelId.
        /// </summary>
        public static DataSet LoadModelDetails_App(int OrgID, int modelId, int userId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetModelDetails_App");
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.Int32, OrgID);

            // A modelId of 0 means the @ModelId parameter is not added to the command at all.
            if (modelId != 0)
            {
                objDB.AddInParameter(objCMD, "@ModelId", DbType.Int32, modelId);
            }

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.Int32, userId);

            DataSet dsresult = objDB.ExecuteDataSet(objCMD);
            return dsresult;
        }

        public static DataSet LoadVehicleDetails_App(int OrgID, bool isSave, int vehId, string vehName)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicleDetails_App");
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.Int32, OrgID);

            // When isSave is false, only @bigOrganizationID is sent. When it is true, @IsSave is
            // always true, and the vehicle ID and name travel with it.
            if (isSave)
            {
                objDB.AddInParameter(objCMD, "@IsSave", DbType.Boolean, isSave);
                objDB.AddInParameter(objCMD, "@VehId", DbType.Int32, vehId);
                objDB.AddInParameter(objCMD, "@VehName", DbType.String, vehName);
            }
            DataSet dsresult = objDB.ExecuteDataSet(objCMD);
            return dsresult;
        }

        /// <summary>
        /// Each Hashtable key must be the full parameter name, including its @ prefix. Each value
        /// is sent as a string, and a null value is sent as an empty string.
        /// </summary>
        public static void SaveModelDetails_App(Hashtable Param)
        {
            IDictionaryEnumerator en = null;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveModelDetails_App");
            en = Param.GetEnumerator();
            while (en.MoveNext())
            {
                objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, (en.Value == null ? "" : en.Value.ToString()));
            }
            objDB.ExecuteNonQuery(objCMD); 
        }

        /// <summary>
        /// Uses the same key-to-parameter mapping as SaveModelDetails_App, but against the delete
        /// procedure. The procedure's result is not returned.
        /// </summary>
        public static void DeleteModelDetails_App(Hashtable Param)
        {
            IDictionaryEnumerator en = null;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteModelDetails_App");
            en = Param.GetEnumerator();
            while (en.MoveNext())
            {
                objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, (en.Value == null ? "" : en.Value.ToString()));
            }
            objDB.ExecuteNonQuery(objCMD); 
        }

        /// <summary>
        /// Turns the Hashtable into string parameters, as the other Hashtable methods do, and
        /// returns the landmark DataSet.
        /// </summary>
        public static DataSet LoadLandmarks(Hashtable Param)
        {
            IDictionaryEnumerator en = null;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetGarminLandmarks");
            DataSet dsResult;
            en = Param.GetEnumerator();
            while (en.MoveNext())
            {
                objDB.AddInParameter(objCMD,en.Key.ToString(), DbType.String, (en.Value == null ? "" : en.Value.ToString()));
            }
            dsResult = objDB.ExecuteDataSet(objCMD);
            return dsResult;
        }

        /// <summary>
        /// Builds the same key-to-parameter mapping and returns the DataSet from the way-point or
        /// stop-point lookup procedure.
        /// </summary>
        public static DataSet StopstoGarmin(Hashtable Param)
        {
            IDictionaryEnumerator en = null;
            DataSet dsresult;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetGarminWayOrStopPointId");
            en = Param.GetEnumerator();
            while (en.MoveNext())
            {
                objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, (en.Value == null ? "" : en.Value.ToString()));
            }
            dsresult = objDB.ExecuteDataSet(objCMD);
            return dsresult;
        }

        /// <summary>
        /// Builds the same key-to-parameter mapping and runs the save procedure without returning
        /// any data.
        /// </summary>
        public static void SaveWayPointOrStopPoint(Hashtable Param)
        {
            IDictionaryEnumerator en = null;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveGarminWayOrStopPoint");
            en = Param.GetEnumerator();
            while (en.MoveNext())
            {
                objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, (en.Value == null ? "" : en.Value.ToString()));
            }
            objDB.ExecuteNonQuery(objCMD);
        }

        public static DataSet LoadStopStatusForGarmin(bool isStopStatus)
        {
            DataSet dsresult;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetGarminStopStatus");
            // The bool is declared as DbType.String, so the flag reaches the procedure as a string
            // value.
            objDB.AddInParameter(objCMD, "@bitIsStopStatus", DbType.String, isStopStatus);
            dsresult = objDB.ExecuteDataSet(objCMD);
            return dsresult;
        }

        /// <summary>
        /// Both IDs must be non-null strings, because each is dereferenced with ToString before it
        /// is added.
        /// </summary>
        public static DataSet GetVehicleDetailsDS(string bigOrganizationID, string bigUserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclesInfo");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationID.ToString());
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
                DataSet ldsVehicle = objDB.ExecuteDataSet(objCMD);
                return ldsVehicle;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uses the same inputs and preconditions as GetVehicleDetailsDS, but calls the per-user
        /// vehicle procedure.
        /// </summary>
        public static DataSet GetVehicleDetailsByUserDS(string bigOrganizationID, string bigUserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclesInfoByUser");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationID.ToString());
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
                DataSet ldsVehicle = objDB.ExecuteDataSet(objCMD);
                return ldsVehicle;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet GetOrganizationContactDetails(long bigOrganizationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationContactDetails");
            // The long organization ID is sent in its decimal text form.
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            DataSet Idt = objDB.ExecuteDataSet(objCMD);

            return Idt;
        }

        /// <summary>
        /// Returns an open connection that the caller owns and must close. ExecuteCommand does this
        /// for commands built by GetDataCommand.
        /// </summary>
        public static SqlConnection GetConnection()
        {
            try
            {
                SqlConnection conn = new SqlConnection(GetString());
                // A freshly constructed SqlConnection starts Closed, so this branch always opens
                // it.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                return conn;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Decrypts the "Constring" app setting with WebConfigEnDecryption. A missing setting
        /// throws NullReferenceException on ToString.
        /// </summary>
        public static string GetString()
        {
            try
            {
                string conn = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());
                return conn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs a stored procedure with no result. The command comes from GetDataCommand, and its
        /// connection is closed and disposed after ExecuteNonQuery returns.
        /// </summary>
        public static void ExecuteCommand(string sql, Hashtable param)
        {
            try
            {
                SqlCommand cmd = GetDataCommand(sql, param);
                // A CommandTimeout of 0 removes the time limit, so a long procedure runs until it
                // finishes.
                cmd.CommandTimeout = 0;
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
                cmd.Connection.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds a stored-procedure command on a newly opened connection from GetConnection. The
        /// caller must close that connection.
        /// </summary>
        public static SqlCommand GetDataCommand(string sql, Hashtable param)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandTimeout = 0;
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection = GetConnection();
                // A null or empty Hashtable produces a command with no parameters.
                if (param != null && param.Keys.Count > 0)
                {
                    // Every key must be a string, or the foreach cast throws InvalidCastException.
                    // Each key becomes the parameter name, and its value becomes the parameter
                    // value as stored.
                    foreach (string keys in param.Keys)
                    {
                        cmd.Parameters.Add(new SqlParameter(keys, param[keys]));
                    }
                }
                return cmd;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet GetAssignGeozoneVehicles(long? geozoneNo, long? bigOrganizationID, long? UserId, int BigFleetId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetGeozoneVehicle");
                // Each nullable argument that is null becomes an empty string instead of SQL NULL.
                objDB.AddInParameter(objCMD, "@bigGeozoneNo", DbType.String, geozoneNo.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId.ToString());
                objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, BigFleetId.ToString());
                DataSet ldsGeozoneVehicleData = objDB.ExecuteDataSet(objCMD);
                return ldsGeozoneVehicleData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static DataSet GetLatestNewsAndTips(long bigOrganizationId, long? bigTopNos, long? bigUserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLatestNewsAndTips");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            // A null bigTopNos or bigUserId is sent as an empty string.
            objDB.AddInParameter(objCMD, "@bigTopNos", DbType.String, bigTopNos.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            DataSet Idt = objDB.ExecuteDataSet(objCMD);

            return Idt;
        }

        public static DataSet GetVendorInfo(Dictionary<string, string> htVendor)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVendorDetails");
                // A vendor ID of "0", null or empty means the @VendorID parameter is left off. A
                // value such as "12" is sent.
                if ((Convert.ToString(htVendor["@Vendorid"]) != "0") && (!string.IsNullOrEmpty(Convert.ToString(htVendor["@Vendorid"]))))
                {
                    objDB.AddInParameter(objCMD, "@VendorID", DbType.String, htVendor["@Vendorid"].ToString());
                }
                // The organization is added only when its value is non-null.
                if (htVendor["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htVendor["@bigOrganizationId"].ToString());
                }
                DataSet ldsVehicle = objDB.ExecuteDataSet(objCMD);
                return ldsVehicle;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public static DataSet GetTyreStockInfo(Dictionary<string, string> htVendor)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTyreStockDetails");
                if (htVendor["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htVendor["@bigOrganizationId"].ToString());
                }
                // Convert.ToString passes a null dictionary value through as null, unlike calling
                // ToString on it.
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, Convert.ToString(htVendor["@bigUserId"]));
                DataSet ldsVehicle = objDB.ExecuteDataSet(objCMD);
                return ldsVehicle;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// Sends the vendor fields and returns the integer that the procedure yields as its scalar
        /// result. Every key read below must be present in the dictionary.
        /// </summary>
        public static int InsertVendorInfo(Dictionary<string, string> htVendor)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertVendorDetails");
                // Note the lowercase "@vendorid" key here, unlike "@Vendorid" in GetVendorInfo. A
                // null or empty value leaves the parameter off.
                if (!string.IsNullOrEmpty(Convert.ToString(htVendor["@vendorid"])))
                {
                    objDB.AddInParameter(objCMD, "@vendorid", DbType.String, htVendor["@vendorid"].ToString());
                }
                objDB.AddInParameter(objCMD, "@VendorName", DbType.String, Convert.ToString(htVendor["@VendorName"]));
                objDB.AddInParameter(objCMD, "@WorkOrder", DbType.String, Convert.ToString(htVendor["@WorkOrder"]));
                objDB.AddInParameter(objCMD, "@ContractFrom", DbType.String, Convert.ToString(htVendor["@ContractFrom"]));
                objDB.AddInParameter(objCMD, "@ContractTo", DbType.String, Convert.ToString(htVendor["@ContractTo"]));
                objDB.AddInParameter(objCMD, "@FxCostPerMonth", DbType.String, Convert.ToString(htVendor["@FxCostPerMonth"]));
                objDB.AddInParameter(objCMD, "@FxKMPerMonth", DbType.String, Convert.ToString(htVendor["@FxKMPerMonth"]));
                objDB.AddInParameter(objCMD, "@DutyHourType", DbType.String, Convert.ToString(htVendor["@DutyHourType"]));
                objDB.AddInParameter(objCMD, "@FuelCostPerLit", DbType.String, Convert.ToString(htVendor["@FuelCostPerLit"]));
                objDB.AddInParameter(objCMD, "@LiterPerKm", DbType.String, Convert.ToString(htVendor["@LiterPerKm"]));
                objDB.AddInParameter(objCMD, "@ExCostPerKm", DbType.String, Convert.ToString(htVendor["@ExCostPerKm"]));
                objDB.AddInParameter(objCMD, "@ExCostPerHr", DbType.String, Convert.ToString(htVendor["@ExCostPerHr"]));
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, Convert.ToString(htVendor["@bigUserId"]));
                // The "@selectedate" value is sent as XML text, so it must hold well-formed XML
                // for the procedure to accept it.
                objDB.AddInParameter(objCMD, "@selectedate", DbType.Xml, Convert.ToString(htVendor["@selectedate"]));

                if (htVendor["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htVendor["@bigOrganizationId"].ToString());
                }

                // The scalar is unboxed straight to int. The procedure must return an int value,
                // because a null or another numeric type throws here.
                int id = (int)objDB.ExecuteScalar(objCMD);

                return id;

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public static void DeleteVendorInfo(int VendorId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteVendorDetails");
                // The int VendorId is passed with DbType.String.
                objDB.AddInParameter(objCMD, "@VendorID", DbType.String, VendorId);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet GetVendorVehicles(string Vendorid, string OrganizationId, string isAssigned)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVendorVehicles");
            objDB.AddInParameter(objCMD, "@bigVendorID", DbType.String, Vendorid);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId);
            objDB.AddInParameter(objCMD, "@bitIsAssigned", DbType.String, isAssigned);
            DataSet ldsvendor = objDB.ExecuteDataSet(objCMD);
            return ldsvendor;
        }

    }
}
