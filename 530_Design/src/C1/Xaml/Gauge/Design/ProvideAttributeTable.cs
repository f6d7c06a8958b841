/*
 * Registers design-time metadata for the gauge controls when the attribute-table hook runs. It
 * declares which item types the Decorators property of C1Gauge can add. Each control is passed to
 * Main, and the pointer and cap types that follow it are passed to Part. Five pointer-cap
 * properties of C1SpeedometerGauge are then marked as not browsable.
 */
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.Xaml.Gauge.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Controls and members are named by strings here, so a renamed type or property is not
        /// caught by the compiler.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // NewItemTypesAttribute gives the full type names of the items the designer offers
            // when adding to the Decorators collection.
            AddCustomAttributes("C1Gauge", "Decorators", 
                new NewItemTypesAttribute("C1.Xaml.Gauge.C1GaugeLabel", "C1.Xaml.Gauge.C1GaugeMark", "C1.Xaml.Gauge.C1GaugeRange"));

            Main("C1Knob");
            Part("C1KnobPointer");
            Part("C1KnobPointerCap");

            Main("C1RegionKnob");

            Main("C1LinearGauge");
            Part("C1LinearGaugePointer");

            Main("C1RadialGauge");
            Part("C1RadialGaugePointer");
            Part("C1RadialGaugePointerCap");
            Part("Primitives.C1Ellipse");

            Main("C1RulerGauge");

            Main("C1SpeedometerGauge");

            Main("C1VolumeGauge");
            Main("C1SpeedometerGauge");
            // BrowsableAttribute.No hides each of these pointer-cap properties from the designer's
            // property list.
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapFill", BrowsableAttribute.No);
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapSize", BrowsableAttribute.No);
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapStroke", BrowsableAttribute.No);
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapStrokeThickness", BrowsableAttribute.No);
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapStyle", BrowsableAttribute.No);
        }
    }
}
