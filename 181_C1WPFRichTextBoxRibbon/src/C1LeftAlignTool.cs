using C1.WPF.RichTextBox.Documents;
using System.Linq;
using RR = C1.WPF.RichTextBox.Ribbon.Resources.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// This tool allows you to align the selection range in the left of the C1RichTextBox.
    /// </summary>
    public class C1LeftAlignTool : RichTextBoxToggleButtonTool<C1TextAlignment?>
    {
        /// <summary>
        /// Constructor for C1LeftAlignTool.
        /// </summary>
        public C1LeftAlignTool()
        {
            // DefaultStyleKey makes WPF apply the implicit style keyed by this type instead of the
            // base tool's style.
            this.DefaultStyleKey = typeof(C1LeftAlignTool);
            this.UpdateLabel();
            // IsAlignTool lets Update check the table's alignment when a whole table is selected.
            IsAlignTool = true;
        }

        /// <summary>
        /// Updates the label of the tool.
        /// </summary>
        public override void UpdateLabel()
        {
            this.Label = RR.Paragraph_AlignTextLeft;
            this.Description = RR.Paragraph_AlignTextLeft;
        }

        /// <summary>
        /// Changes the left align to specified value.
        /// </summary>
        /// <param name="range">Text range.</param>
        /// <param name="value">Align value.</param>
        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            // A fully selected table is aligned as a block, not its paragraphs. GetValue and
            // Update use the same test, so the button state matches what is set.
            if (range.Table != null && range.Table.IsSelected)
            {
                // Needs a non-null value here, because Value throws on null. The paragraph branch
                // below accepts null.
                range.Table.TableAlignment = value.Value;
            }
            else
            {
                range.TextAlignment = value;
            }
        }

        /// <summary>
        /// Gets the left alignment of the text in the specified range.
        /// </summary>
        /// <param name="range">Text range.</param>
        /// <returns>A C1TextAlignment that contains the alignment of the range.</returns>
        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            if (range.Table != null && range.Table.IsSelected)
            {
                return range.Table.TableAlignment;
            }
            return range.TextAlignment;
        }

        /// <summary>
        /// Gets the Left text alignment.
        /// </summary>
        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Left; }
        }

        /// <summary>
        /// Gets the Center text alignment.
        /// </summary>
        protected override C1TextAlignment? UnCheckedValue
        {
            // Unchecking Left sets alignment to Center, not to Justify or Right.
            get { return C1TextAlignment.Center; }
        }

        /// <summary>
        /// Updates the C1LeftAlignTool.
        /// </summary>
        public override void Update()
        {
            if (this.RichTextBox != null)
            {
                var table = this.RichTextBox.Selection.Table;
                if (table != null && table.IsSelected && IsAlignTool)
                {
                    IsChecked = C1TextAlignment.Left.Equals(this.RichTextBox.Selection.Table.TableAlignment);
                    return;
                }
                // Checked only if every edit range is left aligned, so mixed or null alignment
                // unchecks it. All returns true for no ranges, which leaves the button checked.
                IsChecked = this.RichTextBox.EditRanges.All(r => C1TextAlignment.Left.Equals(r.TextAlignment));
            }
        }
    }
}
