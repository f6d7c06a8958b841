using System.CodeDom.Compiler;
using System.Collections.Generic;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines custom row structure in a FlexGrid control.
    /// </summary>
    [DoNotObfuscate]
    [GeneratedCode(AssemblyInfo.Version, "")]
    public partial class HeaderTemplate
    {
        #region initialization
        private void Initialize()
        {
        }
        #endregion initialization
        #region Object Model
        /// <summary>
        /// Gets or sets the row count in header template.
        /// </summary>
        public int RowCount { get; set; }

        /// <summary>
        /// Gets or sets the cell collection in the header template.
        /// </summary>
        public List<HeaderTemplateCell> Cells { get; set; }
        #endregion Object Model
    }
}
