// The half of SearchTool (made partial, SearchTool.cs) that the part lacks: OnApplyTemplate, which finds the template
// parts the class names (its TemplatePart attributes and *ElementName constants) and hooks the handlers it defines for
// them: the search box's query changed and submitted and its focus, the match case and whole word check boxes, the
// previous and next buttons, and the tool's layout passes (which set a requested focus).
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.SsrsViewer
{
    public partial class SearchTool
    {
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _chkMatchCase = GetTemplateChild(MatchCaseElementName) as CheckBox;
            _chkMatchWholeWord = GetTemplateChild(MatchWholeWordElementName) as CheckBox;
            _searchBox = GetTemplateChild(SearchBoxElementName) as SearchBox;
            _notFoundText = GetTemplateChild(NotFoundTextElementName) as TextBlock;
            _btnPrevious = GetTemplateChild(PreviousElementName) as AppBarButton;
            _btnNext = GetTemplateChild(NextElementName) as AppBarButton;

            foreach (var check in new[] { _chkMatchCase, _chkMatchWholeWord })
            {
                if (check != null)
                {
                    check.Checked += chkMatch_Checked;
                    check.Unchecked += chkMatch_Checked;
                }
            }
            if (_searchBox != null)
            {
                _searchBox.QueryChanged += searchBox_QueryChanged;
                _searchBox.QuerySubmitted += searchBox_QuerySubmitted;
                _searchBox.GotFocus += _searchBox_GotFocus;
                _searchBox.LostFocus += _searchBox_LostFocus;
            }
            if (_btnPrevious != null)
                _btnPrevious.Click += btnPrevious_Click;
            if (_btnNext != null)
                _btnNext.Click += btnNext_Click;

            // Once however often the template is applied.
            LayoutUpdated -= SearchTool_LayoutUpdated;
            LayoutUpdated += SearchTool_LayoutUpdated;
        }
    }
}
