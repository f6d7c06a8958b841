/*
 * Immutable zero-based position; both converters return (-1, -1, -1) for out-of-range indexes.
 */
namespace C1.MellaTro
{
    internal struct TextPosition
    {
        public readonly int Line;
        public readonly int Column;
        public readonly int CharIndex;

        /// <summary>
        /// The arguments come in the order index, line, column, which differs from the field order.
        /// </summary>
        public TextPosition(int absPos, int lineIdx, int posInLine)
        {
            this.CharIndex = absPos;
            this.Line = lineIdx;
            this.Column = posInLine;
        }
    }
}
