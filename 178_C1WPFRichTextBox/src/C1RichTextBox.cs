// Written from its callers: the rich text box control, which stands in no part (neither WPF's nor UWP's); this one
// file builds it for both (373_C1 links it for UWP, the framework's differences under WINDOWS_UWP). Its
// document (BeldaTor: DefaultParagraphMargin, the watermark, IsTextFocused), its history (BeginTextChanged,
// EndTextChanged), the RTF export (Document, ViewManager), the presenter (the scroll offsets, the viewport, the
// view mode), the line layout (LastFlowDirection, GetSpecialLanguageStartPoint) and the as-you-type spell check
// (Selection, the change events, StyleOverrides, GetPositionFromPoint) call it; it has those members, and the
// SpellChecker that starts the as-you-type spell check (which nothing else creates). It hosts
// the document in its view manager and shows it through the presenter of its template (Themes/generic.xaml).
// What UWP's callers add: the painters drawn over the document (Painters, UWP only: the resize painter's drop
// target), PaintThumbs (the presenter calls it after painting; the plain template has no selection thumbs),
// IsInput (the selection painter's right-to-left input), Text (the automation peer), GetWord (the spell check's
// context menu), and for the toolbars (UWP's 361_C1XamlRichTextBox, WPF's ribbon) IsReadOnly and the
// IsReadOnlyChanged and ViewModeChanged events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
#if WINDOWS_UWP
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.ApplicationModel.DataTransfer;
using C1.Util.Licensing;
using C1.Xaml;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using C1.WPF.Core;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
#endif
{
    /// <summary>
    /// A control that shows and edits a rich text document (<see cref="BeldaTor"/>).
    /// </summary>
    [TemplatePart(Name = "ScrollPresenter", Type = typeof(ScrollPresenter))]
    [TemplatePart(Name = "Presenter", Type = typeof(C1RichTextPresenter))]
    [TemplatePart(Name = "Watermark", Type = typeof(UIElement))]
    public partial class C1RichTextBox : Control
    {
        private readonly C1RichTextViewManager _viewManager = new C1RichTextViewManager();
        private readonly C1StyleOverrideMerger _styleOverrides = new C1StyleOverrideMerger();
        private readonly List<C1TextChangedEventArgs> _pendingChanges = new List<C1TextChangedEventArgs>();
        private BeldaTor _document;
        private C1TextRange _selection;
        private DocumentHistory _history;
        private int _textChangedLevel;
        private ScrollPresenter _scrollPresenter;
        private C1RichTextPresenter _presenter;
        private UIElement _watermark;
        private TextViewMode _viewMode;
        private ISpellChecker _spellChecker;
        private AsYouTypeSpellCheck _asYouTypeSpellCheck;
        private bool _isReadOnly;
#if WINDOWS_UWP
        private readonly C1PainterMerger _painters = new C1PainterMerger();
#endif

#if !WINDOWS_UWP
        static C1RichTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RichTextBox), new FrameworkPropertyMetadata(typeof(C1RichTextBox)));
        }
#endif

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RichTextBox"/> class, with an empty document.
        /// </summary>
        public C1RichTextBox()
        {
#if WINDOWS_UWP
            DefaultStyleKey = typeof(C1RichTextBox);
            LicenseHelper.License(typeof(C1RichTextBox), this);
            _viewManager.Painter = _painters;
#else
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1RichTextBox), this);
#endif
            _viewManager.StyleOverride = _styleOverrides;
            Document = new BeldaTor();
        }

        /// <summary>Gets or sets the document shown; null sets a new empty one.</summary>
        public BeldaTor Document
        {
            get { return _document; }
            set
            {
                if (value == null) value = new BeldaTor();
                if (_document != null)
                {
                    _document.TextChanged -= OnDocumentTextChanged;
                    _document.RichTextBox = null;
                    _history.Dispose();
                }
                _document = value;
                _viewManager.Document = value;
                _document.TextChanged += OnDocumentTextChanged;
                _history = new DocumentHistory(value, () => Selection, r => Selection = r);
                _selection = new C1TextRange(value.ContentStart, value.ContentStart);
                _document.RichTextBox = this;
                if (DocumentChanged != null) DocumentChanged(this, EventArgs.Empty);
                if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Gets the view manager that lays out and paints the document.</summary>
        public C1RichTextViewManager ViewManager
        {
            get { return _viewManager; }
        }

        /// <summary>Gets the history of the document's changes, for undo and redo.</summary>
        public DocumentHistory DocumentHistory
        {
            get { return _history; }
        }

        /// <summary>Gets or sets the selected range.</summary>
        public C1TextRange Selection
        {
            get { return _selection; }
            set
            {
                _selection = value ?? new C1TextRange(_document.ContentStart, _document.ContentStart);
                if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Gets the style overrides (spell check errors, highlights) drawn over the document.</summary>
        public Collection<IStyleOverride> StyleOverrides
        {
            get { return _styleOverrides.Overrides; }
        }

        /// <summary>
        /// Gets or sets the spell checker that checks the text as it is typed (its errors are underlined); null stops
        /// the checking.
        /// </summary>
        public ISpellChecker SpellChecker
        {
            get { return _spellChecker; }
            set
            {
                if (_asYouTypeSpellCheck != null) _asYouTypeSpellCheck.Detach();
                _spellChecker = value;
                _asYouTypeSpellCheck = value != null ? new AsYouTypeSpellCheck(this, value) : null;
            }
        }

        /// <summary>Gets or sets the margin that paragraphs without one of their own get.</summary>
        public Thickness DefaultParagraphMargin { get; set; }

        /// <summary>Gets or sets whether the document is shown as pages (print) or as one flow (draft).</summary>
        public TextViewMode ViewMode
        {
            get { return _viewMode; }
            set
            {
                var old = _viewMode;
                _viewMode = value;
                InvalidateMeasure();
                if (old != value && ViewModeChanged != null)
                    ViewModeChanged(this, new PropertyChangedEventArgs<TextViewMode> { OldValue = old, NewValue = value });
            }
        }

        /// <summary>Occurs when the view mode changed.</summary>
        public event EventHandler<PropertyChangedEventArgs<TextViewMode>> ViewModeChanged;

        /// <summary>Gets or sets whether the document can't be edited through the control's tools.</summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly == value) return;
                _isReadOnly = value;
                if (IsReadOnlyChanged != null) IsReadOnlyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Occurs when IsReadOnly changed.</summary>
        public event EventHandler IsReadOnlyChanged;

        /// <summary>Occurs after the text of the document changed (once a group of changes ended).</summary>
        public event EventHandler<C1TextChangedEventArgs> TextChanged;

        /// <summary>Occurs when the selection changed.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Occurs when another document is set.</summary>
        public event EventHandler DocumentChanged;

        internal FlowDirection LastFlowDirection { get; set; }

        internal bool IsTextFocused
        {
#if WINDOWS_UWP
            get { return FocusState != FocusState.Unfocused; }
#else
            get { return IsKeyboardFocusWithin; }
#endif
        }

        /// <summary>
        /// Gets or sets whether text is being typed in (the selection of right-to-left text is then drawn from the
        /// line's start).
        /// </summary>
        internal bool IsInput { get; set; }

#if WINDOWS_UWP
        /// <summary>Gets the painters drawn over the document, after the style overrides.</summary>
        public Collection<IRichTextPainter> Painters
        {
            get { return _painters.Painters; }
        }
#endif

        /// <summary>Gets or sets the document's plain text; setting it replaces the whole content.</summary>
        public string Text
        {
            get { return _document.ContentRange.Text; }
            set { _document.ContentRange.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Places the selection's thumbs (the touch handles) after the presenter painted; the plain template has none,
        /// so there is nothing to place.
        /// </summary>
        internal void PaintThumbs()
        {
        }

        /// <summary>
        /// The word around <paramref name="position"/>: from the word start at or before it to the word end at or after
        /// it (an empty range where there is no word).
        /// </summary>
        internal static C1TextRange GetWord(C1TextPointer position)
        {
            var start = position.IsWordStart ? position
                : position.Enumerate(LogicalDirection.Backward).FirstOrDefault(p => p.IsWordStart) ?? position;
            var end = position.Enumerate(LogicalDirection.Forward).FirstOrDefault(p => p.IsWordEnd && p != start) ?? position;
            return new C1TextRange(start, end);
        }

        public double HorizontalOffset
        {
            get { return _scrollPresenter != null ? _scrollPresenter.HorizontalOffset : 0; }
        }

        public double VerticalOffset
        {
            get { return _scrollPresenter != null ? _scrollPresenter.VerticalOffset : 0; }
        }

        public double ViewportWidth
        {
            get { return _scrollPresenter != null ? _scrollPresenter.ViewportWidth : ActualWidth; }
        }

        public double ViewportHeight
        {
            get { return _scrollPresenter != null ? _scrollPresenter.ViewportHeight : ActualHeight; }
        }

        /// <summary>Gets the document position at a point of this control.</summary>
        public C1TextPointer GetPositionFromPoint(Point point)
        {
            return _viewManager.GetPositionFromPoint(_viewManager.GetRelativePointFromPoint(this, point));
        }

        /// <summary>Shows the watermark of the template while the document is empty and <paramref name="show"/>.</summary>
        internal void SetWatermark(bool show)
        {
            if (_watermark != null)
                _watermark.Visibility = show && !_document.HasContent ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Starts a group of changes (undo, redo): the TextChanged events of its changes wait for the end of the group.
        /// </summary>
        internal void BeginTextChanged()
        {
            _textChangedLevel++;
        }

        internal void EndTextChanged()
        {
            if (_textChangedLevel == 0 || --_textChangedLevel > 0) return;
            var changes = _pendingChanges.ToArray();
            _pendingChanges.Clear();
            foreach (var change in changes)
                RaiseTextChanged(change);
        }

        private void OnDocumentTextChanged(object sender, C1TextChangedEventArgs e)
        {
            if (_textChangedLevel > 0)
                _pendingChanges.Add(e);
            else
                RaiseTextChanged(e);
        }

        private void RaiseTextChanged(C1TextChangedEventArgs e)
        {
            SetWatermark(!IsTextFocused);
            if (TextChanged != null) TextChanged(this, e);
        }

        /// <summary>
        /// Thai's SARA AM (U+0E33) and the marks above and below a consonant join the character before them: the
        /// start of the cluster that <paramref name="position"/> ends, looking in <paramref name="direction"/>.
        /// </summary>
        internal static C1TextPointer GetSpecialLanguageStartPoint(C1TextPointer position, LogicalDirection direction)
        {
            var result = position;
            if (direction == LogicalDirection.Backward)
            {
                while (true)
                {
                    var previous = result.GetPositionAtOffset(-1);
                    if (previous == null) return result;
                    result = previous;
                    if (!(result.Symbol is char) || !IsThaiJoiner((char)result.Symbol)) return result;
                }
            }
            while (result.Symbol is char && IsThaiJoiner((char)result.Symbol))
            {
                var next = result.GetPositionAtOffset(1);
                if (next == null) break;
                result = next;
            }
            return result;
        }

        private static bool IsThaiJoiner(char c)
        {
            return c == '\u0E31' || c >= '\u0E33' && c <= '\u0E3A' || c >= '\u0E47' && c <= '\u0E4E';
        }

        /// <summary>Gets the editable ranges of the selection (embedded objects that can't be edited left out).</summary>
        public IEnumerable<C1TextRange> EditRanges
        {
            get { return Selection.EditRanges; }
        }

        /// <summary>Gets the page layout of the print view: the document's (an RTF document's page size, margins and paddings), or null.</summary>
        public C1PageLayout PrintPageLayout
        {
            get { return Document.PrintPageLayout; }
        }

        /// <summary>Selects the whole document.</summary>
        public void SelectAll()
        {
            Selection = new C1TextRange(Document.ContentStart, Document.ContentEnd);
        }

        /// <summary>Puts the selection on the clipboard as HTML and text.</summary>
        public void ClipboardCopy()
        {
            Clipboard.SetData(Selection.Html, Selection.Text, true);
        }

        /// <summary>Puts the selection on the clipboard and removes it from the document, as one undoable step.</summary>
        public void ClipboardCut()
        {
            ClipboardCopy();
            using (new DocumentHistoryGroup(DocumentHistory))
                Selection.Text = string.Empty;
        }

        /// <summary>
        /// Replaces the selection with the clipboard's content (its HTML, else its text), as one undoable step.
        /// </summary>
#if WINDOWS_UWP
        public async void ClipboardPaste()
        {
            // The Windows clipboard is read asynchronously; the selection is replaced once its content has come.
            var content = Windows.ApplicationModel.DataTransfer.Clipboard.GetContent();
            string html = null, text = null;
            if (content.Contains(StandardDataFormats.Html))
                html = Clipboard.GetHtmlData(await content.GetHtmlFormatAsync());
            else if (content.Contains(StandardDataFormats.Text))
                text = await content.GetTextAsync();
            using (new DocumentHistoryGroup(DocumentHistory))
            {
                if (!string.IsNullOrEmpty(html))
                    Selection.Html = html;
                else if (text != null)
                    Selection.Text = text;
            }
        }

        /// <summary>
        /// Gets or sets the menu shown when the box is right-tapped where the spell check offers no suggestions (the
        /// rich text box menu sets itself here).
        /// </summary>
        public IC1ContextMenu ContextMenu { get; set; }

        protected override void OnRightTapped(RightTappedRoutedEventArgs e)
        {
            base.OnRightTapped(e);
            if (e.Handled)
                return;
            var point = e.GetPosition(this);
            // The as-you-type spell check shows its suggestions over a misspelt word and then handles the tap.
            if (_asYouTypeSpellCheck != null && !_asYouTypeSpellCheck.ShowContextMenu(new ContextMenuOpeningEventArgs(Selection, point, e)))
                return;
            if (ContextMenu != null)
            {
                ContextMenu.Show(this, point);
                e.Handled = true;
            }
        }
#else
        public void ClipboardPaste()
        {
            var html = Clipboard.GetHtmlData();
            using (new DocumentHistoryGroup(DocumentHistory))
            {
                if (!string.IsNullOrEmpty(html))
                    Selection.Html = html;
                else if (System.Windows.Clipboard.ContainsText())
                    Selection.Text = System.Windows.Clipboard.GetText();
            }
        }
#endif

#if WINDOWS_UWP
        protected override void OnApplyTemplate()
#else
        public override void OnApplyTemplate()
#endif
        {
            base.OnApplyTemplate();
            _scrollPresenter = GetTemplateChild("ScrollPresenter") as ScrollPresenter;
            _presenter = GetTemplateChild("Presenter") as C1RichTextPresenter;
            _watermark = GetTemplateChild("Watermark") as UIElement;
            if (_presenter != null)
                _presenter.Source = _viewManager.Presenters[0];
#if !WINDOWS_UWP
            ApplyZoom();
#endif
            SetWatermark(!IsTextFocused);
        }
    }
}
