using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.Foundation;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Defines a class that provides event data for the <see cref="IRichTextPainter.PainterChanged"> event.
    /// </summary>
    public class RichTextPainterChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a range of the text or element inside a text related to painting.
        /// </summary>
        public C1TextRange Range { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextPainterChangeEventArgs"> class.
        /// </summary>
        /// <param name="range"></param>
        public RichTextPainterChangeEventArgs(C1TextRange range)
        {
            Range = range;
        }
    }

    /// <summary>
    /// Defines a class that allows combine multiple painters.
    /// </summary>
    public class C1PainterMerger : IRichTextPainter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1PainterMerger"> class.
        /// </summary>
        public C1PainterMerger()
        {
            // A Reset does not list the removed items, so handlers are detached before the
            // collection is cleared.
            _painters.CollectionChanging += (s, e) =>
            {
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                {
                    foreach (var painter in _painters)
                    {
                        painter.PainterChanged -= OnPainterChanged;
                    }
                }
            };
            _painters.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (var painter in e.OldItems.OfType<IRichTextPainter>())
                    {
                        painter.PainterChanged -= OnPainterChanged;
                    }
                }
                foreach (var painter in _painters)
                {
                    // Detaches and then re-attaches each handler, so every painter is subscribed
                    // exactly once even when the same painter is already in the collection.
                    painter.PainterChanged -= OnPainterChanged;
                    painter.PainterChanged += OnPainterChanged;
                }
            };
        }

        /// <summary>
        /// Gets a set of painters.
        /// </summary>
        public Collection<IRichTextPainter> Painters { get { return _painters; } }

        /// <inheritdoc />
        public void Paint(C1PaintingContext context)
        {
            foreach (var painter in _painters)
            {
                painter.Paint(context);
            }
        }

        /// <inheritdoc />
        public void PaintInline(C1PaintingContext context, C1Line line)
        {
            foreach (var painter in _painters)
            {
                painter.PaintInline(context, line);
            }
        }

        /// <inheritdoc />
        public event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;

        /// <summary>
        /// Forwards a child's change with the merger as the sender.
        /// </summary>
        private void OnPainterChanged(object sender, RichTextPainterChangeEventArgs args)
        {
            if (PainterChanged != null)
            {
                PainterChanged(this, args);
            }
        }

        private C1ObservableCollection<IRichTextPainter> _painters = new C1ObservableCollection<IRichTextPainter>();
    }

    /// <summary>
    /// Defines a class that represents the data for an rendering action.
    /// </summary>
    public class C1PaintingContext 
    {
        internal C1PaintingContext(C1RichTextPresenterSource presenter, Rect viewport)
        {
            Presenter = presenter;
            Viewport = viewport;
        }

        internal C1RichTextPresenterSource Presenter { get; private set; }

        /// <summary>
        /// Gets a viewport that specifies the size and position of the display area within the document.
        /// </summary>
        public Rect Viewport { get; private set; }

        /// <summary>
        /// Gets an object that provides mechanisms for extracting subsets of the <see cref="C1RichTextViewManager"> view.
        /// </summary>
        public C1RichTextViewManager ViewManager
        {
            get
            {
                return Presenter.ViewManager;
            }
        }

        /// <summary>
        /// Paints the <see cref="FrameworkElement"> on location relative to the render area of the control at the position specified by coordinates of the visible area of the control.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="clip"></param>
        /// <param name="element"></param>
        public void Paint(double left, double top, bool clip, FrameworkElement element)
        {
            Presenter.Paint(left, top, clip, element);
        }

        /// <summary>
        /// Paints the <see cref="FrameworkElement"> on the specified <see cref="C1Line"> relative to area of the line at the position specified by coordinates within the limits of the specified <see cref="C1Line">.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="layer"></param>
        /// <param name="element"></param>
        public void PaintInline(C1Line line, double left, double top, C1PaintLayer layer, FrameworkElement element)
        {
            // The paint layer's numeric value becomes the Z index, so the layers stack in their
            // enum order.
            element.SetValue(Canvas.ZIndexProperty, (int)layer);
            element.SetValue(Canvas.LeftProperty, left);
            element.SetValue(Canvas.TopProperty, top);

            var parent = element.Parent as Panel;
            // An element drawn earlier may be tracked only through its logical parent; it is
            // removed from that panel so it is never added to two parents.
            if (parent == null && element.GetValue(C1TextElement.LogicalParentProperty) != null)
            {
                parent = element.GetValue(C1TextElement.LogicalParentProperty) as Panel;
            }
            if (parent != null)
            {
                parent.Children.Remove(element);
            }

            line.Canvas.Children.Add(element);
            // Records the line canvas as the logical parent so the next paint can detach the
            // element.
            element.SetValue(C1TextElement.LogicalParentProperty, line.Canvas);
        }       
    }

    internal class PlaceholderPainter : IRichTextPainter
    {
        public C1TextPointer Position
        {
            get
            {
                return _position;
            }
            set
            {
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
                if (fragment.Element.IsLeaf)
                {
                    if (range.Intersects(new C1TextRange(Position)))
                    {
                        if (line.Next == null || Position != line.Next.Start || Position.LogicalDirection == Windows.UI.Xaml.Documents.LogicalDirection.Backward)
                        {
                            if (line.Previous == null || Position != line.Previous.End || Position.LogicalDirection == Windows.UI.Xaml.Documents.LogicalDirection.Forward)
                            {
                                double x = fragment.RelativeLeft;
                                if (Position.Element == fragment.Element)
                                {
                                    x += fragment.Measure(fragment.Start.Offset, Position.Offset);
                                }
                                var line2 = new Line
                                {
                                    Stroke = new SolidColorBrush(Colors.Black),
                                    StrokeDashArray = new DoubleCollection { 1, 1 },
                                    StrokeThickness = 2,
                                    X1 = line.IsRTL ? Math.Round(line.TotalWidth - x - line.PunctuationWidth) : Math.Round(x),
                                    X2 = line.IsRTL ? Math.Round(line.TotalWidth - x - line.PunctuationWidth) : Math.Round(x),
                                    Y1 = fragment.RelativeTop,
                                    Y2 = fragment.RelativeTop + fragment.Height * line.LineSpacing,
                                };
                                context.PaintInline(line, 0, 0, C1PaintLayer.AboveText, line2);
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void OnPainterChanged(C1TextPointer position)
        {
            if (position != null)
            {
                PainterChanged(this, new RichTextPainterChangeEventArgs(new C1TextRange(position)));
            }
        }

        public event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;
    }
}
