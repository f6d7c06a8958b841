/*
 * Abstract expression host for a chart legend title with Caption and TitleSeparator as abstract
 * evaluators; GetProps returns their instance-bound delegates at positions 0 and 1, matching
 * c_Caption and c_TitleSeparator.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartLegendTitleHostBase : ExpressionHostBase
    {
        internal const int c_Caption = 0;

        internal const int c_TitleSeparator = 1;

        public abstract object Caption();

        public abstract object TitleSeparator();


        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Caption)   ,  
            new GetPropertyValue(TitleSeparator) 
                      };

        }
    }
}
