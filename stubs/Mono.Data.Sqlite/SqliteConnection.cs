// Stand-in for Mono's SQLite provider (Mono.Data.Sqlite). SqliteConnection takes the app's
// "URI=file:PATH" connection string and hands on to Microsoft.Data.Sqlite as "Data Source=PATH";
// the app uses only System.Data's interfaces after that.
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString) : base(_translate(connectionString)) { }

        /// <summary>"URI=file:PATH" becomes Data Source=PATH; other parts are passed on as they are.</summary>
        static string _translate(string connectionString)
        {
            var builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();
            foreach (var part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0) continue;
                string key = part.Substring(0, eq).Trim();
                string value = part.Substring(eq + 1).Trim();
                if (key.Equals("URI", StringComparison.OrdinalIgnoreCase))
                {
                    if (value.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) value = value.Substring("file://".Length);
                    else if (value.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) value = value.Substring("file:".Length);
                    builder.DataSource = value;
                }
                else builder[key] = value;
            }
            return builder.ToString();
        }
    }
}
