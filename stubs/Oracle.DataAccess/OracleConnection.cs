// Stand-in for ODP.NET's OracleConnection and the Oracle server: the Data Source is the path of
// an existing SQLite file, which stands for the Oracle database. SQLite has no logins, so User Id
// and Password are not checked.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// A connection to the SQLite file that stands for an Oracle database.
    /// </summary>
    public class OracleConnection
    {
        /// <summary>
        /// Oracle's dictionary view of the columns, over the file's tables and their declared
        /// Oracle types, e.g. NUMBER(7,2) gives NUMBER, length 7, precision 7 and scale 2.
        /// </summary>
        private const string ColsView =
            "CREATE TEMP VIEW cols AS SELECT table_name, column_name, " +
            "CASE WHEN p > 0 THEN substr(t, 1, p - 1) ELSE t END AS data_type, " +
            "CASE WHEN p > 0 THEN n ELSE 0 END AS data_length, " +
            "CASE WHEN t LIKE 'NUMBER(%' THEN n END AS data_precision, " +
            "CASE WHEN t LIKE 'NUMBER(%' THEN CASE WHEN c > 0 THEN CAST(substr(t, c + 1) AS INTEGER) ELSE 0 END END AS data_scale " +
            "FROM (SELECT m.name AS table_name, x.name AS column_name, x.type AS t, instr(x.type, '(') AS p, instr(x.type, ',') AS c, " +
            "CAST(substr(x.type, instr(x.type, '(') + 1) AS INTEGER) AS n " +
            "FROM sqlite_master m JOIN pragma_table_info(m.name) x WHERE m.type = 'table')";

        private SqliteConnection sqliteConnection;

        static OracleConnection()
        {
            SqliteFunction.RegisterFunction(typeof(NvlFunction));
        }

        public string ConnectionString { get; set; }

        public ConnectionState State
        {
            get
            {
                return (sqliteConnection == null) ? ConnectionState.Closed : sqliteConnection.State;
            }
        }

        internal SqliteConnection SqliteConnection
        {
            get
            {
                return sqliteConnection;
            }
        }

        /// <summary>
        /// Throws where the Data Source names no existing file, as an unknown Oracle data source does.
        /// </summary>
        public void Open()
        {
            DbConnectionStringBuilder settings = new DbConnectionStringBuilder();
            settings.ConnectionString = ConnectionString;
            SqliteConnectionStringBuilder sqliteSettings = new SqliteConnectionStringBuilder();
            sqliteSettings.DataSource = (string)settings["Data Source"];
            sqliteSettings.FailIfMissing = true;

            sqliteConnection = new SqliteConnection(sqliteSettings.ConnectionString);
            sqliteConnection.Open();
            new SqliteCommand(ColsView, sqliteConnection).ExecuteNonQuery();
        }

        public void Close()
        {
            sqliteConnection.Close();
        }
    }
}
