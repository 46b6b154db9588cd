// Stand-in for ODP.NET's OracleCommand: the query runs on the SQLite file of its connection.
using System.Data;
using Mono.Data.Sqlite;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// A query on an OracleConnection.
    /// </summary>
    public class OracleCommand
    {
        private SqliteCommand sqliteCommand;

        public OracleCommand(string commandText, OracleConnection connection)
        {
            sqliteCommand = new SqliteCommand(commandText, connection.SqliteConnection);
        }

        public CommandType CommandType
        {
            get
            {
                return sqliteCommand.CommandType;
            }
            set
            {
                sqliteCommand.CommandType = value;
            }
        }

        public OracleDataReader ExecuteReader()
        {
            return new OracleDataReader(sqliteCommand.ExecuteReader());
        }
    }
}
