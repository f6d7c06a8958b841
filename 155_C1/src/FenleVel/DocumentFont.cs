// In no part: DocumentFont, the item of C1PrintDocument.DocumentFonts (DocumentFontCollection.cs) that
// 019's C1PrintDocument.cs names in its native aliases (105): a font, given by its face and style, that the
// document's rendering uses beside those its text names. Written from those callers.
using System.Drawing;

namespace C1.FenleVel
{
    /// <summary>A font of the document's DocumentFonts: a face name and a style, owned by the collection.</summary>
    public class DocumentFont : IOwnedCollectionItem
    {
        private object _owner;
        private string _name;
        private FontStyle _style;

        public DocumentFont()
        {
        }

        public DocumentFont(string name, FontStyle style)
        {
            _name = name;
            _style = style;
        }

        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public FontStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }
    }
}
