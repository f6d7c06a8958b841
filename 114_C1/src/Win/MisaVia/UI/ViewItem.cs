/*
 * Builds a month-style grid of day cells, keeps the user's day selection in sync with the
 * schedule, and positions appointment elements across those cells. The constructor derives the
 * cell styles and creates the date-to-cell map, which is shared by reference with the appointment
 * panel. RebuildCells must fill that map before RefreshLayout, which does nothing while it is
 * empty. Mouse handlers and SelectByOffset all go through SelectRange, which first clears the
 * previous highlight via UpdateSelection and records each highlighted date in SelectedDates.
 */
namespace C1.Win.MisaVia.UI
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;
  using C1.Framework;
  using C1.MisaVia;

  // Represents base class for month-style views made of day cells.
  internal abstract class ViewItem : ScheduleViewBase2
  {
    #region StyleTree
    protected C1.MisaVia.DayCollection Schedule;
    #endregion
    #region Fields
    // List of selected dates.
    protected List<DateTime> SelectedDates;
    // Start date of the view.
    protected DateTime StartDate;

    private C1.Framework.Style baseStyle;
    private C1.Framework.Style hotStyle;
    private C1.Framework.Style todayStyle;
    private C1.Framework.Style selectedStyle;
    private C1.Framework.Style sellaRex;
    private C1.Framework.Style alternateStyle;
    private C1.Framework.Style todaySellaRex;
    /// <summary>
    /// Row index that AdjustColumnWidth checks against the base row count and that GetCellTop falls
    /// back to when a date has no cell.
    /// </summary>
    private int lastRowIndex;
    #endregion

    protected abstract DateTimeSlotElement GetCell(DateTime date);

    protected abstract DayCellElement GetCellElement(DateTime date);

    /// <summary>
    /// The base grid gets one more column and two more rows than requested. Hot and Today start as
    /// copies of the base style, and Selected is copied from Today after its border is widened, so
    /// selected days inherit the today border.
    /// </summary>
    internal ViewItem(ViewLayoutBase layout, C1.MisaVia.DayCollection days, DateTime startDate, int columns, int rows, ScheduleGroupItem groupItem) : base(layout, columns + 1, rows + 2, groupItem)
    {
      this.StartDate = startDate;
      this.Schedule = days;
      this.SelectedDates = new List<DateTime>();

      // Calculating styles
      BaseStyle = Palette.CloneWithColors(palette.Common, palette.WorkHour, Color.Empty, palette.Border);
      Palette.EnsureReadableForeColor(BaseStyle);
      HotStyle = BaseStyle.Clone();
      TodayStyle = BaseStyle.Clone();
      if (theme.ShowTodayBorder)
      {
        C1.Framework.Thickness todayBorder = theme.Today.Border;
        // Each side is at least 1 and never thinner than the theme's today border or the style's
        // own border; the top stays as it is. Example: theme left 0, style left 1 gives 1, and 2
        // under Office2007.
        int left = Math.Max(Math.Max(1, todayBorder.Left), TodayStyle.Border.Left);
        int right = Math.Max(Math.Max(1, todayBorder.Right), TodayStyle.Border.Right);
        int bottom = Math.Max(Math.Max(1, todayBorder.Bottom), TodayStyle.Border.Bottom);
        if (palette.PaletteType == PaletteType.Office2007)
        {
          left++;
          right++;
          bottom++;
        }
        TodayStyle.Border = new C1.Framework.Thickness(left, TodayStyle.Border.Top, right, bottom);
        TodayStyle.BorderColor = theme.Today.BorderColor;
      }
      SelectedStyle = TodayStyle.Clone();
      if (palette.SelectedDay != Color.Empty)
      {
        // Only the hot and selected styles take the selected-day color; the today style keeps the
        // base background.
        HotStyle.BackColor = SelectedStyle.BackColor = palette.SelectedDay;
      }

      // RebuildCells clears and refills this same instance, so AppointmentPanel2 keeps seeing the
      // current cells.
      base.dayElements = new SortedDictionary<DateTime, TimeRangePanel>();
      appointmentPanel = new AppointmentPanel2(base.dayElements, appointmentElements);
    }

    #region Properties
    // Gets or sets the index of the last row.
    internal int LastRowIndex
    {
      get { return lastRowIndex; }
      set { lastRowIndex = value; }
    }

    // Gets number of grid rows.
    internal int RowCount
    {
      get { return gridPanel.Rows.Count; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Converts a pixel offset to a row by dividing by host.aaq. For MonthView2 the index is
    /// rounded up to a multiple of 3, then clamped to the existing rows. Example: offset 250, aaq
    /// 100 gives 2, rounded to 3, then clamped to 2 with only 3 rows. Returns 0 with no rows or a
    /// zero divisor, which avoids dividing by zero.
    /// </summary>
    private int GetRowIndex(int offset)
    {
      if (gridPanel.Rows.Count < 1 || host.aaq == 0)
      {
        return 0;
      }

      int i = offset / host.aaq;
      if (this is MonthView2)
      {
        // C# remainder keeps the sign, so a negative index such as -1 also counts up, here to 0.
        for (; i % 3 != 0; i++)
        {
        }
      }
      return Math.Max(0, Math.Min(i, gridPanel.Rows.Count - 1));
    }

    /// <summary>
    /// Because SelectRange adds dates in ascending order, this is the latest day of the most recent
    /// selection.
    /// </summary>
    internal override DateTime? GetSelectedDate()
    {
      if (SelectedDates.Count > 0)
      {
        return SelectedDates[SelectedDates.Count - 1];
      }
      return null;
    }

    // Given a scroll offset returns the top of the row at that offset.
    internal override int AdjustColumnWidth(int offset)
    {
      if (base.Rows.Count <= LastRowIndex || host.aaq == 0)
      {
        return 0;
      }

      return ((Element)gridPanel.Rows[GetRowIndex(offset)]).Top;
    }

    internal int GetCellTop(DateTime date)
    {
      date = host.aam.e(date);
      DayCellElement day = GetCellElement(date);
      if (day == null)
      {
        // The row at LastRowIndex must exist in base.Rows, or this indexing throws.
        return -((Element)base.Rows[LastRowIndex]).Top;
      }
      else
      {
        return day.GetParentOfType(typeof(C1.Framework.GridRow)).Top;
      }
    }

    /// <summary>
    /// Returns MinValue when the view is collapsed or the row under the scroll position has no
    /// cell. The row is found from the negated vertical scroll position, and its date comes from
    /// the first child of that row's first column.
    /// </summary>
    internal DateTime FirstVisibleDate()
    {
      if (base.Height == 0)
      {
        return DateTime.MinValue;
      }
      base.SetDirty();

      int rowIndex = GetRowIndex(-host.aa().ScrollPosition.Y);
      Element row = gridPanel[rowIndex, 0].Element;
      if (row != null && row.Children.Count > 0)
      {
        DayCellElement day = (DayCellElement)row.Children[0];
        if (day != null)
        {
          day.SetDirty(true);
          return day.GetDate();
        }
      }
      return DateTime.MinValue;
    }

    // Recreates the day cells for the dates of the host.
    internal void RebuildCells()
    {
      // Dates without a cell are skipped. Add throws if host.aan yields the same date twice.
      base.dayElements.Clear();
      foreach (DateTime day in host.aan)
      {
        DateTimeSlotElement dayCell = GetCell(day);
        if (dayCell != null)
        {
          // Cells lose their appointments here so that RefreshLayout can add them again from
          // scratch.
          dayCell.ClearAppointments();
          base.dayElements.Add(day, (TimeRangePanel)dayCell);
        }
      }
    }
    #endregion

    #region MouseEvents
    public override void OnMouseDown(MouseEventArgs e)
    {
      Point location = host.d(e.Location);
      DateTime s = host.b(location);
      if (s == DateTime.MinValue)
      {
        base.OnMouseDown(e);
        return;
      }

      // Equality means only a plain Shift press counts; Shift combined with Ctrl or Alt falls
      // through to the other branches.
      if (Control.ModifierKeys == Keys.Shift)
      {
        if (s >= schedule.CurrentDate)
        {
          // A forward Shift+click selects from the current date through the clicked day, since the
          // end is exclusive.
          SelectRange(schedule.CurrentDate, s.AddDays(1));
        }
        else
        {
          SelectRange(s, schedule.SelectionEnd);
        }
      }
      else if (e.Button == MouseButtons.Left || (e.Button == MouseButtons.Right && !schedule.SelectedInterval.Contains(s)))
      {
        SelectRange(s, s.AddDays(1));
      }

      base.OnMouseDown(e);
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left && Control.ModifierKeys != Keys.Shift && GroupItem.IsSelected)
      {
        Point location = host.d(e.Location);
        ScheduleViewBase2 control = host.c(location);
        if (control != null && control == this)
        {
          DateTime s = host.b(location);
          if (s != DateTime.MinValue)
          {
            // Only a left release without Shift, over this same view, while its group item is
            // selected, changes the selection.
            if (s >= schedule.CurrentDate)
            {
              SelectRange(schedule.CurrentDate, s.AddDays(1));
            }
            else
            {
              // Here end is before start, so SelectRange reorders it. Example: current date the
              // 10th, released on the 7th gives the 7th up to the 11th, which covers days 7–10.
              SelectRange(schedule.CurrentDate, s);
            }
          }
        }
      }

      base.OnMouseUp(e);
    }
    #endregion

    #region Selection
    // Selects specified interval of days.
    internal void SelectRange(DateTime start, DateTime end)
    {
      // End is exclusive. When end <= start, the two are swapped and one day is added to the old
      // start so that it stays included. Example: (10th, 7th) becomes the 7th up to the 11th.
      UpdateSelection();

      DateTime startTime, endTime;
      // Swapping start and end time so they corresponds to each other.
      if (end <= start)
      {
        startTime = end;
        endTime = start.AddDays(1);
      }
      else
      {
        startTime = start;
        endTime = end;
      }

      // Adjusting to be inside available dates.
      if (startTime < schedule.CalendarInfo.FirstDate)
      {
        startTime = schedule.CalendarInfo.FirstDate;
        if (endTime < startTime)
        {
          endTime = startTime.AddDays(1);
        }
        // Only clamped bounds overwrite the arguments, so schedule.a receives the clamped range;
        // otherwise it receives the arguments as given.
        start = startTime;
        end = endTime;
      }
      if (endTime > schedule.CalendarInfo.LastTime)
      {
        endTime = schedule.CalendarInfo.LastTime;
        if (startTime >= endTime)
        {
          startTime = endTime.AddDays(-1);
        }
        start = startTime;
        end = endTime;
      }

      while (startTime < endTime)
      {
        DayCellElement dayCell = GetCellElement(startTime);
        DateTimeSlotElement calendarDay = GetCell(startTime);
        // Days without a cell are neither highlighted nor recorded. If no day in the range has a
        // cell, schedule.a is not called. When GetCell finds a cell, GetCellElement is expected to
        // find one too.
        if (calendarDay != null)
        {
          SelectedDates.Add(startTime);
          calendarDay.SetHighlighted(true);
          dayCell.SetHighlighted(true);
        }
        startTime = startTime.AddDays(1);
      }

      if (SelectedDates.Count > 0)
      {
        schedule.a(start, end);
      }
    }

    // Extends current selection.
    protected void SelectByOffset(TimeSpan offset)
    {
      // With Shift the anchor stays at CurrentDate and only the selection end moves by the offset.
      if ((Control.ModifierKeys & Keys.Shift) != 0)
      {
        DateTime startTime = schedule.CurrentDate;
        DateTime endTime = schedule.SelectionEnd.Add(offset);
        if (endTime == startTime)
        {
          // Moving onto the anchor itself would leave an empty range, so the end is pushed one
          // more day in the direction of the move. Example: anchor 10th, end 11th, offset −1 day
          // gives 10th, which becomes the 9th, and the selection is days 9–10.
          endTime = (offset.Ticks > 0) ? endTime.AddDays(1) : endTime.AddDays(-1);
        }
        else if (endTime < startTime && startTime <= schedule.SelectionEnd)
        {
          // When the end crosses below the anchor, one extra day is taken off. Example: anchor
          // 10th, end 11th, offset −7 gives the 4th, which becomes the 3rd, so the swapped range
          // is days 3–10.
          endTime = endTime.AddDays(-1);
        }
        SelectRange(startTime, endTime);
      }
      else
      {
        // Without Shift, a single day at CurrentDate plus the offset is selected.
        DateTime curTime = schedule.CurrentDate.Add(offset);
        SelectRange(curTime, curTime.AddDays(1));
      }
    }

    // Resets day selection.
    internal override void UpdateSelection()
    {
      // Clears highlights from the front until the list is empty. Dates whose cell no longer
      // exists are only dropped.
      while (SelectedDates.Count > 0)
      {
        DateTime startTime = SelectedDates[0];
        DayCellElement dayCell = GetCellElement(startTime);
        DateTimeSlotElement calendarDay = GetCell(startTime);
        if (calendarDay != null)
        {
          calendarDay.SetHighlighted(false);
          dayCell.SetHighlighted(false);
        }
        SelectedDates.RemoveAt(0);
      }
    }
    #endregion

    #region Layout
    // Recalculates layout for appointments.

    internal override void RefreshLayout()
    {
      // Requires RebuildCells to have filled dayElements. Steps run in order: refresh cells, add
      // the elements to the panel, build the slot map, then position the elements.
      if (host.x() || base.dayElements.Count == 0)
      {
        return;
      }

      UpdateDayElements(false);

      foreach (AppointmentElement appointment in appointmentElements)
      {
        appointmentPanel.AddAppointment(appointment);
      }
      Dictionary<Appointment, AppointmentSlotList> assignedCells = new Dictionary<Appointment, AppointmentSlotList>();
      AppointmentSlotList.BuildSlotMap(this, AppointmentScope.a, ref base.dayElements, ref assignedCells);
      LayoutAppds(assignedCells);
      UpdateNavigationPanels();
      base.SetDirty(true);
    }

    private void LayoutAppds(Dictionary<Appointment, AppointmentSlotList> assignedCells)
    {
      // Do not layout in case of collapsed view
      if (Bounds.Height == 0)
      {
        return;
      }

      bool RightToLeft = base.RightToLeft;

      for (int index = 0; index < appointmentElements.Count; index++)
      {
        AppointmentElement appointmentControl = appointmentElements[index];
        Appointment appointment = appointmentControl.GetAppointment();
        if (assignedCells.ContainsKey(appointment))
        {
          TimeRangePanel leftmostCell = null;
          TimeRangePanel rightmostCell = null;
          // Finds the first contiguous run of assigned cells that contain this element. The scan
          // stops at the first gap after the run, so the element spans only from leftmost to
          // rightmost within that run.
          foreach (TimeRangePanel currentCell in assignedCells[appointment])
          {
            if (currentCell.ContainsAppointment(appointmentControl))
            {
              if (leftmostCell == null)
              {
                leftmostCell = currentCell;
              }
              rightmostCell = currentCell;
            }
            else if (leftmostCell != null)
            {
              break;
            }
          }
          if (leftmostCell != null)
          {
            if (RightToLeft)
            {
              // In right-to-left layout the run's first cell sits on the right, so the ends are
              // swapped before measuring.
              TimeRangePanel temp = leftmostCell;
              leftmostCell = rightmostCell;
              rightmostCell = temp;
            }

            // Align appointment control
            C1.Framework.GridRow parentRow = (leftmostCell.GetParentOfType(typeof(C1.Framework.GridRow)) as C1.Framework.GridRow);
            int leftEnd = GetLeftEnd(leftmostCell);
            int rightEnd = GetLeftEnd(rightmostCell) + rightmostCell.Width;
            appointmentControl.Left = leftEnd;
            appointmentControl.Width = rightEnd - leftEnd;

            int titleHeight = host.aao;
            // Stacks the element by its slot index. Example: host.aao 18 and slot 2 give 36, plus
            // the row top and the cell's offset within its row.
            appointmentControl.Top = titleHeight * appointmentControl.GetSlotIndex();
            if (parentRow != null)
            {
              appointmentControl.Top += parentRow.Top + GetTopOffset(leftmostCell);
            }
            appointmentControl.Height = titleHeight;
            appointmentControl.SetDirty(true);
          }
        }
      }
    }

    // Determines the left end of the specified cell including the offset of its parent dock panel.

    private static int GetLeftEnd(TimeRangePanel cell)
    {
      int left = cell.Left;
      DockPanel parent = cell.GetParentOfType(typeof(C1.Framework.DockPanel)) as DockPanel;
      if (parent != null)
      {
        left += parent.Left;
      }
      return left;
    }

    // Determines the top end of the specified cell including the offset of its parent dock panel.

    private static int GetTopOffset(TimeRangePanel cell)
    {
      int top = cell.Top;
      DockPanel parent = cell.GetParentOfType(typeof(C1.Framework.DockPanel)) as DockPanel;
      if (parent != null)
      {
        top += parent.Top;
      }
      return top;
    }
    #endregion
    #region Styles
    /// <summary>
    /// Cell style built in the constructor from the palette colors. Hot, today and selected styles
    /// are cloned from it.
    /// </summary>
    internal C1.Framework.Style BaseStyle
    {
      get { return baseStyle; }
      set { baseStyle = value; }
    }

    internal C1.Framework.Style HotStyle
    {
      get { return hotStyle; }
      set { hotStyle = value; }
    }

    internal C1.Framework.Style TodayStyle
    {
      get { return todayStyle; }
      set { todayStyle = value; }
    }

    internal C1.Framework.Style SelectedStyle
    {
      get { return selectedStyle; }
      set { selectedStyle = value; }
    }

    /// <summary>
    /// TodaySellaRex and ResolvedStyle both read this style without a null check.
    /// </summary>
    internal C1.Framework.Style SellaRex
    {
      get { return sellaRex; }
      set { sellaRex = value; }
    }

    /// <summary>
    /// ResolvedStyle compares its back color with SellaRex, so it must be set before ResolvedStyle
    /// is read.
    /// </summary>
    internal C1.Framework.Style AlternateStyle
    {
      get { return alternateStyle; }
      set { alternateStyle = value; }
    }

    internal C1.Framework.Style TodaySellaRex
    {
      get
      {
        // The style is built once and cached, so later changes to SellaRex are not picked up.
        // SellaRex must be assigned before the first read. The bottom border stays as the theme
        // sets it.
        if (todaySellaRex == null)
        {
          todaySellaRex = theme.Today.Clone();
          todaySellaRex.Format = SellaRex.Format;
          C1.Framework.Thickness day = SellaRex.Border;
          // Each side except the bottom takes the thicker of the two borders. Example: SellaRex
          // (1,1,1,1) and today (2,0,2,2) give (2,1,2,2).
          todaySellaRex.Border = new C1.Framework.Thickness(Math.Max(day.Left, todaySellaRex.Border.Left), Math.Max(day.Top, todaySellaRex.Border.Top), Math.Max(day.Right, todaySellaRex.Border.Right), todaySellaRex.Border.Bottom);
          if (todaySellaRex.Hot != null)
          {
            // Hover gets the same border and edges as the normal style.
            todaySellaRex.Hot.Border = todaySellaRex.Border;
            todaySellaRex.Hot.BorderEdges = todaySellaRex.BorderEdges;
          }
        }

        return todaySellaRex;
      }
    }

    internal C1.Framework.Style ResolvedStyle
    {
      get
      {
        // This branch returns a fresh clone with the alternate colors on every read. The other
        // branch returns the cached instance, so changing the returned style changes
        // TodaySellaRex too.
        if (AlternateStyle.BackColor != SellaRex.BackColor)
        {
          // The result is based on the merged today style, with only its colors taken from
          // AlternateStyle.
          C1.Framework.Style todayStyle = TodaySellaRex.Clone();
          todayStyle.BackColor = AlternateStyle.BackColor;
          todayStyle.ForeColor = AlternateStyle.ForeColor;
          return todayStyle;
        }
        return TodaySellaRex;
      }
    }
    #endregion
  }
}
