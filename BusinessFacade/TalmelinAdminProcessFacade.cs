using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using System.Globalization;
namespace BusinessFacade
{
    public class TalmelinAdminProcessFacade
    {
        /// <summary>
        /// Runs once when the type is first touched: the "Constring" setting is decrypted here, so
        /// a missing or undecryptable setting surfaces as a TypeInitializationException on the
        /// first call to any member.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
        /// <summary>
        /// One Database instance serves every method; each method builds its own command from it
        /// rather than keeping state between calls.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// Shared by all methods: every method assigns a fresh stored procedure command here before
        /// adding parameters, so a command is never carried over from a previous call.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        [ThreadStatic]
        public static SqlDataReader sqlReader;

        public TalmelinAdminProcessFacade()
        {
            if (objCMD != null)
                objCMD.CommandType = CommandType.StoredProcedure;
        }

        #region "Load Countries"
        /// <summary>
        /// To get all the countires in country master.
        /// </summary>
        /// <returns>Returns the dataset</returns>
        public static DataSet LoadCountries()
        {
            // Replaced by the result of the procedure call below; the initial empty DataSet is
            // never returned.
            DataSet dsLoadCountries = new DataSet();
            // Lists all countries; the procedure takes no parameters.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetCountries");
            dsLoadCountries = objDB.ExecuteDataSet(objCMD);
            return dsLoadCountries;
        }
        #endregion

        #region "Save Organization"
        /// <summary>
        /// Saves organization info
        /// </summary>
        /// <param name="organizationID">Specifies unique ID for organization</param>
        /// <param name="organizationName">Specifies organization name</param>
        /// <param name="organizationDisplayName">Specifies organization display name</param>
        /// <param name="organizationCode">Specifies organization code</param>
        /// <param name="VATNumber">Specifies VAT number of organization</param>
        /// <param name="address">Specifies organization address</param>
        /// <param name="cityName">Specifies city</param>
        /// <param name="stateName">Specifies state</param>
        /// <param name="countryID">Specifies country</param>
        /// <param name="phoneNo">Specifies phone</param>
        /// <param name="mobileNo">Specifies mobile number</param>
        /// <param name="websiteURL">Specifies website URL</param>
        /// <param name="organizationEmailID">Specifies organization email ID</param>
        /// <param name="description">Specifies organization description</param>
        /// <param name="logoName">Specifies logo name</param>
        /// <param name="mapGroupId">Specifies map group ID</param>
        /// <param name="contactPerson">Specifies primary contact name</param>
        /// <param name="designation">Specifies designation in organization</param>
        /// <param name="contactEmailID">Specifies primary contact email for organization</param>
        /// <param name="contactPhoneno">Specifies primary contact phone number for organization</param>
        /// <param name="processedBy">Specifies the user ID of the logged in user</param>
        /// <param name="processedOn">Specifies the date and time on which the organization was processed/created</param>
        /// <param name="totalNoOfEmails">Specifies the total allowed emails</param>
        /// <param name="totalNoOfSMS">Specifies total allowed SMS</param>
        /// <param name="totalNoOfFleets">Specifies total allowed fleets</param>
        /// <param name="totalNoOfVehicles">Specifies total allowed vehicles</param>
        /// <param name="totalNoOfUsers">Specifies total allowed users</param>
        /// <param name="totalNoOfPWDChar">Specifies total allowed characters for password</param>
        /// <param name="totalNoOfLockIP">Specifies allowed tries for the same IP before the system locking this IP for login or not</param>
        /// <param name="totalNoOfIPLockDuration">Specifies the IP lock duration in minutes</param>
        /// <param name="totalNoOfLockUsers">Specifies number of tries a user has to logged in before the user gets locked</param>
        /// <param name="enforcesPassword">Specifies wherther to enforce password or not</param>
        /// <param name="changeOnFirstLogin">Specifies whether to change the password on first login</param>
        /// <param name="adminPassword">Specifies organization login password</param>
        /// <param name="IPTries">Specifies allowed tries for the same IP before the system locking this IP for login or not </param>
        /// <param name="LockUserTries">Specifies number of tries a user has to logged in before the user gets locked</param>
        /// <param name="vcPartnerIds">Indicates the partner Ids</param>
        /// <param name="distance">Specifies the maximum distance in miles that can be calculated for route mapping</param>
        /// <param name="mapProvider">Specifies the map provider</param>
        /// <param name="vcLogoOptionIds">Specifies the logo option Ids</param>
        /// <param name="contactPerson2">Specifies the name of the contactperson2</param>
        /// <param name="contactPerson3">Specifies the name of the contactperson3</param>
        /// <param name="contactPerson4">Specifies the name of the contactperson4</param>
        /// <param name="contactPerson5">Specifies the name of the contactperson5</param>
        /// <param name="contactPerson6">Specifies the name of the contactperson6</param>
        /// <param name="contactEmailID2">Specifies the email id of the contactperson2</param>
        /// <param name="contactEmailID3">Specifies the email id of the contactperson3</param>
        /// <param name="contactEmailID4">Specifies the email id of the contactperson4</param>
        /// <param name="contactEmailID5">Specifies the email id of the contactperson5</param>
        /// <param name="contactEmailID6">Specifies the email id of the contactperson6</param>
        /// <param name="currId">Specifies the currency used for organization</param>
        /// <param name="OrgLang">Specifies the language used for organization</param>
        /// <param name="SMSQryCount">Specifies the maximum number of SMS query retries allowed for getting response </param>
        /// <param name="LangSettings">Specifies the XML format for checkbox values of localisation settings</param>
        /// <param name="NoOfLandmarks">Specifies the number of landmarks valid for organisation</param>
        /// <param name="NoOfGeozones">Specifies the number of geozones valid for organisation</param>
        /// <param name="NoOfUserGroups">Specifies the number of usergroups valid for organisation</param>
        public static void SaveOrganization(Nullable<Int64> organizationID, string organizationName, string organizationDisplayName, string organizationCode, string VATNumber, string address, string cityName, string stateName, long countryID, string phoneNo, string mobileNo, string websiteURL, string organizationEmailID, string description, string logoName, int mapGroupId, string contactPerson, string designation, string contactEmailID, string contactPhoneno, long processedBy, DateTime processedOn, Nullable<int> totalNoOfEmails, Nullable<int> totalNoOfSMS, Nullable<int> totalNoOfFleets, Nullable<int> totalNoOfVehicles, Nullable<int> totalNoOfUsers, Nullable<int> totalNoOfPWDChar, int totalNoOfLockIP, Nullable<int> totalNoOfIPLockDuration, int totalNoOfLockUsers, int enforcesPassword, int changeOnFirstLogin, string adminPassword, Nullable<int> IPTries, Nullable<int> LockUserTries, string vcPartnerIds, Nullable<int> distance, Nullable<int> mapProvider, string vcLogoOptionIds, string contactPerson2, string contactPerson3, string contactPerson4, string contactPerson5, string contactPerson6, string contactEmailID2, string contactEmailID3, string contactEmailID4, string contactEmailID5, string contactEmailID6, int currId, string OrgLang, int SMSQryCount, string LangSettings, Nullable<int> NoOfLandmarks, Nullable<int> NoOfGeozones, Nullable<int> NoOfUserGroups)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveOrganization");
                // The ID parameter is left out rather than sent empty when no ID is given, so the
                // procedure's own default for @bigOrganizationID applies.
                if (organizationID.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
                }
                objDB.AddInParameter(objCMD, "@vcOrganizationName", DbType.String, organizationName);
                objDB.AddInParameter(objCMD, "@vcOrganizationDisplayName", DbType.String, organizationDisplayName);
                objDB.AddInParameter(objCMD, "@vcOrganizationCode", DbType.String, organizationCode);
                objDB.AddInParameter(objCMD, "@vcVATNumber", DbType.String, VATNumber);
                objDB.AddInParameter(objCMD, "@vcAddress", DbType.String, address);
                objDB.AddInParameter(objCMD, "@vcCityName", DbType.String, cityName);
                objDB.AddInParameter(objCMD, "@vcStateName", DbType.String, stateName);
                objDB.AddInParameter(objCMD, "@bigCountryID", DbType.String, countryID.ToString());
                objDB.AddInParameter(objCMD, "@vcPhoneNo", DbType.String, phoneNo);
                objDB.AddInParameter(objCMD, "@vcMobileNo", DbType.String, mobileNo);
                objDB.AddInParameter(objCMD, "@vcWebsiteURL", DbType.String, websiteURL);
                objDB.AddInParameter(objCMD, "@vcOrganizationEmailID", DbType.String, organizationEmailID);
                objDB.AddInParameter(objCMD, "@vcDescription", DbType.String, description);
                objDB.AddInParameter(objCMD, "@vcLogoName", DbType.String, logoName);
                objDB.AddInParameter(objCMD, "@intMapGroupId", DbType.String, mapGroupId.ToString());
                objDB.AddInParameter(objCMD, "@vcContactPerson", DbType.String, contactPerson);
                objDB.AddInParameter(objCMD, "@vcDesignation", DbType.String, designation);
                objDB.AddInParameter(objCMD, "@vcContactEmailID", DbType.String, contactEmailID);
                objDB.AddInParameter(objCMD, "@vcContactPhoneno", DbType.String, contactPhoneno);
                objDB.AddInParameter(objCMD, "@bigProcessedBy", DbType.String, processedBy.ToString());
                // Formatted in the invariant sortable pattern, so the text the procedure receives
                // does not depend on the server's regional settings.
                objDB.AddInParameter(objCMD, "@dtProcessedOn", DbType.String, processedOn.ToString("s", CultureInfo.InvariantCulture));
                // Unlike organizationID, the nullable limits below are always added; a null value
                // is still sent through ToString() instead of being omitted.
                objDB.AddInParameter(objCMD, "@intTotalNoOfEmails", DbType.String, totalNoOfEmails.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfSMS", DbType.String, totalNoOfSMS.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfFleets", DbType.String, totalNoOfFleets.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfVehicles", DbType.String, totalNoOfVehicles.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfUsers", DbType.String, totalNoOfUsers.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfPWDChar", DbType.String, totalNoOfPWDChar.ToString());
                // The integer passed here goes to a parameter named as a bit; values other than 0
                // and 1 rely on how the procedure converts them.
                objDB.AddInParameter(objCMD, "@bitLockIP", DbType.String, totalNoOfLockIP.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfIPLockDuration", DbType.String, totalNoOfIPLockDuration.ToString());
                objDB.AddInParameter(objCMD, "@bitLockUsers", DbType.String, totalNoOfLockUsers.ToString());
                objDB.AddInParameter(objCMD, "@bitEnforcesPassword", DbType.String, enforcesPassword.ToString());
                objDB.AddInParameter(objCMD, "@bitChangeOnFirstLogin", DbType.String, changeOnFirstLogin.ToString());
                objDB.AddInParameter(objCMD, "@vcAdminPassword", DbType.String, adminPassword);
                objDB.AddInParameter(objCMD, "@intIPTries", DbType.String, IPTries.ToString());
                objDB.AddInParameter(objCMD, "@intLockUserTries", DbType.String, LockUserTries.ToString());
                objDB.AddInParameter(objCMD, "@vcPartnerIds", DbType.String, vcPartnerIds);
                objDB.AddInParameter(objCMD, "@intDistance", DbType.String, distance.ToString());
                objDB.AddInParameter(objCMD, "@intMapProvider", DbType.String, mapProvider.ToString());
                objDB.AddInParameter(objCMD, "@vcLogoOptionIds", DbType.String, vcLogoOptionIds);
                objDB.AddInParameter(objCMD, "@vcContactPerson2", DbType.String, contactPerson2);
                objDB.AddInParameter(objCMD, "@vcContactPerson3", DbType.String, contactPerson3);
                objDB.AddInParameter(objCMD, "@vcContactPerson4", DbType.String, contactPerson4);
                objDB.AddInParameter(objCMD, "@vcContactPerson5", DbType.String, contactPerson5);
                objDB.AddInParameter(objCMD, "@vcContactPerson6", DbType.String, contactPerson6);
                objDB.AddInParameter(objCMD, "@vcContactEmailID2", DbType.String, contactEmailID2);
                objDB.AddInParameter(objCMD, "@vcContactEmailID3", DbType.String, contactEmailID3);
                objDB.AddInParameter(objCMD, "@vcContactEmailID4", DbType.String, contactEmailID4);
                objDB.AddInParameter(objCMD, "@vcContactEmailID5", DbType.String, contactEmailID5);
                objDB.AddInParameter(objCMD, "@vcContactEmailID6", DbType.String, contactEmailID6);
                objDB.AddInParameter(objCMD, "@intCurrId", DbType.String, currId.ToString());
                objDB.AddInParameter(objCMD, "@vcOrgLang", DbType.String, OrgLang);
                objDB.AddInParameter(objCMD, "@intSmsQryCount", DbType.String, SMSQryCount.ToString());
                objDB.AddInParameter(objCMD, "@vcLangSettings", DbType.String, LangSettings);
                objDB.AddInParameter(objCMD, "@intNoOfLandmarks", DbType.String, NoOfLandmarks.ToString());
                objDB.AddInParameter(objCMD, "@intNoOfGeozones", DbType.String, NoOfGeozones.ToString());
                objDB.AddInParameter(objCMD, "@intNoOfUserGroups", DbType.String, NoOfUserGroups.ToString());
                // Runs without reading any result, so nothing the procedure returns reaches the
                // caller.
                objDB.ExecuteNonQuery(objCMD);
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region "Save Organization BulkDevice"
        /// <summary>
        /// Saves organization info
        /// </summary>
        /// <param name="organizationID">Specifies unique ID for organization</param>
        /// <param name="organizationName">Specifies organization name</param>
        /// <param name="organizationDisplayName">Specifies organization display name</param>
        /// <param name="organizationCode">Specifies organization code</param>
        /// <param name="VATNumber">Specifies VAT number of organization</param>
        /// <param name="address">Specifies organization address</param>
        /// <param name="cityName">Specifies city</param>
        /// <param name="stateName">Specifies state</param>
        /// <param name="countryID">Specifies country</param>
        /// <param name="phoneNo">Specifies phone</param>
        /// <param name="mobileNo">Specifies mobile number</param>
        /// <param name="websiteURL">Specifies website URL</param>
        /// <param name="organizationEmailID">Specifies organization email ID</param>
        /// <param name="description">Specifies organization description</param>
        /// <param name="logoName">Specifies logo name</param>
        /// <param name="mapGroupId">Specifies map group ID</param>
        /// <param name="contactPerson">Specifies primary contact name</param>
        /// <param name="designation">Specifies designation in organization</param>
        /// <param name="contactEmailID">Specifies primary contact email for organization</param>
        /// <param name="contactPhoneno">Specifies primary contact phone number for organization</param>
        /// <param name="processedBy">Specifies the user ID of the logged in user</param>
        /// <param name="processedOn">Specifies the date and time on which the organization was processed/created</param>
        /// <param name="totalNoOfEmails">Specifies the total allowed emails</param>
        /// <param name="totalNoOfSMS">Specifies total allowed SMS</param>
        /// <param name="totalNoOfFleets">Specifies total allowed fleets</param>
        /// <param name="totalNoOfVehicles">Specifies total allowed vehicles</param>
        /// <param name="totalNoOfUsers">Specifies total allowed users</param>
        /// <param name="totalNoOfPWDChar">Specifies total allowed characters for password</param>
        /// <param name="totalNoOfLockIP">Specifies allowed tries for the same IP before the system locking this IP for login or not</param>
        /// <param name="totalNoOfIPLockDuration">Specifies the IP lock duration in minutes</param>
        /// <param name="totalNoOfLockUsers">Specifies number of tries a user has to logged in before the user gets locked</param>
        /// <param name="enforcesPassword">Specifies wherther to enforce password or not</param>
        /// <param name="changeOnFirstLogin">Specifies whether to change the password on first login</param>
        /// <param name="adminPassword">Specifies organization login password</param>
        /// <param name="IPTries">Specifies allowed tries for the same IP before the system locking this IP for login or not </param>
        /// <param name="LockUserTries">Specifies number of tries a user has to logged in before the user gets locked</param>
        /// <param name="vcPartnerIds">Indicates the partner Ids</param>
        /// <param name="distance">Specifies the maximum distance in miles that can be calculated for route mapping</param>
        /// <param name="mapProvider">Specifies the map provider</param>
        /// <param name="vcLogoOptionIds">Specifies the logo option Ids</param>
        /// <param name="contactPerson2">Specifies the name of the contactperson2</param>
        /// <param name="contactPerson3">Specifies the name of the contactperson3</param>
        /// <param name="contactPerson4">Specifies the name of the contactperson4</param>
        /// <param name="contactPerson5">Specifies the name of the contactperson5</param>
        /// <param name="contactPerson6">Specifies the name of the contactperson6</param>
        /// <param name="contactEmailID2">Specifies the email id of the contactperson2</param>
        /// <param name="contactEmailID3">Specifies the email id of the contactperson3</param>
        /// <param name="contactEmailID4">Specifies the email id of the contactperson4</param>
        /// <param name="contactEmailID5">Specifies the email id of the contactperson5</param>
        /// <param name="contactEmailID6">Specifies the email id of the contactperson6</param>
        /// <param name="currId">Specifies the currency used for organization</param>
        /// <param name="OrgLang">Specifies the language used for organization</param>
        /// <param name="SMSQryCount">Specifies the maximum number of SMS query retries allowed for getting response </param>
        /// <param name="LangSettings">Specifies the XML format for checkbox values of localisation settings</param>
        /// <param name="NoOfLandmarks">Specifies the number of landmarks valid for organisation</param>
        /// <param name="NoOfGeozones">Specifies the number of geozones valid for organisation</param>
        /// <param name="NoOfUserGroups">Specifies the number of usergroups valid for organisation</param>
        /// <param name="AppEnable">Specifies whether the application is enabled</param>
        /// <param name="AppExpiryMonth">Specifies the application expiry in months</param>
        /// <param name="AppReminder">Specifies the application reminder</param>
        /// <param name="AppInsDate">Specifies the date when application was installed</param>
        /// <returns></returns>
        public static DataTable SaveOrganizationWithBulkDevice(Nullable<Int64> organizationID, string organizationName, string
        organizationDisplayName, string organizationCode, string VATNumber, string address, string cityName, string
        stateName, long countryID, string phoneNo, string mobileNo, string websiteURL, string organizationEmailID,string
        description, string logoName, int mapGroupId, string contactPerson, string designation, string contactEmailID,
        string contactPhoneno, long processedBy, DateTime processedOn, Nullable<int> totalNoOfEmails, Nullable<int>
        totalNoOfSMS, Nullable<int> totalNoOfFleets, Nullable<int> totalNoOfVehicles, Nullable<int> totalNoOfUsers, Nullable<int>
        totalNoOfPWDChar, int totalNoOfLockIP, Nullable<int> totalNoOfIPLockDuration, int totalNoOfLockUsers, int
        enforcesPassword, int changeOnFirstLogin, string adminPassword,Nullable<int>IPTries,Nullable<int> LockUserTries,
           string vcPartnerIds, Nullable<int> distance, Nullable<int> mapProvider, string vcLogoOptionIds, string
           contactPerson2, string contactPerson3, string contactPerson4, string contactPerson5, string contactPerson6, string
           contactEmailID2, string contactEmailID3, string contactEmailID4, string contactEmailID5, string contactEmailID6, int
           currId, string OrgLang, int SMSQryCount, string LangSettings, Nullable<int> NoOfLandmarks, Nullable<int> NoOfGeozones, Nullable<int> NoOfUserGroups, Nullable<int> AppEnable, Nullable<int> AppExpiryMonth, Nullable<int> AppReminder,string AppInsDate)
        {
            // Replaced by the first result table on success; if an exception is thrown, this empty
            // table is never returned.
            DataTable _dtSaveOrganization = new DataTable();

            try
            {
                // Calls the same procedure as SaveOrganization but adds the App parameters and
                // reads a result set back.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveOrganization");
                // As in SaveOrganization, a missing ID leaves @bigOrganizationID to the
                // procedure's default.
                if (organizationID.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
                }
                objDB.AddInParameter(objCMD, "@vcOrganizationName", DbType.String, organizationName);
                objDB.AddInParameter(objCMD, "@vcOrganizationDisplayName", DbType.String, organizationDisplayName);
                objDB.AddInParameter(objCMD, "@vcOrganizationCode", DbType.String, organizationCode);
                objDB.AddInParameter(objCMD, "@vcVATNumber", DbType.String, VATNumber);
                objDB.AddInParameter(objCMD, "@vcAddress", DbType.String, address);
                objDB.AddInParameter(objCMD, "@vcCityName", DbType.String, cityName);
                objDB.AddInParameter(objCMD, "@vcStateName", DbType.String, stateName);
                objDB.AddInParameter(objCMD, "@bigCountryID", DbType.String, countryID.ToString());
                objDB.AddInParameter(objCMD, "@vcPhoneNo", DbType.String, phoneNo);
                objDB.AddInParameter(objCMD, "@vcMobileNo", DbType.String, mobileNo);
                objDB.AddInParameter(objCMD, "@vcWebsiteURL", DbType.String, websiteURL);
                objDB.AddInParameter(objCMD, "@vcOrganizationEmailID", DbType.String, organizationEmailID);
                objDB.AddInParameter(objCMD, "@vcDescription", DbType.String, description);
                objDB.AddInParameter(objCMD, "@vcLogoName", DbType.String, logoName);
                objDB.AddInParameter(objCMD, "@intMapGroupId", DbType.String, mapGroupId.ToString());
                objDB.AddInParameter(objCMD, "@vcContactPerson", DbType.String, contactPerson);
                objDB.AddInParameter(objCMD, "@vcDesignation", DbType.String, designation);
                objDB.AddInParameter(objCMD, "@vcContactEmailID", DbType.String, contactEmailID);
                objDB.AddInParameter(objCMD, "@vcContactPhoneno", DbType.String, contactPhoneno);
                objDB.AddInParameter(objCMD, "@bigProcessedBy", DbType.String, processedBy.ToString());
                // Formatted with the current thread culture.
                objDB.AddInParameter(objCMD, "@dtProcessedOn", DbType.String, processedOn.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfEmails", DbType.String, totalNoOfEmails.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfSMS", DbType.String, totalNoOfSMS.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfFleets", DbType.String, totalNoOfFleets.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfVehicles", DbType.String, totalNoOfVehicles.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfUsers", DbType.String, totalNoOfUsers.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfPWDChar", DbType.String, totalNoOfPWDChar.ToString());
                objDB.AddInParameter(objCMD, "@bitLockIP", DbType.String, totalNoOfLockIP.ToString());
                objDB.AddInParameter(objCMD, "@intTotalNoOfIPLockDuration", DbType.String, totalNoOfIPLockDuration.ToString());
                objDB.AddInParameter(objCMD, "@bitLockUsers", DbType.String, totalNoOfLockUsers.ToString());
                objDB.AddInParameter(objCMD, "@bitEnforcesPassword", DbType.String, enforcesPassword.ToString());
                objDB.AddInParameter(objCMD, "@bitChangeOnFirstLogin", DbType.String, changeOnFirstLogin.ToString());
                objDB.AddInParameter(objCMD, "@vcAdminPassword", DbType.String, adminPassword);
                objDB.AddInParameter(objCMD, "@intIPTries", DbType.String, IPTries.ToString());
                objDB.AddInParameter(objCMD, "@intLockUserTries", DbType.String, LockUserTries.ToString());
                objDB.AddInParameter(objCMD, "@vcPartnerIds", DbType.String, vcPartnerIds);
                objDB.AddInParameter(objCMD, "@intDistance", DbType.String, distance.ToString());
                objDB.AddInParameter(objCMD, "@intMapProvider", DbType.String, mapProvider.ToString());
                objDB.AddInParameter(objCMD, "@vcLogoOptionIds", DbType.String, vcLogoOptionIds);
                objDB.AddInParameter(objCMD, "@vcContactPerson2", DbType.String, contactPerson2);
                objDB.AddInParameter(objCMD, "@vcContactPerson3", DbType.String, contactPerson3);
                objDB.AddInParameter(objCMD, "@vcContactPerson4", DbType.String, contactPerson4);
                objDB.AddInParameter(objCMD, "@vcContactPerson5", DbType.String, contactPerson5);
                objDB.AddInParameter(objCMD, "@vcContactPerson6", DbType.String, contactPerson6);
                objDB.AddInParameter(objCMD, "@vcContactEmailID2", DbType.String, contactEmailID2);
                objDB.AddInParameter(objCMD, "@vcContactEmailID3", DbType.String, contactEmailID3);
                objDB.AddInParameter(objCMD, "@vcContactEmailID4", DbType.String, contactEmailID4);
                objDB.AddInParameter(objCMD, "@vcContactEmailID5", DbType.String, contactEmailID5);
                objDB.AddInParameter(objCMD, "@vcContactEmailID6", DbType.String, contactEmailID6);
                objDB.AddInParameter(objCMD, "@intCurrId", DbType.String, currId.ToString());
                objDB.AddInParameter(objCMD, "@vcOrgLang", DbType.String, OrgLang);
                objDB.AddInParameter(objCMD, "@intSmsQryCount", DbType.String, SMSQryCount.ToString());
                objDB.AddInParameter(objCMD, "@intNoOfLandmarks", DbType.String, NoOfLandmarks.ToString());
                objDB.AddInParameter(objCMD, "@intNoOfGeozones", DbType.String, NoOfGeozones.ToString());
                objDB.AddInParameter(objCMD, "@intNoOfUserGroups", DbType.String, NoOfUserGroups.ToString());
                objDB.AddInParameter(objCMD, "@vcLangSettings", DbType.String, LangSettings);
                objDB.AddInParameter(objCMD, "@bitAppEnable", DbType.String, AppEnable.ToString());
                objDB.AddInParameter(objCMD, "@intAppExpiryMonth", DbType.String, AppExpiryMonth.ToString());
                objDB.AddInParameter(objCMD, "@intAppReminder", DbType.String, AppReminder.ToString());
                // A null install date is passed as null rather than converted; a non-null value is
                // passed as given, with no date parsing here.
                objDB.AddInParameter(objCMD, "@dtAppInsDate", DbType.String,AppInsDate == null ? null : AppInsDate.ToString());
                // The procedure must return at least one result set; Tables[0] throws
                // IndexOutOfRangeException when there is none.
                DataSet _dsSaveOrg = objDB.ExecuteDataSet(objCMD);
                _dtSaveOrganization = _dsSaveOrg.Tables[0];
            }
            catch
            {
                throw;
            }
            return _dtSaveOrganization;
        }
        #endregion
          #region"GetVehicleStatistics"
        /// <summary>
        /// Returns the vehicle statistics for one organization as a DataSet straight from
        /// rvlf_sp_GetVehicleStatistics.
        /// </summary>
        public static DataSet GetVehicleStatistics(Nullable<Int64> bigOrganizationID)
        {
            DataSet dsOrganization = new DataSet();
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicleStatistics");
            // The parameter is always added, even when no organization ID is given; the procedure
            // then receives the text form of the null value.
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationID.ToString());
            dsOrganization = objDB.ExecuteDataSet(objCMD);
            return dsOrganization;
        }

        #endregion
        #region"Get Logo"
        /// <summary>
        /// Returns the logo options for one organization as a DataSet; the method keeps the stored
        /// procedure's name.
        /// </summary>
        public static DataSet rvlf_sp_GetLogoOption(Nullable<Int64> bigOrganizationID)
        {
            DataSet dsOrganization = new DataSet();
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetLogoOption");
            // Always added, including when the ID is null, as in GetVehicleStatistics.
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationID.ToString());
            dsOrganization = objDB.ExecuteDataSet(objCMD);
            return dsOrganization;
        }
        #endregion
        #region "GetOrganizations"
        /// <summary>
        /// Gets organizations matching the given criteria
        /// </summary>
        /// <param name="organizationID">Specifies unique ID for organization</param>
        /// <param name="organizationName">Specifies organization name</param>
        /// <param name="organizationDisplayName">Specifies organization display name</param>
        /// <param name="organizationCode">Specifies organization code</param>
        /// <param name="VATNumber">Specifies VAT number of organization</param>
        /// <param name="address">Specifies organization address</param>
        /// <param name="cityName">Specifies city</param>
        /// <param name="stateName">Specifies state</param>
        /// <param name="countryID">Specifies country</param>
        /// <param name="phoneNo">Specifies phone</param>
        /// <param name="mobileNo">Specifies mobile number</param>
        /// <param name="websiteURL">Specifies website URL</param>
        /// <param name="organizationEmailID">Specifies organization email ID</param>
        /// <param name="description">Specifies organization description</param>
        /// <param name="logoName">Specifies logo name</param>
        /// <param name="mapGroupId">Specifies map group ID</param>
        /// <param name="contactPerson">Specifies primary contact name</param>
        /// <param name="designation">Specifies designation in organization</param>
        /// <param name="contactEmailID">Specifies primary contact email for organization</param>
        /// <param name="contactPhoneno">Specifies primary contact phone number for organization</param>
        /// <param name="expiresOn">Specifies the expiry date of the organization</param>
        /// <param name="bigQueryingUser">Specifies the user ID of the logged in user</param>
        /// <returns></returns>
        public static DataSet GetOrganizations(Nullable<Int64> organizationID, string organizationName, string organizationDisplayName, string organizationCode, string VATNumber, string address, string cityName, string stateName, Nullable<Int64> countryID, string phoneNo, string mobileNo, string websiteURL, string organizationEmailID, string description, string logoName, Nullable<short> mapGroupId, string contactPerson, string designation, string contactEmailID, string contactPhoneno, Nullable<DateTime> expiresOn, int bigQueryingUser)
        {
            DataSet dsOrganization = new DataSet();
            try
            {
                // Every search value is sent as text; which values act as filters is decided by
                // rvlf_sp_GetOrganizationNew.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationNew");
                // The ID, country, map group and expiry date are each added only when they have a
                // value, so the procedure's defaults apply for the missing ones.
                if (organizationID.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
                }
                objDB.AddInParameter(objCMD, "@vcOrganizationName", DbType.String, organizationName);
                objDB.AddInParameter(objCMD, "@vcOrganizationCode", DbType.String, organizationCode);
                objDB.AddInParameter(objCMD, "@vcOrganizationDisplayName", DbType.String, organizationDisplayName);
                objDB.AddInParameter(objCMD, "@vcVATNumber", DbType.String, VATNumber);
                objDB.AddInParameter(objCMD, "@vcAddress", DbType.String, address);
                objDB.AddInParameter(objCMD, "@vcCityName", DbType.String, cityName);
                objDB.AddInParameter(objCMD, "@vcStateName", DbType.String, stateName);
                if (countryID.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@bigCountryID", DbType.String, countryID.ToString());
                }
                objDB.AddInParameter(objCMD, "@vcPhoneNo", DbType.String, phoneNo);
                objDB.AddInParameter(objCMD, "@vcMobileNo", DbType.String, mobileNo);
                objDB.AddInParameter(objCMD, "@vcWebsiteURL", DbType.String, websiteURL);
                objDB.AddInParameter(objCMD, "@vcOrganizationEmailID", DbType.String, organizationEmailID);
                objDB.AddInParameter(objCMD, "@vcDescription", DbType.String, description);
                objDB.AddInParameter(objCMD, "@vcLogoName", DbType.String, logoName);
                if (mapGroupId.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@siMapGroupId", DbType.String, mapGroupId.ToString());
                }
                objDB.AddInParameter(objCMD, "@vcContactPerson", DbType.String, contactPerson);
                objDB.AddInParameter(objCMD, "@vcDesignation", DbType.String, designation);
                objDB.AddInParameter(objCMD, "@vcContactEmailID", DbType.String, contactEmailID);
                objDB.AddInParameter(objCMD, "@vcContactPhoneno", DbType.String, contactPhoneno);
                if (expiresOn.HasValue)
                {
                    // Formatted with the current thread culture before it is sent.
                    objDB.AddInParameter(objCMD, "@dtExpiresOn", DbType.String, expiresOn.ToString());
                }
                // Always sent, so the procedure can scope the result to the querying user.
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigQueryingUser.ToString());
                dsOrganization = objDB.ExecuteDataSet(objCMD);
                return dsOrganization;
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region "CheckDuplicates"
        /// <summary>
        /// Checks duplicates based on organizationcode, organizationname and displayname
        /// </summary>
        /// <param name="organizationId">Specifies unique ID for organization</param>
        /// <param name="orgCode">Specifies organization code</param>
        /// <param name="orgName">Specifies organization name</param>
        /// <param name="displayName">Specifies organization display name</param>
        /// <param name="VATNumber">Specifies VAT number of organization</param>
        /// <returns>Returns a boolean indicating whether the account already exists</returns>
        public static Boolean CheckDuplicates(Nullable<Int64> organizationId, string orgCode, string orgName, string displayName, string VATNumber)
        {
            // Starts as true, so an empty result or a missing row reports the organization as
            // existing; only an explicit "0" clears it.
            Boolean _isExists = true;
            try
            {
                // Sends the organization ID only when there is one, together with the display
                // name, code, VAT number and name.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckOganizationInfo");
                if (organizationId.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());
                }
                objDB.AddInParameter(objCMD, "@vcOrganizationDisplayName", DbType.String, displayName);
                objDB.AddInParameter(objCMD, "@vcOrganizationCode", DbType.String, orgCode);
                objDB.AddInParameter(objCMD, "@vcVATNumber", DbType.String, VATNumber);
                objDB.AddInParameter(objCMD, "@vcOrganizationName", DbType.String, orgName);
                // Unwraps the Enterprise Library reader to reach the underlying SqlDataReader; the
                // cast relies on objDB being a SqlDatabase.
                sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
                // With no rows, the result stays true.
                if (sqlReader.HasRows)
                {
                    sqlReader.Read();
                    // Compared as text, so only a value that prints as exactly "0" counts as no
                    // duplicate; any other value, including 1 or 2, keeps the result true.
                    if (sqlReader["Result"].ToString().Equals("0"))
                    {
                        _isExists = false;
                    }
                }
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (sqlReader != null) sqlReader.Close();
            }
            return _isExists;
        }
        #endregion

        #region "GetPartnerDetails"
        /// <summary>
        /// To get partners info. bitType '0' indicates partner name; bitType '1' indicates partner Address
        /// </summary>
        /// <param name="bigPartnerId">Specifies unique id for partner</param>
        /// <param name="bitType">Indicates the data required</param>
        /// <returns>Returns a dataset with the partners info</returns>
        public static DataSet GetPartnerDetails(Nullable<Int64> bigPartnerId , bool bitType)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetPartnerDetails");
            // Always added; a null partner ID is still sent as the text form of the null value.
            objDB.AddInParameter(objCMD, "@bigPartnerId", DbType.String, bigPartnerId.ToString());
            // bool.ToString() yields "True" or "False", and the procedure receives that text for
            // its bit parameter.
            objDB.AddInParameter(objCMD, "@bitType", DbType.String, bitType.ToString());
            // The DataSet is returned directly without a try block, so exceptions reach the caller
            // unchanged.
            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion

        #region "CheckVehicleCount"
        /// <summary>
        /// Check vehicle count according to organization id
        /// </summary>
        /// <param name="organizationId">Specifies ord id</param>
        /// <param name="totalNoOfVehicles">specifies the total no of vehicle</param>
        /// <returns></returns>
        public static Boolean CheckVehicleCount(Nullable<Int64> organizationId, int totalNoOfVehicles)
        {
            // Starts as true, so the quota is treated as exceeded unless the procedure explicitly
            // answers "0".
            Boolean _isExceeds = true;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckVehicleCount");
                // Without an organization ID the procedure is not called at all and the method
                // returns true.
                if (organizationId.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationId.ToString());
                    // Sent as text together with the ID; the comparison against the organization's
                    // limit is made by the procedure.
                    objDB.AddInParameter(objCMD, "@intVehicleCount", DbType.String, totalNoOfVehicles.ToString());
                    sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
                    if (sqlReader.HasRows)
                    {
                        sqlReader.Read();
                        // Compared as text, as in CheckDuplicates: only "0" means the vehicle
                        // count is within the limit.
                        if (sqlReader["Result"].ToString().Equals("0"))
                        {
                            _isExceeds = false;
                        }
                    }
                }

            }
            catch
            {
                throw;
            }
            finally
            {
                if (sqlReader != null) sqlReader.Close();
            }
            return _isExceeds;
        }
        #endregion
    }
}
