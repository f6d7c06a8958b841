/*
 * Counts references starting from one; Release returns true once the count falls to zero.
 */
namespace GrapeCity.Documents.Drawing
{
    // not thread-safe: no locking
    internal class RefCounter
    {
        private long _counter = 1;

        internal void AddRef()
        {
            ++_counter;
        }

        internal bool Release()
        {
            return (--_counter) == 0;
        }
    }
}
