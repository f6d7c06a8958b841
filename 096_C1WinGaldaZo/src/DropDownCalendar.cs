using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;

namespace C1.Win.GaldaZo {
  public class DropDownCalendar : DropDownForm {

    public DropDownCalendar() {
    }

    /// <summary>
    /// Creates the month calendar on first use only. The Calendar getter, OnVisibleChanged and
    /// OnPostChanges all call this, so none of them ever sees a null calendar, and the handler is
    /// attached once.
    /// </summary>
    private void InitMonthCalendar() {
      if (m_monthCalendar == null) {
        InitializeComponent();
        m_monthCalendar.DateValueSelected += new NullableDateTimeEventHandler(m_monthCalendar_DateValueSelected);
        m_monthCalendar.CurrentCulture = CurrentCulture;
      }
    }

    public DateEditMonthCalendar Calendar {
      get {
        InitMonthCalendar();
        return m_monthCalendar;
      }
    }

    System.Globalization.Calendar m_cultCalendar = null;
    internal System.Globalization.Calendar CultCalendar {
      get {
        // With no calendar assigned, this falls back to the calendar of the current culture, which
        // itself falls back to the thread culture.
        return (m_cultCalendar == null ? CurrentCulture.Calendar : m_cultCalendar);
      }
      set {
        m_cultCalendar = value;
      }
    }

    void m_monthCalendar_DateValueSelected(object sender, NullableDateTimeEventArgs e) {
      // The selected date is stored before closing with accept, because OnPostChanges reads it
      // back from the calendar.
      m_monthCalendar.SelectedDate = e.Date;
      CloseDropDown( /*accept changes = */true);
    }

    protected override void OnVisibleChanged(EventArgs e) {
      base.OnVisibleChanged(e);

      if (Visible) {

        // Culture and calendar are refreshed from the owner each time the drop-down is shown. This
        // happens before InitMonthCalendar, so a newly created calendar gets the owner's culture.
        CurrentCulture = OwnerControl.CultureInfo;
        CultCalendar = ((IGaldaZoControl)OwnerControl).GetEditCalendar();
        InitMonthCalendar();
        if (OwnerControl.RightToLeft == RightToLeft.Yes) {
          m_monthCalendar.RightToLeft = RightToLeft.Yes;
          m_monthCalendar.RightToLeftLayout = true;
        }
        m_monthCalendar.Calendar = CultCalendar;
        m_monthCalendar.CurrentCulture = CurrentCulture;
        m_monthCalendar.PostInitialize();
        // Layout stays suspended while the calendar is reconfigured and its date is set. Both
        // suspends are paired with the resumes below.
        m_monthCalendar.SuspendLayout();
        m_monthCalendar.SuspendAllLayout();
        m_monthCalendar.CalendarWeekRule = ((C1DateEdit)OwnerControl).CultureInfo.DateTimeFormat.CalendarWeekRule;

        // use InvariantValue to initialize month calendar when displaying date edit's drop  down
        object invariantValue;
        try {
          C1DateEdit c1Date = (C1DateEdit)OwnerControl;
          invariantValue = c1Date.Value;
          // calc local time to show in drop down month calendar
          if (invariantValue is DateTime) {
            // Proposed value is DateTime but we are now in local time, so we need to convert it. VSWhidbey 363424 
            invariantValue = Util.ToLocalTime((DateTime)invariantValue,
              c1Date.CurrentTimeZone, c1Date.GMTOffset, c1Date.DaylightTimeAdjustment, CultCalendar);
          }
        }
        catch {
          // Any failure reading or converting the owner value is treated as no value. The calendar
          // then keeps its previous selection, or shows today.
          invariantValue = System.DBNull.Value;
        }

        DateTime invDt;
        // DBNull or a false value counts as "no date".
        if (Util.IsObjectDbNull(invariantValue) || (invariantValue is bool && !((bool)invariantValue))) {
          if (m_monthCalendar.SelectedDate != DateEditMonthCalendar.NoDate)
            invDt = m_monthCalendar.SelectedDate;
          else
            invDt = m_monthCalendar.TodayDate;
        }
        else {
          // Conversion uses the owner's culture, which matters when the value is a string.
          invDt = Convert.ToDateTime(invariantValue, OwnerControl.CultureInfo);
        }
        // When calendar contains Min/Max dates and current value is out of this range - need to
        // initialize calendar month to the closest nearest value not Now
        if (m_monthCalendar.MinDate > invDt) m_monthCalendar.SelectedDate = m_monthCalendar.MinDate;
        else if (m_monthCalendar.MaxDate < invDt) m_monthCalendar.SelectedDate = m_monthCalendar.MaxDate;
        else m_monthCalendar.SelectedDate = invDt;

        m_monthCalendar.ActiveControl = null;	// prevent display rectangle around FocusControl

        m_monthCalendar.ResumeAllLayout(false);
        m_monthCalendar.ResumeLayout();
        // The drop-down is sized after layout resumes, so it matches the calendar's final size.
        ClientSize = m_monthCalendar.Size;
      }

    }

    protected override void OnOpen(EventArgs e) {
      base.OnOpen(e);
    }

    CultureInfo m_currentCulture = null;
    internal CultureInfo CurrentCulture {
      get {
        return (m_currentCulture == null ? CultureInfo.CurrentCulture : m_currentCulture);
      }
      set {
        m_currentCulture = value;
      }
    }


    protected override void OnPostChanges(EventArgs e) {
      InitMonthCalendar();
      base.OnPostChanges(e);

      object valueToSet;
      // A cleared calendar proposes DBNull and skips the time-zone conversion and the text check.
      if (m_monthCalendar.DateIsNull) {
        OwnerControl.SetProposedValue(DBNull.Value);
        return;
      }

      DateTime dt = m_monthCalendar.SelectedDate;
      C1DateEdit ownerControl = (C1DateEdit)OwnerControl;
      // Only the day comes from the calendar, and the time of day is taken from the owner's
      // current valid DateTime value. Picking another day while the owner holds 14:30 proposes
      // that day at 14:30. Otherwise the time is whatever the calendar's date carries.
      if (ownerControl.RetainTimeOnDateChange && ownerControl.NormeRelValueIsValid() && ownerControl.Value is DateTime) // set previous time
      {
        TimeSpan ts = ((DateTime)ownerControl.Value).TimeOfDay;
        dt = new DateTime(dt.Year, dt.Month, dt.Day) + ts; //it's a copy of the value
      }

      // DateTime value should be set as if it is untyped and defaults to UTC time, unless otherwise spec'ed
      // by a property. Therefore this value is not neutral to local TimeZone. We need to compensate local
      // TimeZone offset to the desired value in order to be able to set this property in UTC.  tfs #44982
      valueToSet = Util.FromLocalTime(dt,
        ownerControl.CurrentTimeZone, ownerControl.GMTOffset, ownerControl.DaylightTimeAdjustment, CultCalendar);

      OwnerControl.SetProposedValue(valueToSet);
      // If the proposed value leaves the mask text in error, the value is rebuilt from the current
      // text and the text is reset, and focus goes back to the owner.
      if (OwnerControl.MaskInfo.TextErroneous) {
        OwnerControl.UpdateValueWithCurrentText();
        OwnerControl.ResetText();
        OwnerControl.Focus();
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer generated code
    private System.ComponentModel.IContainer components = null;
    private DateEditMonthCalendar m_monthCalendar;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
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
      // 
      // DropDownCalendar
      // 
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size(160, 164);
      this.Controls.Add(this.m_monthCalendar);
      FocusControl = m_monthCalendar;
      this.Name = "DropDownCalendar";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
