// Stand-in for ODP.NET's OracleDataReader: it reads the rows of a SQLite query and gives the
// stored values as Oracle types.
using System;
using System.Globalization;
using Mono.Data.Sqlite;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// The rows of an OracleCommand's query.
    /// </summary>
    public class OracleDataReader
    {
        private SqliteDataReader sqliteReader;

        internal OracleDataReader(SqliteDataReader sqliteReader)
        {
            this.sqliteReader = sqliteReader;
        }

        public bool Read()
        {
            return sqliteReader.Read();
        }

        /// <summary>
        /// Releases the query's cursor.
        /// </summary>
        public void Close()
        {
            sqliteReader.Close();
        }

        public bool IsDBNull(int i)
        {
            return sqliteReader.IsDBNull(i);
        }

        /// <summary>
        /// The stored value as the Oracle type that fits it: text, date or number.
        /// </summary>
        public object GetOracleValue(int i)
        {
            object value = sqliteReader.GetValue(i);
            if (value is string)
                return new OracleString((string)value);
            if (value is DateTime)
                return new OracleDate((DateTime)value);
            if ((value is long) || (value is double))
                return new OracleDecimal(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            return value;
        }

        public OracleString GetOracleString(int i)
        {
            return new OracleString(Convert.ToString(sqliteReader.GetValue(i), CultureInfo.InvariantCulture));
        }

        public OracleDecimal GetOracleDecimal(int i)
        {
            return new OracleDecimal(Convert.ToDecimal(sqliteReader.GetValue(i), CultureInfo.InvariantCulture));
        }

        public OracleDate GetOracleDate(int i)
        {
            return new OracleDate(sqliteReader.GetDateTime(i));
        }
    }
}
