/*
 * Lays out a seven-day week view as one MonthView2 per visible group item, spanning whole weeks
 * from the first to the last allowed date. Navigation clamps a date into that range and moves to
 * its week start. LayoutColumns splits the client width among the items and sets row heights from
 * a third of the scrollable height. That same third (aaq) drives the wheel step. Appointment ends
 * and start shifts work in steps of one or two days, set by a day's position relative to
 * WeekStart.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class WeekView2 : ScheduleViewBase
    {
        internal WeekView2(ScheduleControl schedule, DayCollection days, DateTime date)
            : base(schedule, days) {
            if (date > aai.LastDate) {
                date = aai.LastDate;
            }
            NavigateTo(date.Date, false);
            BuildColumns(false);
        }

        protected override DateTime AdjustAppointmentEnd(Appointment appointment, DateTime start, DateTime end) {
            // diff is the day's index within the week; the +7 keeps it non-negative, e.g.
            // WeekStart Monday and start Sunday: (0-1+7)%7 = 6.
            int diff = ((int)start.DayOfWeek - (int)aai.WeekStart + 7) % 7;
            if (end.TimeOfDay != TimeSpan.Zero) {
                end = end.Date.AddDays(1);
            }
            // Ends with a time part are first rounded up to midnight. Days at index 0 or 2 may
            // span two days, and any other day is capped at one; e.g. Monday 10:00 to Wednesday
            // 09:00 becomes Thursday 00:00, then is capped to Wednesday 00:00.
            if ((diff == 0 || diff == 2) && end.Date.Subtract(start.Date).TotalDays >= 2) {
                end = start.Date.AddDays(2);
            }
            else if (end.Date != start.Date) {
                end = start.Date.AddDays(1);
            }
            return base.AdjustAppointmentEnd(appointment, start, end);
        }

        internal override int DayCount {
            get {
                return 7;
            }
        }

        internal override void SetDates(DateTime[] selectedDates_) {
            // Only the first selected date is used, so the array must hold at least one element.
            a(selectedDates_[0], true);
        }

        internal override int GetWheelStep(System.Windows.Forms.MouseEventArgs e) {
            // aaq is a third of the scrollable height, so one wheel step moves about the full
            // visible height.
            return aaq * 3;
        }
        
        internal override void BuildColumns(bool changed) {
            base.RightToLeft = aa().RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            this.z();
            this.ac();
            //calculate first and last days of the week
            DateTime start = aam.GetWeekStart(aai.FirstDate);
            DateTime end = aam.GetWeekEnd(aai.LastDate);
            foreach (ScheduleGroupItem item in q().VisibleGroupItems) {
                ab().Add(new MonthView2(this, aam, start, end, item));
            }
            a(p(), false);
        }

        protected override void NavigateTo(DateTime startDate, bool preventCurEvent) {
            if (startDate > aai.LastDate) {
                startDate = aai.LastDate;
            }
            if (startDate < aai.FirstDate) {
                startDate = aai.FirstDate;
            }
            b(aam.GetWeekStart(startDate));
        }

        protected override void ShiftStartBack(Appointment item) {
            DateTime start = item.Start;
            // A start on the last day of the week moves back one day, any other start moves back
            // two. The move is kept only if the first item's dayElements holds the new date.
            if (start.AddDays(1).DayOfWeek == aai.WeekStart) {
                start = start.AddDays(-1);
            }
            else {
                start = start.AddDays(-2);
            }
            if (ab()[0].dayElements.ContainsKey(start.Date))
                item.Start = start;
        }

        protected override void ShiftStartForward(Appointment item) {
            DateTime end = item.Start;
            if (end.AddDays(2).DayOfWeek == aai.WeekStart) {
                end = end.AddDays(1);
            }
            else {
                end = end.AddDays(2);
            }
            if (ab()[0].dayElements.ContainsKey(end.Date))
                item.Start = end;
        }

        public override void LayoutColumns(Graphics g) {
            if (ab().Count == 0)
                return;
            e(g);
            int width = aa().ClientSize.Width;
            // The gap u() is added back before dividing, e.g. 1000 px, gap 4, three items: 1004/3
            // - 4 = 330. When the remaining width exceeds one cell by less than a cell, the last
            // item takes all of it: 332 here.
            int cellWidth = (width + u()) / ab().Count - u();
            Size sz = new C1.Framework.TextElement(n().WeekDayHeader).Measure(g, "12D");
            aap = sz.Height + n().WeekDayHeader.Padding.Height + 2;
            aaq = (int)Math.Ceiling(aa().ScrollableRectangle.Height / 3.0);
            int otherRowsHeight = ab()[0].i() * aaq;

            if (cellWidth > 0 && aaq > 0) {
                foreach (ScheduleViewBase2 row in ab()) {
                    if (width > cellWidth && width - cellWidth < cellWidth) {
                        cellWidth = width;
                    }
                    if (row.Width != cellWidth) {
                        row.DistributeColumnWidths(cellWidth, -1, 0);
                    }
                    width -= cellWidth + u();
                    row.Rows[1].Height = otherRowsHeight;
                    row.Layout(g);
                }
            }
            i();
            base.LayoutColumns(g);
        }

    }
}
