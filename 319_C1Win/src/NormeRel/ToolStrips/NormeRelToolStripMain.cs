/*
 * Builds the main editor toolstrip. OnInitialize first runs the license check, then adds buttons
 * for file, clipboard, undo and redo, selection and search, and Design, Source and Preview
 * commands, in five groups split by separators.
 */
using System.ComponentModel;
using System;
using C1.Util.Licensing;
using C1.Win.Localization;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Provides toolstrip with common editor commands like file, clipboards, history etc.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(NormeRelToolStripMain), "XmlEditorToolStripMain.png"),
	LicenseProvider()
	,C1Description(typeof(Strings), "NormeRelToolStripMain", "Provides toolstrip with common editor commands like file, clipboards, history etc.")
	]
	public class NormeRelToolStripMain : NormeRelToolStripBase
	{
		#region ** overrides

		protected override void OnInitialize()
		{
			// The check runs before any item is added, so no items are created if it fails by
			// throwing.
			ProviderInfo.Validate(typeof(NormeRelToolStripMain), this);

			// Items appear left to right in the order they are added, so reordering these calls
			// reorders the toolstrip.
			AddButton(CommandButton.New);
			AddButton(CommandButton.Open);
			AddButton(CommandButton.Save);
			AddButton(CommandButton.Print);

			Items.Add(new ToolStripSeparator());

			AddButton(CommandButton.Cut);
			AddButton(CommandButton.Copy);
			AddButton(CommandButton.Paste);

			Items.Add(new ToolStripSeparator());

			AddButton(CommandButton.Undo);
			AddButton(CommandButton.Redo);

			Items.Add(new ToolStripSeparator());

			AddButton(CommandButton.SelectAll);
			AddButton(CommandButton.Find);
			AddButton(CommandButton.Replace);

			Items.Add(new ToolStripSeparator());

			AddButton(CommandButton.Design);
			AddButton(CommandButton.Source);
			AddButton(CommandButton.Preview);
		}

		#endregion
	}
}
