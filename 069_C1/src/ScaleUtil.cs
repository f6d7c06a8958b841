// Written from its callers (AreaRenderer, BarRenderer, GanttRenderer, Interaction), in no part: the small clamping
// and flag helpers the 2D renderers and the mouse interaction use (068's renderers call the same clamp
// ChartPainter.Clamp).

/// <summary>
/// Clamping and flag helpers of the chart's renderers.
/// </summary>
internal static class ScaleUtil
{
	/// <summary>Keeps a screen coordinate inside the clip range [min, max].</summary>
	internal static float Map(float value, float min, float max)
	{
		return value < min ? min : (value > max ? max : value);
	}

	/// <summary>Keeps a data value inside the axis range [min, max].</summary>
	internal static double Clamp(double value, double min, double max)
	{
		return value < min ? min : (value > max ? max : value);
	}

	/// <summary>Keeps a data value of a (possibly logarithmic) axis inside the axis range [min, max].</summary>
	internal static double LogCalc(double value, double min, double max)
	{
		return Clamp(value, min, max);
	}

	internal static int BitAnd(int flags, int mask)
	{
		return flags & mask;
	}

	/// <summary>Rounds an angle step (degrees) to whole degrees.</summary>
	internal static int ToInt(double value)
	{
		return (int)System.Math.Round(value);
	}

	/// <summary>The value rounded up to a multiple of 10^exp10 (an axis' upper bound to its decimals).</summary>
	internal static double CeilTo(int exp10, double value)
	{
		double unit = System.Math.Pow(10, exp10);
		return System.Math.Ceiling(value / unit) * unit;
	}

	/// <summary>The value rounded down to a multiple of 10^exp10 (an axis' lower bound to its decimals).</summary>
	internal static double FloorTo(int exp10, double value)
	{
		double unit = System.Math.Pow(10, exp10);
		return System.Math.Floor(value / unit) * unit;
	}

	/// <summary>
	/// The tick values from min up to max at step; with snap the first tick is the first multiple of the step at
	/// or above min. A step that is not positive gives the two bounds.
	/// </summary>
	internal static double[] LinearTicks(double max, double min, double step, int divisions, bool snap)
	{
		if (!(step > 0) || double.IsInfinity(step) || double.IsNaN(max) || double.IsNaN(min))
			return new double[] { min, max };
		double first = snap ? System.Math.Ceiling(min / step - 1e-9) * step : min;
		System.Collections.Generic.List<double> list = new System.Collections.Generic.List<double>();
		double eps = step * 1e-9;
		for (int i = 0; ; i++)
		{
			double v = first + i * step;
			if (v > max + eps || i > 100000)
				break;
			list.Add(System.Math.Abs(v) < eps ? 0d : v);
		}
		return list.ToArray();
	}

	internal static double[] LinearTicks(double max, double min, double step, int divisions)
	{
		return LinearTicks(max, min, step, divisions, false);
	}

	/// <summary>
	/// The tick values of a logarithmic axis: the powers of the base from min to max, and for a step below one
	/// decade the multiples of each power between them.
	/// </summary>
	internal static double[] LogTicks(double max, double min, double step, double logBase)
	{
		System.Collections.Generic.List<double> list = new System.Collections.Generic.List<double>();
		if (!(min > 0) || !(max > 0) || !(logBase > 1))
			return list.ToArray();
		double p = System.Math.Pow(logBase, System.Math.Floor(System.Math.Log(min, logBase) + 1e-9));
		for (int guard = 0; p <= max * (1 + 1e-9) && guard < 1000; guard++, p *= logBase)
		{
			if (step >= 1 || step <= 0)
			{
				if (p >= min * (1 - 1e-9))
					list.Add(p);
				continue;
			}
			for (int k = 1; k < (int)System.Math.Round(logBase); k++)
			{
				double v = p * k;
				if (v >= min * (1 - 1e-9) && v <= max * (1 + 1e-9))
					list.Add(v);
			}
		}
		return list.ToArray();
	}
}
