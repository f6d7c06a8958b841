using System;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using C1.Web.Mvc.Localization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Extends the <see cref="FlexChartBase{T}"/> class to create a flexible, specialized or proportioned chart.
    /// </summary>
    /// <typeparam name="T">The type of the wrapped object.</typeparam>
    public abstract class FlexPieBase<T> : FlexChartBase<T>, IAnimatable
    {
        private float _innerRadius;
        private PieDataLabel _dataLabel;
        private SVGStyle _innerTextStyle;

        /// <summary>
        /// The range is checked only in the setter; the stored value starts at 0.
        /// </summary>
        private float _GetInnerRadius()
        {
            return _innerRadius;
        }

        private void _SetInnerRadius(float value)
        {
            // Only the half-open range 0 to 1 is accepted: 0 and 0.5 pass, while 1 and -0.1 throw.
            // Values are fractions, not pixels.
            if (value < 0 || value >= 1) 
            {
                // The field keeps its previous value when this throws.
                throw new ArgumentOutOfRangeException("value", Resources.FlexPieInnerRadiusOutOfRangeError);
            }
            _innerRadius = value;
        }

        private PieDataLabel _GetDataLabel()
        {
            // DataLabel has no setter, so this lazy instance is the only one the chart ever uses.
            return _dataLabel ?? (_dataLabel = new PieDataLabel());
        }

        private SVGStyle _GetInnerTextStyle()
        {
            return _innerTextStyle ?? (_innerTextStyle = new SVGStyle());
        }

        private void _SetInnerTextStyle(SVGStyle style)
        {
            _innerTextStyle = style;
        }

        private bool _ShouldSerializeInnerTextStyle()
        {
            // Serialized only when the style exists and has at least one setting; one created by a
            // plain read is skipped.
            return _innerTextStyle != null && !_innerTextStyle.IsDefault;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPieBase{T}"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> instance.</param>
        /// <param name="selector">Single CSS selector of a script element where the control will be instantiated.</param>
        protected FlexPieBase(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // This matches DefaultValue(0) on ChartsPerLine.
            ChartsPerLine = 0;
        }

        /// <summary>
        /// Gets or sets the name of the property used to get values from the items.
        /// </summary>
        public virtual string BindingName { get; set; }

        /// <summary>
        /// Gets or sets the size of the hole in the middle of the pie. 
        /// </summary>
        public float InnerRadius { get { return _GetInnerRadius(); } set { _SetInnerRadius(value); } }

        /// <summary>
        /// Gets or sets a value indicating whether the chart animates data changes.
        /// </summary>
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets the offset of the pie element.
        /// </summary>
        public float Offset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the pie is reversed 
        /// (counter clockwise).
        /// </summary>
        public bool Reversed { get; set; }

        /// <summary>
        /// Gets the properties used to format the data labels.
        /// </summary>
        public PieDataLabel DataLabel { get { return _GetDataLabel(); } }

        /// <summary>
        /// Gets or sets the index of the selected pie element.
        /// </summary>
        [C1.JsonNet.Json(-2)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the offset of the selected pie element 
        /// (in pixels from the center of the pie).
        /// </summary>
        public float SelectedItemOffset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the selected 
        /// pie element is moved away from its original position.
        /// </summary>
        public C1.Web.Mvc.Chart.Position SelectedItemPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the name of the property used to get an item's 
        /// data series values.
        /// </summary>
        public string Binding { get; set; }

        /// <summary>
        /// Gets or sets  the text to display (only if the innerRadius property
        /// is greater than zero) in the center of the pie.
        /// </summary>
        public string InnerText { get; set; }

        /// <summary>
        /// Gets or sets the starting angle of the pie (in degrees).
        /// </summary>
        public float StartAngle
        { get; set; }

        /// <summary>
        /// Gets the custom styles settings applied to the FlexChart's inner text.
        /// </summary>
        public SVGStyle InnerTextStyle
        {
            // Never returns null; the setter may store null, and the next read then creates an
            // empty style.
            get { return _GetInnerTextStyle(); }
            set { _SetInnerTextStyle(value); }
        }

        /// <summary>
        /// Indicates whether the style settings for the chart's inner text should be persisted.
        /// </summary>
        /// <returns>Returns true if the style settings for the chart's inner text should be persisted. Otherwise, returns false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInnerTextStyle()
        {
            return _ShouldSerializeInnerTextStyle();
        }

        /// <summary>
        /// Gets or sets the number of pie charts displayed on each line.
        /// </summary>
        [DefaultValue(0)]
        public int ChartsPerLine { get; set; }

        /// <summary>
        /// Gets or sets the titles displayed for each line of pie charts.
        /// </summary>
        public virtual string Titles { get; set; }
    }

    /// <summary>
    /// Defines a FlexRadarSeries.
    /// </summary>
    /// <typeparam name="T">The type of the wrapped object.</typeparam>
    public class FlexRadarSeries<T> : ChartSeriesBase<T>
    {
        /// <summary>
        /// Create new FlexRadarSeries instance.
        /// </summary>
        public FlexRadarSeries(FlexRadar<T> owner) : base(owner)
        {
            // Initialize adds no defaults, so ChartType stays null and the series inherits the
            // chart's type unless this is set.
            Initialize();
        }

        internal FlexRadarSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the series chart type.
        /// </summary>
        public RadarChartType? ChartType { get; set; }
    }

    /// <summary>
    /// Defines the plot area.
    /// </summary>
    public class PlotArea
    {
        private SVGStyle _style;

        private SVGStyle _GetStyle()
        {
            // Style is never null when read; its setter is internal.
            return _style ?? (_style = new SVGStyle());
        }

        private void _SetStyle(SVGStyle style)
        {
            _style = style;
        }

        /// <summary>
        /// Create new PlotArea instance.
        /// </summary>
        public PlotArea()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the plot area column of the FlexChart.
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the plot area row of the FlexChart.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the plot area width of the FlexChart.
        /// </summary>
        public string Width { get; set; }

        /// <summary>
        /// Gets or sets the plot area height of the FlexChart.
        /// </summary>
        public string Height { get; set; }

        /// <summary>
        /// Gets the custom styles settings applied to the FlexChart.
        /// </summary>
        public SVGStyle Style { get { return _GetStyle(); } internal set { _SetStyle(value);} }

        /// <summary>
        /// Gets or sets the plot area name of the FlexChart.
        /// </summary>
        public string Name { get; set; }
    }
}
