using System;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Provides information for events fired when a control is about to be resized.
	/// </summary>
	public class C1SizerLightEventArgs : EventArgs
	{
		private Control _ctl;
		private bool _cancel;

		internal C1SizerLightEventArgs(Control ctl)
		{
			_ctl = ctl;
			_cancel = false;
		}

		/// <summary>
		/// Gets the control that is being resized.
		/// </summary>
		public Control Control { get { return _ctl; } }
		/// <summary>
		/// Gets or sets a value indicating whether the resizing should be canceled.
		/// </summary>
		public bool Cancel { get { return _cancel; } set { _cancel = value; } }
	}
}
