/*
 * Lists a border's Color, Style and Width expressions, whose bodies a subclass supplies, as
 * delegates in GetProps.
 */
#pragma warning disable 1591
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BorderHostBase : ExpressionHostBase
	{
		/// <summary>
		/// Each constant is the index of its getter in the GetProps array, so reordering one side
		/// without the other makes them disagree.
		/// </summary>
		internal const int c_Color = 0;
		internal const int c_Style = 1;
		internal const int c_Width = 2;
		//********************************************************************
		// Public/internal interface
		public abstract object Color();

		public abstract object Style();

		public abstract object Width();

		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        Color,
			        Style,
			        Width
			    };
		}
	}
}
#pragma warning restore 1591
