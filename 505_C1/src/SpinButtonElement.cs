/*
 * Repeat button base that holds the NumericSpinner its subclasses step.
 */
using System.Windows.Forms;

internal class SpinButtonElement : C1.Framework.RepeatButtonElement
{
    public SpinButtonElement(NumericSpinner owner)
    {
        this.Spinner = owner;
    }

    protected NumericSpinner Spinner { get; private set; }
}
