using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.SuperTooltip
{
	/// <summary>
	/// Arguments for event <see cref="C1SuperTooltip.Popup">C1SuperTooltip.Popup</see>.
	/// </summary>
	public class PopupEventArgs : CancelEventArgs
	{
		Form _form;
		Control _control;
		Point _location;
		Point _mouse;
		string _text;

		/// <summary>
		/// Initializes a new instance of class <see cref="PopupEventArgs"/>.
		/// </summary>
		/// <param name="form">The internal layout manager.</param>
		/// <param name="control">The owner control to be popuped.</param>
		/// <param name="location">The popup location.</param>
		/// <param name="text">The popup text.</param>
		public PopupEventArgs(Form form, Control control, Point location, string text)
			: base()
		{
			_form = form;
			_control = control;
			_location = location;
			// The pointer position is captured here, so Location reports where the mouse was when
			// these arguments were created, not when the property is read.
			_mouse = Control.MousePosition;
			_text = text;
		}

		/// <summary>
		/// Specifies the form being popuped.
		/// </summary>
		public Form Form
		{
			get { return _form; }
		}

		/// <summary>
		/// Specifies the owner control being popuped.
		/// </summary>
		public Control Control
		{
			get { return _control; }
		}

		/// <summary>
		/// Specifies the owner tool strip item being popuped.
		/// </summary>
		public ToolStripItem ToolStripItem
		{
			get { return C1.Win.SuperTooltip.C1SuperTooltipBase.GetHostedItem(_control); }
		}

		/// <summary>
		/// Specifies the suggested popup location.
		/// </summary>
		public Point Location
		{
			// When the stored location equals C1SuperTooltipBase.offscreenPoint, the captured mouse position is
			// reported instead. The setter stores its value unchanged.
			get { return _location == C1.Win.SuperTooltip.C1SuperTooltipBase.offscreenPoint ? _mouse : _location; }
			set { _location = value; }
		}

		/// <summary>
		/// Get the popup location.
		/// </summary>
		/// <returns>The popup location.</returns>
		internal Point GetAnchor()
		{
			// Returns the stored location without the mouse substitution that Location applies.
			return _location;
		}

		/// <summary>
		/// Specifies the suggested popup text.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
	}
}
