// Stand-ins for two servers that can't be had here, serving the contracts that web/ holds
// over basicHttpBinding at the addresses Web.config's endpoints name:
// - the SLS service (ISLSService), which forwards a command to a device: this one parses the
//   "key=value;..." message, answers "success" when IP, Port, Message and DeviceID are there (an
//   error text otherwise) and stores the device's acknowledgement for that DeviceID, as the real
//   service does when the device answers;
// - the report generation service (IReportGenerationService): this one returns, as the bytes of a
//   text document, the report option, organisation, fleet, vehicle, period and extension asked for.
// Usage: mono Services.exe [--sls <url>] [--reports <url>] [--sql <SQL Server connection string>]
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.ServiceModel;
using System.Text;
using System.Threading;

public static class Program
{
    public static string ConnectionString = "Data Source=127.0.0.1,1433;Initial Catalog=fleet;User ID=fleet;Password=fleet;Encrypt=false";

    public static void Main(string[] args)
    {
        string sls = "http://127.0.0.1:8091/SLSService", reports = "http://127.0.0.1:8092/ReportGenerationService";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--sls") sls = args[i + 1];
            else if (args[i] == "--reports") reports = args[i + 1];
            else if (args[i] == "--sql") ConnectionString = args[i + 1];
        }
        ServiceHost slsHost = new ServiceHost(typeof(SLSService), new Uri(sls));
        slsHost.AddServiceEndpoint(typeof(ISLSService), new BasicHttpBinding(), "");
        slsHost.Open();
        ServiceHost reportHost = new ServiceHost(typeof(ReportGenerationService), new Uri(reports));
        reportHost.AddServiceEndpoint(typeof(IReportGenerationService), new BasicHttpBinding(), "");
        reportHost.Open();
        Console.WriteLine("SLS service at {0}, report generation service at {1}", sls, reports);
        Thread.Sleep(Timeout.Infinite);
    }
}

public class SLSService : ISLSService
{
    public StringBuilder ProcessIncomingNotification(string commandToDeviceInfo)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        foreach (string pair in (commandToDeviceInfo ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int equals = pair.IndexOf('=');
            if (equals > 0) fields[pair.Substring(0, equals)] = pair.Substring(equals + 1);
        }
        foreach (string key in new[] { "IP", "Port", "Message", "DeviceID" })
        {
            if (!fields.ContainsKey(key) || fields[key] == "")
                return new StringBuilder("Invalid message: " + key + " is missing");
        }
        using (SqlConnection connection = new SqlConnection(Program.ConnectionString))
        using (SqlCommand command = new SqlCommand("rvlf_sp_SaveDeviceReply", connection) { CommandType = CommandType.StoredProcedure })
        {
            command.Parameters.AddWithValue("@bigBoxId", fields["DeviceID"]);
            command.Parameters.AddWithValue("@vcMessageText", "ACK " + fields["Message"] + (fields.ContainsKey("Param") ? " " + fields["Param"] : ""));
            connection.Open();
            command.ExecuteNonQuery();
        }
        Console.WriteLine("{0:u} forwarded to device {1}: {2}", DateTime.UtcNow, fields["DeviceID"], commandToDeviceInfo);
        return new StringBuilder("success");
    }
}

public class ReportGenerationService : IReportGenerationService
{
    public byte[] GetReportData(int reportOption, long organizationID, long fleetID, string boxID, DateTime startDate, DateTime endDate, long userID,
        string reportParameters, string sortBy, string sortDirection, bool showSummary, bool showDetails, string extension, string showHideOptions,
        string fleetName, string vehicleDisplayName, string resourceFileName, string reportReference)
    {
        StringBuilder report = new StringBuilder();
        report.AppendLine("Report option: " + reportOption);
        report.AppendLine("Organisation: " + organizationID);
        report.AppendLine("Fleet: " + fleetID + " " + fleetName);
        report.AppendLine("Vehicle: " + boxID + " " + vehicleDisplayName);
        report.AppendLine("Period: " + startDate.ToString("yyyy-MM-dd HH:mm") + " - " + endDate.ToString("yyyy-MM-dd HH:mm"));
        report.AppendLine("Extension: " + extension);
        return Encoding.UTF8.GetBytes(report.ToString());
    }
}
