/*
 * Turns the recognized text of one page into a queryable map, and answers position, selection and
 * search queries against it. A Map is an ordered list of Lines, and each Line is an ordered list
 * of run fragments whose characters are counted in sequence, so a line-local char index runs
 * across fragment boundaries. All three levels share the page string Map.Text: each line knows its
 * slice of it through TextIndex and TextLength, and each char knows its own offset through Index.
 * Hit tests and word lookups resolve a point or position to a line and char. Search and selection
 * results turn text offsets into line/char ranges, then into quadrilaterals and text.
 */
using GrapeCity.Documents.Pdf.Recognition.Core;
using GrapeCity.Documents.Pdf.TextMap;
using GrapeCity.Documents.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Linq;
using GrapeCity.Documents.Pdf.Parser;
using System.Text;

namespace GrapeCity.Documents.Pdf.Recognition.TextMap
{
    /// <summary>
    /// The line's characters are numbered by walking fragments in list order. First, Last, GetTopR
    /// and GetCoords() index the list directly, so they need at least one fragment.
    /// </summary>
    internal class Line : List<RunFragment>, ITextLine
    {
        #region Per page model
        public Paragraph Paragraph;
        /// <summary>
        /// TextIndex and TextLength locate this line's text inside Map.Text. GetLinesDelimiter and
        /// GetMapPosByTextIndex compare them against char Index values, so they must agree with
        /// those offsets.
        /// </summary>
        public int TextIndex;
        public int TextLength;
        /// <summary>
        /// Null when no paragraph is assigned.
        /// </summary>
        public Layer Layer => Paragraph?.Layer;
        public RunFragment First => this[0];
        public RunFragment Last => this[Count - 1];
        #endregion

        /// <summary>
        /// Returns the smallest Top over all fragment bounds. For example, tops 12, 9 and 10 give
        /// 9.
        /// </summary>
        public float GetTopR()
        {
            var r = this[0].BoundsR.Top;
            for (var i = 1; i < Count; i++)
            {
                r = Math.Min(r, this[i].BoundsR.Top);
            }
            return r;
        }

        /// <summary>
        /// Sums the fragment sizes. This total is the upper bound for every line-local char index;
        /// List.Count counts fragments, not chars.
        /// </summary>
        public int GetCharCount()
        {
            var r = 0;
            for (var i = 0; i < Count; i++)
            {
                r += this[i].Count;
            }
            return r;
        }

        /// <summary>
        /// Returns true only when pt lies within the line's x span and within the vertical extent
        /// of the fragment found at pt.X. Otherwise it offers this line to one of four nearest-line
        /// slots in fntli and returns false. Vertical tests run first, so a point outside both
        /// ranges only competes for the Top or Bottom slot.
        /// </summary>
        public bool HitTest(int lineIndex, PointF pt, ref Map.FindNearestTextLineInfo fntli)
        {
            var x1 = First.BoundsR.Left;
            var x2 = Last.BoundsR.Right;
            // Horizontal gap from pt to the line span, zero inside it. With x1=10 and x2=50,
            // pt.X=4 gives 6 and pt.X=60 gives 10.
            float GetDistanceX()
            {
                if (FC.L(pt.X, x1))
                {
                    return (x1 - pt.X);
                }
                else if (FC.G(pt.X, x2))
                {
                    return (pt.X - x2);
                }
                return 0;
            }
            float y1, y2;
            int rfi;
            // Picks whose vertical extent to test: the first fragment left of the line, the last
            // one right of it, otherwise the first fragment whose right edge is not before pt.X.
            // The loop always stops before Count because pt.X is not beyond x2, which is the last
            // fragment's right edge. A point in a gap between fragments uses the following
            // fragment.
            if (FC.L(pt.X, x1))
            {
                rfi = -1;
                y1 = First.BoundsR.Top;
                y2 = First.BoundsR.Bottom;
            }
            else if (FC.G(pt.X, x2))
            {
                rfi = Count;
                y1 = Last.BoundsR.Top;
                y2 = Last.BoundsR.Bottom;
            }
            else
            {
                rfi = 0;
                for (; rfi < Count && FC.G(pt.X, this[rfi].BoundsR.Right); rfi++)
                {
                }
                y1 = this[rfi].BoundsR.Top;
                y2 = this[rfi].BoundsR.Bottom;
            }
            // pt.Y is before this fragment's top, so the line is a candidate for the Bottom slot.
            // It replaces the stored line on a smaller vertical distance, or on an equal one with
            // a smaller horizontal distance. A full tie keeps the earlier line.
            if (FC.L(pt.Y, y1))
            {
                var h = GetDistanceX();
                var v = (y1 - pt.Y);
                if (fntli.BottomLI == -1 || FC.G(fntli.BottomVDist, v) || 
                    (FC.EQ(fntli.BottomVDist, v) && FC.G(fntli.BottomHDist, h)))
                {
                    fntli.BottomLI = lineIndex;
                    fntli.BottomVDist = v;
                    fntli.BottomHDist = h;
                }
                return false;
            }
            else if (FC.G(pt.Y, y2))
            {
                var h = GetDistanceX();
                var v = (pt.Y - y2);
                if (fntli.TopLI == -1 || FC.G(fntli.TopVDist, v) ||
                    (FC.EQ(fntli.TopVDist, v) && FC.G(fntli.TopHDist, h)))
                {
                    fntli.TopLI = lineIndex;
                    fntli.TopVDist = v;
                    fntli.TopHDist = h;
                }
                return false;
            }
            else if (FC.L(pt.X, x1))
            {
                var d = x1 - pt.X;
                if (fntli.RightLI == -1 || FC.G(fntli.RightDist, d))
                {
                    fntli.RightLI = lineIndex;
                    fntli.RightDist = d;
                }
                return false;
            }
            else if (FC.G(pt.X, x2))
            {
                var d = pt.X - x2;
                if (fntli.LeftLI == -1 || FC.G(fntli.LeftDist, d))
                {
                    fntli.LeftLI = lineIndex;
                    fntli.LeftDist = d;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps pt.X to a line-local char index. isTrailing is set when pt falls in the right half
        /// of that char. Fragments wholly before pt are skipped while their sizes are added to
        /// charIndex. Then char widths are summed from the fragment's left edge. Example: a
        /// fragment at x=100 with widths 10 and 10 gives char 1 leading for pt.X=113, and char 1
        /// trailing for pt.X=117.
        /// </summary>
        public void GetCharAt(PointF pt, out int charIndex, out bool isTrailing, out Quadrilateral bounds)
        {
            float x = 0;
            var b = 0f;
            int rfi, cri;
            // At or left of the line start, the result is char 0, leading side.
            if (FC.LEQ(pt.X, First.BoundsR.X))
            {
                charIndex = 0;
                isTrailing = false;
                rfi = 0;
                cri = 0;
            }
            else
            {
                rfi = 0;
                charIndex = 0;
                for (; rfi < Count && FC.G(pt.X, this[rfi].BoundsR.Right); rfi++)
                {
                    charIndex += this[rfi].Count;
                }
                // Past every fragment: the result is the last char of the line, trailing side.
                if (rfi >= Count)
                {
                    charIndex = GetCharCount() - 1;
                    isTrailing = true;
                    rfi = Count - 1;
                    cri = this[rfi].Count - 1;
                }
                else
                {
                    var rf = this[rfi];
                    x = rf.BoundsR.X;
                    isTrailing = false;
                    cri = 0;
                    for (; cri < rf.Count; cri++)
                    {
                        b = rf[cri].WidthR;
                        if (FC.LEQ(pt.X, x + b / 2))
                        {
                            isTrailing = false;
                            break;
                        }
                        else if (FC.LEQ(pt.X, x + b))
                        {
                            isTrailing = true;
                            break;
                        }
                        x += b;
                        charIndex++;
                    }
                }
            }
            bounds = this[rfi].GetCharBounds(cri);
        }

        /// <summary>
        /// Throws IndexOutOfRangeException for a negative index or one at or past the char count.
        /// </summary>
        public Char GetChar(int index)
        {
            if (GetRunFragmentIndexAndIndexInRunFragment(index, out var rfi, out var cri))
            {
                return this[rfi][cri];
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Linear scan from a line-local index to (fragment, char in fragment). With fragment sizes
        /// 3 and 2, index 4 gives (1,1). A negative index returns false with (0,0). An index past
        /// the end returns false clamped to the last char, e.g. index 7 gives (1,1).
        /// </summary>
        public bool GetRunFragmentIndexAndIndexInRunFragment(int index, out int runFragmentIndex, out int charRunFragmentIndex)
        {
            if (index < 0)
            {
                runFragmentIndex = 0;
                charRunFragmentIndex = 0;
                return false;
            }
            var i = 0;
            for (runFragmentIndex = 0; runFragmentIndex < Count; runFragmentIndex++)
            {
                var rf = this[runFragmentIndex];
                for (charRunFragmentIndex = 0; charRunFragmentIndex < rf.Count; charRunFragmentIndex++)
                {
                    if (index == i)
                    {
                        return true;
                    }
                    i++;
                }
            }
            runFragmentIndex = Count - 1;
            charRunFragmentIndex = this[runFragmentIndex].Count - 1;
            return false;
        }

        /// <summary>
        /// Builds a quad from the first char's A and B corners and the last char's C and D corners,
        /// so one quad spans the range even across fragments. Out-of-range ends are clamped by the
        /// index lookup.
        /// </summary>
        public Quadrilateral GetCoords(int startIndex, int count)
        {
            GetRunFragmentIndexAndIndexInRunFragment(startIndex, out var rf, out var cr);
            GetRunFragmentIndexAndIndexInRunFragment(startIndex + count - 1, out var lrf, out var lcr);
            var f = this[rf].GetCharBounds(cr);
            var l = this[lrf].GetCharBounds(lcr);
            return new Quadrilateral(f.A, f.B, l.C, l.D);
        }

        public Quadrilateral GetCoords()
        {
            var f = this[0].GetCharBounds(0);
            var l = this[Count - 1].GetCharBounds(this[Count - 1].Count - 1);
            return new Quadrilateral(f.A, f.B, l.C, l.D);
        }


        /// <summary>
        /// Returns the outline polygon of a char range. One selected fragment yields a single quad.
        /// Several fragments yield one quad each, with rectangles that abut so the outline has no
        /// holes.
        /// </summary>
        public PointF[] GetPoints(int startIndex, int count)
        {
            GetRunFragmentIndexAndIndexInRunFragment(startIndex, out var sti, out var scti);
            GetRunFragmentIndexAndIndexInRunFragment(startIndex + count - 1, out var eti, out var ecti);
            var qs = new List<Quadrilateral>();
            if (sti == eti)
            {
                qs.Add(this[sti].GetBounds(scti, ecti - scti + 1));
            }
            else
            {
                // The outline starts at the left edge of the first selected char, not at the
                // fragment's left edge.
                var x = this[sti].GetBoundsR(scti, 1).X;
                for (var i = sti; i <= eti; i++)
                {
                    var rf = this[i];
                    var r = GetBR(i);

                    float w;
                    if (i == eti)
                    {
                        w = r.Right;
                    }
                    else
                    {
                        // The gap to the next fragment is covered by the shorter of the two: a
                        // taller current fragment stops at its own right edge, so the next rect
                        // starts there; otherwise the current one reaches the next fragment's left
                        // edge. Equal heights let the current fragment cover it.
                        var nextR = GetBR(i + 1);
                        if (r.Height > nextR.Height)
                        {
                            w = r.Right;
                        }
                        else
                        {
                            w = nextR.Left;
                        }
                    }

                    var bounds = RectangleF.FromLTRB(x, r.Top, w, r.Bottom);
                    qs.Add(rf.GetBounds(bounds));

                    // The next rect starts where this one ended, so adjacent rects share an edge.
                    x = w;
                }
            }

            // Walks B and C of each quad forward, then D and A backward, giving one closed ring
            // around the whole range.
            var result = new List<PointF>();
            for (var i = 0; i < qs.Count; i++)
            {
                add(qs[i].B);
                add(qs[i].C);
            }
            for (var i = qs.Count - 1; i >= 0; i--)
            {
                add(qs[i].D);
                add(qs[i].A);
            }

            return result.ToArray();
            
            // Clips the first and last fragments to the selected chars; fragments in between use
            // their full bounds.
            RectangleF GetBR(int i)
            {
                var rf = this[i];
                if (i == sti)
                {
                    return rf.GetBoundsR(scti, rf.Count - scti);
                }
                else if (i == eti)
                {
                    return rf.GetBoundsR(0, ecti + 1);
                }
                else
                {
                    return rf.BoundsR;
                }
            }

            // Drops a point equal, within FC tolerance, to the previous one, so corners shared by
            // adjacent quads appear once.
            void add(PointF pt)
            {
                if (result.Count > 0)
                {
                    var p = result[result.Count - 1];
                    if (FC.EQ(p.X, pt.X) && FC.EQ(p.Y, pt.Y))
                    {
                        return;
                    }
                }
                result.Add(pt);
            }

        }

        public PointF[] GetPoints()
        {
            return GetPoints(0, GetCharCount());
        }

        /// <summary>
        /// Collects count chars from startIndex in visual order, then sorts them by Index. The
        /// returned string therefore follows Map.Text order, and each char contributes its own
        /// Length of characters from that text.
        /// </summary>
        public string GetText(int startIndex, int count)
        {
            GetRunFragmentIndexAndIndexInRunFragment(startIndex, out var rf, out var cr);
            var chars = new List<Char>(count);
            var processed = 0;
            var t = this[rf];
            for (var i = cr; i < t.Count && processed < count; i++, processed++)
            {
                chars.Add(t[i]);
            }
            if (processed < count)
            {
                for (var i = rf + 1; i < Count && processed < count; i++)
                {
                    t = this[i];
                    for (var j = 0; j < t.Count && processed < count; j++, processed++)
                    {
                        chars.Add(t[j]);
                    }
                }
            }
            chars.Sort((x, y) => x.Index - y.Index);

            var sb = new StringBuilder(chars.Count);
            // Reaches the page text through Paragraph, so Paragraph must be set before text is
            // requested.
            var tt = this.Map.Text;
            foreach (var ch in chars)
            {
                sb.Append(tt, ch.Index, ch.Length);
            }
            return sb.ToString();
        }

        #region ITextLine
        public Map Map => Paragraph.Map;
        public string Text => Map.Text.Substring(TextIndex, TextLength);
        ITextParagraph ITextLine.Paragraph => Paragraph;

        /// <summary>
        /// The fragments are returned as a new interface-typed list built from the line's
        /// fragments.
        /// </summary>
        IList<ITextRunFragment> ITextLine.RunFragments => this.Cast<ITextRunFragment>().ToList();

        /// <summary>
        /// As an IList&lt;ITextChar&gt; the line is read-only; searching and mutating members throw
        /// NotSupportedException.
        /// </summary>
        int IList<ITextChar>.IndexOf(ITextChar item) => throw new NotSupportedException();
        void IList<ITextChar>.Insert(int index, ITextChar item) => throw new NotSupportedException();

        void ICollection<ITextChar>.Add(ITextChar item) => throw new NotSupportedException();

        bool ICollection<ITextChar>.Contains(ITextChar item) => throw new NotSupportedException();

        void ICollection<ITextChar>.CopyTo(ITextChar[] array, int arrayIndex) => throw new NotSupportedException();

        bool ICollection<ITextChar>.Remove(ITextChar item) => throw new NotSupportedException();

        bool ICollection<ITextChar>.IsReadOnly => true;

        /// <summary>
        /// Flattens fragments into one char sequence. _charTokenIndex starts at -1 so the first
        /// MoveNext lands on (0,0). For fragment sizes 2 and 1 the positions are (0,0), (0,1),
        /// (1,0), then (2,0) returns false.
        /// </summary>
        class Enumerator : IEnumerator<ITextChar>
        {
            Line _owner;
            int _tokenIndex;
            int _charTokenIndex = -1;

            public Enumerator(Line owner)
            {
                _owner = owner;
            }

            public ITextChar Current
            {
                get
                {
                    // Throws before the first MoveNext and after the sequence ends.
                    if (_charTokenIndex < 0 || _tokenIndex >= _owner.Count)
                    {
                        throw new InvalidOperationException();
                    }

                    return _owner[_tokenIndex][_charTokenIndex];
                }
            }

            object System.Collections.IEnumerator.Current => Current;

            public void Dispose()
            {
            }

            public bool MoveNext()
            {
                if (_tokenIndex >= _owner.Count)
                {
                    return false;
                }

                _charTokenIndex++;
                if (_charTokenIndex >= _owner[_tokenIndex].Count)
                {
                    // Stepping past a fragment's last char moves to char 0 of the next fragment.
                    _charTokenIndex = 0;
                    _tokenIndex++;
                }
                return _tokenIndex < _owner.Count;
            }

            public void Reset()
            {
                _tokenIndex = 0;
                _charTokenIndex = -1;
            }
        }


        /// <summary>
        /// Uses the same line-local numbering as GetChar; an index outside the line throws.
        /// </summary>
        ITextChar IList<ITextChar>.this[int index]
        {
            get
            {
                if (!GetRunFragmentIndexAndIndexInRunFragment(index, out var rfi, out var cri))
                {
                    throw new IndexOutOfRangeException();
                }
                return this[rfi][cri];
            }
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Reports the char count, which differs from the fragment count exposed by List.Count.
        /// </summary>
        int ICollection<ITextChar>.Count => GetCharCount();

        IEnumerator<ITextChar> IEnumerable<ITextChar>.GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion
    }

    /// <summary>
    /// Lines are kept in page order. Line indexes into this list are what TextLineFragment, MapPos
    /// and hit results refer to.
    /// </summary>
    internal class Map : List<Line>, ITextMap
    {
        #region Model per page
        public readonly Page Page;
        #endregion

        #region Whole text per page
        /// <summary>
        /// The whole page text. Line TextIndex/TextLength and char Index values are offsets into
        /// this string.
        /// </summary>
        public string Text;
        #endregion

        public readonly List<Paragraph> Paragraphs = new List<Paragraph>();

        public Map(Page page)
        {
            Page = page;
        }

        /// <summary>
        /// Records a line-local char range (start, length) into the result.
        /// </summary>
        private void AddFragment(int li, int ci, int length, TextMapFragment range)
        {
            var r = new TextLineFragment { LineIndex = li, StartIndex = ci, Length = length };
            range.Add(r);
        }

        /// <summary>
        /// Records an entire line as one range.
        /// </summary>
        private void AddFragment(int li, TextMapFragment range)
        {
            var r = new TextLineFragment { LineIndex = li, StartIndex = 0, Length = this[li].GetCharCount() };
            range.Add(r);
        }

        private string GetLinesDelimiter(int li1, int li2)
        {
            var lt1 = this[li1];
            var lt2 = this[li2];
            return Text.Substring(lt1.TextIndex + lt1.TextLength, lt2.TextIndex - (lt1.TextIndex + lt1.TextLength));
        }

        /// <summary>
        /// Builds an inclusive selection from (sli, sci) to (eli, eci) as per-line ranges plus
        /// text. Each line's text is cut from the lowest to the highest char Index among the
        /// selected chars, so it follows text order even when visual order differs.
        /// </summary>
        private void GetSelection(int sli, int sci, int eli, int eci, out TextMapFragment range, out string text)
        {
            range = new TextMapFragment();
            int secmin;
            int secmax;
            var slc = this[sli].GetCharCount();
            if (sli == eli)
            {
                // single-line
                int charCount;
                // An end index at or past the line length is clamped for the text: with sci=2 and
                // slc=10, eci=4 gives 3 chars, and eci=12 gives 8.
                if (eci >= slc)
                {
                    charCount = slc - sci;
                }
                else
                {
                    charCount = eci - sci + 1;
                }
                GetMinMaxCharIndex(sli, sci, charCount, out secmin, out secmax);
                AddFragment(sli, sci, eci - sci + 1, range);
                text = Text.Substring(secmin, secmax - secmin + 1);
            }
            else
            {
                // multi-line
                var sb = new StringBuilder();
                var elc = this[eli].GetCharCount();
                // first
                if (sci < slc)
                {
                    GetMinMaxCharIndex(sli, sci, slc - sci, out secmin, out secmax);
                    AddFragment(sli, sci, slc - sci, range);
                    sb.Append(Text.Substring(secmin, secmax - secmin + 1));
                }
                // middle
                for (var li = sli + 1; li < eli; li++)
                {
                    // The delimiter goes in only after text is present, so the result never starts
                    // with one.
                    if (sb.Length > 0)
                    {
                        sb.Append(GetLinesDelimiter(li - 1, li));
                    }

                    AddFragment(li, range);
                    sb.Append(Text.Substring(this[li].TextIndex, this[li].TextLength));
                }
                // last
                if (eci >= 0)
                {
                    int clCharCount;
                    if (eci < elc)
                    {
                        clCharCount = eci + 1;
                    }
                    else
                    {
                        clCharCount = elc;
                    }
                    GetMinMaxCharIndex(eli, 0, clCharCount, out secmin, out secmax);
                    AddFragment(eli, 0, eci + 1, range);
                    if (sb.Length > 0)
                    {
                        sb.Append(GetLinesDelimiter(eli - 1, eli));
                    }
                    sb.Append(Text.Substring(secmin, secmax - secmin + 1));
                }

                text = sb.ToString();
            }
        }

        public string GetText() => Text;

        public Quadrilateral GetCoords(TextLineFragment br)
        {
            return this[br.LineIndex].GetCoords(br.StartIndex, br.Length);
        }

        public PointF[] GetPoints(TextLineFragment br)
        {
            return this[br.LineIndex].GetPoints(br.StartIndex, br.Length);
        }

        public string GetText(TextLineFragment br)
        {
            return this[br.LineIndex].GetText(br.StartIndex, br.Length);
        }

        /// <summary>
        /// Nearest-line candidates for a miss. Right/Left hold lines whose vertical band contains
        /// the point, lying to its right or left. Top holds lines with pt.Y past their bottom, and
        /// Bottom lines with pt.Y before their top. -1 marks an empty slot. Empty is a struct
        /// value, so each HitTest works on its own copy.
        /// </summary>
        internal struct FindNearestTextLineInfo
        {
            public int RightLI;
            public double RightDist;
            public int LeftLI;
            public double LeftDist;
            public int TopLI;
            public double TopVDist;
            public double TopHDist;
            public int BottomLI;
            public double BottomVDist;
            public double BottomHDist;

            public static FindNearestTextLineInfo Empty = new FindNearestTextLineInfo
            {
                RightLI = -1,
                LeftLI = -1,
                TopLI = -1,
                BottomLI = -1
            };
        }

        /// <summary>
        /// Rotates the query point into each line's layer frame, recomputing only when the layer
        /// changes from the previous line, and returns on the first line that contains it.
        /// </summary>
        public HitTestInfo HitTest(float x, float y)
        {
            HitTestInfo hit = default;
            var fntli = FindNearestTextLineInfo.Empty;

            var pt = PointF.Empty;
            Layer layer = null;
            for (var li = 0; li < Count; li++)
            {
                var line = this[li];
                if (line.Layer != layer)
                {
                    layer = line.Layer;
                    var cos = (float)Math.Cos(-layer.RotationAngle);
                    var sin = (float)Math.Sin(-layer.RotationAngle);
                    pt = GrapeCity.Documents.Common.Util.RotatePoint(x, y, cos, sin);
                }
                if (line.HitTest(li, pt, ref fntli))
                {
                    hit.Pos.LineIndex = li;
                    hit.IsInside = true;
                    line.GetCharAt(pt, out hit.Pos.CharIndex, out hit.Pos.IsTrailing, out hit.Bounds);
                    return hit;
                }
            }

            // On a miss, prefers lines in the same band: the left candidate wins only when
            // strictly closer, otherwise the right one. Then the Top slot is tried, then Bottom.
            int nfli = -1;
            if (fntli.RightLI >= 0 && fntli.LeftLI >= 0)
            {
                nfli = fntli.LeftDist < fntli.RightDist ? fntli.LeftLI : fntli.RightLI;
            }
            else if (fntli.RightLI >= 0)
            {
                nfli = fntli.RightLI;
            }
            else
            {
                nfli = fntli.LeftLI;
            }
            if (nfli < 0)
            {
                nfli = fntli.TopLI;
            }
            if (nfli < 0)
            {
                nfli = fntli.BottomLI;
            }
            if (nfli >= 0)
            {
                var nearestLayer = this[nfli].Layer;
                // The point is re-rotated with the chosen line's layer Cos/Sin, and the char is
                // found there with IsInside false. With no lines at all, both indexes are -1.
                pt = GrapeCity.Documents.Common.Util.RotatePoint(x, y, nearestLayer.Cos, nearestLayer.Sin);
                hit.Pos.LineIndex = nfli;
                hit.IsInside = false;
                this[nfli].GetCharAt(pt, out hit.Pos.CharIndex, out hit.Pos.IsTrailing, out hit.Bounds);
            }
            else
            {
                hit.Pos.LineIndex = -1;
                hit.Pos.CharIndex = -1;
            }

            return hit;
        }

        /// <summary>
        /// Extends a word from pos in both directions while chars share the letter-or-digit class
        /// of the char at pos. In "ab, cd" with pos at 'b', start moves to 0 and the scan stops at
        /// ',', giving start 0 and length 2. Punctuation runs group the same way.
        /// </summary>
        public void GetWord(MapPos pos, out int start, out int length, out Quadrilateral bounds)
        {
            var l = this[pos.LineIndex];
            var count = l.GetCharCount();

            var charWord = Util.IsLetterOrDigit(l.GetText(pos.CharIndex, 1));

            start = pos.CharIndex - 1;
            while (start >= 0 && Util.IsLetterOrDigit(l.GetText(start, 1)) == charWord)
            {
                start--;
            }
            start = start + 1;

            int i;
            for (i = pos.CharIndex + 1; i < count; i++)
            {
                if (Util.IsLetterOrDigit(l.GetText(i, 1)) != charWord)
                {
                    break;
                }
            }

            bounds = l.GetCoords(start, i - start);
            length = i - start;
        }

        /// <summary>
        /// Finds the first line whose text slice ends after textIndex. An offset before that line's
        /// start, such as one in a delimiter, returns false with charIndex -1. Otherwise it returns
        /// the char whose [Index, NextIndex) holds the offset. An offset past all lines returns
        /// false clamped to the last char. An empty map throws.
        /// </summary>
        public bool GetMapPosByTextIndex(int textIndex, out int lineIndex, out int charIndex)
        {
            var lineCount = Count;
            for (lineIndex = 0; lineIndex < lineCount; lineIndex++)
            {
                var line = this[lineIndex];
                if (textIndex < line.TextIndex + line.TextLength)
                {
                    if (textIndex < line.TextIndex)
                    {
                        charIndex = -1;
                        return false;
                    }

                    charIndex = 0;
                    for (var rfIndex = 0; rfIndex < line.Count; rfIndex++)
                    {
                        var rf = line[rfIndex];
                        for (var cIndex = 0; cIndex < rf.Count; cIndex++)
                        {
                            var ch = rf[cIndex];
                            if (textIndex >= ch.Index && textIndex < ch.NextIndex)
                            {
                                return true;
                            }
                            charIndex++;
                        }
                    }
                }
            }

            lineIndex = lineCount - 1;
            charIndex = this[lineIndex].GetCharCount() - 1;
            return false;
        }

        /// <summary>
        /// Collects (offset, length) for each match, using either a regex over Text (IgnoreCase
        /// unless MatchCase) or the plain search with MatchCase and WholeWord, where every length
        /// is tp.Text.Length. Each match becomes a selection and quads, passed to callback one at a
        /// time in match order.
        /// </summary>
        public void FindText(FindTextParams tp, FindTextCallback callback)
        {
            Tuple<int, int>[] ids;
            if (tp.Regex)
            {
                var matches = new Regex(tp.Text, tp.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase).Matches(Text);
                if (matches == null || matches.Count <= 0)
                {
                    return;
                }
                ids = new Tuple<int, int>[matches.Count];
                for (var i = 0; i < matches.Count; i++)
                {
                    ids[i] = new Tuple<int, int>(matches[i].Index, matches[i].Length);
                }
            }
            else
            {
                var instances = GrapeCity.Documents.Common.Util.FindTextInstances(tp.Text, Text, 0, Text.Length, int.MaxValue, true, tp.MatchCase, tp.WholeWord);
                if (instances == null || instances.Count <= 0)
                {
                    return;
                }
                ids = new Tuple<int, int>[instances.Count];
                for (var i = 0; i < instances.Count; i++)
                {
                    ids[i] = new Tuple<int, int>(instances[i], tp.Text.Length);
                }
            }

            for (var i = 0; i < ids.Length; i++)
            {
                var start = ids[i].Item1;
                var length = ids[i].Item2;
                GetMapPosByTextIndex(start, out var sli, out var sci);
                // The end position comes from the match's last offset, making it inclusive like
                // GetSelection.
                GetMapPosByTextIndex(start + length - 1, out var eli, out var eci);
                // Text order can differ from visual order within a line, so reversed ends on one
                // line are swapped.
                if (sli == eli && sci > eci)
                {
                    GrapeCity.Documents.Common.Util.Swap(ref sci, ref eci);
                }
                GetSelection(sli, sci, eli, eci, out var range, out var text);
                GrapeCity.Documents.Common.Util.GetNearText(Text, start, length, out var nearText, out var ncPos);
                var brs = new Quadrilateral[range.Count];
                for (var s = 0; s < brs.Length; s++)
                {
                    brs[s] = GetCoords(range[s]);
                }
                var fp = new FoundPosition(nearText, ncPos, range, brs);
                callback(fp);
            }
        }

        public bool IsEmpty()
        {
            return Count <= 0;
        }

        /// <summary>
        /// Orders the two positions by line, then by PosInLine, so either drag direction gives the
        /// same selection.
        /// </summary>
        public void GetFragment(MapPos startPos, MapPos endPos, out TextMapFragment range, out string text)
        {
            if ((startPos.LineIndex > endPos.LineIndex) || (startPos.LineIndex == endPos.LineIndex && startPos.PosInLine > endPos.PosInLine))
            {
                GrapeCity.Documents.Common.Util.Swap(ref startPos, ref endPos);
            }
            GetSelection(startPos.LineIndex, startPos.PosInLine, endPos.LineIndex, endPos.PosInLine, out range, out text);
        }

        /// <summary>
        /// Selects from the first char of the map up to and including pos.
        /// </summary>
        public void GetFragmentToPos(MapPos pos, out TextMapFragment range, out string text)
        {
            GetSelection(0, 0, pos.LineIndex, pos.PosInLine, out range, out text);
        }

        public void GetFragmentFromPos(MapPos pos, out TextMapFragment range, out string text)
        {
            // Passes the last line's TextLength as the end char index. GetSelection clamps the
            // text once that index reaches the line's char count.
            GetSelection(pos.LineIndex, pos.PosInLine, Count - 1, this[Count - 1].TextLength, out range, out text);
        }

        /// <summary>
        /// An empty map yields empty text and a null range instead of a selection.
        /// </summary>
        public void GetFragment(out TextMapFragment range, out string text)
        {
            if (Count <= 0)
            {
                text = string.Empty;
                range = null;
                return;
            }
            GetSelection(0, 0, Count - 1, this[Count - 1].TextLength, out range, out text);
        }

        /// <summary>
        /// Scans charCount chars from charIndex for the lowest and highest Index. Chars at Index
        /// 12, 10 and 11 give min 10 and max 12, so the caller cuts Substring(10, 3). GetChar
        /// throws if the range leaves the line.
        /// </summary>
        void GetMinMaxCharIndex(int lineIndex, int charIndex, int charCount, out int min, out int max)
        {
            var line = this[lineIndex];
            min = int.MaxValue;
            max = int.MinValue;
            for (int i = 0; i < charCount; i++)
            {
                var ch = line.GetChar(charIndex + i);
                min = Math.Min(min, ch.Index);
                max = Math.Max(max, ch.Index);
            }
        }

        /// <summary>
        /// Builds the page's content map at the given resolution and error mode, using the
        /// document's recognition options. The recognition step then produces the Map.
        /// </summary>
        public static Map Build(Page page, float dpiX, float dpiY, ContentStreamErrorHandlingMode errorHandlingMode)
        {
            var recOpts = page.Doc.RecognitionOptions;
            var contentMap = ContentMap.Create(page, dpiX, dpiY, errorHandlingMode, recOpts, null);
            return RecognitionOptions.Recognize(page, contentMap, recOpts);
        }

        #region ITextMap

        Page ITextMap.Page => Page;

        /// <summary>
        /// Builds a new list on every access.
        /// </summary>
        IList<ITextParagraph> ITextMap.Paragraphs => Paragraphs.Cast<ITextParagraph>().ToList();

        IEnumerator<ITextLine> IEnumerable<ITextLine>.GetEnumerator()
        {
            return GetEnumerator();
        }

        ITextLine IReadOnlyList<ITextLine>.this[int index] => this[index];

        #endregion
    }
}
