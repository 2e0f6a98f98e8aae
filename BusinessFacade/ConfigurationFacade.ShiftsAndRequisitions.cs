/*
 * Wraps a set of stored procedures for vehicles, localities, shifts, leave, trip sheets and
 * vehicle requisitions as static calls. Each call builds a command in the shared static objCMD
 * member through objDB, adds its arguments as string parameters, then runs it. Lookups return the
 * whole result as a DataSet, and save and action calls run the procedure without reading any
 * result. The Check methods read a Result column row by row to produce a bool. Because objCMD and
 * sqlReader are class-wide, each call replaces whatever command or reader the previous call left
 * there.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        /// <summary>
        /// Asks rvlf_sp_CheckVehicleInfo whether the given vehicle details clash with an existing
        /// record, using vehicleID and bigBranchId for scoping. It returns false when the last row
        /// read has Result "0" and true otherwise, including when no rows come back.
        /// </summary>
        public static bool CheckDuplicateVehicleInfo(long? vehicleID, string vehicleName, string licenseplate,
                                               string vehicleDisplayName, string vcEnginNo, string vcChassisNo, long? bigBranchId)
        {

            // Starts as true so that an empty result set still yields true; only a Result of "0"
            // in the last row turns it false.
            bool CheckDuplicate = true;
            // The command must be created before the parameters are added, because each
            // AddInParameter call attaches to whatever objCMD holds at that moment.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckVehicleInfo");
            // Every parameter is declared as DbType.String and given text, so any conversion to
            // the procedure's own parameter types happens in the database. Calling ToString on a
            // null Nullable does not throw, so a vehicle without an ID can still be checked.
            objDB.AddInParameter(objCMD, "@bigVehicleId", System.Data.DbType.String, vehicleID.ToString());
            objDB.AddInParameter(objCMD, "@vcVehicleName", System.Data.DbType.String, vehicleName);
            objDB.AddInParameter(objCMD, "@vcLicensePlate", System.Data.DbType.String, licenseplate);
            objDB.AddInParameter(objCMD, "@vcVehicleDisplayName", System.Data.DbType.String, vehicleDisplayName);
            objDB.AddInParameter(objCMD, "@vcEnginNo", System.Data.DbType.String, vcEnginNo);
            objDB.AddInParameter(objCMD, "@vcChassisNo", System.Data.DbType.String, vcChassisNo);
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            // The using block disposes the reader after the loop, which also ends the use of the
            // sqlReader reference taken from it.
            using (IDataReader dataReader = objDB.ExecuteReader(objCMD))
            {
                // The reader returned by objDB is unwrapped to its inner SqlDataReader; the casts
                // throw InvalidCastException if the wrapper or its inner reader is of another
                // type.
                sqlReader = (SqlDataReader)((DataReaderWrapper)dataReader).InnerReader;
                // Each row overwrites the flag, so only the last row counts. For example, rows
                // with Result "0" then "1" give true, and "1" then "0" give false.
                while (sqlReader.Read())
                {
                    // The column value is compared as text, so a numeric 0 matches through its
                    // ToString form "0", while any other value, such as 2, counts as a duplicate.
                    if (sqlReader["Result"].ToString().Equals("0"))
                    {
                        CheckDuplicate = false;
                    }
                    else
                    {
                        CheckDuplicate = true;
                    }
                }
            }
            return CheckDuplicate;

        }

        /// <summary>
        /// Returns the vehicle make and model data from rvlf_sp_GetAllVehicleMakeAndModel. The
        /// three optional IDs are passed as text, so which of them narrow the result is decided by
        /// the procedure.
        /// </summary>
        public static DataSet GetVehModelAndMake(int? VehMakeID, int? VehModelID, int? VehTypeID)
        {
            // The bare catch and throw pass any exception on unchanged, so callers see the same
            // error they would without the try block.
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetAllVehicleMakeAndModel");
                objDB.AddInParameter(objCMD, "@VehMakeID", System.Data.DbType.String, VehMakeID.ToString());
                objDB.AddInParameter(objCMD, "@VehModelID", System.Data.DbType.String, VehModelID.ToString());
                objDB.AddInParameter(objCMD, "@VehTypeID", System.Data.DbType.String, VehTypeID.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Loads vehicle records for an optional vehicle ID within an optional branch and returns
        /// every result table in one DataSet.
        /// </summary>
        public static DataSet GetVehicleDetails(long? bigVehicleID, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehiclesInfo");

                objDB.AddInParameter(objCMD, "@bigVehicleID", System.Data.DbType.String, bigVehicleID.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Inserts or updates a vehicle through rvlf_sp_SaveAndUpdateVehicleInfo, with bigVehicleId
        /// identifying the row. Nothing is returned, so callers that need to block duplicates
        /// should call CheckDuplicateVehicleInfo first with the same name, plate, engine and
        /// chassis values.
        /// </summary>
        public static void SaveAndUpdateVehicleInfo(long? bigVehicleId, string vcVehicleName, string vcDisplayName, int intCapacity,
                                 long bigVehicleTypeId, int? intModelYear, string vcColor, string vcLicensePlate,
                                 int? intMakeId, int? intModelId, string vcEngineNo, string vcChassisNo,
                                string vcInsuranceType,
                                DateTime? dtInsuranceValidity, DateTime? dtPermitValidity,
                                long bigVendorId, long? bigBranchId
                                )
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAndUpdateVehicleInfo");

            objDB.AddInParameter(objCMD, "@bigVehicleId", System.Data.DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@vcVehicleName", System.Data.DbType.String, vcVehicleName);
            objDB.AddInParameter(objCMD, "@vcDisplayName", System.Data.DbType.String, vcDisplayName);
            // Non-nullable numbers such as intCapacity always produce digits, for example 4
            // becomes "4", unlike the nullable arguments around them.
            objDB.AddInParameter(objCMD, "@intCapacity", System.Data.DbType.String, intCapacity.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleTypeId", System.Data.DbType.String, bigVehicleTypeId.ToString());
            objDB.AddInParameter(objCMD, "@intModelYear", System.Data.DbType.String, intModelYear.ToString());
            objDB.AddInParameter(objCMD, "@vcColor", System.Data.DbType.String, vcColor);
            objDB.AddInParameter(objCMD, "@vcLicensePlate", System.Data.DbType.String, vcLicensePlate);
            objDB.AddInParameter(objCMD, "@intMakeId", System.Data.DbType.String, intMakeId.ToString());
            objDB.AddInParameter(objCMD, "@intModelId", System.Data.DbType.String, intModelId.ToString());
            objDB.AddInParameter(objCMD, "@vcEngineNo", System.Data.DbType.String, vcEngineNo);
            objDB.AddInParameter(objCMD, "@vcChassisNo", System.Data.DbType.String, vcChassisNo);
             objDB.AddInParameter(objCMD, "@vcInsuranceType", System.Data.DbType.String, vcInsuranceType);
            // DateTime.ToString uses the current thread culture, so the same validity date can
            // reach the procedure in different text layouts depending on where the code runs.
            objDB.AddInParameter(objCMD, "@dtInsuranceValidity", System.Data.DbType.String, dtInsuranceValidity.ToString());
            objDB.AddInParameter(objCMD, "@dtPermitValidity", System.Data.DbType.String, dtPermitValidity.ToString());
            objDB.AddInParameter(objCMD, "@bigVendorId", System.Data.DbType.String, bigVendorId.ToString());
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            // Nothing from the procedure is read back; a failure in the database surfaces only as
            // an exception from ExecuteNonQuery.
            objDB.ExecuteNonQuery(objCMD);

        }


        /// <summary>
        /// Checks a locality name against rvlf_sp_CheckLocalityInfo for a branch, passing
        /// bigLocalityId as well as the name. It uses the same last-row rule as the vehicle check:
        /// a final Result of "0" gives false, any other value or no rows gives true.
        /// </summary>
        public static bool CheckDuplicatelocalityInfo(long? bigLocalityId, string vcLocalityName, long? bigBranchId)
        {

            bool CheckDuplicate = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckLocalityInfo");
            objDB.AddInParameter(objCMD, "@bigLocalityId", System.Data.DbType.String, bigLocalityId.ToString());
            objDB.AddInParameter(objCMD, "@vcLocalityName", System.Data.DbType.String, vcLocalityName);
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            using (IDataReader dataReader = objDB.ExecuteReader(objCMD))
            {
                // Same unwrap to SqlDataReader as in the vehicle check; a non-SQL reader makes
                // this cast throw.
                sqlReader = (SqlDataReader)((DataReaderWrapper)dataReader).InnerReader;
                while (sqlReader.Read())
                {
                    // As with the other checks, the comparison is on the text of Result, so only
                    // an exact "0" clears the flag.
                    if (sqlReader["Result"].ToString().Equals("0"))
                    {
                        CheckDuplicate = false;
                    }
                    else
                    {
                        CheckDuplicate = true;
                    }
                }
            }
            return CheckDuplicate;

        }

        /// <summary>
        /// Returns locality data for an optional locality ID and branch as a DataSet, re-throwing
        /// any error unchanged.
        /// </summary>
        public static DataSet GetLocalityDetails(long? bigLocalityId, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLocalityInfo");
                objDB.AddInParameter(objCMD, "@bigLocalityId", System.Data.DbType.String, bigLocalityId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());

                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts or updates a locality with its display name and coordinates through
        /// rvlf_sp_SaveAndUpdateLocalityInfo.
        /// </summary>
        public static void SaveAndUpdateLocalityDetails(long? bigLocalityId, string vcLocalityName,
                          string vcDisplayName, double? nmLatitude,
                           double? nmLongitude, long? bigBranchId)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAndUpdateLocalityInfo");

            objDB.AddInParameter(objCMD, "@bigLocalityId", System.Data.DbType.String, bigLocalityId.ToString());
            objDB.AddInParameter(objCMD, "@vcLocalityName", System.Data.DbType.String, vcLocalityName);
            objDB.AddInParameter(objCMD, "@vcDisplayName", System.Data.DbType.String, vcDisplayName);
            // double.ToString follows the current culture, so a latitude of 12.5 is sent as "12.5"
            // or "12,5" depending on the thread's decimal separator.
            objDB.AddInParameter(objCMD, "@nmLatitude", System.Data.DbType.String, nmLatitude.ToString());
            objDB.AddInParameter(objCMD, "@nmLongitude", System.Data.DbType.String, nmLongitude.ToString());
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Returns the locality assignments for an optional route within an optional branch, read
        /// by rvlf_sp_GetLocalityAssignments.
        /// </summary>
        public static DataSet GetLocalityAssignments(long? bigRouteId, long? bigBranchId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLocalityAssignments");
                objDB.AddInParameter(objCMD, "@bigRouteId", System.Data.DbType.String, bigRouteId.ToString());
                objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
                return objDB.ExecuteDataSet(objCMD);

            }
            catch (Exception ex)
            {
                // Re-throws the caught exception object, which restarts its stack trace at this
                // line.
                throw ex;
            }
        }

        /// <summary>
        /// Passes a route, a string of locality IDs and a mode string to
        /// rvlf_sp_AssignAndUnassignLocalities. The ID list is sent as one string, so its layout
        /// and the accepted mode values are defined by the procedure, not checked here.
        /// </summary>
        public static void AssignAndUnAssignLocalities(long bigRouteId, string vcLocalityIDs, string vcMode)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignAndUnassignLocalities");
                objDB.AddInParameter(objCMD, "@bigRouteId", System.Data.DbType.String, bigRouteId.ToString());
                objDB.AddInParameter(objCMD, "@vcLocalityIDs", System.Data.DbType.String, vcLocalityIDs);
                objDB.AddInParameter(objCMD, "@vcMode", System.Data.DbType.String, vcMode);
                objDB.ExecuteNonQuery(objCMD);


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns office details for an optional location ID, with no try block, so errors reach
        /// the caller directly.
        /// </summary>
        public static DataSet GetOfficeDetails(long? bigLocationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOfficeDetails");
            objDB.AddInParameter(objCMD, "@bigLocationId", System.Data.DbType.String, bigLocationId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Stores the password setting for a branch; tintMonths is a nullable short sent as its
        /// text, for example 3 becomes "3".
        /// </summary>
        public static void SavePasswordConfig(long? bigBranchId, short? tintMonths)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_PasswordConfig");
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            objDB.AddInParameter(objCMD, "@tintMonths", System.Data.DbType.String, tintMonths.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Runs rvlf_sp_ScheduledReqReport for one requisition date, report type and employee
        /// within an optional branch. vcEmpidS is passed through as a single string alongside the
        /// single bigEmployeeId.
        /// </summary>
        public static DataSet GetReportDetails(DateTime dtRequisitionDate, string vcReportType,
                                                long bigEmployeeId, long? bigBranchId,string vcEmpidS)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_ScheduledReqReport");
            // The date is formatted with the current culture before it is sent, as with the other
            // DateTime arguments in this class.
            objDB.AddInParameter(objCMD, "@dtRequisitionDate", System.Data.DbType.String, dtRequisitionDate.ToString());
            objDB.AddInParameter(objCMD, "@vcReportType", System.Data.DbType.String, vcReportType);
            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            objDB.AddInParameter(objCMD, "@vcEmpidS", System.Data.DbType.String, vcEmpidS);
            return objDB.ExecuteDataSet(objCMD);
        }


        /// <summary>
        /// Records a generated trip sheet with its trip time, the ID that generated it, the
        /// employee count, the trip type and the generation date. Both DateTime values are required
        /// here and are formatted by the current culture.
        /// </summary>
        public static void SaveTripSheetGeneration(DateTime dtTripDateTime,long bigGeneratedBy, int sintNoOfEmployees,
                                                    string vcTripType, DateTime dtTripGeneratedDate)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveTripSheet");
            objDB.AddInParameter(objCMD, "@dtTripDateTime", System.Data.DbType.String, dtTripDateTime.ToString());
            objDB.AddInParameter(objCMD, "@bigGeneratedBy", System.Data.DbType.String, bigGeneratedBy.ToString());
            objDB.AddInParameter(objCMD, "@sintNoOfEmployees", System.Data.DbType.String, sintNoOfEmployees.ToString());
            objDB.AddInParameter(objCMD, "@vcTripType", System.Data.DbType.String, vcTripType);
            objDB.AddInParameter(objCMD, "@dtTripGeneratedDate", System.Data.DbType.String, dtTripGeneratedDate.ToString());
            objDB.ExecuteNonQuery(objCMD);

        }


        /// <summary>
        /// Sends tracking details for an optional requisition date and employee to
        /// rvlf_sp_UpdateTracking and reads nothing back.
        /// </summary>
        public static void UpdateTracking(DateTime? dtRequisitionDate, string vcTrackingDetails, long? bigEmployeeId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateTracking");
            objDB.AddInParameter(objCMD, "@dtRequisitionDate", System.Data.DbType.String, dtRequisitionDate.ToString());
            objDB.AddInParameter(objCMD, "@vcTrackingDetails", System.Data.DbType.String, vcTrackingDetails);
            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Returns the scheduled vehicle requisitions that rvlf_sp_GetManagerScheduledVehicleReq
        /// selects for a manager ID.
        /// </summary>
        public static DataSet GetManagerScheduledVehicleRequisition(long? bigManagerId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetManagerScheduledVehicleReq");
            objDB.AddInParameter(objCMD, "@bigManagerId", System.Data.DbType.String, bigManagerId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns scheduled vehicle requisitions for one employee ID through
        /// rvlf_sp_GetScheduledVehicleReq.
        /// </summary>
        public static DataSet GetScheduledVehicleRequisition(long? bigEmployeeId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetScheduledVehicleReq");
            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns shift data for an optional shift ID within an optional branch as a DataSet.
        /// </summary>
        public static DataSet GetShiftDetails(long? bigShiftId, long? bigBranchId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetShiftDetails");
            objDB.AddInParameter(objCMD, "@bigShiftId", System.Data.DbType.String, bigShiftId.ToString());
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Adds or updates a shift. The start and end times are TimeSpans, whose ToString uses the
        /// culture-independent constant format, so 9 hours 30 minutes is always sent as "09:30:00".
        /// </summary>
        public static void SaveandUpdateShiftInfo(long? bigShiftId, string vcShiftName, TimeSpan tShiftIn,
                                     TimeSpan tShiftOut, long bigBranchId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AddandUpdateShiftInfo");
            objDB.AddInParameter(objCMD, "@bigShiftId", System.Data.DbType.String, bigShiftId.ToString());
            objDB.AddInParameter(objCMD, "@vcShiftName", System.Data.DbType.String, vcShiftName);
            objDB.AddInParameter(objCMD, "@tShiftIn", System.Data.DbType.String, tShiftIn.ToString());
            // No order between tShiftIn and tShiftOut is enforced here; for example, 22:00 in and
            // 06:00 out is passed as "22:00:00" and "06:00:00".
            objDB.AddInParameter(objCMD, "@tShiftOut", System.Data.DbType.String, tShiftOut.ToString());
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Asks rvlf_sp_CheckShiftInfo whether the shift name is taken in the branch, passing
        /// bigShiftId as well. The result follows the same last-row Result rule as the other
        /// checks, with true when no rows are returned.
        /// </summary>
        public static bool CheckDuplicateShiftInfo(string vcShiftName, long bigBranchId, long? bigShiftId)
        {

            bool CheckDuplicate = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckShiftInfo");
            objDB.AddInParameter(objCMD, "@vcShiftName", System.Data.DbType.String, vcShiftName);
            objDB.AddInParameter(objCMD, "@bigBranchId", System.Data.DbType.String, bigBranchId.ToString());
            objDB.AddInParameter(objCMD, "@bigShiftId", System.Data.DbType.String, bigShiftId.ToString());
            using (IDataReader dataReader = objDB.ExecuteReader(objCMD))
            {
                // The reader is unwrapped to SqlDataReader in the same way as in the other check
                // methods.
                sqlReader = (SqlDataReader)((DataReaderWrapper)dataReader).InnerReader;
                while (sqlReader.Read())
                {
                    // Only the final row's Result decides the returned value, because each
                    // iteration overwrites the flag.
                    if (sqlReader["Result"].ToString().Equals("0"))
                    {
                        CheckDuplicate = false;
                    }
                    else
                    {
                        CheckDuplicate = true;
                    }
                }
            }
            return CheckDuplicate;
        }

        /// <summary>
        /// Returns leave records for an optional employee and an optional date range, with the
        /// dates sent in current-culture text.
        /// </summary>
        public static DataSet GetLeaveDetails(long? bigEmployeeId, DateTime? dtLeaveFromDate, DateTime? dtLeaveToDate)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLeaveDetails");
            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@dtLeaveFromDate", System.Data.DbType.String, dtLeaveFromDate.ToString());
            objDB.AddInParameter(objCMD, "@dtLeaveToDate", System.Data.DbType.String, dtLeaveToDate.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns unscheduled vehicle requisitions, filtered by the optional employee and manager
        /// IDs as the procedure decides.
        /// </summary>
        public static DataSet GetUnScheduledVehicleRequisition(long? bigEmployeeId,long? bigManagerId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUnScheduledVehicleReq");
            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@bigManagerId", System.Data.DbType.String, bigManagerId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Returns the employee details linked to one unscheduled requisition ID.
        /// </summary>
        public static DataSet GetUnscheduledEmployeeDetails(long? bigRequisitionId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UnscheduledEmployeeDetails");
            objDB.AddInParameter(objCMD, "@bigRequisitionId", System.Data.DbType.String, bigRequisitionId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Saves an unscheduled vehicle requisition with its places, service, purpose, manager and
        /// transport actions, time window, closed flag, passenger count and office location. Every
        /// value is turned into text before it is sent.
        /// </summary>
        public static void SaveUnscheduledVehicleRequisition(long? bigRequisitionId, long? bigEmployeeId, DateTime dtRequisitionDate,
                                              string vcFromPlace, string vcToPlace, string vcRequisitionService, string vcPurpose,
                                              char cManagerAction, char cTransportAction,
                                              TimeSpan dtFromTime,TimeSpan dtToTime,int bitClosed, byte tintNoPeopleTravellled, long bigOfficeLocation)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUnScheduledVehicleReq");

            objDB.AddInParameter(objCMD, "@bigRequisitionId", System.Data.DbType.String, bigRequisitionId.ToString());
            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@dtRequisitionDate", System.Data.DbType.String, dtRequisitionDate.ToString());
            objDB.AddInParameter(objCMD, "@vcFromPlace", System.Data.DbType.String, vcFromPlace);
            objDB.AddInParameter(objCMD, "@vcToPlace", System.Data.DbType.String, vcToPlace);
            objDB.AddInParameter(objCMD, "@vcRequisitionService", System.Data.DbType.String, vcRequisitionService);
            objDB.AddInParameter(objCMD, "@vcPurpose", System.Data.DbType.String, vcPurpose);
            // A char becomes a one-character string, so the action code 'A' is sent as "A".
            objDB.AddInParameter(objCMD, "@cManagerAction", System.Data.DbType.String, cManagerAction.ToString());
            objDB.AddInParameter(objCMD, "@cTransportAction", System.Data.DbType.String, cTransportAction.ToString());
            // The TimeSpan window uses the constant format; a value over a day, such as 26 hours,
            // is sent as "1.02:00:00".
            objDB.AddInParameter(objCMD, "@dtFromTime", System.Data.DbType.String, dtFromTime.ToString());
            objDB.AddInParameter(objCMD, "@dtToTime", System.Data.DbType.String, dtToTime.ToString());
            // bitClosed is an int, so any number such as 2 is sent as its digits; no limit to 0 or
            // 1 is applied here.
            objDB.AddInParameter(objCMD, "@bitClosed", System.Data.DbType.String, bitClosed.ToString());
            // A byte is limited to the range 0 through 255, so the passenger count cannot exceed
            // 255 before it reaches the procedure.
            objDB.AddInParameter(objCMD, "@tintNoPeopleTravellled", System.Data.DbType.String, tintNoPeopleTravellled.ToString());
            objDB.AddInParameter(objCMD, "@bigOfficeLocation", System.Data.DbType.String, bigOfficeLocation.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Applies a manager action to one requisition by sending the action type and the request
        /// type strings to rvlf_sp_ManagerAction.
        /// </summary>
        public static void ManagerAction(long? bigRequisitionId, string vcType,string vcRequestType)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_ManagerAction");
            objDB.AddInParameter(objCMD, "@bigRequisitionId", System.Data.DbType.String, bigRequisitionId.ToString());
            objDB.AddInParameter(objCMD, "@vcType", System.Data.DbType.String, vcType);
            objDB.AddInParameter(objCMD, "@vcRequestType", System.Data.DbType.String, vcRequestType);
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Returns the stored details of one requisition, used to fill an edit view, from
        /// rvlf_sp_GetEditReqDeatails.
        /// </summary>
        public static DataSet GetEditScheduledVehicleRequisition(long? bigRequisitionId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetEditReqDeatails");
            objDB.AddInParameter(objCMD, "@bigRequisitionId", System.Data.DbType.String, bigRequisitionId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Saves an exception day for an employee: a date with its own shift start and end times,
        /// which replace the shift times for that date.
        /// </summary>
        public static void SaveExceptionDayDetails(long bigEmployeeId, DateTime dtExceptionDate, 
                                                    TimeSpan dtShiftInTime, TimeSpan dtShiftOutTime)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveExceptionDayDetails");

            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            // The date is sent in current-culture text, while the two TimeSpans below are sent in
            // the fixed "hh:mm:ss" form.
            objDB.AddInParameter(objCMD, "@dtExceptionDate", System.Data.DbType.String, dtExceptionDate.ToString());
            objDB.AddInParameter(objCMD, "@dtShiftInTime", System.Data.DbType.String, dtShiftInTime.ToString());
            objDB.AddInParameter(objCMD, "@dtShiftOutTime", System.Data.DbType.String, dtShiftOutTime.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Calls rvlf_sp_CheckLeaveDay for an employee and date, so a caller can test whether the
        /// date clashes with leave before it saves an exception day. It returns false only when the
        /// last row's Result is "0"; no rows gives true.
        /// </summary>
        public static bool CheckLeaveInfo(long? bigEmployeeId, DateTime? dtExceptionDate)
        {
            // Despite its name, this flag holds the outcome of the leave check, and its starting
            // value of true is what a call with no rows returns.
            bool CheckValidOutTime = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckLeaveDay");
            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@dtExceptionDate", System.Data.DbType.String, dtExceptionDate.ToString());
            using (IDataReader dataReader = objDB.ExecuteReader(objCMD))
            {
                // The reader is unwrapped to SqlDataReader, as in the other checks, before the
                // rows are read.
                sqlReader = (SqlDataReader)((DataReaderWrapper)dataReader).InnerReader;
                while (sqlReader.Read())
                {
                    if (sqlReader["Result"].ToString().Equals("0"))
                    {
                        CheckValidOutTime = false;
                    }
                    else
                    {
                        CheckValidOutTime = true;
                    }
                }
            }
            return CheckValidOutTime;
        }

        /// <summary>
        /// Checks a scheduled requisition for an employee, a service and a date range through
        /// rvlf_sp_CheckScheduledVehicleReq. It uses the same last-row rule: a final Result of "0"
        /// gives false, and anything else or an empty result gives true.
        /// </summary>
        public static bool CheckScheduledReqInfo(long? bigEmployeeId, string vcRequisitionService,
                                               DateTime? dtRequisitionFromDate, DateTime? dtRequisitionToDate)
        {
            bool CheckValidOutTime = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckScheduledVehicleReq");
            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@vcRequisitionService", System.Data.DbType.String, vcRequisitionService);
            // Both range dates are optional and culture-formatted, so a null end date still
            // produces a call without an exception here.
            objDB.AddInParameter(objCMD, "@dtRequisitionFromDate", System.Data.DbType.String, dtRequisitionFromDate.ToString());
            objDB.AddInParameter(objCMD, "@dtRequisitionToDate", System.Data.DbType.String, dtRequisitionToDate.ToString());
            using (IDataReader dataReader = objDB.ExecuteReader(objCMD))
            {
                sqlReader = (SqlDataReader)((DataReaderWrapper)dataReader).InnerReader;
                while (sqlReader.Read())
                {
                    // For example, a single row with Result "1" returns true, and a single row
                    // with "0" returns false.
                    if (sqlReader["Result"].ToString().Equals("0"))
                    {
                        CheckValidOutTime = false;
                    }
                    else
                    {
                        CheckValidOutTime = true;
                    }
                }
            }
            return CheckValidOutTime;
        }

        /// <summary>
        /// Saves a leave period for an employee with a status string. Both dates are required, but
        /// no check that the start date comes before the end date is made here.
        /// </summary>
        public static void SaveLeaveDetails(long bigEmployeeId, DateTime dtLeaveFromDate, DateTime dtLeaveToDate,
                                               string vcStatus)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveLeaveDetails");

            objDB.AddInParameter(objCMD, "@bigEmployeeId", System.Data.DbType.String, bigEmployeeId.ToString());
            objDB.AddInParameter(objCMD, "@dtLeaveFromDate", System.Data.DbType.String,dtLeaveFromDate.ToString());
            objDB.AddInParameter(objCMD, "@dtLeaveToDate", System.Data.DbType.String, dtLeaveToDate.ToString());
            objDB.AddInParameter(objCMD, "@vcStatus", System.Data.DbType.String, vcStatus);
            objDB.ExecuteNonQuery(objCMD);
        }

    }
}
