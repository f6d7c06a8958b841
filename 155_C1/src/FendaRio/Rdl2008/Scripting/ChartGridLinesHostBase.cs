/*
 * Abstract expression host for chart grid lines: Enabled, Interval, IntervalType, IntervalOffset
 * and IntervalOffsetType are abstract evaluators, and constants 0 to 4 give their slots in the
 * delegate array that GetProps builds.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartGridLinesHostBase : ExpressionHostBase
    {
        internal const int c_Enabled = 0;

        internal const int c_Interval = 1;

        internal const int c_IntervalType = 2;

        internal const int c_IntervalOffset = 3;

        internal const int c_IntervalOffsetType = 4;

        public abstract object Enabled();

        public abstract object Interval();

        public abstract object IntervalType();

        public abstract object IntervalOffset();

        public abstract object IntervalOffsetType();


        /// <summary>
        /// The final entry, IntervalOffsetType, carries no index comment but sits at position 4,
        /// the value of c_IntervalOffsetType.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Enabled)   ,      // 0
            new GetPropertyValue(Interval),         // 1 
            new GetPropertyValue(IntervalType),     // 2
            new GetPropertyValue(IntervalOffset),   // 3
            new GetPropertyValue(IntervalOffsetType)
                      };

        }
    }
}
