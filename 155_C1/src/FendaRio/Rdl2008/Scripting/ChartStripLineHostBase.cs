/*
 * Abstract expression host for a chart strip line: nine abstract evaluators for title, text
 * orientation, tooltip, interval, offset and strip width settings, numbered 0 to 8. GetProps
 * returns their delegates in that order, bound to this instance.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartStripLineHostBase : ExpressionHostBase
    {
        internal const int c_Title = 0;

        internal const int c_TextOrientation = 1;

        internal const int c_ToolTip = 2;

        internal const int c_Interval = 3;

        internal const int c_IntervalType = 4;

        internal const int c_IntervalOffset = 5;

        /// <summary>
        /// Its slot, 6, holds the delegate for the method spelled InervalOffsetType; the constant
        /// and method names differ, so a search by name for one will not find the other.
        /// </summary>
        internal const int c_IntervalOffsetType = 6;

        internal const int c_StripWidth = 7;

        internal const int c_StripWidthType = 8;


        public abstract object Title();

        public abstract object TextOrientation();

        public abstract object ToolTip();

        public abstract object Interval();

        public abstract object IntervalType();

        public abstract object IntervalOffset();

        /// <summary>
        /// A derived host must override this exact spelling.
        /// </summary>
        public abstract object InervalOffsetType();

        public abstract object StripWidth();

        public abstract object StripWidthType();


        /// <summary>
        /// Builds a new nine-entry array per call; positions track the constants one to one, from
        /// Title at 0 to StripWidthType at 8.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Title),
            new GetPropertyValue(TextOrientation),
            new GetPropertyValue(ToolTip),
            new GetPropertyValue(Interval),
            new GetPropertyValue(IntervalType),
            new GetPropertyValue(IntervalOffset),
            new GetPropertyValue(InervalOffsetType),
            new GetPropertyValue(StripWidth),
            new GetPropertyValue(StripWidthType)
                      };

        }
    }
}
