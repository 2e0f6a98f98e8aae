/*
 * Static database calls for vendor vehicle assignment, trip fares, route data, toll fares, tyre
 * vendors, tyres and tyre-to-vehicle mappings. Each method follows the same pattern. It asks the
 * shared objDB object for a stored procedure command and stores it in the shared static objCMD
 * field. It then adds input parameters taken from its arguments, a string dictionary or a
 * hashtable, and runs the command as a non-query, scalar, DataSet or DataTable call. Because every
 * call replaces objCMD, a command has to be fully built and executed within one method call. Most
 * values go out as DbType.String whatever they hold. UpdateFareDetails uses decimals, and the two
 * XML uploads use DbType.Xml.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Collections;
namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        public static void AssignVendorVehicles(string Vendorid, string UserID, string OrganizationID, string vehiclesToBeAssigned, Nullable<DateTime> ContractFrom,
            Nullable<DateTime> ContractTo, string ExpNotificationType, string ExpNotification1, string ExpNotification2,
            string MonthlyRunningDist, bool IsDistanceNotify, string MonthlyEngineHrs, bool IsEngineHrsNotify,
            string IsRenew, string Remarks, Nullable<long> CreatedBy, Nullable<DateTime> CreatedDateTime, string Email)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignVendorVehicles");
            objDB.AddInParameter(objCMD, "@bigVendorID", DbType.String, (object)Vendorid);
            objDB.AddInParameter(objCMD, "@bigAssignedBy", DbType.String, (object)UserID);
            // The assignment date comes from the clock at call time, converted to UTC, so the
            // stored value does not depend on the server's local time zone.
            objDB.AddInParameter(objCMD, "@dtAssignedDate", DbType.String, (object)DateTime.Now.ToUniversalTime());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, (object)OrganizationID);
            objDB.AddInParameter(objCMD, "@vcVehicleIDs", DbType.String, (object)vehiclesToBeAssigned);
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
            // DateTime.Now is read a second time here, so this value can differ from
            // @dtAssignedDate by the few ticks between the two reads.
            objDB.AddInParameter(objCMD, "@dtCreatedDateTime", DbType.String, DateTime.Now.ToUniversalTime());
            objDB.AddInParameter(objCMD, "@Email", DbType.String, Email);
            // No try block surrounds this call, so any database error reaches the caller unchanged
            // and nothing is returned on success.
            objDB.ExecuteNonQuery(objCMD);

        }

        /// <summary>
        /// Removes the vendor assignment for the listed vehicles and records who deactivated them.
        /// Unlike the assignment call, the deactivation time here comes from the caller rather than
        /// from the clock.
        /// </summary>
        public static void UnAssignedVendorVehicle(string Vendorid, string OrganizationID, string vehiclesToBeUnassigned, Nullable<long> DeactivatedBy, Nullable<DateTime> DeactivatedDateTime)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UnAssignVendorVehicle");
            objDB.AddInParameter(objCMD, "@bigVendorID", DbType.String, (object)Vendorid);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, (object)OrganizationID);
            objDB.AddInParameter(objCMD, "@vcVehicleIDs", DbType.String, (object)vehiclesToBeUnassigned);
            objDB.AddInParameter(objCMD, "@bigDeactivatedBy", DbType.String, DeactivatedBy);
            objDB.AddInParameter(objCMD, "@dtDeactivatedDateTime", DbType.String, DeactivatedDateTime);

            objDB.ExecuteNonQuery(objCMD);

        }
        /// <summary>
        /// Reads fare rows for a vendor over a date range. htfare must contain every key read
        /// below, even a filter the caller does not want, because the Dictionary indexer throws
        /// KeyNotFoundException for a missing key. TripId is the one key read without the @ prefix.
        /// </summary>
        public static DataSet GetFareDetails(Dictionary<string, string> htfare)
        {
            DataSet ds = new DataSet();
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetFareDetails");
                objDB.AddInParameter(objCMD, "@VendorID", DbType.String, Convert.ToString(htfare["@VendorID"]));
                // The trip filter is sent only when its value is neither "0" nor null nor empty.
                // For example, "0" and "" both leave @TripId off the command, while "15" sends it.
                if (Convert.ToString(htfare["TripId"]) != "0" && !string.IsNullOrEmpty(Convert.ToString(htfare["TripId"])))
                {
                    objDB.AddInParameter(objCMD, "@TripId", DbType.String, htfare["TripId"].ToString());
                }
                // @boxid follows the same rule as TripId: "0", null or an empty string means the
                // parameter is not added at all.
                if (Convert.ToString(htfare["@boxid"]) != "0" && !string.IsNullOrEmpty(Convert.ToString(htfare["@boxid"])))
                {
                    objDB.AddInParameter(objCMD, "@boxid", DbType.String, Convert.ToString(htfare["@boxid"]));
                }
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, Convert.ToString(htfare["@bigOrganizationId"]));
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, Convert.ToString(htfare["@bigUserId"]));
                objDB.AddInParameter(objCMD, "@StartDate", DbType.String, Convert.ToString(htfare["@StartDate"]));
                objDB.AddInParameter(objCMD, "@EndDate", DbType.String, Convert.ToString(htfare["@EndDate"]));
                // ExecuteDataSet replaces the empty DataSet created above. If the call throws, the
                // exception is rethrown and no DataSet is returned.
                ds = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// Writes edited fare figures for one trip. Every key must exist and hold a non-null value,
        /// because each value is read with .ToString(), which throws NullReferenceException on
        /// null.
        /// </summary>
        public static void UpdateFareDetails(Dictionary<string, string> htVendor)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateFareDetails");
                objDB.AddInParameter(objCMD, "@TripId", DbType.String, htVendor["TripId"].ToString());

                objDB.AddInParameter(objCMD, "@PackageLocation", DbType.String, htVendor["PackageLocation"].ToString());
                objDB.AddInParameter(objCMD, "@UsersDepartment", DbType.String, htVendor["UsersDepartment"].ToString());
                // The six amounts are parsed with Convert.ToDecimal under the current culture. For
                // example, "12.50" becomes 12.50m where '.' is the decimal separator. An empty or
                // non-numeric string throws FormatException before the procedure is reached.
                objDB.AddInParameter(objCMD, "@AddDistance", DbType.Decimal, Convert.ToDecimal(htVendor["AddDistance"].ToString()));
                objDB.AddInParameter(objCMD, "@UwDistance", DbType.Decimal, Convert.ToDecimal(htVendor["UwDistance"].ToString()));
                objDB.AddInParameter(objCMD, "@TollCharge", DbType.Decimal, Convert.ToDecimal(htVendor["TollCharge"].ToString()));
                objDB.AddInParameter(objCMD, "@MaintFare", DbType.Decimal, Convert.ToDecimal(htVendor["MaintFare"].ToString()));
                objDB.AddInParameter(objCMD, "@FuelRate", DbType.Decimal, Convert.ToDecimal(htVendor["FuelRate"].ToString()));
                objDB.AddInParameter(objCMD, "@FuelHike", DbType.Decimal, Convert.ToDecimal(htVendor["FuelHike"].ToString()));
                // ModifiedBy stays a string parameter, unlike the decimal amounts above it.
                objDB.AddInParameter(objCMD, "@ModifiedBy", DbType.String, htVendor["ModifiedBy"].ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Sends every hashtable entry as a string parameter, using the entry's key as the
        /// parameter name. The caller therefore decides which parameters the save procedure
        /// receives. A null value makes Value.ToString() throw.
        /// </summary>
        public static void SaveGarminRoute(Hashtable htGarmin)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveGarminRoute");

            // Hashtable enumeration order is not defined, so this call relies on the stored
            // procedure parameters being matched by name rather than by position.
            IDictionaryEnumerator enumerator = htGarmin.GetEnumerator();
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Builds the parameters with the same loop as the save method above, but runs the read
        /// procedure and returns the table produced by ExecuteDataTable.
        /// </summary>
        public static DataTable GetGarminRoute(Hashtable htGarmin)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetGarminroute");

            IDictionaryEnumerator enumerator = htGarmin.GetEnumerator();
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }
            DataTable dt = objDB.ExecuteDataTable(objCMD);
            return dt;
        }
        /// <summary>
        /// Takes no arguments and returns the procedure's full DataSet. The bracketed name is a SQL
        /// Server quoted identifier for the same procedure name.
        /// </summary>
        public static DataSet GetVehicleType()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("[rvlf_sp_GetVehicleType]");
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Stores a single fare value that arrives as text. No parsing or range checking happens
        /// here, so the procedure receives the string exactly as given.
        /// </summary>
        public static void SaveGeozoneSalikFare(string SalikFare)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveGeozoneSalikfare");
                objDB.AddInParameter(objCMD, "@SalikFare", DbType.String, SalikFare);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// bigQueryingUser is an int but goes out under DbType.String, the same tag used for the
        /// organization id.
        /// </summary>
        public static DataSet GetSalikFare(string OrgID, int bigQueryingUser)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("[rvlf_sp_GetSalikFare]");
                objDB.AddInParameter(objCMD, "@OrgID", DbType.String, OrgID);
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs the background processing procedure for one message position and returns only the
        /// first table of its result.
        /// </summary>
        public static DataTable GetGPRSData(string latitude, string longitute, string MessageInID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GPRSBGProcess");
            // The three parameters are sent together or not at all. With a null or empty
            // MessageInID, latitude and longitute are dropped as well, and the procedure runs with
            // no arguments.
            if (!string.IsNullOrEmpty(MessageInID))
            {
                objDB.AddInParameter(objCMD, "@MessageInID", DbType.String, MessageInID);
                objDB.AddInParameter(objCMD, "@latitude", DbType.String, latitude);
                objDB.AddInParameter(objCMD, "@longitute", DbType.String, longitute);
            }
            // Tables[0] throws IndexOutOfRangeException if the procedure produces no result set.
            return objDB.ExecuteDataSet(objCMD).Tables[0];
        }
        /// <summary>
        /// Uses the same hashtable-to-parameter loop as the route methods, with each key used as a
        /// parameter name. The whole DataSet is returned, so the caller chooses which tables to
        /// read.
        /// </summary>
        public static DataSet GetVehicleByLandmark(Hashtable htGarmin)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclebyLandmark");
            IDictionaryEnumerator enumerator = htGarmin.GetEnumerator();
            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// Sends a tyre vendor's name, address, contact and e-mail details and returns the
        /// procedure's scalar result as int. Every key read below must be present in htVendor.
        /// Convert.ToString keeps a null value as null, so null values are passed through to the
        /// procedure.
        /// </summary>
        public static int InsertUpdateVendorTyreInfo(Dictionary<string, string> htVendor)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertUpdateVendorTyreDetails");
                // @vendorid is left off only for a null or empty value. Unlike GetVendorTyreInfo,
                // "0" counts as a value here and is sent.
                if (!string.IsNullOrEmpty(Convert.ToString(htVendor["@vendorid"])))
                {
                    objDB.AddInParameter(objCMD, "@vendorid", DbType.String, htVendor["@vendorid"].ToString());
                }
                objDB.AddInParameter(objCMD, "@VendorName", DbType.String, Convert.ToString(htVendor["@VendorName"]));
                objDB.AddInParameter(objCMD, "@Address", DbType.String, Convert.ToString(htVendor["@Address"]));
                objDB.AddInParameter(objCMD, "@VendorDesc", DbType.String, Convert.ToString(htVendor["@VendorDesc"]));
                objDB.AddInParameter(objCMD, "@VendorType", DbType.String, Convert.ToString(htVendor["@VendorType"]));
                objDB.AddInParameter(objCMD, "@ContactNo", DbType.String, Convert.ToString(htVendor["@ContactNo"]));
                objDB.AddInParameter(objCMD, "@MobileNo", DbType.String, Convert.ToString(htVendor["@MobileNo"]));
                objDB.AddInParameter(objCMD, "@EmailId", DbType.String, Convert.ToString(htVendor["@EmailId"]));
                objDB.AddInParameter(objCMD, "@EmailId1", DbType.String, Convert.ToString(htVendor["@EmailId1"]));
                objDB.AddInParameter(objCMD, "@EmailId2", DbType.String, Convert.ToString(htVendor["@EmailId2"]));
                objDB.AddInParameter(objCMD, "@State", DbType.String, Convert.ToString(htVendor["@State"]));
                objDB.AddInParameter(objCMD, "@Zipcode", DbType.String, Convert.ToString(htVendor["@Zipcode"]));
                objDB.AddInParameter(objCMD, "@City", DbType.String, Convert.ToString(htVendor["@City"]));
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, Convert.ToString(htVendor["@bigUserId"]));
                // The key must still exist, but a null value skips @bigOrganizationId. An empty
                // string passes this test and is sent as it is.
                if (htVendor["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htVendor["@bigOrganizationId"].ToString());
                }
                // The unboxing cast requires the first column of the first row to be an int. A
                // null result or another numeric type, such as decimal, makes this line throw.
                return (int)objDB.ExecuteScalar(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads tyre vendor rows. All three keys must exist in htVendor, but each filter is
        /// optional depending on its value.
        /// </summary>
        public static DataSet GetVendorTyreInfo(Dictionary<string, string> htVendor)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTyreVendorDetails");
                // The id is read from the key spelled "@Vendorid" and sent as "@VendorID". A value
                // of "0", null or an empty string leaves the id filter off the command.
                if (Convert.ToString(htVendor["@Vendorid"]) != "0" && !string.IsNullOrEmpty(Convert.ToString(htVendor["@Vendorid"])))
                {
                    objDB.AddInParameter(objCMD, "@VendorID", DbType.String, htVendor["@Vendorid"].ToString());
                }
                // Only null skips @VendorType here. An empty string is still added as a parameter.
                if (htVendor["@VendorType"] != null)
                {
                    objDB.AddInParameter(objCMD, "@VendorType", DbType.String, Convert.ToString(htVendor["@VendorType"]));
                }
                if (htVendor["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htVendor["@bigOrganizationId"].ToString());
                }
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Deletes by vendor id and discards any result. The int id is sent under DbType.String.
        /// </summary>
        public static void DeleteVendorTyreInfo(int VendorId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteTyreVendorDetails");
                objDB.AddInParameter(objCMD, "@VendorID", DbType.String, VendorId);
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// VendoType is sent unchanged, including when it is null or empty, so the procedure
        /// decides how to treat a missing type.
        /// </summary>
        public static DataSet GetVendorNames(long bigOrganizationId, string VendoType)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVendorNames");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId);
                objDB.AddInParameter(objCMD, "@VendorType", DbType.String, VendoType);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads tyre rows for an organization. Both keys must be present in htTyre, even when
        /// their values are not used.
        /// </summary>
        public static DataSet GetTyreInfo(Dictionary<string, string> htTyre)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTyreDetails");
                // @TyreID uses the same omission rule as the vendor id filter: "0", null and an
                // empty string all leave it out.
                if (Convert.ToString(htTyre["@TyreID"]) != "0" && !string.IsNullOrEmpty(Convert.ToString(htTyre["@TyreID"])))
                {
                    objDB.AddInParameter(objCMD, "@TyreID", DbType.String, htTyre["@TyreID"].ToString());
                }
                if (htTyre["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htTyre["@bigOrganizationId"].ToString());
                }
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves one tyre record and returns the procedure's int scalar. Every key read below must
        /// exist in htTyre.
        /// </summary>
        public static int InsertUpdateTyreDetails(Dictionary<string, string> htTyre)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertUpdateTyreDetails");
                // The rule here is narrower than in GetTyreInfo: only null or empty omits @TyreID,
                // so an id of "0" is sent to the procedure.
                if (!string.IsNullOrEmpty(Convert.ToString(htTyre["@TyreID"])))
                {
                    objDB.AddInParameter(objCMD, "@TyreID", DbType.String, htTyre["@TyreID"].ToString());
                }
                // Cost, quantity, purchase date, size and the other fields all go out as text.
                // Parsing them into numbers or dates is left to the procedure.
                objDB.AddInParameter(objCMD, "@VendorId", DbType.String, Convert.ToString(htTyre["@VendorId"]));
                objDB.AddInParameter(objCMD, "@BillNo", DbType.String, Convert.ToString(htTyre["@BillNo"]));
                objDB.AddInParameter(objCMD, "@Warranty", DbType.String, Convert.ToString(htTyre["@Warranty"]));
                objDB.AddInParameter(objCMD, "@BrandName", DbType.String, Convert.ToString(htTyre["@BrandName"]));
                objDB.AddInParameter(objCMD, "@PurchaseDate", DbType.String, Convert.ToString(htTyre["@PurchaseDate"]));
                objDB.AddInParameter(objCMD, "@Cost", DbType.String, Convert.ToString(htTyre["@Cost"]));
                objDB.AddInParameter(objCMD, "@LifeTime", DbType.String, Convert.ToString(htTyre["@LifeTime"]));
                objDB.AddInParameter(objCMD, "@Modal", DbType.String, Convert.ToString(htTyre["@Modal"]));
                objDB.AddInParameter(objCMD, "@Qty", DbType.String, Convert.ToString(htTyre["@Qty"]));
                objDB.AddInParameter(objCMD, "@Size", DbType.String, Convert.ToString(htTyre["@Size"]));
                objDB.AddInParameter(objCMD, "@Width", DbType.String, Convert.ToString(htTyre["@Width"]));
                objDB.AddInParameter(objCMD, "@TotalAmount", DbType.String, Convert.ToString(htTyre["@TotalAmount"]));
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, Convert.ToString(htTyre["@bigUserId"]));
                if (htTyre["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htTyre["@bigOrganizationId"].ToString());
                }
                // The same int unboxing requirement applies to this scalar result as to the vendor
                // save.
                return (int)objDB.ExecuteScalar(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes one tyre and returns the scalar result cast to int. The procedure must therefore
        /// select an int value, or the cast throws.
        /// </summary>
        public static int DeleteTyreInfo(int TyreID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteTyreDetails");
                objDB.AddInParameter(objCMD, "@TyreID", DbType.String, TyreID);
                return (int)objDB.ExecuteScalar(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static int DeleteVendorTyreInfo1(int TyreID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteTyreVendorDetails");
                objDB.AddInParameter(objCMD, "@VendorID", DbType.String, TyreID);
                return (int)objDB.ExecuteScalar(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Bulk import: serializes the first table of dsImport into an XML string and passes it to
        /// the import procedure together with the organization and user ids, all in one call.
        /// </summary>
        public static void ImportTyreDetails(ref DataSet dsImport, string OrgID, string UserID)
        {
            string strFuelXml = string.Empty;
            if (dsImport.Tables[0] != null)
            {
                using (StringWriter writer = new StringWriter())
                {
                    // DataTable.WriteXml writes one element per row, named after the table's
                    // TableName, with the column values as child elements and no schema. The
                    // procedure has to read the XML in that shape.
                    dsImport.Tables[0].WriteXml(writer);
                    strFuelXml = writer.ToString();


                }
            }
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_ImportTyreMasterDetails");
            // DbType.Xml sends the serialized rows as an xml-typed parameter, so the procedure can
            // query the rows directly.
            objDB.AddInParameter(objCMD, "@TableXML", DbType.Xml, strFuelXml);
            objDB.AddInParameter(objCMD, "@OrgID", DbType.String, OrgID);
            objDB.AddInParameter(objCMD, "@UserID", DbType.String, UserID);
            objDB.ExecuteNonQuery(objCMD);
        }


        public static DataSet GetVehicleTyreNames(long bigOrganizationId)
        {
            try
            {
                // Organization-scoped lookup; the long id goes out under DbType.String, and the
                // full DataSet is returned.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicleNamesTyre");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet GetTyreId(long bigOrganizationId)
        {
            try
            {
                // Another organization lookup with the same string-tagged long id, returning the
                // procedure's DataSet as it is.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetTyreID");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet GetAxleLocation(long bigOrganizationId)
        {
            try
            {
                // Fetches the organization's axle location list; the method has no filter other
                // than the organization id.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAxleLocation");
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves a tyre-to-vehicle mapping, together with an optional table of notifications, and
        /// returns the procedure's int scalar. Every key read below must be present in htTyre.
        /// </summary>
        public static int InsertUpdateTyreMapping(Dictionary<string, string> htTyre, DataTable notificationList)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_InsertUpdateTyreMapping");
                // NotificationXML is not a local variable. It is cleared first, so when
                // notificationList is null, this block is skipped and @tblNotificationsList
                // receives a null value.
                NotificationXML = null;
                if (notificationList != null)
                {
                    // Renaming the table makes each row serialize as a Notification element. The
                    // new name stays on the caller's DataTable after this call returns.
                    notificationList.TableName = "Notification";
                    using (StringWriter writer = new StringWriter())
                    {
                        notificationList.WriteXml(writer);
                        NotificationXML = writer.ToString();
                    }
                }
                // @TyreMapId is left off only for a null or empty value, so "0" is still sent.
                if (!string.IsNullOrEmpty(Convert.ToString(htTyre["@TyreMapId"])))
                {
                    objDB.AddInParameter(objCMD, "@TyreMapId", DbType.String, htTyre["@TyreMapId"].ToString());
                }
                objDB.AddInParameter(objCMD, "@TyreID", DbType.String, Convert.ToString(htTyre["@TyreID"]));
                objDB.AddInParameter(objCMD, "@VehicleID", DbType.String, Convert.ToString(htTyre["@VehicleID"]));
                objDB.AddInParameter(objCMD, "@AxleID", DbType.String, Convert.ToString(htTyre["@AxleID"]));
                // The mapped date is read from the "@PurchaseDate" key, so callers store the
                // mapping date under that key.
                objDB.AddInParameter(objCMD, "@MappedDate", DbType.String, Convert.ToString(htTyre["@PurchaseDate"]));
                objDB.AddInParameter(objCMD, "@TyreLocationID", DbType.String, Convert.ToString(htTyre["@TyreLocationID"]));
                objDB.AddInParameter(objCMD, "@LifeTime", DbType.String, Convert.ToString(htTyre["@LifeTime"]));
                objDB.AddInParameter(objCMD, "@Odometer", DbType.String, Convert.ToString(htTyre["@Odometer"]));
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, Convert.ToString(htTyre["@bigUserId"]));
                objDB.AddInParameter(objCMD, "@Notification1", DbType.String, Convert.ToString(htTyre["@Notification1"]));
                objDB.AddInParameter(objCMD, "@Notification2", DbType.String, Convert.ToString(htTyre["@Notification2"]));
                objDB.AddInParameter(objCMD, "@Notification3", DbType.String, Convert.ToString(htTyre["@Notification3"]));
                objDB.AddInParameter(objCMD, "@tblNotificationsList", DbType.Xml, NotificationXML);                
                objDB.AddInParameter(objCMD, "@Mode", DbType.String, Convert.ToString(htTyre["@Mode"]));
                objDB.AddInParameter(objCMD, "@TyreName", DbType.String, Convert.ToString(htTyre["@TyreName"]));
                objDB.AddInParameter(objCMD, "@TID", DbType.String, Convert.ToString(htTyre["@TID"]));
                objDB.AddInParameter(objCMD, "@BrandID", DbType.String, Convert.ToString(htTyre["@BrandID"]));
                objDB.AddInParameter(objCMD, "@ModelID", DbType.String, Convert.ToString(htTyre["@ModelID"]));
                objDB.AddInParameter(objCMD, "@VendorId", DbType.String, Convert.ToString(htTyre["@VendorId"]));
                objDB.AddInParameter(objCMD, "@Comments", DbType.String, Convert.ToString(htTyre["@Comments"]));
                objDB.AddInParameter(objCMD, "@IsRethread", DbType.String, Convert.ToString(htTyre["@IsRethread"]));
                objDB.AddInParameter(objCMD, "@RetreadVendorId", DbType.String, Convert.ToString(htTyre["@RetreadVendorId"]));
                objDB.AddInParameter(objCMD, "@RetreadCost", DbType.String, Convert.ToString(htTyre["@RetreadCost"]));
                // As in the other save methods, a null organization value omits the parameter, but
                // the key itself must exist.
                if (htTyre["@bigOrganizationId"] != null)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, htTyre["@bigOrganizationId"].ToString());
                }
                // Requires an int in the first column of the first row. A null or non-int scalar
                // throws at this cast, and the exception is rethrown to the caller.
                return (int)objDB.ExecuteScalar(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
