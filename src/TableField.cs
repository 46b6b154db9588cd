namespace MigrationHelper
{
    /// <summary>
    /// One column of an import table, as GetTableFields reads it from cols.
    /// </summary>
    public class TableField
    {
        public TableField(string columnName, string dataType, int dataLength, int dataPrecision, int dataScale)
        {
            ColumnName = columnName;
            DataType = dataType;
            DataLength = dataLength;
            DataPrecision = dataPrecision;
            DataScale = dataScale;
        }

        public string ColumnName { get; private set; }

        public string DataType { get; private set; }

        public int DataLength { get; private set; }

        /// <summary>
        /// -1 where the column has no precision.
        /// </summary>
        public int DataPrecision { get; private set; }

        /// <summary>
        /// -1 where the column has no scale.
        /// </summary>
        public int DataScale { get; private set; }
    }
}
