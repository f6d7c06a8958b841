// C1AnchorText, in no part: an anchor at a character of a text (017's text fragments show it on the fragment whose
// characters hold its position, at that character's corner; the native form names it by 019's alias table).
// Written from those callers.
namespace C1.FenleVel
{
    public class C1AnchorText : C1Anchor
    {
        public C1AnchorText()
        {
        }

        /// <summary>The index of the anchored character in its render object's text.</summary>
        public int Position { get; set; }
    }
}
