using System.Linq;
using System.ComponentModel;
using System.Web.UI;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Radial gauge builder that adds arc angles, auto-scaling and needle settings to Gauge.
    /// </summary>
    public class RadialGauge : Gauge
    {
        public RadialGauge(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        #region Ctors

        void Initialize()
        {
            // Kept in step with the DefaultValue attributes: ShowText.All, NeedleShape.None and
            // NeedleLength.Middle.
            ShowText = ShowText.All;
            NeedleShape = NeedleShape.None;
            NeedleLength = NeedleLength.Middle;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets whether the gauge should automatically scale min and max values to "round" numbers and delta/step values.
        /// </summary>
        public bool AutoScale { get; set; }

        /// <summary>
        /// Gets or sets the starting angle for the pointer arc.
        /// </summary>
        public double StartAngle { get; set; }

        /// <summary>
        /// Gets or sets the sweep angle for the pointer arc .
        /// </summary>
        public double SweepAngle { get; set; }

        /// <summary>
        /// Gets or sets what part of the pointer's value should be shown in a text field inside the gauge, below the pointer.
        /// </summary>
        [System.ComponentModel.DefaultValue(ShowText.All)]
        public override ShowText ShowText
        {
            // Overrides the base ShowText with its own storage and declares All as the default.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether to include the needle element in the pointer.
        /// </summary>
        [DefaultValue(NeedleShape.None)]
        public virtual NeedleShape NeedleShape
        {
            get;
            set;
        }

        /// <summary>
        /// Gets whether the needle's length as a proportion to the pointer's length.
        /// </summary>
        [DefaultValue(NeedleLength.Middle)]
        public virtual NeedleLength NeedleLength
        {
            get;
            set;
        }
        #endregion
    }
}
