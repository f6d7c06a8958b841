using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represents the unbound sheet is used as undefined
    /// blank sheet which can be added to <see cref="Workbook"/>.
    /// </summary>
    public class UnboundSheet : Sheet
    {
        /// <summary>
        /// Gives a new blank sheet a 20 by 200 grid, matching the [DefaultValue] attributes; it
        /// runs after the base Sheet initialization.
        /// </summary>
        void Initialize()
        {
            this.ColumnCount = 20;
            this.RowCount = 200;
        }

        /// <summary>
        /// Contains the number of columns in the sheet.
        /// </summary>
        [DefaultValue(20)]
        public int ColumnCount
        {
            get;
            set;
        }

        /// <summary>
        /// Contains the number of rows in the sheet.
        /// </summary>
        [DefaultValue(200)]
        public int RowCount
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnboundSheet"/> class.
        /// </summary>
        public UnboundSheet() : this(null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnboundSheet"/> class.
        /// </summary>
        /// <param name="helper">The HTML helper instance.</param>
        public UnboundSheet(HtmlHelper helper) : base(helper)
        {
            this.Initialize();
        }
    }
}
