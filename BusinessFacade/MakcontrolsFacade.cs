/*
 * Runs stored procedures on one SQL Server database for device, energy, equipment, spare-order,
 * service-log, gateway and shift data, and sends an HTML acknowledgement mail. Each database
 * method first puts a new stored-procedure command into the per-thread static objCMD and then adds
 * input parameters. Those parameters come either from a Hashtable or Dictionary whose keys are the
 * parameter names, or from fixed names where a sentinel such as "0", 0 or an empty string leaves
 * the parameter out. The method then runs the command as a DataSet, a non-query or a reader. The
 * shared Database object is built from the decrypted "Constring" setting when the class is first
 * used; static initializers run in textual order, so sqlConnection is set before objDB reads it.
 * The two duplicate checks keep their reader in a per-thread static and close it before returning.
 */
#region Using

using System;
using System.Data;
using System.Configuration;
using System.Data.Common;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

#endregion

namespace BusinessFacade
{
    /// <summary>
    /// Summary description for MakcontrolsFacade
    /// </summary>
    public class MakcontrolsFacade
    {
        /// <summary>
        /// String variable to hold
        /// the connection string
        /// </summary>

        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());// we define this as static so we need to inntiltise

        /// <summary>
        /// Database object
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// Command object
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;

        /// <summary>
        /// Holds the reader from the latest CheckDuplicate or CheckDuplicates call on this thread;
        /// each call replaces it and closes it before returning.
        /// </summary>
        [ThreadStatic]
        public static SqlDataReader sqlReader;

        /// <summary>
        /// Constructor to set the command type 
        /// as StoredProcedure
        /// </summary>
        public MakcontrolsFacade()
        {
            // objCMD is a static field that only the static methods assign, so it may still be
            // null when an instance is constructed.
            if (objCMD != null)
            {
                objCMD.CommandType = CommandType.StoredProcedure;
            }
        }
        /// <summary>
        /// Sends every Hashtable entry as a string parameter, then the notification rows as one XML
        /// parameter, and runs the procedure without reading results.
        /// </summary>
        public static void Save_UpdateDevices(Hashtable htDeviceTable, DataTable tblNotificationsList, DataTable tblShift, DataTable tblCompactor)
        {
            // Every method assigns the per-thread static objCMD before adding parameters.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveDeviceMgmt");

            //Adds In parameters for Insert/Update

            IDictionaryEnumerator enumerator = htDeviceTable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Each key must be the full parameter name the procedure declares, including the
                // "@". Each value goes through ToString, so a null value throws
                // NullReferenceException before the command runs. Hashtable order is unspecified,
                // which is harmless here because SqlClient binds stored-procedure parameters by
                // name.
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }
            // DataTable.WriteXml needs a table name, and it becomes the element name of every row
            // in the XML, so the procedure's XML parsing depends on it. This assignment also
            // renames the caller's table.
            tblNotificationsList.TableName = "Notification";
            string tblDevice = string.Empty;
            using (System.IO.StringWriter writer = new System.IO.StringWriter())
            {
                // WriteXml with a TextWriter writes the data without a schema, so only the row
                // elements reach the procedure.
                tblNotificationsList.WriteXml(writer);
                tblDevice = writer.ToString();
            }
            objDB.AddInParameter(objCMD, "@tblNotificationsList", DbType.Xml, tblDevice);
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Sends the Hashtable entries as string parameters plus the shift rows as one XML
        /// parameter, then runs the procedure as a non-query.
        /// </summary>
        public static void Save_Energyconsumption(Hashtable htDeviceTable, DataTable tblShift)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveEnergyConsumption");

            IDictionaryEnumerator enumerator = htDeviceTable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }

            string tblDevice = string.Empty;

            // A null tblShift skips serialization, but @tblShift is still added below, so the
            // procedure receives the parameter in both cases.
            if (tblShift != null)
            {
                // Rows are written as elements named after the table, so the procedure reads them
                // under this name; this renames the caller's table as well.
                tblShift.TableName = "Shift";

                using (System.IO.StringWriter writer = new System.IO.StringWriter())
                {
                    tblShift.WriteXml(writer);
                    tblDevice = writer.ToString();
                }

            }

            objDB.AddInParameter(objCMD, "@tblShift", DbType.Xml, tblDevice);
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Returns false only when the procedure reports "0" in its Result column; otherwise it
        /// returns true.
        /// </summary>
        public static bool CheckDuplicate(string Sno, string Boxid, long organizationID, string EquipName)
        {
            bool Result = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDeviceInfo");
            // Each filter that is null or empty is left off the command, so the procedure falls
            // back to its own default for that parameter.
            if (!string.IsNullOrEmpty(Sno))
            {
                objDB.AddInParameter(objCMD, "@Sno", DbType.String, Sno);
            }
            if (!string.IsNullOrEmpty(Boxid))
            {
                objDB.AddInParameter(objCMD, "@bigboxid", DbType.String, Boxid);
            }
            if (!string.IsNullOrEmpty(EquipName))
            {
                objDB.AddInParameter(objCMD, "@vcEquipDescription", DbType.String, EquipName);
            }
            // The organization is always sent, converted to text, even when it is 0.
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
            // Enterprise Library returns its own wrapper around the reader; InnerReader exposes
            // the underlying SqlDataReader, which is kept in the per-thread field.
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
           
            // Every row is read and each one overwrites Result, so the last row decides. For
            // example, rows "1","0" give false, rows "0","1" give true, and no rows leave the
            // initial true.
            while (sqlReader.Read())
            {
                if (sqlReader["Result"].ToString().Equals("0"))
                {
                    Result = false;
                }
                else
                {
                    Result = true;
                }                
            }
            sqlReader.Close();
            return Result;
        }
        /// <summary>
        /// Passes every Hashtable entry as a string parameter named by its key and returns all
        /// result sets the procedure produces.
        /// </summary>
        public static DataSet CheckCustomerName(Hashtable htDeviceTable)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CustomerInfoOpr");

            IDictionaryEnumerator enumerator = htDeviceTable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }
            DataSet ds = new DataSet();
            ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }        
        /// <summary>
        /// The procedure name comes from the caller, so this one method serves any procedure that
        /// takes only string parameters named by the dictionary keys.
        /// </summary>
        public static DataSet SaveorUpdateAlarmConfig(Dictionary<string, string> htPackage, string ProcedureName)
        {
            objCMD = objDB.GetStoredProcCommand(ProcedureName);

            //Adds In parameters for Insert/Update
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)htPackage.GetEnumerator();
            // Dictionary's enumerator implements IDictionaryEnumerator, so the cast succeeds and
            // Key and Value are read as objects. A null value throws on ToString.
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }

            return objDB.ExecuteDataSet(objCMD);

        }
        /// <summary>
        /// "0" for DeviceID or EquipID, and 0 for ZoneID, mean "not filtered": the matching
        /// parameter is omitted. UserID and OrganizationID are always sent.
        /// </summary>
        public static DataSet GetBriteroDevices(string OrganizationID, string UserID, string EquipID, long ZoneID, string DeviceID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBriteroDevices");
            if (DeviceID != "0")
            {
                objDB.AddInParameter(objCMD, "@sno", System.Data.DbType.String, Convert.ToString(DeviceID));
            }
            if (EquipID != "0")
            {
                objDB.AddInParameter(objCMD, "@EquipmentID", System.Data.DbType.String, Convert.ToString(EquipID));
            }
            objDB.AddInParameter(objCMD, "@UserID", System.Data.DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@OrgId", System.Data.DbType.String, OrganizationID);
            // For example, ZoneID 12 sends @bigFleetId = "12", while ZoneID 0 sends nothing for
            // the fleet.
            if (ZoneID != 0)
            {
                objDB.AddInParameter(objCMD, "@bigFleetId", System.Data.DbType.String, Convert.ToString(ZoneID));
            }

            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }
        /// <summary>
        /// Method to get Parameters List and Values List
        /// </summary>
        /// <param name="OrganizationID">String</param>
        /// <returns>DataSet object</returns>
        public static DataSet GetParam(string OrganizationID)
        {


            objCMD = objDB.GetStoredProcCommand("rvlf_sp_Getparam");

            objDB.AddInParameter(objCMD, "@bigOrganizationID", System.Data.DbType.String, OrganizationID);


            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }

        /// <summary>
        /// Same filtering as GetBriteroDevices, with an extra CustomerID filter that is also
        /// omitted when it is "0".
        /// </summary>
        public static DataSet GetBriteroDevices_MngEquip(string OrganizationID, string UserID, string EquipID, long ZoneID, string DeviceID, string CustomerID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBriteroDevices_MngEquip");
            if (DeviceID != "0")
            {
                objDB.AddInParameter(objCMD, "@sno", System.Data.DbType.String, Convert.ToString(DeviceID));
            }
            if (EquipID != "0")
            {
                objDB.AddInParameter(objCMD, "@EquipmentID", System.Data.DbType.String, Convert.ToString(EquipID));
            }
            objDB.AddInParameter(objCMD, "@UserID", System.Data.DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@OrgId", System.Data.DbType.String, OrganizationID);
            if (CustomerID != "0")
            {
                objDB.AddInParameter(objCMD, "@CustomerID", System.Data.DbType.String, Convert.ToString(CustomerID));
            }
            if (ZoneID != 0)
            {
                objDB.AddInParameter(objCMD, "@bigFleetId", System.Data.DbType.String, Convert.ToString(ZoneID));
            }

            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }

        /// <summary>
        /// Same optional filters as GetBriteroDevices_MngEquip; NewEdit is always sent, as given.
        /// </summary>
        public static DataSet GetBriteroDevicesForSystemConfig(string OrganizationID, string UserID, string EquipID, long ZoneID, string DeviceID, string CustomerID, string NewEdit)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBriteroDevicesForSystemConfig");
            if (DeviceID != "0")
            {
                objDB.AddInParameter(objCMD, "@sno", System.Data.DbType.String, Convert.ToString(DeviceID));
            }
            if (EquipID != "0")
            {
                objDB.AddInParameter(objCMD, "@EquipmentID", System.Data.DbType.String, Convert.ToString(EquipID));
            }
            objDB.AddInParameter(objCMD, "@UserID", System.Data.DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@OrgId", System.Data.DbType.String, OrganizationID);
            if (CustomerID != "0")
            {
                objDB.AddInParameter(objCMD, "@CustomerID", System.Data.DbType.String, Convert.ToString(CustomerID));
            }
            if (ZoneID != 0)
            {
                objDB.AddInParameter(objCMD, "@bigFleetId", System.Data.DbType.String, Convert.ToString(ZoneID));
            }
            objDB.AddInParameter(objCMD, "@NewEdit", System.Data.DbType.String, NewEdit);

            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }

        /// <summary>
        /// A null or empty ProductId runs the procedure with no parameters at all.
        /// </summary>
        public static DataSet GetSubProduct(string ProductId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSubProduct");

            if (!string.IsNullOrEmpty(ProductId))
            {
                objDB.AddInParameter(objCMD, "@ProductId", DbType.String, ProductId);
            }


            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }

        /// <summary>
        /// Same rule as GetSubProduct: the product filter is sent only when ProductId is non-empty.
        /// </summary>
        public static DataSet GetEquipmentLocation(string ProductId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetEquipmentLocation");

            if (!string.IsNullOrEmpty(ProductId))
            {
                objDB.AddInParameter(objCMD, "@ProductId", DbType.String, ProductId);
            }


            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }

        /// <summary>
        /// Both IDs are always sent and neither is checked here.
        /// </summary>
        public static DataSet GetUnassignedEquipIds(string OrganizationID, string UserID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUnassignedEquipIds");
            objDB.AddInParameter(objCMD, "@bigUserId", System.Data.DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", System.Data.DbType.String, OrganizationID);
            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }
        /// <summary>
        /// The organization is always sent. The product filter is added only when it is non-empty,
        /// and the fleet filter only when FleetID is not 0; for example, FleetID 5 sends "5".
        /// </summary>
        public static DataSet GetProductSno(string OrganizationID, string ProductId, long FleetID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetProductSNo");
            objDB.AddInParameter(objCMD, "@OrgID", System.Data.DbType.String, OrganizationID);

            if (!string.IsNullOrEmpty(ProductId))
            {
                objDB.AddInParameter(objCMD, "@ProductId", DbType.String, ProductId);
            }
            if (FleetID != 0)
            {
                objDB.AddInParameter(objCMD, "@BigFleetID", DbType.String, Convert.ToString(FleetID));
            }


            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }
        /// <summary>
        /// Every Hashtable entry becomes a string parameter named by its key, under the same rules
        /// as Save_UpdateDevices; nothing is returned.
        /// </summary>
        public static void Save_Orderspares(Hashtable htSpares)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUpdateOrderSpares");

            IDictionaryEnumerator enumerator = htSpares.GetEnumerator();
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }

            objDB.ExecuteNonQuery(objCMD);

        }


        public static DataSet GetOrderedSpares(string OrganizationID, string UserID, long OrderId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrderedSpares");
            if (OrderId != 0)
            {
                objDB.AddInParameter(objCMD, "@OrderId", System.Data.DbType.String, Convert.ToString(OrderId));
            }
            objDB.AddInParameter(objCMD, "@UserID", System.Data.DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@OrgId", System.Data.DbType.String, OrganizationID);

            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }
        /// <summary>
        /// Unlike GetOrderedSpares, OrderId is always sent, including 0.
        /// </summary>
        public static void DeleteSpareOrders(string OrganizationID, string UserID, long OrderId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteSpareOrders");

            objDB.AddInParameter(objCMD, "@OrderId", System.Data.DbType.String, Convert.ToString(OrderId));
            objDB.AddInParameter(objCMD, "@UserId", System.Data.DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@Orgid", System.Data.DbType.String, OrganizationID);

            objDB.ExecuteNonQuery(objCMD);

        }
        /// <summary>
        /// Builds the parameters from the Hashtable keys and values, as in Save_Orderspares, and
        /// runs the procedure without reading results.
        /// </summary>
        public static void SaveUpdateServiceLog(Hashtable htSpares)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUpdateServiceLog");

            IDictionaryEnumerator enumerator = htSpares.GetEnumerator();
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }

            objDB.ExecuteNonQuery(objCMD);

        }


        public static DataSet GetServiceLog(string OrganizationID, string UserID, long FSRID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetServiceLog");
            if (FSRID != 0)
            {
                objDB.AddInParameter(objCMD, "@FSRID", System.Data.DbType.String, Convert.ToString(FSRID));
            }
            objDB.AddInParameter(objCMD, "@UserID", System.Data.DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@OrgId", System.Data.DbType.String, OrganizationID);

            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }
        /// <summary>
        /// FSRID is sent even when it is 0, together with the user and organization.
        /// </summary>
        public static void DeleteServiceLog(string OrganizationID, string UserID, long FSRID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteServiceLog");

            objDB.AddInParameter(objCMD, "@FSRID", System.Data.DbType.String, Convert.ToString(FSRID));
            objDB.AddInParameter(objCMD, "@UserID", System.Data.DbType.String, UserID);
            objDB.AddInParameter(objCMD, "@OrgId", System.Data.DbType.String, OrganizationID);

            objDB.ExecuteNonQuery(objCMD);

        }
        /// <summary>
        /// Sends one HTML mail per row of EMails, reading the "Email" and "UserName" columns.
        /// </summary>
        public static void SendAckMail(DataTable EMails, string Subject, string MailBody)
        {
            // The empty catch swallows any exception, such as a missing setting, a non-numeric
            // port or a rejected address. It ends the loop, so later rows get no mail and the
            // caller gets no signal.
            try
            {
                // SMTP host, port, credentials and sender are read from the app settings on every
                // call; the port string must parse as an Int32.
                SmtpClient smtpClient = new SmtpClient(ConfigurationManager.AppSettings["ExchangeServer"], Convert.ToInt32(ConfigurationManager.AppSettings["PortForEmail"].ToString()));
                smtpClient.Credentials = new System.Net.NetworkCredential(ConfigurationManager.AppSettings["LoginCredentialUserName"].ToString(), ConfigurationManager.AppSettings["LoginCredentialPassword"].ToString());
                MailMessage MyMail = new MailMessage();
                MyMail.From = new System.Net.Mail.MailAddress(ConfigurationManager.AppSettings["DefaultFromAddress"].ToString());

                // One MailMessage is reused for all rows; clearing To each time makes every
                // recipient get a separate message with only their own address.
                foreach (DataRow Email in EMails.Rows)
                {
                    MyMail.To.Clear();

                    MyMail.To.Add(Convert.ToString(Email["Email"]));
                    MyMail.Subject = Subject;
                    MyMail.IsBodyHtml = true;
                    // Only the "<#User#>" token is replaced, with the name plus a comma. For
                    // example, a body of "Dear <#User#> ..." with UserName "Admin" becomes "Dear
                    // Admin, ...".
                    MyMail.Body = MailBody.Replace("<#User#>", Convert.ToString(Email["UserName"]) + ",");

                    smtpClient.Send(MyMail);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Method to get Parameters List and Values List
        /// </summary>
        /// <param name="MessageInID">String</param>
        /// <param name="selectedParameters">String</param>
        /// <param name="vehicleId">String</param>
        /// <returns>DataSet object</returns>
        public static DataSet GetParametersList_BRITERO(string MessageInID, string selectedParameters, string vehicleId)
        {
            // Each of the three inputs is sent only when non-empty; the names given to the
            // procedure differ from the argument names (@selectedVal, @intVehID).
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetParamValueList");
            if (!string.IsNullOrEmpty(MessageInID))
            {
                objDB.AddInParameter(objCMD, "@MessageInID", DbType.String, MessageInID);
            }
            if (!string.IsNullOrEmpty(selectedParameters))
            {
                objDB.AddInParameter(objCMD, "@selectedVal", DbType.String, selectedParameters);
            }
            if (!string.IsNullOrEmpty(vehicleId))
            {
                objDB.AddInParameter(objCMD, "@intVehID", DbType.String, vehicleId);
            }
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Passes every Hashtable entry as a string parameter named by its key and returns the
        /// procedure's result sets.
        /// </summary>
        public static DataSet GetCycleSummary(Hashtable htDeviceTable)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAdvHistoryCycle");

            IDictionaryEnumerator enumerator = htDeviceTable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }
            DataSet ds = new DataSet();
            ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        /// <summary>
        /// Same Hashtable-to-parameter pattern; keys must match this procedure's parameter names.
        /// </summary>
        public static DataSet GetSnapshotParam(Hashtable htSnapShotParam)
        {
            objCMD = objDB.GetStoredProcCommand("RVLF_SP_GetSnapshotCMDList");

            IDictionaryEnumerator enumerator = htSnapShotParam.GetEnumerator();
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }
            DataSet ds = new DataSet();
            ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        /// <summary>
        /// A null or empty EquipmentId runs the procedure unfiltered.
        /// </summary>
        public static DataSet GetShiftDetails(string EquipmentId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_getShiftDetails");

            if (!string.IsNullOrEmpty(EquipmentId))
            {
                objDB.AddInParameter(objCMD, "@EquipmentID", DbType.String, EquipmentId);
            }


            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }

        /// <summary>
        /// The vehicle filter is sent only when VehicleId is non-empty.
        /// </summary>
        public static DataSet GetCompactorDetails(string VehicleId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetCompactorDetails");

            if (!string.IsNullOrEmpty(VehicleId))
            {
                objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, VehicleId);
            }


            DataSet DS = objDB.ExecuteDataSet(objCMD);
            return DS;
        }

        /// <summary>
        /// All six values are always sent as string parameters, the integer master ID included. The
        /// procedure's result sets are returned to the caller.
        /// </summary>
        public static DataSet SaveGatewayID(int GatewayMstId, string GatewayId, string GatewayPwd, string OrganizationId, string UserId, string Operation)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_Sp_SaveandupdateGatewayID");

                objDB.AddInParameter(objCMD, "@GatewayMasterId", DbType.String, GatewayMstId);
                objDB.AddInParameter(objCMD, "@GatewayId", DbType.String, GatewayId);
                objDB.AddInParameter(objCMD, "@GatewayPassword", DbType.String, GatewayPwd);
                objDB.AddInParameter(objCMD, "@OrganizationId", DbType.String, OrganizationId);
                objDB.AddInParameter(objCMD, "@UserId", DbType.String, UserId);
                objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);

                DataSet DS = objDB.ExecuteDataSet(objCMD);
                return DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Runs the same procedure as SaveGatewayID without password or user, and reads only the
        /// first column of the first row.
        /// </summary>
        public static bool CheckDuplicates(long? GateMstId, string GatewayId, long organizationID, string Operation)
        {
            bool Result = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_Sp_SaveandupdateGatewayID");
            // The nullable master ID is sent as its text form, whether or not it has a value.
            objDB.AddInParameter(objCMD, "@GatewayMasterId", DbType.String, GateMstId.ToString());
            objDB.AddInParameter(objCMD, "@GatewayId", DbType.String, GatewayId);
            objDB.AddInParameter(objCMD, "@OrganizationId", DbType.String, organizationID.ToString());
            objDB.AddInParameter(objCMD, "@Operation", DbType.String, Operation);
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;

            // With no rows the result stays true; otherwise only a first-column value of "0" gives
            // false, and any other value gives true.
            if (sqlReader.HasRows)
            {
                sqlReader.Read();
                if (sqlReader[0].ToString().Equals("0"))
                {
                    Result = false;
                }
            }
            sqlReader.Close();

            return Result;
        }
    }
}
