/*
 * Keeps a toggle button on the app bar in step with one formatting value of a rich text editor's
 * selection, and writes that value when the button is toggled. Subclasses say how to read and
 * write the value, and which values mean checked and unchecked. Assigning RichTextBox hooks the
 * editor's events: text, selection, document and view-mode changes rerun Update to recompute
 * IsChecked, and read-only changes only set IsEnabled.
 */
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    public abstract class C1ApplicationBarToggleButton<T> : AppBarToggleButton, IUpdateableTool
    {
        private C1RichTextBox _rtb;

        public C1ApplicationBarToggleButton() : base()
        {
            C1.Util.Licensing.LicenseHelper.License(typeof(C1ApplicationBarToggleButton<T>), this);
            // Update only ever assigns true or false, and with three-state off null is never a
            // target.
            this.IsThreeState = false;
        }

        protected abstract T GetValue(C1TextRange range);
        protected abstract void SetValue(C1TextRange range, T value);

        public virtual void Update()
        {
            if (this.RichTextBox == null)
                return;

            C1Table table = this.RichTextBox.Selection.Table;
            // Align tools with a whole table selected test the selection once, because the table's
            // alignment is the value; for example, a centered table checks the center tool.
            if (table != null && table.IsSelected && this.IsAlignTool)
            {
                this.IsChecked = this.CheckedValue.Equals(this.GetValue(this.RichTextBox.Selection));
                return;
            }

            // Otherwise every edit range must hold CheckedValue: with one bold range and one
            // normal range, the bold tool shows unchecked. An empty EditRanges makes All return
            // true, so the button shows checked.
            this.IsChecked = this.RichTextBox.Selection.EditRanges.All(r => this.CheckedValue.Equals(this.GetValue(r)));
        }

        protected bool IsAlignTool { get; set; }

        protected abstract T CheckedValue { get; }
        protected abstract T UnCheckedValue { get; }

        public C1RichTextBox RichTextBox
        {
            get { return _rtb; }
            set
            {
                // Assigning the same editor again does nothing, so the handlers are not attached
                // twice.
                if (_rtb != value)
                {
                    if (_rtb != null)
                    {
                        _rtb.TextChanged -= rtb_TextChanged;
                        _rtb.SelectionChanged -= rtb_SelectionChanged;
                        _rtb.DocumentChanged -= rtb_DocumentChanged;
                        _rtb.ViewModeChanged -= rtb_ViewModeChanged;
                        _rtb.IsReadOnlyChanged -= rtb_IsReadOnlyChanged;
                        
                    }
                    _rtb = value;
                    if (value != null)
                    {
                        _rtb.TextChanged += rtb_TextChanged;
                        _rtb.SelectionChanged += rtb_SelectionChanged;
                        _rtb.DocumentChanged += rtb_DocumentChanged;
                        _rtb.ViewModeChanged += rtb_ViewModeChanged;

                        // The read-only handler is attached now and again whenever the editor loads,
                        // at most once at a time; this lambda is never removed.
                        _rtb.IsReadOnlyChanged += rtb_IsReadOnlyChanged;
                        _rtb.Loaded += (s, e) =>
                        {
                            _rtb.IsReadOnlyChanged -= rtb_IsReadOnlyChanged;
                            _rtb.IsReadOnlyChanged += rtb_IsReadOnlyChanged;
                        };
                        // The enabled state is copied at once to match the current read-only value.
                        this.IsEnabled = !_rtb.IsReadOnly;
                    }
                    // Refreshes IsChecked against the new editor; when the editor is null, Update
                    // returns at once and the old state stays.
                    this.Update();
                }
            }
        }

        protected override void OnToggle()
        {
            if (this.RichTextBox == null)
                throw new InvalidOperationException("C1RichTextBox should be set.");
            using (new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
            {
                C1TextRange range = this.RichTextBox.Selection;
                // IsChecked is read before anything changes, so an unchecked bold tool writes Bold
                // and a checked one writes Normal.
                T value = this.IsChecked.Value == false ? this.CheckedValue : this.UnCheckedValue;
                // The trimmed range is assigned back as the editor's selection before any value is
                // written.
                range.TrimRuns();
                this.RichTextBox.Selection = range;
                // Uses the same split as Update: a selected table gets one SetValue on the whole
                // range, and otherwise each edit range gets its own call.
                if (range.Table != null && range.Table.IsSelected && this.IsAlignTool)
                    this.SetValue(range, value);
                else
                    foreach (C1TextRange r in range.EditRanges)
                        this.SetValue(r, value);
                this.RichTextBox.Focus(FocusState.Programmatic);
            }
        }

        /// <summary>
        /// Each of these four handlers reruns Update, so the checked state follows every edit,
        /// selection move, document swap and view change.
        /// </summary>
        void rtb_ViewModeChanged(object sender, PropertyChangedEventArgs<TextViewMode> e)
        {
            this.Update();
        }

        void rtb_DocumentChanged(object sender, EventArgs e)
        {
            this.Update();
        }

        void rtb_SelectionChanged(object sender, EventArgs e)
        {
            this.Update();
        }

        void rtb_TextChanged(object sender, C1TextChangedEventArgs e)
        {
            this.Update();
        }

        void rtb_IsReadOnlyChanged(object sender, EventArgs e)
        {
            // The sender is the editor that raised the event, and its read-only flag switches the
            // button off.
            this.IsEnabled = !(sender as C1RichTextBox).IsReadOnly;
        }
    }
}
