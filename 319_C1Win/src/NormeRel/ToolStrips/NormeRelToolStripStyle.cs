/*
 * Builds the styling toolstrip, which mixes several item kinds: combo boxes for style, font family
 * and font size, toggle buttons for character formatting, color pickers for text, background and
 * paragraph background, and buttons for indent, lists and alignment. A split button for borders
 * comes last. OnInitialize runs the license check first and then adds the items in seven groups
 * split by separators.
 */
using System.ComponentModel;
using C1.Util.Licensing;
using System.Drawing;
using C1.Win.Localization;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Provides toolstrip with common styling commands.
	/// </summary>
	[ToolboxItem(true), 
	ToolboxBitmap(typeof(NormeRelToolStripStyle), "XmlEditorToolStripStyle.png"),
	LicenseProvider()
	,C1Description(typeof(Strings), "NormeRelToolStripStyle", "Provides toolstrip with common styling commands.")
	]
	public class NormeRelToolStripStyle : NormeRelToolStripBase
	{
		#region ** overrides

		protected override void OnInitialize()
		{
			ProviderInfo.Validate(typeof(NormeRelToolStripStyle), this);

			// The combo boxes come first, ahead of the first separator.
			AddComboBox(CommandComboBox.Style);
			AddComboBox(CommandComboBox.FontFamily);
			AddComboBox(CommandComboBox.FontSize);

			Items.Add(new System.Windows.Forms.ToolStripSeparator());

			AddButton(CommandButton.Bold);
			AddButton(CommandButton.Italic);
			AddButton(CommandButton.Underline);
			AddButton(CommandButton.Strikethrough);
			AddButton(CommandButton.ClearFormatting);

			Items.Add(new System.Windows.Forms.ToolStripSeparator());

			AddButton(CommandButton.Subscript);
			AddButton(CommandButton.Superscript);

			// SmallFont and BigFont share the Subscript and Superscript group, since no separator
			// comes between them.
			AddButton(CommandButton.SmallFont);
			AddButton(CommandButton.BigFont);

			Items.Add(new System.Windows.Forms.ToolStripSeparator());

			// Each color picker takes a CommandColorPicker value instead of a CommandButton.
			AddColorPicker(CommandColorPicker.ForeColor);
			AddColorPicker(CommandColorPicker.BackColor);
			AddColorPicker(CommandColorPicker.ParagraphBackColor);
	
			Items.Add(new System.Windows.Forms.ToolStripSeparator());

			AddButton(CommandButton.DecreaseIndent);
			AddButton(CommandButton.IncreaseIndent);

			Items.Add(new System.Windows.Forms.ToolStripSeparator());

			AddButton(CommandButton.BulletedList);
			AddButton(CommandButton.NumberedList);

			Items.Add(new System.Windows.Forms.ToolStripSeparator());

			AddButton(CommandButton.Left);
			AddButton(CommandButton.Center);
			AddButton(CommandButton.Right);
			AddButton(CommandButton.Justify);

			Items.Add(new System.Windows.Forms.ToolStripSeparator());

			// Border is the only split button and ends the strip after the last separator.
			AddSplitButton(CommandSplitButton.Border);
		}

		#endregion
	}
}
