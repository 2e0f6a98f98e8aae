namespace BusinessFacade
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System.Diagnostics;
    using System.Configuration;

    /// <summary>
    /// This is Biz Facade class. Contains all the methods which is related to configuration entities
    /// </summary>
    public partial class ConfigurationFacade
    {
        /// <summary>
        /// This method is used to Delete the vehicle/ driver schedule
        /// </summary>
        /// <param name="bigAssignmentId">Assignment Id</param>
        /// <param name="bitType">Flag to denotes driver/ vehicle</param>
        public static void DeleteDriverAssignment(long? bigAssignmentId, bool bitType)
        {
            // Every value is passed as a string. bool values arrive as "True" or "False", and a
            // null assignment id arrives as an empty string.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteAssignment");
            objDB.AddInParameter(objCMD, "@bigAssignmentId", DbType.String, bigAssignmentId.ToString());
            objDB.AddInParameter(objCMD, "@bitType", DbType.String, bitType.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// This method returns the rating rows for the given fleet, box, vehicle and organization.
        /// Any null id is sent as an empty string, not as a database null.
        /// </summary>
        public static DataSet GetDriverRatingDetails(long? bigFleetID, int? intBoxID, long? bigVehicleID, long? bigOrganizationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDriverRating");
            objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());
            objDB.AddInParameter(objCMD, "@intBoxID", DbType.String, intBoxID.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, bigVehicleID.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// This method saves a rating for one message-in type. A null argument is sent as an empty
        /// string.
        /// </summary>
        public static void SaveDriverRating(long? bigOrganizationID,
                                                   long? bigRatingId,
                                                   short? tintMsgInTypeId,
                                                   short? tintRating)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveDriverRating");
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@bigRatingId", DbType.String, bigRatingId.ToString());
            objDB.AddInParameter(objCMD, "@tintMsgInTypeId", DbType.String, tintMsgInTypeId.ToString());
            objDB.AddInParameter(objCMD, "@tintRating", DbType.String, tintRating.ToString());
            // The returned DataSet is not used. The call is made only for the procedure's side
            // effects.
            objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// This method is used to Delete the Organization|Vehicle
        /// </summary>
        /// <param name="bigOrganizationId">Organization ID</param>
        /// <param name="bigVehicleId">Vehicle ID</param>
        /// <param name="EquipId">Equipment ID</param>
        public static void DeleteOrgorVehicle(long? bigOrganizationId, long? bigVehicleId, string EquipId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteOrgorVehicle");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, bigVehicleId.ToString());
            // EquipId is a string, so calling ToString on it throws NullReferenceException when it
            // is null. Callers must pass a non-null value.
            objDB.AddInParameter(objCMD, "@EquipId", DbType.String, EquipId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// vcDriverName can hold several names joined by commas, as built by
        /// InsertInto_AI_Tbl_DriverMaster. Both arguments must be non-null, or ToString throws.
        /// </summary>
        public static void DeleteDriverOnImport(string vcDriverName, string bigOrganizationID)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteDriverInfo");
            objDB.AddInParameter(objCMD, "@vcDriverName", DbType.String, vcDriverName.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// This method used to Insert the data in to the driver master table, after deleting the existing drivers with the same names
        /// </summary>
        /// <param name="dtDriverDetails">Data to be inserted in the driver master table</param>
        /// <param name="OrganizationID">Organization id</param>
        public static void InsertInto_AI_Tbl_DriverMaster(DataTable dtDriverDetails, string OrganizationID)
        {
            try
            {
                // Every row must have a "DriverName" column. The names are joined with commas into
                // one string for the delete procedure; for example, rows "Ravi" and "Anil" become
                // "Ravi,Anil". The delete and the copy run in one transaction (ReplaceByBulkCopy),
                // and TableLock locks the whole destination table for the duration of the copy.
                using (SqlCommand objDelCmd = new SqlCommand("rvlf_sp_DeleteDriverInfo"))
                {
                    objDelCmd.Parameters.AddWithValue("@bigOrganizationID", OrganizationID);
                    ReplaceByBulkCopy(dtDriverDetails, "rvlfDriverMaster", "DriverName", objDelCmd, "@vcDriverName");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// This method used to get Organization MSG Details
        /// </summary>
        /// <param name="startDate">startDate</param>
        /// <param name="endDate">endDate</param>
        /// <param name="bigOrganizationID">Organization id</param>
        /// <param name="bigFleetID">Equipment ID</param>
        /// <param name="bigVehicleID"> Vehicle ID</param>
        /// <param name="intBoxMsgInTypeID">Message type id</param>
        /// <param name="intBoxCmdOutTypeID">Command type id</param>
        /// <param name="MobileNo">mobileno</param>
        /// <param name="UserId">UserId</param>
        public static DataSet GetOrganizationMSGDetails(DateTime startDate, DateTime endDate, long bigOrganizationID, long? bigFleetID, long? bigVehicleID, int? intBoxMsgInTypeID, int? intBoxCmdOutTypeID, string MobileNo, long? UserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationMSGDetails");
                // DateTime.ToString uses the current thread culture. The string format the
                // procedure receives therefore depends on the server's culture settings.
                objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, startDate.ToString());
                objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, endDate.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
                objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());
                objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, bigVehicleID.ToString());
                objDB.AddInParameter(objCMD, "@intBoxMsgInTypeId", DbType.String, intBoxMsgInTypeID.ToString());
                objDB.AddInParameter(objCMD, "@intBoxCmdOutTypeID", DbType.String, intBoxCmdOutTypeID.ToString());
                // MobileNo is passed as is, so a null here reaches the procedure as a null
                // parameter, not as an empty string.
                objDB.AddInParameter(objCMD, "@MobileNo", DbType.String, MobileNo);
                // The user id is sent under the procedure's parameter name @bigQueryingUser.
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This method used to get Organization MSG Details
        /// </summary>
        /// <param name="startDate">startDate</param>
        /// <param name="endDate">endDate</param>
        /// <param name="bigOrganizationID">Organization id</param>
        /// <param name="bigFleetID">Equipment ID</param>
        /// <param name="bigVehicleID">Vehicle ID</param>
        /// <param name="intBoxMsgInTypeID">Message type id</param>
        /// <param name="intBoxCmdOutTypeID">Command type id</param>
        /// <param name="MobileNo">Mobileno</param>
        /// <param name="UserId">UserId</param>
        /// <param name="IsMessageIn">if datatype is Message IN</param>
        /// <param name="IsMessageOut">if datatype is Message Out</param>
        /// <param name="IsEmail">if User have Email</param>
        /// <param name="IsSMS">if User have SMS</param>
        /// <returns>Dataset</returns>
        public static DataSet GetOrganizationMSGDetails(DateTime startDate, DateTime endDate, long bigOrganizationID, long? bigFleetID, long? bigVehicleID, int? intBoxMsgInTypeID, int? intBoxCmdOutTypeID, string MobileNo, long? UserId, bool? IsMessageIn, bool? IsMessageOut, bool? IsEmail, bool? IsSMS)
        {
            try
            {
                // This overload calls the same procedure as the shorter one and adds the four
                // message and channel flags.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationMSGDetails");
                objDB.AddInParameter(objCMD, "@dtStartDate", DbType.String, startDate.ToString());
                objDB.AddInParameter(objCMD, "@dtEndDate", DbType.String, endDate.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
                objDB.AddInParameter(objCMD, "@bigFleetID", DbType.String, bigFleetID.ToString());
                objDB.AddInParameter(objCMD, "@bigVehicleID", DbType.String, bigVehicleID.ToString());
                objDB.AddInParameter(objCMD, "@intBoxMsgInTypeId", DbType.String, intBoxMsgInTypeID.ToString());
                objDB.AddInParameter(objCMD, "@intBoxCmdOutTypeID", DbType.String, intBoxCmdOutTypeID.ToString());
                objDB.AddInParameter(objCMD, "@MobileNo", DbType.String, MobileNo);
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserId.ToString());
                // Each null filter flag is sent as an empty string, while a set flag is sent as
                // "True" or "False".
                objDB.AddInParameter(objCMD, "@IsMessageIn", DbType.String, IsMessageIn.ToString());
                objDB.AddInParameter(objCMD, "@IsMessageOut", DbType.String, IsMessageOut.ToString());
                objDB.AddInParameter(objCMD, "@IsEmail", DbType.String, IsEmail.ToString());
                objDB.AddInParameter(objCMD, "@IsSMS", DbType.String, IsSMS.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This method is used to get the route info.
        /// </summary>
        /// <param name="sintRouteId">Route id</param>
        /// <param name="bigOrganizationID">Organization id</param>
        /// <returns>Returns data set ex: if Root id is not null then it returns information of the corresponding route or else it returns all routes</returns>
        public static DataSet GetRouteDetails(short? sintRouteId, long bigOrganizationID, long? bigQueryingUser)
        {
            DataSet dsRouteInfo;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetRouteInfo");
                // Unlike the other parameters in this class, a null route id is sent as null
                // rather than as an empty string. Per the summary above, that returns all routes
                // instead of one.
                objDB.AddInParameter(objCMD, "@sintRouteId", DbType.String, sintRouteId == null ? null : sintRouteId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
                // A null querying user becomes an empty string here, because calling ToString on
                // an empty Nullable returns "".
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
                dsRouteInfo = objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsRouteInfo;
        }

        /// <summary>
        /// This method is used to add,edit and delete functionalities on Route entity
        /// </summary>
        /// <param name="bitIsDelete">Denotes that operation is delete opertaion</param>
        /// <param name="sintRouteId">Route id, Id of the recod to be add/edit/ delete</param>
        /// <param name="vcRouteName">Name of the route</param>
        /// <param name="vcRouteDesc">Description about the route</param>
        /// <param name="vcLanadmaekIds">Landmakr ids corresponds to the Landmakrs added to a perticular route</param>
        /// <param name="vcSeqNos">Sequence numbers of the landmarks added to the perticualr route</param>
        /// <param name="bigOrganizationID">Organization id to which the route belong to</param>
        public static void AddEditDeleteRouteDetails(bool bitIsDelete, short? sintRouteId, string vcRouteName, string vcRouteDesc, string vcLanadmaekIds, string vcSeqNos, long bigOrganizationID,
            string vcDurations, string vcDurationsec, string vcTravelDuration, string vcTravelDistance, string vcDistance, string vcTrafficDuration, string vcHaultTime, string vcBufferTime, bool bitIsCircularTrip)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAndEditAndDelteRouteInfo_WithDistnce");
            objDB.AddInParameter(objCMD, "@bitIsDelete", DbType.String, bitIsDelete.ToString());
            // A null route id is sent as an empty string. bitIsDelete selects the delete path in
            // the procedure.
            objDB.AddInParameter(objCMD, "@sintRouteId", DbType.String, sintRouteId.ToString());
            objDB.AddInParameter(objCMD, "@vcRouteName", DbType.String, vcRouteName);
            objDB.AddInParameter(objCMD, "@vcRouteDesc", DbType.String, vcRouteDesc);
            // vcLanadmaekIds and vcSeqNos are passed through unchanged. They are expected to line
            // up item for item with the duration and distance strings that follow.
            objDB.AddInParameter(objCMD, "@vcLanadmaekIds", DbType.String, vcLanadmaekIds);
            objDB.AddInParameter(objCMD, "@vcSeqNos", DbType.String, vcSeqNos);
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@vcDurations", DbType.String, vcDurations);
            objDB.AddInParameter(objCMD, "@vcTravelDuration", DbType.String, vcTravelDuration);
            objDB.AddInParameter(objCMD, "@vcTravelDistance", DbType.String, vcTravelDistance);
            objDB.AddInParameter(objCMD, "@vcDistance", DbType.String, vcDistance);
            objDB.AddInParameter(objCMD, "@vcTrafficDuration", DbType.String, vcTrafficDuration);
            // Parameters are matched by name, so the order in which they are added does not have
            // to follow the order of the method's arguments.
            objDB.AddInParameter(objCMD, "@vcDurationsec", DbType.String, vcDurationsec);
            objDB.AddInParameter(objCMD, "@vcHaultTime", DbType.String, vcHaultTime);
            objDB.AddInParameter(objCMD, "@vcBufferTime", DbType.String, vcBufferTime);
            objDB.AddInParameter(objCMD, "@bitIsCircularTrip", DbType.String, bitIsCircularTrip.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        /// <summary>
        /// This method is used to check duplicate
        /// </summary>
        /// <param name="RouteId">RouteId</param>
        /// <param name="RouteName">RouteName</param>
        /// <param name="OrganizationId">OrganizationId</param>
        /// <returns> True | False </returns>
        public static bool CheckDuplicateRoute(long? RouteId, string RouteName, long OrganizationId)
        {
            // The default is true, meaning a duplicate, so an unexpected or empty result blocks
            // the save.
            bool val = true;
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicateRouteName");
            // When RouteId is null, the @bigRouteId parameter is not added at all, so the
            // procedure falls back to its own default for it.
            if (RouteId != null)
                objDB.AddInParameter(objCMD, "@bigRouteId", DbType.String, RouteId.ToString());
            objDB.AddInParameter(objCMD, "@vcRouteName", DbType.String, RouteName);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());
            // The cast to SqlDataReader through DataReaderWrapper only succeeds when objDB wraps a
            // SQL Server provider.
            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            // The result is true (duplicate) unless the first column of the first row reads
            // exactly "0". If no rows come back, the result stays true.
            using (sqlReader)
            if (sqlReader.HasRows)
            {
                sqlReader.Read();
                if (sqlReader[0].ToString().Equals("0"))
                {
                    val = false;
                }
            }
            return val;
        }

        /// <summary>
        /// This method is used to get route assigned vehicle/ driver schedule information
        /// </summary>
        /// <param name="sintRouteId">Route Id</param>
        /// <param name="dtFromDate">from date</param>
        /// <param name="dtTodate">to date</param>
        /// <param name="bigOrganizationID">Organization id</param>
        /// <param name="bitIsDriverInfo">denotes driver/ vehicle</param>
        /// <param name="intHoursToBeAdded">hours to be added</param>
        /// <param name="intMinsToBeAdded">mins to be added</param>
        /// <returns>Returns dataset with the corresponds parameters</returns>
        public static DataSet GetRouteDriverOrVehicleSchedules(short? sintRouteId, DateTime dtFromDate, DateTime dtTodate, long bigOrganizationID, bool bitIsDriverInfo, int intHoursToBeAdded, int intMinsToBeAdded)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetRouteDriverorVehicleInfo");
            // A null route id is sent as an empty string, while the dates follow the current
            // culture's format. The hour and minute offsets are passed to the procedure for it to
            // add.
            objDB.AddInParameter(objCMD, "@sintRouteId", DbType.String, sintRouteId.ToString());
            objDB.AddInParameter(objCMD, "@dtFromDate", DbType.String, dtFromDate.ToString());
            objDB.AddInParameter(objCMD, "@dtTodate", DbType.String, dtTodate.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, bigOrganizationID.ToString());
            objDB.AddInParameter(objCMD, "@bitIsDriverInfo", DbType.String, bitIsDriverInfo.ToString());
            objDB.AddInParameter(objCMD, "@intHoursToBeAdded", DbType.String, intHoursToBeAdded.ToString());
            objDB.AddInParameter(objCMD, "@intMinsToBeAdded", DbType.String, intMinsToBeAdded.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// This method is used to Delte(make invisible) the entities
        /// </summary>
        /// <param name="bigAssignementId"> Assignement Id of the vehicle/ driver assignment</param>
        /// <param name="bitIsDriverInfo">denotes driver/ vehicle</param>
        public static void DeleteRouteDriverOrVehicleSchedules(long bigAssignementId, bool bitIsDriverInfo, long bigDriverId)
        {
            // Per the summary, this hides the assignment rather than removing the row. bigDriverId
            // is passed along with the assignment id.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_DelteRouteDriverorVehicleInfo");
            objDB.AddInParameter(objCMD, "@bigAssignementId", DbType.String, bigAssignementId.ToString());
            objDB.AddInParameter(objCMD, "@bitIsDriverInfo", DbType.String, bitIsDriverInfo.ToString());
            objDB.AddInParameter(objCMD, "@bigDriverId", DbType.String, bigDriverId.ToString());
            objDB.ExecuteNonQuery(objCMD);
        }

        #region Save And Update Employee

        /// <summary>
        /// To save employee details
        /// </summary>
        public static void UpdateEmployee(long? employeeId, long? titleId, string firstName, string lastName, DateTime? age, bool sex,
                                                 string mobileNumber, string phoneNumber, string address, long? nearestLandmark, double? latitude, double? longitude, DateTime dateOfJoin,
                                                 bool avilable, long? divisionId, long? departmentId, long? shiftId, string emailId, long? reportTo, string firstContactName, string secondContactName,
                                                 string firstContactPhoneNo, string secondContactPhoneNo, string firstContactRelation, string secondContactRelation,
                                                 string firstContactMobileNo, string secondContactMobileNo, string displayName, string userName, string password,
                                                 long userGroupId, string cubicleNumber, string extentionNumber, string building, DateTime createdOn, long bigcreatedBy, long? bigZoneId, long bigOfficeAddress, long? bigLocality, string vcLocalityName, double? loclatitude, double? loclongitude, string vcEmployeeCode)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveAndUpdateEmployee");
            // A null employeeId is sent as an empty string. The procedure's name suggests it uses
            // this value to choose between saving and updating.
            objDB.AddInParameter(objCMD, "@EmployeeId", DbType.String, employeeId.ToString());
            objDB.AddInParameter(objCMD, "@titleId", DbType.String, titleId.ToString());
            objDB.AddInParameter(objCMD, "@firstName", DbType.String, firstName);
            objDB.AddInParameter(objCMD, "@lastName", DbType.String, lastName);
            // The age argument is a DateTime, not a number, and it is formatted with the current
            // culture. A null is sent as an empty string.
            objDB.AddInParameter(objCMD, "@age", DbType.String, age.ToString());
            objDB.AddInParameter(objCMD, "@sex", DbType.String, sex.ToString());
            objDB.AddInParameter(objCMD, "@mobileNumber", DbType.String, mobileNumber);
            objDB.AddInParameter(objCMD, "@phoneNumber", DbType.String, phoneNumber);
            objDB.AddInParameter(objCMD, "@address", DbType.String, address);
            objDB.AddInParameter(objCMD, "@nearestLandmark", DbType.String, nearestLandmark.ToString());
            // A double is formatted with the current culture, so the decimal separator can be a
            // comma on some servers.
            objDB.AddInParameter(objCMD, "@latitude", DbType.String, latitude.ToString());
            objDB.AddInParameter(objCMD, "@longitude", DbType.String, longitude.ToString());
            objDB.AddInParameter(objCMD, "@dateOfJoin", DbType.String, dateOfJoin.ToString());
            objDB.AddInParameter(objCMD, "@avilable", DbType.String, avilable.ToString());
            objDB.AddInParameter(objCMD, "@divisionId", DbType.String, divisionId.ToString());
            objDB.AddInParameter(objCMD, "@departmentId", DbType.String, departmentId.ToString());
            objDB.AddInParameter(objCMD, "@shiftId", DbType.String, shiftId.ToString());
            objDB.AddInParameter(objCMD, "@emailId", DbType.String, emailId);
            objDB.AddInParameter(objCMD, "@reportTo", DbType.String, reportTo.ToString());
            // The first contact maps to the unsuffixed parameters, and the second contact maps to
            // the parameters ending in "1".
            objDB.AddInParameter(objCMD, "@contactName", DbType.String, firstContactName);
            objDB.AddInParameter(objCMD, "@contactName1", DbType.String, secondContactName);
            objDB.AddInParameter(objCMD, "@contactPhoneNo", DbType.String, firstContactPhoneNo);
            objDB.AddInParameter(objCMD, "@contactPhoneNo1", DbType.String, secondContactPhoneNo);
            objDB.AddInParameter(objCMD, "@contactRelation", DbType.String, firstContactRelation);
            objDB.AddInParameter(objCMD, "@contactRelation1", DbType.String, secondContactRelation);
            objDB.AddInParameter(objCMD, "@contactMobileNo", DbType.String, firstContactMobileNo);
            objDB.AddInParameter(objCMD, "@contactMobileNo1", DbType.String, secondContactMobileNo);
            objDB.AddInParameter(objCMD, "@displayName", DbType.String, displayName);
            objDB.AddInParameter(objCMD, "@userName", DbType.String, userName);
            // The password is passed to the procedure exactly as received.
            objDB.AddInParameter(objCMD, "@password", DbType.String, password);
            objDB.AddInParameter(objCMD, "@biguserGroupId", DbType.String, userGroupId.ToString());
            objDB.AddInParameter(objCMD, "@cubicleNumber", DbType.String, cubicleNumber);
            objDB.AddInParameter(objCMD, "@extentionNumber", DbType.String, extentionNumber);
            objDB.AddInParameter(objCMD, "@building", DbType.String, building);
            objDB.AddInParameter(objCMD, "@createdOn", DbType.String, createdOn.ToString());
            objDB.AddInParameter(objCMD, "@bigcreatedBy", DbType.String, bigcreatedBy.ToString());
            objDB.AddInParameter(objCMD, "@bigZoneId", DbType.String, bigZoneId.ToString());
            objDB.AddInParameter(objCMD, "@bigOfficeAddress", DbType.String, bigOfficeAddress.ToString());
            objDB.AddInParameter(objCMD, "@bigLocality", DbType.String, bigLocality.ToString());
            objDB.AddInParameter(objCMD, "@vcLocalityName", DbType.String, vcLocalityName);
            // Longitude is added before latitude here, but this has no effect because parameters
            // are bound by name.
            objDB.AddInParameter(objCMD, "@loclongitude", DbType.String, loclongitude.ToString());
            objDB.AddInParameter(objCMD, "@loclatitude", DbType.String, loclatitude.ToString());
            objDB.AddInParameter(objCMD, "@vcEmployeeCode", DbType.String, vcEmployeeCode);
            objDB.ExecuteNonQuery(objCMD);
        }

        #endregion
    }
}
