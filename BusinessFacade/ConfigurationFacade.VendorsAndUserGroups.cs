/*
 * Runs SQL Server stored procedures through static methods of the partial ConfigurationFacade
 * class, covering a scheduled vehicle requisition, vendors and drivers, user groups with their
 * module and user assignments, student assignment to vehicles, and news items. Each method follows
 * one path: it builds a stored procedure command in the shared objCMD field through objDB, adds
 * its arguments as string input parameters, then runs it as a non-query, a DataSet fetch or a data
 * reader. Because objCMD and sqlReader are class-level fields, a method must create its command
 * before adding parameters and must be done with it before another method reassigns the field. The
 * two duplicate checks read one result value through the reader and close it in a finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {

        #region CALIBRATIONMODULE
        /// <summary>
        /// Sends one requisition with seven daily shift in and out times to the save procedure as
        /// text. TimeSpan.ToString uses a fixed format, so a 9:30 shift start arrives as
        /// "09:30:00". DateTime.ToString follows the current culture, so the three dates change
        /// shape with the thread's culture. Latitude and longitude are also culture-formatted, so
        /// 12.5 may arrive as "12,5" under a culture that uses a comma separator.
        /// </summary>
        public static void SaveScheduleVehicleReq(long? bigRequisitionId, long? bigEmployeeId, DateTime dtRequisitionDate,
            string vcFromAddress, string vcToAddress, int? intDistanceKM, string vcRequisitionService, DateTime dtRequisitionFromDate,
            DateTime dtRequisitionToDate, string vcPurpose, string vcComments, char cApproval, TimeSpan dtMondayShiftIn, TimeSpan dtMondayShiftOut,
            TimeSpan dtTuesdayShiftIn, TimeSpan dtTuesdayShiftOut, TimeSpan dtWednesdayShiftIn, TimeSpan dtWednesdayShiftOut, TimeSpan dtThursdayShiftIn,
            TimeSpan dtThursdayShiftOut, TimeSpan dtFridayShiftIn, TimeSpan dtFridayShiftOut, TimeSpan dtSaturdayShiftIn,
            TimeSpan dtSaturdayShiftOut, TimeSpan dtSundayShiftIn, TimeSpan dtSundayShiftOut, string vcClosedComments, double nuLatitude, double nuLongitude)
        {
            // objCMD lives in a per-thread static field shared by every method in this class.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveScheduledVehicleReq");
            // A nullable id without a value becomes an empty string here, not a database null,
            // because Nullable<long>.ToString returns "" when HasValue is false; the same holds
            // for intDistanceKM below.
            objDB.AddInParameter(objCMD, "@bigRequisitionId", DbType.String, bigRequisitionId.ToString());
            objDB.AddInParameter(objCMD, "@bigEmployeeId", DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@dtRequisitionDate", DbType.String, dtRequisitionDate.ToString());
            objDB.AddInParameter(objCMD, "@vcFromAddress", DbType.String, vcFromAddress);
            objDB.AddInParameter(objCMD, "@vcToAddress", DbType.String, vcToAddress);
            objDB.AddInParameter(objCMD, "@intDistanceKM", DbType.String, intDistanceKM.ToString());
            objDB.AddInParameter(objCMD, "@vcRequisitionService", DbType.String, vcRequisitionService);
            objDB.AddInParameter(objCMD, "@dtRequisitionFromDate", DbType.String, dtRequisitionFromDate.ToString());
            objDB.AddInParameter(objCMD, "@dtRequisitionToDate", DbType.String, dtRequisitionToDate.ToString());
            objDB.AddInParameter(objCMD, "@vcPurpose", DbType.String, vcPurpose);
            objDB.AddInParameter(objCMD, "@vcComments", DbType.String, vcComments);
            // The single approval character goes as a one-character string.
            objDB.AddInParameter(objCMD, "@cApproval", DbType.String, cApproval.ToString());
            objDB.AddInParameter(objCMD, "@dtMondayShiftIn", DbType.String, dtMondayShiftIn.ToString());
            objDB.AddInParameter(objCMD, "@dtMondayShiftOut", DbType.String, dtMondayShiftOut.ToString());
            objDB.AddInParameter(objCMD, "@dtTuesdayShiftIn", DbType.String, dtTuesdayShiftIn.ToString());
            objDB.AddInParameter(objCMD, "@dtTuesdayShiftOut", DbType.String, dtTuesdayShiftOut.ToString());
            objDB.AddInParameter(objCMD, "@dtWednesdayShiftIn", DbType.String, dtWednesdayShiftIn.ToString());
            objDB.AddInParameter(objCMD, "@dtWednesdayShiftOut", DbType.String, dtWednesdayShiftOut.ToString());
            objDB.AddInParameter(objCMD, "@dtThursdayShiftIn", DbType.String, dtThursdayShiftIn.ToString());
            objDB.AddInParameter(objCMD, "@dtThursdayShiftOut", DbType.String, dtThursdayShiftOut.ToString());
            objDB.AddInParameter(objCMD, "@dtFridayShiftIn", DbType.String, dtFridayShiftIn.ToString());
            objDB.AddInParameter(objCMD, "@dtFridayShiftOut", DbType.String, dtFridayShiftOut.ToString());
            objDB.AddInParameter(objCMD, "@dtSaturdayShiftIn", DbType.String, dtSaturdayShiftIn.ToString());
            objDB.AddInParameter(objCMD, "@dtSaturdayShiftOut", DbType.String, dtSaturdayShiftOut.ToString());
            objDB.AddInParameter(objCMD, "@dtSundayShiftIn", DbType.String, dtSundayShiftIn.ToString());
            objDB.AddInParameter(objCMD, "@dtSundayShiftOut", DbType.String, dtSundayShiftOut.ToString());
            objDB.AddInParameter(objCMD, "@vcClosedComments", DbType.String, vcClosedComments);
            objDB.AddInParameter(objCMD, "@nuLatitude", DbType.String, nuLatitude.ToString());
            objDB.AddInParameter(objCMD, "@nuLongitude", DbType.String, nuLongitude.ToString());
            // The call returns nothing to its caller, so a failed save surfaces only as an
            // exception from this line.
            objDB.ExecuteDataSet(objCMD);
        }

        #endregion


        #region MasterTablesModule

        /// <summary>
        /// Returns true when the procedure reports that the vendor name is taken, and false only
        /// when it reports "0" in its Result column. The vendor and branch ids travel with the name
        /// so the procedure can scope the check.
        /// </summary>
        public static bool CheckDuplicateVendorInfo(long? bigVendorId, string vcVendorName, long? bigBranchId)
        {
            // Starting at true means an empty result set counts as "found", so a check that
            // returns no rows blocks the save rather than allowing it.
            bool bulVendorNameFound = true;
            objCMD = objDB.GetStoredProcCommand("weldera_sp_CheckVendorInfo");
            objDB.AddInParameter(objCMD, "@bigVendorId", DbType.String, bigVendorId.ToString());
            objDB.AddInParameter(objCMD, "@vcVendorName", DbType.String, vcVendorName);
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());

            // The Enterprise Library reader is unwrapped to its SqlDataReader; this cast holds
            // only while objDB is a SQL Server database. The reader is kept in the per-thread
            // sqlReader field and closed once its rows are read.
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            try
            {
                // Every row is read and each overwrites the flag, so the last row decides; rows
                // "1" then "0" give false, while rows "0" then "1" give true.
                while (sqlReader.Read())
                {
                    // The comparison is an exact string match on "0"; a database null in Result
                    // does not match, so it is treated as an existing vendor.
                    if (sqlReader["Result"].ToString().Equals("0")) //Vendor Doesn't Exist
                    {
                        bulVendorNameFound = false;
                    }
                    else
                    {
                        bulVendorNameFound = true; //Vendor Exist
                    }
                }
            }
            finally
            {
                // Closing in finally releases the reader even when Read or the column lookup
                // throws.
                sqlReader.Close();
            }
            return bulVendorNameFound;
        }

        /// <summary>
        /// Sends one vendor record to a single save-and-update procedure. bitSex goes as "True" or
        /// "False", and the nullable ids and expiry date become empty strings when they have no
        /// value.
        /// </summary>
        public static void SaveAndUpdateVendorDetails(long? bigVendorId, string vcVendorName, string vcDisplayName, string vcAddress,
            bool bitSex, string vcPhoneNo, string vcMobileNo, string vcFaxNo, string vcEmailId, string vcWebsite, string vcCountry, string vcState,
            string vcZipCode, DateTime? dtExpiresOn, long? bigBranchId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveAndUpdateVendorInfo");
            objDB.AddInParameter(objCMD, "@bigVendorId", DbType.String, bigVendorId.ToString());
            objDB.AddInParameter(objCMD, "@vcVendorName", DbType.String, vcVendorName);
            objDB.AddInParameter(objCMD, "@vcDisplayName", DbType.String, vcDisplayName);
            objDB.AddInParameter(objCMD, "@vcAddress", DbType.String, vcAddress);
            objDB.AddInParameter(objCMD, "@bitSex", DbType.String, bitSex.ToString());
            objDB.AddInParameter(objCMD, "@vcPhoneNo", DbType.String, vcPhoneNo);
            objDB.AddInParameter(objCMD, "@vcMobileNo", DbType.String, vcMobileNo);
            objDB.AddInParameter(objCMD, "@vcFaxNo", DbType.String, vcFaxNo);
            objDB.AddInParameter(objCMD, "@vcEmailId", DbType.String, vcEmailId);
            objDB.AddInParameter(objCMD, "@vcWebsite", DbType.String, vcWebsite);
            objDB.AddInParameter(objCMD, "@vcCountry", DbType.String, vcCountry);
            objDB.AddInParameter(objCMD, "@vcState", DbType.String, vcState);
            objDB.AddInParameter(objCMD, "@vcZipCode", DbType.String, vcZipCode);
            // A set expiry date is written in the current culture's date format; for example, in
            // en-US a date of 5 March at midnight arrives as "3/5/… 12:00:00 AM".
            objDB.AddInParameter(objCMD, "@dtExpiresOn", DbType.String, dtExpiresOn.ToString());
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            // The affected-row count that ExecuteNonQuery returns is not passed on, so callers
            // learn only whether the call threw.
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Returns the DataSet exactly as the procedure produces it, with whatever tables and
        /// columns it selects; either id may be left without a value and is then sent as an empty
        /// string.
        /// </summary>
        public static DataSet GetVendorDetails(long? bigVendorId, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetVendorInfo");
                objDB.AddInParameter(objCMD, "@bigVendorId", DbType.String, bigVendorId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                // The bare throw hands any failure to the caller unchanged, with its original
                // stack trace.
                throw;
            }

        }

        /// <summary>
        /// Unlike the vendor save, the expiry date, birth date and vendor id here are non-nullable,
        /// so a value is always sent. A default DateTime is sent as its culture-formatted text
        /// rather than left empty; only the driver and branch ids can become empty strings.
        /// </summary>
        public static void SaveAndUpdateDriverDetails(long? bigDriverId, string vcName, string vcDisplayName,string vcAddress, bool bitSex,
            string vcPhoneNo, string vcMobileNo, DateTime dtDateOfBirth, string vcLicenseNo, DateTime dtExpiresOn, long bigVendorId, long? bigBranchId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveAndUpdateDriverDetails");
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@vcName", DbType.String, vcName);
            objDB.AddInParameter(objCMD, "@vcDisplayName", DbType.String, vcDisplayName);
            objDB.AddInParameter(objCMD, "@vcAddress", DbType.String, vcAddress);
            objDB.AddInParameter(objCMD, "@bitSex", DbType.String, bitSex.ToString());
            objDB.AddInParameter(objCMD, "@vcPhoneNo", DbType.String, vcPhoneNo);
            objDB.AddInParameter(objCMD, "@vcMobileNo", DbType.String, vcMobileNo);
            objDB.AddInParameter(objCMD, "@dtDateOfBirth", DbType.String, dtDateOfBirth.ToString());
            objDB.AddInParameter(objCMD, "@vcLicenseNo", DbType.String, vcLicenseNo);
            objDB.AddInParameter(objCMD, "@dtExpiresOn", DbType.String, dtExpiresOn.ToString());
            objDB.AddInParameter(objCMD, "@bigVendorId", DbType.String, bigVendorId.ToString());
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region SecurityModule

        /// <summary>
        /// The user group id is required, so it is always sent as a number in text, while the
        /// branch id may be empty.
        /// </summary>
        public static DataSet GetUserGroupAssignments(long bigUserGroupId, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetUserGroupAssignments");
                objDB.AddInParameter(objCMD, "@bigUserGroupId", DbType.String, bigUserGroupId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }

        }

        /// <summary>
        /// Unlike the vendor check, this reads only the first row and takes the first column by
        /// position rather than by name. The result is false only when that value is "0". An empty
        /// result set, or any other first value, returns true.
        /// </summary>
        public static bool CheckDuplicateUserGroup(long? UserGroupId, string UserGroupName, long? bigBranchId)
        {
            bool bulAssetCategoryFound = true;
            objCMD = objDB.GetStoredProcCommand("weldera_sp_CheckDuplicateUserGroupName");
            objDB.AddInParameter(objCMD, "@bigUserGroupId", DbType.String, UserGroupId.ToString());
            objDB.AddInParameter(objCMD, "@vcUserGroupName", DbType.String, UserGroupName);
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            try
            {
                // HasRows guards the Read and the index lookup, so an empty result keeps the
                // initial true instead of failing on a missing row.
                if (sqlReader.HasRows)
                {
                    sqlReader.Read();
                    // Example: a first row holding 0 gives "0" and returns false; a first row
                    // holding 2 returns true.
                    if (sqlReader[0].ToString().Equals("0"))
                        bulAssetCategoryFound = false;
                }
            }
            finally
            {
                sqlReader.Close();
            }
            return bulAssetCategoryFound;
        }

        public static void SaveUserGroup(int userGroupId, string userGroupName, string userGroupDescription,
            int isDefault, long? createdBy, DateTime? createdDate, long? modifiedBy, DateTime? modifiedDate, string ModuleIDs, string OperationIDs, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveUserGroup");
                objDB.AddInParameter(objCMD, "@userGroupId", DbType.String, userGroupId.ToString());
                objDB.AddInParameter(objCMD, "@userGroupName", DbType.String, userGroupName);
                objDB.AddInParameter(objCMD, "@userGroupDescription", DbType.String, userGroupDescription);
                objDB.AddInParameter(objCMD, "@isDefault", DbType.String, isDefault.ToString());
                objDB.AddInParameter(objCMD, "@createdBy", DbType.String, createdBy.ToString());
                objDB.AddInParameter(objCMD, "@createdDate", DbType.String, createdDate.ToString());
                objDB.AddInParameter(objCMD, "@modifiedBy", DbType.String, modifiedBy.ToString());
                objDB.AddInParameter(objCMD, "@modifiedDate", DbType.String, modifiedDate.ToString());
                objDB.AddInParameter(objCMD, "@vcModuleIDs", DbType.String, ModuleIDs);
                objDB.AddInParameter(objCMD, "@vcOperationIDs", DbType.String, OperationIDs);
                objDB.AddInParameter(objCMD,"@bigBranchId", DbType.String, bigBranchId.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        public static void SaveUserGroup(int userGroupId, string userGroupName, string userGroupDescription,
            int isDefault, long organizationId, long? createdBy, DateTime? createdDate, long? modifiedBy, DateTime? modifiedDate, string ModuleIDs, string OperationIDs, string usertries)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveUserGroup");

                objDB.AddInParameter(objCMD, "@userGroupId", DbType.String, userGroupId.ToString());
                objDB.AddInParameter(objCMD, "@userGroupName", DbType.String, userGroupName);
                objDB.AddInParameter(objCMD, "@userGroupDescription", DbType.String, userGroupDescription);
                objDB.AddInParameter(objCMD, "@isDefault", DbType.String, isDefault.ToString());
                objDB.AddInParameter(objCMD, "@organizationId", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@createdBy", DbType.String, createdBy.ToString());
                objDB.AddInParameter(objCMD, "@createdDate", DbType.String, createdDate.ToString());
                // Here a missing modifier id or date is passed as null rather than as the empty
                // string the first overload produces from ToString.
                objDB.AddInParameter(objCMD, "@modifiedBy", DbType.String, modifiedBy.HasValue ? 
                    modifiedBy.ToString() : null);
                objDB.AddInParameter(objCMD, "@modifiedDate", DbType.String, modifiedDate.HasValue ? 
                    modifiedDate.ToString() : null);
                objDB.AddInParameter(objCMD, "@vcModuleIDs", DbType.String, ModuleIDs);
                objDB.AddInParameter(objCMD, "@vcOperationIDs", DbType.String, OperationIDs);
                // usertries is passed through as given, with no conversion or check.
                objDB.AddInParameter(objCMD, "@LockUserTries", DbType.String, usertries);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// The group id is required; only the branch id can be sent as an empty string.
        /// </summary>
        public static void DeleteUserGroup(long UserGroupId, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_DeleteUserGroup");
                objDB.AddInParameter(objCMD, "@bigUserGroupId", DbType.String, UserGroupId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Both filters are optional; each is sent as an empty string when it has no value, and the
        /// procedure decides how to treat that.
        /// </summary>
        public static DataSet GetAllUserGroups(long? bigUserGroupId, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetAllUserGroups");
                objDB.AddInParameter(objCMD, "@bigUserGroupId", DbType.String, bigUserGroupId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Module, operation type and user group filters are all optional and are converted the
        /// same way, so any combination can be sent.
        /// </summary>
        public static DataSet GetAllModules(long? bigModuleId, long? bigOperationTypeId, long? bigUserGroupId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetAllModules");
                objDB.AddInParameter(objCMD, "@bigModuleId", DbType.String, bigModuleId.ToString());
                objDB.AddInParameter(objCMD, "@bigOperationTypeId", DbType.String, bigOperationTypeId.ToString());
                objDB.AddInParameter(objCMD, "@bigUserGroupId", DbType.String, bigUserGroupId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        public static void AssignUserGroup(long UserGroupId, long AssignedBy, string UserIDs, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_AssignUserGroup");
                objDB.AddInParameter(objCMD, "@intUserGroupId", DbType.String, UserGroupId.ToString());
                objDB.AddInParameter(objCMD, "@bigAssignedBy", DbType.String, AssignedBy.ToString());
                // The assigned date is the call time converted to UTC and then formatted by the
                // current culture; a call at 15:00 local time in UTC+5:30 is stamped 09:30.
                objDB.AddInParameter(objCMD, "@dtAssignedDate", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                objDB.AddInParameter(objCMD, "@vcUserIDs", DbType.String, UserIDs);
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }

        }

        /// <summary>
        /// IntAssignUnassign and IntMode are sent as plain number text, and the procedure alone
        /// decides what each value selects. No result is read back.
        /// </summary>
        public static void AssignUnassignStudent(long VehicleId, long AssignedBy, long bigOrganizationId, string StudentIDs,
            long IntAssignUnassign, int IntMode)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_AssignUnassignStudent");


                objDB.AddInParameter(objCMD, "@intVehicleId", DbType.String, VehicleId.ToString());
                objDB.AddInParameter(objCMD, "@bigAssignedBy", DbType.String, AssignedBy.ToString());
                // As in AssignUserGroup, each call stamps its own UTC time rather than taking one
                // from the caller.
                objDB.AddInParameter(objCMD, "@dtAssignedDate", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                objDB.AddInParameter(objCMD, "@vcStudentIDs", DbType.String, StudentIDs);
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@IntAssignUnassign", DbType.String, IntAssignUnassign.ToString());
                objDB.AddInParameter(objCMD, "@IntMode", DbType.String, IntMode.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }

        }

        /// <summary>
        /// Runs the same procedure with the same parameters as AssignUnassignStudent but returns
        /// its result sets, so changes to the parameter list must be mirrored in both methods.
        /// </summary>
        public static DataSet GetAssignUnassignStudent(long VehicleId, long AssignedBy, long bigOrganizationId, string StudentIDs,
            long IntAssignUnassign, int IntMode)
        {
            DataSet dtResult;
            try
            {
                
                objCMD = objDB.GetStoredProcCommand("weldera_sp_AssignUnassignStudent");


                objDB.AddInParameter(objCMD, "@intVehicleId", DbType.String, VehicleId.ToString());
                objDB.AddInParameter(objCMD, "@bigAssignedBy", DbType.String, AssignedBy.ToString());
                objDB.AddInParameter(objCMD, "@dtAssignedDate", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                objDB.AddInParameter(objCMD, "@vcStudentIDs", DbType.String, StudentIDs);
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@IntAssignUnassign", DbType.String, IntAssignUnassign.ToString());
                objDB.AddInParameter(objCMD, "@IntMode", DbType.String, IntMode.ToString());
                // The result is held in a local so it can be returned after the try block; if the
                // call throws, the method never reaches the return.
                dtResult = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return dtResult;
        }

        public static void UnassignUserGroup(long UserGroupId, string UserIDs, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_UnAssignUserGroup");
                objDB.AddInParameter(objCMD, "@UserGroupId", DbType.String, UserGroupId.ToString());
                objDB.AddInParameter(objCMD, "@vcUserIDs", DbType.String, UserIDs);
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion

        #region NewsModule

        /// <summary>
        /// The organization id is always sent; a missing news id is sent as an empty string.
        /// </summary>
        public static DataSet GetNewsDetails(long bigOrganizationId, long? bigNewsId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetNewsDetails");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigNewsId", DbType.String, bigNewsId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// One procedure handles save, update and delete, and bitIsDelete, sent as "True" or
        /// "False", selects deletion. The remaining arguments are sent either way.
        /// </summary>
        public static void SaveUpdateAndDeleteNews(bool bitIsDelete, long? bigNewsId, string strNewsName, string strNewsDesc,
            string strType, string strURL, DateTime? publishDate, DateTime? expiryDate, long bigOrganizationId, long? bigUserId,
            string vcAuthorname, string vcImageName, string ReleasePDF, bool bitIsPushNotification)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveAndUpdateAndDeleteNews");
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            objDB.AddInParameter(objCMD, "@bigNewsId", DbType.String, bigNewsId.ToString());
            objDB.AddInParameter(objCMD, "@vcNewsName", DbType.String, strNewsName);
            objDB.AddInParameter(objCMD, "@vcNewsDesc", DbType.String, strNewsDesc);
            objDB.AddInParameter(objCMD, "@vcType", DbType.String, strType);
            objDB.AddInParameter(objCMD, "@vcNavigateURL", DbType.String, strURL);
            // Publish and expiry dates become empty strings when missing and culture-formatted
            // text otherwise, like the other nullable dates in this class.
            objDB.AddInParameter(objCMD, "@dtPublishDate", DbType.String, publishDate.ToString());
            objDB.AddInParameter(objCMD, "@dtExpiryDate", DbType.String, expiryDate.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            // Calling ToString on these string arguments throws NullReferenceException when one is
            // null, before the command runs. The author name, image name and release PDF must
            // therefore be non-null, though they may be empty; the earlier text arguments pass
            // null through.
            objDB.AddInParameter(objCMD, "@vcAuthorName", DbType.String, vcAuthorname.ToString());
            objDB.AddInParameter(objCMD, "@vcImageName", DbType.String, vcImageName.ToString());
            objDB.AddInParameter(objCMD, "@vcReleasePDF", DbType.String, ReleasePDF.ToString());
            // The push-notification flag is sent as "True" or "False", like bitIsDelete.
            objDB.AddInParameter(objCMD, "@bitIsPushNotification", DbType.String, bitIsPushNotification.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
       
        #endregion
    }
}
