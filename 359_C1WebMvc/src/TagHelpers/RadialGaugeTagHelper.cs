using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the &lt;c1-radial-gauge&gt; tag helper.
    /// </summary>
    [HtmlTargetElement("c1-radial-gauge")]
    [RestrictChildren("c1-gauge-range")]
    public class RadialGaugeTagHelper : GaugeTagHelper<RadialGauge>
    {
        /// <summary>
        /// Gets or sets a value indicating whether the start angle and sweep angle are adjusted automatically 
        /// based on the width and height of the control.
        /// </summary>
        public bool AutoScale
        {
            get
            {
                // When true, the control adjusts the start and sweep angles from its size, so the
                // values set below may not be the ones drawn.
                return TObject.AutoScale;
            }
            set
            {
                TObject.AutoScale = value;
            }
        }

        /// <summary>
        /// Gets or sets the staring angle (in degrees) of the gauge.
        /// </summary>
        public double StartAngle
        {
            get
            {
                // Angles are in degrees.
                return TObject.StartAngle;
            }
            set
            {
                TObject.StartAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the sweeping angle (in degrees) of the gauge.
        /// </summary>
        public double SweepAngle
        {
            get
            {
                return TObject.SweepAngle;
            }
            set
            {
                TObject.SweepAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the position of the label to show. If this value is set to None, the label is not visible.
        /// </summary>
        public override ShowText ShowText
        {
            get
            {
                // This override writes to the RadialGauge control's own ShowText.
                return TObject.ShowText;
            }
            set
            {
                TObject.ShowText = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the shape of the needle.
        /// </summary>
        public virtual NeedleShape NeedleShape
        {
            get
            {
                return TObject.NeedleShape;
            }
            set
            {
                TObject.NeedleShape = value;
            }
        }

        /// <summary>
        /// Gets or sets value indicating the length of the needle.
        /// </summary>
        public virtual NeedleLength NeedleLength
        {
            get
            {
                return TObject.NeedleLength;
            }
            set
            {
                TObject.NeedleLength = value;
            }
        }
    }
}
