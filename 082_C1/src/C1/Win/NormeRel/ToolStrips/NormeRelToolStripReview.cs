/*
 * Toolstrip for comment review that adds seven buttons with no separators. They run from adding
 * and replying to comments, through moving between them, to showing them. As in the other strips,
 * OnInitialize runs from the base constructor, and the buttons receive the editor when Editor is
 * set.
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

    // toolstrip with comment review commands
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(NormeRelToolStripReview), "XmlEditorToolStripReview.png")]
    [LicenseProvider()]
    [C1Description("NormeRelToolStripReview", "Provides toolstrip with common review commands.")]
    public class NormeRelToolStripReview : NormeRelToolStripBase
    {
        protected override void OnInitialize()
        {
            // Validates the license against NormeRelToolStripStyle rather than this class.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(NormeRelToolStripStyle), this);

            AddButton(CommandButton.AddComment);
            AddButton(CommandButton.ReplyComment);
            AddButton(CommandButton.DeleteComment);
            AddButton(CommandButton.DeleteAllComments);
            AddButton(CommandButton.MovePreviousComment);
            AddButton(CommandButton.MoveNextComment);
            AddButton(CommandButton.ShowComments);
        }
    }
}
