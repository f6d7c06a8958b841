/*
 * Pairs an integer index with an offset of any type, held as public mutable fields.
 */
using System;

namespace C1.Xaml
{
    internal struct IndexOffset<T>
    {
        public int Index;
        public T Offset;
    }
}
