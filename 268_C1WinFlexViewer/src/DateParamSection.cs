using System;
using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Edits a date-only parameter with a date picker, while the time of day is carried through
    /// unchanged.
    /// </summary>
    class DateParamSection : BaseParamSection
    {
        InputDatePicker _datePicker;

        // we don't present time here, so use this to keep potential time part
        TimeSpan _ts;

        internal override void CreateBody(InputComponentCollection coll)
        {
            _datePicker = new InputDatePicker();
            _datePicker.StandardFormat = InputDateFormat.ShortDate;

            _datePicker.ChangeCommitted += (sender, e) => OnValueChanged();
            coll.Add(_datePicker);
        }
        internal override void InternalUpdateWidth(int width)
        {
            _datePicker.Width = width;
        }
        internal override void InternalCopyValueToSection()
        {
            bool dataCopied = false;
            if (_p.Value is DateTime)
            {
                DateTime dt = (DateTime)(_p.Value);
                _datePicker.Value = dt.Date;
                // Kept so that writing back restores the time. For example, a value at 14:30
                // becomes the newly picked day at 14:30.
                _ts = dt.TimeOfDay;
                dataCopied = true;
            }

            if (!dataCopied)
            {
                _datePicker.ValueIsNull = true;
                // With no prior value, a picked date is stored at midnight.
                _ts = TimeSpan.Zero;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            // assume empty date for empty value
            if (!_datePicker.ValueIsNull)
            {
                _p.Value = _datePicker.Value.Date.Add(_ts);
            }
            else
            {
                _p.Value = null;
            }
        }

        internal override bool HasValue()
        {
            // parameter always returns some valid date value (perhaps NULL), so it is
            // just enough to check that the date is present as well
            return !_datePicker.ValueIsNull;
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && _datePicker.ValueIsNull)
            {
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            }
            // Always returns true; a missing required date is reported only through errMsg.
            return true;
        }

        internal override void InternalFocus()
        {
            _datePicker.Focus();
        }
    }
}
