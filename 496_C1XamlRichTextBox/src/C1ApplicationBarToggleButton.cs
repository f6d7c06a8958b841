/*
 * Abstract app-bar toggle that shows and changes one formatting value of the selection in a
 * C1RichTextBox. Subclasses supply how to read and write the value and which two values mean
 * checked and unchecked. Assigning RichTextBox moves the change handlers from the old box to the
 * new one. Each text, selection, document or view-mode change then calls Update, which recomputes
 * IsChecked from the selection's edit ranges. A click applies the opposite of the shown state to
 * every edit range, and the button is enabled only while the box is not read-only.
 */
using System;
using System.Linq;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml.RichTextBox.Documents;


namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Base class for toggle buttons to be used in AppBar as commands for <see cref="C1RichTextBox"/>.
    /// </summary>
    /// <typeparam name="T">Type of a value that can be set using the tool.</typeparam>
    public abstract class C1ApplicationBarToggleButton<T> : AppBarToggleButton, IUpdateableTool
    {
        #region public

        /// <summary>
        /// Gets or sets a value indicating whether the tool is checked.
        /// </summary>
        /// <returns>true if the control is checked; otherwise, false.</returns>
        public new bool IsChecked
        {
            // A null (indeterminate) base state reads as false, so callers see only two states.
            get { return base.IsChecked == true; }
            set { base.IsChecked = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="C1RichTextBox"/> this tool is associated with.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get
            {
                return _rtb;
            }
            set
            {
                // Assigning the same box again does nothing, so its handlers are not attached a
                // second time.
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
                        // The read-only handler is attached only once the box raises Loaded, while
                        // the enabled state below is taken from IsReadOnly right away.
                        _rtb.Loaded += (s, e) =>
                        {
                            _rtb.IsReadOnlyChanged += rtb_IsReadOnlyChanged;
                        };
                        this.IsEnabled = !_rtb.IsReadOnly;
                    }
                    // This also runs when the box is set to null, and Update then leaves IsChecked
                    // unchanged.
                    this.Update();
                }
            }
        }
        #endregion

        #region private


        private C1RichTextBox _rtb;

        private void ToogleApplicationBarIconButton_Click(object sender, RoutedEventArgs e)
        {
            if (RichTextBox == null)
            {
                throw new InvalidOperationException("C1RichTextBox should be set.");
            }
            // Every SetValue call below happens inside one DocumentHistoryGroup, which is disposed
            // when the block ends.
            using (DocumentHistoryGroup g = new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
            {
                var selection = RichTextBox.Selection;
                // The click toggles against the shown state. For a mixed selection, Update shows
                // unchecked, so a click applies CheckedValue to every range.
                var value = IsChecked ? UnCheckedValue : CheckedValue;
                selection.TrimRuns();
                // The trimmed selection is written back so the box's selection matches the ranges
                // edited below.
                RichTextBox.Selection = selection;
                foreach (var range in selection.EditRanges)
                {
                    SetValue(range, value);
                }
                RichTextBox.Focus();
            }
        }

        private void rtb_ViewModeChanged(object sender, PropertyChangedEventArgs<TextViewMode> e)
        {
            this.Update();
        }

        private void rtb_DocumentChanged(object sender, EventArgs e)
        {
            this.Update();
        }

        private void rtb_SelectionChanged(object sender, EventArgs e)
        {
            this.Update();
        }

        private void rtb_TextChanged(object sender, C1TextChangedEventArgs e)
        {
            this.Update();
        }

        private void rtb_IsReadOnlyChanged(object sender, EventArgs e)
        {
            this.IsEnabled = !(sender as C1RichTextBox).IsReadOnly;
        }

        protected abstract T GetValue(C1TextRange range);

        protected abstract void SetValue(C1TextRange range, T value);

        protected abstract T CheckedValue { get; }
        protected abstract T UnCheckedValue { get; }

        public virtual void Update()
        {
            if (RichTextBox != null)
            {
                // LINQ All returns true for an empty sequence, so a selection with no edit ranges
                // shows the tool as checked. A range is checked only if its value equals
                // CheckedValue exactly.
                IsChecked = RichTextBox.Selection.EditRanges.All(r => CheckedValue.Equals(GetValue(r)));
            }
        }
        #endregion
    }
}
