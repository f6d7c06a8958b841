// Written for the UWP viewer from its callers (PdfTextPage: words found while characters are added, selections and
// their outline on a page): a word of a page's text, a run of selected characters with its bounds, and one page's
// selection drawn as a path of rectangles. The WPF viewer's counterparts are 175_C1's (on WPF's Rect and geometry).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.PdfViewer
{
    internal class PdfWord
    {
        readonly List<CharObject> chars = new List<CharObject>();

        /// <param name="firstIndex">The index of the word's first character in the page's characters.</param>
        public PdfWord(int firstIndex)
        {
            FirstIndex = firstIndex;
        }

        public int FirstIndex;
        public List<CharObject> Chars { get { return chars; } }
        public Rect BoundingRect { get; set; }

        /// <summary>The number of characters (TorveRexDocument selects a word by it).</summary>
        public int Length { get { return chars.Count; } }

        internal void Add(CharObject charObject)
        {
            chars.Add(charObject);
        }

        /// <summary>The union of the characters' bounds.</summary>
        internal void CalculateBoundingRect()
        {
            if (chars.Count == 0)
            {
                BoundingRect = Rect.Empty;
                return;
            }
            double left = chars.Min(c => c.BoundingRect.Left), top = chars.Min(c => c.BoundingRect.Top);
            double right = chars.Max(c => c.BoundingRect.Right), bottom = chars.Max(c => c.BoundingRect.Bottom);
            BoundingRect = new Rect(new Point(left, top), new Point(right, bottom));
        }

        public override string ToString()
        {
            return string.Concat(chars.Select(c => c.UnicodeString));
        }
    }

    /// <summary>Selected characters and the rectangle they cover.</summary>
    internal class TextSelection
    {
        readonly List<CharObject> _text;
        readonly Rect _selectionBoundingRect;

        public TextSelection(List<CharObject> text, Rect selectionBoundingRect)
        {
            _text = new List<CharObject>(text);
            _selectionBoundingRect = selectionBoundingRect;
        }

        public string GetSelectionString()
        {
            return string.Concat(_text.Select(c => c.UnicodeString));
        }

        public bool IsEmpty()
        {
            return _selectionBoundingRect.IsEmpty;
        }

        public Rect GetSelectionBoundingRect()
        {
            return _selectionBoundingRect;
        }
    }

    /// <summary>One page's selections; their rectangles are the figures of the page's selection path.</summary>
    internal class PdfPageTextSelection
    {
        readonly List<TextSelection> _pageTextSelection = new List<TextSelection>();
        readonly PathGeometry _pg;

        public PdfPageTextSelection(Path selection)
        {
            _pg = new PathGeometry { FillRule = FillRule.Nonzero };
            selection.Data = _pg;
        }

        public void ClearSelection()
        {
            _pg.Figures.Clear();
            _pageTextSelection.Clear();
        }

        public void AddSelection(TextSelection textSelection)
        {
            _pageTextSelection.Add(textSelection);
            Rect r = textSelection.GetSelectionBoundingRect();
            if (r.IsEmpty)
                return;
            var figure = new PathFigure { StartPoint = new Point(r.Left, r.Top), IsFilled = true, IsClosed = true };
            var segment = new PolyLineSegment();
            segment.Points.Add(new Point(r.Right, r.Top));
            segment.Points.Add(new Point(r.Right, r.Bottom));
            segment.Points.Add(new Point(r.Left, r.Bottom));
            figure.Segments.Add(segment);
            _pg.Figures.Add(figure);
        }

        /// <summary>The selections' text, one line each.</summary>
        public string GetSelectionString()
        {
            return string.Join(System.Environment.NewLine, _pageTextSelection.Select(s => s.GetSelectionString()));
        }
    }
}
