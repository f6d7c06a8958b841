/*
 * Abstract expression host for a chart element's position, with Left, Top, Width and Height
 * returned as evaluated objects and indexed 0 to 3 both by the constants and by the array from
 * GetProps.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartElementPositionHostBase : ExpressionHostBase
    {
        internal const int c_Left = 0;

        internal const int c_Top = 1;

        internal const int c_Width = 2;

        internal const int c_Height = 3;

        public abstract object Left();

        public abstract object Top();

        public abstract object Width();

        public abstract object Height();

        /// <summary>
        /// Entry order here is Left, Top, Width, Height, and it must track the constants above.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Left),
            new GetPropertyValue(Top),
            new GetPropertyValue(Width),
            new GetPropertyValue(Height)
                      };

        }
    }
}
