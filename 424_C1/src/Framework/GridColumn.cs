using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// GridColumn represents a column element.
    /// </summary>
    class GridColumn : ValueElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumn"/> class.
        /// </summary>
        public GridColumn()
            : base()
        {
        }
    }
}
