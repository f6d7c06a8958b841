/*
 * Declares an internal exception type with no message or data of its own.
 */
using System;

namespace C1.Win.NormeRel.Internal
{
    internal class SyncException : Exception
    {
        public SyncException():
            base()
        {}
    }
}
