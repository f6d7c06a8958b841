/*
 * Edits a date-and-time parameter with a date picker followed by a time picker, both reporting
 * committed changes through OnValueChanged. InternalCopyValueToSection splits a DateTime value
 * into its date and its time of day, and InternalCopyValueToParameter joins them again. An empty
 * date always means a null parameter value, while an empty time with a set date gives midnight of
 * that date.
 */
using System;
using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.FlexViewer
{
    class DateTimeParamSection : BaseParamSection
    {
        private const int MinDatePickerWidth = 100;
        private const int TimePickerWidth = 96;
        InputDatePicker _datePicker;
        InputTimePicker _timePicker;

        internal override void CreateBody(InputComponentCollection coll)
        {
            _datePicker = new InputDatePicker();
            _datePicker.StandardFormat = InputDateFormat.ShortDate;

            _datePicker.ChangeCommitted += (sender, e) => OnValueChanged();
            // BreakType.None keeps the time picker on the same row, which is what
            // InternalUpdateWidth assumes when it splits the width between the two pickers.
            _datePicker.Break = BreakType.None;
            coll.Add(_datePicker);

            _timePicker = new InputTimePicker();
            _timePicker.StandardFormat = InputTimeFormat.ShortTime;

            // common handler for all value changes
            _timePicker.ChangeCommitted += (sender, e) => OnValueChanged();
            coll.Add(_timePicker);
        }
        internal override void InternalUpdateWidth(int width)
        {
            // The date picker gets what is left after the fixed time picker and the panel spacing,
            // but never less than 100; e.g. width 300 with spacing 4 gives 300 - 4 - 96 = 200,
            // while width 150 gives 100.
            _datePicker.Width = Math.Max(MinDatePickerWidth, width - InputPanel.ChildSpacing.Width - TimePickerWidth);
            _timePicker.Width = TimePickerWidth;
        }
        internal override void InternalCopyValueToSection()
        {
            bool dataCopied = false;
            if (_p.Value is DateTime)
            {
                DateTime dt = (DateTime)_p.Value;
                _datePicker.Value = dt.Date;
                _timePicker.Value = dt.TimeOfDay;
                dataCopied = true;
            }

            // Any value that is not a DateTime, null included, leaves both pickers empty.
            if (!dataCopied)
            {
                _datePicker.ValueIsNull = true;
                _timePicker.ValueIsNull = true;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            // assume empty date for empty value            
            if (_datePicker.ValueIsNull)
            {
                _p.Value = null;
                return;
            }

            DateTime dt = _datePicker.Value.Date;
            // The time is only added when present, so a date with an empty time yields that date
            // at 00:00.
            if (!_timePicker.ValueIsNull)
            {
                dt = dt.Add(_timePicker.Value);
            }
            _p.Value = dt;
        }

        internal override bool HasValue()
        {
            // parameter always returns some valid date value (perhaps NULL), so it is
            // just enough to check that the date is present as well
            return !_datePicker.ValueIsNull;
        }

        /// <summary>
        /// A missing required date only sets errMsg; the method still returns true.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && _datePicker.ValueIsNull)
            {
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            }
            return true;
        }

        internal override void InternalFocus()
        {
            _datePicker.Focus();
        }
    }
}
