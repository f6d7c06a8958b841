using C1.Web.Mvc.Chart;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the FlexChart's BoxWhisker.
    /// </summary>
    public class BoxWhisker<T> : ExtraSeries<T>
    {
        /// <summary>
        /// Both style fields stay null until read or set, so the ShouldSerialize checks can tell a
        /// style that was never touched from one that was.
        /// </summary>
        private SVGStyle _meanLineStyle;
        private SVGStyle _meanMarkerStyle;

        /// <summary>
        /// Create new BoxWhisker instance.
        /// </summary>
        public BoxWhisker(FlexChartCore<T> owner)
            : base(owner)
        {
            // Sets GapWidth to 0.1 and GroupWidth to 0.8; the float literals match the
            // DefaultValue attributes exactly.
            Initialize();
        }

        private SVGStyle _GetMeanLineStyle()
        {
            return _meanLineStyle ?? (_meanLineStyle = new SVGStyle());
        }

        private void _SetMeanLineStyle(SVGStyle style)
        {
            _meanLineStyle = style;
        }

        private bool _ShouldSerializeMeanLineStyle()
        {
            // A style that was only read, and so created empty, is not serialized, because
            // IsDefault is still true.
            return _meanLineStyle != null && !_meanLineStyle.IsDefault;
        }

        private SVGStyle _GetMeanMarkerStyle()
        {
            return _meanMarkerStyle ?? (_meanMarkerStyle = new SVGStyle());
        }

        private void _SetMeanMarkerStyle(SVGStyle style)
        {
            _meanMarkerStyle = style;
        }

        private bool _ShouldSerializeMeanMarkerStyle()
        {
            // Same rule as for the mean line: the style is sent only when it exists and has at
            // least one setting.
            return _meanMarkerStyle != null && !_meanMarkerStyle.IsDefault;
        }

        /// <summary>
        /// Gets the extra series type name.
        /// </summary>
        public override string ExtraSeriesTypeName { get { return "BoxWhisker"; } }

        internal BoxWhisker()
        {
            Initialize();
        }

        private void Initialize()
        {
            //Defaults
            GapWidth = 0.1f;
            // This GroupWidth is a float fraction, separate from the "70%" string GroupWidth in
            // ExtraOptions.
            GroupWidth = 0.8f;
        }

        /// <summary>
        /// Gets or sets the gap width.
        /// </summary>
        [DefaultValue(0.1f)]
        public float GapWidth { get; set; }

        /// <summary>
        /// Gets or sets the width of the groups.
        /// </summary>
        [DefaultValue(0.8f)]
        public float GroupWidth { get; set; }

        /// <summary>
        /// Gets or sets the method used to calculate the quartiles of the data.
        /// </summary>
        public C1.Web.Mvc.Chart.QuartileCalculation QuartileCalculation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show all individual data points within whiskers.
        /// </summary>
        public bool ShowInnerPoints { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a line connecting the mean of each group.
        /// </summary>
        public bool ShowMeanLine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a marker identifying the mean of each group.
        /// </summary>
        public bool ShowMeanMarker { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show individual data points out of the range from -3s to 3s.
        /// </summary>
        public bool ShowOutliers { get; set; }

        /// <summary>
        /// Gets the custom styles settings applied to the FlexChart's mean line.
        /// </summary>
        public SVGStyle MeanLineStyle { get { return _GetMeanLineStyle(); } internal set { _SetMeanLineStyle(value);} }

        /// <summary>
        /// Indicates whether the style settings for the box whisker mean line should be persisted.
        /// </summary>
        /// <returns>Returns true if the style settings for the box whisker mean line should be persisted. Otherwise, returns false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMeanLineStyle()
        {
            return _ShouldSerializeMeanLineStyle();
        }

        /// <summary>
        /// Gets the custom styles settings applied to the FlexChart's mean marker.
        /// </summary>
        public SVGStyle MeanMarkerStyle { get { return _GetMeanMarkerStyle(); } internal set { _SetMeanMarkerStyle(value); } }

        /// <summary>
        /// Indicates whether the style settings for the box whisker mean marker should be persisted.
        /// </summary>
        /// <returns>Returns true if the style settings for the box whisker mean marker should be persisted. Otherwise, returns false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMeanMarkerStyle()
        {
            return _ShouldSerializeMeanMarkerStyle();
        }
    }
}
