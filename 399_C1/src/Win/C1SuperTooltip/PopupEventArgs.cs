using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// Represents parameters for popup window that created before 
	/// tooltip is about to show.
	/// </summary>
	public class PopupEventArgs : CancelEventArgs
	{
        private Form _form;
        private Control _control;
        private Point _location;
        private Point _mousePos;
        private string _text;
		/// <summary>
		/// Instance of PopupEventArgs
		/// </summary>
		/// <param name="form">Form, which the tooltip works on</param>
		/// <param name="control">Control, which the tooltip works for</param>
		/// <param name="location">Point which tooltip displayed at</param>
		/// <param name="text">The text tooltip displays</param>
		public PopupEventArgs(Form form, Control control, Point location, string text)
		{
			_form = form;
			_control = control;
			_location = location;
			// The mouse position is captured once, here, so Location resolves to where the pointer
			// was when these args were created, not when Location is read.
			_mousePos = Control.MousePosition;
			_text = text;
		}

		/// <summary>
		/// Gets associated form
		/// </summary>
		public Form Form
		{
            get { return _form; }
		}

		/// <summary>
		/// Gets associated control
		/// </summary>
		public Control Control
		{
			get { return _control; }
		}

		/// <summary>
		/// Gets associated child control if any
		/// </summary>
		public ToolStripItem ToolStripItem
		{
			get { return C1SuperTooltip.GetToolStripItem(_control); }
		}

		/// <summary>
		/// Get/set display location
		/// </summary>
		public Point Location
		{
			get
			{
                // ANY_POINTS marks "no fixed position"; the getter then substitutes the captured
                // mouse position, and assigning ANY_POINTS later restores that behaviour.
                return _location == C1SuperTooltip.ANY_POINTS ? _mousePos : _location;
			}
			set { _location = value; }
		}
        internal Point GetAbsoluteLocation()
        {
            // Unlike Location, this returns the stored value unresolved, so it may still be
            // ANY_POINTS.
            return _location;
        }

		/// <summary>
		/// Gets/set text for window displayed
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
	}


}
