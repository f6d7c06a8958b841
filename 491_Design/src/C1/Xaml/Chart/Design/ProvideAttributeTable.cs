/*
 * Overrides AttributeTableHook to pass five chart control names to Main and three canvas names to
 * NoBrowsable.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using C1.Xaml.Chart;

namespace C1.Xaml.Chart.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			Main("C1FlexChart");
			NoBrowsable("RenderCanvas");

			Main("C1FlexPie");
			NoBrowsable("PieCanvas");

			Main("C1Sunburst");

			Main("C1FlexRadar");

			Main("C1TreeMap");

			// Unlike the other canvas names, this one follows no Main call.
			NoBrowsable("RenderCanvasBase");
		}
	}
}
