/*
 * Wraps routing stored procedures for organization data, employee search, route-plan distances,
 * route ETAs and assigned routes. Every method builds its command through the shared objDB and
 * keeps it in the per-thread objCMD. It then adds string parameters and returns the procedure's
 * DataSet or its first table. Nullable ids here are converted with ToString, so a null reaches the
 * procedure as an empty string rather than being left off the command.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace BusinessFacade
{
  /// <summary>
  /// Static data access for routing procedures. It has its own static command field, held per
  /// thread, so concurrent callers do not share a command.
  /// </summary>
  public class RoutingFacade
  {
    /// <summary>
    /// Decrypted once at type initialization; it must stay above objDB, which reads it.
    /// </summary>
    public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());

    [ThreadStatic]
    public static DbCommand objCMD;
    public static Database objDB = new SqlDatabase(sqlConnection);

    /// <summary>
    /// objCMD is null until a static method has assigned it, so it is only configured when
    /// assigned.
    /// </summary>
    public RoutingFacade()
    {
      if (objCMD != null)
        objCMD.CommandType = CommandType.StoredProcedure;
    }

    public static DataSet GetOrgData(long OrganizationID)
    {
      try
      {
        objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrgnizationalData");
        objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationID.ToString());
        return objDB.ExecuteDataSet(objCMD);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// employeeIDs is passed through unparsed. Only the first result table is returned, and
    /// Tables[0] throws if the procedure returns no result set.
    /// </summary>
    public static DataTable GetDistanceForRoutePlan(long landmarkID, string employeeIDs)
    {
      try
      {
        objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetDistanceForRP");
        objDB.AddInParameter(objCMD, "@bigLandMarkId", DbType.String, landmarkID.ToString());
        objDB.AddInParameter(objCMD, "@vcEmpIDs", DbType.String, employeeIDs);
        DataSet ds = objDB.ExecuteDataSet(objCMD);
        return ds.Tables[0];
      }
      catch
      {
        throw;
      }
    }

    public static DataTable GetUsers(string employeeName, long? organizationID, long? divisionID, long? departmentID, long? shiftID)
    {
      try
      {

        objCMD = objDB.GetStoredProcCommand("rvlf_sp_SearchEmployee");
        objDB.AddInParameter(objCMD, "@vcEmployeeName", DbType.String, employeeName);
        objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
        objDB.AddInParameter(objCMD, "@bigDivisionID", DbType.String, divisionID.ToString());
        objDB.AddInParameter(objCMD, "@bigDepartmentID", DbType.String, departmentID.ToString());
        objDB.AddInParameter(objCMD, "@bigShiftID", DbType.String, shiftID.ToString());

        DataSet ds = objDB.ExecuteDataSet(objCMD);
        return ds.Tables[0];
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Picked when the argument is a long? variable; a null branch id is sent as an empty string.
    /// </summary>
    public static DataSet GetOrgData(long? bigBranchId)
    {
      try
      {
        objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetOrgnizationalData");
        objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
        return objDB.ExecuteDataSet(objCMD);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Uses the same search procedure as GetUsers but filters by branch and returns the whole
    /// DataSet. employeeName.ToString() throws if employeeName is null, whereas GetUsers accepts a
    /// null name.
    /// </summary>
    public static DataSet GetZoneDetails(string employeeName, long? bigBranchId, long? divisionID, long? departmentID, long? shiftID)
    {
      try
      {
        objCMD = objDB.GetStoredProcCommand("rvlf_sp_SearchEmployee");
        objDB.AddInParameter(objCMD, "@vcEmployeeName", DbType.String,employeeName.ToString());
        objDB.AddInParameter(objCMD, "@bigBranchId", DbType.String, bigBranchId.ToString());
        objDB.AddInParameter(objCMD, "@bigDivisionID", DbType.String, divisionID.ToString());
        objDB.AddInParameter(objCMD, "@bigDepartmentID", DbType.String, departmentID.ToString());
        objDB.AddInParameter(objCMD, "@bigShiftID", DbType.String, shiftID.ToString());

        return objDB.ExecuteDataSet(objCMD);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Both ids are forwarded as the caller's strings with no conversion.
    /// </summary>
    public static DataSet GetRouteETA(string FleetID, string UserID)
    {
      objCMD = objDB.GetStoredProcCommand("RVLT_SP_GetRouteETA_Opt");
      objDB.AddInParameter(objCMD, "@FleetId", DbType.String, FleetID);

      objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, UserID);
      return objDB.ExecuteDataSet(objCMD);
    }

    /// <summary>
    /// Each entry becomes a string parameter named by its key. A null value makes Value.ToString()
    /// throw, unlike ReportsFacade.ExecuteDataset, which sends an empty string.
    /// </summary>
    public static DataSet GetRoutesAssigned2(Hashtable htPackage)
    {
      objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetassignedVehiclesRoute");
      IDictionaryEnumerator enum1 = htPackage.GetEnumerator();

      while (enum1.MoveNext())
      {
        objDB.AddInParameter(objCMD, enum1.Key.ToString(), DbType.String, enum1.Value.ToString());

      }

      return objDB.ExecuteDataSet(objCMD);
      
    }

  }
}
