/*
 * Data-access helpers that turn each call into one stored procedure run against the Enterprise
 * Library database object objDB. Every method reassigns the class-wide static command objCMD, adds
 * parameters, and then runs it as a non-query, a DataSet fetch or a reader. Nearly every value,
 * whatever its .NET type, is converted with ToString() and sent as DbType.String. So bools arrive
 * as "True"/"False", nullable ids without a value as empty strings, and dates and decimals in the
 * current culture's format. The import methods serialize the first table of a DataSet to XML and
 * send it as a single DbType.Xml parameter. Because objCMD and sqlReader are shared static fields,
 * a command is built and executed within a single method call before another method reuses them.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using BusinessFacade;
using Microsoft.SqlServer.Server;
using System.Xml;
using System.IO;

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {

        #region NewsAndTippDetails 
        /// <summary>
        /// Check Duplicate News
        /// </summary>
        /// <param name="newsId"></param>
        /// <param name="newsName"></param>
        /// <param name="OrganizationId"></param>
        /// <returns></returns>
        public static bool CheckDuplicateNews(long? newsId, string newsName, long OrganizationId)
        {
            // The flag starts as true, and only an explicit "0" in the first column of the first
            // returned row turns it false, so an empty result also yields true.
            bool l_checkFlag;

            l_checkFlag = true;

            objCMD = objDB.GetStoredProcCommand("weldera_sp_CheckDuplicateNewsName");
            // When newsId is null, @bigNewsId is left off the command entirely instead of being
            // sent as an empty string.
            if (newsId != null)
            {
                objDB.AddInParameter(objCMD, "@bigNewsId", DbType.String, newsId.ToString());
            }
            objDB.AddInParameter(objCMD, "@vcNewsName", DbType.String, newsName);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());

            // ExecuteReader hands back an Enterprise Library DataReaderWrapper. The cast through
            // object to the wrapper, then InnerReader to SqlDataReader, only succeeds when objDB
            // is a SQL Server database; otherwise it throws InvalidCastException. The reader is
            // kept in the shared static sqlReader.
            sqlReader = ((SqlDataReader)((DataReaderWrapper)(object)(objDB.ExecuteReader(objCMD))).InnerReader);

            // Only the first row is read; any further rows are ignored.
            if (sqlReader.HasRows)
            {
                sqlReader.Read();
                // The value is compared as text. A 0 becomes "0" and sets false, while 1, any
                // other number or a database NULL (DBNull.ToString() is empty) keeps true.
                // Example: the procedure returns 0 → false; it returns 3 → true.
                if (sqlReader[0].ToString().Equals("0"))
                {
                    l_checkFlag = false;
                }

            }
            // Closing the reader releases its connection before the flag is returned.
            sqlReader.Close();
            return l_checkFlag;
        }
        /// <summary>
        /// Delete News
        /// </summary>
        /// <param name="bitIsDelete"></param>
        /// <param name="bigNewsId"></param>
        /// <param name="bigOrganizationId"></param>
        public static void DeleteNews(bool bitIsDelete, long? bigNewsId, long bigOrganizationId)
        {
            // Deletion goes through the same combined save/update/delete procedure, sending only
            // the delete flag and the two keys. bitIsDelete travels as the text "True" or "False".
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveAndUpdateAndDeleteNews");
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            // A null bigNewsId becomes an empty string through Nullable.ToString(), not a database
            // NULL.
            objDB.AddInParameter(objCMD, "@bigNewsId", DbType.String, bigNewsId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Get Latest News and Tips
        /// </summary>
        /// <param name="bigOrganizationId"></param>
        /// <param name="bigTopNos"></param>
        /// <returns></returns>
        public static DataSet GetLatestNewsAndTips(long bigOrganizationId, long? bigTopNos)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetLatestNewsAndTips");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            // A null bigTopNos is sent as an empty string, so how many rows come back is left to
            // the procedure.
            objDB.AddInParameter(objCMD, "@bigTopNos", DbType.String, bigTopNos.ToString());
            // ExecuteDataSet loads every result set the procedure returns as tables of one
            // DataSet.
            return objDB.ExecuteDataSet(objCMD);

        }

        #endregion

        #region TipsDetails

        /// <summary>
        /// Get Tips Details
        /// </summary>
        /// <param name="bigOrganizationId"></param>
        /// <param name="bigTipsId"></param>
        /// <returns></returns>
        public static DataSet GetTipsDetails(long bigOrganizationId, long? bigTipsId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetTipsDetails");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            // A null bigTipsId is sent as an empty string, as with the other nullable ids here.
            objDB.AddInParameter(objCMD, "@bigTipsId", DbType.String, bigTipsId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Save And Update And Delete Tips
        /// </summary>
        /// <param name="bitIsDelete"></param>
        /// <param name="bigTipsId"></param>
        /// <param name="strTipsName"></param>
        /// <param name="strTipsDesc"></param>
        /// <param name="strType"></param>
        /// <param name="bigOrganizationId"></param>
        /// <param name="bigUserId"></param>
        public static void SaveAndUpdateAndDeleteTips(bool bitIsDelete, long? bigTipsId, string strTipsName, string strTipsDesc, string strType, long bigOrganizationId, long? bigUserId)
        {
            // Insert, update and delete share this procedure. This method sends the full set of
            // tip fields, whereas DeleteTips sends only the delete flag and keys.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveAndUpdateAndDeleteTips");
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            objDB.AddInParameter(objCMD, "@bigTipsId", DbType.String, bigTipsId.ToString());
            objDB.AddInParameter(objCMD, "@vcTipsName", DbType.String, strTipsName);
            objDB.AddInParameter(objCMD, "@vcTipsDesc", DbType.String, strTipsDesc);
            objDB.AddInParameter(objCMD, "@vcType", DbType.String, strType);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            // A null bigUserId arrives as an empty string.
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Delete Tips
        /// </summary>
        /// <param name="bitIsDelete"></param>
        /// <param name="bigTipsId"></param>
        /// <param name="bigOrganizationId"></param>
        public static void DeleteTips(bool bitIsDelete, long? bigTipsId, long bigOrganizationId)
        {
            // This is the same procedure as SaveAndUpdateAndDeleteTips, called without name,
            // description, type or user, so those parameters are absent from the command.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveAndUpdateAndDeleteTips");
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            objDB.AddInParameter(objCMD, "@bigTipsId", DbType.String, bigTipsId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Check Duplicate Tips
        /// </summary>
        /// <param name="tipsId"></param>
        /// <param name="tipsName"></param>
        /// <param name="OrganizationId"></param>
        /// <returns></returns>
        public static bool CheckDuplicateTips(long? tipsId, string tipsName, long OrganizationId)
        {
            bool l_checkFlag;

            // This mirrors CheckDuplicateNews: the result stays true unless the first column of
            // the first row reads "0", including when no rows come back.
            l_checkFlag = true;

            objCMD = objDB.GetStoredProcCommand("weldera_sp_CheckDuplicateTipsName");
            // A null tipsId leaves @bigTipsId off the command.
            if (tipsId != null)
            {
                objDB.AddInParameter(objCMD, "@bigTipsId", DbType.String, tipsId.ToString());
            }
            objDB.AddInParameter(objCMD, "@vcTipsName", DbType.String, tipsName);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());

            // Same cast chain as CheckDuplicateNews; it requires a SQL Server provider behind
            // objDB and stores the reader in the shared sqlReader.
            sqlReader = ((SqlDataReader)((DataReaderWrapper)(object)(objDB.ExecuteReader(objCMD))).InnerReader);

            if (sqlReader.HasRows)
            {
                sqlReader.Read();
                // Example: a returned 0 gives false; 1 or a NULL value gives true.
                if (sqlReader[0].ToString().Equals("0"))
                {
                    l_checkFlag = false;
                }

            }
            sqlReader.Close();
            return l_checkFlag;
        }
        #endregion

        #region EV4000-SV33-SpeedviolationReport

        /// <summary>
        /// Save Fuel Entry
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="fromDate"></param>
        /// <param name="stationName"></param>
        /// <param name="Fuel"></param>
        /// <param name="FuelCost"></param>
        /// <param name="comments"></param>
        /// <param name="createdBy"></param>
        public static void SaveFuelEntry(long vehicleId, DateTime fromDate, string stationName, decimal Fuel, decimal? FuelCost, string comments, long createdBy)
        {
            try
            {
                // Inserts a fuel record. UpdateFuelEntry calls this same procedure and differs
                // only by also sending @bigFuelEntryId.
                objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveFuelEntry");
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());
                // DateTime.ToString() uses the current culture's short-date and long-time
                // patterns, so the text the procedure must parse changes with the culture the
                // process runs under.
                objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, fromDate.ToString());
                // decimal.ToString() is culture-dependent too: 12.5 becomes "12.5" or "12,5"
                // depending on the decimal separator.
                objDB.AddInParameter(objCMD, "@bigFuel", DbType.String, Fuel.ToString());
                // Unlike the nullable ids elsewhere, a missing FuelCost is passed as a null value
                // rather than an empty string.
                objDB.AddInParameter(objCMD, "@bigFuelCost", DbType.String, FuelCost == null ? (string)null : FuelCost.ToString());
                objDB.AddInParameter(objCMD, "@vcFuelStation", DbType.String, stationName);
                objDB.AddInParameter(objCMD, "@vcComments", DbType.String, comments);
                objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, createdBy.ToString());
                // The affected-row count from ExecuteNonQuery is not read, so the caller learns of
                // a failure only through an exception.
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Update Fuel Entry
        /// </summary>
        /// <param name="fuelId"></param>
        /// <param name="vehicleId"></param>
        /// <param name="fromDate"></param>
        /// <param name="stationName"></param>
        /// <param name="Fuel"></param>
        /// <param name="FuelCost"></param>
        /// <param name="comments"></param>
        /// <param name="ModifiedBy"></param>
        public static void UpdateFuelEntry(long fuelId, long vehicleId, DateTime fromDate, string stationName, decimal Fuel, decimal? FuelCost, string comments, long ModifiedBy)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveFuelEntry");
                // The entry id is what separates this call from the insert in SaveFuelEntry; every
                // other parameter matches.
                objDB.AddInParameter(objCMD, "@bigFuelEntryId", DbType.String, fuelId.ToString());
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());
                // Same culture-formatted date text as SaveFuelEntry.
                objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, fromDate.ToString());
                objDB.AddInParameter(objCMD, "@bigFuel", DbType.String, Fuel.ToString());
                objDB.AddInParameter(objCMD, "@bigFuelCost", DbType.String, FuelCost == null ? (string)null : FuelCost.ToString());
                objDB.AddInParameter(objCMD, "@vcFuelStation", DbType.String, stationName);
                objDB.AddInParameter(objCMD, "@vcComments", DbType.String, comments);
                // The modifying user goes into the @CreatedBy parameter, the only user parameter
                // this procedure receives.
                objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, ModifiedBy.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Get Fuel Entry Details
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="bigOrganizationId"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        public static DataSet GetFuelEntryDetails(long? vehicleId, long? fleetId,long bigOrganizationId, DateTime fromDate, DateTime toDate,long bigUserId)
        {
            DataSet dsFuelEntryDetails;
            try
            {

                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetFuelEntry");

                // The parameter is added when vehicleId is null or nonzero and omitted only for 0,
                // because the lifted comparison null != 0 is true. Examples: 0 → no @bigVehicleId;
                // 7 → "7"; null → "" (an empty string).
                if (vehicleId != 0 || vehicleId == null)
                {
                    objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleId.ToString());
                }

                // fleetId is always added, and null becomes an empty string.
                objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                // Both range bounds are sent as culture-formatted DateTime text, as in
                // SaveFuelEntry.
                objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, fromDate.ToString());
                objDB.AddInParameter(objCMD, "@dtToDate", DbType.String, toDate.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigUserId.ToString());
                // The result of every result set is kept in one DataSet and returned after the try
                // block.
                dsFuelEntryDetails = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return dsFuelEntryDetails;
        }


        /// <summary>
        /// Get Fuel Entry
        /// </summary>
        /// <param name="bigOrganizationId"></param>
        /// <returns></returns>
        public static DataSet GetFuelEntry(long bigOrganizationId, long bigUserId)
        {
            try
            {
                // GetFuelEntry, GetFuel, GetFuelDetails and GetFuelEntryDetails all call
                // weldera_sp_GetFuelEntry; they differ only in which parameters they add. This one
                // sends just the organization and the querying user.
                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetFuelEntry");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigUserId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Get Fuel Entry
        /// </summary>
        /// <param name="bigOrganizationId"></param>
        /// <returns></returns>
        public static DataSet GetFuel(long bigOrganizationId, long FuelId)
        {
            try
            {
                // This sends the organization and @bigFuelId but no querying user, unlike
                // GetFuelDetails, which sends all three.
                objCMD = objDB.GetStoredProcCommand("weldera_sp_GetFuelEntry");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigFuelId", DbType.String, FuelId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Delete Manual Fuel Entry
        /// </summary>
        /// <param name="FuelId"></param>
        public static void DeleteManualFuelDetails(long FuelId)
        {
            // Deletes by fuel id alone; no organization or user is sent.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_DeleteManualFuelEntry");
            objDB.AddInParameter(objCMD, "@FuelId", DbType.String, FuelId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Get Fuel Entry Details
        /// </summary>
        /// <param name="FuelId"></param>
        /// <param name="bigUserId"></param>
        /// <param name="bigOrganizationId"></param>
        /// <returns></returns>
        public static DataSet GetFuelDetails(long FuelId, long bigUserId, long bigOrganizationId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetFuelEntry");
            // Same procedure as the other fuel readers, filtered by fuel id together with the
            // querying user and organization.
            objDB.AddInParameter(objCMD, "@bigFuelId", DbType.String, FuelId.ToString());
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Import Fuel Entry details
        /// </summary>
        /// <param name="dsImport"></param>
        /// <param name="OrgID"></param>
        /// <param name="UserID"></param>
        public static void ImportFuelEntry(ref DataSet dsImport, string OrgID, string UserID)
        {
            // The XML stays empty when the table check fails, and that empty string is still sent
            // as @TableXML.
            string l_sXMLDoc = string.Empty;
            if (dsImport.Tables[0] != null)
            {
                using (StringWriter stringWriter = new StringWriter())
                {
                    // DataTable.WriteXml emits one element per row with a child element per
                    // column. Column names that are not valid XML names are encoded by XmlConvert,
                    // for example "(" as _x0028_, a space as _x0020_ and "/" as _x002F_.
                    dsImport.Tables[0].WriteXml(stringWriter);
                    l_sXMLDoc = stringWriter.ToString();
                }
            }

            // These replacements rename the encoded element names of the two fuel columns, whose
            // headers contain parentheses, spaces and a slash, to the plain names FuelCost and
            // FuelFilled. String.Replace works on the whole XML text, so opening and closing tags
            // both change.
            l_sXMLDoc = l_sXMLDoc.Replace("FuelCost_x0028__x0020_Per_x0020_ltr_x002F_Gln_x0029_", "FuelCost");
            l_sXMLDoc = l_sXMLDoc.Replace("FuelFilled_x0028_ltr_x002F_Gln_x0029_", "FuelFilled");

            objCMD = objDB.GetStoredProcCommand("weldera_sp_ImportFuelEntry");
            // The whole table travels as one XML parameter, so all rows are handed over in a
            // single procedure call.
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, l_sXMLDoc);
            // OrgID and UserID are already strings and pass through unchanged.
            objDB.AddInParameter(objCMD, "@OrgID", DbType.String, OrgID);
            objDB.AddInParameter(objCMD, "@UserID", DbType.String, UserID);
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region Company Profile
        /// <summary>
        /// Import Contacts
        /// </summary>
        /// <param name="dsImport"></param>
        /// <param name="OrgID"></param>
        /// <param name="UserID"></param>
        public static void ImportContacts(ref DataSet dsImport, string OrgID, string UserID)
        {
            string l_sXMLDoc = string.Empty;
            if (dsImport.Tables[0] != null)
            {
                using (StringWriter stringWriter = new StringWriter())
                {
                    // Same serialization as ImportFuelEntry but with no renaming, so column names
                    // reach the procedure in their XmlConvert-encoded form.
                    dsImport.Tables[0].WriteXml(stringWriter);
                    l_sXMLDoc = stringWriter.ToString();
                }
            }
            // Contact rows, organization and user go to the procedure in one non-query call.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_ImportOrganizationContactDetails");
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, l_sXMLDoc);
            objDB.AddInParameter(objCMD, "@OrgID", DbType.String, OrgID);
            objDB.AddInParameter(objCMD, "@UserID", DbType.String, UserID);
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region Landmarks

        /// <summary>
        /// Import Landmarks
        /// </summary>
        /// <param name="dsImport"></param>
        /// <param name="OrgID"></param>
        /// <param name="UserID"></param>
        public static void ImportLandmarks(ref DataSet dsImport, string OrgID, string UserID)
        {
            string l_sXMLDoc = string.Empty;
            if (dsImport.Tables[0] != null)
            {
                using (StringWriter stringWriter = new StringWriter())
                {
                    // Same flow as ImportContacts; only the procedure differs.
                    dsImport.Tables[0].WriteXml(stringWriter);
                    l_sXMLDoc = stringWriter.ToString();
                }
            }
            objCMD = objDB.GetStoredProcCommand("weldera_sp_ImportLandmarks");
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, l_sXMLDoc);
            objDB.AddInParameter(objCMD, "@OrgID", DbType.String, OrgID);
            objDB.AddInParameter(objCMD, "@UserID", DbType.String, UserID);
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region Geofences

        /// <summary>
        /// Import Geozones
        /// </summary>
        /// <param name="dsImport"></param>
        /// <param name="OrgID"></param>
        /// <param name="UserID"></param>
        /// <param name="GeozoneType"></param>
        public static void ImportGeozones(ref DataSet dsImport, string OrgID, string UserID, string GeozoneType)
        {
            string l_sXMLDoc = string.Empty;
            if (dsImport.Tables[0] != null)
            {
                using (StringWriter stringWriter = new StringWriter())
                {
                    // Rows are serialized exactly as in the other imports.
                    dsImport.Tables[0].WriteXml(stringWriter);
                    l_sXMLDoc = stringWriter.ToString();
                }
            }
            objCMD = objDB.GetStoredProcCommand("weldera_sp_ImportGeozones");
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, l_sXMLDoc);
            objDB.AddInParameter(objCMD, "@OrgID", DbType.String, OrgID);
            objDB.AddInParameter(objCMD, "@UserID", DbType.String, UserID);
            // GeozoneType is the only input beyond the table, organization and user.
            objDB.AddInParameter(objCMD, "@GeozoneType", DbType.String, GeozoneType);
            objDB.ExecuteNonQuery(objCMD);
        }
        #endregion

        #region Alert Notification Settings
        /// <summary>
        /// Import Notification updation details
        /// </summary>
        /// <param name="stMsgInIds"></param>
        /// <param name="UserID"></param>
        public static void ImportNotificationUpdation(StringBuilder stMsgInIds, string UserID)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_UpdateNotificationReadStatus");
            // The ids are sent as one string built by the caller; a null stMsgInIds throws
            // NullReferenceException before the command is executed.
            objDB.AddInParameter(objCMD, "@vcMsgInIds", DbType.String, stMsgInIds.ToString());
            objDB.AddInParameter(objCMD, "@UserID", DbType.String, UserID);
            objDB.ExecuteNonQuery(objCMD);
        }
        #endregion



        #region Scheduler
        /// <summary>
        /// Import Data
        /// </summary>
        /// <param name="dsImport"></param>
        /// <param name="OrgID"></param>
        /// <param name="UserID"></param>
        public static void ImportData(ref DataSet dsImport, string OrgID, string UserID)
        {
            string l_sXMLDoc = string.Empty;
            if (dsImport.Tables[0] != null)
            {
                using (StringWriter stringWriter = new StringWriter())
                {
                    dsImport.Tables[0].WriteXml(stringWriter);
                    l_sXMLDoc = stringWriter.ToString();
                }
            }
            // Two scheduler columns are renamed after serialization. Their headers contain
            // parentheses and, for FromTime, a colon, which WriteXml encodes as _x0028_, _x0029_
            // and _x003A_.
            l_sXMLDoc = l_sXMLDoc.Replace("GraceTime_x0028_Mins_x0029_", "GraceTime");
            l_sXMLDoc = l_sXMLDoc.Replace("FromTime_x0028_hh_x003A_mm_x0029_", "FromTime");
            // After renaming, the XML goes to the schedule import procedure with the organization
            // and user.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_ImportModelSchedule");
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, l_sXMLDoc);
            objDB.AddInParameter(objCMD, "@OrgID", DbType.String, OrgID);
            objDB.AddInParameter(objCMD, "@UserID", DbType.String, UserID);
            objDB.ExecuteNonQuery(objCMD);
        }
        #endregion

        #region Save Firmware Details
        /// <summary>
        /// Save Firmware
        /// </summary>
        /// <param name="boxTypeId"></param>
        /// <param name="firmwareTypeId"></param>
        /// <param name="firmwareName"></param>
        /// <param name="firmwarePath"></param>
        /// <param name="maxGeozone"></param>
        /// <param name="port"></param>
        public static void SaveFirmware(long boxTypeId, long firmwareTypeId, string firmwareName, string firmwarePath, long maxGeozone, long port, long firmwareCategoryId, long childId, long childPriority)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveFirmware");
                objDB.AddInParameter(objCMD, "@bigBoxHwTypeId", DbType.String, boxTypeId.ToString());
                objDB.AddInParameter(objCMD, "@bigFwTypeId", DbType.String, firmwareTypeId.ToString());
                objDB.AddInParameter(objCMD, "@vcFwName", DbType.String, firmwareName);
                objDB.AddInParameter(objCMD, "@vcFwLocalPath", DbType.String, firmwarePath);
                // firmwarePath is sent as both the local path and the OAP path, so both parameters
                // receive the same value.
                objDB.AddInParameter(objCMD, "@vcFwOAPPath", DbType.String, firmwarePath);
                // Every numeric argument, including the child id and priority below, is converted
                // with ToString() and sent as DbType.String.
                objDB.AddInParameter(objCMD, "@intMaxGeozones", DbType.String, maxGeozone.ToString());
                objDB.AddInParameter(objCMD, "@intOAPPort", DbType.String, port.ToString());
                //Firmware Child Firmware addition modifications --Start--
                objDB.AddInParameter(objCMD, "@intFirmwareCategoryId", DbType.String, firmwareCategoryId.ToString());       
                objDB.AddInParameter(objCMD, "@bigChid", DbType.String, childId.ToString());
                objDB.AddInParameter(objCMD, "@tiChPrity", DbType.String, childPriority.ToString());
                //--End--
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
        #endregion

        #region Car Makes and Models

        /// <summary>
        /// Save And Update CarMakeSettings
        /// </summary>
        /// <param name="CarId"></param>
        /// <param name="MakeId"></param>
        /// <param name="MakeName"></param>
        public static void SaveAndUpdateCarMakeSettings(int CarId, int MakeId, string MakeName)
        {
            // Make id, car id and name are sent on every call; the procedure handles both the save
            // and the update case.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveCarMakeSettings");
            objDB.AddInParameter(objCMD, "@CarId", DbType.String, CarId.ToString());
            objDB.AddInParameter(objCMD, "@MakeId", DbType.String, MakeId.ToString());
            objDB.AddInParameter(objCMD, "@CarMakeName", DbType.String, MakeName);
            objDB.ExecuteNonQuery(objCMD);
        }


        /// <summary>
        /// Save And Update CarModelSettings
        /// </summary>
        /// <param name="CarId"></param>
        /// <param name="ModelId"></param>
        /// <param name="CarModelName"></param>
        /// <param name="MakeId"></param>
        public static void SaveAndUpdateCarModelSettings(int CarId, int ModelId, string CarModelName, int MakeId, int vehicleTypeId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_SaveCarModelSettings");
            objDB.AddInParameter(objCMD, "@CarId", DbType.String, CarId.ToString());
            objDB.AddInParameter(objCMD, "@ModelId", DbType.String, ModelId.ToString());
            objDB.AddInParameter(objCMD, "@CarModelName", DbType.String, CarModelName);
            objDB.AddInParameter(objCMD, "@MakeId", DbType.String, MakeId.ToString());
            // vehicleTypeId is passed under the parameter name @bigVehicleId.
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleTypeId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Get CarMakeandModelDetails
        /// </summary>
        /// <param name="CarID"></param>
        /// <param name="IsDeleteMake"></param>
        /// <param name="bitOpeation"></param>
        public static DataSet GetCarMakeandModelDetails(long? CarID, bool IsDeleteMake, bool bitOpeation, long? VehicleTypeId)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetCarMakeandModel");
            // Both bools are sent as "True" or "False", and a null CarID or VehicleTypeId as an
            // empty string.
            objDB.AddInParameter(objCMD, "@CarID", DbType.String, CarID.ToString());
            objDB.AddInParameter(objCMD, "@IsDeleteMake", DbType.String, IsDeleteMake.ToString());
            objDB.AddInParameter(objCMD, "@bitOpeation", DbType.String, bitOpeation.ToString());
            objDB.AddInParameter(objCMD, "@VehicleTypeId", DbType.String, VehicleTypeId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Delete CarMakeandModelDetails
        /// </summary>
        /// <param name="CarID"></param>
        /// <param name="IsDeleteMake"></param>
        /// <param name="bitOpeation"></param>
        public static void DeleteCarMakeandModelDetails(int CarID, int IsDeleteMake, bool bitOpeation)
        {
            // This shares weldera_sp_GetCarMakeandModel with GetCarMakeandModelDetails but runs it
            // as a non-query. Here IsDeleteMake is an int, so it arrives as digits such as "1"
            // instead of "True", and @VehicleTypeId is not sent.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_GetCarMakeandModel");
            objDB.AddInParameter(objCMD, "@CarID", DbType.String, CarID.ToString());
            objDB.AddInParameter(objCMD, "@IsDeleteMake", DbType.String, IsDeleteMake.ToString());
            objDB.AddInParameter(objCMD, "@bitOpeation", DbType.String, bitOpeation.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Check Duplicate MakeName
        /// </summary>
        /// <param name="MakeId"></param>
        /// <param name="CarName"></param>
        public static DataSet CheckDuplicateMakeName(long? MakeId, string CarName)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_CheckCarMakeInfo");
            // A null MakeId is sent as an empty string. The returned DataSet goes back
            // uninspected, so the caller reads it to decide whether the name is a duplicate.
            objDB.AddInParameter(objCMD, "@CarId", DbType.String, MakeId.ToString());
            objDB.AddInParameter(objCMD, "@CarName", DbType.String, CarName);
            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion

        #region Idling Report

        /// <summary>
        /// Parses both strings with Convert.ToDateTime (current culture; a null string yields
        /// DateTime.MinValue and unparseable text throws FormatException) and returns end minus
        /// start as unpadded hours:minutes:seconds. Example: a start of 08:05:03 and an end of
        /// 09:07:09 give "1:2:6".
        /// </summary>
        public static string CalculateTimeDiff(string dtStarttime, string dtEndtime)
        {

            TimeSpan ts;
            ts = new TimeSpan();
            DateTime StartTime = Convert.ToDateTime(dtStarttime);
            DateTime EndTime = Convert.ToDateTime(dtEndtime);
            ts = EndTime.Subtract(StartTime);

            // Only the Hours, Minutes and Seconds components are used, so whole days drop out: a
            // 25-hour span returns "1:0:0". An end before the start gives negative parts, such as
            // "-1:-2:-6".
            return ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;
        }

        #endregion

        #region  EV4000-SV71-Ibutton Settings
        /// <summary>
        /// Save,Update and Select Ibutton Settings
        /// </summary>
        /// <param name="BigIntIbuttonId"></param>
        /// <param name="vcIButtonKey"></param>
        /// <param name="vcIButtonName"></param>
        /// <param name="vcOrgId"></param>
        /// <param name="IntFlag"></param>
        /// <param name="intKeyType"></param>
        /// <param name="drvName"></param>
        public static void SaveUpdateAndSelectIbuttonSetting(int BigIntIbuttonId, string vcIButtonKey, string vcIButtonName, string vcOrgId, int IntFlag, int intKeyType, string drvName)
        {
            // The three methods that follow reuse this procedure with different parameter subsets
            // and IntFlag values; this call sends every field.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_InsertUpdateSelectIbuttonSettings");
            objDB.AddInParameter(objCMD, "@BigIntIbuttonId", DbType.String, BigIntIbuttonId.ToString());
            objDB.AddInParameter(objCMD, "@vcIButtonKey", DbType.String, vcIButtonKey);
            objDB.AddInParameter(objCMD, "@vcIButtonName", DbType.String, vcIButtonName);
            objDB.AddInParameter(objCMD, "@vcOrgId", DbType.String, vcOrgId);
            objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
            objDB.AddInParameter(objCMD, "@intKeyType", DbType.String, intKeyType.ToString());
            objDB.AddInParameter(objCMD, "@drvName", DbType.String, drvName);
            // This runs through ExecuteDataSet, but the DataSet is not returned, so callers get no
            // rows back.
            objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Get Update Delete Select Ibutton Setting
        /// </summary>
        /// <param name="BigIntIbuttonId"></param>
        /// <param name="IntFlag"></param>
        /// <returns></returns>
        public static DataSet GetIbuttonSettings(int BigIntIbuttonId, int IntFlag)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_InsertUpdateSelectIbuttonSettings");
            // Sends only the id and the flag; key, name, organization and key type are absent from
            // the command.
            objDB.AddInParameter(objCMD, "@BigIntIbuttonId", DbType.String, BigIntIbuttonId.ToString());
            objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Get Ibutton Settings
        /// </summary>
        /// <param name="vcOrgId"></param>
        /// <param name="IntFlag"></param>
        /// <param name="intKeyType"></param>
        /// <returns></returns>
        public static DataSet GetIbuttonSettingsAll(string vcOrgId, int IntFlag, int intKeyType)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_InsertUpdateSelectIbuttonSettings");
            // Sends the flag, organization and key type without any id parameter.
            objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
            objDB.AddInParameter(objCMD, "@vcOrgId", DbType.String, vcOrgId);
            objDB.AddInParameter(objCMD, "@intKeyType", DbType.String, intKeyType.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Chk Duplicate Ibutton Setting
        /// </summary>
        /// <param name="BigIntIbuttonId"></param>
        /// <param name="vcIButtonKey"></param>
        /// <param name="vcIButtonName"></param>
        /// <param name="vcOrgId"></param>
        /// <param name="IntFlag"></param>
        /// <returns></returns>
        public static DataSet ChkDuplicateIbuttonSettings(string BigIntIbuttonId, string vcIButtonKey, string vcIButtonName, string vcOrgId, int IntFlag)
        {
            objCMD = objDB.GetStoredProcCommand("weldera_sp_InsertUpdateSelectIbuttonSettings");
            // The id is a string here and is passed through as given, so an empty or null string
            // from the caller reaches the procedure unchanged.
            objDB.AddInParameter(objCMD, "@BigIntIbuttonId", DbType.String, BigIntIbuttonId);
            objDB.AddInParameter(objCMD, "@vcIButtonKey", DbType.String, vcIButtonKey);
            objDB.AddInParameter(objCMD, "@vcIButtonName", DbType.String, vcIButtonName);
            objDB.AddInParameter(objCMD, "@vcOrgId", DbType.String, vcOrgId);
            objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Get Keys
        /// </summary>
        /// <param name="vcOrgId"></param>
        /// <param name="IntFlag"></param>
        /// <param name="intKeyType"></param>
        /// <returns></returns>
        public static DataSet GetKeys(string vcOrgId, int IntFlag, int intKeyType)
        {
            // Uses weldera_sp_AssignKeys rather than the Ibutton settings procedure, with the same
            // organization, flag and key-type inputs as GetIbuttonSettingsAll.
            objCMD = objDB.GetStoredProcCommand("weldera_sp_AssignKeys");
            objDB.AddInParameter(objCMD, "@vcOrgId", DbType.String, vcOrgId);
            objDB.AddInParameter(objCMD, "@IntFlag", DbType.String, IntFlag.ToString());
            objDB.AddInParameter(objCMD, "@intKeyType", DbType.String, intKeyType.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion
    }
}
