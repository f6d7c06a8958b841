/*
 * Exposes six abstract expression getters for an axis scale break and hands them to callers as a
 * delegate array from GetProps.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ChartAxisScaleBreakHostBase : ExpressionHostBase
	{
		internal const int c_Enabled = 0;
		internal const int c_BreakLineType = 1;
		internal const int c_CollapsibleSpaceThreshold = 2;
		internal const int c_MaxNumberOfBreaks = 3;
		internal const int c_Spacing = 4;
		/// <summary>
		/// IncludeZero is 5 here but 29 in ChartAxisHostBase. Each host numbers only its own array,
		/// so the constants are not shared between classes.
		/// </summary>
		internal const int c_IncludeZero = 5;
		//********************************************************************
		// Public/internal interface
		public abstract object Enabled();

		public abstract object BreakLineType();

		public abstract object CollapsibleSpaceThreshold();

		public abstract object MaxNumberOfBreaks();

		public abstract object Spacing();

		public abstract object IncludeZero();

		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        Enabled,
			        BreakLineType,
			        CollapsibleSpaceThreshold,
			        MaxNumberOfBreaks,
			        Spacing,
			        IncludeZero
			    };
		}
	}
}
