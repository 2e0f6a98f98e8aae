/*
 * Wraps stored procedures for report categories and types, alarms, box messages, scheduled-report
 * settings and the scheduled-report log in static methods. Most methods build a command through
 * the shared Enterprise Library Database in objDB and store it in the per-thread objCMD field.
 * Each call therefore replaces the command left on that thread by the previous call. They then add
 * named parameters and run the command. Every Enterprise Library parameter is sent as
 * DbType.String, with numbers and bools converted by ToString and dates formatted in the method,
 * except the notification XML. ExecuteCommand, GetDataCommand, GetConnection and GetString form a
 * second path that uses plain SqlClient objects and opens its own connection per call instead of
 * going through objDB.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;


namespace BusinessFacade
{
    /// <summary>
    /// Static data access for report, alarm and scheduled-report procedures. The command field is
    /// per thread, so two calls running at once on different threads each use their own command.
    /// </summary>
    public class ReportsFacade
    {
        /// <summary>
        /// Read and decrypted once, when the type is first used. It must stay above objDB, because
        /// static initializers run in textual order and objDB reads this value. A missing Constring
        /// setting makes ToString throw here, which surfaces as a TypeInitializationException on
        /// every later use of the class.
        /// </summary>
        public static string sqlConnection = WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString());

        /// <summary>
        /// Each thread sees its own value, which is null until that thread first runs one of the
        /// static methods.
        /// </summary>
        [ThreadStatic]
        public static DbCommand objCMD;
        /// <summary>
        /// One Database instance shared by all threads; every Enterprise Library method in the
        /// class builds its commands through it.
        /// </summary>
        public static Database objDB = new SqlDatabase(sqlConnection);
        /// <summary>
        /// objCMD is null until a static method has assigned it, so it is only configured when
        /// assigned.
        /// </summary>
        public ReportsFacade()
        {
            if (objCMD != null)
                objCMD.CommandType = CommandType.StoredProcedure;
        }

        /// <summary>
        /// Sends both ids as decimal strings and returns the procedure's whole result. The catch
        /// only rethrows with "throw;", so errors reach the caller with their original stack trace.
        /// </summary>
        public static DataSet GetCategoryTypes(long userID,long organizationID)
        {
            DataSet ds = new DataSet();
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetReportCategoryTypes");
                objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, userID.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());

                ds = objDB.ExecuteDataSet(objCMD);
                return (ds);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// The int value is sent as its decimal string, so 3 is sent as "3". The affected-row count
        /// from ExecuteNonQuery is discarded, and errors propagate to the caller.
        /// </summary>
        public static void UpdateAlarmsByID(String AlarmID, int value)
        {

            objCMD = objDB.GetStoredProcCommand("RVLT_SP_UpdateAlarmsByID");
            objDB.AddInParameter(objCMD, "@AlarmID", DbType.String, AlarmID);
            objDB.AddInParameter(objCMD, "@value", DbType.String, value.ToString());

            objDB.ExecuteNonQuery(objCMD);

        }

        /// <summary>
        /// alarmIDs is passed through as one string without parsing here. isAccept reaches the
        /// server as "True" or "False", and one procedure handles both accepting and closing.
        /// </summary>
        public static void AcceptOrCloseAlarm(string alarmIDs, bool isAccept, string userID, DateTime transactTime, string comments)
        {

            objCMD = objDB.GetStoredProcCommand("rvlf_sp_AcceptOrCloseAlarms");
            objDB.AddInParameter(objCMD, "@vcAlarmIds", DbType.String, alarmIDs);
            objDB.AddInParameter(objCMD, "@bitIsAccept", DbType.String, isAccept.ToString());
            // This uses the culture-independent sortable date format, so the server's conversion
            // does not depend on the web server's locale settings.
            objDB.AddInParameter(objCMD, "@dtTransactionDateTime", DbType.String, transactTime.ToString("s"));
            objDB.AddInParameter(objCMD, "@bigUserId", DbType.String,userID);
            objDB.AddInParameter(objCMD, "@comments", DbType.String, comments);


            objDB.ExecuteNonQuery(objCMD);

        }
        public static DataSet GetReportType(long userID, long organizationID,bool isTalmelinAdmin,long CategoryID)
        {
            DataSet ds = new DataSet();
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetReportTypes");
                objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, userID.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
                objDB.AddInParameter(objCMD, "@bitIsNonTalmelinAdmin", DbType.String, isTalmelinAdmin.ToString());
                objDB.AddInParameter(objCMD, "@bigCategoryTypesID", DbType.String, CategoryID.ToString());
                ds = objDB.ExecuteDataSet(objCMD);
                return (ds);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Omits the category parameter that GetReportType sends; the flag is sent as "True" or
        /// "False".
        /// </summary>
        public static DataSet GetReportTypes(long userID, long organizationID, bool isTalmelinAdmin)
        {
            DataSet ds = new DataSet();
            try
            {

                objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetReportTypes");
                objDB.AddInParameter(objCMD, "@bigUserID", DbType.String, userID.ToString());
                objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
                objDB.AddInParameter(objCMD, "@bitIsNonTalmelinAdmin", DbType.String, isTalmelinAdmin.ToString());

                ds = objDB.ExecuteDataSet(objCMD);
                return (ds);
            }
            catch
            {
                throw;
            }
        }

    public static DataTable GetBoxMessages(bool? isViolations, bool? canSetSeverity, int? messageTypeId, int? protocolTypeId, long userID)
    {
      objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetBoxMessages");

      if (isViolations != null)
      {
        objDB.AddInParameter(objCMD, "@bitIsViolations", DbType.String, isViolations.ToString());
      }
      if (canSetSeverity != null)
      {
        objDB.AddInParameter(objCMD, "@bitCanSeveritySet", DbType.String, canSetSeverity.ToString());
      }
      if (messageTypeId != null)
      {
        objDB.AddInParameter(objCMD, "@tiBoxMsgInTypeId", DbType.String, messageTypeId.ToString());
      }
      if (protocolTypeId != null)
      {
        objDB.AddInParameter(objCMD, "@tiBoxProtocolTypeId", DbType.String, protocolTypeId.ToString());
      }
      objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userID.ToString());

      DataSet ds = objDB.ExecuteDataSet(objCMD);
      return ds.Tables[0];
    }

    /// <summary>
    /// Serializes notificationList to XML and sends it together with every schedule field in a
    /// single call. notificationList and VehicleId must not be null, because WriteXml and ToString
    /// are called on them. A null ReportScheduleId or EffectiveTo leaves that parameter off the
    /// command.
    /// </summary>
    public static void SaveScheduleReportsSettings(long? ReportScheduleId, long OrganizationID, long ReportTypesId, long FleetId, string VehicleId, DateTime EffectiveFrom,
        DateTime? EffectiveTo, string reportFrom, string reportTo, string generateReportOn, DateTime reportStartDate, DateTime reportEndDate, int IsSummaryVisible, int IsDetailsVisible, string ShowHideOptions,
        string ReportParameters, string SortBy, int SortDirection, int FileExtension, int Frequency, DateTime NextGenerationDateTime, int UserId, int WeekDayFrom, int WeekDayTo,
        int WeekDayOn, int DayOfMonth,DataTable notificationList,bool bitIsScheduled)
    {
      objCMD = objDB.GetStoredProcCommand("rvlf_sp_SaveScheduleReportsSettings");
      // This renames the caller's own table as a side effect. WriteXml names each row element
      // after the table, so every row is written as a Notification element.
      notificationList.TableName = "Notification";
      string xmlNotification;
      using (var sw = new System.IO.StringWriter())
      {
        notificationList.WriteXml(sw);
        xmlNotification = sw.ToString();
      }
      
      if (ReportScheduleId != null)
      {
        objDB.AddInParameter(objCMD, "@bigReportScheduleId", DbType.String, ReportScheduleId.ToString());
      }
      objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, OrganizationID.ToString());
      objDB.AddInParameter(objCMD, "@bigReportTypesId", DbType.String, ReportTypesId.ToString());
      objDB.AddInParameter(objCMD, "@bigFleetId", DbType.String, FleetId.ToString());
      objDB.AddInParameter(objCMD, "@bigVehicleId", DbType.String, VehicleId.ToString());
      // These dates use a custom pattern with the year first and a 24-hour clock.
      objDB.AddInParameter(objCMD, "@dtEffectiveFrom", DbType.String, EffectiveFrom.ToString("yyyy-MM-dd HH:mm:ss"));
      if (EffectiveTo != null)
      {
        objDB.AddInParameter(objCMD, "@dtEffectiveTo", DbType.String, EffectiveTo != null ? EffectiveTo.Value.ToString("yyyy-MM-dd HH:mm:ss") : string.Empty);
      }
      // These three values are forwarded as the caller's strings, with no date parsing or
      // formatting here.
      objDB.AddInParameter(objCMD, "@dtReportFrom", DbType.String, reportFrom);
      objDB.AddInParameter(objCMD, "@dtReportTo", DbType.String, reportTo);
      objDB.AddInParameter(objCMD, "@dtGenerateReportOn", DbType.String, generateReportOn);
      objDB.AddInParameter(objCMD, "@dtReportStartDate", DbType.String, reportStartDate.ToString("yyyy-MM-dd HH:mm:ss"));
      objDB.AddInParameter(objCMD, "@dtReportEndDate", DbType.String, reportEndDate.ToString("yyyy-MM-dd HH:mm:ss"));
      objDB.AddInParameter(objCMD, "@bitIsSummaryVisible", DbType.String, IsSummaryVisible.ToString());
      objDB.AddInParameter(objCMD, "@bitIsDetailsVisible", DbType.String, IsDetailsVisible.ToString());
      objDB.AddInParameter(objCMD, "@vcShowHideOptions", DbType.String, ShowHideOptions);
      objDB.AddInParameter(objCMD, "@vcReportParameters", DbType.String, ReportParameters);
      objDB.AddInParameter(objCMD, "@vcSortBy", DbType.String, SortBy);
      objDB.AddInParameter(objCMD, "@intSortDirection", DbType.String, SortDirection.ToString());
      objDB.AddInParameter(objCMD, "@intFileExtension", DbType.String, FileExtension.ToString());
      objDB.AddInParameter(objCMD, "@intFrequency", DbType.String, Frequency.ToString());
      // Unlike the dates above, this one uses the culture-independent sortable format.
      objDB.AddInParameter(objCMD, "@dtNextGenerationDateTime", DbType.String, NextGenerationDateTime.ToString("s"));

      // Created and modified times are taken from the clock at call time, converted to UTC and
      // formatted with the current culture's default pattern. Each parameter reads the clock
      // separately, so the two values can differ slightly. UserId is sent as both creator and
      // modifier.
      objDB.AddInParameter(objCMD, "@dtCreatedDateTime", DbType.String, DateTime.Now.ToUniversalTime().ToString());
      objDB.AddInParameter(objCMD, "@bigCreatedBy", DbType.String, UserId.ToString());
      objDB.AddInParameter(objCMD, "@ModifiedDateTime", DbType.String, DateTime.Now.ToUniversalTime().ToString());
      objDB.AddInParameter(objCMD, "@bigModifiedBy", DbType.String, UserId.ToString());

      objDB.AddInParameter(objCMD, "@tiWeekDayFrom", DbType.String, WeekDayFrom.ToString());
      objDB.AddInParameter(objCMD, "@tiWeekDayTo", DbType.String, WeekDayTo.ToString());
      objDB.AddInParameter(objCMD, "@tiWeekDayOn", DbType.String, WeekDayOn.ToString());
      objDB.AddInParameter(objCMD, "@tiDayOfMonth", DbType.String, DayOfMonth.ToString());

      // This is the only parameter not sent as a string; the serialized notification rows go as
      // XML.
      objDB.AddInParameter(objCMD, "@tblNotificationsList", DbType.Xml, xmlNotification);
      objDB.AddInParameter(objCMD, "@bitIsScheduled", DbType.String, bitIsScheduled.ToString());
      

      objDB.ExecuteNonQuery(objCMD);
    }

    /// <summary>
    /// A null reportScheduleId leaves the id off the command, while the organization and the
    /// querying user are always sent.
    /// </summary>
    public static DataSet GetScheduleReportsSettings(long? reportScheduleId, long organizationID, long userId)
    {
      DataSet ds = new DataSet();
      try
      {

        objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetScheduleReportsSettings");
        if (reportScheduleId != null)
        {
          objDB.AddInParameter(objCMD, "@bigReportScheduleId", DbType.String, reportScheduleId.ToString());
        }

        objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
        objDB.AddInParameter(objCMD, "@bigQueryingUser", DbType.String, userId.ToString());

        ds = objDB.ExecuteDataSet(objCMD);
        return (ds);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Deletes by id only; whether a row existed is not reported back, because the ExecuteNonQuery
    /// count is discarded.
    /// </summary>
    public static void DeleteScheduleReportsSettings(long ReportScheduleId)
    {
      objCMD = objDB.GetStoredProcCommand("rvlf_sp_DeleteScheduleReportsSettings");
      objDB.AddInParameter(objCMD, "@bigReportScheduleId", DbType.String, ReportScheduleId.ToString());
      objDB.ExecuteNonQuery(objCMD);
    }

    /// <summary>
    /// Only canGenerate and the id are always sent. Each null date is left out so the procedure can
    /// handle it, for example by leaving that column unchanged. Each date that is present is
    /// formatted in the culture-independent sortable format.
    /// </summary>
    public static void UpdateScheduledReportNextGeneration(long scheduledReportID, bool canGenerate, DateTime? nextGenerationDateTime, DateTime? nextStartDate, DateTime? nextEndDate, DateTime? lastGeneratedDateTime)
    {

      try
      {
        objCMD = objDB.GetStoredProcCommand("rvlf_sp_UpdateScheduledReports");
        objDB.AddInParameter(objCMD, "@bigScheduledID", DbType.String, scheduledReportID.ToString());
        if (nextStartDate != null)
        {
          objDB.AddInParameter(objCMD, "@dtNextStartDate", DbType.String, nextStartDate.Value.ToString("s"));
        }
        if (nextEndDate != null)
        {
          objDB.AddInParameter(objCMD, "@dtNextEndDate", DbType.String, nextEndDate.Value.ToString("s"));
        }
        objDB.AddInParameter(objCMD, "@bitCanGenerate", DbType.String, canGenerate.ToString());
        if (nextGenerationDateTime != null)
        {
          objDB.AddInParameter(objCMD, "@dtNextGenerationDate", DbType.String, nextGenerationDateTime.Value.ToString("s"));
        }
        if (lastGeneratedDateTime != null)
        {
          objDB.AddInParameter(objCMD, "@dtLastGeneratedDateTime", DbType.String, lastGeneratedDateTime.Value.ToString("s"));
        }
        objDB.ExecuteNonQuery(objCMD);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Unlike the methods above, null ids are not left out. Nullable ToString turns a null
    /// organizationID or reportScheduleId into an empty string, and that is what the procedure
    /// receives.
    /// </summary>
    public static DataSet GetReportSchedulingLog(long? organizationID, long? reportScheduleId, string reportRef)
    {
      DataSet ds = new DataSet();
      try
      {

        objCMD = objDB.GetStoredProcCommand("rvlf_sp_GetScheduledReportLog");
        objDB.AddInParameter(objCMD, "@bigReportScheduleID", DbType.String, reportScheduleId.ToString());
        objDB.AddInParameter(objCMD, "@uiReportRef", DbType.String, reportRef);
        objDB.AddInParameter(objCMD, "@bigOrganizationID", DbType.String, organizationID.ToString());
        ds = objDB.ExecuteDataSet(objCMD);
        return ds;
      }
      catch
      {
        throw;
      }
    }
    public static DataSet ExecuteDataset(string procName, Hashtable Param)
    {
      objCMD = objDB.GetStoredProcCommand(procName);
      IDictionaryEnumerator enumerator = Param.GetEnumerator();
      while (enumerator.MoveNext())
      {
        objDB.AddInParameter(objCMD, enumerator.Key.ToString(), DbType.String, enumerator.Value == null ? "" : enumerator.Value.ToString());
      }

      DataSet ds = objDB.ExecuteDataSet(objCMD);
      return ds;
    }

    /// <summary>
    /// The argument is run as a stored procedure name, because GetStoredProcCommand sets
    /// CommandType.StoredProcedure.
    /// </summary>
    public static DataSet ExecuteDataset(string sql)
    {
      objCMD = objDB.GetStoredProcCommand(sql);
      return objDB.ExecuteDataSet(objCMD);
    }

    /// <summary>
    /// Runs with no timeout (CommandTimeout 0) on its own new connection. If ExecuteNonQuery
    /// throws, the close and dispose calls still run. Rethrowing with "throw ex" resets the
    /// exception's stack trace.
    /// </summary>
    public static void ExecuteCommand(string sql, Hashtable param)
    {
      try
      {
        // GetDataCommand returns the command with its connection already open, which is why the
        // finally block below must close it.
        SqlCommand cmd = GetDataCommand(sql, param);
        try
        {
          cmd.CommandTimeout = 0;
          cmd.ExecuteNonQuery();
        }
        finally
        {
          cmd.Connection.Close();
          cmd.Connection.Dispose();
          cmd.Dispose();
        }

      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// Builds a stored procedure command on a freshly opened connection, which the caller owns and
    /// must close. Unlike the Enterprise Library methods, each SqlParameter takes its type from the
    /// value's runtime type instead of always being a string. Every key must be a string or the
    /// foreach cast throws, and a null or empty Hashtable adds no parameters.
    /// </summary>
    public static SqlCommand GetDataCommand(string sql, Hashtable param)
    {

      SqlCommand command;
      try
      {
        command = new SqlCommand();
        command.CommandTimeout = 0;
        command.CommandText = sql;
        command.CommandType = CommandType.StoredProcedure;
        command.Connection = GetConnection();
        if (param != null)
          if (param.Keys.Count > 0)
          {
            foreach (string strName in param.Keys)
              command.Parameters.Add(new SqlParameter(strName, param[strName]));
          }
      }
      catch (Exception ex)
      {
        throw ex;
      }
      return command;
    }

    /// <summary>
    /// Returns a new connection, already opened with the string from GetString; the caller is
    /// responsible for closing it.
    /// </summary>
    public static SqlConnection GetConnection()
    {

      try
      {
        SqlConnection con = new SqlConnection(GetString());
        if (con.State == ConnectionState.Closed && con.State == ConnectionState.Closed)
        {
          con.Open();
        }
        return con;
      }
      catch (Exception ex)
      {
        throw ex;
      }



    }
    /// <summary>
    /// Reads and decrypts the setting again on every call instead of using the cached sqlConnection
    /// field, so each GetConnection repeats the read and the decryption.
    /// </summary>
    public static string GetString()
    {
      try
      {
        string strConn = (WebConfigEnDecryption.WebConfigDecrypt(System.Configuration.ConfigurationManager.AppSettings["Constring"].ToString()));
        return (strConn);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
  }
}
