/*
 * Builds the formatting toolstrip, where OnInitialize runs the license check for this type and
 * then appends combo boxes, buttons, color pickers and a split button. Each kind of item goes
 * through its own base helper, keyed by its own command enum. Groups are divided by
 * ToolStripSeparator items added straight to Items, and the order of the calls fixes the
 * left-to-right layout.
 */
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
    [ToolboxBitmap(typeof(NormeRelToolStripStyle), "XmlEditorToolStripStyle.png")]
    [LicenseProvider]
    public class NormeRelToolStripStyle : NormeRelToolStripBase
    {
        /// <summary>
        /// Initializes the set of items on the toolstrip.
        /// </summary>
        protected override void OnInitialize()
        {
            // test the license
            Util.Licensing.C1LicenseProvider.GetLicense(typeof(NormeRelToolStripStyle), this);

            // Combo boxes use a separate enum and helper from buttons, so a new dropdown needs a
            // CommandComboBox value, not a CommandButton.
            this.AddComboBox(CommandComboBox.Style);
            this.AddComboBox(CommandComboBox.FontFamily);
            this.AddComboBox(CommandComboBox.FontSize);
            this.Items.Add(new ToolStripSeparator());

            this.AddButton(CommandButton.Bold);
            this.AddButton(CommandButton.Italic);
            this.AddButton(CommandButton.Underline);
            this.AddButton(CommandButton.Strikethrough);
            this.AddButton(CommandButton.ClearFormatting);
            this.Items.Add(new ToolStripSeparator());

            this.AddButton(CommandButton.Subscript);
            this.AddButton(CommandButton.Superscript);
            this.AddButton(CommandButton.SmallFont);
            this.AddButton(CommandButton.BigFont);
            this.Items.Add(new ToolStripSeparator());

            // Three color pickers cover the text fore color, the text back color and the paragraph
            // back color, each added through AddColorPicker.
            this.AddColorPicker(CommandColorPicker.ForeColor);
            this.AddColorPicker(CommandColorPicker.BackColor);
            this.AddColorPicker(CommandColorPicker.ParagraphBackColor);
            this.Items.Add(new ToolStripSeparator());

            this.AddButton(CommandButton.DecreaseIndent);
            this.AddButton(CommandButton.IncreaseIndent);
            this.Items.Add(new ToolStripSeparator());

            this.AddButton(CommandButton.BulletedList);
            this.AddButton(CommandButton.NumberedList);
            this.Items.Add(new ToolStripSeparator());

            // Alignment group with the Left, Center, Right and Justify buttons.
            this.AddButton(CommandButton.Left);
            this.AddButton(CommandButton.Center);
            this.AddButton(CommandButton.Right);
            this.AddButton(CommandButton.Justify);
            this.Items.Add(new ToolStripSeparator());

            // The Border split button ends the strip, with no separator after it.
            this.AddSplitButton(CommandSplitButton.Border);
        }
    }
}
