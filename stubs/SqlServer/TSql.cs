/*
 * Part of the SQL Server stand-in: turns the T-SQL that the project sends into SQLite SQL and
 * carries out the procedures and the inline table function that CreateDB.sql defines. A new
 * database gets CreateDB.sql's tables and views (views get INSTEAD OF triggers so that updates and
 * deletes through them reach their base table, as on SQL Server); procedure and function texts are
 * kept in the table __definitions. Procedure bodies are run statement by statement: DECLARE, SET,
 * SELECT @v = ..., IF/ELSE, BEGIN/END and EXEC are interpreted here, every other statement and every
 * expression goes to SQLite with the variables as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    [SqliteFunction(Name = "newid", Arguments = 0, FuncType = FunctionType.Scalar)]
    public class NewIdFunction : SqliteFunction
    {
        /// <summary>
        /// Returns the GUID as an upper-case text string, whereas SQL Server's NEWID returns a
        /// uniqueidentifier value, so columns and variables filled from it hold text here.
        /// </summary>
        public override object Invoke(object[] args) { return Guid.NewGuid().ToString().ToUpperInvariant(); }
    }

    // Text comparison as SQL Server's case-insensitive collations do it, Cyrillic included.
    [SqliteFunction(Name = "UNICASE", FuncType = FunctionType.Collation)]
    public class UnicodeNoCaseCollation : SqliteFunction
    {
        /// <summary>
        /// Orders strings by ordinal comparison after case folding, whereas SQL Server's
        /// case-insensitive collations sort linguistically, so ORDER BY and range comparisons
        /// involving accented letters or punctuation can come out in a different order here.
        /// </summary>
        public override int Compare(string param1, string param2) { return string.Compare(param1, param2, StringComparison.OrdinalIgnoreCase); }
    }

    public sealed class TSql
    {
        private class Procedure
        {
            public string Name;
            public List<Tuple<string, string, bool>> Parameters = new List<Tuple<string, string, bool>>(); // name, default, output
            public string Body;
        }

        private const RegexOptions IC = RegexOptions.IgnoreCase;
        private static readonly string[] StatementWords = { "SET", "SELECT", "INSERT", "UPDATE", "DELETE", "EXEC", "EXECUTE", "BEGIN", "DECLARE", "IF", "RETURN" };

        private readonly SqliteConnection connection;
        private readonly Dictionary<string, Procedure> procedures = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Procedure> functions = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);

        static TSql()
        {
            SqliteFunction.RegisterFunction(typeof(NewIdFunction));
            SqliteFunction.RegisterFunction(typeof(UnicodeNoCaseCollation));
        }

        private TSql(SqliteConnection connection)
        {
            this.connection = connection;
        }

        public static TSql For(SqliteConnection connection)
        {
            var engine = new TSql(connection);
            if (Convert.ToInt32(engine.Scalar("SELECT count(*) FROM sqlite_master WHERE name = '__definitions'", null)) == 0)
                engine.CreateSchema(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBFiles", "CreateDB.sql")));
            using (var command = new SqliteCommand("SELECT [kind], [text] FROM [__definitions]", connection))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    Procedure definition = Parse(reader.GetString(1));
                    (reader.GetString(0) == "FUNCTION" ? engine.functions : engine.procedures)[definition.Name] = definition;
                }
            return engine;
        }

        #region schema

        private void CreateSchema(string script)
        {
            using (var transaction = connection.BeginTransaction())
            {
                Run("CREATE TABLE IF NOT EXISTS [__definitions] ([name] TEXT PRIMARY KEY, [kind] TEXT, [text] TEXT)", null);
                foreach (string rawBatch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | IC))
                {
                    string batch = Regex.Replace(rawBatch, @"^\s*--[^\n]*\n", "", RegexOptions.Multiline).Trim();
                    Match create = Regex.Match(batch, @"^CREATE\s+(TABLE|VIEW|PROCEDURE|FUNCTION)\b", IC);
                    if (batch.Length == 0 || Regex.IsMatch(batch, @"^(CREATE\s+DATABASE|ALTER\s+DATABASE|USE)\b", IC)) continue;
                    string kind = create.Success ? create.Groups[1].Value.ToUpperInvariant() : "";
                    if (kind == "TABLE")
                        Run(Regex.Replace(Translate(batch), @"\b(n?varchar(\s*\(\s*\d+\s*\))?)", "$1 COLLATE UNICASE", IC), null);
                    else if (kind == "VIEW")
                    {
                        Run(Translate(batch), null);
                        CreateViewTriggers(batch);
                    }
                    else if (kind == "PROCEDURE" || kind == "FUNCTION")
                        Run("INSERT INTO [__definitions] ([name], [kind], [text]) VALUES (@name, @kind, @text)",
                            new Dictionary<string, object> { { "name", Parse(batch).Name }, { "kind", kind }, { "text", batch } });
                    else
                        Run(Translate(batch), null);
                }
                transaction.Commit();
            }
        }

        // Updates and deletes through a view reach the first table of its FROM clause; the view's
        // columns "t.[column] AS [name]" of that table give the mapping.
        private void CreateViewTriggers(string view)
        {
            string name = Regex.Match(view, @"CREATE\s+VIEW\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?", IC).Groups[1].Value;
            Match from = Regex.Match(view.Substring(FindWord(view, view.IndexOf("SELECT", StringComparison.OrdinalIgnoreCase), new[] { "FROM" })),
                @"^FROM\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?\s+(\w+)", IC);
            string table = from.Groups[1].Value, alias = from.Groups[2].Value;
            var columns = Regex.Matches(view, @"(?<![\w.\]])" + alias + @"\.\[?(\w+)\]?\s+AS\s+\[?(\w+)\]?", IC).Cast<Match>()
                .ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Value, StringComparer.OrdinalIgnoreCase);
            string key = null;
            using (var command = new SqliteCommand("PRAGMA table_info([" + table + "])", connection))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                    if (Convert.ToInt32(reader["pk"]) == 1) key = reader["name"].ToString();
            string viewKey = columns.FirstOrDefault(c => string.Equals(c.Value, key, StringComparison.OrdinalIgnoreCase)).Key;
            if (viewKey == null) return;
            Run(string.Format("CREATE TRIGGER [{0}_delete] INSTEAD OF DELETE ON [{0}] BEGIN DELETE FROM [{1}] WHERE [{2}] = OLD.[{3}]; END", name, table, key, viewKey), null);
            Run(string.Format("CREATE TRIGGER [{0}_update] INSTEAD OF UPDATE ON [{0}] BEGIN UPDATE [{1}] SET {4} WHERE [{2}] = OLD.[{3}]; END", name, table, key, viewKey,
                string.Join(", ", columns.Select(c => "[" + c.Value + "] = NEW.[" + c.Key + "]"))), null);
        }

        private static Procedure Parse(string text)
        {
            var definition = new Procedure();
            Match head = Regex.Match(text, @"CREATE\s+(PROCEDURE|FUNCTION)\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?", IC);
            definition.Name = head.Groups[2].Value;
            bool function = head.Groups[1].Value.ToUpperInvariant() == "FUNCTION";
            int asAt = FindWord(text, head.Index + head.Length, function ? new[] { "RETURNS" } : new[] { "AS" });
            string parameters = text.Substring(head.Index + head.Length, asAt - head.Index - head.Length).Trim();
            if (function) parameters = parameters.Trim().TrimStart('(').TrimEnd(')');
            foreach (string item in SplitTopLevel(parameters, ','))
            {
                Match p = Regex.Match(item.Trim(), @"^(@\w+)\s+[\w]+(?:\s*\([^)]*\))?(?:\s*=\s*(.+?))?(\s+(OUTPUT|OUT))?$", IC | RegexOptions.Singleline);
                if (p.Success) definition.Parameters.Add(Tuple.Create(VariableName(p.Groups[1].Value), p.Groups[2].Success ? p.Groups[2].Value : null, p.Groups[3].Success));
            }
            if (function)
            {
                string body = text.Substring(FindWord(text, asAt, new[] { "RETURN" }) + "RETURN".Length).Trim();
                definition.Body = body.Substring(1, body.LastIndexOf(')') - 1);
            }
            else
            {
                string body = text.Substring(FindWord(text, asAt + 2, new[] { "BEGIN" }) + "BEGIN".Length).Trim();
                definition.Body = body.Substring(0, body.Length - 3);
            }
            return definition;
        }

        #endregion

        #region translation

        public static string VariableName(string name)
        {
            return (name ?? "").TrimStart('@');
        }

        public static bool IsExec(string sql)
        {
            return Regex.IsMatch(sql ?? "", @"^\s*EXEC(UTE)?\b", IC);
        }

        // Applies map to the text outside string literals; an N before a literal is dropped.
        private static string MapCode(string sql, Func<string, string> map)
        {
            var result = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                int quote = sql.IndexOf('\'', i);
                if (quote < 0) quote = sql.Length;
                string code = map(sql.Substring(i, quote - i));
                if (quote < sql.Length && Regex.IsMatch(code, @"(^|[^\w])N$")) code = code.Substring(0, code.Length - 1);
                result.Append(code);
                if (quote == sql.Length) break;
                int end = quote + 1;
                while (end < sql.Length && (sql[end] != '\'' || (end + 1 < sql.Length && sql[end + 1] == '\'' && ++end > 0))) end++;
                result.Append(sql, quote, Math.Min(end + 1, sql.Length) - quote);
                i = end + 1;
            }
            return result.ToString();
        }

        // Position of the first of words at paren depth 0 outside literals, at or after start.
        private static int FindWord(string sql, int start, string[] words)
        {
            int depth = 0;
            for (int i = start; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'') { i = sql.IndexOf('\'', i + 1); if (i < 0) return sql.Length; continue; }
                if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-') { i = sql.IndexOf('\n', i); if (i < 0) return sql.Length; continue; }
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth == 0 && char.IsLetter(c) && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_' || sql[i - 1] == '@' || sql[i - 1] == '[')))
                {
                    int end = i;
                    while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_')) end++;
                    if (words.Contains(sql.Substring(i, end - i), StringComparer.OrdinalIgnoreCase)) return i;
                    i = end - 1;
                }
            }
            return sql.Length;
        }

        private static List<string> SplitTopLevel(string text, char separator)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'') { i = text.IndexOf('\'', i + 1); if (i < 0) break; }
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == separator && depth == 0) { parts.Add(text.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(text.Substring(start));
            return parts.Where(p => p.Trim().Length > 0).ToList();
        }

        // Replaces each call name(args) by replace(args).
        private static string ReplaceCall(string sql, string name, Func<List<string>, string> replace)
        {
            var call = new Regex(@"(?<![\w@])\[?" + name + @"\]?\s*\(", IC);
            for (Match m = call.Match(sql); m.Success; m = call.Match(sql, m.Index + 1))
            {
                if (MapCode(sql.Substring(0, m.Index), s => s).Count(c => c == '\'') % 2 == 1) continue;
                int depth = 1, i = m.Index + m.Length;
                for (; i < sql.Length && depth > 0; i++)
                {
                    if (sql[i] == '\'') i = sql.IndexOf('\'', i + 1);
                    else if (sql[i] == '(') depth++;
                    else if (sql[i] == ')') depth--;
                }
                string args = sql.Substring(m.Index + m.Length, i - 1 - m.Index - m.Length);
                sql = sql.Substring(0, m.Index) + replace(SplitTopLevel(args, ',').Select(a => a.Trim()).ToList()) + sql.Substring(i);
            }
            return sql;
        }

        public string Translate(string sql)
        {
            sql = MapCode(sql, code =>
            {
                code = Regex.Replace(code, @"\bwith\s*\(\s*nolock\s*\)", "", IC);
                code = Regex.Replace(code, @"\[dbo\]\.|\bdbo\.", "", IC);
                // GETDATE becomes a local-time text value such as '2001-02-03 04:05:06.789' rather
                // than SQL Server's datetime, so date arithmetic and comparisons run on strings.
                code = Regex.Replace(code, @"\bGETDATE\s*\(\s*\)", "strftime('%Y-%m-%d %H:%M:%f','now','localtime')", IC);
                code = Regex.Replace(code, @"\bISNULL\s*\(", "ifnull(", IC);
                code = Regex.Replace(code, @"\(\s*max\s*\)", "", IC);
                return code;
            });
            sql = ReplaceCall(sql, "CONVERT", args =>
            {
                string type = args[0].ToLowerInvariant(), value = args[1];
                // Conversion to any type whose name starts with "date" passes the value through
                // unchanged, whereas SQL Server parses it and, for date, drops the time part.
                if (type.StartsWith("date")) return "(" + value + ")";
                // Only style 126 is honoured; any other style argument is ignored and the value is
                // cast to text as is, unlike SQL Server, which formats by style.
                if (type.Contains("char")) return args.Count > 2 && args[2] == "126" ? "strftime('%Y-%m-%dT%H:%M:%f', " + value + ")" : "CAST(" + value + " AS TEXT)";
                // Every non-character, non-date target other than an int type becomes REAL, so
                // decimal and money lose SQL Server's exact precision.
                return "CAST(" + value + " AS " + (type.Contains("int") ? "INTEGER" : "REAL") + ")";
            });
            foreach (Procedure function in functions.Values)
                sql = ReplaceCall(sql, function.Name, args =>
                {
                    string body = function.Body;
                    for (int i = 0; i < function.Parameters.Count && i < args.Count; i++)
                        body = Regex.Replace(body, "@" + function.Parameters[i].Item1 + @"\b", "(" + args[i] + ")", IC);
                    return "(" + Translate(body) + ")";
                });
            // update alias set alias.c = ... from <tables> where ...: the aliased table's rows
            Match update = Regex.Match(sql, @"^\s*update\s+(\w+)\s+set\s+(.+?)\s+from\s+(.+?)(?:\s+where\s+(.+?))?\s*;?\s*$", IC | RegexOptions.Singleline);
            if (update.Success)
            {
                string alias = update.Groups[1].Value;
                Match table = Regex.Match(update.Groups[3].Value, @"(\[?\w+\]?)\s+(?:as\s+)?" + alias + @"\b", IC);
                if (table.Success)
                    sql = "UPDATE " + table.Groups[1].Value + " SET " + Regex.Replace(update.Groups[2].Value, @"\b" + alias + @"\.(\[?\w+\]?)\s*=", "$1 =", IC) +
                          " WHERE rowid IN (SELECT " + alias + ".rowid FROM " + update.Groups[3].Value +
                          (update.Groups[4].Success ? " WHERE " + update.Groups[4].Value : "") + ")";
            }
            return sql;
        }

        #endregion

        #region execution

        private SqliteCommand Command(string sql, Dictionary<string, object> values)
        {
            var command = new SqliteCommand(sql, connection);
            if (values != null)
                foreach (string name in Regex.Matches(MapCode(sql, c => c).Replace("''", ""), @"(?<![\w@])@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct(StringComparer.OrdinalIgnoreCase))
                {
                    object value;
                    if (values.TryGetValue(name, out value))
                        command.Parameters.Add(new SqliteParameter("@" + name, value ?? DBNull.Value));
                }
            return command;
        }

        private int Run(string sql, Dictionary<string, object> values)
        {
            using (var command = Command(sql, values))
                return command.ExecuteNonQuery();
        }

        private object Scalar(string sql, Dictionary<string, object> values)
        {
            using (var command = Command(sql, values))
            {
                object value = command.ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        public DbDataReader Query(string sql, Dictionary<string, object> values)
        {
            SqliteCommand command = Command(Translate(sql), values);
            return new TypedReader(command.ExecuteReader(), command);
        }

        public int Execute(string sql, Dictionary<string, object> values)
        {
            if (IsExec(sql))
            {
                Exec(sql, values);
                return -1;
            }
            return Run(Translate(sql), values);
        }

        public int ExecuteProcedure(string name, Dictionary<string, object> values)
        {
            name = Regex.Replace(name, @"\[?dbo\]?\.|\[|\]", "", IC).Trim();
            Procedure procedure;
            if (!procedures.TryGetValue(name, out procedure)) throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
            foreach (string given in values.Keys)
                if (!procedure.Parameters.Any(p => string.Equals(p.Item1, given, StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidOperationException("Procedure " + name + " has no parameter named @" + given + ".");
            var variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in procedure.Parameters)
            {
                object value;
                if (values.TryGetValue(p.Item1, out value)) variables[p.Item1] = value is DBNull ? null : value;
                else if (p.Item2 == null) throw new InvalidOperationException("Procedure " + name + " expects parameter @" + p.Item1 + ", which was not supplied.");
                else variables[p.Item1] = Scalar("SELECT " + Translate(p.Item2), null);
            }
            RunBlock(procedure.Body, variables);
            foreach (var p in procedure.Parameters.Where(p => p.Item3)) values[p.Item1] = variables[p.Item1];
            return -1;
        }

        // EXEC [dbo].[NAME] @p = expression, ...
        private void Exec(string statement, Dictionary<string, object> variables)
        {
            Match m = Regex.Match(statement.Trim().TrimEnd(';'), @"^EXEC(?:UTE)?\s+((?:\[?dbo\]?\.)?\[?\w+\]?)(.*)$", IC | RegexOptions.Singleline);
            var arguments = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (string argument in SplitTopLevel(m.Groups[2].Value, ','))
            {
                Match a = Regex.Match(argument.Trim(), @"^@(\w+)\s*=\s*(.+)$", RegexOptions.Singleline);
                arguments[a.Groups[1].Value] = Scalar("SELECT " + Translate(a.Groups[2].Value), variables);
            }
            ExecuteProcedure(m.Groups[1].Value, arguments);
        }

        private class Stop : Exception { }

        private void RunBlock(string body, Dictionary<string, object> variables)
        {
            try
            {
                int position = 0;
                while (RunStatement(body, ref position, variables)) { }
            }
            catch (Stop) { }
        }

        private static void SkipSpace(string text, ref int position)
        {
            while (position < text.Length)
            {
                if (char.IsWhiteSpace(text[position])) position++;
                else if (text[position] == '-' && position + 1 < text.Length && text[position + 1] == '-')
                {
                    position = text.IndexOf('\n', position);
                    if (position < 0) position = text.Length;
                }
                else break;
            }
        }

        private static string Word(string text, int position)
        {
            return Regex.Match(text.Substring(position), @"^\w+").Value.ToUpperInvariant();
        }

        // Runs (or, with run false, skips) one statement at position; false at the end of the text.
        private bool RunStatement(string text, ref int position, Dictionary<string, object> variables, bool run = true)
        {
            SkipSpace(text, ref position);
            if (position >= text.Length) return false;
            string word = Word(text, position);
            if (word == "BEGIN")
            {
                position += 5;
                while (true)
                {
                    SkipSpace(text, ref position);
                    if (Word(text, position) == "END") { position += 3; break; }
                    RunStatement(text, ref position, variables, run);
                }
                SkipSemicolon(text, ref position);
                return true;
            }
            if (word == "IF")
            {
                int end = FindWord(text, position + 2, StatementWords);
                string condition = text.Substring(position + 2, end - position - 2);
                position = end;
                bool holds = run && Convert.ToInt32(Scalar("SELECT CASE WHEN (" + Translate(condition) + ") THEN 1 ELSE 0 END", variables)) == 1;
                RunStatement(text, ref position, variables, run && holds);
                SkipSpace(text, ref position);
                if (Word(text, position) == "ELSE")
                {
                    position += 4;
                    RunStatement(text, ref position, variables, run && !holds);
                }
                return true;
            }
            int stop = FindWord(text, position, new[] { "ELSE", "END" });
            int semicolon = SplitTopLevel(text.Substring(position, stop - position) + ";", ';')[0].Length + position;
            string statement = text.Substring(position, Math.Min(semicolon, stop) - position).Trim();
            position = Math.Min(semicolon, stop);
            SkipSemicolon(text, ref position);
            if (run) RunSimple(statement, variables);
            return true;
        }

        private static void SkipSemicolon(string text, ref int position)
        {
            SkipSpace(text, ref position);
            if (position < text.Length && text[position] == ';') position++;
        }

        private void RunSimple(string statement, Dictionary<string, object> variables)
        {
            Match m;
            // SET NOCOUNT is accepted and has no effect here.
            if (Regex.IsMatch(statement, @"^SET\s+NOCOUNT\b", IC)) return;
            // RETURN ends the procedure through Stop, and any return value after it is discarded,
            // whereas SQL Server hands it to the caller as the return status.
            if (Regex.IsMatch(statement, @"^RETURN\b", IC)) throw new Stop();
            if (IsExec(statement)) { Exec(statement, variables); return; }
            if ((m = Regex.Match(statement, @"^DECLARE\s+(.+)$", IC | RegexOptions.Singleline)).Success)
            {
                foreach (string item in SplitTopLevel(m.Groups[1].Value, ','))
                {
                    Match d = Regex.Match(item.Trim(), @"^@(\w+)\s+\w+(?:\s*\([^)]*\))?(?:\s*=\s*(.+))?$", IC | RegexOptions.Singleline);
                    variables[d.Groups[1].Value] = d.Groups[2].Success ? Scalar("SELECT " + Translate(d.Groups[2].Value), variables) : null;
                }
                return;
            }
            if ((m = Regex.Match(statement, @"^SET\s+@(\w+)\s*=\s*(.+)$", IC | RegexOptions.Singleline)).Success)
            {
                variables[m.Groups[1].Value] = Scalar("SELECT " + Translate(m.Groups[2].Value), variables);
                return;
            }
            if (Regex.IsMatch(statement, @"^SELECT\s+@\w+\s*=", IC))
            {
                int from = FindWord(statement, 6, new[] { "FROM" });
                var targets = SplitTopLevel(statement.Substring(6, from - 6), ',')
                    .Select(item => Regex.Match(item.Trim(), @"^@(\w+)\s*=\s*(.+)$", RegexOptions.Singleline)).ToList();
                string query = "SELECT " + string.Join(", ", targets.Select(t => t.Groups[2].Value)) + " " + statement.Substring(from);
                using (var command = Command(Translate(query), variables))
                using (var reader = command.ExecuteReader())
                    if (reader.Read())
                        for (int i = 0; i < targets.Count; i++)
                            variables[targets[i].Groups[1].Value] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                return;
            }
            Run(Translate(statement), variables);
        }

        #endregion
    }
}
