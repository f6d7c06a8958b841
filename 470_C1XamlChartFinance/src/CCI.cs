using DorviRo.Finance;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents the Commodity Channel Index (CCI) series.
    /// </summary>
    public class CCI : IndicatorBase
    {
        internal override BaseIndicatorCalculator CreateCalculator()
        {
            // Period and calculation live in the calculator. This class only binds it to the
            // series.
            return new CciCalculator();
        }
    }
}
