namespace MigrationHelper
{
    /// <summary>
    /// The logon details that OracleConnect hands to OracleHelper.
    /// </summary>
    public class ConnectionParams
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string DataSource { get; set; }
    }
}
