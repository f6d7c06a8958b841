using System;
using System.ComponentModel;
using System.Web;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Localization;
#if !EXTENDER
using C1.Web.Mvc.WebResources;
using Definitions = C1.Web.Mvc.WebResources.Definitions;
#endif

namespace C1.Web.Mvc
{
    /// <summary> 
    /// Defines a pie chart using the <see cref="FlexChartBase{T}.BindingX"/> and 
    /// <see cref="FlexPieBase{T}.Binding"/> properties to bind to a <see cref="Chart.Series"/>. 
    /// </summary>
    public abstract class FlexPieBase<T> : FlexChartBase<T>, IAnimatable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPieBase{T}"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        protected FlexPieBase(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the name of the property bound to the chart's <see cref="Chart.Series"/>.
        /// </summary>
        public virtual string BindingName { get; set; }

        private float _innerRadius;
        /// <summary>
        /// Gets or sets the size of the hole inside the pie as a percentage of chart size [0 to 1], 
        /// where 0 means no hole and 1 means a completely clear hole.
        /// </summary>
        public float InnerRadius
        {
            get { return _GetInnerRadius(); }
            set { _SetInnerRadius(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the series should be animated.
        /// </summary>
        public bool IsAnimated { get; set; }

#if !EXTENDER
        ///<summary>
        /// The position of each element (pie slice) from the center of the pie chart [0 to 1], 
        /// where 0 means there is no offset from the center.
        ///</summary>
#endif
        public float Offset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to invert the rotation direction of the chart series.
        /// </summary>
        public bool Reversed { get; set; }

#if !EXTENDER
        /// <summary>
        /// The offset of the selected item from the true position [0 to 1], 
        /// where 0 means there is no offset.
        /// </summary>
#endif
        public float SelectedItemOffset { get; set; }

        /// <summary>
        /// The position of the selected item.
        /// </summary>
        public Position SelectedItemPosition { get; set; }

        /// <summary>
        /// Gets or sets the number with angle in degree to start the chart series. 
        /// </summary>
        public float StartAngle { get; set; }

        private PieDataLabel _dataLabel;
        /// <summary>
        /// Get the <see cref="PieDataLabel"/>.
        /// </summary>
        public PieDataLabel DataLabel
        {
            get { return _GetDataLabel(); }
        }


        /// <summary>
        /// Gets or sets the index of the selected item.
        /// </summary>
        [Json(-2)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the name of the property bound to the chart's <see cref="Chart.Series"/>.
        /// </summary>
        public string Binding { get; set; }


        /// <summary>
        /// Gets or sets the text that appears in the middle of the chart.
        /// </summary>
        public string InnerText { get; set; }

        private SVGStyle _innerTextStyle;
        /// <summary>
        /// Gets or sets the style of the inner text.
        /// </summary>
        public SVGStyle InnerTextStyle
        {
            get { return _GetInnerTextStyle(); }
            set { _SetInnerTextStyle(value); }
        }

        /// <summary>
        /// Determines whether the <see cref="InnerTextStyle"/> property should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInnerTextStyle()
        {
            return _ShouldSerializeInnerTextStyle();
        }

        private void Initialize()
        {
        }

        #region ** property implementations
        private float _GetInnerRadius()
        {
            return _innerRadius;
        }

        private void _SetInnerRadius(float value)
        {
            if (value < 0 || value >= 1)
            {
                throw new ArgumentOutOfRangeException("value", Resources.FlexPieInnerRadiusOutOfRangeError);
            }
            _innerRadius = value;
        }

        private PieDataLabel _GetDataLabel()
        {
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
            return _innerTextStyle != null && !_innerTextStyle.IsDefault;
        }
        #endregion
    }
}
