using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TagHelper for BulletGraph.
    /// </summary>
    [HtmlTargetElement("c1-bullet-graph")]
    [RestrictChildren("c1-gauge-range")]
    public class BulletGraphTagHelper : LinearGaugeBaseTagHelper<BulletGraph>
    {
        /// <summary>
        /// Gets or sets the value of the 'bad' (poor) range.
        /// </summary>
        /// <value>
        /// The bad value.
        /// </value>
        public double Bad
        {
            get
            {
                return TObject.Bad;
            }
            set
            {
                TObject.Bad = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the 'good' (satisfactory) range.
        /// </summary>
        /// <value>
        /// The good value.
        /// </value>
        public double Good
        {
            get
            {
                return TObject.Good;
            }
            set
            {
                TObject.Good = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the 'target' (goal) area.
        /// </summary>
        /// <value>
        /// The target value.
        /// </value>
        public double Target
        {
            get
            {
                return TObject.Target;
            }
            set
            {
                TObject.Target = value;
            }
        }
    }

}
