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
    [ToolboxBitmap(typeof(NormeRelToolStripObjects), "XmlEditorToolStripObjects.png")]
    [LicenseProvider]
    public class NormeRelToolStripObjects : NormeRelToolStripBase
    {
        /// <summary>
        /// Initializes the set of items on the toolstrip.
        /// </summary>
        protected override void OnInitialize()
        {
            // test the license
            Util.Licensing.C1LicenseProvider.GetLicense(typeof(NormeRelToolStripObjects), this);

            // These five object buttons form one group with no separators, shown in this order.
            this.AddButton(CommandButton.Table);
            this.AddButton(CommandButton.Picture);
            this.AddButton(CommandButton.Hyperlink);
            this.AddButton(CommandButton.Bookmark);
            this.AddButton(CommandButton.FlashMovie);
        }
    }
}
