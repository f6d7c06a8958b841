/*
 * Immutable IVectorChangedEventArgs holding the change kind and affected index; Index defaults to
 * 0, which Reset notifications rely on.
 */
using System;
using Windows.Foundation.Collections;

namespace C1.UWP.CollectionView
{
    internal class VectorChangedEventArgs : IVectorChangedEventArgs
    {
        public VectorChangedEventArgs(CollectionChange change, uint index = 0)
        {
            CollectionChange = change;
            Index = index;
        }

        public CollectionChange CollectionChange { get; private set; }

        public uint Index { get; private set; }
    }
}
