/*
 * Wraps MonthCalendar with its own selected date and min/max range, which may be wider than the
 * base control accepts. Value, NewMinDate and NewMaxDate keep their stored values, and each setter
 * pushes a clamped copy to the base control. ValidateValue first clamps into the control's own
 * range, then CalendarValidateValue clamps into the fixed 1753–9998 window. When the user picks a
 * date, OnDateSelected clamps it, updates Value and sets IsValueChanged only if the date actually
 * differed.
 */
using System;
using System.Windows.Forms;

namespace C1.Web.Wijmo.Controls.Design.GaldaZo
{
    /// <summary>
    /// Inherits System.Windows.Forms.MonthCalendar
    /// </summary>
    internal class InnerCalendar : MonthCalendar
    {
        #region fields

        /// <summary>
        /// Unlimited by default, so the own range starts as the full DateTime span and only the
        /// calendar clamp applies.
        /// </summary>
        private DateTime _maxDate = DateTime.MaxValue;
        private DateTime _minDate = DateTime.MinValue;
        private DateTime _value;
        private bool _isValueChanged = false;
        /// <summary>
        /// Bounds for what is pushed to the base control; stored field values outside them are kept
        /// unchanged.
        /// </summary>
        private static readonly DateTime MIN_MINDATE = new DateTime(1753, 1, 1, 0, 0, 0, 0); // minimum date
        private static readonly DateTime MAX_MAXDATE = new DateTime(9998, 12, 31, 23, 59, 59, 999); // maximum date
        #endregion end of fields.

        /// <summary>
        /// Initializes a new instance of the <see cref="InnerCalendar"/>.
        /// </summary>
        public InnerCalendar()
        {
        }

        #region properties

        /// <summary>
        /// Gets or sets the selected date, limited to the range between
        /// <see cref="NewMinDate"/> and <see cref="NewMaxDate"/>.
        /// </summary>
        public DateTime Value
        {
            get
            {
                // Clamped on read because the range can be narrowed after a value was stored. For
                // example, a value of 2020-05-01 followed by setting NewMaxDate to 2020-01-01
                // reads back as 2020-01-01.
                return ValidateValue(_value);
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    UpdateValueToCalendar();
                }
            }
        }

        public DateTime NewMaxDate
        {
            get
            {
                return _maxDate;
            }
            set
            {
                // Rejects a maximum below the current minimum. To move the range past the current
                // maximum, set NewMaxDate before NewMinDate; the reverse order would throw.
                if (value < this.NewMinDate)
                {
                    throw new ArgumentException("Invalid value.");
                }
                _maxDate = value;
                UpdateMaxDateToCalendar();
            }
        }

        public DateTime NewMinDate
        {
            get
            {
                return _minDate;
            }
            set
            {
                if (value > this.NewMaxDate)
                {
                    throw new ArgumentException("Invalid value.");
                }
                _minDate = value;
                UpdateMinDateToCalendar();
            }
        }

        /// <summary>
        /// Gets the value which indicates whether the value has changed.
        /// </summary>
        public bool IsValueChanged
        {
            get
            {
                return _isValueChanged;
            }
        }
        #endregion end of properties.

        #region methods

        private void UpdateValueToCalendar()
        {
            DateTime value = this.ValidateValue(_value);
            base.SelectionStart = this.CalendarValidateValue(value);
        }

        private void UpdateMaxDateToCalendar()
        {
            base.MaxDate = this.CalendarValidateValue(_maxDate);
        }

        private void UpdateMinDateToCalendar()
        {
            base.MinDate = this.CalendarValidateValue(_minDate);
        }

        private DateTime ValidateValue(DateTime value)
        {
            if (value > NewMaxDate) return NewMaxDate;
            if (value < NewMinDate) return NewMinDate;
            return value;
        }

        private DateTime CalendarValidateValue(DateTime value)
        {
            if (value > MAX_MAXDATE) return MAX_MAXDATE;
            if (value < MIN_MINDATE) return MIN_MINDATE;
            return value;
        }
        #endregion end of methods.

        #region events

        protected override void OnDateSelected(DateRangeEventArgs drevent)
        {
            // Reset on every selection so the flag reflects only the latest pick.
            this._isValueChanged = false;
            DateTime dt = this.ValidateValue(drevent.Start);
            if (this.Value != dt)
            {
                this.Value = dt;
                this._isValueChanged = true;
            }
            base.OnDateSelected(drevent);
        }
        #endregion end of events.
    }
}
