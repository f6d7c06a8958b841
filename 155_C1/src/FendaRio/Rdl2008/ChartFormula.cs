/*
 * Fifteen formulas numbered 0 to 14 by position, BollingerBands 0 and Median 14; the trailing
 * comma after Median is legal C#.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartFormula
	{
		BollingerBands,
		MovingAverage,
		ExponentialMovingAverage,
		TriangularMovingAverage,
		WeightedMovingAverage,
		MACD,
		DetrendedPriceOscillator,
		Envelopes,
		Performance,
		RateOfChange,
		RelativeStrengthIndex,
		StandardDeviation,
		TRIX,
		Mean,
		Median,
	}
}
