/*
 * Abstract expression host for a chart legend: seventeen abstract evaluators, from Hidden to
 * TextWrapThreshold, each returning an object, with constants 0 to 16 naming them. GetProps here
 * returns an empty array rather than delegates to these methods.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartLegendHostBase : ExpressionHostBase
    {
        /// <summary>
        /// The constants run 0 to 16 without gaps and follow the declaration order of the abstract
        /// methods below, from Hidden to TextWrapThreshold.
        /// </summary>
        internal const int c_Hidden = 0;

        internal const int c_Position = 1;

        internal const int c_Layout = 2;

        internal const int c_DockOutsideChartArea = 3;

        internal const int c_AutoFitTextDisabled = 4;

        internal const int c_MinFontSize = 5;

        internal const int c_HeaderSeparator = 6 ;

        internal const int c_HeaderSeparatorColor = 7;

        internal const int c_ColumnSeparator = 8;

        internal const int c_ColumnSeparatorColor = 9;

        internal const int c_ColumnSpacing =10;

        internal const int c_InterlacedRows = 11;

        internal const int c_InterlacedRowsColor = 12;

        internal const int c_EquallySpacedItems = 13;

        internal const int c_Reversed = 14;

        internal const int c_MaxAutoSize = 15;

        internal const int c_TextWrapThreshold = 16;

        /// <summary>
        /// A derived host must override all seventeen methods, since the base gives no bodies; each
        /// result comes back untyped as object.
        /// </summary>
        public abstract object Hidden();

        public abstract object Position();

        public abstract object Layout();

        public abstract object DockOutsideChartArea();

        public abstract object AutoFitTextDisabled();

        public abstract object MinFontSize();

        public abstract object HeaderSeparator();

        public abstract object HeaderSeparatorColor();

        public abstract object ColumnSeparator();

        public abstract object ColumnSeparatorColor();

        public abstract object ColumnSpacing();

        public abstract object InterlacedRows();

        public abstract object InterlacedRowsColor();

        public abstract object EquallySpacedItems();

        public abstract object Reversed();

        public abstract object MaxAutoSize();

        public abstract object TextWrapThreshold();

        /// <summary>
        /// Returns a new zero-length array on each call; no delegate for any of the seventeen
        /// methods is added to it.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new GetPropertyValue[] { 
            

            };
        }
    }
}
