/*
 * Length tool that shows and edits the table row height of the current selection through the
 * range's TableRowHeight.
 */
using System.Windows;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// The height tool for RichTextBox.
    /// </summary>
    public class C1RowHeightTool : LengthTool
    {
        public C1RowHeightTool()
        {
            DefaultStyleKey = typeof(C1RowHeightTool);

            // The base Units list starts as Px, Pt and Percent; removing Percent leaves row
            // heights in Px or Pt only.
            Units.Remove(C1LengthUnitType.Percent);

            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_RowHeight_Header;
            Description = Ribbon.Resources.Resources.RowHeightDes;
        }

        protected override void SetValue(C1TextRange range, C1Length value)
        {
            range.TableRowHeight = value;
        }
        protected override C1Length? GetValue(C1TextRange range)
        {
            return range.TableRowHeight;
        }
    }
}
