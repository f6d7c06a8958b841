using System;

namespace C1.iOS.Core
{
    /// <summary>
    /// Defines the available mode for <see cref="C1DragHelper"/>.
    /// </summary>
    [Flags]
    public enum C1DragHelperMode : byte
    {
        /// <summary>
        /// Simple drag action mode. Translate the target horizontally.
        /// </summary>
        TranslateX = 1,
        /// <summary>
        /// Simple drag action mode. Translate the target vertically.
        /// </summary>
        TranslateY = 2,
        /// <summary>
        /// Simple drag action mode. Translate the target horizontally and vertically.
        /// </summary>
        TranslateXY = TranslateX | TranslateY,
        /// <summary>
        /// Simple drag action mode. Enables inertial movement of the target.
        /// </summary>
        Inertia = 4,
        /// <summary>
        /// Translate the target on the range of [minX, maxX].
        /// </summary>
        TranslateRailX = 8,
        /// <summary>
        /// Translate the target on the range of [minY, maxY].
        /// </summary>
        TranslateRailY = 16,
        /// <summary>
        /// Translate the target vertically (the calendar's name for <see cref="TranslateY"/>).
        /// </summary>
        Vertical = TranslateY,
        /// <summary>
        /// Translate the target horizontally (the calendar's name for <see cref="TranslateX"/>).
        /// </summary>
        Horizontal = TranslateX,
    }
}
