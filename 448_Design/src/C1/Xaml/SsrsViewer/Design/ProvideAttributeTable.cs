/*
 * Overrides the base attribute-table hook so that it calls Main with the C1SsrsViewer control
 * type.
 */
using C1.Xaml;
using C1.Xaml.SsrsViewer;

namespace C1.Xaml.SsrsViewer.Design
{
	public class ProvideAttributeTable : global::ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			Main<C1SsrsViewer>();
		}
	}
}
