// Stand-in for ODP.NET's OracleString.
namespace Oracle.DataAccess.Types
{
    /// <summary>
    /// Text read from the database.
    /// </summary>
    public struct OracleString
    {
        private string value;

        public OracleString(string value)
        {
            this.value = value;
        }

        public string Value
        {
            get
            {
                return value;
            }
        }

        public override string ToString()
        {
            return value;
        }
    }
}
