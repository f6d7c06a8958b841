// Written for the build from its caller (GridIncrementalLoadingRow): the cell of the "load more" row on Android,
// after the UWP grid's GridIncrementalLoadingCell (040): a progress bar shown while loading; once bound (shown), it
// asks for more items.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace C1.Android.Grid
{
    /// <summary>
    /// The cell of the incremental loading row: asks for more items when shown and shows progress while they load.
    /// </summary>
    public class GridIncrementalLoadingCell : FrameLayout
    {
        private readonly ProgressBar _activityIndicator;
        private bool _bound;
        private bool _loading;

        public GridIncrementalLoadingCell(Context context) : base(context)
        {
            _activityIndicator = new ProgressBar(context) { Indeterminate = true, Visibility = ViewStates.Invisible };
            AddView(_activityIndicator);
        }

        public event EventHandler LoadMoreItems;

        private void OnLoadMoreItems()
        {
            LoadMoreItems?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Binding the cell (its row came into view) asks for more items.
        /// </summary>
        public void SetBound(bool bound)
        {
            var wasBound = _bound;
            _bound = bound;
            if (bound && !wasBound)
                OnLoadMoreItems();
        }

        public void SetLoading(bool loading)
        {
            if (loading != _loading)
            {
                _loading = loading;
                _activityIndicator.Visibility = loading ? ViewStates.Visible : ViewStates.Invisible;
            }
        }
    }
}
