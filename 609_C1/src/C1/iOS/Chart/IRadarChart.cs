using System;
using System.ComponentModel;
using CoreGraphics;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents any radar chart regardless of the chart's type.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IRadarChart : IChart
	{
		_Point Center { get; }

		/// <summary>
		/// Maps a data point into plot coordinates relative to Center.
		/// </summary>
		_Point Convert(_Point pt);

		double ConvertAngle(double val);

		double Radius { get; }

		double StartAngle { get; set; }

		bool Reversed { get; }

		bool IsPolar { get; }
	}
}
