using C1.Web.Mvc.WebResources;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    using ChartExDefinitions = C1.Web.Mvc.WebResources.ChartExDefinitions;

    /// <summary>
    /// Extends a FlexChartBase target with point and axis animation.
    /// </summary>
    [Scripts(typeof(ChartExDefinitions.Animation))]
    public class ChartAnimation<T> : Extender
    {
        internal override string ClientSubModule
        {
            get
            {
                return "chart.animation.";
            }
        }

        /// <summary>
        /// Options go through the client constructor along with the target, so no separate
        /// initialize call is made.
        /// </summary>
        internal override bool UseClientInitialize
        {
            get
            {
                return false;
            }
        }

        internal override string ClientConstructorArgs
        {
            get
            {
                return GetTargetInstance() + "," + SerializeOptions();
            }
        }

        /// <summary>
        /// Creates a new instance of ChartAnimation.
        /// </summary>
        /// <param name="target">The FlexChart to which the ChartAnimation will be added.</param>
        public ChartAnimation(FlexChartBase<T> target) : base(target)
        {
            Initialize();
        }

        private void Initialize()
        {
            // These defaults match the DefaultValue attributes below; keep the two in step.
            AxisAnimation = true;
            Duration = 400;
            Easing = Easing.Swing;
        }

        /// <summary>
        /// Gets or sets the animation mode for chart.
        /// </summary>
        public AnimationMode AnimationMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to play animation when axis is changed. Default value is true.
        /// </summary>
        [DefaultValue(true)]
        public bool AxisAnimation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the duration of the single point animation in milliseconds. Default value is 400.
        /// </summary>
        [DefaultValue(400)]
        public int Duration
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the easing function of the single point animation. Default value is Easing.swing.
        /// </summary>
        [DefaultValue(Easing.Swing)]
        public Easing Easing
        {
            get;
            set;
        }
    }
}
