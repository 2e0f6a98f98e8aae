/*
 * Wraps stored procedures for tyre mapping and swapping, tyre make and model settings,
 * refrigeration units and fuel entries as static methods of the partial ConfigurationFacade class.
 * Every method asks the shared objDB for a stored-procedure command, keeps it in the shared
 * objCMD, adds named input parameters and runs it as a scalar, non-query, DataSet or reader call.
 * Callers pass values either as typed arguments or as a Dictionary keyed by the procedure's
 * parameter names, and nearly every value is declared as DbType.String whatever its C# type.
 * Besides the database, the only state these methods touch is objCMD, NotificationXML and
 * sqlReader, and each method overwrites the one it uses before reading it.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml.Serialization;

#endregion

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        #region TyreMapping

        /// <summary>
        /// Runs rvlf_sp_InsertUpdateTyreMapping with the tyre fields from htTyre plus any
        /// notification rows, and returns the int the procedure yields as its scalar result.
        /// TyreSwapping runs the same procedure with fewer parameters. Every key read below must be
        /// present in htTyre, because the Dictionary indexer throws KeyNotFoundException for a
        /// missing key.
        /// </summary>
        public static int CheckDuplicateTyreMapping(Dictionary<string, string> htTyre, DataTable notificationList)
        {
            try
            {
                // A fresh command replaces objCMD at the start of each call, so no parameters
                // carry over from an earlier method.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertUpdateTyreMapping");
                // When notificationList is null, NotificationXML is cleared here, so no notification
                // XML goes to @tblNotificationsList.
                NotificationXML = null;
                if (notificationList != null)
                {
                    // DataTable.WriteXml refuses a table with no name, and this name becomes the
                    // element name of every row, so rows are written as Notification elements. The
                    // caller's own table is renamed in place.
                    notificationList.TableName = "Notification";
                    using (StringWriter str = new StringWriter())
                    {
                        // The TextWriter overload writes data only, with no inline schema, so the
                        // procedure gets just the row elements as one string.
                        notificationList.WriteXml(str);
                        NotificationXML = str.ToString();
                    }
                }

                // @TyreMapId is added only when it has text. For example, "15" is sent as "15",
                // while "" or null leaves the parameter off the command entirely.
                if (!string.IsNullOrEmpty(Convert.ToString(htTyre["@TyreMapId"])))
                {
                    objDB.AddInParameter(objCMD, "@TyreMapId", DbType.String, htTyre["@TyreMapId"].ToString());
                }
                objDB.AddInParameter(objCMD, "@TyreID", DbType.String, Convert.ToString(htTyre["@TyreID"]));
                objDB.AddInParameter(objCMD, "@VehicleID", DbType.String, Convert.ToString(htTyre["@VehicleID"]));
                objDB.AddInParameter(objCMD, "@AxleID", DbType.String, Convert.ToString(htTyre["@AxleID"]));
                // The mapped date is read from the "@PurchaseDate" key and sent as @MappedDate, so
                // callers must put the mapping date under @PurchaseDate.
                objDB.AddInParameter(objCMD, "@MappedDate", DbType.String, Convert.ToString(htTyre["@PurchaseDate"]));
                objDB.AddInParameter(objCMD, "@TyreLocationID", DbType.String, Convert.ToString(htTyre["@TyreLocationID"]));
                objDB.AddInParameter(objCMD, "@LifeTime", DbType.String, Convert.ToString(htTyre["@LifeTime"]));
                objDB.AddInParameter(objCMD, "@Odometer", DbType.String, Convert.ToString(htTyre["@Odometer"]));
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, Convert.ToString(htTyre["@bigUserId"]));
                objDB.AddInParameter(objCMD, "@Notification1", DbType.String, Convert.ToString(htTyre["@Notification1"]));
                objDB.AddInParameter(objCMD, "@Notification2", DbType.String, Convert.ToString(htTyre["@Notification2"]));
                objDB.AddInParameter(objCMD, "@Notification3", DbType.String, Convert.ToString(htTyre["@Notification3"]));
                // Sent as DbType.Xml. It is null when no notification table was given, because
                // NotificationXML was reset above.
                objDB.AddInParameter(objCMD, "@tblNotificationsList", DbType.Xml, NotificationXML);
                objDB.AddInParameter(objCMD, "@Mode", DbType.String, Convert.ToString(htTyre["@Mode"]));
                objDB.AddInParameter(objCMD, "@TyreName", DbType.String, Convert.ToString(htTyre["@TyreName"]));
                objDB.AddInParameter(objCMD, "@TID", DbType.String, Convert.ToString(htTyre["@TID"]));
                objDB.AddInParameter(objCMD, "@BrandID", DbType.String, Convert.ToString(htTyre["@BrandID"]));
                objDB.AddInParameter(objCMD, "@ModelID", DbType.String, Convert.ToString(htTyre["@ModelID"]));
                objDB.AddInParameter(objCMD, "@VendorId", DbType.String, Convert.ToString(htTyre["@VendorId"]));
                objDB.AddInParameter(objCMD, "@IsRethread", DbType.String, Convert.ToString(htTyre["@IsRethread"]));
                // This test only skips a key that is present but mapped to null. An absent key
                // still throws from the indexer.
                if (htTyre["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htTyre["@bigOrganizationId"].ToString());
                }
                // The procedure must return an int in the first column of the first row. A null or
                // DBNull result makes this cast throw.
                return (int)objDB.ExecuteScalar(objCMD);
            }
            catch (Exception ex)
            {
                // The catch only rethrows, so every failure still reaches the caller.
                throw ex;
            }

        }

        /// <summary>
        /// Runs rvlf_sp_DeleteTyreMappingDetails for one TyreMapId. Unlike RemoveTyreMapping, it
        /// sends no organization id and no comment.
        /// </summary>
        public static void DeleteTyreMapping(int TyreMapId)
        {
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteTyreMappingDetails");
                objDB.AddInParameter(objCMD, "@TyreMapId", DbType.String, TyreMapId);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        /// <summary>
        /// Runs rvlf_sp_UpdateMapping with no parameters, so the procedure alone decides which rows
        /// it changes. The method reports failure only by exception.
        /// </summary>
        public static void UpdateMapping()
        {
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateMapping");
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        /// <summary>
        /// Like UpdateMapping but runs rvlf_sp_UpdateMappingAfterRetread. It also takes no
        /// parameters and returns nothing.
        /// </summary>
        public static void UpdateMappingAfterRetread()
        {
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateMappingAfterRetread");
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        public static void CancelMapping(int mode)
        {
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_RemoveMapping");
                // The int mode is handed over as an object under DbType.String.
                objDB.AddInParameter(objCMD, "@Mode", DbType.String, mode); 
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        public static DataSet GetTyreMappingInfo(Dictionary<string, string> htTyre)
        {
            try
            {

                // Both branches build the same procedure and differ only in whether @TyreMapId is
                // sent. For "0" or "" the parameter is left off, while for "42" it is sent as
                // "42".
                if (Convert.ToString(htTyre["@TyreMapId"]) == "0" || Convert.ToString(htTyre["@TyreMapId"]) == "")
                {
                    objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTyreMappingDetails");
                }
                else
                {
                     objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTyreMappingDetails");
                    // The else branch can still see null, because Convert.ToString of a null
                    // string returns null, which matches neither "0" nor "". This check keeps the
                    // ToString call below from throwing in that case.
                    if (!String.IsNullOrEmpty(Convert.ToString(htTyre["@TyreMapId"])))
                    {
                        objDB.AddInParameter(objCMD, "@TyreMapId", DbType.String, htTyre["@TyreMapId"].ToString());
                    }
                }

                if (htTyre["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htTyre["@bigOrganizationId"].ToString());
                }
                // @FleetID is always sent, so htTyre must hold a non-null value under this key;
                // otherwise ToString throws NullReferenceException.
                objDB.AddInParameter(objCMD, "@FleetID", DbType.String, htTyre["@FleetID"].ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        /// <summary>
        /// Returns the DataSet from rvlf_sp_GetVendorNamesMapping for one organization, passing the
        /// long id under DbType.String.
        /// </summary>
        public static DataSet GetVendorNamesMapping(long bigOrganizationId)
        {
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVendorNamesMapping");
                 
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }





        #endregion

        #region For Swap

        public static int TyreSwapping(Dictionary<string, string> htTyre)
            {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertUpdateTyreMapping");
                if (!String.IsNullOrEmpty(Convert.ToString(htTyre["@TyreMapId"])))
                {
                    objDB.AddInParameter(objCMD, "@TyreMapId", DbType.String, htTyre["@TyreMapId"].ToString());
                }
                objDB.AddInParameter(objCMD, "@TyreID", DbType.String, Convert.ToString(htTyre["@TyreID"]));
                objDB.AddInParameter(objCMD, "@VehicleID", DbType.String, Convert.ToString(htTyre["@VehicleID"]));
                objDB.AddInParameter(objCMD, "@AxleID", DbType.String, Convert.ToString(htTyre["@AxleID"]));
                objDB.AddInParameter(objCMD, "@MappedDate", DbType.String, Convert.ToString(htTyre["@PurchaseDate"]));
                objDB.AddInParameter(objCMD, "@TyreLocationID", DbType.String, Convert.ToString(htTyre["@TyreLocationID"]));
                objDB.AddInParameter(objCMD, "@LifeTime", DbType.String, Convert.ToString(htTyre["@LifeTime"]));
                objDB.AddInParameter(objCMD, "@Odometer", DbType.String, Convert.ToString(htTyre["@Odometer"]));
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, Convert.ToString(htTyre["@bigUserId"]));
                objDB.AddInParameter(objCMD, "@Mode", DbType.String, Convert.ToString(htTyre["@Mode"]));
                objDB.AddInParameter(objCMD, "@TID", DbType.String, Convert.ToString(htTyre["@TID"]));
                objDB.AddInParameter(objCMD, "@BrandID", DbType.String, Convert.ToString(htTyre["@BrandID"]));
                objDB.AddInParameter(objCMD, "@ModelID", DbType.String, Convert.ToString(htTyre["@ModelID"]));
                objDB.AddInParameter(objCMD, "@VendorId", DbType.String, Convert.ToString(htTyre["@VendorId"]));
                objDB.AddInParameter(objCMD, "@IsRethread", DbType.String, Convert.ToString(htTyre["@IsRethread"]));
                if (htTyre["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htTyre["@bigOrganizationId"].ToString());
                }

                return (int)objDB.ExecuteScalar(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #endregion

        /// <summary>
        /// Runs rvlf_sp_RemoveTyreMappingDetails with the mapping id, the organization id and a
        /// free-text comment passed through as given.
        /// </summary>
        public static void RemoveTyreMapping(int TyreMapId, long OrgId, string Comment)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_RemoveTyreMappingDetails");
                objDB.AddInParameter(objCMD, "@TyreMapId", DbType.String, TyreMapId);
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrgId);
                objDB.AddInParameter(objCMD, "@Comments", DbType.String, Comment);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        #region Tyre Model settings

        public static DataSet CheckDuplicateTyreModelName(long? MakeId, string CarName, int OrgID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckTyreMakeInfo");
            // A null MakeId becomes an empty string here, because Nullable<T>.ToString returns ""
            // when there is no value.
            objDB.AddInParameter(objCMD, "@Id", DbType.String, MakeId.ToString());
            objDB.AddInParameter(objCMD, "@Name", DbType.String, CarName);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgID.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }


        public static void SaveAndUpdateTyreModelSettings(int CarId,int ModelId,string CarModelName,int MakeId, int vehicleTypeId, string size,string Width,string lifetime)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveTyreModelSettings");
            objDB.AddInParameter(objCMD, "@CarId", DbType.String, CarId.ToString());
            objDB.AddInParameter(objCMD, "@ModelId", DbType.String, ModelId.ToString());
            objDB.AddInParameter(objCMD, "@CarModelName", DbType.String, CarModelName);
            objDB.AddInParameter(objCMD, "@MakeId", DbType.String, MakeId.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleTypeId.ToString());
            // size, Width and lifetime go through ToString, so a null in any of them throws before
            // the call. CarModelName is passed as is and may be null.
            objDB.AddInParameter(objCMD, "@Size", DbType.String, size.ToString());
            objDB.AddInParameter(objCMD, "@Width", DbType.String, Width.ToString());
            objDB.AddInParameter(objCMD, "@Remarks", DbType.String, lifetime.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        /// <summary>
        /// The bools go out as the text "True" or "False", and a null CarID goes out as "".
        /// </summary>
        public static DataSet GetTyreMakeandModelDetails(long? CarID, bool IsDeleteMake, bool bitOpeation, int OrgID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTyreMakeandModel");
            objDB.AddInParameter(objCMD, "@CarID", DbType.String, CarID.ToString());
            objDB.AddInParameter(objCMD, "@IsDeleteMake", DbType.String, IsDeleteMake.ToString());
            objDB.AddInParameter(objCMD, "@bitOpeation", DbType.String, bitOpeation.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgID.ToString());
            return objDB.ExecuteDataSet(objCMD);

        }

        /// <summary>
        /// Runs the same procedure as GetTyreMakeandModelDetails but through ExecuteNonQuery, so
        /// any rows it returns are discarded. IsDeleteMake is an int here and is sent as its
        /// digits, for example 1 becomes "1", rather than as "True" or "False".
        /// </summary>
        public static void DeleteTyreMakeandModelDetails(int CarID, int IsDeleteMake, bool bitOpeation, int OrgID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTyreMakeandModel");
            objDB.AddInParameter(objCMD, "@CarID", DbType.String, CarID.ToString());
            objDB.AddInParameter(objCMD, "@IsDeleteMake", DbType.String, IsDeleteMake.ToString());
            objDB.AddInParameter(objCMD, "@bitOpeation", DbType.String, bitOpeation.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgID.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        public static void SaveAndUpdateTyreMakeSettings(int CarId, int MakeId, string MakeName, int OrgID, string Benefits)
        {
            objCMD=objDB.GetStoredProcCommand("rvlf_sp_SaveTyreMakeSettings");
            objDB.AddInParameter(objCMD, "@CarId", DbType.String, CarId.ToString());
            objDB.AddInParameter(objCMD, "@MakeId", DbType.String, MakeId.ToString());
            objDB.AddInParameter(objCMD, "@CarMakeName", DbType.String, MakeName);
            objDB.AddInParameter(objCMD, "@Benefits", DbType.String, Benefits);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrgID.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Returns the brand and model DataSet from rvlf_sp_GetBrandModelsTyreMapping for one
        /// organization and vendor.
        /// </summary>
        public static DataSet GetBrandModelNamesMapping(long bigOrganizationId, int VendorId)
        {
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBrandModelsTyreMapping");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId);
                objDB.AddInParameter(objCMD, "@VendorId", DbType.String, VendorId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// Returns the DataSet from rvlf_sp_GetTyreNames for one organization and vehicle. Both
        /// longs are passed as objects under DbType.String.
        /// </summary>
        public static DataSet GetTyreNames(long bigOrganizationId, long vehicleId)
        {
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTyreNames");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId);
                objDB.AddInParameter(objCMD, "@VehicleID", DbType.String, vehicleId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        /// <summary>
        /// Returns the DataSet from rvlf_sp_GetRemovedTyreDetails for one organization.
        /// </summary>
        public static DataSet GetRemovedTyreDetails(long bigOrganizationId)
        {
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetRemovedTyreDetails");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        #region Manage Refrigeration
        public static DataSet GetRefrigDetails(string OraganizationID, int containerId)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetRefrigerationDetails");
            // containerId is sent as @RefID, and the organization id is already a string and goes
            // out unchanged.
            objDB.AddInParameter(objCMD, "@RefID", DbType.String, containerId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OraganizationID);
            DataSet resultset = objDB.ExecuteDataSet(objCMD);
            return resultset;
        }

        /// <summary>
        /// Runs rvlf_sp_DeleteRefrigeration for one refrigeration id inside one organization.
        /// </summary>
        public static void DeleteRefrigeration(long bigRefrigerationId, string OraganizationID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteRefrigeration");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OraganizationID);
                objDB.AddInParameter(objCMD, "@bigRefrigerationId", DbType.String, bigRefrigerationId.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public static void SaveRefrigDetails(string RefID, string RefName, string RefMake, string modalNo, string EngNo, string compressorNo, string AvgFuel, DateTime? purchaseDate, string purchaseValue, string year, DateTime? AssessedDate, string Assessedvalue, string modeOfPurchase, string techDetails,string createdBy, string modifiedBy, string Status, string OraganizationID, string VehicleId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUdpateRefrigerationDetails");


            // RefID, RefName, RefMake, EngNo, modalNo, createdBy and modifiedBy go through
            // ToString, so each must be non-null. The other strings are passed as they are.
            objDB.AddInParameter(objCMD, "@RefrigerationId", DbType.String, RefID.ToString());
            objDB.AddInParameter(objCMD, "@RefrigerationName", DbType.String, RefName.ToString());
            objDB.AddInParameter(objCMD, "@RefrigerationMake", DbType.String, RefMake.ToString());
            objDB.AddInParameter(objCMD, "@EngineNo", DbType.String, EngNo.ToString());
            objDB.AddInParameter(objCMD, "@ModalNo", DbType.String, modalNo.ToString());
            objDB.AddInParameter(objCMD, "@CompressorNo", DbType.String, compressorNo);
            objDB.AddInParameter(objCMD, "@AvgFuel", DbType.String, AvgFuel);
            objDB.AddInParameter(objCMD, "@Assessedvalue", DbType.String, Assessedvalue);
            objDB.AddInParameter(objCMD, "@ModeOfPurchase", DbType.String, modeOfPurchase);
            objDB.AddInParameter(objCMD, "@PurchaseValue", DbType.String, purchaseValue);
            // The nullable dates are handed over as objects under DbType.String, so a null date
            // reaches the command as null.
            objDB.AddInParameter(objCMD, "@PurchaseDate", DbType.String, purchaseDate);
            objDB.AddInParameter(objCMD, "@Year", DbType.String, year);
            objDB.AddInParameter(objCMD, "@AssessedDate", DbType.String, AssessedDate);
            objDB.AddInParameter(objCMD, "@TechDetails", DbType.String, techDetails);
            objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, createdBy.ToString());
            objDB.AddInParameter(objCMD, "@ModifiedBy", DbType.String, modifiedBy.ToString());
            objDB.AddInParameter(objCMD, "@Active", DbType.String, Status);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OraganizationID);
            // @VehicleId is left off when the value is empty or equals the literal "- Select -".
            // Any other text, such as "7", is sent.
            if (!string.IsNullOrEmpty(VehicleId) && VehicleId != "- Select -")
            {
                objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, VehicleId);
            }
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Returns false only when the first row of the reader has "0" in its Result column.
        /// Finding no rows, or any other value, leaves the default of true.
        /// </summary>
        public static bool CheckDuplicateRefrigerator(string RefrigeratorName, long? RefId, string OraganizationID)
        {
            bool Result = true;

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckRefNameDuplicates");
            objDB.AddInParameter(objCMD, "@RefName", DbType.String, RefrigeratorName);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OraganizationID);
            // RefId is a nullable long passed as an object, so a null id reaches the command as
            // null rather than as "".
            objDB.AddInParameter(objCMD, "@RefId", DbType.String, RefId);

            using (IDataReader reader = objDB.ExecuteReader(objCMD))
            {
                // The cast needs objDB to hand back a DataReaderWrapper around a SqlDataReader;
                // any other reader type throws InvalidCastException. The inner reader is kept in
                // the shared sqlReader field.
                sqlReader = ((SqlDataReader)((DataReaderWrapper)reader).InnerReader);
                if (sqlReader.HasRows)
                {
                    sqlReader.Read();
                    // Only the first row is read. For example, a Result of "0" returns false,
                    // while "1" returns true.
                    if (sqlReader["Result"].ToString().Equals("0"))
                        Result = false;
                }
            }
            return Result;

        }

      

        public static DataSet refgassignedvehicle(string VehicleId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_refgassignedvehicle");
            // Unlike the other methods, this sends the id as DbType.Int64. Convert.ToInt64 turns a
            // null string into 0 and throws FormatException for text that is not a number.
            objDB.AddInParameter(objCMD, "@VehicleId", DbType.Int64, Convert.ToInt64(VehicleId));
            DataSet resultset = objDB.ExecuteDataSet(objCMD);
            return resultset;
        }

        #endregion

        #region Manage Refrigerationxxx

        public static DataSet GetAssinedContainerNames(string OraganizationID)
        {
            try
            {
                // Runs rvlf_sp_GetFuelContainerNames for one organization and returns its DataSet.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFuelContainerNames");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OraganizationID);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        public static DataSet GetOdometerReadings(string Vid, int Mode)
        {
            try
            {
                // Mode is sent as text, for example 2 becomes "2", next to the vehicle id string.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOdometerReading");
                objDB.AddInParameter(objCMD, "@Vid", DbType.String, Vid);
                objDB.AddInParameter(objCMD, "@Mode", DbType.String, Mode.ToString());
                DataSet resultset = objDB.ExecuteDataSet(objCMD);
                return resultset;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        //Save And Update Fuel Details
        public static void SaveFuelDetails(int Sno, string RefID, string Odometer, string FuelQty, string Value, string AvgConsumption, string CurrConsumption, DateTime? Date, string Variance, string ExsLessQty, string createdBy, string modifiedBy, int Mode,string price, string Mileage)
        {
            // Runs rvlf_sp_SaveUdpateManageFuel, where Sno and Mode travel as text. RefID,
            // Odometer, Value, FuelQty, createdBy and modifiedBy go through ToString and must be
            // non-null. Price, Mileage and the consumption fields may be null, and a null Date
            // reaches the command as null.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUdpateManageFuel");

            objDB.AddInParameter(objCMD, "@Sno", DbType.String, Sno.ToString());
            objDB.AddInParameter(objCMD, "@RefID", DbType.String, RefID.ToString());
            objDB.AddInParameter(objCMD, "@Odometer", DbType.String, Odometer.ToString());
            objDB.AddInParameter(objCMD, "@Value", DbType.String, Value.ToString());
            objDB.AddInParameter(objCMD, "@FuelQty", DbType.String, FuelQty.ToString());
            objDB.AddInParameter(objCMD, "@AvgConsumption", DbType.String, AvgConsumption);
            objDB.AddInParameter(objCMD, "@CurrConsumption", DbType.String, CurrConsumption);
            objDB.AddInParameter(objCMD, "@Variance", DbType.String, Variance);
            objDB.AddInParameter(objCMD, "@Date", DbType.String, Date);
            objDB.AddInParameter(objCMD, "@ExsLessQty", DbType.String, ExsLessQty);
            objDB.AddInParameter(objCMD, "@CreatedBy", DbType.String, createdBy.ToString());
            objDB.AddInParameter(objCMD, "@ModifiedBy", DbType.String, modifiedBy.ToString());
            objDB.AddInParameter(objCMD, "@Mode", DbType.String, Mode.ToString());
            objDB.AddInParameter(objCMD, "@Price", DbType.String, price);
            objDB.AddInParameter(objCMD, "@Mileage", DbType.String, Mileage);

            objDB.ExecuteNonQuery(objCMD);
        }
        //Get the details for Manage Fuel
        public static DataSet GetFuelManageDetails(int Sno, string OraganizationID)
        {

            // Takes the same two parameters as GetFuelManageDetailsForEdit and differs only in
            // running rvlf_sp_GetFuelDetails.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFuelDetails");
            objDB.AddInParameter(objCMD, "@Sno", DbType.String, Sno.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OraganizationID);
            DataSet resultset = objDB.ExecuteDataSet(objCMD);
            return resultset;
        }
        //Get the details for Manage Fuel for Edit
        public static DataSet GetFuelManageDetailsForEdit(int Sno, string OraganizationID)
        {

            // Takes the same two parameters as GetFuelManageDetails but reads through
            // rvlf_sp_GetFuelDetailsUpdate.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFuelDetailsUpdate");
            objDB.AddInParameter(objCMD, "@Sno", DbType.String, Sno.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OraganizationID);
            DataSet resultset = objDB.ExecuteDataSet(objCMD);
            return resultset;
        }
        //Delete Fuel
        public static void DeleteFuelDetails(long Sno, int Mode)
        {
            try
            {
                // The long Sno and the int Mode are both sent as their decimal text.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteFuelDetails");
                objDB.AddInParameter(objCMD, "@Sno", DbType.String, Sno.ToString());
                objDB.AddInParameter(objCMD, "@Mode", DbType.String, Mode.ToString());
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
