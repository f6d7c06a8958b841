/*
 * Provides a search panel for a C1SsrsViewer. Submitting a query switches the viewer out of
 * paginated mode, runs a first search through the viewer's TextSearchManager and scrolls to the
 * match. After that, the Previous and Next buttons step from the active found position. Any change
 * to the query text or the match options clears _searchStarted and hides the not-found text and
 * both step buttons. Focus requests are deferred: the search box is re-focused on each layout pass
 * until it gets focus, and the request is re-armed if focus is lost within half a second.
 */
namespace C1.Xaml.SsrsViewer
{
  using C1.Xaml.Document;
  using System;
  using System.Threading.Tasks;
  using Windows.Foundation;
  using Windows.UI.Xaml;
  using Windows.UI.Xaml.Controls;
  using Windows.UI.Xaml.Navigation;

  [TemplatePartAttribute(Name = "searchBox", Type = typeof(Windows.UI.Xaml.Controls.SearchBox))]
  [TemplatePartAttribute(Name = "notFoundText", Type = typeof(Windows.UI.Xaml.Controls.TextBlock))]
  [TemplatePartAttribute(Name = "btnNext", Type = typeof(Windows.UI.Xaml.Controls.AppBarButton))]
  [TemplatePartAttribute(Name = "chkMatchWholeWord", Type = typeof(Windows.UI.Xaml.Controls.CheckBox))]
  [TemplatePartAttribute(Name = "chkMatchCase", Type = typeof(Windows.UI.Xaml.Controls.CheckBox))]
  [TemplatePartAttribute(Name = "btnPrevious", Type = typeof(Windows.UI.Xaml.Controls.AppBarButton))]
  public partial class SearchTool : Control, ICommandBarElement
  {
    public static readonly DependencyProperty ViewerProperty = DependencyProperty.Register(nameof(Viewer), typeof(C1SsrsViewer), typeof(SearchTool), new PropertyMetadata(null));

    internal const string MatchCaseElementName = "chkMatchCase";
    internal const string MatchWholeWordElementName = "chkMatchWholeWord";
    internal const string SearchBoxElementName = "searchBox";
    internal const string NotFoundTextElementName = "notFoundText";
    internal const string PreviousElementName = "btnPrevious";
    internal const string NextElementName = "btnNext";
    internal Windows.UI.Xaml.Controls.CheckBox _chkMatchCase;
    internal Windows.UI.Xaml.Controls.CheckBox _chkMatchWholeWord;
    internal Windows.UI.Xaml.Controls.SearchBox _searchBox;
    internal Windows.UI.Xaml.Controls.TextBlock _notFoundText;
    internal Windows.UI.Xaml.Controls.AppBarButton _btnPrevious;
    internal Windows.UI.Xaml.Controls.AppBarButton _btnNext;

    /// <summary>
    /// Set to true only after a submitted query finds a match; while it is false, the Previous and
    /// Next handlers do nothing.
    /// </summary>
    private bool _searchStarted;

    public SearchTool()
    {
      DefaultStyleKey = typeof(SearchTool);
    }

    public C1SsrsViewer Viewer
    {
      get { return (C1SsrsViewer)GetValue(ViewerProperty); }
      set { SetValue(ViewerProperty, value); }
    }

    /// <summary>
    /// While true, each layout pass tries to focus the search box; the box gaining focus clears it.
    /// </summary>
    private bool _needSetFocus;
    /// <summary>
    /// UTC ticks of the last FocusSearchBox call, used by the lost-focus handler to detect focus
    /// taken away right after the request.
    /// </summary>
    private long _focusTick;

    public void FocusSearchBox()
    {
      _needSetFocus = true;
      _focusTick = DateTimeOffset.UtcNow.Ticks;
    }

    /// <summary>
    /// Clears the query text and both match options. The viewer's search state, selection and page
    /// are reset only if a search had actually started.
    /// </summary>
    public void ResetSearch()
    {
      bool searchStarted = _searchStarted;
      SearchTextUpdated();
      _searchBox.QueryText = string.Empty;
      _chkMatchCase.IsChecked = false;
      _chkMatchWholeWord.IsChecked = false;

      var viewer = Viewer;
      // Uses the flag as it was before SearchTextUpdated cleared it.
      if (viewer != null && searchStarted)
      {
        viewer.TextSearchManager.Reset();
        viewer.SelectedRange = null;
        _searchStarted = false;
        viewer.InvalidateDocPage();
      }
    }

    private void SearchTextUpdated()
    {
      _searchStarted = false;

      _notFoundText.Visibility = Visibility.Collapsed;
      _btnPrevious.Visibility = Visibility.Collapsed;
      _btnNext.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Makes fp the active found position, so later Previous/Next steps start from it. It then
    /// navigates to fp's page at zoom 1, placing the match start 20 viewer points from the
    /// top-left, clamped at zero. Example: a start mapped to (15, 300) gives offsets (0, 280).
    /// </summary>
    private async Task ShowTextPosition(C1SsrsViewer viewer, C1FoundPosition fp)
    {
      if (fp != null)
      {
        viewer.TextSearchManager.ActiveFoundPosition = fp;

        C1Page page = fp.GetPage();
        SsrsNavigationTarget target = new SsrsNavigationTarget();
        target.PageIndex = page.PageIndex;
        var pos = fp.GetStart().GetVisualPosition();
        var pt = Viewer.PointFromUnits(pos.X, pos.Y);
        target.OffsetX = Math.Max(0, pt.X - 20);
        target.OffsetY = Math.Max(0, pt.Y - 20);
        target.Zoom = 1;
        await viewer.NavigateTo(target);
        viewer.InvalidateDocPage();
      }
    }

    private void chkMatch_Checked(object sender, RoutedEventArgs e)
    {
      SearchTextUpdated();
    }

    private void searchBox_QueryChanged(Windows.UI.Xaml.Controls.SearchBox sender, Windows.UI.Xaml.Controls.SearchBoxQueryChangedEventArgs args)
    {
      SearchTextUpdated();
    }

    private async void searchBox_QuerySubmitted(Windows.UI.Xaml.Controls.SearchBox sender, Windows.UI.Xaml.Controls.SearchBoxQuerySubmittedEventArgs args)
    {
      string queryText = args.QueryText;
      var viewer = Viewer;
      if (string.IsNullOrEmpty(queryText) || viewer == null || viewer.IsLoading)
        return;
      // The viewer is switched to non-paginated mode before searching.
      await viewer.SetPaginated(false);
      var doc = viewer.SsrsDocumentSource;
      if (doc != null)
      {
        // The match options are read from the checkboxes at submit time; changing them afterwards
        // clears the search through chkMatch_Checked.
        var para = new C1FindTextParams(queryText, _chkMatchWholeWord.IsChecked.Value, _chkMatchCase.IsChecked.Value);
        viewer.IsLoading = true;
        C1FoundPosition resultFp = null;
        try
        {
          resultFp = await viewer.TextSearchManager.FindStartAsync(0, false, para, true);
        }
        catch (Exception ex)
        {
          // The exception is handed to the viewer and the handler returns, so the step buttons and
          // the not-found text stay as they were.
          viewer.SetDirty(ex);
          return;
        }
        viewer.IsLoading = false;
        if (resultFp != null)
        {
          await ShowTextPosition(viewer, resultFp);
          _btnPrevious.Visibility = Visibility.Visible;
          _btnNext.Visibility = Visibility.Visible;
          // Set only after navigation to the first match completes, which enables the step
          // buttons' handlers.
          _searchStarted = true;
        }
        else
        {
          _notFoundText.Visibility = Visibility.Visible;
          _btnPrevious.Visibility = Visibility.Collapsed;
          _btnNext.Visibility = Visibility.Collapsed;
        }
      }
    }

    private async void btnPrevious_Click(object sender, RoutedEventArgs e)
    {
      var viewer = Viewer;
      if (_searchStarted && viewer != null)
      {
        var tsm = viewer.TextSearchManager;
        // Searches backwards from the active position; a null result leaves the view unchanged.
        C1FoundPosition resultFp = await tsm.FindPreviousAsync(tsm.ActiveFoundPosition, false);
        if (resultFp != null)
        {
          await ShowTextPosition(viewer, resultFp);
        }
      }
    }

    private async void btnNext_Click(object sender, RoutedEventArgs e)
    {
      var viewer = Viewer;
      if (_searchStarted && viewer != null)
      {
        var tsm = viewer.TextSearchManager;
        // Same as Previous, but forwards; ShowTextPosition makes the new match active for the next
        // step.
        C1FoundPosition resultFp = await tsm.FindNextAsync(tsm.ActiveFoundPosition, false);
        if (resultFp != null)
        {
          await ShowTextPosition(viewer, resultFp);
        }
      }
    }

    private void SearchTool_LayoutUpdated(object sender, object e)
    {
      if (_needSetFocus)
      {
        // Retried on every layout update until GotFocus clears the flag.
        _searchBox.Focus(FocusState.Programmatic);
      }
    }

    private void _searchBox_GotFocus(object sender, RoutedEventArgs e)
    {
      _needSetFocus = false;
    }

    private void _searchBox_LostFocus(object sender, RoutedEventArgs e)
    {
      var curTicks = DateTimeOffset.UtcNow.Ticks;
      // Half a second is 5,000,000 ticks. Losing focus within that window after FocusSearchBox
      // re-arms the focus retry.
      if (curTicks - _focusTick < 0.5 * TimeSpan.TicksPerSecond)
      {
        _needSetFocus = true;
      }
    }

    /// <summary>
    /// The getter reads only the Next button. The setter applies the value to both buttons, and
    /// only once _btnNext is non-null.
    /// </summary>
    bool ICommandBarElement.IsCompact { 
      get { return _btnNext.IsCompact; }
      set { if (_btnNext != null) { _btnPrevious.IsCompact = value; _btnNext.IsCompact = value; } }
    }
  }
}
