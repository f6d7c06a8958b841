using System;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.iOS.Core;


namespace C1.iOS.Gauge
{
    /// <summary>
    /// The event arguments of <see cref="C1Gauge"/>.ValueChanged.
    /// </summary>
    public class GaugeValueEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value
        {
            get;
            set;
        }

        /// <summary>
        /// The value is carried as given, with no range check.
        /// </summary>
        public GaugeValueEventArgs(double value)
        {
            Value = value;
        }
    }
}
