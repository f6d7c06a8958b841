/*
 * Defines two toolstrips for a NormeRel editor, each filling itself in its OnInitialize override.
 * Each one first validates its license through ProviderInfo.Validate with its own type. It then
 * adds commands through the base class helpers, in the order they appear on the strip. The styling
 * strip mixes combo boxes, buttons, color pickers and one split button, with separators between
 * groups. The table strip adds twelve plain buttons with no separators.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel.Localization;
using C1.Util.Licensing;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// A <see cref="ToolStrip"/> providing styling functionality for a <see cref="NormeRel"/>.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(NormeRelToolStripStyle), "XmlEditorToolStripStyle.png")]
	[LicenseProvider]
	[C1Description("NormeRelToolStripStyle", "Provides toolstrip with common styling commands.")]
	public class NormeRelToolStripStyle : NormeRelToolStripBase
	{
		/// <summary>Initialize toolstrip with common styling commands.</summary>
		protected override void OnInitialize()
		{
			// Validation runs before any item is added, so the strip is never filled unless this
			// call returns.
			ProviderInfo.Validate(typeof(NormeRelToolStripStyle), this);
			// Items appear left to right in call order, starting with the style, font family and
			// font size combo boxes.
			AddComboBox(CommandComboBox.Style);
			AddComboBox(CommandComboBox.FontFamily);
			AddComboBox(CommandComboBox.FontSize);
			// Each separator closes a group: character formatting, then script and size, colors,
			// indent, lists, alignment and borders.
			Items.Add(new ToolStripSeparator());
			AddButton(CommandButton.Bold);
			AddButton(CommandButton.Italic);
			AddButton(CommandButton.Underline);
			AddButton(CommandButton.Strikethrough);
			AddButton(CommandButton.ClearFormatting);
			Items.Add(new ToolStripSeparator());
			AddButton(CommandButton.Subscript);
			AddButton(CommandButton.Superscript);
			AddButton(CommandButton.SmallFont);
			AddButton(CommandButton.BigFont);
			Items.Add(new ToolStripSeparator());
			// Three pickers: text foreground, text background, and paragraph background.
			AddColorPicker(CommandColorPicker.ForeColor);
			AddColorPicker(CommandColorPicker.BackColor);
			AddColorPicker(CommandColorPicker.ParagraphBackColor);
			Items.Add(new ToolStripSeparator());
			AddButton(CommandButton.DecreaseIndent);
			AddButton(CommandButton.IncreaseIndent);
			Items.Add(new ToolStripSeparator());
			AddButton(CommandButton.BulletedList);
			AddButton(CommandButton.NumberedList);
			Items.Add(new ToolStripSeparator());
			AddButton(CommandButton.Left);
			AddButton(CommandButton.Center);
			AddButton(CommandButton.Right);
			AddButton(CommandButton.Justify);
			Items.Add(new ToolStripSeparator());
			// Border is the only split button on either strip.
			AddSplitButton(CommandSplitButton.Border);
		}
	}

	/// <summary>
	/// A <see cref="ToolStrip"/> providing table functionality for a <see cref="NormeRel"/>.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(NormeRelToolStripTable), "XmlEditorToolStripTable.png")]
	[LicenseProvider]
	[C1Description("NormeRelToolStripTable", "Provides toolstrip with commands to create and manage tables.")]
	public class NormeRelToolStripTable : NormeRelToolStripBase
	{
		/// <summary>Initialize toolstrip with commands to create and manage tables.</summary>
		protected override void OnInitialize()
		{
			// Validated against its own type, separately from the styling strip.
			ProviderInfo.Validate(typeof(NormeRelToolStripTable), this);
			// Twelve buttons in a single run: create table, four property dialogs, four inserts
			// and three deletes.
			AddButton(CommandButton.Table);
			AddButton(CommandButton.TableProperties);
			AddButton(CommandButton.RowProperties);
			AddButton(CommandButton.ColumnProperties);
			AddButton(CommandButton.CellProperties);
			AddButton(CommandButton.InsertRowAbove);
			AddButton(CommandButton.InsertRowBelow);
			AddButton(CommandButton.InsertColumnBefore);
			AddButton(CommandButton.InsertColumnAfter);
			AddButton(CommandButton.DeleteTable);
			AddButton(CommandButton.DeleteRow);
			AddButton(CommandButton.DeleteColumn);
		}
	}

}
