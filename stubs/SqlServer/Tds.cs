// Stand-in for SQL Server for this project (TDS front on MariaDB): TDS packets, tokens and data types (MS-TDS).
using System.Buffers.Binary;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStub;

/// <summary>
/// Frames TDS messages into and out of packets, reads and writes TYPE_INFO and column values, and
/// builds the tokens that Session sends. Channel joins packets up to EOM and splits replies by
/// PacketSize. Reader and Writer handle the little-endian fields, and TdsType converts between wire
/// values and .NET objects.
/// </summary>
static class Packet
{
    public const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, BulkLoad = 7, TransMgr = 14, Login7 = 16, PreLogin = 18;
}

static class TdsDone
{
    public const ushort Final = 0, More = 0x1, Error = 0x2, Count = 0x10, Attn = 0x20;
    public const byte Token = 0xFD, Proc = 0xFE, InProc = 0xFF;
    public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdExec = 0xE0;
}

sealed class Message
{
    public byte Type;
    public bool Reset;
    public byte[] Data;
}

/// <summary>Reads TDS messages (one or more packets up to EOM) and writes replies split into packets.</summary>
sealed class Channel(Stream stream, ushort spid)
{
    public int PacketSize = 4096;
    byte packetId;

    public Message Read()
    {
        var header = new byte[8];
        var body = new MemoryStream();
        Message msg = null;
        bool ignore = false;
        while (true)
        {
            if (!Fill(header)) return null;
            int len = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
            var data = new byte[Math.Max(0, len - 8)];
            if (!Fill(data)) return null;
            msg ??= new Message { Type = header[0], Reset = (header[1] & 0x18) == 0x08 }; // 0x10: reset but keep the transaction
            ignore |= (header[1] & 0x02) != 0;
            body.Write(data);
            if ((header[1] & 0x01) != 0) break;
        }
        if (ignore) return Read(); // the client gave up on this message: drop it
        msg.Data = body.ToArray();
        Program.Trace(spid, $"recv type {msg.Type}", msg.Data);
        return msg;
    }

    bool Fill(byte[] buf)
    {
        for (int n = 0; n < buf.Length;)
        {
            int r = stream.Read(buf, n, buf.Length - n);
            if (r <= 0) return false;
            n += r;
        }
        return true;
    }

    public void Send(byte[] data, byte type = Packet.Reply)
    {
        Program.Trace(spid, "send", data);
        int chunk = PacketSize - 8, off = 0;
        var packet = new byte[PacketSize];
        do
        {
            int n = Math.Min(chunk, data.Length - off);
            bool last = off + n >= data.Length;
            packet[0] = type;
            packet[1] = (byte)(last ? 1 : 0);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)(n + 8));
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(4), spid);
            packet[6] = ++packetId;
            packet[7] = 0;
            Buffer.BlockCopy(data, off, packet, 8, n);
            stream.Write(packet, 0, n + 8);
            off += n;
        } while (off < data.Length);
        stream.Flush();
    }
}

sealed class Reader(byte[] data, int pos = 0)
{
    public readonly byte[] B = data;
    public int Pos = pos;
    public bool Eof => Pos >= B.Length;
    public byte Peek => B[Pos];
    public byte U8() => B[Pos++];
    public ushort U16() { var v = BinaryPrimitives.ReadUInt16LittleEndian(B.AsSpan(Pos)); Pos += 2; return v; }
    public int I32() { var v = BinaryPrimitives.ReadInt32LittleEndian(B.AsSpan(Pos)); Pos += 4; return v; }
    public uint U32() => (uint)I32();
    public long I64() { var v = BinaryPrimitives.ReadInt64LittleEndian(B.AsSpan(Pos)); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = B.AsSpan(Pos, n).ToArray(); Pos += n; return v; }
    public string Str(int chars) { var s = Encoding.Unicode.GetString(B, Pos, chars * 2); Pos += chars * 2; return s; }
    public string BVarChar() => Str(U8());
    public string UsVarChar() => Str(U16());
    public ulong UInt(int n) { ulong v = 0; for (int i = 0; i < n; i++) v |= (ulong)B[Pos++] << (8 * i); return v; }

    /// <summary>Partially length-prefixed bytes (max types, xml): null, or the chunks joined.</summary>
    public byte[] Plp()
    {
        if ((ulong)I64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (int n; (n = I32()) != 0; Pos += n) ms.Write(B, Pos, n);
        return ms.ToArray();
    }

    public void SkipAllHeaders() => Pos += I32();
}

sealed class Writer
{
    readonly MemoryStream ms = new();
    public byte[] ToArray() => ms.ToArray();
    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); ms.Write(b); }
    public void I32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); ms.Write(b); }
    public void I64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); ms.Write(b); }
    public void UInt(ulong v, int n) { for (int i = 0; i < n; i++) U8((byte)(v >> (8 * i))); }
    public void Bytes(ReadOnlySpan<byte> b) => ms.Write(b);
    public void Str(string s) => Bytes(Encoding.Unicode.GetBytes(s));
    public void BVarChar(string s) { s ??= ""; U8(s.Length); Str(s); }
    public void UsVarChar(string s) { s ??= ""; U16(s.Length); Str(s); }

    public void Plp(byte[] d)
    {
        if (d == null) { I64(-1); return; }
        I64(d.Length);
        if (d.Length > 0) { I32(d.Length); Bytes(d); }
        I32(0);
    }

    /// <summary>Token with a USHORT length prefix: the body is written by <paramref name="body"/>.</summary>
    public void Sized(int token, Action<Writer> body)
    {
        var inner = new Writer();
        body(inner);
        var b = inner.ToArray();
        U8(token); U16(b.Length); Bytes(b);
    }

    public void Done(byte token, ushort status, ushort curCmd, long count) { U8(token); U16(status); U16(curCmd); I64(count); }

    public void Message(int number, string text, byte cls = 16, byte state = 1, string proc = "", bool info = false) =>
        Sized(info ? 0xAB : 0xAA, w =>
        {
            w.I32(number); w.U8(state); w.U8(cls);
            // The server name is the local machine name and the line number is always 1, whereas
            // SQL Server reports the line of the batch that raised the error.
            w.UsVarChar(text); w.BVarChar(Environment.MachineName); w.BVarChar(proc); w.I32(1);
        });

    public void EnvChange(byte type, string newValue, string oldValue) =>
        Sized(0xE3, w => { w.U8(type); w.BVarChar(newValue); w.BVarChar(oldValue); });

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue) =>
        Sized(0xE3, w => { w.U8(type); w.U8(newValue.Length); w.Bytes(newValue); w.U8(oldValue.Length); w.Bytes(oldValue); });

    public void ColMetadata(IReadOnlyList<Column> cols)
    {
        U8(0x81); U16(cols.Count);
        foreach (var c in cols) { I32(0); U16(c.Flags); c.Type.WriteInfo(this); BVarChar(c.Name); }
    }

    public void Row(IReadOnlyList<Column> cols, object[] values)
    {
        U8(0xD1);
        for (int i = 0; i < cols.Count; i++) cols[i].Type.WriteValue(this, values[i]);
    }

    public void ResultSet(ResultSet rs, byte doneToken, ushort more)
    {
        ColMetadata(rs.Cols);
        foreach (var row in rs.Rows) Row(rs.Cols, row);
        Done(doneToken, (ushort)(TdsDone.Count | more), TdsDone.CmdSelect, rs.Rows.Count);
    }
}

sealed class Column(string name, TdsType type, ushort flags = 0x01)
{
    public string Name = name;
    public TdsType Type = type;
    public ushort Flags = flags; // 0x01 nullable, 0x04 read/write, 0x10 identity
}

sealed class ResultSet(Column[] cols, List<object[]> rows)
{
    public Column[] Cols = cols;
    public List<object[]> Rows = rows;
}

/// <summary>A TYPE_INFO (MS-TDS 2.2.5.6) with the code to read and write values of that type.</summary>
sealed class TdsType
{
    public const byte Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, Int8 = 0x7F, DateTim4 = 0x3A, Flt4 = 0x3B, Money = 0x3C,
        DateTime = 0x3D, Flt8 = 0x3E, Money4 = 0x7A, IntN = 0x26, BitN = 0x68, FltN = 0x6D, DateTimeN = 0x6F, MoneyN = 0x6E,
        Guid = 0x24, DecimalN = 0x6A, NumericN = 0x6C, Date = 0x28, Time = 0x29, DateTime2 = 0x2A, DateTimeOffset = 0x2B,
        VarBinary = 0xA5, Binary = 0xAD, VarChar = 0xA7, Char = 0xAF, NVarChar = 0xE7, NChar = 0xEF,
        Text = 0x23, NText = 0x63, Image = 0x22, Xml = 0xF1;

    /// <summary>SQL_Latin1_General_CP1_CI_AS (LCID 0x409, sort id 52: code page 1252).</summary>
    public static readonly byte[] DefaultCollation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    static readonly DateTime Epoch1900 = new(1900, 1, 1);
    static readonly Encoding Ansi;

    static TdsType()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // Non-Unicode strings are always encoded and decoded as code page 1252, whatever collation
        // a column carries, whereas SQL Server uses the code page of each column's collation.
        Ansi = Encoding.GetEncoding(1252);
    }

    public byte Type;
    public int Len;
    public byte Prec, Scale;
    public byte[] Collation;

    public static TdsType Of(byte type, int len = 0, byte prec = 0, byte scale = 0) =>
        new() { Type = type, Len = len, Prec = prec, Scale = scale, Collation = IsChars(type) ? DefaultCollation : null };
    public static TdsType Int(int len) => Of(IntN, len);
    public static TdsType Float(int len) => Of(FltN, len);
    public static TdsType NVarCharOf(long chars) => Of(NVarChar, chars is > 0 and <= 4000 ? (int)chars * 2 : 0xFFFF);
    public static TdsType VarBinaryOf(long n) => Of(VarBinary, n is > 0 and <= 8000 ? (int)n : 0xFFFF);
    public static TdsType Decimal(int prec, int scale)
    {
        prec = Math.Clamp(prec, 1, 38);
        scale = Math.Clamp(scale, 0, prec);
        // SQL Server itself describes a decimal column with 5, 9, 13 or 17 bytes according to its
        // precision; every decimal type built here claims 17.
        return Of(DecimalN, 17, (byte)prec, (byte)scale); // SqlBulkCopy writes 17-byte values whatever the precision
    }

    static bool IsChars(byte t) => t is VarChar or Char or NVarChar or NChar or Text or NText;
    bool IsUnicode => Type is NVarChar or NChar or NText or Xml;
    public bool IsPlp => Type == Xml || (Len == 0xFFFF && Type is VarBinary or VarChar or NVarChar);
    public bool IsString => IsChars(Type) || Type == Xml;
    public string SqlName => Type switch
    {
        NVarChar or NChar or NText => "nvarchar", VarChar or Char or Text => "varchar", IntN => Len switch { 1 => "tinyint", 2 => "smallint", 8 => "bigint", _ => "int" },
        Int1 => "tinyint", Int2 => "smallint", Int4 => "int", Int8 => "bigint", BitN or Bit => "bit", FltN or Flt8 => "float", Flt4 => "real",
        DecimalN or NumericN => "numeric", Xml => "xml", VarBinary or Binary or Image => "varbinary", _ => "datetime",
    };

    static int FixedLen(byte t) => t switch
    {
        Int1 or Bit => 1, Int2 => 2, Int4 or DateTim4 or Flt4 or Money4 => 4, Int8 or Money or DateTime or Flt8 => 8, _ => -1,
    };

    static int TimeLen(int scale) => scale <= 2 ? 3 : scale <= 4 ? 4 : 5;

    public static TdsType ReadInfo(Reader r)
    {
        var t = new TdsType { Type = r.U8() };
        int fixedLen = FixedLen(t.Type);
        if (fixedLen > 0) { t.Len = fixedLen; return t; }
        switch (t.Type)
        {
            case IntN: case BitN: case FltN: case DateTimeN: case MoneyN: case Guid: t.Len = r.U8(); break;
            case DecimalN: case NumericN: t.Len = r.U8(); t.Prec = r.U8(); t.Scale = r.U8(); break;
            case Date: t.Len = 3; break;
            case Time: case DateTime2: case DateTimeOffset: t.Scale = r.U8(); break;
            case VarBinary: case Binary: t.Len = r.U16(); break;
            case VarChar: case Char: case NVarChar: case NChar: t.Len = r.U16(); t.Collation = r.Bytes(5); break;
            case Text: case NText: t.Len = r.I32(); t.Collation = r.Bytes(5); break;
            case Image: t.Len = r.I32(); break;
            case Xml: if (r.U8() != 0) { r.BVarChar(); r.BVarChar(); r.UsVarChar(); } break;
            // Types not listed here, such as sql_variant or user-defined types, throw, whereas SQL
            // Server accepts them.
            default: throw new NotSupportedException($"TDS data type 0x{t.Type:X2} is not supported by the SQL Server stand-in");
        }
        return t;
    }

    public void WriteInfo(Writer w)
    {
        w.U8(Type);
        switch (Type)
        {
            case IntN: case BitN: case FltN: case DateTimeN: case MoneyN: case Guid: w.U8(Len); break;
            case DecimalN: case NumericN: w.U8(Len); w.U8(Prec); w.U8(Scale); break;
            case Time: case DateTime2: case DateTimeOffset: w.U8(Scale); break;
            case VarBinary: case Binary: w.U16(Len); break;
            case VarChar: case Char: case NVarChar: case NChar: w.U16(Len); w.Bytes(Collation ?? DefaultCollation); break;
            case Text: case NText: w.I32(Len); w.Bytes(Collation ?? DefaultCollation); break;
            case Image: w.I32(Len); break;
            case Xml: w.U8(0); break;
        }
    }

    /// <summary>Reads one value as a .NET object (null for NULL).</summary>
    public object ReadValue(Reader r)
    {
        int n = FixedLen(Type);
        if (n < 0)
        {
            if (IsPlp) return Decode(r.Plp());
            switch (Type)
            {
                case VarBinary: case Binary: case VarChar: case Char: case NVarChar: case NChar:
                    n = r.U16();
                    return n == 0xFFFF ? null : Decode(r.Bytes(n));
                case Text: case NText: case Image:
                    n = r.I32();
                    return n == -1 ? null : Decode(r.Bytes(n));
                default:
                    n = r.U8();
                    if (n == 0) return null;
                    break;
            }
        }
        switch (Type)
        {
            case IntN: case Int1: case Int2: case Int4: case Int8:
                ulong u = r.UInt(n);
                return n switch { 1 => (byte)u, 2 => (short)u, 4 => (int)u, _ => (object)(long)u };
            case BitN: case Bit: return r.U8() != 0;
            case FltN: case Flt4: case Flt8:
                return n == 4 ? BitConverter.Int32BitsToSingle(r.I32()) : BitConverter.Int64BitsToDouble(r.I64());
            case MoneyN: case Money: case Money4:
                return (n == 4 ? r.I32() : ((long)r.I32() << 32) | r.U32()) / 10000m;
            case DateTimeN: case DateTime: case DateTim4:
                if (n == 4) return Epoch1900.AddDays(r.U16()).AddMinutes(r.U16());
                return Epoch1900.AddDays(r.I32()).AddTicks((long)Math.Round(r.U32() * (TimeSpan.TicksPerSecond / 300.0)));
            case Guid: return new System.Guid(r.Bytes(16));
            case DecimalN: case NumericN:
                bool positive = r.U8() == 1;
                var mag = new BigInteger(r.Bytes(n - 1), isUnsigned: true);
                return ToDecimal(positive ? mag : -mag, Scale);
            case Date: return System.DateTime.MinValue.AddDays(r.UInt(3));
            case Time: return ReadTime(r, n);
            case DateTime2:
            {
                var time = ReadTime(r, n - 3);
                return System.DateTime.MinValue.AddDays(r.UInt(3)) + time;
            }
            case DateTimeOffset:
            {
                var time = ReadTime(r, n - 5);
                var utc = System.DateTime.MinValue.AddDays(r.UInt(3)) + time;
                var offset = TimeSpan.FromMinutes((short)r.U16());
                return new DateTimeOffset(utc + offset, offset);
            }
        }
        throw new NotSupportedException($"TDS data type 0x{Type:X2}");
    }

    TimeSpan ReadTime(Reader r, int len)
    {
        ulong units = r.UInt(len);
        for (int i = Scale; i < 7; i++) units *= 10;
        return TimeSpan.FromTicks((long)units);
    }

    static decimal ToDecimal(BigInteger unscaled, int scale)
    {
        var s = BigInteger.Abs(unscaled).ToString(CultureInfo.InvariantCulture).PadLeft(scale + 1, '0');
        if (scale > 0) s = s.Insert(s.Length - scale, ".");
        return decimal.Parse((unscaled.Sign < 0 ? "-" : "") + s, NumberStyles.Number, CultureInfo.InvariantCulture);
    }

    object Decode(byte[] b)
    {
        if (b == null || !IsString) return b;
        var s = IsUnicode ? Encoding.Unicode.GetString(b) : Ansi.GetString(b);
        return Type == Xml ? s.TrimStart('\uFEFF') : s;
    }

    /// <summary>Writes one value in this type's format, converting it as needed (null or DBNull for NULL).</summary>
    public void WriteValue(Writer w, object v)
    {
        if (v is DBNull) v = null;
        if (IsPlp || Type is VarBinary or Binary or VarChar or Char or NVarChar or NChar)
        {
            byte[] b = v == null ? null : v is byte[] bytes && !IsString ? bytes
                : IsUnicode ? Encoding.Unicode.GetBytes(Values.AsString(v)) : Ansi.GetBytes(Values.AsString(v));
            if (IsPlp) { w.Plp(b); return; }
            if (b == null) { w.U16(0xFFFF); return; }
            if (b.Length > Len) b = b[..Len];
            w.U16(b.Length); w.Bytes(b);
            return;
        }
        if (v == null) { w.U8(0); return; }
        var inv = CultureInfo.InvariantCulture;
        switch (Type)
        {
            case IntN: w.U8(Len); w.UInt((ulong)Convert.ToInt64(v, inv), Len); break;
            case BitN: w.U8(1); w.U8(Convert.ToBoolean(v, inv) ? 1 : 0); break;
            case FltN:
                w.U8(Len);
                if (Len == 4) w.I32(BitConverter.SingleToInt32Bits(Convert.ToSingle(v, inv)));
                else w.I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v, inv)));
                break;
            case MoneyN:
            {
                long m = (long)decimal.Round(Convert.ToDecimal(v, inv) * 10000m);
                w.U8(Len);
                if (Len == 4) w.I32((int)m); else { w.I32((int)(m >> 32)); w.I32((int)m); }
                break;
            }
            case DateTimeN:
            {
                var d = Values.AsDateTime(v);
                long ticks300 = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                int days = (d.Date - Epoch1900).Days;
                if (ticks300 >= 300L * 86400) { days++; ticks300 = 0; }
                w.U8(8); w.I32(days); w.I32((int)ticks300);
                break;
            }
            case Guid: w.U8(16); w.Bytes((v is System.Guid g ? g : System.Guid.Parse(Values.AsString(v))).ToByteArray()); break;
            case DecimalN: case NumericN:
            {
                decimal d = Math.Round(Convert.ToDecimal(v, inv), Scale, MidpointRounding.AwayFromZero);
                var digits = d.ToString("F" + Scale, inv).Replace(".", "").Replace("-", "");
                var mag = BigInteger.Parse(digits, inv).ToByteArray(isUnsigned: true);
                w.U8(Len); w.U8(d < 0 ? 0 : 1); w.Bytes(mag); w.Bytes(new byte[Len - 1 - mag.Length]);
                break;
            }
            case Time:
            {
                var t = v is TimeSpan ts ? ts : Values.AsDateTime(v).TimeOfDay;
                w.U8(TimeLen(Scale)); WriteTime(w, t);
                break;
            }
            case Date: w.U8(3); w.UInt((ulong)(Values.AsDateTime(v).Date - System.DateTime.MinValue).Days, 3); break;
            case DateTime2:
            {
                var d = Values.AsDateTime(v);
                w.U8(TimeLen(Scale) + 3); WriteTime(w, d.TimeOfDay); w.UInt((ulong)(d.Date - System.DateTime.MinValue).Days, 3);
                break;
            }
            case DateTimeOffset:
            {
                var d = v is DateTimeOffset o ? o : new DateTimeOffset(Values.AsDateTime(v), TimeSpan.Zero);
                var utc = d.UtcDateTime;
                w.U8(TimeLen(Scale) + 5); WriteTime(w, utc.TimeOfDay); w.UInt((ulong)(utc.Date - System.DateTime.MinValue).Days, 3);
                w.U16((short)d.Offset.TotalMinutes);
                break;
            }
            // Fixed-length types such as Int4, Flt8 or Money, and text, ntext and image values,
            // all reach this throw, though SQL Server can return each of them. Only the nullable
            // variants and the types handled above can be sent.
            default: throw new NotSupportedException($"cannot send values of TDS type 0x{Type:X2}");
        }
    }

    void WriteTime(Writer w, TimeSpan t)
    {
        ulong units = (ulong)t.Ticks;
        for (int i = Scale; i < 7; i++) units /= 10;
        w.UInt(units, TimeLen(Scale));
    }
}
