/*
 * Decides from a finger's first offset whether its movement is mostly horizontal or mostly
 * vertical.
 */
using System;

namespace C1.Win.TouchToolKit
{
    internal static class ManipulationHelper
    {
        internal static void GetTranslateLocked(int offsetX, int offsetY, out bool translateXLocked, out bool translateYLocked)
        {
            translateXLocked = false;
            translateYLocked = false;
            if (offsetX != 0)
            {
                // For non-negative offsets the angle lies within 0..90 degrees; under 20 locks X,
                // e.g. (10, 2) gives about 11.
                if (System.Math.Atan((double)offsetY / offsetX) / System.Math.PI * 180 < 20)
                {
                    translateXLocked = true;
                }
            }

            // Zero offsetX means vertical motion and skips the division.
            if (offsetX == 0)
            {
                translateYLocked = true;
            }
            else
            {
                var angle = System.Math.Atan((double)offsetY / offsetX) / System.Math.PI * 180;
                if (angle > 75 && angle < 105)
                {
                    translateYLocked = true;
                }

            }
        }
    }
}
