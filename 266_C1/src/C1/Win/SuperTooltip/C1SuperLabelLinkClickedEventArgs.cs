using System;
using System.Windows.Forms;

namespace C1.Win.SuperTooltip
{
	/// <summary>
	/// Event argument class to encapsulate link up event used for
	/// further event delegate handling.
	/// </summary>
	public class C1SuperLabelLinkClickedEventArgs : EventArgs
	{
		private MouseButtons _button;
		private string _hRef;
		private string _target;


		/// <summary>
		/// Values are stored exactly as passed. OnMouseDown forwards the hyperlink element's HRef
		/// and Target unchanged, so either may be whatever that element holds.
		/// </summary>
		public C1SuperLabelLinkClickedEventArgs(MouseButtons button, string hRef, string target)
		{
			_button = button;
			_hRef = hRef;
			_target = target;
		}

		/// <summary>
		/// Gets the mouse button that was pressed which triggered the event.
		/// </summary>
		public MouseButtons Button
		{
			get
			{
				return _button;
			}
		}

		/// <summary>
		/// Gets the URL of the link that the user clicked.
		/// </summary>
		public string HRef
		{
			get
			{
				return _hRef;
			}
		}

		/// <summary>
		/// Gets the target anchor target that the user clicked.
		/// </summary>
		public string Target
		{
			get
			{
				return _target;
			}
		}
	}
}
