/*
 * Abstract expression host for a chart member with a single evaluated Label; GetProps returns a
 * one-element array, since the trailing comma adds no entry, with Label at c_Label (0).
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartMemberHostBase : ExpressionHostBase
    {
        internal const int c_Label = 0;

        public abstract object Label();

        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Label)   ,  
                          };

        }
    }
}
