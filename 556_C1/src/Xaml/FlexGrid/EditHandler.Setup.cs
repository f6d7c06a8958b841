// EditHandler's constructor (the other half of this partial class) stands in no part; written from what the
// handler's methods expect (the grid, an empty edit range, and the grid's focus, selection, key and double-tap
// events), after the WPF grid's (166_C1, EditHandler.cs).
namespace C1.Xaml.FlexGrid
{
    internal partial class EditHandler
    {
        internal EditHandler(BrateTra grid)
        {
            _grid = grid;
            _editRange = CellRange.Empty;

            // listen now so editing is finished before other handlers run
            CommitWhenLoosingFocus = true;
            _grid.LostFocus += _grid_LostFocus;
            _grid.SelectionChanging += _grid_SelectionChanging;
            _grid.KeyDown += _grid_KeyDown;
            _grid.KeyUp += _grid_KeyUp;
            _grid.DoubleTapped += OnDoubleTapped;
        }
    }
}
