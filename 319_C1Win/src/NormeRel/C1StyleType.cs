using System;
using System.Collections.Generic;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Specifies style categories.
    /// </summary>
    [Flags]
    public enum C1StyleType
    {
        /// <summary>
        /// Character category
        /// </summary>
        Character = 0x1,

        /// <summary>
        /// Paragraph category
        /// </summary>
        Paragraph = 0x2,

        /// <summary>
        /// Table category
        /// </summary>
        Table = 0x4,

        /// <summary>
        /// List category
        /// </summary>
        List = 0x8,

        /// <summary>
        /// Any category
        /// </summary>
        Any = Character | Paragraph | Table | List
    }
}
