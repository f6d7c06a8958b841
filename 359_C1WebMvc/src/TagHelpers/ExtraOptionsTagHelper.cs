using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents a chart style options control used for additional configuartion of chart behavior.
    /// </summary>
    [HtmlTargetElement("dorviro-options")]
    [RestrictChildren("c1-funnel-options", "c1-step-options")]
    public class ExtraOptionsTagHelper : SettingTagHelper<ExtraOptions>
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// Reflection looks for a parent member named exactly ExtraOptionss. The options object
        /// itself is attached under the name Options by the C1Property override below.
        /// </summary>
        private string _collectionName = "ExtraOptionss";

        /// <summary>
        /// Gets or sets the maximum size (in pixels) used for bubbles. By default, the maximum size is 60 pixels.
        /// </summary>
        public int BubbleMaxSize
        {
            // Nothing here checks BubbleMaxSize against BubbleMinSize.
            get { return this.InnerHelper.GetPropertyValue<int>(@"BubbleMaxSize", 0); }
            set { this.InnerHelper.SetPropertyValue(@"BubbleMaxSize", value); }
        }
        /// <summary>
        /// Gets or sets the minimum size (in pixels) used for bubbles. This value can be specified as number or can be limited by range using "min:max" string. By default, the minimum size is 1 pixel.
        /// </summary>
        public int BubbleMinSize
        {
            get { return this.InnerHelper.GetPropertyValue<int>(@"BubbleMinSize", 0); }
            set { this.InnerHelper.SetPropertyValue(@"BubbleMinSize", value); }
        }
        /// <summary>
        /// Gets or sets the overall width of the grouped series sets, either in pixels or as a percentage.
        /// </summary>
        public string GroupWidth
        {
            // A string so either a pixel count or a percentage can be forwarded as written.
            get { return this.InnerHelper.GetPropertyValue<string>(@"GroupWidth", null); }
            set { this.InnerHelper.SetPropertyValue(@"GroupWidth", value); }
        }
        /// <summary>
        /// Gets or sets the funnel chart style options.This opotion applies to <see cref="ChartType.Funnel"/> chart type.
        /// </summary>
        public FunnelOptions Funnel
        {
            // Null means no funnel options. The nested c1-funnel-options tag is one of the two
            // children allowed here.
            get { return this.InnerHelper.GetPropertyValue<FunnelOptions>(@"Funnel", null); }
            set { this.InnerHelper.SetPropertyValue(@"Funnel", value); }
        }
        /// <summary>
        /// Gets or sets the step chart style options.This opotion applies to <see cref="ChartType.Step"/> chart type.
        /// </summary>
        public StepOptions Step
        {
            // Used only for the Step chart type. The c1-step-options tag is the other allowed
            // child.
            get { return this.InnerHelper.GetPropertyValue<StepOptions>(@"Step", null); }
            set { this.InnerHelper.SetPropertyValue(@"Step", value); }
        }
        /// <summary>
        /// Custom name to override default name(class name).
        /// </summary>
        public override string C1Property => "Options";
    }
}
