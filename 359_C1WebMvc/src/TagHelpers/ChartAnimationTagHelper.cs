using System;
using System.Linq;
using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The ChartAnimationTagHelper adds animation to the chart.
    /// In the FlexChart, you can animate the axis ranges -- minimum and maximum -- when chart is loading or updating data.
    /// When Chart.Animation.AxisAnimation property is set to true, the animation will be applied to the axis range changes.
    /// As a result, you will see data points rise smoothly, instead of seeing them "pop up" on the chart.
    /// </summary>
    [HtmlTargetElement("dorviro-animation")]
    public class ChartAnimationTagHelper : ExtenderTagHelper<ChartAnimation<object>>
    {
        /// <summary>
        /// Name of appropriate FlexChart collection.
        /// </summary>
        /// <value>Value of "Extenders".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Animation is attached through the chart's "Extenders" collection.
        /// </summary>
        private string _collectionName = "Extenders";
        
        /// <summary>
        /// Gets or sets a value indicating what parts of the chart should be animated. Default value is All.
        /// </summary>
        /// <value>Value of AnimationMode enumeration.</value>
        public AnimationMode AnimationMode
        {
            get
            {
                // All is the reported default when AnimationMode is unset.
                return InnerHelper.GetPropertyValue(nameof(AnimationMode), AnimationMode.All);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(AnimationMode), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether animation should be used when axis ranges change.
        /// </summary>
        /// <value>value of Boolean.</value>
        public bool AxisAnimation
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(AxisAnimation), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(AxisAnimation), value);
            }
        }

        /// <summary>
        /// Gets or sets the duration of the animation, in milliseconds.
        /// </summary>
        /// <value>Value of Int32.</value>
        public int Duration
        {
            get
            {
                // Duration reads as 0 ms when unset.
                return InnerHelper.GetPropertyValue(nameof(Duration), 0);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Duration), value);
            }
        }

        /// <summary>
        /// Gets or sets the easing function applied to the animation.
        /// </summary>
        /// <value>Value of Easing enumeration.</value>
        public Easing Easing
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(Easing), Easing.Linear);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Easing), value);
            }
        }
    }
}
