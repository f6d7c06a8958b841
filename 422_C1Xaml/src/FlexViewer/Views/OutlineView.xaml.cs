/*
 * Tool panel page that lists the viewer's bookmarks and moves the viewer to the one the user
 * picks. SetViewer must run first: it stores the viewer, binds the list to its Bookmarks and hooks
 * key handling, and every handler then relies on that stored viewer. Picking a bookmark records
 * its index on the viewer, hides the panel unless the content is expanded, and lets the pane's
 * outline-clicked handlers cancel or change the target before the pane opens it.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.FlexViewer.Views
{
    #region OutlineView
    internal sealed partial class OutlineView : Page, IFlexViewerToolPanel
    {
        C1FlexViewer _fv;

        public OutlineView()
        {
            this.InitializeComponent();
        }

        void IFlexViewerToolPanel.SetViewer(C1FlexViewer fv)
        {
            _fv                = fv;
            outlineListBox.ItemsSource = fv.Bookmarks;
            outlineListBox.KeyDown    += OutlineListBox_KeyDown;
            outlineListBox.LayoutUpdated += OutlineListBox_LayoutUpdated;

        }

        void IFlexViewerToolPanel.OnHiding()
        {
        }

        private void OutlineListBox_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Escape)
            {
                _fv.HideToolPanel();
                // Marking Escape handled keeps the key from bubbling further once the panel is
                // hidden.
                e.Handled = true;
            }
        }

        ViewHeader IFlexViewerToolPanel.GetViewHeader()
        {
            return viewHeader;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            _fv.HideToolPanel();
        }
        private void OutlineListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var items = e.AddedItems;
            if (items.Count == 1)
            {
                var bo = items[0] as BookmarkModel;
                // If several items remain selected, every one whose Index differs from the newly
                // added bookmark is removed, so only the new choice stays selected.
                var itemsEx = outlineListBox.SelectedItems; 
                if (itemsEx.Count > 1)
                {
                    // Walking backward keeps the remaining positions valid while items are
                    // removed.
                    for (int i = itemsEx.Count - 1; i >= 0; --i)
                    {
                        var bi = itemsEx[i] as BookmarkModel;
                        if (bi != null && bi.Index != bo.Index)
                        {
                            itemsEx.RemoveAt(i);
                        }
                    }
                }
                if (bo != null)
                {
                    var pane = _fv.Pane;
                    _fv.LastSelectedBookmark = bo.Index;
                    if (!_fv.IsExpandedContent)
                    {
                        _fv.HideToolPanel();
                    }
                    // Handlers may set Cancel or replace LinkTarget, so the pane opens
                    // de.LinkTarget rather than bo.LinkTarget.
                    var de = new OutlineClickedEventArgs(bo.LinkTarget);
                    pane.OnOutlineClicked(de);
                    if (!de.Cancel)
                    {
                        pane.OpenLinkTarget(de.LinkTarget);
                    }
                }
            }
        }
    }
    #endregion
}
