/*
 * Draws a dashed vertical marker at a text position, inside the line that holds it. Setting
 * Position raises PainterChanged for the old and the new position so both places are repainted;
 * PaintInline then finds, in each line it is given, the leaf fragment holding the position and
 * draws the marker above the text.
 */
using System;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    internal class PlaceholderPainter : IRichTextPainter
    {
        private C1TextPointer _position;
        public C1TextPointer Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Notifications fire only on a real change and only when there are subscribers,
                // and both the old and the new spot are reported.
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
        /// <summary>
        /// There is no block-level drawing; the marker is drawn only through PaintInline.
        /// </summary>
        public void Paint(C1PaintingContext context)
        {
           
        }
        public void PaintInline(C1PaintingContext context, C1Line line)
        {
            if (Position == null)
                return;
            foreach (var piece in line.Fragments)
            {
                var range = new C1TextRange(piece.Start, piece.End);
                if (piece.Element.IsLeaf && range.Intersects(new C1TextRange(Position)))
                {
                    // A position on the boundary between two lines is drawn once: at the next
                    // line's start this line draws it only if it leans backward, and at the
                    // previous line's end only if it leans forward.
                    if (line.Next == null || Position != line.Next.Start || Position.LogicalDirection == LogicalDirection.Backward)
                    {
                        if (line.Previous == null || Position != line.Previous.End || Position.LogicalDirection == LogicalDirection.Forward)
                        {
                            var x = piece.RelativeLeft;
                            // In the fragment that owns the position, the width from the fragment
                            // start up to the position is measured and added to the fragment's
                            // left edge.
                            if (Position.Element == piece.Element)
                            {
                                x += piece.Measure(piece.Start.Offset, Position.Offset);
                            }
                            // Right-to-left lines mirror x against the line width less the
                            // punctuation width, and x is rounded so the 2-pixel dashed line sits
                            // on whole pixels.
                            var cursor = new Windows.UI.Xaml.Shapes.Line
                            {
                                Stroke = new SolidColorBrush(Colors.Black),
                                StrokeThickness = 2,
                                StrokeDashArray = new DoubleCollection()
                                {
                                    1,
                                    1
                                },
                                X1 = line.IsRTL ? Math.Round(line.TotalWidth - x - line.PunctuationWidth) : Math.Round(x),
                                X2 = line.IsRTL ? Math.Round(line.TotalWidth - x - line.PunctuationWidth) : Math.Round(x),
                                Y1 = piece.RelativeTop,
                                Y2 = piece.RelativeTop + piece.Height

                            };
                            context.PaintInline(line, 0, 0, C1PaintLayer.AboveText, cursor);
                            // Only the first matching fragment gets a marker.
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A null position has no range to report and is skipped.
        /// </summary>
        private void OnPainterChanged(C1TextPointer position)
        {
            if (position != null)
                PainterChanged(this, new RichTextPainterChangeEventArgs(new C1TextRange(position)));
        }
        public event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;
    }
}
