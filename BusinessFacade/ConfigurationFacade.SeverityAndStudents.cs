/*
 * Wraps stored procedures for box message and sensor severity, box outputs, MDT users and
 * messages, package and driver assignments, Garmin points, students and schools, each as a static
 * method. Every method runs the same sequence on the class-level objDB and objCMD: create a
 * stored-procedure command with GetStoredProcCommand, attach input parameters with AddInParameter,
 * then run it with ExecuteNonQuery, ExecuteDataSet or ExecuteReader. Student and school operations
 * share two procedures, rvlf_SP_GetStudentInfo and rvlf_SP_GetSchoolInfo, and choose the action
 * through @Mode, which some methods fix and others take from the caller. The existence checks read
 * one column through the class-level sqlReader and reduce it to a bool.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Collections;

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        #region Box Messages & Sensors Severity

        /// <summary>
        /// Records a package assignment for an organization, with purchase, expiry and creation
        /// stamps, through rvlf_sp_AssignPackages, and returns nothing. All six values are declared
        /// as DbType.String, including the three DateTime arguments, which are passed as DateTime
        /// objects. The ToString calls on bigPackageId and bigCreatedBy throw
        /// NullReferenceException for a null argument before the procedure runs, while a null
        /// bigOrganizationID is passed on. The Hashtable overload further down calls the same
        /// procedure with caller-chosen parameter names.
        /// </summary>
        public static void AssignPackages(string bigOrganizationID, string bigPackageId, DateTime dtPurchasedOn, DateTime dtExpiresOn, string bigCreatedBy, DateTime dtCreatedDateTime)
        {

            // objCMD must be assigned first because every AddInParameter below attaches to
            // whatever command objCMD holds at that moment.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignPackages");
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID);
            objDB.AddInParameter(objCMD, "@bigPackageId", DbType.String, bigPackageId.ToString());
            objDB.AddInParameter(objCMD, "@dtPurchasedOn", DbType.String, dtPurchasedOn);
            objDB.AddInParameter(objCMD, "@dtExpiresOn", DbType.String, dtExpiresOn);
            objDB.AddInParameter(objCMD, "@bigCreatedBy", DbType.String, bigCreatedBy.ToString());
            objDB.AddInParameter(objCMD, "@dtCreatedDateTime", DbType.String, dtCreatedDateTime);

            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Runs rvlf_sp_GetPackageAssignments with no parameters and returns its result sets
        /// unfiltered as a DataSet.
        /// </summary>
        public static DataSet GetPackageAssignments()
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetPackageAssignments");

            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// To getting the Box Message Severity details  for perticular box and vehicle
        /// </summary>
        /// <param name="bigFleetID"></param>
        /// <param name="intBoxID"></param>
        /// <param name="bigOrganizationID"></param>
        /// <returns></returns>
        public static DataSet GetBoxSeverity(string bigFleetID, string intBoxID, string bigOrganizationID, string UserId)
        {
            // Besides the fleet, box and organization named in the summary, the caller's UserId is
            // sent as @bigQueryingUser. All four are bound as strings with no conversion, so nulls
            // reach the procedure unchanged.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBoxSeverity");
            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID);
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId);
            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// To get the Box sensors Severity details  for perticular box and vehicle
        /// </summary>
        /// <param name="bigFleetID"></param>
        /// <param name="intBoxID"></param>
        /// <param name="bigOrganizationID"></param>
        /// <returns></returns>
        public static DataSet GetBoxSensorSeverity(string bigFleetID, string intBoxID, string bigOrganizationID, string UserId)
        {
            // Takes the same four inputs as GetBoxSeverity, including UserId as @bigQueryingUser,
            // but runs the sensor severity procedure. The DataSet is returned exactly as the
            // procedure produces it.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBoxSensorSeverity");
            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID);
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID);
            objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId);

            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// To save the Box Message Severity details  for perticular box and vehicle
        /// </summary>
        /// <param name="bigFleetID"></param>
        /// <param name="intBoxID"></param>
        /// <param name="tiBoxMsgInTypeID"></param>
        /// <param name="siAlarmLevelID"></param>
        public static void SaveBoxMsgSeverity(string bigFleetID, string intBoxID, string tiBoxMsgInTypeID, string siAlarmLevelID, bool bitIsDelete)
        {
            // intBoxID goes through ToString, so a null box ID throws NullReferenceException here,
            // while a null fleet, message type or alarm level is passed on. DeleteBoxMsgSeverity
            // also calls this procedure.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveBoxMsgSeverity");
            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID);
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID.ToString());
            objDB.AddInParameter(objCMD, "@tiBoxMsgInTypeID", DbType.String, tiBoxMsgInTypeID);
            objDB.AddInParameter(objCMD, "@siAlarmLevelID", DbType.String, siAlarmLevelID);
            // bitIsDelete is the only value in this call bound with a non-string DbType.
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.Boolean, bitIsDelete);
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// To Delete the Box Message Severity details
        /// </summary>
        /// <param name="intBoxID"></param>
        /// <param name="tiBoxMsgInTypeID"></param>
        /// <param name="bitIsDelete"></param>
        public static void DeleteBoxMsgSeverity(string intBoxID, string tiBoxMsgInTypeID, bool bitIsDelete)
        {
            // Reuses rvlf_sp_SaveBoxMsgSeverity, the procedure SaveBoxMsgSeverity calls, but binds
            // only the box, the message type and the delete flag. @bigFleetID and @siAlarmLevelID
            // are not added in this call.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveBoxMsgSeverity");
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID);
            objDB.AddInParameter(objCMD, "@tiBoxMsgInTypeID", DbType.String, tiBoxMsgInTypeID.ToString());
            // The flag is turned into the text "True" or "False" by bool.ToString, and that text
            // is the value given for the DbType.Boolean parameter.
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.Boolean, bitIsDelete.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// To save the Box sensor Severity details  for perticular box and vehicle
        /// </summary>
        /// <param name="intBoxID"></param>
        /// <param name="siSensorID"></param>
        /// <param name="siAlarmLevelONID"></param>
        /// <param name="siAlarmLevelOffID"></param>
        public static void SaveBoxSensorSeverity(string intBoxID, string siSensorID, string siAlarmLevelONID, string siAlarmLevelOffID, string vcSensorName, string vcActionOff, string vcActionOn, bool bitIsDelete)
        {
            // Saves the configuration of one sensor on a box: the ON and OFF alarm levels, a
            // display name, the ON and OFF action texts, and the delete flag bound as
            // DbType.Boolean. siSensorID and vcSensorName go through ToString, so a null in either
            // throws before execution. The other strings may be null.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveBoxSensorSeverity");
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID);
            objDB.AddInParameter(objCMD, "@siSensorID", DbType.String, siSensorID.ToString());
            objDB.AddInParameter(objCMD, "@siAlarmLevelONID", DbType.String, siAlarmLevelONID);
            objDB.AddInParameter(objCMD, "@siAlarmLevelOffID", DbType.String, siAlarmLevelOffID);
            objDB.AddInParameter(objCMD, "@vcSensorName", DbType.String, vcSensorName.ToString());
            objDB.AddInParameter(objCMD, "@vcActionOff", DbType.String, vcActionOff);
            objDB.AddInParameter(objCMD, "@vcActionOn", DbType.String, vcActionOn);
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.Boolean, bitIsDelete);
            objDB.ExecuteNonQuery(objCMD);
        }



        /// <summary>
        /// To  Get the Box Output details  
        /// </summary>
        /// <param name="bigFleetID"></param>
        /// <param name="intBoxID"></param>
        /// <param name="bigOrganizationID"></param>
        public static DataSet GetBoxOutputs(string bigFleetID, string intBoxID, string bigOrganizationID)
        {
            // Reads the output configuration of a box. Unlike the severity getters, it passes no
            // querying user.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBoxOutputs");
            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID);
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID);
            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// To save the Box Output details  for perticular box and vehicle
        /// </summary>
        /// <param name="intBoxID"></param>
        /// <param name="tiOutputID"></param>
        /// <param name="vcOutputName"></param>
        /// <param name="vcActionOn"></param>
        /// <param name="vcActionOff"></param>
        public static void SaveBoxOutputs(string intBoxID, string tiOutputID, string vcOutputName, string vcActionOn, string vcActionOff)
        {
            // Stores the name and the ON and OFF action texts of one output on a box. There is no
            // delete flag, and a null tiOutputID or vcActionOff throws at its ToString call.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveBoxOutputs");
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID);
            objDB.AddInParameter(objCMD, "@tiOutputID", DbType.String, tiOutputID.ToString());
            objDB.AddInParameter(objCMD, "@vcOutputName", DbType.String, vcOutputName);
            objDB.AddInParameter(objCMD, "@vcActionOn", DbType.String, vcActionOn);
            objDB.AddInParameter(objCMD, "@vcActionOff", DbType.String, vcActionOff.ToString());
            objDB.ExecuteNonQuery(objCMD);

        }


        /// <summary>
        /// Writes an MDT user row for a vehicle through rvlf_sp_SaveMDTUserTable. tiOprType is an
        /// int given as the value of a DbType.String parameter, and its meaning is left to the
        /// procedure. bigVehId and vcMDTUserPassword go through ToString, so a null in either
        /// throws before the call.
        /// </summary>
        public static void SaveMDTUserTable(int tiOprType, string bigVehId, string vcMDTUserId, string vcMDTUserName, string vcMDTUserPassword)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveMDTUserTable");
            objDB.AddInParameter(objCMD, "@tiOprType", DbType.String, tiOprType);
            objDB.AddInParameter(objCMD, "@bigVehId", DbType.String, bigVehId.ToString());
            objDB.AddInParameter(objCMD, "@vcMDTUserId", DbType.String, vcMDTUserId);
            objDB.AddInParameter(objCMD, "@vcMDTUserName", DbType.String, vcMDTUserName);
            objDB.AddInParameter(objCMD, "@vcMDTUserPassword", DbType.String, vcMDTUserPassword.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Follows the same pattern as SaveMDTUserTable, for precanned messages. The operation
        /// type, the message type and the precanned message ID are ints bound as DbType.String, and
        /// only bigVehId goes through ToString.
        /// </summary>
        public static void SaveMDTMessageTable(int tiOprType, string bigVehId, int tiMsgType, int intPrecannedMsgId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveMDTMessageTable");
            objDB.AddInParameter(objCMD, "@tiOprType", DbType.String, tiOprType);
            objDB.AddInParameter(objCMD, "@bigVehId", DbType.String, bigVehId.ToString());
            objDB.AddInParameter(objCMD, "@tiMsgType", DbType.String, tiMsgType);
            objDB.AddInParameter(objCMD, "@intPrecannedMsgId", DbType.String, intPrecannedMsgId);
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Unlike the four-argument overload, this one runs rvlf_sp_GenerateMDTMsgID with the
        /// vehicle ID and returns its DataSet. Overload resolution on the single string argument
        /// selects it.
        /// </summary>
        public static DataSet SaveMDTMessageTable(string VehicleID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GenerateMDTMsgID");
            objDB.AddInParameter(objCMD, "@bigVehId", DbType.String, VehicleID);
            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion
        public static void AssignPackages(Hashtable htPackage)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AssignPackages");
            IDictionaryEnumerator idicPackage = htPackage.GetEnumerator();
            while (idicPackage.MoveNext())
            {
                // Example: an entry with key "@bigPackageId" and a boxed long 42 yields parameter
                // @bigPackageId with the string value "42". A DateTime value becomes text in the
                // current culture's format.
                objDB.AddInParameter(objCMD, idicPackage.Key.ToString(), DbType.String, idicPackage.Value.ToString());
            }
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Returns the assignments for one driver group through rvlf_sp_GetDriverGroupAssignment.
        /// The ID is passed as given, null included.
        /// </summary>
        public static DataSet GetDriverGroupAssignment(string driverGroupId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverGroupAssignment");
            objDB.AddInParameter(objCMD, "@driverGroupId", DbType.String, driverGroupId);
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Uses the same Hashtable-driven binding as the Hashtable AssignPackages overload, for
        /// rvlf_sp_SaveGarminWayOrStopPoint. The table decides which parameters exist: keys are
        /// used verbatim as names and every value is sent as text. Keys are unique within a
        /// Hashtable, so no parameter name is added twice.
        /// </summary>
        public static void SaveGarminWayOrStopPoint(Hashtable htGarmin)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveGarminWayOrStopPoint");
            IDictionaryEnumerator idicGarmin = htGarmin.GetEnumerator();
            while (idicGarmin.MoveNext())
            {
                objDB.AddInParameter(objCMD, idicGarmin.Key.ToString(), DbType.String, idicGarmin.Value.ToString());
            }
            objDB.ExecuteNonQuery(objCMD);
        }
        public static DataSet GetDriverAssignment(string DRIVERID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverAssign");
            objDB.AddInParameter(objCMD, "@DRIVERID", DbType.String, DRIVERID);

            return objDB.ExecuteDataSet(objCMD);

        }

        /// <summary>
        /// To Insert,Update and delete the student details
        /// </summary>
        /// <param name="StudentMasteID"></param>
        /// <param name="StudentID"></param>
        /// <param name="StudentFName"></param>
        /// <param name="StudentMName"></param>
        /// <param name="StudentLName"></param>
        /// <param name="FleetName"></param>
        /// <param name="SchoolID"></param>
        /// <param name="Grade"></param>
        /// <param name="Gender"></param>
        /// <param name="GuardianFirstName"></param>
        /// <param name="Relationship"></param>
        /// <param name="ContactNo"></param>
        /// <param name="AlternateContactNo"></param>
        /// <param name="EmailAddress"></param>
        /// <param name="LandmarkName"></param>
        /// <param name="PickupTime"></param>
        /// <param name="DropOffTime"></param>
        /// <param name="Mode"></param>
        /// <param name="AddressLine1"></param>
        /// <param name="AddressLine2"></param>
        /// <param name="City"></param>
        /// <param name="Region"></param>
        /// <param name="Street"></param>
        /// <param name="Country"></param>
        /// <param name="OranizationID"></param>
        /// <param name="CreatedBy"></param>
        /// <param name="CreatedDateTime"></param>
        /// <param name="ModifiedBy"></param>
        /// <param name="ModifiedDate"></param>
        /// <param name="FutureUse1"></param>
        /// <param name="FutureUse2"></param>
        /// <param name="FutureUse3"></param>
        /// <param name="Active"></param>
        /// <param name="StationID"></param>
        /// <param name="RFID"></param>
        /// <param name="SMSSettings"></param>
        /// <param name="GeozoneID"></param>
        public static void GetStudentInfo(int StudentMasteID, string StudentID, string StudentFName, string StudentMName, string StudentLName, string FleetName, string SchoolID, string Grade, string Gender, string GuardianFirstName, string Relationship, string ContactNo, string AlternateContactNo, string EmailAddress, string LandmarkName, string PickupTime, string DropOffTime, Int16 Mode, string AddressLine1, string AddressLine2, string City, string Region, string Street, string Country, string OranizationID, string CreatedBy, string CreatedDateTime, string ModifiedBy, string ModifiedDate, string FutureUse1, string FutureUse2, string FutureUse3, string Active, string StationID, string RFID, string SMSSettings, string GeozoneID)
        {
            // Although its name starts with Get, this method runs rvlf_SP_GetStudentInfo with
            // ExecuteNonQuery and returns nothing. The summary describes it as insert, update and
            // delete, and the Mode argument is what the procedure receives to choose among them.
            // Every field is sent as a string, including the int StudentMasteID and the Int16
            // Mode.
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentInfo");
            // StudentMasteID is an int, so its ToString cannot fail; 0 is sent as "0".
            objDB.AddInParameter(objCMD, "@StudentMasterID", System.Data.DbType.String, StudentMasteID.ToString());
            objDB.AddInParameter(objCMD, "@StudentID", System.Data.DbType.String, StudentID);
            objDB.AddInParameter(objCMD, "@StudentFirstName", System.Data.DbType.String, StudentFName);
            objDB.AddInParameter(objCMD, "@StudentMiddleName", System.Data.DbType.String, StudentMName);
            objDB.AddInParameter(objCMD, "@StudentLastName", System.Data.DbType.String, StudentLName);
            objDB.AddInParameter(objCMD, "@FleetName", System.Data.DbType.String, FleetName);
            objDB.AddInParameter(objCMD, "@SchoolID", System.Data.DbType.String, SchoolID);
            objDB.AddInParameter(objCMD, "@Grade", System.Data.DbType.String, Grade);
            objDB.AddInParameter(objCMD, "@Gender", System.Data.DbType.String, Gender);
            objDB.AddInParameter(objCMD, "@GuardianFirstName", System.Data.DbType.String, GuardianFirstName);
            objDB.AddInParameter(objCMD, "@Relationship", System.Data.DbType.String, Relationship);
            objDB.AddInParameter(objCMD, "@ContactNo", System.Data.DbType.String, ContactNo);
            objDB.AddInParameter(objCMD, "@AlternateContactNo", System.Data.DbType.String, AlternateContactNo);
            objDB.AddInParameter(objCMD, "@EmailAddress", System.Data.DbType.String, EmailAddress);
            objDB.AddInParameter(objCMD, "@LandmarkName", System.Data.DbType.String, LandmarkName);
            objDB.AddInParameter(objCMD, "@PickupTime", System.Data.DbType.String, PickupTime);
            objDB.AddInParameter(objCMD, "@DropOffTime", System.Data.DbType.String, DropOffTime);
            // Mode is an Int16 sent as its decimal text, so 3 becomes "3". Elsewhere in this
            // class, fixed modes 1, 2, 5, 6, 7 and 8 go to the same procedure.
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, Mode.ToString());
            objDB.AddInParameter(objCMD, "@AddressLine1", System.Data.DbType.String, AddressLine1);
            objDB.AddInParameter(objCMD, "@AddressLine2", System.Data.DbType.String, AddressLine2);
            objDB.AddInParameter(objCMD, "@City", System.Data.DbType.String, City);
            objDB.AddInParameter(objCMD, "@Region", System.Data.DbType.String, Region);
            objDB.AddInParameter(objCMD, "@Street", System.Data.DbType.String, Street);
            objDB.AddInParameter(objCMD, "@Country", System.Data.DbType.String, Country);
            // The parameter OranizationID is bound as @OrganizationID. The audit fields below are
            // plain strings, so any date formatting is up to the caller.
            objDB.AddInParameter(objCMD, "@OrganizationID", System.Data.DbType.String, OranizationID);
            objDB.AddInParameter(objCMD, "@ModifiedDate", System.Data.DbType.String, ModifiedDate);
            objDB.AddInParameter(objCMD, "@ModifiedBy", System.Data.DbType.String, ModifiedBy);
            objDB.AddInParameter(objCMD, "@CreatedBy", System.Data.DbType.String, CreatedBy);
            objDB.AddInParameter(objCMD, "@CreatedDateTime", System.Data.DbType.String, CreatedDateTime);
            objDB.AddInParameter(objCMD, "@FutureUse1", System.Data.DbType.String, FutureUse1);
            objDB.AddInParameter(objCMD, "@FutureUse2", System.Data.DbType.String, FutureUse2);
            objDB.AddInParameter(objCMD, "@FutureUse3", System.Data.DbType.String, FutureUse3);
            objDB.AddInParameter(objCMD, "@Active", System.Data.DbType.String, Active);
            objDB.AddInParameter(objCMD, "@StationID", System.Data.DbType.String, StationID);
            objDB.AddInParameter(objCMD, "@RFID", System.Data.DbType.String, RFID);
            objDB.AddInParameter(objCMD, "@SMSSettings", System.Data.DbType.String, SMSSettings);
            // GeozoneID is bound as @GeozoneId, the same name AddUpdateSchoolDetails uses for the
            // school procedure.
            objDB.AddInParameter(objCMD, "@GeozoneId", DbType.String, GeozoneID);
            objDB.ExecuteNonQuery(objCMD);
        }

        public static DataSet GetStudentDetails(string OraganizationID, string StudentID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentInfo");
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, 1);
            objDB.AddInParameter(objCMD, "@OrganizationID", System.Data.DbType.String, OraganizationID);
            objDB.AddInParameter(objCMD, "@StudentMasterID", System.Data.DbType.String, StudentID.ToString());
            DataSet Ds = objDB.ExecuteDataSet(objCMD);
            return Ds;
        }

        public static void DeleteStudent(string StudentID, string OraganizationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentInfo");
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, 2);
            objDB.AddInParameter(objCMD, "@StudentMasterID", System.Data.DbType.String, StudentID.ToString());
            objDB.AddInParameter(objCMD, "@OrganizationID", System.Data.DbType.String, OraganizationID);
            objDB.ExecuteNonQuery(objCMD);
        }
        /// <summary>
        /// Runs Mode 6 to change a student's Active value. Only the master key, the organization
        /// and Active are bound.
        /// </summary>
        public static void UpdateActiveStatus(string StudentID, string OraganizationID, string Active)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentInfo");
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, 6);
            objDB.AddInParameter(objCMD, "@StudentMasterID", System.Data.DbType.String, StudentID.ToString());
            objDB.AddInParameter(objCMD, "@OrganizationID", System.Data.DbType.String, OraganizationID);
            objDB.AddInParameter(objCMD, "@Active", System.Data.DbType.String, Active);
            objDB.ExecuteNonQuery(objCMD);
        }

          public static void UpdateMobileAppStatus(string Mode, string ParentUserId, string OraganizationID, string Active)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentInfo");
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, Mode);
            objDB.AddInParameter(objCMD, "@ParentUserId", System.Data.DbType.String, ParentUserId.ToString());
            objDB.AddInParameter(objCMD, "@OrganizationID", System.Data.DbType.String, OraganizationID);
            objDB.AddInParameter(objCMD, "@AllowmobAccess", System.Data.DbType.String, Active);
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Asks the student procedure, in Mode 5, whether StudentID is already in use, with
        /// StudentMasterID also supplied. exists starts true, and each row read overwrites it: a
        /// Result of "0" gives false, anything else gives true. The last row wins, so rows "1" then
        /// "0" return false, and a result with no rows returns true. A DBNull Result becomes an
        /// empty string and so counts as existing.
        /// </summary>
        public static bool StudentIDExist(string StudentID,string StudentMasterID)
        {
            bool exists = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentInfo");
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, 5);
            objDB.AddInParameter(objCMD, "@StudentID", System.Data.DbType.String, StudentID.ToString());
            objDB.AddInParameter(objCMD, "@StudentMasterID", System.Data.DbType.String, StudentMasterID);
            // The result of ExecuteReader is cast to DataReaderWrapper and its InnerReader to
            // SqlDataReader. If another reader type comes back, the cast throws
            // InvalidCastException before any row is read. The reader is kept in the class-level
            // sqlReader and closed after the loop.
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            while (sqlReader.Read())
            {
                if (sqlReader["Result"].ToString().Equals("0"))
                {
                    exists = false;
                }
                else
                {
                    exists = true;
                }
            }
            sqlReader.Close();
            return exists;

        }

        public static bool StudentRFIDExist(string StudentID, string StudentMasterID)
        {
            bool exists = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentInfo");
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, 7);
            objDB.AddInParameter(objCMD, "@RFID", System.Data.DbType.String, StudentID.ToString());
            objDB.AddInParameter(objCMD, "@StudentMasterID", System.Data.DbType.String, StudentMasterID);
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            while (sqlReader.Read())
            {
                if (sqlReader["Result"].ToString().Equals("0"))
                {
                    exists = false;
                }
                else
                {
                    exists = true;
                }
            }
            sqlReader.Close();
            return exists;

        }

        /// <summary>
        /// Runs a Mode 8 check on the RFID alone, with no master key. It reads the RFID_Existence
        /// column instead of Result, under the same rule: "0" gives false, and any other value or
        /// an empty result gives true. A null RFID throws at ToString before the query runs.
        /// </summary>
        public static bool CheckRFIDExists_Student(string RFID)
        {
            bool exists = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetStudentInfo");
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, 8);
            objDB.AddInParameter(objCMD, "@RFID", System.Data.DbType.String, RFID.ToString());
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            while (sqlReader.Read())
            {
                if (sqlReader["RFID_Existence"].ToString().Equals("0"))
                {
                    exists = false;
                }
                else
                {
                    exists = true;
                }
            }
            sqlReader.Close();
            return exists;

        }

        public static void AddUpdateSchoolDetails(string SchoolID, string SchoolName, string StationID, string StationName, string StrartTime, string EndTime, string Address1, string Address2, string City, string Street, string Region, string Country, string CreatedBy, string ModifiedBy, string Mode, string OrganizationID,
            string GeozoneID, string WaitingTime, string MobileNo, string ReportingPerson)    
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetSchoolInfo");
            objDB.AddInParameter(objCMD, "@SchoolID", System.Data.DbType.String, SchoolID);
            objDB.AddInParameter(objCMD, "@SchoolName", System.Data.DbType.String, SchoolName);
            objDB.AddInParameter(objCMD, "@FleetName", System.Data.DbType.String, StationName);
            objDB.AddInParameter(objCMD, "@StationID", System.Data.DbType.String, StationID);
            objDB.AddInParameter(objCMD, "@StartTime", System.Data.DbType.String, StrartTime);
            objDB.AddInParameter(objCMD, "@EndTime", System.Data.DbType.String, EndTime);
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, Mode.ToString());
            objDB.AddInParameter(objCMD, "@AddressLine1", System.Data.DbType.String, Address1);
            objDB.AddInParameter(objCMD, "@AddressLine2", System.Data.DbType.String, Address2);
            objDB.AddInParameter(objCMD, "@City", System.Data.DbType.String, City);
            objDB.AddInParameter(objCMD, "@Street", System.Data.DbType.String, Street);
            objDB.AddInParameter(objCMD, "@Region", System.Data.DbType.String, Region);
            objDB.AddInParameter(objCMD, "@Country", System.Data.DbType.String, Country);
            objDB.AddInParameter(objCMD, "@OrganizationID", System.Data.DbType.String, OrganizationID);
            objDB.AddInParameter(objCMD, "@ModifiedBy", System.Data.DbType.String, ModifiedBy);
            objDB.AddInParameter(objCMD, "@CreatedBy", System.Data.DbType.String, CreatedBy);
            objDB.AddInParameter(objCMD, "@GeozoneId", DbType.String, GeozoneID);
            objDB.AddInParameter(objCMD, "@WaitingTime", DbType.String, WaitingTime);
            objDB.AddInParameter(objCMD, "@MobileNo", DbType.String, MobileNo);
            objDB.AddInParameter(objCMD, "@ReportingPerson", DbType.String, ReportingPerson);
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// Reads schools by running the school procedure with Mode 1. The int SchoolID is sent as
        /// text, so 0 is sent as "0".
        /// </summary>
        public static DataSet GetSchoolInfo(int SchoolID, string OrganizationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetSchoolInfo");
            objDB.AddInParameter(objCMD, "@SchoolID", System.Data.DbType.String, SchoolID.ToString());
            objDB.AddInParameter(objCMD, "@OrganizationID", DbType.String, OrganizationID);
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, 1);
           
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// Checks existence on the school procedure with the caller's Mode, school ID and name, but
        /// no organization. It follows the reader pattern of StudentIDExist: the last row's Result
        /// decides, "0" means false, and no rows leaves true.
        /// </summary>
        public static bool SchoolIDExist(string SchoolID,string SchoolName,string Mode)
        {
            bool exists = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetSchoolInfo");
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, Mode);
            objDB.AddInParameter(objCMD, "@SchoolID", System.Data.DbType.String, SchoolID);
            objDB.AddInParameter(objCMD, "@SchoolName", System.Data.DbType.String, SchoolName);
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            while (sqlReader.Read())
            {
                if (sqlReader["Result"].ToString().Equals("0"))
                {
                    exists = false;
                }
                else
                {
                    exists = true;
                }
            }
            sqlReader.Close();
            return exists;

        }

        public static DataSet SchoolNameExistsValidation(string OrganizationID, string SchoolID, string SchoolName, string Mode)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_SP_GetSchoolInfo");
            objDB.AddInParameter(objCMD, "@Mode", System.Data.DbType.String, Mode);
            objDB.AddInParameter(objCMD, "@SchoolID", System.Data.DbType.String, SchoolID);
            objDB.AddInParameter(objCMD, "@SchoolName", System.Data.DbType.String, SchoolName);
            objDB.AddInParameter(objCMD, "@OrganizationID", System.Data.DbType.String, OrganizationID);
            DataSet Ds = objDB.ExecuteDataSet(objCMD);
            return Ds;
        }
    }
}
