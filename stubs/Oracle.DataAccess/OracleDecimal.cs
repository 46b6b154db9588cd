// Stand-in for ODP.NET's OracleDecimal.
using System.Globalization;

namespace Oracle.DataAccess.Types
{
    /// <summary>
    /// A number read from the database.
    /// </summary>
    public struct OracleDecimal
    {
        /// <summary>
        /// A decimal keeps at most 29 digits, unlike ODP.NET's OracleDecimal, which keeps 38.
        /// </summary>
        private decimal value;

        public OracleDecimal(decimal value)
        {
            this.value = value;
        }

        public int ToInt32()
        {
            return decimal.ToInt32(value);
        }

        public double ToDouble()
        {
            return decimal.ToDouble(value);
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
