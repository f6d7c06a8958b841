/*
 * Spin button that adds the spinner's Step to its value when clicked.
 */
using System.Windows.Forms;

internal class IncrementButton : SpinButtonElement
{
    public IncrementButton(NumericSpinner owner) : base(owner)
    {
    }

    protected override void OnClick()
    {
        Spinner.IncrementValue();
        base.OnClick();
    }
}
