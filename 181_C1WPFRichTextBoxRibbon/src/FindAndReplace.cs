/*
 * Provides find, replace and replace-all over the text of the attached C1RichTextBox, matching
 * case-insensitively against the document's plain text. OnApplyTemplate looks up the five template
 * parts and InitializeUI wires their buttons, while Enter in the control runs Find Next.
 * _firstFind remembers where a search cycle began so that returning to it can report that the
 * start was reached. Selection or text changes on the rich text box reset that cycle unless they
 * happen while _ignoreChange is set around the control's own actions. When hosted in a drop-down,
 * messages close it first and reopen it once the message box is dismissed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using C1.CodeGeneration;
using C1.Util;
using C1.Util.Licensing;
using C1.WPF.Core;
using C1.WPF.Input;
using C1.WPF.Ribbon;
using C1.WPF.RichTextBox.Documents;
using RibbonResources = C1.WPF.RichTextBox.Ribbon.Resources.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Displays a UI for users to find and replace
    /// specified text in <see cref="C1RichTextBox"/>.
    /// </summary>
    [C1Control, C1TemplatePart(Name = "FindBox", Type = typeof(C1TextBox)), C1TemplatePart(Name = "ReplaceBox", Type = typeof(C1TextBox)), C1TemplatePart(Name = "FindButton", Type = typeof(C1Button)), C1TemplatePart(Name = "ReplaceButton", Type = typeof(C1Button)), C1TemplatePart(Name = "ReplaceAllButton", Type = typeof(C1Button))]
    [TemplatePart(Name = "FindBox", Type = typeof(C1TextBox)), TemplatePart(Name = "ReplaceBox", Type = typeof(C1TextBox)), TemplatePart(Name = "FindButton", Type = typeof(C1Button)), TemplatePart(Name = "ReplaceButton", Type = typeof(C1Button)), TemplatePart(Name = "ReplaceAllButton", Type = typeof(C1Button))]
    public class FindAndReplace : Control, IDisposable
    {
        /// <summary>
        /// Set to true for the duration of each find or replace action, so that the selection and
        /// text changes those actions cause do not clear _firstFind.
        /// </summary>
        private bool _ignoreChange;
        /// <summary>
        /// Start of the first match in the current search cycle; null means no cycle is in progress
        /// and the next match starts a new one.
        /// </summary>
        private C1TextPointer _firstFind;

        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private C1RichTextBox _richTextBox;
        /// <summary>
        /// Gets or sets a <see cref="C1RichTextBox"/> instance associated to this class.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get
            {
                return (C1RichTextBox)GetValue(RichTextBoxProperty);
            }
            set
            {
                SetValue(RichTextBoxProperty, value);
            }
        }

        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private C1DropDownTool _dropDown;
        /// <summary>
        /// Gets or sets a <see cref="C1DropDownTool"/> instance that opens this class.
        /// </summary>
        public C1DropDownTool DropDown
        {
            get
            {
                return (C1DropDownTool)GetValue(DropDownProperty);
            }
            set
            {
                SetValue(DropDownProperty, value);
            }
        }

        /// <summary>
        /// Template parts, null until OnApplyTemplate and again after Dispose; InitializeUI and the
        /// click handlers use them without null checks, so the template has to supply all five with
        /// the right types.
        /// </summary>
        C1TextBox _elementFindBox, _elementReplaceBox;
        C1Button _elementFindButton, _elementReplaceButton, _elementReplaceAllButton;

        /// <summary>
        /// Identifies the <see cref="RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = DependencyPropertyEx.Register<FindAndReplace, C1RichTextBox>(nameof(RichTextBox), null, null, (c, o, n) => c.OnRichTextBoxChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDown"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownProperty = DependencyPropertyEx.Register<FindAndReplace, C1DropDownTool>(nameof(DropDown), null, null, (c, o, n) => c.OnDropDownChanged(o, n));

        /// <summary>
        /// Raises when a key is down.
        /// </summary>
        /// <param name="e">The event data</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Enter behaves like the Find Next button and is marked handled so the focused box
            // does not process it; Escape only closes the drop-down and leaves the key unhandled.
            switch (e.Key)
            {
                case Key.Enter:
                    _ignoreChange = true;
                    OnFindNext();
                    _ignoreChange = false;
                    e.Handled = true;
                    break;
                case Key.Escape:
                    IsDropDownOpen = false;
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Shared handler for SelectionChanged and TextChanged of the attached box: an outside
        /// change ends the current search cycle.
        /// </summary>
        private void RichTextBoxChanged(object sender, EventArgs e)
        {
            if (!_ignoreChange)
            {
                _firstFind = null;
            }
        }

        /// <summary>
        /// Does nothing when the find box is empty or no rich text box is attached.
        /// </summary>
        private void OnFindNext()
        {
            if (!string.IsNullOrEmpty(_elementFindBox.Text) && RichTextBox != null)
            {
                FindNext(_elementFindBox.Text);
            }
        }

        /// <summary>
        /// Reads false when there is no drop-down, and writes are ignored in that case.
        /// </summary>
        private bool IsDropDownOpen
        {
            get
            {
                return DropDown != null && DropDown.IsDropDownOpen;
            }
            set
            {
                if (DropDown != null)
                {
                    DropDown.IsDropDownOpen = value;
                }
            }
        }

        /// <summary>
        /// Only attached to the current DropDown, so DropDown is non-null here; the work is queued
        /// on the dispatcher so it runs after the open change has been processed, focusing the find
        /// box and reapplying the resource strings.
        /// </summary>
        private void OnIsDropDownOpenChanged(object sender, EventArgs e)
        {
            if (DropDown.IsDropDownOpen == true)
            {
                Dispatcher.BeginInvoke((Action)delegate
                {
                    _elementFindBox.Focus();
                    _elementFindBox.Placeholder = RibbonResources.FindTool_LblFind; ;
                    _elementReplaceBox.Placeholder = RibbonResources.FindTool_LblReplace;
                    _elementReplaceButton.Content = RibbonResources.FindTool_BtnReplace;
                    _elementReplaceAllButton.Content = RibbonResources.FindTool_BtnReplaceAll;
                    _elementFindButton.Content = RibbonResources.FindTool_BtnFindNext;
                });
            }
        }

        /// <summary>
        /// Searches forward from the selection end, so the current match is skipped, then wraps to
        /// the start. Example: text "abcabc", s "bc", caret at 0 finds 1; with 1..3 selected the
        /// search from 3 finds 4; with 4..6 selected the search from 6 fails and the wrap finds 1.
        /// </summary>
        private void FindNext(string s)
        {
            string RichText = RichTextBox.Document.ContentRange.Text;
            var direction = RichTextBox.Selection.End.TextOffset;
            // Math.Min keeps the start index within the text so IndexOf does not throw when the
            // selection end lies past the plain text's length.
            var pos = RichText.IndexOf(s, Math.Min(direction, RichText.Length), StringComparison.OrdinalIgnoreCase);

            if (pos == -1) // wrap around to the beginning
            {
                // The wrapped search covers offset 0 up to the old selection end plus the pattern
                // length, clamped to the text length, so a match ending at the selection end can
                // still be found.
                pos = RichText.IndexOf(s, 0, Math.Min(direction + s.Length, RichText.Length), StringComparison.OrdinalIgnoreCase);
            }

            // No match anywhere: if a cycle was running, the start-reached message is shown and
            // the cycle ends; otherwise the text is reported as not found.
            if (pos == -1)
            {
                if (_firstFind != null)
                {
                    ReachStartMessage();
                    _firstFind = null;
                }
                else
                {
                    NotFoundError(s);
                }
            }
            else
            {
                RichTextBox.Select(pos, s.Length);

                // The match's start and end rectangles are converted to points relative to the
                // view (using the vertical scroll bar only in Normal view mode); a start above or
                // left of it scrolls to the start, an end beyond the viewport size scrolls to the
                // end.
                var startRect = RichTextBox.GetRectFromPosition(RichTextBox.Selection.Start);
                var endRect = RichTextBox.GetRectFromPosition(RichTextBox.Selection.End);

                var pointFromScreenStart = RichTextBox.ViewManager.GetRelativePointFromPoint(RichTextBox.ViewMode == TextViewMode.Normal ? RichTextBox.VerticalScrollBar : null, new Point(startRect.X, startRect.Y));
                var pointFromScreenEnd = RichTextBox.ViewManager.GetRelativePointFromPoint(RichTextBox.ViewMode == TextViewMode.Normal ? RichTextBox.VerticalScrollBar : null, new Point(endRect.X, endRect.Y));
                if (pointFromScreenStart.X < 0 || pointFromScreenStart.Y < 0)
                {
                    RichTextBox.ScrollIntoView(RichTextBox.Selection.Start);
                }

                if (pointFromScreenEnd.X > RichTextBox.ViewportWidth || pointFromScreenEnd.Y > RichTextBox.ViewportHeight)
                {
                    RichTextBox.ScrollIntoView(RichTextBox.Selection.End);
                }

                // The first match of a cycle is recorded; finding that same start again means
                // every match has been visited, so the message is shown and the cycle is cleared
                // for the next round.
                if (_firstFind == null)
                {
                    _firstFind = RichTextBox.Selection.Start;
                }
                else if (_firstFind == RichTextBox.Selection.Start)
                {
                    ReachStartMessage();
                    _firstFind = null;
                }
            }
        }

        /// <summary>
        /// The message is first offered to ShowCustomMessageBox; unless that returns arguments with
        /// Cancel set, the drop-down is closed, the standard message box is shown, and its callback
        /// reopens the drop-down.
        /// </summary>
        private void ReachStartMessage()
        {
            string message = RibbonResources.Tools_FindAndReplace_ReachStart + " ";

            var e = ButtonToolAction.ShowCustomMessageBox(message, MessageBoxImage.Information, this);

            if (e == null || !e.Cancel)
            {
                IsDropDownOpen = false;
                // show MB after Drop-down closed
                ButtonToolAction.ShowMessageBox(message, string.Empty, MessageBoxImage.Information, r =>  IsDropDownOpen = true);
            }
        }

        /// <summary>
        /// Same flow as ReachStartMessage, with the searched text appended to the message.
        /// </summary>
        private void NotFoundError(string s)
        {
            string message = RibbonResources.Tools_FindAndReplace_NotFound + " " + s;

            var e = ButtonToolAction.ShowCustomMessageBox(message, MessageBoxImage.Information, this);

            if (e == null || !e.Cancel)
            {
                IsDropDownOpen = false;
                // show MB after Drop-down closed
                ButtonToolAction.ShowMessageBox(message, string.Empty, MessageBoxImage.Information, r => IsDropDownOpen = true);
            }
        }

        /// <summary>
        /// Replaces the selection only when it equals the search text ignoring case, inside one
        /// history group so a single undo reverts it; FindNext then always moves on, so a
        /// non-matching selection just finds the next match.
        /// </summary>
        private void Replace(string s, string r)
        {
            if (RichTextBox == null)
            {
                return;
            }

            using (new DocumentHistoryGroup(RichTextBox.DocumentHistory))
            {
                if (RichTextBox.SelectedText.Equals(s, StringComparison.OrdinalIgnoreCase))
                {
                    RichTextBox.SelectedText = r;
                }
            }

            FindNext(s);
        }

        /// <summary>
        /// Walks the document one position at a time from ContentStart, and at each character equal
        /// to the first character of s compares the range of s.Length positions; all replacements
        /// form one history group, and a count of zero reports not found.
        /// </summary>
        private void ReplaceAll(string s, string r)
        {
            if (RichTextBox == null)
            {
                return;
            }

            int replacedCount = 0;
            var document = RichTextBox.Document;

            using (new DocumentHistoryGroup(RichTextBox.DocumentHistory))
            {
                var index = document.ContentStart;
                while (index != null && index < document.ContentEnd)
                {
                    var c = index.Symbol;

                    // Symbols that are not characters never start a match and are simply stepped
                    // over.
                    if (c is char && c.ToString().Equals(s[0].ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        // The end position is measured with C1TextRange.TextTagFilter; it is null
                        // when not enough content remains, which skips the comparison.
                        C1TextPointer tp = index.GetPositionAtOffset(s.Length, C1TextRange.TextTagFilter);

                        if (tp != null && new C1TextRange(index, tp).Text.Equals(s, StringComparison.OrdinalIgnoreCase))
                        {
                            ++replacedCount;
                            // Scanning resumes at the end of the inserted text, so the replacement
                            // itself is never rescanned; replacing "a" with "aa" therefore does
                            // not loop.
                            index = new C1TextRange(index, tp) { Text = r }.End;

                            continue;
                        }
                    }

                    index = index.GetPositionAtOffset(1);
                }
            }
            
            if (replacedCount == 0)
            {
                NotFoundError(s);
            }
        }

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// The default style is looked up under this type, and its template must contain the named
        /// parts listed on the class.
        /// </summary>
        static FindAndReplace()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FindAndReplace), new FrameworkPropertyMetadata(typeof(FindAndReplace)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FindAndReplace"/> class.
        /// </summary>
        public FindAndReplace()
        {
            LicenseHelper.Validate(typeof(FindAndReplace), this);

            // Makes the control itself not a tab stop, so keyboard focus goes to its boxes and
            // buttons.
            this.InitializeModel();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="FindAndReplace"/> class.
        /// Use C# destructor syntax for finalization code.
        /// This destructor will run only if the Dispose method does not get called.
        /// It gives your base class the opportunity to finalize.
        /// Do not provide destructors in types derived from this class.
        /// </summary>
        ~FindAndReplace()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// System.Windows.Controls.Control.ApplyTemplate(). In simplest terms, this means the method is called
        /// just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;

            // get named elements
            _elementFindBox = this.GetTemplateChild("FindBox") as C1TextBox;
            // The as-casts yield null for a missing or wrongly typed part; InitializeUI then
            // subscribes to the buttons, and each template application subscribes the new parts
            // again.
            _elementReplaceBox = this.GetTemplateChild("ReplaceBox") as C1TextBox;
            _elementFindButton = this.GetTemplateChild("FindButton") as C1Button;
            _elementReplaceButton = this.GetTemplateChild("ReplaceButton") as C1Button;
            _elementReplaceAllButton = this.GetTemplateChild("ReplaceAllButton") as C1Button;

            this.InitializeUI();
        }

        /// <summary>
        /// Gets a value indicating whether current instance has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Release all managed and native resources.
        /// </summary>
        public void Dispose()
        {
            // The finalizer is suppressed because managed cleanup has already run.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// User initialized disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // IsDisposed makes repeated calls no-ops; template parts are disposed and released
            // only on the explicit Dispose path, while the finalizer path merely sets the flag.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    if (this.IsUIInitialized)
                    {
                        this.IsUIInitialized = false;
                    }

                    _elementFindBox?.Dispose();
                    _elementReplaceBox?.Dispose();
                    _elementFindButton?.Dispose();
                    _elementReplaceButton?.Dispose();
                    _elementReplaceAllButton?.Dispose();

                    _elementFindBox = null;
                    _elementReplaceBox = null;
                    _elementFindButton = null;
                    _elementReplaceButton = null;
                    _elementReplaceAllButton = null;
                }

                this.IsDisposed = true;
            }
        }

        private void InitializeModel()
        {
            IsTabStop = false;
        }

        private void InitializeUI()
        {
            // Each click handler wraps its action in _ignoreChange so the selection and text edits
            // it triggers keep the current search cycle.
            _elementFindButton.Click += (s, e) =>
            {
                _ignoreChange = true;
                OnFindNext();
                _ignoreChange = false;
            };
            _elementReplaceButton.Click += (s, e) =>
            {
                _ignoreChange = true;
                // An empty find box makes Replace and Replace All do nothing.
                if (!string.IsNullOrEmpty(_elementFindBox.Text))
                {
                    Replace(_elementFindBox.Text, _elementReplaceBox.Text);
                }
                _ignoreChange = false;
            };
            _elementReplaceAllButton.Click += (s, e) =>
            {
                _ignoreChange = true;
                if (!string.IsNullOrEmpty(_elementFindBox.Text))
                {
                    ReplaceAll(_elementFindBox.Text, _elementReplaceBox.Text);
                }
                _ignoreChange = false;
            };
            // Resource strings are set here and set again each time the drop-down opens.
            _elementFindBox.Placeholder = RibbonResources.FindTool_LblFind;
            _elementReplaceBox.Placeholder = RibbonResources.FindTool_LblReplace;
            _elementReplaceButton.Content = RibbonResources.FindTool_BtnReplace;
            _elementReplaceAllButton.Content = RibbonResources.FindTool_BtnReplaceAll;
            _elementFindButton.Content = RibbonResources.FindTool_BtnFindNext;
        }

        /// <summary>
        /// Handlers move from the old box to the new one, so only the currently attached box can
        /// reset the search cycle.
        /// </summary>
        private void OnRichTextBoxChanged(C1RichTextBox oldValue, C1RichTextBox newValue)
        {
            if (oldValue != null)
            {
                oldValue.SelectionChanged -= RichTextBoxChanged;
                oldValue.TextChanged -= RichTextBoxChanged;
            }

            if (RichTextBox != null)
            {
                RichTextBox.SelectionChanged += RichTextBoxChanged;
                RichTextBox.TextChanged += RichTextBoxChanged;
            }
        }

        /// <summary>
        /// The open-state handler moves from the old drop-down to the new one in the same way.
        /// </summary>
        private void OnDropDownChanged(C1DropDownTool oldValue, C1DropDownTool newValue)
        {
            if (oldValue != null)
            {
                oldValue.IsDropDownOpenChanged -= OnIsDropDownOpenChanged;
            }

            if (DropDown != null)
            {
                DropDown.IsDropDownOpenChanged += OnIsDropDownOpenChanged;
            }
        }
    }
}
