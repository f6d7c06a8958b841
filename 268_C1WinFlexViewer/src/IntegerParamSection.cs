/*
 * Edits an integer parameter in a numeric box bounded to the Int32 range. Any signed or unsigned
 * integer type up to 64 bits is shown without conversion loss, while other types, null included,
 * leave the box empty. Edits are always written back as Int32, and an empty box becomes null.
 */
using System;
using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.FlexViewer
{
    class IntegerParamSection : BaseParamSection
    {
        InputNumericBox _numBox;

        internal override void CreateBody(InputComponentCollection coll)
        {
            _numBox = new InputNumericBox();
            _numBox.StandardFormat = InputNumberFormat.Decimal;
            // The bounds match Int32 so that values the box keeps within them can pass through
            // Convert.ToInt32 on write-back without overflow.
            _numBox.Minimum = new Decimal(Int32.MinValue);
            _numBox.Maximum = new Decimal(Int32.MaxValue);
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
            if (_p.Value is System.Int32)
            {
                _numBox.Value = (Int32)_p.Value;
            }
            else if (_p.Value is System.Int64)
            {
                // Int64 and UInt64 values convert to decimal exactly, so one beyond the Int32
                // range, e.g. 5,000,000,000, reaches the box as is; if it stays there,
                // Convert.ToInt32 in InternalCopyValueToParameter throws OverflowException.
                _numBox.Value = (Int64)_p.Value;
            }
            else if (_p.Value is System.UInt32)
            {
                _numBox.Value = (UInt32)_p.Value;
            }
            else if (_p.Value is System.UInt64)
            {
                _numBox.Value = (UInt64)_p.Value;
            }
            else if (_p.Value is System.Int16)
            {
                _numBox.Value = (Int16)_p.Value;
            }
            else if (_p.Value is System.UInt16)
            {
                _numBox.Value = (UInt16)_p.Value;
            }
            else if (_p.Value is System.Byte)
            {
                _numBox.Value = (Byte)_p.Value;
            }
            else if (_p.Value is System.SByte)
            {
                _numBox.Value = (SByte)_p.Value;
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
                // Convert.ToInt32 rounds a decimal to the nearest integer, with halves going to
                // the even one, so 2.5 would become 2 and 3.5 would become 4.
                _p.Value = Convert.ToInt32(_numBox.Value);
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

        /// <summary>
        /// Only a missing required value sets errMsg; the result is true either way.
        /// </summary>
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
