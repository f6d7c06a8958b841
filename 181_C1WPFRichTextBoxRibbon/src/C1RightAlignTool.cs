using C1.WPF.RichTextBox.Documents;
using System.Linq;
using System.Windows;
using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Right align tool.
    /// </summary>
    public class C1RightAlignTool : RichTextBoxToggleButtonTool<C1TextAlignment?>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1RightAlignTool"/> class.
        /// </summary>
        public C1RightAlignTool()
        {
            DefaultStyleKey = typeof(C1RightAlignTool);
            UpdateLabel();
            // Marks the tool as an alignment tool, which lets Update read table alignment when a
            // table is selected.
            IsAlignTool = true;
        }

        /// <summary>
        /// Updates the tool Label and Description.
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Paragraph_AlignTextRight;
            Description = Ribbon.Resources.Resources.Paragraph_AlignTextRight;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="range">
        /// The current selection.
        /// </param>
        /// <param name="value">
        /// Value which will be set to the current selection TextAlignment.
        /// </param>
        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            // A selected table takes table alignment; any other selection aligns the text
            // paragraphs.
            if (range.Table != null && range.Table.IsSelected)
            {
                // The value is unwrapped without a check, so this path relies on it not being
                // null.
                range.Table.TableAlignment = value.Value;
            }
            else 
            {
                range.TextAlignment = value;
            }
        }

        /// <summary>
        /// Gets the current selection TextAlignment.
        /// </summary>
        /// <param name="range">
        /// The current selection.
        /// </param>
        /// <returns>
        /// Returns the current text alignment.
        /// </returns>
        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            if (range.Table != null && range.Table.IsSelected)
            {
                return range.Table.TableAlignment;
            }
            else 
            {
                return range.TextAlignment;
            }
        }

        /// <summary>
        /// Value which will be applied to the current selection if the tool is checked.
        /// </summary>
        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Right; }
        }

        /// <summary>
        /// Value which will be applied to the current selection if the tool is unChecked.
        /// </summary>
        protected override C1TextAlignment? UnCheckedValue
        {
            // Unchecking right alignment resets to left alignment instead of clearing it.
            get { return C1TextAlignment.Left; }
        }

        /// <summary>
        /// Updates the tool Checked property
        /// </summary>
        public override void Update()
        {
            if (RichTextBox != null)
            {
                var c1table = RichTextBox.Selection.Table;
                // Table alignment counts only when the whole table is selected and the tool is an
                // alignment tool; otherwise the text ranges decide.
                if (c1table != null && RichTextBox.Selection.Table.IsSelected && IsAlignTool)
                {
                    IsChecked = C1TextAlignment.Right.Equals(RichTextBox.Selection.Table.TableAlignment);
                }
                else 
                {
                    // Checked only when every edit range is right aligned; mixed alignment leaves
                    // it unchecked. Nothing changes when there is no editor.
                    IsChecked = RichTextBox.EditRanges.All(r => C1TextAlignment.Right.Equals(r.TextAlignment));
                }      
            }
        }
    }
}
