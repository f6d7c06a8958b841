/*
 * Runs a drop-down calendar for a C1DateEdit owner. On opening, OnOpen copies the owner's calendar
 * settings into the private C1MonthCalendar, selects the owner's current value clamped to the
 * calendar range, and sizes the form to fit. Picking a date in the calendar closes the drop-down
 * with true. OnPostChanges then sends the selected date, or DBNull when the calendar holds no
 * date, to the owner as its proposed value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	public class Office2007DropDownCalendar : DropDownForm
	{
		private System.ComponentModel.IContainer components;
		public Office2007DropDownCalendar()
		{
			InitializeComponent();
			// Subscribing here means a single date click both selects that date and closes the
			// form.
			this.m_monthCalendar.DateSelected += new DateRangeEventHandler(m_monthCalendar_DateSelected);
		}

		#region Code to copy all appearance settings from Calendar

		/// <summary>
		/// Copies range, bolding, layout and button settings, plus the two button texts; colors and
		/// fonts keep the values set in InitializeComponent.
		/// </summary>
		private void CopyImpl(DateEditMonthCalendar calSource)
		{
			// C1MonthCalendar
			m_monthCalendar.AccessibleDescription = calSource.AccessibleDescription;
			m_monthCalendar.AccessibleName = calSource.AccessibleName;
			m_monthCalendar.AccessibleRole = calSource.AccessibleRole;
			m_monthCalendar.AnnuallyBoldedDates = calSource.AnnuallyBoldedDates;
			m_monthCalendar.BoldedDates = calSource.BoldedDates;
			m_monthCalendar.CalendarDimensions = calSource.CalendarDimensions;
			m_monthCalendar.ContextMenuStrip = calSource.ContextMenuStrip;
			m_monthCalendar.Cursor = calSource.Cursor;
			m_monthCalendar.Enabled = calSource.Enabled;
			m_monthCalendar.FirstDayOfWeek = calSource.FirstDayOfWeek;
			m_monthCalendar.MaxDate = calSource.MaxDate;
			m_monthCalendar.MaximumSize = calSource.MaximumSize;
			m_monthCalendar.MinDate = calSource.MinDate;
			m_monthCalendar.MinimumSize = calSource.MinimumSize;
			m_monthCalendar.MonthlyBoldedDates = calSource.MonthlyBoldedDates;
			// Right-to-left applies only when both source flags are set, so RightToLeft.Yes with
			// RightToLeftLayout false gives No.
			m_monthCalendar.RightToLeft = calSource.RightToLeft == System.Windows.Forms.RightToLeft.Yes && calSource.RightToLeftLayout == true ? RightToLeft.Yes : RightToLeft.No;
			m_monthCalendar.ShowClearButton = calSource.ShowClearButton;
			m_monthCalendar.ShowTodayButton = calSource.ShowTodayButton;
			m_monthCalendar.TodayDate = calSource.TodayDate;
			m_monthCalendar.UseWaitCursor = calSource.UseWaitCursor;
			// Index 0 of UIStrings supplies the Today button text and index 1 the Clear button
			// text.
			m_monthCalendar.TodayText = calSource.UIStrings.GetValueAt(0);
			m_monthCalendar.ClearText = calSource.UIStrings.GetValueAt(1);
		} 

		#endregion

		#region Calendar events
        
		private void m_monthCalendar_DateSelected(object sender, DateRangeEventArgs e)
		{
			// Only e.Start is kept, so any range end is ignored.
			m_monthCalendar.SelectedDate = e.Start;
			base.CloseDropDown(true);
		} 

		#endregion

		#region DropDownForm event overrides

		protected override void OnOpen(EventArgs e)
		{
			base.OnOpen(e);

			m_monthCalendar.SuspendLayout();
			m_monthCalendar.SuspendAllLayout();

			// The owner must be a C1DateEdit, or this cast throws InvalidCastException.
			CopyImpl(((C1DateEdit)this.OwnerControl).Calendar);

			// Set selected date and keep date in calendar
			object propValue;
			try
			{
				// A Value getter that throws is treated as DBNull, which then falls back to
				// TodayDate.
				propValue = OwnerControl.Value;
			}
			catch
			{
				propValue = DBNull.Value;
			}

			DateTime propDate;
			if (TypeProvider.IsEmptyValue(propValue))
			{
				propDate = m_monthCalendar.TodayDate;
			}
			else
			{
				propDate = Convert.ToDateTime(propValue, OwnerControl.CultureInfo);
			}

			// #102704 - view date must remain in MinMax range
			if (m_monthCalendar.MinDate > propDate)
			{ m_monthCalendar.SelectedDate = m_monthCalendar.MinDate; }
			else
			{
				// Clamps the date into the range, so a value earlier than MinDate selects MinDate
				// and a value later than MaxDate selects MaxDate.
				if (m_monthCalendar.MaxDate < propDate)
				{ m_monthCalendar.SelectedDate = m_monthCalendar.MaxDate; }
				else
				{ m_monthCalendar.SelectedDate = propDate; }
			}

			// Sizing runs after CopyImpl because CalendarDimensions and the size limits copied
			// there can change the calendar's size.
			ClientSize = m_monthCalendar.Size;
			m_monthCalendar.ActiveControl = null;

			// Resumes in the reverse order of the suspend calls.
			m_monthCalendar.ResumeAllLayout(false);
			m_monthCalendar.ResumeLayout(true);
		} 

		protected override void OnPostChanges(EventArgs e)
		{
			base.OnPostChanges(e);

			// A null date proposes DBNull and skips the error handling below.
			if (m_monthCalendar.DateIsNull == true)
			{
				OwnerControl.SetProposedValue(DBNull.Value);
				return;
			}

			OwnerControl.SetProposedValue(m_monthCalendar.SelectedDate);

			if (OwnerControl.MaskInfo.TextErroneous == true)
			{
				// The next lines will reset stored text to previous value which 
				// wasn't changed while leaving out of focus and an error was raised,
				// and the code will return focus to that control.
				OwnerControl.UpdateValueWithCurrentText();
				OwnerControl.ResetText();
				OwnerControl.Focus();
			}
		} 

		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.m_monthCalendar = new C1MonthCalendar();
			this.SuspendLayout();
			// 
			// m_monthCalendar
			// 
			this.m_monthCalendar.ArrowColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(157)))), ((int)(((byte)(217)))));
			this.m_monthCalendar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
			this.m_monthCalendar.CalendarDimensions = new System.Drawing.Size(0, 0);
			this.m_monthCalendar.ClearText = "";
			this.m_monthCalendar.DayNamesFont = new System.Drawing.Font("Tahoma", 8F);
			this.m_monthCalendar.FirstDayOfWeek = System.Windows.Forms.Day.Default;
			this.m_monthCalendar.Font = new System.Drawing.Font("Tahoma", 8F);
			this.m_monthCalendar.ForeColor = System.Drawing.Color.Black;
			this.m_monthCalendar.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(198)))), ((int)(((byte)(255)))));
			this.m_monthCalendar.Location = new System.Drawing.Point(0, 0);
			this.m_monthCalendar.Margin = new System.Windows.Forms.Padding(0);
			this.m_monthCalendar.MaxDate = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this.m_monthCalendar.MinDate = new System.DateTime(0L);
			this.m_monthCalendar.Name = "m_monthCalendar";
			this.m_monthCalendar.SelectedDate = new System.DateTime(2007, 3, 26, 0, 0, 0, 0);
			this.m_monthCalendar.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(200)))), ((int)(((byte)(79)))));
			this.m_monthCalendar.SelectionForeColor = System.Drawing.Color.Black;
			this.m_monthCalendar.ShowClearButton = true;
			this.m_monthCalendar.ShowTodayButton = true;
			this.m_monthCalendar.Size = new System.Drawing.Size(151, 155);
			this.m_monthCalendar.TabIndex = 0;
			this.m_monthCalendar.TitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.m_monthCalendar.TodayBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(85)))), ((int)(((byte)(3)))));
			this.m_monthCalendar.TodayDate = new System.DateTime(2007, 3, 30, 0, 0, 0, 0);
			this.m_monthCalendar.TodayText = "";
			this.m_monthCalendar.TrailingForeColor = System.Drawing.SystemColors.GrayText;
			// 
			// Office2007DropDownCalendar
			// 
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(160, 164);
			this.Controls.Add(this.m_monthCalendar);
			this.FocusControl = this.m_monthCalendar;
			this.Name = "Office2007DropDownCalendar";
			this.ResumeLayout(false);

		}
		#endregion

		#region Calendar definition

		private C1MonthCalendar m_monthCalendar;

		#endregion

	}
}
