/*
 * Wraps the audit-trail stored procedures behind static methods that share one Enterprise Library
 * SqlDatabase, built once when the type initializes from a decrypted connection string. Each read
 * method builds a fresh stored-procedure command, adds any string parameters and returns every
 * result set as a DataSet. The save method sends delimited id lists and a user id in one non-query
 * call. Get_TableName and Get_AuditData take their parameter names and values straight from the
 * caller's dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace BusinessFacade
{
    public class AuditTrailFacade
    {
        /// <summary>
        /// attribute mapping to the database for data access (TableNames).
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(ConfigurationManager.AppSettings["Constring"].ToString());
        /// <summary>
        /// Static initializers run in textual order, so sqlConnection is already decrypted when
        /// this database object is created from it.
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Data.Database objDB = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(sqlConnection);
        public static System.Data.Common.DbCommand objCMD;
        public static SqlDataReader sqlReader;
        public static string NotificationXML;

        /// <summary>
        /// function to fetch the data row - tableName from the database.
        /// </summary>
        public static DataSet Get_TableName(Dictionary<string, string> htPackage)
        {
            // This local command hides the static objCMD field, so each call works on its own
            // command object.
            System.Data.Common.DbCommand objCMD = objDB.GetStoredProcCommand("AuditTA_SP_SelectAllTableNames");
            // Dictionary's enumerator implements IDictionaryEnumerator, so the cast boxes it and
            // exposes Key and Value as objects.
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (enumerator.MoveNext())
            {
                // Each key becomes the parameter name as it stands. For example,
                // {"@bigOrganizationId": "5"} sends @bigOrganizationId = '5'. An empty dictionary
                // calls the procedure with no parameters, and a null value throws
                // NullReferenceException.
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }
            // ExecuteDataSet loads every result set the procedure returns into one DataSet, in
            // order.
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet Get_AuditData(Dictionary<string, string> htPackage)
        {
            System.Data.Common.DbCommand objCMD = objDB.GetStoredProcCommand("AuditTA_sp_SelectAllAuditRecords");
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)htPackage.GetEnumerator();

            while (enumerator.MoveNext())
            {
                objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value.ToString());
            }
            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// function to fetch the data row - tableName from the database.
        /// </summary>
        public static DataSet GetAssignAuditTables(long? OrganizationId)
        {
            System.Data.Common.DbCommand objCMD = objDB.GetStoredProcCommand("AuditTA_sp_SelectAllAuditTableNames");
            return objDB.ExecuteDataSet(objCMD);
        }
        /// <summary>
        /// function to fetch the data row - tableName from the database.
        /// </summary>
        public static DataSet GetAuditTables(long? OrganizationId)
        {
            // This calls the same procedure as Get_TableName, but with no parameters.
            System.Data.Common.DbCommand objCMD = objDB.GetStoredProcCommand("AuditTA_SP_SelectAllTableNames");
            return objDB.ExecuteDataSet(objCMD);
        }
        public static DataSet GetAuditColumns(long? OrganizationId, long? TableId)
        {
            System.Data.Common.DbCommand objCMD = objDB.GetStoredProcCommand("AuditTA_SP_SelectAllColumnNames");
            // Both ids are sent as text: 42 becomes "42", and a null Nullable<long> gives an empty
            // string.
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());
            objDB.AddInParameter(objCMD, "@bigTableId", DbType.String, TableId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }
        public static DataSet GetAuditTablesAndColumns(long? OrganizationId)
        {
            System.Data.Common.DbCommand objCMD = objDB.GetStoredProcCommand("AuditTA_SP_SelectAllTablesAndColumns");
            return objDB.ExecuteDataSet(objCMD);
        }

        public static DataSet GetAuditTrailSettings(long? OrganizationId)
        {
            System.Data.Common.DbCommand objCMD = objDB.GetStoredProcCommand("AuditTA_SP_GetAuditTrailSettings");
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId.ToString());
            return objDB.ExecuteDataSet(objCMD);
        }

        public static void SaveAuditTablesandColumns(string TableIds, string InsertColumnIDs, string UpdateColumnIDs, string DeleteColumnIDs, long? UserId)
        {
            try
            {
                System.Data.Common.DbCommand objCMD = objDB.GetStoredProcCommand("AuditTA_sp_InserAuditTable");
                // A null id list throws NullReferenceException here, before anything reaches the
                // database.
                objDB.AddInParameter(objCMD, "@vcTableIDs", DbType.String, TableIds.ToString());
                objDB.AddInParameter(objCMD, "@vcInsertColumnIDs", DbType.String, InsertColumnIDs.ToString());
                objDB.AddInParameter(objCMD, "@vcUpdateColumnIDs", DbType.String, UpdateColumnIDs.ToString());
                objDB.AddInParameter(objCMD, "@vcDeleteColumnIDs", DbType.String, DeleteColumnIDs.ToString());
                // A null UserId is sent as an empty string rather than as a database null.
                objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId.ToString());
                // The affected-row count is discarded, so callers only learn of a failure through
                // an exception.
                objDB.ExecuteNonQuery(objCMD);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
