/*
 * A post-table variant whose name lookup answers 0 for every name, with parsing left entirely to
 * the base table.
 */
namespace C1.Font.OpenType
{
    internal class PostVersion3 : PostTable
    {
        public override void Parser(FontSourceReader reader)
        {
            base.Parser(reader);
        }

        public override ushort GetGlyphIdByName(string name)
        {
            //post 3.0 not support glyph name
            return 0;
        }
    }
}
