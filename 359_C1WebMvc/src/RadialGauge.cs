using System.ComponentModel;
using System.Linq;
using C1.JsonNet;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the radial gauge control
    /// that can be populated with data and bound to the client-side methods of the
    /// C1RadialGauge jQuery plugin.
    /// </summary>
    public class RadialGauge : Gauge
    {


        /// <summary>
        /// Gets or sets a value that determines whether to rescale the gauge if any of its data 
        /// points fall outside the currently visible range.
        /// </summary>
        public bool AutoScale { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the angle, in degrees, at which the gauge starts.
        /// </summary>
        public double StartAngle { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the sweep angle of the gauge, in degrees.
        /// </summary>
        public double SweepAngle { get; set; }
        /// <summary>
        /// Gets or sets a value indicating what to show in the center (main) label.
        /// </summary>
        [DefaultValue(ShowText.All)]
        public override ShowText ShowText { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether and where to show a needle pointing to the value.
        /// </summary>
        [DefaultValue(NeedleShape.None)]
        public virtual NeedleShape NeedleShape { get; set; }

        /// <summary>
        /// Gets or sets a value that specifies the length of the needle.
        /// </summary>
        [DefaultValue(NeedleLength.Middle)]
        public virtual NeedleLength NeedleLength { get; set; }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RadialGauge"/> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">jQuery selector string, DOM element, or jQuery object to be used as the host element.</param>
        public RadialGauge(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after the Gauge defaults.
            Initialize();
        }

        private void Initialize()
        {
            // These match the DefaultValue attributes on the overrides. StartAngle, SweepAngle and
            // AutoScale keep their type defaults of 0 and false.
            ShowText = ShowText.All;
            NeedleShape = NeedleShape.None;
            NeedleLength = NeedleLength.Middle;
        }
        #endregion
    }
}
