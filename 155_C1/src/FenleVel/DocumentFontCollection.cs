// In no part: C1PrintDocument.DocumentFonts (018's halves make, clear and show it; 019's native half writes and
// reads it as a plain owned collection, under its alias 106): the fonts, beside those its text uses, that the
// document's rendering is given. Written from its callers.
namespace C1.FenleVel
{
    /// <summary>The additional fonts a document's rendering uses, owned by the document.</summary>
    public class DocumentFontCollection : OwnedCollection
    {
        internal DocumentFontCollection()
        {
        }

        public DocumentFontCollection(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>The document whose fonts these are.</summary>
        public C1PrintDocument Document
        {
            get { return Owner as C1PrintDocument; }
        }
    }
}
