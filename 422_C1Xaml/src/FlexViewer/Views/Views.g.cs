// Written here: what the XAML compiler, which this build does not have, would generate for the viewer's tool panels
// (Views/*.xaml): the named elements and InitializeComponent. The markup is loaded at run time
// (Application.LoadComponent), the named elements found, and the handlers the code-behind defines for them hooked:
// the close button's Close_Click (the unnamed button holding the Cancel symbol) and the list handlers named after
// their element (OutlineListBox_SelectionChanged, ThumbGridView_ItemClick, ThumbGridView_SelectionChanged).
// OutlineListBox_LayoutUpdated, which the outline view hooks and no part holds, is written below.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexViewer.Views
{
    internal static class ViewLoader
    {
        private const string BaseUri = "ms-appx:///C1.UWP.FlexViewer/FlexViewer/Views/";

        internal static void Load(Page page, string xamlName, RoutedEventHandler close)
        {
            Application.LoadComponent(page, new Uri(BaseUri + xamlName));
            var button = FindCloseButton(page.Content);
            if (button != null)
                button.Click += close;
        }

        // The close button is the one unnamed button whose content is the Cancel symbol.
        internal static Button FindCloseButton(UIElement element)
        {
            if (element is Button b && string.IsNullOrEmpty(b.Name) && b.Content is SymbolIcon si && si.Symbol == Symbol.Cancel)
                return b;
            if (element is Panel panel)
            {
                foreach (var child in panel.Children)
                {
                    var found = FindCloseButton(child);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }

    partial class ExportView
    {
        private ViewHeader viewHeader;
        private Button exportButton;
        private TextBlock exportFilterLabel;
        private ComboBox exportFilterCombo;
        private CheckBox singleZipCheck;
        private CheckBox showPreviewCheck;

        private void InitializeComponent()
        {
            ViewLoader.Load(this, "ExportView.xaml", Close_Click);
            viewHeader = (ViewHeader)FindName("viewHeader");
            exportButton = (Button)FindName("exportButton");
            exportFilterLabel = (TextBlock)FindName("exportFilterLabel");
            exportFilterCombo = (ComboBox)FindName("exportFilterCombo");
            singleZipCheck = (CheckBox)FindName("singleZipCheck");
            showPreviewCheck = (CheckBox)FindName("showPreviewCheck");
        }
    }

    partial class OutlineView
    {
        private ViewHeader viewHeader;
        private ListBox outlineListBox;

        private void InitializeComponent()
        {
            ViewLoader.Load(this, "OutlineView.xaml", Close_Click);
            viewHeader = (ViewHeader)FindName("viewHeader");
            outlineListBox = (ListBox)FindName("outlineListBox");
            outlineListBox.SelectionChanged += OutlineListBox_SelectionChanged;
        }

        // When the list is laid out again (its items were rebuilt or it was shown), the bookmark last opened is
        // selected and brought into view; an index the list no longer has is ignored.
        private void OutlineListBox_LayoutUpdated(object sender, object e)
        {
            if (_fv == null)
                return;
            int index = _fv.LastSelectedBookmark;
            if (index < 0 || index >= outlineListBox.Items.Count || outlineListBox.SelectedIndex == index)
                return;
            outlineListBox.SelectedIndex = index;
            outlineListBox.ScrollIntoView(outlineListBox.Items[index]);
        }
    }

    partial class PageSettingView
    {
        private ViewHeader viewHeader;
        private Button setParamsButton;
        private StackPanel settingsStack;

        private void InitializeComponent()
        {
            ViewLoader.Load(this, "PageSettingView.xaml", Close_Click);
            viewHeader = (ViewHeader)FindName("viewHeader");
            setParamsButton = (Button)FindName("setParamsButton");
            settingsStack = (StackPanel)FindName("settingsStack");
        }
    }

    partial class ParametersView
    {
        private ViewHeader viewHeader;
        private Button setParamsButton;
        private StackPanel paramsStack;

        private void InitializeComponent()
        {
            ViewLoader.Load(this, "ParametersView.xaml", Close_Click);
            viewHeader = (ViewHeader)FindName("viewHeader");
            setParamsButton = (Button)FindName("setParamsButton");
            paramsStack = (StackPanel)FindName("paramsStack");
        }
    }

    partial class ThumbnailView
    {
        private ViewHeader viewHeader;
        private GridView thumbGridView;

        private void InitializeComponent()
        {
            ViewLoader.Load(this, "ThumbnailView.xaml", Close_Click);
            viewHeader = (ViewHeader)FindName("viewHeader");
            thumbGridView = (GridView)FindName("thumbGridView");
            thumbGridView.ItemClick += ThumbGridView_ItemClick;
            thumbGridView.SelectionChanged += ThumbGridView_SelectionChanged;
        }
    }
}
