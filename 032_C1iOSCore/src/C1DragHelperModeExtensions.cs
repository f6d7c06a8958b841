/*
 * Answers flag questions about a C1DragHelperMode value: each extension masks the mode with one
 * member and reports whether that member is set, so callers can combine several tests on one mode.
 */
using CoreGraphics;
using CoreMedia;
using Foundation;
using UIKit;

namespace C1.iOS.Core
{
    internal static class C1DragHelperModeExtensions
    {
        public static bool TranslateX(this C1DragHelperMode mode)
        {
            // Comparing the masked value with the flag itself, rather than with zero, means a flag
            // spanning several bits counts only when all of its bits are present.
            return (mode & C1DragHelperMode.TranslateX) == C1DragHelperMode.TranslateX;
        }

        public static bool TranslateY(this C1DragHelperMode mode)
        {
            return (mode & C1DragHelperMode.TranslateY) == C1DragHelperMode.TranslateY;
        }
        public static bool IsInertial(this C1DragHelperMode mode)
        {
            return (mode & C1DragHelperMode.Inertia) == C1DragHelperMode.Inertia;
        }

        public static bool TranslateRailX(this C1DragHelperMode mode)
        {
            return (mode & C1DragHelperMode.TranslateRailX) == C1DragHelperMode.TranslateRailX;
        }
        public static bool TranslateRailY(this C1DragHelperMode mode)
        {
            return (mode & C1DragHelperMode.TranslateRailY) == C1DragHelperMode.TranslateRailY;
        }
    }
}
