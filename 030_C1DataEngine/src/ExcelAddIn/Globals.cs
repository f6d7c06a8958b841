// The add-in class and its Globals entry, which the Office add-in project generates and no part holds: written from
// their callers (DataModel reads Globals.DataEngineAddIn.Application for the cursor and status bar). The host
// (Excel) creates the add-in with its application object when it loads it.
using Microsoft.Office.Interop.Excel;

namespace C1.DataEngine.ExcelAddIn
{
    /// <summary>
    /// The data engine's Excel add-in: exports the workbook's data model tables to a data engine workspace.
    /// </summary>
    public partial class DataEngineAddIn
    {
        /// <summary>
        /// Loads the add-in into the Excel application that hosts it.
        /// </summary>
        public DataEngineAddIn(Application application)
        {
            Application = application;
            Globals.DataEngineAddIn = this;
        }

        /// <summary>
        /// Gets the hosting Excel application.
        /// </summary>
        public Application Application { get; private set; }
    }

    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static DataEngineAddIn DataEngineAddIn { get; set; }
    }
}
