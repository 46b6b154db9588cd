/*
 * Declares the COM identity of the migration component: three GUID strings, a dispatch-only event
 * interface with one error callback, and the method interface that COM clients call. The fixed
 * DispIds give each member a stable dispatch number for late-bound callers. A client is expected
 * to connect, list tables, read each table's field definitions, open the table's data, then step
 * through rows and read values by field position.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MigrationHelper
{
    #region COM Entry Interafces

    /// <summary>
    /// TypeLibrary GUID
    /// </summary>
    class COMConstants
    {
        /// <summary>
        /// COM clients bind to these GUIDs, so changing one gives the type, interface or event
        /// source a new COM identity.
        /// </summary>
        public const string MigrationHelper = "44ECEF04-088B-4ac7-8F4C-96ABAC12656A";
        public const string IMigrationHelper = "D9A6F1D1-30A2-426c-B22B-1C47AE8C40AA";
        public const string IMigrationHelperEvents = "9EA4389D-4C34-429c-BB3E-375672DFF0E2";
    }
    
    /// <summary>
    /// The event handler to the external caller.
    /// </summary>
    [ComVisible(true)]
    [Guid(COMConstants.IMigrationHelperEvents)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMigrationHelperEvents
    {
        /// <summary>
        /// The event interface only declares this error callback.
        /// </summary>
        [DispId(1)]
        void OnError(string messageText);
    }

    /// <summary>
    /// The interface exposed to the external caller.
    /// </summary>
    [ComVisible(true)]
    [Guid(COMConstants.IMigrationHelper)]
    public interface IMigrationHelper
    {
        [DispId(1)]
        bool OracleConnect(string username, string password, string dataSource);

        [DispId(2)]
        void CloseOracleConnection();

        [DispId(3)]
        int GetImportTables(string tableQuery);

        [DispId(4)]
        string GetTableName(int tableIndex);

        [DispId(5)]
        int GetTableFields(int tableIndex);

        /// <summary>
        /// Returns one field definition through out parameters, which lets a dispatch client get
        /// several values from a single call.
        /// </summary>
        [DispId(6)]
        void GetTableField(int fieldIndex, out string fieldName, out string dataType, out int dataWidth, out int dataPrecision, out int dataScale);

        [DispId(7)]
        void GetTableData(int tableIndex);

        [DispId(8)]
        bool GetNextRow();

        [DispId(9)]
        int GetValueAsInt32(int fieldIndex);

        [DispId(10)]
        string GetValueAsString(int fieldIndex);
        
        [DispId(11)]
        double GetValueAsDouble(int fieldIndex);

        [DispId(12)]
        string GetValueAsDateString(int fieldIndex);

        /// <summary>
        /// Reads a long text value in pieces: the result says whether more text remains beyond the
        /// returned piece.
        /// </summary>
        [DispId(13)]
        bool GetValueAsPartialString(int fieldIndex, int startIndex, int maxLength, out string resultString); 

    }
    #endregion
}
