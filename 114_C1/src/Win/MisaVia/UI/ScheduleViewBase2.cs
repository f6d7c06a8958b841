/*
 * Lays out one schedule view for a single group item as a grid of cells. The constructor picks a
 * palette from the theme. When the grid has more than one row and the schedule is grouped, it also
 * builds a group header style, lets a BeforeGroupHeaderFormat handler replace it, and places the
 * header and any side tabs. Appointment elements live in one list that removal, lookup and the
 * navigation panels all read. When the theme shows navigation panels, CreateNavigationPanels adds
 * two edge cells to the host, and UpdateNavigationPanels shows them only while the view holds no
 * appointment elements, pointing them at the nearest dates outside the view that have this group's
 * appointments. gridPanel and appointmentPanel are not assigned in this class, so they must be set
 * before any method that uses them runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.MisaVia;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.UI
{
    [DefaultMember("Item")]
    internal abstract class ScheduleViewBase2 : GridPanel
    {
        /// <summary>
        /// Taken from the host at construction and used for the calendar info, the grouping state
        /// and the group header format event.
        /// </summary>
        protected MisaVia schedule;

        internal ViewLayoutBase host;

        protected CalendarInfo calendarInfo;

        /// <summary>
        /// Copied from the theme's HighlightDayStatus when the view is built; later theme changes
        /// are not picked up here.
        /// </summary>
        internal bool highlightDays;

        /// <summary>
        /// Set from the group item's Owner. The navigation scan uses it to test which appointments
        /// belong to this view's group.
        /// </summary>
        private BaseObject groupObject;

        private ScheduleGroupItem groupItem;

        /// <summary>
        /// Every appointment element shown in this view. An appointment can match more than one
        /// entry, and the navigation panels are visible only while this list is empty.
        /// </summary>
        protected List<AppointmentElement> appointmentElements = new List<AppointmentElement>();

        /// <summary>
        /// Assigned only when the theme shows navigation panels; otherwise it stays null.
        /// </summary>
        protected Style navigationStyle;

        /// <summary>
        /// Both navigator fields stay null until CreateNavigationPanels runs with navigation panels
        /// enabled; UpdateNavigationPanels returns early while they are null.
        /// </summary>
        protected LeadingDayCell nextNavigator;

        protected TrailingDayCell previousNavigator;

        /// <summary>
        /// Day panels keyed and ordered by date. It may be null, which UpdateDayElements allows
        /// for.
        /// </summary>
        internal SortedDictionary<DateTime, TimeRangePanel> dayElements;

        protected Palette palette;

        protected ScheduleTheme theme;

        protected Style groupHeaderStyle;

        protected GroupHeaderPanel groupHeader;

        protected AppointmentPanel2 appointmentPanel;

        protected GridLayoutPanel gridPanel;

        /// <summary>
        /// The palette is chosen by the item's PaletteColor and then has the theme applied to it.
        /// For multi-row grids, columns 0 and columnCount-1 act as edge columns: they start at
        /// width 0 and become 3 pixels wide only when Office 2007 group tabs are drawn.
        /// </summary>
        internal ScheduleViewBase2(ViewLayoutBase layout, int rowCount, int columnCount, ScheduleGroupItem item)
            :
            base(rowCount, columnCount)
        {
            this.SetGroupItem(item);

            this.SetGroupObject(item.Owner);

            base.UniformColumnWidths = false;

            base.UniformRowHeights = false;

            host = layout;

            schedule = host.q();

            calendarInfo = schedule.CalendarInfo;

            theme = host.n();

            palette = theme.Palettes[item.PaletteColor];

            palette.ApplyTheme(theme);

            highlightDays = theme.HighlightDayStatus;

            base.Style = new Style();

            base.Style.BackColor = palette.WorkHour;

            if (theme.ShowNavigationPanels)
            {
                navigationStyle = palette.NavigationPane.Clone();

                Palette.EnsureReadableForeColor(navigationStyle);
            }

            if (rowCount > 1)
            {
                ((Element)base.Columns[0]).Width = ((Element)base.Columns[columnCount - 1]).Width = 0;

                if (schedule.IsGrouped)
                {
                    if (theme.Office2007GroupTabs)
                    {
                        // The group's own color is used only when a group object exists and its
                        // color is neither zero nor transparent; otherwise the palette's day
                        // header border color is used.
                        if (this.GroupObject() != null && !ColorUtil.IsZeroColor(this.GroupObject().Color) && this.GroupObject().Color != Color.Transparent)
                        {
                            groupHeaderStyle = Palette.CloneWithColors(palette.DayViewDayName, this.GroupObject().Color, theme.Header.BackColor, this.GroupObject().Color);
                        }
                        else
                        {
                            groupHeaderStyle = Palette.CloneWithColors(palette.DayViewDayName, palette.DayHeaderBorder, theme.Header.BackColor, palette.Border);
                        }

                        groupHeaderStyle.GradientMode = GradientMode.Linear;

                        // A three-point blend with factors 0.8, 0.1 and 0 at positions 0, 0.5 and
                        // 1, so the shading fades out from the start of the gradient to its end.
                        groupHeaderStyle.GradientBlend = new System.Drawing.Drawing2D.Blend(3);

                        groupHeaderStyle.GradientBlend.Positions = new float[] { 0f, 0.5f, 1f };

                        groupHeaderStyle.GradientBlend.Factors = new float[] { 0.8f, 0.1f, 0f };
                    }

                    else
                    {
                        if (this.GroupObject() != null && !ColorUtil.IsZeroColor(this.GroupObject().Color) && this.GroupObject().Color != Color.Transparent)
                        {
                            groupHeaderStyle = Palette.CloneWithColors(palette.DayViewDayName, this.GroupObject().Color, Color.Empty, palette.Border);
                        }
                        else
                        {
                            groupHeaderStyle = Palette.CloneWithColors(palette.DayViewDayName, palette.DayHeaderBorder, Color.Empty, palette.Border);
                        }

                        groupHeaderStyle.Border = new Thickness(1);
                    }

                    groupHeaderStyle.Padding = new Thickness(4);

                    groupHeaderStyle.HorizontalAlignment = Alignment.Center;

                    groupHeaderStyle.VerticalAlignment = Alignment.Far;

                    Palette.EnsureReadableForeColor(groupHeaderStyle);

                    // The hot (hover) style is a copy of the normal style, changed only to a bold
                    // font when a font is set.
                    groupHeaderStyle.Hot = groupHeaderStyle.Clone();

                    if (groupHeaderStyle.Font != null)
                    {
                        groupHeaderStyle.Hot.Font = new Font(groupHeaderStyle.Font, System.Drawing.FontStyle.Bold);
                    }

                    BeforeGroupHeaderFormatEventArgs args = new BeforeGroupHeaderFormatEventArgs(this.GroupItem(), groupHeaderStyle, theme.Office2007GroupTabs);

                    // Handlers may replace the style, the HTML and the triangle tab flag. The
                    // style is read back from args, and the later cells are built from args
                    // values, so handler changes take effect.
                    schedule.RaiseBeforeGroupHeaderFormat(args);

                    groupHeaderStyle = args.Style;

                    if (theme.Office2007GroupTabs)
                    {
                        // The side tabs reuse the header colors without the gradient. Each has a
                        // single border on its outer side and spans every row below the header.
                        Style leftStyle = groupHeaderStyle.Clone();

                        leftStyle.Border = new Thickness(1, 0, 0, 0);

                        leftStyle.GradientMode = GradientMode.None;

                        leftStyle.VerticalAlignment = Alignment.Stretch;

                        base[1, 0].Element = new ValueElement(leftStyle, "");

                        base[1, 0].RowSpan = rowCount - 1;

                        Style rightStyle = leftStyle.Clone();

                        rightStyle.Border = new Thickness(0, 0, 1, 0);

                        base[1, columnCount - 1].Element = new ValueElement(rightStyle, "");

                        base[1, columnCount - 1].RowSpan = rowCount - 1;

                        // With tabs, the header sits in row 0 across all columns, including both
                        // edge columns.
                        groupHeader = new GroupHeaderPanel(args.Html, this.GroupItem(), groupHeaderStyle, theme.Header, args.TriangleTab);

                        base[0, 0].Element = groupHeader;

                        base[0, 0].ColSpan = columnCount;

                        ((Element)base.Columns[0]).Width = ((Element)base.Columns[columnCount - 1]).Width = 3;
                    }

                    else
                    {
                        // Without tabs, the header covers only the inner columns 1 through
                        // columnCount-2 and leaves the edge columns empty.
                        groupHeader = new GroupHeaderPanel(args.Html, this.GroupItem(), groupHeaderStyle, theme.TimeRuler, args.TriangleTab);

                        base[0, 1].Element = groupHeader;

                        base[0, 1].ColSpan = columnCount - 2;
                    }
                }
            }
        }


        /// <summary>
        /// Removes the element from both the appointment panel and the view's list, so later
        /// lookups and the navigation visibility check no longer see it.
        /// </summary>
        protected virtual void RemoveAppointmentElement(AppointmentElement element)
        {
            appointmentPanel.RemoveAppointment(element);

            appointmentElements.Remove(element);
        }

        internal virtual void ArrangeAppointmentElement(AppointmentElement element)
        {
            // After calling element.s, the subclass RefreshLayout runs so the grid reflects the
            // change.
            element.s();

            this.RefreshLayout();
        }

        public BaseObject GroupObject()
        {
            return groupObject;
        }

        private void SetGroupObject(BaseObject value)
        {
            groupObject = value;
        }

        internal ScheduleGroupItem GroupItem()
        {
            return groupItem;
        }

        internal void SetGroupItem(ScheduleGroupItem value)
        {
            groupItem = value;
        }

        /// <summary>
        /// Matches by reference on element.i, collects every element for that appointment, and
        /// returns them sorted with AppointmentElement.a. An appointment with no elements gives an
        /// empty list.
        /// </summary>
        internal List<AppointmentElement> GetAppointmentElements(Appointment appointment)
        {
            List<AppointmentElement> result = new List<AppointmentElement>();

            foreach (AppointmentElement element in appointmentElements)
            {
                if (object.ReferenceEquals(element.i(), appointment))
                {
                    result.Add(element);
                }
            }

            result.Sort(AppointmentElement.a);

            return result;
        }

        protected bool ContainsAppointment(Appointment appointment)
        {
            foreach (AppointmentElement element in appointmentElements)
            {
                if (object.ReferenceEquals(appointment, element.i()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the element locally first, then passes it to host.a.
        /// </summary>
        internal void RemoveAppointment(AppointmentElement element)
        {
            this.RemoveAppointmentElement(element);

            host.a(element);
        }

        /// <summary>
        /// Empties only the view's list; the appointment panel and the day panels are not touched
        /// here.
        /// </summary>
        internal void ClearAppointments()
        {
            appointmentElements.Clear();
        }

        /// <summary>
        /// Clears appointments from each day panel when the day dictionary exists, then resets the
        /// appointment panel layout, which must already be set.
        /// </summary>
        internal virtual void UpdateDayElements(bool reset)
        {
            if (dayElements != null)
            {
                foreach (TimeRangePanel day in dayElements.Values)
                {
                    day.ClearAppointments();
                }
            }

            appointmentPanel.ResetLayout(reset);
        }

        protected void CreateNavigationPanels()
        {
            // Does nothing unless the theme shows navigation panels, which is also the only case
            // where navigationStyle was created.
            if (theme.ShowNavigationPanels)
            {
                CultureInfo culture = calendarInfo.CultureInfo;

                TextDirection direction = TextDirection.Vertical;

                // Japanese, Chinese and Korean cultures, as well as right-to-left layout, use
                // rotated vertical text instead of plain vertical text.
                if (culture.TwoLetterISOLanguageName == "ja" || culture.TwoLetterISOLanguageName == "zh" || culture.TwoLetterISOLanguageName == "ko" || base.RightToLeft)
                {
                    direction = TextDirection.VerticalRotated;
                }

                // Under right-to-left the leading cell reads "Next" and starts at MaxValue.
                // Left-to-right swaps the labels, so the leading cell reads "Previous".
                // UpdateNavigationPanels gives the forward date to whichever cell reads "Next".
                if (base.RightToLeft)
                {
                    nextNavigator = new LeadingDayCell(navigationStyle, Win.MisaVia.Localization.Strings.NavigationElements["Next", culture], direction, DateTime.MaxValue);
                    previousNavigator = new TrailingDayCell(navigationStyle, Win.MisaVia.Localization.Strings.NavigationElements["Previous", culture], direction, DateTime.MinValue);
                }
                else
                {
                    nextNavigator = new LeadingDayCell(navigationStyle, Win.MisaVia.Localization.Strings.NavigationElements["Previous", culture], direction, DateTime.MinValue);
                    previousNavigator = new TrailingDayCell(navigationStyle, Win.MisaVia.Localization.Strings.NavigationElements["Next", culture], direction, DateTime.MaxValue);
                }

                // The navigators are forced to left-to-right after creation, whatever the view's
                // own setting.
                nextNavigator.RightToLeft = previousNavigator.RightToLeft = false;

                ((ArrayList)host.Children).Add(this.nextNavigator);

                ((ArrayList)host.Children).Add(this.previousNavigator);

                using (Graphics graphics = Graphics.FromHwnd(host.aa().Handle))
                {
                    // The text is vertical, so the panel width comes from the measured height of
                    // "MM" plus padding, border and 2 pixels. For example, a height of 14, padding
                    // 4 and border 2 gives a width of 22.
                    Size size = nextNavigator.Measure(navigationStyle, graphics, "MM");

                    previousNavigator.Width = nextNavigator.Width = size.Height + navigationStyle.Padding.Height + navigationStyle.Border.Height + 2;
                }

                this.UpdateNavigationPanels();
            }
        }

        internal void UpdateNavigationPanels()
        {
            if (previousNavigator == null)
            {
                return;
            }

            // Both panels are visible only while this view holds no appointment elements;
            // otherwise the date search is skipped.
            previousNavigator.Visible = nextNavigator.Visible = appointmentElements.Count == 0;

            if (previousNavigator.Visible)
            {
                DayCollection days = host.aam;

                DateList dates = days.dateList;

                DateTime nextDate = dates.GetNextDate(host.y());

                string groupBy = schedule.GroupBy;

                bool found = false;

                // Steps forward through the date list from host.y until a day has an appointment
                // in this group, or the date reaches DateTime.MaxValue.
                while (nextDate < DateTime.MaxValue)
                {
                    foreach (Appointment appointment in days.c(nextDate).c())
                    {
                        if (appointment.IsGroupMember(this.GroupObject(), groupBy))
                        {
                            found = true;

                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }

                    nextDate = dates.GetNextDate(nextDate);
                }

                // Mirrors the forward scan, stepping backward from host.p until a match is found
                // or the date reaches DateTime.MinValue.
                DateTime previousDate = dates.GetPreviousDate(host.p());

                found = false;

                while (previousDate > DateTime.MinValue)
                {
                    foreach (Appointment appointment in days.c(previousDate).c())
                    {
                        if (appointment.IsGroupMember(this.GroupObject(), groupBy))
                        {
                            found = true;

                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }

                    previousDate = dates.GetPreviousDate(previousDate);
                }

                // A date past the calendar's LastDate or before its FirstDate is replaced by
                // MaxValue or MinValue before being passed to the navigator. The forward date goes
                // to the cell labelled "Next" for the current direction.
                if (base.RightToLeft)
                {
                    nextNavigator.a(nextDate > calendarInfo.LastDate ? DateTime.MaxValue : nextDate);

                    previousNavigator.a(previousDate < calendarInfo.FirstDate ? DateTime.MinValue : previousDate);
                }
                else
                {
                    previousNavigator.a(nextDate > calendarInfo.LastDate ? DateTime.MaxValue : nextDate);

                    nextNavigator.a(previousDate < calendarInfo.FirstDate ? DateTime.MinValue : previousDate);
                }

                this.PositionNavigationPanels();
            }
        }

        /// <summary>
        /// Returns false without moving anything when the navigators are missing or hidden, or when
        /// the host height is 0.
        /// </summary>
        internal virtual bool PositionNavigationPanels()
        {
            int height, originY;

            Rectangle bounds = host.aa().Bounds;

            height = bounds.Height;

            if (nextNavigator == null || !nextNavigator.Visible || height == 0)
            {
                return false;
            }

            Point point = host.GetScrollOrigin();

            originY = point.Y;

            // Each panel is one third of the host height and sits one third of the way down the
            // area below the scroll origin, shifted by the scroll position. For a height of 600,
            // origin 60 and scroll 0: height 200, top 60 + 540/3 = 240.
            previousNavigator.Height = nextNavigator.Height = height / 3;

            point = host.aa().ScrollPosition;

            previousNavigator.Top = nextNavigator.Top = originY + (height - originY) / 3 - point.Y;

            // The trailing panel hugs the right edge of gridPanel and the leading panel its left
            // edge, both offset by the view's left position and the edge column width.
            previousNavigator.Left = base.Left + ((Element)base.Columns[0]).Width + gridPanel.Left + gridPanel.Width - previousNavigator.Width;

            nextNavigator.Left = base.Left + ((Element)base.Columns[0]).Width + gridPanel.Left;

            return true;
        }

        internal void DistributeColumnWidths(int width, int fixedColumn, int fixedWidth)
        {
            int columnCount = base.Columns.Count;

            // Both edge columns share column 0's width, so twice that width is taken off before
            // sharing out the rest.
            width -= ((Element)base.Columns[0]).Width * 2;

            int first = 1;

            if (fixedColumn >= 0)
            {
                ((Element)base.Columns[fixedColumn]).Width = fixedWidth;

                width -= fixedWidth;

                // With a fixed column, its width is also taken off and the distribution loops
                // start at index 2 instead of 1.
                first++;
            }

            int visibleCount = 0;

            for (int i = first; i < columnCount - 1; i++)
            {
                if (((Element)base.Columns[i]).Visible)
                {
                    visibleCount++;
                }
            }

            // The width is split evenly over the visible inner columns. The last visible inner
            // column takes the remainder so the total is exact. For example, 594 pixels over 4
            // columns gives 148, 148, 148 and 150.
            int columnWidth = width / visibleCount;

            for (int i = first; i < columnCount - 2; i++)
            {
                if (((Element)base.Columns[i]).Visible)
                {
                    ((Element)base.Columns[i]).Width = columnWidth;
                }
            }

            for (int i = columnCount - 2; i >= first; i--)
            {
                if (((Element)base.Columns[i]).Visible)
                {
                    ((Element)base.Columns[i]).Width = width - (visibleCount - 1) * columnWidth;

                    return;
                }
            }
        }

        /// <summary>
        /// The base version returns the width unchanged; subclasses may override it.
        /// </summary>
        internal virtual int AdjustColumnWidth(int width)
        {
            return width;
        }

        /// <summary>
        /// The base version does nothing.
        /// </summary>
        internal virtual void SetTimeOffset(TimeSpan offset)
        {
        }

        internal void RefreshGroupHeader()
        {
            if (groupHeader != null)
            {
                groupHeader.UpdateHotState();
            }

            // Selection is refreshed only when the group item is not selected.
            if (!this.GroupItem().IsSelected)
            {
                this.UpdateSelection();
            }
        }

        /// <summary>
        /// groupHeader exists only for grouped, multi-row views, so call this only in that case.
        /// </summary>
        internal Size MeasureGroupHeader(Graphics graphics)
        {
            groupHeader.Layout(graphics);

            return groupHeader.Size;
        }

        /// <summary>
        /// Walks up the parent chain from the hit element and returns the first TimeRangePanel or
        /// DayCellElement. Returns null if there is none, or if nothing was hit.
        /// </summary>
        protected Element HitTestElement(Point point)
        {
            Element element = gridPanel.HitTest(point);

            while (element != null)
            {
                if (element is TimeRangePanel || element is DayCellElement)
                {
                    return element;
                }

                element = element.Parent;
            }

            return null;
        }

        internal abstract void RefreshLayout();

        internal abstract void SetDate(DateTime date);

        internal abstract void UpdateSelection();

        internal abstract DateTime? GetSelectedDate();

        internal abstract Element GetElementAt(Point point);

        internal abstract AppointmentElement CreateAppointmentElement(Appointment appointment, DateTime start, DateTime end);
    }
}
