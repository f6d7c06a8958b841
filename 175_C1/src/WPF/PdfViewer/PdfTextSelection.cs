/*
 * Tracks text selected across pages and draws it. PdfTextSelection keeps one PdfPageTextSelection
 * per page number. Each of those stores its TextSelection objects and adds a rectangle for each
 * non-empty one to a PathGeometry, which it installs as the Data of the Path it was given.
 * TextSelection holds a copied list of characters and the rectangle to highlight.
 * GetSelectionString walks the same structure outward, joining characters, then selections, then
 * pages with line breaks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace C1.WPF.PdfViewer
{
    internal class PdfTextSelection
    {
        /// <summary>
        /// Maps a page number to that page's selection; an entry is created on the page's first
        /// AddSelection.
        /// </summary>
        Dictionary<int, PdfPageTextSelection> _textSelection = new Dictionary<int, PdfPageTextSelection>();

        public void ClearSelection()
        {
            // Each page's figures are cleared before the entries are dropped, so the highlight
            // Paths lose their rectangles.
            foreach (var item in _textSelection)
            {
                item.Value.ClearSelection();
            }
            _textSelection.Clear();
        }

        public void AddSelection(int pageNumber, TextSelection textSelection, Path selection)
        {
            if (_textSelection.ContainsKey(pageNumber))
            {
                // For a page that is already present, the selection Path argument is not used; the
                // page keeps the Path it got first.
                _textSelection[pageNumber].AddSelection(textSelection);
            }
            else
            {
                var ps = new PdfPageTextSelection(selection);
                ps.AddSelection(textSelection);
                _textSelection[pageNumber] = ps;
            }
        }

        public string GetSelectionString()
        {
            if (_textSelection.Count == 0)
            {
                // No selection gives null rather than an empty string.
                return null;
            }
            StringBuilder sb = new StringBuilder();
            if (_textSelection.Count == 1)
            {
                // A single page returns its own string directly, with no extra line break.
                var kp = _textSelection.FirstOrDefault();
                return kp.Value.GetSelectionString();
            }

            // Pages are joined in the dictionary's enumeration order, with a line break after
            // every page except the one whose key equals the last key enumerated.
            var lastKey = _textSelection.LastOrDefault().Key;
            foreach (var ps in _textSelection)
            {
                if (lastKey == ps.Key)
                {
                    sb.Append(ps.Value.GetSelectionString());
                }
                else
                {
                    sb.AppendLine(ps.Value.GetSelectionString());
                }
                
            }

            return sb.ToString();
        }
    }

    internal class PdfPageTextSelection
    {
        Path _selection;
        public PdfPageTextSelection(Path selection)
        {
            _selection = selection;
            _pg = new PathGeometry();
            // Every rectangle is traced in the same direction, so under Nonzero their overlaps
            // stay filled instead of cancelling as they would under EvenOdd.
            _pg.FillRule = FillRule.Nonzero;
            // The geometry is attached once, so figures added or cleared later show up through
            // this Path.
            _selection.Data = _pg;
        }

        List<TextSelection> _pageTextSelection = new List<TextSelection>();

        PathGeometry _pg;
        public void ClearSelection()
        {
            _pg.Figures.Clear();
            _pageTextSelection.Clear();
        }

        public void AddSelection(TextSelection textSelection)
        {
            // The selection is kept for its text even when its rectangle is empty.
            _pageTextSelection.Add(textSelection);
            // A selection with an empty rectangle adds no figure.
            var figure = CreateSelectionRectangleFromBoundingRect(textSelection.GetSelectionBoundingRect());
            if (figure != null)
            {
                _pg.Figures.Add(figure);
            }
        }

        private PathFigure CreateSelectionRectangleFromBoundingRect(System.Windows.Rect boundingRect)
        {
            if (boundingRect.IsEmpty)
            {
                return null;
            }

            // The figure traces top-left, top-right, bottom-right and bottom-left, and is closed
            // back to the start.
            PathFigure pF = new PathFigure();
            pF.StartPoint = new System.Windows.Point(boundingRect.Left, boundingRect.Top);
            PolyLineSegment pls = new PolyLineSegment();
            pls.Points.Add(new System.Windows.Point(boundingRect.Right, boundingRect.Top));
            pls.Points.Add(new System.Windows.Point(boundingRect.Right, boundingRect.Bottom));
            pls.Points.Add(new System.Windows.Point(boundingRect.Left, boundingRect.Bottom));
            pF.Segments.Add(pls);
            pF.IsFilled = true;
            pF.IsClosed = true;
            return pF;
        }

        public string GetSelectionString()
        {
            StringBuilder sb = new StringBuilder();
            // Selections on a page are separated by line breaks with none after the last one,
            // which is found by reference.
            var lastS = _pageTextSelection.LastOrDefault();
            foreach(var s in _pageTextSelection)
            {
                if (s == lastS)
                {
                    sb.Append(s.GetSelectionString());
                }
                else
                {
                    sb.AppendLine(s.GetSelectionString());
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Selection object
    /// </summary>
    internal class TextSelection
    {
        List<CharObject> _text = new List<CharObject>();

        public TextSelection(List<CharObject> text, Rect selectionBoundingRect)
        {
            // The characters are copied into this object's own list, so later changes to the
            // caller's list do not alter the selection.
            foreach (var charObj in text)
            {
                this._text.Add(charObj);
            }
            _selectionBoundingRect = selectionBoundingRect;
        }

        Rect _selectionBoundingRect = Rect.Empty;
        /// <summary>
        /// Get the string of this TextSelection
        /// </summary>
        public string GetSelectionString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var c in _text)
            {
                // Uses each character's UnicodeString, so synthetic spaces inserted by PdfTextPage
                // appear as " ".
                sb.Append(c.UnicodeString);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Check whether is exist text to select
        /// </summary>
        public bool IsEmpty()
        {
            // Emptiness is judged by the rectangle, not by the number of characters.
            return this._selectionBoundingRect.IsEmpty;
        }

        public Rect GetSelectionBoundingRect()
        {
            return this._selectionBoundingRect;
        }
    }
}
