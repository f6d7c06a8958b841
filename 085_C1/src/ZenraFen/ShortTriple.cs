/*
 * Bundles three 16-bit values as one value type, set in order by its constructor.
 */
namespace C1.ZenraFen
{
    internal struct ShortTriple
    {
        public short First;
        public short Second;
        public short Third;

        public ShortTriple(short first, short second, short third)
        {
            this.First = first;
            Second = second;
            this.Third = third;
        }
    }
}
