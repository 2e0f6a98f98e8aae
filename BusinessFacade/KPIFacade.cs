/*
 * Runs the KPI stored procedures on SQL Server and returns their result sets: filter lists,
 * indicator details, saves, dashboard lists and layouts, and vehicle and user lookups. Every
 * static method first replaces the current thread's command with a new stored-procedure command
 * from the shared Database, adds its parameters, then runs it. SaveKPIPosition runs without
 * reading results, and all the others return a DataSet. Most ids and nullable values are turned
 * into strings for the procedures to convert, while SaveKPI sends typed values. No call order is
 * needed between methods, since none reads a command left by another.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
namespace BusinessFacade
{
    public class KPIFacade
    {
        /// <summary>
        /// This uses the same decrypted connection setting as InventoryMgmtFacade. The class keeps
        /// its own static Database field and a per-thread command field.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());
        /// <summary>
        /// This is created once, when the type initialises, and shared by all threads; only the
        /// per-call command differs. If the setting is missing or decryption throws, the type
        /// initialiser fails and every later use of KPIFacade throws TypeInitializationException.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// Each thread sees its own slot, starting as null, so a method on one thread cannot
        /// overwrite the command being built on another.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        public static SqlDataReader sqlReader;
        /// <summary>
        /// Only SaveKPIPosition writes this. After a call it holds the XML last sent from that
        /// thread, or null when no table was given.
        /// </summary>
        [ThreadStatic]
        public static string KPIPositionXML;

        /// <summary>
        /// An instance only touches the current thread's command. Every static method replaces the
        /// field before use, and GetStoredProcCommand already yields a stored-procedure command, so
        /// this setting does not carry into later calls.
        /// </summary>
        public KPIFacade()
		{
            if (objCMD != null)
                objCMD.CommandType = CommandType.StoredProcedure;
        }

        #region GetKPIFilters
        public static DataSet GetKPIFilters(long? organizationId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLF_SP_GETKPIFILTERS");
                // A null organizationId gives an empty string from ToString, so the procedure
                // receives "" rather than a database NULL.
                objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, organizationId.ToString());
                return objDB.ExecuteDataSet(objCMD);
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" keeps the exception object and type but restarts its
                // stack trace at this line, so callers see this method as the origin. The other
                // try blocks in this class follow the same pattern.
                throw ex;
            }
        }
        #endregion

        #region Get KPI
        public static DataSet GetKPI(long? organizationId, int userId, bool isTalmelinAdmin, Nullable<int> ReferenceId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLF_SP_GETKPIDETAILS");
                objDB.AddInParameter(objCMD, "@BIGORGANIZATIONID", DbType.String, organizationId.ToString());
                // userId is a non-nullable int, so it always arrives as digits: 42 becomes "42".
                // Only the nullable ids can become empty strings.
                objDB.AddInParameter(objCMD, "@BIGQUERYINGUSER", DbType.String, userId.ToString());
                // Only this flag is passed as a typed Boolean. The ids are passed as strings and
                // converted by the procedure.
                objDB.AddInParameter(objCMD, "@nIsAdmin", DbType.Boolean, isTalmelinAdmin);
                // A null ReferenceId is sent as an empty string, just as a null organization id
                // is.
                objDB.AddInParameter(objCMD, "@ReferenceId", DbType.String, ReferenceId.ToString());
                return objDB.ExecuteDataSet(objCMD);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region GetKpiUserFIlters
        public static DataSet GetKPIUserFilters(long assignmentId, long? organizationId, int userId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("RVLF_SP_GETKPIUSERSETTINGS_FILTERS");
                // assignmentId is non-nullable and is always sent as digits, while a null
                // organizationId still becomes an empty string on the next line.
                objDB.AddInParameter(objCMD, "@nASSIGNMENTID", DbType.String, assignmentId.ToString());
                objDB.AddInParameter(objCMD, "@BIGORGANIZATIONID", DbType.String, organizationId.ToString());
                objDB.AddInParameter(objCMD, "@nUSERID", DbType.String, userId.ToString());
                return objDB.ExecuteDataSet(objCMD);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion        

        #region Save KPI
        public static DataSet SaveKPI(int kpiId, string custTitle, string custDesc, string colorCode, int fleetId, string boxIds, int dispTypeId, string CostKPIsValue, short TemperatureType, int refFrequency, int duration, int minRange, int maxRange, bool isUserGroup, string userIds, string filterIds, int userId, int orgId, int operation, int assignmentId, bool isReversed, int ESPType, int Curenergytype)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveUpdateDelete_KPI_Test");

            // Operations 1 and 2 send the full set of indicator fields. Any other value, such as
            // 3, sends only "@nOperation" and the assignment id, and the procedure must supply
            // defaults for the rest.
            if (operation == 1 || operation == 2)
            {
                objDB.AddInParameter(objCMD, "@nKpiId", DbType.Int32, kpiId);

                objDB.AddInParameter(objCMD, "@vCustTitle", DbType.String, custTitle);

                objDB.AddInParameter(objCMD, "@vCustDesc", DbType.String, custDesc);

                objDB.AddInParameter(objCMD, "@vTitleColor", DbType.String, colorCode);

                objDB.AddInParameter(objCMD, "@bfleetId", DbType.Int32, fleetId);

                objDB.AddInParameter(objCMD, "@cBoxIds", DbType.String, boxIds);

                objDB.AddInParameter(objCMD, "@tDispTypeId", DbType.Int32, dispTypeId);

                objDB.AddInParameter(objCMD, "@dcCostKPIsValue", DbType.String, CostKPIsValue);

                // TemperatureType is declared short and is sent as Int16, while every other
                // numeric field here goes as Int32.
                objDB.AddInParameter(objCMD, "@tnTemperatureType", DbType.Int16, TemperatureType);

                objDB.AddInParameter(objCMD, "@nRefFrequency", DbType.Int32, refFrequency);

                objDB.AddInParameter(objCMD, "@nDuration", DbType.Int32, duration);

                objDB.AddInParameter(objCMD, "@nMinRange", DbType.Int32, minRange);

                objDB.AddInParameter(objCMD, "@nMaxRange", DbType.Int32, maxRange);

                objDB.AddInParameter(objCMD, "@isBitUserGroup", DbType.Boolean, isUserGroup);

                // userIds and filterIds are each passed as one string. The method neither splits
                // nor checks them, so their format is whatever the procedure parses.
                objDB.AddInParameter(objCMD, "@cUserIds", DbType.String, userIds);

                objDB.AddInParameter(objCMD, "@cFilterIDs", DbType.String, filterIds);

                objDB.AddInParameter(objCMD, "@nUserId", DbType.Int32, userId);

                objDB.AddInParameter(objCMD, "@nOrganizationId", DbType.Int32, orgId);

                objDB.AddInParameter(objCMD, "@isReversed", DbType.Boolean, isReversed);

                objDB.AddInParameter(objCMD, "@Esptype", DbType.Int32, ESPType);

                objDB.AddInParameter(objCMD, "@Curenergytype", DbType.Int32, Curenergytype);
            }

            objDB.AddInParameter(objCMD, "@nOperation", DbType.Int32, operation);

            // The assignment id is only sent when operation is greater than 1. For operation 1 it
            // is omitted, since no assignment exists yet.
            if (operation > 1)
            {
                objDB.AddInParameter(objCMD, "@nAssignmentId", DbType.Int32, assignmentId);
            }
            return objDB.ExecuteDataSet(objCMD);
        }
        #endregion

        #region Responsive KPI Dashboard
        public static DataSet GetKPIList(string UserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_KPIDbd_GetKPIList");
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId);
            DataSet ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        public static DataSet LoadDefaultKPIs(string UserId, string OrganizationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_KPIDbd_LoadDefaultKPIs_Responsive_Test");
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId);
            DataSet ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        public static DataSet GenerateSelectedKPIs(List<string> KPIIDs, string UserId, string OrganizationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_KPIDbd_GenerateSelectedKPIs_Responsive");
            // This overload sends the ids comma-separated, as the string overload below does.
            objDB.AddInParameter(objCMD, "@nvAssignmentIDs", DbType.String, string.Join(",", KPIIDs));
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId);
            DataSet ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        /// <summary>
        /// The caller must already have joined the ids. The string is sent as given, so "12,15"
        /// here makes the same call as the list overload with "12" and "15".
        /// </summary>
        public static DataSet GenerateSelectedKPIs(string KPIIDs, string UserId, string OrganizationId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_KPIDbd_GenerateSelectedKPIs_Responsive");
            objDB.AddInParameter(objCMD, "@nvAssignmentIDs", DbType.String, KPIIDs);
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId);
            DataSet ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        public static DataSet ExportSelectedKPIs(string KPIIDs, string UserId, string OrganizationId)
        {
            // This takes the same three parameters as GenerateSelectedKPIs but calls a separate
            // export procedure. The methods share no code, so a new parameter has to be added to
            // each.
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_KPIDbd_KPIExport_Test");
            objDB.AddInParameter(objCMD, "@nvAssignmentIDs", DbType.String, KPIIDs);
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId);
            objDB.AddInParameter(objCMD, "@bigOrganizationId", DbType.String, OrganizationId);
            DataSet ds = objDB.ExecuteDataSet(objCMD);
            return ds;
        }

        public static void SaveKPIPosition(DataTable dtSaveKPIPositions, string UserId)
        {
            objCMD = objDB.GetStoredProcCommand("rvlf_sp_KPIDbdSaveKPIPosition");
            // KPIPositionXML is per thread and cleared first, so when the table is null, null is
            // sent.
            KPIPositionXML = null;
            // The rename inside this block also changes the caller's table, since the same
            // DataTable object is used. If the table belongs to a DataSet that already holds a
            // table of that name, the rename throws DuplicateNameException. A table with no rows
            // still produces an XML document, unlike Get_SetItemDetails, which skips empty tables.
            if (dtSaveKPIPositions != null)
            {
                // The row element name "rvlfKPIGridPosition" comes from the table name, so the
                // procedure's XML reader depends on this exact name.
                dtSaveKPIPositions.TableName = "rvlfKPIGridPosition";
                using (StringWriter writer = new StringWriter())
                {
                    dtSaveKPIPositions.WriteXml(writer);
                    KPIPositionXML = writer.ToString();
                }
            }

            objDB.AddInParameter(objCMD, "@tblKPIPositionXML", DbType.Xml, KPIPositionXML);
            // UserId is sent as given, in the same parameter name the dashboard list and generate
            // calls use.
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String, UserId);
            // This is run without reading results, and any rows the procedure returns are
            // discarded.
            objDB.ExecuteNonQuery(objCMD);
        }
        #endregion

        #region Load KPI Vehicles
        /// <summary>
        /// All four values are passed through as strings with no checks or conversion, so any
        /// parsing of ids happens in the procedure.
        /// </summary>
        public static DataSet LoadKPI_Vehicles(string FleetID, string UserID, string KPIId, string vehTypeId)
        {
            try
            {
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetVehicles_KPI1");
                // The parameter is named "@bigFleedID" and has to match the procedure's declared
                // name exactly, spelling included, or the call fails.
                objDB.AddInParameter(objCMD, "@bigFleedID", DbType.String, FleetID);
                objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);
                objDB.AddInParameter(objCMD, "@KPIID", DbType.String, KPIId);
                objDB.AddInParameter(objCMD, "@VehicleTypeId", DbType.String, vehTypeId);
                return objDB.ExecuteDataSet(objCMD);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Get_Userdetails_KPI
        public static DataSet Get_Userdetails_KPI(string FleetID, string OrganizationId)
        {
            try
            {
                // This takes a fleet and an organization as strings and returns the procedure's
                // users, using the same rethrow as the other try blocks.
                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetUsers_KPI");
                objDB.AddInParameter(objCMD, "@FleetId", DbType.String, FleetID);
                objDB.AddInParameter(objCMD, "@BigOrganizationId", DbType.String, OrganizationId);
                return objDB.ExecuteDataSet(objCMD);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
