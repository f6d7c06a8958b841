/*
 * Shows one appointment's label and status icons inside its owning element, passes mouse, keyboard
 * and focus events on to that owner, and turns clicks into editing. EnterEditMode starts a 100 ms
 * timer. If a second request arrives before the system double-click time runs out, the next tick
 * opens the dialog editor through Edit. Otherwise an in-place AppointmentEditor is laid over this
 * element. Mouse movement sets _needSkipEdit so that a drag does not begin editing, and moving
 * outside the double-click rectangle cancels a pending edit. Refresh rebuilds icons and text, lets
 * the schedule's before-format event change them, and LayoutChildren places the icons beside or
 * below the text.
 */
using System;
using System.Collections.Generic;
using C1.MisaVia;
using C1.Win.MisaVia;
using System.Drawing;
using C1.Framework;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.MisaVia.UI
{
	internal class AppText : BasePanel, IDisposable
	{
		private Appointment _appointment;
		private AppElement _owner;
		private bool _showImages;
		private AppointmentEditor _editor;
		/// <summary>
		/// Runs while a click-to-edit is pending; milliseconds counts the time elapsed and
		/// secondClick records a repeated request.
		/// </summary>
		private Timer _editModeClickTimer = new Timer();
		/// <summary>
		/// Set by every mouse move and cleared by most other input, so an edit request arriving
		/// straight after a drag is ignored.
		/// </summary>
		private bool _needSkipEdit;
		bool _edit = false;
		int milliseconds = 0;
		bool secondClick = false;
		Point _lastPosition = new Point();
		private AppointmentIcons _icons;
		private C1.Framework.Html.HtmlElement _text;
		private DockPanel _image;
		/// <summary>
		/// Shared template for icon style; each instance clones it in the constructor so
		/// per-instance changes stay local.
		/// </summary>
		internal static Style ImageStyle;
		static AppText()
		{
			ImageStyle = new Style();
			ImageStyle.Padding = new Thickness(0);
			ImageStyle.Margins = new Thickness(0);
			ImageStyle.VerticalAlignment = Alignment.Far;
			ImageStyle.ImageScaling = ImageScaling.Scale;
		}
		private Style _imageStyle;

		internal AppText(AppElement owner, C1.Framework.Style style, bool showImages)
			: base(style)
		{
			// When images are shown, _icons is computed later in Refresh instead.
			if (!showImages)
				_icons = AppointmentIcons.None;
			_showImages = showImages;
			_editor = null;
			_edit = false;
			_owner = owner;
			_appointment = owner.Appointment;
			this.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;
			this._editModeClickTimer.Tick += new EventHandler(this.editModeClickTimer_Tick);
			this._editModeClickTimer.Interval = 100;
			this._imageStyle = ImageStyle.Clone();
			_image = new DockPanel(_imageStyle);
			Children.Add(_image);
			Style s = new Style();
			s.Font = this.Style.Font;
			s.ForeColor = this.Style.ForeColor;
			_text = new C1.Framework.Html.HtmlElement(s, owner.Owner.RightToLeft);
			_text.Connected = true;
			Children.Add(_text);
		}

		public C1.MisaVia.Appointment Appointment
		{
			get
			{
				return _appointment;
			}
		}

		delegate void _editDelegate(Appointment appointment);

		internal void Edit()
		{
			MisaVia sc = _owner.Owner.Schedule;
			// BeginInvoke queues the dialog on the schedule's message loop, so it opens only after
			// the current event handling returns.
			sc.BeginInvoke(new _editDelegate(sc.EditAppointment), _appointment);
		}

		internal void StopEdit()
		{
			_edit = false;
		}

		private void editModeClickTimer_Tick(object sender, System.EventArgs e)
		{
			// With a 500 ms double-click time, the in-place editor appears on the fifth tick
			// unless a second request came first.
			milliseconds += 100;
			if (this.secondClick)
			{
				StopTimer();
				this.Edit();
				return;
			}
			if (this.milliseconds >= SystemInformation.DoubleClickTime)
			{
				StopTimer();
				SetFlags(default(ElementFlags), true);
				_editor = new AppointmentEditor(this);
				_edit = true;
				// The editor is added to the owner, not to this element, and takes this element's
				// bounds so it covers the text.
				_owner.Children.Add(_editor);
				_editor.Location = this.Location;
				_editor.Bounds = this.Bounds;
				_owner.Invalidate(true);
				_editor.Focus();
			}
		}

		internal void EnterEditMode(bool dialog, bool keyboard)
		{
			// Dialog requests skip the drag and before-edit checks and cancel any pending in-place
			// edit.
			if (dialog)
			{
				if (this._editModeClickTimer.Enabled)
				{
					this.StopTimer();
				}
				this.Edit();
				return;
			}
			if (_needSkipEdit)
			{
				return;
			}
			// The schedule can veto editing; a false result ends the request with no timer
			// started.
			if (!_owner.Owner.Schedule.OnBeforeAppointmentEdit(_appointment))
			{
				return;
			}
			// A keyboard request restarts the timer instead of counting as a second click.
			if (keyboard && this._editModeClickTimer.Enabled)
			{
				this.StopTimer();
			}
			// A repeat while the timer runs marks a double click; the next tick then opens the
			// dialog.
			if (this._editModeClickTimer.Enabled)
			{
				this.secondClick = true;
				return;
			}
			this.milliseconds = 0;
			this.secondClick = false;
			this._editModeClickTimer.Start();
		}

		internal void Refresh()
		{
			if (_showImages)
			{
				_icons = AppointmentIcons.None;
				// Icons are only computed when the owner's Last is true; otherwise only what the
				// format event adds is shown.
				if (_owner.Last)
				{
					if (_appointment.RecurrenceState == RecurrenceStateEnum.Occurrence)
						_icons |= AppointmentIcons.Occurrence;
					else if (_appointment.RecurrenceState == RecurrenceStateEnum.Exception)
						_icons |= AppointmentIcons.Exception;

					if (_appointment.Private)
						_icons |= AppointmentIcons.Locked;
				}
			}
			string text = "";
			// Horizontal segments other than the first, and not on the owner's first date, get an
			// empty label.
			if (_owner.First || _owner.Owner.FirstDate == _owner.Start.Date || !_owner.Horizontal)
				text = _appointment.Location.Length > 0 ? _appointment.Subject + " (" + _appointment.Location + ")" : _appointment.Subject;

			BeforeAppointmentFormatEventArgs e = new BeforeAppointmentFormatEventArgs(
				_appointment, text, _icons, _owner.Start);
			_owner.Owner.Schedule.OnBeforeAppointmentFormat(e);
			_icons = e.Icons;

			// images
			_image.Children.Clear();
			_image.Height = -1;

			_text.Height = -1;
			if ((_icons & AppointmentIcons.Continued) != 0)
				_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("right.png")), DockStyle.Left);

			// Occurrence and Exception icons are exclusive, with Occurrence taking priority.
			if ((_icons & AppointmentIcons.Occurrence) != 0)
				_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("Voccurrence.png")), DockStyle.Left);
			else
				if ((_icons & AppointmentIcons.Exception) != 0)
					_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("Vexception.png")), DockStyle.Left);

			if ((_icons & AppointmentIcons.Locked) != 0)
				_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("Vkey.png")), DockStyle.Left);
			if ((_icons & AppointmentIcons.Reminder) != 0)
				_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("bell.png")), DockStyle.Left);

			// text label
			_text.Html = e.Text;
			// Color.Empty means the format handler left that color unchanged.
			if (e.BackColor != Color.Empty)
			{
				this.Style.Hot.BackColor = e.BackColor;
				_owner.SetBackColor(e.BackColor);
			}
			if (e.ForeColor != Color.Empty)
			{
				this.Style.ForeColor = this.Style.Hot.ForeColor = e.ForeColor;
				_text.Style.ForeColor = e.ForeColor;
			}
			if (e.BackColor2 != Color.Empty)
				_owner.SetBackColor2(e.BackColor2);
		}

		public override void OnLostFocus(EventArgs e)
		{
			this._needSkipEdit = false;
			// While _edit is set, focus moving to the editor leaves it in place; cleanup waits
			// until StopEdit clears the flag.
			if (!_edit)
			{
				Visible = true;
				SetFlags(default(ElementFlags), false);
				if (_editor != null)
				{
					_owner.Children.Remove(_editor);
					_editor = null;
				}
				_owner.OnLostFocus(e);
			}
		}

		public override void OnDoubleClick(EventArgs e)
		{
			this._needSkipEdit = false;
			_owner.OnDoubleClick(e);
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			_lastPosition = e.Location;
			_owner.OnMouseDown(e);
			this._needSkipEdit = false;
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			_owner.OnMouseMove(e);
			if (_editModeClickTimer.Enabled)
			{
				Point p = e.Location;
				Size delta = SystemInformation.DoubleClickSize;
				if ((Math.Abs(p.X - _lastPosition.X) >= delta.Width) || (Math.Abs(p.Y - _lastPosition.Y) >= delta.Height))
					StopTimer();
			}
			_needSkipEdit = true;
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			_owner.OnMouseUp(e);
			_needSkipEdit = false;
		}

		public override void OnClick(EventArgs e)
		{
			this._needSkipEdit = false;
			this._owner.OnClick(e);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			_needSkipEdit = false;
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
			_needSkipEdit = false;
		}

		protected override void LayoutChildren(Graphics g)
		{
			// Nothing is laid out when clean or when the content area is empty.
			if (!IsDirty)
				return;

			Rectangle r = this.ContentBounds;
			if (r.Height <= 0 || r.Width <= 0)
				return;

			int width = r.Width;
			int height = r.Height;
			int left = r.Location.X;
			int top = r.Location.Y;

			if (_image != null && _image.Children.Count > 0)
			{
				bool rtl = this.RightToLeft;

				if (_text.IsDirty)
					_text.Layout(g);
				if (_image.IsDirty)
					_image.Layout(g);
				if (_image.Height > height)
					_image.Height = height;
				// Example: height 20, icons 16 high, text 14 high gives 30 > 20, so icons take a
				// column; with width 100 and icons 16 wide, text gets 84 and icons sit at x 84 (x
				// 0 in right-to-left). If both fit, icons go in a row below the text.
				if (_image.Height + _text.Height > height)
				{
					width -= _image.Width;
					if (rtl)
						left += _image.Width;
					_image.Location = rtl ? new Point(0, 0) : new Point(width, 0);
				}
				else
				{
					height -= _image.Height;
					_image.Location = rtl ? new Point(0, height) : new Point(width - _image.Width, height);
				}
				// Moving the icon panel may leave it dirty, so it is laid out again.
				if (_image.IsDirty)
					_image.Layout(g);
			}

			_text.SetBounds(g, new Rectangle(left, top, width, height));
			if (_text.IsDirty)
				_text.Layout(g);
		}

		private void StopTimer()
		{
			this._editModeClickTimer.Stop();
			this.milliseconds = 0;
			this.secondClick = false;
		}

		public void Dispose()
		{
			if (_editModeClickTimer != null)
			{
				// The handler is removed before disposal so the timer keeps no reference to this
				// element.
				_editModeClickTimer.Tick -= new EventHandler(editModeClickTimer_Tick);
				_editModeClickTimer.Dispose();
			}
			System.GC.SuppressFinalize(this);
		}
	}
}
