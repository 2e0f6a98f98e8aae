// Stand-in for SQL Server for this project (TDS front on MariaDB): the MariaDB side, with SQL Server's implicit conversions.
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Numerics;
using System.Text;
using MySqlConnector;

namespace SqlServerStub;

/// <summary>An error to send back as an ERROR token (number, class 16, state 1, message).</summary>
sealed class SqlError(int number, string message) : Exception(message)
{
    public int Number = number;
}

sealed class RpcParam
{
    public string Name;
    public byte Status;
    public TdsType Type;
    public object Value;
    public bool IsOutput => (Status & 0x01) != 0;
    public string Key => Name.TrimStart('@');
}

sealed class CallResult
{
    public List<ResultSet> Sets = [];
    public long Affected = -1;
    public SqlError Error;
    public List<(RpcParam Param, object Value)> Outputs = [];
}

/// <summary>One MariaDB session per TDS connection.</summary>
sealed class Maria(string connectionString) : IDisposable
{
    readonly MySqlConnection db = new(connectionString);

    MySqlConnection Db
    {
        get
        {
            if (db.State != ConnectionState.Open) { db.Close(); db.Open(); }
            return db;
        }
    }

    public string Database => Db.Database;
    public void Open() => _ = Db;
    /// <summary>Closing hands the session back to MySqlConnector's pool, which resets it when it is opened again.</summary>
    public void Reset() => db.Close();
    public void Dispose() => db.Dispose();
    public static string Quote(string name) => "`" + name.Replace("`", "``") + "`";

    MySqlCommand Command(string sql, params object[] args)
    {
        var cmd = new MySqlCommand(sql, Db);
        for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
        return cmd;
    }

    public void Execute(string sql)
    {
        using var cmd = Command(sql);
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// MariaDB errors keep MariaDB's own error number, so a duplicate key arrives as 1062 rather
    /// than SQL Server's 2627 or 2601.
    /// </summary>
    public static SqlError ToSqlError(Exception e) => e switch
    {
        SqlError s => s,
        MySqlException m => new SqlError(m.SqlState == "45000" ? 50000 : m.Number > 0 ? m.Number : 50000, m.Message),
        _ => new SqlError(50000, e.Message),
    };

    sealed record ProcParam(string Name, string Mode, string DataType, string ColumnType, int Scale);

    /// <summary>CALLs the procedure with the sent parameters matched by name to its declared ones.</summary>
    public CallResult CallProc(string name, List<RpcParam> sent)
    {
        var result = new CallResult();
        try
        {
            // Read the declaration on every call, so that reloaded procedures are seen at once.
            string real = null;
            var decl = new List<ProcParam>();
            using (var cmd = Command(
                "SELECT ROUTINE_NAME FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = @p0 AND ROUTINE_NAME = @p1 AND ROUTINE_TYPE = 'PROCEDURE';" +
                "SELECT PARAMETER_NAME, PARAMETER_MODE, DATA_TYPE, DTD_IDENTIFIER, NUMERIC_SCALE FROM information_schema.PARAMETERS " +
                "WHERE SPECIFIC_SCHEMA = @p0 AND SPECIFIC_NAME = @p1 AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION",
                Db.Database, name))
            using (var rd = cmd.ExecuteReader())
            {
                if (rd.Read()) real = rd.GetString(0);
                rd.NextResult();
                while (rd.Read())
                    decl.Add(new(rd.GetString(0), rd.GetString(1), rd.GetString(2).ToLowerInvariant(), rd.GetString(3).ToLowerInvariant(),
                        rd.IsDBNull(4) ? 0 : Convert.ToInt32(rd.GetValue(4))));
            }
            if (real == null) throw new SqlError(2812, $"Could not find stored procedure '{name}'.");

            var args = new List<object>();
            var list = new List<string>();
            var sets = new List<string>();
            var outs = new List<(RpcParam Param, string Var)>();
            for (int i = 0; i < decl.Count; i++)
            {
                var d = decl[i];
                // Sent parameters that the procedure does not declare are dropped, and declared
                // ones that were not sent become NULL. SQL Server instead rejects a parameter the
                // procedure does not have, and raises error 201 for a missing one that has no
                // default.
                var p = sent.Find(s => string.Equals(s.Key, d.Name, StringComparison.OrdinalIgnoreCase))
                    ?? (i < sent.Count && sent[i].Key == "" ? sent[i] : null);
                object v = p == null ? null : Values.ToDeclared(p.Value, d.DataType, d.ColumnType, d.Scale, p.Type.SqlName);
                args.Add(v);
                if (d.Mode == "IN") { list.Add("@p" + i); continue; }
                string var = "@_tds_out" + i;
                list.Add(var);
                sets.Add($"{var} = {(d.Mode == "INOUT" ? "@p" + i : "NULL")}");
                if (p != null && p.IsOutput) outs.Add((p, var));
            }
            if (sets.Count > 0)
                using (var set = Command("SET " + string.Join(", ", sets), args.ToArray())) set.ExecuteNonQuery();
            using (var call = Command($"CALL {Quote(real)}({string.Join(", ", list)})", args.ToArray()))
                ReadAll(call, result);
            if (outs.Count > 0)
            {
                using var sel = Command("SELECT " + string.Join(", ", outs.Select(o => o.Var)));
                using var rd = sel.ExecuteReader();
                rd.Read();
                for (int i = 0; i < outs.Count; i++) result.Outputs.Add((outs[i].Param, rd.IsDBNull(i) ? null : rd.GetValue(i)));
            }
            // OUTPUT parameters that the procedure does not have as OUT/INOUT come back as they were sent.
            foreach (var p in sent.Where(p => p.IsOutput && !outs.Any(o => o.Param == p))) result.Outputs.Add((p, p.Value));
        }
        catch (Exception e) when (e is SqlError or MySqlException or InvalidOperationException or FormatException or InvalidCastException or OverflowException)
        {
            result.Error = ToSqlError(e);
        }
        return result;
    }

    /// <summary>Runs SQL text (a batch, or the statement of sp_executesql) with named parameters.</summary>
    public CallResult ExecText(string sql, IEnumerable<RpcParam> ps)
    {
        var result = new CallResult();
        try
        {
            using var cmd = Command(sql);
            foreach (var p in ps) cmd.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
            ReadAll(cmd, result);
        }
        catch (Exception e) when (e is MySqlException or InvalidOperationException or FormatException or InvalidCastException or OverflowException)
        {
            result.Error = ToSqlError(e);
        }
        return result;
    }

    static void ReadAll(MySqlCommand cmd, CallResult result)
    {
        using var rd = cmd.ExecuteReader();
        do
        {
            if (rd.FieldCount > 0) result.Sets.Add(ReadSet(rd));
        } while (rd.NextResult());
        result.Affected = rd.RecordsAffected;
    }

    static ResultSet ReadSet(MySqlDataReader rd)
    {
        int n = rd.FieldCount;
        var schema = rd.GetColumnSchema();
        var rows = new List<object[]>();
        while (rd.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++) row[i] = rd.IsDBNull(i) ? null : rd.GetValue(i);
            rows.Add(row);
        }
        var cols = new Column[n];
        for (int i = 0; i < n; i++)
            cols[i] = new Column(rd.GetName(i), TypeOf(rd.GetFieldType(i), schema[i], rows, i));
        return new ResultSet(cols, rows);
    }

    /// <summary>The SQL Server type for a result column, from its .NET type (and its values, which are all read).</summary>
    static TdsType TypeOf(Type t, DbColumn c, List<object[]> rows, int i)
    {
        var values = rows.Select(r => r[i]).Where(v => v != null);
        if (t == typeof(int) || t == typeof(ushort)) return TdsType.Int(4);
        if (t == typeof(short) || t == typeof(sbyte)) return TdsType.Int(2);
        if (t == typeof(byte)) return TdsType.Int(1);
        if (t == typeof(bool)) return TdsType.Of(TdsType.BitN, 1);
        if (t == typeof(ulong) && c.DataTypeName == "BIT" && c.ColumnSize == 1) return TdsType.Of(TdsType.BitN, 1);
        if (t == typeof(ulong) && values.Any(v => (ulong)v > long.MaxValue)) return TdsType.Decimal(20, 0);
        if (t == typeof(long) || t == typeof(uint) || t == typeof(ulong))
        {
            // COUNT(*), ROW_COUNT(), LAST_INSERT_ID() are BIGINT(21) expressions in MariaDB but int in SQL Server.
            bool countLike = string.IsNullOrEmpty(c.BaseTableName) && c.ColumnSize == 21;
            // SQL Server's COUNT(*) is always int and fails with an arithmetic overflow when the
            // count does not fit. Here such a count comes back as bigint instead.
            return countLike && values.All(v => Convert.ToDecimal(v) is >= int.MinValue and <= int.MaxValue) ? TdsType.Int(4) : TdsType.Int(8);
        }
        if (t == typeof(decimal))
        {
            // SqlClient reads values into System.Decimal: keep integer digits + scale within its 28 digits.
            int digits = values.Select(v => decimal.Truncate(Math.Abs((decimal)v)).ToString(CultureInfo.InvariantCulture).Length).DefaultIfEmpty(1).Max();
            int scale = Math.Clamp(Math.Min(c.NumericScale ?? 0, 28 - digits), 0, 28);
            return TdsType.Decimal(Math.Max(c.NumericPrecision ?? 18, digits + scale), scale);
        }
        if (t == typeof(double)) return TdsType.Float(8);
        if (t == typeof(float)) return TdsType.Float(4);
        if (t == typeof(DateTime))
            return values.Any(v => (DateTime)v < new DateTime(1753, 1, 1)) ? TdsType.Of(TdsType.DateTime2, 0, 0, 7) : TdsType.Of(TdsType.DateTimeN, 8);
        if (t == typeof(DateTimeOffset)) return TdsType.Of(TdsType.DateTimeOffset, 0, 0, 7);
        if (t == typeof(TimeSpan) && values.All(v => (TimeSpan)v >= TimeSpan.Zero && (TimeSpan)v < TimeSpan.FromDays(1)))
            return TdsType.Of(TdsType.Time, 0, 0, 7);
        if (t == typeof(Guid)) return TdsType.Of(TdsType.Guid, 16);
        if (t == typeof(byte[])) return TdsType.VarBinaryOf(values.All(v => ((byte[])v).Length <= 8000) ? 8000 : 0);
        return TdsType.NVarCharOf(values.All(v => Values.AsString(v).Length <= 4000) ? 4000 : 0);
    }

    /// <summary>Name and columns of a table, typed as SQL Server would have them (for SqlBulkCopy).</summary>
    public (string Name, Column[] Cols) TableColumns(string table)
    {
        using var cmd = Command(
            "SELECT TABLE_NAME, COLUMN_NAME, DATA_TYPE, COLUMN_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, IS_NULLABLE, EXTRA " +
            "FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = @p0 AND LOWER(TABLE_NAME) = LOWER(@p1) ORDER BY TABLE_NAME = @p1 DESC, ORDINAL_POSITION",
            Db.Database, table);
        using var rd = cmd.ExecuteReader();
        string name = null;
        var cols = new List<Column>();
        while (rd.Read())
        {
            name ??= rd.GetString(0);
            if (rd.GetString(0) != name) break;
            long? Num(int i) => rd.IsDBNull(i) ? null : Convert.ToInt64(rd.GetValue(i));
            string dt = rd.GetString(2).ToLowerInvariant(), ct = rd.GetString(3).ToLowerInvariant();
            bool unsigned = ct.Contains("unsigned");
            long? len = Num(4), prec = Num(5), scale = Num(6);
            var type = dt switch
            {
                "tinyint" when ct.StartsWith("tinyint(1)") => TdsType.Of(TdsType.BitN, 1),
                "bit" when prec == 1 => TdsType.Of(TdsType.BitN, 1),
                "tinyint" => TdsType.Int(unsigned ? 1 : 2),
                "smallint" => TdsType.Int(unsigned ? 4 : 2),
                "mediumint" or "year" => TdsType.Int(4),
                "int" => TdsType.Int(unsigned ? 8 : 4),
                "bigint" when unsigned => TdsType.Decimal(20, 0),
                "bigint" or "bit" => TdsType.Int(8),
                "decimal" => TdsType.Decimal((int)(prec ?? 18), (int)(scale ?? 0)),
                "float" => TdsType.Float(4),
                "double" => TdsType.Float(8),
                "date" or "datetime" or "timestamp" => TdsType.Of(TdsType.DateTimeN, 8),
                "time" => TdsType.Of(TdsType.Time, 0, 0, 7),
                "char" or "varchar" => TdsType.NVarCharOf(len ?? 0),
                "binary" or "varbinary" => TdsType.VarBinaryOf(len ?? 0),
                _ when dt.EndsWith("blob") => TdsType.VarBinaryOf(0),
                _ => TdsType.NVarCharOf(0),
            };
            bool identity = rd.GetString(8).Contains("auto_increment", StringComparison.OrdinalIgnoreCase);
            cols.Add(new Column(rd.GetString(1), type, (ushort)((rd.GetString(7) == "YES" ? 0x01 : 0) | (identity ? 0x10 : 0x04))));
        }
        if (name == null) throw new SqlError(208, $"Invalid object name '{table}'.");
        return (name, cols.ToArray());
    }

    /// <summary>Inserts rows with parameterised multi-row INSERTs; returns the number of rows inserted.</summary>
    public long Insert(string table, string[] columns, List<object[]> rows)
    {
        long total = 0;
        string head = $"INSERT INTO {Quote(table)} ({string.Join(", ", columns.Select(Quote))}) VALUES ";
        for (int start = 0; start < rows.Count; start += 500)
        {
            using var cmd = new MySqlCommand { Connection = Db };
            var sql = new StringBuilder(head);
            int k = 0;
            foreach (var row in rows.Skip(start).Take(500))
            {
                if (k > 0) sql.Append(", ");
                sql.Append('(');
                for (int i = 0; i < row.Length; i++, k++)
                {
                    sql.Append(i > 0 ? ", @b" : "@b").Append(k);
                    cmd.Parameters.AddWithValue("@b" + k, row[i] ?? DBNull.Value);
                }
                sql.Append(')');
            }
            cmd.CommandText = sql.ToString();
            total += cmd.ExecuteNonQuery();
        }
        return total;
    }
}

/// <summary>Conversions done the way SQL Server converts implicitly.</summary>
static class Values
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly DateTime Base = new(1900, 1, 1);

    public static string AsString(object v) => v switch
    {
        null => null,
        string s => s,
        bool b => b ? "1" : "0",
        DateTime d => d.ToString(d.Ticks % TimeSpan.TicksPerSecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.FFFFFFF", Inv),
        byte[] b => Encoding.UTF8.GetString(b),
        IFormattable f => f.ToString(null, Inv),
        _ => v.ToString(),
    };

    public static DateTime AsDateTime(object v) => v switch
    {
        DateTime d => d,
        DateTimeOffset o => o.DateTime,
        string s => ParseDate(s) ?? throw new SqlError(241, "Conversion failed when converting date and/or time from character string."),
        _ => Convert.ToDateTime(v, Inv),
    };

    static DateTime? ParseDate(string s)
    {
        s = s.Trim();
        if (s.Length == 0) return Base;
        // A numeric date whose day and month could be swapped is read month first here, by the
        // invariant culture. SQL Server would follow the session's DATEFORMAT or LANGUAGE setting
        // instead.
        if (DateTime.TryParseExact(s, ["yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.FFFFFFF", "yyyyMMdd HH:mm"], Inv, DateTimeStyles.None, out var d)
            || DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out d))
            return d.Date == DateTime.MinValue ? Base + d.TimeOfDay : d;
        return null;
    }

    static int? Length(string columnType) =>
        columnType.StartsWith("char(") || columnType.StartsWith("varchar(") || columnType.StartsWith("binary(") || columnType.StartsWith("varbinary(")
            ? int.Parse(columnType[(columnType.IndexOf('(') + 1)..columnType.IndexOf(')')], CultureInfo.InvariantCulture) : null;

    static string IntName(string dataType) => dataType switch { "tinyint" or "smallint" or "bigint" => dataType, _ => "int" };

    /// <summary>Converts a sent value to the declared type of a MariaDB parameter, as SQL Server would.</summary>
    public static object ToDeclared(object v, string dataType, string columnType, int scale, string from)
    {
        if (v == null) return null;
        switch (dataType)
        {
            case "tinyint": case "smallint": case "mediumint": case "int": case "integer": case "bigint": case "year": case "bit":
            {
                bool isBit = columnType.StartsWith("tinyint(1)") || columnType is "bit" or "bit(1)" || dataType == "boolean";
                string target = isBit ? "bit" : IntName(dataType);
                BigInteger x;
                if (v is string s)
                {
                    s = s.Trim();
                    // 'True' and 'False' become 1 and 0 for integer targets too. SQL Server
                    // accepts those words only for bit and fails with error 245 for the integer
                    // types.
                    if (s.Length == 0) x = 0;
                    else if (bool.TryParse(s, out var b)) x = b ? 1 : 0;
                    else if (BigInteger.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out x)) { }
                    else if (isBit && decimal.TryParse(s, NumberStyles.Float, Inv, out var dec)) x = dec != 0 ? 1 : 0;
                    else throw new SqlError(245, $"Conversion failed when converting the {from} value '{s}' to data type {target}.");
                }
                else if (v is bool b) x = b ? 1 : 0;
                else if (v is DateTime or TimeSpan or DateTimeOffset or byte[] or Guid)
                    throw new SqlError(206, $"Operand type clash: {from} is incompatible with {target}");
                else x = new BigInteger(decimal.Truncate(Convert.ToDecimal(v, Inv)));
                if (isBit) return x != 0;
                bool unsigned = columnType.Contains("unsigned");
                int bits = dataType switch { "tinyint" => 8, "smallint" => 16, "mediumint" => 24, "bigint" => 64, "bit" => 64, _ => 32 };
                // The range follows MariaDB's declaration. A signed tinyint holds -128 to 127
                // here, while SQL Server's tinyint holds 0 to 255. Unsigned columns also take
                // values beyond SQL Server's matching types.
                BigInteger min = unsigned ? 0 : -(BigInteger.One << (bits - 1)), max = (BigInteger.One << (unsigned ? bits : bits - 1)) - 1;
                if (x < min || x > max)
                    throw v is not string ? new SqlError(8115, $"Arithmetic overflow error converting expression to data type {target}.")
                        : target == "bigint" ? new SqlError(8114, $"Error converting data type {from} to bigint.")
                        : new SqlError(target == "int" ? 248 : 244, $"The conversion of the {from} value '{v}' overflowed an {target switch { "tinyint" => "INT1", "smallint" => "INT2", _ => "int" }} column. Use a larger integer column.");
                return unsigned && bits == 64 ? (object)(ulong)x : (long)x;
            }
            case "decimal": case "numeric":
            {
                decimal d;
                if (v is string s)
                {
                    if (!decimal.TryParse(s.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Inv, out d))
                        throw new SqlError(8114, $"Error converting data type {from} to numeric.");
                }
                else if (v is bool b) d = b ? 1 : 0;
                else d = Convert.ToDecimal(v, Inv);
                // Only the scale is applied. A value with more integer digits than the declared
                // precision is an arithmetic overflow (8115) in SQL Server, but it is not checked
                // here.
                return Math.Round(d, Math.Min(scale, 28), MidpointRounding.AwayFromZero);
            }
            case "float": case "double": case "real":
            {
                if (v is string s)
                {
                    s = s.Trim();
                    if (s.Length == 0) return 0.0;
                    if (!double.TryParse(s, NumberStyles.Float, Inv, out var f)) throw new SqlError(8114, $"Error converting data type {from} to float.");
                    return f;
                }
                return v is bool b ? (b ? 1.0 : 0.0) : Convert.ToDouble(v, Inv);
            }
            case "datetime": case "timestamp": case "date":
            {
                var d = v switch
                {
                    string or DateTime or DateTimeOffset => AsDateTime(v),
                    int or long or short or byte or decimal or double or float => Base.AddDays(Convert.ToDouble(v, Inv)),
                    _ => throw new SqlError(206, $"Operand type clash: {from} is incompatible with datetime"),
                };
                // Numbers are taken as days after Base for date as well. SQL Server accepts a
                // number for datetime but reports an operand type clash for date.
                return dataType == "date" ? d.Date : d;
            }
            case "time":
                if (v is TimeSpan) return v;
                if (v is string ts && TimeSpan.TryParse(ts.Trim(), Inv, out var span)) return span;
                return AsDateTime(v).TimeOfDay;
            case "char": case "varchar": case "tinytext": case "text": case "mediumtext": case "longtext": case "enum": case "set": case "json":
            {
                // SQL Server cuts a value that is too long for a parameter's declared length.
                string s = AsString(v);
                return Length(columnType) is int n && s.Length > n ? s[..n] : s;
            }
            case "binary": case "varbinary": case "tinyblob": case "blob": case "mediumblob": case "longblob":
            {
                var b = v is Guid g ? g.ToByteArray() : v as byte[] ?? Encoding.UTF8.GetBytes(AsString(v));
                return Length(columnType) is int n && b.Length > n ? b[..n] : b;
            }
            default:
                return v;
        }
    }
}
