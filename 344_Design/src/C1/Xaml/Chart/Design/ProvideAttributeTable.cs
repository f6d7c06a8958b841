/*
 * Registers designer metadata for the chart controls: each main chart type is paired through a
 * FeatureAttribute with the initializer that fills in its sample data on creation, and the
 * internal canvas types go through NoBrowsable.
 */
using Microsoft.Windows.Design.Features;

namespace C1.Xaml.Chart.Design
{
    /// <summary>
    /// MetadataStore attribute table fixup
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // FeatureAttribute links C1FlexChart to FlexChartInitializer, which the designer
            // invokes when the control is created.
            Main<C1FlexChart>();
            AddCustomAttributes<C1FlexChart>(
                new FeatureAttribute(typeof(FlexChartInitializer))
            );
            NoBrowsable<RenderCanvas>();
            Main<C1FlexPie>();
            AddCustomAttributes<C1FlexPie>(
                new FeatureAttribute(typeof(PieChartInitializer))
            );
            NoBrowsable<PieCanvas>();
            Main<C1Sunburst>();
            AddCustomAttributes<C1Sunburst>(
                new FeatureAttribute(typeof(SunburstInitializer))
            );
            // C1FlexRadar gets its own initializer because it uses BindingX and a Series rather
            // than the pie's BindingName.
            Main<C1FlexRadar>();
            AddCustomAttributes<C1FlexRadar>(
                new FeatureAttribute(typeof(FlexRadarInitializer))
            );
            Main<C1TreeMap>();
            AddCustomAttributes<C1TreeMap>(
                new FeatureAttribute(typeof(TreeMapInitializer))
            );
            NoBrowsable<RenderCanvasBase>();
        }
    }
}
