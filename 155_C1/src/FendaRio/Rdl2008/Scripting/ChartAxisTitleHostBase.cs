/*
 * Lists a chart axis title's Caption, Position and TextOrientation expressions as delegates in
 * GetProps.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ChartAxisTitleHostBase : ExpressionHostBase
	{
		internal const int c_Caption = 0;
		/// <summary>
		/// c_Position is 1 here, while other hosts in this namespace give Position different
		/// indices, so use the constant from this class.
		/// </summary>
		internal const int c_Position = 1;
		internal const int c_TextOrientation = 2;
		//********************************************************************
		// Public/internal interface
		public abstract object Caption();

		public abstract object Position();

		public abstract object TextOrientation();

		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        Caption,
			        Position,
			        TextOrientation
			    };
		}
	}
}
