/*
 * Exposes the fleet maintenance stored procedures as static methods that return DataSets or
 * nothing. The areas covered are services, service categories, plans, vehicle plan assignments,
 * service history, adhoc and manual entries, notification users, and work orders with their
 * approval and closing steps. Each data method gets a fresh stored procedure command from the
 * shared Enterprise Library Database, keeps it in the per-thread objCMD field, adds named input
 * parameters and runs it, all within one call. Optional filters are left off the command when null
 * or equal to a sentinel such as 0. Row collections travel as XML, made by renaming the caller's
 * DataTable and writing it with WriteXml. A separate group of methods opens its own SqlConnection
 * from the same decrypted setting and builds SqlCommand objects from a Hashtable.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.IO;

namespace BusinessFacade
{
    /// <summary>
    /// Static facade over the fleet maintenance stored procedures. Every data method builds its
    /// command in the per-thread static fields below, so one call's parameters must all be added before
    /// that command is executed.
    /// </summary>
    public class FleetMaintenanceFacade
    {
        /// <summary>
        /// Holds the decrypted connection string. The static constructor fills it once and every
        /// thread shares it. GetString does not read this field; it decrypts the setting again on
        /// each call.
        /// </summary>
        public static string sqlConnection;
        /// <summary>
        /// The single SqlDatabase instance that every stored procedure method goes through. It is
        /// created from sqlConnection once and shared across threads, while the commands it hands
        /// out are kept per thread in objCMD.
        /// </summary>
        public static Database objDB;
        /// <summary>
        /// With ThreadStatic, each thread sees its own objCMD, which starts as null on every new
        /// thread. Each data method overwrites it with a new command at its start, so a later call
        /// on the same thread replaces the earlier command instead of adding parameters to it.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        /// <summary>
        /// A per-thread reader. Only CheckDuplicates assigns it, and that method closes it before
        /// returning.
        /// </summary>
        [ThreadStatic]
        public static SqlDataReader sqlReader;

        /// <summary>
        /// Runs once, before the first use of any member. It reads the "Constring" app setting,
        /// decrypts it and builds objDB. If the setting is absent, ToString on null throws, the
        /// type initializer fails, and every later use of this class raises
        /// TypeInitializationException.
        /// </summary>
        static FleetMaintenanceFacade()
        {
            sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
            objDB = new SqlDatabase(sqlConnection);
        }

        public FleetMaintenanceFacade()
        {
            // Applies to whatever command the static field holds when an instance is created, if
            // any. The static methods do not depend on it, because GetStoredProcCommand already
            // returns stored procedure commands.
            if (objCMD != null)
                objCMD.CommandType = CommandType.StoredProcedure;
        }

        /// <summary>
        /// Saves maintenance service details
        /// </summary>
        /// <param name="type">A-Add, E-Edit, D-Delete</param>
        public static void SaveMaintenanceService(char type, long? serviceId, string serviceName, string serviceDescription, Int64 organizationId, Int64 userId, DataTable notificationList)
        {
            try
            {
                // Gets a new stored procedure command for this call. Every AddInParameter below
                // attaches to this command, and all of them must be in place before the execution
                // at the end of the method.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveMaintenanceService");

                // Renaming the table sets the element name WriteXml uses for each row, so every
                // row becomes a Notification element. The new name stays on the caller's table
                // after the call. The table is serialized before the type is checked, so it must
                // be non-null even for 'D'.
                notificationList.TableName = "Notification";
                string NotificationDetails;
                // The StringWriter collects the XML in memory. Its text is copied out before the
                // writer is disposed at the end of the using block.
                using (StringWriter sw = new StringWriter())
                {
                    notificationList.WriteXml(sw);
                    NotificationDetails = sw.ToString();
                }

                // The type goes as its single character as text, for example 'E' becomes "E".
                objDB.AddInParameter(objCMD, "@chrType", DbType.String, type.ToString());

                // The id is added only when it has a value. An add with a null id sends no
                // @bigServiceId, while an id of 12 goes as the text "12".
                if (serviceId != null)
                    objDB.AddInParameter(objCMD, "@bigServiceId", DbType.String, serviceId.ToString());

                // For a delete, only @chrType and the id are sent. The name, organization,
                // description, audit fields and notification XML are added for every other type
                // letter.
                if (type != 'D')
                {
                    objDB.AddInParameter(objCMD, "@vcServiceName", DbType.String, serviceName);
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                    objDB.AddInParameter(objCMD, "@vcDescription", DbType.String, serviceDescription);
                    objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, userId.ToString());
                    // Each stamp comes from its own call to Now, converted to UTC and turned into
                    // text in the current culture's default DateTime format. The created and
                    // modified values are both set on every non-delete call, edits included.
                    objDB.AddInParameter(objCMD, "@CreatedDateTime", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                    objDB.AddInParameter(objCMD, "@ModifiedBy", DbType.String, userId.ToString());
                    objDB.AddInParameter(objCMD, "@ModifiedDateTime", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                    // The notification XML is the one value here passed as DbType.Xml. Every other
                    // value goes as a string.
                    objDB.AddInParameter(objCMD, "@tblNotificationsList", DbType.Xml, NotificationDetails);
                }

                // The command runs through ExecuteDataSet. The method returns nothing, so any rows
                // the procedure produces stay inside this call.
                objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get maintenance service details
        /// </summary>
        /// <param name="serviceId">service id</param>
        /// <param name="organizationId">organization id</param>
        public static DataSet GetMaintenanceServices(long? serviceId, Int64 organizationId)
        {
            DataSet dsDetails;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMaintenanceServiceDetails");

                // Three cases reach the procedure differently. Null leaves @bigServiceId out, 0
                // also leaves it out, and any other value such as 7 sends "7". This lets 0 act as
                // "all services".
                if (serviceId != null)
                    if (serviceId != 0 || serviceId == null)
                        objDB.AddInParameter(objCMD, "@bigServiceId", DbType.String, serviceId.ToString());

                // The organization is always sent, so results are limited to that organization
                // whether or not a service id is given.
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());

                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Saves maintenance service category details
        /// </summary>
        /// <param name="type">A-Add, E-Edit, D-Delete</param>
        public static void SaveMaintenanceServiceCategory(char type, long? serviceCategoryId, string serviceCategoryName, string serviceCategoryDesc, Int64 organizationId)
        {
            try
            {
                // Mirrors SaveMaintenanceService for categories, but with no notification list and
                // no audit stamps.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveMaintenanceServiceCategory");

                objDB.AddInParameter(objCMD, "@chrType", DbType.String, type.ToString());

                // A null id sends no @bigServiceCategoryId. An edit or delete passes the id, for
                // example 5 as "5".
                if (serviceCategoryId != null)
                    objDB.AddInParameter(objCMD, "@bigServiceCategoryId", DbType.String, serviceCategoryId.ToString());

                // For a delete, only the type and id go to the procedure. Name, organization and
                // description are sent for any other type letter.
                if (type != 'D')
                {
                    objDB.AddInParameter(objCMD, "@vcServiceCategoryName", DbType.String, serviceCategoryName);
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                    objDB.AddInParameter(objCMD, "@vcDescription", DbType.String, serviceCategoryDesc);
                }

                // Runs through ExecuteNonQuery, so nothing is read back.
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get maintenance service category details
        /// </summary>
        /// <param name="serviceCategoryId">service category id</param>
        /// <param name="organizationId">organization id</param>
        public static DataSet GetMaintenanceServiceCategories(long? serviceCategoryId, Int64 organizationId)
        {
            DataSet dsDetails;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetServiceCategoryDetails");

                // Null and 0 both omit the category filter, so 0 returns every category of the
                // organization, while 3 sends "3".
                if (serviceCategoryId != null)
                    if (serviceCategoryId != 0 || serviceCategoryId == null)
                        objDB.AddInParameter(objCMD, "@bigServiceCategoryId", DbType.String, serviceCategoryId.ToString());

                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());

                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Loads login details for a session id.
        /// </summary>
        public static DataTable LoadLoginDetails(string SessionID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLoginUserDetails");
                // The session id is passed exactly as given.
                objDB.AddInParameter(objCMD, "@SessionId", DbType.String, SessionID);
                DataSet dsDetails = objDB.ExecuteDataSet(objCMD);
                // Only the first table of the result is returned. If the procedure yields no
                // result set, Tables[0] throws IndexOutOfRangeException.
                return dsDetails.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get category service assignments
        /// </summary>
        /// <param name="organizationId">organization id</param>
        /// <param name="serviceCategoryId">service category id</param>
        public static DataSet GetCategoryServiceAssignments(long organizationId, long? serviceCategoryId)
        {
            DataSet dsDetails;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetCategoryServiceAssignments");
                // The organization id is always sent. Here the parameter is spelled
                // @bigOrganizationID, with a capital D, as in the other assignment procedures.
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());

                // The category filter follows the usual rule: null or 0 omits it, and any other
                // value is sent as text.
                if (serviceCategoryId != null)
                    if (serviceCategoryId != 0 || serviceCategoryId == null)
                        objDB.AddInParameter(objCMD, "@bigServiceCategoryId", DbType.String, serviceCategoryId.ToString());

                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Assign maintenance service
        /// </summary>
        public static DataSet AssignMaintenanceService(long serviceCategoryId, string serviceIDs, long userId)
        {
            DataSet dsDetails;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignMaintenanceService");

                // All three values are required here, and none has an omit case.
                objDB.AddInParameter(objCMD, "@bigServiceCategoryId", DbType.String, serviceCategoryId.ToString());
                // serviceIDs goes to the procedure as one string. It is not split or checked here.
                objDB.AddInParameter(objCMD, "@vcServiceIDs", DbType.String, serviceIDs);
                objDB.AddInParameter(objCMD, "@bigAssignedBy", DbType.String, userId.ToString());
                // The assignment time is the current UTC time, formatted as text by the current
                // culture.
                objDB.AddInParameter(objCMD, "@dtAssignedDate", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());

                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Checks duplicate names for operation entries.
        /// </summary>
        /// <param name="autoID">auto id for edit</param>
        /// <param name="name">name of operation</param>
        /// <param name="moduleName">Fleet Maintenance</param>
        /// <param name="organizationID">org id</param>
        /// <returns>returns true when exists, false when not.</returns>
        public static bool CheckDuplicates(long? autoID, string name, string moduleName, Int64 organizationID)
        {
            // exists starts as true, so a result with no rows is reported as a duplicate.
            bool exists = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicatesFleetMaintenance");
            // A null autoID, as for a new entry, leaves @bigAutoID off. When a value is given, it
            // is sent as text.
            if (autoID != null)
                objDB.AddInParameter(objCMD, "@bigAutoID", DbType.String, autoID.ToString());
            objDB.AddInParameter(objCMD, "@vcName", DbType.String, name);
            // moduleName is sent unchanged, so one procedure can check names for different
            // modules.
            objDB.AddInParameter(objCMD, "@ModuleName", DbType.String, moduleName);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationID.ToString());
            // ExecuteReader returns the library's wrapper, and its InnerReader is cast to
            // SqlDataReader. The cast throws InvalidCastException if either object is of another
            // type.
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            try
            {
                // Only the first column of the first row is examined. If it is "0", the result is
                // false. Any other text, such as "1" or "2", leaves the result true. The
                // comparison is exact, so "00" counts as existing.
                if (sqlReader.HasRows)
                {
                    sqlReader.Read();
                    if (sqlReader[0].ToString().Equals("0"))
                        exists = false;
                }
            }
            finally
            {
                // The finally block closes the reader even when Read or the column indexer throws.
                sqlReader.Close();
            }
            return exists;
        }

        /// <summary>
        /// Saves maintenance plan details
        /// </summary>
        /// <param name="type">A-Add, E-Edit, D-Delete</param>
        public static void SaveMaintenancePlan(char type, long? planId, string planName, string planDescription, Int64 organizationId, int isRecurring, int overdueReminderInterval, decimal totalPlannedCost, Int64 userId, DataTable planDetails, DataTable serviceDetails, DataTable notificationList, decimal VAT)
        {
            try
            {
                // Builds one command carrying three XML documents and the plan header fields.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveMaintenancePlan");

                // All three tables are renamed and serialized before the type check. Each must
                // therefore be non-null even for a delete, and each keeps its new name after the
                // call.
                notificationList.TableName = "Notification";
                string NotificationDetails;
                using (StringWriter sw = new StringWriter())
                {
                    notificationList.WriteXml(sw);
                    NotificationDetails = sw.ToString();
                }

                // Rows of this table become ServiceDetails elements.
                serviceDetails.TableName = "ServiceDetails";
                string ServiceDetails;
                using (StringWriter sw = new StringWriter())
                {
                    serviceDetails.WriteXml(sw);
                    ServiceDetails = sw.ToString();
                }

                // Rows of this table become PlanDetails elements.
                planDetails.TableName = "PlanDetails";
                string PlanDetails;
                using (StringWriter sw = new StringWriter())
                {
                    planDetails.WriteXml(sw);
                    PlanDetails = sw.ToString();
                }

                objDB.AddInParameter(objCMD, "@chrType", DbType.String, type.ToString());

                // A null planId, as for an add, sends no @bigPlanId. An edit or delete passes it
                // as text.
                if (planId != null)
                    objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());

                // For a delete, only the type and plan id are sent. The XML documents built above
                // are not attached.
                if (type != 'D')
                {
                    objDB.AddInParameter(objCMD, "@vcPlanName", DbType.String, planName);
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                    objDB.AddInParameter(objCMD, "@vcDescription", DbType.String, planDescription);
                    // isRecurring, overdueReminderInterval, totalPlannedCost and VAT are passed as
                    // numeric values under DbType.String, not turned into text with ToString as
                    // the ids are.
                    objDB.AddInParameter(objCMD, "@bitIsRecurring", DbType.String, isRecurring);
                    objDB.AddInParameter(objCMD, "@tiOverdueReminder", DbType.String, overdueReminderInterval);
                    objDB.AddInParameter(objCMD, "@bigTotalPlannedCost", DbType.String, totalPlannedCost);
                    objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, userId.ToString());
                    objDB.AddInParameter(objCMD, "@CreatedDateTime", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                    objDB.AddInParameter(objCMD, "@ModifiedBy", DbType.String, userId.ToString());
                    objDB.AddInParameter(objCMD, "@ModifiedDateTime", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                    objDB.AddInParameter(objCMD, "@tblPlanDetails", DbType.Xml, PlanDetails);
                    objDB.AddInParameter(objCMD, "@tblServiceDetails", DbType.Xml, ServiceDetails);
                    // The three XML parameters all use DbType.Xml.
                    objDB.AddInParameter(objCMD, "@tblNotificationsList", DbType.Xml, NotificationDetails);
                    objDB.AddInParameter(objCMD, "@bigVAT", DbType.String, VAT);
                }

                // Executed without reading any result.
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get maintenance plan details
        /// </summary>
        /// <param name="type">A-Get all, I-Get individual</param>
        /// <param name="planId">plan id</param>
        /// <param name="organizationId">organization id</param>
        public static DataSet GetMaintenancePlan(char type, long? planId, Int64 organizationId, DateTime fromDate, DateTime toDate, Int64 userId )
        {
            DataSet dsDetails;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMaintenancePlanDetails");

                // The type letter picks between all plans and one plan, as the parameter list
                // states.
                objDB.AddInParameter(objCMD, "@chrType", DbType.String, type.ToString());

                // A planId of null or 0 omits @bigPlanId, so type 'A' is normally called with 0 or
                // null, and type 'I' with a real id.
                if (planId != null)
                    if (planId != 0 || planId == null)
                        objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());

                // In this overload, organizationId is passed as an Int64 value under DbType.String
                // rather than as text.
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId);
                // Both dates are sent as text from DateTime.ToString, so their format follows the
                // current culture and includes the time part.
                objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, fromDate.ToString());
                objDB.AddInParameter(objCMD, "@dtToDate", DbType.String, toDate.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());
                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Get Vehicle Plan Assignments
        /// </summary>
        /// <param name="organizationId">organization id</param>
        /// <param name="fleetId">Fleet Id</param>
        /// <param name="vehicleId">Vehicle Id</param>
        /// <param name="planId">Plan Id</param>
        /// <param name="activeStatus">Status (0-InActive/1-Active)</param>
        /// <param name="planType">Type of Plan(0-Overdue/1-UpComming/2-Scheduled)</param>
        /// <param name="userId">Userid</param>
        public static DataSet GetVehiclePlanAssignments(char type, long organizationId, long? fleetId, long? vehicleId, long? planId, int activeStatus, int planType, DateTime fromDate, DateTime toDate, Int64 userId)
        {
            DataSet dsDetails;
            try
            {
                // The fleet, vehicle and plan filters each use null or 0 as "no filter". Passing 0
                // for all three sends only the type, organization, status, plan type, dates and
                // user.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclePlanAssignments");
                objDB.AddInParameter(objCMD, "@chrType", DbType.String, type.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());

                if (fleetId != null)
                    if (fleetId != 0 || fleetId == null)
                        objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId.ToString());

                if (vehicleId != null)
                    if (vehicleId != 0 || vehicleId == null)
                        objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());

                if (planId != null)
                    if (planId != 0 || planId == null)
                        objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());

                // activeStatus and planType are always sent, with no omit value. For example,
                // planType 1 is sent as "1".
                objDB.AddInParameter(objCMD, "@tiActiveStatus", DbType.String, activeStatus.ToString());
                objDB.AddInParameter(objCMD, "@tiPlanType", DbType.String, planType.ToString());
                // The date range is always sent in this overload, formatted by the current
                // culture.
                objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, fromDate.ToString());
                objDB.AddInParameter(objCMD, "@dtToDate", DbType.String, toDate.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());
                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Save Vehicle Maintenance Plan
        /// </summary>
        public static void AssignMaintenancePlan(long organizationId, long planId, DataTable vehiclePlanDetails, Int64 userId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignVehicleMaintenancePlan");

                // Each row of the caller's table becomes a VehicleMaintenancePlan element, and the
                // table keeps that name after the call.
                vehiclePlanDetails.TableName = "VehicleMaintenancePlan";
                string VehiclePlanDetails;
                using (StringWriter sw = new StringWriter())
                {
                    vehiclePlanDetails.WriteXml(sw);
                    VehiclePlanDetails = sw.ToString();
                }

                // The organization and plan ids apply to every row in the XML, so one call assigns
                // one plan to all the listed vehicles.
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());
                objDB.AddInParameter(objCMD, "@tblVehiclePlanDetails", DbType.Xml, VehiclePlanDetails);
                objDB.AddInParameter(objCMD, "@bigAssignedBy", DbType.String, userId.ToString());
                // The assignment time is the current UTC time as culture-formatted text.
                objDB.AddInParameter(objCMD, "@dtAssignedDate", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Unassign Vehicle Maintenance Plan
        /// </summary>
        public static void UnassignMaintenancePlan(long planId, string vehicleIds)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UnAssignVehicleMaintenancePlan");
                objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());
                // vehicleIds is one string passed unchanged. No splitting or checking happens
                // here.
                objDB.AddInParameter(objCMD, "@vcVehicleIDs", DbType.String, vehicleIds);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Updates Vehicle Plan Status (active/inactive)
        /// </summary>
        /// <param name="vehiclePlanId">Vehicle Plan Id</param>
        /// <param name="status">Active Status of Plan with vehicle</param>
        public static void UpdateVehiclePlanStatus(long vehiclePlanId, int status)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateVehiclePlanStatus");
                objDB.AddInParameter(objCMD, "@bigVehiclePlanId", DbType.String, vehiclePlanId.ToString());
                // Any int value is accepted and sent as text, for example 1 as "1". Nothing limits
                // it to 0 or 1 here.
                objDB.AddInParameter(objCMD, "@bitStatus", DbType.String, status.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get Vehicle Maintenance History
        /// </summary>
        /// <param name="organizationId">organization id</param>
        /// <param name="fleetId">Fleet Id</param>
        /// <param name="vehicleId">Vehicle Id</param>
        /// <param name="serviceStatus">Service status (0-Overdue/1-Scheduled/2-Completed/3-Deferred/4-Cancelled)</param>
        /// <param name="fromDate">From Date</param>
        /// <param name="toDate">To Date</param>
        /// <param name="userId">Userid</param>
        /// <param name="planId">Plan Id</param>
        /// <param name="serviceType">Service Type</param>
        public static DataSet GetVehicleMaintenanceHistory(long organizationId, long? fleetId, long? vehicleId, int? serviceStatus, DateTime fromDate, DateTime toDate, Int64 userId, long? planId, int? serviceType)
        {
            DataSet dsDetails;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicleServiceHistory");
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());

                // Fleet and vehicle filters are omitted when null or 0.
                if (fleetId != null)
                    if (fleetId != 0 || fleetId == null)
                        objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId.ToString());

                if (vehicleId != null)
                    if (vehicleId != 0 || vehicleId == null)
                        objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());

                // Here 5, not 0, is the omit value. A status of 0, which the parameter list lists
                // as Overdue, is sent as "0", while 5 or null sends no @tiServiceStatus.
                if (serviceStatus != null)
                    if (serviceStatus != 5 || serviceStatus == null)
                        objDB.AddInParameter(objCMD, "@tiServiceStatus", DbType.String, serviceStatus.ToString());

                // The plan filter is omitted when null or 0.
                if (planId != null)
                    if (planId != 0 || planId == null)
                        objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());

                // For serviceType, 4 is the omit value. For example, 2 sends "2", while 4 or null
                // sends nothing.
                if (serviceType != null)
                    if (serviceType != 4 || serviceType == null)
                        objDB.AddInParameter(objCMD, "@tiServiceType", DbType.String, serviceType.ToString());

                // Both dates and the querying user are always sent, whatever filters were left out
                // above.
                objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, fromDate.ToString());
                objDB.AddInParameter(objCMD, "@dtToDate", DbType.String, toDate.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());
                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Gets vehicles nearing maintenance
        /// </summary>
        public static DataSet GetVehicleNearingMaintenance(long organizationId, long? fleetId, long? vehicleId, long userId, long? planId, long? vehicleTypeId, int? serviceType, int? nearingPercentage, string startDate, string endDate)
        {
            DataSet dsDetails;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicleNearingMaintenance");
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());

                // Fleet, vehicle, plan and vehicle type filters each drop out when null or 0.
                if (fleetId != null)
                    if (fleetId != 0 || fleetId == null)
                        objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId.ToString());

                if (vehicleId != null)
                    if (vehicleId != 0 || vehicleId == null)
                        objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());

                if (planId != null)
                    if (planId != 0 || planId == null)
                        objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());

                if (vehicleTypeId != null)
                    if (vehicleTypeId != 0 || vehicleTypeId == null)
                        objDB.AddInParameter(objCMD, "@bigVehicleTypeId", DbType.String, vehicleTypeId.ToString());

                // As in the history query, serviceType 4 or null means no @tiServiceType.
                if (serviceType != null)
                    if (serviceType != 4 || serviceType == null)
                        objDB.AddInParameter(objCMD, "@tiServiceType", DbType.String, serviceType.ToString());

                // A nearingPercentage of null or 0 omits the parameter. A value such as 80 is sent
                // as "80".
                if (nearingPercentage != null)
                    if (nearingPercentage != 0 || nearingPercentage == null)
                        objDB.AddInParameter(objCMD, "@intNearingPercentage", DbType.String, nearingPercentage.ToString());

                // The date range is sent only when startDate differs from the empty string and
                // serviceType is 2. With serviceType 1, the given dates are not sent. A null
                // startDate passes the first test, so with serviceType 2 both date parameters are
                // added with the values given. endDate is not tested at all.
                if (startDate != string.Empty && serviceType != null)
                    if (serviceType == 2 && serviceType != null)
                    {
                        objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, startDate);
                        objDB.AddInParameter(objCMD, "@dtToDate", DbType.String, endDate);
                    }

                // The querying user is always the last parameter added and is always sent.
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());
                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Get service details of distance or date nearing service
        /// </summary>
        public static DataSet GetNearingServiceDetails(long serviceDetailsId, long serviceCategoryID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetNearingServiceDetails");
                // Both ids are required and sent as text.
                objDB.AddInParameter(objCMD, "@bigServiceDetailsId", DbType.String, serviceDetailsId.ToString());
                objDB.AddInParameter(objCMD, "@bigServiceCategoryID", DbType.String, serviceCategoryID.ToString());
                // The DataSet is returned straight from inside the try block.
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get Vehicle Plan Details
        /// </summary>
        /// <returns>Dataset having list of vehicle plan details</returns>
        public static DataSet GetVehiclePlanDetails(long vehicleId, long userId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclePlanDetails");
                // Both ids are passed as long values under DbType.String, not converted to text
                // first.
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId);
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Updates Maintenance service details
        /// </summary>
        public static void UpdateMaintenanceServiceDetails(long serviceDetailsId, int status, long dueOnStatusChange,
            DateTime executionOn, DataTable serviceDetails, int isNextScheduleBasedOnDueOn, DateTime rescheduleOnDate, 
            string comments, long userId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateMaintenanceServiceDetails");

                // Rows become serviceDetails elements. This lowercase name differs from the
                // ServiceDetails name that SaveMaintenancePlan uses. The caller's table keeps the
                // new name.
                serviceDetails.TableName = "serviceDetails";
                string ServiceDetails;
                using (StringWriter sw = new StringWriter())
                {
                    serviceDetails.WriteXml(sw);
                    ServiceDetails = sw.ToString();
                }

                // Most values in this method are passed in their own CLR types under
                // DbType.String. The ids, status, flag and dates are not turned into text here.
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId);
                objDB.AddInParameter(objCMD, "@bigServiceDetailsId", DbType.String, serviceDetailsId);
                objDB.AddInParameter(objCMD, "@tiStatus", DbType.String, status);
                // dueOnStatusChange is the value that goes into @bigCurrentReading.
                objDB.AddInParameter(objCMD, "@bigCurrentReading", DbType.String, dueOnStatusChange);
                // executionOn and rescheduleOnDate go as DateTime values, not as culture-formatted
                // text as in most other methods.
                objDB.AddInParameter(objCMD, "@dtExecutionOnDate", DbType.String, executionOn);
                objDB.AddInParameter(objCMD, "@tblMaintenanceServiceDetails", DbType.Xml, ServiceDetails);
                // isNextScheduleBasedOnDueOn is passed through as an int.
                objDB.AddInParameter(objCMD, "@IsDueOn", DbType.String, isNextScheduleBasedOnDueOn);
                objDB.AddInParameter(objCMD, "@dtScheduleOnDate", DbType.String, rescheduleOnDate);
                objDB.AddInParameter(objCMD, "@vcComments", DbType.String, comments);

                objDB.AddInParameter(objCMD, "@ModifiedBy", DbType.String, userId);
                // The modified stamp is a UTC DateTime value, unlike the text stamps in the other
                // save methods.
                objDB.AddInParameter(objCMD, "@ModifiedDateTime", DbType.String, System.DateTime.Now.ToUniversalTime());
                
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves unregistered users for to be notified list
        /// </summary>
        public static void SaveUnregisteredUsers(string userName, string firstName, string lastName, Int64 organizationId,
            string displayName, string email, string mobileNo, Int64 userId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUnregisteredUsers");

                // The seven user fields are sent as given, each under its own parameter.
                objDB.AddInParameter(objCMD, "@vcUserName", DbType.String, userName);
                objDB.AddInParameter(objCMD, "@vcFirstName", DbType.String, firstName);
                objDB.AddInParameter(objCMD, "@vcLastName", DbType.String, lastName);
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@vcDisplayName", DbType.String, displayName);
                objDB.AddInParameter(objCMD, "@vcEmail", DbType.String, email);
                objDB.AddInParameter(objCMD, "@vcMobile", DbType.String, mobileNo);

                // The creator id is sent as text, while the modifier id below is passed as an
                // Int64 value. Both stamps are the current UTC time as culture-formatted text.
                objDB.AddInParameter(objCMD, "@bigCreatedBy", DbType.String, userId.ToString());
                objDB.AddInParameter(objCMD, "@dtCreatedDateTime", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                objDB.AddInParameter(objCMD, "@bigModifiedBy", DbType.String, userId);
                objDB.AddInParameter(objCMD, "@dtModifiedDateTime", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get all notification users
        /// </summary>
        public static DataSet GetAllNotificationUsers(long OrganizationID, string userIDs, long? userGroupID, string userName, int PasUserid)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllNotificationUsers");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationID.ToString());
                // A null or empty userIDs or userName leaves that filter out.
                if (!string.IsNullOrEmpty(userIDs))
                    objDB.AddInParameter(objCMD, "@vcUserIDsList", DbType.String, userIDs);
                if (!string.IsNullOrEmpty(userName))
                    objDB.AddInParameter(objCMD, "@vcUserName", DbType.String, userName.ToString());
                // userGroupID is omitted only when null, so 0 is sent as "0". This differs from
                // the id filters elsewhere, where 0 means no filter.
                if (userGroupID != null)
                    objDB.AddInParameter(objCMD, "@intUserGroupID", DbType.String, userGroupID.ToString());
                // PasUserid is always sent, as text.
                objDB.AddInParameter(objCMD, "@intUserid", DbType.String, PasUserid.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Get Vehicle Plan Assignments
        /// </summary>
        /// <param name="organizationId">organization id</param>
        /// <param name="fleetId">Fleet Id</param>
        /// <param name="vehicleId">Vehicle Id</param>
        /// <param name="planId">Plan Id</param>
        /// <param name="activeStatus">Status (0-InActive/1-Active)</param>
        /// <param name="planType">Type of Plan(0-Overdue/1-UpComming/2-Scheduled)</param>
        /// <param name="userId">Userid</param>
        public static DataSet GetVehiclePlanAssignments(char type, long organizationId, long? fleetId, long? vehicleId, long? planId, int activeStatus, int planType, Int64 userId)
        {
            DataSet dsDetails;
            try
            {
                // Uses the same procedure as the dated overload, but sends no @dtFromDate or
                // @dtToDate.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclePlanAssignments");
                objDB.AddInParameter(objCMD, "@chrType", DbType.String, type.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());

                // Fleet, vehicle and plan filters drop out when null or 0, as in the dated
                // overload.
                if (fleetId != null)
                    if (fleetId != 0 || fleetId == null)
                        objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId.ToString());

                if (vehicleId != null)
                    if (vehicleId != 0 || vehicleId == null)
                        objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());

                if (planId != null)
                    if (planId != 0 || planId == null)
                        objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());

                objDB.AddInParameter(objCMD, "@tiActiveStatus", DbType.String, activeStatus.ToString());
                objDB.AddInParameter(objCMD, "@tiPlanType", DbType.String, planType.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());
                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Get maintenance plan details
        /// </summary>
        /// <param name="type">A-Get all, I-Get individual</param>
        /// <param name="planId">plan id</param>
        /// <param name="organizationId">organization id</param>
        public static DataSet GetMaintenancePlan(char type, long? planId, Int64 organizationId, Int64 userId)
        {
            DataSet dsDetails;
            try
            {
                // Uses the same procedure as the dated overload, without the date range.
                // organizationId is converted to text here.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMaintenancePlanDetails");

                objDB.AddInParameter(objCMD, "@chrType", DbType.String, type.ToString());

                // Null or 0 omits @bigPlanId, which is the usual form for type 'A'.
                if (planId != null)
                    if (planId != 0 || planId == null)
                        objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());

                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());

                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Saves AdHoc Services
        /// </summary>
        public static void SaveAdhocServices(long vehicleId, DateTime executionOn, decimal totalServiceCost,
            string comments,  DataTable adhocServices, Int64 userId, string image1, string image2, int? ServicedBy )
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAdhocServices");

                // Each row becomes an AdhocServices element, and the caller's table keeps that
                // name.
                adhocServices.TableName = "AdhocServices";
                string AdhocServices;
                using (StringWriter sw = new StringWriter())
                {
                    adhocServices.WriteXml(sw);
                    AdhocServices = sw.ToString();
                }

                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());
                // executionOn is sent as text in the current culture's default DateTime format.
                objDB.AddInParameter(objCMD, "@dtExecutionOnDate", DbType.String, executionOn.ToString());
                // decimal.ToString uses the current culture. For example, 1234.5 becomes "1234,5"
                // under a culture with a comma separator.
                objDB.AddInParameter(objCMD, "@nTotalServiceCost", DbType.String, totalServiceCost.ToString());
                objDB.AddInParameter(objCMD, "@vcComments", DbType.String, comments);
                objDB.AddInParameter(objCMD, "@tblAdhocServices", DbType.Xml, AdhocServices);
                // Only creation fields are sent; there is no modified-by pair here.
                objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, userId.ToString());
                objDB.AddInParameter(objCMD, "@CreatedDateTime", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                // Both image values are passed as strings, unchanged.
                objDB.AddInParameter(objCMD, "@Serviceimage1",DbType.String,image1);
                objDB.AddInParameter(objCMD, "@Serviceimage2",DbType.String,image2);
                // ServicedBy is an int? passed as it is, under DbType.String.
                objDB.AddInParameter(objCMD, "@ServicedBy",DbType.String,ServicedBy);

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves manual entries
        /// </summary>
        public static void SaveManualEntry(long vehicleId, DateTime fromDate, DateTime toDate, long engineHours, long kilometersRun,
            string comments, long createdBy)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveManualEntry");

                // Every value is required and sent as text. The dates use the current culture's
                // default format.
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());
                objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, fromDate.ToString());
                objDB.AddInParameter(objCMD, "@dtToDate", DbType.String, toDate.ToString());
                // Engine hours and kilometres are whole numbers sent as text.
                objDB.AddInParameter(objCMD, "@bigengineHours", DbType.String, engineHours.ToString());
                objDB.AddInParameter(objCMD, "@bigKilometersRun", DbType.String, kilometersRun.ToString());
                objDB.AddInParameter(objCMD, "@vcComments", DbType.String, comments);
                objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, createdBy.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get Manual Entry Details
        /// </summary>
        /// <returns>Dataset having manual entry details</returns>
        public static DataSet GetManualEntryDetails(long bigQueryingUser, long bigOrganizationId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetManualEntry");
                // Both ids are required and sent as text.
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region"Vendor Module New"

        /// <summary>
        /// Get connection
        /// </summary>
        public static SqlConnection GetConnection()
        {
            try
            {
                // Each call builds a new SqlConnection from GetString, so the cached sqlConnection
                // field is not used here.
                SqlConnection Conn = new SqlConnection(GetString());
                // A newly built connection is always Closed, so Open always runs. The caller
                // receives an open connection and must close or dispose it.
                if (Conn.State == ConnectionState.Closed)
                {
                    if (Conn.State == ConnectionState.Closed)
                        Conn.Open();
                }
                return Conn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get connection string
        /// </summary>
        public static string GetString()
        {
            try
            {
                // Reads and decrypts the "Constring" setting on every call. If the setting is
                // missing, ToString on null throws.
                string constr = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
                return constr;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Execute Command
        /// </summary>
        public static void ExecuteCommand(string sql, Hashtable param)
        {
            try
            {
                // The command comes with its own open connection from GetDataCommand.
                SqlCommand cmd = GetDataCommand(sql, param);
                // A CommandTimeout of 0 makes the command wait without a time limit.
                cmd.CommandTimeout = 0;
                cmd.ExecuteNonQuery();
                // After a successful run, the connection is closed and disposed first, then the
                // command.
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
        /// Get Data Command
        /// </summary>
        public static SqlCommand GetDataCommand(string sql, Hashtable param)
        {
            try
            {
                // Unlike the Enterprise Library methods, this builds a plain SqlCommand that is
                // not stored in objCMD.
                SqlCommand cmd = new SqlCommand();
                cmd.CommandTimeout = 0;
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.StoredProcedure;
                // Opening the connection here makes the returned command ready to run. The caller
                // then owns the connection through cmd.Connection.
                cmd.Connection = GetConnection();
                // A null or empty Hashtable gives a command with no parameters.
                if (param != null && param.Keys.Count > 0)
                {
                    // Every key must be a string, or the foreach cast throws InvalidCastException.
                    // Hashtable order is not fixed, but stored procedure parameters are matched by
                    // name.
                    foreach (String key in param.Keys)
                    {
                        // The parameter type is inferred from the runtime type of each value, for
                        // example int maps to SqlDbType.Int and string to SqlDbType.NVarChar.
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
        #endregion

        /// <summary>
        /// Assign Maintenance Plan View to Work Order
        /// </summary>
        /// <param name="type">S - Single Vehicle Plan, M - Multiple Vehicle Plans</param>
        /// <param name="organizationId">Login User Org Id</param>
        /// <param name="fleetId">Fleet Id to Filter</param>
        /// <param name="vehicleId">Vehicle Id to Filter</param>
        /// <param name="planId">Plan Id X -> for Multiple Vehicle Plans</param>
        /// <param name="userId">UserId of Loging User</param>
        public static DataSet GetVehiclePlanAssignmentsWO(char type, long organizationId, long? fleetId, long? vehicleId, long? planId, Int64 userId)
        {
            DataSet dsDetails;
            try
            {
                // Uses its own _WO procedure. The type letter S or M is sent as text.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclePlanAssignments_WO");
                objDB.AddInParameter(objCMD, "@chrType", DbType.String, type.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());

                // Fleet, vehicle and plan filters drop out when null or 0.
                if (fleetId != null)
                    if (fleetId != 0 || fleetId == null)
                        objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId.ToString());

                if (vehicleId != null)
                    if (vehicleId != 0 || vehicleId == null)
                        objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());

                if (planId != null)
                    if (planId != 0 || planId == null)
                        objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());
                
                // Unlike GetVehiclePlanAssignments, no status, plan type or dates are sent.
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());
                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Get maintenance plan details
        /// </summary>
        /// <param name="type">A-Get all, I-Get individual</param>
        /// <param name="planId">plan id</param>
        /// <param name="organizationId">organization id</param>
        public static DataSet GetMaintenancePlanWO(char type, long? planId, Int64 organizationId, Int64 userId)
        {
            DataSet dsDetails;
            try
            {
                // Same shape as GetMaintenancePlan without dates, but it calls the WO variant of
                // the procedure.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMaintenancePlanDetailsWO");

                objDB.AddInParameter(objCMD, "@chrType", DbType.String, type.ToString());

                // Null or 0 omits @bigPlanId.
                if (planId != null)
                    if (planId != 0 || planId == null)
                        objDB.AddInParameter(objCMD, "@bigPlanId", DbType.String, planId.ToString());

                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());

                dsDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsDetails;
        }

        /// <summary>
        /// Save Work Order(WO) Details
        /// </summary>
        public static void GenerateWO(string Operation, string WONo, string VehiclePlanId, string WOTypeId, string VendorId, string StartDate, string EDC, string WarrantyorContract, string WarrantyEnddate, string AssignedTo, string Remarks, string CreatedBy, string CreatedDatetime, long organizationId, string QuotationFile )
        {
            // There is no try/catch, so any exception reaches the caller directly. The Operation
            // text tells the shared procedure which action to take.
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWO");
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            // Every string argument except Operation and QuotationFile goes through ToString. A
            // null for any of them throws NullReferenceException before the command runs.
            objDB.AddInParameter(objCMD, "@WONo", DbType.String, WONo.ToString());
            objDB.AddInParameter(objCMD, "@VehiclePlanId", DbType.String, VehiclePlanId.ToString());
            objDB.AddInParameter(objCMD, "@WOTypeId", DbType.String, WOTypeId.ToString());
            objDB.AddInParameter(objCMD, "@VendorId",DbType.String, VendorId.ToString());
            objDB.AddInParameter(objCMD, "@StartDate", DbType.String, StartDate.ToString());
            objDB.AddInParameter(objCMD, "@EDC", DbType.String, EDC.ToString());
            objDB.AddInParameter(objCMD, "@WarrantyorContract", DbType.String, WarrantyorContract.ToString());
            objDB.AddInParameter(objCMD, "@WarrantyEnddate", DbType.String, WarrantyEnddate.ToString());
            objDB.AddInParameter(objCMD, "@AssignedTo", DbType.String, AssignedTo.ToString());
            objDB.AddInParameter(objCMD, "@Remarks", DbType.String, Remarks.ToString());
            objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, CreatedBy.ToString());
            // CreatedDatetime is text supplied by the caller, not a stamp taken here.
            objDB.AddInParameter(objCMD, "@CreatedDatetime", DbType.String, CreatedDatetime.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
            // A null QuotationFile leaves @vcQuotationFile off. An empty string is still sent.
            if (QuotationFile != null)
                objDB.AddInParameter(objCMD, "@vcQuotationFile", DbType.String, QuotationFile.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Update Work Order(WO) Details
        /// </summary>
        public static void UpdateWO(string Operation, string WONo, string WOTypeId, string VendorId, string StartDate, string EDC, string WarrantyorContract, string WarrantyEnddate, string AssignedTo, string Remarks, long organizationId, string QuotationFile)
        {
            // Uses the same procedure as GenerateWO, with the operation code deciding the action.
            // No VehiclePlanId, CreatedBy or CreatedDatetime is sent.
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWO");
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            // WONo and the other string arguments, apart from Operation and QuotationFile, must be
            // non-null because of ToString.
            objDB.AddInParameter(objCMD, "@WONo", DbType.String, WONo.ToString());
            objDB.AddInParameter(objCMD, "@WOTypeId", DbType.String, WOTypeId.ToString());
            objDB.AddInParameter(objCMD, "@VendorId", DbType.String, VendorId.ToString());
            objDB.AddInParameter(objCMD, "@StartDate", DbType.String, StartDate.ToString());
            objDB.AddInParameter(objCMD, "@EDC", DbType.String, EDC.ToString());
            objDB.AddInParameter(objCMD, "@WarrantyorContract", DbType.String, WarrantyorContract.ToString());
            objDB.AddInParameter(objCMD, "@WarrantyEnddate", DbType.String, WarrantyEnddate.ToString());
            objDB.AddInParameter(objCMD, "@AssignedTo", DbType.String, AssignedTo.ToString());
            objDB.AddInParameter(objCMD, "@Remarks", DbType.String, Remarks.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
            // A null QuotationFile leaves @vcQuotationFile off, as in GenerateWO.
            if (QuotationFile != null)
                objDB.AddInParameter(objCMD, "@vcQuotationFile", DbType.String, QuotationFile.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Delete Work Order(WO) Details
        /// </summary>
        public static void DeleteWO(string Operation, string WONo, string Remarks, long organizationId)
        {
            // Only the operation, work order number, remarks and organization are sent. WONo and
            // Remarks must be non-null.
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWO");
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            objDB.AddInParameter(objCMD, "@WONo", DbType.String, WONo.ToString());
            objDB.AddInParameter(objCMD, "@Remarks", DbType.String, Remarks.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Get Work Order(WO) Details
        /// </summary>
        /// <param name="Operation">A-Get all, V-View</param>
        /// <param name="WONo">WONo</param>
        /// <param name="organizationId">organization id</param>
        public static DataSet GetWO(String Operation, String WONo, long organizationId)
        {
            // WONo must be non-null, because it is converted with ToString before any execution.
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWO");
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            objDB.AddInParameter(objCMD, "@WONo", DbType.String, WONo.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());

            // The DataSet is returned as filled, with no exception handling.
            return objDB.ExecuteDataSet(objCMD);
        }
        #region WO Approval
        /// <summary>
        /// Get Approval User List for Work Order
        /// </summary>
        /// <returns>Dataset having list of Approval List</returns>
        public static DataSet GetWOApprovalUserList(string Operation, Int64 organizationId, Int64 userId)
        {
            try
            {
                // Calls the same work order procedure with a querying user and no @WONo.
                objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWO");
                objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get Work Order(WO) Details
        /// </summary>
        public static DataSet GetWOGeneratedList(String Operation, String WONo, long organizationId)
        {
            // Uses the approval procedure instead of the work order procedure.
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWOApproval");
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            // @WONo is sent whenever WONo has text, "0" included. Null or "" leaves it out. For
            // example, "0" sends "0", while "" sends nothing.
            if (WONo == "0" || !(String.IsNullOrEmpty(WONo)))
                objDB.AddInParameter(objCMD, "@WONo", DbType.String, WONo.ToString());
            // The organization is always sent.
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Get Work Order(WO) Attachment
        /// </summary>
        public static DataSet GenerateWOEmailAttachment(String WONo, String UserId, String OrganizationId)
        {
            // WONo follows the same text rule. A null or empty value leaves @bigWONo off.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_WOEmailAttachment");
            if (WONo == "0" || !(String.IsNullOrEmpty(WONo)))
                objDB.AddInParameter(objCMD, "@bigWONo", DbType.String, WONo.ToString());
            // UserId is passed as given. OrganizationId goes through ToString, so it must be
            // non-null.
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());
            
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Approve / Reject the Work Order(WO) Details
        /// </summary>
        public static void ApproveRejectWO(string Operation, String WOGenId, String WONo, String StatusType, String Remarks, String ApprovedBy, String ApprovedDate, String bigQueryingUser, String AssignedTo, long organizationId)
        {
            // All nine string arguments after Operation go through ToString, so each must be
            // non-null. ApprovedDate is text supplied by the caller.
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWOApproval");
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            objDB.AddInParameter(objCMD, "@WOGenId", DbType.String, WOGenId.ToString());
            objDB.AddInParameter(objCMD, "@WONo", DbType.String, WONo.ToString());
            objDB.AddInParameter(objCMD, "@StatusType", DbType.String, StatusType.ToString());
            objDB.AddInParameter(objCMD, "@Remarks", DbType.String, Remarks.ToString());
            objDB.AddInParameter(objCMD, "@ApprovedBy", DbType.String, ApprovedBy.ToString());
            objDB.AddInParameter(objCMD, "@ApprovedDate", DbType.String, ApprovedDate.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            // AssignedTo is sent on approval and rejection alike.
            objDB.AddInParameter(objCMD, "@AssignedTo", DbType.String, AssignedTo.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// GetWOApprovedList
        /// </summary>
        /// <returns>Dataset having list of Work Order</returns>
        public static DataSet GetWOApprovedList(string Operation, String WONo, String Status, long? fleetId, long? vehicleId, String bigQueryingUser, long organizationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWOApproval");
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            // WONo, Status and bigQueryingUser are sent when they have text, "0" included. Fleet
            // and vehicle follow the null-or-0 rule. For example, Status "" with fleetId 0 applies
            // neither filter.
            if (WONo == "0" || !(String.IsNullOrEmpty(WONo)))
                objDB.AddInParameter(objCMD, "@WONo", DbType.String, WONo.ToString());
            if (Status == "0" || !(String.IsNullOrEmpty(Status)))
                objDB.AddInParameter(objCMD, "@Status", DbType.String, Status.ToString());
            if (fleetId != null)
                if (fleetId != 0 || fleetId == null)
                    objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId.ToString());
            if (vehicleId != null)
                if (vehicleId != 0 || vehicleId == null)
                    objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());
            if (bigQueryingUser == "0" || !(String.IsNullOrEmpty(bigQueryingUser)))
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            // The organization is always sent.
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }
        #region WO Closing
        /// <summary>
        /// Get Closing User List for Work Order
        /// </summary>
        /// <returns>Dataset having list of Closing List</returns>
        public static DataSet GetWOClosingUserList(string Operation, Int64 organizationId, Int64 userId)
        {
            try
            {
                // Uses the approval procedure, not the closing one, with whatever operation code
                // the caller passes.
                objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWOApproval");
                objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Close / Reopen the Work Order(WO) Details
        /// </summary>
        public static void CloseReopenWO(string Operation, String WOGenId, String WONo, String StatusType, String Remarks, String ApprovedBy, String ApprovedDate, String bigQueryingUser, long organizationId)
        {
            // Close and reopen share one procedure, and StatusType carries which one.
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWOClosing");
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            // Every string argument after Operation goes through ToString, so none may be null.
            // Unlike ApproveRejectWO, no AssignedTo is sent.
            objDB.AddInParameter(objCMD, "@WOGenId", DbType.String, WOGenId.ToString());
            objDB.AddInParameter(objCMD, "@WONo", DbType.String, WONo.ToString());
            objDB.AddInParameter(objCMD, "@StatusType", DbType.String, StatusType.ToString());
            objDB.AddInParameter(objCMD, "@Remarks", DbType.String, Remarks.ToString());
            objDB.AddInParameter(objCMD, "@ApprovedBy", DbType.String, ApprovedBy.ToString());
            objDB.AddInParameter(objCMD, "@ApprovedDate", DbType.String, ApprovedDate.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// GetWOClosedList
        /// </summary>
        /// <returns>Dataset having list of Work Order</returns>
        public static DataSet GetWOClosedList(string Operation, String WONo, String Status, long? fleetId, long? vehicleId, String bigQueryingUser, long organizationId)
        {
            // Follows the same parameter rules as GetWOApprovedList, but calls the closing
            // procedure.
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_AddEditViewWOClosing");
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            // WONo, Status and bigQueryingUser are added when they have text. Fleet and vehicle
            // are added when they are neither null nor 0.
            if (WONo == "0" || !(String.IsNullOrEmpty(WONo)))
                objDB.AddInParameter(objCMD, "@WONo", DbType.String, WONo.ToString());
            if (Status == "0" || !(String.IsNullOrEmpty(Status)))
                objDB.AddInParameter(objCMD, "@Status", DbType.String, Status.ToString());
            if (fleetId != null)
                if (fleetId != 0 || fleetId == null)
                    objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId.ToString());
            if (vehicleId != null)
                if (vehicleId != 0 || vehicleId == null)
                    objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());
            if (bigQueryingUser == "0" || !(String.IsNullOrEmpty(bigQueryingUser)))
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion
        #endregion
        /// <summary>
        /// GetWOStatistics
        /// </summary>
        public static DataSet GetWOStatistics(String bigQueryingUser, long organizationId)
        {
            // Uses a separate statistics procedure.
            objCMD = objDB.GetStoredProcCommand("rvlt_sp_GetWOStatistics");
            // The querying user is sent when it has text, "0" included. The organization is always
            // sent.
            if(bigQueryingUser == "0" || !(String.IsNullOrEmpty(bigQueryingUser)))
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }
    }
}
