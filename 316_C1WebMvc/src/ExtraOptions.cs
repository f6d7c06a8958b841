using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Contains extra options for <see cref="FlexChart{T}"/> control.
    /// </summary>
    [C1TagHelperName("dorviro-options")]
    public class ExtraOptions
    {
        /// <summary>
        /// The Funnel options are created lazily, the same way as the Step options, so the Funnel
        /// getter never returns null.
        /// </summary>
        private FunnelOptions _funnel;

        internal bool IsDefault
        {
            // This must match the defaults set in Initialize and the DefaultValue attributes: a
            // group width of "70%" and bubble sizes from 5 to 30. If one changes without the
            // others, untouched options will count as non-default.
            get { return GroupWidth == "70%" && BubbleMinSize == 5 && BubbleMaxSize == 30 && !_ShouldSerializeFunnel(); }
        }

        private FunnelOptions _GetFunnel()
        {
            return _funnel ?? (_funnel = new FunnelOptions());
        }

        private bool _ShouldSerializeFunnel()
        {
            // The funnel counts as non-default when the neck width differs from 0.2, the neck
            // height differs from 0, or the type is not EqualWidth. Reading Funnel here creates
            // the options object if it does not exist yet.
            return Funnel.NeckWidth != 0.2f || Funnel.NeckHeight != 0f || Funnel.Type != FunnelType.EqualWidth;
        }

        private StepOptions _step;

        private StepOptions _GetStep()
        {
            return _step ?? (_step = new StepOptions());
        }

        internal ExtraOptions()
        {
            // Only internal code creates these options. The defaults come from Initialize, not
            // from the DefaultValue attributes.
            Initialize();
        }

        private void Initialize()
        {
            // These values must match the DefaultValue attributes and the check in IsDefault.
            BubbleMaxSize = 30;
            BubbleMinSize = 5;
            GroupWidth = "70%";
        }

        /// <summary>
        /// Gets or sets the maximum size of the bubbles in pixels.
        /// </summary>
        [C1Ignore]
        [DefaultValue(30)]
        public int BubbleMaxSize { get; set; }

        /// <summary>
        /// Gets or sets the minimum size of the bubbles in pixels.
        /// </summary>
        [C1Ignore]
        [DefaultValue(5)]
        public int BubbleMinSize { get; set; }

        /// <summary>
        /// Gets or sets the percentage of the item group's width occupied by all the bars in a group.
        /// </summary>
        [C1Ignore]
        [DefaultValue("70%")]
        public string GroupWidth { get; set; }

        /// <summary>
        /// Gets the options specific to <see cref="FunnelSeries{T}"/>.
        /// </summary>
        [C1Ignore]
        public FunnelOptions Funnel
        {
            get { return _GetFunnel(); }
        }

        /// <summary>
        /// Determines if the <see cref="Funnel" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="Funnel" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFunnel()
        {
            return _ShouldSerializeFunnel();
        }

        /// <summary>
        /// Gets the options specific to <see cref="StepSeries{T}"/>
        /// </summary>
        [C1Ignore]
        public StepOptions Step
        {
            get { return _GetStep(); }
        }

        /// <summary>
        /// This alias lets the markup generators emit the options under the name Funnel. The real
        /// Funnel property is marked C1Ignore.
        /// </summary>
        [C1HtmlHelperBuilderName("Funnel")]
        [C1TagHelperIsAttribute(false)]
        public FunnelOptions DesignFunnel
        {
            get { return Funnel; }
        }

        /// <summary>
        /// This applies the same conditional serialization to the alias that applies to Funnel.
        /// </summary>
        public bool ShouldSerializeDesignFunnel()
        {
            return ShouldSerializeFunnel();
        }
    }
}
