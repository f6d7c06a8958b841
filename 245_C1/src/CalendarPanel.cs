/*
 * Hosts a DateEditMonthCalendar with Clear and Today buttons below it, sizes itself around the
 * calendar, and turns button clicks into calendar events. LoadFromEdit copies a C1DateEdit's value
 * into the calendar, clamped to the calendar's date range. LayoutControls picks one of several
 * layouts from the calendar's ShowToday, ShowTodayButton and ShowClearButton settings. The panel
 * copies the calendar's back color and font when its handle is created and whenever they change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;

internal class CalendarPanel : System.Windows.Forms.Control
{
	private bool _inLayoutControls;
	private C1.Win.GaldaZo.DateEditMonthCalendar _calendar;
	private System.Windows.Forms.Button _clearButton;
	private System.Windows.Forms.Button _todayButton;
	private System.Drawing.Size _buttonSize;
	private System.Drawing.Size _smallFormSize;
	private int _middleTop;
	/// <summary>
	/// While true, UpdateButtonVisibility and LayoutControls return at once; the constructor clears
	/// it only after all children are created and added.
	/// </summary>
	private bool _suppressRecalc = true;
	public CalendarPanel()
	{
		_suppressRecalc = true;
		UseCompactSizes();
		_calendar = new C1.Win.GaldaZo.DateEditMonthCalendar(this);

		_clearButton = new Button();
		_clearButton.BackColor = System.Drawing.SystemColors.Control;
		_clearButton.Click += new EventHandler(ClearClicked);
		_clearButton.TabStop = false;
		_clearButton.FlatStyle = FlatStyle.System;
		_calendar.ShowClearButton = true;

		_todayButton = new Button();
		_todayButton.BackColor = System.Drawing.SystemColors.Control;
		_todayButton.Click += new EventHandler(TodayClicked);
		_todayButton.TabStop = false;
		_todayButton.FlatStyle = FlatStyle.System;
		_calendar.ShowTodayButton = true;
		EnsureCalendarCreated();

		Controls.AddRange(new System.Windows.Forms.Control[] { _clearButton, _todayButton, _calendar });
		_calendar.BackColorChanged += new EventHandler(OnCalendarBackColorChanged);
		_calendar.FontChanged += new EventHandler(OnCalendarFontChanged);
		_suppressRecalc = false;
	}

	public DateEditMonthCalendar Calendar
	{
		get
		{
			return _calendar;
		}
	}

	internal void LoadFromEdit(C1.Win.GaldaZo.C1DateEdit de)
	{
		Cursor = _calendar.Cursor;
		_todayButton.Cursor = _clearButton.Cursor = de.ButtonCursor;
		object o;
		// Any exception from reading Value is treated as a null value, so the calendar falls back
		// to TodayDate.
		try
		{
			o = de.Value;
		}
		catch (Exception)
		{
			o = DBNull.Value;
		}
		DateTime date;
		if (TextHelper.IsNullOrDBNull(o))
		{
			date = _calendar.TodayDate;
		}
		else
		{
			date = Convert.ToDateTime(o, de.CultureInfo);
		}
		// Clamps into range: with MinDate 1 Jan 2000 and a value in 1990, MinDate is selected
		// instead.
		if (_calendar.MinDate > date)
		{
			_calendar.SelectedDate = _calendar.MinDate;
		}
		else if (_calendar.MaxDate < date)
		{
			_calendar.SelectedDate = _calendar.MaxDate;
		}
		else
		{
			_calendar.SelectedDate = date;
		}
	}

	internal void UseCompactSizes()
	{
		// Called from the constructor; a later call to either size method only changes these
		// fields, and they take effect at the next LayoutControls.
		_buttonSize = new Size(60, 21);
		_smallFormSize = new Size(50, 18);
		_middleTop = 26;
	}

	internal void UseLargeSizes()
	{
		_buttonSize = new Size(75, 25);
		_smallFormSize = new Size(62, 21);
		_middleTop = 30;
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		using (Pen pen = new Pen(SystemColors.Window, 1))
		{
			e.Graphics.DrawRectangle(pen, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
		}
	}

	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);
		BackColor = _calendar.BackColor;
		Font = _calendar.Font;
	}

	internal void EnsureCalendarCreated()
	{
		_ = _calendar;
	}

	internal void UpdateButtonVisibility()
	{
		if (_suppressRecalc)
		{
			return;
		}
		// The Today button is hidden when the calendar shows today itself (ShowToday), since
		// layout then reserves no button row for it.
		_todayButton.Visible = _calendar.ShowTodayButton && !_calendar.ShowToday;
		_clearButton.Visible = _calendar.ShowClearButton;
		LayoutControls();
	}

	internal void UpdateButtonsEnabled()
	{
		_todayButton.Enabled = _calendar.Enabled;
		_clearButton.Enabled = _calendar.Enabled;
	}

	internal void LayoutControls()
	{
		// Re-entrancy guard: a nested call made while a layout is running returns without doing
		// anything.
		if (_inLayoutControls || _suppressRecalc)
		{
			return;
		}

		_inLayoutControls = true;
		try
		{
			_calendar.Location = new Point(0, 0);
			// Bit 1 means ShowToday, bit 2 means only a Today button, bit 4 means a Clear button;
			// bits 1 and 2 never occur together, so flags is 0, 1, 2, 4, 5 or 6.
			int flags = _calendar.ShowToday ? 1 : (_calendar.ShowTodayButton ? 2 : 0);
			if (_calendar.ShowClearButton)
			{
				flags |= 4;
			}

			// 0 or 1 means no buttons; with neither today display the panel is 12 pixels shorter
			// than the calendar.
			if (flags < 2)
			{
				if (flags == 0)
				{
					ClientSize = new Size(_calendar.Width, _calendar.Height - 12);
				}
				else
				{
					ClientSize = _calendar.Size;
				}
				return;
			}

			// Today shown in the calendar plus Clear: one Popup-style button centered 2 pixels
			// above the bottom.
			if (flags == 5)
			{
				ClientSize = new Size(_calendar.Width, _calendar.Height + _buttonSize.Height + 2);
				_clearButton.Size = _buttonSize;
				_clearButton.Location = new Point((Width - _buttonSize.Width) / 2, Height - _buttonSize.Height -2);
				_clearButton.FlatStyle = FlatStyle.Popup;
				return;
			}

			ClientSize = new Size(_calendar.Width, _calendar.Height + _buttonSize.Height);

			_todayButton.Size = _buttonSize;
			_clearButton.Size = _buttonSize;
			_clearButton.FlatStyle = FlatStyle.System;

			// Both buttons share the spare width in three equal gaps: Width 200 and buttons 60
			// give x = 26, so Today sits at 26 and Clear at 112.
			if (flags == 6)
			{
				int x = (Width - _todayButton.Width * 2) / 3;
				_todayButton.Location = new Point(x, Height - _middleTop);
				_clearButton.Location = new Point(_todayButton.Right + x, Height - _middleTop);
				return;
			}

			// Flags 2 (Today only) or 4 (Clear only) both use this centered spot.
			Point location = new Point((Width - _todayButton.Width) / 2, Height - _middleTop);

			if (flags == 2)
			{
				_todayButton.Location = location;
			}
			else
			{
				_clearButton.Location = location;
			}
		}
		finally
		{
			_inLayoutControls = false;
		}
	}

	void OnCalendarBackColorChanged(object sender, EventArgs e)
	{
		BackColor = _calendar.BackColor;
	}

	void OnCalendarFontChanged(object sender, EventArgs e)
	{
		Font = _calendar.Font;
	}

	private void ClearClicked(object sender, System.EventArgs e)
	{
		// Clear marks the date null and reports it with today clamped to the range and the null
		// flag set.
		_calendar.DateIsNull = true;
		_calendar.RaiseDateValueSelected(new NullableDateTimeEventArgs(_calendar.GetClampedToday(), true));
		_calendar.RaiseClearButtonClick();
	}

	private void TodayClicked(object sender, EventArgs e)
	{
		DateTime dt = _calendar.TodayDate;
		// If today is outside MinDate..MaxDate, the click does nothing.
		if ((_calendar.MinDate <= dt) && (_calendar.MaxDate >= dt))
		{
			_calendar.SelectedDate = dt;
			_calendar.RaiseDateValueSelected(new NullableDateTimeEventArgs(dt, false));
			_calendar.RaiseTodayButtonClick();
		}
	}
}
