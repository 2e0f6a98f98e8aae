/*
 * Wraps a set of SQL Server stored procedures behind static methods of the partial
 * ConfigurationFacade class, covering key assignment, templates, login records, fleet vehicles and
 * users, route schedules, fleet saving, vehicle lookups and an employee bulk import. Every method
 * except LoadLoginDetails and BulkLoad stores a new stored-procedure command in the shared objCMD
 * field, adds parameters through the shared objDB object, and executes it. Reads return a DataSet
 * or DataTable, or fill an out or ref parameter, and writes return nothing. Most values, whatever
 * their C# type, are declared as DbType.String, so numbers, flags and dates reach the provider
 * either as text built here or as objects for it to convert. Several procedures serve more than
 * one method, and those methods differ only in which parameters and flag values they send.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.SqlClient;
using System.Data.Common;
using System.Globalization;

namespace BusinessFacade
    {
        public partial class ConfigurationFacade
        {
             /// <summary>
             /// ChkDuplicateUserName
             /// </summary>
             /// <param name="BigIntIbuttonId"></param>
             /// <param name="vcUserName"></param>
             /// <param name="IntFlag"></param>

            public static DataSet ChkDuplicateUserName(string BigIntIbuttonId, string vcUserName, int IntFlag)
            {
                // Runs the same rvlf_sp_AssignKeys procedure as AssignKeySettings, but sends only
                // the user name and flag, and returns whatever result sets the procedure produces
                // for that flag.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignKeys");
                objDB.AddInParameter(objCMD, "@vcUserName", DbType.String, vcUserName);
                // IntFlag is sent as its decimal text under DbType.String, so a flag of 1 is sent
                // as "1"; how each flag value is handled is decided on the server.
                objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }

            /// <summary>
            /// AssignKeySettings
            /// </summary>
            /// <param name="BigIntIbuttonId"></param>
            /// <param name="vcUserName"></param>
            /// <param name="IntFlag"></param>

            public static void AssignKeySettings(string BigIntIbuttonId, string vcUserName, int IntFlag)
            {
                // Uses the same rvlf_sp_AssignKeys procedure as ChkDuplicateUserName but adds the
                // key id, so this call carries all three parameters; nothing is returned, and a
                // failed execution surfaces as an exception from ExecuteNonQuery.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignKeys");
                objDB.AddInParameter(objCMD, "@BigIntIbuttonId", DbType.String, BigIntIbuttonId);
                objDB.AddInParameter(objCMD, "@vcUserName", DbType.String, vcUserName);
                objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }

            /// <summary>
            /// SaveTemplate
            /// </summary>
            /// <param name="TemplateName"></param>
            /// <param name="Template"></param>
            /// <param name="IntFlag"></param>
            /// <param name="TemplateId"></param>

            public static void SaveTemplate(string TemplateName, string Template, int IntFlag, int TemplateId)
            {
                try
                {
                    // This is one of four methods that share rvlf_sp_InsertSelectTemplate; this
                    // one sends all four parameters and discards the row count, while the
                    // GetTemplate overloads and ChkDuplicateTemplnameName send subsets.
                    objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertSelectTemplate");
                    objDB.AddInParameter(objCMD, "@vcTemplateName", DbType.String, TemplateName);
                    objDB.AddInParameter(objCMD, "@vcTemplate", DbType.String, Template);
                    objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
                    // Every call sends @IntReleaseTemplateId, and a value of 0 is sent as the text
                    // "0"; no branch omits it.
                    objDB.AddInParameter(objCMD, "@IntReleaseTemplateId", DbType.String, TemplateId.ToString());
                    objDB.ExecuteNonQuery(objCMD);

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            public static DataSet GetTemplate(int IntFlag)
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertSelectTemplate");
                objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
                return objDB.ExecuteDataSet(objCMD);

            }

            /// <summary>
            /// The template id comes first and the flag second, and both are int, so swapped
            /// arguments still compile; for example, GetTemplate(3, 7) sends id "3" and flag "7".
            /// </summary>
            public static DataSet GetTemplate(int TemplateId, int IntFlag)
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertSelectTemplate");
                objDB.AddInParameter(objCMD, "@IntReleaseTemplateId", DbType.String, TemplateId.ToString());
                objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
                return objDB.ExecuteDataSet(objCMD);

            }

            /// <summary>
            /// Sends the name and a flag through the template procedure and returns the result sets
            /// unchanged; the method makes no decision, so any check of the returned rows happens
            /// in the caller.
            /// </summary>
            public static DataSet ChkDuplicateTemplnameName(string TemplateName, int IntFlag)
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertSelectTemplate");
                objDB.AddInParameter(objCMD, "@vcTemplateName", DbType.String, TemplateName);
                objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }

            public static void LoadLoginDetails(string UserID, ref DataTable dtUserLoginDetails)
            {
                Database _database = new SqlDatabase(sqlConnection);
                DbCommand objCmdLoginDetails = _database.GetStoredProcCommand("rvlf_sp_GetLoginUserDetails");
                _database.AddInParameter(objCmdLoginDetails, "@SessionId", DbType.String, UserID);
                DataSet dsUserLoginDetails = _database.ExecuteDataSet(objCmdLoginDetails);
                // Only the first result table is handed back through the ref parameter, replacing
                // whatever table the caller passed in; if the procedure returns no result set,
                // Tables[0] throws IndexOutOfRangeException.
                dtUserLoginDetails = dsUserLoginDetails.Tables[0];
            }

            public static void LoadUaAssignedFleetVehicle(Int32 BitType, Int32 RouteId, DateTime startDate, DateTime endDate, long OrganizationID, long UserId, out System.Data.DataSet dsFleetVehicles)
            {
                // Fills the out DataSet from rvlf_sp_Route_GetUnassignedVehiclesDrivers, and every
                // argument, including the int flag and the long ids, is converted to text before
                // it is added.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_Route_GetUnassignedVehiclesDrivers");

                // BitType is sent as decimal text, so passing 1 sends "1"; any other int is sent
                // unchanged and left for the procedure to interpret.
                objDB.AddInParameter(objCMD, "@bitType", System.Data.DbType.String, BitType.ToString());
                objDB.AddInParameter(objCMD, "@bigRouteId", System.Data.DbType.String, RouteId.ToString());
                // The dates are sent as text in the culture-independent sortable format, not as
                // DateTime values, so the same date always produces the same text.
                objDB.AddInParameter(objCMD, "@dtFromDateTime", System.Data.DbType.String, startDate.ToString("s", CultureInfo.InvariantCulture));
                // Nothing here checks that endDate falls after startDate, so an inverted range
                // reaches the procedure as given.
                objDB.AddInParameter(objCMD, "@dtToDateTime", System.Data.DbType.String, endDate.ToString("s", CultureInfo.InvariantCulture));
                objDB.AddInParameter(objCMD, "@bigOrganizationId", System.Data.DbType.String, OrganizationID.ToString());
                // UserId fills @bigQueryingUser, the same parameter name that GetAssignedRoute
                // fills from its string UserId.
                objDB.AddInParameter(objCMD, "@bigQueryingUser", System.Data.DbType.String, UserId.ToString());
                dsFleetVehicles = objDB.ExecuteDataSet(objCMD);

            }

          public static void GetAllFleets(out System.Data.DataSet dsTitle)
            {
                // Runs rvlf_sp_GetAllTitles with no parameters and hands the full DataSet back
                // through dsTitle.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllTitles");
                dsTitle = objDB.ExecuteDataSet(objCMD);
            }

            //purpose: To Log Off the user in case of loging error
            public static void ErrorPageLogOut(string LoginId)
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_LogOffUser");
                // LoginId is already a string, so ToString returns it unchanged; a null LoginId
                // throws NullReferenceException here, before the procedure is called.
                objDB.AddInParameter(objCMD, "@bigLoginID", System.Data.DbType.String, LoginId.ToString());
                // The log-off moment is the current UTC time, taken when the command is built; it
                // is passed as a DateTime object under DbType.String, so the provider chooses its
                // text form rather than the fixed "s" format used in LoadUaAssignedFleetVehicle.
                objDB.AddInParameter(objCMD, "@dtLogOffDateTime", System.Data.DbType.String, DateTime.Now.ToUniversalTime());
                objDB.ExecuteNonQuery(objCMD);
            }

            public static DataSet LoadVehicleList(string FleetID, string OrganizationID)
            {
                // Both ids arrive as strings and are passed without parsing, so only the server
                // checks their format.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetRouteVehicles");
                objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, FleetID);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationID);
                return objDB.ExecuteDataSet(objCMD);
            }

            public static void AssignRouteVehicles(string RouteId, string startDate, string endDate, string ScheduleType, string OrganizationID, string FleetID, string UserID, string vehiclesToBeAssigned)
            {
                // Shares rvlf_sp_AssignRouteVehicles with AssignRouteVehicle; this variant takes
                // the period as strings the caller has already formatted and never sends
                // @vcFromDate or @vcToDate.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignRouteVehicles");
                objDB.AddInParameter(objCMD, "@bigRouteID", System.Data.DbType.String, RouteId);
                objDB.AddInParameter(objCMD, "@dtFromDate", System.Data.DbType.String, startDate);
                objDB.AddInParameter(objCMD, "@dtToDate", System.Data.DbType.String, endDate);
                objDB.AddInParameter(objCMD, "@ScheduleType", System.Data.DbType.String, ScheduleType);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationID);
                objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, FleetID);
                objDB.AddInParameter(objCMD, "@bigAssignedBy", System.Data.DbType.String, UserID);
                // The assignment timestamp is created here in UTC at call time and is not supplied
                // by the caller.
                objDB.AddInParameter(objCMD, "@dtAssignedDate", System.Data.DbType.String, DateTime.Now.ToUniversalTime());
                // The vehicle list is one string passed unchanged; the procedure defines how it is
                // split into ids, so callers must build it in the format the procedure expects.
                objDB.AddInParameter(objCMD, "@vcVehicleIDs", System.Data.DbType.String, vehiclesToBeAssigned);
                objDB.ExecuteNonQuery(objCMD);
            }

            public static void UnAssignedVehicle(string FleetId, string OrganizationID, string vehiclesToBeUnassigned)
            {
                // Removes the listed vehicles from a fleet in a single procedure call; unlike
                // AssignVehicles, it sends no acting user and no timestamp.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UnAssignFleetVehicle");
                objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, FleetId);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationID);
                objDB.AddInParameter(objCMD, "@vcVehicleIDs", System.Data.DbType.String, vehiclesToBeUnassigned);
                objDB.ExecuteNonQuery(objCMD);
            }

            public static DataSet GetFleetVehicles(string FleetId, string OrganizationId, string isAssigned)
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFleetVehicles");
                objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, FleetId);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationId);
                // isAssigned is a string here, while GetFleetUsers takes a bool for the same-named
                // parameter, so callers supply its text form directly.
                objDB.AddInParameter(objCMD, "@bitIsAssigned", System.Data.DbType.String, isAssigned);
                return objDB.ExecuteDataSet(objCMD);
            }

            public static void AssignVehicles(string FleetId, string UserID, string OrganizationID, string vehiclesToBeAssigned)
            {
                // Adds vehicles to a fleet, the counterpart of UnAssignedVehicle, with the acting
                // user in @bigAssignedBy and the current UTC time as the assignment date.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignVehicles");
                objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, FleetId);
                objDB.AddInParameter(objCMD, "@bigAssignedBy", System.Data.DbType.String, UserID);
                objDB.AddInParameter(objCMD, "@dtAssignedDate", System.Data.DbType.String, DateTime.Now.ToUniversalTime());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationID);
                objDB.AddInParameter(objCMD, "@vcVehicleIDs", System.Data.DbType.String, vehiclesToBeAssigned);
                objDB.ExecuteNonQuery(objCMD);
            }


            public static DataSet GetFleetUsers(string FleetID, string OrganizationID, bool isAssigned, int UserId)
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFleetUsers");
                objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, FleetID);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationID);
                // The bool and the int are added as objects under DbType.String, which leaves
                // their text form to the provider.
                objDB.AddInParameter(objCMD, "@bitIsAssigned", System.Data.DbType.String, isAssigned);
                objDB.AddInParameter(objCMD, "@intUserid", System.Data.DbType.String, UserId);
                return objDB.ExecuteDataSet(objCMD);
            }

            public static void AssignUsers(string FleetID, string AssignedBy, string OrganizationID, string UserId)
            {
                // Adds users to a fleet; the UserId argument fills @vcUserIDs, the same list
                // parameter that UnAssignFleetUser sends.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignUsers");
                objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, FleetID);
                objDB.AddInParameter(objCMD, "@bigAssignedBy", System.Data.DbType.String, AssignedBy);
                objDB.AddInParameter(objCMD, "@dtAssignedDate", System.Data.DbType.String, DateTime.Now.ToUniversalTime());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationID);
                objDB.AddInParameter(objCMD, "@vcUserIDs", System.Data.DbType.String, UserId);
                objDB.ExecuteNonQuery(objCMD);
            }

            public static void UnAssignFleetUser(string FleetID, string UserId)
            {
                // Sends only the fleet and the user list, with no organization id, unlike
                // AssignUsers.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UnAssignFleetUser");
                objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, FleetID);
                objDB.AddInParameter(objCMD, "@vcUserIDs", System.Data.DbType.String, UserId);
                objDB.ExecuteNonQuery(objCMD);
            }

            public static void SelectAllFleets(Int32 FleetId,Int16? OrganizationId,Boolean IsTalmelinAdmin,Int32? UserId,Int32 UserGroupId,out System.Data.DataSet dsFleets)
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_SelectAllFleets");
                objDB.AddInParameter(objCMD, "@FleetID", System.Data.DbType.String, FleetId);
                // OrganizationId is a nullable short passed as an object, so when it has no value
                // the object added is null.
                objDB.AddInParameter(objCMD, "@bigOrganizationId", System.Data.DbType.String, OrganizationId);
               

                // The user filter is sent only when all three conditions hold: IsTalmelinAdmin is
                // false, UserId has a value, and UserGroupId is not 35. For example, false, 12 and
                // 7 send 12, while false, 12 and 35 send DBNull, as does any call with
                // IsTalmelinAdmin true or UserId null. Comparing the text of UserGroupId with "35"
                // gives the same result as comparing the number.
                if ((!IsTalmelinAdmin) && UserId.HasValue && (UserGroupId.ToString() != "35"))
                    objDB.AddInParameter(objCMD, "@bigUserId", System.Data.DbType.String, UserId);
                else
                    objDB.AddInParameter(objCMD, "@bigUserId", System.Data.DbType.String, DBNull.Value);

               

                dsFleets = objDB.ExecuteDataSet(objCMD);
            }

            public static void AssignRouteForVehiclesDrivers(string RouteId, DateTime startDate, DateTime endDate, string VehicleIDs, string DriverIDs, string UserId, string Freq, string weekday, string monthday)
            {
                // Writes one route assignment for vehicles and drivers together; the frequency,
                // weekday and month-day strings pass through unchanged, and the start and end
                // DateTime values go as objects under DbType.String.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignRoute_Vehicles_Drivers");
                objDB.AddInParameter(objCMD, "@bigRouteId", System.Data.DbType.String, RouteId);
                objDB.AddInParameter(objCMD, "@dtFromDateTime", System.Data.DbType.String, startDate);
                objDB.AddInParameter(objCMD, "@dtToDateTime", System.Data.DbType.String, endDate);
                objDB.AddInParameter(objCMD, "@vcVehicleIDs", System.Data.DbType.String, VehicleIDs);
                objDB.AddInParameter(objCMD, "@vcDriverIDs", System.Data.DbType.String, DriverIDs);
                objDB.AddInParameter(objCMD, "@bigAssignedBy", System.Data.DbType.String, UserId);
                objDB.AddInParameter(objCMD, "@Frequency", System.Data.DbType.String, Freq);
                objDB.AddInParameter(objCMD, "@WeekDays", System.Data.DbType.String, weekday);
                objDB.AddInParameter(objCMD, "@DayOfMonth", System.Data.DbType.String, monthday);
                // This parameter is added last, but SqlClient binds stored-procedure parameters by
                // name, so the order in which they are added does not matter.
                objDB.AddInParameter(objCMD, "@dtAssignedDate", System.Data.DbType.String, DateTime.Now.ToUniversalTime());
                objDB.ExecuteNonQuery(objCMD);
            }

            public static DataTable GetAssignedRoute(string Scheduleid, string UserId, bool Operation)
            {
                // Operation is declared as DbType.Boolean rather than as a string like the other
                // two values, and the result comes back as a DataTable from ExecuteDataTable.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignRoute");
                objDB.AddInParameter(objCMD, "@Scheduleid", System.Data.DbType.String, Scheduleid);
                objDB.AddInParameter(objCMD, "@bigQueryingUser", System.Data.DbType.String, UserId);
                objDB.AddInParameter(objCMD, "@Operation", System.Data.DbType.Boolean, Operation);
                return objDB.ExecuteDataTable(objCMD);
            }

            public static DataTable CheckVehicleEngagged(string RouteId, DateTime startDate, DateTime endDate, string VehicleIDs, string UserId, string Freq, string weekday, string monthday)
            {
                // Takes the same route, period, vehicle, user and schedule arguments as
                // AssignRouteForVehiclesDrivers, minus the drivers and the assignment timestamp,
                // and returns the procedure's table instead of running a write.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_checkEnggedVehicle");
                objDB.AddInParameter(objCMD, "@bigRouteId", System.Data.DbType.String, RouteId);
                objDB.AddInParameter(objCMD, "@dtFromDateTime", System.Data.DbType.String, startDate);
                objDB.AddInParameter(objCMD, "@dtToDateTime", System.Data.DbType.String, endDate);
                objDB.AddInParameter(objCMD, "@vcVehicleIDs", System.Data.DbType.String, VehicleIDs);
                objDB.AddInParameter(objCMD, "@bigAssignedBy", System.Data.DbType.String, UserId);
                objDB.AddInParameter(objCMD, "@Frequency", System.Data.DbType.String, Freq);
                objDB.AddInParameter(objCMD, "@WeekDays", System.Data.DbType.String, weekday);
                objDB.AddInParameter(objCMD, "@DayOfMonth", System.Data.DbType.String, monthday);
                return objDB.ExecuteDataTable(objCMD);
            }

            /// <summary>
            /// AssignRouteVehicle
            /// </summary>
            /// <param name="RouteID"></param>
            /// <param name="startDate"></param>
            /// <param name="endDate"></param>
            /// <param name="ScheduleType"></param>
            /// <param name="OrganizationID"></param>
            /// <param name="FleetID"></param>
            /// <param name="UserId"></param>
            /// <param name="vcFromDate"></param>
            /// <param name="vcToDate"></param>
            /// <param name="vehiclesToBeAssigned"></param>
            public static void AssignRouteVehicle(string RouteID, DateTime startDate, DateTime endDate, string ScheduleType, string OrganizationID, string FleetID, string UserId, string vcFromDate, string vcToDate, string vehiclesToBeAssigned)
            {
                // Uses the same procedure as AssignRouteVehicles, but receives the period both as
                // DateTime values and as optional text dates.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignRouteVehicles");
                objDB.AddInParameter(objCMD, "@bigRouteID", System.Data.DbType.String, RouteID);
                objDB.AddInParameter(objCMD, "@dtFromDate", System.Data.DbType.String, startDate);
                objDB.AddInParameter(objCMD, "@dtToDate", System.Data.DbType.String, endDate);
                objDB.AddInParameter(objCMD, "@ScheduleType", System.Data.DbType.String, ScheduleType);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationID);
                objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, FleetID);
                objDB.AddInParameter(objCMD, "@bigAssignedBy", System.Data.DbType.String, UserId);
                objDB.AddInParameter(objCMD, "@dtAssignedDate", System.Data.DbType.String, DateTime.Now.ToUniversalTime());
                
                // An empty string leaves @vcFromDate out of the call entirely; null is not equal
                // to string.Empty, so a null argument is still added, with a null value.
                if (vcFromDate != string.Empty)
                    objDB.AddInParameter(objCMD, "@vcFromDate", System.Data.DbType.String, vcFromDate);


                // The end date follows the same rule: "" omits @vcToDate, and any other value,
                // including null, is added.
                if (vcToDate != string.Empty)
                    objDB.AddInParameter(objCMD, "@vcToDate", System.Data.DbType.String, vcToDate);

                objDB.AddInParameter(objCMD, "@vcVehicleIDs", System.Data.DbType.String, vehiclesToBeAssigned);
                objDB.ExecuteNonQuery(objCMD);
            }

            public static void GetVehiclesInformation(int SensorID, short OrganizationID, short UserId, out System.Data.DataSet dsSensor)
            {
                // The SensorID argument fills @VehicleID; this method sends no fleet id, while
                // GetVehiclesInfo calls the same procedure and adds @bigFleetId.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclesInfo");
                objDB.AddInParameter(objCMD, "@VehicleID", System.Data.DbType.String, SensorID);
                objDB.AddInParameter(objCMD, "@bigOrganizationId", System.Data.DbType.String, OrganizationID);
                objDB.AddInParameter(objCMD, "@bigUserId", System.Data.DbType.String, UserId);
                dsSensor = objDB.ExecuteDataSet(objCMD);        
            }

            public static void BulkLoad(DataTable empdetails)
            {
                try
                {
                    // Copies an in-memory table straight into rvlfEmployee with SqlBulkCopy over
                    // the connection from GetConnection, without going through a stored procedure.
                    SqlBulkCopy bulkcopy = new SqlBulkCopy(GetConnection());
                    // Columns are mapped by ordinal: source column i goes to destination column i
                    // + 1 for i from 0 to 25, so source 3 lands in destination 4 and source 25 in
                    // destination 26, and destination column 0 receives no source value.
                    bulkcopy.ColumnMappings.Add(0, 1);
                    bulkcopy.ColumnMappings.Add(1, 2);
                    bulkcopy.ColumnMappings.Add(2, 3);
                    bulkcopy.ColumnMappings.Add(3, 4);
                    bulkcopy.ColumnMappings.Add(4, 5);
                    bulkcopy.ColumnMappings.Add(5, 6);
                    bulkcopy.ColumnMappings.Add(6, 7);
                    bulkcopy.ColumnMappings.Add(7, 8);
                    bulkcopy.ColumnMappings.Add(8, 9);
                    bulkcopy.ColumnMappings.Add(9, 10);
                    bulkcopy.ColumnMappings.Add(10, 11);
                    bulkcopy.ColumnMappings.Add(11, 12);
                    bulkcopy.ColumnMappings.Add(12, 13);
                    bulkcopy.ColumnMappings.Add(13, 14);
                    bulkcopy.ColumnMappings.Add(14, 15);
                    bulkcopy.ColumnMappings.Add(15, 16);
                    bulkcopy.ColumnMappings.Add(16, 17);
                    bulkcopy.ColumnMappings.Add(17, 18);
                    bulkcopy.ColumnMappings.Add(18, 19);
                    bulkcopy.ColumnMappings.Add(19, 20);
                    bulkcopy.ColumnMappings.Add(20, 21);
                    bulkcopy.ColumnMappings.Add(21, 22);
                    bulkcopy.ColumnMappings.Add(22, 23);
                    bulkcopy.ColumnMappings.Add(23, 24);
                    bulkcopy.ColumnMappings.Add(24, 25);
                    bulkcopy.ColumnMappings.Add(25, 26);
                    // Here the pattern jumps: source 26 goes to destination 29 and source 27 to
                    // destination 30, so destination columns 27 and 28 get no values, and the
                    // source table needs at least 28 columns in this order.
                    bulkcopy.ColumnMappings.Add(26, 29);
                    bulkcopy.ColumnMappings.Add(27, 30);

                    bulkcopy.DestinationTableName = "rvlfEmployee";
                    // WriteToServer sends every row of empdetails, and with the default BatchSize
                    // of 0 the rows go in a single batch.
                    bulkcopy.WriteToServer(empdetails);
                    bulkcopy.Close();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// SaveFleet
            /// </summary>
            /// <param name="fleetID"></param>
            /// <param name="fleetName"></param>
            /// <param name="description"></param>
            /// <param name="isNotify"></param>
            /// <param name="isWarning"></param>
            /// <param name="isCritical"></param>
            /// <param name="organizationID"></param>
            /// <param name="processedBy"></param>
            /// <param name="processedDate"></param>
            /// <param name="notificationList"></param>
            /// <param name="powerplantRating"></param>
            /// <param name="ratingOfHVR"></param>
            /// <param name="controllerType"></param>
            public static void SaveFleet(long? fleetID, string fleetName, string description, bool isNotify, bool isWarning, bool isCritical, long organizationID, long processedBy, DateTime processedDate, DataTable notificationList, string powerplantRating, string ratingOfHVR, Int16 controllerType)
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateFleet");
                //create a table compactable for xml string
                notificationList.TableName = "Notification";
                // WriteXml names each row element after the table, so renaming the caller's table
                // to "Notification" makes every row a Notification element; the new name stays on
                // the caller's DataTable after the method returns.
                string notifications;
                using (System.IO.StringWriter sw = new System.IO.StringWriter())
                {
                    // Only the data is written, with no inline schema, and the StringWriter's text
                    // becomes the value of @tblNotificationsList.
                    notificationList.WriteXml(sw);
                    notifications = sw.ToString();
                }

                // A null fleetID leaves @bigFleetID out; any value, such as 42, is sent as "42".
                if (fleetID != null)
                    objDB.AddInParameter(objCMD, "@bigFleetID", System.Data.DbType.String, fleetID.ToString());//for insert fleet id null
                objDB.AddInParameter(objCMD, "@vcFleetName", System.Data.DbType.String, fleetName);//fleet name
                objDB.AddInParameter(objCMD, "@bigOrganizationId", System.Data.DbType.String, organizationID.ToString());//organizationId
                objDB.AddInParameter(objCMD, "@vcDescription", System.Data.DbType.String, description);//fleet description
                objDB.AddInParameter(objCMD, "@intTimeZone", System.Data.DbType.String, "1");//Time zone
                // The flags are converted with bool.ToString, so true is sent as "True" and false
                // as "False".
                objDB.AddInParameter(objCMD, "@bitNotify", System.Data.DbType.String, isNotify.ToString());//isNotify
                objDB.AddInParameter(objCMD, "@bitWarning", System.Data.DbType.String, isWarning.ToString());//isWarning
                objDB.AddInParameter(objCMD, "@bitCritical", System.Data.DbType.String, isCritical.ToString());//isCritical
                objDB.AddInParameter(objCMD, "@bigProcessedBy", System.Data.DbType.String, processedBy.ToString());//processedBy
                // processedDate.ToString() uses the current thread culture's default pattern, so
                // the text sent depends on the process's culture settings, unlike the "s" format
                // used in LoadUaAssignedFleetVehicle.
                objDB.AddInParameter(objCMD, "@dtProcessedDateTime", System.Data.DbType.String, processedDate.ToString());//processedTime
                // This is the only parameter typed as Xml in the file, and it carries the string
                // built above.
                objDB.AddInParameter(objCMD, "@tblNotificationsList", System.Data.DbType.Xml, notifications);//notifications list
                // Calling ToString on a string returns it unchanged, so a null powerplantRating or
                // ratingOfHVR throws NullReferenceException before the command runs.
                objDB.AddInParameter(objCMD, "@vcPowerplantRating", System.Data.DbType.String, powerplantRating.ToString());//power plant rating
                objDB.AddInParameter(objCMD, "@vcRatingOfHVREquip", System.Data.DbType.String, ratingOfHVR.ToString());//rating of HVR equipment
                objDB.AddInParameter(objCMD, "@tintControllerType", System.Data.DbType.String, controllerType.ToString());//controller type
                objDB.ExecuteNonQuery(objCMD);
            }

            /// <summary>
            /// GetUserGroups
            /// </summary>
            /// <param name="bigOrganizationId"></param>
            /// <returns></returns>
            public static DataSet GetUserGroups(string bigOrganizationId)
            {
                // The organization id is passed exactly as given, and the whole DataSet of groups
                // goes back to the caller.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllUserGroups");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", System.Data.DbType.String, bigOrganizationId);//org id
                return objDB.ExecuteDataSet(objCMD);
            }


            /// <summary>
            /// GetOrganizations
            /// </summary>
            /// <returns></returns>
            public static DataSet GetOrganizations()
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationList");
                return objDB.ExecuteDataSet(objCMD);
            }

            public static void SaveUserLoginDetails(string SessionId, string Type, string OrgId)
            {
                // Type.ToString returns the same string, so a null Type throws
                // NullReferenceException; SessionId and OrgId are passed as they are.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUserLoginDetails");
                objDB.AddInParameter(objCMD, "@SessionId", System.Data.DbType.String, SessionId);
                objDB.AddInParameter(objCMD, "@Type", System.Data.DbType.String, Type.ToString());
                objDB.AddInParameter(objCMD, "@OrgId", System.Data.DbType.String, OrgId);
                objDB.ExecuteNonQuery(objCMD);
            }

            public static DataTable GetPartnerInformation(string bigPartnerId, bool bitType, bool bitAll)
            {
                // Both flags are typed DbType.Boolean, and only the first result table is
                // returned; Tables[0] throws IndexOutOfRangeException when the procedure produces
                // no result set.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetPartnerDetails");
                objDB.AddInParameter(objCMD, "@bigPartnerId", System.Data.DbType.String, bigPartnerId);
                objDB.AddInParameter(objCMD, "@bitType", System.Data.DbType.Boolean, bitType);
                objDB.AddInParameter(objCMD, "@bitAll", System.Data.DbType.Boolean, bitAll);

                DataSet ds = objDB.ExecuteDataSet(objCMD);
                return ds.Tables[0];
            }

            public static DataSet GetVehiclesInfo(string VehicleID, string bigOrganizationId, string bigUserId, string bigFleetId)
            {
                // Calls the same rvlf_sp_GetVehiclesInfo as GetVehiclesInformation, but takes
                // string arguments and adds @bigFleetId.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclesInfo");
                objDB.AddInParameter(objCMD, "@VehicleID", System.Data.DbType.String, VehicleID);
                objDB.AddInParameter(objCMD, "@bigOrganizationId", System.Data.DbType.String, bigOrganizationId);
                objDB.AddInParameter(objCMD, "@bigUserId", System.Data.DbType.String, bigUserId);
                objDB.AddInParameter(objCMD, "@bigFleetId", System.Data.DbType.String, bigFleetId);
                return objDB.ExecuteDataSet(objCMD); 
            }

            public static DataSet GetUploadedVehicleDocs(Nullable<long> VehicleId)
            {
                // The nullable vehicle id is added as an object, and the whole DataSet of
                // documents is returned.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUploadedVehiclesDocs");
                objDB.AddInParameter(objCMD, "@bigVehicleID", System.Data.DbType.String, VehicleId);
                return objDB.ExecuteDataSet(objCMD);
            }

        }
    }
