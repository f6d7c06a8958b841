/*
 * Carries one gauge value as event data; Value stays settable after construction.
 */
using System;

namespace C1.Android.Gauge
{
	public class GaugeValueEventArgs : EventArgs
	{
		public double Value { get; set; }

		public GaugeValueEventArgs(double value)
		{
			Value = value;
		}
	}
}
