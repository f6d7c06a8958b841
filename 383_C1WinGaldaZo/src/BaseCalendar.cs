/*
 * Hosts a DateEditMonthCalendar together with Today and Clear buttons, sizing itself around the
 * calendar and placing the buttons beneath it. Initialize seeds the calendar's selected date from
 * the owning C1DateEdit, clamped to the calendar's MinDate/MaxDate range. ResetLayout derives a
 * set of flag bits from the calendar's ShowToday, ShowTodayButton and ShowClearButton settings to
 * pick a size and button positions, and ButtonVisibilityChanged updates button visibility before
 * calling it. Button clicks set the date to null or to today and then raise the calendar's events.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Container hosting the drop-down month calendar with its Today and Clear buttons.
	/// </summary>
	internal class BaseCalendar : Control
	{
		/// <summary>
		/// Set while ResetLayout runs so that a nested call returns without doing anything.
		/// </summary>
		private bool _recursiveCall = false;
		private DateEditMonthCalendar _calendar;
		private System.Windows.Forms.Button _clearButton;
		private System.Windows.Forms.Button _todayButton;

		private System.Drawing.Size _normalButtonSize;
		private System.Drawing.Size _smallButtonSize;
		private int _bottomMargin;
		/// <summary>
		/// True only while the constructor runs; ResetLayout and ButtonVisibilityChanged do nothing
		/// until it is cleared.
		/// </summary>
		private bool _initStage;

		
		public BaseCalendar()
		{
			_initStage = true;
			// Adjust all dimensions
			AdjustFor96DPI();

			//
			// Create Calendar control
			//
			_calendar = new DateEditMonthCalendar(this);
			_clearButton = new Button();
			_clearButton.BackColor = SystemColors.Control;
			_clearButton.Click += new EventHandler(Calendar_ClearDate);
			_clearButton.TabStop = false;
			_clearButton.FlatStyle = FlatStyle.System;
			_calendar.ShowClearButton = true;

			_todayButton = new Button();
			_todayButton.BackColor = SystemColors.Control;
			_todayButton.Click += new EventHandler(Calendar_TodayDate);
			_todayButton.TabStop = false;
			_todayButton.FlatStyle = FlatStyle.System;
			_calendar.ShowTodayButton = true;

			UpdateCaptions();
			
			Controls.AddRange(new Control[]{_clearButton, _todayButton, _calendar});

			// Keeps the container's background and font matched to the calendar after later
			// changes; OnHandleCreated copies them once at handle creation.
			_calendar.BackColorChanged += new EventHandler(Calendar_BackColorChanged);
			_calendar.FontChanged += new EventHandler(Calendar_FontChanged);
			_initStage = false;
		}
		
		/// <summary>
		/// The internal month calendar control part of the BaseCalendar.
		/// </summary>
		public DateEditMonthCalendar Calendar
		{
			get
			{
				return _calendar;
			}
		}
		
		internal void Initialize(C1DateEdit owner)
		{
			Cursor = _calendar.Cursor;
			_todayButton.Cursor = _clearButton.Cursor = owner.ButtonCursor;

			object val;
			// If reading owner.Value throws, it is treated as DBNull, so the calendar falls back
			// to its TodayDate.
			try
			{
				val = owner.Value;
			}
			catch (Exception)
			{
				val = System.DBNull.Value;
			}

			DateTime dt;
			if (Util.IsObjectDbNull(val))
			{
				dt = _calendar.TodayDate;
			}
			else
			{
				dt = Convert.ToDateTime(val, owner.CultureInfo);
			}

			// Clamps to the calendar's range, so a date before MinDate selects MinDate and a date
			// after MaxDate selects MaxDate.
			if (_calendar.MinDate > dt)
			{
				_calendar.SelectedDate = _calendar.MinDate;
			}
			else if (_calendar.MaxDate < dt)
			{
				_calendar.SelectedDate = _calendar.MaxDate;
			}
			else
			{
				_calendar.SelectedDate = dt;
			}
		}

		internal void AdjustFor96DPI()
		{
			_normalButtonSize = new Size(60, 21);
			_smallButtonSize = new Size(50, 18);
			_bottomMargin = 26;
		}

		/// <summary>
		/// Replaces the 96-DPI sizes that the constructor sets; takes effect at the next
		/// ResetLayout.
		/// </summary>
		internal void AdjustFor120DPI()
		{
			_normalButtonSize = new Size(75, 25);
			_smallButtonSize = new Size(62, 21);
			_bottomMargin = 30;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			BackColor = _calendar.BackColor;
			Font = _calendar.Font;
		}


		internal void UpdateCaptions()
		{
			if (_calendar == null)
			{
				return;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			using (Pen pen = new Pen(SystemColors.Window, 1f))
			{
				// Draws a one-pixel window-colored border on the client edge.
				e.Graphics.DrawRectangle(pen, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
			}
		}

		internal void ResetLayout()
		{
			if (!_recursiveCall && !_initStage)
			{
				_recursiveCall = true;
				try
				{
					// Move the calendar to the upper-left corner.

					_calendar.Location = new Point(0, 0);

                    // Bit 1 means ShowToday, bit 2 means ShowTodayButton without ShowToday, and
                    // bit 4 adds ShowClearButton. For example, a Today button plus Clear gives 2|4
                    // = 6, and ShowToday plus Clear gives 1|4 = 5.
                    int tabFlags = _calendar.ShowToday ? 0x1 : (_calendar.ShowTodayButton ? 0x2 : 0);
					if (_calendar.ShowClearButton)
					{
						tabFlags |= 0x4; // Clear Button is visible
					}
					
					// Adjust the size of the container control
					if (tabFlags < 2)  // None or Today
					{
						if (tabFlags == 0) // None
						{
							// With no Today row, the container is 12 pixels shorter than the
							// calendar.
							ClientSize = new Size(_calendar.Width, _calendar.Height - 12);
						}
						else // Today
						{
							ClientSize = _calendar.Size;
						}
					}
					else if (tabFlags == 5) // Clear only
					{
						ClientSize = new Size(_calendar.Width, _calendar.Height + _normalButtonSize.Height + 2);
						_clearButton.Size = _normalButtonSize;
						// Centers horizontally; e.g. Width 200 and button width 60 give x = 70.
						_clearButton.Location = new Point((Width - _normalButtonSize.Width) / 2, Height - _normalButtonSize.Height - 2);
						_clearButton.FlatStyle = FlatStyle.Popup;
					}
					else
					{
						ClientSize = new Size(_calendar.Width, _calendar.Height + _normalButtonSize.Height);
						_todayButton.Size = _normalButtonSize;
						_clearButton.Size = _normalButtonSize;
						_clearButton.FlatStyle = FlatStyle.System;

						int x;
						if (tabFlags == 6) // Today and Clear
						{
							// Splits the free width into three gaps; e.g. Width 200 and buttons of
							// 60 give x = 26, so Today sits at 26 and Clear at 86 + 26 = 112.
							x = (Width - _todayButton.Width * 2) / 3;
							_todayButton.Location = new Point(x, Height - _bottomMargin);
							_clearButton.Location = new Point(_todayButton.Right + x, Height - _bottomMargin);
						}
						else // one of the buttons
						{
							// Uses the Today button's width for either button; both were just set
							// to _normalButtonSize.
							Point pt = new Point((Width - _todayButton.Width) / 2, Height - _bottomMargin);
							if (tabFlags == 2)
							{
								_todayButton.Location = pt;
							}
							else
							{
								_clearButton.Location = pt;
							}
						}
					}
				}
				finally
				{
					_recursiveCall = false;
				}
			}
		}

		internal void ButtonVisibilityChanged()
		{
			if (!_initStage)
			{
				// The Today button stays hidden whenever ShowToday is set, even if ShowTodayButton
				// is true.
				_todayButton.Visible = _calendar.ShowTodayButton && !_calendar.ShowToday;
				_clearButton.Visible = _calendar.ShowClearButton;
				ResetLayout();
			}
		}

		internal void ButtonEnabledChanged()
		{
			_todayButton.Enabled = _calendar.Enabled;
			_clearButton.Enabled = _calendar.Enabled;
		}

		private void Calendar_BackColorChanged(object sender, EventArgs e)
		{
			BackColor = _calendar.BackColor;
		}

		private void Calendar_FontChanged(object sender, EventArgs e)
		{
			Font = _calendar.Font;
		}

		private void Calendar_ClearDate(object sender, EventArgs e)
		{
			_calendar.DateIsNull = true;
			// Raises DateSelected with the null flag set and a safe today date as a placeholder,
			// then ClearButtonClick.
			_calendar.FireDateSelected(new NullableDateTimeEventArgs(_calendar.GetSafeTodayDate(), true));
			_calendar.FireClearButtonClick();
		}

		private void Calendar_TodayDate(object sender, EventArgs e)
		{
			DateTime dt = _calendar.TodayDate;
			// If today is outside MinDate..MaxDate, the click changes nothing and raises no
			// events.
			if (dt >= _calendar.MinDate && dt <= _calendar.MaxDate)
			{
				_calendar.SelectedDate = dt;
				_calendar.FireDateSelected(new NullableDateTimeEventArgs(dt, false));
				_calendar.FireTodayButtonClick();
			}
		}
	}
}
