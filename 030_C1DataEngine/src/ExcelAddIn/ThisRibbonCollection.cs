namespace C1.DataEngine.ExcelAddIn
{
    using System.Linq.Expressions;

    using System.Data.OleDb;
    using System.Windows.Forms;
    using Microsoft.Office.Tools.Ribbon;
    using System.Diagnostics;
    using Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Collection of the add-in's ribbons.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase {
        /// <summary>
        /// Gets the add-in's ribbon.
        /// </summary>
        internal Ribbon Ribbon {
            get {
                return this.GetRibbon<Ribbon>();
            }
        }
    }
}
