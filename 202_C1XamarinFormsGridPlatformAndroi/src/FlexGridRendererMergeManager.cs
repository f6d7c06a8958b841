/*
 * Lets the Forms grid's merge manager decide cell merging on Android: each native request is
 * converted to Forms types and answered by that manager, and the merged range is converted back to
 * the native range type.
 */
using C1.Android.Grid;
using C1.Xamarin.Forms.Core.Platform.Android;
using C1.Xamarin.Forms.Grid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace C1.Xamarin.Forms.Grid.Platform.Android
{
    class FlexGridRendererMergeManager : C1.Android.Grid.GridMergeManagerBase
    {
        FlexGrid _grid;
        public FlexGridRendererMergeManager(FlexGrid grid) : base()
        {
            _grid = grid;
        }
        public override C1.Android.Grid.GridCellRange GetMergedRange(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range)
        {
            return _grid.MergeManager.GetMergedRange(cellType.FromNative(), range.FromNative()).ToNative();
        }
    }
}
