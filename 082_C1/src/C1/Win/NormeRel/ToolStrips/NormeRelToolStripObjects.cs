/*
 * Toolstrip that validates its license and then adds five buttons, in the order shown, for
 * inserting objects from tables to Flash movies. The buttons get their editor when the base Editor
 * property is set.
 */
using C1.Win.NormeRel;
using C1.Win.NormeRel.Localization;
using C1.Win.NormeRel.ToolStrips;
using System.ComponentModel;

namespace C1.Win.NormeRel.ToolStrips
{
    using System.ComponentModel;

    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;

    // toolstrip with object's commands
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(NormeRelToolStripObjects), "XmlEditorToolStripObjects.png")]
    [LicenseProvider()]
    [C1Description("NormeRelToolStripObjects", "Provides toolstrip with commands to create new objects like table, pictures etc.")]
    public class NormeRelToolStripObjects : NormeRelToolStripBase
    {
        protected override void OnInitialize()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(NormeRelToolStripObjects), this);

            AddButton(CommandButton.Table);
            AddButton(CommandButton.Picture);
            AddButton(CommandButton.Hyperlink);
            AddButton(CommandButton.Bookmark);
            AddButton(CommandButton.FlashMovie);
        }
    }
}
