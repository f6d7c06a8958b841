/*
 * Shows the viewer's current page on a button and lets the user jump to another page by typing its
 * number. Clicking the button swaps in a numeric text box prefilled with the current page. Enter
 * or losing focus parses the text and asks the viewer to show that page, while Escape only hides
 * the box. Both template parts are looked up in OnApplyTemplate, and the button's handler reaches
 * the text box through the field set there.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;
using Windows.System;
using System.Threading.Tasks;
namespace C1.Xaml.SsrsViewer
{
    [TemplatePart(Name = InputElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = PageNumberElementName, Type = typeof(Button))]
    public class PageTool : Control
    {
        #region constant
        /// <summary>
        /// These names must match the elements in the control's style; a missing part leaves its
        /// field null and its handlers unattached.
        /// </summary>
        internal const string PageNumberElementName = "buttonPageNumber";
        internal const string InputElementName = "txtInput";
        #endregion
        #region extensibiltiy
        internal Button _btnPageNumer;
        internal TextBox _textBox;
        #endregion
        #region Viewer
        public static readonly DependencyProperty ViewerProperty = DependencyProperty.Register("Viewer", typeof(C1SsrsViewer), typeof(PageTool), new PropertyMetadata(null));
        public C1SsrsViewer Viewer
        {
            get { return (C1SsrsViewer)GetValue(ViewerProperty); }
            set { SetValue(ViewerProperty, value); }
        }
        #endregion
        #region contructor
        public PageTool()
        {
            DefaultStyleKey = typeof(PageTool);
        }
        #endregion
        #region protected/private methods
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
             _btnPageNumer = GetTemplateChild(PageNumberElementName) as Button;
            if (_btnPageNumer != null)
            {
                _btnPageNumer.SetCursor(new Windows.UI.Core.CoreCursor(Windows.UI.Core.CoreCursorType.IBeam, 9279));

                _btnPageNumer.Click += (s, a) =>
                {
                    if (Viewer != null && !Viewer.IsLoading)
                    {
                        int pageCount = Viewer.PageCount;
                        // With one page or fewer there is nowhere to jump, so the editor is not
                        // opened.
                        if (pageCount <= 1)  //null case or zero case, before report compile, page count is 0
                            return;
                        _textBox.Text = Viewer.CurrentPage.ToString();
                        // Limits input to the digit count of the last page, e.g. 250 pages gives
                        // (int)2.39 + 1 = 3 characters and 1000 pages gives 3 + 1 = 4.
                        _textBox.MaxLength = (int)Math.Log10(pageCount) + 1;
                        _textBox.Visibility = Visibility.Visible;
                        _textBox.Focus();
                        _textBox.SelectAll();
                    }
                };
            }

            // Although it is looked up after the button, the click handler reads _textBox only
            // when clicked, so it sees this value.
            _textBox = GetTemplateChild(InputElementName) as TextBox;
            if (_textBox != null)
            {
                Windows.UI.Xaml.Input.InputScope scope = new Windows.UI.Xaml.Input.InputScope();
                // The Number scope asks a touch keyboard for digits but does not block other text;
                // ParsePageNum ignores anything that does not parse.
                scope.Names.Add(new Windows.UI.Xaml.Input.InputScopeName(Windows.UI.Xaml.Input.InputScopeNameValue.Number));
                _textBox.InputScope = scope;
                _textBox.LostFocus += async (s, e) => {
                    // Enter and Escape collapse the box before focus leaves it, so this check
                    // keeps that focus loss from navigating a second time.
                    if (_textBox.Visibility == Visibility.Visible)
                    {
                        await ParsePageNum(_textBox.Text);
                        _textBox.Visibility = Visibility.Collapsed;
                    }
                };

                _textBox.KeyDown += async (s, e) =>
                {
                    if (e.Key == VirtualKey.Enter)
                    {
                        await ParsePageNum(_textBox.Text);
                        _textBox.Visibility = Visibility.Collapsed;
                        // Marking the key handled stops Enter and Escape from bubbling on to
                        // parent elements.
                        e.Handled = true;
                    }
                    else if (e.Key == VirtualKey.Escape)
                    {
                        _textBox.Visibility = Visibility.Collapsed;
                        e.Handled = true;
                    }
                };
            }
        }
        async Task ParsePageNum(string pageNumStr)
        {
            int p;
            // Surrounding spaces are trimmed; text that is not an integer does nothing, but the
            // callers still hide the box.
            if (int.TryParse(pageNumStr.Trim(), out p))
            {
                // The typed number is 1-based while ShowPage takes p - 1, so typing "5" asks for
                // index 4.
                await this.Viewer.ShowPage(p - 1, false, !this.Viewer.Paginated);
            }
        }
        #endregion
    }
}
