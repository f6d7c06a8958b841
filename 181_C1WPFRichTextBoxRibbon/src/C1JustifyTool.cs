using C1.WPF.RichTextBox.Documents;
using System.Linq;
using RR = C1.WPF.RichTextBox.Ribbon.Resources.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// This tool allows you to align the selection range in the C1RichTextBox.
    /// </summary>
    public class C1JustifyTool : RichTextBoxToggleButtonTool<C1TextAlignment?>
    {
        /// <summary>
        /// Constructor for C1JustifyTool.
        /// </summary>
        public C1JustifyTool()
        {
            // DefaultStyleKey makes WPF apply the implicit style keyed by this type instead of the
            // base tool's style.
            this.DefaultStyleKey = typeof(C1JustifyTool);
            this.UpdateLabel();
            // IsAlignTool lets Update check the table's alignment when a whole table is selected.
            IsAlignTool = true;
        }

        /// <summary>
        /// Updates the label of the tool.
        /// </summary>
        public override void UpdateLabel()
        {
            this.Label = RR.Paragraph_Justify;
            this.Description = RR.Paragraph_Justify;
        }

        /// <summary>
        /// Aligns the text in the specified range.
        /// </summary>
        /// <param name="range">Text range to align.</param>
        /// <param name="value">Value of the text align.</param>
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
        /// Gets the alignment of the text in the specified range.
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
        /// Gets the Justify text alignment.
        /// </summary>
        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Justify; }
        }

        /// <summary>
        /// Gets the Left text alignment.
        /// </summary>
        protected override C1TextAlignment? UnCheckedValue
        {
            // Unchecking Justify sets alignment to Left.
            get { return C1TextAlignment.Left; }
        }

        /// <summary>
        /// Updates the C1JustifyTool.
        /// </summary>
        public override void Update()
        {
            if (this.RichTextBox != null)
            {
                var table = this.RichTextBox.Selection.Table;
                if (table != null && table.IsSelected && IsAlignTool)
                {
                    IsChecked = C1TextAlignment.Justify.Equals(this.RichTextBox.Selection.Table.TableAlignment);
                    return;
                }
                // Checked only if every edit range is justified, so mixed or null alignment
                // unchecks it. All returns true for no ranges, which leaves the button checked.
                IsChecked = this.RichTextBox.EditRanges.All(r => C1TextAlignment.Justify.Equals(r.TextAlignment));
            }
        }
    }
}
