/*
 * Holds two painters. DragCaretPainter draws a vertical caret at a text pointer while lines are
 * painted inline. When the pointer changes, it raises PainterChanged for both the old and the new
 * position. C1GridlinesPainter, during the whole-document pass, visits every table view and
 * collects dashed one-pixel lines on one canvas. It draws these only for cell edges whose border
 * has zero thickness or an invisible brush, then paints that canvas at the table origin.
 */
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Draws a caret on the line that holds Position. Painting is triggered from outside via
    /// PaintInline.
    /// </summary>
    internal class DragCaretPainter : IRichTextPainter
    {
        public C1TextPointer Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Assigning the same pointer does nothing. Events fire only when there are
                // subscribers, and a null old or new position is skipped in OnPainterChanged.
                if (_position != value)
                {
                    var old = _position;
                    _position = value;

                    if (PainterChanged != null)
                    {
                        OnPainterChanged(old);
                        OnPainterChanged(_position);
                    }
                }
            }
        }
        private C1TextPointer _position;

        /// <summary>
        /// Nothing is drawn in the document pass; the caret is drawn only per line.
        /// </summary>
        public void Paint(C1PaintingContext context)
        {            
        }

        public void PaintInline(C1PaintingContext context, C1Line line)
        {
            if (Position == null)
            {
                return;
            }
            foreach (var fragment in line.Fragments)
            {
                var range = new C1TextRange(fragment.Start, fragment.End);
                // Only leaf elements are considered. The first fragment whose range contains
                // Position gets the caret, then the method returns, so a line shows at most one
                // caret.
                if (fragment.Element.IsLeaf)
                {
                    if (range.Intersects(new C1TextRange(Position)))
                    {
                        // A pointer equal to the next line's start is drawn here only with
                        // Backward direction. A pointer equal to the previous line's end is drawn
                        // here only with Forward direction. So a pointer on a line boundary
                        // appears on only one of the two lines.
                        if (line.Next == null || Position != line.Next.Start || Position.LogicalDirection == Windows.UI.Xaml.Documents.LogicalDirection.Backward)
                        {
                            if (line.Previous == null || Position != line.Previous.End || Position.LogicalDirection == Windows.UI.Xaml.Documents.LogicalDirection.Forward)
                            {

                                // The caret starts at the fragment's left edge within the line.
                                // The measured width from the fragment start to the pointer is
                                // added only when the pointer lies in the fragment's own element.
                                double x = fragment.RelativeLeft;
                                if (Position.Element == fragment.Element)
                                {
                                    x += fragment.Measure(fragment.Start.Offset, Position.Offset);
                                }
                                // X is rounded to a whole pixel, and the line spans the fragment's
                                // vertical extent. It is placed at 0,0 in the line canvas on the
                                // layer above the text.
                                var line2 = new Line
                                {
                                    Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x1B, 0xA1, 0xE2)),
                                    StrokeThickness = 3,
                                    X1 = Math.Round(x),
                                    X2 = Math.Round(x),
                                    Y1 = fragment.RelativeTop,
                                    Y2 = fragment.RelativeTop + fragment.Height,
                                };
                                context.PaintInline(line, 0, 0, C1PaintLayer.AboveText, line2);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callers check that PainterChanged has subscribers before calling this.
        /// </summary>
        private void OnPainterChanged(C1TextPointer position)
        {
            if (position != null)
            {
                PainterChanged(this, new RichTextPainterChangeEventArgs(new C1TextRange(position)));
            }
        }

        public event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;
    }

    /// <summary>
    /// Paints gridlines for tables and cells with no defined border or a border which is completely transparent.
    /// </summary>
    public class C1GridlinesPainter : IRichTextPainter
    {
        public void Paint(C1PaintingContext context)
        {
            // Every table in the document subtree is visited. Only those whose view content is a
            // C1TableView get gridlines.
            foreach (var t in context.ViewManager.Document.EnumerateSubtree().OfType<C1Table>())
            {
                if (context.ViewManager.GetView(t).Content is C1TableView view)
                {
                    PaintBorders(context, view);

                }
            }
        }

        void PaintBorders(C1PaintingContext context, C1TableView tableView)
        {
            var helper = tableView.CellGrid;
            // A missing grid, or one with no rows or no columns, paints nothing.
            if (helper == null || helper.RowCount == 0 || helper.ColumnCount == 0)
            {
                return;
            }
            var borderCanvas = new Canvas();

            // Draws the cell border onto the cell's container.
            Action<int, int, Point, Size> paintBorder = (row, col, o, s) =>
            {
                // Edges in the first row or column round up, and the others round down. For a
                // vertical edge at left 10, o.X is 9.5, which becomes 10 in column 0 and 9
                // otherwise.
                o.X = col == 0 ? Math.Ceiling(o.X) : Math.Floor(o.X);
                o.Y = row == 0 ? Math.Ceiling(o.Y) : Math.Floor(o.Y);

                // Orientation is taken from the larger dimension of the size. The 0.5 offset
                // across the line centres the one-pixel stroke on a pixel.
                bool isH = s.Width > s.Height;
                var line = new Line
                {
                    Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x63, 0x9A, 0xE7)),
                    StrokeThickness = 1,
                    StrokeDashArray = new DoubleCollection { 3, 1 },
                    X1 = o.X + (isH ? 0 : .5),
                    Y1 = o.Y + (isH ? .5 : 0),
                    X2 = o.X + (isH ? s.Width : .5),
                    Y2 = o.Y + (isH ? .5 : s.Height)
                };
                borderCanvas.Children.Add(line);
            };

            var rows = tableView.Rows.ToList();
            var columns = tableView.Columns.ToList();

            // Both loops run one index past the last row and column so that the closing bottom and
            // right edges are drawn. That extra position is the last row's top plus its height, so
            // top 40 and height 20 give 60.
            for (int i = 0; i <= rows.Count; i++)
            {
                double top = i < helper.RowCount ? rows[i].Top : rows[i - 1].Top + rows[i - 1].CalcHeight;

                for (int j = 0; j <= columns.Count; j++)
                {
                    double left = j < helper.ColumnCount ? columns[j].Left : columns[j - 1].Left + columns[j - 1].CalcWidth;

                    // upper is the border between the cell above and this cell, and left_side is
                    // the border between the left neighbour and this cell. A null border is
                    // skipped.
                    BorderSide upper = helper.GetBorder(i - 1, j, i, j), left_side = helper.GetBorder(i, j - 1, i, j);

                    if (upper != null)
                    {
                        if (upper.Thickness == 0 || !upper.Source.BorderBrush.IsVisible())
                        {
                            // At the extra column index the horizontal segment has width 0, just
                            // as the vertical segment at the extra row has height 0.
                            int w = j < columns.Count ? columns[j].CalcWidth : 0;
                            paintBorder(i, j,
                                new Point(left, top - .5),
                                new Size(w, 1));
                        }
                    }
                    if (left_side != null)
                    {
                        if (left_side.Thickness == 0 || !left_side.Source.BorderBrush.IsVisible())
                        {
                            int h = i < rows.Count ? rows[i].CalcHeight : 0;
                            paintBorder(i, j,
                                new Point(left - .5, top),
                                new Size(1, h));
                        }
                    }
                }
            }

            // All collected lines are painted in one call at the table origin, with clipping on.
            context.Presenter.Paint(tableView.Origin.X, tableView.Origin.Y, true, borderCanvas);
        }

        public event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;

        /// <summary>
        /// Gridlines are painted only in the whole-document pass, so there is nothing to do per
        /// line.
        /// </summary>
        public void PaintInline(C1PaintingContext context, C1Line line) { }
    }
}
