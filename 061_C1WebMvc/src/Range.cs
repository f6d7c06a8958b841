namespace C1.Web.Mvc
{
    using C1.JsonNet;
    using System;
    using System.Drawing;

    /// <summary>
    /// Represents regions of the plot area on the Gauge that have different colors.
    /// </summary>
    public class Range
    {
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the number in gauge's range that stands for the range maximal value.
        /// </summary>
        [Json(false)]
        public double Max { get; set; }

        /// <summary>
        /// Gets or sets the number in gauge's range that stands for the range minimal value.
        /// </summary>
        [Json(false)]
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the name of the Range.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the distance from the center of the gauge around which the range is drawn.
        /// </summary>
        public double Thickness { get; set; }

        /// <summary>
        /// Gets or sets the client event raised when a value of range property changed.
        /// </summary>
        public string OnClientPropertyChanged { get; set; }
        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public Color Color { get; set; }
    }
}
