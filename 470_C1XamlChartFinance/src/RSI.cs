using DorviRo.Finance;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents the Relative Strength Index (RSI) series.
    /// </summary>
    public class RSI : IndicatorBase
    {
        internal override BaseIndicatorCalculator CreateCalculator()
        {
            // Period and calculation live in the calculator. This class only binds it to the
            // series.
            return new RsiCalculator();
        }
    }
}
