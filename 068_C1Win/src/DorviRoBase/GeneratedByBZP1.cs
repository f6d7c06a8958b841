/*
 * Delegate type that resolves a font name to a Font object.
 */
using System.Drawing;

namespace C1.Win.DorviRoBase
{
   internal delegate Font FontResolver( string fontName );
}
