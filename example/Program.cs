/*
 * Connects with the user, password and data source given as the first three arguments, lists the
 * tables that the query in the fourth returns, and prints each table's fields and then its rows.
 * The helper keeps state, so calls go in order: GetTableFields picks the table that GetTableField
 * describes, GetTableData opens that table's rows, and GetNextRow steps through them until it
 * returns false.
 */
using System;
using System.Globalization;
using System.Text;
using MigrationHelper;

namespace MigrationHelperExample
{
    /// <summary>
    /// A migration tool's part: prints each import table's fields and rows through IMigrationHelper.
    /// Arguments: user, password, data source, table query.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Returns 1 when the connection fails, and 0 after every table has been printed.
        /// </summary>
        public static int Main(string[] args)
        {
            IMigrationHelper helper = new MigrationHelper.MigrationHelper();
            if (!helper.OracleConnect(args[0], args[1], args[2]))
                return 1;

            int tableCount = helper.GetImportTables(args[3]);
            for (int tableIndex = 0; tableIndex < tableCount; tableIndex++)
            {
                Console.WriteLine("Table " + helper.GetTableName(tableIndex));
                int fieldCount = helper.GetTableFields(tableIndex);
                // Type, width and scale are kept for each field because ReadValue needs them for
                // every row; precision is only printed.
                string[] dataTypes = new string[fieldCount];
                int[] dataWidths = new int[fieldCount];
                int[] dataScales = new int[fieldCount];
                for (int fieldIndex = 0; fieldIndex < fieldCount; fieldIndex++)
                {
                    string fieldName;
                    int dataPrecision;
                    helper.GetTableField(fieldIndex, out fieldName, out dataTypes[fieldIndex], out dataWidths[fieldIndex], out dataPrecision, out dataScales[fieldIndex]);
                    Console.WriteLine("  {0} {1} width {2} precision {3} scale {4}", fieldName, dataTypes[fieldIndex], dataWidths[fieldIndex], dataPrecision, dataScales[fieldIndex]);
                }

                helper.GetTableData(tableIndex);
                while (helper.GetNextRow())
                {
                    string[] values = new string[fieldCount];
                    for (int fieldIndex = 0; fieldIndex < fieldCount; fieldIndex++)
                        values[fieldIndex] = ReadValue(helper, fieldIndex, dataTypes[fieldIndex], dataWidths[fieldIndex], dataScales[fieldIndex]);
                    Console.WriteLine("  " + string.Join(" | ", values));
                }
            }

            helper.CloseOracleConnection();
            return 0;
        }

        /// <summary>
        /// Reads a value by its field's type; text wider than 250 comes in pieces of 250.
        /// </summary>
        private static string ReadValue(IMigrationHelper helper, int fieldIndex, string dataType, int dataWidth, int dataScale)
        {
            // A NUMBER with scale 0, such as NUMBER(4), is read as an integer. Any other scale,
            // including the -1 of a plain NUMBER, goes through double, printed with the invariant
            // culture so that 800.5 keeps its point.
            if (dataType == "NUMBER")
                return (dataScale == 0) ? helper.GetValueAsInt32(fieldIndex).ToString() : helper.GetValueAsDouble(fieldIndex).ToString(CultureInfo.InvariantCulture);
            if (dataType == "DATE")
                return helper.GetValueAsDateString(fieldIndex);
            if (dataWidth <= 250)
                return helper.GetValueAsString(fieldIndex);

            StringBuilder text = new StringBuilder();
            string piece;
            int startIndex = 0;
            // Each call returns true while more text follows. The last call returns false along
            // with the final piece, which is appended after the loop, so 501 characters arrive as
            // 250, 250 and then 1.
            while (helper.GetValueAsPartialString(fieldIndex, startIndex, 250, out piece))
            {
                text.Append(piece);
                startIndex += 250;
            }
            return text.Append(piece).ToString();
        }
    }
}
