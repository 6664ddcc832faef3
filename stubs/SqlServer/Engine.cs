// Stand-in for SQL Server, the local database of DSM, speaking TDS and storing on SQLite.
// This file holds the databases: each is one SQLite file <name>.db in the data folder, and a
// session's statements run on it through Microsoft.Data.Sqlite after TSql has rewritten them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>Tables and their declared column types, read back from a database file.</summary>
    sealed class Schema
    {
        public long Version;
        public readonly Dictionary<string, List<(string Name, ColType Type)>> Tables =
            new Dictionary<string, List<(string, ColType)>>(StringComparer.OrdinalIgnoreCase);

        public ColType Col(string table, string column) =>
            Tables.TryGetValue(table ?? "", out var cols)
                ? cols.FirstOrDefault(c => string.Equals(c.Name, column, StringComparison.OrdinalIgnoreCase)).Type : null;
    }

    /// <summary>One statement's outcome: a result set (Names/Types/Rows) or a row count.</summary>
    sealed class Result
    {
        public string[] Names; public ColType[] Types; public List<object[]> Rows;
        public long Affected = -1; public int CurCmd; public string NewDatabase;
    }

    sealed class Server
    {
        public readonly string Dir;
        readonly Dictionary<string, Schema> schemas = new Dictionary<string, Schema>(StringComparer.OrdinalIgnoreCase);

        public Server(string dir) { Dir = Path.GetFullPath(dir); Directory.CreateDirectory(Dir); }

        public string PathOf(string db) =>
            Directory.GetFiles(Dir, "*.db").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), db, StringComparison.OrdinalIgnoreCase))
            ?? Path.Combine(Dir, db + ".db");
        public bool Exists(string db) => string.Equals(db, "master", StringComparison.OrdinalIgnoreCase) || File.Exists(PathOf(db));
        public IEnumerable<string> Names() =>
            new[] { "master" }.Concat(Directory.GetFiles(Dir, "*.db").Select(Path.GetFileNameWithoutExtension)
                .Where(n => !string.Equals(n, "master", StringComparison.OrdinalIgnoreCase)));

        public Schema SchemaOf(SqliteConnection c, string db)
        {
            long version = (long)Scalar(c, "PRAGMA schema_version");
            lock (schemas)
            {
                if (schemas.TryGetValue(db, out Schema s) && s.Version == version) return s;
                s = new Schema { Version = version };
                s.Tables["sysdatabases"] = new List<(string, ColType)>
                    { ("name", ColType.Parse("nvarchar(128)")), ("dbid", ColType.Parse("smallint")) };
                var names = new List<string>();
                using (var cmd = new SqliteCommand("SELECT name FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite%'", c))
                using (var r = cmd.ExecuteReader()) while (r.Read()) names.Add(r.GetString(0));
                foreach (string table in names)
                {
                    var cols = new List<(string, ColType)>();
                    using (var cmd = new SqliteCommand("SELECT name, type FROM pragma_table_info($t)", c))
                    {
                        cmd.Parameters.AddWithValue("$t", table);
                        using (var r = cmd.ExecuteReader())
                            while (r.Read())
                            {
                                ColType ct = ColType.Parse(r.GetString(1));
                                if (ct != null) ct.Identity = r.GetString(1) == "INTEGER";
                                cols.Add((r.GetString(0), ct));
                            }
                    }
                    s.Tables[table] = cols;
                }
                return schemas[db] = s;
            }
        }

        static object Scalar(SqliteConnection c, string sql) { using (var cmd = new SqliteCommand(sql, c)) return cmd.ExecuteScalar(); }

        /// <summary>Creates database db from a T-SQL script (GO lines separate batches). ALTER TABLE
        /// ... ADD statements are folded into their CREATE TABLE first, as SQLite cannot add
        /// constraints later. A failing script leaves no file behind.</summary>
        public void CreateFromScript(string db, string script)
        {
            var stmts = new List<List<Tok>>();
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                stmts.AddRange(TSql.Split(TSql.Tokenize(batch)));
            stmts.ForEach(TSql.StripPrefixes);
            var creates = stmts.Where(t => t.Count > 3 && t[0].Is("create") && t[1].Is("table"))
                .ToDictionary(t => t[2].Text, StringComparer.OrdinalIgnoreCase);
            foreach (var t in stmts.Where(t => t.Count > 2 && t[0].Is("alter") && t[1].Is("table")).ToList())
            {
                stmts.Remove(t);
                int add = t.FindIndex(x => x.Is("add"));
                if (add < 0) continue;                                   // CHECK / NOCHECK CONSTRAINT
                if (!creates.TryGetValue(t[2].Text, out var create)) throw new SqlError(4902, $"Cannot find the object \"{t[2].Text}\".");
                foreach (var item in TSql.SplitTop(t.GetRange(add + 1, t.Count - add - 1)))
                    Fold(create, item);
            }
            try
            {
                using (var e = new Engine(this, db))
                {
                    e.Exec("BEGIN");
                    foreach (var t in stmts)
                    {
                        if (t[0].Is("use", "set", "print", "go", "begin", "commit") || (t.Count > 1 && t[0].Is("create", "alter") && t[1].Is("database"))
                            || t.Exists(x => x.Is("sp_addextendedproperty"))) continue;   // server-level and descriptive statements
                        try { foreach (Result unused in e.Run(t, new Dictionary<string, object>())) { } }
                        catch (SqlError x) { throw new SqlError(x.Number, x.Message + " in: " + string.Join(" ", t)); }
                    }
                    e.Exec("COMMIT");
                }
            }
            catch
            {
                SqliteConnection.ClearAllPools();
                foreach (string f in new[] { "", "-wal", "-shm" }) File.Delete(PathOf(db) + f);
                throw;
            }
        }

        /// <summary>Adds one ALTER TABLE ... ADD item to a CREATE TABLE: [CONSTRAINT n] DEFAULT x FOR
        /// col goes onto the column, anything else (a constraint or a column) becomes a new item.</summary>
        static void Fold(List<Tok> create, List<Tok> item)
        {
            int open = create.FindIndex(x => x.IsOp("(")), close = TSql.Match(create, open);
            int def = item.FindIndex(x => x.Is("default")), fr = item.FindLastIndex(x => x.Is("for"));
            if (def < 0 || fr < def)
            {
                create.Insert(close, new Tok(K.Op, ","));
                create.InsertRange(close + 1, item);
                return;
            }
            string col = item[fr + 1].Text;
            int depth = 0, start = open + 1;
            for (int j = open + 1; j <= close; j++)
            {
                if (create[j].IsOp("(")) depth++;
                else if (create[j].IsOp(")") && depth-- > 0) continue;
                if (depth == 0 && (create[j].IsOp(",") || j == close))
                {
                    if (string.Equals(create[start].Text, col, StringComparison.OrdinalIgnoreCase))
                    {
                        create.InsertRange(j, item.GetRange(def, fr - def));
                        return;
                    }
                    start = j + 1;
                }
            }
            throw new SqlError(207, $"Invalid column name '{col}'.");
        }
    }

    /// <summary>A session's side of a database: its SQLite connection and session options.</summary>
    sealed class Engine : IDisposable
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly Server server;
        public SqliteConnection Conn;
        public string Database;
        public string DateFormat = "mdy";
        public bool NoCount;

        public Engine(Server server, string db) { this.server = server; Open(db); }

        void Open(string db)
        {
            Conn?.Dispose();
            Conn = new SqliteConnection($"Data Source={server.PathOf(db)};Foreign Keys=True;Default Timeout=30");
            Conn.Open();
            Exec("PRAGMA journal_mode=WAL");
            Conn.CreateFunction("todt", (object v) => v is string s ? TSql.Canon(ToDate(s)) : v);
            Conn.CreateFunction("len", (object v) => v == null || v is DBNull ? (object)DBNull.Value
                : Convert.ToString(v, Inv).TrimEnd(' ').Length);
            Database = db;
        }

        public void Dispose() => Conn?.Dispose();

        public void Exec(string sql) { using (var cmd = new SqliteCommand(sql, Conn)) cmd.ExecuteNonQuery(); }

        /// <summary>Resets what sp_reset_connection resets.</summary>
        public void Reset(string loginDb)
        {
            // Only an open transaction, DATEFORMAT, NOCOUNT and the current database are reset
            // here. SQL Server's sp_reset_connection also resets the other SET options and drops
            // the session's temporary tables, so temp.sysdatabases survives a reset.
            if (SQLitePCL.raw.sqlite3_get_autocommit(Conn.Handle) == 0) Exec("ROLLBACK");
            DateFormat = "mdy"; NoCount = false;
            if (Database != loginDb) Open(loginDb);
        }

        public DateTime ToDate(string s)
        {
            if (s.Trim().Length == 0) return new DateTime(1900, 1, 1);
            if (TSql.TryParseDate(s, DateFormat, out DateTime d)) return d;
            throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
        }

        public IEnumerable<Result> Run(string sql, Dictionary<string, object> prms)
        {
            foreach (List<Tok> t in TSql.Split(TSql.Tokenize(sql)))
                foreach (Result r in Run(t, prms)) yield return r;
        }

        public IEnumerable<Result> Run(List<Tok> t, Dictionary<string, object> prms)
        {
            TSql.StripPrefixes(t);
            Tok f = t[0];
            if (f.Is("set"))
            {
                if (t.Count > 2 && t[1].Is("dateformat"))
                {
                    string order = t[2].Text.ToLowerInvariant();
                    if (order.Length != 3 || order.Distinct().Count() != 3 || order.Any(ch => !"dmy".Contains(ch)))
                        throw new SqlError(2741, $"SET DATEFORMAT date order '{t[2].Text}' is invalid.");
                    DateFormat = order;
                }
                else if (t.Count > 2 && t[1].Is("nocount")) NoCount = t[2].Is("on");
                else if (t.Count > 1 && t[1].Kind == K.Param) throw Unsupported("SET @variable");
                // SET options other than DATEFORMAT and NOCOUNT are accepted and ignored here,
                // unlike SQL Server, which applies them.
                yield break;
            }
            // PRINT sends nothing back here, while SQL Server returns the text to the client as an
            // informational message.
            if (f.Is("print")) yield break;
            if (f.Is("use"))
            {
                string db = t[1].Text;
                if (!server.Exists(db)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
                Open(db);
                yield return new Result { NewDatabase = db };
                yield break;
            }
            // Variables, control flow and procedure calls fail here with error 50000, where SQL
            // Server runs them.
            if (f.Is("declare", "if", "while", "exec", "execute", "return")) throw Unsupported(f.Text.ToUpperInvariant());
            if (f.Is("create") && t.Count > 2 && t[1].Is("database"))
            {
                // An existing database is opened and left as it is, so no error is raised. SQL
                // Server fails when the database already exists.
                using (var c = new SqliteConnection($"Data Source={server.PathOf(t[2].Text)}")) { c.Open(); }
                yield return new Result();
                yield break;
            }
            TSql.RewriteFunctions(t);
            // TRUNCATE becomes a plain DELETE here, so an AUTOINCREMENT counter in sqlite_sequence
            // keeps its value. SQL Server's TRUNCATE TABLE resets IDENTITY to its seed.
            if (f.Is("truncate")) { t.RemoveAt(1); t[0] = new Tok(K.Word, "DELETE FROM"); }
            var post = new List<string>();
            var over = new Dictionary<string, object>();
            Schema schema = server.SchemaOf(Conn, Database);
            string sql;
            // ALTER TABLE ... CHECK/NOCHECK CONSTRAINT is skipped without effect, where SQL Server
            // enables or disables the constraint.
            if (f.Is("create") && t.Count > 2 && t[1].Is("table")) sql = CreateTable(t, post);
            else if (f.Is("create") && t.Exists(x => x.Is("index"))) sql = CreateIndex(t);
            else if (f.Is("alter") && t.Count > 4 && t[1].Is("table") && t.Exists(x => x.Is("check", "nocheck"))) yield break;
            else if (f.Is("alter") && t.Count > 4 && t[1].Is("table") && t[3].Is("add") && !t[4].Is("constraint", "primary", "foreign", "unique", "check", "default"))
                sql = "ALTER TABLE " + t[2] + " ADD COLUMN " + Column(t.GetRange(4, t.Count - 4), out _, out _);
            else
            {
                if (f.Is("insert") && !t[1].Is("into")) t.Insert(1, new Tok(K.Word, "INTO"));
                TSql.RewriteTop(t);
                Rewrite(t, schema, prms, over);
                if (t.Exists(x => x.Is("sysdatabases"))) FillSysDatabases();
                sql = string.Join(" ", t);
            }
            Result res;
            try { res = Execute(sql, t, prms, over, schema); foreach (string p in post) Exec(p); }
            catch (SqliteException e) { throw Map(e); }
            catch (InvalidOperationException e) when (e.Message.StartsWith("Must add values"))
            { throw new SqlError(137, "Must declare the scalar variable \"" + Regex.Match(e.Message, @"[@$:]\w+").Value + "\"."); }
            res.CurCmd = f.Is("select") ? 0xC1 : f.Is("insert") ? 0xC3 : f.Is("delete") ? 0xC4 : f.Is("update") ? 0xC5 : 0;
            if (res.CurCmd == 0) res.Affected = -1;
            yield return res;
        }

        static SqlError Unsupported(string what) => new SqlError(50000, what + " is not supported by the SQL Server stand-in.");

        Result Execute(string sql, List<Tok> t, Dictionary<string, object> prms, Dictionary<string, object> over, Schema schema)
        {
            using (var cmd = new SqliteCommand(sql, Conn))
            {
                foreach (string name in t.Where(x => x.Kind == K.Param).Select(x => x.Text).Distinct())
                    if (over.TryGetValue(name, out object v) || prms.TryGetValue(name, out v))
                        cmd.Parameters.AddWithValue(name, ToSqlite(v));
                using (var r = cmd.ExecuteReader())
                {
                    if (r.FieldCount == 0) return new Result { Affected = r.RecordsAffected };
                    var res = new Result { Names = new string[r.FieldCount], Types = new ColType[r.FieldCount], Rows = new List<object[]>() };
                    var info = r.GetSchemaTable();
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        string name = r.GetName(i);
                        res.Names[i] = name.Contains('(') ? "" : name;
                        res.Types[i] = schema.Col(info.Rows[i]["BaseTableName"] as string, info.Rows[i]["BaseColumnName"] as string);
                    }
                    while (r.Read())
                    {
                        var row = new object[r.FieldCount];
                        r.GetValues(row);
                        res.Rows.Add(row);
                    }
                    for (int i = 0; i < res.Types.Length; i++) res.Types[i] = res.Types[i] ?? Infer(res.Rows, i);
                    res.Affected = res.Rows.Count;
                    return res;
                }
            }
        }

        static object ToSqlite(object v) => v switch
        {
            null => DBNull.Value,
            bool b => b ? 1L : 0L,
            DateTime d => TSql.Canon(d),
            decimal m => (double)m,
            float x => (double)x,
            byte or short or int => Convert.ToInt64(v),
            Guid g => g.ToString().ToUpperInvariant(),
            _ => v
        };

        static readonly Regex CanonRx = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d(\.\d{1,3})?$");

        /// <summary>Type of an expression column, from the values SQLite gave.</summary>
        static ColType Infer(List<object[]> rows, int i)
        {
            var vals = rows.Select(r => r[i]).Where(v => v != null && !(v is DBNull)).ToList();
            if (vals.Count == 0) return new ColType { Kind = 'i', Size = 4 };
            if (vals.Any(v => v is string))
                return vals.All(v => v is string s && CanonRx.IsMatch(s)) ? new ColType { Kind = 't' }
                    : new ColType { Kind = 's', Size = vals.Max(v => Convert.ToString(v, Inv).Length) <= 4000 ? 4000 : 0 };
            if (vals.Any(v => v is byte[])) return new ColType { Kind = 'x' };
            if (vals.Any(v => v is double)) return new ColType { Kind = 'f', Size = 8 };
            return new ColType { Kind = 'i', Size = vals.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? 4 : 8 };
        }

        void FillSysDatabases()
        {
            Exec("CREATE TEMP TABLE IF NOT EXISTS sysdatabases(name nvarchar(128) COLLATE NOCASE, dbid smallint); DELETE FROM temp.sysdatabases");
            int id = 1;
            foreach (string n in server.Names())
                using (var cmd = new SqliteCommand("INSERT INTO temp.sysdatabases VALUES ($n, $i)", Conn))
                {
                    cmd.Parameters.AddWithValue("$n", n);
                    cmd.Parameters.AddWithValue("$i", id++);
                    cmd.ExecuteNonQuery();
                }
        }

        public static SqlError Map(SqliteException e)
        {
            string m = e.Message.Replace("SQLite Error " + e.SqliteErrorCode + ": ", "");
            switch (e.SqliteExtendedErrorCode)
            {
                case 1555: case 2067: return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key. (" + m + ")", 14);
                case 787: return new SqlError(547, "The statement conflicted with a FOREIGN KEY constraint. (" + m + ")");
                case 275 when m.Contains("maxlen_"): return new SqlError(8152, "String or binary data would be truncated. (" + m + ")");
                case 1299: return new SqlError(515, "Cannot insert the value NULL into a column that does not allow nulls. (" + m + ")");
            }
            if (m.Contains("no such table")) return new SqlError(208, "Invalid object name. (" + m + ")");
            if (m.Contains("no such column")) return new SqlError(207, "Invalid column name. (" + m + ")");
            if (m.Contains("syntax error")) return new SqlError(102, "Incorrect syntax. (" + m + ")", 15);
            return new SqlError(50000, m);
        }

        // ---- DML: dates and string concatenation ----

        /// <summary>Date strings (literals and string parameters) set into, compared with, or
        /// inserted into datetime columns are read under the session's DATEFORMAT and stored as
        /// yyyy-MM-dd HH:mm:ss.fff; '+' next to a string becomes '||'.</summary>
        void Rewrite(List<Tok> t, Schema schema, Dictionary<string, object> prms, Dictionary<string, object> over)
        {
            var tables = t.Where(x => x.IsName && schema.Tables.ContainsKey(x.Text)).Select(x => x.Text).Distinct().ToList();
            ColType ColAt(int i) =>
                i >= 0 && i < t.Count && t[i].IsName && !(i + 1 < t.Count && (t[i + 1].IsOp(".") || t[i + 1].IsOp("(")))
                    ? tables.Select(tb => schema.Col(tb, t[i].Text)).FirstOrDefault(c => c != null) : null;
            bool IsStr(int i) => i >= 0 && i < t.Count &&
                (t[i].Kind == K.Str || (t[i].Kind == K.Param && prms.TryGetValue(t[i].Text, out object v) && v is string));
            bool IsDate(int i) => ColAt(i)?.Kind == 't';
            bool Alone(int i) => !(i + 1 < t.Count && t[i + 1].Kind == K.Op && "+-*/||".Contains(t[i + 1].Text))
                && !(i > 0 && t[i - 1].Kind == K.Op && "+-*/||".Contains(t[i - 1].Text));
            void SetDate(int i)
            {
                if (!IsStr(i) || !Alone(i)) return;
                if (t[i].Kind == K.Str) t[i] = new Tok(K.Str, TSql.Canon(ToDate(t[i].Text)));
                else over[t[i].Text] = TSql.Canon(ToDate((string)prms[t[i].Text]));
            }
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Kind == K.Op && (t[i].Text == "=" || t[i].Text == "<>" || t[i].Text == "!=" || t[i].Text == "<"
                    || t[i].Text == ">" || t[i].Text == "<=" || t[i].Text == ">="))
                {
                    if (IsDate(i - 1)) SetDate(i + 1);
                    if (IsDate(i + 1)) SetDate(i - 1);
                }
                else if (t[i].Is("between") && IsDate(i - 1) && i + 3 < t.Count && t[i + 2].Is("and")) { SetDate(i + 1); SetDate(i + 3); }
                else if (t[i].IsOp("+") && (IsStr(i - 1) || IsStr(i + 1) || ColAt(i - 1)?.Kind == 's' || ColAt(i + 1)?.Kind == 's'))
                    t[i] = new Tok(K.Op, "||");
            }
            // INSERT INTO t [(cols)] VALUES (...), (...)
            int values = t.FindIndex(x => x.Is("values"));
            if (!t[0].Is("insert") || values < 3 || !schema.Tables.TryGetValue(t[2].Text, out var tcols)) return;
            List<string> cols = t[3].IsOp("(")
                ? TSql.SplitTop(t.GetRange(4, TSql.Match(t, 3) - 4)).Select(c => c[0].Text).ToList()
                : tcols.Where(c => c.Type?.Identity != true).Select(c => c.Name).ToList();
            if (!t[3].IsOp("(") && cols.Count < tcols.Count)                  // IDENTITY is left out of VALUES
            {
                t.InsertRange(3, cols.SelectMany((c, k) => new[] { new Tok(K.Op, k == 0 ? "(" : ","), new Tok(K.Ident, c) }).Append(new Tok(K.Op, ")")));
                values = t.FindIndex(x => x.Is("values"));
            }
            for (int open = values + 1; open < t.Count && t[open].IsOp("("); )
            {
                int close = TSql.Match(t, open), k = 0, start = open + 1;
                for (int j = open + 1; j <= close; j++)
                {
                    if (t[j].IsOp("(")) { j = TSql.Match(t, j); continue; }
                    if (!t[j].IsOp(",") && j != close) continue;
                    if (j - start == 1 && k < cols.Count && schema.Col(t[2].Text, cols[k])?.Kind == 't') SetDate(start);
                    k++; start = j + 1;
                }
                open = close + 1;
                if (open < t.Count && t[open].IsOp(",")) open++;
            }
        }

        // ---- DDL ----

        /// <summary>CREATE TABLE in SQLite's terms: SQL Server's type names are kept (so the declared
        /// types come back), text columns compare case-insensitively, an IDENTITY primary key
        /// becomes INTEGER PRIMARY KEY AUTOINCREMENT (another IDENTITY column is filled by a
        /// trigger), and storage options (CLUSTERED, WITH (...), ON [PRIMARY]) are dropped.</summary>
        string CreateTable(List<Tok> t, List<string> post)
        {
            int open = t.FindIndex(x => x.IsOp("(")), close = TSql.Match(t, open);
            string table = t[open - 1].Text;
            var items = TSql.SplitTop(t.GetRange(open + 1, close - open - 1));
            bool IsConstraint(List<Tok> it) => it[0].Is("constraint", "primary", "foreign", "unique", "check");
            var pkItem = items.FirstOrDefault(it => IsConstraint(it) && it.Exists(x => x.Is("primary")));
            List<string> pk = null;
            if (pkItem != null)
            {
                int o = pkItem.FindIndex(x => x.IsOp("("));
                pk = TSql.SplitTop(pkItem.GetRange(o + 1, TSql.Match(pkItem, o) - o - 1)).Select(c => c[0].Text).ToList();
            }
            var defs = new List<string>();
            bool pkOnIdentity = false;
            foreach (var it in items.Where(it => !IsConstraint(it)))
            {
                string def = Column(it, out long? seed, out bool inlinePk);
                string name = it[0].Text;
                if (seed == null) { defs.Add(def); continue; }
                if (inlinePk || (pk != null && pk.Count == 1 && string.Equals(pk[0], name, StringComparison.OrdinalIgnoreCase)))
                {
                    var rest = it.Skip(1).SkipWhile(x => !x.Is("default", "check", "references")).ToList();
                    defs.Add(new Tok(K.Ident, name) + " INTEGER PRIMARY KEY AUTOINCREMENT " + string.Join(" ", rest));
                    pkOnIdentity = !inlinePk;
                    if (seed != 1) post.Add($"INSERT INTO sqlite_sequence(name, seq) VALUES ('{table.Replace("'", "''")}', {seed - 1})");
                }
                else
                {
                    defs.Add(Regex.Replace(def, @"\bNOT\s+NULL\b", "", RegexOptions.IgnoreCase));
                    // This trigger fills a second IDENTITY column with max + 1, so values freed by
                    // deleting the highest rows are handed out again. For example, with rows 1 to
                    // 5, deleting 5 and then inserting gives 5 again. SQL Server's IDENTITY would
                    // give 6.
                    string q = new Tok(K.Ident, table).ToString(), c = new Tok(K.Ident, name).ToString();
                    post.Add($"CREATE TRIGGER {new Tok(K.Ident, table + "_identity")} AFTER INSERT ON {q} WHEN new.{c} IS NULL BEGIN " +
                             $"UPDATE {q} SET {c} = (SELECT ifnull(max({c}), {seed - 1}) + 1 FROM {q}) WHERE rowid = new.rowid; END");
                }
            }
            foreach (var it in items.Where(it => IsConstraint(it) && !(pkOnIdentity && it == pkItem))) defs.Add(string.Join(" ", Clean(it)));
            return "CREATE TABLE " + new Tok(K.Ident, table) + " (" + string.Join(", ", defs) + ")";
        }

        /// <summary>One column definition: name, type (max becomes a large length), COLLATE NOCASE
        /// for text, and the rest without SQL Server-only options. seed is set for IDENTITY.</summary>
        static string Column(List<Tok> it, out long? seed, out bool inlinePk)
        {
            string type = it[1].Text.ToLowerInvariant();
            int j = 2;
            if (j < it.Count && it[j].IsOp("("))
            {
                int c = TSql.Match(it, j);
                type += "(" + string.Join(",", it.GetRange(j + 1, c - j - 1).Where(x => !x.IsOp(","))
                    .Select(x => x.Is("max") ? "2147483647" : x.Text)) + ")";
                j = c + 1;
            }
            var rest = Clean(it.GetRange(j, it.Count - j));
            seed = null;
            int id = rest.FindIndex(x => x.Is("identity"));
            if (id >= 0)
            {
                seed = 1;
                if (id + 1 < rest.Count && rest[id + 1].IsOp("("))
                {
                    int c = TSql.Match(rest, id + 1);
                    seed = long.Parse(rest[id + 2].Text, Inv);
                    rest.RemoveRange(id, c - id + 1);
                }
                else rest.RemoveAt(id);
            }
            int col = rest.FindIndex(x => x.Is("collate"));
            if (col >= 0) rest.RemoveRange(col, 2);
            inlinePk = rest.Exists(x => x.Is("primary"));
            ColType ct = ColType.Parse(type);
            string name = new Tok(K.Ident, it[0].Text).ToString();
            return name + " " + type + (ct?.Kind == 's' ? " COLLATE NOCASE " : " ") + string.Join(" ", rest)
                + (ct?.Kind == 's' && ct.Size > 0 ? $" CONSTRAINT {new Tok(K.Ident, "maxlen_" + it[0].Text)} CHECK (length({name}) <= {ct.Size})" : "");
        }

        /// <summary>Drops CLUSTERED, NONCLUSTERED, ROWGUIDCOL, NOT FOR REPLICATION, WITH (...) and
        /// ON filegroup.</summary>
        static List<Tok> Clean(List<Tok> it)
        {
            var r = new List<Tok>(it);
            for (int i = 0; i < r.Count; i++)
            {
                if (r[i].Is("clustered", "nonclustered", "rowguidcol", "sparse")) r.RemoveAt(i--);
                else if (r[i].Is("not") && i + 2 < r.Count && r[i + 1].Is("for") && r[i + 2].Is("replication")) r.RemoveRange(i--, 3);
                else if (r[i].Is("with") && i + 1 < r.Count && r[i + 1].IsOp("(")) { r.RemoveRange(i, TSql.Match(r, i + 1) - i + 1); i--; }
                else if (r[i].Is("on", "textimage_on") && i + 1 < r.Count && r[i + 1].IsName && !r[i + 1].Is("delete", "update")) r.RemoveRange(i--, 2);
            }
            return r;
        }

        static string CreateIndex(List<Tok> t)
        {
            var r = t.Where(x => !x.Is("clustered", "nonclustered")).ToList();
            int open = r.FindIndex(x => x.IsOp("("));
            return string.Join(" ", r.Take(TSql.Match(r, open) + 1));
        }
    }
}
