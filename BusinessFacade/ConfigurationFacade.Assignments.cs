/*
 * Wraps stored procedures for vehicles, vehicle documents, sensor and output names, fleet
 * assignments of vehicles and users, user groups, equipment and student records behind static
 * methods. Each method follows the same path: it replaces the class-level objCMD with a new
 * stored-procedure command from objDB, attaches input parameters to it, and then runs it as a
 * DataSet, a DataTable, a reader or a non-query. objCMD, and sqlReader in the duplicate checks,
 * are held by the class rather than as locals, so a method adds its parameters only after its own
 * GetStoredProcCommand call and before it executes. Nearly every value is tagged as DbType.String,
 * often after ToString, so numbers, flags and dates reach the procedures as text. Most methods
 * pass exceptions on to the caller, but the sensor and output checks answer false on any failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {

        public static System.Data.DataTable SaveVehicleInformation(long? vehicleID, int BoxId, int? vehicleTypeID, string vehicleName,
                                                      int? makeID, string internalNo, string vin, int? modelID, string licensePlate,
                                                      int? year, string color, bool? isnotify,
                                                      bool? isWarning, bool? isCritical, long userID,
                                                      DateTime processedDate, long orgainizationID, DataTable notificationList,
                                                        string displayName,string vcLocation,string category,DateTime? dtInsuranceExpired,DateTime? dtPermitExpired,DateTime?
                                                        dtFcExpired,DateTime? purchasedDate,int? openingEngineHrs,int? fuelTankCapacity,DateTime? InstalledDate,
                                                        int? VehicleOwnership,long? CapacityValue,int? Capacityunit,int? FuelTankCapacityUnit,int? LifeSpan,
                                                        DateTime? InsuranceExpiryDate,DateTime? LeaseExpiryDate,int? IsUnderWarranty, DateTime? WarrantyExpiryDate, bool? IsDocumentsUploaded)
        {
            try
            {
                // objCMD is replaced here, so every parameter added below belongs to this
                // procedure's command and none is left over from an earlier call.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveVehicleInfo_New");
                // This renames the caller's own table, and the new name stays after the call
                // returns. WriteXml uses the name as the element for each row, so a two-row table
                // is written as two Notification elements.
                notificationList.TableName = "Notification";

                string xmlNotificationList;
                // The writer is disposed by the using block only after its text has been copied
                // into xmlNotificationList.
                using (System.IO.StringWriter stringWriterNotificationList = new System.IO.StringWriter())
                {
                    notificationList.WriteXml(stringWriterNotificationList);
                    xmlNotificationList = stringWriterNotificationList.ToString();
                }

                // The command gets the vehicle id or the box id, never both. A non-null vehicleID
                // leaves @intBoxId out, and a null vehicleID sends BoxId in its place, so BoxId is
                // ignored whenever vehicleID has a value.
                if (vehicleID != null)
                {
                    objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleID);
                }
                else
                {
                    objDB.AddInParameter(objCMD, "@intBoxId", DbType.String, BoxId);
                }

                objDB.AddInParameter(objCMD, "@tiVehicleTypeID", DbType.String, vehicleTypeID);
                objDB.AddInParameter(objCMD, "@vcVehicleName", DbType.String, vehicleName);
                objDB.AddInParameter(objCMD, "@siMakeID", DbType.String, makeID);
                objDB.AddInParameter(objCMD, "@vcIntNo", DbType.String, internalNo);
                objDB.AddInParameter(objCMD, "@vcVIN", DbType.String, vin);
                objDB.AddInParameter(objCMD, "@siModelID", DbType.String, modelID);
                objDB.AddInParameter(objCMD, "@vcLicensePlate", DbType.String, licensePlate);
                objDB.AddInParameter(objCMD, "@siYear", DbType.String, year);
                // The value 1 is sent on every call, and no argument of this method can change it.
                objDB.AddInParameter(objCMD, "@bigTimeZoneId", DbType.String, 1);
                objDB.AddInParameter(objCMD, "@vcColor", DbType.String, color);
                objDB.AddInParameter(objCMD, "@bitNotify", DbType.String, isnotify);
                objDB.AddInParameter(objCMD, "@bitWarning", DbType.String, isWarning);
                objDB.AddInParameter(objCMD, "@bitCritical", DbType.String, isCritical);
                objDB.AddInParameter(objCMD, "@bigProcessedBy", DbType.String, userID);
                objDB.AddInParameter(objCMD, "@dtProcessedDateTime", DbType.String, processedDate);
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, orgainizationID);
                // This is the only parameter tagged as something other than DbType.String, because
                // it carries the XML text built above.
                objDB.AddInParameter(objCMD, "@tblNotificationsList", DbType.Xml, xmlNotificationList);
                objDB.AddInParameter(objCMD, "@displayName", DbType.String, displayName);
                objDB.AddInParameter(objCMD, "@vcLocation", DbType.String, vcLocation);
                objDB.AddInParameter(objCMD, "@vcCategory", DbType.String, category);
                objDB.AddInParameter(objCMD, "@dtInsuranceExpired", DbType.String, dtInsuranceExpired);
                objDB.AddInParameter(objCMD, "@dtPermitExpired", DbType.String, dtPermitExpired);
                objDB.AddInParameter(objCMD, "@dtFcExpired", DbType.String, dtFcExpired);
                objDB.AddInParameter(objCMD, "@dtPurchasedDate", DbType.String, purchasedDate);
                objDB.AddInParameter(objCMD, "@intOpeningEngineHrs", DbType.String, openingEngineHrs);
                objDB.AddInParameter(objCMD, "@intFuelTankCapacity", DbType.String, fuelTankCapacity);
                objDB.AddInParameter(objCMD, "@installeddate", DbType.String, InstalledDate);
                objDB.AddInParameter(objCMD, "@intVehicleOwnership", DbType.String, VehicleOwnership);
                objDB.AddInParameter(objCMD, "@intCapacityValue", DbType.String, CapacityValue);
                objDB.AddInParameter(objCMD, "@intCapacityUnit", DbType.String, Capacityunit);
                objDB.AddInParameter(objCMD, "@intFuelTankCapcityUnits", DbType.String, FuelTankCapacityUnit);
                objDB.AddInParameter(objCMD, "@intLifeSpan", DbType.String, LifeSpan);
                objDB.AddInParameter(objCMD, "@dtInsuranceExpiryDate", DbType.String, InsuranceExpiryDate);
                objDB.AddInParameter(objCMD, "@dtLeaseExpiryDate", DbType.String, LeaseExpiryDate);
                objDB.AddInParameter(objCMD, "@bitIsUnderWarranty", DbType.String, IsUnderWarranty);
                objDB.AddInParameter(objCMD, "@dtWarrantyExpiryDate", DbType.String, WarrantyExpiryDate);
                objDB.AddInParameter(objCMD, "@IsDocumentsUploaded", DbType.String, IsDocumentsUploaded);
                // The command is run only here, after all parameters are attached. Any error from
                // it is caught below and thrown again to the caller.
                return objDB.ExecuteDataTable(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }


        /// <summary>
        /// Records one document name, with an optional path, against a vehicle through
        /// rvlf_sp_SaveVehicleDocuments and returns nothing. Unlike SaveVehicleInformation, which
        /// swaps in a box id, this method sends vehicleID even when it is null.
        /// </summary>
        public static void SaveVehicleDocuments(long? vehicleID, string DocumentName, 
            string DocumentPath, long userID, 
            DateTime processedDate)
        {
          
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveVehicleDocuments");
                
                    objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleID);
                

                objDB.AddInParameter(objCMD, "@vcDocumentName", DbType.String, DocumentName);
                // A null DocumentPath leaves @vcDocumentPath out of the command entirely, while an
                // empty string is still sent.
                if (DocumentPath != null)
                {
                    objDB.AddInParameter(objCMD, "@vcDocumentPath", DbType.String, DocumentPath);
                }


                objDB.AddInParameter(objCMD, "@bigProcessedBy", DbType.String, userID);
                objDB.AddInParameter(objCMD, "@dtProcessedDateTime", DbType.String, processedDate);

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// Asks rvlf_sp_CheckDuplicateSensor whether sensorName is already in use for the device,
        /// and reads the Result column of the first row: 0 gives false and any other number gives
        /// true. The catch swallows any failure, such as a missing row, a non-numeric Result or a
        /// database error, and returns false, the same answer as a Result of 0.
        /// </summary>
        public static bool IsSensorNameDuplicated(int deviceId, string sensorName, int sensorId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateSensor");

                objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, deviceId.ToString());
                objDB.AddInParameter(objCMD, "@vcSensorName", DbType.String, sensorName);
                objDB.AddInParameter(objCMD, "@tiSensorID", DbType.String, sensorId.ToString());

                using (var dbReader = objDB.ExecuteReader(objCMD))
                {
                    // The reader from ExecuteReader is unwrapped to its inner SqlDataReader and
                    // stored in the class-level sqlReader. The using block disposes the outer
                    // reader once the answer has been read.
                    sqlReader = (SqlDataReader)dbReader.InnerReader;
                    // The return value of Read is not checked, so when no row comes back the
                    // indexer below throws and the catch turns that into false.
                    sqlReader.Read();

                    // Convert.ToInt32 accepts the column whether it arrives as a number or as
                    // numeric text. For example, Result 2 returns true and Result 0 returns false,
                    // while DBNull throws and ends in the catch.
                    if (Convert.ToInt32(sqlReader["Result"]) == 0)
                    {
                        return false;
                    }

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Has the same shape as IsSensorNameDuplicated, but calls rvlf_sp_CheckDuplicateOutput
        /// with the output name and id. It likewise returns false both for a Result of 0 and for
        /// any exception.
        /// </summary>
        public static bool IsOutputNameDuplicated(int deviceId, string outputName, int outputId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateOutput");

                objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, deviceId.ToString());
                objDB.AddInParameter(objCMD, "@vcOutputName", DbType.String, outputName);
                objDB.AddInParameter(objCMD, "@tiOutputID", DbType.String, outputId.ToString());

                using (var dbReader = objDB.ExecuteReader(objCMD))
                {
                    sqlReader = (SqlDataReader)dbReader.InnerReader;
                    sqlReader.Read();

                    if (Convert.ToInt32(sqlReader["Result"]) == 0)
                    {
                        return false;
                    }

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends rvlf_sp_CheckVehicleInfo only the criteria that were supplied and turns its answer
        /// into a bool. vehicleID is added only when it is non-null, each text field only when it
        /// is neither null nor empty, and the organization id on every call. There is no catch
        /// here, unlike the sensor and output checks, so database errors reach the caller.
        /// </summary>
        public static bool CheckDuplicate(long? vehicleID, long organizationID, string vehicleName, string vin, string licenseplate,string vehicleDisplayName)
        {
            // flag starts as true, so a result with no rows returns true.
            bool flag = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckVehicleInfo");
            if (vehicleID != null)
            {
                objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, vehicleID.ToString());
            }
            if (!string.IsNullOrEmpty(vehicleName))
            {
                objDB.AddInParameter(objCMD, "@vcVehicleDescription", DbType.String, vehicleName);
            }
            if (!string.IsNullOrEmpty(vin))
            {
                objDB.AddInParameter(objCMD, "@vcVIN", DbType.String, vin);
            }
            if (!string.IsNullOrEmpty(licenseplate))
            {
                objDB.AddInParameter(objCMD, "@vcLicensePlate", DbType.String, licenseplate);
            }
            if (!string.IsNullOrEmpty(vehicleDisplayName))
            {
                objDB.AddInParameter(objCMD, "@vehicleDisplayName", DbType.String, vehicleDisplayName);
            }
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());

            using (var dbReader = objDB.ExecuteReader(objCMD))
            {
                sqlReader = (SqlDataReader)dbReader.InnerReader;

                // Every row is read and each one overwrites flag, so the last row decides. Rows
                // with Result "0" then "1" give true, and "1" then "0" give false. The test
                // compares the column as text, so a value such as "00" counts as non-zero.
                while (sqlReader.Read())
                {
                    if (sqlReader["Result"].ToString().Equals("0"))
                    {
                        flag = false;
                    }
                    else
                    {
                        flag = true;
                    }
                }
                return flag;
            }
        }

        /// <summary>
        /// Updates a vehicle from a string dictionary through RVLT_SP_UpdateVechile. All eleven
        /// keys read below must be present. A missing key throws KeyNotFoundException before
        /// ExecuteNonQuery runs, and the catch passes it on to the caller.
        /// </summary>
        public static void Update_Vehicle(Dictionary<string, string> has_user)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_UpdateVechile");

                objDB.AddInParameter(objCMD, "@Name", DbType.String, has_user["VehicleDescription"].ToString());
                // Vin, Color and Email are trimmed before they are sent, while VehicleDescription
                // and LicensePlate are sent exactly as given.
                objDB.AddInParameter(objCMD, "@Vin", DbType.String, has_user["Vin"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@LicensePlate", DbType.String, has_user["LicensePlate"].ToString());
                // Numeric entries go through Convert.ToInt32 and back to text, which checks them
                // and normalises them: " 007" becomes "7". An entry such as "12a" throws
                // FormatException and one beyond the Int32 range throws OverflowException, both
                // before the procedure runs.
                objDB.AddInParameter(objCMD, "@VehicleTypeId", DbType.String, Convert.ToInt32(has_user["VehicleTypeId"].ToString().Trim()).ToString());
                objDB.AddInParameter(objCMD, "@MakeId", DbType.String, Convert.ToInt32(has_user["MakeId"].ToString()).ToString());
                objDB.AddInParameter(objCMD, "@ModelId", DbType.String, Convert.ToInt32(has_user["ModelId"].ToString().Trim()).ToString());
                objDB.AddInParameter(objCMD, "@ModelYear", DbType.String, Convert.ToInt32(has_user["ModelYear"].ToString()).ToString());
                objDB.AddInParameter(objCMD, "@Color", DbType.String, has_user["Color"].ToString().Trim());
                // VehicleId is parsed as Int32 here, so its range is that of int, whereas
                // SaveVehicleInformation takes a vehicle id as a long.
                objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, Convert.ToInt32(has_user["VehicleId"].ToString()).ToString());
                objDB.AddInParameter(objCMD, "@Email", DbType.String, has_user["Email"].ToString().Trim());
                objDB.AddInParameter(objCMD, "@BoxId", DbType.String, Convert.ToInt32(has_user["BoxId"].ToString()).ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        public static DataSet GetAssignedVehicles(long UserId)
        {

            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_getassignedvechiles");
                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, UserId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        public static DataSet GetUnAssignedVehicles(long UserId)
        {

            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_getunassignedvechiles");
                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, UserId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Runs RVLT_SP_deleteassignedvechiles with the fleet id as text. It returns nothing, so
        /// the caller gets no count of affected rows.
        /// </summary>
        public static void DeleteAssignedVehicles(long lFleetId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_deleteassignedvechiles");
                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, lFleetId.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sends one FleetId and one VehicleId from the dictionary, so each call handles a single
        /// pair. Both keys are required, and their values are passed as given, without trimming or
        /// parsing.
        /// </summary>
        public static void UpdateAssignedVehicles(Dictionary<string, string> has_user)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_updateassignedvechiles");

                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, has_user["FleetId"].ToString());
                objDB.AddInParameter(objCMD, "@VehicleId", DbType.String, has_user["VehicleId"].ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        public static DataSet GetAssignedUsers(long UserId)
        {

            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_getassignedusers");
                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, UserId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Runs rvlf_sp_GetAllTitles with no parameters and returns its DataSet.
        /// </summary>
        public static DataSet GetAllTitles()
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllTitles");

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Applies one set of status values to the users named in UserIDs, which is passed on as a
        /// single string. The integer statuses and ids are sent as their decimal text. AssignedDate
        /// goes through DateTime.ToString, so its format follows the current culture of the running
        /// thread.
        /// </summary>
        public static void UpdateUserStatus(string UserIDs, int UserActiveStatus, int UserLockStatus, long UserGroupId, long AssignedBy, DateTime AssignedDate, int SMSBasedStatus)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateUserStatus");
                objDB.AddInParameter(objCMD, "@Users", DbType.String, UserIDs);
                objDB.AddInParameter(objCMD, "@UserActiveStatus", DbType.String, UserActiveStatus.ToString());
                objDB.AddInParameter(objCMD, "@UserLockStatus", DbType.String, UserLockStatus.ToString());
                objDB.AddInParameter(objCMD, "@UserGroupId", DbType.String, UserGroupId.ToString());
                objDB.AddInParameter(objCMD, "@AssignedBy", DbType.String, AssignedBy.ToString());
                objDB.AddInParameter(objCMD, "@AssignedDate", DbType.String, AssignedDate.ToString());
                objDB.AddInParameter(objCMD, "@SMSBasedActiveStatus", DbType.String, SMSBasedStatus.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }





        public static DataSet GetUnAssignedusers(long UserId)
        {

            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_getunassignedusers");
                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, UserId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Runs RVLT_SP_deleteassignedusers for one fleet id and returns nothing.
        /// </summary>
        public static void DeleteAssignedusers(long lFleetId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_deleteassignedusers");
                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, lFleetId.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sends one FleetId and UserId pair taken from the dictionary. Both keys must exist, or
        /// KeyNotFoundException reaches the caller before anything is executed.
        /// </summary>
        public static void UpdateAssignedUsers(Dictionary<string, string> has_user)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLT_SP_updateassignedusers");

                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, has_user["FleetId"].ToString());
                objDB.AddInParameter(objCMD, "@UserId", DbType.String, has_user["UserId"].ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }


        /// <summary>
        /// isAssigned is sent as the text of bool.ToString, so the procedure receives "True" or
        /// "False", not 1 or 0. The same holds for the other isAssigned parameters below.
        /// </summary>
        public static DataSet GetUserGroupAssignments(long UserGroupId, bool isAssigned, long OrganizationId, int UserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUserGroupAssignments");
                objDB.AddInParameter(objCMD, "@intUserGroupId", DbType.String, UserGroupId.ToString());
                objDB.AddInParameter(objCMD, "@bitIsAssigned", DbType.String, isAssigned.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@intUserid", DbType.String, UserId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static DataSet GetEquipmentAssignments(string BoxID, long OrganizationId, int UserId,bool isAssigned)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveorModifyEquipmentAssign");
                objDB.AddInParameter(objCMD, "@tag", DbType.String, "S");
                objDB.AddInParameter(objCMD, "@BoxID", DbType.String, BoxID.ToString());
                objDB.AddInParameter(objCMD, "@OrganizationID", DbType.String, OrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@bigUserid", DbType.String, UserId.ToString());
                objDB.AddInParameter(objCMD, "@isAssign", DbType.String, isAssigned.ToString());
                

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Every string argument goes through ToString, so a null tag, EquipmentID, boxID, Userid
        /// or Remarks throws NullReferenceException, which the catch passes on to the caller.
        /// </summary>
        public static DataSet GetEquipmentItemList(string tag, string EquipmentID, string boxID, string ItemList, string Userid,long OrganizationId,string Remarks)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetEquipmentItemList");
                objDB.AddInParameter(objCMD, "@tag", DbType.String, tag.ToString());
                objDB.AddInParameter(objCMD, "@EquipmentID", DbType.String, EquipmentID.ToString());
                objDB.AddInParameter(objCMD, "@boxID", DbType.String, boxID.ToString());
                // Only the empty string leaves @ItemList out of the command, and every other value
                // is sent.
                if (ItemList != "")
                {
                    objDB.AddInParameter(objCMD, "@ItemList", DbType.String, ItemList.ToString());
                }
                objDB.AddInParameter(objCMD, "@bigUserid", DbType.String, Userid.ToString());
                objDB.AddInParameter(objCMD, "@Remarks", DbType.String, Remarks.ToString());
                objDB.AddInParameter(objCMD, "@OrganizationId", DbType.String, OrganizationId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns students for one vehicle from rvlf_sp_GetStudentAssignments, with isAssigned as
        /// "True" or "False" choosing the set and the ids sent as text.
        /// </summary>
        public static DataSet GetStudentAssignments(long vehicleId, bool isAssigned, long OrganizationId,int UserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetStudentAssignments");
                objDB.AddInParameter(objCMD, "@intVehicleId", DbType.String, vehicleId.ToString());
                objDB.AddInParameter(objCMD, "@bitIsAssigned", DbType.String, isAssigned.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@intUserid", DbType.String, UserId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Both dates are sent as DateTime.ToString text, so their format depends on the current
        /// culture of the running thread rather than on a fixed pattern.
        /// </summary>
        public static DataSet GetStudentHistory(long vehicleId, int OrganizationId, DateTime StartdateTime, DateTime EnddateTime,int UserId)
        {

            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentHistory");
                objDB.AddInParameter(objCMD, "@intVehicleId", DbType.String, vehicleId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, StartdateTime.ToString());
                objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, EnddateTime.ToString());
                objDB.AddInParameter(objCMD, "@intUserid", DbType.String, UserId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Uses the same parameters and date handling as GetStudentHistory, but calls
        /// rvlf_SP_GetStudentAttendance.
        /// </summary>
        public static DataSet GetStudentAttendance(long vehicleId, int OrganizationId, DateTime StartdateTime, DateTime EnddateTime,int UserId)
        {

            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentAttendance");
                objDB.AddInParameter(objCMD, "@intVehicleId", DbType.String, vehicleId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, StartdateTime.ToString());
                objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, EnddateTime.ToString());
                objDB.AddInParameter(objCMD, "@intUserid", DbType.String, UserId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
       
        }

        /// <summary>
        /// The assigned date is not a parameter here. It is read from the clock at the moment of
        /// the call and converted to UTC before ToString, unlike UpdateUserStatus, which sends the
        /// caller's AssignedDate.
        /// </summary>
        public static void AssignUserGroup(long UserGroupId, long AssignedBy, long OrganizationId, string UserIDs)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignUserGroup");
                objDB.AddInParameter(objCMD, "@intUserGroupId", DbType.String, UserGroupId.ToString());
                objDB.AddInParameter(objCMD, "@bigAssignedBy", DbType.String, AssignedBy.ToString());
                objDB.AddInParameter(objCMD, "@dtAssignedDate", DbType.String, DateTime.Now.ToUniversalTime().ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationId.ToString());
                objDB.AddInParameter(objCMD, "@vcUserIDs", DbType.String, UserIDs);

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static void AssignEquipmentorUnassign(string opr, string BoxID, long AssignedBy, long OrganizationId, string EquipmentIDs)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveorModifyEquipmentAssign");
                objDB.AddInParameter(objCMD, "@tag", DbType.String, opr);
                objDB.AddInParameter(objCMD, "@BoxID", DbType.String, BoxID.ToString());
                objDB.AddInParameter(objCMD, "@bigUserid", DbType.String, AssignedBy.ToString());                
                objDB.AddInParameter(objCMD, "@OrganizationID", DbType.String, OrganizationId.ToString());               
                objDB.AddInParameter(objCMD, "@EquipmentIDs", DbType.String, EquipmentIDs.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static void UnassignUserGroup(long UserGroupId, string UserIDs)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_UnAssignUserGroup");
                objDB.AddInParameter(objCMD, "@UserGroupId", DbType.String, UserGroupId.ToString());
                objDB.AddInParameter(objCMD, "@vcUserIDs", DbType.String, UserIDs.ToString());

                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
