using System;
using C1.JsonNet;
using C1.Web.Mvc;
using C1.Web.Mvc.Serialization;
using System.Drawing;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Identifies a range of values in a gauge.
    /// </summary>
    [C1TagHelperName("c1-gauge-range")]
    public class Range
    {
        /// <summary>
        /// Gets or sets the fill color for the range.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// This is an empty hook, so Min, Max and Thickness start at 0 and Color starts as the
        /// empty Color struct.
        /// </summary>
        private void Initialize()
        {
        }

        #region ignore

        /// <summary>
        /// Gets or sets the maximum value for this <see cref="Range"/>.
        /// </summary>
        [C1Ignore, Json(false)]
        public double Max { get; set; }

        /// <summary>
        /// Gets or sets the minimum value for this <see cref="Range"/>.
        /// </summary>
        [C1Ignore, Json(false)]
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the name for the range.
        /// </summary>
        [C1Ignore]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the thickness for this range.
        /// </summary>
        [C1Ignore]
        public double Thickness { get; set; }

        /// <summary>
        /// Gets or sets the client side event name that is called when the range property has changed. 
        /// </summary>
        [C1Ignore]
        public string OnClientPropertyChanged { get; set; }
        #endregion ignore

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        public Range()
        {
        }
    }
}
