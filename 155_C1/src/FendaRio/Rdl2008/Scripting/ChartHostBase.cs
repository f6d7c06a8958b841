/*
 * Abstract expression host for the chart itself, exposing Palette, PaletteHatchBehavior,
 * DynamicHeight and DynamicWidth as abstract evaluators whose delegates GetProps returns at
 * positions 0 to 3, matching the constants.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartHostBase : ExpressionHostBase
    {
        internal const int c_Palette = 0;

        internal const int c_PaletteHatchBehavior = 1;

        internal const int c_DynamicHeight = 2;

        internal const int c_DynamicWidth = 3;

        public abstract object Palette();

        public abstract object PaletteHatchBehavior();

        public abstract object DynamicHeight();

        public abstract object DynamicWidth();

        

        /// <summary>
        /// Each call creates a new four-entry array whose delegates are bound to this instance and
        /// so reach the derived overrides.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            return new[] { 
            new GetPropertyValue(Palette),
            new GetPropertyValue(PaletteHatchBehavior),
            new GetPropertyValue(DynamicHeight),
            new GetPropertyValue(DynamicWidth)
                      };

        }
    }
}
