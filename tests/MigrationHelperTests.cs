using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using MigrationHelper;
using Xunit;

namespace MigrationHelperTests
{
    /// <summary>
    /// Calls MigrationHelper as its COM caller does, on a SQLite file read through the Oracle stand-in.
    /// </summary>
    public class MigrationHelperTests : IDisposable
    {
        /// <summary>
        /// DISTINCT folds the cols view's one row per column into one row per table, and ORDER BY 1
        /// fixes EMP at index 0 and O'X at index 1.
        /// </summary>
        private const string TableQuery = "SELECT DISTINCT table_name FROM cols ORDER BY 1";

        /// <summary>
        /// GetTempFileName creates the file, so the connection's FailIfMissing check passes.
        /// </summary>
        private readonly string dataSource = Path.GetTempFileName();
        private readonly IMigrationHelper helper = new MigrationHelper.MigrationHelper();

        public MigrationHelperTests()
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + dataSource))
            {
                connection.Open();
                // The Oracle type names feed the cols view. PHOTO, CODE and DOC are the kinds the
                // helper leaves out, NOTES is wide enough to need pieces, and BONUS is a NUMBER
                // without precision.
                Execute(connection, "CREATE TABLE EMP (EMPNO NUMBER(4), ENAME VARCHAR2(10), SAL NUMBER(7,2), HIREDATE DATE, PHOTO BLOB, CODE RAW(8), NOTES VARCHAR2(600), DOC CLOB, BONUS NUMBER)");
                Execute(connection, "CREATE TABLE \"O'X\" (ID NUMBER(3))");
                // NOTES gets 501 characters, 250 of a, 250 of b and one c, so each piece of 250
                // can be told apart.
                Execute(connection, "INSERT INTO EMP (EMPNO, ENAME, SAL, HIREDATE, NOTES) VALUES (?, ?, ?, ?, ?)", 7369, "SMITH", 800.5, "1980-12-17", new string('a', 250) + new string('b', 250) + "c");
                // This second row is null in every column.
                Execute(connection, "INSERT INTO EMP (EMPNO) VALUES (?)", DBNull.Value);
            }
        }

        public void Dispose()
        {
            // Runs after every test, including tests that already closed or never connected.
            helper.CloseOracleConnection();
            File.Delete(dataSource);
        }

        [Fact]
        public void ConnectsAndCloses()
        {
            Assert.True(helper.OracleConnect("scott", "tiger", dataSource));
            helper.CloseOracleConnection();
            Assert.ThrowsAny<Exception>(() => helper.GetImportTables(TableQuery));
        }

        [Fact]
        public void ListsTheImportTables()
        {
            helper.OracleConnect("scott", "tiger", dataSource);
            Assert.Equal(2, helper.GetImportTables(TableQuery));
            Assert.Equal("EMP", helper.GetTableName(0));
            Assert.Equal("O'X", helper.GetTableName(1));
        }

        [Fact]
        public void DescribesATable()
        {
            OpenTable(0);
            // Each string is name, type, width, precision and scale. NUMBER(7,2) gives 7 7 2, and
            // DATE has no parenthesis, so its width is 0 and its null precision and scale come
            // back as -1.
            Assert.Equal("EMPNO NUMBER 4 4 0", Field(0));
            Assert.Equal("SAL NUMBER 7 7 2", Field(2));
            Assert.Equal("HIREDATE DATE 0 -1 -1", Field(3));
        }

        [Fact]
        public void LeavesOutRawClobBlobAndFindsQuotedTables()
        {
            // EMP has nine columns; six remain once PHOTO, CODE and DOC are left out, which puts
            // NOTES at index 4 and BONUS at 5.
            Assert.Equal(6, OpenTable(0));
            Assert.Equal("NOTES VARCHAR2 600 -1 -1", Field(4));
            Assert.Equal("BONUS NUMBER 0 -1 -1", Field(5));
            // Describing the second table switches the table that Field reads from.
            Assert.Equal(1, helper.GetTableFields(1));
            Assert.Equal("ID NUMBER 3 3 0", Field(0));
        }

        [Fact]
        public void ReadsEachRow()
        {
            OpenTable(0);
            helper.GetTableData(0);
            Assert.True(helper.GetNextRow());
            Assert.True(helper.GetNextRow());
            Assert.False(helper.GetNextRow());

            // Moving on from a part-read table closes its reader, which would lock out writers.
            helper.GetTableData(0);
            helper.GetNextRow();
            helper.GetTableData(0);
            // The DELETE on a second connection below is the check: it can succeed only once both
            // readers opened here have let go of the file.
            while (helper.GetNextRow())
            {
            }
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + dataSource))
            {
                connection.Open();
                Execute(connection, "DELETE FROM EMP");
            }
        }

        [Fact]
        public void ReadsTheStoredValues()
        {
            ReadRows(1);
            Assert.Equal(7369, helper.GetValueAsInt32(0));
            Assert.Equal("SMITH", helper.GetValueAsString(1));
            Assert.Equal(800.5, helper.GetValueAsDouble(2));
            // The date, stored as the text 1980-12-17, comes back in DD-MON-RR form.
            Assert.Equal("17-DEC-80", helper.GetValueAsDateString(3));
        }

        [Fact]
        public void ReadsNullsAsZeroOrEmpty()
        {
            ReadRows(2);
            Assert.Equal(0, helper.GetValueAsInt32(0));
            Assert.Equal("", helper.GetValueAsString(1));
            Assert.Equal(0, helper.GetValueAsDouble(2));
            Assert.Equal("", helper.GetValueAsDateString(3));
            string piece;
            // A null NOTES ends a piece loop at the first call, with an empty piece.
            Assert.False(helper.GetValueAsPartialString(4, 0, 250, out piece));
            Assert.Equal("", piece);
        }

        [Fact]
        public void CutsLongTextAt250AndGivesItInPieces()
        {
            ReadRows(1);
            // GetValueAsString keeps only the first 250 of the 501 characters.
            Assert.Equal(new string('a', 250), helper.GetValueAsString(4));
            string piece;
            Assert.True(helper.GetValueAsPartialString(4, 0, 250, out piece));
            Assert.Equal(new string('a', 250), piece);
            Assert.True(helper.GetValueAsPartialString(4, 250, 250, out piece));
            Assert.Equal(new string('b', 250), piece);
            // The call that reaches the end returns false and still gives the rest, here the
            // single c.
            Assert.False(helper.GetValueAsPartialString(4, 500, 250, out piece));
            Assert.Equal("c", piece);
        }

        [Fact]
        public void FailedConnectShowsUserAndDataSourceButNotPassword()
        {
            string boxText = null;
            // OracleConnect is expected to show a modal box on failure. This timer's Tick runs
            // inside that box's message loop, reads its text and closes it, so that the connect
            // can return.
            using (Timer timer = new Timer())
            {
                // Mono draws the message box as a Form that keeps its text in msgbox_text.
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    Form box = Application.OpenForms[0];
                    boxText = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    box.Close();
                };
                timer.Start();
                // The .missing path names no file, so opening the connection fails.
                Assert.False(helper.OracleConnect("scott", "tiger", dataSource + ".missing"));
            }
            Assert.Contains("User Id=scott", boxText);
            Assert.Contains("Data Source=" + dataSource + ".missing", boxText);
            Assert.DoesNotContain("tiger", boxText);
        }

        /// <summary>
        /// Binds the values to the ? markers in the order given.
        /// </summary>
        private static void Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                foreach (object value in values)
                    command.Parameters.Add(new SqliteParameter { Value = value });
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Connects, lists the tables and describes the given table, which is the order the helper
        /// needs before fields or rows can be read. Returns that table's field count.
        /// </summary>
        private int OpenTable(int tableIndex)
        {
            helper.OracleConnect("scott", "tiger", dataSource);
            helper.GetImportTables(TableQuery);
            return helper.GetTableFields(tableIndex);
        }

        /// <summary>
        /// Leaves the reader on row number count: 1 is the SMITH row, 2 is the null row.
        /// </summary>
        private void ReadRows(int count)
        {
            OpenTable(0);
            helper.GetTableData(0);
            for (int row = 0; row < count; row++)
                helper.GetNextRow();
        }

        private string Field(int fieldIndex)
        {
            string fieldName;
            string dataType;
            int dataWidth;
            int dataPrecision;
            int dataScale;
            helper.GetTableField(fieldIndex, out fieldName, out dataType, out dataWidth, out dataPrecision, out dataScale);
            return string.Join(" ", fieldName, dataType, dataWidth, dataPrecision, dataScale);
        }
    }
}
