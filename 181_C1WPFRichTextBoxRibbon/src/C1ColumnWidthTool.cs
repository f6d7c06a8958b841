using C1.WPF.RichTextBox.Documents;
using C1RichTextBoxRibbonStringTable = C1.WPF.RichTextBox.Ribbon.Resources.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a <see cref="LengthTool"/> that is used to adjust the selected cells' width of the table.
    /// </summary>
    public class C1ColumnWidthTool : LengthTool
    {
        /// <summary>
        /// Instantiate a C1ColumnWidthTool.
        /// </summary>
        public C1ColumnWidthTool()
        {
            DefaultStyleKey = typeof(C1ColumnWidthTool);
            // The constructor sets the default style itself rather than calling UpdateLabel
            // directly.
            UpdateDefaultStyle();
        }

        /// <inheritdoc/>
        public override void UpdateLabel()
        {
            Label = C1RichTextBoxRibbonStringTable.Tools_ColumnWidth_Header;
            Description = C1RichTextBoxRibbonStringTable.ColumnWidthDes;
        }

        /// <inheritdoc/>
        protected override void SetValue(C1TextRange range, C1Length value)
        {
            // The same width is applied to every column the range touches.
            range.TableColumnWidth = value;
        }

        /// <inheritdoc/>
        protected override C1Length? GetValue(C1TextRange range)
        {
            // A null result means no single width applies to the selection.
            return range.TableColumnWidth;
        }
    }
}
