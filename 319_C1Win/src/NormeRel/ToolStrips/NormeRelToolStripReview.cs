/*
 * Builds a toolstrip of comment commands. OnInitialize runs a license check, then adds buttons to
 * add, reply to, delete and delete all comments, move between comments and show them.
 */
using C1.Util.Licensing;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Localization;

namespace C1.Win.NormeRel.ToolStrips
{
	[ToolboxItem(true), 
	ToolboxBitmap(typeof(NormeRelToolStripReview), "XmlEditorToolStripReview.png"),
	LicenseProvider()
	,C1Description(typeof(Strings), "NormeRelToolStripReview", "Provides toolstrip with common review commands.")
	]
	public class NormeRelToolStripReview : NormeRelToolStripBase
	{
		#region ** overrides

		protected override void OnInitialize()
		{
			ProviderInfo.Validate(typeof(NormeRelToolStripStyle), this);

			// No separators are added here, so all seven buttons form a single run.
			AddButton(CommandButton.AddComment);
			AddButton(CommandButton.ReplyComment);
			AddButton(CommandButton.DeleteComment);

			AddButton(CommandButton.DeleteAllComments);

			AddButton(CommandButton.MovePreviousComment);
			AddButton(CommandButton.MoveNextComment);

			AddButton(CommandButton.ShowComments);
		}

		#endregion
	}
}
