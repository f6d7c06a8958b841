/*
 * Tool panel page showing the pane's page thumbnails and keeping them in step with the current
 * page. SetViewer subscribes to the pane's PropertyChanged. OnHiding unsubscribes and clears the
 * host's pending thumbnails, so the two calls bracket each showing of the panel. Clicking a
 * thumbnail moves the pane to that page and hides the panel unless content is expanded.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.FlexViewer.Views
{
    #region ThumbnailView
    internal sealed partial class ThumbnailView : Page, IFlexViewerToolPanel
    {
        C1FlexViewer _fv;
        int _lastIndex;

        public ThumbnailView()
        {
            this.InitializeComponent();
        }

        void IFlexViewerToolPanel.OnHiding()
        {
            var host = _fv.Pane.Host;
            if (host != null)
            {
                host.ClearThumbsToDraw();
            }
            _fv.Pane.PropertyChanged -= ViewerPane_PropertyChanged;
        }
        private void ViewerPane_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PageNumber")
            {
                var pane = _fv.Pane;
                // PageNumber counts from 1 and PageHolders from 0, so page 3 selects holder 2;
                // out-of-range values, including a PageNumber of 0, are ignored.
                int ind = pane.PageNumber - 1;
                if (ind >= 0 && ind < pane.PageHolders.Count)
                {
                    this.thumbGridView.ScrollIntoView(pane.PageHolders[ind]);
                    this.thumbGridView.SelectedIndex = ind;
                }
            }
        }

        private void ThumbGridView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.ClickedItem is C1PageHolder ph)
            {
                ClickPage(ph);
            }
        }

        private void ThumbGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the current thumbnail is deselected with nothing new added, the selection is
            // restored and the pane navigates to that page again, unless the holder is disposed.
            if (e.AddedItems.Count == 0 && e.RemovedItems.Count == 1)
            {
                if (e.RemovedItems[0] is C1PageHolder ph && !ph.IsDisposed)
                {
                    this.thumbGridView.SelectedIndex = ph.PageIndex;
                    ClickPage(ph);
                }
            }
        }

        private void ClickPage(C1PageHolder ph)
        {
            // With content not expanded, the panel hides before the page changes.
            if (!_fv.IsExpandedContent)
            {
                _fv.HideToolPanel();
            }
            _fv.Pane.SetPageIndex(ph.PageIndex, true);
        }

        void IFlexViewerToolPanel.SetViewer(C1FlexViewer fv)
        {
            _fv = fv;
            fv.Pane.PropertyChanged += ViewerPane_PropertyChanged;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            _fv.HideToolPanel();
        }

        private void ThumbGridView_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Escape)
            {
                _fv.HideToolPanel();
                // Escape is marked handled so it does not bubble further once the panel is hidden.
                e.Handled = true;
            }
        }

        ViewHeader IFlexViewerToolPanel.GetViewHeader()
        {
            return viewHeader;
        }
    }
    #endregion
}
