/*
 * Length tool that reads and writes the Width of the table that contains the selection.
 */
using System.Windows;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// The width tool for RichTextBoxRibbon.
    /// </summary>
    public class C1TableWidthTool : LengthTool
    {
        public C1TableWidthTool() : base()
        {
            DefaultStyleKey = typeof(C1TableWidthTool);

            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_TableWidth_Header;
            Description = Ribbon.Resources.Resources.TableWidthDes;
        }

        protected override void SetValue(C1TextRange range, C1Length value)
        {
            // Outside a table, range.Table is null: setting does nothing and reading returns null,
            // which LengthTool shows as an empty value with the -1 unit entry.
            var table = range.Table;
            if (table != null)
                table.Width = value;
        }

        protected override global::C1.WPF.RichTextBox.Documents.C1Length? GetValue(C1TextRange range)
        {
            var table = range.Table;
            if (table == null) return null;
            return table.Width;
        }
    }
}
