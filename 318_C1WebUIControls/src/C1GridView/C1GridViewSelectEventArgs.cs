using System.ComponentModel;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.SelectedIndexChanging"/> event.
	/// </summary>
	public class C1GridViewSelectEventArgs : CancelEventArgs
	{
		int _newIndex;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewSelectEventArgs"/>.
		/// </summary>
		/// <param name="newSelectedIndex">New index of selected row.</param>
		public C1GridViewSelectEventArgs(int newSelectedIndex):base(false)
		{
			_newIndex = newSelectedIndex;
		}

		/// <summary>
		/// New index of selected row.
		/// </summary>
		public int NewSelectedIndex	
		{ 
			get { return _newIndex; }
			// A handler can select a different row.
			set { _newIndex = value; }
		}
	}
}
