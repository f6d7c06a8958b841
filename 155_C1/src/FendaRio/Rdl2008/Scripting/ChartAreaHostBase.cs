/*
 * Collects a chart area's Hidden, AlignOrientation and EquallySizedAxesFont expressions into the
 * delegate array that GetProps returns.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ChartAreaHostBase : ExpressionHostBase
	{
		internal const int c_Hidden = 0;
		internal const int c_AlignOrientation = 1;
		internal const int c_EquallySizedAxesFont = 2;
		//********************************************************************
		// Public/internal interface
		public abstract object Hidden();

		public abstract object AlignOrientation();

		public abstract object EquallySizedAxesFont();

		/// <summary>
		/// Returns a new three-element array on every call, with Hidden at 0, AlignOrientation at 1
		/// and EquallySizedAxesFont at 2, as the constants state.
		/// </summary>
		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        Hidden,
			        AlignOrientation,
			        EquallySizedAxesFont
			    };
		}
	}
}
