/*
 * Edits a PageColumnDefCollection in the designer's standard collection dialog, and hooks the
 * dialog's closing so that a close with a Cancel result also runs its Cancel button.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.FenleVel.Design
{
	/// <summary>
	/// Collection editor for PageColumnDefCollection
	/// </summary>
	internal class PageColumnDefCollectionEditor : CollectionEditor
	{
		public PageColumnDefCollectionEditor() : 
			base(typeof(PageColumnDefCollection))
		{
		}

		protected override CollectionForm CreateCollectionForm()
		{
			var cf = base.CreateCollectionForm();
			cf.FormClosing += cf_FormClosing;
			return cf;
		}

		private void cf_FormClosing(object sender, FormClosingEventArgs e)
		{
			var form = sender as Form;
			if (form != null && form.DialogResult == DialogResult.Cancel)
			{
				// Clicks the dialog's Cancel button so that its click handling runs as well.
				form.CancelButton.PerformClick();
			}
		}
	}
}
