/*
 * Builds and maintains the time ruler column of a day view. It has a header cell and a scrollable
 * body (agl) whose content grid k holds two side-by-side panels with one label per time slot: hour
 * text on the left and minute text on the right. ApplyStyles derives the label styles and measures
 * hoursWidth, minutesWidth and Width. The constructor uses those values to size the panels and
 * pick each slot's style. UpdateLabels then fills only the labels that are visible and positions
 * the current-time element that CreateCurrentTimeIndicator adds to the parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class TimeRulerRow : ScheduleRowBase
    {
        int hoursWidth;
        int minutesWidth;
        GridLayoutPanel hoursPanel;
        GridLayoutPanel minutesPanel;
        C1.Framework.Style hourStyle, hourMinutesStyle;

        internal TimeRulerRow(DayView3 scheduleView, List<DateTime> times, bool allDay)
            : base(scheduleView, times, 2, 1, allDay) {
            this[0, 0].Element = new Element(agg.d().TimeRuler);
            k = new GridPanel(1, 2);
            hoursPanel = new GridLayoutPanel(times.Count - 1, 1);
            hoursPanel.Width = hoursWidth;
            minutesPanel = new GridLayoutPanel(times.Count - 1, 1);
            minutesPanel.Width = minutesWidth + 4;
            k[0, 0].Element = hoursPanel;
            k[0, 1].Element = minutesPanel;
            agl.ContentElement = k;
            this[1, 0].Element = agl;
            for (int i = 0; i < times.Count - 1; i++) {
                // A slot uses the hour styles when the boundary that ends it falls on a whole
                // hour; e.g. with times 8:00, 8:30, 9:00, slot 0 (8:00–8:30) gets l and m, and
                // slot 1 (8:30–9:00) gets hourStyle and hourMinutesStyle, which keep the bottom
                // border.
                bool isHour = times[i + 1].TimeOfDay.Minutes % 60 == 0;
                hoursPanel[i, 0].Element = new TextElement(isHour ? hourStyle : l);
                minutesPanel[i, 0].Element = new TextElement(isHour ? hourMinutesStyle : m);
            }

            GridColumn column = this.Columns[0];
            // The header cell, the body and the inner grid all share the width computed in
            // ApplyStyles.
            agl.Width = k.Width = this.Width;
            column.Width = this.Width;

            this.UpdateLabels();
        }

        internal override void UpdateLabels() {
            Rectangle bounds = agg.ScrollableRectangle;
            string pattern = Utils.ParseTimeFormatIntoTimePattern(agg.d().TimeRuler.Format, age.CultureInfo);
            string pattern2 = string.IsNullOrEmpty(agg.d().TimeRulerFormat2) ? "" : Utils.ParseTimeFormatIntoTimePattern(agg.d().TimeRulerFormat2, age.CultureInfo);
            bool foundFirstHour = false;
            TimeSpan prevTime = TimeSpan.Zero;
            for (int i = 0; i < minutesPanel.Rows.Count; i++) {
                DateTime time = agf[i];
                TimeSpan tod = time.TimeOfDay;
                TextElement hourLabel = (TextElement)hoursPanel[i, 0].Element;
                TextElement minuteLabel = (TextElement)minutesPanel[i, 0].Element;
                minuteLabel.Text = hourLabel.Text = "";
                // The first label actually drawn and every slot that starts on the hour use the
                // main pattern; other slots use pattern2, and when pattern2 is empty, the check
                // below leaves them blank.
                string pattern3 = !foundFirstHour || tod.Minutes % 60 == 0 ? pattern : pattern2;
                // hasTT holds only when agj is set and the pattern ends with the AM/PM designator
                // character "t".
                bool hasTT = !string.IsNullOrEmpty(agj) && pattern3.EndsWith("t");
                if (!string.IsNullOrEmpty(pattern3)) {
                    Rectangle tr = agg.GetBounds(minuteLabel);
                    tr.Intersect(bounds);
                    // A label gets text only if more than 10 by 10 pixels of it lies inside the
                    // scrollable area, so foundFirstHour marks the first visible row, not row 0.
                    if (tr.Width > 10 && tr.Height > 10) {
                        hourLabel.Text = b(tod, pattern3, hasTT).ToLower();
                        minuteLabel.Text = a(tod, pattern3, hasTT).ToLower();
                        if (!foundFirstHour) {
                            foundFirstHour = true;
                            if (hasTT) {
                                minuteLabel.Text = tod.TotalHours < 12 ? agj.ToLower() : agk.ToLower();
                            }
                        }
                        // A jump larger than TimeScale from the previous row starts a new run;
                        // e.g. TimeScale 30 minutes, previous 11:30, this 13:00: the 90-minute gap
                        // puts agj or agk into the minute label again.
                        if (hasTT && tod.Subtract(prevTime) > age.TimeScale) {
                            minuteLabel.Text = tod.TotalHours < 12 ? agj.ToLower() : agk.ToLower();
                        }
                    }
                }
                // prevTime advances on every row, including hidden ones, so the gap check compares
                // neighbouring slots.
                prevTime = tod;
            }
            if (agi != null) {
                agi.Visible = false;
                DateTime time = f();
                time = time.Date;
                DateTime now = DateTime.UtcNow;
                now = now.ToLocalTime();
                // curDate combines the date of f() with the local clock time, and the indicator
                // shows only when it falls in [f(), i()).
                DateTime curDate = time.Add(now.TimeOfDay);
                if (curDate >= f() && curDate < i()) {
                    int top = Rows[1].Top;
                    int ind = agf.BinarySearch(curDate);
                    if (ind < 0) {
                        // A negative BinarySearch result is the complement of the insertion index,
                        // so this yields the last slot starting before curDate; e.g. slots 8:00,
                        // 8:30, 9:00 and 8:40 give ~2, then 1. A time before the first slot gives
                        // -1 and is skipped.
                        ind = ~ind - 1;
                    }
                    if (ind >= 0 && agf[ind] <= curDate) {
                        time = agf[ind];
                        if (time.Add(agh.d()) >= curDate) {
                            Element row = ((GridPanel)k[0, 0].Element).Rows[ind];
                            // The multiplication runs before the integer division; e.g. row height
                            // 20, 10 minutes into a 30-minute span: 20*10/30 = 6. The -12 puts the
                            // 12-pixel element's bottom edge at that point.
                            agi.Top = row.Top + top - 12 + row.Height * (int)curDate.Subtract(agf[ind]).TotalMinutes / (int)agh.d().TotalMinutes + agh.i();
                            agi.Height = 12;
                            agi.Visible = true;
                            // Clips the element against the top of the body row: it is hidden if
                            // it lies wholly above, otherwise shortened; e.g. top 30 and Top 25
                            // give Height 7 at Top 30.
                            if (agi.Top < top) {
                                if (agi.Top + 12 < top) {
                                    agi.Visible = false;
                                    return;
                                }
                                agi.Height = agi.Top + 12 - top;
                                agi.Top = top;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Points above the body map to the date of e()[0]. Body points are scanned row by row, and
        /// the first row whose Top..Bottom holds y wins, so a shared edge belongs to the upper row.
        /// A miss returns DateTime.MinValue.
        /// </summary>
        internal override DateTime GetDateAt(Point point) {
            if (point.Y < this.Rows[1].Top) {
                return e()[0].Date;
            }
            int y = point.Y - this.Rows[1].Top - agh.i();
            GridRowCollection rows = this.hoursPanel.Rows;
            for (int i = 0; i < agf.Count - 1; i++) {
                if (y >= rows[i].Top) {
                    if (y <= rows[i].Bounds.Bottom) {
                        return e()[i];
                    }
                }
            }
            return DateTime.MinValue;
        }
        
        internal override void CreateCurrentTimeIndicator() {
            C1.Framework.Style style = agg.d().CurrentTime.Clone();
            // The clone loses its top border, and the element is added to the parent's children,
            // so SetIndicatorLeft must apply the same 3-pixel offset.
            style.Border = new Thickness(style.Border.Left, 0, style.Border.Right, style.Border.Bottom);
            agi = new TextElement(style);
            agi.Left = 3;
            agi.Width = Width - 3;
            agi.Height = 12;
            this.Parent.Children.Add(agi);
        }

        internal void SetIndicatorLeft(int x) {
            if (agi != null) {
                agi.Left = x + 3;
            }
        }

        protected override void ApplyStyles() {
            Style = agg.d().TimeRuler.Clone();
            Style.Padding = new Thickness(0);
            Style.Margins = new Thickness(4, 0);

            l = agg.d().TimeRuler.Clone();
            Thickness border = l.Border;
            Thickness padding = l.Padding;
            // The hour column takes 2 pixels off the bottom padding, and the minute column below
            // takes 2 off the top padding, without going below zero.
            l.Padding = new Thickness(padding.Left, padding.Top, padding.Right, Math.Max(0, padding.Bottom - 2));
            hourStyle = l.Clone();
            hourStyle.Border = new Thickness(0, border.Top, 0, border.Bottom);

            m = l.Clone();
            m.Padding = new Thickness(0, Math.Max(0, padding.Top - 2), padding.Right, padding.Bottom);
            m.VerticalAlignment = Alignment.Near;
            m.HorizontalAlignment = Alignment.Near;
            m.Font = agg.d().TimeRulerMinutesFont;

            hourMinutesStyle = m.Clone();
            hourMinutesStyle.Border = new Thickness(0, border.Top, border.Right, border.Bottom);

            // At scales of 30 minutes or less, plain hour-column rows drop their bottom border, so
            // only hour-ending rows draw a line there.
            if (age.TimeScale.Minutes <= 30) {
                l.Border = new Thickness(0, border.Top, 0, 0);
            }
            m.Border = new Thickness(0, border.Top, border.Right, (agg.d().ShowMinuteLine || age.TimeScale.Minutes > 30) ? 1 : 0);

            // The Graphics object is disposed after measuring. The sample "220" sizes the hour
            // text, agd gets at least 21, and the minute column fits agj or "m0".
            using (Graphics g = Graphics.FromHwnd(agg.Handle)) {
                Size size = new TextElement(l).Measure(g, "220");
                hoursWidth = size.Width + padding.Width;
                agd = Math.Max(21, size.Height + padding.Height);
                size = new TextElement(m).Measure(g, string.IsNullOrEmpty(agj) ? "m0" : agj);
                minutesWidth = size.Width + m.Padding.Width;

                Width = hoursWidth + minutesWidth + 8;
            }
        }

        public override void OnDoubleClick(EventArgs e) {
            // e must be a MouseEventArgs. The double-clicked time is added to CurrentDate when
            // agh.aan contains it, otherwise to agh.aan[0] or the first selected date, and it
            // selects one TimeScale before creating an appointment.
            Point viewPoint = agh.d(((System.Windows.Forms.MouseEventArgs)e).Location);
            if (viewPoint.Y >= this.Rows[1].Top) {
                TimeSpan timeOfDay = this.GetDateAt(viewPoint).TimeOfDay;
                if (timeOfDay.TotalMinutes >= 0) {
                    MisaVia schedule = agg.s();
                    DateTime date = schedule.CurrentDate.Date;
                    if (!agh.aan.Contains(date)) {
                        date = agh.aan[0];
                    }
                    if (date == DateTime.MinValue && schedule.selectedDateList.Count > 0) {
                        date = schedule.selectedDateList[0];
                    }
                    if (date != DateTime.MinValue) {
                        date = date.Add(timeOfDay);
                        schedule.SetSelection(date, date.Add(age.TimeScale));
                        schedule.CreateAppointment();
                    }
                }
            }
            base.OnDoubleClick(e);
        }
        
        public override bool OnMouseWheel(System.Windows.Forms.MouseEventArgs e) {
            // The wheel is forwarded to agl, so scrolling over the ruler moves its panels.
            return agl.OnMouseWheel(e);
        }

        internal override void ResizeHeight(int height) {
            int contentHeight = this.Parent.Height - this.Rows[0].Height;
            this.Rows[1].Height = contentHeight;
            // The panels are at least as tall as the visible body, and taller content scrolls.
            // After a dirty layout, the scroll position is restored from the parent, which must be
            // a DayView3.
            this.k.Height = hoursPanel.Height = minutesPanel.Height = Math.Max(height, contentHeight);
            if (IsDirty) {
                Layout();
                agl.ScrollPosition = new Point(0, ((DayView3)Parent).i());
            }
        }
    }
}
