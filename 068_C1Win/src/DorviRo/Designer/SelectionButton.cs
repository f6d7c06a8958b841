using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Drop-down list button that shows the selected item's text.
	/// </summary>
	internal class SelectionButton : ListDropDown
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SelectionButton"/> class.
		/// </summary>
		public SelectionButton() : base()
		{
		}

		#region Properties
		/// <summary>
		/// Gets the text of the item selected in the list.
		/// </summary>
		/// <returns>The selected item's text.</returns>
		public string GetSelectedText()
		{
			return itemList.Text;
		}
		#endregion

		#region Internal members
		/// <summary>
		/// Handles paint event.
		/// </summary>
		/// <param name="e">Additional event data.</param>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// The caption is refreshed from the list on every paint, so the button always shows
			// the list's current text even when SetSelectedValue was called without a repaint of
			// the list.
			this.Text = itemList.Text;
			base.OnPaint(e);
		}
		#endregion
	}
}
