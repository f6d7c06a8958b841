/*
 * Registers design-time metadata. It marks C1FinancialChart as the main type, attaches the
 * initializer that fills in new charts, and hides the render canvas and QuoteCollection from
 * designer browsing.
 */
using Microsoft.Windows.Design.Features;
using System.ComponentModel;

namespace C1.Xaml.Chart.Finance.Design
{

    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main<C1FinancialChart>();

            AddCustomAttributes<C1FinancialChart>(
                new FeatureAttribute(typeof(FinancialChartInitializer)));

            this.NoBrowsable<FinancialRenderCanvas>();
            // QuoteCollection is hidden four ways: not design-time visible, not serialized by the
            // designer, not browsable, and never offered by the editor.
            AddCustomAttributes<QuoteCollection>(new DesignTimeVisibleAttribute(false),
                                                 DesignerSerializationVisibilityAttribute.Hidden,
                                                 BrowsableAttribute.No,
                                                 new EditorBrowsableAttribute(EditorBrowsableState.Never));

        }
    }
}
