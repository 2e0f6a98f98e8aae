using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;

namespace BusinessFacade
{
    // This is used as centralized data access 

    /// <summary>
    /// It is used as Business Facade for History Module
    /// </summary>
    public class HistoryFacade
    {
        #region globaldeclarations

        /// <summary>
        /// Get Connectionstring.
        /// Assigned in Static Cons.
        /// </summary>
        ///

        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());

        /// <summary>
        /// It is the Entlib DB object for connection manager.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);


        /// <summary>
        /// It is command object of Entlib.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;

        /// <summary>
        /// Sql Reader Object
        /// </summary>
        [ThreadStatic]
        public static SqlDataReader sqlReader;

        /// <summary>
        /// String NotificationXML is to get notification xml 
        /// </summary>
        [ThreadStatic]
        private static string NotificationXML;

        #endregion
        #region Constructor


        /// <summary>
        /// History Facade constructor : Here we can specify the commandtype for each execution of functions
        /// Default is StoredProcedure
        /// </summary>
        public HistoryFacade()
        {
            // Every static method below assigns objCMD itself, so this constructor only changes
            // the command type of whichever command was built last. GetStoredProcCommand already
            // returns a command of type StoredProcedure.
            if (objCMD != null)
            {
                objCMD.CommandType = System.Data.CommandType.StoredProcedure;
            }
        }

        #endregion


        #region LoadFleets

        /// <summary>
        /// This function returns Fleets assigned to a specified organization
        /// </summary>
        /// <param name="orgID"></param>
        /// <returns></returns>
        public static DataSet LoadFleets(string orgID)
        {

            // objCMD is a per-thread static field, so each call replaces the command built by the
            // previous call on the same thread with a new one. The dataset is produced from the
            // command assigned here.
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetFleetByOrgID");

            objDB.AddInParameter(objCMD, "@orgId", DbType.String, orgID);

            return objDB.ExecuteDataSet(objCMD);

        }
        #endregion


        #region LoadFleets

        /// <summary>
        /// This function returns Fleets assigned to a specified organization
        /// </summary>
        /// <param name="orgID"></param>
        /// <returns></returns>
        public static DataSet LoadFleets(string orgID, string CustomerID)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetFleetByCustomerID");

            objDB.AddInParameter(objCMD, "@orgId", DbType.String, orgID);

            objDB.AddInParameter(objCMD, "@CustomerID", DbType.String, CustomerID);


            return objDB.ExecuteDataSet(objCMD);

        }
        #endregion

        #region LoadGeozones

        /// <summary>
        /// This function returns all Geozones depending on the organizationid.
        /// </summary>
        /// <param name="orgID"></param>
        /// <returns></returns>
        public static DataSet LoadGeozones(string orgID)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetAllGeozones");

            objDB.AddInParameter(objCMD, "@orgId", DbType.String, orgID);

            return objDB.ExecuteDataSet(objCMD);



        }
        #endregion

        #region LoadVehicles_live

        /// <summary>
        /// This function returns vehicle details based on boxid and orgid 
        /// </summary>
        /// <param name="boxId"></param>
        /// <param name="orgId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet LoadVehicles_live(string deviceIds, string organizationId, string UserId)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicles_Live");

            objDB.AddInParameter(objCMD, "@BoxIds", DbType.String, deviceIds);

            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId);

            return objDB.ExecuteDataSet(objCMD);

        }
        #endregion

        #region LoadVehicles

        /// <summary>
        /// This function returns vehicle details based on fleetid and orgid 
        /// </summary>
        /// <param name="FleetID"></param>
        /// <param name="orgId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet LoadVehicles(string FleetID, string UserID, string CusID, string Status)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetVehicleByFleetID");

            objDB.AddInParameter(objCMD, "@FleetId", DbType.String, FleetID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            // @Status is added only for a specific status. An empty string or "All" leaves it out,
            // so the procedure's default applies. A null Status passes both tests and is added.
            if (Status != "" && Status != "All")
            {
                objDB.AddInParameter(objCMD, "@Status", DbType.String, Status);
            }
            // @CustomerID is always sent, even when @Status is omitted.
            objDB.AddInParameter(objCMD, "@CustomerID", DbType.String, CusID);

            return objDB.ExecuteDataSet(objCMD);

        }
        #endregion
        #region LoadLiveDashboardData

        /// <summary>
        /// LoadLiveDashboardData to get Monitor data
        /// </summary>
        /// <param name="boxId"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public static DataSet LoadMonitorData(string BoxID, string UserID)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetMonitorData");

            objDB.AddInParameter(objCMD, "@BoxID", DbType.String, BoxID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            return objDB.ExecuteDataSet(objCMD);
        }
       
        #endregion
        #region LoadVehicles

        /// <summary>
        /// This function returns vehicle Data Table based on fleetid and orgid 
        /// </summary>
        /// <param name="FleetID"></param>
        /// <param name="orgId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataTable LoadVehiclesDT(string FleetID, string UserID)
        {

            // This calls the same procedure as LoadVehicles but without @Status or @CustomerID, so
            // those fall back to the procedure's defaults.
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetVehicleByFleetID");

            objDB.AddInParameter(objCMD, "@FleetId", DbType.String, FleetID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            DataSet ds = objDB.ExecuteDataSet(objCMD);
            // Tables[0] requires the procedure to return at least one result set. Otherwise
            // indexing throws.
            return ds.Tables[0];

        }
        #endregion


        #region LoadControllers

        /// <summary>
        /// This method will Load Controller by VehicleId
        /// </summary>
        /// <param name="VehicleId"></param>
        /// <param name="OrganizationId"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public static DataSet LoadControllers(string VehicleId, string OrganizationId, string UserID)
        {
            // The try/catch rethrows unchanged, so the caller sees the original exception and
            // stack trace.
            try
            {

                objCMD = objDB.GetStoredProcCommand("adr_sp_LoadControllersByVehicleId");
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, VehicleId);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId);
                objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, UserID);

                return objDB.ExecuteDataSet(objCMD);

            }
            catch
            {
                throw;
            }

        }

        #endregion


        #region GetMapitvalues

        /// <summary>
        /// This function query the results based on the UserID and boxid
        /// </summary>
        /// <param name="bigQueryingUser"></param>
        /// <param name="vcBoxids"></param>
        /// <returns></returns>
        public static DataTable GetMapitvalues(long bigQueryingUser, string vcBoxids)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMapValues");

            // The numeric user id is sent as text, for example 1001 becomes "1001".
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            objDB.AddInParameter(objCMD, "@vcBoxids", DbType.String, vcBoxids);
            DataSet ds = objDB.ExecuteDataSet(objCMD);

            // This returns only the first result set. Any further sets from the procedure are
            // dropped.
            return ds.Tables[0];


        }

        /// <summary>
        /// GetMapitvaluesDS 
        /// </summary>
        /// <param name="bigQueryingUser"></param>
        /// <param name="vcBoxids"></param>
        /// <returns></returns>
        public static DataSet GetMapitvaluesDS(long bigQueryingUser, string vcBoxids)
        {
            // The mobile variant returns the whole dataset, while GetMapitvalues keeps only the
            // first table.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMapValuesMobile");

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
            objDB.AddInParameter(objCMD, "@vcBoxids", DbType.String, vcBoxids);

            return objDB.ExecuteDataSet(objCMD);

        }

        #endregion



        #region LoadAllVehicles

        /// <summary>
        /// This function returns all vehicle details based on fleetid and orgid 
        /// </summary>
        /// <param name="FleetID"></param>
        /// <param name="orgId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet LoadAllVehicles(string FleetID, string UserID)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicles");

            // The parameter name is spelled "@bigFleedID" and must match the procedure exactly.
            // The same spelling is used by the other fleet-based loaders.
            objDB.AddInParameter(objCMD, "@bigFleedID", DbType.String, FleetID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            return objDB.ExecuteDataSet(objCMD);

        }

        #region LoadDeviceByType

        /// <summary>
        /// to get Device Count Based On Typeid
        /// </summary>
        /// <param name="FleetID"></param>
        /// <param name="UserID"></param>
        /// <param name="DeviceType"></param>
        /// <returns></returns>
        public static DataSet LoadDeviceByType(string FleetID, string UserID, string DeviceType)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclesByTypeId");

            objDB.AddInParameter(objCMD, "@bigFleedID", DbType.String, FleetID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            objDB.AddInParameter(objCMD, "@VehicleTypeId", DbType.String, DeviceType);

            return objDB.ExecuteDataSet(objCMD);

        }
        #endregion

        #region LoadAllVehicles_Adr

        /// <summary>
        /// This function returns all Adr vehicle details based on fleetid and orgid 
        /// </summary>
        /// <param name="FleetID"></param>
        /// <param name="orgId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet LoadAllVehicles_Adr(string FleetID, string UserID)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicles_Adr");

            objDB.AddInParameter(objCMD, "@bigFleedID", DbType.String, FleetID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            return objDB.ExecuteDataSet(objCMD);

        }
        #endregion
        #region LoadAllVehicles

        /// <summary>
        /// This function returns all vehicle details based on fleetid and orgid 
        /// </summary>
        /// <param name="FleetID"></param>
        /// <param name="orgId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet LoadAllAssignedAssets(string FleetID, string UserID)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAssets_App");

            objDB.AddInParameter(objCMD, "@bigFleedID", DbType.String, FleetID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            return objDB.ExecuteDataSet(objCMD);

        }
        #endregion

        #region LoadBoxId

        /// <summary>
        /// to get Box Id By Vehicle ID
        /// </summary>
        /// <param name="VehicleID"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public static DataSet LoadBoxId(string VehicleID, string UserID)
        {
            // LoadBoxId calls the same procedure as LoadAllVehicles but passes @bigVehicleID in
            // place of @bigFleedID, so the procedure filters by vehicle.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicles");

            objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, VehicleID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            return objDB.ExecuteDataSet(objCMD);

        }
        #endregion

        #region GetAlarms

        /// <summary>
        /// GetAlarms Based ON Parameters
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="OrganizationId"></param>
        /// <param name="fleetId"></param>
        /// <param name="dtStartTime"></param>
        /// <param name="dtEndTime"></param>
        /// <param name="bIsNew"></param>
        /// <param name="bIsAccepted"></param>
        /// <param name="bIsAlarmWindow"></param>
        /// <returns></returns>
        public static DataSet GetAlarms(string UserID, string OrganizationId, string fleetId, DateTime dtStartTime, DateTime dtEndTime, bool bIsNew, bool bIsAccepted, bool bIsAlarmWindow, bool bWindowType)
        {
            // bWindowType chooses between two procedures. Both receive the identical parameter
            // list below, so each must accept all eight parameters.
            if (bWindowType)
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAlarmsForMonitor_Techno");
            }
            else
            {
                objCMD = objDB.GetStoredProcCommand("RVLF_SP_GetAlarms");
            }


            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId);
            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, fleetId);
            // The dates are sent in the sortable ISO 8601 "s" format, which does not depend on the
            // thread culture, so the server reads day and month the same way every time.
            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, dtStartTime.ToString("s"));
            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, dtEndTime.ToString("s"));
            // bool.ToString gives "True" or "False". SQL Server converts those strings when the
            // procedure's parameter is bit.
            objDB.AddInParameter(objCMD, "@bitIsNew", DbType.String, bIsNew.ToString());
            objDB.AddInParameter(objCMD, "@bitIsAccepted", DbType.String, bIsAccepted.ToString());
            objDB.AddInParameter(objCMD, "@bitIsAlarmWindow", DbType.String, bIsAlarmWindow.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }

        #endregion


        #region GetGPSData_Grid

        /// <summary>
        /// This method will return the GPS Data Grid for selected vehicle and date
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="timeInt"></param>
        /// <param name="orderby"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet GetGPSData_Grid(string vehicleId, DateTime startDate, DateTime endDate, int timeInt, string orderby, long UserId, bool IsMDT, int IsMessages)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetLatLng2_Optimzd");

            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleId);
            // The dates are sent as culture-formatted text. The same range passed
            // under a different thread culture can be read differently.
            objDB.AddInParameter(objCMD, "@startdate", DbType.String, startDate.ToString());
            objDB.AddInParameter(objCMD, "@enddate", DbType.String, endDate.ToString());
            objDB.AddInParameter(objCMD, "@interval", DbType.String, timeInt.ToString());
            objDB.AddInParameter(objCMD, "@orderby", DbType.String, orderby);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());
            objDB.AddInParameter(objCMD, "@bitIsMDTMsg", DbType.String, IsMDT.ToString());
            // IsMessages is an int sent as text, so any integer such as 0, 1 or 2 reaches the
            // procedure unchanged.
            objDB.AddInParameter(objCMD, "@bitIsMessage", DbType.String, IsMessages.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion


        #region GetTrendHistory

        /// <summary>
        /// This method will return the GPS Data Grid for selected vehicle and date
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="timeInt"></param>
        /// <param name="orderby"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet GetTrendHistory(string vehicleId, DateTime startDate, DateTime endDate, int timeInt, string orderby, long UserId, bool IsMDT, int IsMessages, string CtrlID, string Params, string VType)
        {


            // The trend procedure takes the GPS grid parameters plus @controller, @Params and
            // @VType. Null strings here are passed as given.
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetTrendHistory_Test");

            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleId);
            objDB.AddInParameter(objCMD, "@startdate", DbType.String, startDate.ToString());
            objDB.AddInParameter(objCMD, "@enddate", DbType.String, endDate.ToString());
            objDB.AddInParameter(objCMD, "@interval", DbType.String, timeInt.ToString());
            objDB.AddInParameter(objCMD, "@orderby", DbType.String, orderby);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());
            objDB.AddInParameter(objCMD, "@bitIsMDTMsg", DbType.String, IsMDT.ToString());
            objDB.AddInParameter(objCMD, "@bitIsMessage", DbType.String, IsMessages.ToString());
            objDB.AddInParameter(objCMD, "@controller", DbType.String, CtrlID);
            objDB.AddInParameter(objCMD, "@Params", DbType.String, Params);
            objDB.AddInParameter(objCMD, "@VType", DbType.String, VType);

            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion


        /// <summary>
        /// This method will return the GPS Data Grid for selected vehicle and date
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="timeInt"></param>
        /// <param name="orderby"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet GetGPSData_Grid_talvibex(string vehicleId, DateTime startDate, DateTime endDate, int timeInt, string orderby, long UserId, bool IsMDT, int IsMessages, string CtrlID, string CustomerID)
        {



            // This matches GetGPSData_Grid with @controller and @bigCustomerId added.
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetLatLng2_LORVEBEX");

            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleId);
            objDB.AddInParameter(objCMD, "@startdate", DbType.String, startDate.ToString());
            objDB.AddInParameter(objCMD, "@enddate", DbType.String, endDate.ToString());
            objDB.AddInParameter(objCMD, "@interval", DbType.String, timeInt.ToString());
            objDB.AddInParameter(objCMD, "@orderby", DbType.String, orderby);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());
            objDB.AddInParameter(objCMD, "@bitIsMDTMsg", DbType.String, IsMDT.ToString());
            objDB.AddInParameter(objCMD, "@bitIsMessage", DbType.String, IsMessages.ToString());
            objDB.AddInParameter(objCMD, "@controller", DbType.String, CtrlID);
            objDB.AddInParameter(objCMD, "@bigCustomerId", DbType.String, CustomerID);



            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// GetGPSData_Grid_temp This method will return the GPS Data Grid for selected vehicle and date
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="timeInt"></param>
        /// <param name="orderby"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet GetGPSData_Grid_temp(string vehicleId, DateTime startDate, DateTime endDate, int timeInt, string orderby, long UserId, bool IsMDT, int IsMessages)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetLatLng2_temp");

            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleId);
            objDB.AddInParameter(objCMD, "@startdate", DbType.String, startDate.ToString());
            objDB.AddInParameter(objCMD, "@enddate", DbType.String, endDate.ToString());
            objDB.AddInParameter(objCMD, "@interval", DbType.String, timeInt.ToString());
            objDB.AddInParameter(objCMD, "@orderby", DbType.String, orderby);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());
            objDB.AddInParameter(objCMD, "@bitIsMDTMsg", DbType.String, IsMDT.ToString());
            objDB.AddInParameter(objCMD, "@bitIsMessage", DbType.String, IsMessages.ToString());



            return objDB.ExecuteDataSet(objCMD);
        }

        #region GetCompleteVehicleSummary
        /// <summary>
        /// This method will retrun All history location data for selected fleetid orgid and custid
        /// </summary>
        /// <param name="fleetId"></param>
        /// <param name="vehicleId"></param>
        /// <param name="OrgId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet GetCompleteVehicleSummary(string fleetId, string vehicleId, int OrgId, long UserId, int Top)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetCompleteVehicleSummary");
            objDB.AddInParameter(objCMD, "@FleetID", DbType.String, fleetId);
            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleId);
            // The int organization id is sent as text.
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgId.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());
            // Top is sent as text, for example 50 becomes "50". How it limits the rows is decided
            // by the procedure.
            objDB.AddInParameter(objCMD, "@Top", DbType.String, Top.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion

        /// <summary>
        /// This method will return gps data for selected vehicle for selected date
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="timeInt"></param>
        /// <param name="orderby"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataSet GetGPSData_MapIT(string vehicleId, DateTime startDate, DateTime endDate, int timeInt, string orderby, long UserId)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetLatLng3");

            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleId);
            objDB.AddInParameter(objCMD, "@startdate", DbType.String, startDate.ToString());
            objDB.AddInParameter(objCMD, "@enddate", DbType.String, endDate.ToString());
            objDB.AddInParameter(objCMD, "@interval", DbType.String, timeInt.ToString());
            objDB.AddInParameter(objCMD, "@orderby", DbType.String, orderby);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// This method will retrun the latest is due updated based on the vehicle selected in fleet
        /// </summary>
        /// <param name="CheckedID"></param>
        /// <param name="userID"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static SqlDataReader GetGPSData_ByID(string CheckedID, string userID)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetLatLng_ByID1");

            objDB.AddInParameter(objCMD, "@checkedID", DbType.String, CheckedID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userID);

            // The Enterprise Library reader is unwrapped to reach the underlying SqlDataReader, so
            // the cast only holds for a SqlDatabase. The connection stays open until the caller
            // closes the returned reader. The per-thread static sqlReader field is overwritten by
            // the next call on the same thread that returns a reader.
            sqlReader = (SqlDataReader)(((DataReaderWrapper)(objDB.ExecuteReader(objCMD))).InnerReader);
            return sqlReader;

        }
        /// <summary>
        /// This method will return the sent msgs for selecteded vehdicle and date
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static DataSet GetSentMsg_Grid(string vehicleId, DateTime startDate, DateTime endDate)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSentMsgs");

            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleId);
            objDB.AddInParameter(objCMD, "@startdate", DbType.String, startDate.ToString());
            objDB.AddInParameter(objCMD, "@enddate", DbType.String, endDate.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// This method will return the updated position address depend ont he boxji
        /// </summary>
        /// <param name="BoxID"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static SqlDataReader GetUpdatePosition(int BoxID, string userID)
        {
            objCMD = objDB.GetStoredProcCommand("RVLF_SP_GetUpdatePosition");

            objDB.AddInParameter(objCMD, "@boxID", DbType.String, BoxID.ToString());

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userID);

            // The same unwrapping as in GetGPSData_ByID. The caller owns the returned reader and
            // must close it to release the connection.
            sqlReader = (SqlDataReader)(((DataReaderWrapper)(objDB.ExecuteReader(objCMD))).InnerReader);
            return sqlReader;
        }

        /// <summary>
        /// GetMsgInfo this method will retrun the message related information it's determination
        /// time extinction Sol message ID
        /// </summary>
        /// <param name="BoxID"></param>
        /// <param name="sentdate"></param>
        /// <param name="type"></param>
        /// <param name="userID"></param>
        /// <param name="messageInID"></param>
        /// <param name="vehicleID"></param>
        /// <returns></returns>
        public static SqlDataReader GetMsgInfo(int? BoxID, DateTime sentdate, int type, String userID, string messageInID, string vehicleID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMsgInfo");
            // @boxID is sent only when BoxID has a value, so a null BoxID leaves the procedure's
            // default in effect. For a value such as 42 the parameter carries "42".
            if (BoxID.HasValue)
            {
                objDB.AddInParameter(objCMD, "@boxID", DbType.String, BoxID.ToString());
            }
            // vehicleID is sent only when messageInID is non-empty. Otherwise it is ignored even
            // if it was supplied.
            if (!string.IsNullOrEmpty(messageInID))
            {
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleID);
            }

            objDB.AddInParameter(objCMD, "@sentdate", DbType.String, sentdate.ToString());
            objDB.AddInParameter(objCMD, "@type", DbType.String, type.ToString());
            // This is the same condition as the @bigVehicleId check above, so @uiMessageInID and
            // @bigVehicleId are always sent together or not at all.
            if (!string.IsNullOrEmpty(messageInID))
            {
                objDB.AddInParameter(objCMD, "@uiMessageInID", DbType.String, messageInID);
            }
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userID);

            // The caller owns the returned reader and must close it. Its result set depends on
            // which optional parameters were added above.
            sqlReader = (SqlDataReader)(((DataReaderWrapper)(objDB.ExecuteReader(objCMD))).InnerReader);
            return sqlReader;
        }


        #region GetMessageInType
        /// <summary>
        /// GetMessageInType 
        /// </summary>
        /// <param name="BoxID"></param>
        /// <param name="sentdate"></param>
        /// <param name="type"></param>
        /// <param name="userID"></param>
        /// <param name="messageInID"></param>
        /// <param name="vehicleID"></param>
        /// <returns></returns>
        public static DataSet DSGetMsgInfo(string BoxID, DateTime sentdate, int type, String userID, string messageInID, string vehicleID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMsgInfo");
            // Here an empty or null BoxID string omits @boxID, which matches the null check in
            // GetMsgInfo.
            if (!string.IsNullOrEmpty(BoxID))
            {
                objDB.AddInParameter(objCMD, "@boxID", DbType.String, BoxID.ToString());
            }
            // As in GetMsgInfo, the vehicle id goes only with a non-empty messageInID.
            if (!string.IsNullOrEmpty(messageInID))
            {
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleID);
            }

            objDB.AddInParameter(objCMD, "@sentdate", DbType.String, sentdate.ToString());
            objDB.AddInParameter(objCMD, "@type", DbType.String, type.ToString());
            if (!string.IsNullOrEmpty(messageInID))
            {
                objDB.AddInParameter(objCMD, "@uiMessageInID", DbType.String, messageInID);
            }
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userID);


            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion
        /// <summary>
        /// It Returns the Command List
        /// </summary>
        /// <param name="bigUserID"></param>
        /// <param name="bigOrganizationID"></param>
        /// <param name="IsTalmelinAdmin"></param>
        /// <returns></returns>
        public static DataSet GetCommands(long? bigUserID, long? bigOrganizationID, bool IsTalmelinAdmin)
        {
            objCMD = objDB.GetStoredProcCommand("RVLF_SP_GetCommands");
            // A null long? formats as an empty string, so a missing id reaches the procedure as ""
            // rather than as a null.
            objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, bigUserID.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            // IsTalmelinAdmin is passed as given to @bitIsNonTalmelinAdmin, as "True" or "False", with
            // no inversion here.
            objDB.AddInParameter(objCMD, "@bitIsNonTalmelinAdmin", DbType.String, IsTalmelinAdmin.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }
        
        /// <summary>
        /// It Returns the Command List
        /// </summary>
        /// <param name="bigUserID"></param>
        /// <param name="bigOrganizationID"></param>
        /// <param name="IsTalmelinAdmin"></param>
        /// <returns></returns>
        public static DataSet GetOTACommands(long? bigUserID, long? bigOrganizationID, bool IsTalmelinAdmin,bool Ispage)
        {
            objCMD = objDB.GetStoredProcCommand("RVLF_SP_GetCommands");
            objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, bigUserID.ToString());
            // A null organization id becomes an empty string, as in GetCommands.
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@bitIsNonTalmelinAdmin", DbType.String, IsTalmelinAdmin.ToString());
            // This is the only difference from GetCommands: the extra @bitIspage flag on the same
            // procedure.
            objDB.AddInParameter(objCMD, "@bitIspage", DbType.String, Ispage.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }

        /// <summary>
        /// It Returns the MesageInType List
        /// </summary>
        /// <param name="bigUserID"></param>
        /// <param name="bigOrganizationID"></param>
        /// <param name="IsTalmelinAdmin"></param>
        /// <returns></returns>
        public static DataSet GetMessageInTypes(long? bigUserID, long? bigOrganizationID, bool IsTalmelinAdmin)
        {
            objCMD = objDB.GetStoredProcCommand("RVLF_SP_GetMessageInTypes");
            objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, bigUserID.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@bitIsNonTalmelinAdmin", DbType.String, IsTalmelinAdmin.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }

        /// <summary>
        /// Updates Address with BG Process 
        /// </summary>
        /// <param name="Latitude"></param>
        /// <param name="Longitude"></param>
        /// <param name="address"></param>
        public static void UpdateAddress_withBG(string Latitude, string Longitude, string address, string NrLandMark, Guid messageInID)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateAddress_BgProcess");

            objDB.AddInParameter(objCMD, "@latitude", DbType.String, Latitude);
            objDB.AddInParameter(objCMD, "@longitude", DbType.String, Longitude);
            objDB.AddInParameter(objCMD, "@vcstreetaddress", DbType.String, address);
            objDB.AddInParameter(objCMD, "@vcnearestlandmark", DbType.String, NrLandMark);
            // The Guid is sent in its default "D" text form: 32 hex digits in five
            // hyphen-separated groups.
            objDB.AddInParameter(objCMD, "@vcmessageInID", DbType.String, messageInID.ToString());
            // ExecuteNonQuery discards any result rows. No count is reported back to the caller.
            objDB.ExecuteNonQuery(objCMD);
        }


        #region UpdateAddress_withBGXML
        /// <summary>
        /// UpdateAddress_withBGXML which contains  
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="affectedCount"></param>
        /// 
        public static void UpdateAddress_withBGXML(DataSet ds, out string affectedCount)
        {
            // Tables[1] requires the dataset to hold at least two tables. Indexing throws before
            // the null check can apply.
            if (ds.Tables[1] != null)
            {
                using (StringWriter sw = new StringWriter())
                {
                    // WriteXml on a StringWriter produces the table rows as an XML fragment. The
                    // procedure receives this as its @TableXML value.
                    ds.Tables[1].WriteXml(sw);

                    // NotificationXML is per-thread static. When the table write is skipped, the XML
                    // left by the previous call on this thread is what gets sent below.
                    NotificationXML = sw.ToString();

                }
            }

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateAddress_BgProcessTest");

            // DbType.Xml sends the text as an xml parameter, so malformed XML fails at the server.
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, NotificationXML);

            // ExecuteScalar yields the first column of the first row. Convert.ToString turns a
            // null or DBNull result into an empty string, so affectedCount is empty when the
            // procedure returns no rows.
            affectedCount = Convert.ToString(objDB.ExecuteScalar(objCMD));
        }

        #endregion

        /// <summary>
        /// UpdateAddress_withBGParallelProcess.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="affectedCount"></param>
        /// 
        public static void UpdateAddress_withBGParallelProcess(DataTable dt, out string affectedCount)
        {
            // The null check guards only the XML step. dt.TableName is read below without a check,
            // so dt must not be null.
            if (dt != null)
            {
                using (StringWriter sw = new StringWriter())
                {
                    dt.WriteXml(sw);

                    // The per-thread static field carries the last written XML. If this block is
                    // skipped, the earlier value on this thread is reused.
                    NotificationXML = sw.ToString();

                }
            }

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateAddress_BgProcessTest");
            // TableName goes with the XML so the procedure can tell which table the rows belong
            // to. For example, "Address" for a table created with that name.
            objDB.AddInParameter(objCMD, "@TableName", DbType.String, dt.TableName.ToString());
            // @TableXML holds whatever NotificationXML contains at this point. See the note above
            // on a null dt.
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, NotificationXML);

            // An empty string means the procedure returned no row or a null first column.
            affectedCount = Convert.ToString(objDB.ExecuteScalar(objCMD));
        }

        #endregion


        /// <summary>
        /// GetLatLng_ForBG to get latitue and Longitude
        /// </summary>
        /// <returns></returns>
        public static DataSet GetLatLng_ForBG()
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLatLng_ForBG");

            return objDB.ExecuteDataSet(objCMD);

        }
        /// <summary>
        /// GetLatLng_ForBG to get latitue and Longitude
        /// </summary>
        /// <returns></returns>
        public static DataSet GetLatLng_ForBG_Back()
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLatLng_ForBG_Back");

            return objDB.ExecuteDataSet(objCMD);

        }
        /// <summary>
        /// GetLatLng_ForBG_Back_BatchProcess To Get Batch Process
        /// </summary>
        /// <returns></returns>
        public static DataSet GetLatLng_ForBG_Back_BatchProcess()
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLatLng_ForBG_BatchProcess");

            return objDB.ExecuteDataSet(objCMD);

        }
        /// <summary>
        /// GetLatLng_ForBG_Back_ByOrg For Org Batch PRocess
        /// </summary>
        /// <returns></returns>
        public static DataSet GetLatLng_ForBG_Back_ByOrg()
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLatLng_ForBG_ByOrg");

            return objDB.ExecuteDataSet(objCMD);

        }
        /// <summary>
        /// GetLatLng_ForBG_ParallelBatchProcess For ParallelBatchProcess
        /// </summary>
        /// <returns></returns>
        public static DataSet GetLatLng_ForBG_ParallelBatchProcess()
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLatLng_ForBG_ParallelBatchProcess");

            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// GetLatLng_ForBG_WeatherInfo For Weather update
        /// </summary>
        /// <returns></returns>
        public static DataSet GetLatLng_ForBG_WeatherInfo()
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLatLng_ForBG_WeatherInfo");

            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// UpdateWeather_withBGParallelProcess to get Update 
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="affectedCount"></param>
        public static void UpdateWeather_withBGParallelProcess(DataTable dt, out string affectedCount)
        {
            // As in the address variant, only the XML write is guarded. dt.TableName below needs a
            // non-null dt.
            if (dt != null)
            {
                using (StringWriter sw = new StringWriter())
                {
                    dt.WriteXml(sw);
                    NotificationXML = sw.ToString();
                }
            }
            // The weather update follows the same protocol as UpdateAddress_withBGParallelProcess:
            // a table name plus the rows as XML, and a scalar count back.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateWeather_BgProcessTest");
            objDB.AddInParameter(objCMD, "@TableName", DbType.String, dt.TableName.ToString());
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, NotificationXML);

            // affectedCount is the string form of the first column of the first row, or empty when
            // there is none.
            affectedCount = Convert.ToString(objDB.ExecuteScalar(objCMD));
        }

        /// <summary>
        /// GetLatLng_ForBG_Google
        /// </summary>
        /// <returns></returns>
        public static DataSet GetLatLng_ForBG_Google()
        {

            // The brackets quote the procedure name for SQL Server. They are not part of the name
            // itself.
            objCMD = objDB.GetStoredProcCommand("[rvlf_sp_GetLatLng_ForBG_Google]");

            return objDB.ExecuteDataSet(objCMD);

        }
        /// <summary>
        /// SendCommandChecking 
        /// </summary>
        /// <param name="FleetID"></param>
        /// <param name="UserID"></param>
        /// <param name="VehicleID"></param>
        /// <returns></returns>
        public static DataTable SendCommandChecking(string FleetID, string UserID, string VehicleID)
        {
            // This reuses the vehicle-by-fleet procedure and adds @bigVehicleID to narrow it to
            // one vehicle.
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetVehicleByFleetID");

            objDB.AddInParameter(objCMD, "@FleetID", DbType.String, FleetID);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, VehicleID);

            DataSet ds = objDB.ExecuteDataSet(objCMD);

            // Only the first result set is returned. The procedure must produce one.
            return ds.Tables[0];


        }

        #region UpdateHistory
        /// <summary>
        /// UpdateHistory including the parameters like startdate , EndDate , FleetID,OrgID and UserID
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="FleetID"></param>
        /// <param name="OrgID"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public static DataTable UpdateHistory(DateTime startDate, DateTime endDate, string FleetID, long OrgID, long UserID)
        {

            // Although named UpdateHistory, the method only reads: it runs a select procedure and
            // returns its first table.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOTACommands");
            objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, startDate.ToString());
            objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, endDate.ToString());
            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, FleetID);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgID.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID.ToString());
            DataSet ds = objDB.ExecuteDataSet(objCMD);

            // The first result set must exist or indexing throws.
            return ds.Tables[0];


        }

        #endregion

        #region GetMapItValuesForFullScreen
        /// <summary>
        /// GetMapItValuesForFullScreen with the parameters BoxId and UserId
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMapItValuesForFullScreen(String Boxid,String UserID)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMapItValuesForFullScreen");
            objDB.AddInParameter(objCMD, "@bigBoxId", DbType.String, Boxid);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);
            DataSet ds = objDB.ExecuteDataSet(objCMD);

            // Only the first table is returned, so the procedure must return at least one.
            return ds.Tables[0];


        }
        #endregion

        #region GetMapItValuesForFullScreenAdv
        /// <summary>
        /// GetMapItValuesForFullScreenAdv with the parameters BoxId and UserId
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMapItValuesForFullScreenAdv(String Boxid, String UserID)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetMapItValuesForFullScreenAdv");
            objDB.AddInParameter(objCMD, "@bigBoxId", DbType.String, Boxid);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);
            DataSet ds = objDB.ExecuteDataSet(objCMD);

            // This needs at least one result set, as in the non-Adv variant.
            return ds.Tables[0];


        }
        #endregion


        #region GetCommandsMessage
        /// <summary>
        /// GetCommandsMessage including the parameter userid
        /// </summary>
        /// <param name="bigUserID"></param>
        /// <returns></returns>
        public static DataSet GetCommandsMessage(long? bigUserID)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetCommandsandMessages");
            // A null user id is sent as an empty string.
            objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, bigUserID.ToString());
            return objDB.ExecuteDataSet(objCMD);


        }
        #endregion
        #region TripHistory_Grid
        /// <summary>
        /// TripHistory_Grid involves the parameters like vehicleId,DateTime startDate,DateTime endDat,Timeint,By Order,userId,ismdt and isMessage
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="timeInt"></param>
        /// <param name="orderby"></param>
        /// <param name="UserId"></param>
        /// <param name="IsMDT"></param>
        /// <param name="IsMessages"></param>
        /// <returns></returns>
        public static DataSet TripHistory_Grid(string vehicleId, DateTime startDate, DateTime endDate, int timeInt, string orderby, long UserId, bool IsMDT, int IsMessages)
        {


            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AdvHistoryTripSum");


            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleId);
            objDB.AddInParameter(objCMD, "@startdate", DbType.String, startDate.ToString());
            objDB.AddInParameter(objCMD, "@enddate", DbType.String, endDate.ToString());
            objDB.AddInParameter(objCMD, "@interval", DbType.String, timeInt.ToString());
            objDB.AddInParameter(objCMD, "@orderby", DbType.String, orderby);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());
            objDB.AddInParameter(objCMD, "@bitIsMDTMsg", DbType.String, IsMDT.ToString());
            objDB.AddInParameter(objCMD, "@bitIsMessage", DbType.String, IsMessages.ToString());

            return objDB.ExecuteDataSet(objCMD);
        }

        #endregion
        #region Get CompactorType
        /// <summary>
        /// Get CompactorType 
        /// </summary>
        /// <returns></returns>

        public static DataSet GetCompactorType(String VehicleId, String OrganizationId, String UserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_GetCompactorType");
            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, VehicleId);
            // ToString on a string returns the same instance, so a null OrganizationId throws
            // here.
            objDB.AddInParameter(objCMD, "@OrganizationId", DbType.String, OrganizationId.ToString());
            // A null UserId throws here for the same reason.
            objDB.AddInParameter(objCMD, "@UserId", DbType.String, UserId.ToString());
           return objDB.ExecuteDataSet(objCMD);

        }
        #endregion
        #region LoadSLDData

        /// <summary>
        /// LoadSLDData to get Data
        /// </summary>
        /// <param name="boxId"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public static DataSet LoadSLDData(string BoxID, string UserID)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetMonitorData_SLD");

            objDB.AddInParameter(objCMD, "@BoxID", DbType.String, BoxID);

            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);

            return objDB.ExecuteDataSet(objCMD);
        }

        #endregion

        /// <summary>
        /// This method will Get Trend Params for selected Controller
        /// </summary>
        /// <param name="htParam"></param>
        /// <returns></returns>
        public static DataSet LoadTrendParams(System.Collections.Generic.Dictionary<string, string> htParam)
        {
            // The catch only rethrows. "throw;" keeps the original stack trace.
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_LoadTrendParamByVehicleId");

                // Dictionary's enumerator implements IDictionaryEnumerator, so each entry gives a
                // key and value directly. Keys must be the full parameter names, including the
                // "@", and they are added in the dictionary's enumeration order.
                IDictionaryEnumerator myEnumerator = htParam.GetEnumerator();

                while (myEnumerator.MoveNext())
                {
                    // Value.ToString() throws on a null value, so every entry needs a non-null
                    // value.
                    objDB.AddInParameter(objCMD, myEnumerator.Key.ToString(), System.Data.DbType.String, myEnumerator.Value.ToString());
                }

                // An empty dictionary runs the procedure with no parameters, relying on its
                // defaults.
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }

        }

    }
}
