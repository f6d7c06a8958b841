/*
 * Stores a start offset, given at construction and settable later, for subclasses.
 */
namespace C1.TorveRex.Reader.Font.OpenType
{
    internal abstract class CFF : FontSourceMember
    {
        public long StartOffset { get; set; }

        public CFF(long startOffset)
            : base()
        {
            StartOffset = startOffset;
        }
    }
}
