using System.Collections.Generic;
using System.Data;
using System.Web;

namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        private const string CookiePassPhrase = "FleetTracking.Cookie";
        private const string QueryStringPassPhrase = "FleetTracking.QueryString";

        /// <summary>
        /// Encrypts a value kept in a cookie, such as the page name of the "CheckExport" cookie.
        /// </summary>
        public static string EncryptString(string plainText)
        {
            return WebConfigEnDecryption.Encrypt(plainText, CookiePassPhrase);
        }

        /// <summary>
        /// Reads back a cookie value written by EncryptString.
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            return WebConfigEnDecryption.Decrypt(cipherText, CookiePassPhrase);
        }
    
        /// <summary>
        /// Encrypts a query string for a page that reads it with DecryptAES ("Fleet=...&FleetID=..."),
        /// URL-encoded so that it can follow the '?' of the link.
        /// </summary>
        public static string EncryptAES(string plainText)
        {
            return HttpUtility.UrlEncode(WebConfigEnDecryption.Encrypt(plainText, QueryStringPassPhrase));
        }

        /// <summary>
        /// Reads back a query string that a page encrypted for another ("Fleet=...&FleetID=...").
        /// </summary>
        public static string DecryptAES(string cipherText)
        {
            return WebConfigEnDecryption.Decrypt(HttpUtility.UrlDecode(cipherText), QueryStringPassPhrase);
        }

        /// <summary>
        /// A vehicle's details (box id, type, report interval) by the keys VehicleID,
        /// OrganizationID and bigFleetId; VehicleID "0" stands for several vehicles of the fleet.
        /// </summary>
        public static DataSet GetVehicleInfo(Dictionary<string, string> vehicleCondition)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicleInfo");
            objDB.AddInParameter(objCMD, "@VehicleID", DbType.String, vehicleCondition["VehicleID"]);
            objDB.AddInParameter(objCMD, "@OrganizationID", DbType.String, vehicleCondition["OrganizationID"]);
            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, vehicleCondition["bigFleetId"]);
            return objDB.ExecuteDataSet(objCMD);
        }

        /// <summary>
        /// The users of an organisation (all when userId is 0), filtered by the values given.
        /// </summary>
        public static DataSet GetUserDetails(long userId, long organizationId, bool? isActive, long? userGroupId, long? fleetId,
            string userName, string searchText, int? queryingUserId = null)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUserDetails");
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, userId.ToString());
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
            objDB.AddInParameter(objCMD, "@bitIsActive", DbType.Boolean, isActive);
            objDB.AddInParameter(objCMD, "@bigUserGroupId", DbType.String, userGroupId == null ? null : userGroupId.ToString());
            objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, fleetId == null ? null : fleetId.ToString());
            objDB.AddInParameter(objCMD, "@vcUserName", DbType.String, userName);
            objDB.AddInParameter(objCMD, "@vcSearchText", DbType.String, searchText);
            objDB.AddInParameter(objCMD, "@intQueryingUserId", DbType.String, queryingUserId == null ? null : queryingUserId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
    }
}
