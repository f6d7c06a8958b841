/*
 * Holds one Color expression for a custom palette entry, which GetProps returns as a one-element
 * delegate array at index c_Color, 0.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ChartCustomPaletteColorHostBase : ExpressionHostBase
	{
		internal const int c_Color = 0;
		//********************************************************************
		// Public/internal interface
		public abstract object Color();

		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        Color
			    };
		}
	}
}
