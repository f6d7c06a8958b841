/*
 * Abstract expression host for a chart series with Hidden, Type and Subtype as abstract
 * evaluators. GetProps returns a new array of their instance-bound delegates in that order,
 * matching constants 0, 1 and 2.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartSeriesHostBase : ExpressionHostBase
    {
        internal const int c_Hidden = 0;

        internal const int c_Type = 1;

        internal const int c_Subtype = 2;

        public abstract object Hidden();

        public abstract object Type();

        public abstract object Subtype();


        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Hidden)    ,  
            new GetPropertyValue(Type)   ,  
            new GetPropertyValue(Subtype) 
                      };
        }





    }
}
