namespace C1.Web.Mvc
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the grid header template.
    /// </summary>
    public class HeaderTemplate
    {
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the total number of rows of header template.
        /// </summary>
        public int RowCount { get; set; }

        /// <summary>
        /// Gets or sets the collection of cells in header template.
        /// </summary>
        public List<HeaderTemplateCell> Cells { get; set; }

        /// <summary>
        /// Initializes a new instance of the HeaderTemplate class.
        /// </summary>
        public HeaderTemplate()
        {
        }
    }
}
