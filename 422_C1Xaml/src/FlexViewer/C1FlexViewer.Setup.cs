// Written from the callers (C1FlexViewer_Loaded, C1FlexViewer_Unloaded, ToolFrame_Navigated): the viewer's tool
// menu set-up and the undoing of each Init* when the viewer is unloaded, and the tool page's first load, which gives
// the page its viewer (IFlexViewerToolPanel.SetViewer is called nowhere else).
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexViewer
{
    public partial class C1FlexViewer
    {
        private void InitMenu()
        {
            FillMenu();
            _toolMenu.ContainerContentChanging += ToolsMenu_ContainerContentChanging;
        }

        private void DoneMenu()
        {
            _toolMenu.ContainerContentChanging -= ToolsMenu_ContainerContentChanging;
            _toolMenu.ItemsSource = null;
        }

        private void DoneLayout()
        {
            _contentGrid.SizeChanged -= ContentGrid_SizeChanged;
            _contentGrid.LayoutUpdated -= ContentGrid_LayoutUpdated;
            _contentSplitter.DraggingCompleted -= GridSplitter_DraggingCompleted;
        }

        private void DoneTools()
        {
            _toolFrame.Navigated -= ToolFrame_Navigated;
            _goButton.Click -= GoButton_Click;
            _pageNumBox.LostFocus -= PageNumBox_LostFocus;
            _pageNumBox.KeyDown -= PageNumBox_KeyDown;
            _searchButton.Checked -= SearchButton_Checked;
            _searchButton.Unchecked -= SearchButton_Unchecked;
            _topSearchPresenter.SizeChanged -= TopSearchPresenter_SizeChanged;
            _fvp.SearchAction -= ViewerPane_Search;
        }

        private void DonePreviewHost()
        {
            _fvp.PropertyChanged -= ViewerPane_PropertyChanged;
            if (_zoomIndicatorTimer != null)
            {
                _zoomIndicatorTimer.Stop();
                _zoomIndicatorTimer.Tick -= ZoomIndicatorTimer_Tick;
                _zoomIndicatorTimer = null;
            }
        }

        /// <summary>A tool page, once loaded, gets the viewer and the header's left margin.</summary>
        private void ToolPage_Loaded(object sender, RoutedEventArgs e)
        {
            var page = sender as Page;
            if (page == null)
                return;
            page.Loaded -= ToolPage_Loaded;
            var tp = page as IFlexViewerToolPanel;
            if (tp != null)
            {
                tp.SetViewer(this);
                tp.GetViewHeader()?.OnMenuButtonSizeChanged(_activeTool != FlexViewerTool.None ? _headerLeftMargin : 0);
            }
        }
    }
}
