/*
 * Looks a glyph name up in macintoshStandardGlyphIds and yields 0 for any name not found; parsing
 * stays with the base table.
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
            ushort glid;
            if (macintoshStandardGlyphIds.TryGetValue(name, out glid))
            {
                return glid;
            }
            return 0;
        }
    }
}
