using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.NormeRel.ToolStrips
{
    /// <summary>
    /// Review items for the <see cref="C1XmlEditor"/>.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(NormeRelToolStripReview), "XmlEditorToolStripReview.png")]
    [LicenseProvider]
    public class NormeRelToolStripReview : NormeRelToolStripBase
    {
        /// <summary>
        /// Initializes the set of items on the toolstrip.
        /// </summary>
        protected override void OnInitialize()
        {
            // test the license
            Util.Licensing.C1LicenseProvider.GetLicense(typeof(NormeRelToolStripStyle), this);

            // The seven comment commands form one ungrouped run, in the order they are added here.
            this.AddButton(CommandButton.AddComment);
            this.AddButton(CommandButton.ReplyComment);
            this.AddButton(CommandButton.DeleteComment);
            this.AddButton(CommandButton.DeleteAllComments);
            // Previous is added before Next, so the two navigation buttons read left to right.
            this.AddButton(CommandButton.MovePreviousComment);
            this.AddButton(CommandButton.MoveNextComment);
            this.AddButton(CommandButton.ShowComments);
        }
    }
}
