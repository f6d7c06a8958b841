using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Represents a <see cref="C1Icon"/> that draws a font glyph.
    /// </summary>
    public class C1SymbolIcon : C1Icon
    {
        internal C1Symbol Symbol { get; private set; }

        /// <summary>
        /// Internal, so only this assembly can create symbol icons. Symbol is fixed here because
        /// its setter is private.
        /// </summary>
        internal C1SymbolIcon(C1Symbol symbol)
        {
            Symbol = symbol;
        }
    }
}
