using System.ComponentModel;
using C1.Web.Mvc.Grid;
using SmartAssembly.Attributes;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a column in a FlexGrid control.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    [C1.Web.Mvc.Serialization.C1Item]
    [LicenseProvider]
    public partial class Column : ColumnBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Column"/> class.
        /// </summary>
        public Column()
            : this(null)
        {
        }

        internal Column(IHtmlHelper helper)
            : base(helper)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Runs after the base Initialize, so it overrides the base default of true; dragging
            // is off for plain columns, matching DefaultValue(false) on the override.
            this.AllowDragging = false;
        }

        #region Object Model
     
        /// <summary>
        /// Gets or sets whether the user can reorder the column by dragging it with the mouse.
        /// </summary>
        [DefaultValue(false)]
        public override bool AllowDragging { get; set; }

        #endregion
    }
}
