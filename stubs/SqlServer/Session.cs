// Stand-in for SQL Server, the local database of DSM, speaking TDS and storing on SQLite.
// This file is the TDS side of one client connection: PRELOGIN (no encryption), LOGIN7 (any
// SQL login), SQL batches, the sp_executesql RPC, transaction manager requests and attention,
// as TDS 7.4 (MS-TDS) lays them out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Little-endian reader over one TDS message.</summary>
    sealed class Rd
    {
        readonly byte[] b; public int P;
        public Rd(byte[] buf, int pos) { b = buf; P = pos; }
        public bool End => P >= b.Length;
        public byte U8() => b[P++];
        public ushort U16() { P += 2; return BitConverter.ToUInt16(b, P - 2); }
        public uint U32() { P += 4; return BitConverter.ToUInt32(b, P - 4); }
        public ulong U64() { P += 8; return BitConverter.ToUInt64(b, P - 8); }
        public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(b, P, r, 0, n); P += n; return r; }
        public string Chars(int n) { P += 2 * n; return Encoding.Unicode.GetString(b, P - 2 * n, 2 * n); }
    }

    /// <summary>Builds a TDS token stream.</summary>
    sealed class W
    {
        public readonly MemoryStream M = new MemoryStream();
        public void U8(int v) => M.WriteByte((byte)v);
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void I32(int v) { U16(v); U16(v >> 16); }
        public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
        public void Bytes(byte[] b) => M.Write(b, 0, b.Length);
        public void BVar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        /// <summary>DONE, DONEPROC or DONEINPROC; returns where its status sits.</summary>
        public int Done(int token, int status, int curCmd, long count)
        {
            U8(token); int at = (int)M.Position;
            U16(status); U16(curCmd); I64(count);
            return at;
        }

        public void Error(SqlError e)
        {
            var body = new W();
            body.I32(e.Number); body.U8(1); body.U8(e.Class); body.UsVar(e.Message);
            // State and line are always 1 and the procedure name is empty, unlike SQL Server,
            // which reports where in the batch the error arose.
            body.BVar("SQLSTANDIN"); body.BVar(""); body.I32(1);
            U8(0xAA); U16((int)body.M.Length); Bytes(body.M.ToArray());
        }

        public void EnvChange(int type, string now, string before)
        {
            U8(0xE3); U16(3 + 2 * (now.Length + before.Length)); U8(type); BVar(now); BVar(before);
        }

        public void EnvChange(int type, byte[] now, byte[] before)
        {
            U8(0xE3); U16(3 + now.Length + before.Length); U8(type);
            U8(now.Length); Bytes(now); U8(before.Length); Bytes(before);
        }
    }

    sealed class Session
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // SQL_Latin1_General_CP1_CI_AS
        static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        static int lastSpid = 50;

        readonly Server server;
        readonly TcpClient client;
        readonly Stream net;
        readonly int spid = System.Threading.Interlocked.Increment(ref lastSpid);
        int packetSize = 4096;
        byte packetId;
        Engine db;
        string loginDb;
        long tranId;

        public Session(Server server, TcpClient client) { this.server = server; this.client = client; net = client.GetStream(); }

        public void Run()
        {
            try
            {
                while (Read(out byte type, out byte status, out byte[] msg))
                {
                    if ((status & 0x18) != 0 && db != null) db.Reset(loginDb);   // RESETCONNECTION(_SKIPTRAN)
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(msg)) return; break;
                        case 0x01: Batch(msg); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E: Transaction(msg); break;
                        case 0x06: var w = new W(); w.Done(0xFD, 0x20, 0, 0); Send(w); break;   // attention
                        default: throw new IOException("unexpected TDS packet type " + type);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("session " + spid + ": " + e); }
            finally { db?.Dispose(); client.Dispose(); }
        }

        bool Read(out byte type, out byte status, out byte[] msg)
        {
            var buf = new MemoryStream();
            var hdr = new byte[8];
            type = status = 0; msg = null;
            bool first = true;
            do
            {
                if (!Fill(hdr)) return false;
                if (first) { type = hdr[0]; status = hdr[1]; first = false; }
                var body = new byte[((hdr[2] << 8) | hdr[3]) - 8];
                if (!Fill(body)) return false;
                buf.Write(body, 0, body.Length);
            } while ((hdr[1] & 1) == 0);
            msg = buf.ToArray();
            return true;
        }

        bool Fill(byte[] b)
        {
            for (int got = 0, n; got < b.Length; got += n)
                if ((n = net.Read(b, got, b.Length - got)) == 0) return false;
            return true;
        }

        void Send(W w)
        {
            byte[] data = w.M.ToArray();
            int off = 0;
            do
            {
                int len = Math.Min(packetSize - 8, data.Length - off);
                bool last = off + len >= data.Length;
                net.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((len + 8) >> 8), (byte)(len + 8), (byte)(spid >> 8), (byte)spid, packetId++, 0 }, 0, 8);
                net.Write(data, off, len);
                off += len;
            } while (off < data.Length);
            net.Flush();
        }

        static int SkipHeaders(byte[] msg) => msg.Length >= 4 ? (int)BitConverter.ToUInt32(msg, 0) : 0;

        // ---- login ----

        void PreLogin()
        {
            // VERSION 15.0.2000, ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT = 0 (match), MARS = off
            var options = new (byte Token, byte[] Data)[]
                { (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (4, new byte[] { 0 }) };
            var w = new W();
            int off = options.Length * 5 + 1;
            foreach (var o in options)
            {
                w.U8(o.Token); w.U8(off >> 8); w.U8(off); w.U8(0); w.U8(o.Data.Length);
                off += o.Data.Length;
            }
            w.U8(0xFF);
            foreach (var o in options) w.Bytes(o.Data);
            Send(w);
        }

        bool Login(byte[] msg)
        {
            var r = new Rd(msg, 8);
            packetSize = Math.Clamp((int)r.U32(), 512, 32767);
            string Field(int at) { var f = new Rd(msg, at); int o = f.U16(), n = f.U16(); return new Rd(msg, o).Chars(n); }
            // The password field is never read, so any SQL login gets in, unlike SQL Server, which
            // checks it and fails a wrong one with error 18456.
            string user = Field(40), database = Field(68);
            if (database.Length == 0) database = "master";
            var w = new W();
            if ((msg[25] & 0x80) != 0 || !server.Exists(database))
            {
                w.Error((msg[25] & 0x80) != 0
                    ? new SqlError(18452, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.", 14)
                    : new SqlError(4060, $"Cannot open database \"{database}\" requested by the login. The login failed.", 11));
                w.Done(0xFD, 0x02, 0, 0);
                Send(w);
                return false;
            }
            db = new Engine(server, database);
            loginDb = database;
            w.EnvChange(1, database, "master");
            w.EnvChange(7, Collation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            w.EnvChange(4, packetSize.ToString(Inv), "4096");
            const string prog = "Microsoft SQL Server";
            w.U8(0xAD); w.U16(10 + 2 * prog.Length); w.U8(1);
            w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });                      // TDS 7.4
            w.BVar(prog); w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Done(0xFD, 0, 0, 0);
            Send(w);
            Console.WriteLine($"session {spid}: login {user} to {database}");
            return true;
        }

        // ---- requests ----

        void Batch(byte[] msg)
        {
            int at = SkipHeaders(msg);
            Send(Execute(Encoding.Unicode.GetString(msg, at, msg.Length - at), new Dictionary<string, object>(), false));
        }

        void Rpc(byte[] msg)
        {
            var r = new Rd(msg, SkipHeaders(msg));
            int nameLen = r.U16();
            string proc = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "#") : r.Chars(nameLen);
            r.U16();                                                          // option flags
            var args = new List<(string Name, object Value)>();
            while (!r.End && r.U8() is byte n && n != 0xFF && n != 0x80)
            {
                r.P--;
                string name = r.Chars(r.U8()).ToLowerInvariant();
                r.U8();                                                       // status flags
                args.Add((name, Value(r)));
            }
            var w = new W();
            // Only sp_executesql and sp_reset_connection run here; any other name, or any
            // procedure id but 10, gives error 2812, unlike SQL Server, which runs any procedure
            // that exists.
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && args.Count > 0 && args[0].Value is string sql)
            {
                var prms = new Dictionary<string, object>();
                foreach (var a in args.Skip(2)) prms[a.Name] = a.Value;
                w = Execute(sql, prms, true);
            }
            else if (proc.Equals("sp_reset_connection", StringComparison.OrdinalIgnoreCase))
            {
                db.Reset(loginDb);
                w.Done(0xFE, 0, 0, 0);
            }
            else
            {
                w.Error(new SqlError(2812, $"Could not find stored procedure '{proc}'."));
                w.Done(0xFE, 0x02, 0, 0);
            }
            Send(w);
        }

        /// <summary>Runs a batch: a result set and a DONE (DONEINPROC within sp_executesql) per
        /// statement; the first error ends the batch with an ERROR token.</summary>
        W Execute(string sql, Dictionary<string, object> prms, bool inProc)
        {
            var w = new W();
            int doneToken = inProc ? 0xFF : 0xFD, last = -1;
            try
            {
                foreach (Result res in db.Run(sql, prms))
                {
                    if (res.NewDatabase != null) { w.EnvChange(1, res.NewDatabase, ""); continue; }
                    int count = db.NoCount ? 0 : 0x10, cmd = res.CurCmd;
                    if (res.Names != null) { ResultSet(w, res); cmd = 0xC1; }
                    else if (res.Affected < 0) count = 0;
                    last = w.Done(doneToken, 0x01 | count, cmd, Math.Max(res.Affected, 0));
                }
                // RETURNSTATUS is always 0 and no output parameter comes back, unlike SQL Server,
                // which returns the real status and a RETURNVALUE token for each output parameter.
                if (inProc) { w.U8(0x79); w.I32(0); w.Done(0xFE, 0, 0, 0); }
                else if (last < 0) w.Done(0xFD, 0, 0, 0);
                else w.M.GetBuffer()[last] &= 0xFE;                           // the last DONE ends the reply
            }
            catch (Exception x)
            {
                SqlError e = x as SqlError ?? (x is Microsoft.Data.Sqlite.SqliteException se ? Engine.Map(se) : new SqlError(50000, x.Message));
                Console.WriteLine($"session {spid}: error {e.Number}: {e.Message}\n    in: {sql}");
                w.Error(e);
                w.Done(inProc ? 0xFE : 0xFD, 0x02, 0, 0);
            }
            return w;
        }

        void Transaction(byte[] msg)
        {
            var r = new Rd(msg, SkipHeaders(msg));
            int request = r.U16();
            var w = new W();
            byte[] id = BitConverter.GetBytes(tranId);
            try
            {
                switch (request)
                {
                    case 5: db.Exec("BEGIN"); id = BitConverter.GetBytes(++tranId); w.EnvChange(8, id, new byte[0]); break;
                    case 7: db.Exec("COMMIT"); w.EnvChange(9, new byte[0], id); break;
                    case 8: db.Exec("ROLLBACK"); w.EnvChange(10, new byte[0], id); break;
                    default: throw new SqlError(50000, "Transaction request " + request + " is not supported by the SQL Server stand-in.");
                }
                w.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e) when (e is SqlError || e is Microsoft.Data.Sqlite.SqliteException)
            {
                w.Error(e as SqlError ?? new SqlError(3902, e.Message));
                w.Done(0xFD, 0x02, 0, 0);
            }
            Send(w);
        }

        // ---- parameter values (TYPE_INFO + value) ----

        object Value(Rd r)
        {
            byte type = r.U8();
            switch (type)
            {
                case 0x30: return (long)r.U8();                                             // INT1 .. INT8
                case 0x34: return (long)(short)r.U16();
                case 0x38: return (long)(int)r.U32();
                case 0x7F: return (long)r.U64();
                case 0x32: return r.U8() != 0;
                case 0x3E: return BitConverter.Int64BitsToDouble((long)r.U64());
                case 0x3D: return DateTimeValue(r, 8);
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:     // INTN BITN FLTN MONEYN DATETIMN GUIDN
                {
                    r.U8();
                    int n = r.U8();
                    if (n == 0) return null;
                    switch (type)
                    {
                        case 0x26: return n == 1 ? r.U8() : n == 2 ? (short)r.U16() : n == 4 ? (int)r.U32() : (long)r.U64();
                        case 0x68: return r.U8() != 0;
                        case 0x6D: return n == 4 ? BitConverter.Int32BitsToSingle((int)r.U32()) : BitConverter.Int64BitsToDouble((long)r.U64());
                        case 0x6E: return n == 4 ? (int)r.U32() / 10000m : (((long)r.U32() << 32) | r.U32()) / 10000m;
                        case 0x6F: return DateTimeValue(r, n);
                        default: return new Guid(r.Bytes(16));
                    }
                }
                case 0x6A: case 0x6C:                                                        // DECIMALN NUMERICN
                {
                    r.U8(); r.U8(); int scale = r.U8(), n = r.U8();
                    if (n == 0) return null;
                    bool positive = r.U8() == 1;
                    var v = (decimal)new BigInteger(r.Bytes(n - 1), isUnsigned: true) / (decimal)Math.Pow(10, scale);
                    return positive ? v : -v;
                }
                case 0x28: { int n = r.U8(); return n == 0 ? (object)null : Date3(r); }   // DATEN
                case 0x29: case 0x2A: case 0x2B:                                              // TIMEN DATETIME2N DATETIMEOFFSETN
                {
                    int scale = r.U8(), n = r.U8();
                    if (n == 0) return null;
                    int tn = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    var tb = new byte[8]; Array.Copy(r.Bytes(tn), tb, tn);
                    var time = TimeSpan.FromTicks(BitConverter.ToInt64(tb, 0) * (long)Math.Pow(10, 7 - scale));
                    if (type == 0x29) return time.ToString();
                    DateTime d = Date3(r) + time;
                    return type == 0x2A ? d : d.AddMinutes((short)r.U16());
                }
                case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD:          // (N)VARCHAR (N)CHAR VARBINARY BINARY
                {
                    int max = r.U16();
                    if (type != 0xA5 && type != 0xAD) r.Bytes(5);
                    byte[] data;
                    if (max == 0xFFFF) data = Plp(r);
                    else { int n = r.U16(); data = n == 0xFFFF ? null : r.Bytes(n); }
                    return Text(type, data);
                }
                case 0x63: case 0x23: case 0x22:                                             // NTEXT TEXT IMAGE
                {
                    r.U32();
                    if (type != 0x22) r.Bytes(5);
                    uint n = r.U32();
                    return Text(type, n == 0xFFFFFFFF ? null : r.Bytes((int)n));
                }
                case 0xF1: r.U8(); return Text(0xE7, Plp(r));                               // XML without schema
                default: throw new SqlError(8016, $"Parameter data type 0x{type:X2} is not supported by the SQL Server stand-in.");
            }
        }

        static object Text(byte type, byte[] data) =>
            data == null ? null : type == 0xA5 || type == 0xAD || type == 0x22 ? data
            : type == 0xA7 || type == 0xAF || type == 0x23 ? Encoding.Latin1.GetString(data) : (object)Encoding.Unicode.GetString(data);

        static byte[] Plp(Rd r)
        {
            if (r.U64() == ulong.MaxValue) return null;
            var m = new MemoryStream();
            for (uint n; (n = r.U32()) != 0; ) m.Write(r.Bytes((int)n), 0, (int)n);
            return m.ToArray();
        }

        static DateTime Date3(Rd r) => new DateTime(1, 1, 1).AddDays(r.U8() | (r.U8() << 8) | (r.U8() << 16));

        static DateTime DateTimeValue(Rd r, int n) => n == 4
            ? Epoch.AddDays(r.U16()).AddMinutes(r.U16())
            : Epoch.AddDays((int)r.U32()).AddMilliseconds(Math.Round(r.U32() * 10 / 3.0));

        // ---- result sets ----

        /// <summary>COLMETADATA and ROW tokens, built apart so a value that fails to convert leaves
        /// nothing half-written.</summary>
        void ResultSet(W into, Result res)
        {
            var w = new W();
            w.U8(0x81); w.U16(res.Names.Length);
            foreach (var (name, t) in res.Names.Zip(res.Types))
            {
                // Every column is announced as nullable and updatable, unlike SQL Server, which
                // reports each column's own nullability.
                w.I32(0); w.U16(0x0009);                                      // user type; nullable, updatable
                switch (t.Kind)
                {
                    case 'i': w.U8(0x26); w.U8(t.Size); break;
                    case 'b': w.U8(0x68); w.U8(1); break;
                    case 'f': w.U8(0x6D); w.U8(t.Size); break;
                    case 'd': w.U8(0x6C); w.U8(17); w.U8(t.Prec); w.U8(t.Scale); break;
                    // date, datetime2 and smalldatetime columns all go out as 8-byte DATETIMN,
                    // unlike SQL Server, which sends each in its own TDS type.
                    case 't': w.U8(0x6F); w.U8(8); break;
                    // char, varchar and uniqueidentifier columns also go out as NVARCHAR, unlike
                    // SQL Server, which sends them as VARCHAR or GUID.
                    case 's': w.U8(0xE7); w.U16(t.Size == 0 ? 0xFFFF : 2 * t.Size); w.Bytes(Collation); break;
                    default: w.U8(0xA5); w.U16(t.Size == 0 ? 0xFFFF : t.Size); break;
                }
                w.BVar(name);
            }
            foreach (object[] row in res.Rows)
            {
                w.U8(0xD1);
                for (int i = 0; i < row.Length; i++) Cell(w, res.Types[i], row[i]);
            }
            into.Bytes(w.M.ToArray());
        }

        void Cell(W w, ColType t, object v)
        {
            bool plp = (t.Kind == 's' || t.Kind == 'x') && t.Size == 0;
            if (v == null || v is DBNull)
            {
                if (plp) w.I64(-1);
                else if (t.Kind == 's' || t.Kind == 'x') w.U16(0xFFFF);
                else w.U8(0);
                return;
            }
            try
            {
                switch (t.Kind)
                {
                    case 'i':
                        long l = v is string si ? (long)decimal.Parse(si.Trim(), NumberStyles.Float, Inv) : Convert.ToInt64(v is double dd ? Math.Truncate(dd) : v, Inv);
                        w.U8(t.Size);
                        if (t.Size == 1) w.U8((int)l); else if (t.Size == 2) w.U16((int)l); else if (t.Size == 4) w.I32((int)l); else w.I64(l);
                        break;
                    case 'b':
                        bool b = v is string sb ? (sb.Trim() == "1" || sb.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ToDouble(v, Inv) != 0;
                        w.U8(1); w.U8(b ? 1 : 0);
                        break;
                    case 'f':
                        double f = Convert.ToDouble(v, Inv);
                        w.U8(t.Size);
                        if (t.Size == 4) w.I32(BitConverter.SingleToInt32Bits((float)f)); else w.I64(BitConverter.DoubleToInt64Bits(f));
                        break;
                    case 'd':
                        decimal m = v is string sm ? decimal.Parse(sm.Trim(), NumberStyles.Float, Inv) : Convert.ToDecimal(v, Inv);
                        m = decimal.Truncate(Math.Round(m, t.Scale, MidpointRounding.AwayFromZero) * (decimal)Math.Pow(10, t.Scale));
                        int[] bits = decimal.GetBits(m);
                        w.U8(17); w.U8(m < 0 ? 0 : 1); w.I32(bits[0]); w.I32(bits[1]); w.I32(bits[2]); w.I32(0);
                        break;
                    case 't':
                        DateTime d = v is string sd ? (DateTime.TryParseExact(sd, "yyyy-MM-dd HH:mm:ss.FFF", Inv, DateTimeStyles.None, out DateTime c) ? c : db.ToDate(sd))
                            : Epoch.AddDays(Convert.ToDouble(v, Inv));
                        int ticks = (int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                        w.U8(8); w.I32((d.Date - Epoch).Days + (ticks >= 25920000 ? 1 : 0)); w.I32(ticks % 25920000);
                        break;
                    default:
                        byte[] data = t.Kind == 'x' ? (v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, Inv)))
                            : Encoding.Unicode.GetBytes(v as string ?? (v is double x ? x.ToString("R", Inv) : Convert.ToString(v, Inv)));
                        if (!plp) { w.U16(data.Length); w.Bytes(data); break; }
                        w.I64(data.Length);
                        if (data.Length > 0) { w.I32(data.Length); w.Bytes(data); }
                        w.I32(0);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                throw new SqlError(245, $"Conversion failed when converting the value '{v}' to the column's data type.");
            }
        }
    }
}
