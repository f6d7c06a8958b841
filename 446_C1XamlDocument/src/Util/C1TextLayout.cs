using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.UI.Xaml;
using C1.Xaml.Document.Util;
using Windows.Foundation;
using Windows.UI;
using C1.Xaml.Document;
using Windows.UI.Xaml.Controls;
namespace C1.Xaml.Document.Util
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1TextLayout : IDisposable
    {
        /// <summary>Describes the positional metrics of a character within a layout.</summary>
        public struct HitTestInfo
        {
            // flags:
            public const int c_flgIsText = 0x01;
            /// <summary>
            /// Each flag is a distinct bit in _flags, so all four can be set together; a new flag
            /// needs an unused bit such as 0x10.
            /// </summary>
            public const int c_flgIsTrimmed = 0x02;
            public const int c_flgIsTrailingHit = 0x04;
            public const int c_flgIsInside = 0x08;

            /// <summary>
            /// One integer backs the four boolean properties below.
            /// </summary>
            int _flags;

            /// <summary>The absolute character offset within a backing store where a position belongs.</summary>
            public int StartPosition;

            /// <summary>The absolute character offset within a backing store of where a position, including any of its repeated glyph identities, ends.</summary>
            /// <remarks>The character offset is identical to Position + CharCount and points to the character after the last character of the character range containing a hit-tested position.</remarks>
            public int Length;
            /// <summary>The pixel boundaries describing a location within a format-specific text layout.</summary>
            public Rect Bounds;

            /// <summary>Text belonging to a hit-tested location.</summary>
            public bool IsText
            {
                // The flag properties read and write bits through Utils.GetFlag and Utils.SetFlag.
                get { return Utils.GetFlag(_flags, c_flgIsText); }
                set { Utils.SetFlag(ref _flags, c_flgIsText, value); }
            }

            /// <summary>Trailing white space (e.g. space, tab) belonging to a hit-tested location.</summary>
            public bool IsTrimmed
            {
                get { return Utils.GetFlag(_flags, c_flgIsTrimmed); }
                set { Utils.SetFlag(ref _flags, c_flgIsTrimmed, value); }
            }



            /// <summary>The location of the hit test is on the trailing side of the character hit by the test.</summary>
            public bool IsTrailingHit
            {
                get { return Utils.GetFlag(_flags, c_flgIsTrailingHit); }
                set { Utils.SetFlag(ref _flags, c_flgIsTrailingHit, value); }
            }

            /// <summary>The location of the hit test is in the text range. Returns false if the test position is outside the text range or if it falls on a text boundary (for example, at the edges of the range).</summary>
            /// <remarks>This property is used to determine whether the position described by the TextPosition and IsTrailingHit properties is indeed the position hit by the hit test.</remarks>
            public bool IsInside
            {
                get { return Utils.GetFlag(_flags, c_flgIsInside); }
                set { Utils.SetFlag(ref _flags, c_flgIsInside, value); }
            }

            ///  <summary>The character position of the text.</summary>
            public int TextPosition
            {
                get
                {
                    // A trailing hit moves the caret past the character, e.g. StartPosition 5 with
                    // a trailing hit gives 6.
                    return IsTrailingHit ? StartPosition + 1 : StartPosition;
                }
            }

            /// <summary>The resolved bidirectional level of the text to facilitate caller-implemented visual ordering of the line.</summary>
            /// <remarks>This value may differ from the layout’s overall flow direction if the text category (i.e. numbers, western, etc.) is being overridden to enforce directional progression and position.</remarks>
            public int BidiLevel;
        }

        /// <summary>Describes the size of a substantially formatted block of text.</summary>
        public struct Metrics
        {
            /// <summary>Overall width of the formatted string, that is, the distance between its furthest trailing points in a single line or a single column.</summary>
            /// <remarks>The width of the string ignores any trailing white spaces at the end of each line.</remarks>
            public double Width;

            /// <summary>
            /// Overall height of the formatted string in a single line or a single column.
            /// </summary>
            public double Height;

            /// <summary>Number of formatted text lines.</summary>
            public int LineCount;
        }

        /// <summary>Describes the size of a substantially formatted block of text.</summary>
        public struct MetricsEx
        {
            /// <summary>Normal metrics.</summary>
            public Metrics Metrics;

            /// <summary>Line information.</summary>
            public Line[] Lines;

            /// <summary>Line information.</summary>
            public struct Line
            {
                /// <summary>Line length including white space.</summary>
                public int Length;
                /// <summary>White space length.</summary>
                public int TrailingWhitespaceLength;
                /// <summary>Length of the formatted line's newline sequence.</summary>
                public int NewlineLength;
                /// <summary>Height of the formatted line.</summary>
                public double Height;
            }
        }

        /// <exclude/>
        public abstract void Draw(C1Graphics graphics, double x, double y);

        /// <exclude/>
        public abstract Metrics Measure();

        /// <exclude/>
        public abstract MetricsEx MeasureEx();

        /// <exclude/>
        public abstract void SetFormat(int startPosition, int length, IC1TextFormat textFormat, IList<C1FragmentHighlight> highlight);

        /// <exclude/>
        public abstract void SetInlineObject(int firstIndex, int length, RenderParagraphInlineContainer pio, IList<C1FragmentHighlight> highlight);

        /// <exclude/>
        public abstract void BuildSelection(IC1TextSelectionContext ctx);

        /// <exclude/>
        public abstract Rect HitTestTextPosition(int textPosition, bool isTrailingHit);

        /// <exclude/>
        public abstract HitTestInfo HitTest(double x, double y);

        /// <exclude/>
        public virtual void Dispose()
        {
        }
    }
}
