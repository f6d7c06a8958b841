/*
 * Describes a character whose code comes from a CharIndex and also carries a name and a cmap glyph
 * flag; its ID and space test are read from that index.
 */
namespace C1.TorveRex.Reader
{
    internal class CharObjectF : CharObject
    {
        CharIndex _charId;
        bool _glyphIndexFromCmap;
        string _name;

        public CharIndex CharId { get => _charId; set => _charId = value; }
        public bool GlyphIndexFromCmap { get => _glyphIndexFromCmap; set => _glyphIndexFromCmap = value; }
        public string Name { get => _name; set => _name = value; }

        public override bool IsSpaceChar
        {
            get
            {
                // Only a single byte 0x20 counts as a space, so a two-byte code {0x00, 0x20} does
                // not.
                if (CharId.Bytes == null) return false;
                return CharId.Bytes.Length == 1 && CharId.Bytes[0] == 0x20;
            }
        }

        public override int CharID => CharId.ID;

        public override string UnicodeString
        {
            get
            {
                return base.UnicodeString;
            }
            set
            {
                base.UnicodeString = value;
            }
        }
    }
}
