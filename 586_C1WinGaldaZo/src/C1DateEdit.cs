/*
 * Carries a nullable date in event data and builds the popup panel shown under a date editor: a
 * month calendar with optional Today and Clear buttons. SyncFromEditor copies the editor's value
 * into the calendar, clamped to its range. ArrangeLayout sizes the panel around the calendar and
 * places the buttons. The button handlers write back to the calendar and raise its selection
 * events. The _initializing and _updating flags keep layout from running during construction or
 * from re-entering itself.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides data for the <b>DateButtonClick</b> event.
	/// </summary>
	public class NullableDateTimeEventArgs : EventArgs
	{
		/// <summary>
		/// The date holds a real value even when the event means "no date". The Clear button passes
		/// today's clamped date, so listeners must check DateIsNull first.
		/// </summary>
		private DateTime _date;
		private bool _dateIsNull;

		internal NullableDateTimeEventArgs(DateTime date, bool dateIsNull)
		{
			_date = date;
			_dateIsNull = dateIsNull;
		}

		/// <summary>
		/// Gets the date and time of the event.
		/// </summary>
		public DateTime Date
		{
			get { return _date; }
		}

		/// <summary>
		/// Indicates whether the <see cref="C1.Win.GaldaZo.NullableDateTimeEventArgs.Date"/> property value is null or not.
		/// </summary>
		public bool DateIsNull
		{ 
			get { return _dateIsNull; }
		}
	}

	#region CalendarDropDown
	/// <summary>
	/// A control that is placed into the popup DateEdit window.
	/// </summary>
	internal partial class CalendarDropDown : Control
	{
		DateEditMonthCalendar _mcal;
		Button _cmdClear;
		Button _cmdToday;
		Size _buttonSize;
		Size _buttonClearSize;
		int _buttonBarHeight;
		/// <summary>
		/// _initializing is true only inside the constructor, so UpdateButtonVisibility and
		/// ArrangeLayout do nothing until every child control exists. _updating keeps ArrangeLayout
		/// from re-entering itself while it resizes the panel.
		/// </summary>
		bool _initializing, _updating = false;

		public CalendarDropDown()
		{
			_initializing = true;

			// create controls
			InitializeComponent();
			_mcal = new DateEditMonthCalendar(this);
			_cmdClear = new Button();
			_cmdClear.BackColor = SystemColors.Control;
			_cmdClear.Click += new EventHandler(cmdClear_Click);
			_cmdClear.TabStop = false;
			_cmdClear.FlatStyle = FlatStyle.System;
			_mcal.ShowClearButton = true;
			_cmdToday = new Button();
			_cmdToday.BackColor = SystemColors.Control;
			_cmdToday.Click += new EventHandler(cmdToday_Click);
			_cmdToday.TabStop = false;
			_cmdToday.FlatStyle = FlatStyle.System;
			_mcal.ShowTodayButton = true;

			// set texts
			ApplyButtonTexts();

			this.Controls.AddRange(new Control[] { _cmdClear, _cmdToday, _mcal });

			// apply colors and fonts
			_mcal.BackColorChanged += new EventHandler(mcal_BackColorChanged);
			_mcal.FontChanged += new EventHandler(mcal_FontChanged);
			_initializing = false;
		}
		
		public DateEditMonthCalendar MonthCalendar
		{
			get { return _mcal; }
		}

		internal void SyncFromEditor(C1DateEdit dateEdit)
		{
			this.Cursor = _mcal.Cursor;
			_cmdToday.Cursor = _cmdClear.Cursor = dateEdit.ButtonCursor;

			object val;
			// Reading the editor's value may throw. Any exception is treated like an empty value,
			// so the calendar falls back to today's date.
			try
			{
				val = dateEdit.Value;
			}
			catch (Exception)
			{
				val = DBNull.Value;
			}
			DateTime curDate;
			if (InternalUtils.IsNullOrDBNull(val))
				curDate = _mcal.TodayDate;
			else
				curDate = Convert.ToDateTime(val, dateEdit.CultureInfo);

			// Clamps the date into the calendar's range. If the editor holds a date later than
			// MaxDate, the calendar shows MaxDate instead.
			if (_mcal.MinDate > curDate)
				_mcal.Date = _mcal.MinDate;
			else if (_mcal.MaxDate < curDate)
				_mcal.Date = _mcal.MaxDate;
			else
				_mcal.Date = curDate;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// apply colors and fonts
			this.BackColor = _mcal.BackColor;
			this.Font = _mcal.Font;
		}

		internal void ApplyButtonTexts()
		{
			if (_mcal != null)
			{
				UIStrings strings = _mcal.UIStrings;
				_cmdToday.Text = strings.GetValueAt(0);
				_cmdClear.Text = strings.GetValueAt(1);
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Draws a one-pixel border in the window color just inside the client area.
			using (Pen p = new Pen(SystemColors.Window))
				e.Graphics.DrawRectangle(p, 0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
		}
		internal void ArrangeLayout()
		{
			if (_updating || _initializing)
				return;

			_updating = true;
			try
			{
				_mcal.Location = new Point(0, 0);
				_mcal.drawBottomLine = false;
				// buttons is a code: 1 when the calendar shows today in its own footer, 2 when
				// only a Today button is wanted, plus 4 for the Clear button. The possible values
				// are 0, 1, 2, 4, 5 and 6.
				int buttons = _mcal.ShowToday ? 1 : (_mcal.ShowTodayButton ? 2 : 0);
				buttons += _mcal.ShowClearButton ? 4 : 0;
				// Codes 0 and 1 need no button bar. With code 0 the panel is 12 pixels shorter
				// than the calendar, and the calendar draws its own bottom line.
				if (buttons < 2) // no buttons: adjust size to month calendar
				{
					if (buttons == 0)
					{
						this.ClientSize = new Size(_mcal.Width, _mcal.Height - 12);
						_mcal.drawBottomLine = true;
					}
					else
						this.ClientSize = _mcal.Size;
					_mcal.drawBottomStrip = false;
					return;
				}
				// Code 5 shows today in the calendar footer plus Clear. The panel grows by one
				// button height plus 2 pixels, and Clear is centered at the bottom.
				if (buttons == 5) // today docked
				{
					this.ClientSize = new Size(_mcal.Width, _mcal.Height + _buttonSize.Height + 2);
					_cmdClear.Size = _buttonSize;
					_cmdClear.Location = new Point((this.Width - _buttonSize.Width) / 2, this.Height - _buttonSize.Height - 2);
					_cmdClear.FlatStyle = FlatStyle.Popup;
					_mcal.drawBottomStrip = false;
					return;

				}

				_mcal.drawBottomStrip = true;
				this.ClientSize = new Size(_mcal.Width, _mcal.Height + 10);
				_cmdToday.Size = _buttonSize;
				_cmdClear.Size = _buttonSize;
				_cmdClear.FlatStyle = FlatStyle.System;
				if (buttons == 6) // today and clear
				{
					// Code 6 splits the leftover width into three equal gaps. For example, width
					// 200 with two 60-pixel buttons gives gaps of 26, since 80/3 is rounded down.
					int space = (this.Width - (_cmdToday.Width * 2)) / 3;
					_cmdToday.Location = new Point(space, this.Height - _buttonBarHeight);
					_cmdClear.Location = new Point(_cmdToday.Right + space, this.Height - _buttonBarHeight);
				}
				else
				{
					Point pt = new Point((this.Width - _cmdToday.Width) / 2, this.Height - _buttonBarHeight);
					// Codes 2 and 4 center a single button: Today for 2, Clear for 4.
					if (buttons == 2)
						_cmdToday.Location = pt;
					else
						_cmdClear.Location = pt;
				}
			}
			finally
			{
				// Reset in finally, so an early return or an exception cannot leave layout
				// permanently blocked.
				_updating = false;
			}
		}
		internal void UpdateButtonVisibility()
		{
			if (_initializing)
				return;

			// The Today button is hidden when the calendar shows today itself, which matches code
			// 1 in ArrangeLayout.
			_cmdToday.Visible = _mcal.ShowTodayButton && !_mcal.ShowToday;
			_cmdClear.Visible = _mcal.ShowClearButton;
			ArrangeLayout(); // visibility changed
		}
		internal void UpdateEnabledState()
		{
			_cmdToday.Enabled = _cmdClear.Enabled = _mcal.Enabled;
		}

		#region events
		private void mcal_BackColorChanged(object sender, EventArgs e)
		{
			this.BackColor = _mcal.BackColor;
		}
		private void mcal_FontChanged(object sender, EventArgs e)
		{
			this.Font = _mcal.Font;
		}
		private void cmdClear_Click(object sender, EventArgs e)
		{
			// Marks the calendar date null, then reports today's date clamped to the range with
			// DateIsNull true, and finally raises the clear event.
			_mcal.DateIsNull = true;
			_mcal.InvokeDateSelected(new NullableDateTimeEventArgs(_mcal.GetTodayClamped(), true));
			_mcal.InvokeClearButtonClick();
		}
		private void cmdToday_Click(object sender, EventArgs e)
		{
			DateTime today = _mcal.TodayDate;
			// The click does nothing when today's date falls outside MinDate..MaxDate, so no
			// out-of-range date is ever selected.
			if (today >= _mcal.MinDate && today <= _mcal.MaxDate)
			{
				_mcal.Date = today;
				_mcal.InvokeDateSelected(new NullableDateTimeEventArgs(today, false));
				_mcal.InvokeTodayButtonClick();
			}
		}
		#endregion
	}
	#endregion
}
