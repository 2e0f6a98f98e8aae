/*
 * Wraps geozone, category, severity, time zone, delay-notification and RFID stored procedures
 * behind static methods. Each method builds a command, binds parameters by name, and returns a
 * DataSet, a DataTable, a live SqlDataReader, a bool or nothing. Most methods go through one
 * shared Enterprise Library Database, built once from the decrypted "Constring" app setting. They
 * keep the command, and any reader, in per-thread static fields that the next call on the same
 * thread overwrites. The last group opens its own SqlConnection per call from the same setting,
 * builds a command from a Hashtable of name/value pairs, and closes the connection after a
 * non-query. Numbers are mostly sent as strings, and several save methods leave out parameters
 * whose argument is an empty string.
 */
using System;
using System.Collections;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using System.IO;
namespace BusinessFacade
{
    /// <summary>
    /// Summary description for GeozoneFacade.
    /// </summary>
    public class GeozoneFacade
    {
        /// <summary>
        /// Decrypted once during type initialization; a missing "Constring" key makes ToString
        /// throw there, so the first use of any member of the class fails with a
        /// type-initialization error.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
        /// <summary>
        /// One Database instance is shared by every thread; only the command and reader fields
        /// below are per-thread.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// Each thread has one command and one reader, shared by all static methods run on that
        /// thread. Each method replaces them
        /// before use, so a reader returned earlier stays valid only until the next call assigns a
        /// new one.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        /// <summary>
        /// Holds only the inner reader from the latest reader call on this thread; the Enterprise
        /// Library wrapper around it is not kept here.
        /// </summary>
        [ThreadStatic]
        public static SqlDataReader sqlReader;
        public GeozoneFacade()
        {
            // Because objCMD is thread-static, it is null on a thread that has not yet run any
            // method, and the constructor then does nothing; otherwise it only changes the
            // CommandType of that thread's last command.
            if (objCMD != null) objCMD.CommandType = CommandType.StoredProcedure;
        }

        /// <summary>
        /// The user id is bound as the querying user next to the organization, and every result set
        /// the procedure returns comes back in one DataSet.
        /// </summary>
        public static DataSet GetAllGeozones(string OrgID, string UserID)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetAllGeozones_New");
            objDB.AddInParameter(objCMD, "@OrgID", DbType.String, OrgID);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);
            DataSet ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        /// <summary>
        /// UserId is converted to its decimal string before binding, e.g. 42 becomes "42", because
        /// the parameter is declared as a string.
        /// </summary>
        public static DataSet GetAllTimeZones(string Type, long UserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllTimeZones");
            objDB.AddInParameter(objCMD, "@Type", DbType.String, Type);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());
            DataSet ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        /// <summary>
        /// UserID is already a string, so ToString just returns it; a null UserID throws here,
        /// before any database call.
        /// </summary>
        public static DataSet GetSeverities(string UserID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSeverities_New");
            objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, UserID.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Same shape as GetSeverities, differing only in the procedure it runs.
        /// </summary>
        public static DataSet GetSeveritiesAlarm(string UserID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSeverities_Alarm");
            objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, UserID.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Serializes the two caller tables to XML, binds them with the scalar values and returns
        /// the procedure's result sets. Both tables are renamed in place, so the caller's DataTable
        /// objects keep the new TableName afterwards.
        /// </summary>
        public static System.Data.DataSet AddGeozone(int geozoneNo, int orgId, int GeozoneId, string GeozoneName, int GeozoneType, int dir, int Severity, string desc, string Email, int dayLight, int notify, int warning, int critical, int autoAdjust, int TimeZoneId, string SMS, DataTable notificationList, int CategoryId, long? UserId, string LandmarkID, string Radius, DataTable dt)
        {
            DataSet ds = new DataSet();
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_Addgeozone");
            // DataTable.WriteXml refuses an unnamed table and uses the name for each row element,
            // so renaming must come before serializing; the procedure then sees rows named
            // GeozoneSetTable.
            dt.TableName = "GeozoneSetTable";
            string xmlGeozoneList;
            using (StringWriter sw1 = new StringWriter())
            {
                // WriteXml(TextWriter) writes only the data, with no schema, by default.
                dt.WriteXml(sw1);
                xmlGeozoneList = sw1.ToString();
            }
            // Renamed so its rows appear as Notification elements in the XML bound below.
            notificationList.TableName = "Notification";
            string xmlNotifyList;
            using (StringWriter sw = new StringWriter())
            {
                notificationList.WriteXml(sw);
                xmlNotifyList = sw.ToString();
            }

            objDB.AddInParameter(objCMD, "@geozoneNo", DbType.String, geozoneNo.ToString());
            objDB.AddInParameter(objCMD, "@orgId", DbType.String, orgId.ToString());
            objDB.AddInParameter(objCMD, "@GeozoneId", DbType.String, GeozoneId.ToString());
            objDB.AddInParameter(objCMD, "@GeozoneName", DbType.String, GeozoneName);
            objDB.AddInParameter(objCMD, "@GeozoneType", DbType.String, GeozoneType.ToString());
            objDB.AddInParameter(objCMD, "@dir", DbType.String, dir.ToString());
            objDB.AddInParameter(objCMD, "@Severity", DbType.String, Severity.ToString());
            objDB.AddInParameter(objCMD, "@desc", DbType.String, desc);
            objDB.AddInParameter(objCMD, "@Email", DbType.String, Email);
            objDB.AddInParameter(objCMD, "@dayLight", DbType.String, dayLight.ToString());
            objDB.AddInParameter(objCMD, "@notify", DbType.String, notify.ToString());
            objDB.AddInParameter(objCMD, "@warning", DbType.String, warning.ToString());
            objDB.AddInParameter(objCMD, "@critical", DbType.String, critical.ToString());
            objDB.AddInParameter(objCMD, "@autoAdjust", DbType.String, autoAdjust.ToString());
            objDB.AddInParameter(objCMD, "@Timezone", DbType.String, TimeZoneId.ToString());
            objDB.AddInParameter(objCMD, "@SMS", DbType.String, SMS);
            // This list is bound as DbType.Xml, while the geozone set at the end is bound as a
            // plain string, though both hold XML produced the same way.
            objDB.AddInParameter(objCMD, "@tblNotificaitonList", DbType.Xml, xmlNotifyList);
            objDB.AddInParameter(objCMD, "@categoryId", DbType.String, CategoryId.ToString());
            // UserId is nullable; with no value, ToString returns an empty string, so an absent
            // user is sent as "" rather than as a database null.
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId.ToString());
            // LandmarkID and Radius are already strings, and ToString on either throws if it is
            // null, so callers must pass a value, even an empty one.
            objDB.AddInParameter(objCMD, "@LandmarkID", DbType.String, LandmarkID.ToString());
            objDB.AddInParameter(objCMD, "@Radius", DbType.String, Radius.ToString());
            objDB.AddInParameter(objCMD, "@tblGeozoneSet", DbType.String, xmlGeozoneList);

            ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }
        /// <summary>
        /// Sends one set of coordinate values per call and discards any rows; latitude and
        /// longitude travel as the caller's strings, unparsed, so their format is whatever the
        /// procedure accepts.
        /// </summary>
        public static void AddGeozone_coordinates(int geozoneNo, string geoName, string geodesc, int number, string latitude, string longitude)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_AddGeozone_coordinates");
            objDB.AddInParameter(objCMD, "@geozoneNo", DbType.String, geozoneNo.ToString());
            objDB.AddInParameter(objCMD, "@geoName", DbType.String, geoName);
            objDB.AddInParameter(objCMD, "@geodesc", DbType.String, geodesc);
            objDB.AddInParameter(objCMD, "@number", DbType.String, number.ToString());
            objDB.AddInParameter(objCMD, "@latitude", DbType.String, latitude);
            objDB.AddInParameter(objCMD, "@longitude", DbType.String, longitude);
            objDB.ExecuteNonQuery(objCMD);
        }
        public static SqlDataReader Edit_Delete_Geozone(string geozoneId, int editType, int viewType)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_EditorDeleteGeozones");
            objDB.AddInParameter(objCMD, "@geozoneId", DbType.String, geozoneId);
            objDB.AddInParameter(objCMD, "@editType", DbType.String, editType.ToString());
            objDB.AddInParameter(objCMD, "@viewType", DbType.String, viewType.ToString());
            // Only the inner SqlDataReader is returned, still open; the caller must read and close
            // it. The next reader call on this thread overwrites sqlReader but does not close the
            // earlier reader.
            sqlReader = ((SqlDataReader)objDB.ExecuteReader(objCMD).InnerReader);
            return sqlReader;
        }
        public static SqlDataReader Select_GeoZoneNo(int geozoneNo, string geoName, string geodesc, int number, string latitude, string longitude)
        {
            // Runs the same procedure with the same parameters as AddGeozone_coordinates, but
            // hands back whatever rows it produces as an open reader instead of discarding them.
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_AddGeozone_coordinates");
            objDB.AddInParameter(objCMD, "@geozoneNo", DbType.String, geozoneNo.ToString());
            objDB.AddInParameter(objCMD, "@geoName", DbType.String, geoName);
            objDB.AddInParameter(objCMD, "@geodesc", DbType.String, geodesc);
            objDB.AddInParameter(objCMD, "@number", DbType.String, number.ToString());
            objDB.AddInParameter(objCMD, "@latitude", DbType.String, latitude);
            objDB.AddInParameter(objCMD, "@longitude", DbType.String, longitude);
            sqlReader = ((SqlDataReader)objDB.ExecuteReader(objCMD).InnerReader);
            return sqlReader;
        }

        public static DataSet GetAllCategory()
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllCategory");
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet GetAllCategory(int OrgID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllCategory");
            // OrgID is sent as its decimal string, e.g. 7 as "7".
            objDB.AddInParameter(objCMD, "@OrganizationId", DbType.String, OrgID.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet InsertCategory(int intCategoryId, string strCategoryName, string strCategoryDescription, int intOrganisationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertCategory");
            objDB.AddInParameter(objCMD, "@CategoryId", DbType.String, intCategoryId.ToString());
            objDB.AddInParameter(objCMD, "@CategoryName", DbType.String, strCategoryName);
            objDB.AddInParameter(objCMD, "@CategoryDescription", DbType.String, strCategoryDescription);
            objDB.AddInParameter(objCMD, "@organizationId", DbType.String, intOrganisationID.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns false only when the first column of the first row reads "0". No rows gives true,
        /// and so does a database null, whose ToString is "". Any other value, such as "1", also
        /// gives true.
        /// </summary>
        public static bool CheckDuplicateGeoName(long? geozoneNo, string geozoneName, long organizationID)
        {
            bool blnStatus = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateGeoName");
            // With no geozone number, the parameter is left out rather than sent as null.
            if (geozoneNo.HasValue)
            {
                objDB.AddInParameter(objCMD, "@bigGeozoneNo", DbType.String, geozoneNo.ToString());
            }
            objDB.AddInParameter(objCMD, "@vcGeozoneName", DbType.String, geozoneName);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
            // The wrapper is kept so it can be closed below. After that close, sqlReader on this
            // thread refers to a closed reader.
            var geoNameReader = objDB.ExecuteReader(objCMD);
            sqlReader = ((SqlDataReader)geoNameReader.InnerReader);
            if (sqlReader.HasRows)
            {
                // Only the first row is read; later rows are ignored.
                sqlReader.Read();
                if (sqlReader[0].ToString().Equals("0"))
                {
                    blnStatus = false;
                }
            }
            geoNameReader.Close();
            return blnStatus;
        }

        /// <summary>
        /// Same rule as CheckDuplicateGeoName: "0" in the first column of the first row gives
        /// false, and anything else, or no rows, gives true; here the category id is always bound.
        /// </summary>
        public static bool CheckDuplicateCategory(int intCategoryId, string strCategoryName, int intorganizationID)
        {
            bool blnStatus = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateGeoZoneCategory");
            objDB.AddInParameter(objCMD, "@CategoryID", DbType.String, intCategoryId.ToString());
            objDB.AddInParameter(objCMD, "@CategoryName", DbType.String, strCategoryName);
            objDB.AddInParameter(objCMD, "@organizationId", DbType.String, intorganizationID.ToString());
            var categoryReader = objDB.ExecuteReader(objCMD);
            sqlReader = ((SqlDataReader)categoryReader.InnerReader);
            if (sqlReader.HasRows)
            {
                sqlReader.Read();
                if (sqlReader[0].ToString().Equals("0"))
                {
                    blnStatus = false;
                }
            }
            categoryReader.Close();
            return blnStatus;

        }

        /// <summary>
        /// Returns whatever result sets the delete procedure produces, with both ids sent as
        /// decimal strings.
        /// </summary>
        public static DataSet DeleteCategory(int intCategoryId, int intOrganisationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteCategory");
            objDB.AddInParameter(objCMD, "@CategoryId", DbType.String, intCategoryId.ToString());
            objDB.AddInParameter(objCMD, "@OrganizationId", DbType.String, intOrganisationID.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        public static SqlDataReader GetUpdatePosition(string intBoxID)
        {
            objCMD = objDB.GetStoredProcCommand("RVLF_SP_GetUpdatePosition");
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID);
            sqlReader = ((SqlDataReader)objDB.ExecuteReader(objCMD).InnerReader);
            return sqlReader;
        }

        public static SqlDataReader GetUpdatePositionVehID(string intBoxID)
        {
            objCMD = objDB.GetStoredProcCommand("RVLF_SP_GetUpdatePosition");
            // Runs the same procedure as GetUpdatePosition but binds the value under @boxID, so
            // the two differ only in the parameter name the procedure receives.
            objDB.AddInParameter(objCMD, "@boxID", DbType.String, intBoxID);
            sqlReader = ((SqlDataReader)objDB.ExecuteReader(objCMD).InnerReader);
            return sqlReader;
        }

        /// <summary>
        /// Table-returning counterpart of Edit_Delete_Geozone. The whole result is buffered and
        /// only the first table is kept; if the procedure returns no result set, Tables[0] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static DataTable EditorDeleteGeozones(string geozoneId, int editType, int viewType)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_EditorDeleteGeozones");
            objDB.AddInParameter(objCMD, "@geozoneId", DbType.String, geozoneId.ToString());
            objDB.AddInParameter(objCMD, "@editType", DbType.String, editType.ToString());
            objDB.AddInParameter(objCMD, "@viewType", DbType.String, viewType.ToString());
            return objDB.ExecuteDataSet(objCMD).Tables[0];
        }

        /// <summary>
        /// As with the other table-returning methods, any result sets after the first are dropped.
        /// </summary>
        public static DataTable GetMaxGeozoneAssignment(int bigBoxId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMaxGeozoneAssignment");
            objDB.AddInParameter(objCMD, "@bigBoxId", DbType.String, bigBoxId.ToString());
            return objDB.ExecuteDataSet(objCMD).Tables[0];
        }

        /// <summary>
        /// The assigned flag is the only value sent as DbType.Boolean; the string ids go through
        /// ToString, so a null id throws before the call.
        /// </summary>
        public static DataTable GetVehicleGeozones(string intBoxID, string bigOrganizationID, bool bitIsAssigned, string UserID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicleGeozones");
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@bitIsAssigned", DbType.Boolean, bitIsAssigned);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID.ToString());
            return objDB.ExecuteDataSet(objCMD).Tables[0];
        }

        /// <summary>
        /// Each optional schedule value is added only when its argument is not exactly the empty
        /// string. A null is not equal to string.Empty, so a null is still added. BoxId, GeozoneId,
        /// IsFromGeozoneVehicle and IsAssign are always bound.
        /// </summary>
        public static void SaveTimeBasedGeozone(string Boxid, string GeozoneId, string FromDate, string Todate, string FromTime, string ToTime, string FromTime1, string ToTime1, string RecurrenceDays, string IsFromGeozoneVehicle, string IsAssign, string IsGeozonevehicle)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveTimeBasedGeozone");
            objDB.AddInParameter(objCMD, "@BoxId", DbType.String, Boxid);
            objDB.AddInParameter(objCMD, "@GeozoneId", DbType.String, GeozoneId);
            if (FromDate != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@FromDate", DbType.String, FromDate);
            }
            if (Todate != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@Todate", DbType.String, Todate);
            }
            if (FromTime != string.Empty)
            {

                objDB.AddInParameter(objCMD, "@FromTime", DbType.String, FromTime);
            }
            // Adding FromTime1 before ToTime has no effect on the result, because stored-procedure
            // parameters are matched by name.
            if (FromTime1 != string.Empty)
            {

                objDB.AddInParameter(objCMD, "@FromTime1", DbType.String, FromTime1);
            }
            if (ToTime != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@ToTime", DbType.String, ToTime);
            }
            if (ToTime1 != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@ToTime1", DbType.String, ToTime1);
            }
            if (RecurrenceDays != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@RecurrenceDays", DbType.String, RecurrenceDays);
            }
            objDB.AddInParameter(objCMD, "@IsFromGeozoneVehicle", DbType.String, IsFromGeozoneVehicle);
            objDB.AddInParameter(objCMD, "@IsAssign", DbType.String, IsAssign);
            if (IsGeozonevehicle != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@IsGeozoneVehicle", DbType.String, IsGeozonevehicle);
            }

            objDB.ExecuteNonQuery(objCMD);
        }





        /// <summary>
        /// Boxid and GeozoneId arrive as strings but are declared Int64 and Int32, so they are
        /// converted only when the command runs; a non-numeric or out-of-range value fails at
        /// ExecuteNonQuery, not while binding.
        /// </summary>
        public static void SaveRestrictedGeozone(string Boxid, string GeozoneId, bool isRestricted, bool isAssign)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveGeozoneRestricted");
            objDB.AddInParameter(objCMD, "@bigBoxId", DbType.Int64, Boxid);
            objDB.AddInParameter(objCMD, "@geozoneId", DbType.Int32, GeozoneId);
            objDB.AddInParameter(objCMD, "@isRestricted", DbType.Boolean, isRestricted);
            objDB.AddInParameter(objCMD, "@isAssign", DbType.Boolean, isAssign);

            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Applies the same empty-string rule as SaveTimeBasedGeozone to the trip times, grace
        /// times, recurrence days and IsGeozoneVehicle. The querying user and the unauthorized flag
        /// are always sent, the flag as its decimal string, e.g. 1 as "1".
        /// </summary>
        public static void SaveDelaynotification(string Boxid, string GeozoneId, string Trip1Time, string Trip1TimeGrace, string Trip2Time, string Trip2TimeGrace, string Trip3Time, string Trip3TimeGrace, string RecurrenceDays, string IsFromGeozoneVehicle, string IsAssign, string IsGeozonevehicle, string UserID, int IsUnauthorizedGeozone)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveDelayNotification");
            objDB.AddInParameter(objCMD, "@BoxId", DbType.String, Boxid);
            objDB.AddInParameter(objCMD, "@GeozoneId", DbType.String, GeozoneId);
            if (Trip1Time != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@Trip1Time", DbType.String, Trip1Time);
            }
            if (Trip1TimeGrace != string.Empty)
            {
                // The argument Trip1TimeGrace is bound under @Trip1GraceTime; each grace parameter
                // name reverses the word order of its argument name.
                objDB.AddInParameter(objCMD, "@Trip1GraceTime", DbType.String, Trip1TimeGrace);
            }
            if (Trip2Time != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@Trip2Time", DbType.String, Trip2Time);
            }
            if (Trip2TimeGrace != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@Trip2GraceTime", DbType.String, Trip2TimeGrace);
            }
            if (Trip3Time != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@Trip3Time", DbType.String, Trip3Time);
            }
            if (Trip3TimeGrace != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@Trip3GraceTime", DbType.String, Trip3TimeGrace);
            }
            if (RecurrenceDays != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@RecurrenceDays", DbType.String, RecurrenceDays);
            }
            objDB.AddInParameter(objCMD, "@IsFromGeozoneVehicle", DbType.String, IsFromGeozoneVehicle);
            objDB.AddInParameter(objCMD, "@IsAssign", DbType.String, IsAssign);
            if (IsGeozonevehicle != string.Empty)
            {
                objDB.AddInParameter(objCMD, "@IsGeozoneVehicle", DbType.String, IsGeozonevehicle);
            }
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@IsUnAuthorizedGeozone", DbType.String, IsUnauthorizedGeozone.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }


        /// <summary>
        /// Takes no filter and returns every result set the procedure produces.
        /// </summary>
        public static DataSet GetDelayNotificationForGeozone()
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DelayNotificationForGeozone");
            DataSet ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        /// <summary>
        /// This overload shares the query's name but runs the mail-status update procedure for one
        /// box, geozone and trip, and returns nothing.
        /// </summary>
        public static void GetDelayNotificationForGeozone(string Boxid, string GeoId, string TripNo)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdatemailStatusDelayNotify");
            objDB.AddInParameter(objCMD, "@Boxid", DbType.String, Boxid);
            objDB.AddInParameter(objCMD, "@GeozoneId", DbType.String, GeoId);
            objDB.AddInParameter(objCMD, "@TripNo", DbType.String, TripNo);
            objDB.ExecuteNonQuery(objCMD);
        }


        /// <summary>
        /// Returns a newly opened connection that the caller owns and must close; it does not go
        /// through objDB.
        /// </summary>
        public static SqlConnection GetConnection()
        {
            try
            {
                var myConnection = new SqlConnection(GetString());

                // A new SqlConnection always starts Closed, so Open always runs here.
                if (myConnection.State == ConnectionState.Closed)
                {
                    myConnection.Open();
                }

                return myConnection;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string GetString()
        {
            try
            {
                // Reads and decrypts the setting on every call instead of reusing sqlConnection,
                // so it matches that field as long as the setting is unchanged.
                string connectionString = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
                return connectionString;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets an open connection through GetDataCommand, runs the procedure named by sql, then
        /// closes and disposes the connection and the command.
        /// </summary>
        public static void ExecuteCommand(string sql, Hashtable param)
        {
            try
            {
                var cmd = GetDataCommand(sql, param);
                // A timeout of zero removes the time limit, so a long procedure runs until it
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
        /// The sql argument is used as a stored procedure name, not as query text, because
        /// CommandType is StoredProcedure.
        /// </summary>
        public static SqlCommand GetDataCommand(string sql, Hashtable param)
        {
            try
            {
                var cmd = new SqlCommand();

                cmd.CommandTimeout = 0;
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.StoredProcedure;
                // The connection is already open when the command is returned, and closing it is
                // left to the caller, as ExecuteCommand does.
                cmd.Connection = GetConnection();
                // A null or empty Hashtable gives a command with no parameters. Each key must be a
                // string, or the foreach cast throws InvalidCastException. The key becomes the
                // parameter name and the value goes in untyped, so SqlClient infers the type, e.g.
                // an int value becomes an Int parameter.
                if (param != null && param.Keys.Count > 0)
                {
                    foreach (string key in param.Keys)
                    {
                        cmd.Parameters.Add(new SqlParameter(key, param[key]));
                    }
                }
                return cmd;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Takes the same parameter set as GetVehicleGeozones but runs the RFID assignment
        /// procedure, returning only its first result table.
        /// </summary>
        public static DataTable Get_Un_AssignedRFID(string intBoxID, string bigOrganizationID, bool bitIsAssigned, string UserID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_RFIDAssignment");
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@bitIsAssigned", DbType.Boolean, bitIsAssigned);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID.ToString());
            return objDB.ExecuteDataSet(objCMD).Tables[0];
        }

    }
}
