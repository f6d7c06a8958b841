/*
 * Hosts a month calendar in a drop-down for a C1DateEdit owner and moves dates between the two.
 * Each time the form becomes visible, it copies the owner's culture, calendar and right-to-left
 * setting to the calendar. It then reads the owner's value, converts it to local time and selects
 * it, clamped to the calendar's range. When changes are posted, the selected date goes back the
 * other way: the old time of day can be kept, the date is converted from local time and proposed
 * to the owner. The calendar control is created lazily, on first use by any of these paths.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.GaldaZo
{
	public class DropDownCalendar : C1.Win.GaldaZo.DropDownForm
	{
        private CultureInfo _currentCulture;
        private Calendar _calendar;
		private System.ComponentModel.IContainer components;
        private DateEditMonthCalendar m_monthCalendar;

		public DropDownCalendar() {}

        /// <summary>
        /// Builds the calendar only while m_monthCalendar is null, so the DateValueSelected handler
        /// is attached once even though Calendar, OnVisibleChanged and OnPostChanges all call here.
        /// </summary>
        private void CreateCalendar()
        {
            if (m_monthCalendar == null)
            {
                InitializeComponent();
                m_monthCalendar.DateValueSelected += new NullableDateTimeEventHandler(m_monthCalendar_DateSelected);
                m_monthCalendar.CurrentCulture = CurrentCulture;
            }
        }

        public DateEditMonthCalendar Calendar
        {
            get
            {
                this.CreateCalendar();
                return this.m_monthCalendar;
            }
        }

        /// <summary>
        /// Falls back to CurrentCulture's calendar while no calendar has been set; assigning null
        /// brings the fallback back.
        /// </summary>
        internal Calendar CultCalendar
        {
            get
            {
                if ( _calendar == null )
                {
                    return this.CurrentCulture.Calendar;
                }
                else
                {
                    return _calendar;
                }
            }
            set
            {
                _calendar = value;
            }
        }


		private void m_monthCalendar_DateSelected(object sender, NullableDateTimeEventArgs e)
		{
			this.m_monthCalendar.SelectedDate = e.Date;
			this.CloseDropDown(true);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);

            if (this.Visible)
            {
                // Culture and calendar are refreshed from the owner before CreateCalendar, so a
                // new calendar and an existing one receive the same settings.
                this.CurrentCulture = base.OwnerControl.CultureInfo;
                this.CultCalendar = ((IGaldaZoControl)base.OwnerControl).GetEditCalendar();

                this.CreateCalendar();
                // Right-to-left is only ever switched on here, never reset to No.
                if (this.OwnerControl.RightToLeft == RightToLeft.Yes)
                {
                    this.m_monthCalendar.RightToLeft = RightToLeft.Yes;
                    this.m_monthCalendar.RightToLeftLayout = true;
                }
                this.m_monthCalendar.Calendar = this.CultCalendar;
                this.m_monthCalendar.CurrentCulture = this.CurrentCulture;
                this.m_monthCalendar.PostInitialize();

                // Layout stays suspended while the selected date is set and is resumed before the
                // form is resized to the calendar.
                this.m_monthCalendar.SuspendLayout();
                m_monthCalendar.SuspendAllLayout();

                object objValue;

                DateTime dt;
                // Any exception while reading the owner's value, including a failed cast when the
                // owner is not a C1DateEdit, is treated as an empty value.
                try
                {
                    C1DateEdit edit = (C1DateEdit)this.OwnerControl;

                    objValue = edit.Value;
                    if (objValue is DateTime)
                    {
                        objValue = Util.ToLocalTime((DateTime)objValue, edit.CurrentTimeZone, edit.GMTOffset, edit.DaylightTimeAdjustment, this.CultCalendar);
                    }
                }
                catch
                {
                    objValue = System.DBNull.Value;
                }
                // DBNull, false and null or empty strings count as no value; the calendar then
                // keeps its previous selection, or falls back to today when nothing was selected.
                if (Util.IsObjectDbNull(objValue) || (objValue is bool && !((bool)objValue)) || (objValue is String && string.IsNullOrEmpty((string)objValue)))
                {
                    if (this.m_monthCalendar.SelectedDate != DateEditMonthCalendar.NoDate)
                    {
                        dt = this.m_monthCalendar.SelectedDate;
                    }
                    else
                    {
                        dt = this.m_monthCalendar.TodayDate;
                    }
                }
                else
                {
                    dt = Convert.ToDateTime(objValue, this.OwnerControl.CultureInfo);
                }

                // Clamps to the calendar's range: a date earlier than MinDate selects MinDate, and
                // a date later than MaxDate selects MaxDate.
                if (this.m_monthCalendar.MinDate > dt)
                {
                    this.m_monthCalendar.SelectedDate = this.m_monthCalendar.MinDate;
                }
                else if (this.m_monthCalendar.MaxDate < dt)
                {
                    this.m_monthCalendar.SelectedDate = this.m_monthCalendar.MaxDate;
                }
                else
                {
                    this.m_monthCalendar.SelectedDate = dt;
                }

                this.m_monthCalendar.ActiveControl = null;
                this.m_monthCalendar.ResumeAllLayout(false);
                this.m_monthCalendar.ResumeLayout(true);
                // The form takes the calendar's size after layout resumes.
                this.ClientSize = this.m_monthCalendar.Size;
            }
		}

		protected override void OnOpen(EventArgs e)
		{
			base.OnOpen (e);
		}

		/// <summary>
		/// A null culture falls back to the thread's current culture on each read.
		/// </summary>
		internal CultureInfo CurrentCulture
		{
			get
			{
                if (this._currentCulture == null)
				{
					return CultureInfo.CurrentCulture;
				}
				else
				{
                    return this._currentCulture;
				}
			}
			set
			{
				this._currentCulture = value;
			}
		}

		protected override void OnPostChanges(EventArgs e)
		{
            this.CreateCalendar();
            base.OnPostChanges (e);
            // A cleared calendar proposes DBNull and skips the time-zone conversion.
            if (m_monthCalendar.DateIsNull)
            {
                this.OwnerControl.SetProposedValue(System.DBNull.Value);
                return;
            }

            C1DateEdit edit = (C1DateEdit)this.OwnerControl;
            DateTime dt = this.m_monthCalendar.SelectedDate;
            // With RetainTimeOnDateChange and a valid DateTime value, the date keeps the old time
            // of day: an old value at 14:30 plus a newly picked day gives that day at 14:30.
            if ( edit.RetainTimeOnDateChange && edit.NormeRelValueIsValid() && edit.Value is DateTime )
            {
                TimeSpan ts = ((DateTime)edit.Value).TimeOfDay;
                dt = new DateTime(dt.Year, dt.Month, dt.Day) + ts;
            }

            // Uses the same time-zone settings and calendar as the ToLocalTime call made when the
            // drop-down opened.
            object objValue = Util.FromLocalTime(dt, edit.CurrentTimeZone, edit.GMTOffset, edit.DaylightTimeAdjustment, this.CultCalendar);

            this.OwnerControl.SetProposedValue(objValue);

            // If the owner's mask reports erroneous text after the proposal, the owner's value is
            // updated from its text, the text is reset and focus returns to the owner.
            if (this.OwnerControl.MaskInfo.TextErroneous)
            {
                this.OwnerControl.UpdateValueWithCurrentText();
                this.OwnerControl.ResetText();
                this.OwnerControl.Focus();
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			// The designer container is disposed only on an explicit dispose, not during
			// finalization.
			if ( disposing ) 
			{
				if ( this.components != null )
					this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		// NOTE: The following procedure is required by the Windows Forms Designer.
		// It can be modified using the Windows Forms Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent() 
		{
            this.m_monthCalendar = new C1.Win.GaldaZo.DateEditMonthCalendar();
            this.SuspendLayout();
            // 
            // m_monthCalendar
            // 
            this.m_monthCalendar.ClearText = "&Clear";
            this.m_monthCalendar.Location = new Point(0, 0);
            this.m_monthCalendar.Name = "m_monthCalendar";
            this.m_monthCalendar.Size = new System.Drawing.Size(151, 155);
            this.m_monthCalendar.TabIndex = 0;
            this.m_monthCalendar.TodayText = "&Today";
            // 
            // DropDownCalendar
            // 
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(160, 164);
            this.Controls.Add(this.m_monthCalendar);
            this.FocusControl = this.m_monthCalendar;
            this.Name = "DropDownCalendar";
            this.ResumeLayout(false);
		}
	}
}
