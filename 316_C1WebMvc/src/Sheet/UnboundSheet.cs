using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The main class that represents UnboundSheet control.
    /// </summary>
    public class UnboundSheet : Sheet
    {
        /// <summary>
        /// The defaults of 20 columns and 200 rows must match the DefaultValue attributes so that
        /// defaults are left out of the output.
        /// </summary>
        private void Initialize()
        {
            ColumnCount = 20;
            RowCount = 200;
        }

        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        [DefaultValue(20)]
        [C1Description("UnboundSheet_ColumnCount")]
        public int ColumnCount { get; set; }

        /// <summary>
        /// Gets or sets the number of rows.
        /// </summary>
        [DefaultValue(200)]
        [C1Description("UnboundSheet_RowCount")]
        public int RowCount { get; set; }

        public UnboundSheet() 
            : base()
        {
            Initialize();
        }

        /// <summary>
        /// Always false: an unbound sheet takes its size from ColumnCount and RowCount, not from a
        /// data source.
        /// </summary>
        public override bool IsBound { get { return false; } }

        public static UnboundSheet CreateNew()
        {
            return new UnboundSheet();
        }
    }
}
