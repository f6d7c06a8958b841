/*
 * Bit flags marking a resource string value as new, changed, or neither.
 */
namespace C1.Win.Localization.Design
{
    using System;

    [Flags]
    internal enum ResourceStringValueStateEnum
    {
        Changed = 2,
        New = 1,
        None = 0
    }
}
