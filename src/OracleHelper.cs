using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using Oracle.DataAccess;
using Oracle.DataAccess.Client;

namespace MigrationHelper
{
    public class OracleHelper
    {
        private ConnectionParams connectionParams;
        private OracleConnection oracleConn;

        /// <summary>
        /// True if connection to DB is open
        /// </summary>
        public Boolean Connected
        {
            get
            {
                return ((oracleConn != null) && (oracleConn.State == ConnectionState.Open));
            }
        }

        /// <summary>
        /// Initialise then connect to the Oracle DB specified by input parameters.
        /// </summary>
        /// <returns></returns>
        private Boolean GetDBConnection()
        {
            // The password goes only into the real connection string; connectionInfo omits it so
            // the error box never shows it.
            string connectionUrl = string.Format("User Id={0};Password={1};Data Source={2}", connectionParams.Username, connectionParams.Password, connectionParams.DataSource);
            string connectionInfo = string.Format("User Id={0};Data Source={1}", connectionParams.Username, connectionParams.DataSource);
            try
            {
                oracleConn = new OracleConnection();
                oracleConn.ConnectionString = connectionUrl;
                oracleConn.Open();
                return true;
            }
            catch (Exception ex)
            {
                // A failed open shows a message box instead of throwing, so the constructor always
                // completes and callers must check Connected.
                MessageBox.Show("Connection failed: " + connectionInfo + "\r\n" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Query executed ad-hoc passed as parameter and the first cells' returned value is passed as a striung back to calling function.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public string ReturnFirstQueryResultAsString(string query)
        {

            // Assumes at least one row; with none, reading column 0 fails.
            OracleDataReader result = ReturnQueryResultAsDataReader(query);
            result.Read();
            string value = result.GetOracleValue(0).ToString();
            result.Close();
            return value;

        }

        /// <summary>
        /// As above but returned integer
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public int ReturnFirstQueryResultAsInteger(string query)
        {

            // Same single-row assumption as above; the value must fit in an Int32.
            OracleDataReader result = ReturnQueryResultAsDataReader(query);
            result.Read();
            int value = result.GetOracleDecimal(0).ToInt32();
            result.Close();
            return value;

        }

        public List<string> ReturnFirstQueryColumnAsStringList(string query)
        {

            // Every value, whatever its Oracle type, is converted to text.
            OracleDataReader result = ReturnQueryResultAsDataReader(query);

            List<string> resultList = new List<string>();

            while (result.Read())
                resultList.Add(result.GetOracleValue(0).ToString());
            result.Close();

            return resultList;

        }

        /// <summary>
        /// Query executed as the passed string, resluting datareader returned to calling function
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public OracleDataReader ReturnQueryResultAsDataReader(string query)
        {

            // The query runs as given with no parameters, so callers are responsible for its text.
            OracleCommand cmd = new OracleCommand(query, oracleConn);
            cmd.CommandType = CommandType.Text;

            // The reader is handed to the caller, who owns it; it stays open and uses this
            // connection.
            return cmd.ExecuteReader();

        }

        public OracleHelper(ConnectionParams connectionParams)
        {
            this.connectionParams = connectionParams;
            // A failed connection is not raised here; it is only visible through Connected.
            GetDBConnection();
        }


        /// <summary>
        /// Close the current database connection
        /// </summary>
        public void CloseConnection()
        {
            oracleConn.Close();
        }
    }
}
