/*
 * Abstract expression host for a chart formula parameter with one evaluated Value; GetProps
 * returns a one-element array holding its delegate at position c_Value, which is 0.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartFormulaParameterHostBase : ExpressionHostBase
    {
        internal const int c_Value =0;

        public abstract object Value();

        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(this.Value)
                      };

        }
    }
}
