using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Defines content and defines border of a cell in FlexGrid.
    /// </summary>
    public class GridCellView : C1.Xamarin.Forms.Core.C1Border
    {
        /// <summary>
        /// Initializes a new instance of <see cref="GridCellView"/> class.
        /// </summary>
        public GridCellView()
        {
        }
    }

}
