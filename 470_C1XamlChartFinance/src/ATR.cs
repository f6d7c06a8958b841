using DorviRo.Finance;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents the Average True Range (ATR) series.
    /// </summary>
    public class ATR : IndicatorBase
    {
        internal override BaseIndicatorCalculator CreateCalculator()
        {
            // Period and calculation live in the calculator. This class only binds it to the
            // series.
            return new AtrCalculator();
        }
    }
}
