/*
 * Wraps stored-procedure calls for landmarks, landmark categories and vehicle search in static
 * methods. Most methods follow one pattern: replace the thread-static objCMD with a new
 * stored-procedure command from the shared Database built from the WebConfigDecrypt result of the
 * "Constring" setting, add input parameters (nearly all converted to strings), then run it as a
 * non-query, a DataSet or a raw SqlDataReader. Methods that return a SqlDataReader also store it
 * in sqlReader and leave it open, so the caller owns closing it. GetConnection, GetDataCommand and
 * ExecuteCommand form a separate plain ADO.NET path that opens its own SqlConnection for each
 * command from the same setting.
 */
using System;
using System.Linq;
using System.Configuration;
using System.IO;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Collections;

namespace BusinessFacade
{
    public class LandmarkFacade
    {
        #region Fields
        /// <summary>
        /// Evaluated once, when the type is first used; if the "Constring" app setting is missing,
        /// ToString on null throws inside the type initializer and every member of the class
        /// becomes unusable.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
        /// <summary>
        /// One Database instance shared by all threads; each method builds its own command from it
        /// rather than sharing a connection.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// Shared by all methods on the same thread. Each method assigns a fresh stored-procedure command before
        /// adding parameters, so no parameters carry over from a previous call.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        /// <summary>
        /// Holds the reader most recently opened on this thread; each reader-based method
        /// overwrites it without closing the earlier one, so callers close readers through the
        /// reference they were returned.
        /// </summary>
        [ThreadStatic]
        public static SqlDataReader sqlReader;
        #endregion

        #region constructor
        /// <summary>
        /// Instances hold no state; the constructor only sets the command type when this thread
        /// already has a command, and each static method builds its own command anyway.
        /// </summary>
        public LandmarkFacade()
        {
            if (objCMD != null)
            {
                objCMD.CommandType = System.Data.CommandType.StoredProcedure;
            }
        }
        #endregion
        /// <summary>
        /// One procedure serves both adding and updating a landmark; all scalar fields go as string
        /// parameters and the notification rows go as a single XML parameter. UserId is sent as
        /// both creator and modifier.
        /// </summary>
        public static void Add_UpdateLandMark(int lndId, long organizationID, string lndName, int lndType, string Latitude, string Longitude, string lndDesc, int radius, string email, string address, string SMS, int Notify, int Warning, int Critical, int TimezoneId, int UserId, int CategoryId, DataTable notificationList)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_AddLandMarks");
            // DataTable.WriteXml uses TableName as the element name for each row, so this fixes
            // the row element the procedure receives; it also renames the caller's table.
            notificationList.TableName = "Notification";
            string NotificationDetails;

            // WriteXml without a schema argument writes only the data, e.g. a two-row table
            // becomes one root element holding two Notification elements.
            using (System.IO.StringWriter writer = new System.IO.StringWriter()) // Alert Management
            {
                notificationList.WriteXml(writer);
                NotificationDetails = writer.ToString();
            }
            objDB.AddInParameter(objCMD, "@lndId", System.Data.DbType.String, lndId.ToString());
            objDB.AddInParameter(objCMD, "@orgId", System.Data.DbType.String, organizationID.ToString());
            objDB.AddInParameter(objCMD, "@LandmarkName", System.Data.DbType.String, lndName);
            objDB.AddInParameter(objCMD, "@LandmarkType", System.Data.DbType.String, lndType.ToString());
            objDB.AddInParameter(objCMD, "@Latitude", System.Data.DbType.String, Latitude);
            objDB.AddInParameter(objCMD, "@Longitude", System.Data.DbType.String, Longitude);
            objDB.AddInParameter(objCMD, "@Description", System.Data.DbType.String, lndDesc);
            objDB.AddInParameter(objCMD, "@Radius", System.Data.DbType.String, radius.ToString());
            objDB.AddInParameter(objCMD, "@Email", System.Data.DbType.String, email);
            objDB.AddInParameter(objCMD, "@Timezone", System.Data.DbType.String, TimezoneId.ToString());
            objDB.AddInParameter(objCMD, "@stAddress", System.Data.DbType.String, address);
            objDB.AddInParameter(objCMD, "@SMS", System.Data.DbType.String, SMS);
            objDB.AddInParameter(objCMD, "@Notify", System.Data.DbType.String, Notify.ToString());
            objDB.AddInParameter(objCMD, "@Warning", System.Data.DbType.String, Warning.ToString());
            objDB.AddInParameter(objCMD, "@Critical", System.Data.DbType.String, Critical.ToString());
            objDB.AddInParameter(objCMD, "@CategoryId", System.Data.DbType.String, CategoryId.ToString());
            objDB.AddInParameter(objCMD, "@CreatedBy", System.Data.DbType.String, UserId.ToString());
            // UTC time formatted with the current culture's default pattern, so the string layout
            // depends on the server's culture; the created and modified stamps are read separately
            // and can differ slightly.
            objDB.AddInParameter(objCMD, "@CreatedDateTime", System.Data.DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
            objDB.AddInParameter(objCMD, "@ModifiedBy", System.Data.DbType.String, UserId.ToString());
            objDB.AddInParameter(objCMD, "@ModifiedDateTime", System.Data.DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
            objDB.AddInParameter(objCMD, "@tblNotificaitons", DbType.Xml, NotificationDetails);
            objDB.ExecuteNonQuery(objCMD);
        }
        public static bool CheckDuplicateLandmarkName(long? landmarkId, string landmarkName, long organizationID)
        {
            bool blnResult = true;

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateLandmarkName");

            if (landmarkId.HasValue)
            {
                objDB.AddInParameter(objCMD, "@bigLandmarkID", System.Data.DbType.String, landmarkId.ToString());
            }
            objDB.AddInParameter(objCMD, "@vcLandmarkName", System.Data.DbType.String, landmarkName);
            // Passed as a boxed long with DbType.String, so the provider converts it, unlike the
            // ToString calls elsewhere.
            objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, organizationID);
            // ExecuteReader returns a wrapper; InnerReader exposes the underlying SqlDataReader
            // that HasRows and the column index below are read from.
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            try
            {
                if (sqlReader.HasRows)
                {
                    sqlReader.Read();
                    if (sqlReader[0].ToString().Equals("0"))
                    {
                        blnResult = false;
                    }
                }
            }
            finally
            {
                // Closed in finally so the reader is released even when reading or the string
                // comparison throws.
                sqlReader.Close();
            }
            return blnResult;
        }
        public static bool CheckDuplicateLandmarkCategory(long? categoryId, string categoryName, long organizationID)
        {
            bool blnResult = true;

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateLandmarkCategory");

            if (categoryId.HasValue)
            {
                objDB.AddInParameter(objCMD, "@bigCategoryID", System.Data.DbType.String, categoryId.ToString());
            }
            objDB.AddInParameter(objCMD, "@vcCategoryName", System.Data.DbType.String, categoryName);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, organizationID.ToString());
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            try
            {
                if (sqlReader.HasRows)
                {
                    sqlReader.Read();
                    if (sqlReader[0].ToString().Equals("0"))
                    {
                        blnResult = false;
                    }
                }
            }
            finally
            {
                sqlReader.Close();
            }
            return blnResult;
        }
        /// <summary>
        /// Returns the reader still open and also leaves it in sqlReader; the caller must close it.
        /// editType is sent as a string and its meaning is decided by the procedure.
        /// </summary>
        public static SqlDataReader Edit_Delete_LandMarks(string landmarkId, int editType)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_EditorDeleteLandMarks");
            objDB.AddInParameter(objCMD, "@LandmarkId", System.Data.DbType.String, landmarkId);
            objDB.AddInParameter(objCMD, "@type", System.Data.DbType.String, editType.ToString());
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            return sqlReader;
        }
        /// <summary>
        /// Runs the category lookup for one organization and returns every result set the procedure
        /// produces.
        /// </summary>
        public static DataSet GetAllCategory(int intOrganisationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllLandmarkCategory");
            objDB.AddInParameter(objCMD, "@OrganizationId", System.Data.DbType.String, intOrganisationID.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
        public static DataSet GetLandMarks(long organizationID, long? bigCategoryID, string UserID)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetLandMarks_New");
            objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, organizationID.ToString());
            objDB.AddInParameter(objCMD, "@bigCategoryID", System.Data.DbType.String, bigCategoryID.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", System.Data.DbType.String, UserID);
            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// All search criteria are passed through as given, including nulls; how empty or null
        /// criteria filter is decided by the procedure.
        /// </summary>
        public static DataSet SearchVehicleByCriteria(int fleetID, string VehDesc, string stAddr, string BoxID, string lndName, string licPlate, string UserID)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_SearchVehicleByCriteria");
            objDB.AddInParameter(objCMD, "@fleetID", System.Data.DbType.String, fleetID.ToString());
            objDB.AddInParameter(objCMD, "@VehDesc", System.Data.DbType.String, VehDesc);
            objDB.AddInParameter(objCMD, "@stAddr", System.Data.DbType.String, stAddr);
            objDB.AddInParameter(objCMD, "@BoxID", System.Data.DbType.String, BoxID);
            objDB.AddInParameter(objCMD, "@lndName", System.Data.DbType.String, lndName);
            objDB.AddInParameter(objCMD, "@licPlate", System.Data.DbType.String, licPlate);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", System.Data.DbType.String, UserID);
            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// Returns an open reader over the procedure's output; the caller reads and closes it.
        /// </summary>
        public static SqlDataReader DeleteCategory(long categoryID, long organisationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteLandmarkCategory");
            objDB.AddInParameter(objCMD, "@bigLandmarkCategoryID", System.Data.DbType.String, categoryID.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, organisationID.ToString());
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;

            return sqlReader;
        }
        /// <summary>
        /// Overload without landmark type, category, user or timestamps: those parameters are not
        /// added, so the procedure's defaults apply to them. The notification table is serialized
        /// the same way as in the other overload.
        /// </summary>
        public static void Add_UpdateLandMark(int lndId, long organizationID, string lndName, string Latitude, string Longitude, string lndDesc, int radius, string email, string address, string SMS, int Notify, int Warning, int Critical, int TimezoneId, DataTable notificationList)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_AddLandMarks");
            notificationList.TableName = "Notification";
            string NotificationDetails;

            using (System.IO.StringWriter writer = new System.IO.StringWriter()) // Alert Management
            {
                notificationList.WriteXml(writer);
                NotificationDetails = writer.ToString();
            }
            objDB.AddInParameter(objCMD, "@lndId", System.Data.DbType.String, lndId.ToString());
            objDB.AddInParameter(objCMD, "@orgId", System.Data.DbType.String, organizationID.ToString());
            objDB.AddInParameter(objCMD, "@LandmarkName", System.Data.DbType.String, lndName);
            objDB.AddInParameter(objCMD, "@Latitude", System.Data.DbType.String, Latitude);
            objDB.AddInParameter(objCMD, "@Longitude", System.Data.DbType.String, Longitude);
            objDB.AddInParameter(objCMD, "@Description", System.Data.DbType.String, lndDesc);
            objDB.AddInParameter(objCMD, "@Radius", System.Data.DbType.String, radius.ToString());
            objDB.AddInParameter(objCMD, "@Email", System.Data.DbType.String, email);
            objDB.AddInParameter(objCMD, "@Timezone", System.Data.DbType.String, TimezoneId.ToString());
            objDB.AddInParameter(objCMD, "@stAddress", System.Data.DbType.String, address);
            objDB.AddInParameter(objCMD, "@SMS", System.Data.DbType.String, SMS);
            objDB.AddInParameter(objCMD, "@Notify", System.Data.DbType.String, Notify.ToString());
            objDB.AddInParameter(objCMD, "@Warning", System.Data.DbType.String, Warning.ToString());
            objDB.AddInParameter(objCMD, "@Critical", System.Data.DbType.String, Critical.ToString());
            objDB.AddInParameter(objCMD, "@tblNotificaitons", DbType.Xml, NotificationDetails);
            objDB.ExecuteNonQuery(objCMD);
        }
        //GetLandMarks
        public static DataSet GetLandMarks(long? bigBranchId)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetLandMarks");
            // For a null bigBranchId, ToString yields "" and that empty string is what gets sent.
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
        public static SqlDataReader GetLandMarksCategory(string OrganizationID, string bigCategoryID, int CategoryIndex)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLandmarkCategories");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationID);
            if (CategoryIndex > 0)
            {
                objDB.AddInParameter(objCMD, "@bigCategoryID", System.Data.DbType.String, bigCategoryID.ToString());
            }
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;

            return sqlReader;
        }
        /// <summary>
        /// Runs the category insert procedure and returns whatever result sets it produces. Each
        /// argument has ToString called on it, so all five must be non-null or a
        /// NullReferenceException is raised before the database call.
        /// </summary>
        public static DataSet GetCategory(string OrganizationId, string CategoryId, string CategoryName, string Description, string ImagePath)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertLandmarkCategory");
            objDB.AddInParameter(objCMD, "@OrganizationId", System.Data.DbType.String, OrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@CategoryId", System.Data.DbType.String, CategoryId.ToString());
            objDB.AddInParameter(objCMD, "@CategoryName", System.Data.DbType.String, CategoryName.ToString());
            objDB.AddInParameter(objCMD, "@Description", System.Data.DbType.String, Description.ToString());
            objDB.AddInParameter(objCMD, "@ImagePath", System.Data.DbType.String, ImagePath.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }
        public static DataSet GetLandmarks_SelectedVehicle(int orgId, int vehId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLandmarksForSelectedVehicles");
            objDB.AddInParameter(objCMD, "@OrganizationId", System.Data.DbType.String, orgId.ToString());
            objDB.AddInParameter(objCMD, "@vehId", System.Data.DbType.String, vehId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
        #region  GetConnection

        /// <summary>
        /// Opens a new SqlConnection on each call; the caller owns it and must close or dispose it.
        /// </summary>
        public static SqlConnection GetConnection()
        {
            try
            {
                SqlConnection conn = new SqlConnection(GetString());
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

        #endregion
        #region GetDataCommand

        /// <summary>
        /// To get String from the web.config
        /// </summary>
        /// <returns></returns>
        public static string GetString()
        {
            try
            {
                // Reads and decrypts the setting again on each call instead of reusing the
                // sqlConnection field; both come from the same "Constring" value.
                string ConnectionString = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
                return ConnectionString;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #endregion

        #region ExecuteCommand
        /// <summary>
        /// To execute the Command
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        public static void ExecuteCommand(string sql, Hashtable param)
        {
            // Builds the command, runs it as a non-query, then closes and disposes its connection
            // and the command. The parameter names in param must match the procedure named by sql.
            try
            {
                SqlCommand cmd = GetDataCommand(sql, param);
                // A timeout of 0 makes ADO.NET wait indefinitely for the command to finish.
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

        #endregion
        #region GetDataClass
        public static SqlCommand GetDataCommand(string sql, Hashtable param)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandTimeout = 0;
                cmd.CommandText = sql;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Connection = GetConnection();
                // A null or empty table sends no parameters. Hashtable order is not defined, so
                // the procedure binds these parameters by name.
                if (param != null && param.Keys.Count > 0)
                {
                    // Keys are cast to string by the foreach, so a non-string key raises
                    // InvalidCastException.
                    foreach (string k in param.Keys)
                    {
                        cmd.Parameters.Add(new SqlParameter(k, param[k]));
                    }
                }
                return cmd;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
