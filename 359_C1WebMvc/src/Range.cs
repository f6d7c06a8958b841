using System;
using System.Drawing;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a range of gauge values that can be displayed with the same color or thickness
    /// in an instance of the <see cref="Gauge"/> class.
    /// </summary>
    public class Range
    {
        /// <summary>
        /// Gets or sets the color of the part of the gauge representing this <see cref="Range"/> object.
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Empty. Min, Max and Thickness start at 0 and strings start at null.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the upper boundary of the range.
        /// </summary>
        [Json(false)]
        public double Max { get; set; }

        /// <summary>
        /// Gets or sets the lower boundary of the range.
        /// </summary>
        [Json(false)]
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the name of the range.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the range in the gauge.
        /// </summary>
        public double Thickness { get; set; }

        /// <summary>
        /// Called when the value of any property of this object is changed.
        /// </summary>
        public string OnClientPropertyChanged { get; set; }

        /// <summary>
        /// Never calls Initialize. That is harmless while Initialize is empty.
        /// </summary>
        public Range()
        {
        }
    }
}
