using System;

namespace C1.Framework.Drawing.Gdi
{
    /// <summary>
    /// Specifies the direction in which a gradient renders its colors.
    /// </summary>
    [Flags]
    public enum GradientDirection
    {
        /// <summary>
        /// Specifies the direction from right to left.
        /// </summary>
        Left = 1,

        /// <summary>
        /// Specifies the direction from left to right.
        /// </summary>
        Right = 2,

        /// <summary>
        /// Specifies the direction from bottom to top.
        /// </summary>
        Up = 4,

        /// <summary>
        /// Specifies the direction from top to bottom.
        /// </summary>
        Down = 8,
    }
}
