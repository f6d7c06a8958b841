/*
 * Implements a templated search bar that runs text searches in a viewer pane and shows the
 * outcome. OnApplyTemplate looks up the template parts and hooks their events. Typing, F3, Enter
 * and the previous/next buttons lead to StartSearch or SearchNext, and the results are shown
 * through MoveToState. A linked second bar (OtherBar) is given the same query text and state once
 * it is initialized. In non-incremental mode, submitted queries go into a shared sorted history
 * that typed text filters into suggestions; in incremental mode every edit runs a new search.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using C1.Xaml;
using C1.Xaml.Document;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// Represents search toolbar of <see cref="C1FlexViewer"/>.
    /// </summary>
    [TemplatePart(Name = OptionsElementName, Type = typeof(Button))]
    [TemplatePart(Name = SearchBoxElementName, Type = typeof(AutoSuggestBox))]
    [TemplatePart(Name = NotFoundTextElementName, Type = typeof(TextBlock))]
    [TemplatePart(Name = PreviousElementName, Type = typeof(Button))]
    [TemplatePart(Name = NextElementName, Type = typeof(Button))]
    [TemplatePart(Name = RightColumnElementName, Type = typeof(ColumnDefinition))]
    public class SearchToolBar : global::Windows.UI.Xaml.Controls.Control
    {
        private Button _btnOptions;
        private const string OptionsElementName = "optionsMenuButton";
        private AutoSuggestBox _searchBox;
        private const string SearchBoxElementName = "searchBox";
        private TextBlock _notFoundText;
        private const string NotFoundTextElementName = "notFoundText";
        private Button _previousButton;
        private const string PreviousElementName = "previousButton";
        private Button _nextButton;
        private const string NextElementName = "nextButton";
        private ColumnDefinition _rightColumn;
        private const string RightColumnElementName = "rightColumn";
        /// <summary>
        /// Width in pixels of the right margin column, used only while no search has run; the other
        /// states set it to 0.
        /// </summary>
        private const double c_RightMarginColumnWidth = 8;

        private C1FlexViewer _viewer;
        private C1FlexViewerPane _pane;
        /// <summary>
        /// Starts as Uninitialized, so a first MoveToState(Uninitialized) changes nothing and the
        /// template's default visibility stays in place.
        /// </summary>
        private SearchState _state = SearchState.Uninitialized;
        /// <summary>
        /// Linked bar that receives this bar's query text and state. It is only touched once its
        /// own template has been applied.
        /// </summary>
        private SearchToolBar _otherBar;
        /// <summary>
        /// Shared history list kept in ordinal sorted order by AddToHistory; it must be set before
        /// any non-incremental search or filtering runs.
        /// </summary>
        private List<string> _searchHistory;
        /// <summary>
        /// UTC ticks of the last deferred focus request, used by SearchBox_LostFocus.
        /// </summary>
        private long _focusTick;
        /// <summary>
        /// Zero means no FlowDirection callback is registered yet.
        /// </summary>
        private long _flowDirectionChangedToken;
        private bool _needSetFocus;
        private bool _showQueryIcon;
        private bool _initialized;

        /// <summary>
        /// True once OnApplyTemplate has run, after which members that use template parts, such as
        /// SetQueryDirect and MoveToState, can be called.
        /// </summary>
        internal bool Initialized
        {
            get { return _initialized; }
        }

        internal C1FlexViewer Viewer
        {
            get { return _viewer; }
            set { _viewer = value; }
        }

        internal C1FlexViewerPane Pane
        {
            get { return _pane; }
            set { _pane = value; }
        }

        internal SearchToolBar OtherBar
        {
            get { return _otherBar; }
            set { _otherBar = value; }
        }

        internal enum SearchState
        {
            Uninitialized,
            TextNotFound,
            HasOccurrences
        }

        internal void SetSearchHistory(List<string> searchHistory)
        {
            _searchHistory = searchHistory;
        }

        /// <summary>
        /// Applies the icon right away only if the template exists. Otherwise OnApplyTemplate
        /// applies the stored value later.
        /// </summary>
        internal void SetShowQueryIcon(bool value)
        {
            if (_showQueryIcon != value)
            {
                _showQueryIcon = value;
                if (_initialized)
                {
                    if (value)
                        _searchBox.QueryIcon = new SymbolIcon(Symbol.Find);
                    else
                        _searchBox.QueryIcon = null;
                }
            }
        }

        /// <summary>
        /// Binary search over the ordinal-sorted history. A duplicate returns without change;
        /// otherwise the string is inserted at the spot that keeps the list sorted. Example:
        /// ["a","c"] with "b": middle 0 gives "a"&lt;"b", so begin=1; middle 1 gives "c"&gt;"b", so
        /// end=0; the loop ends and "b" is inserted at 1.
        /// </summary>
        private void AddToHistory(string s)
        {
            int begin = 0, end = _searchHistory.Count - 1;
            while (begin <= end)
            {
                int middle = (begin + end) >> 1;
                int res = string.CompareOrdinal(_searchHistory[middle], s);
                if (res < 0)
                    begin = middle + 1;
                else if (res > 0)
                    end = middle - 1;
                else // exist
                {
                    return;
                }
            }
            _searchHistory.Insert(begin, s);
        }

        /// <summary>
        /// Suggests each history entry that contains s anywhere, comparing with the current culture
        /// and ignoring case. Example: s="ab", item "xAby": positions j=0..2 are tried, and j=1
        /// ("Ab") matches.
        /// </summary>
        private void FilterHistory(string s)
        {
            int len = s.Length;
            int n = _searchHistory.Count;
            List<string> list = null;
            // If the text or the history is empty, list stays null, so ItemsSource is cleared and
            // no suggestions are shown.
            if (len > 0 && n > 0)
            {
                list = new List<string>();
                var compare = CultureInfo.CurrentCulture.CompareInfo;
                for (int i = 0; i < n; i++)
                {
                    string item = _searchHistory[i];
                    if (item != null)
                    {
                        for (int j = 0; j <= item.Length - len; j++)
                        {
                            if (compare.Compare(item, j, len, s, 0, len, CompareOptions.IgnoreCase) == 0)
                            {
                                list.Add(item);
                                break;
                            }
                        }
                    }
                }
            }
            _searchBox.ItemsSource = list;
        }

        /// <summary>
        /// Clears the pane's search, the query text and the result visuals, then passes the cleared
        /// text and the Uninitialized state to the linked bar.
        /// </summary>
        internal void ResetSearch()
        {
            Pane.ResetSearch();
            SetQueryDirect(string.Empty);
            MoveToState(SearchState.Uninitialized);
            var ob = _otherBar;
            if (ob != null && ob._initialized)
            {
                ob.SetQueryDirect(string.Empty);
                ob.MoveToState(_state);
            }
        }

        /// <summary>
        /// An empty query only focuses the search box. Otherwise it searches from the pane, shows
        /// the first match or the not-found state, and passes the state to the linked bar.
        /// </summary>
        internal async Task StartSearch(string s, bool searchUp, bool focusPane)
        {
            if (string.IsNullOrEmpty(s))
            {
                FocusSearchBox(true);
                return;
            }
            var pane = Pane;
            // History is recorded only for explicit searches, not for every keystroke of
            // incremental search.
            if (!_viewer.UseIncrementalSearch && _viewer.CollectSearchHistory)
                AddToHistory(s);
            var fpPos = await pane.SearchText(s, _viewer.MatchWholeWord, _viewer.MatchCase, searchUp);
            _searchBox.IsSuggestionListOpen = false;
            // A null position means no match, so the previous/next buttons are hidden.
            if (fpPos == null)
                MoveToState(SearchState.TextNotFound);
            else
            {
                pane.ShowTextPosition(fpPos);
                MoveToState(SearchState.HasOccurrences);
            }
            if (focusPane)
                pane.CurrentProvider?.FocusContent();
            var ob = _otherBar;
            if (ob != null && ob._initialized)
                ob.MoveToState(_state);
        }

        /// <summary>
        /// Runs a fresh search with the box text if the pane has not started one. Otherwise it
        /// steps through the existing results. A null step result leaves the state and display
        /// unchanged.
        /// </summary>
        internal async Task SearchNext(C1FlexViewerPane fvp, bool searchUp, bool focusPane)
        {
            if (!fvp.SearchStarted)
            {
                await StartSearch(_searchBox.Text, searchUp, focusPane);
            }
            else
            {
                var foundPos = searchUp ? await fvp.SearchPrevious() : await fvp.SearchNext();
                if (foundPos != null)
                    fvp.ShowTextPosition(foundPos);
                if (focusPane)
                    fvp.CurrentProvider?.FocusContent();
            }
        }

        /// <summary>
        /// A deferred request only sets a flag and stamps the time. The actual Focus call happens
        /// later in SearchToolBar_LayoutUpdated or is re-armed in SearchBox_LostFocus.
        /// </summary>
        internal void FocusSearchBox(bool immediately)
        {
            if (immediately)
                _searchBox.Focus(FocusState.Programmatic);
            else
            {
                _needSetFocus = true;
                _focusTick = DateTimeOffset.UtcNow.Ticks;
            }
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Parts are fetched with "as", so a template missing any of the hooked parts throws a
            // NullReferenceException on the event subscriptions below.
            _btnOptions = GetTemplateChild(OptionsElementName) as Button;
            _searchBox = GetTemplateChild(SearchBoxElementName) as AutoSuggestBox;
            _notFoundText = GetTemplateChild(NotFoundTextElementName) as TextBlock;
            _previousButton = GetTemplateChild(PreviousElementName) as Button;
            _nextButton = GetTemplateChild(NextElementName) as Button;

            _rightColumn = GetTemplateChild(RightColumnElementName) as ColumnDefinition;
            _searchBox.KeyDown += SearchBox_KeyDown;
            _searchBox.KeyUp += SearchBox_KeyUp;
            _searchBox.TextChanged += SearchBox_TextChanged;
            _searchBox.QuerySubmitted += SearchBox_QuerySubmitted;
            _searchBox.GotFocus += SearchBox_GotFocus;
            _searchBox.LostFocus += SearchBox_LostFocus;
            _previousButton.Click += PreviousButton_Click;
            _nextButton.Click += NextButton_Click;

            // When the template is applied again, the old callback is removed before a new one is
            // registered. Icons are swapped for right-to-left only on the first application,
            // before any callback exists.
            if (_flowDirectionChangedToken != 0)
            {
                UnregisterPropertyChangedCallback(FlowDirectionProperty, _flowDirectionChangedToken);
            }
            else if (FlowDirection == FlowDirection.RightToLeft)
            {
                SwapPrevNextImages();
            }
            // Each FlowDirection change swaps the icons again. Because the property only toggles
            // between two values, repeated changes return the icons to their original places.
            _flowDirectionChangedToken = RegisterPropertyChangedCallback(FlowDirectionProperty, FlowDirectionChanged);

            if (_showQueryIcon)
                _searchBox.QueryIcon = new SymbolIcon(Symbol.Find);
            else
                _searchBox.QueryIcon = null;

            _initialized = true;
            // A bar whose template is applied later takes over the text and state of the linked
            // bar that is already running.
            var ob = _otherBar;
            if (ob != null && ob._initialized)
            {
                SetQueryDirect(ob._searchBox.Text);
                MoveToState(ob._state);
            }

            // The option menu items, found by name, are bound two-way to the viewer's search
            // options, so toggling an item changes the viewer property directly.
            if (!EnvInfo.IsDesignMode)
            {
                foreach (MenuFlyoutItemBase item in ((MenuFlyout)_btnOptions.Flyout).Items)
                {
                    switch (item.Name)
                    {
                        case "tmfiMatchWholeWord":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Windows.UI.Xaml.Data.Binding { Source = _viewer, Path = new PropertyPath(nameof(_viewer.MatchWholeWord)), Mode = BindingMode.TwoWay });
                            break;
                        case "tmfiMatchCase":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Windows.UI.Xaml.Data.Binding { Source = _viewer, Path = new PropertyPath(nameof(_viewer.MatchCase)), Mode = BindingMode.TwoWay });
                            break;
                        case "tmfiSearchOnCurrentPage":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Windows.UI.Xaml.Data.Binding { Source = _viewer, Path = new PropertyPath(nameof(_viewer.LimitSearchToCurrentPage)), Mode = BindingMode.TwoWay });
                            break;
                    }
                }
            }
        }

        private void SwapPrevNextImages()
        {
            // Both contents are cleared first so that each icon is detached from its button before
            // it is placed in the other one.
            if (_previousButton.Content is FontIcon prevIcon && _nextButton.Content is FontIcon nextIcon)
            {
                _previousButton.Content = null;
                _nextButton.Content = null;
                _previousButton.Content = nextIcon;
                _nextButton.Content = prevIcon;
            }
        }

        private void FlowDirectionChanged(DependencyObject sender, DependencyProperty dp)
        {
            SwapPrevNextImages();
        }

        internal void SetQueryDirect(string s)
        {
            _searchBox.Text = s;
        }

        private async void SearchBox_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            // F3 searches forward and Shift+F3 backward, and keyboard focus stays in the search
            // box.
            if (!e.Handled && e.Key == VirtualKey.F3)
            {
                bool searchUp = false;
                if ((Window.Current.CoreWindow.GetKeyState(VirtualKey.Shift) & Windows.UI.Core.CoreVirtualKeyStates.Down) != 0)
                {
                    searchUp = true;
                }
                await SearchNext(Pane, searchUp, false);
                e.Handled = true;
            }
        }

        private void SearchBox_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            if (!e.Handled && e.Key == VirtualKey.Escape)
            {
                _viewer.HideSearchBar();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only user typing is handled. Text set through SetQueryDirect is ignored, so mirroring
        /// text between the linked bars does not start a loop.
        /// </summary>
        private async void SearchBox_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
        {
            if (args.Reason == AutoSuggestionBoxTextChangeReason.UserInput)
            {
                string s = _searchBox.Text;
                // In incremental mode, clearing the box resets everything, including the linked
                // bar.
                if (s.Length == 0 && _viewer.UseIncrementalSearch)
                {
                    ResetSearch();
                    return;
                }
                // Any earlier search is dropped, so a later F3 or button press starts over with
                // the new text.
                Pane.ResetSearch();
                if (_viewer.UseIncrementalSearch)
                {
                    if (s.Length > 0)
                    {
                        _searchBox.ItemsSource = null;
                        try
                        {
                            await StartSearch(s, false, false);
                        }
                        catch
                        {
                            // If the incremental search fails, the method returns before the text
                            // is copied to the linked bar.
                            return;
                        }
                    }
                }
                else
                {
                    FilterHistory(s);
                }
                var ob = _otherBar;
                if (ob != null && ob._initialized)
                    ob.SetQueryDirect(s);
            }
        }

        /// <summary>
        /// In incremental mode the search has already run while typing, so Enter only moves focus
        /// to the content.
        /// </summary>
        private async void SearchBox_QuerySubmitted(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs args)
        {
            if (_viewer.UseIncrementalSearch)
            {
                Pane.CurrentProvider?.FocusContent();
                return;
            }
            // Search failures are swallowed so that the async void handler does not raise them.
            try
            {
                await StartSearch(args.QueryText, false, true);
            }
            catch
            {
            }
        }

        private async void NextButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await SearchNext(Pane, false, true);
            }
            catch
            {
            }
        }

        private async void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await SearchNext(Pane, true, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps trying to focus the box on each call until GotFocus clears the request flag.
        /// </summary>
        private void SearchToolBar_LayoutUpdated(object sender, object e)
        {
            if (_needSetFocus && _initialized)
            {
                _searchBox.Focus(FocusState.Programmatic);
            }
        }

        /// <summary>
        /// Closes the suggestion list and marks any pending focus request as fulfilled.
        /// </summary>
        private void SearchBox_GotFocus(object sender, RoutedEventArgs e)
        {
            _searchBox.ItemsSource = null;
            _needSetFocus = false;
        }

        void SearchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // after click on auto suggest box item (in Xbox only), GotFocus event is called 1 time, then LostFocus called 2 times
            if (DateTimeOffset.UtcNow.Ticks - _focusTick < 5000000)
                _needSetFocus = true;
        }

        /// <summary>
        /// Each state sets all of the result visuals. Calls with the current state do nothing.
        /// </summary>
        internal void MoveToState(SearchState newState)
        {
            if (_state != newState)
            {
                _state = newState;
                switch (newState)
                {
                    case SearchState.Uninitialized:
                        _notFoundText.Visibility = Visibility.Collapsed;
                        _previousButton.Visibility = Visibility.Collapsed;
                        _nextButton.Visibility = Visibility.Collapsed;
                        _rightColumn.Width = new GridLength(c_RightMarginColumnWidth, GridUnitType.Pixel);
                        break;
                    case SearchState.TextNotFound:
                        _notFoundText.Visibility = Visibility.Visible;
                        _previousButton.Visibility = Visibility.Collapsed;
                        _nextButton.Visibility = Visibility.Collapsed;
                        _rightColumn.Width = new GridLength(0, GridUnitType.Pixel);
                        break;
                    case SearchState.HasOccurrences:
                        _notFoundText.Visibility = Visibility.Collapsed;
                        _previousButton.Visibility = Visibility.Visible;
                        _nextButton.Visibility = Visibility.Visible;
                        _rightColumn.Width = new GridLength(0, GridUnitType.Pixel);
                        break;
                }
            }
        }
    }
}
