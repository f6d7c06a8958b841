/*
 * Provides a drop-down form that shows a month calendar for a C1DateEdit owner and moves a date
 * between the two. The calendar control is created on first need by EnsureMonthCalendar, which the
 * Calendar property, OnVisibleChanged and OnPostChanges all call. Each time the form becomes
 * visible it copies the owner's culture and calendar system, converts the owner's value to local
 * time, clamps it into the calendar's range and selects it. OnPostChanges converts the selection
 * back to universal time with the same calendar and proposes it to the owner. A second static
 * class forwards obsolete Japanese era calls to C1.Globalization.JapaneseEraHelper.
 */
using System;
using System.Drawing;
using System.Windows;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.Localization;

namespace C1.Win.GaldaZo
{
	/// <include file='doc/DropDownCalendar.xml' path='docs/DropDownCalendar/Class/*' />
	public class DropDownCalendar : DropDownForm
	{
		/// <summary>
		/// Backing field for ReopenPending; null means the current thread culture is used.
		/// </summary>
		private System.Globalization.CultureInfo m_cultureInfo;
		/// <summary>
		/// Backing field for LastVisibleTime; null means the calendar of ReopenPending is used.
		/// </summary>
		private System.Globalization.Calendar m_calendar;
		private System.ComponentModel.IContainer m_components;
		/// <summary>
		/// Stays null until EnsureMonthCalendar runs InitializeComponent.
		/// </summary>
		private DateEditMonthCalendar m_monthCalendar;

		/// <include file='doc/DropDownCalendar.xml' path='docs/DropDownCalendar.constructor/*' />
		public DropDownCalendar()
		{
		}

		/// <summary>
		/// The null check makes creation happen once, so InitializeComponent never adds a second
		/// calendar control and the handler is never subscribed twice.
		/// </summary>
		private void EnsureMonthCalendar()
		{
			if(m_monthCalendar == null) 
			{
				InitializeComponent();
				this.m_monthCalendar.DateValueSelected += new NullableDateTimeEventHandler(OnDateValueSelected);
				// Before the first show, ReopenPending has no stored value and returns the current
				// thread culture.
				this.m_monthCalendar.CurrentCulture = ReopenPending;
			}
		}
		/// <include file='doc/DropDownCalendar.xml' path='docs/DropDownCalendar.Calendar/*' />
		public DateEditMonthCalendar Calendar
		{
			get
			{
				EnsureMonthCalendar();
				return m_monthCalendar;
			}
		}

		/// <summary>
		/// Returns the stored calendar, or the calendar of ReopenPending when none is stored, so it
		/// is never null while a culture is available.
		/// </summary>
		internal System.Globalization.Calendar LastVisibleTime
		{ 
			get
			{
				if (this.m_calendar == null)
					return ReopenPending.Calendar;
				return m_calendar;
			}
			set
			{
				this.m_calendar = value;
			}
		}
		private void OnDateValueSelected(object sender, NullableDateTimeEventArgs e)
		{
			// Commits the picked date to the calendar before the drop-down is closed with true.
			m_monthCalendar.SelectedDate = e.Date;
			this.CloseDropDown(true);
		}
		/// <include file='doc/DropDownCalendar.xml' path='docs/DropDownCalendar.OnVisibleChanged/*' />
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);

			if(this.Visible) 
			{
				// Culture and calendar are read from the owner on every show, so changes made on
				// the owner take effect; OnPostChanges later converts back with the same
				// LastVisibleTime.
				ReopenPending = this.OwnerControl.CultureInfo;
				LastVisibleTime = ((IInputBehavior)this.OwnerControl).GetCalendar();
				EnsureMonthCalendar();
				if(this.OwnerControl.RightToLeft == RightToLeft.Yes)
				{
					this.m_monthCalendar.RightToLeft = RightToLeft.Yes;
					this.m_monthCalendar.RightToLeftLayout = true;
				}

				// The calendar system is set before CurrentCulture.
				this.m_monthCalendar.CalendarSystem = LastVisibleTime;

				this.m_monthCalendar.CurrentCulture = ReopenPending;
				this.m_monthCalendar.Initialize();

				// Layout stays suspended while the selection changes and is resumed in reverse
				// order at the end.
				this.m_monthCalendar.SuspendLayout();
				this.m_monthCalendar.SuspendAllLayout();

				object dataValue;
				// Any exception while reading or converting, including an owner that is not a
				// C1DateEdit, leaves the value as DBNull.
				try
				{
					C1DateEdit dateEdit = (C1DateEdit)this.OwnerControl;
					dataValue = dateEdit.Value;
					if(dataValue is DateTime)
						dataValue = TextHelper.ToLocalTimeAdjusted(dataValue, dateEdit.CurrentTimeZone, dateEdit.GMTOffset, dateEdit.DaylightTimeAdjustment, LastVisibleTime);
				}
				catch
				{
					dataValue = DBNull.Value;
				}
				DateTime date;
				// Null, DBNull, false and an empty string all count as no value; the previous
				// selection is then kept, or today's date when nothing is selected.
				if(TextHelper.IsNullOrDBNull(dataValue) ||
					(dataValue is bool && (bool)dataValue == false) ||
					(dataValue is string && String.IsNullOrEmpty((string)dataValue)))
				{
					if(this.m_monthCalendar.SelectedDate != DateEditMonthCalendar.NullDate)
						date = this.m_monthCalendar.SelectedDate;
					else
						date = this.m_monthCalendar.TodayDate;
				}
				else
					date = Convert.ToDateTime(dataValue, this.OwnerControl.CultureInfo);
				// Clamps into range; for example, with MinDate of 1 Jan 2000 and a value of 31 Dec
				// 1999, 1 Jan 2000 is selected.
				if(this.m_monthCalendar.MinDate > date)
					this.m_monthCalendar.SelectedDate = this.m_monthCalendar.MinDate;
				else if(this.m_monthCalendar.MaxDate < date)
					this.m_monthCalendar.SelectedDate = this.m_monthCalendar.MaxDate;
				else
					this.m_monthCalendar.SelectedDate = date;
				m_monthCalendar.ActiveControl = null;
				m_monthCalendar.ResumeAllLayout(false);
				m_monthCalendar.ResumeLayout(true);
				// Sizes the form to the calendar only after layout has resumed, so the final
				// calendar size is used.
				ClientSize = m_monthCalendar.Size;
			}			
		}

		/// <include file='doc/DropDownCalendar.xml' path='docs/DropDownCalendar.OnOpen/*' />
		protected override void OnOpen(EventArgs e)
		{
			base.OnOpen (e);
		}

		internal System.Globalization.CultureInfo ReopenPending
		{ 
			get
			{
				if (this.m_cultureInfo == null)
					return System.Globalization.CultureInfo.CurrentCulture;
				return m_cultureInfo;
			}
			set
			{
				this.m_cultureInfo = value;
			}
		}

   		/// <include file='doc/DropDownCalendar.xml' path='docs/DropDownCalendar.OnPostChanges/*' />
		protected override void OnPostChanges(EventArgs e)
		{
			// OnPostChanges can run before the form was ever shown, so the calendar is created
			// here if needed.
			EnsureMonthCalendar();
			base.OnPostChanges (e);

			if(this.m_monthCalendar.DateIsNull)
				OwnerControl.SetProposedValue(DBNull.Value);
			else
			{
				C1DateEdit owner = (C1DateEdit)this.OwnerControl;
				DateTime selectedDate = this.m_monthCalendar.SelectedDate;
				// Keeps the owner's time of day; for example, an owner value of 3 May 14:30 with
				// 10 May picked gives 10 May 14:30.
				if(owner.RetainTimeOnDateChange && owner.NormeRelValueIsValid() && owner.Value is DateTime)
				{
					TimeSpan ts = ((DateTime)owner.Value).TimeOfDay;
					selectedDate = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day) + ts;
				}
				object selectedDateAsObject = TextHelper.ToUniversalTimeAdjusted(selectedDate, owner.CurrentTimeZone, owner.GMTOffset, owner.DaylightTimeAdjustment, LastVisibleTime);
				OwnerControl.SetProposedValue(selectedDateAsObject);
				// When the mask asks for it, the text is committed, reset and focus goes back to
				// the owner.
				if(OwnerControl.MaskInfo.RaiseLostFocusOnEnterKeyDown)
				{
					OwnerControl.UpdateValueWithCurrentText();
					OwnerControl.ResetText();
					OwnerControl.Focus();
				}
			}
		}

		/// <include file='doc/DropDownCalendar.xml' path='docs/DropDownCalendar.Dispose/*' />
protected override void Dispose(bool disposing)
		{
			if(disposing && this.m_components != null)
				m_components.Dispose();
			base.Dispose (disposing);
		}

		/// <summary>
		/// Register Components
		/// </summary>
private void InitializeComponent()
		{
			this.m_monthCalendar = new DateEditMonthCalendar();
			this.SuspendLayout();
			// m_monthCalendar
			this.m_monthCalendar.ClearText = "&Clear";
			this.m_monthCalendar.Location = new System.Drawing.Point(0, 0);
			this.m_monthCalendar.TabIndex = 0;
			this.m_monthCalendar.TodayText = "&Today";
			this.m_monthCalendar.Size = new System.Drawing.Size(151, 155);
			this.m_monthCalendar.Name = "m_monthCalendar";

			// DropDownCalendar
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ClientSize = new System.Drawing.Size(160, 164);
			this.Controls.Add( this.m_monthCalendar);
			this.FocusControl = this.m_monthCalendar;
			this.Name = "DropDownCalendar";
			this.ResumeLayout(false);
		}
	}

	/// <include file='doc/JapaneseEraHelper.xml' path='docs/JapaneseEraHelper/Class/*' />
	public static class JapaneseEraHelper
	{
		// Summary:
		//     Refreshes time part of eras.
		[Obsolete("Use C1.Globalization.JapaneseEraHelper.ClearJapaneseEras().", false)]
		public static void ClearJapaneseEras() {
			// Each method of this class passes its arguments unchanged to the method of the same
			// name in C1.Globalization.JapaneseEraHelper.
			C1.Globalization.JapaneseEraHelper.ClearJapaneseEras();
		}
		// Summary:
		//     Adds Japanese era.
		//
		// Parameters:
		//   era:
		//     Reign year number.
		//
		//   startTime:
		//     First date of reign year period number.
		//
		//   endTime:
		//     Last date of reign year period number.
		//
		//   eraName:
		//     Era name.
		//
		[Obsolete("Use C1.Globalization.JapaneseEraHelper.AddJapaneseEra().", false)]
		public static void AddJapaneseEra(int era, DateTime startTime, DateTime endTime, String eraName, String abbreviatedEraName, String englishEraName, String symbolEraName) {
			C1.Globalization.JapaneseEraHelper.AddJapaneseEra(era, startTime, endTime, eraName, abbreviatedEraName, englishEraName, symbolEraName);
		}
		// Summary:
		//     Reads configuration to refresh the eras array.
		//
		// Parameters:
		//   sectionName:
		//     Section name in the config file.
		//
		[Obsolete("Use C1.Globalization.JapaneseEraHelper.ReadErasFromGCConfig().", false)]
		public static void ReadErasFromGCConfig(String sectionName) {
			C1.Globalization.JapaneseEraHelper.ReadErasFromGCConfig(sectionName);
		}
	}
}
