/*
 * Spin button that subtracts the spinner's Step from its value when clicked.
 */
using System.Windows.Forms;

internal class DecrementButton : SpinButtonElement
{
    public DecrementButton(NumericSpinner owner) : base(owner)
    {
    }

    protected override void OnClick()
    {
        Spinner.DecrementValue();
        base.OnClick();
    }
}
