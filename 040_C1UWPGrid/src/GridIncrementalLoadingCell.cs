using System;
#if WINDOWS_UWP
using Windows.UI.Xaml.Controls;
using XamlGrid = Windows.UI.Xaml.Controls.Grid;
namespace C1.UWP.Grid
#else
using System.Windows.Controls;
using XamlGrid = System.Windows.Controls.Grid;
using ProgressRing = System.Windows.Controls.ProgressBar;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Cell that hosts a progress ring, which spins while more rows are loading.
    /// </summary>
    public class GridIncrementalLoadingCell : XamlGrid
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
#if WINDOWS_UWP
                _activityIndicator.IsActive = loading;
#else
                _activityIndicator.IsIndeterminate = loading;
#endif
            }
        }
    }
}
