// Stand-in for the Access database engine (System.Data.OleDb): adapts the Jet SQL the code sends to
// SQLite only where the two differ (DELETE * FROM, DELETE t.* FROM t JOIN ..., TOP n, @@IDENTITY, named
// markers, the word Group as a name, numeric aliases, DROP INDEX ... ON, qualified columns in UPDATE ... SET).
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    internal static class JetSql
    {
        static readonly Regex JoinedDelete = new Regex(@"^\s*DELETE\s+(\[[^\]]+\]|\w+)\.\*\s+FROM\s+(.*?\bJOIN\b.*?)\s*(;?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex DeleteFields = new Regex(@"^\s*DELETE\s+(?!FROM\b)[^;]*?\s+FROM\s", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
        static readonly Regex DropIndex = new Regex(@"^\s*DROP\s+INDEX\s+(\S+)\s+ON\s+\S+", RegexOptions.IgnoreCase);
        static readonly Regex Identity = new Regex(@"@@IDENTITY", RegexOptions.IgnoreCase);
        static readonly Regex Named = new Regex(@"(?<![@\w])@\w+");
        static readonly Regex GroupName = new Regex(@"(?<![\w\[])Group(?![\w\]])(?!\s+BY\b)", RegexOptions.IgnoreCase);
        static readonly Regex UpdateStatement = new Regex(@"^\s*UPDATE\b", RegexOptions.IgnoreCase);
        static readonly Regex SetQualifier = new Regex(@"(?<=\bSET\s+|,\s*)(\[[^\]]+\]|\w+)\.(?=(\[[^\]]+\]|\w+)\s*=)", RegexOptions.IgnoreCase);
        static readonly Regex NumericAlias = new Regex(@"\bAS\s+(\d+)\b", RegexOptions.IgnoreCase);

        public static bool IsIdentityQuery(string sql) => sql != null && Identity.IsMatch(sql);

        public static string ToSqlite(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            // DELETE t.* FROM t INNER JOIN ... WHERE ...: SQLite deletes from one table only, so the rows
            // of t the join picks are named by rowid
            sql = JoinedDelete.Replace(sql, "DELETE FROM $1 WHERE rowid IN (SELECT $1.rowid FROM $2)$3", 1);
            sql = DeleteFields.Replace(sql, "DELETE FROM ", 1);
            sql = DropIndex.Replace(sql, "DROP INDEX $1", 1);
            // UPDATE t SET t.c = ...: SQLite takes the columns of SET unqualified
            if (UpdateStatement.IsMatch(sql)) sql = SetQualifier.Replace(sql, "");
            string limit = null;
            Match top = Top.Match(sql);
            if (top.Success)
            {
                limit = top.Groups[2].Value;
                sql = sql.Substring(0, top.Index) + "SELECT" + top.Groups[1].Value + " " + sql.Substring(top.Index + top.Length);
            }
            // rewrite only the parts outside string literals and [bracketed] names
            var sb = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    char end = c == '[' ? ']' : c;
                    int j = i + 1;
                    while (j < sql.Length)
                    {
                        if (sql[j] == end)
                        {
                            if (end != ']' && j + 1 < sql.Length && sql[j + 1] == end) { j += 2; continue; }
                            break;
                        }
                        j++;
                    }
                    j = Math.Min(j, sql.Length - 1);
                    sb.Append(sql, i, j - i + 1);
                    i = j + 1;
                }
                else
                {
                    int j = i;
                    while (j < sql.Length && sql[j] != '\'' && sql[j] != '"' && sql[j] != '[') j++;
                    string part = sql.Substring(i, j - i);
                    part = Identity.Replace(part, "last_insert_rowid()");
                    part = Named.Replace(part, "?");
                    part = GroupName.Replace(part, "[Group]");
                    part = NumericAlias.Replace(part, "AS [$1]");
                    sb.Append(part);
                    i = j;
                }
            }
            sql = sb.ToString();
            if (limit != null)
            {
                sql = sql.TrimEnd();
                bool semi = sql.EndsWith(";");
                if (semi) sql = sql.Substring(0, sql.Length - 1);
                sql += " LIMIT " + limit + (semi ? ";" : "");
            }
            return sql;
        }
    }
}
