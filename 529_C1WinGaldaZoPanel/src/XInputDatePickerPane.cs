/*
 * Drop-down pane holding one calendar built for the owning date picker. Both style passes go
 * straight to the calendar and bypass the base per-element loops.
 */
using C1.Framework;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.GaldaZoPanel
{
    internal class XInputDatePickerPane : XInputDropDownPane
    {
        private XInputCalendar _calendar;

        internal XInputDatePickerPane(XInputDatePicker ownerDatePicker)
            : base(ownerDatePicker)
        {
            _calendar = new XInputCalendar(ownerDatePicker);
            Children.Add(_calendar);
        }

        #region Internal Methods

        #region Init methods (Childrens, TempData, Dispose)

        internal XInputCalendar Calendar
        {
            get { return _calendar; }
        }

        internal override ElementList GetElements()
        {
            // The empty list leaves the base Dispose with nothing to dispose, because the calendar
            // is not reported here.
            return InputUtil.EmptyElementList;
        }

        #endregion

        #region Style application

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            _calendar.ApplyStyleSet(xss);
        }

        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            _calendar.ApplyTheme(tss);
        }

        #endregion

        #endregion
    }
}
