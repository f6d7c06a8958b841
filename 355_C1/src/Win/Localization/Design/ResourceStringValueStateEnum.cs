using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Design;
using C1.Win.Localization;

namespace C1.Win.Localization.Design
{
    /// <summary>
    /// Represents the state of string values in resources.
    /// </summary>
    [Flags]
    internal enum ResourceStringValueStateEnum
    {
        /// <summary>
        /// The values are bit flags, so New and Changed can be combined as 3, and None (0) means
        /// neither flag is set.
        /// </summary>
        None = 0,
        New = 1,
        Changed = 2,
    }
}
