/*
 * Clickable, focusable day cell whose value is its date. It restyles itself whenever its date
 * changes, and it forwards mouse, keyboard and tooltip requests to the owning CalendarPanel, which
 * it finds lazily through the parent CalendarGrid. A keyboard move computes a new date, clamps it
 * to the calendar's range, selects it and moves focus to that date's cell when the date is on the
 * page.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class DayItem : ValueElement, IToolTipElement
    {
        private CalendarGrid _ctr;
        private CalendarPanel _model;

        internal DayItem(DateTime d, bool readonlySelection)
        {
            this.Value = d;
            // A read-only item receives neither mouse hits nor focus.
            this.HitTestable = this.Focusable = !readonlySelection;
            this.ShowFocusRectangle = false;
        }

        internal DayItem(DateTime d)
            : this(d, false)
        {
            ;
        }

        internal DateTime Date
        {
            get
            {
                return (DateTime)this.Value;
            }
            set
            {
                this.Value = value;
                // Needs a parent CalendarGrid, since the style comes from that grid's GetDayStyle;
                // before an item is placed, BuildLayout passes the date through the constructor
                // instead.
                this.Style = this.GetPanel().GetDayStyle(this);
            }
        }

        /// <summary>
        /// GetModel and GetPanel each fill both cached fields from one parent lookup, whichever
        /// runs first.
        /// </summary>
        private CalendarPanel GetModel()
        {
            if (_model == null)
            {
                _ctr = this.GetParentOfType(typeof(CalendarGrid)) as CalendarGrid;
                _model = _ctr.Schedule;
            }
            return _model;
        }

        private CalendarGrid GetPanel()
        {
            if (_ctr == null)
            {
                _ctr = this.GetParentOfType(typeof(CalendarGrid)) as CalendarGrid;
                _model = _ctr.Schedule;
            }
            return _ctr;
        }

        public override void OnMouseEnterHover(EventArgs e)
        {
            this.GetModel().HandleDayCellDrag(this);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            this.GetModel().HandleDayCellPress(this);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            this.GetModel().EndDrag();
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            DateTime date;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    // Left and Right swap in right-to-left, so the arrows follow the visual
                    // direction.
                    date = (this.Date.AddDays(this.GetModel().RightToLeft ? 1 : -1));
                    break;
                case Keys.Right:
                    date = (this.Date.AddDays(this.GetModel().RightToLeft ? -1 : 1));
                    break;
                case Keys.Up:
                    date = this.Date.AddDays(-7);
                    break;
                case Keys.Down:
                    date = this.Date.AddDays(7);
                    break;
                // PageUp and PageDown move a month, or a year with Ctrl. AddMonths clamps the day,
                // so January 31 plus one month is the last day of February.
                case Keys.PageUp:
                    if ((Control.ModifierKeys & Keys.Control) != 0)
                    {
                        date = this.Date.AddYears(-1);
                    }
                    else
                    {
                        date = this.Date.AddMonths(-1);
                    }
                    break;
                case Keys.PageDown:
                    if ((Control.ModifierKeys & Keys.Control) != 0)
                    {
                        date = this.Date.AddYears(1);
                    }
                    else
                    {
                        date = this.Date.AddMonths(1);
                    }
                    break;
                case Keys.Home:
                    date = DateTime.Today;
                    break;
                // End and any other key return without marking the event handled.
                case Keys.End:
                default:
                    return;
            }

            // The new date is clamped to the calendar's FirstDate..LastDate range before it is
            // selected.
            if (date < this.GetModel().GetCalendarInfo().FirstDate)
            {
                date = this.GetModel().GetCalendarInfo().FirstDate;
            }
            if (date > this.GetModel().GetCalendarInfo().LastDate)
            {
                date = this.GetModel().GetCalendarInfo().LastDate;
            }

            SelectionMode sf = SelectionMode.Select;
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                sf = SelectionMode.SelectAppend;
            }

            this.GetModel().SelectDate(date, sf);
            // Focus moves only if the new date has a cell on the current page after selection.
            DayItem day = this.GetModel().GetDayCell(date);
            if (day != null)
            {
                day.Focus();
            }
            e.Handled = true;
        }

        #region ** Tooltip

        string IToolTipElement.ToolTipText
        {
            get
            {
                // Tooltip text comes from the BeforeDayTooltipFormat handlers; cancelling yields
                // an empty string.
                BeforeDayTooltipShowEventArgs e = new BeforeDayTooltipShowEventArgs(this.Date);
                this.GetModel().GetCalendar().OnBeforeDayTooltipFormat(e);
                if (e.Cancel)
                {
                    return string.Empty;
                }
                else
                {
                    return e.Text;
                }
            }
        }

        #endregion
    }
}
