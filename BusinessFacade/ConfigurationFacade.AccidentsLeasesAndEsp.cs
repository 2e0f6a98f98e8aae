/*
 * Turns method arguments into stored-procedure calls through the Enterprise Library database
 * object objDB, covering fuel import, accident records, lease summaries and renewals,
 * temporary-user vehicle access, controller and ESP configuration, reefer alert thresholds and
 * report parameters. Every method takes the same path: it asks objDB for a command bound to a
 * named procedure, stores it in the shared static field objCMD, adds input parameters to that
 * command, and then either returns objDB.ExecuteDataSet or runs ExecuteNonQuery. Several methods
 * accept a Hashtable or Dictionary and turn each entry into one parameter, using the key as the
 * parameter name and the value's string form as its value. Callers of those methods must therefore
 * supply keys that match the procedure's parameter names exactly. The connection string and objDB
 * are static, so they are built once when the class is first initialized and every call goes to
 * the same database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.IO;
using System.Linq;

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        // connection string
        public static String sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
        /// <summary>
        /// Static field initializers in one file run in textual order, so sqlConnection is already
        /// decrypted when this line runs; moving this field above it would hand an unset string to
        /// SqlDatabase. If the Constring setting is missing, the ToString call above throws during
        /// type initialization and no member of the class can be used.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);

        #region "Import Container Fuel Details"

       
        /// <summary>
        /// Sends the first table of the DataSet to the import procedure as a single XML value,
        /// together with the organization and user ids. Nothing is read back, and dsImport is not
        /// changed even though it is passed by ref.
        /// </summary>
        public static void ImportContainerFuelDetails(ref DataSet dsImport, string OrgID, string UserID)
        {
            // Stays empty when the first table is null, and in that case the procedure receives an
            // empty XML string.
            string importXml = string.Empty;

            if (dsImport.Tables[0] != null)
            {
                using (StringWriter sw = new StringWriter())
                {
                    // Only Tables[0] is serialized, so any other tables in the DataSet are never
                    // sent to the database.
                    dsImport.Tables[0].WriteXml(sw);
                    importXml = sw.ToString();
                }
            }

            // The command is stored in objCMD, so each parameter must be added after this call and
            // before the execute call below.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_ImportContainerFuelDetails");
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, (object)importXml);
            objDB.AddInParameter(objCMD, "@OrgID", DbType.String, (object)OrgID);
            objDB.AddInParameter(objCMD, "@UserID", DbType.String, (object)UserID);
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region "For Accident Management"
        public static void SaveAMS(int nOperation, int nAccidentId, int nFleetId, int nVehicleID, int nDriverId, int nAccidentTypeId, string dAccidentDate, string sLocation, int nTrip, string sRouteName, string sSupervisorName, int nAccidentReasonId, bool bAnyOneInjured, string sInjuredComments, int nNoOfPassenger, int nNoOfPassengersInjured, string sDamageDetails, string sDamageCost, string sCompensationPaid, bool bIsInsuranceCoverage, bool bIsInsuranceClaimed, string sInsuranceComments, string sClaimedCost, string dClaimedOn, int nCorrectiveActionId, string sActionTaken, int nUserId, int nOrgId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAccidentDetails");
            // Worked example: with nOperation 1 no @nAccidentId is added, so the procedure gets no
            // id; with nOperation 2 the id, for instance 57, is sent as the string "57".
            if (nOperation > 1)
                objDB.AddInParameter(objCMD, "@nAccidentId", DbType.String, nAccidentId.ToString());
            objDB.AddInParameter(objCMD, "@nFleetId", DbType.Int32, nFleetId);
            objDB.AddInParameter(objCMD, "@nVehicleId", DbType.Int32, nVehicleID);
            objDB.AddInParameter(objCMD, "@nDriverId", DbType.Int32, nDriverId);
            objDB.AddInParameter(objCMD, "@nAccidentTypeId", DbType.Int32, nAccidentTypeId);
            // The date arrives as text and is passed on as text, so its format has to be one that
            // the procedure can parse.
            objDB.AddInParameter(objCMD, "@dAccidentDate", DbType.String, dAccidentDate.ToString());
            objDB.AddInParameter(objCMD, "@vLocation", DbType.String, sLocation);
            objDB.AddInParameter(objCMD, "@nTrip", DbType.Int32, nTrip);
            objDB.AddInParameter(objCMD, "@vRouteName", DbType.String, sRouteName);
            objDB.AddInParameter(objCMD, "@vSupervisorName", DbType.String, sSupervisorName);
            objDB.AddInParameter(objCMD, "@nAccidentReasonId", DbType.Int32, nAccidentReasonId);
            objDB.AddInParameter(objCMD, "@bIsAnyOneInjured", DbType.Boolean, bAnyOneInjured);
            objDB.AddInParameter(objCMD, "@vAnyOneInjuredComments", DbType.String, sInjuredComments);
            objDB.AddInParameter(objCMD, "@nNoOfPassengers", DbType.Int32, nNoOfPassenger);
            objDB.AddInParameter(objCMD, "@nNoOfPassengersInjured", DbType.Int32, nNoOfPassengersInjured);
            objDB.AddInParameter(objCMD, "@vDamageDetails", DbType.String, sDamageDetails);
            objDB.AddInParameter(objCMD, "@vDamageCost", DbType.String, sDamageCost);
            objDB.AddInParameter(objCMD, "@vCompensationPaid", DbType.String, sCompensationPaid);

            // Parameters are matched by name against the procedure, so these spellings have to
            // stay exactly as written or the call fails to bind.
            objDB.AddInParameter(objCMD, "@bIsInsuraceCoverage", DbType.String, bIsInsuranceCoverage);
            objDB.AddInParameter(objCMD, "@bIsInsuranceClaimed", DbType.String, bIsInsuranceClaimed);
            objDB.AddInParameter(objCMD, "@vInsuranceComents", DbType.String, sInsuranceComments);
            objDB.AddInParameter(objCMD, "@vClaimedCost", DbType.String, sClaimedCost);
            // A null or empty claim date leaves @dClaimedOn out of the command entirely rather
            // than sending an empty string.
            if (!(string.IsNullOrEmpty(dClaimedOn))) objDB.AddInParameter(objCMD, "@dClaimedOn", DbType.String, dClaimedOn);
            objDB.AddInParameter(objCMD, "@vActionTaken", DbType.String, sActionTaken);

            objDB.AddInParameter(objCMD, "@nUserId", DbType.Int32, nUserId);
            objDB.AddInParameter(objCMD, "@nOrganizationId", DbType.Int32, nOrgId);
            // Parameters are bound by name for stored procedures, so adding these last has no
            // effect on which procedure argument each value fills.
            objDB.AddInParameter(objCMD, "@nCorrectiveActionId", DbType.Int32, nCorrectiveActionId);
            objDB.AddInParameter(objCMD, "@nOperationType", DbType.Int32, nOperation);
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Runs the accident-type procedure with caller-built parameters. When type is "S" the
        /// result sets are returned; any other value runs the procedure as a write and returns a
        /// new, table-less DataSet.
        /// </summary>
        public static DataSet funAMSType(Hashtable htPackage, string type)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AMSTypeMstr");

            IDictionaryEnumerator en = htPackage.GetEnumerator();
            while (en.MoveNext())
            {
                // Each key becomes a parameter name and each value's ToString becomes its value; a
                // null value throws NullReferenceException before the procedure is called.
                objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, en.Value.ToString());
            }

            DataSet dsLst = new DataSet();
            // The comparison is case-sensitive, so "s", null, or any other string takes the
            // non-query branch.
            if (type == "S")
            {
                dsLst = objDB.ExecuteDataSet(objCMD);
            }
            else
            {
                objDB.ExecuteNonQuery(objCMD);
            }

            return dsLst;
        }

        /// <summary>
        /// Same pattern as funAMSType, applied to the corrective-action procedure: type "S" returns
        /// the rows, while anything else executes and returns an empty DataSet.
        /// </summary>
        public static DataSet funAMSAction(Hashtable htPackage, string type)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AMScorrectiveAct");

            IDictionaryEnumerator en = htPackage.GetEnumerator();
            while (en.MoveNext())
            {
                objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, en.Value.ToString());
            }

            DataSet dsLst = new DataSet();
            if (type == "S")
            {
                dsLst = objDB.ExecuteDataSet(objCMD);
            }
            else
            {
                objDB.ExecuteNonQuery(objCMD);
            }

            return dsLst;
        }

        /// <summary>
        /// Same pattern again for accident reasons, with the same rules for the type flag and for
        /// the Hashtable keys.
        /// </summary>
        public static DataSet funAMSReasons(Hashtable htPackage, string type)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AMSReasons");

            IDictionaryEnumerator en = htPackage.GetEnumerator();
            while (en.MoveNext())
            {
                objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, en.Value.ToString());
            }

            DataSet dsLst = new DataSet();
            if (type == "S")
            {
                dsLst = objDB.ExecuteDataSet(objCMD);
            }
            else
            {
                objDB.ExecuteNonQuery(objCMD);
            }

            return dsLst;
        }

        /// <summary>
        /// Returns the accident groups for one organization; the id is passed through as a string.
        /// </summary>
        public static DataSet funAMSReaonGroups(string OrgId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AccidentGroup");

            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrgId);

            DataSet dsLst = new DataSet();
            dsLst = objDB.ExecuteDataSet(objCMD);

            return dsLst;
        }
        #endregion
        #region "Vehicle onRoade Active Report"

        /// <summary>
        /// Builds the vehicle-on-road query from a dictionary of parameter names and values, then
        /// returns the procedure's result sets.
        /// </summary>
        public static DataSet GetVORInfo(Dictionary<string, string> htVOR)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_VORDetails");
                // Dictionary's enumerator implements IDictionaryEnumerator, so the same Key and
                // Value loop used with Hashtable works here.
                IDictionaryEnumerator en = htVOR.GetEnumerator();
                while (en.MoveNext())
                {
                    // Entries whose value is null are skipped, so those parameters are simply not
                    // added to the command instead of causing an exception.
                    if (en.Key != null && en.Value != null)
                    {
                        objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, en.Value.ToString());
                    }
                }
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        
        #region "KPI Configuration"
        /// <summary>
        /// Takes no parameters and returns whatever the KPI type procedure selects.
        /// </summary>
        public static DataSet GetKPITypes()
        {
            DataSet dsKPI = new DataSet();
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetKPITypes");
            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion

        #region "Vehicle Lease Management"

        /// <summary>
        /// Returns the lease summary for a vendor, fleet and vehicle, scoped to the organization
        /// and user. Each id goes out under DbType.String.
        /// </summary>
        public static DataSet GetLeaseSummary(long vendorId, long fleetID, long vehicleId, int OrganizationId, int UserId) 
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetLeaseSummary");
                objDB.AddInParameter(objCMD, "@intVendorId", DbType.String, vendorId.ToString());
                // fleetID is passed as a long rather than being converted with ToString like the
                // ids around it.
                objDB.AddInParameter(objCMD, "@intFleetId", DbType.String, fleetID);
                objDB.AddInParameter(objCMD, "@intVehicleId", DbType.String, vehicleId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@intUserid", DbType.String, UserId.ToString());

                return objDB.ExecuteDataSet(objCMD);

            }
            catch (Exception ex)
            {
                throw ex;
            }            
        }

        /// <summary>
        /// Loads the lease settings for one vendor-vehicle settings record.
        /// </summary>
        public static DataSet LoadLeaseSettings(Nullable<long> VendorVehicleSettingsId, Nullable<long> OrganizationId, Nullable<long> UserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_LoadLeaseSettings");
                // ToString on a Nullable<long> with no value returns an empty string, so a null id
                // is sent as "" rather than as a database null.
                objDB.AddInParameter(objCMD, "@bigVendorVehicleSettingsId", DbType.String, VendorVehicleSettingsId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId.ToString());               
                objDB.AddInParameter(objCMD, "@bigUserid", DbType.String, UserId.ToString());               

                return objDB.ExecuteDataSet(objCMD);

            }
            catch (Exception ex)
            {
                throw ex;
            }            
        }


        /// <summary>
        /// Saves one lease renewal. The contract dates, notification settings, distance and
        /// engine-hour limits and remarks are passed straight through as named parameters.
        /// </summary>
        public static void SaveLeaseRenewal(string VendorVehicleSettingsId, Nullable<DateTime> ContractFrom, Nullable<DateTime> ContractTo, string ExpNotificationType, string ExpNotification1, string ExpNotification2, string MonthlyRunningDist, bool IsDistanceNotify, string MonthlyEngineHrs, bool IsEngineHrsNotify, string IsRenew, string Remarks, Nullable<long> CreatedBy, Nullable<DateTime> CreatedDateTime)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveLeaseRenewal");
            objDB.AddInParameter(objCMD, "@bigVendorVehicleSettingsId", DbType.String, VendorVehicleSettingsId.ToString());
            // The nullable dates are passed as objects under DbType.String, so a contract date
            // with no value goes to the database without any prior conversion in this method.
            objDB.AddInParameter(objCMD, "@dtContractFrom", DbType.String, ContractFrom);
            objDB.AddInParameter(objCMD, "@dtContractTo", DbType.String, ContractTo);
            objDB.AddInParameter(objCMD, "@intExpNotificationType", DbType.String, ExpNotificationType);
            objDB.AddInParameter(objCMD, "@intExpNotification1", DbType.String, ExpNotification1);
            objDB.AddInParameter(objCMD, "@intExpNotification2", DbType.String, ExpNotification2);
            objDB.AddInParameter(objCMD, "@intMonthlyRunningDist", DbType.String, MonthlyRunningDist);
            objDB.AddInParameter(objCMD, "@bitIsDistanceNotify", DbType.String, IsDistanceNotify);
            objDB.AddInParameter(objCMD, "@intMonthlyEngineHrs", DbType.String, MonthlyEngineHrs);
            objDB.AddInParameter(objCMD, "@bitIsEngineHrsNotify", DbType.String, IsEngineHrsNotify);
            objDB.AddInParameter(objCMD, "@bitIsRenew", DbType.String, IsRenew);
            objDB.AddInParameter(objCMD, "@vcRemarks", DbType.String, Remarks);
            objDB.AddInParameter(objCMD, "@bigCreatedBy", DbType.String, CreatedBy);
            // The creation timestamp is taken here as the current UTC time at the moment of the
            // call.
            objDB.AddInParameter(objCMD, "@dtCreatedDateTime", DbType.String, DateTime.Now.ToUniversalTime());           
            objDB.ExecuteNonQuery(objCMD);
        }
             
        #endregion

        #region "Temp User Tracking"
        /// <summary>
        /// Returns live tracking data for one ticket id; GetTicketLiveDataTempUser below takes the
        /// same single parameter but calls the temporary-user procedure instead.
        /// </summary>
        public static DataSet GetTicketLiveData(string TicketID)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetTicketLiveData");
            objDB.AddInParameter(objCMD, "@TicketID", DbType.String, TicketID.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }

        /// <summary>
        /// Same call shape as GetTicketLiveData, routed to the temporary-user procedure.
        /// </summary>
        public static DataSet GetTicketLiveDataTempUser(string TicketID)
        {
            objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetTicketLiveDataTempUser");
            objDB.AddInParameter(objCMD, "@TicketID", DbType.String, TicketID.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }
        #endregion

        #region "Temp User Vehicle Assignment / Unassignment"

        public static DataSet GetTempUserVehicles(string FleetID, string OrganizationId, string isAssigned, string bigQueryingUser)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTempUserVehicles");
            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, FleetID);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId);
            objDB.AddInParameter(objCMD, "@bitIsAssigned", DbType.String, isAssigned);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser);
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Grants a temporary user access to vehicles for a period, identified by email and mobile
        /// number. All vehicle ids travel together in a single string parameter.
        /// </summary>
        public static void AssignTempUserVehicles(string vcVehicleIDs, string Email, string MobileNo, Nullable<DateTime> dtExpiresFrom, Nullable<DateTime> dtExpiresTo, string Remarks, Nullable<long> CreatedBy, Nullable<DateTime> CreatedDateTime)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignTempUserVehicles");
            objDB.AddInParameter(objCMD, "@vcVehicleIDs", DbType.String, vcVehicleIDs);
            objDB.AddInParameter(objCMD, "@Email", DbType.String, Email);
            objDB.AddInParameter(objCMD, "@MobileNo", DbType.String, MobileNo);
            objDB.AddInParameter(objCMD, "@dtExpiresFrom", DbType.String, dtExpiresFrom);
            objDB.AddInParameter(objCMD, "@dtExpiresTo", DbType.String, dtExpiresTo);
            objDB.AddInParameter(objCMD, "@vcRemarks", DbType.String, Remarks);
            objDB.AddInParameter(objCMD, "@bigCreatedBy", DbType.String, CreatedBy);
            // As in SaveLeaseRenewal, the created timestamp is the current UTC time at the call.
            objDB.AddInParameter(objCMD, "@dtCreatedDateTime", DbType.String, DateTime.Now.ToUniversalTime());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Ends or changes a temporary assignment identified by its token. Here the operation time
        /// comes from the caller, unlike the assign call above, which stamps the current time
        /// itself.
        /// </summary>
        public static void UnAssignTempUserVehicle(string UniTokenId, string bitOperation, Nullable<long> bigOperationBy, Nullable<DateTime> dtOperationDateTime, string vcOperationRemarks)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UnAssignTempUserVehicle");
            objDB.AddInParameter(objCMD, "@UniTokenId", DbType.String, UniTokenId);
            objDB.AddInParameter(objCMD, "@bitOperation", DbType.String, bitOperation);
            objDB.AddInParameter(objCMD, "@bigOperationBy", DbType.String, bigOperationBy);
            objDB.AddInParameter(objCMD, "@dtOperationDateTime", DbType.String, dtOperationDateTime);
            objDB.AddInParameter(objCMD, "@vcOperationRemarks", DbType.String, vcOperationRemarks);
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

       

        #region "Hardware Config API Functions"
        /// <summary>
        /// Sends the box id, sequence number and opr value to the OTA packet procedure and returns
        /// its result sets.
        /// </summary>
        public static DataSet GetOTASeqNo(string boxID,string SeqNo,string opr)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOTALastPacket");
                objDB.AddInParameter(objCMD, "@Boxid", DbType.String, boxID);
                objDB.AddInParameter(objCMD, "@SeqNo", DbType.String, SeqNo);
                objDB.AddInParameter(objCMD, "@opr", DbType.String, opr);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
            
        }
        #endregion

        #region "Get Parameters for Live Status for Reefer Vehicles"
        /// <summary>
        /// Function : To Get available Parameters for Reefer Vehicle
        /// </summary>
        /// <param name="VehicleID"></param>
        /// <returns></returns>
        public static DataSet GetWriteParam(string VehicleID)
        {
            try
            {
                // The vehicle id is forwarded unchanged as @bigVehicleID.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetWriteParam");
                objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, VehicleID);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }

        }
        #endregion

        #region "Enhanced Sercurity Protocol Configurations"

        /// <summary>
        /// To Load The Data In The ESP Configuration Grid
        /// </summary>
        /// <param name="OrgId"></param>
        /// <returns></returns>
        public static DataSet LoadESPConfigData(string OrgId, string UserId)
        {
            try
            {
                // Organization and user ids scope the rows returned for the ESP configuration
                // grid.
                objCMD = objDB.GetStoredProcCommand("adr_sp_GetESPConfigurationData");
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgId);
                objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, UserId);

                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// To Bind The Control Ids into ToGrid for the Selected Esp From Grid
        /// </summary>
        /// <param name="htController"></param>
        /// <returns></returns>
        public static DataSet BindControllerIdsByESP(Hashtable htController)
        {
            try
            {
                // The Hashtable keys must be the procedure's parameter names, and a null value
                // throws before the call is made.
                objCMD = objDB.GetStoredProcCommand("adr_sp_BindControllerIdsByESP");
                IDictionaryEnumerator en = htController.GetEnumerator();
                while (en.MoveNext())
                {
                    objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, en.Value.ToString());
                }
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// To Check Is Controller  is exist or not
        /// </summary>
        /// <param name="htController"></param>
        /// <returns></returns>
        public static DataSet CheckControllerExists(Hashtable htController)
        {
            try
            {
                // The caller decides whether the controller exists by inspecting the returned
                // tables; this method only runs the query.
                objCMD = objDB.GetStoredProcCommand("adr_sp_CheckControllerExists");
                IDictionaryEnumerator en = htController.GetEnumerator();
                while (en.MoveNext())
                {
                    objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, en.Value.ToString());
                }
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Insert And Update And Delete ESP Into the Grid
        /// </summary>
        /// <param name="htController"></param>
        public static void SaveUpdateDeleteController(Hashtable htController)
        {
            try
            {
                // ExecuteDataSet is used even though nothing is returned to the caller, so any
                // rows the procedure selects are read and then dropped.
                objCMD = objDB.GetStoredProcCommand("adr_sp_SaveUpdateDeleteController");
                IDictionaryEnumerator en = htController.GetEnumerator();
                while (en.MoveNext())
                {
                    objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, en.Value.ToString());
                }
                objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Load Data of Control and Parameters from tables
        /// </summary>
        /// <param name="SiteId"></param>
        /// <param name="EquipmentId"></param>
        /// <param name="ControllerId"></param>
        /// <param name="OrgId"></param>
        /// <returns></returns>
        public static DataSet LoadControllerDetails(string SiteId, string EquipmentId, string ControllerId, string OrgId, string UserId)
        {
            try
            {
                // All five ids are forwarded as strings; the site, equipment and controller ids
                // select the controller, and the organization and user ids scope it.
                objCMD = objDB.GetStoredProcCommand("adr_sp_LoadControllerDetails");
                objDB.AddInParameter(objCMD, "@bigSiteId", DbType.String, SiteId);
                objDB.AddInParameter(objCMD, "@bigEquipmentId", DbType.String, EquipmentId);
                objDB.AddInParameter(objCMD, "@bigControllerId", DbType.String, ControllerId);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgId);
                objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, UserId);

                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        public static DataSet LoadControllersByDCSIM(string EquipmentId, string DSCIMId, string OrgId, string UserId)
        {
            try
            {
                // DSCIMId is sent as @tintDSCIMId, together with the equipment, organization and
                // user ids.
                objCMD = objDB.GetStoredProcCommand("adr_sp_LoadControllersByDCSIM");
                objDB.AddInParameter(objCMD, "@bigEquipmentId", DbType.String, EquipmentId);
                objDB.AddInParameter(objCMD, "@tintDSCIMId", DbType.String, DSCIMId);
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgId);
                objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, UserId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// To Insert , Update and Delete Data From Grid
        /// </summary>
        /// <param name="htController"></param>
        public static void SaveUpdateDeleteESPConfigData(Hashtable htController)
        {
            try
            {
                // Insert, update and delete all go through this single procedure, so the Hashtable
                // entries are what select the operation.
                objCMD = objDB.GetStoredProcCommand("adr_sp_SaveUpdateDeleteESPConfigData");
                IDictionaryEnumerator en = htController.GetEnumerator();
                while (en.MoveNext())
                {
                    objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, en.Value.ToString());
                }
                // As in SaveUpdateDeleteController, any result sets are read and then discarded.
                objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// To Load Datasets for ESP Config Dirctivites Drop Down
        /// </summary>
        /// <returns></returns>
        public static DataSet LoadSitesWithESPs(string OrgId, string UserId, bool IsTalmelinAdmin)
        {
            try
            {
                // IsTalmelinAdmin is a bool sent under DbType.String along with the organization
                // and user ids.
                objCMD = objDB.GetStoredProcCommand("adr_sp_LoadSitesWithESPs");
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgId);
                objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, UserId);
                objDB.AddInParameter(objCMD, "@IsTalmelinAdmin", DbType.String, IsTalmelinAdmin);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region "Parameter Detailes For Normal Alert"

        public static DataSet GetParameterdetails(string OrgId, string vehicleId)
        {
            try
            {
                // Returns the alert parameter details for one vehicle within an organization.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_Getparameterdetails");
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgId);
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region "Reefer Alerts"

        #region "Used in Reefer Alert Configuration Screen"

        /// <summary>
        /// Used In Reefer Alert Configuration Screen to Get Esp Layout details when selecting esp from the grid.
        /// </summary>
        /// <param name="htESPLayout"></param>
        /// <returns></returns>
        public static DataSet GetESPLayout(Hashtable htESPLayout)
        {
            try
            {
                // The Hashtable entries become the layout query's parameters, with each key used
                // as a parameter name.
                objCMD = objDB.GetStoredProcCommand("adr_sp_GetESPLayout");
                IDictionaryEnumerator en = htESPLayout.GetEnumerator();
                while (en.MoveNext())
                {
                    objDB.AddInParameter(objCMD, en.Key.ToString(), DbType.String, en.Value.ToString());
                }
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Used to save new values and update the existing once in Reefer Alert Configuration Screen.
        /// </summary>
        /// <param name="ParamId"></param>
        /// <param name="EquipmentId"></param>
        /// <param name="ControllerId"></param>
        /// <param name="Maxvalue"></param>
        /// <param name="MinValue"></param>
        /// <param name="OrganizationId"></param>
        /// <param name="UserId"></param>
        /// <param name="OperationType"></param>
        /// <param name="paramValueId"></param>
        /// <param name="FleetId"></param>
        public static void SaveParameterDetails(string ParamId, string EquipmentId, string ControllerId, string Maxvalue, string MinValue, long OrganizationId, long UserId, int OperationType, int paramValueId, string FleetId,int Isdeleted)
        {
            try
            {
                // One procedure handles both save and update; OperationType and paramValueId tell
                // the procedure which one applies. Isdeleted is also sent, as @IsDeleted.
                objCMD = objDB.GetStoredProcCommand("adr_sp_SaveandupdateParameters");
                objDB.AddInParameter(objCMD, "@ParamvalueId", DbType.String, paramValueId);
                objDB.AddInParameter(objCMD, "@ParamId", DbType.String, ParamId);
                // EquipmentId is sent under the name @vehicleId, so the procedure treats the
                // equipment id as the vehicle.
                objDB.AddInParameter(objCMD, "@vehicleId", DbType.String, EquipmentId);
                objDB.AddInParameter(objCMD, "@ControllerId", DbType.String, ControllerId);
                objDB.AddInParameter(objCMD, "@MaxValue", DbType.String, Maxvalue);
                objDB.AddInParameter(objCMD, "@MinValue", DbType.String, MinValue);
                objDB.AddInParameter(objCMD, "@OrganizationId", DbType.String, OrganizationId);
                objDB.AddInParameter(objCMD, "@userId", DbType.String, UserId);
                // The integer arguments are passed under DbType.String, just like the string ones.
                objDB.AddInParameter(objCMD, "@OperationType", DbType.String, OperationType);
                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, FleetId);
                objDB.AddInParameter(objCMD, "@IsDeleted", DbType.String, Isdeleted);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
        public static DataSet GetParameter(string OrganizationId, string UserId)
        {
            objCMD = objDB.GetStoredProcCommand("adr_Sp_GetParameterDetails");
            objDB.AddInParameter(objCMD, "@OrganizationId", DbType.String, OrganizationId);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId);
            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion

        #region "For Report Parameters"
        /// <summary>
        /// Turns each dictionary entry into a string parameter for the report-parameter procedure
        /// and returns its result sets.
        /// </summary>
        public static DataSet GetReportParameter(Dictionary<string, string> htParam)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_Sp_GetReport_Param");
            // The cast works because Dictionary's enumerator implements IDictionaryEnumerator.
            IDictionaryEnumerator ie = (IDictionaryEnumerator)htParam.GetEnumerator();
            while (ie.MoveNext())
            {
                // Unlike GetVORInfo, no null check is made here, so a null value throws
                // NullReferenceException before the procedure runs.
                objDB.AddInParameter(objCMD, ie.Key.ToString(), DbType.String, ie.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion
    }
}
