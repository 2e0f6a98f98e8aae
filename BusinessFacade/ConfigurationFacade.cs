/*
 * Runs a set of static data-access helpers, each of which executes one stored procedure through
 * objDB. Each method follows the same steps: it asks objDB for a stored-procedure command and
 * stores it in the per-thread field objCMD. It then binds its arguments, almost all converted to
 * strings under DbType.String, and runs the command with ExecuteNonQuery, ExecuteDataSet or
 * ExecuteReader. The packet methods read their values from a Hashtable keyed by field name. The
 * others take typed arguments for users, user groups, grid filters, reporting intervals,
 * employees, sensors and vehicles. Because objCMD and sqlReader are shared by every method on a
 * thread, a method's get-bind-execute sequence must not be interleaved with another call on the
 * same thread.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections;
using System.Globalization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Linq;
using System.Data.Common;


#endregion

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {




        /// <summary>
        /// Used by all static methods, one per thread. Each call assigns a fresh command before use, so a value
        /// left here by an earlier call is never reused by the shown methods.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        /// <summary>
        /// Assigned only by CheckDuplicateUserGroup, which unwraps the inner SqlDataReader into it.
        /// It stays set after that method's using block has disposed the wrapper, so it refers to a
        /// finished reader between calls.
        /// </summary>
        [ThreadStatic]
        public static SqlDataReader sqlReader;
        /// <summary>
        /// Being ThreadStatic, each thread sees its own copy, which starts as null on a thread
        /// until something assigns it.
        /// </summary>
        [ThreadStatic]
        public static String NotificationXML;



        #region GPS PACKET


        /// <summary>
        /// Touches only the calling thread's objCMD. On a thread where no static method has run
        /// yet, objCMD is null and the constructor does nothing. Otherwise it sets the command type
        /// on whatever command the last call left behind.
        /// </summary>
        public ConfigurationFacade()
        {
            if (objCMD != null)
                objCMD.CommandType = CommandType.StoredProcedure;

        }




        /// <summary>
        /// This is the function to Update MessageHistory table with NOTIFICATION columns
        /// </summary>
        public static void InsertDataInMessageHistory(Hashtable dataFromPacket, bool isAlarm, bool isIPPacket, bool isACKOrResponse)
        {
            // The timestamps must match "dd/MM/yyyy hh:mm:ss tt" exactly: day first, a two-digit
            // 12-hour clock and an AM/PM designator taken from the current UI culture. A 24-hour
            // value such as 13 in the hour field, or a missing designator, makes ParseExact throw
            // FormatException before anything executes. The parsed value is then turned back into
            // text with ToString(), which uses the current culture rather than the UI culture.
            IFormatProvider culture = CultureInfo.CurrentUICulture;

            // objCMD is a per-thread static field shared by every method in this class. Each method replaces
            // it and then fills and runs it. The get-command, add-parameters, execute order must
            // stay intact within a method.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateMessageReceived");
            // Every key read without a presence check must be in the table. A missing key makes
            // the Hashtable indexer return null, and calling ToString() on that throws
            // NullReferenceException. The unchecked keys are boxID, origTime, recvTime, commMode,
            // msg, protocolType, comm1, comm2, okGPS, lat, lon, speed, heading, Param, seqN,
            // isArmed and priority.
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, (dataFromPacket["boxID"]).ToString());

            //Binding the data
            objDB.AddInParameter(objCMD, "@dtOriginDateTime", DbType.String, DateTime.ParseExact(dataFromPacket["origTime"].ToString(), "dd/MM/yyyy hh:mm:ss tt", culture).ToString());
            objDB.AddInParameter(objCMD, "@dtDateTimeReceived", DbType.String, DateTime.ParseExact(dataFromPacket["recvTime"].ToString(), "dd/MM/yyyy hh:mm:ss tt", culture).ToString());
            objDB.AddInParameter(objCMD, "@vcCommMode", DbType.String, (dataFromPacket["commMode"]).ToString());
            // Takes the text after the last '-' in msg and converts it to an int. For example,
            // "AB-CD-12" has its last '-' at index 5, so the substring starts at 6 with length 8 -
            // 6 = 2, giving "12" and then 12. With no '-', LastIndexOf returns -1, the start
            // becomes 0 and the whole string is converted. A trailing '-' leaves an empty string,
            // and Convert.ToInt32 throws FormatException on it.
            objDB.AddInParameter(objCMD, "@tiBoxMsgInTypeId", DbType.Int32, Convert.ToInt32((dataFromPacket["msg"]).ToString().Substring(((dataFromPacket["msg"]).ToString().LastIndexOf('-') + 1), (((dataFromPacket["msg"]).ToString().Length) - ((dataFromPacket["msg"]).ToString().LastIndexOf('-') + 1)))));
            objDB.AddInParameter(objCMD, "@vcBoxProtocolTypeName", DbType.String, (dataFromPacket["protocolType"]).ToString());
            objDB.AddInParameter(objCMD, "@vcCommInfo1", DbType.String, dataFromPacket["comm1"].ToString());
            objDB.AddInParameter(objCMD, "@siCommInfo2", DbType.String, dataFromPacket["comm2"].ToString());
            objDB.AddInParameter(objCMD, "@tiValidGps", DbType.String, dataFromPacket["okGPS"].ToString());
            objDB.AddInParameter(objCMD, "@dLatitude", DbType.String, dataFromPacket["lat"].ToString());
            objDB.AddInParameter(objCMD, "@dLongitude", DbType.String, dataFromPacket["lon"].ToString());
            objDB.AddInParameter(objCMD, "@tiSpeed", DbType.String, dataFromPacket["speed"].ToString());
            objDB.AddInParameter(objCMD, "@siHeading", DbType.String, dataFromPacket["heading"].ToString());
            // The sensor mask is optional. When the key is absent, @vcSensorMask is simply not
            // added to the command.
            if (dataFromPacket.ContainsKey("snsMask"))
                objDB.AddInParameter(objCMD, "@vcSensorMask", DbType.String, dataFromPacket["snsMask"].ToString());
            objDB.AddInParameter(objCMD, "@vcCustomProp", DbType.String, dataFromPacket["Param"].ToString());
            objDB.AddInParameter(objCMD, "@bigSequenceNum", DbType.String, dataFromPacket["seqN"].ToString());
            objDB.AddInParameter(objCMD, "@bitIsArmed", DbType.String, dataFromPacket["isArmed"].ToString());
            objDB.AddInParameter(objCMD, "@tiPriority", DbType.String, dataFromPacket["priority"].ToString());
            // The flag reaches the procedure as the text "True" or "False", not as a bit value.
            objDB.AddInParameter(objCMD, "@bitIsAlarm", DbType.String, (isAlarm).ToString());

            // SentDateTime is bound only when both conditions hold. A packet that carries the key
            // but is not flagged as an ACK or response leaves @dtSentDateTime off the command.
            if (((isACKOrResponse) && dataFromPacket.Contains("SentDateTime")))
            {
                objDB.AddInParameter(objCMD, "@dtSentDateTime", DbType.String, dataFromPacket["SentDateTime"].ToString());
            }
            // The Ignition key gates two parameters. Once it is present, Odometer must also be
            // present, or the ToString() on the missing entry throws NullReferenceException.
            if (dataFromPacket.Contains("Ignition"))
            {
                objDB.AddInParameter(objCMD, "@bitIgnitionStatus", DbType.String, dataFromPacket["Ignition"].ToString());
                objDB.AddInParameter(objCMD, "@bigOdoMeterReading", DbType.String, dataFromPacket["Odometer"].ToString());
            }


            // There is no catch here, so a database error from the procedure propagates straight
            // to the caller after all parameters have been bound.
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// To update MessagHistory/PendingPackets Table with AcknowlegementFlag.
        /// </summary>
        /// <param name="deviceID">Box/Device ID</param>
        /// <param name="dateTime">Sent Date Time</param>
        /// <param name="acknowlegementType">Acknowlegement Type like ACK or NA or Response</param>
        public static void UpdateMessageACKOrExpiry(String deviceID, DateTime dateTime, string acknowlegementType)
        {
            // The bare throw in the catch rethrows the original exception with its stack trace
            // intact, so callers see the same failure they would see without the try block.
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_ExpireCommand");
                objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, deviceID);
                // The DateTime is converted with the thread's current culture. The text the
                // procedure receives, and how it parses it, therefore depends on that culture's
                // date format.
                objDB.AddInParameter(objCMD, "@dtSendDateTime", DbType.String, dateTime.ToString());
                objDB.AddInParameter(objCMD, "@tiAck", DbType.String, acknowlegementType);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch
            {
                throw;
            }

        }
        #endregion

        /// <summary>
        /// Both ids are sent as their decimal string form. Modifyby is passed through as given,
        /// including null.
        /// </summary>
        public static void DeleteUser(long bigUserId, long bigOrganizationId, String Modifyby)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteUser");
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@Modifyby", DbType.String, Modifyby);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch
            {
                throw;
            }
        }

        #region Reporting Interval

        /// <summary>
        /// This procedure is used to get the reporting interval details to collect for notification and Live data on system captured data
        /// </summary>
        /// <param name="orgId">Organization Id</param>
        /// <param name="userId">User Id</param>
        public static DataSet GetAllRptIntervals(int orgId, int userId)
        {
            // The two integer ids are sent as strings. The DataSet from the procedure is returned
            // as is, with no catch, so any database error reaches the caller.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetReportingIntDur_Live");
            objDB.AddInParameter(objCMD, "@nOrgId", DbType.String, orgId.ToString());
            objDB.AddInParameter(objCMD, "@nUserId", DbType.String, userId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// This procedure is used to save/modify the reporting interval details to collect for notification and Live data on system captured data
        /// </summary>
        /// <param name="sno">SNo of the recod to update</param>
        /// <param name="lRptIntDurValue">Report interval/duration value</param>
        /// <param name="bigOrganizationId">Organization Id</param>
        /// <param name="Modifyby">User Id</param>
        /// <param name="operation">Type of operation</param>
        /// <param name="IsRptInterval">Report Interval or duration</param>
        public static DataSet SaveUpdateRptIntervalDuration(int sno, long lRptIntDurValue, long bigOrganizationId, String Modifyby, int operation, Boolean IsRptInterval)
        {
            try
            {
                // Modifyby.ToString() below throws NullReferenceException when Modifyby is null,
                // before the command runs.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveReportingIntDur_Live");
                objDB.AddInParameter(objCMD, "@nSno", DbType.String, sno.ToString());
                objDB.AddInParameter(objCMD, "@nVal", DbType.String, lRptIntDurValue.ToString());
                objDB.AddInParameter(objCMD, "@nOrgId", DbType.String, bigOrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@nUserId", DbType.String, Modifyby.ToString());
                objDB.AddInParameter(objCMD, "@nOperation", DbType.String, operation.ToString());
                // This is the only parameter in the method bound with a non-string DbType. The
                // Boolean goes through as a real bit rather than as "True" or "False" text.
                objDB.AddInParameter(objCMD, "@bIsRptInt", DbType.Boolean, IsRptInterval);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region SaveGridViewFilterExpression

        /// <summary>
        ///  To Save the GridView FilterExpression into User table
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ModuleID"></param>
        /// <param name="FilterExpression"></param>
        public static void SaveGridViewFilterExpression(long? UserID, long? ModuleID, string FilterExpression)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveGridAdvancedFilterSettings");
                // Calling ToString() on a nullable long with no value returns an empty string, so
                // a null UserID or ModuleID reaches the procedure as "" rather than as a database
                // null. FilterExpression.ToString() throws NullReferenceException when
                // FilterExpression is null.
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserID.ToString());
                objDB.AddInParameter(objCMD, "@bigModuleId", DbType.String, ModuleID.ToString());
                objDB.AddInParameter(objCMD, "@nvFilterExpr", DbType.String, FilterExpression.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region GetGridViewFilterExpression

        /// <summary>
        /// Binds the ids the same way SaveGridViewFilterExpression does: a null id becomes an empty
        /// string. The procedure's result set is returned unchanged.
        /// </summary>
        public static DataSet GetGridViewFilterExpression(long? UserID, long? ModuleID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetGridAdvancedFilterSettings");
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserID.ToString());
                objDB.AddInParameter(objCMD, "@bigModuleId", DbType.String, ModuleID.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Update Employee

        /// <summary>
        /// Calls the same procedure, with the same parameter names, as SaveEmployee. The difference
        /// is that the ids here are nullable, and a null id is sent as the empty string. latitude,
        /// longitude and dateOfJoin are formatted with the current culture, so the decimal
        /// separator and date layout follow the thread's culture settings.
        /// </summary>
        public static void UpdateEmployee(long? employeeId, long? titleId, string firstName, string lastName, int age, string sex, string mobileNumber, string phoneNumber, string address, long? nearestLandmark, double latitude, double longitude, DateTime dateOfJoin, int avilable, long? divisionId, long? departmentId, long? shiftId, string emailId, long? reportTo, string contactName, string contactName1, string contactPhoneNo, string contactPhoneNo1, string contactRelation, string contactRelation1, string contactMobileNo, string contactMobileNo1, String displayName, long? organizationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveEmployee");
            objDB.AddInParameter(objCMD, "@EmployeeId"  , DbType.String, employeeId.ToString());
            objDB.AddInParameter(objCMD, "@titleId"  , DbType.String, titleId.ToString());
            objDB.AddInParameter(objCMD, "@firstName", DbType.String, firstName);
            objDB.AddInParameter(objCMD, "@lastName", DbType.String, lastName);
            objDB.AddInParameter(objCMD, "@age", DbType.String, age.ToString());
            objDB.AddInParameter(objCMD, "@sex", DbType.String, sex);
            objDB.AddInParameter(objCMD, "@mobileNumber", DbType.String, mobileNumber);
            objDB.AddInParameter(objCMD, "@phoneNumber", DbType.String, phoneNumber);
            objDB.AddInParameter(objCMD, "@address", DbType.String, address);
            objDB.AddInParameter(objCMD, "@nearestLandmark"  , DbType.String, nearestLandmark.ToString());
            objDB.AddInParameter(objCMD, "@latitude", DbType.String, latitude.ToString());
            objDB.AddInParameter(objCMD, "@longitude", DbType.String, longitude.ToString());
            objDB.AddInParameter(objCMD, "@dateOfJoin", DbType.String, dateOfJoin.ToString());
            objDB.AddInParameter(objCMD, "@avilable", DbType.String, avilable.ToString());
            objDB.AddInParameter(objCMD, "@divisionId"  , DbType.String, divisionId.ToString());
            objDB.AddInParameter(objCMD, "@departmentId"  , DbType.String, departmentId.ToString());
            objDB.AddInParameter(objCMD, "@shiftId"  , DbType.String, shiftId.ToString());
            objDB.AddInParameter(objCMD, "@emailId", DbType.String, emailId);
            objDB.AddInParameter(objCMD, "@reportTo"  , DbType.String, reportTo.ToString());
            objDB.AddInParameter(objCMD, "@contactName", DbType.String, contactName);
            objDB.AddInParameter(objCMD, "@contactName1", DbType.String, contactName1);
            objDB.AddInParameter(objCMD, "@contactPhoneNo", DbType.String, contactPhoneNo);
            objDB.AddInParameter(objCMD, "@contactPhoneNo1", DbType.String, contactPhoneNo1);
            objDB.AddInParameter(objCMD, "@contactRelation", DbType.String, contactRelation);
            objDB.AddInParameter(objCMD, "@contactRelation1", DbType.String, contactRelation1);
            objDB.AddInParameter(objCMD, "@contactMobileNo", DbType.String, contactMobileNo);
            objDB.AddInParameter(objCMD, "@contactMobileNo1", DbType.String, contactMobileNo1);
            objDB.AddInParameter(objCMD, "@displayName", DbType.String, displayName);
            objDB.AddInParameter(objCMD, "@organizationId"  , DbType.String, organizationId.ToString());
            

            objDB.ExecuteNonQuery(objCMD);

        }

        #endregion

        #region UpdateEmployee

        /// <summary>
        /// Binds the identical parameter set to the same procedure as UpdateEmployee, but with
        /// non-nullable ids. An unset id therefore arrives as "0" instead of "".
        /// </summary>
        public static void SaveEmployee(long employeeId, long titleId, string firstName, string lastName, int age, string sex, string mobileNumber, string phoneNumber, string address, long nearestLandmark, double latitude, double longitude, DateTime dateOfJoin, int avilable, long divisionId, long departmentId, long shiftId, string emailId, long reportTo, string contactName, string contactName1, string contactPhoneNo, string contactPhoneNo1, string contactRelation, string contactRelation1, string contactMobileNo, string contactMobileNo1, String displayName, long organizationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveEmployee");
            objDB.AddInParameter(objCMD, "@EmployeeId", DbType.String, employeeId.ToString());
            objDB.AddInParameter(objCMD, "@titleId", DbType.String, titleId.ToString());
            objDB.AddInParameter(objCMD, "@firstName", DbType.String, firstName);
            objDB.AddInParameter(objCMD, "@lastName", DbType.String, lastName);
            objDB.AddInParameter(objCMD, "@age", DbType.String, age.ToString());
            objDB.AddInParameter(objCMD, "@sex", DbType.String, sex);
            objDB.AddInParameter(objCMD, "@mobileNumber", DbType.String, mobileNumber);
            objDB.AddInParameter(objCMD, "@phoneNumber", DbType.String, phoneNumber);
            objDB.AddInParameter(objCMD, "@address", DbType.String, address);
            objDB.AddInParameter(objCMD, "@nearestLandmark", DbType.String, nearestLandmark.ToString());
            objDB.AddInParameter(objCMD, "@latitude", DbType.String, latitude.ToString());
            objDB.AddInParameter(objCMD, "@longitude", DbType.String, longitude.ToString());
            objDB.AddInParameter(objCMD, "@dateOfJoin", DbType.String, dateOfJoin.ToString());
            objDB.AddInParameter(objCMD, "@avilable", DbType.String, avilable.ToString());
            objDB.AddInParameter(objCMD, "@divisionId", DbType.String, divisionId.ToString());
            objDB.AddInParameter(objCMD, "@departmentId", DbType.String, departmentId.ToString());
            objDB.AddInParameter(objCMD, "@shiftId", DbType.String, shiftId.ToString());
            objDB.AddInParameter(objCMD, "@emailId", DbType.String, emailId);
            objDB.AddInParameter(objCMD, "@reportTo", DbType.String, reportTo.ToString());
            objDB.AddInParameter(objCMD, "@contactName", DbType.String, contactName);
            objDB.AddInParameter(objCMD, "@contactName1", DbType.String, contactName1);
            objDB.AddInParameter(objCMD, "@contactPhoneNo", DbType.String, contactPhoneNo);
            objDB.AddInParameter(objCMD, "@contactPhoneNo1", DbType.String, contactPhoneNo1);
            objDB.AddInParameter(objCMD, "@contactRelation", DbType.String, contactRelation);
            objDB.AddInParameter(objCMD, "@contactRelation1", DbType.String, contactRelation1);
            objDB.AddInParameter(objCMD, "@contactMobileNo", DbType.String, contactMobileNo);
            objDB.AddInParameter(objCMD, "@contactMobileNo1", DbType.String, contactMobileNo1);
            objDB.AddInParameter(objCMD, "@displayName", DbType.String, displayName);
            objDB.AddInParameter(objCMD, "@organizationId", DbType.String, organizationId.ToString());


            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region SaveBulkEmployee

        /// <summary>
        /// Hands the whole table to BulkLoad in one call. The catch only rethrows the same
        /// exception object to the caller.
        /// </summary>
        public static void SaveBulkEmployee(DataTable empDetails)
        {
            try
            {
                BulkLoad(empDetails);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region Get User Group

        public static DataSet GetUserGroupPriviledges(long OrgId, int? UserGroupId, int? IsTalmelinAdmin)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUserGroupPriviledges");
                DataSet ds = new DataSet();
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgId.ToString());
                // Both optional arguments are added only when they have a value. When they are
                // null, the corresponding parameter is left off the command entirely instead of
                // being sent as "".
                if (UserGroupId != null)
                    objDB.AddInParameter(objCMD, "@intUserGroupId", DbType.String, UserGroupId.ToString());
                // The IsTalmelinAdmin argument is bound, unchanged, to the parameter named
                // @bitIsNonTalmelinAdmin.
                if (IsTalmelinAdmin != null)
                    objDB.AddInParameter(objCMD, "@bitIsNonTalmelinAdmin", DbType.String, IsTalmelinAdmin.ToString());
                // The empty DataSet created above is replaced by the one ExecuteDataSet returns,
                // so callers receive only the procedure's result.
                ds = objDB.ExecuteDataSet(objCMD);
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Delete User Group

        public static void DeleteUserGroup(long UserGroupId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteUserGroup");
                objDB.AddInParameter(objCMD, "@bigUserGroupId", DbType.String, UserGroupId.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Check User Group

        public static bool CheckDuplicateUserGroup(long? UserGroupId, string UserGroupName, long OrganizationId)
        {
            bool bIsValid = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateUserGroupName");

            if (UserGroupId != null)
                objDB.AddInParameter(objCMD, "@bigUserGroupId", DbType.String, UserGroupId.ToString());

            objDB.AddInParameter(objCMD, "@vcUserGroupName", DbType.String, UserGroupName);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());

            using (IDataReader dataReader = objDB.ExecuteReader(objCMD))
            {
                // ExecuteReader hands back a DataReaderWrapper here, and its inner reader is cast
                // to SqlDataReader. A reader of any other type throws InvalidCastException. The
                // using block disposes the wrapper when the check finishes.
                sqlReader = (SqlDataReader)((DataReaderWrapper)dataReader).InnerReader;
                if (sqlReader.HasRows)
                {
                    sqlReader.Read();
                    // Only the first column of the first row is examined, and it is compared as
                    // text. For example, a value of 0 gives "0" and a false result, while 1 gives
                    // "1" and keeps the result true.
                    if (sqlReader[0].ToString().Equals("0"))
                    {
                        bIsValid = false;
                    }
                }
            }

            return bIsValid;
        }

        #endregion

        #region Get UserGroup

        /// <summary>
        /// The integer id is sent in string form, and the procedure's result set is returned as is.
        /// </summary>
        public static DataSet GetUserGroup(int userGroupId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUserGroup");
                objDB.AddInParameter(objCMD, "@userGroupId", DbType.String, userGroupId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Get Sensor Details

        /// <summary>
        /// Any null argument is turned into an empty string by the nullable ToString() before it
        /// reaches the procedure.
        /// </summary>
        public static DataSet GetSensorDetails(int? VehicleID, long? bigOrganizationId, long? bigUserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSensorDetails");
                objDB.AddInParameter(objCMD, "@VehicleID", DbType.String, VehicleID.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Save UserGroup

        /// <summary>
        /// The nullable audit arguments go through the same conversion. A null id or date becomes
        /// "", while a set date is formatted with the current culture before being sent.
        /// </summary>
        public static void EditUserGroup(int userGroupId, string userGroupName, string userGroupDescription, int isDefault, long organizationId, long? createdBy, DateTime? createdDate, long? modifiedBy, DateTime? modifiedDate)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUserGroup");
                objDB.AddInParameter(objCMD, "@userGroupId", DbType.String, userGroupId.ToString());
                objDB.AddInParameter(objCMD, "@userGroupName", DbType.String, userGroupName);
                objDB.AddInParameter(objCMD, "@userGroupDescription", DbType.String, userGroupDescription);
                objDB.AddInParameter(objCMD, "@isDefault", DbType.String, isDefault.ToString());
                objDB.AddInParameter(objCMD, "@organizationId", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@createdBy", DbType.String, createdBy.ToString());
                objDB.AddInParameter(objCMD, "@createdDate", DbType.String, createdDate.ToString());
                objDB.AddInParameter(objCMD, "@modifiedBy", DbType.String, modifiedBy.ToString());
                objDB.AddInParameter(objCMD, "@modifiedDate", DbType.String, modifiedDate.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;    
            }
        }

        #endregion

        #region Bulk Vehicle Update

        /// <summary>
        /// Each nullable argument except intLifeSpan becomes "" when null, and set dates are
        /// formatted with the current culture. The parameters are matched by name, so their order
        /// below need not follow the signature.
        /// </summary>
        public static void BulkVehUpdate(int? BoxId, string vcVehicleName, string vcLicensePlate,
            string vcIntNo, string vcVIN, short? siYear, string vcColor, DateTime? dtInsuranceExpired,
            DateTime? dtPermitExpired, DateTime? dtFcExpired, DateTime? dtPurchasedDate, int? intOpeningEngineHrs,
            int? intFuelTankCapacity, int? intLifeSpan, long bigProcessedBy, long bigOrganizationId, string vcModelName)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_BulkVehDetailsUpdate");
                objDB.AddInParameter(objCMD, "@intBoxId", DbType.String, BoxId.ToString());
                objDB.AddInParameter(objCMD, "@vcVehicleName", DbType.String, vcVehicleName);
                objDB.AddInParameter(objCMD, "@vcLicensePlate", DbType.String, vcLicensePlate);
                objDB.AddInParameter(objCMD, "@vcIntNo", DbType.String, vcIntNo);
                objDB.AddInParameter(objCMD, "@vcVIN", DbType.String, vcVIN);
                objDB.AddInParameter(objCMD, "@siYear", DbType.String, siYear.ToString());
                objDB.AddInParameter(objCMD, "@vcColor", DbType.String, vcColor);
                objDB.AddInParameter(objCMD, "@dtInsuranceExpired", DbType.String, dtInsuranceExpired.ToString());
                objDB.AddInParameter(objCMD, "@dtPermitExpired", DbType.String, dtPermitExpired.ToString());
                objDB.AddInParameter(objCMD, "@dtFcExpired", DbType.String, dtFcExpired.ToString());
                objDB.AddInParameter(objCMD, "@dtPurchasedDate", DbType.String, dtPurchasedDate.ToString());
                objDB.AddInParameter(objCMD, "@intOpeningEngineHrs", DbType.String, intOpeningEngineHrs.ToString());
                objDB.AddInParameter(objCMD, "@intFuelTankCapacity", DbType.String, intFuelTankCapacity.ToString());
                objDB.AddInParameter(objCMD, "@bigProcessedBy", DbType.String, bigProcessedBy.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@vcModelName", DbType.String, vcModelName);
                // Unlike the other nullable arguments, intLifeSpan is passed as the boxed value
                // rather than through ToString(). A null lifespan is therefore handed over as a
                // null reference instead of the empty string.
                objDB.AddInParameter(objCMD, "@intLifeSpan", DbType.String, intLifeSpan);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #endregion
    }
}
