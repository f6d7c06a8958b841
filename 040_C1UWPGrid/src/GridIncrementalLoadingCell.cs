using System;
using Windows.UI.Xaml.Controls;

namespace C1.UWP.Grid
{
    /// <summary>
    /// Cell that hosts a progress ring, which spins while more rows are loading.
    /// </summary>
    public class GridIncrementalLoadingCell : Windows.UI.Xaml.Controls.Grid
    {
        private ProgressRing _activityIndicator;
        private bool _bound;
        private bool _loading;

        public GridIncrementalLoadingCell()
        {
            Initialize();
        }

        void Initialize()
        {
            _activityIndicator = new ProgressRing();
            Children.Add(_activityIndicator);

        }

        /// <summary>
        /// Raised when the user has scrolled to the bottom of a populated list, 
        /// signaling that the corresponding collection should be loaded.
        /// </summary>
        public event EventHandler LoadMoreItems;

        private void OnLoadMoreItems()
        {
            if (LoadMoreItems != null) 
            { 
                LoadMoreItems(this, new EventArgs());
            }
        }

        public void SetBound(bool bound)
        {
            _bound = bound;
        }

        /// <summary>
        /// The ring is only touched when the state actually changes, so repeated calls with the
        /// same value do nothing.
        /// </summary>
        public void SetLoading(bool loading)
        {
            if(loading != _loading)
            {
                _loading = loading;
                _activityIndicator.IsActive = loading;
            }
        }
    }
}
