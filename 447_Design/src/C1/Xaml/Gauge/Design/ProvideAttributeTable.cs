/*
 * Supplies design-time metadata for the gauge controls by overriding AttributeTableHook of
 * ProvideAttributeTableBase and registering each gauge type through the base's Main, Part and
 * AddCustomAttributes helpers.
 */
using System.ComponentModel;
using Microsoft.Windows.Design.PropertyEditing;

namespace C1.Xaml.Gauge.Design
{
	/// <summary>
	/// Provides Design -Time Attributes for C<see cref="C1Gauge"/>.
	/// </summary>
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		/// <summary>
		/// Overrides base method to add our own attributes to our model.
		/// </summary>
		protected override void AttributeTableHook()
		{
			// The NewItemTypesAttribute names the three types that a designer's collection editor
			// can offer when adding entries to Decorators.
			AddCustomAttributes<C1Gauge>(x => x.Decorators, new NewItemTypesAttribute(typeof(C1GaugeLabel), typeof(C1GaugeMark), typeof(C1GaugeRange)));
			// Knob, region knob, linear, radial, ruler, speedometer and volume gauges go through
			// Main, while their pointers, pointer caps and the ellipse primitive go through Part.
			Main<C1Knob>();
			Part<C1KnobPointer>();
			Part<C1KnobPointerCap>();
			Main<C1RegionKnob>();
			Main<C1LinearGauge>();
			Part<C1LinearGaugePointer>();
			Main<C1RadialGauge>();
			Part<C1RadialGaugePointer>();
			Part<C1RadialGaugePointerCap>();
			Part<Primitives.C1Ellipse>();
			Main<C1RulerGauge>();
			Main<C1SpeedometerGauge>();
			Main<C1VolumeGauge>();
			Main<C1SpeedometerGauge>();
			// Each of the five pointer-cap properties of the speedometer gets
			// BrowsableAttribute.No, which keeps it out of the property browser.
			AddCustomAttributes<C1SpeedometerGauge>(x => x.PointerCapFill, BrowsableAttribute.No);
			AddCustomAttributes<C1SpeedometerGauge>(x => x.PointerCapSize, BrowsableAttribute.No);
			AddCustomAttributes<C1SpeedometerGauge>(x => x.PointerCapStroke, BrowsableAttribute.No);
			AddCustomAttributes<C1SpeedometerGauge>(x => x.PointerCapStrokeThickness, BrowsableAttribute.No);
			AddCustomAttributes<C1SpeedometerGauge>(x => x.PointerCapStyle, BrowsableAttribute.No);
		}
    }
}
