/*
 * Abstract expression host for a chart marker, declaring Type and Size as abstract evaluators;
 * GetProps returns their delegates in that order, at the positions c_Type (0) and c_Size (1).
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartMarkerHostBase : ExpressionHostBase
    {
        internal const int c_Type = 0;

        internal const int c_Size = 1;

        public abstract object Type();

        public abstract object Size();

        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Type)   ,  
            new GetPropertyValue(Size) 
                      };

        }
    }
}
