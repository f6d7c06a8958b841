using C1.Xaml.FlexGrid;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Represents a template row that can be used by end users to add a new row
    /// to a grid connected with with a list or a table supporting addition.
    /// </summary>
    public class NewRowTemplate : BoundRow
    {
        /// <summary>
        /// Has no data item, so its cells read and write the unbound storage.
        /// </summary>
        internal NewRowTemplate()
            : base(null)
        {
        }

        /// <summary>
        /// The template row never contributes to totals.
        /// </summary>
        internal override bool IncludeInAggregate
        {
            get { return false; }
        }

        internal override Brush GetActualBackground(BrateTra grid, CellRange rng)
        {
            return grid.ActualNewRowBackground;
        }
    }
}
