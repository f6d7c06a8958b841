using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The column in the table.
    /// </summary>
    [C1TagHelperName("c1-sheet-table-column")]
    public class TableColumn
    {
        /// <summary>
        /// Left empty so TableColumn follows the same Initialize pattern as the other settings
        /// types; every property starts null.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets column name.
        /// </summary>
        [C1Ignore]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the label of the total row.
        /// </summary>
        [C1Ignore]
        public string TotalRowLabel { get; set; }

        /// <summary>
        /// Gets or sets the function of the total row.
        /// </summary>
        [C1Ignore]
        public string TotalRowFunction { get; set; }

        /// <summary>
        /// A parameterless constructor lets tag helpers and Razor builders create columns.
        /// </summary>
        public TableColumn()
        {
            Initialize();
        }
    }
}
