/*
 * Two post-table versions answer glyph-name lookups: version 1 looks names up in the shared
 * Macintosh standard glyph table, while version 3 carries no glyph names and always answers 0.
 */
namespace C1.Font.OpenType
{
    internal class PostVersion1 : PostTable
    {
        public override void Parser(FontSourceReader reader)
        {
            base.Parser(reader);
        }

        public override ushort GetGlyphIdByName(string name)
        {
            ushort glyphId;
            if (PostTable.macintoshStandardGlyphIds.TryGetValue(name, out glyphId))
            {
                return glyphId;
            }

            // Names that are not in the standard table map to glyph 0.
            return 0;
        }
    }

    internal class PostVersion3 : PostTable
    {
        public override void Parser(FontSourceReader reader)
        {
            base.Parser(reader);
        }

        public override ushort GetGlyphIdByName(string name)
        {
            return 0;
        }
    }
}
