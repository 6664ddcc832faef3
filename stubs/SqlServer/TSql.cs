// Stand-in for SQL Server, the local database of DSM, speaking TDS and storing on SQLite.
// This file is the T-SQL side: it cuts a batch into statements and rewrites them into
// SQLite's dialect, only as far as DSM's statements need.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    enum K { Word, Ident, Str, Num, Param, Op, Raw }

    sealed class Tok
    {
        public K Kind;
        public string Text;   // Ident: the bare name; Str: the unquoted content; Param: lower-cased @name
        public Tok(K kind, string text) { Kind = kind; Text = text; }
        public bool Is(params string[] words) =>
            Kind == K.Word && words.Any(w => string.Equals(w, Text, StringComparison.OrdinalIgnoreCase));
        public bool IsOp(string op) => Kind == K.Op && Text == op;
        public bool IsName => Kind == K.Word || Kind == K.Ident;
        public override string ToString() => Kind switch
        {
            K.Ident => "\"" + Text.Replace("\"", "\"\"") + "\"",
            K.Str => "'" + Text.Replace("'", "''") + "'",
            _ => Text
        };
    }

    /// <summary>A T-SQL error as SQL Server would report it (number, class, text).</summary>
    sealed class SqlError : Exception
    {
        public int Number; public byte Class;
        public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
    }

    /// <summary>Declared type of a column, as far as TDS needs it.</summary>
    sealed class ColType
    {
        public char Kind;      // i int, b bit, f float, d decimal, t datetime, s nvarchar, x varbinary
        public int Size;       // i: bytes; f: 4/8; s, x: max length in chars/bytes, 0 = (max)
        public byte Prec, Scale;
        public bool Identity;  // declared INTEGER: an IDENTITY primary key as CREATE TABLE wrote it

        public static ColType Parse(string decl)
        {
            Match m = Regex.Match(decl ?? "", @"^\s*(\w+)\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?", RegexOptions.IgnoreCase);
            if (!m.Success) return null;
            int a = int.TryParse(m.Groups[2].Value, out int v) ? v : -1, b = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
            switch (m.Groups[1].Value.ToLowerInvariant())
            {
                case "int": case "integer": return new ColType { Kind = 'i', Size = 4 };
                case "bigint": return new ColType { Kind = 'i', Size = 8 };
                case "smallint": return new ColType { Kind = 'i', Size = 2 };
                case "tinyint": return new ColType { Kind = 'i', Size = 1 };
                case "bit": return new ColType { Kind = 'b' };
                // A length in float(n) is ignored, so float(24) and below stay 8 bytes, unlike SQL
                // Server, which stores them as real.
                case "float": return new ColType { Kind = 'f', Size = 8 };
                case "real": return new ColType { Kind = 'f', Size = 4 };
                case "decimal": case "numeric":
                    return new ColType { Kind = 'd', Prec = (byte)(a > 0 ? a : 18), Scale = (byte)b };
                case "money": return new ColType { Kind = 'd', Prec = 19, Scale = 4 };
                case "smallmoney": return new ColType { Kind = 'd', Prec = 10, Scale = 4 };
                case "datetime": case "datetime2": case "smalldatetime": case "date":
                    return new ColType { Kind = 't' };
                case "char": case "varchar": case "nchar": case "nvarchar":
                    // Any length above 4000 becomes (max) for char and varchar too, unlike SQL
                    // Server, which allows them up to 8000.
                    return new ColType { Kind = 's', Size = a > 0 && a <= 4000 ? a : a < 0 ? 1 : 0 };
                case "text": case "ntext": case "xml": return new ColType { Kind = 's' };
                case "sysname": return new ColType { Kind = 's', Size = 128 };
                case "uniqueidentifier": return new ColType { Kind = 's', Size = 36 };
                case "binary": case "varbinary": case "image":
                    return new ColType { Kind = 'x', Size = a > 0 && a <= 8000 ? a : 0 };
                default: return null;
            }
        }
    }

    static class TSql
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

        // ---- tokens and statements ----

        public static List<Tok> Tokenize(string sql)
        {
            var t = new List<Tok>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int e = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = e < 0 ? n : e + 2; continue;
                }
                if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'' || c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : c;
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.", 15);
                        if (sql[i] == close) { if (i + 1 < n && sql[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                        sb.Append(sql[i++]);
                    }
                    t.Add(new Tok(c == '\'' ? K.Str : K.Ident, sb.ToString()));
                    continue;
                }
                int s = i;
                if (c == '@')
                {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    t.Add(new Tok(K.Param, sql.Substring(s, i - s).ToLowerInvariant()));
                    continue;
                }
                if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
                {
                    i += 2;
                    while (i < n && Uri.IsHexDigit(sql[i])) i++;
                    t.Add(new Tok(K.Raw, "X'" + sql.Substring(s + 2, i - s - 2) + "'"));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < n && (sql[i] == 'e' || sql[i] == 'E'))
                    {
                        i++;
                        if (i < n && (sql[i] == '+' || sql[i] == '-')) i++;
                        while (i < n && char.IsDigit(sql[i])) i++;
                    }
                    t.Add(new Tok(K.Num, sql.Substring(s, i - s)));
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$')) i++;
                    t.Add(new Tok(K.Word, sql.Substring(s, i - s)));
                    continue;
                }
                string two = i + 1 < n ? sql.Substring(i, 2) : "";
                if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" || two == "!<" || two == "!>")
                { t.Add(new Tok(K.Op, two)); i += 2; continue; }
                t.Add(new Tok(K.Op, c.ToString()));
                i++;
            }
            return t;
        }

        static readonly string[] Starters =
            { "select", "insert", "update", "delete", "set", "create", "alter", "drop", "declare", "use", "exec", "execute",
              "print", "begin", "commit", "rollback", "if", "truncate", "while", "return" };

        /// <summary>Cuts a batch into statements: at ';' and where a statement keyword begins a new
        /// statement at the top level, as SQL Server reads batches without semicolons.</summary>
        public static List<List<Tok>> Split(List<Tok> toks)
        {
            var all = new List<List<Tok>>();
            var cur = new List<Tok>();
            int depth = 0;
            bool insertHasSource = false;
            foreach (Tok t in toks)
            {
                if (t.IsOp("(")) depth++;
                if (t.IsOp(")")) depth--;
                if (depth == 0 && t.IsOp(";")) { if (cur.Count > 0) all.Add(cur); cur = new List<Tok>(); continue; }
                if (depth == 0 && cur.Count > 0 && t.Is(Starters) && !ContinuesStatement(cur, t, insertHasSource))
                {
                    all.Add(cur); cur = new List<Tok>();
                }
                if (cur.Count == 0) insertHasSource = false;
                if (cur.Count > 0 && cur[0].Is("insert") && depth == 0 && t.Is("select", "values")) insertHasSource = true;
                cur.Add(t);
            }
            if (cur.Count > 0) all.Add(cur);
            return all;
        }

        static bool ContinuesStatement(List<Tok> cur, Tok t, bool insertHasSource)
        {
            Tok prev = cur[cur.Count - 1], first = cur[0];
            if (prev.Is("on") && t.Is("delete", "update")) return true;            // ON DELETE / ON UPDATE
            if (t.Is("if") && prev.Is("table", "index", "view")) return true;      // DROP TABLE IF EXISTS
            if (t.Is("set") && (prev.Is("delete", "update") || first.Is("update"))) return true;
            if (t.Is("select"))
                return prev.Is("union", "all", "except", "intersect", "as") || (first.Is("insert") && !insertHasSource);
            return false;
        }

        // ---- rewriting ----

        /// <summary>Drops database and schema prefixes (master..x, master.dbo.x, dbo.x) and maps
        /// sys.databases to sysdatabases.</summary>
        public static void StripPrefixes(List<Tok> t)
        {
            for (int i = 0; i + 2 < t.Count; i++)
            {
                if (!t[i].IsName || !t[i + 1].IsOp(".")) continue;
                if (t[i + 2].IsOp(".")) { t.RemoveRange(i, 3); i--; }
                else if (i + 4 < t.Count && t[i + 2].IsName && string.Equals(t[i + 2].Text, "dbo", StringComparison.OrdinalIgnoreCase) && t[i + 3].IsOp("."))
                { t.RemoveRange(i, 4); i--; }
                else if (string.Equals(t[i].Text, "dbo", StringComparison.OrdinalIgnoreCase) && t[i + 2].IsName) { t.RemoveRange(i, 2); i--; }
                else if (t[i].Is("sys") && t[i + 2].Is("databases")) { t.RemoveRange(i, 3); t.Insert(i, new Tok(K.Word, "sysdatabases")); }
            }
        }

        /// <summary>Function names and forms SQLite spells otherwise.</summary>
        public static void RewriteFunctions(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                bool call = i + 2 < t.Count && t[i + 1].IsOp("(") && t[i + 2].IsOp(")");
                if (call && t[i].Is("getdate", "sysdatetime")) { t.RemoveRange(i, 3); t.Insert(i, new Tok(K.Raw, "(" + Now + ")")); }
                else if (call && t[i].Is("getutcdate")) { t.RemoveRange(i, 3); t.Insert(i, new Tok(K.Raw, "(strftime('%Y-%m-%d %H:%M:%f','now'))")); }
                else if (call && t[i].Is("scope_identity")) { t.RemoveRange(i, 3); t.Insert(i, new Tok(K.Raw, "last_insert_rowid()")); }
                else if (t[i].Is("current_timestamp")) t[i] = new Tok(K.Raw, "(" + Now + ")");
                else if (t[i].Kind == K.Param && t[i].Text == "@@identity") t[i] = new Tok(K.Raw, "last_insert_rowid()");
                else if (t[i].Is("isnull") && i + 1 < t.Count && t[i + 1].IsOp("(")) t[i] = new Tok(K.Word, "ifnull");
                else if (t[i].Is("tran") && i > 0 && t[i - 1].Is("begin", "commit", "rollback")) t[i] = new Tok(K.Word, "transaction");
                else if (t[i].Is("convert", "cast") && i + 1 < t.Count && t[i + 1].IsOp("(")) RewriteCast(t, i);
            }
        }

        /// <summary>CONVERT(type, x [, style]) and CAST(x AS type): to a date through todt(), else to
        /// SQLite's CAST with the type's storage class.</summary>
        static void RewriteCast(List<Tok> t, int i)
        {
            int close = Match(t, i + 1);
            List<Tok> inner = t.GetRange(i + 2, close - i - 2), type, expr;
            if (t[i].Is("convert"))
            {
                List<List<Tok>> args = SplitTop(inner);
                // A third style argument is dropped, so CONVERT(varchar, d, 112) casts as if no
                // style were given, unlike SQL Server, which formats by the style.
                type = args[0]; expr = args.Count > 1 ? args[1] : new List<Tok>();
            }
            else
            {
                int depth = 0, asAt = -1;
                for (int j = 0; j < inner.Count; j++)
                {
                    if (inner[j].IsOp("(")) depth++; else if (inner[j].IsOp(")")) depth--;
                    else if (depth == 0 && inner[j].Is("as")) asAt = j;
                }
                if (asAt < 0) throw new SqlError(102, "Incorrect syntax near 'CAST'.");
                expr = inner.GetRange(0, asAt); type = inner.GetRange(asAt + 1, inner.Count - asAt - 1);
            }
            ColType ct = ColType.Parse(string.Join("", type.Select(x => x.Kind == K.Ident ? x.Text : x.ToString())));
            var repl = new List<Tok>();
            if (ct != null && ct.Kind == 't') { repl.Add(new Tok(K.Raw, "todt")); repl.Add(new Tok(K.Op, "(")); repl.AddRange(expr); repl.Add(new Tok(K.Op, ")")); }
            else
            {
                // decimal and money casts become REAL, a binary floating type, unlike SQL Server,
                // where they stay exact decimals.
                string to = ct == null ? "TEXT" : ct.Kind == 'i' || ct.Kind == 'b' ? "INTEGER" : ct.Kind == 'f' || ct.Kind == 'd' ? "REAL" : ct.Kind == 'x' ? "BLOB" : "TEXT";
                repl.Add(new Tok(K.Word, "CAST")); repl.Add(new Tok(K.Op, "(")); repl.AddRange(expr);
                repl.Add(new Tok(K.Word, "AS")); repl.Add(new Tok(K.Word, to)); repl.Add(new Tok(K.Op, ")"));
            }
            t.RemoveRange(i, close - i + 1);
            t.InsertRange(i, repl);
        }

        /// <summary>Index of the ')' that closes the '(' at open.</summary>
        public static int Match(List<Tok> t, int open)
        {
            int depth = 0;
            for (int j = open; j < t.Count; j++)
            {
                if (t[j].IsOp("(")) depth++;
                else if (t[j].IsOp(")") && --depth == 0) return j;
            }
            throw new SqlError(102, "Incorrect syntax: missing ')'.");
        }

        /// <summary>Splits a token list at its top-level commas.</summary>
        public static List<List<Tok>> SplitTop(List<Tok> t)
        {
            var parts = new List<List<Tok>> { new List<Tok>() };
            int depth = 0;
            foreach (Tok x in t)
            {
                if (x.IsOp("(")) depth++; else if (x.IsOp(")")) depth--;
                if (depth == 0 && x.IsOp(",")) { parts.Add(new List<Tok>()); continue; }
                parts[parts.Count - 1].Add(x);
            }
            return parts;
        }

        /// <summary>SELECT [DISTINCT] TOP n ... becomes ... LIMIT n.</summary>
        public static void RewriteTop(List<Tok> t)
        {
            for (int i = 0; i + 1 < t.Count; i++)
            {
                if (!t[i].Is("select")) continue;
                int at = i + 1;
                if (t[at].Is("distinct", "all")) at++;
                if (at >= t.Count || !t[at].Is("top")) return;
                int end = at + 1;
                List<Tok> n;
                if (t[end].IsOp("(")) { int c = Match(t, end); n = t.GetRange(end + 1, c - end - 1); end = c + 1; }
                else { n = new List<Tok> { t[end] }; end++; }
                if (end < t.Count && t[end].Is("percent")) throw new SqlError(102, "TOP ... PERCENT is not supported by this stand-in.");
                // Only the first SELECT of a statement is looked at, and its LIMIT goes after the
                // whole statement, unlike SQL Server, which applies TOP to the query it stands in.
                t.RemoveRange(at, end - at);
                t.Add(new Tok(K.Word, "LIMIT"));
                t.AddRange(n);
                return;
            }
        }

        // ---- dates ----

        public static string Canon(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

        static readonly Regex DateRx = new Regex(
            @"^\s*(\d{1,4})\s*([-/.])\s*(\d{1,4})\s*\2\s*(\d{1,4})(?:\s*\2)?(?:(?:\s+|T)(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.:](\d{1,7}))?)?\s*([AaPp][Mm])?)?\s*$");

        /// <summary>Reads a date string as SQL Server does under SET DATEFORMAT order (mdy, dmy,
        /// ymd, ...): numeric parts in that order, a four-digit first part as y-m-d, and an
        /// optional time H:m[:s[.fff]] [AM|PM]. Other shapes fall back to invariant parsing.</summary>
        public static bool TryParseDate(string s, string order, out DateTime d)
        {
            d = default;
            Match m = DateRx.Match(s);
            if (!m.Success)
                return DateTime.TryParseExact(s.Trim(), new[] { "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.fff" }, Inv, DateTimeStyles.None, out d)
                    || DateTime.TryParse(s, Inv, DateTimeStyles.None, out d);
            string[] p = { m.Groups[1].Value, m.Groups[3].Value, m.Groups[4].Value };
            string ord = p[0].Length == 4 ? (order == "ydm" ? "ydm" : "ymd") : order;
            int y = 0, mo = 0, da = 0;
            for (int i = 0; i < 3; i++)
            {
                int v = int.Parse(p[i], Inv);
                switch (ord[i]) { case 'y': y = p[i].Length <= 2 ? (v < 50 ? 2000 + v : 1900 + v) : v; break; case 'm': mo = v; break; default: da = v; break; }
            }
            int h = m.Groups[5].Success ? int.Parse(m.Groups[5].Value, Inv) : 0;
            int mi = m.Groups[6].Success ? int.Parse(m.Groups[6].Value, Inv) : 0;
            int se = m.Groups[7].Success ? int.Parse(m.Groups[7].Value, Inv) : 0;
            double frac = m.Groups[8].Success ? double.Parse("0." + m.Groups[8].Value, Inv) : 0;
            if (m.Groups[9].Success)
            {
                bool pm = char.ToLowerInvariant(m.Groups[9].Value[0]) == 'p';
                if (h > 12) return false;
                h = pm ? (h % 12) + 12 : h % 12;
            }
            if (y < 1753 || y > 9999 || mo < 1 || mo > 12 || da < 1 || da > DateTime.DaysInMonth(y, mo) || h > 23 || mi > 59 || se > 59) return false;
            d = new DateTime(y, mo, da, h, mi, se).AddMilliseconds(Math.Round(frac * 1000));
            return true;
        }
    }
}
