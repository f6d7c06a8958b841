/*
 * Answers the native grid's merge queries by converting the cell type and range to Forms types,
 * asking the Forms grid's MergeManager for the merged range, and converting the result back to
 * native.
 */
using C1.iOS.Grid;
using C1.Xamarin.Forms.Core.Platform.iOS;
using CoreGraphics;

namespace C1.Xamarin.Forms.Grid.Platform.iOS
{
    internal class FlexGridRendererMergeManager : C1.iOS.Grid.GridMergeManagerBase
    {
        private FlexGrid _grid;

        public FlexGridRendererMergeManager(FlexGrid grid)
        {
            this._grid = grid;
        }

        public override C1.iOS.Grid.GridCellRange GetMergedRange(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range)
        {
            return _grid.MergeManager.GetMergedRange(cellType.FromNative(), range.FromNative()).ToNative();
        }
    }
}
