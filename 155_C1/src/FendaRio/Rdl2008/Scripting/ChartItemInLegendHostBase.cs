/*
 * Abstract expression host for a chart item's legend entry, with LegendText, ToolTip and Hidden as
 * abstract evaluators. GetProps returns their delegates in that order, so positions 0, 1 and 2
 * line up with c_LegendText, c_ToolTip and c_Hidden.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartItemInLegendHostBase : ExpressionHostBase
    {
        internal const int c_LegendText = 0;

        internal const int c_ToolTip = 1 ;

        internal const int c_Hidden = 2;

        public abstract object LegendText();

        public abstract object ToolTip();

        public abstract object Hidden();


        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(LegendText)    ,  
            new GetPropertyValue(ToolTip)       ,
            new GetPropertyValue(Hidden) 
                      };
        }
    }
}
