/*
 * Builds a toolstrip of object-insertion buttons. After the license check, OnInitialize adds
 * buttons for table, picture, hyperlink, bookmark and flash movie commands, in one group without
 * separators.
 */
using System.ComponentModel;
using C1.Util.Licensing;
using System.Drawing;
using C1.Win.Localization;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Provides toolstrip with commands to create new objects like table, pictures etc.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(NormeRelToolStripObjects), "XmlEditorToolStripObjects.png"),
	LicenseProvider()
	,C1Description(typeof(Strings), "NormeRelToolStripObjects", "Provides toolstrip with commands to create new objects like table, pictures etc.")
	]
	public class NormeRelToolStripObjects : NormeRelToolStripBase
	{
		#region ** overrides

		protected override void OnInitialize()
		{
			ProviderInfo.Validate(typeof(NormeRelToolStripObjects), this);

			// The Table command also appears first on the table toolstrip.
			AddButton(CommandButton.Table);
			AddButton(CommandButton.Picture);
			AddButton(CommandButton.Hyperlink);
			AddButton(CommandButton.Bookmark);
			AddButton(CommandButton.FlashMovie); 
		}

		#endregion
	}
}
