using System.Windows;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Base class for select tool to change the RichTextBox selection according to SelectedItem.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class RichTextBoxSelectTool<T> : C1SelectTool, IUpdateableTool
    {
        /// <summary>
        /// Set while Update pushes the editor's value into the tool, so the resulting selection
        /// change is not written back into the document as an edit.
        /// </summary>
        private bool _ignoreEdit = false;

        /// <summary>
        /// When derived, gets the run value (the SelectedItem property in tool) from the passed in range, used to determine whether the tool's CurrentValue.
        /// </summary>
        protected abstract T GetValue(C1TextRange range);

        /// <summary>
        /// When derived, sets the range's corresponding property (e.g. CharacterFormat) to the passed in value.
        /// </summary>
        protected abstract void SetValue(C1TextRange range, T value);

        /// <summary>
        /// Selects the item by value.
        /// </summary>
        /// <param name="value">The value with type T to be selected.</param>
        protected abstract void SelectValue(T value);

        /// <summary>
        /// Instantiate a RichTextBoxSelectTool.
        /// </summary>
        public RichTextBoxSelectTool()
        {
            // The SelectedItemChanged subscription waits until Loaded, so items chosen while the
            // tool is being built never format the editor.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once for the same control, so any earlier handler is
            // removed first and a selection change applies the value only once.
            SelectedItemChanged -= OnSelectedItemChanged;
            SelectedItemChanged += OnSelectedItemChanged;
        }

        /// <summary>
        /// needsFocus is false when the change comes from SelectedItemChanged, so moving through
        /// the list leaves keyboard focus on the tool. A completed edit returns focus to the
        /// editor.
        /// </summary>
        private void SetSelectedValue(bool needsFocus = true)
        {
            if (!_ignoreEdit)
            {
                // A SelectedItem that is null or not of type T is ignored and leaves the document
                // unchanged.
                if (SelectedItem is T selectedValue)
                {
                    if (RichTextBox != null)
                    {
                        // Every range is changed inside one history group, so a single undo
                        // reverts the whole change.
                        using (var group = new DocumentHistoryGroup(RichTextBox.DocumentHistory))
                        {
                            var selection = RichTextBox.Selection;
                            // The selection is trimmed and then assigned back before
                            // ExactEditRanges is read, so the ranges come from the trimmed
                            // selection.
                            selection.TrimRuns();
                            RichTextBox.Selection = selection;

                            foreach (var range in selection.ExactEditRanges)
                            {
                                SetValue(range, selectedValue);
                            }

                            if (needsFocus)
                            {
                                RichTextBox.Focus();
                            }
                        }
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnEditCompleted()
        {
            base.OnEditCompleted();
            SetSelectedValue();
        }

        private void OnSelectedItemChanged(object sender, Core.PropertyChangedEventArgs<object> e)
        {
            SetSelectedValue(false);
        }

        /// <inheritdoc/>
        public void Update()
        {
            _ignoreEdit = true;
            // This assumes RichTextBox is set. The attached-property callback calls Update only
            // once a non-null editor is assigned.
            SelectValue(GetValue(RichTextBox.Selection));
            _ignoreEdit = false;
        }

        /// <summary>
        /// Gets the RichTextBox that contains the tool.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }
    }
}
