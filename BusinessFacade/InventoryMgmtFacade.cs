/*
 * Runs inventory stored procedures and sends notification mail. Each data method follows the same
 * path: it builds a stored-procedure command on the shared Database object, adds one input
 * parameter per dictionary entry (key as parameter name, value as text), and returns the
 * procedure's result sets as a DataSet. The command is kept in a per-thread static field that each
 * call overwrites. Two methods also send XML parameters, and two take the procedure name from the
 * caller. SendMail does not touch the database; it mails each row of a table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Net.Mail;
namespace BusinessFacade
{
    public class InventoryMgmtFacade
    {

        /// <summary>
        /// Read and passed through WebConfigDecrypt once, when the class is first used. If the
        /// Constring setting is missing, ToString throws inside the type initializer, and every
        /// later use of the class throws TypeInitializationException.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());
        /// <summary>
        /// One Database object built from that string is shared by all threads; only the command
        /// field is kept per thread.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// The command field is kept per thread and shared by the static methods on that thread.
        /// Each call replaces it with a new stored-procedure command before adding parameters, so
        /// requests running at once on different threads keep their own command.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        public static SqlDataReader sqlReader;
        public static string NotificationXML;
        public InventoryMgmtFacade()
		{
            // The static field is still null unless a static method has already assigned it. The
            // static methods build their command through GetStoredProcCommand and never need an
            // instance.
            if (objCMD != null)
                objCMD.CommandType = CommandType.StoredProcedure;
        }

        public static DataSet Get_SetItemDetails(Dictionary<string, string> htPackage, DataTable tblNotificationsList)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSetItemDetails");
            // Keys are used as parameter names exactly as given, so they must carry the prefix and
            // spelling the procedure declares. An entry with a null value makes Value.ToString
            // throw before the command runs.
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            if (tblNotificationsList != null && tblNotificationsList.Rows.Count > 0)
            {
                // DataTable.WriteXml refuses a table with no name, and the name also becomes the
                // element name of each row, so every row is written as a Notification element. The
                // rename changes the caller's table too.
                tblNotificationsList.TableName = "Notification";
                string notificationXml;
                using (StringWriter writer = new StringWriter())
                {
                    tblNotificationsList.WriteXml(writer);
                    notificationXml = writer.ToString();
                }
                objDB.AddInParameter(objCMD, "@tblNotificationsList", DbType.Xml, notificationXml);
            }
            // The returned DataSet holds one table per result set the procedure returns.
            return objDB.ExecuteDataSet(objCMD);
           
        }

        /// <summary>
        /// An empty dictionary adds no parameters, so the procedure runs with only whatever
        /// defaults it declares.
        /// </summary>
        public static DataSet GetItemTypeDetails(Dictionary<string, string> htPackage)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_Sp_SaveorUpdateItemTypeMaster");
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet GetSparesDetails(Dictionary<string, string> htPackage)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveorupdateSparesRequest");
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Works like the other methods, except that one key is sent with the XML type instead of
        /// as text.
        /// </summary>
        public static DataSet ItemDetailsImport(Dictionary<string, string> htPackage)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_ImportItemMaster");
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                // The comparison is exact and case-sensitive, so only a key spelled @TableXML is
                // sent as an XML parameter; any other spelling goes as plain text.
                if(htEnum.Key.ToString() == "@TableXML")
                    objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.Xml, htEnum.Value.ToString());
                else
                    objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// The procedure name comes from the caller, so this method can run any stored procedure
        /// whose parameters can all be passed as text.
        /// </summary>
        public static DataSet SaveorUpdateItemType(Dictionary<string, string> htPackage, string ProcedureName)
        {
            objCMD = objDB.GetStoredProcCommand(ProcedureName);
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Same body as SaveorUpdateItemType: the caller chooses the procedure, and every entry
        /// goes as a text parameter.
        /// </summary>
        public static DataSet SaveorUpdateSystemConfig(Dictionary<string, string> htPackage, string ProcedureName)
        {
            objCMD = objDB.GetStoredProcCommand(ProcedureName);
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet Get_ItemName(Dictionary<string, string> htPackage)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetItemName");
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet Get_VendorName(Dictionary<string, string> htPackage)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVendorNames");
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Values are always sent as DbType.String, so numbers or dates in the dictionary must
        /// already be formatted in a form the procedure can convert.
        /// </summary>
        public static DataSet Get_InvoiceDetails(Dictionary<string, string> htPackage) 
        {            
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSetInvoiceDetails");
                IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

                while (htEnum.MoveNext())
                {
                    objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
                }
                return objDB.ExecuteDataSet(objCMD);           
        }

        public static DataSet Get_ItemCategory(Dictionary<string, string> htPackage) 
        {           
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetItemCatogory");
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);            
        }

        public static DataSet Get_OrderRequest(Dictionary<string, string> htPackage)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetSetInvOrderRequest");
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet GetModPrivilege(Dictionary<string, string> htPackage) 
        {            
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetModPrivilege_Users");
                IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

                while (htEnum.MoveNext())
                {
                    objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
                }
                return objDB.ExecuteDataSet(objCMD);            
        }

        /// <summary>
        /// The SMTP host, port, login and sender address are all read from configuration on each
        /// call. A port setting that is not a number makes Convert.ToInt32 throw before any mail is
        /// sent.
        /// </summary>
        public static void SendMail(DataTable dt, string MailBody, string Subject) 
        {
            //set the Credentials
            SmtpClient client = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["ExchangeServer"], Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["PortForEmail"].ToString()));
            client.Credentials = new System.Net.NetworkCredential(System.Configuration.ConfigurationManager.AppSettings["LoginCredentialUserName"].ToString(), System.Configuration.ConfigurationManager.AppSettings["LoginCredentialPassword"].ToString());
            MailMessage msg = new MailMessage();

            //set the addresses
            msg.From = new MailAddress(System.Configuration.ConfigurationManager.AppSettings["DefaultFromAddress"].ToString());
            // A table with no rows sends nothing. One message object is reused, and To is cleared
            // on each pass, so each row gets its own message addressed to that row alone. If Send
            // throws, the loop stops: earlier rows have been mailed and later rows get nothing.
            foreach (DataRow dr in dt.Rows) 
            {
                msg.To.Clear();
                msg.To.Add(Convert.ToString(dr["Email"]));
                //set the content
                msg.Subject = "TRINETRA - " + Subject;
                msg.IsBodyHtml = true;
                // The <#User#> placeholder is replaced by the row's DisplayName plus a comma. For
                // example, "Dear <#User#>" with DisplayName "Store Keeper" becomes "Dear Store
                // Keeper,". Replace returns a new string, so MailBody stays intact for the next
                // row.
                msg.Body = MailBody.Replace("<#User#>", Convert.ToString(dr["DisplayName"]) + ",");
                //send the message
                client.Send(msg);
            }
        }

        /// <summary>
        /// Same parameter pattern as the other lookups; the DataSet carries whatever tables the
        /// procedure returns for the given entries.
        /// </summary>
        public static DataSet Get_UOM(Dictionary<string, string> htPackage)
        {
            objCMD = objDB.GetStoredProcCommand("rvlfGetSetUOM");
            IDictionaryEnumerator htEnum = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (htEnum.MoveNext())
            {
                objDB.AddInParameter(objCMD, htEnum.Key.ToString(), DbType.String, htEnum.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }
    }
}
