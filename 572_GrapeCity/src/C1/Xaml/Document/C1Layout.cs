using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Container structure consisting of Point.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct C1CaretCoords
    {
        /// <summary>
        /// Returns an empty C1CaretCoords.
        /// </summary>
        public static readonly C1CaretCoords Zero = new C1CaretCoords();

        /// <summary>
        /// First point.
        /// </summary>
        public Point Min;

        /// <summary>
        /// Second point.
        /// </summary>
        public Point Max;

        /// <summary>
        /// Initializes a new instance of the C1CaretCoords.
        /// </summary>
        /// <param name="min">First point.</param>
        /// <param name="max">Second point.</param>
        public C1CaretCoords(Point min, Point max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Offsets the points.
        /// </summary>
        /// <param name="dx">Offset against x.</param>
        /// <param name="dy">Offset against y.</param>
        public void Offset(double dx, double dy)
        {
            // Both points move by the same amount, so the caret keeps its size and orientation.
            this.Min.X += dx;
            this.Min.Y += dy;
            this.Max.X += dx;
            this.Max.Y += dy;
        }

        /// <summary>
        /// Gets the boundary.
        /// </summary>
        /// <returns>The boundary.</returns>
        public Rect GetBounds()
        {
            // The bounds come from Left/Top/Right/Bottom, so they are correct even when Min lies
            // right of or below Max. For example, Min (10,20) and Max (4,5) give X 4, Y 5, Width
            // 6, Height 15.
            var bounds = new Rect();
            bounds.X = Left;
            bounds.Y = Top;
            bounds.Width = Right - bounds.X;
            // bounds.Top equals the Y just assigned, so the height is Bottom minus Top.
            bounds.Height = Bottom - bounds.Top;
            return bounds;
        }

        /// <summary>
        /// Gets the left of an internal point.
        /// </summary>
        public double Left { get => Math.Min(Min.X, Max.X); }

        /// <summary>
        /// Gets the top of an internal point.
        /// </summary>
        public double Top { get => Math.Min(Min.Y, Max.Y); }

        /// <summary>
        /// Gets the right of an internal point.
        /// </summary>
        public double Right { get => Math.Max(Min.X, Max.X); }

        /// <summary>
        /// Gets the bottom of an internal point.
        /// </summary>
        public double Bottom { get => Math.Max(Min.Y, Max.Y); }

        /// <summary>
        /// Gets the boundary given two C1CaretCoords objects.
        /// </summary>
        /// <param name="c1">First C1CaretCoords to be considered.</param>
        /// <param name="c2">Second C1CaretCoords to be considered.</param>
        /// <returns>The boundary.</returns>
        public static Rect GetBounds(C1CaretCoords c1, C1CaretCoords c2)
        {
            // This is the union of both carets, and either may be reversed. For example,
            // (0,0)-(2,10) and (5,3)-(7,8) give Rect(0,0,7,10).
            double left = Math.Min(c1.Left, c2.Left);
            double top = Math.Min(c1.Top, c2.Top);
            double right = Math.Max(c1.Right, c2.Right);
            double bottom = Math.Max(c1.Bottom, c2.Bottom);
            return new Rect(left, top, right - left, bottom - top);
        }
    }

    /// <summary>
    /// Container structure consisting of Point.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct C1TextBlockCoords
    {
        /// <summary>
        /// Top-left corner.
        /// </summary>
        public Point TL;

        /// <summary>
        /// Top-right corner.
        /// </summary>
        public Point TR;

        /// <summary>
        /// Bottom-right corner.
        /// </summary>
        public Point BR;

        /// <summary>
        /// Bottom-left corner.
        /// </summary>
        public Point BL;

        /// <summary>
        /// Offsets the points.
        /// </summary>
        /// <param name="x">Offset against x.</param>
        /// <param name="y">Offset against y.</param>
        public void Offset(double x, double y)
        {
            TL.X += x;
            TL.Y += y;
            TR.X += x;
            TR.Y += y;
            BR.X += x;
            BR.Y += y;
            BL.X += x;
            BL.Y += y;
        }

        /// <summary>
        /// Gets the boundary.
        /// </summary>
        /// <returns>The boundary.</returns>
        public Rect GetBounds()
        {
            var bounds = new Rect();
            // The corners are not assumed to be axis-aligned, because the block may be rotated or
            // skewed. The bounds therefore take the min and max over all four corners.
            bounds.X = Math.Min(Math.Min(Math.Min(TL.X, TR.X), BR.X), BL.X);
            bounds.Y = Math.Min(Math.Min(Math.Min(TL.Y, TR.Y), BR.Y), BL.Y);
            bounds.Width = Math.Max(Math.Max(Math.Max(TL.X, TR.X), BR.X), BL.X) - bounds.X;
            bounds.Height = Math.Max(Math.Max(Math.Max(TL.Y, TR.Y), BR.Y), BL.Y) - bounds.Y;
            return bounds;
        }

        /// <summary>
        /// Gets the C1CaretCoords at the left edge.
        /// </summary>
        /// <returns>The C1CaretCoords between the top-left and bottom-left corners.</returns>
        public C1CaretCoords GetCaretBefore() => new C1CaretCoords(TL, BL);

        /// <summary>
        /// Gets the C1CaretCoords at the right edge.
        /// </summary>
        /// <returns>The C1CaretCoords between the top-right and bottom-right corners.</returns>
        public C1CaretCoords GetCaretAfter() => new C1CaretCoords(TR, BR);

        /// <summary>
        /// Gets the boundary given two C1TextBlockCoords objects.
        /// </summary>
        /// <param name="v1">First C1TextBlockCoords to be considered.</param>
        /// <param name="v2">Second C1TextBlockCoords to be considered.</param>
        /// <returns>The boundary.</returns>
        public static Rect GetBounds(ref C1TextBlockCoords v1, ref C1TextBlockCoords v2)
        {
            // This is the union of the two block bounds. The parameters are passed by ref only to
            // avoid copying the four-point struct, and neither is modified.
            var bounds1 = v1.GetBounds();
            var bounds2 = v2.GetBounds();
            var bounds = new Rect();
            bounds.X = Math.Min(bounds1.X, bounds2.X);
            bounds.Y = Math.Min(bounds1.Y, bounds2.Y);
            bounds.Width = Math.Max(bounds1.Right, bounds2.Right) - bounds.X;
            bounds.Height = Math.Max(bounds1.Bottom, bounds2.Bottom) - bounds.Y;
            return bounds;
        }
    }

    // The newer text model's BeldaTorTextPosition, C1TextBlockRange and C1TextRange: 446's versions of them are
    // built (their positions and fragments fit 446's bases); this file gives the caret and block coordinates.
#if NEWER_TEXT_MODEL
    /// <summary>
    /// Specifies a single position within a document.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class BeldaTorTextPosition
    {
        /// <summary>
        /// Returns the boundary.
        /// </summary>
        public abstract C1CaretCoords PageCoords { get; }

        /// <summary>
        /// Gets the string containing contents to be rendered.
        /// </summary>
        public abstract RenderFragment RenderFragment { get; }

        /// <summary>
        /// Indicates whether a specified BeldaTorTextPosition is the same as the current BeldaTorTextPosition.
        /// </summary>
        /// <param name="left">A BeldaTorTextPosition to the left of the equals operator.</param>
        /// <param name="right">A BeldaTorTextPosition to the right of the equals operator.</param>
        /// <returns>true if obj (the left parameter) is the same as the current reference; otherwise, false.</returns>
        public static bool operator ==(BeldaTorTextPosition left, BeldaTorTextPosition right)
        {
            // The casts to object force reference null checks, so the operator does not recurse
            // into itself. A null left equals only a null right.
            if (!((object)left == null))
                return left.Equals(right);
            return (object)right == null;
        }

        /// <summary>
        /// Indicates whether a specified BeldaTorTextPosition is not the same as the current BeldaTorTextPosition.
        /// </summary>
        /// <param name="left">A BeldaTorTextPosition to the left of the not equals operator.</param>
        /// <param name="right">A BeldaTorTextPosition to the right of the not equals operator.</param>
        /// <returns>true if obj (the left parameter) is not the same as the current reference; otherwise, false.</returns>
        public static bool operator !=(BeldaTorTextPosition left, BeldaTorTextPosition right)
        {
            // This mirrors ==. A null left differs from anything that is not null.
            if (!((object)left != null))
                return (object)right != null;
            return !left.Equals(right);
        }

        /// <summary>
        /// Indicates whether a specified Object is the same as the current instance.
        /// </summary>
        /// <param name="obj">An Object to compare to the current instance.</param>
        /// <returns>true if obj is the same as the current reference; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // This is reference equality unless a derived position overrides it. The operators
            // above route through this method.
            return base.Equals(obj);
        }

        /// <summary>
        /// Returns the hash code for this BeldaTorTextPosition.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Kept consistent with Equals, as hash-based collections require.
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Container of C1TextRange objects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1TextBlockRange : IEnumerable<C1TextRange>
    {
        /// <summary>
        /// Entire text.
        /// </summary>
        public static readonly C1TextBlockRange Full = new C1TextBlockRange(C1TextRange.Full);

        /// <summary>
        /// The list passed to the constructor is stored as given, not copied. Later changes made by
        /// the caller are visible here.
        /// </summary>
        private IList<C1TextRange> _textRanges;

        /// <summary>
        /// Initializes a new instance of the C1TextBlockRange.
        /// </summary>
        public C1TextBlockRange()
        {
            _textRanges = new List<C1TextRange>();
        }

        /// <summary>
        /// Initializes a new instance of the C1TextBlockRange.
        /// </summary>
        /// <param name="textRanges"></param>
        public C1TextBlockRange(IList<C1TextRange> textRanges)
        {
            _textRanges = textRanges;
        }

        /// <summary>
        /// Initializes a new instance of the C1TextBlockRange.
        /// </summary>
        /// <param name="textRanges"></param>
        public C1TextBlockRange(params C1TextRange[] textRanges)
        {
            _textRanges = textRanges;
        }

        /// <summary>
        /// Binary search over the ranges. It assumes they are sorted by StartPosition and do not
        /// overlap. On a hit it returns true with the index of the containing range. On a miss it
        /// returns false, and rangeIndex is the position where a range covering the position would
        /// be inserted. For example, with ranges (0,5) and (10,5), position 7 returns false with
        /// index 1. An empty list returns false with index 0.
        /// </summary>
        internal bool FindTextRange(int position, out int rangeIndex)
        {
            if (_textRanges.Count <= 0)
            {
                rangeIndex = 0;
                return false;
            }

            int left = 0;
            int right = _textRanges.Count - 1;

            do
            {
                // This midpoint form avoids int overflow of left+right on large lists.
                rangeIndex = (right - left) / 2 + left;
                if (_textRanges[rangeIndex].Contains(position))
                    return true;

                // The position falls outside this range, so the search moves to the half beyond
                // its start, or to the half before it.
                if (position > _textRanges[rangeIndex].StartPosition)
                    left = rangeIndex + 1;
                else
                    right = rangeIndex - 1;
            }
            while (left <= right);

            rangeIndex = left;
            return false;
        }

        internal void Add(C1TextRange tr)
        {
            _textRanges.Add(tr);
        }

        /// <summary>
        /// Gets the text from _textRanges.
        /// </summary>
        /// <param name="s">The base text.</param>
        /// <returns>A text.</returns>
        public string GetText(string s)
        {
            // Concatenates the text of each range in order. A space is inserted only where two
            // consecutive ranges are not contiguous. For example, ranges (0,5) and (10,3) yield
            // s[0..4] + " " + s[10..12], while (0,5) and (5,3) join with no space.
            var b = new StringBuilder();
            for (int i = 0; i < _textRanges.Count; i++)
            {
                // Each range must lie within s, or Substring throws.
                b.Append(s.Substring(_textRanges[i].StartPosition, _textRanges[i].Length));
                if (i < _textRanges.Count - 1)
                {
                    if (_textRanges[i].EndPosition + 1 != _textRanges[i + 1].StartPosition)
                    {
                        b.Append(" ");
                    }
                }
            }
            return b.ToString();
        }

        /// <summary>
        /// Gets the number of _textRanges.
        /// </summary>
        public int Count
        {
            get { return _textRanges.Count; }
        }

        /// <summary>
        /// Gets a C1TextRange at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the C1TextRange to get</param>
        /// <returns>C1TextRange.</returns>
        public C1TextRange this[int index]
        {
            get { return _textRanges[index]; }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the _textRanges.
        /// </summary>
        /// <returns>The enumerator that is used to iterate through the _textRanges</returns>
        IEnumerator<C1TextRange> IEnumerable<C1TextRange>.GetEnumerator()
        {
            return _textRanges.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the _textRanges.
        /// </summary>
        /// <returns>The enumerator that is used to iterate through the _textRanges</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _textRanges.GetEnumerator();
        }
    }

    /// <summary>
    /// Container structure.
    /// </summary>
    public struct C1TextRange
    {
        /// <summary>
        /// Entire text.
        /// </summary>
        public static readonly C1TextRange Full = new C1TextRange(0, int.MaxValue);

        private int _startPosition;
        private int _length;

        /// <summary>
        /// Initializes a new instance of the C1TextRange.
        /// </summary>
        /// <param name="startIndex">The starting character position in the text.</param>
        /// <param name="length">The count of the segment</param>
        public C1TextRange(int startIndex, int length)
        {
            _startPosition = startIndex;
            _length = length;
        }

        /// <summary>
        /// Determines whether this C1TextRange contains the specified position.
        /// </summary>
        /// <param name="position">Position within a text.</param>
        /// <returns>true if this C1TextRange contains the position; otherwise, false.</returns>
        public bool Contains(int position)
        {
            // Both ends are inclusive. A range of length 0 has EndPosition = start-1 and contains
            // nothing.
            return position >= _startPosition && position <= EndPosition;
        }

        /// <summary>
        /// Gets or sets the starting character position.
        /// </summary>
        public int StartPosition
        {
            get { return _startPosition; }
            set { _startPosition = value; }
        }

        /// <summary>
        /// Gets or sets the number of characters in this C1TextRange.
        /// </summary>
        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// Gets the ending character position.
        /// </summary>
        public int EndPosition
        {
            // This is the last included index, not one past the end. For example, start 3 and
            // length 4 give 4+3-1 = 6.
            get { return _startPosition + _length - 1; }
        }
    }
#endif
}
