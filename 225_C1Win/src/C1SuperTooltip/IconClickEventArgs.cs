using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// Provides data for the <see cref="C1SuperErrorProviderBase.IconClick"/> 
	/// event of a C1SuperErrorProvider control.
	/// </summary>
	public class IconClickEventArgs : EventArgs
	{
		/// <summary>
		/// Fields are set only by the constructor, so the event data is read-only to handlers.
		/// </summary>
		Control _control;
		string _error;
		MouseButtons _button;
		int _clicks;
		Point _location;

		/// <summary>
		/// Create an instance of IconClickEventArgs.
		/// </summary>
		/// <param name="control">The control to whose error icon the user clicked.</param>
		/// <param name="error">The error message provided for <i>control</i>.</param>
		/// <param name="button">Which mouse button was clicked.</param>
		/// <param name="clicks">The number of times the mouse button was clicked.</param>
		/// <param name="location">The coordinates at which the mouse button was clicked. The coordinates are relative to the parent of the C1SuperErrorProvider window handle which shows the error message.</param>
		public IconClickEventArgs(Control control, string error, MouseButtons button, int clicks, Point location)
		{
			_control = control;
			_error = error;
			_button = button;
			_clicks = clicks;
			_location = location;
		}

		/// <summary>
		/// Get the Control whose error icon the user clicked.
		/// </summary>
		/// <value>Returns the Control whose error icon the user clicked.</value>
		public Control Control
		{
			get 
			{
				return _control;
			}
		}

		/// <summary>
		/// Get the current error message for the Control whose error icon the user clicked.
		/// </summary>
		/// <value>Returns the current error message for the Control whose error icon the user clicked.</value>
		public string Error 
		{
			get
			{
				return _error;
			}
		}

		/// <summary>
		/// Gets which mouse button was clicked.
		/// </summary>
		/// <value>One of the MouseButtons values indicating which mouse button was clicked.</value>
		public MouseButtons Button 
		{
			get 
			{
				return _button;
			}
		}

		/// <summary>
		/// Get the number of times the user clicked on the error icon.
		/// </summary>
		/// <value>Returns the number of times the user clicked on the error icon.</value>
		public int Clicks 
		{
			get 
			{
				return _clicks;
			}
		}

		/// <summary>
		/// Get the point on the error icon at which the user clicked.
		/// </summary>
		/// <value>Returns a Point that the represents the coordinate at which the user clicked on the error icon.</value>
		public Point Location 
		{
			get 
			{
				return _location;
			}
		}

		/// <summary>
		/// Get the x position on the error icon at which the user clicked the control.
		/// </summary>
		/// <value>The x coordinate at which the user clicked.</value>

		public int X
		{
			// Same as Location.X; relative to the parent of the window handle showing the error,
			// not to the icon itself.
			get
			{
				return _location.X;
			}
		}
		
		/// <summary>
		/// Get the y position on the error icon at which the user clicked the control.
		/// </summary>
		/// <value>The y coordinate at which the user clicked.</value>
		public int Y
		{
			get
			{
				return _location.Y;
			}
		}
	}

	/// <summary>
	/// Represents the method that handles the IconClick and IconDoubleClick events of a C1SuperErrorProvider.
	/// </summary>
	public delegate void IconClickEventHandler(object sender, IconClickEventArgs e);
}
