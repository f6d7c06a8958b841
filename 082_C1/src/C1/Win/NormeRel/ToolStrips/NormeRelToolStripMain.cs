/*
 * Standard editor toolstrip that first validates its license. It then adds one command button for
 * each file, clipboard, history, selection, search and view-mode command, with separators between
 * groups. It runs from the base constructor through OnInitialize, so the items exist before any
 * Editor is assigned.
 */
using C1.Win.NormeRel;
using C1.Win.NormeRel.Localization;
using C1.Win.NormeRel.ToolStrips;
using System;

namespace C1.Win.NormeRel.ToolStrips
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing.Design;


    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(NormeRelToolStripMain), "XmlEditorToolStripMain.png")]
    [LicenseProvider()]
    [C1Description("NormeRelToolStripMain", "Provides toolstrip with common editor commands like file, clipboards, history etc.")]
    public class NormeRelToolStripMain : NormeRelToolStripBase
    {
        protected override void OnInitialize()
        {
            // Validation runs before any item is added.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(NormeRelToolStripMain), this);

            // file
            AddButton(CommandButton.New);
            AddButton(CommandButton.Open);
            AddButton(CommandButton.Save);
            AddButton(CommandButton.Print);

            // Separators are plain items that ApplyEditorToItems skips.
            Items.Add(new ToolStripSeparator());
            // clipboard
            AddButton(CommandButton.Cut);
            AddButton(CommandButton.Copy);
            AddButton(CommandButton.Paste);

            Items.Add(new ToolStripSeparator());

            AddButton(CommandButton.Undo);
            AddButton(CommandButton.Redo);

            Items.Add(new ToolStripSeparator());
            // selection
            AddButton(CommandButton.SelectAll);

            AddButton(CommandButton.Find);
            AddButton(CommandButton.Replace);

            Items.Add(new ToolStripSeparator());
            // view mode
            AddButton(CommandButton.Design);
            AddButton(CommandButton.Source);
            AddButton(CommandButton.Preview);
        }
    }
}
