// Part of the SQL Server stand-in: runs a T-SQL batch on SQLite, statement by statement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// The columns and rows of one statement that returns columns; Types holds SQLite's declared
    /// column types, null for an expression.
    /// </summary>
    public class ResultSet
    {
        public string[] Names;
        public string[] Types;
        public List<object[]> Rows = new List<object[]>();
    }

    public static class SqlBatch
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly Regex DeclareTable = new Regex(@"^DECLARE\s+@(\w+)\s+(?:AS\s+)?TABLE\s*(\(.*\))$", Options);
        private static readonly Regex DeclareVariable = new Regex(@"^DECLARE\s+@(\w+)\s+(?:AS\s+)?([^=]+)=(.*)$", Options);
        private static readonly Regex StringLiteral = new Regex(@"(\bN)?'((?:[^']|'')*)'", Options);
        private static readonly Regex SelectTop = new Regex(@"^(SELECT\s+(?:DISTINCT\s+)?)TOP\s+(\d+)\s+(.*)$", Options);
        private static readonly Regex CreateTable = new Regex(@"^CREATE\s+(TEMP\s+)?TABLE\b", Options);

        /// <summary>
        /// Opens a new in-memory database filled by the script named after it; null when there is
        /// no such script.
        /// </summary>
        public static SqliteConnection Open(string dataDir, string database)
        {
            string script = Directory.GetFiles(dataDir, "*.sql").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), database, StringComparison.OrdinalIgnoreCase));
            if (script == null)
                return null;

            SqliteConnection db = new SqliteConnection("Data Source=:memory:");
            db.Open();
            Run(db, File.ReadAllText(script));
            return db;
        }

        /// <summary>
        /// Runs every statement of the batch and returns the result sets; a failing statement
        /// throws, as SQL Server stops the batch there.
        /// </summary>
        public static List<ResultSet> Run(SqliteConnection db, string batch)
        {
            List<ResultSet> results = new List<ResultSet>();
            Dictionary<string, object> variables = new Dictionary<string, object>();
            List<string> tables = new List<string>();
            try
            {
                foreach (string statement in Statements(batch))
                {
                    // SQLite knows no N'...' literal; a literal without N is varchar.
                    string sql = StringLiteral.Replace(statement, m => "'" + (m.Groups[1].Success ? m.Groups[2].Value : Varchar(m.Groups[2].Value)) + "'");
                    Match match = DeclareTable.Match(sql);
                    if (match.Success)
                    {
                        tables.Add(match.Groups[1].Value);
                        sql = "CREATE TEMP TABLE @" + match.Groups[1].Value + " " + match.Groups[2].Value;
                    }
                    // A table variable is a temporary table named [@name] for the rest of the batch.
                    sql = tables.Aggregate(sql, (text, table) => Regex.Replace(text, "@" + table + @"\b", "[@" + table + "]"));

                    match = DeclareVariable.Match(sql);
                    if (match.Success)
                    {
                        object value = Execute(db, "SELECT " + match.Groups[3].Value, variables).Rows[0][0];
                        variables[match.Groups[1].Value] = value is string && Regex.IsMatch(match.Groups[2].Value, @"^\s*(VAR)?CHAR\b", RegexOptions.IgnoreCase) ? Varchar((string)value) : value;
                        continue;
                    }

                    // Uniqueidentifier values compare regardless of case, as on SQL Server.
                    if (CreateTable.IsMatch(sql))
                        sql = Regex.Replace(sql, @"\bUNIQUEIDENTIFIER\b", "UNIQUEIDENTIFIER COLLATE NOCASE", RegexOptions.IgnoreCase);
                    sql = SelectTop.Replace(sql, "$1$3 LIMIT $2");

                    ResultSet result = Execute(db, sql, variables);
                    if (result != null)
                        results.Add(result);
                }
            }
            finally
            {
                foreach (string table in tables)
                    Execute(db, "DROP TABLE IF EXISTS temp.[@" + table + "]", variables);
            }
            return results;
        }

        /// <summary>
        /// A varchar value holds only what the collation's code page has, taken here as Latin-1;
        /// any other character becomes '?', as on SQL Server.
        /// </summary>
        private static string Varchar(string text)
        {
            return Regex.Replace(text, @"[^\u0000-\u00FF]", "?");
        }

        private static ResultSet Execute(SqliteConnection db, string sql, Dictionary<string, object> variables)
        {
            using (SqliteCommand command = new SqliteCommand(sql, db))
            {
                foreach (KeyValuePair<string, object> variable in variables)
                {
                    if (Regex.IsMatch(sql, "@" + variable.Key + @"\b"))
                        command.Parameters.AddWithValue("@" + variable.Key, variable.Value);
                }

                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (reader.FieldCount == 0)
                        return null;

                    ResultSet result = new ResultSet { Names = new string[reader.FieldCount], Types = new string[reader.FieldCount] };
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        result.Names[i] = reader.GetName(i);
                        result.Types[i] = reader.GetDataTypeName(i);
                    }
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        result.Rows.Add(row);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Splits the batch at semicolons outside string literals, leaves out comments and turns a
        /// + beside a string literal into SQLite's ||.
        /// </summary>
        private static List<string> Statements(string batch)
        {
            List<string> statements = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < batch.Length; i++)
            {
                char c = batch[i];
                if (c == '\'')
                    quoted = !quoted;
                else if (!quoted && c == '-' && i + 1 < batch.Length && batch[i + 1] == '-')
                {
                    i = batch.IndexOf('\n', i);
                    if (i < 0)
                        break;
                    c = '\n';
                }
                else if (!quoted && c == ';')
                {
                    statements.Add(current.ToString().Trim());
                    current.Clear();
                    continue;
                }
                else if (!quoted && c == '+' && (current.ToString().TrimEnd().EndsWith("'") || batch.Substring(i + 1).TrimStart().StartsWith("'")))
                {
                    current.Append("||");
                    continue;
                }
                current.Append(c);
            }
            statements.Add(current.ToString().Trim());
            return statements.Where(s => s.Length > 0).ToList();
        }
    }
}
