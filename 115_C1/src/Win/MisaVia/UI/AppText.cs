/*
 * Shows an appointment's text (subject, plus location in parentheses) as HTML beside a panel of
 * status icons, and runs a click-to-edit flow. A non-dialog EnterEditMode starts a 100 ms timer.
 * If a second call arrives before the system double-click time runs out, the next tick opens the
 * edit dialog. Otherwise an in-place AppointmentEditor is added to the owning AppElement over this
 * element and given focus. Refresh rebuilds icons and text and lets the schedule's
 * BeforeAppointmentFormat handler override text, icons and colors. LayoutChildren then places the
 * icons below or beside the text, and most input events are forwarded to the owning AppElement.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.MisaVia;
using C1.Framework;
using C1.Framework.Html;

using Microsoft.Win32;

namespace C1.Win.MisaVia.UI
{
	/// <summary>
	/// Represents appointment text.
	/// </summary>
	internal class AppText : BasePanel, IDisposable
	{
		/// <summary>
		/// Shared icon style with no padding or margins, top alignment and zoomed images. Each
		/// instance builds its icon panel and images from its own clone of this style.
		/// </summary>
		internal static Style ImageStyle = new Style();
		private Appointment _app;
		private AppElement _owner;
		/// <summary>
		/// When false, _apptIcons starts as None and Refresh skips the recurrence and lock icons,
		/// though the format handler can still supply icons through e.Icons.
		/// </summary>
		private bool _showImages;
		private AppointmentEditor _dbredit;
		/// <summary>
		/// Set by OnMouseMove and cleared by the other mouse, key and focus handlers; while it is
		/// true, a non-dialog EnterEditMode does nothing.
		/// </summary>
		private bool _leftArea;
		/// <summary>
		/// True while the in-place editor is active; OnLostFocus skips its teardown while it is
		/// set, and StopEdit clears it.
		/// </summary>
		private bool _inFocus;
		private Timer _timer;
		/// <summary>
		/// Milliseconds counted by timer ticks since the first click, in steps of the 100 ms
		/// interval.
		/// </summary>
		private int _elapsed;
		/// <summary>
		/// Set when a second EnterEditMode arrives while the timer is running; the next tick then
		/// opens the dialog instead of the in-place editor.
		/// </summary>
		private bool _doubleClick;
		/// <summary>
		/// Mouse-down position; OnMouseMove compares against it to cancel a pending click once the
		/// pointer drifts beyond the double-click size.
		/// </summary>
		private Point _mouseLoc;
		private AppointmentIcons _apptIcons;
		private HtmlElement _textElement;
		private DockPanel _iconsPanel;
		private Style _image;

		static AppText()
		{
			ImageStyle.Padding = new Thickness(0);
			ImageStyle.Margins = new Thickness(0);
			ImageStyle.VerticalAlignment = Alignment.Top;
			ImageStyle.ImageScaling = ImageScaling.Zoom;
		}

		/// <summary>
		/// Creates new instance of text element.
		/// </summary>
		internal AppText(AppElement owner, Style style, bool showImages) : base(style)
		{
			if( !showImages )
				_apptIcons = AppointmentIcons.None;
			_showImages = showImages;
			_dbredit = null;
			_inFocus = false;
			_owner = owner;
			_app = owner.Appointment;
			this.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;

			// The interval must match the 100 added to _elapsed in OnTimer, so that _elapsed
			// tracks real time to within one tick.
			_timer = new System.Windows.Forms.Timer();
			_timer.Tick += new EventHandler(OnTimer);
			_timer.Interval = 100;

			_image = ImageStyle.Clone();
			
			_iconsPanel = new DockPanel(_image);
			this.Children.Add(_iconsPanel);

			Style textStyle = new Style();
			textStyle.Font = this.Style.Font;
			textStyle.ForeColor = this.Style.ForeColor;
			// The HTML element copies only font and fore color from this element's style, and
			// takes right-to-left from the owning view.
			_textElement = new HtmlElement(textStyle, owner.Owner.RightToLeft);
			_textElement.Connected = true;
			this.Children.Add( _textElement );
		}

		/// <summary>
		/// Gets Appointment object which appointment element represents.
		/// </summary>
		public Appointment Appointment
		{
			get { return _app; }
		}

		internal void Edit()
		{
			MisaVia s = _owner.Owner.Schedule;
			// The edit request is posted through BeginInvoke rather than called directly.
			s.BeginInvoke(new _editDelegate(s.EditAppointment), new object[] { _app });
		}

		#region Dirty work with in-place editing.
		internal void StopEdit()
		{
			// clear focus flag
			_inFocus = false;
		}
		#endregion

		#region Events handlers and related functions.
		/// <summary>
		/// Example: with a 500 ms double-click time and no second click, the fifth tick reaches
		/// 500, stops the timer and opens the in-place editor; if a second click set _doubleClick
		/// earlier, the next tick opens the dialog instead.
		/// </summary>
		private void OnTimer(object sender, EventArgs e)
		{
			_elapsed += 100;
			if (_doubleClick)
			{
				StopTimer();
				Edit();
			}
			else
			{
				if (_elapsed >= SystemInformation.DoubleClickTime)
				{
					StopTimer();

					// set flag value to true
					this.SetFlags(Element.ElementFlags.IgnoreActiveState, true);

					// create editor
					_dbredit = new AppointmentEditor(this);

					// set focus flag
					_inFocus = true;

					// add appointment editor to parents children and give
					// it focus.

					_owner.Children.Add(_dbredit);
					// Location and Bounds are copied from this element so the editor exactly
					// covers the text it replaces.
					_dbredit.Location = this.Location;
					_dbredit.Bounds = this.Bounds;

					_owner.Invalidate(true);

					_dbredit.Focus();
				} // else continue timer.
			}
		}

		/// <summary>
		/// With dialog true, any pending click is dropped and the dialog opens at once. Otherwise
		/// BeforeAppointmentEdit may veto. A keyboard request resets a running timer so it starts a
		/// fresh wait instead of counting as a double click.
		/// </summary>
		internal void EnterEditMode(bool dialog, bool keyboard)
		{
			if (dialog)
			{
				if (_timer.Enabled == true)
					StopTimer();
				Edit();
			}
			else
			{
				if (!_leftArea)
				{
					if (!_owner.Owner.Schedule.OnBeforeAppointmentEdit(_app))
						return;

					if (keyboard && _timer.Enabled == true)
						StopTimer();

					if (_timer.Enabled == true)
						_doubleClick = true;
					else
					{
						_elapsed = 0;
						_doubleClick = false;
						_timer.Start();
					}
				}
			}
		}

		internal void Refresh()
		{
			if (_showImages)
			{
				// Icons must be setup firstly, but only icons associated with flags
				// AppointmentIcons.Occurrence, AppointmentIcons.Exception and AppointmentIcons.Locked.
				// Other icons setups here.

				_apptIcons = AppointmentIcons.None;

				// Occurrence, exception and lock icons are computed only when the owner's Last
				// flag is set.
				if (_owner.Last)
				{
					if (_app.RecurrenceState == RecurrenceStateEnum.Occurrence)
						_apptIcons |= AppointmentIcons.Occurrence;
					else if (_app.RecurrenceState == RecurrenceStateEnum.Exception)
						_apptIcons |= AppointmentIcons.Exception;
					if (_app.Private)
						_apptIcons |= AppointmentIcons.Locked;
				}
			}

			string text = "";
			// Text is produced only for the first piece, a piece starting on the view's first
			// date, or any non-horizontal element; other pieces pass an empty string to the
			// handler. Example: subject "Review" with location "Room 2" gives "Review (Room 2)".
			if (_owner.First || (_owner.Owner.FirstDate == _owner.Start.Date || !_owner.Horizontal) )
				text = _app.Location.Length > 0 ? _app.Subject + " (" + _app.Location + ")" : _app.Subject;

			BeforeAppointmentFormatEventArgs e = new BeforeAppointmentFormatEventArgs(_app, text, _apptIcons, _owner.Start);
			_owner.Owner.Schedule.OnBeforeAppointmentFormat(e);

			// The handler's icon set replaces the one computed above, so it can add or remove any
			// icon.
			_apptIcons = e.Icons;

			_iconsPanel.Children.Clear();
			// A height of -1 makes the icon panel measure its height again on the next layout.
			_iconsPanel.Height = -1;
			_textElement.Height = -1; // necessary to recalculate text height

			if( (_apptIcons & AppointmentIcons.Continued) != 0 )
			{
				Element continueElement = new ImageElement(_image, Utils.GetImage("right.png"));
				_iconsPanel.AddChild(continueElement, DockStyle.Left);
			}
			// Occurrence takes precedence over Exception, so at most one of those two icons is
			// shown.
			if( (_apptIcons & AppointmentIcons.Occurrence) != 0 )
			{
				Element occurrenceElement = new ImageElement(_image, Utils.GetImage("Voccurrence.png"));
				_iconsPanel.AddChild(occurrenceElement, DockStyle.Left);
			}
			else if( (_apptIcons & AppointmentIcons.Exception) != 0 )
			{
				Element exceptionElement = new ImageElement(_image, Utils.GetImage("Vexception.png"));
				_iconsPanel.AddChild(exceptionElement, DockStyle.Left);
			}
			if( (_apptIcons & AppointmentIcons.Locked) != 0 )
			{
				Element privateElement = new ImageElement(_image, Utils.GetImage("Vkey.png"));
				_iconsPanel.AddChild(privateElement, DockStyle.Left);
			}
			if( (_apptIcons & AppointmentIcons.Reminder) != 0 )
			{
				Element reminderElement = new ImageElement(_image, Utils.GetImage("bell.png"));
				_iconsPanel.AddChild(reminderElement, DockStyle.Left);
			}
			_textElement.Html = e.Text;

			// Color.Empty means the handler left the color unset, so the current colors are kept.
			if( e.BackColor != Color.Empty )
			{
				this.Style.Hot.BackColor = e.BackColor;
				_owner.SetBackColor(e.BackColor);
			}
			if( e.BackColor2 != Color.Empty )
				_owner.SetBackColor2(e.BackColor2);
		}
		#endregion

		#region Overrided methods of Element class.

		/// <summary>
		/// While the in-place editor is active nothing is reset; afterwards the editor is removed
		/// and the owner is notified.
		/// </summary>
		public override void OnLostFocus(EventArgs e)
		{
			_leftArea = false;
			if(!_inFocus)
			{
				// set initial label appearance

				this.Visible = true;

				// clear flag value

				this.SetFlags(Element.ElementFlags.IgnoreActiveState, false);

				// destroy when focus is lost

				if (_dbredit != null)
				{
					_owner.Children.Remove(_dbredit);
					_dbredit = null;
				}
				_owner.OnLostFocus(e);
			}
		}
		public override void OnDoubleClick(EventArgs e)
		{
			_leftArea = false;
			// needed because of appointment resize logic in scheduler, which executed on DoubleClick
			_owner.OnDoubleClick(e);
		}
		public override void OnMouseDown(MouseEventArgs e)
		{
			_mouseLoc = e.Location;
			_owner.OnMouseDown(e);
			_leftArea = false;
		}
		/// <summary>
		/// Example: with a 4x4 double-click size, moving 4 pixels on either axis from the
		/// mouse-down point stops a pending click.
		/// </summary>
		public override void OnMouseMove(MouseEventArgs e)
		{
			_owner.OnMouseMove(e);
			if( _timer.Enabled )
			{
				Point newLocation = e.Location;
				Size tolerance = SystemInformation.DoubleClickSize;
				if (Math.Abs(newLocation.X - _mouseLoc.X) >= tolerance.Width ||
					Math.Abs(newLocation.Y - _mouseLoc.Y) >= tolerance.Height)
				{
					StopTimer();
				}
			}
			_leftArea = true;
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			_owner.OnMouseUp(e);
			_leftArea = false;
		}
		public override void OnClick(EventArgs e)
		{
			_leftArea = false;
			_owner.OnClick(e);
		}
		public override void OnKeyDown(KeyEventArgs e)
		{
			_leftArea = false;
			_owner.OnKeyDown(e);
		}
		public override void OnGotFocus(EventArgs e)
		{
			_owner.OnGotFocus(e);
		}

		public override void OnMouseEnter(EventArgs e)
		{
		}
		public override void OnMouseLeave(EventArgs e)
		{
			_leftArea = false;
		}
		protected override void LayoutChildren(Graphics g)
		{
			if( this.IsDirty )
			{
				Rectangle rect = this.ContentBounds;
				if(rect.Height <= 0 || rect.Width <= 0)
				{
					return;
				}

				int width = rect.Width;
				int height = rect.Height;
				int x = rect.Location.X;
				int y = rect.Location.Y;

				if ( _iconsPanel != null && _iconsPanel.Children.Count > 0) 
				{
					bool rtl = this.RightToLeft;
					if (_textElement.IsDirty) 
						_textElement.Layout(g);
					if (_iconsPanel.IsDirty) 
						_iconsPanel.Layout(g);
					if (_iconsPanel.Height > height) 
						_iconsPanel.Height = height;
					// Icons go below the text when both fit in the height, otherwise into a side
					// column. Example: 100x30 content, 16x16 icons, 20-high text gives 36 > 30, so
					// the text width becomes 84 and the icons sit at (84,0); with 10-high text, 26
					// ≤ 30, so the text height becomes 14 and the icons sit at (84,14).
					if( _iconsPanel.Height + _textElement.Height > height )
					{
						width -= _iconsPanel.Width;
						if(rtl) x += _iconsPanel.Width;
						_iconsPanel.Location = rtl ? new Point(0, 0) : new Point(width, 0);
					}
					else
					{
						height -= _iconsPanel.Height;
						_iconsPanel.Location = rtl ? new Point(0, height) : new Point(width - _iconsPanel.Width, height);
					}
					// The icon panel is laid out again in case its position change marked it
					// dirty.
					if (_iconsPanel.IsDirty) 
						_iconsPanel.Layout(g);
				}

				_textElement.SetBounds(g, new Rectangle(x, y, width, height));
				if (_textElement.IsDirty) 
					_textElement.Layout(g);
			}
		}

		#endregion

		#region Additional methods

		private delegate void _editDelegate( Appointment appointment );

		private void StopTimer()
		{
			_timer.Stop();
			_elapsed = 0;
			_doubleClick = false;
		}
		#endregion
		#region IDisposable Members

		/// <summary>
		/// The Tick handler is detached before the timer is disposed.
		/// </summary>
		public void Dispose()
		{
			if(_timer != null)
			{
				_timer.Tick -= new EventHandler(OnTimer);
				_timer.Dispose();
			}
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
