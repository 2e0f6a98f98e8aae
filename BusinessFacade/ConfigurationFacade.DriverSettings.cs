/*
 * Sends driver, driver-group, incentive, batta, assignment and schedule data to stored procedures,
 * and reads results back as DataSet or DataTable objects. Each static method first points the
 * shared objCMD field at a named stored procedure through objDB. It then adds input parameters to
 * that command and ends with one ExecuteNonQuery, ExecuteDataSet or ExecuteDataTable call. Every
 * parameter except the notification XML is declared as DbType.String, so numbers, dates, flags and
 * times are handed over as text or as boxed values. The methods don't call each other; the only
 * other shared state is NotificationXML, which only the driver save fills before it adds its
 * parameters.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Security.Cryptography;
using System.IO;
using System.Xml;
namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        #region Driver Related Methods

        public static void SaveAndUpdateDriverInfo(long? bigDriverId, string vcDriverName,string vcDisplayName, bool bitGender, string dtDateOfBirth, string vcMailingAddress,string vcMobileNo,string vcLicenseNo, string vcLicenseType, string dtLicenseIssuedOn,string dtLicenseExpiresOn,string dtDateOfJoin, Int16? tintExperiense, long? bigIbuttonId, long? bigDriverGroupId, bool bitActive, string vcPhoto,long? bigOrganizationID, DataTable notificationList, String strKeyType, String strKeyName, String vcDisplayNameAr, String dtInsuranceExpiryDate, String dtInsuranceRenewDate)
        {
            // objCMD is per thread, so each method replaces it first and only then adds its
            // parameters.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAndUpdateDriverInfo");
            // NotificationXML is a static field that other calls share. Clearing it keeps XML from
            // an earlier save from being sent when this call has no notification table.
            NotificationXML = null;
            
            // When notificationList is null, no XML is built here, and the parameter at
            // @tblNotificationsList gets a null value.
            if (notificationList != null)
            {
                // WriteXml uses this name for each row's element, so @tblNotificationsList gets
                // one Notification element per row. This also renames the caller's table.
                notificationList.TableName = "Notification";
                using (StringWriter oSW = new StringWriter())
                {
                    // This must run before the parameters are added, because @tblNotificationsList
                    // reads NotificationXML.
                    notificationList.WriteXml(oSW);
                    ConfigurationFacade.NotificationXML = oSW.ToString();
                }
            }
            // A null driver id reaches the procedure as an empty string, because ToString on a
            // nullable with no value returns an empty string rather than null.
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@vcDriverName", DbType.String, vcDriverName);
            objDB.AddInParameter(objCMD, "@vcDisplayName", DbType.String, vcDisplayName);
            objDB.AddInParameter(objCMD, "@bitGender", DbType.String, bitGender);
            objDB.AddInParameter(objCMD, "@dtDateOfBirth", DbType.String, dtDateOfBirth);
            objDB.AddInParameter(objCMD, "@vcMailingAddress", DbType.String, vcMailingAddress);
            objDB.AddInParameter(objCMD, "@vcMobileNo", DbType.String, vcMobileNo);
            objDB.AddInParameter(objCMD, "@vcLicenseNo", DbType.String, vcLicenseNo);
            objDB.AddInParameter(objCMD, "@vcLicenseType", DbType.String, vcLicenseType);
            objDB.AddInParameter(objCMD, "@dtLicenseIssuedOn", DbType.String, dtLicenseIssuedOn);
            objDB.AddInParameter(objCMD, "@dtLicenseExpiresOn", DbType.String, dtLicenseExpiresOn);
            objDB.AddInParameter(objCMD, "@dtDateOfJoin", DbType.String, dtDateOfJoin);
            // Nullable values passed without ToString are boxed, so a missing experience, group,
            // organization or iButton id is sent as a null value, unlike the driver id above.
            objDB.AddInParameter(objCMD, "@tintExperiense", DbType.String, tintExperiense);
            objDB.AddInParameter(objCMD, "@KeyType", DbType.String, strKeyType);
            objDB.AddInParameter(objCMD, "@IButtonKeyName", DbType.String, strKeyName);
            objDB.AddInParameter(objCMD, "@bigDriverGroupId", DbType.String, bigDriverGroupId);          
            objDB.AddInParameter(objCMD, "@bitActive", DbType.String, bitActive);
            objDB.AddInParameter(objCMD, "@vcPhoto", DbType.String, vcPhoto);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID);
            // This is the only parameter in these methods not declared as a string. It carries
            // whatever NotificationXML holds at this point, null included.
            objDB.AddInParameter(objCMD, "@tblNotificationsList", DbType.Xml, NotificationXML);
            objDB.AddInParameter(objCMD, "@bigIbuttonId", DbType.String, bigIbuttonId);
            objDB.AddInParameter(objCMD, "@vcDisplayNameAr", DbType.String, vcDisplayNameAr);            
            objDB.AddInParameter(objCMD, "@InsuranceExpiryDate", DbType.String, dtInsuranceExpiryDate);
            objDB.AddInParameter(objCMD, "@InsuranceRenewDate", DbType.String, dtInsuranceRenewDate);
            objDB.ExecuteNonQuery(objCMD);
        }
        #endregion

        #region DriverIncentive Related
        public static DataSet GetDriverIncentiveSettings(long? bigIncentiveId, long? bigOrgId, bool bitOpeation)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetIncentiveSettings");
            // A missing incentive id becomes a null parameter value; an id of 12 is sent as the
            // text 12.
            objDB.AddInParameter(objCMD, "@bigIncentiveId", DbType.String, !bigIncentiveId.HasValue ? null : bigIncentiveId.ToString());
            // Unlike the incentive id, a null organization id is sent as an empty string.
            objDB.AddInParameter(objCMD, "@bigOrgId", DbType.String, bigOrgId.ToString());
            // Boolean ToString yields True or False, and that text is what the procedure gets for
            // the flag.
            objDB.AddInParameter(objCMD, "@bitOpeation", DbType.String, bitOpeation.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// The optional arguments are all mapped the same way: no value gives a null parameter, and
        /// any value gives its ToString text. bigOrgId, bitActive and bitIgnition are non-nullable,
        /// so they always send text.
        /// </summary>
        public static void SaveAndUpdateDriverIncentiveSettings(long? bigIncentiveId, string vcVehicleType, Int16? tiNoOfDrivers, string vcIncentiveName, double? nuRatePerKM, double? nuOtherAmt, long bigOrgId, int? intFromRange, int? intToRange, bool bitActive, TimeSpan? tFromTime, TimeSpan? tToTime, Boolean bitIgnition, int? sintViolationPoints, Int16? tintPercentage, bool? bitIsAllowance)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveIncentiveSettings");
            objDB.AddInParameter(objCMD, "@bigIncentiveId", DbType.String, !bigIncentiveId.HasValue ? null : bigIncentiveId.ToString());
            objDB.AddInParameter(objCMD, "@vcVehicleType", DbType.String, vcVehicleType == null ? null : vcVehicleType.ToString());
            // The cast to int? is null exactly when tiNoOfDrivers is null. The expression
            // therefore reduces to null for no value and to the number's text otherwise, so 3 is
            // sent as 3.
            objDB.AddInParameter(objCMD, "@tiNoOfDrivers", DbType.String, (tiNoOfDrivers == null ? (int?)null : (int)tiNoOfDrivers) == null ? null : tiNoOfDrivers.ToString());
            objDB.AddInParameter(objCMD, "@vcIncentiveName", DbType.String, vcIncentiveName == null ? null : vcIncentiveName);
            // double.ToString follows the current culture, so 2.5 is sent as 2.5 under a culture
            // with a dot separator but as 2,5 under one that uses a comma.
            objDB.AddInParameter(objCMD, "@nuRatePerKM", DbType.String, !nuRatePerKM.HasValue ? null : nuRatePerKM.ToString());
            objDB.AddInParameter(objCMD, "@nuOtherAmt", DbType.String, !nuOtherAmt.HasValue ? null : nuOtherAmt.ToString());
            objDB.AddInParameter(objCMD, "@bigOrgId", DbType.String, bigOrgId.ToString());
            objDB.AddInParameter(objCMD, "@intFromRange", DbType.String, !intFromRange.HasValue ? null : intFromRange.ToString());
            objDB.AddInParameter(objCMD, "@intToRange", DbType.String, !intToRange.HasValue ? null : intToRange.ToString());
            objDB.AddInParameter(objCMD, "@bitActive", DbType.String, bitActive.ToString());
            // TimeSpan.ToString doesn't depend on culture; 8 hours 30 minutes is sent as 08:30:00.
            objDB.AddInParameter(objCMD, "@tFromTime", DbType.String, !tFromTime.HasValue ? null : tFromTime.ToString());
            objDB.AddInParameter(objCMD, "@tToTime", DbType.String, !tToTime.HasValue ? null : tToTime.ToString());
            objDB.AddInParameter(objCMD, "@bitIgnition", DbType.String, bitIgnition.ToString());
            objDB.AddInParameter(objCMD, "@sintViolationPoints", DbType.String, !sintViolationPoints.HasValue ? null : sintViolationPoints.ToString());
            // This reduces the same way as the driver count: null stays null, and 15 is sent as
            // 15.
            objDB.AddInParameter(objCMD, "@tintPercentage", DbType.String, (tintPercentage == null ? (int?)null : (int)tintPercentage) == null ? null : tintPercentage.ToString());
            objDB.AddInParameter(objCMD, "@bitIsAllowance", DbType.String, !bitIsAllowance.HasValue ? null : bitIsAllowance.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region Delete Driver

        public static void DeleteDriver(long? bigDriverId,long? bigOrganizationID)
        {
            // Both ids go through ToString, so a null driver or organization id is sent as an
            // empty string rather than null.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteDriverInfo");
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region Driver Enhancements

        #region Driver Batta

        public static void UpdateDriverBattaDetails(long? bigDriverId, long? bigVehicleId, DateTime? dtTripStartDate, DateTime? dtTripEndDate, bool? isPartialAmt, double? partialAmt, double? totalAmt)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateBattaAmtIssued");
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String,bigVehicleId.ToString());
            // DateTime values are written in the current culture's general format, so the text the
            // procedure receives depends on the running thread's culture. A null date becomes an
            // empty string.
            objDB.AddInParameter(objCMD, "@dtTripStartDate", DbType.String, dtTripStartDate.ToString());
            objDB.AddInParameter(objCMD, "@dtTripEndDate", DbType.String, dtTripEndDate.ToString());
            // A bool? gives True or False, or an empty string when it has no value.
            objDB.AddInParameter(objCMD, "@bitIsPartialAmt", DbType.String, isPartialAmt.ToString());
            objDB.AddInParameter(objCMD, "@nuPartialAmt", DbType.String, partialAmt.ToString());
            objDB.AddInParameter(objCMD, "@nuTotalAmt", DbType.String, totalAmt.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region Driver Assignment && Vehicle Schedule Assignment

        public static void SaveDriverAssignment(long? bigDriverId, long bigVehicleId, DateTime? dtFromDate, DateTime? dtToDate, TimeSpan? tFromTime, TimeSpan? tToTime, long? bigAssignedBy, DateTime? dtAssiedDate,
                                                int? intHoursToBeAdded, int? intMinsToBeAdded, long? bigFromLandmarkId, long? bigToLandmarkId, bool bitIsSecondDriver)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveDriverAssignment");
            // No argument in this method gets a null check before ToString, so each missing
            // nullable value arrives as an empty string.
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, dtFromDate.ToString());
            objDB.AddInParameter(objCMD, "@dtToDate", DbType.String, dtToDate.ToString());
            objDB.AddInParameter(objCMD, "@tFromTime", DbType.String, tFromTime.ToString());
            objDB.AddInParameter(objCMD, "@tToTime", DbType.String, tToTime.ToString());
            objDB.AddInParameter(objCMD, "@bigAssignedBy", DbType.String, bigAssignedBy.ToString());
            objDB.AddInParameter(objCMD, "@dtAssiedDate", DbType.String, dtAssiedDate.ToString());
            // The hour and minute amounts are only passed on as text; nothing here applies them to
            // the dates or times.
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, intHoursToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, intMinsToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@bigFromLandmarkId", DbType.String, bigFromLandmarkId.ToString());
            objDB.AddInParameter(objCMD, "@bigToLandmarkId", DbType.String, bigToLandmarkId.ToString());
            // Sent as True or False.
            objDB.AddInParameter(objCMD, "@bitIsSecondDriver",DbType.String, bitIsSecondDriver.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        public static void SaveModelScheduleAssignment(long bigVehicleId, DateTime? dtFromDate, DateTime? dtToDate, TimeSpan? tFromTime, TimeSpan? tToTime, long? bigAssignedBy, DateTime? dtAssiedDate,
                                                       int? intHoursToBeAdded, int? intMinsToBeAdded, long? bigFromLandmarkId, long? bigOrganizationId,long? Scheduleid,long? FleetId)
        {
            // Unlike SaveDriverAssignment, this method checks HasValue for most optional values
            // and sends null when one is missing. bigAssignedBy, dtAssiedDate and
            // bigOrganizationId still go through plain ToString, so they become empty strings when
            // null.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveScheduleDetails_App");
            if (bigVehicleId != null || bigVehicleId != 0)
            {
                objDB.AddInParameter(objCMD, "@BoxId", DbType.String, bigVehicleId.ToString());
            }
            objDB.AddInParameter(objCMD, "@FromDate", DbType.String, (dtFromDate.HasValue ? dtFromDate.ToString() : null));
            objDB.AddInParameter(objCMD, "@ToDate", DbType.String, (dtToDate.HasValue ? dtToDate.ToString() : null));
            objDB.AddInParameter(objCMD, "@FromTime", DbType.String, (tFromTime.HasValue ? tFromTime.ToString() : null));
            // The tToTime argument is sent as @GraceTime; this command has no separate to-time
            // parameter.
            objDB.AddInParameter(objCMD, "@GraceTime", DbType.String, (tToTime.HasValue ? tToTime.ToString() : null));
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigAssignedBy.ToString());
            objDB.AddInParameter(objCMD, "@AssignDate", DbType.String, dtAssiedDate.ToString());
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, (intHoursToBeAdded.HasValue ? intHoursToBeAdded.ToString() : null));
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, (intMinsToBeAdded.HasValue ? intMinsToBeAdded.ToString() : null));
            objDB.AddInParameter(objCMD, "@LandmarkId", DbType.String, (bigFromLandmarkId.HasValue ? bigFromLandmarkId.ToString() : null));
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            // An id of 0 and a null id are treated alike and both sent as null, so 0 can't be used
            // as a real schedule id.
            objDB.AddInParameter(objCMD, "@ScheduledId", DbType.String, (Scheduleid == 0 || Scheduleid == null) ? null : Scheduleid.ToString());
            // Only a FleetId of 0 is mapped to null. Any other value, such as 7, is sent as its
            // text through Convert.ToString.
            objDB.AddInParameter(objCMD, "@FleetId", DbType.String, FleetId != 0 ? Convert.ToString(FleetId) : null);
            objDB.ExecuteNonQuery(objCMD);
        }

        public static DataTable GetModelScheduleForGrid(string bigVehicleId, string dtFromDate, string dtToDate, TimeSpan? tFromTime, TimeSpan? tToTime, long? bigAssignedBy, DateTime? dtAssiedDate,
                                                       int? intHoursToBeAdded, int? intMinsToBeAdded, long? bigFromLandmarkId, long? bigOrganizationId,int? ScheduledId, long? FleetId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetScheduleDetails_Grid");
            // A filter is added only when it carries text. A parameter left off the command is
            // absent from the call, so the procedure's own handling of a missing parameter
            // applies.
            if (!string.IsNullOrEmpty(bigVehicleId))
            {
                objDB.AddInParameter(objCMD, "@BoxId", DbType.String, bigVehicleId);
            }
            if (!string.IsNullOrEmpty(dtFromDate))
            {
                objDB.AddInParameter(objCMD, "@FromDate", DbType.String, dtFromDate);
            }
            if (!string.IsNullOrEmpty(dtToDate))
            {
                objDB.AddInParameter(objCMD, "@ToDate", DbType.String, dtToDate);
            }
            // A null bigAssignedBy becomes an empty string here, so the check leaves @bigUserId
            // out; any value adds it.
            if (!string.IsNullOrEmpty(bigAssignedBy.ToString()))
            {
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigAssignedBy.ToString());
            }
            if (!string.IsNullOrEmpty(dtAssiedDate.ToString()))
            {
                objDB.AddInParameter(objCMD, "@AssignDate", DbType.String, dtAssiedDate.ToString());
            }
            // Convert.ToString on a null boxed long returns an empty string, so a null landmark id
            // skips the parameter.
            if (!string.IsNullOrEmpty(Convert.ToString(bigFromLandmarkId)))
            {
                objDB.AddInParameter(objCMD, "@LandmarkId", DbType.String, bigFromLandmarkId.ToString());
            }
            if (!string.IsNullOrEmpty(bigOrganizationId.ToString()))
            {
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            }
            // The same Convert.ToString check means a null ScheduledId leaves @ScheduledId off the
            // command.
            if (!string.IsNullOrEmpty(Convert.ToString(ScheduledId)))
            {
                objDB.AddInParameter(objCMD, "@ScheduledId", DbType.String, ScheduledId.ToString());
            }
            // FleetId is added every time, unlike the filters above, and a null FleetId is sent as
            // an empty string.
            objDB.AddInParameter(objCMD, "@FleetId", DbType.String, Convert.ToString(FleetId));
            return objDB.ExecuteDataTable(objCMD);
        }
        #endregion

        #region Driver Group

        public static void SaveUpdateAndDeleteDriverGroup(Boolean bitIsDelete, long? bigDriverGroupId, String vcGroupName, String vcGroupDesc, long? bigUserId, long bigOrganizationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAndUpdateAndDeleteDriverGroups");
            // One command serves save, update and delete. bitIsDelete is sent as True or False,
            // while the group name, description and ids are sent in both cases.
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            // A null group id or user id becomes an empty string, not null.
            objDB.AddInParameter(objCMD, "@bigDriverGroupId", DbType.String, bigDriverGroupId.ToString());
            objDB.AddInParameter(objCMD, "@vcGroupName", DbType.String, vcGroupName);
            objDB.AddInParameter(objCMD, "@vcGroupDesc", DbType.String, vcGroupDesc);
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion

        #region Driver Shift

        public static DataSet GetDriverShiftAndGroupDetails(long bigOrganizationId, long? bigShiftId, long? bigDriverGroupId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverShiftsAndGroups");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            // A null shift or driver-group id is sent as an empty string, not null.
            objDB.AddInParameter(objCMD, "@bigShiftId", DbType.String, bigShiftId.ToString());
            objDB.AddInParameter(objCMD, "@bigDriverGroupId", DbType.String, bigDriverGroupId.ToString());
            // The whole DataSet is returned, so callers read each result set the procedure
            // produces, in order.
            return objDB.ExecuteDataSet(objCMD);
        }

        #endregion

        #region Get Driver Assignment Details
        public static DataSet GetDriverAssignmentDetails(long? bigDriverId, long? bigVehicleId, DateTime? dtFromdate, DateTime? dtTodate,long bigUserId, int? intHoursToBeAdded, int? intMinsToBeAdded)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverAssignmentDetails");
            // Every value here passes through ToString, so missing ids, dates or offsets arrive as
            // empty strings, and dates follow the current culture's format.
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@dtFromdate", DbType.String, dtFromdate.ToString());
            objDB.AddInParameter(objCMD, "@dtTodate", DbType.String, dtTodate.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, intHoursToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, intMinsToBeAdded.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet GetModelAssignmentDetails(long? bigVehicleId, DateTime? dtFromdate, DateTime? dtTodate, long bigUserId, int? intHoursToBeAdded, int? intMinsToBeAdded)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetModelScheduledDetails_App");
            // This follows the same pattern as GetDriverAssignmentDetails, without a driver id; a
            // null vehicle id is sent as an empty string.
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@dtFromdate", DbType.String, dtFromdate.ToString());
            objDB.AddInParameter(objCMD, "@dtTodate", DbType.String, dtTodate.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, intHoursToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, intMinsToBeAdded.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        #endregion

        #region Get Driver or Vehicle Schedule Details

        public static DataSet GetDriverOrVehicleSchedules(long? bigDriverId,long? bigVehicleId,long? bigOrganizationID, DateTime? dtFromDate, DateTime? dtTodate,bool bitMode,long bigUserId, int? intHoursToBeAdded, int? intMinsToBeAdded)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverorVehicleSchedules");
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, dtFromDate.ToString());
            objDB.AddInParameter(objCMD, "@dtTodate", DbType.String, dtTodate.ToString());
            // bitMode is sent as True or False. The nullable ids, dates and offsets become empty
            // strings when they have no value.
            objDB.AddInParameter(objCMD, "@bitMode", DbType.String, bitMode.ToString());
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, bigUserId.ToString());
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, intHoursToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, intMinsToBeAdded.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion

        #endregion
    }
}
