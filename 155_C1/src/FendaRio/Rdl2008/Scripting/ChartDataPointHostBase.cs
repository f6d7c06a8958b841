/*
 * Abstract expression host for a chart data point with two evaluated values, AxisLabel and
 * ToolTip; GetProps lists their delegates at positions 0 and 1, matching c_AxisLabel and
 * c_ToolTip.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartDataPointHostBase : ExpressionHostBase
    {
        internal const int c_AxisLabel = 0;

        internal const int c_ToolTip = 1;

        public abstract object AxisLabel();

        public abstract object ToolTip();

        internal override GetPropertyValue[] GetProps()
        {
            return new[] 
            {
                new GetPropertyValue(AxisLabel)    ,  
                new GetPropertyValue(ToolTip)           
            };
        }
    }
}
