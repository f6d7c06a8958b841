// Written from the callers (443's C1Page hit test, C1ParagraphRange (its paragraph position, found position and
// text ranges), FindTextCompleted's found positions, C1FreeLayoutDocumentRange's text blocks and measurement context;
// 078's BeldaTorRange): positions in a page's text, a found text's place, a span of a paragraph's characters, the
// corners of a laid-out text block, and the context that text is measured through. 443's InterfacesForTest.cs
// declares another IC1TextMeasurementContext in C1.Win.BeldaTor (left out of the build); its callers
// (C1FreeLayoutDocumentRange, C1DXTextLayout*, TorveRexGraphics) name the one of C1.Win.BeldaTor.Util.
using System;
using System.Collections.Generic;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Util
{
    /// <summary>What text is measured through: its native handle (a GDI+ Graphics) and its resolution.</summary>
    public interface IC1TextMeasurementContext
    {
        object Handle { get; }
        /// <summary>Twips to pixels.</summary>
        double ToPixels(double value);
        /// <summary>Pixels to twips.</summary>
        double FromPixels(double value);
    }
}

namespace C1.Win.BeldaTor
{
    /// <summary>A place in a page's text.</summary>
    public abstract class BeldaTorTextPosition
    {
        /// <summary>The caret's bounds on the page, in document units.</summary>
        public abstract Rect GetVisualPosition();

        /// <summary>The caret's top and bottom points on the page, in document units (by default the visual position's left edge).</summary>
        public virtual C1CaretCoords PageCoords
        {
            get
            {
                var r = GetVisualPosition();
                return new C1CaretCoords(new Point(r.Left, r.Top), new Point(r.Left, r.Bottom));
            }
        }

        /// <summary>The fragment that holds the position (null where the source has none).</summary>
        public virtual RenderFragment RenderFragment { get { return null; } }
    }

    /// <summary>Where a text search found the text: the page, the start and end, and the text around it.</summary>
    public abstract class C1FoundPosition
    {
        public abstract C1Page GetPage();
        public abstract BeldaTorTextPosition GetStart();
        public abstract BeldaTorTextPosition GetEnd();
        public abstract string NearText { get; }
        public abstract int PositionInNearText { get; }

        /// <summary>The characters of a fragment the found text covers (a C1TextRange of the fragment's text, drawn as its
        /// highlight), or null where it covers none of them.</summary>
        public virtual object GetFragmentRange(RenderFragment fragment) { return null; }

        /// <summary>The found text's bounds on its page, from the start caret to the end caret.</summary>
        public virtual Rect GetBounds()
        {
            return C1CaretCoords.GetBounds(GetStart().PageCoords, GetEnd().PageCoords);
        }
    }

    /// <summary>A span of characters: a start and a length; EndPosition is the last character in it.</summary>
    /// <summary>The ranges of characters of one text block that a highlight covers (a bar code's caption, BarcodeExRenderer).</summary>
    public class C1TextBlockRange : IEnumerable<C1TextRange>
    {
        public static readonly C1TextBlockRange Full = new C1TextBlockRange(C1TextRange.Full);

        readonly IList<C1TextRange> _textRanges;

        public C1TextBlockRange() { _textRanges = new List<C1TextRange>(); }
        public C1TextBlockRange(params C1TextRange[] textRanges) { _textRanges = textRanges; }

        public IEnumerator<C1TextRange> GetEnumerator() { return _textRanges.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public struct C1TextRange
    {
        public static readonly C1TextRange Full = new C1TextRange(0, int.MaxValue);

        int _startPosition;
        int _length;

        public C1TextRange(int startIndex, int length)
        {
            _startPosition = startIndex;
            _length = length;
        }

        public bool Contains(int position) { return position >= _startPosition && position <= EndPosition; }

        public int StartPosition { get { return _startPosition; } set { _startPosition = value; } }
        public int Length { get { return _length; } set { _length = value; } }
        public int EndPosition { get { return _startPosition + _length - 1; } }
    }

    /// <summary>The four corners of a laid-out text block (turned or skewed text has no axis-aligned box).</summary>
    public struct C1TextBlockCoords
    {
        public Point TL;
        public Point TR;
        public Point BR;
        public Point BL;

        public void Offset(double x, double y)
        {
            TL.X += x; TL.Y += y;
            TR.X += x; TR.Y += y;
            BR.X += x; BR.Y += y;
            BL.X += x; BL.Y += y;
        }

        /// <summary>The smallest axis-aligned rectangle holding the four corners.</summary>
        public Rect GetBounds()
        {
            double l = Math.Min(Math.Min(TL.X, TR.X), Math.Min(BR.X, BL.X)), t = Math.Min(Math.Min(TL.Y, TR.Y), Math.Min(BR.Y, BL.Y));
            double r = Math.Max(Math.Max(TL.X, TR.X), Math.Max(BR.X, BL.X)), b = Math.Max(Math.Max(TL.Y, TR.Y), Math.Max(BR.Y, BL.Y));
            return new Rect(l, t, r - l, b - t);
        }
    }

    /// <summary>A fragment that holds text: hit-testing looks for the nearest one to a point outside all text.</summary>
    public interface IC1TextFragment
    {
        RenderFragment Fragment { get; }
        bool HasText(IC1TextMeasurementContext tmc);
        BeldaTorTextPosition GetNearestTextPosition(IC1TextMeasurementContext tmc, Point point, double offsX, double offsY);
    }
}
