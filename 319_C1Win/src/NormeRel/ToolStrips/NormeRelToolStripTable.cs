/*
 * Builds the table toolstrip. After the license check, OnInitialize adds buttons to insert a
 * table, open table, row, column and cell properties, insert rows and columns on either side, and
 * delete the table, a row or a column.
 */
using C1.Util.Licensing;
using System.Drawing;
using C1.Win.Localization;
using System.ComponentModel;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Provides toolstrip with commands to create and manage tables.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(NormeRelToolStripTable), "XmlEditorToolStripTable.png"),
	LicenseProvider()
	,C1Description(typeof(Strings), "NormeRelToolStripTable", "Provides toolstrip with commands to create and manage tables.")]
	public class NormeRelToolStripTable : NormeRelToolStripBase
	{
		#region ** overrides

		protected override void OnInitialize()
		{
			ProviderInfo.Validate(typeof(NormeRelToolStripTable), this);

			// The same Table command also appears on the objects toolstrip.
			AddButton(CommandButton.Table);
			AddButton(CommandButton.TableProperties);
			AddButton(CommandButton.RowProperties);
			AddButton(CommandButton.ColumnProperties);
			AddButton(CommandButton.CellProperties);

			AddButton(CommandButton.InsertRowAbove);
			AddButton(CommandButton.InsertRowBelow);
			AddButton(CommandButton.InsertColumnBefore);
			AddButton(CommandButton.InsertColumnAfter);

			// The delete buttons follow the insert buttons directly with no separator, so the
			// whole strip is one unbroken run of twelve buttons.
			AddButton(CommandButton.DeleteTable);
			AddButton(CommandButton.DeleteRow);
			AddButton(CommandButton.DeleteColumn);
		}

		#endregion
	}
}
