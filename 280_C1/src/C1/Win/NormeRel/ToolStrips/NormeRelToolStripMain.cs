/*
 * Toolstrip whose OnInitialize runs the license check first and then fills the strip with editor
 * command buttons for file handling, clipboard, undo/redo, selection and search, and view
 * switching. Each AddButton call appends to Items, so the order of the calls is the left-to-right
 * order on screen.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.NormeRel.ToolStrips
{
    /// <summary>
    /// Main items for the <see cref="C1XmlEditor"/>.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(NormeRelToolStripMain), "XmlEditorToolStripMain.png")]
    [LicenseProvider]
    public class NormeRelToolStripMain : NormeRelToolStripBase
    {
        /// <summary>
        /// Initializes the set of items on the toolstrip.
        /// </summary>
        protected override void OnInitialize()
        {
            // test the license
            Util.Licensing.C1LicenseProvider.GetLicense(typeof(NormeRelToolStripMain), this);

            this.AddButton(CommandButton.New);
            this.AddButton(CommandButton.Open);
            this.AddButton(CommandButton.Save);
            this.AddButton(CommandButton.Print);
            // A separator closes each group and is added straight to Items rather than through a
            // helper, so it carries no command.
            this.Items.Add(new ToolStripSeparator());

            this.AddButton(CommandButton.Cut);
            this.AddButton(CommandButton.Copy);
            this.AddButton(CommandButton.Paste);
            this.Items.Add(new ToolStripSeparator());

            this.AddButton(CommandButton.Undo);
            this.AddButton(CommandButton.Redo);
            this.Items.Add(new ToolStripSeparator());

            this.AddButton(CommandButton.SelectAll);
            this.AddButton(CommandButton.Find);
            this.AddButton(CommandButton.Replace);
            this.Items.Add(new ToolStripSeparator());

            // The last group has no separator after it, so the strip ends with the view buttons.
            this.AddButton(CommandButton.Design);
            this.AddButton(CommandButton.Source);
            this.AddButton(CommandButton.Preview);
        }
    }
}
