/*
 * Enumerates three storage options with explicit values zero through two.
 */
using System;

namespace C1.Data
{
    public enum SessionCacheStorageEnum
    {
        Resident = 0,
        File = 1,
        Memory = 2
    }
}
