/*
 * Implements the COM interface by keeping a connection helper and cursor state between calls, so
 * call order matters. OracleConnect creates the helper. GetImportTables runs the caller's query
 * and stores its first column as the table list. GetTableFields reads a table's column definitions
 * from the cols dictionary view, leaving out RAW, CLOB and BLOB columns. GetTableData then opens a
 * reader over the columns from the latest GetTableFields call, so both should use the same table
 * index. GetNextRow and the GetValueAs methods read the current row by column position and map
 * database nulls to 0 or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Security.Permissions;
using Oracle.DataAccess;
using Oracle.DataAccess.Client;
using Microsoft.Win32;
using MigrationHelper;


namespace MigrationHelper
{
    [ComVisible(true)]
    [Guid(COMConstants.MigrationHelper)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IMigrationHelperEvents))]
    public class MigrationHelper : IMigrationHelper
    {

        /// <summary>
        /// Connect to the oracle database
        /// </summary>
        public bool OracleConnect(string username, string password, string dataSource)
        {
            ConnectionParams cP = new ConnectionParams();
            cP.Username = username;
            cP.Password = password;
            cP.DataSource = dataSource;

            // Every call closes the previous connection and replaces the helper; the returned
            // flag is false when the open failed, and later calls still use the unconnected
            // helper.
            CloseOracleConnection();
            oracleHelper = new OracleHelper(cP);

            return oracleHelper.Connected;

        }

        public void CloseOracleConnection()
        {
            // Closes the connection only when it is open; the helper object itself stays in place.
            if ((oracleHelper != null) && (oracleHelper.Connected)) oracleHelper.CloseConnection();
        }

        public int GetImportTables(string tableQuery)
        {
            // Requires a prior OracleConnect, because the helper is null until then; each call
            // replaces the stored table list.
            importTables = oracleHelper.ReturnFirstQueryColumnAsStringList(tableQuery);
            return importTables.Count;
        }

        public string GetTableName(int tableIndex)
        {
            // Also records the table as the active name; an index outside the list throws.
            actTableName = importTables[tableIndex];
            return actTableName;
        }

        public int GetTableFields(int tableIndex)
        {

            string tName = GetTableName(tableIndex);

            StringBuilder qBuild = new StringBuilder();
            // NVL turns a missing precision or scale into -1, so a VARCHAR2 column reports
            // precision -1 and scale -1.
            qBuild.Append("SELECT column_name, data_type, data_length, NVL(data_precision,-1), NVL(data_scale,-1) FROM cols where ");
            qBuild.Append("data_type not in ('RAW','CLOB','BLOB') and table_name = '");
            // Doubling quotes keeps the name inside the literal, so a name such as O'X is sent as
            // 'O''X'.
            qBuild.Append(tName.Replace("'", "''"));
            qBuild.Append("'");

            // Each call replaces the field list that GetTableField and GetTableData read.
            tableFields = new List<TableField>();

            OracleDataReader result = oracleHelper.ReturnQueryResultAsDataReader(qBuild.ToString());

            while (result.Read())
            {
                string cName = result.GetOracleString(0).ToString();
                string cType = result.GetOracleString(1).ToString();
                TableField nextField = new TableField(cName, cType, result.GetOracleDecimal(2).ToInt32(), result.GetOracleDecimal(3).ToInt32(), result.GetOracleDecimal(4).ToInt32());
                tableFields.Add(nextField);
            }
            result.Close();

            return tableFields.Count;
        }

        public void GetTableField(int fieldIndex, out string fieldName, out string dataType, out int dataWidth, out int dataPrecision, out int dataScale)
        {

            // The index refers to the list built by the latest GetTableFields call.
            TableField fieldDef = tableFields[fieldIndex];

            fieldName = fieldDef.ColumnName;
            dataType = fieldDef.DataType;
            dataWidth = fieldDef.DataLength;
            dataPrecision = fieldDef.DataPrecision;
            dataScale = fieldDef.DataScale;


        }

        /// <summary>
        /// The constant 1 after the last column absorbs the trailing comma, so a table with fields
        /// A and B gives SELECT "A", "B",  1 from "T"; with no fields it selects only 1. Names are
        /// quoted, so mixed case, reserved words and spaces stay as the dictionary has them.
        /// </summary>
        public void GetTableData(int tableIndex)
        {

            StringBuilder qBuild = new StringBuilder();
            //Select all fields of the table
            qBuild.Append("SELECT ");
            foreach (TableField field in this.tableFields)
            {
                
                qBuild.Append("\"");
                qBuild.Append(field.ColumnName);
                qBuild.Append("\", ");
            }
            qBuild.Append(" 1 from \"");
            qBuild.Append(GetTableName(tableIndex));
            qBuild.Append("\"");

            // Only one table cursor is held at a time, so the previous one is closed before the
            // new query runs.
            if (tableReader != null) tableReader.Close();
            tableReader = oracleHelper.ReturnQueryResultAsDataReader(qBuild.ToString());

        }

        public bool GetNextRow()
        {
            // Returns false once the rows run out; GetTableData must have been called first.
            return tableReader.Read();
        }

        public int GetValueAsInt32(int fieldIndex)
        {
            if (tableReader.IsDBNull(fieldIndex))
                return 0;

            return tableReader.GetOracleDecimal(fieldIndex).ToInt32();
        }

        public string GetValueAsString(int fieldIndex)
        {
            if (tableReader.IsDBNull(fieldIndex))
                return "";

            string extdValue = tableReader.GetOracleString(fieldIndex).Value;

            // Caps the text at 250 characters; a 300-character value returns only its first 250.
            if (extdValue.Length > 250)
                return extdValue.Substring(0, 250);
            else
                return extdValue;

        }

        public bool GetValueAsPartialString(int fieldIndex, int startIndex, int maxLength, out string resultString)
        {

            resultString = "";

            if (tableReader.IsDBNull(fieldIndex))
                return false;

            string extdValue = tableReader.GetOracleString(fieldIndex).Value;

            // For a 10-character value read 4 at a time: start 0 returns characters 0 to 3 with
            // true; start 8 returns characters 8 and 9 with false, because 10 is not greater than
            // 12.
            if (extdValue.Length > (maxLength + startIndex))
            {

                resultString = extdValue.Substring(startIndex, maxLength);

                startIndex += maxLength;

                return true;
            }
            else
            {
                // Returns the rest of the value; a start beyond the value's length makes Substring
                // throw.
                resultString = extdValue.Substring(startIndex, extdValue.Length - startIndex);
                return false;
            }

        }

        public Double GetValueAsDouble(int fieldIndex)
        {
            if (tableReader.IsDBNull(fieldIndex))
                return 0;

            return tableReader.GetOracleDecimal(fieldIndex).ToDouble();
        }

        public string GetValueAsDateString(int fieldIndex)
        {
            if (tableReader.IsDBNull(fieldIndex))
                return "";

            return tableReader.GetOracleDate(fieldIndex).ToString();
        }

        #region DataMembers

        /// <summary>
        /// Replaced on every OracleConnect call.
        /// </summary>
        OracleHelper oracleHelper;
        List<string> importTables;
        List<TableField> tableFields;
                
        /// <summary>
        /// The open cursor for the current table, read by GetNextRow and every GetValueAs method.
        /// </summary>
        OracleDataReader tableReader;
        /// <summary>
        /// Set by GetTableName.
        /// </summary>
        string actTableName;

        #endregion


    }
}
