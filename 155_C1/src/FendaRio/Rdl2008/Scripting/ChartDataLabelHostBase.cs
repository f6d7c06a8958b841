/*
 * Exposes six abstract expression getters for a chart data label and returns them as a delegate
 * array from GetProps, built anew on each call.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ChartDataLabelHostBase : ExpressionHostBase
	{
		internal const int c_UseValueAsLabel = 0;
		internal const int c_Label = 1;
		internal const int c_Visible = 2;
		internal const int c_Position = 3;
		internal const int c_Rotation = 4;
		internal const int c_ToolTip = 5;
		//********************************************************************
		// Public/internal interface
		public abstract object UseValueAsLabel();

		public abstract object Label();

		public abstract object Visible();

		public abstract object Position();

		public abstract object Rotation();

		public abstract object ToolTip();

		/// <summary>
		/// The order must match the constants: UseValueAsLabel 0, Label 1, Visible 2, Position 3,
		/// Rotation 4, ToolTip 5.
		/// </summary>
		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        UseValueAsLabel,
			        Label,
			        Visible,
			        Position,
			        Rotation,
			        ToolTip
			    };
		}
	}
}
