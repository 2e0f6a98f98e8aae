/*
 * Wraps stored procedures for fleets, fleet users and vehicles, fleet notifications, ROI costs and
 * landing pages in static methods that run through the class's shared objDB database object. Each
 * method builds a stored-procedure command into the shared static objCMD field, adds input
 * parameters by name, and then does one of three things: executes it for its side effects, returns
 * a DataSet or its first table, or returns an open SqlDataReader that is also kept in the shared
 * sqlReader field. Most methods take a string dictionary whose keys map onto procedure parameters,
 * and the rest take typed ids, some of them nullable. Apart from @isBitDelete and @TableXML, every
 * parameter is declared as DbType.String, so ids, flags and timestamps reach the server as text.
 * Most methods catch and rethrow any exception, so failures such as a missing dictionary key
 * surface to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.IO;



namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        /// <summary>
        /// Uses only the FleetID key and ignores any other keys; a missing FleetID key raises
        /// KeyNotFoundException from the indexer, which the catch below rethrows.
        /// </summary>
        public static void DeleteFleetNotifications(Dictionary<string, string> htFleet)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteFleetNotification");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleet["FleetID"]);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                // Rethrowing hands callers the same exception object that the dictionary or
                // database layer raised; nothing is logged or undone on failure.
                throw ex;
            }
        }
        /// <summary>
        /// Needs the FleetID, Email, SMS, Notify, Warning and Critical keys with exactly this
        /// casing. Every value except FleetID goes through ToString, so a null value for those keys
        /// throws NullReferenceException, while a null FleetID is passed on as it is.
        /// </summary>
        public static void UpdateNotifications(Dictionary<string, string> htNotify)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateEmailNotification");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htNotify["FleetID"]);
                objDB.AddInParameter(objCMD, "@Email", DbType.String, htNotify["Email"].ToString());
                objDB.AddInParameter(objCMD, "@SMS", DbType.String, htNotify["SMS"].ToString());
                objDB.AddInParameter(objCMD, "@Notify", DbType.String, htNotify["Notify"].ToString());
                objDB.AddInParameter(objCMD, "@Warning", DbType.String, htNotify["Warning"].ToString());
                objDB.AddInParameter(objCMD, "@Critical", DbType.String, htNotify["Critical"].ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads only the NotificationId key and returns every result set the procedure produces as
        /// the tables of one DataSet, in the order the procedure emits them.
        /// </summary>
        public static DataSet GetAllNotifications(Dictionary<string, string> htNotify)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetNotifications");
                objDB.AddInParameter(objCMD, "@NotificationId", DbType.String, htNotify["NotificationId"]);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// This GetAllFleets overload calls RVLT_SP_SelectAllFleets with the dictionary's FleetID
        /// value. The typed overload further down calls rvlf_sp_GetFleets and scopes the query by
        /// organization and querying user.
        /// </summary>
        public static DataSet GetAllFleets(Dictionary<string, string> htFleets)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_SelectAllFleets");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleets["FleetID"]);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The result comes back through the out parameter, not a return value. There is no
        /// try/catch, so exceptions propagate unchanged. A null OrganizationId or UserId is boxed
        /// to a null reference before it reaches AddInParameter.
        /// </summary>
        public static void GetAllROICosts(int CostId, Int16? OrganizationId, Int32? UserId, out DataSet dsROICosts)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllROICosts");
            objDB.AddInParameter(objCMD, "@CostId", DbType.String, CostId);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId);
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId);
            dsROICosts = objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// Parameters are added in a different order from the signature, with UserId last. For a
        /// stored-procedure command SqlClient matches parameters to the procedure by name, so this
        /// order has no effect. Any of the nullable arguments may be null.
        /// </summary>
        public static void GetVehicleCostAssignment(int? fleetId, Int16? OrganizationId, Int32? UserId, Int64? Vehicleid, Int16? Costtype, Int16? CostId, out DataSet dsROICosts)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicleCostAssignment");
            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId);
            objDB.AddInParameter(objCMD, "@vehicleId", DbType.String, Vehicleid);
            objDB.AddInParameter(objCMD, "@costtype", DbType.String, Costtype);
            objDB.AddInParameter(objCMD, "@CostId", DbType.String, CostId);
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId);
            dsROICosts = objDB.ExecuteDataSet(objCMD);
        }

        public static void SaveROICosts(Int64? CostID, string CostName, string CostDesc, Int16 CostTypeId, Int32 organizationId, Int32 userid, bool isDelete)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveROICost");
            // When CostID is null, @CostId is left off the command entirely instead of being sent
            // as a database null. The procedure then uses that parameter's declared default, and
            // SQL Server raises an error if it has none.
            if (CostID != null)
            {
                objDB.AddInParameter(objCMD, "@CostId", DbType.String, CostID.ToString());
            }
            // Only true is ever sent. When isDelete is false the parameter is omitted rather than
            // sent as false.
            if (isDelete)
            {
                objDB.AddInParameter(objCMD, "@isBitDelete", DbType.Boolean, true);
            }
            objDB.AddInParameter(objCMD, "@CostName", DbType.String, CostName);
            objDB.AddInParameter(objCMD, "@CostDesc", DbType.String, CostDesc);
            // CostTypeId is passed as a boxed short, while the two ids below are converted with
            // ToString first; under DbType.String both reach the server as text.
            objDB.AddInParameter(objCMD, "@CostTypeId", DbType.String, CostTypeId);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userid.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Serializes the whole costDetails table into one XML parameter, so all its rows reach
        /// rvlf_sp_SaveVehicleCost in a single call. fleetId may be null, but vehicleId may not.
        /// </summary>
        public static void SaveVehicleCosts(int? fleetId, int vehicleId, DataTable costDetails, Int32 organizationId, Int32 userid)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveVehicleCost");
            // Renames the caller's DataTable in place before serializing, because WriteXml names
            // each row element after the table and so writes every row as a ServiceDetails
            // element. The caller still sees the new name after this method returns.
            costDetails.TableName = "ServiceDetails";
            string costxml;

            // The StringWriter only buffers the XML in memory; disposing it after ToString leaves
            // costxml intact.
            using (StringWriter writer = new StringWriter())
            {
                // WriteXml with only a writer argument writes the data without an inline schema,
                // so the procedure receives plain row elements.
                costDetails.WriteXml(writer);
                costxml = writer.ToString();
            }

            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId);
            objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, vehicleId);
            // The XML text is sent as DbType.Xml, one of the two parameters in this file not
            // declared as DbType.String.
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, costxml);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userid.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// This overload sends only the user id. The next overload also sends a customer id and
        /// calls a different procedure.
        /// </summary>
        public static DataSet GetFleetByUser(long UserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFleetByUserId");
                // UserId is a long converted with ToString, so 1005 is sent as "1005".
                objDB.AddInParameter(objCMD, "@UserId", DbType.String, UserId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet GetFleetByUser(long UserId, string customerID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFleetByUser_Customer");
                objDB.AddInParameter(objCMD, "@UserId", DbType.String, UserId.ToString());
                // customerID is passed as given; unlike UserId, it is neither converted nor
                // checked for null here.
                objDB.AddInParameter(objCMD, "@CustomerID", DbType.String, customerID);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet GetLandingPages(Int64? bigModuleId, Int64? bigUserId, bool bitIsLogin)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLandingPages");
                // ToString on a null Int64? does not throw, so a null module or user id is sent as
                // text rather than as a database null.
                objDB.AddInParameter(objCMD, "@bigModuleId", DbType.String, bigModuleId.ToString());
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
                // bool.ToString yields "True" or "False", so the flag arrives as that text rather
                // than as a bit value.
                objDB.AddInParameter(objCMD, "@bitIsLogin", DbType.String, bitIsLogin.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Reads the key "FleetId" with a lower-case d, while the neighbouring fleet methods read
        /// "FleetID". The dictionary's default comparer is case-sensitive, so callers must supply
        /// this exact spelling.
        /// </summary>
        public static DataSet GetUnassignedFleetVehicles(Dictionary<string, string> htFleet)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUnassignedFleetVehicles");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleet["FleetId"]);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends the FleetID value without converting it, so a null value goes straight to
        /// AddInParameter.
        /// </summary>
        public static DataSet GetAllVehicles(Dictionary<string, string> htFleet)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllVehicles");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleet["FleetID"]);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Looks up by the FleetName key and returns only the first table of the DataSet. If the
        /// procedure returns no result set, Tables[0] throws IndexOutOfRangeException, which the
        /// catch rethrows.
        /// </summary>
        public static DataTable CheckFleet(Dictionary<string, string> htFleet)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckFleetName");
                objDB.AddInParameter(objCMD, "@FleetName", DbType.String, htFleet["FleetName"]);
                DataSet ds = objDB.ExecuteDataSet(objCMD);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Needs eleven dictionary keys. FleetID, OrgnID and CreatedBy are passed as stored, while
        /// the other eight go through ToString and so must not be null. The key here is "Emails",
        /// where UpdateNotifications reads "Email".
        /// </summary>
        public static void SaveFleet(Dictionary<string, string> htFleet)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveFleetName");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleet["FleetID"]);
                objDB.AddInParameter(objCMD, "@FleetName", DbType.String, htFleet["FleetName"].ToString());
                objDB.AddInParameter(objCMD, "@Description", DbType.String, htFleet["Description"].ToString());
                objDB.AddInParameter(objCMD, "@Notify", DbType.String, htFleet["Notify"].ToString());
                objDB.AddInParameter(objCMD, "@Warning", DbType.String, htFleet["Warning"].ToString());
                objDB.AddInParameter(objCMD, "@Critical", DbType.String, htFleet["Critical"].ToString());
                objDB.AddInParameter(objCMD, "@Emails", DbType.String, htFleet["Emails"].ToString());
                objDB.AddInParameter(objCMD, "@SMS", DbType.String, htFleet["SMS"].ToString());
                objDB.AddInParameter(objCMD, "@OrgnID", DbType.String, htFleet["OrgnID"]);
                objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, htFleet["CreatedBy"]);
                // The timestamp is taken here, not from the caller. The current local time is
                // converted to UTC and formatted with the current thread culture's default
                // pattern, so the text the procedure parses depends on the server's culture
                // settings.
                objDB.AddInParameter(objCMD, "@Date", DbType.String, System.DateTime.Now.ToUniversalTime().ToString());
                // The Timezone key feeds the @intTimeZomeID parameter.
                objDB.AddInParameter(objCMD, "@intTimeZomeID", DbType.String, htFleet["Timezone"].ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Takes no input and returns every result table from the procedure.
        /// </summary>
        public static DataSet GetOrganizationData()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationList");
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Keyed by FleetID alone, while SaveAssignedVehicles below takes one VehicleId per call,
        /// so assigning several vehicles takes one SaveAssignedVehicles call per vehicle.
        /// </summary>
        public static void DeleteVehicles(Dictionary<string, string> htFleet)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteVehicles");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleet["FleetID"]);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static void SaveAssignedVehicles(Dictionary<string, string> htVehicles)
        {
            try
            {
                // This uses rvlf_sp_SaveAssignedVehicles with the FleetID, VehicleId, IsActive and
                // AssignedBy keys, all of which must exist in htVehicles.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAssignedVehicles");
                // None of these four values goes through ToString, so a null value goes straight
                // to AddInParameter instead of throwing here.
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htVehicles["FleetID"]);
                objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, htVehicles["VehicleId"]);
                objDB.AddInParameter(objCMD, "@IsActive", DbType.String, htVehicles["IsActive"]);
                objDB.AddInParameter(objCMD, "@AssignedBy", DbType.String, htVehicles["AssignedBy"]);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Unlike GetAllUsers, this calls ToString on the FleetID value, so a null value throws
        /// NullReferenceException here.
        /// </summary>
        public static DataSet GetUnassignedFleetUsers(Dictionary<string, string> htFleetUsers)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUnassignedFleetUsers");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleetUsers["FleetID"].ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The FleetID value is passed unconverted.
        /// </summary>
        public static DataSet GetAllUsers(Dictionary<string, string> htFleet)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllUsers");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleet["FleetID"]);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Like DeleteVehicles, this takes only FleetID, while SaveAssignedUsers below takes one
        /// UserId per call.
        /// </summary>
        public static void DeleteUsers(Dictionary<string, string> htFleet)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteUsers");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleet["FleetID"]);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Needs the FleetID, UserId and AssignedBy keys; each value is passed unconverted.
        /// </summary>
        public static void SaveAssignedUsers(Dictionary<string, string> htFleetUsers)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAssignedUsers");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleetUsers["FleetID"]);
                objDB.AddInParameter(objCMD, "@UserId", DbType.String, htFleetUsers["UserId"]);
                objDB.AddInParameter(objCMD, "@AssignedBy", DbType.String, htFleetUsers["AssignedBy"]);
                objDB.ExecuteNonQuery(objCMD);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Reads only the FleetID key.
        /// </summary>
        public static void DeleteFleet(Dictionary<string, string> htFleet)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteFleets");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htFleet["FleetID"]);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Has no try/catch, so exceptions propagate directly. organizationID and queryingUser are
        /// always sent as text.
        /// </summary>
        public static DataSet GetAllFleets(Int64? fleetId, long organizationID, long queryingUser)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFleets");
            if (fleetId != null)
            {
                // @bigFleedID is added only for a non-null fleetId. When it is null the parameter
                // is left out, and the procedure runs with whatever default it declares for it.
                objDB.AddInParameter(objCMD, "@bigFleedID", DbType.String, fleetId.ToString());
            }
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, queryingUser.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }


        /// <summary>
        /// Sends FleetName untrimmed and Description trimmed. It returns the DataSet the procedure
        /// produces, so any rows the procedure selects reach the caller.
        /// </summary>
        public static DataSet Insert_Fleet(Dictionary<string, string> has_user)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_InsertFleetsgso");
                objDB.AddInParameter(objCMD, "@FleetName", DbType.String, has_user["FleetName"].ToString());
                objDB.AddInParameter(objCMD, "@Description", DbType.String, has_user["Description"].ToString().Trim());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static SqlDataReader GetFleetdetail(long UserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_SelToEditFleetgso");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, UserId.ToString());
                // The double cast unwraps the reader held by the Enterprise Library wrapper. It
                // succeeds only when ExecuteReader returns a DataReaderWrapper whose inner reader
                // is a SqlDataReader, and otherwise raises InvalidCastException.
                sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
                return sqlReader;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Trims FleetID, FleetName and Description before sending them; a missing key or a null
        /// value for any of them throws.
        /// </summary>
        public static void Edit_FleetMgmtdetails(Dictionary<string, string> Has_UserUpdate)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_UpdateFleetgso");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, Has_UserUpdate["FleetID"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@FleetName", DbType.String, Has_UserUpdate["FleetName"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@Description", DbType.String, Has_UserUpdate["Description"].ToString().Trim());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Takes no input and returns all result tables.
        /// </summary>
        public static DataSet GetAllEmailDetails()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_selectEmailinFleetgso");
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads seven keys, including lower-case "sms" where UpdateNotifications reads "SMS".
        /// Every value is trimmed, so surrounding whitespace never reaches the procedure.
        /// </summary>
        public static void Edit_Emaildetails(Dictionary<string, string> Has_UserUpdate)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_UpdateEmailinFleetgso");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, Has_UserUpdate["FleetID"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@FleetName", DbType.String, Has_UserUpdate["FleetName"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@Email", DbType.String, Has_UserUpdate["Email"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@Notify", DbType.String, Has_UserUpdate["Notify"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@Warning", DbType.String, Has_UserUpdate["Warning"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@Critical", DbType.String, Has_UserUpdate["Critical"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@sms", DbType.String, Has_UserUpdate["sms"].ToString().Trim());
                objDB.ExecuteNonQuery(objCMD);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static SqlDataReader GetEmaildetail(long UserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_seltoeditEmailinFleetgso");
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, UserId.ToString());
                sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
                return sqlReader;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Takes no input and returns all result tables.
        /// </summary>
        public static DataSet GetAllVehicleType()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_selectvehicleType");
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Takes no input and returns all result tables.
        /// </summary>
        public static DataSet GetAllBoxid()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_selAllBoxID");
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static void Insert_Vehicle(Dictionary<string, string> has_user)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_InsertVechile");
                objDB.AddInParameter(objCMD, "@Name", DbType.String, has_user["VehicleDescription"].ToString());
                objDB.AddInParameter(objCMD, "@Vin", DbType.String, has_user["Vin"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@LicensePlate", DbType.String, has_user["LicensePlate"].ToString());
                objDB.AddInParameter(objCMD, "@VehicleTypeId", DbType.String, has_user["VehicleTypeId"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@MakeId", DbType.String, has_user["MakeId"].ToString());
                objDB.AddInParameter(objCMD, "@ModelId", DbType.String, has_user["ModelId"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@ModelYear", DbType.String, has_user["ModelYear"].ToString());
                objDB.AddInParameter(objCMD, "@Color", DbType.String, has_user["Color"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@Email", DbType.String, has_user["Email"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@BoxId", DbType.String, has_user["BoxId"].ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Takes no input and returns all result tables.
        /// </summary>
        public static DataSet GetAllVehicleDetails()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_selectallvehicle");
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static DataSet GetVehicleByFleetID(long FleetId, string UserID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetVehicleByFleetID");
                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, FleetId.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static SqlDataReader GetVehicleDetailsforedit(long UserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_selectvehicleForEdit");
                objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, UserId.ToString());
                sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
                return sqlReader;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
