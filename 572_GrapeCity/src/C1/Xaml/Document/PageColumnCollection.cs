using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace C1.Xaml.Document
{
    #region ** PageColumnCollection

    /// <summary>
    /// Represents a set of columns, each of which occupying a specified width on a page. 
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PageColumnCollection : Collection<PageColumn>
    {
        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="PageColumnCollection"/> class.
        /// </summary>
        public PageColumnCollection() : base() 
        {
        }
        #endregion
    }
    #endregion

    #region ** PageColumn class
    /// <summary>
    /// Represents a column on a page, with a specified width and spacing.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PageColumn
    {
        /// <summary>
        /// These fields are set only in the constructor and are exposed read-only, so a column
        /// never changes after it is created. To change one, replace the PageColumn in its
        /// collection.
        /// </summary>
        double _width;
        double _spacing;
        /// <summary>
        /// Initializes a new instance of the <see cref="PageColumn"/> class.
        /// </summary>
        /// <param name="width">The width of the column.</param>
        /// <param name="spacing">Space away from the column.</param>
        public PageColumn(double width, double spacing)
        {
            // Values are stored as given with no range check, so zero or negative widths and
            // spacings pass through.
            _width = width;
            _spacing = spacing;
        }
        /// <summary>
        /// Gets the width of the column.
        /// </summary>
        public double Width { get { return _width; } }
        /// <summary>
        /// Gets the space away from the column.
        /// </summary>
        public double Spacing { get { return _spacing; } }
    }
    #endregion
}
