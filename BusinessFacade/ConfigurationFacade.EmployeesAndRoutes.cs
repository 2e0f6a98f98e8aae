/*
 * Wraps stored procedures for employees, login, routes, zones and vehicle assignments as static
 * methods on a partial facade class. Each method follows one path: it asks the shared objDB for a
 * stored-procedure command, puts it in the shared objCMD field, adds every argument as a
 * string-typed input parameter, and then runs it with ExecuteNonQuery, ExecuteDataSet or
 * ExecuteReader. Because objCMD and sqlReader are class fields rather than locals, each call
 * replaces whatever command or reader the field held before. Results come back as raw DataSets or
 * a DataTable, or as a Boolean read from a Result column.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;


namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        #region Configuration
        /// <summary>
        /// Sends every field of one employee record, including contacts, login details and
        /// locality, to a single save-and-update procedure in one call. Nothing is returned, so a
        /// caller learns of failure only through an exception from ExecuteNonQuery. Every value is
        /// declared as DbType.String, so numbers, dates, flags and coordinates reach the procedure
        /// as text, and the procedure converts them.
        /// </summary>
        public static void SaveEmployee(Nullable<long> employeeId, long titleId, string firstName, string lastName,
            Nullable<DateTime> age, bool sex, string mobileNumber, string phoneNumber,
            string address, Nullable<long> nearestLandmark,
            Nullable<double> latitude, Nullable<double> longitude, DateTime dateOfJoin,
            bool avilable, long divisionId, long departmentId, long shiftId,
            string emailId, long reportTo, string firstContactName, string secondContactName,
            string firstContactPhoneNo, string secondContactPhoneNo,
            string firstContactRelation, string secondContactRelation,
            string firstContactMobileNo, string secondContactMobileNo,
            string displayName, string userName, string password,
            long userGroupId, string cubicleNumber, string extentionNumber, string building, DateTime createdOn,
            long bigcreatedBy, Nullable<long> bigZoneId, long bigOfficeAddress, Nullable<long> bigLocality, string vcLocalityName, Nullable<double> loclatitude, Nullable<double> loclongitude, string vcEmployeeCode)
        {
            // objCMD is a per-thread static field, so concurrent calls on this class cannot
            // overwrite one another's command between building and executing it.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveAndUpdateEmployee");
            // Nullable values are converted with ToString, which gives an empty string for null. A
            // missing employeeId therefore reaches the procedure as "" rather than as a database
            // null.
            objDB.AddInParameter(objCMD, "@EmployeeId", DbType.String, employeeId.ToString());
            objDB.AddInParameter(objCMD, "@titleId", DbType.String, titleId.ToString());
            objDB.AddInParameter(objCMD, "@firstName", DbType.String, firstName);
            objDB.AddInParameter(objCMD, "@lastName", DbType.String, lastName);
            // age is a nullable DateTime. ToString formats it with the current thread culture, so
            // the same date can arrive as different text on servers with different culture
            // settings.
            objDB.AddInParameter(objCMD, "@age", DbType.String, age.ToString());
            // bool.ToString produces "True" or "False", so the procedure receives those words, not
            // 1 or 0.
            objDB.AddInParameter(objCMD, "@sex", DbType.String, sex.ToString());
            objDB.AddInParameter(objCMD, "@mobileNumber", DbType.String, mobileNumber);
            objDB.AddInParameter(objCMD, "@phoneNumber", DbType.String, phoneNumber);
            objDB.AddInParameter(objCMD, "@address", DbType.String, address);
            objDB.AddInParameter(objCMD, "@nearestLandmark", DbType.String, nearestLandmark.ToString());
            // Coordinates are also formatted by the current culture. For example, 12.97 becomes
            // "12.97" under an English culture but "12,97" under a culture that uses the comma as
            // its decimal separator.
            objDB.AddInParameter(objCMD, "@latitude", DbType.String, latitude.ToString());
            objDB.AddInParameter(objCMD, "@longitude", DbType.String, longitude.ToString());
            // dateOfJoin is not nullable, so it always yields a culture-formatted date and time
            // string, never an empty one.
            objDB.AddInParameter(objCMD, "@dateOfJoin", DbType.String, dateOfJoin.ToString());
            objDB.AddInParameter(objCMD, "@avilable", DbType.String, avilable.ToString());
            objDB.AddInParameter(objCMD, "@divisionId", DbType.String, divisionId.ToString());
            objDB.AddInParameter(objCMD, "@departmentId", DbType.String, departmentId.ToString());
            objDB.AddInParameter(objCMD, "@shiftId", DbType.String, shiftId.ToString());
            objDB.AddInParameter(objCMD, "@emailId", DbType.String, emailId);
            objDB.AddInParameter(objCMD, "@reportTo", DbType.String, reportTo.ToString());
            // The first contact's values go to the parameters without a suffix and the second
            // contact's to those ending in 1. Swapping the argument order in a caller swaps the
            // stored contacts.
            objDB.AddInParameter(objCMD, "@contactName", DbType.String, firstContactName);
            objDB.AddInParameter(objCMD, "@contactName1", DbType.String, secondContactName);
            objDB.AddInParameter(objCMD, "@contactPhoneNo", DbType.String, firstContactPhoneNo);
            objDB.AddInParameter(objCMD, "@contactPhoneNo1", DbType.String, secondContactPhoneNo);
            objDB.AddInParameter(objCMD, "@contactRelation", DbType.String, firstContactRelation);
            objDB.AddInParameter(objCMD, "@contactRelation1", DbType.String, secondContactRelation);
            objDB.AddInParameter(objCMD, "@contactMobileNo", DbType.String, firstContactMobileNo);
            objDB.AddInParameter(objCMD, "@contactMobileNo1", DbType.String, secondContactMobileNo);
            objDB.AddInParameter(objCMD, "@displayName", DbType.String, displayName);
            objDB.AddInParameter(objCMD, "@userName", DbType.String, userName);
            // The password is added exactly as it is passed in; this method does not change it.
            objDB.AddInParameter(objCMD, "@password", DbType.String, password);
            // The argument userGroupId maps to the parameter named @biguserGroupId. Parameter
            // names must match the procedure's names, not the method's.
            objDB.AddInParameter(objCMD, "@biguserGroupId", DbType.String, userGroupId.ToString());
            objDB.AddInParameter(objCMD, "@cubicleNumber", DbType.String, cubicleNumber);
            objDB.AddInParameter(objCMD, "@extentionNumber", DbType.String, extentionNumber);
            objDB.AddInParameter(objCMD, "@building", DbType.String, building);
            objDB.AddInParameter(objCMD, "@createdOn", DbType.String, createdOn.ToString());
            objDB.AddInParameter(objCMD, "@bigcreatedBy", DbType.String, bigcreatedBy.ToString());
            // bigZoneId and bigLocality are nullable and become "" when null. bigOfficeAddress is
            // a plain long, so it always sends a number, with 0 as its default.
            objDB.AddInParameter(objCMD, "@bigZoneId", DbType.String, bigZoneId.ToString());
            objDB.AddInParameter(objCMD, "@bigOfficeAddress", DbType.String, bigOfficeAddress.ToString());
            objDB.AddInParameter(objCMD, "@bigLocality", DbType.String, bigLocality.ToString());
            objDB.AddInParameter(objCMD, "@vcLocalityName", DbType.String, vcLocalityName);
            objDB.AddInParameter(objCMD, "@loclatitude", DbType.String, loclatitude.ToString());
            objDB.AddInParameter(objCMD, "@loclongitude", DbType.String, loclongitude.ToString());
            // The employee code is the last parameter added; its position in this list does not
            // matter because parameters are bound by name.
            objDB.AddInParameter(objCMD, "@vcEmployeeCode", DbType.String, vcEmployeeCode);

            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Updates a smaller set of employee fields than SaveEmployee, including name, contact
        /// numbers, desk details, password and coordinates, for the employee given by
        /// bigEmployeeId. A null bigEmployeeId is sent as an empty string.
        /// </summary>
        public static void UpdateEmployeeProfile(string vcMobileNumber, string vcDisplayName, string vcPhoneNumber, string vcAddress,
            string vcCubicleNumber, string vcExtentionNumber, string vcBuilding, string vcPassword, Nullable<long> bigEmployeeId,
            Nullable<double> latitude, Nullable<double> longitude, string vcFirstName, string vcLastName, bool vcMode)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_UpdateEmployeeProfile");
            objDB.AddInParameter(objCMD, "@vcMobileNumber", DbType.String, vcMobileNumber);
            objDB.AddInParameter(objCMD, "@vcDisplayName", DbType.String, vcDisplayName);
            objDB.AddInParameter(objCMD, "@vcPhoneNumber", DbType.String, vcPhoneNumber);
            objDB.AddInParameter(objCMD, "@vcAddress", DbType.String, vcAddress);
            objDB.AddInParameter(objCMD, "@vcCubicleNumber", DbType.String, vcCubicleNumber);
            objDB.AddInParameter(objCMD, "@vcExtentionNumber", DbType.String, vcExtentionNumber);
            objDB.AddInParameter(objCMD, "@vcBuilding", DbType.String, vcBuilding);
            objDB.AddInParameter(objCMD, "@vcPassword", DbType.String, vcPassword);
            objDB.AddInParameter(objCMD, "@bigEmployeeId", DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@latitude", DbType.String, latitude.ToString());
            objDB.AddInParameter(objCMD, "@longitude", DbType.String, longitude.ToString());
            objDB.AddInParameter(objCMD, "@vcFirstName", DbType.String, vcFirstName);
            objDB.AddInParameter(objCMD, "@vcLastName", DbType.String, vcLastName);
            // Although vcMode is a bool, it is sent as the text "True" or "False".
            objDB.AddInParameter(objCMD, "@vcMode", DbType.String, vcMode.ToString());

            objDB.ExecuteNonQuery(objCMD);



        }

        /// <summary>
        /// Returns false only when the procedure's first row has a Result equal to "0". An empty
        /// result set, or any other value such as "1", leaves the default of true. What true and
        /// false mean for duplicates is decided by the procedure.
        /// </summary>
        public static Boolean CheckEmpDuplicates(Nullable<long> bigEmployeeId, string vcUserName, Nullable<long> bigBranchId)
        {
            bool result = true;
            // bigEmployeeId and bigBranchId are nullable and become "" when null, while vcUserName
            // is passed through unchanged.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_CheckEmployeeDuplicates");
            objDB.AddInParameter(objCMD, "@bigEmployeeId", DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@vcUserName", DbType.String, vcUserName);
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            // Only the first row's Result column is read; the reader is closed before returning.
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            // HasRows guards the single Read, so an empty result leaves result at true instead of
            // reading from a missing row.
            if (sqlReader.HasRows)
            {
                sqlReader.Read();
                // The comparison is on text. An integer 0 column gives "0" and matches, but "00"
                // does not, and neither does a DBNull, which ToString turns into an empty string.
                if (sqlReader["Result"].ToString().Equals("0"))
                {
                    result = false;
                }
            }
            sqlReader.Close();
            return result;
        }

        /// <summary>
        /// Returns whatever result sets the bulk duplicate procedure produces for one user name and
        /// branch. Any exception is caught and thrown again to the caller.
        /// </summary>
        public static DataSet CheckBulkEmployees(string vcUserName, long bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_CheckBulkEmployeeDuplicates");
                objDB.AddInParameter(objCMD, "@vcUserName", DbType.String, vcUserName);
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Filters employees for one shift by time window, date, locality, landmark, zone, trip
        /// mode and branch. A nullable TimeSpan of 8 hours 30 minutes formats as "08:30:00", and a
        /// null one as an empty string.
        /// </summary>
        public static DataSet GetShiftEmployees(Nullable<TimeSpan> dtShiftin, Nullable<TimeSpan> dtShiftout, DateTime dtShiftDate,
            string vcLocality, Nullable<long> bigLandmarkId, Nullable<long> bigZoneId, string vcTripMode, Nullable<long> bigBranchId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_FilterShiftEmployee");
            objDB.AddInParameter(objCMD, "@dtShiftin", DbType.String, dtShiftin.ToString());
            objDB.AddInParameter(objCMD, "@dtShiftout", DbType.String, dtShiftout.ToString());
            // dtShiftDate is formatted by the current culture and includes a time part, for
            // example midnight, which the procedure receives as part of the text.
            objDB.AddInParameter(objCMD, "@dtShiftDate", DbType.String, dtShiftDate.ToString());
            objDB.AddInParameter(objCMD, "@vcLocality", DbType.String, vcLocality);
            objDB.AddInParameter(objCMD, "@bigLandmarkId", DbType.String, bigLandmarkId.ToString());
            objDB.AddInParameter(objCMD, "@bigZoneId", DbType.String, bigZoneId.ToString());
            objDB.AddInParameter(objCMD, "@vcTripMode", DbType.String, vcTripMode);
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }
        /// <summary>
        /// Runs the locality procedure for one branch and returns nothing; any rows the procedure
        /// produces are discarded by ExecuteNonQuery.
        /// </summary>
        public static void FindLocality(Nullable<long> bigBranchId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_FindLocality");
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Deletes one employee by id through the procedure; an exception from the call is caught
        /// and thrown again.
        /// </summary>
        public static void DeleteEmployee(long bigEmployeeId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_DeleteEmployee");
                objDB.AddInParameter(objCMD, "@bigEmployeeId", DbType.String, bigEmployeeId.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the rows produced by the procedure for the given employee, branch, mode,
        /// addresses and coordinates. vcEmpIds is a single string, so any list of ids inside it is
        /// parsed by the procedure, not here.
        /// </summary>
        public static DataSet GetEmployeesWithOutLatLong(Nullable<long> bigEmployeeId, Nullable<long> bigBranchId, 
            string vcMode, string vcAddress, Nullable<double> nmEmpLat, Nullable<double> nmEmpLong,
                Nullable<long> bigLocalityId, string vcLocalityName, Nullable<double> nmLocLat, Nullable<double> nmLocLong,string vcEmpIds)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetEmployeeWithOutLatLong");
            objDB.AddInParameter(objCMD, "@bigEmployeeId", DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            objDB.AddInParameter(objCMD, "@vcMode", DbType.String, vcMode);
            objDB.AddInParameter(objCMD, "@vcAddress", DbType.String, vcAddress);
            objDB.AddInParameter(objCMD, "@nmEmpLat", DbType.String, nmEmpLat.ToString());
            objDB.AddInParameter(objCMD, "@nmEmpLong", DbType.String, nmEmpLong.ToString());
            objDB.AddInParameter(objCMD, "@bigLocalityId", DbType.String, bigLocalityId.ToString());
            objDB.AddInParameter(objCMD, "@vcLocalityName", DbType.String, vcLocalityName);
            objDB.AddInParameter(objCMD, "@nmLocLat", DbType.String, nmLocLat.ToString());
            objDB.AddInParameter(objCMD, "@nmLocLong", DbType.String, nmLocLong.ToString());
            objDB.AddInParameter(objCMD, "@vcEmpIds", DbType.String, vcEmpIds);
            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// Builds the same eleven parameters as GetEmployeesWithOutLatLong and calls the same
        /// procedure name, but runs it with ExecuteNonQuery. Any rows it returns are discarded, and
        /// only the procedure's effects on the database remain.
        /// </summary>
        public static void SaveEmployeesWithOutLatLong(Nullable<long> bigEmployeeId, Nullable<long> bigBranchId,
            string vcMode, string vcAddress, Nullable<double> nmEmpLat, Nullable<double> nmEmpLong,
                Nullable<long> bigLocalityId, string vcLocalityName, Nullable<double> nmLocLat, Nullable<double> nmLocLong, string vcEmpIds)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetEmployeeWithOutLatLong");
            objDB.AddInParameter(objCMD, "@bigEmployeeId", DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            objDB.AddInParameter(objCMD, "@vcMode", DbType.String, vcMode);
            objDB.AddInParameter(objCMD, "@vcAddress", DbType.String, vcAddress);
            objDB.AddInParameter(objCMD, "@nmEmpLat", DbType.String, nmEmpLat.ToString());
            objDB.AddInParameter(objCMD, "@nmEmpLong", DbType.String, nmEmpLong.ToString());
            objDB.AddInParameter(objCMD, "@bigLocalityId", DbType.String, bigLocalityId.ToString());
            objDB.AddInParameter(objCMD, "@vcLocalityName", DbType.String, vcLocalityName);
            objDB.AddInParameter(objCMD, "@nmLocLat", DbType.String, nmLocLat.ToString());
            objDB.AddInParameter(objCMD, "@nmLocLong", DbType.String, nmLocLong.ToString());
            objDB.AddInParameter(objCMD, "@vcEmpIds", DbType.String, vcEmpIds);
            objDB.ExecuteNonQuery(objCMD);
        }
        #endregion

        /// <summary>
        /// Returns only the first table of the login-details result. If the procedure returns no
        /// result set, Tables[0] throws, and any later tables are dropped.
        /// </summary>
        public static DataTable GetLoginDetails(string SessionId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetLoginUserDetails");
            objDB.AddInParameter(objCMD, "@SessionId", DbType.String, SessionId);
            DataSet ds = objDB.ExecuteDataSet(objCMD);
            return ds.Tables[0];
        }
        /// <summary>
        /// Sets a new password for the given user name and employee id; nothing is returned.
        /// </summary>
        public static void ChangePassword(string vcUserName, string vcPassword, long bigEmployeeId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_ChangePassword");
            objDB.AddInParameter(objCMD, "@vcUserName", DbType.String, vcUserName);
            objDB.AddInParameter(objCMD, "@vcPassword", DbType.String, vcPassword);
            objDB.AddInParameter(objCMD, "@bigEmployeeId", DbType.String, bigEmployeeId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Returns the procedure's result for a user name, password and IP address. The login time
        /// is taken here rather than in the database: the local clock is converted to UTC and then
        /// formatted with the current culture.
        /// </summary>
        public static DataSet GetAuthenticatedUser(string vcUserName, string vcPassword, string vcIPAddress)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_AuthenticateUsers");
            objDB.AddInParameter(objCMD, "@vcUserName", DbType.String, vcUserName);
            objDB.AddInParameter(objCMD, "@vcPassword", DbType.String, vcPassword);
            objDB.AddInParameter(objCMD, "@vcIPAddress", DbType.String, vcIPAddress);
            // @cOrganizationCode is always given a null value here; callers cannot pass one in.
            objDB.AddInParameter(objCMD, "@cOrganizationCode", DbType.String, null);
            objDB.AddInParameter(objCMD, "@dtLoginDateTime", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Takes the same shift window, date, trip mode and branch as GetShiftEmployees, minus the
        /// location filters, and returns the route procedure's result sets. TimeSpans format as
        /// "hh:mm:ss", and nulls become empty strings.
        /// </summary>
        public static DataSet GetRouteOptimization(Nullable<TimeSpan> dtShiftin, Nullable<TimeSpan> dtShiftout, DateTime dtShiftdate,
            string vcTripMode, Nullable<long> bigBranchId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetRouteOptimization4");
            objDB.AddInParameter(objCMD, "@dtShiftin", DbType.String, dtShiftin.ToString());
            objDB.AddInParameter(objCMD, "@dtShiftout", DbType.String, dtShiftout.ToString());
            objDB.AddInParameter(objCMD, "@dtShiftdate", DbType.String, dtShiftdate.ToString());
            objDB.AddInParameter(objCMD, "@vcTripMode", DbType.String, vcTripMode);
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }
        
        /// <summary>
        /// Returns route information for a route, a branch and the querying user. A null id is sent
        /// as an empty string.
        /// </summary>
        public static DataSet GetRouteDetails(Nullable<long> bigRouteId, Nullable<long> bigBranchId, Nullable<long> bigQueryingUser)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetRouteInfo");
                objDB.AddInParameter(objCMD, "@bigRouteId", DbType.String, bigRouteId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
                return objDB.ExecuteDataSet(objCMD);


            }
            catch
            {
                // The bare throw rethrows the caught exception unchanged, so callers see the
                // original exception, and the try block adds no handling.
                throw;
            }
        }

        /// <summary>
        /// Saves or updates one route's name, display name, description, vendor and branch in a
        /// single procedure call. A null bigRouteId is sent as an empty string.
        /// </summary>
        public static void SaveAndUpdateRouteDetails(Nullable<long> bigRouteId, string vcRouteName, string vcDisplayName,
            string vcDescription, Nullable<long> bigVendorId, Nullable<long> bigBranchId)
        {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveAndUpdateRouteInfo");
                objDB.AddInParameter(objCMD, "@bigRouteId", DbType.String, bigRouteId.ToString());
                objDB.AddInParameter(objCMD, "@vcRouteName", DbType.String, vcRouteName);
                objDB.AddInParameter(objCMD, "@vcDisplayName", DbType.String, vcDisplayName);
                objDB.AddInParameter(objCMD, "@vcDescription", DbType.String, vcDescription);
                objDB.AddInParameter(objCMD, "@bigVendorId", DbType.String, bigVendorId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
                objDB.ExecuteNonQuery(objCMD);

        }

        /// <summary>
        /// vcLocalityIds is one string, so any splitting into individual locality ids happens in
        /// the procedure.
        /// </summary>
        public static void SaveAndUpdateZoneDetails(string vcLocalityIds, Nullable<long> bigBranchId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveAndUpdateZoneInfo");
            objDB.AddInParameter(objCMD, "@vcLocalityIds", DbType.String, vcLocalityIds);
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Sends a vendor, a string of route ids and a mode to one procedure. Which vcMode values
        /// mean assign and which mean unassign is decided by the procedure, not by this method.
        /// </summary>
        public static void AssignAndUnAssignRoutes(long bigVendorId, string vcRouteIDs, string vcMode, Nullable<long> bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_AssignAndUnassignRoutes");
                objDB.AddInParameter(objCMD, "@bigVendorId", DbType.String, bigVendorId.ToString());
                objDB.AddInParameter(objCMD, "@vcRouteIDs", DbType.String, vcRouteIDs);
                objDB.AddInParameter(objCMD, "@vcMode", DbType.String, vcMode);
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Returns the route assignment result sets for one vendor, optionally narrowed by branch.
        /// A null branch is sent as "".
        /// </summary>
        public static DataSet GetRouteAssignments(long bigVendorId, Nullable<long> bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetRouteAssignments");
                objDB.AddInParameter(objCMD, "@bigVendorId", DbType.String, bigVendorId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Unlike CheckEmpDuplicates, this reads every row, and each row overwrites result, so the
        /// last row decides. Rows "0" then "1" give true, rows "1" then "0" give false, and no rows
        /// leave the default true.
        /// </summary>
        public static Boolean CheckDuplicateRouteInfo(Nullable<long> bigRouteId, string vcRouteName, Nullable<long> bigBranchId)
        {
            bool result = true;
            objCMD = objDB.GetStoredProcCommand("weldera_sp_CheckRouteInfo");
            objDB.AddInParameter(objCMD, "@bigRouteId", DbType.String, bigRouteId.ToString());
            objDB.AddInParameter(objCMD, "@vcRouteName", DbType.String, vcRouteName);
            objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());

            // The Enterprise Library reader is unwrapped to its inner SqlDataReader. Both casts
            // hold only when ExecuteReader returns a DataReaderWrapper around a SQL Server reader;
            // otherwise they throw InvalidCastException.
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            while (sqlReader.Read())
            {
                if (sqlReader["Result"].ToString().Equals("0"))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            // The reader is closed after the loop has consumed all rows, which releases the shared
            // sqlReader field's reader before returning.
            sqlReader.Close();
            return result;
        }

        #region vehicle assignment
        /// <summary>
        /// Returns the vehicle assignment result sets for one vendor and branch, in the same way
        /// GetRouteAssignments does for routes.
        /// </summary>
        public static DataSet GetVehicleAssignments(long bigVendorId, Nullable<long> bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetVehicleAssignments");
                objDB.AddInParameter(objCMD, "@bigVendorId", DbType.String, bigVendorId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes one vehicle by id; any exception from building or running the command is caught
        /// and thrown again.
        /// </summary>
        public static void DeleteVehicle(long bigVehicleId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_DeleteVehicle");
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
                // This uses ExecuteReader rather than ExecuteNonQuery. The returned reader is
                // closed at once without being read.
                objDB.ExecuteReader(objCMD).Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Mirrors AssignAndUnAssignRoutes for vehicles. It sends the vendor, a single string of
        /// vehicle ids, the mode and the branch, and the procedure interprets the mode and splits
        /// the ids.
        /// </summary>
        public static void AssignAndUnAssignVehicles(long bigVendorId, string vcVehicleIDs, string vcMode, Nullable<long> bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_AssignAndUnassignVehicles");
                objDB.AddInParameter(objCMD, "@bigVendorId", DbType.String, bigVendorId.ToString());
                objDB.AddInParameter(objCMD, "@vcVehicleIDs", DbType.String, vcVehicleIDs);
                objDB.AddInParameter(objCMD, "@vcMode", DbType.String, vcMode);
                objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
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
