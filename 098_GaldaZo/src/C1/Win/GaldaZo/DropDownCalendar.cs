/*
 * Hosts a month calendar in a drop-down form that edits the value of its owner C1DateEdit. The
 * calendar is created lazily by EnsureChildControls. Each time the form is shown, it copies the
 * owner's culture, calendar system and right-to-left setting, reads the owner's value converted
 * into its time zone, limits it to MinDate..MaxDate and selects it. Picking a date sets the
 * selection and closes the drop-down. OnPostChanges then sends the selection back to the owner as
 * a proposed value, or sends DBNull when the calendar holds no date.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using C1.Util.Licensing;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// A drop down that contains a calendar used to code only C1DateEdit.
	/// </summary>
	public class DropDownCalendar : DropDownForm
	{
		#region Constructor and other init functions.

		private IContainer components;
		private DateEditMonthCalendar m_monthCalendar;

		public DropDownCalendar()
			: base()
		{
		}

		private void EnsureChildControls()
		{
			// The null check makes repeat calls do nothing, so the handler is attached only once.
			if (m_monthCalendar == null)
			{
				// Create our month calendar control
				InitializeComponent();
				m_monthCalendar.DateValueSelected += new NullableDateTimeEventHandler(HandleDateChanged);
				// Our calendar is always formatted with the current culture
				m_monthCalendar.CurrentCulture = Culture;
			}
		}

		/// <summary>
		/// Access to internal calendar object.
		/// </summary>
		public DateEditMonthCalendar Calendar
		{
			get
			{
				EnsureChildControls();
				return m_monthCalendar;
			}
		}

		CultureInfo m_cultureInfo;
		Calendar m_calendar;
		/// <summary>
		/// Benutzen statt m_calendar
		/// </summary>
		internal Calendar CalendarSystem
		{
			get
			{
				// Until OnVisibleChanged assigns the owner's calendar, the default calendar of
				// Culture is used.
				if (m_calendar == null)
				{
					return Culture.Calendar;
				}
				else
					return m_calendar;
			}
			set
			{
				m_calendar = value;
			}
		}


		/// <summary>
		/// Selects and copies the date to our parent control before closing
		/// our drop down form.
		/// </summary>
		/// <param name="sender">N/A.</param>
		/// <param name="ea">N/A.</param>
		private void HandleDateChanged(object sender, NullableDateTimeEventArgs ea)
		{
			m_monthCalendar.SelectedDate = ea.Date;
			CloseDropDown(true);
		}

		#endregion

		#region C1DateEdit specific functionality and rendering

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				// Culture is assigned before EnsureChildControls because the first creation copies
				// Culture into the calendar.
				Culture = OwnerControl.CultureInfo;
				CalendarSystem = ((NumericEditHost)OwnerControl).GetCalendar();
				EnsureChildControls();

				if (OwnerControl.RightToLeft == RightToLeft.Yes)
				{
					m_monthCalendar.RightToLeft = RightToLeft.Yes;
					m_monthCalendar.RightToLeftLayout = true;
				}

				m_monthCalendar.ActiveCalendar = CalendarSystem;
				m_monthCalendar.CurrentCulture = Culture;
				m_monthCalendar.InitializeControls();

				// Layout stays suspended while the selection is set, and resumes only after the
				// size has settled.
				m_monthCalendar.SuspendLayout();
				m_monthCalendar.SuspendAllLayout();
				object nullable;
				System.DateTime ddcDateTime;
				try
				{
					C1DateEdit dateEdit = (C1DateEdit)OwnerControl;
					nullable = dateEdit.Value;
					if (nullable is DateTime)
					{
						nullable = StringHelper.ConvertToTimeZone(nullable, dateEdit.CurrentTimeZone, dateEdit.GMTOffset, dateEdit.DaylightTimeAdjustment, CalendarSystem);
					}
				}
				catch
				{
					// Any failure in reading or converting the owner's value is treated like an
					// empty value.
					nullable = DBNull.Value;
				}

				// Null, DBNull, false and an empty string all count as empty. The previous
				// selection is kept if there is one; otherwise today's date is selected.
				if (StringHelper.IsNullOrDBNull(nullable) || (nullable is bool && !(bool)nullable) || (nullable is string && string.IsNullOrEmpty((string)nullable)))
				{
					if (m_monthCalendar.SelectedDate != DateEditMonthCalendar.NullDate)
						ddcDateTime = m_monthCalendar.SelectedDate;
					else
						ddcDateTime = m_monthCalendar.TodayDate;
				}
				else
				{
					ddcDateTime = Convert.ToDateTime(nullable, OwnerControl.CultureInfo);
				}

				// Out-of-range values are clamped. With MinDate 2000-01-01 and a value of
				// 1999-12-31, MinDate is selected.
				if (m_monthCalendar.MinDate > ddcDateTime)
				{
					m_monthCalendar.SelectedDate = m_monthCalendar.MinDate;
				}
				else if (m_monthCalendar.MaxDate < ddcDateTime)
				{
					m_monthCalendar.SelectedDate = m_monthCalendar.MaxDate;
				}
				else
				{
					m_monthCalendar.SelectedDate = ddcDateTime;
				}

				m_monthCalendar.ActiveControl = null;
				m_monthCalendar.ResumeAllLayout(false);
				m_monthCalendar.ResumeLayout(true);
				// The form is resized to fit the calendar once layout has resumed.
				ClientSize = m_monthCalendar.Size;
			}
		}

		protected override void OnOpen(EventArgs e)
		{
			base.OnOpen(e);
		}

		internal CultureInfo Culture
		{
			get
			{
				if (m_cultureInfo == null)
				{
					return CultureInfo.CurrentCulture;
				}
				else
					return m_cultureInfo;
			}
			set
			{
				m_cultureInfo = value;
			}
		}

		protected override void OnPostChanges(EventArgs e)
		{
			EnsureChildControls();
			base.OnPostChanges(e);

			// A cleared calendar is sent as DBNull, without any time-zone conversion.
			if (m_monthCalendar.DateIsNull)
			{
				// Empty date
				OwnerControl.SetProposedValue(DBNull.Value);
				return;
			}

			// Get date selected from month calendar, this holds ONLY date fields, the time fields
			// are removed!
			C1DateEdit dd = ((C1DateEdit)OwnerControl);

			DateTime selectedDateTime = m_monthCalendar.SelectedDate;

			// The calendar holds only a date, so the old time of day is added back when asked. An
			// old value of 2020-03-05 14:30 with 2020-03-10 picked gives 2020-03-10 14:30.
			if (dd.RetainTimeOnDateChange && dd.NormeRelValueIsValid() && dd.Value is DateTime)
			{
				TimeSpan ts = ((DateTime)dd.Value).TimeOfDay;
				selectedDateTime = new DateTime(selectedDateTime.Year, selectedDateTime.Month, selectedDateTime.Day) + ts;
			}

			object value = StringHelper.ConvertFromTimeZone(selectedDateTime, dd.CurrentTimeZone, dd.GMTOffset, dd.DaylightTimeAdjustment, CalendarSystem);
			OwnerControl.SetProposedValue(value);
			// The owner first takes its current text as its value, then resets that text and
			// regains focus.
			if (OwnerControl.MaskInfo.ReduceDateRangeOnCalendarSelect)
			{
				OwnerControl.UpdateValueWithCurrentText();
				OwnerControl.ResetText();
				OwnerControl.Focus();
			}
		}

		#endregion

		#region Dispose and disposing

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Creates the calendar at its designer size and makes it the form's focus control.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_monthCalendar = new C1.Win.GaldaZo.DateEditMonthCalendar();
			this.SuspendLayout();
			// 
			// m_monthCalendar
			// 
			this.m_monthCalendar.ClearText = "&Clear";
			this.m_monthCalendar.Location = new System.Drawing.Point(0, 0);
			this.m_monthCalendar.Name = "m_monthCalendar";
			this.m_monthCalendar.Size = new System.Drawing.Size(151, 155);
			this.m_monthCalendar.TabIndex = 0;
			this.m_monthCalendar.TodayText = "&Today";
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(160, 164);
			this.Controls.Add(this.m_monthCalendar);
			base.FocusControl = this.m_monthCalendar;
			this.Name = "DropDownCalendar";
			this.ResumeLayout(false);
		}
	}
}
