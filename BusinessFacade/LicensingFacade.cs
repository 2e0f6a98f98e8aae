/*
 * Wraps the licensing stored procedures for packages, modules, operations, organization rights and
 * header menu data. Each method replaces the static objCMD with a new stored-procedure command
 * from the shared Database, adds parameters (mostly converted to strings), and either returns the
 * procedure's result sets as a DataSet or runs a non-query. CheckDuplicatePackage reads its single
 * value through sqlReader instead. Unlike LandmarkFacade, objCMD and sqlReader here are plain
 * statics that every thread sees.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data;
using System.Data.Common;
using System.Configuration;
using System.Data.SqlClient;
namespace BusinessFacade
{
    /// <summary>
    /// Purpose : Business Logic Layer for Licensing Object for performing various operations and interact with the Data Access Layer
    /// </summary>
    public class LicensingFacade
    {
        #region Fields
        /// <summary>
        /// Built once, on first use of the type, from the same "Constring" setting as
        /// LandmarkFacade; a missing setting makes the type initializer throw.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// Holds the command built most recently by any method on any thread; each method replaces
        /// it before adding parameters.
        /// </summary>
        public static DbCommand objCMD;
        /// <summary>
        /// Assigned only by CheckDuplicatePackage.
        /// </summary>
        public static SqlDataReader sqlReader;
        #endregion
        #region constructor
        /// <summary>
        /// Sets the command type on whichever command a static method built last; the static
        /// methods never rely on this, since GetStoredProcCommand already sets it.
        /// </summary>
        public LicensingFacade()
        {
            objCMD.CommandType = System.Data.CommandType.StoredProcedure;
        }
        #endregion
        /// <summary>
        /// Get Modules Operations
        /// </summary>
        /// <param name="ModuleId"></param>
        /// <param name="packageID"></param>
        /// <returns></returns>
        public static DataSet GetModulesOperations(long? ModuleId, long? packageID)
        {
            // Each filter is added only when it has a value, so passing nulls leaves those
            // parameters to the procedure's defaults. The values go in as boxed longs marked
            // DbType.String.
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetModulesOperations");
                if (ModuleId.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@bigModuleId", DbType.String, ModuleId);
                }
                if (packageID.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@bigPackageId", DbType.String, packageID);
                }

                return objDB.ExecuteDataSet(objCMD);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Saves the Package details based on the package id
        /// </summary>
        /// <param name="packageId"></param>
        /// <param name="PackageName"></param>
        /// <param name="PackageDesc"></param>
        /// <param name="ModuleIDs"></param>
        /// <param name="OperationIDs"></param>
        /// <param name="CreatedBy"></param>
        /// <param name="CreatedDateTime"></param>
        public static void SavePackages(long? packageId, string PackageName, string PackageDesc, string ModuleIDs, string OperationIDs, long CreatedBy, DateTime CreatedDateTime)
        {
            // A null packageId omits @bigPackageId entirely. ModuleIDs and OperationIDs each go as
            // a single string, in a format shared by the caller and the procedure. CreatedDateTime
            // is formatted with the current culture.
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_SavePackage");
                if (packageId.HasValue)
                {
                    objDB.AddInParameter(objCMD, "@bigPackageId", DbType.String, packageId.ToString());
                }
                objDB.AddInParameter(objCMD, "@vcPackageName", DbType.String, PackageName);
                objDB.AddInParameter(objCMD, "@vcPackageDesc", DbType.String, PackageDesc);
                objDB.AddInParameter(objCMD, "@vcModuleIDs", DbType.String, ModuleIDs);
                objDB.AddInParameter(objCMD, "@vcOperationIDs", DbType.String, OperationIDs);
                objDB.AddInParameter(objCMD, "@bigCreatedBy", DbType.String, CreatedBy.ToString());
                objDB.AddInParameter(objCMD, "@dtCreatedDateTime", DbType.String, CreatedDateTime.ToString());
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Get the Package details based on package name
        /// </summary>
        /// <param name="PackageName"></param>
        /// <returns></returns>
        public static DataSet GetPackageDetails(string PackageName)
        {
            try
            {
                // Looks packages up by name only; the DataSet holds every result set the procedure
                // returns.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetPackageDetails");
                objDB.AddInParameter(objCMD, "@vcPackageName", DbType.String, PackageName);
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// View the package details based on the PackageID
        /// </summary>
        /// <param name="bigPackageID"></param>
        /// <returns></returns>
        public static DataSet ViewPackageDetails(long? bigPackageID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_ViewPackageDetails");
                // A null bigPackageID becomes "" through Nullable.ToString and is still sent.
                objDB.AddInParameter(objCMD, "@bigPackageID", DbType.String, bigPackageID.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Checks for the duplicate package name
        /// </summary>
        /// <param name="packageID"></param>
        /// <param name="packageName"></param>
        /// <returns></returns>
        public static bool CheckDuplicatePackage(long? packageID, string packageName)
        {
            // Returns true unless the first column of the first row is "0", e.g. "0" gives false,
            // while "1" or no rows gives true. A null packageID omits @bigPackageID.
            bool blnResult = true;

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_CheckDuplicatePackageName");

            if (packageID.HasValue)
            {
                objDB.AddInParameter(objCMD, "@bigPackageID", DbType.String, packageID.ToString());
            }
            objDB.AddInParameter(objCMD, "@vcPackageName", DbType.String, packageName);

            sqlReader = (SqlDataReader)((DataReaderWrapper)objDB.ExecuteReader(objCMD)).InnerReader;
            if (sqlReader.HasRows)
            {
                sqlReader.Read();
                if (sqlReader[0].ToString().Equals("0"))
                {
                    blnResult = false;
                }
            }
            return blnResult;
        }
        /// <summary>
        /// To delete a particular package based on the PackageId
        /// </summary>
        /// <param name="PackageId"></param>
        /// <returns></returns>
        public static DataSet DeletePackage(long PackageId)
        {
            try
            {
                // The delete procedure's output comes back as a DataSet rather than a row count.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeletePackage");
                objDB.AddInParameter(objCMD, "@bigPackageId", DbType.String, PackageId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// To get the Modules based on the Organization
        /// </summary>
        /// <param name="bigModuleId"></param>
        /// <param name="bigOrganizationId"></param>
        /// <returns></returns>
        public static DataSet GetOrganizationRights(long? bigModuleId, long? bigOrganizationId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationRights");
                // Both IDs are always sent; a null one becomes an empty string.
                objDB.AddInParameter(objCMD, "@bigModuleId", DbType.String, bigModuleId.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, bigOrganizationId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The admin flag goes as bool.ToString, i.e. "True" or "False", which SQL Server converts
        /// when it assigns the value to a bit parameter.
        /// </summary>
        public static DataSet GetHeaderMenuDetails(long organizationID, long userGroupID, bool isTalmelinAdmin)
        {
            DataSet menuDataSet = new DataSet(); ;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationModules");
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
                objDB.AddInParameter(objCMD, "@bigUserGroupID", DbType.String, userGroupID.ToString());
                objDB.AddInParameter(objCMD, "@bitIsTalmelinAdmin", DbType.String, isTalmelinAdmin.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same parameters as GetHeaderMenuDetails, but calls a different procedure.
        /// </summary>
        public static DataSet GetHeaderMenuDetails_test(long organizationID, long userGroupID, bool isTalmelinAdmin)
        {
            DataSet menuDataSet = new DataSet(); ;
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationModules_test");
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
                objDB.AddInParameter(objCMD, "@bigUserGroupID", DbType.String, userGroupID.ToString());
                objDB.AddInParameter(objCMD, "@bitIsTalmelinAdmin", DbType.String, isTalmelinAdmin.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }

        public static DataSet GetOrganizationSolution(long? organizationID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationSolution");
                // A null organizationID is sent as an empty string.
                objDB.AddInParameter(objCMD, "@bigOrgId", DbType.String, organizationID.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Get Data for Header Menue for APP_BASE application.
        /// </summary>
        public static DataSet GetHeaderMenuDetails(long? userGroupID)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrganizationModules");
                objDB.AddInParameter(objCMD, "@bigUserGroupID", DbType.String, userGroupID.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Get the packages based on the User Id
        /// </summary>
        /// <param name="bigUserId"></param>
        /// <returns></returns>
        public static DataSet GetPackageDetails(long bigUserId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetPackageAssignments");
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, bigUserId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
