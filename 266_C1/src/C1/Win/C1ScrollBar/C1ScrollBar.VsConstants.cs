/*
 * Holds the part and state numbers passed to the uxtheme drawing calls, plus a RECT-shaped struct
 * for the target area. The part constants select which scroll bar piece DrawThemeBackground paints
 * in m_paintThemedEx. NativeRect carries the target area by reference in the left, top, right,
 * bottom layout that call expects.
 */
using Drawing = System.Drawing;
using Runtime = System.Runtime;
using Security = System.Security;

namespace C1.Win.C1ScrollBar
{
	partial class C1ScrollBar
	{
		#region VisualStyles-related constants

		private static class ThemeIds
		{
            // Part identifiers.
            internal const int ArrowPart = 1;
            internal const int ThumbHorzPart = 2;
            internal const int ThumbVertPart = 3;
            internal const int TrackBeforeHorzPart = 4;
            internal const int TrackAfterHorzPart = 5;
            internal const int TrackBeforeVertPart = 6;
            internal const int TrackAfterVertPart = 7;
            internal const int GripHorzPart = 8;
            internal const int GripVertPart = 9;

            // State identifiers.
            internal const int TrackNormal = 1;
            internal const int TrackHot = 2;
            internal const int TrackPressed = 3;
            internal const int TrackDisabled = 4;
            internal const int TrackHover = 5;
            internal const int SecondArrowHot = 6;
            internal const int SecondArrowPressed = 7;
            internal const int SecondArrowDisabled = 8;
            internal const int ThumbNormal = 9;
            internal const int FirstButtonHot = 10;
            internal const int FirstButtonPressed = 11;
            internal const int FirstButtonDisabled = 12;
            internal const int SecondButtonNormal = 13;
            internal const int SecondButtonHot = 14;
            internal const int SecondButtonPressed = 15;
            internal const int SecondButtonDisabled = 16;
            internal const int FirstArrowHover = 17;
            internal const int SecondArrowHover = 18;
            internal const int FirstButtonHover = 19;
            internal const int SecondButtonHover = 20;

            internal const int NormalState = 1;
            internal const int HotState = 2;
            internal const int PressedState = 3;
            internal const int DisabledState = 4;
            internal const int HoverState = 5;

            /// <summary>
            /// Sequential layout keeps the four ints in declaration order, so the struct marshals
            /// by reference as a native RECT. Reordering the fields would swap edges in every
            /// themed draw.
            /// </summary>
            [Runtime.InteropServices.StructLayout(Runtime.InteropServices.LayoutKind.Sequential)]
            internal struct NativeRect
            {
                public int Left;
                public int Top;
                public int Right;
                public int Bottom;

                /// <summary>
                /// Copies the edges of a managed rectangle. Right and Bottom are already exclusive
                /// there, so no adjustment is made.
                /// </summary>
                public NativeRect(Drawing.Rectangle r)
                {
                    Left = r.Left;
                    Top = r.Top;
                    Right = r.Right;
                    Bottom = r.Bottom;
                }

                /// <summary>
                /// Takes width and height rather than edges: (10, 20, 30, 40) yields Right 40 and
                /// Bottom 60.
                /// </summary>
                public NativeRect(int left, int top, int width, int height)
                {
                    this.Left = left;
                    this.Top = top;
                    this.Right = this.Left + width;
                    this.Bottom = this.Top + height;
                }


                /// <summary>
                /// Derived from the edges, so it goes negative when Right lies left of Left.
                /// m_paintThemedEx checks it before drawing the whole-track segment.
                /// </summary>
                public int Width
                {
                    get
                    {
                        return this.Right - Left;
                    }
                }

                public int Height
                {
                    get
                    {
                        return this.Bottom - Top;
                    }
                }
            }
		}

		#endregion
	}
}
