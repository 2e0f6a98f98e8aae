// Stand-in for SQL Server for this project (TDS front on MariaDB): listens for TDS and hands every call to MariaDB.
//
// Usage (build with `dotnet build stubs/SqlServer -c Release`):
//   dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll \
//       [--mysql "Server=127.0.0.1;User ID=fleet;Password=fleet;Database=fleet"] [--port 1433] [--listen 127.0.0.1] [--verbose] [--trace]
// --verbose logs every call with its parameters; --trace also dumps the TDS messages in hex.
// The same settings can come from SQLSTUB_MYSQL, SQLSTUB_PORT, SQLSTUB_LISTEN and SQLSTUB_VERBOSE=1 (arguments win).
// For the unix socket: --mysql "Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=fleet;Password=fleet;Database=fleet".
//
// Clients connect with e.g. "Data Source=127.0.0.1,1433;Initial Catalog=fleet;User ID=fleet;Password=fleet;Encrypt=false".
// Any login is accepted; the MariaDB database is the one of --mysql, whatever the login asks for.
// - RPC (CommandType.StoredProcedure): CALL of the MariaDB procedure of the same name (dbo./[ ] dropped). Sent parameters are
//   matched by name without '@' to the declared ones (looked up on every call), converted as SQL Server converts implicitly
//   ('' -> 0 or 1900-01-01, 'True' -> 1, '12' -> 12, bad text -> "Conversion failed ..." error); undeclared ones are dropped,
//   missing ones are NULL. OUT/INOUT parameters come back to OUTPUT parameters. sp_executesql runs its text on MariaDB.
// - Result sets are typed from the MariaDB column types; BIGINT expression columns (COUNT(*) ...) whose values fit come back
//   as int, as SQL Server types them. ExecuteNonQuery gets MariaDB's affected-row count of the CALL.
// - MariaDB errors come back as SQL Server errors (SIGNAL SQLSTATE '45000' as error 50000, class 16).
// - SqlBulkCopy into a MariaDB table, SqlTransaction (BEGIN/COMMIT/ROLLBACK), pooled-connection resets, attention.
// - Other SQL batches go to MariaDB with SQL Server SET options dropped and [names] quoted with backticks.
using System.Net;
using System.Net.Sockets;
using MySqlConnector;

namespace SqlServerStub;

sealed class Options
{
    public string MySql = "Server=127.0.0.1;User ID=fleet;Password=fleet;Database=fleet";
    public int Port = 1433;
    public string Listen = "127.0.0.1";
    public bool Verbose;
}

static class Program
{
    static bool verbose, trace;
    static readonly object logLock = new();

    public static void Log(string message)
    {
        lock (logLock) Console.Error.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {message}");
    }

    public static void Verbose(string message)
    {
        if (verbose) Log(message);
    }

    public static void Trace(ushort spid, string what, byte[] data)
    {
        if (trace) Log($"spid {spid}: {what} {data.Length} bytes: {Convert.ToHexString(data.AsSpan(0, Math.Min(data.Length, 4096)))}");
    }

    static int Main(string[] args)
    {
        var o = new Options();
        o.MySql = Environment.GetEnvironmentVariable("SQLSTUB_MYSQL") ?? o.MySql;
        o.Port = int.TryParse(Environment.GetEnvironmentVariable("SQLSTUB_PORT"), out var port) ? port : o.Port;
        o.Listen = Environment.GetEnvironmentVariable("SQLSTUB_LISTEN") ?? o.Listen;
        o.Verbose = Environment.GetEnvironmentVariable("SQLSTUB_VERBOSE") == "1";
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{args[i]} needs a value");
            switch (args[i])
            {
                case "--mysql": o.MySql = Next(); break;
                case "--port": o.Port = int.Parse(Next()); break;
                case "--listen": o.Listen = Next(); break;
                case "--verbose": o.Verbose = true; break;
                case "--trace": o.Verbose = trace = true; break;
                default:
                    Console.Error.WriteLine("usage: dotnet SqlServer.dll [--mysql <MySqlConnector connection string>] [--port 1433] [--listen 127.0.0.1] [--verbose] [--trace]");
                    return 2;
            }
        }
        verbose = o.Verbose;
        // What the stand-in relies on: user variables (OUT parameters), zero dates read, CHAR(36) kept as text, no timeouts.
        var cs = new MySqlConnectionStringBuilder(o.MySql)
        {
            AllowUserVariables = true, ConvertZeroDateTime = true, GuidFormat = MySqlGuidFormat.None, DefaultCommandTimeout = 0,
            CharacterSet = "utf8mb4", Pooling = true, ConnectionReset = true,
        };
        o.MySql = cs.ConnectionString;

        var listener = new TcpListener(IPAddress.Parse(o.Listen), o.Port);
        try { listener.Start(512); }
        catch (SocketException e)
        {
            Log($"cannot listen on {o.Listen}:{o.Port}: {e.Message}");
            return 1;
        }
        Log($"SQL Server stand-in listening on {o.Listen}:{o.Port}, MariaDB {cs.Server}/{cs.Database} as {cs.UserID}");
        for (int n = 0; ; n++)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            ushort spid = (ushort)(51 + n % 30000);
            new Thread(new Session(client, o, spid).Run) { IsBackground = true, Name = "tds-" + spid }.Start();
        }
    }
}
