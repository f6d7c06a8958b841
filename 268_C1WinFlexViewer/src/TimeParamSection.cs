using C1.Win.BeldaTor;
using System;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Edits a time-only parameter, while the date part is carried through unchanged.
    /// </summary>
    class TimeParamSection : BaseParamSection
    {
        InputTimePicker _timePicker;

        // we don't present date here, so use this to keep potential date part
        DateTime _dt;

        internal override void CreateBody(InputComponentCollection coll)
        {
            _timePicker = new InputTimePicker();
            _timePicker.StandardFormat = InputTimeFormat.ShortTime;

            // common handler for all value changes
            _timePicker.ChangeCommitted += (sender, e) => OnValueChanged();
            coll.Add(_timePicker);
        }

        internal override void InternalUpdateWidth(int width)
        {
            _timePicker.Width = width;
        }

        internal override void InternalCopyValueToSection()
        {
            bool dataCopied = false;
            if (_p.Value is DateTime)
            {
                _dt = (DateTime)(_p.Value);
                _timePicker.Value = _dt.TimeOfDay;
                dataCopied = true;
            }

            if (!dataCopied)
            {
                _timePicker.ValueIsNull = true;
                // With no prior value, the date is today's date at the moment the value is loaded.
                _dt = DateTime.Today;
            }
        }
        internal override void InternalCopyValueToParameter()
        {
            // assume empty date for empty value
            if (!_timePicker.ValueIsNull)
            {
                // For example, a value at 09:00 with 17:30 picked becomes the same day at 17:30.
                _p.Value = _dt.Date.Add(_timePicker.Value);
            }
            else
            {
                _p.Value = null;
            }
        }

        internal override bool HasValue()
        {
            // parameter always returns some valid time value (perhaps NULL), so it is
            // just enough to check that the time is present as well
            return !_timePicker.ValueIsNull;
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && _timePicker.ValueIsNull)
            {
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            }
            // Always returns true; a missing required time is reported only through errMsg.
            return true;
        }

        internal override void InternalFocus()
        {
            _timePicker.Focus();
        }
    }
}
