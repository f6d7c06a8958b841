/*
 * Edits a floating-point parameter in a fixed-point numeric box. Parameter values of type double,
 * float, decimal, int or long are shown by converting them to decimal; any other value, null
 * included, leaves the box empty. Edits are written back as double, and an empty box becomes null.
 */
using System;
using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.FlexViewer
{
    class FloatParamSection : BaseParamSection
    {
        InputNumericBox _numBox;

        internal override void CreateBody(InputComponentCollection coll)
        {
            _numBox = new InputNumericBox();
            _numBox.StandardFormat = InputNumberFormat.FixedPoint;
            // Lo, mid and hi all set to -1 turn on all 96 mantissa bits at scale 0, so this is
            // decimal.MinValue and the next line decimal.MaxValue: the box gets no narrower range
            // than decimal itself.
            _numBox.Minimum = new Decimal(-1, -1, -1, true, 0);
            _numBox.Maximum = new Decimal(-1, -1, -1, false, 0);
            _numBox.ChangeCommitted += (sender, e) => OnValueChanged();
            coll.Add(_numBox);
        }

        internal override void InternalUpdateWidth(int width)
        {
            _numBox.Width = width;
        }

        internal override void InternalCopyValueToSection()
        {
            // render empty string by default
            bool dataCopied = true;
            if (_p.Value is System.Double)
            {
                // Convert.ToDecimal throws OverflowException for NaN, infinities or magnitudes
                // beyond the decimal range, and keeps at most 15 significant digits from a double.
                _numBox.Value = Convert.ToDecimal((double)_p.Value);
            }
            else if (_p.Value is System.Single)
            {
                _numBox.Value = Convert.ToDecimal((float)_p.Value);
            }
            else if (_p.Value is System.Decimal)
            {
                _numBox.Value = (decimal)_p.Value;
            }
            else if (_p.Value is System.Int32)
            {
                _numBox.Value = (int)_p.Value;
            }
            else if (_p.Value is System.Int64)
            {
                _numBox.Value = (long)_p.Value;
            }
            else
            {
                dataCopied = false;
            }

            if (!dataCopied)
            {
                _numBox.ValueIsNull = true;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            // assume empty number for empty value
            if (!_numBox.ValueIsNull)
            {
                // The write-back is always a double whatever type came in, so a decimal with more
                // than about 15 significant digits loses precision here.
                _p.Value = Convert.ToDouble(_numBox.Value);
            }
            else
            {
                _p.Value = null;
            }
        }

        internal override bool HasValue()
        {
            // just make sure the number box contains some valid value
            return !_numBox.ValueIsNull;
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && _numBox.ValueIsNull)
            {
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            }
            return true;
        }

        internal override void InternalFocus()
        {
            _numBox.Focus();
        }
    }
}
