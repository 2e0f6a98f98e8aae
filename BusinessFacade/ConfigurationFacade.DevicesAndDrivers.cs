/*
 * Wraps stored procedures for vehicle sensors, login accounts, boxes and firmware, severity
 * templates, drivers, driver groups, incentives and driver trip and allowance reports behind
 * static methods of ConfigurationFacade. Each method follows the same path: it builds a stored
 * procedure command from the shared objDB field into the shared objCMD field, adds input
 * parameters, and then runs the command as a DataSet, a non-query or a data reader. Apart from one
 * Boolean, every parameter is declared as a string, so numbers, flags and nullable values are
 * turned into text first. A null nullable number becomes an empty string. Because objCMD and
 * sqlReader are shared fields, each call replaces the command and reader left by the call before
 * it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Globalization;


using Microsoft.Practices.EnterpriseLibrary.Data;
namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        /// <summary>
        /// Runs RVLT_SP_SelectSensorDetails for one vehicle and returns every result set as a table
        /// of the DataSet. The id is sent as its decimal text, so 1042 becomes "1042".
        /// </summary>
        public static DataSet GetSensorDetails(long vehicleid)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_SelectSensorDetails");
                objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleid.ToString());
               
                return objDB.ExecuteDataSet(objCMD);

            }
            catch (Exception sqlExp)
            {
                // The catch passes the same exception object on, so the caller sees the database
                // or command error itself rather than a wrapped one.
                throw sqlExp;
            }
        }

        /// <summary>
        /// Writes a sensor's severity for a vehicle through RVLT_SP_updateBoxSensorsCfg. The
        /// dictionary must hold the keys VehicleId, SensorId and SeverityID. A missing key throws
        /// KeyNotFoundException, and a null value throws on ToString, in both cases before the
        /// procedure runs.
        /// </summary>
        public static void Update_BoxsensorsCFG(Dictionary<string, string> has_user)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_updateBoxSensorsCfg");

                objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, has_user["VehicleId"].ToString());
                // Only the sensor id is trimmed, so " 7 " is sent as "7", while the vehicle and
                // severity values keep any surrounding spaces.
                objDB.AddInParameter(objCMD, "@SensorId", DbType.String, has_user["SensorId"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@SeverityID", DbType.String, has_user["SeverityID"].ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }


        }

        /// <summary>
        /// Calls rvlf_sp_CheckMobileNo for a user id and returns the SqlDataReader open and unread.
        /// The caller must read it and close it, and the next reader-based call here overwrites the
        /// shared sqlReader field.
        /// </summary>
        public static SqlDataReader CheckMobileNo(long userdetail)

        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckMobileNo");
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, userdetail.ToString());
              // The reader is unwrapped from its DataReaderWrapper to the SqlDataReader inside.
              // Either cast throws InvalidCastException if the returned reader is not a
              // DataReaderWrapper around a SqlDataReader.
              sqlReader= (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
              return sqlReader;
                       }
            catch(Exception sqlexp)
            {
                throw sqlexp;
            }
        }

        /// <summary>
        /// Adds a login account through RVLT_SP_InsertUserAuthenDetails from eight dictionary
        /// entries. All eight keys must be present or KeyNotFoundException is thrown, and nothing
        /// is returned to tell the caller what id was created.
        /// </summary>
        public static void Insert_userAuthendication(Dictionary<string, string> has_user)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_InsertUserAuthenDetails");
                objDB.AddInParameter(objCMD, "@UserName", DbType.String, has_user["UserName"].ToString());
                // Password, LastName, PhoneNo and DisplayName are trimmed, while UserName,
                // Firstname, Email and MobileNo are sent unchanged, so a user name typed with a
                // trailing space is sent with it.
                objDB.AddInParameter(objCMD, "@Password", DbType.String, has_user["Password"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@Firstname", DbType.String, has_user["Firstname"].ToString());
                objDB.AddInParameter(objCMD, "@LastName", DbType.String, has_user["LastName"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@Email", DbType.String, has_user["Email"].ToString());
                objDB.AddInParameter(objCMD, "@PhoneNo", DbType.String, has_user["PhoneNo"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@MobileNo", DbType.String, has_user["MobileNo"].ToString());
                objDB.AddInParameter(objCMD, "@DisplayName", DbType.String, has_user["DisplayName"].ToString().Trim());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw  ex;
            }
        }



        /// <summary>
        /// Updates an account's details by UserId through RVLT_SP_UpdateUserAuthenDetails. Unlike
        /// the insert, this update carries no password; UpdateUserPassword is the method in this
        /// class that sends one.
        /// </summary>
        public static void Update_userAuthendication(Dictionary<string, string> has_user)
        {

            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_UpdateUserAuthenDetails");

                objDB.AddInParameter(objCMD, "@UserId", DbType.String, has_user["UserId"].ToString());
                objDB.AddInParameter(objCMD, "@UserName", DbType.String, has_user["UserName"].ToString());
                objDB.AddInParameter(objCMD, "@Firstname", DbType.String, has_user["Firstname"].ToString());
                // LastName, PhoneNo and DisplayName are trimmed and the other values are sent as
                // given, the same split as in Insert_userAuthendication.
                objDB.AddInParameter(objCMD, "@LastName", DbType.String, has_user["LastName"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@Email", DbType.String, has_user["Email"].ToString());
                objDB.AddInParameter(objCMD, "@PhoneNo", DbType.String, has_user["PhoneNo"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@MobileNo", DbType.String, has_user["MobileNo"].ToString());
                objDB.AddInParameter(objCMD, "@DisplayName", DbType.String, has_user["DisplayName"].ToString().Trim());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }

        }
        /// <summary>
        /// Returns every row and table that RVLT_SP_selectalluserauthendication produces; the call
        /// has no filter parameter.
        /// </summary>
        public static DataSet GetAllUserAuthendicationdetails()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_selectalluserauthendication");
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Returns one account's reader from RVLT_SP_selectuserauthendication, keyed by the user id
        /// sent as text.
        /// </summary>
        public static SqlDataReader GetUserAuthenidicationdetail(long UserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_selectuserauthendication");
                objDB.AddInParameter(objCMD, "@UserId", DbType.String, UserId.ToString());
                // The reader is returned still open and the caller owns closing it; objCMD and
                // sqlReader are per-thread static fields.
                sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
                return sqlReader;
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }
                
        /// <summary>
        /// Sends UserId, the new Password and OldPassword to RVLT_SP_UpdateUserPassword, none of
        /// them trimmed. This method makes no comparison of the passwords itself and returns
        /// nothing that tells the caller whether the change took effect.
        /// </summary>
        public static void UpdateUserPassword(Dictionary<string, string> has_user)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_UpdateUserPassword");
                objDB.AddInParameter(objCMD, "@UserId", DbType.String, has_user["UserId"].ToString());
                objDB.AddInParameter(objCMD, "@Password", DbType.String, has_user["Password"].ToString());
                objDB.AddInParameter(objCMD, "@OldPassword", DbType.String, has_user["OldPassword"].ToString());
                
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Returns the device settings from rvlf_sp_GetDeviceSettings, which takes no parameters.
        /// </summary>
        public static DataSet GetDeviceSettings()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDeviceSettings");
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Returns the firmware versions for one category; the category id is sent as decimal text.
        /// </summary>
        public static DataSet GetFirmwareVersions(int firmwareCategoryID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFirmwareVersions");
                objDB.AddInParameter(objCMD, "@intFwCategoryID", DbType.String, firmwareCategoryID.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Returns the sensors and outputs of one box. Here the command is built before the try
        /// block, so only the execution is inside it, but any exception still reaches the caller.
        /// </summary>
        public static DataSet GetDeviceSensorsOutputs(int BoxId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDeviceSensorsOutputs");
            objDB.AddInParameter(objCMD, "@intBoxId", DbType.String, BoxId.ToString());
            try
            { 
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Runs rvlf_sp_GenerateBoxId and returns only the first table of the result. If the
        /// procedure produces no result set, Tables[0] throws, and any further tables are dropped.
        /// </summary>
        public static DataTable GenerateBoxId()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GenerateBoxId");
                DataSet ds = objDB.ExecuteDataSet(objCMD);
                return ds.Tables[0];
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        public static void SaveDeviceDetails(string OperationType, long BoxId, long FwId, short BoxProtocolTypeId, short CommModeId, string SensorIds, string OutputIds)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveBoxDetails");
                objDB.AddInParameter(objCMD, "@vcType", DbType.String, OperationType);
                objDB.AddInParameter(objCMD, "@intBoxId", DbType.String, BoxId.ToString());
                objDB.AddInParameter(objCMD, "@bigFwId", DbType.String, FwId.ToString());
                // The short ids are sent as text too, so a CommModeId of 2 becomes "2".
                objDB.AddInParameter(objCMD, "@intBoxProtocolTypeId", DbType.String, BoxProtocolTypeId.ToString());
                objDB.AddInParameter(objCMD, "@tiCommModeId", DbType.String, CommModeId.ToString());
                objDB.AddInParameter(objCMD, "@vcSensorIds", DbType.String, SensorIds);
                objDB.AddInParameter(objCMD, "@vcOutputIds", DbType.String, OutputIds);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Changes only the firmware id of an existing box through rvlf_sp_UpdateBoxDetails.
        /// </summary>
        public static void UpdateDeviceDetails(long BoxId, long FwId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateBoxDetails");
                objDB.AddInParameter(objCMD, "@intBoxId", DbType.String, BoxId.ToString());
                objDB.AddInParameter(objCMD, "@bigFwId", DbType.String, FwId.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Returns the sensors and outputs of all boxes, with no filter parameter.
        /// </summary>
        public static DataSet GetAllDeviceSensorsOutputs()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllDeviceSensorsOutputs");
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Saves a named severity template with its sensor and output lists. There is no try block,
        /// so errors go straight to the caller, and the name is not checked here;
        /// CheckDuplicateTemplate is the separate check.
        /// </summary>
        public static void SaveSeverityTemplate(string severityTempName, string SensorIds, string OutputIds)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveSeverityTemplate");
            objDB.AddInParameter(objCMD, "@vcSeverityTemplateName", DbType.String, severityTempName);
            objDB.AddInParameter(objCMD, "@vcSensorIds", DbType.String, SensorIds);
            objDB.AddInParameter(objCMD, "@vcOutputIds", DbType.String, OutputIds);
            objDB.ExecuteNonQuery(objCMD);
        }

        public static DataSet GetSeverityTemplate(int? severityTempId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSeverityTemplate");
                // A null template id gives an empty string through Nullable ToString, while an id
                // of 5 gives "5".
                objDB.AddInParameter(objCMD, "@intSeverityTempId", DbType.String, severityTempId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Asks rvlf_sp_CheckDuplicateTempName whether a template name is taken. It returns false
        /// only when the first column of the first row is exactly "0".
        /// </summary>
        public static bool CheckDuplicateTemplate(int? severityTempId, string severityTempName)
        {
            // The flag starts as true, so an empty result counts as a duplicate.
            bool isDuplicate = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateTempName");
            // The id parameter is added only when the id is not null. When it is null, the
            // parameter is left out rather than sent as an empty string, which differs from
            // DeleteTemplate.
            if(severityTempId != null)
            {
                objDB.AddInParameter(objCMD, "@intSeverityTempId", DbType.String, severityTempId.ToString());
            }
            
            objDB.AddInParameter(objCMD, "@vcSeverityTempName", DbType.String, severityTempName);
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            if (sqlReader.HasRows)
            {
                // Only one row is read and any later rows are ignored. A first value of "0" gives
                // false, while "1", "2" or no rows at all give true.
                sqlReader.Read();
                // The comparison is on exact text, so "0" matches but " 0" does not.
                if (sqlReader[0].ToString().Equals("0"))
                {
                    isDuplicate = false;
                }
            }
            // The reader is closed here because this method owns it and nothing else reads it,
            // unlike the readers that are returned to callers.
            sqlReader.Close();
            return isDuplicate;
        }

        /// <summary>
        /// Deletes a template through rvlf_sp_DeleteSeverityTemplate with no try block. A null id
        /// is sent as an empty string instead of being omitted.
        /// </summary>
        public static void DeleteTemplate(int? severityTempId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteSeverityTemplate");
            objDB.AddInParameter(objCMD, "@intSeverityTempId", DbType.String, severityTempId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        public static DataSet SaveBulkDeviceDetails(int noOfDevices, long FwId, short BoxProtocolTypeId, short CommModeId,
                                                int severityTempID, int makeId, int modelId, long organizationId, long userId, int isTop)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveBulkBoxDetails");
                objDB.AddInParameter(objCMD, "@intNoofVehicles", DbType.String, noOfDevices.ToString());
                objDB.AddInParameter(objCMD, "@bigFwId", DbType.String, FwId.ToString());
                objDB.AddInParameter(objCMD, "@intBoxProtocolTypeId", DbType.String, BoxProtocolTypeId.ToString());
                objDB.AddInParameter(objCMD, "@tiCommModeId", DbType.String, CommModeId.ToString());
                objDB.AddInParameter(objCMD, "@intSeverityTempID", DbType.String, severityTempID.ToString());
                objDB.AddInParameter(objCMD, "@intMakeId", DbType.String, makeId.ToString());
                objDB.AddInParameter(objCMD, "@intModelId", DbType.String, modelId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, userId.ToString());
                // isTop is an int sent as decimal text, so 1 becomes "1".
                objDB.AddInParameter(objCMD, "@isTop", DbType.String, isTop.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }

        /// <summary>
        /// Looks up the logged-in user's details by the session id text exactly as given.
        /// </summary>
        public static DataSet GetLoginUserDetails( string SessionId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLoginUserDetails");
            objDB.AddInParameter(objCMD, "@SessionId", DbType.String, SessionId);
            try
            {
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
        }


        /// <summary>
        /// Checks a driver's name and license number within an organization through
        /// rvlf_sp_CheckDriverInfo. True means a duplicate, and false is returned only when the
        /// last row's Result is "0".
        /// </summary>
        public static bool CheckDuplicateDriverInfo(long? bigDriverId, string vcDriverName, string vcLicensesNo, long? bigOrganizationID)
        {
            // The flag starts as true, so a result with no rows counts as a duplicate.
            bool val = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDriverInfo");
            // A null driver id or organization id is sent as an empty string.
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@vcDriverDisplayName", DbType.String, vcDriverName);
            objDB.AddInParameter(objCMD, "@vcLicenseNo", DbType.String, vcLicensesNo);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            // Every row is read and each one overwrites val, so only the last row decides. Rows
            // "0" then "1" give true, and "1" then "0" give false. If no column is named Result,
            // the indexer throws IndexOutOfRangeException.
            while (sqlReader.Read())
            {
                if (sqlReader["Result"].ToString().Equals("0"))
                {
                    val = false;
                }
                else
                {
                    val = true;
                }
            }
            sqlReader.Close();
            return val;
        }

        /// <summary>
        /// Checks incentive details through rvlf_sp_CheckIncentiveInfo in the same way as the
        /// driver check. The organization id here is not nullable, while a null incentive id is
        /// sent as an empty string.
        /// </summary>
        public static bool CheckDuplicateIncentiveInfo(long? bigIncentiveId, string vcVehicletype, long bigOrganizationID, string vcIncentiveName)
        {
            bool val = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckIncentiveInfo");
            objDB.AddInParameter(objCMD, "@bigIncentiveId", DbType.String, bigIncentiveId.ToString());
            objDB.AddInParameter(objCMD, "@vcVehicletype", DbType.String, vcVehicletype);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@vcIncentiveName", DbType.String, vcIncentiveName);
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;

            // The same last-row-wins rule applies as in CheckDuplicateDriverInfo.
            while (sqlReader.Read())
            {
                if (sqlReader["Result"].ToString().Equals("0"))
                {
                    val = false;
                }
                else
                {
                    val = true;
                }
            }
            sqlReader.Close();

            return val;
        }
        

        /// <summary>
        /// Returns driver information together with the querying user's id. Null driver or
        /// organization ids are sent as empty strings, and there is no try block.
        /// </summary>
        public static DataSet GetDriverDetails(long? bigDriverId,long? bigOrganizationID,long bigUserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverInfo");
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigUserId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns accident details; a null TypeId or organization id is sent as an empty string.
        /// </summary>
        public static DataSet GetAccidentDefinedDetails(long? TypeId, long? bigOrganizationID,long bigUserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAccidentDetails");
            objDB.AddInParameter(objCMD, "@TypeId", DbType.String, TypeId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigUserId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns the driver assignments of one group. The user id is passed through as the given
        /// string.
        /// </summary>
        public static DataSet GetDriverGroupAssignments(long DriverGroupId, long OrganizationId, string UserID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverGroupAssignments");
                objDB.AddInParameter(objCMD, "@bigDriverGroupId", DbType.String, DriverGroupId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserID);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Assigns drivers to, or removes them from, one driver group in a single call. The driver
        /// ids arrive as one string, and a null organization id becomes an empty string.
        /// </summary>
        public static void AssignOrUnAssignDriverGroup(long bigDriverGroupId, long bigAssignedBy, bool bitIsAssign, string vcDriverIDs, long? bigOrganizationID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignAndUnAssignDriverGroup");
                objDB.AddInParameter(objCMD, "@bigDriverGroupId", DbType.String, bigDriverGroupId.ToString());
                objDB.AddInParameter(objCMD, "@bigAssignedBy", DbType.String, bigAssignedBy.ToString());
                // bool.ToString gives "True" or "False", not "1" or "0".
                objDB.AddInParameter(objCMD, "@bitIsAssign", DbType.String, bitIsAssign.ToString());
                objDB.AddInParameter(objCMD, "@vcDriverIDs", DbType.String, vcDriverIDs);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Checks a driver group name within an organization through
        /// rvlf_sp_CheckDuplicateDriverGroupName. The group id is added only when it is not null,
        /// and the return rule is the same as in CheckDuplicateTemplate.
        /// </summary>
        public static bool CheckDuplicateDriverGroup(long? DriverGroupId, String DriverGroupName, long OrganizationId)
        {
            bool isDuplicate = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateDriverGroupName");
            if (DriverGroupId != null)
            {
                objDB.AddInParameter(objCMD, "@bigDriverGroupId", DbType.String, DriverGroupId.ToString());
            }

            objDB.AddInParameter(objCMD, "@vcDriverGroupName", DbType.String, DriverGroupName);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            if (sqlReader.HasRows)
            {
                sqlReader.Read();
                // False only when the first column of the first row is exactly "0"; no rows or any
                // other value give true.
                if (sqlReader[0].ToString().Equals("0"))
                {
                    isDuplicate = false;
                }
            }
            sqlReader.Close();
            return isDuplicate;
        }

        /// <summary>
        /// Returns driver allowance details for an optional driver and date range. The nullable
        /// hour and minute offsets follow the same rule as the ids: null becomes an empty string,
        /// and 5 becomes "5".
        /// </summary>
        public static DataSet GetDriverBattaDetails(long? bigDriverId,DateTime? dtFromDate,DateTime? dtToDate,long bigOrganizationID, int? intHoursToBeAdded, int? intMinsToBeAdded)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverBattaInfo");
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            // The nullable dates are sent as ISO 8601 text independent of the current culture,
            // and a null date becomes an empty string.
            objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, dtFromDate.HasValue ? dtFromDate.Value.ToString("s", CultureInfo.InvariantCulture) : "");
            objDB.AddInParameter(objCMD, "@dtToDate", DbType.String, dtToDate.HasValue ? dtToDate.Value.ToString("s", CultureInfo.InvariantCulture) : "");
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, intHoursToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, intMinsToBeAdded.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// A variant that adds bitType and a user id. Here the dates use plain ToString, so their
        /// text follows the current culture's format, and a null date still becomes an empty
        /// string.
        /// </summary>
        public static DataSet GetDriverBattaDetails1(long? bigDriverId, DateTime? dtFromDate, DateTime? dtToDate, long bigOrganizationID, int? intHoursToBeAdded, int? intMinsToBeAdded,bool bitType,string bigUserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverBattaInfo1");
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, dtFromDate.ToString());
            objDB.AddInParameter(objCMD, "@dtToDate", DbType.String, dtToDate.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, intHoursToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, intMinsToBeAdded.ToString());
            // This is the one parameter declared as DbType.Boolean, and it is given the text
            // "True" or "False".
            objDB.AddInParameter(objCMD, "@bitType", DbType.Boolean, bitType.ToString());
            objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, bigUserId);
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns the result of rvlf_sp_GetDriverIncentives for one trip id; a null trip id is
        /// sent as an empty string.
        /// </summary>
        public static DataSet GetDriverTripSheet(long? bigTripId, long bigOrganizationId, int? intHoursToBeAdded, int? intMinsToBeAdded)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverIncentives");
            objDB.AddInParameter(objCMD, "@bigTripId", DbType.String, bigTripId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, intHoursToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, intMinsToBeAdded.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// A driver-based variant that calls rvlf_sp_GetDriverIncentives1 with a required date
        /// range and bitType. A null driver id is sent as an empty string.
        /// </summary>
        public static DataSet GetDriverTripSheet1(long? driverId,long bigOrganizationId, int? intHoursToBeAdded, int? intMinsToBeAdded,DateTime dtTo,DateTime dtFrom,bool bitType)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverIncentives1");
            objDB.AddInParameter(objCMD, "@driverId", DbType.String, driverId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, intHoursToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, intMinsToBeAdded.ToString());
            // Both dates are sent as ISO 8601 text independent of the current culture; dtFrom is
            // added before dtTo even though the parameters are declared the other way round.
            objDB.AddInParameter(objCMD, "@dtFrom", DbType.String, dtFrom.ToString("s", CultureInfo.InvariantCulture));
            objDB.AddInParameter(objCMD, "@dtTo", DbType.String, dtTo.ToString("s", CultureInfo.InvariantCulture));
            // Unlike GetDriverBattaDetails1, bitType is declared as a string here, carrying "True"
            // or "False".
            objDB.AddInParameter(objCMD, "@bitType", DbType.String, bitType.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns a driver by optional ids, where null ids become empty strings. A null bigUserId
        /// throws NullReferenceException on ToString before the procedure runs.
        /// </summary>
        public static DataSet GetDriver(long? bigDriverId, long? bigOrganizationID, string bigUserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriver");
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
    }
}
