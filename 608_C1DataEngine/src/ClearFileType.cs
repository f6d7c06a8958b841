using System;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace C1.DataEngine
{
    [Flags]
    public enum ClearFileType
    {
        Index = 1,
        Projection = 2,
        Join = 4,
        Results = 8,
        /// <summary>
        /// Flags combine; All is 1|2|4|8 = 15.
        /// </summary>
        All = 0b1111
    }
}
