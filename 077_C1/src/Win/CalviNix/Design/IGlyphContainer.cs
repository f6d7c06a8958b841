/*
 * Supplies a GlyphContext from ComputeRects for designer glyph layout.
 */
namespace C1.Win.CalviNix.Design
{
	internal interface IGlyphContainer
	{
		[System.Runtime.CompilerServices.SpecialName]
		GlyphContext ComputeRects();

    }
}
