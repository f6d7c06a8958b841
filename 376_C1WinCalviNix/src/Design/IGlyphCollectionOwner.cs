/*
 * Exposes the glyph manager that owns a glyph collection.
 */
namespace C1.Win.CalviNix.Design
{	
	internal interface IGlyphCollectionOwner
	{
		GlyphManager Manager { get; }
	}
}
