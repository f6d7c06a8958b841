/*
 * Enumerator-style contract for stepping through a sequence of char arrays.
 */
namespace C1.Xaml
{
    interface IConvertedCharSetEnumerator
    {
        void Reset();
        char[] Current { get; }
        bool MoveNext();
    }
}
