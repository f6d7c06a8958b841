// Written from its callers (no part holds it): the options of ChartDataBinder.BindSeriesCore.
using System;

namespace C1.Win.DorviRo.DataBinding
{
	/// <summary>
	/// How a data source's fields are bound to the chart's series.
	/// </summary>
	[Flags]
	internal enum DataBindingFlags
	{
		/// <summary>One series a field, in the first chart group, replacing its series.</summary>
		Default = 0,
		/// <summary>The series go to the second chart group.</summary>
		Additions = 1,
		/// <summary>The group's series are kept and the new ones added to them.</summary>
		KeepData = 2,
		/// <summary>The fields become the Y, Y1, Y2 and Y3 values of one series.</summary>
		OneSeries = 4,
	}
}
