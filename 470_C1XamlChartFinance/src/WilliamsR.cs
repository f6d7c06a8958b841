using DorviRo.Finance;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents the Williams %R series.
    /// </summary>
    public class WilliamsR : IndicatorBase
    {
        internal override BaseIndicatorCalculator CreateCalculator()
        {
            // Period and calculation live in the calculator. This class only binds it to the
            // series.
            return new WilliamsRCalculator();
        }
    }
}
