// Stand-in for ODP.NET's OracleDate.
using System;
using System.Globalization;

namespace Oracle.DataAccess.Types
{
    /// <summary>
    /// A date read from the database.
    /// </summary>
    public struct OracleDate
    {
        private DateTime value;

        public OracleDate(DateTime value)
        {
            this.value = value;
        }

        /// <summary>
        /// Oracle's default date format DD-MON-RR, e.g. 17-DEC-80.
        /// </summary>
        public override string ToString()
        {
            return value.ToString("dd-MMM-yy", CultureInfo.InvariantCulture).ToUpperInvariant();
        }
    }
}
