using System;
using System.Windows.Forms;

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// Provides data for the <see cref="C1.Win.C1SuperTooltip.C1SuperLabelBase.LinkClicked"/> event.
	/// </summary>
	public class C1SuperLabelLinkClickedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the C1SuperLabelLinkClickedEventArgs class.
		/// </summary>
		public C1SuperLabelLinkClickedEventArgs(System.Windows.Forms.MouseButtons button, 
			string hRef, string target)
		{
			_button = button;
			// The link's href and target are passed on exactly as they were given.
			_href =  hRef;
			_target = target;
		}
		private MouseButtons _button;
		private string _href;
		private string _target;
		/// <summary>
		/// Gets the mouse button that was clicked.
		/// </summary>
		public MouseButtons Button
		{
			get { return _button; }
		}
		/// <summary>
		/// Gets the HREF attribute of clicked hyperlink ("A" tag).
		/// </summary>
		public string HRef
		{
			get { return _href; }
		}
		/// <summary>
		/// Gets the TARGET attribute of clicked hyperlink ("A" tag).
		/// </summary>
		public string Target
		{
			get { return _target; }
		}
	}
}
