/*
 * Defines thirty-five abstract expression getters for a chart axis and returns them through
 * GetProps as delegates bound to this instance. The c_ constants run from 0 to 34 without gaps.
 * Each one is the position of the same-named getter in that array, so the constants and the array
 * literal must change together. Subclasses supply the bodies, while this class fixes only the
 * order.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ChartAxisHostBase : ExpressionHostBase
	{
		/// <summary>
		/// Indices start at 0 and rise by one in declaration order. A new property needs a new
		/// constant, an abstract method and an array entry at that same position.
		/// </summary>
		internal const int c_Visible = 0;
		internal const int c_Margin = 1;
		internal const int c_Interval = 2;
		internal const int c_IntervalType = 3;
		internal const int c_IntervalOffset = 4;
		internal const int c_IntervalOffsetType = 5;
		internal const int c_VariableAutoInterval = 6;
		/// <summary>
		/// The four label interval constants, 7 to 10, mirror the four interval constants, 2 to 5,
		/// in the same order.
		/// </summary>
		internal const int c_LabelInterval = 7;
		internal const int c_LabelIntervalType = 8;
		internal const int c_LabelIntervalOffset = 9;
		internal const int c_LabelIntervalOffsetType = 10;
		internal const int c_MarksAlwaysAtPlotEdge = 11;
		internal const int c_Reverse = 12;
		internal const int c_CrossAt = 13;
		internal const int c_Location = 14;
		internal const int c_Interlaced = 15;
		internal const int c_InterlacedColor = 16;
		internal const int c_Arrows = 17;
		/// <summary>
		/// For example, c_Minimum is 18, so element 18 of the GetProps array is the delegate for
		/// Minimum.
		/// </summary>
		internal const int c_Minimum = 18;
		internal const int c_Maximum = 19;
		internal const int c_LogScale = 20;
		internal const int c_LogBase = 21;
		internal const int c_HideLabels = 22;
		internal const int c_Angle = 23;
		internal const int c_PreventFontShrink = 24;
		internal const int c_PreventFontGrow = 25;
		internal const int c_PreventLabelOffset = 26;
		internal const int c_PreventWordWrap = 27;
		internal const int c_AllowLabelRotation = 28;
		internal const int c_IncludeZero = 29;
		internal const int c_LabelsAutoFitDisabled = 30;
		/// <summary>
		/// MinFontSize and MaxFontSize are adjacent, at 31 and 32.
		/// </summary>
		internal const int c_MinFontSize = 31;
		internal const int c_MaxFontSize = 32;
		internal const int c_OffsetLabels = 33;
		/// <summary>
		/// HideEndLabels is the last entry, so the array length is 35, one more than this constant.
		/// </summary>
		internal const int c_HideEndLabels = 34;
		//********************************************************************
		// Public/internal interface
		public abstract object Visible();

		public abstract object Margin();

		public abstract object Interval();

		public abstract object IntervalType();

		public abstract object IntervalOffset();

		public abstract object IntervalOffsetType();

		public abstract object VariableAutoInterval();

		public abstract object LabelInterval();

		public abstract object LabelIntervalType();

		public abstract object LabelIntervalOffset();

		public abstract object LabelIntervalOffsetType();

		public abstract object MarksAlwaysAtPlotEdge();

		public abstract object Reverse();

		public abstract object CrossAt();

		public abstract object Location();

		public abstract object Interlaced();

		public abstract object InterlacedColor();

		public abstract object Arrows();

		public abstract object Minimum();

		public abstract object Maximum();

		public abstract object LogScale();

		public abstract object LogBase();

		public abstract object HideLabels();

		public abstract object Angle();

		public abstract object PreventFontShrink();

		public abstract object PreventFontGrow();

		public abstract object PreventLabelOffset();

		public abstract object PreventWordWrap();

		public abstract object AllowLabelRotation();

		public abstract object IncludeZero();

		public abstract object LabelsAutoFitDisabled();

		public abstract object MinFontSize();

		public abstract object MaxFontSize();

		public abstract object OffsetLabels();

		public abstract object HideEndLabels();

		/// <summary>
		/// Builds a new 35-element array on each call. Each method group conversion creates one
		/// delegate per getter, bound to this object.
		/// </summary>
		internal override GetPropertyValue[] GetProps()
		{
			// Entry order below follows the constant order above, so inserting an entry in the
			// middle would shift every later index.
			return new GetPropertyValue[]
			    {
			        Visible,
			        Margin,
			        Interval,
			        IntervalType,
			        IntervalOffset,
			        IntervalOffsetType,
			        VariableAutoInterval,
			        LabelInterval,
			        LabelIntervalType,
			        LabelIntervalOffset,
			        LabelIntervalOffsetType,
			        MarksAlwaysAtPlotEdge,
			        Reverse,
			        CrossAt,
			        Location,
			        Interlaced,
			        InterlacedColor,
			        Arrows,
			        Minimum,
			        Maximum,
			        LogScale,
			        LogBase,
			        HideLabels,
			        Angle,
			        PreventFontShrink,
			        PreventFontGrow,
			        PreventLabelOffset,
			        PreventWordWrap,
			        AllowLabelRotation,
			        IncludeZero,
			        LabelsAutoFitDisabled,
			        MinFontSize,
			        MaxFontSize,
			        OffsetLabels,
			        HideEndLabels
			    };
		}
	}
}
