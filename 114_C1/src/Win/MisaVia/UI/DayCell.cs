/*
 * Week-label cell in column 0 of a CalendarGrid row, showing a week number or nothing. Clicking
 * it, or dragging across it, selects the whole week that starts at its stored date. It finds its
 * CalendarPanel lazily through the parent grid and keeps the panel's drag flags in step with the
 * mouse.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class DayCell : ValueElement
    {
        internal DayCell(Style style, int value, DateTime firstDayOfWeek)
        {
            _firstDayOfWeek = firstDayOfWeek;
            this.Style = style;
            this.Value = value;
            this.HitTestable = true;
            this.ShowFocusRectangle = false;
        }
        /// <summary>
        /// Used when week numbers are hidden: the value is blank and a fresh style carries only the
        /// label cursor.
        /// </summary>
        internal DayCell(Style style, DateTime firstDayOfWeek)
        {
            _firstDayOfWeek = firstDayOfWeek;
            this.Style = new Style();
            this.Style.Cursor = style.Cursor;
            this.Value = "";
            this.HitTestable = true;
            this.ShowFocusRectangle = false;
        }
        private CalendarPanel _model;
        private CalendarPanel model
        {
            get 
            {
                if (_model == null)
                {
                    // Resolved on first use, so the cell must already sit inside a CalendarGrid.
                    _ctr = this.GetParentOfType(typeof(CalendarGrid)) as CalendarGrid;
                    _model = _ctr.Schedule;
                }
                return _model;
            }
        }


        DateTime _firstDayOfWeek;
        CalendarGrid _ctr;

        public override void OnMouseEnterHover(EventArgs e)
        {
            // Dragging appends each week that is hovered while the left button is held.
            if (this.model.isDragging && (Control.MouseButtons & MouseButtons.Left) != 0)
            {
                this.model.SelectWeek(_firstDayOfWeek, SelectionMode.SelectAppend);
            }
        }
        public override void OnMouseDown(MouseEventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Left) != 0)
            {
                this.model.isDragging = true;
                this.model.dragStart = _firstDayOfWeek;
                SelectionMode sf = SelectionMode.Select;
                if ((Control.ModifierKeys & Keys.Control) != 0)
                {
                    sf = SelectionMode.SelectCtrl;
                }
                // Shift is checked last, so with both Ctrl and Shift held the mode is
                // SelectAppend.
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    sf = SelectionMode.SelectAppend;
                }
                this.model.SelectWeek(_firstDayOfWeek, sf);
            }
        }
        public override void OnMouseUp(MouseEventArgs e)
        {
            this.model.isDragging = false;
            this.model.dragStart = DateTime.MinValue;
            base.OnMouseUp(e);
        }
    }
}
