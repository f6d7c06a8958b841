using C1.WPF.RichTextBox.Documents;
using C1RichTextBoxRibbonStringTable = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a <see cref="RichTextBoxButtonTool"/> that is used to insert new columns to the right of the selected column.
    /// </summary>
    public class C1InsertColumnsRightTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Instantiate a C1InsertColumnsRightTool.
        /// </summary>
        public C1InsertColumnsRightTool()
        {
            DefaultStyleKey = typeof(C1InsertColumnsRightTool);
            // Runs are not trimmed, so the range keeps every cell the selection touches.
            TrimRuns = false;
            UpdateLabel();
        }

        /// <inheritdoc/>
        public override void UpdateLabel()
        {
            Label = C1RichTextBoxRibbonStringTable.Tools_InsertRight;
            Description = C1RichTextBoxRibbonStringTable.Tools_InsertColumnsRight;
        }

        /// <inheritdoc/>
        public void Update()
        {
            // This method does not override anything, so it is reached only through the
            // IUpdateableTool interface.
            IsEnabled = RichTextBox.Selection.CanInsertColumnsOrRows() && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            range.InsertColumnsRight();
        }
    }
}
