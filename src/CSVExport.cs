/*
 * Declares a public class with no fields or methods.
 */
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.Serialization.Formatters;
using MigrationHelper;

namespace MigrationHelper
{
    public class CSVExport
    {



    }
}
