using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.NormeRel.ToolStrips
{
    /// <summary>
    /// Provides a <see cref="ToolStrip"/> that can be used with an <see cref="C1XmlEditor"/> 
    /// component to present the user with a customizable toolstrip in a Windows Forms application.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(NormeRelToolStripTable), "XmlEditorToolStripTable.png")]
    [LicenseProvider]
    public class NormeRelToolStripTable : NormeRelToolStripBase
    {
        /// <summary>
        /// Initializes the set of items on the toolstrip.
        /// </summary>
        protected override void OnInitialize()
        {
            // test the license
            Util.Licensing.C1LicenseProvider.GetLicense(typeof(NormeRelToolStripTable), this);

            // Table comes first and is followed by the four property dialogs, from table down to
            // cell.
            this.AddButton(CommandButton.Table);
            this.AddButton(CommandButton.TableProperties);
            this.AddButton(CommandButton.RowProperties);
            this.AddButton(CommandButton.ColumnProperties);
            this.AddButton(CommandButton.CellProperties);
            // Inserts come in pairs, above and below for rows and before and after for columns.
            // There are no separators, so the order alone keeps the pairs together.
            this.AddButton(CommandButton.InsertRowAbove);
            this.AddButton(CommandButton.InsertRowBelow);
            this.AddButton(CommandButton.InsertColumnBefore);
            this.AddButton(CommandButton.InsertColumnAfter);
            // Deletions close the bar: the whole table first, then a row, then a column.
            this.AddButton(CommandButton.DeleteTable);
            this.AddButton(CommandButton.DeleteRow);
            this.AddButton(CommandButton.DeleteColumn);
        }
    }
}
