using System.ComponentModel;
using C1.Web.Mvc.Serialization;
namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a Razor syntax helper for configuring C1 <see cref="RadialGauge"/> extension 
    /// of the <see cref="IC1ControlFactory.RadialGauge()"/> method.
    /// </summary>
    public class RadialGauge : Gauge
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadialGauge"/> class.
        /// </summary>
        public RadialGauge()
        {
            // The needle and text defaults are set here because the DefaultValue attributes on the
            // overrides only describe them.
            Initialize();
        }

        private void Initialize()
        {
            // The names are fully qualified because the properties share their names with their
            // enum types. A bare ShowText.All here would bind to the property.
            this.ShowText = C1.Web.Mvc.ShowText.All;
            this.NeedleShape = C1.Web.Mvc.NeedleShape.None;
            // The starting angle, sweep angle and auto-scale flag keep their type defaults of 0
            // and false.
            this.NeedleLength = C1.Web.Mvc.NeedleLength.Middle;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the gauge ranges adjust automatically to the value.
        /// </summary>
        [C1Ignore]
        public bool AutoScale { get; set; }

        /// <summary>
        /// Gets or sets the starting angle of the gauge.
        /// </summary>
        [C1Ignore]
        public double StartAngle { get; set; }

        /// <summary>
        /// Gets or sets the arc angle of the gauge.
        /// </summary>
        [C1Ignore]
        public double SweepAngle { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether and how texts are displayed.
        /// </summary>
        [C1Ignore, DefaultValue(C1.Web.Mvc.ShowText.All)]
        public override ShowText ShowText { get; set; }

        /// <summary>
        /// Gets or sets the shape of the needle to display on this RadialGauge.
        /// </summary>
        [C1Ignore, DefaultValue(C1.Web.Mvc.NeedleShape.None)]
        public virtual NeedleShape NeedleShape { get; set; }

        /// <summary>
        /// Gets or sets the length of the needle on this RadialGauge.
        /// </summary>
        [C1Ignore, DefaultValue(C1.Web.Mvc.NeedleLength.Middle)]
        public virtual NeedleLength NeedleLength { get; set; }
    }
}
