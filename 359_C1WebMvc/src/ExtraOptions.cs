/*
 * Holds extra chart options whose defaults are set in the constructor and lazily creates the
 * funnel and step option objects on first access. IsDefault compares the current values against
 * those defaults so an owner can decide whether to serialize the options.
 */
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the extra options for the <see cref="C1.Web.Mvc.FlexChartCore{T}"/>.
    /// </summary>
    public class ExtraOptions
    {
        private FunnelOptions _funnel;
        private StepOptions _step;

        internal bool IsDefault
        {
            get
            {
                // Evaluating this creates the funnel options if absent, through the Funnel
                // property. Setting BubbleMinSize to 8 makes it false.
                return (GroupWidth == "70%" && BubbleMinSize == 5 && BubbleMaxSize == 30 && !_ShouldSerializeFunnel());
            }
        }

        private FunnelOptions _GetFunnel()
        {
            return _funnel ?? (_funnel = new FunnelOptions());
        }

        private bool _ShouldSerializeFunnel()
        {
            // True once any funnel value leaves its default: neck width 0.2, neck height 0, or the
            // Default type.
            return Funnel.NeckWidth != 0.2f || Funnel.NeckHeight != 0 || Funnel.Type != C1.Web.Mvc.FunnelType.Default;
        }

        private StepOptions _GetStep()
        {
            return _step ?? (_step = new StepOptions());
        }

        internal ExtraOptions()
        {
            Initialize();
        }

        private void Initialize()
        {
            //Defaults
            BubbleMaxSize = 30;
            BubbleMinSize = 5;
            // These values must stay equal to the DefaultValue attributes and the literals checked
            // in IsDefault.
            GroupWidth = "70%";
        }

        [DefaultValue(30)]
        public int BubbleMaxSize { get; set; }
        [DefaultValue(5)]
        public int BubbleMinSize { get; set; }
        [DefaultValue("70%")]
        public string GroupWidth { get; set; }
        public FunnelOptions Funnel => _GetFunnel();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFunnel()
        {
            return _ShouldSerializeFunnel();
        }
        public StepOptions Step => _GetStep();
    }
}
