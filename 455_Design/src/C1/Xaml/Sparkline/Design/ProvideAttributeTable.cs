/*
 * Attaches design-time metadata to C1Sparkline for a designer's property browser. The hook first
 * calls base.Main<C1Sparkline>(), then tags 25 properties with the standard Appearance category so
 * they are grouped under that heading. These include the Show flags, marker and series colors,
 * axis settings, LineWeight and SparklineType, plus Data and DateAxisData.
 */
namespace C1.Xaml.Sparkline.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// All of C1Sparkline's attribute registration happens in this one method. To give another
        /// property metadata, add a call below with its own attribute array.
        /// </summary>
        protected override void AttributeTableHook()
        {
            base.Main<C1Sparkline>();

            // Associate the "Appearance" category with the following properties.
            var AppearanceCategory = System.ComponentModel.CategoryAttribute.Appearance;

            // The lambda names the property by member access rather than by string. If a property
            // on C1Sparkline is renamed or removed, this line fails to compile instead of silently
            // dropping the category. Each call builds its own one-element array, so one property
            // can get extra attributes without affecting the others.
            base.AddCustomAttributes<C1Sparkline>(_ => _.ShowFirst, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.ShowHigh, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.ShowLast, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.ShowLow, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.ShowMarkers, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.ShowNegative, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.DisplayEmptyCellsAs, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.DisplayHidden, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.DisplayXAxis, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.NegativeColor, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.LowMarkerColor, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.HighMarkerColor, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.SeriesColor, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.MarkersColor, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.MaxAxisType, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.MinAxisType, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.LineWeight, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.ManualMin, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.ManualMax, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.FirstMarkerColor, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.LastMarkerColor, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.AxisColor, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.SparklineType, new[] { AppearanceCategory });

            // The data-binding properties get the same Appearance category as the visual settings,
            // so they appear in that group too.
            base.AddCustomAttributes<C1Sparkline>(_ => _.Data, new[] { AppearanceCategory });
            base.AddCustomAttributes<C1Sparkline>(_ => _.DateAxisData, new[] { AppearanceCategory });
        }
    }
}
