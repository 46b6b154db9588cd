// Stand-in for the Oracle server's NVL function, added to SQLite by OracleConnection.
using System;
using Mono.Data.Sqlite;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// NVL(a, b): a, or b where a is null.
    /// </summary>
    [SqliteFunction(Name = "NVL", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class NvlFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return (args[0] is DBNull) ? args[1] : args[0];
        }
    }
}
