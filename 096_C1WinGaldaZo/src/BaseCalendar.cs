/*
 * Hosts a DateEditMonthCalendar with separate Today and Clear buttons and sizes itself around
 * whichever of them are shown. Initialize loads the owner's value into the calendar, and
 * ResetLayout resizes the control and places the buttons. The inInit and resetting flags stop
 * layout work during construction and while a layout is already running. Button clicks set the
 * calendar's date or null state and then raise its events, and the control's back color and font
 * follow the calendar's.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	internal class BaseCalendar : Control
	{
		private bool resetting;
		private DateEditMonthCalendar calendar;
		private Button clearButton;
		private Button todayButton;
		private Size todaySize;
		private Size clearSize;
		private int bottomMargin;
		/// <summary>
		/// Stays true for the whole constructor, so ResetLayout and ButtonVisibilityChanged return
		/// early until every child control exists.
		/// </summary>
		private bool inInit;

		public BaseCalendar()
		{
			inInit = true;
            AdjustFor96DPI();

			calendar = new DateEditMonthCalendar(this);
			clearButton = new Button();
			clearButton.BackColor = SystemColors.Control;
			clearButton.Click += new EventHandler(ClearButton_Clicked);
			clearButton.TabStop = false;
			clearButton.FlatStyle = FlatStyle.System;
			calendar.ShowClearButton = true;
			todayButton = new Button();
			todayButton.BackColor = SystemColors.Control;
			todayButton.Click += new EventHandler(TodayButton_Clicked);
			todayButton.TabStop = false;
			todayButton.FlatStyle = FlatStyle.System;
			calendar.ShowTodayButton = true;
			UpdateCaptions();
			Controls.AddRange(new Control[] { clearButton, todayButton, calendar });

			calendar.BackColorChanged += new EventHandler(Calendar_BackColorChanged);
			calendar.FontChanged += new EventHandler(Calendar_FontChanged);
			inInit = false;
		}

		public DateEditMonthCalendar Calendar
		{
			get
			{
				return calendar;
			}
		}

		/// <summary>
		/// Shows the owner's current value, or today's date if there is none, clamped into the
		/// calendar's MinDate to MaxDate range.
		/// </summary>
		internal void Initialize(C1DateEdit owner)
		{
			Cursor = calendar.Cursor;

			todayButton.Cursor = clearButton.Cursor = owner.ButtonCursor;

			object val;

			// A failing read of owner.Value is treated the same as a null value, so the calendar
			// falls back to TodayDate.
			try
			{
				val = owner.Value;
			}
			catch (Exception)
			{
				val = DBNull.Value;
			}

			DateTime theDate;

			if (Util.IsObjectDbNull(val))
			{
				theDate = calendar.TodayDate;
			}
			else
			{
				theDate = Convert.ToDateTime(val, owner.CultureInfo);
			}

			// Clamping means, for example, that a value earlier than MinDate opens the calendar on
			// MinDate rather than being rejected.
			if (calendar.MinDate > theDate)
			{
				calendar.SelectedDate = calendar.MinDate;
			}
			else if (calendar.MaxDate < theDate)
			{
				calendar.SelectedDate = calendar.MaxDate;
			}
			else
			{
				calendar.SelectedDate = theDate;
			}
		}

        internal void AdjustFor96DPI()
        {
            // These defaults for 96 DPI are set in the constructor, and AdjustFor120DPI replaces
            // them with larger values. ResetLayout reads todaySize and bottomMargin when it places
            // buttons.
            todaySize = new Size(60, 21);
            clearSize = new Size(50, 18);
			bottomMargin = 26;
        }

        internal void AdjustFor120DPI()
        {
            todaySize = new Size(75, 25);
            clearSize = new Size(62, 21);
			bottomMargin = 30;
        }

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Gives the control the calendar's color and font once its handle exists. The two
			// event handlers keep them in step after that.
			BackColor = calendar.BackColor;
			Font = calendar.Font;
		}
        
		internal void UpdateCaptions()
		{
			DateEditMonthCalendar c = calendar;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Pen pen = new Pen(SystemColors.Window, 1))
			{
				// The width and height are reduced by one because DrawRectangle's outline covers
				// the far edge pixel, so the border stays inside the client area.
				e.Graphics.DrawRectangle(pen, 0, 0, ClientRectangle.Width-1, ClientRectangle.Height-1);
			}
		}

		internal void ResetLayout()
		{
			// Returns early if a layout is already running or construction is not finished. The
			// finally block clears the flag even when layout throws.
			if (resetting || inInit)
			{
				return;
			}

			resetting = true;
			try
			{
				calendar.Location = new Point(0, 0);
				// Adds 1 for ShowToday, or else 2 for ShowTodayButton, then adds 4 for the Clear
				// button. The possible values are 0, 1, 2, 4, 5 and 6.
				int bits = (calendar.ShowToday) ? 1 : ((calendar.ShowTodayButton) ? 2 : 0);
				
				if (calendar.ShowClearButton)
				{
					bits |= 4;
				}
				
				if (bits < 2)
				{
					if (bits == 0)
					{
						// We just have the calendar.  It needs less space than the
						// default size, so shrink it by the normal area that would
						// be allotted for buttons.
						ClientSize = new Size(calendar.Width, calendar.Height-12);
					}
					else
					{
						ClientSize = calendar.Size;
					}
				}
				else if (bits == 5)
				{
					// Both the Today and Clear buttons are displayed but
					// Today has been moved to the Calendar
					ClientSize = new Size(calendar.Width, calendar.Height+todaySize.Height+2);
					clearButton.Size = todaySize;
					clearButton.Location = new Point((Width-todaySize.Width)/2, Height-todaySize.Height-2);
					clearButton.FlatStyle = FlatStyle.Popup;
				}
				else
				{
					// ClientSize is set before any button is placed, because the positions below
					// are measured from the new Width and Height.
					ClientSize = new Size(calendar.Width, calendar.Height+todaySize.Height);
					todayButton.Size = todaySize;
					clearButton.Size = todaySize;
					clearButton.FlatStyle = FlatStyle.System;
					// Worked example at 96 DPI with Width 240: x = (240-120)/3 = 40, so Today
					// starts at 40 and Clear at 100+40 = 140, both 26 pixels above the bottom
					// edge. The bits value 4 goes to the else branch and puts Clear alone in the
					// center.
					if (bits == 6)
					{
						// Enough space for both buttons.  Let's put one on either side.
						int x = (Width-todayButton.Width*2)/3;
						todayButton.Location = new Point(x, Height-bottomMargin);
						clearButton.Location = new Point(todayButton.Right+x, Height-bottomMargin);
					}
					else
					{
						// Only one button.  Place the button under the center of the
						// Calendar.
						Point pt = new Point((Width-todayButton.Width)/2, Height-bottomMargin);
						if (bits == 2)
						{
							// Only the Today button is displayed.
							todayButton.Location = pt;
						}
						else
						{
							// Only the Clear button is displayed.
							clearButton.Location = pt;
						}
					}
				}
			}
			finally
			{
				resetting = false;
			}
		}

		internal void ButtonVisibilityChanged()
		{
			if (!inInit)
			{
				// The separate Today button is hidden whenever the calendar shows today itself.
				todayButton.Visible = calendar.ShowTodayButton && !calendar.ShowToday;
				clearButton.Visible = calendar.ShowClearButton;
				ResetLayout();
			}
		}

		internal void ButtonEnabledChanged()
		{
			todayButton.Enabled = calendar.Enabled;
			clearButton.Enabled = calendar.Enabled;
		}

		private void Calendar_BackColorChanged(object sender, EventArgs e)
		{
			BackColor = calendar.BackColor;
		}

		private void Calendar_FontChanged(object sender, EventArgs e)
		{
			Font = calendar.Font;
		}

		private void ClearButton_Clicked(object sender, EventArgs e)
		{
			calendar.DateIsNull = true;
			// The event carries a safe "today" date together with a null flag of true, so handlers
			// see a cleared date. ClearButtonClick is raised after DateSelected.
			calendar.FireDateSelected(new NullableDateTimeEventArgs(calendar.GetSafeTodayDate(), true));
			calendar.FireClearButtonClick();
		}

		private void TodayButton_Clicked(object sender, EventArgs e)
		{
			DateTime dt = calendar.TodayDate;
			// When today lies outside MinDate..MaxDate, the click does nothing and raises no
			// events.
			if (dt >= calendar.MinDate && dt <= calendar.MaxDate)
			{
				calendar.SelectedDate = dt;
				calendar.FireDateSelected(new NullableDateTimeEventArgs(dt, false));
				calendar.FireTodayButtonClick();
			}
		}
	}
}
