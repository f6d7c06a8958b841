/*
 * Exposes four abstract alignment expressions and packs them into a GetPropertyValue array whose
 * indices 0 to 3 match the c_ constants.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	/// <summary>
	/// EditorBrowsable Never hides this type from IntelliSense listings, though it stays public so
	/// it can be subclassed.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ChartAlignTypeHostBase : ExpressionHostBase
	{
		internal const int c_AxesView = 0;
		internal const int c_Cursor = 1;
		internal const int c_Position = 2;
		internal const int c_InnerPlotPosition = 3;
		//********************************************************************
		// Public/internal interface
		public abstract object AxesView();

		public abstract object Cursor();

		public abstract object Position();

		public abstract object InnerPlotPosition();

		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        AxesView,
			        Cursor,
			        Position,
			        InnerPlotPosition
			    };
		}
	}
}
