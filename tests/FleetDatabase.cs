using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// Reloads the database from db/ (schema, procedures, seed) once before the tests that use it;
/// MariaDB and the SQL Server stand-in must be running (start.sh).
/// </summary>
public class FleetDatabase
{
    public FleetDatabase()
    {
        string loader = Path.Combine(RepositoryRoot, "db", "load.sh");
        using (Process process = Process.Start(new ProcessStartInfo("bash", loader) { UseShellExecute = false }))
        {
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }
        // The facades read their connection string once, when first used; reading it now keeps it
        // from tests after which Mono's System.Web or WCF have taken the configuration away.
        foreach (Type facade in typeof(BusinessFacade.ConfigurationFacade).Assembly.GetTypes())
            if (facade.Namespace == "BusinessFacade" && !facade.IsGenericTypeDefinition)
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(facade.TypeHandle);
    }

    /// <summary>One value read through the SQL Server stand-in, for what no procedure reads back.</summary>
    public static object Scalar(string sql)
    {
        // The connection string the facade read first: the configuration may be gone by now.
        using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(BusinessFacade.ConfigurationFacade.sqlConnection))
        {
            connection.Open();
            return new System.Data.SqlClient.SqlCommand(sql, connection).ExecuteScalar();
        }
    }

    /// <summary>What MariaDB prints for a query (a line a row, tab-separated), read straight from the database.</summary>
    public static string Query(string query)
    {
        ProcessStartInfo start = new ProcessStartInfo("mariadb", "-u root -N -B -e \"" + query + "\" " +
            (Environment.GetEnvironmentVariable("FLEET_DB") ?? "fleet")) { UseShellExecute = false, RedirectStandardOutput = true };
        using (Process process = Process.Start(start))
        {
            string output = process.StandardOutput.ReadToEnd().Trim();
            process.WaitForExit();
            return output;
        }
    }

    public static string RepositoryRoot
    {
        get { return Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../..")); }
    }
}

[CollectionDefinition("Database")]
public class DatabaseCollection : ICollectionFixture<FleetDatabase>
{
}
