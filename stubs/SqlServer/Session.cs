// Stand-in for SQL Server for this project (TDS front on MariaDB): one client connection, from PRELOGIN to its last request.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStub;

/// <summary>
/// Serves one client connection: it answers PRELOGIN and LOGIN7, then passes each batch, RPC, bulk
/// load and transaction request to Maria and writes the resulting TDS tokens back through Channel.
/// SQL Server can negotiate TLS and MARS and checks the login's credentials. This stub always
/// replies ENCRYPT_NOT_SUP with MARS off. It never reads the password, so any login succeeds once
/// MariaDB opens.
/// </summary>
sealed class Session(TcpClient client, Options options, ushort spid)
{
    const RegexOptions Rx = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled;
    const string Name = @"(?:\[(?:[^\]]|\]\])*\]|""[^""]*""|[^\s.;(\[""]+)";
    static readonly Regex FmtOnly = new(@"SET\s+FMTONLY\s+ON\s+select\s+\*\s+from\s+(" + Name + @"(?:\s*\.\s*" + Name + @"?)*)\s+SET\s+FMTONLY\s+OFF", Rx);
    static readonly Regex InsertBulk = new(@"^\s*insert\s+bulk\s+(" + Name + @"(?:\s*\.\s*" + Name + @"?)*)", Rx);
    static readonly Regex Use = new(@"^\s*use\s+(" + Name + @")\s*;?\s*$", Rx);
    static readonly Regex NamePart = new(Name, Rx);
    static readonly Regex SetOption = new(@"\bSET\s+(?:NOCOUNT|ANSI_\w+|ARITHABORT|QUOTED_IDENTIFIER|CONCAT_NULL_YIELDS_NULL|NUMERIC_ROUNDABORT|XACT_ABORT|" +
        @"IMPLICIT_TRANSACTIONS|CURSOR_CLOSE_ON_COMMIT|TEXTSIZE|DATEFORMAT|DATEFIRST|LANGUAGE|LOCK_TIMEOUT|DEADLOCK_PRIORITY|FMTONLY|NO_BROWSETABLE|ROWCOUNT|STATISTICS\s+\w+)" +
        @"(?:\s*,\s*\w+)*\s+[^\s;]+\s*;?", Rx);

    Channel channel;
    Maria maria;
    uint tdsVersion = 0x74000004;
    string database = "master", bulkTable;
    long tranId;

    bool HasAllHeaders => tdsVersion >= 0x72000000;

    public void Run()
    {
        using var _ = client;
        try
        {
            channel = new Channel(client.GetStream(), spid);
            var m = channel.Read();
            if (m?.Type == Packet.PreLogin) { channel.Send(PreLoginReply()); m = channel.Read(); }
            if (m?.Type != Packet.Login7) return;
            maria = new Maria(options.MySql);
            if (!Login(m.Data)) return;
            while ((m = channel.Read()) != null) Handle(m);
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException or SocketException) { }
        catch (Exception e) { Program.Log($"spid {spid}: connection dropped: {e}"); }
        finally { maria?.Dispose(); }
    }

    /// <summary>VERSION, ENCRYPTION = ENCRYPT_NOT_SUP (so the client talks in clear), INSTOPT, MARS off.</summary>
    static byte[] PreLoginReply()
    {
        (byte Id, byte[] Data)[] opts = [(0, [16, 0, 0x07, 0xD0, 0, 0]), (1, [2]), (2, [0]), (4, [0])];
        var w = new Writer();
        var data = new Writer();
        int off = opts.Length * 5 + 1;
        foreach (var (id, d) in opts)
        {
            w.U8(id); w.U8(off >> 8); w.U8(off); w.U8(d.Length >> 8); w.U8(d.Length);
            off += d.Length;
            data.Bytes(d);
        }
        w.U8(0xFF);
        w.Bytes(data.ToArray());
        return w.ToArray();
    }

    bool Login(byte[] d)
    {
        tdsVersion = BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(4));
        int packetSize = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(8));
        bool featureExt = (d[27] & 0x10) != 0;
        string Field(int at) => Encoding.Unicode.GetString(d, BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at)), BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at + 2)) * 2);
        string user = Field(40), app = Field(48), db = Field(68);
        if (db != "") database = db;
        var w = new Writer();
        try { maria.Open(); }
        catch (Exception e)
        {
            Program.Log($"spid {spid}: cannot connect to MariaDB: {e.Message}");
            w.Message(4060, $"Cannot open database \"{database}\" requested by the login. The login failed. ({e.Message})", 11);
            w.Done(TdsDone.Token, TdsDone.Error, 0, 0);
            channel.Send(w.ToArray());
            return false;
        }
        Program.Verbose($"spid {spid}: login user '{user}', app '{app}', database '{database}' -> MariaDB '{maria.Database}', TDS 0x{tdsVersion:X8}");
        packetSize = packetSize == 0 ? 4096 : Math.Clamp(packetSize, 512, 32767);
        w.EnvChange(1, database, "master");
        w.EnvChange(7, TdsType.DefaultCollation, []);
        w.EnvChange(2, "us_english", "");
        w.Sized(0xAD, x =>
        {
            x.U8(1); // SQL_TSQL
            x.U8((int)(tdsVersion >> 24)); x.U8((int)(tdsVersion >> 16)); x.U8((int)(tdsVersion >> 8)); x.U8((int)tdsVersion);
            x.BVarChar("Microsoft SQL Server");
            // The version reported is always 16.0.2000, whatever MariaDB actually runs.
            x.U8(16); x.U8(0); x.U8(0x07); x.U8(0xD0); // 16.0.2000
        });
        if (featureExt) { w.U8(0xAE); w.U8(0xFF); } // FEATUREEXTACK acknowledging no feature
        w.EnvChange(4, packetSize.ToString(), "4096");
        w.Done(TdsDone.Token, TdsDone.Final, 0, 0);
        channel.Send(w.ToArray());
        channel.PacketSize = packetSize;
        return true;
    }

    void Handle(Message m)
    {
        var w = new Writer();
        try
        {
            if (m.Reset && m.Type != Packet.Attention)
            {
                maria.Reset();
                bulkTable = null;
                w.EnvChange(18, [], []);
            }
            var r = new Reader(m.Data);
            switch (m.Type)
            {
                case Packet.SqlBatch: Batch(r, w); break;
                case Packet.Rpc: Rpc(r, w); break;
                case Packet.BulkLoad: BulkLoad(r, w); break;
                case Packet.TransMgr: Transaction(r, w); break;
                // Attention gets DONE ATTN at once. Each earlier request has already run to
                // completion by the time this message is read, so nothing is cancelled, whereas
                // SQL Server stops the request that is running.
                case Packet.Attention: w.Done(TdsDone.Token, TdsDone.Attn, 0, 0); break;
                default: throw new SqlError(50000, $"TDS message type {m.Type} is not supported by the SQL Server stand-in.");
            }
        }
        catch (Exception e) when (e is not IOException)
        {
            var err = Maria.ToSqlError(e);
            Program.Log($"spid {spid}: error {err.Number}: {err.Message}");
            w = new Writer();
            w.Message(err.Number, err.Message);
            w.Done(TdsDone.Token, TdsDone.Error, 0, 0);
        }
        channel.Send(w.ToArray());
    }

    static string LastPart(string multipart)
    {
        var part = NamePart.Matches(multipart).LastOrDefault()?.Value ?? multipart;
        if (part.StartsWith('[')) return part[1..^1].Replace("]]", "]");
        part = part.Trim('"');
        int semi = part.IndexOf(';'); // proc;1
        return semi >= 0 ? part[..semi] : part;
    }

    /// <summary>SQL Server batch text made acceptable to MariaDB: options dropped, [names] quoted with backticks.</summary>
    static string Translate(string sql)
    {
        // SET options such as NOCOUNT, XACT_ABORT or DATEFORMAT are deleted from the text rather
        // than applied. So SET NOCOUNT ON does not suppress row counts in DONE tokens here, as it
        // does in SQL Server.
        sql = SetOption.Replace(sql, "");
        var sb = new StringBuilder(sql.Length);
        char quote = '\0';
        foreach (char c in sql)
        {
            if (quote != '\0') { if (c == quote) quote = '\0'; sb.Append(c); }
            else if (c is '\'' or '`') { quote = c; sb.Append(c); }
            else sb.Append(c is '[' or ']' ? '`' : c);
        }
        sql = Regex.Replace(sb.ToString(), @"`dbo`\.|\bdbo\.", "", RegexOptions.IgnoreCase);
        return Regex.Replace(sql, @"@@trancount\b", "@@in_transaction", RegexOptions.IgnoreCase).Trim();
    }

    void Batch(Reader r, Writer w)
    {
        if (HasAllHeaders) r.SkipAllHeaders();
        string sql = r.Str((r.B.Length - r.Pos) / 2);
        Program.Verbose($"spid {spid}: batch {sql}");
        Match mt;
        if ((mt = FmtOnly.Match(sql)).Success) { BulkMetadata(w, LastPart(mt.Groups[1].Value)); return; }
        if ((mt = InsertBulk.Match(sql)).Success)
        {
            bulkTable = maria.TableColumns(LastPart(mt.Groups[1].Value)).Name;
            w.Done(TdsDone.Token, TdsDone.Final, 0, 0);
            return;
        }
        // USE only records the name and sends a database ENVCHANGE. The name is not passed to
        // Maria here, and any name is accepted, whereas SQL Server fails with error 911 when the
        // database does not exist.
        if ((mt = Use.Match(sql)).Success)
        {
            string old = database;
            database = LastPart(mt.Groups[1].Value);
            w.EnvChange(1, database, old);
            w.Done(TdsDone.Token, TdsDone.Final, 0, 0);
            return;
        }
        string text = Translate(sql);
        if (text.Trim(';', ' ', '\r', '\n', '\t') == "") { w.Done(TdsDone.Token, TdsDone.Final, 0, 0); return; }
        var res = maria.ExecText(text, []);
        foreach (var rs in res.Sets) w.ResultSet(rs, TdsDone.Token, TdsDone.More);
        if (res.Error != null) { ErrorToken(w, res.Error, ""); w.Done(TdsDone.Token, TdsDone.Error, 0, 0); }
        else w.Done(TdsDone.Token, res.Affected >= 0 ? TdsDone.Count : TdsDone.Final, TdsDone.CmdExec, Math.Max(0, res.Affected));
    }

    void Rpc(Reader r, Writer w)
    {
        if (HasAllHeaders) r.SkipAllHeaders();
        while (!r.Eof)
        {
            int nameLen = r.U16();
            string name = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "sp_unsupported") : r.Str(nameLen);
            r.U16(); // option flags
            var ps = new List<RpcParam>();
            while (!r.Eof && r.Peek is not (0xFF or 0xFE) && !(r.Peek == 0x80 && !HasAllHeaders))
            {
                var p = new RpcParam { Name = r.BVarChar(), Status = r.U8(), Type = TdsType.ReadInfo(r) };
                p.Value = p.Type.ReadValue(r);
                ps.Add(p);
            }
            bool more = !r.Eof;
            if (more) r.Pos++; // batch separator before the next RPC
            Call(w, LastPart(name), ps, more ? TdsDone.More : TdsDone.Final);
        }
    }

    void Call(Writer w, string proc, List<RpcParam> ps, ushort more)
    {
        Program.Verbose($"spid {spid}: rpc {proc}({string.Join(", ", ps.Select(p => $"{p.Name}{(p.IsOutput ? " out" : "")}={Show(p.Value)}"))})");
        var res = proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)
            ? maria.ExecText(Translate(Values.AsString(ps.FirstOrDefault()?.Value) ?? ""), ps.Skip(2))
            : maria.CallProc(proc, ps);
        foreach (var rs in res.Sets) w.ResultSet(rs, TdsDone.InProc, TdsDone.More);
        if (res.Error != null)
        {
            Program.Log($"spid {spid}: {proc}: error {res.Error.Number}: {res.Error.Message}");
            ErrorToken(w, res.Error, proc);
            w.Done(TdsDone.Proc, (ushort)(TdsDone.Error | more), TdsDone.CmdExec, 0);
            return;
        }
        // The return status is always 0 here, whereas SQL Server returns the procedure's RETURN
        // value.
        w.U8(0x79); w.I32(0); // RETURNSTATUS
        foreach (var (p, v) in res.Outputs)
        {
            w.U8(0xAC); // RETURNVALUE
            w.U16(ps.IndexOf(p)); w.BVarChar(p.Name); w.U8(0x01); w.I32(0); w.U16(0x01);
            p.Type.WriteInfo(w);
            var value = new Writer();
            try { p.Type.WriteValue(value, v); } catch (Exception e) when (e is not IOException) { value = new Writer(); p.Type.WriteValue(value, null); }
            w.Bytes(value.ToArray());
        }
        bool count = res.Affected > 0 || (res.Affected == 0 && res.Sets.Count == 0);
        w.Done(TdsDone.Proc, (ushort)((count ? TdsDone.Count : 0) | more), TdsDone.CmdExec, count ? res.Affected : 0);
    }

    static string Show(object v) => v switch { null => "NULL", string s => "'" + (s.Length > 80 ? s[..80] + "..." : s) + "'", byte[] b => $"0x({b.Length} bytes)", _ => Values.AsString(v) };

    static void ErrorToken(Writer w, SqlError e, string proc) => w.Message(e.Number, e.Message, proc: proc);

    /// <summary>SqlBulkCopy's first batch: @@trancount, the table's columns (no rows), and their collations.</summary>
    void BulkMetadata(Writer w, string table)
    {
        var (_, cols) = maria.TableColumns(table);
        w.ResultSet(new ResultSet([new Column("", TdsType.Int(4))], [[0]]), TdsDone.Token, TdsDone.More);
        w.ResultSet(new ResultSet(cols, []), TdsDone.Token, TdsDone.More);
        var collations = new Column[]
        {
            new("colid", TdsType.Int(4)), new("name", TdsType.NVarCharOf(128)),
            new("tds_collation_100", TdsType.Of(TdsType.VarBinary, 5)), new("collation_name", TdsType.NVarCharOf(128)),
        };
        var rows = cols.Select((c, i) => new object[]
        {
            i + 1, c.Name, c.Type.IsString ? TdsType.DefaultCollation : null, c.Type.IsString ? "SQL_Latin1_General_CP1_CI_AS" : null,
        }).ToList();
        w.ResultSet(new ResultSet(collations, rows), TdsDone.Token, TdsDone.Final);
    }

    /// <summary>BULK LOAD: COLMETADATA, ROWs, DONE; each row is inserted into the table named by the preceding insert bulk.</summary>
    void BulkLoad(Reader r, Writer w)
    {
        string table = bulkTable ?? throw new SqlError(4804, "Bulk load data was received without a preceding insert bulk statement.");
        bulkTable = null;
        if (r.U8() != 0x81) throw new SqlError(4804, "Bulk load data does not start with COLMETADATA.");
        var cols = new Column[r.U16()];
        for (int i = 0; i < cols.Length; i++)
        {
            r.I32();
            ushort flags = r.U16();
            var type = TdsType.ReadInfo(r);
            cols[i] = new Column(r.BVarChar(), type, flags);
        }
        var rows = new List<object[]>();
        for (byte token; !r.Eof && (token = r.U8()) != 0xFD;) // rows up to DONE
        {
            if (token != 0xD1) throw new SqlError(4804, $"Unexpected token 0x{token:X2} in bulk load data at {r.Pos} after {rows.Count} rows.");
            rows.Add(cols.Select(c => c.Type.ReadValue(r)).ToArray());
        }
        long count = maria.Insert(table, cols.Select(c => c.Name).ToArray(), rows);
        Program.Verbose($"spid {spid}: bulk load of {count} rows into {table}");
        w.Done(TdsDone.Token, TdsDone.Count, TdsDone.CmdInsert, count);
    }

    /// <summary>Transaction manager requests (SqlConnection.BeginTransaction, Commit, Rollback, Save).</summary>
    void Transaction(Reader r, Writer w)
    {
        if (HasAllHeaders) r.SkipAllHeaders();
        int request = r.U16();
        switch (request)
        {
            case 5: // TM_BEGIN_XACT
                maria.Execute("START TRANSACTION");
                w.EnvChange(8, BitConverter.GetBytes(++tranId), []);
                break;
            case 7: // TM_COMMIT_XACT
            case 8: // TM_ROLLBACK_XACT
            {
                string name = r.Eof ? "" : r.BVarChar();
                int flags = r.Eof ? 0 : r.U8();
                if (request == 8 && name != "") { maria.Execute($"ROLLBACK TO SAVEPOINT {Maria.Quote(name)}"); break; }
                maria.Execute(request == 7 ? "COMMIT" : "ROLLBACK");
                w.EnvChange((byte)(request == 7 ? 9 : 10), [], BitConverter.GetBytes(tranId));
                if ((flags & 1) != 0)
                {
                    maria.Execute("START TRANSACTION");
                    w.EnvChange(8, BitConverter.GetBytes(++tranId), []);
                }
                break;
            }
            case 9: // TM_SAVE_XACT
                maria.Execute($"SAVEPOINT {Maria.Quote(r.BVarChar())}");
                break;
            // Other requests, such as those for distributed transactions, fail with 8501 here,
            // whereas SQL Server supports them.
            default:
                throw new SqlError(8501, "Distributed transactions are not supported by the SQL Server stand-in.");
        }
        w.Done(TdsDone.Token, TdsDone.Final, 0, 0);
    }
}
