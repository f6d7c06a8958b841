/*
 * Text part of NumericSpinner. It limits keystrokes to numeric input and parses its text into the
 * owner's Value on Enter or when focus is lost. Up and Down keys and the mouse wheel are forwarded
 * to the owner's step methods, but only while spin buttons are shown.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

#region ** NumericTextBoxElement
internal class NumericTextBoxElement : TextBoxElement
{
    private NumericSpinner _owner;

    public NumericTextBoxElement(NumericSpinner owner)
    {
        _owner = owner;

        this.HitTestable = true;
        this.Focusable = true;
    }
    /// <summary>
    /// Scrolls the element into view in the hosting XView, then moves keyboard focus to the
    /// underlying text box control.
    /// </summary>
    public override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        ((XView)HostControl).ScrollIntoView(this);
        Control.Focus();
    }
    public override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        TryCreateDoubleBinding();
    }
    /// <summary>
    /// Returning true marks the wheel as consumed; a positive delta steps up and any other delta
    /// steps down.
    /// </summary>
    public override bool OnMouseWheel(MouseEventArgs e)
    {
        if (_owner.ShowSpinButtons)
        {
            if (e.Delta > 0) _owner.IncrementValue();
            else _owner.DecrementValue();
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Enter commits the typed text; arrow keys are left unhandled when spin buttons are hidden.
    /// </summary>
    public override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        switch (e.KeyCode)
        {
            case System.Windows.Forms.Keys.Return:
                TryCreateDoubleBinding();
                e.Handled = true;
                break;
            case System.Windows.Forms.Keys.Up:
                if (_owner.ShowSpinButtons)
                {
                    _owner.IncrementValue();
                    e.Handled = true;
                }
                break;
            case System.Windows.Forms.Keys.Down:
                if (_owner.ShowSpinButtons)
                {
                    _owner.DecrementValue();
                    e.Handled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Parses with NumberStyles.Number in the current culture, so "1,234.5" under en-US gives
    /// 1234.5. Text that fails to parse leaves Value unchanged, and the typed text stays on screen.
    /// </summary>
    void TryCreateDoubleBinding()
    {
        double result = _owner.Value;
        var NumberStyle = System.Globalization.NumberStyles.Number;

        if (Double.TryParse(this.Text, NumberStyle, System.Globalization.CultureInfo.CurrentCulture.NumberFormat, out result))
        {
            _owner.Value = result;
        }
    }

    protected override System.Windows.Forms.TextBox CreateTextBoxControl()
    {
        return new NumericTextBoxControl();
    }

    /// <summary>
    /// A character is rejected when it is printable and not a digit, with two exceptions. The
    /// currency decimal separator passes while the text has none yet. A '-' passes at the start
    /// when the text has no '-' or a selection will replace it.
    /// </summary>
    private class NumericTextBoxControl : SingleLineTextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            string currencyDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            bool contains = Text.Contains(currencyDecimalSeparator);

            bool selected = e.KeyChar.ToString() == currencyDecimalSeparator;
            bool negSymbol = e.KeyChar == '-';
            bool selectFirst = SelectionStart == 0 && (!Text.Contains("-") || SelectionLength > 0);
            if (!char.IsControl(e.KeyChar) && !char.IsNumber(e.KeyChar) && (!selected || contains) && !(negSymbol && selectFirst))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
#endregion
