/*
 * Value holder pairing a TimescaleUnits value with an amount and a label string, all set by its
 * constructor.
 */
namespace C1.Win.RenvaLin
{
    internal struct TimescaleSpec
    {
        internal TimescaleUnits Units;
        internal int Amount;
        internal string Label;

        internal TimescaleSpec(TimescaleUnits units, int amount, string label)
        {
            this.Units = units;
            this.Amount = amount;
            this.Label = label;
        }
    }
}
