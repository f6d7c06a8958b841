/*
 * Lays out and paints the content held by Source inside a templated control. When Source changes,
 * OnSourceChanged links the new source back to this presenter and requests a new measure.
 * MeasureOverride delegates to Source.Measure, and substitutes the width of an ancestor
 * ScrollPresenter when it wraps text and the offered width is unbounded. ArrangeOverride paints
 * the source into the content canvas within the current clip, then repaints thumbs on the owning
 * rich text box. OnLayoutUpdated recomputes the visible clip from all ancestors and schedules a
 * repaint only when the clip changed.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.Foundation;
using Windows.UI.Xaml.Documents;
using System.Linq;
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using System.Windows;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Controls.Primitives;


namespace C1.Xaml.RichTextBox
{
    [TemplatePart(Name = ContentElementName, Type = typeof(Canvas))]
    public partial class C1RichTextPresenter : Control, IDisposable
    {
        /// <summary>
        /// Visible region in presenter coordinates, written by OnLayoutUpdated and read by
        /// ArrangeOverride and the Clip property.
        /// </summary>
        private Rect _clip;
        private ScrollPresenter _scrollPresenter;

        /// <summary>
        /// Null until a measure under unbounded width has found a ScrollPresenter ancestor.
        /// </summary>
        internal TextWrapping? contentTextWrapping => _scrollPresenter?.TextWrapping;

        static C1RichTextPresenter()
        {
            // Default is null; OnSourcePropertyChanged runs on every change and forwards the old
            // value.
            SourceProperty = DependencyProperty.Register(nameof(Source), typeof(C1RichTextPresenterSource), typeof(C1RichTextPresenter),
                    new PropertyMetadata(null, OnSourcePropertyChanged));
        }

        internal Rect Clip => _clip;

        private void OnSourceChanged(C1RichTextPresenterSource old)
        {
            // The old source is detached only if it still points to this presenter, so a source
            // already taken over by another presenter is left alone.
            if (old != null && old.Instance == this)
                old.Instance = null;
            // During Dispose the new value is null, so attaching and remeasuring are skipped.
            if (disposing)
                return;

            if (Source != null)
                Source.Instance = this;
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (Source != null)
            {
                // _scrollPresenter is refreshed only on an unbounded width. With NoWrap the
                // infinite width is passed through unchanged.
                if (availableSize.Width == double.PositiveInfinity)
                {
                    _scrollPresenter = this.FindParent<ScrollPresenter>();
                    if (_scrollPresenter != null && (_scrollPresenter.TextWrapping == TextWrapping.Wrap || _scrollPresenter.TextWrapping == TextWrapping.WrapWholeWords)) //measure can start with infinity available width
                        availableSize.Width = _scrollPresenter.AvailableWidth;
                }

                return Source.Measure(availableSize);
            }

            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Source != null && _elementContent != null)
            {
                // Outside the visual tree the source is painted with an unbounded clip, so nothing
                // is culled.
                var clip = IsInVisualTree() ? _clip : new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity);
                Source.Paint(clip, _elementContent);
                (Source.ViewManager.Document.RichTextBox as C1RichTextBox).PaintThumbs();
            }
            return base.ArrangeOverride(finalSize);
        }

        private void OnLayoutUpdated(object sender, object args)
        {
            if (Source != null)
            {
                if (IsInVisualTree())
                {
                    // Unbounded default clip, kept as is in design mode.
                    var size = new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity);
                    if (!PlatformIndependent.IsInDesignMode(this))
                    {
                        size = GetAccumulatedClip(this);
                        // A clip with zero width or height is stored without widening, which marks
                        // the presenter as not visible.
                        if (size.Height > 0 && size.Width > 0)
                        {
                            var rtb = this.FindParent<C1RichTextBox>();
                            if (rtb != null)
                            {
                                var contentOffset = new Point(rtb.HorizontalOffset, rtb.VerticalOffset);
                                // Draft mode maps the scroll offset into presenter coordinates and
                                // widens both axes to at least the viewport. Other modes keep the
                                // clip's Y and height and widen only horizontally. For example,
                                // with clip X 50 and width 300, HorizontalOffset 20 and
                                // ViewportWidth 500, the result is X 20 and width 500.
                                if (rtb.ViewMode == TextViewMode.Draft)
                                {
                                    contentOffset = rtb
                                    .TransformToVisual(this)
                                    .TransformPoint(new Point(rtb.HorizontalOffset, rtb.VerticalOffset));

                                    size = new Rect(Math.Min(size.X, contentOffset.X), Math.Min(size.Y, contentOffset.Y),
                                                    Math.Max(size.Width, rtb.ViewportWidth),
                                                    Math.Max(size.Height, rtb.ViewportHeight));
                                }
                                else
                                    size = new Rect(Math.Min(size.X, contentOffset.X), size.Y,
                                                    Math.Max(size.Width, rtb.ViewportWidth),
                                                    size.Height);
                            }
                        }
                    }

                    // Only a changed clip schedules a repaint, so layout passes that leave the
                    // clip the same paint nothing new.
                    if (size != _clip)
                    {
                        _clip = size;
                        Source.SchedulePaint();
                    }
                }

                // Forwarded on every pass while a source is set, even when the presenter is
                // outside the visual tree.
                Source.LayoutUpdated();
            }
        }

        /// <summary>
        /// Outside design mode the platform check decides. In design mode the topmost ancestor must
        /// be the root visual or sit inside an open Popup.
        /// </summary>
        private bool IsInVisualTree()
        {
            if (!PlatformIndependent.IsInDesignMode(this))
                return PlatformIndependent.IsInVisualTree(this);

            var last = C1.Xaml.Extensions.GetAllParents(this).LastOrDefault();
            return last == this.C1GetRootVisual()
                   || (last != null && last.Parent is Popup && (last.Parent as Popup).IsOpen);
        }

        /// <summary>
        /// Starts from the root visual's bounds and walks from the root down to element, carrying
        /// the running rectangle into each element's coordinates. At each step it intersects the
        /// rectangle with that element's explicit Clip and its layout slot, then clamps the result
        /// to element's actual size.
        /// </summary>
        private static Rect GetAccumulatedClip(FrameworkElement element)
        {
            var surface = (FrameworkElement)element.C1GetRootVisual();
            Rect accumClip = new Rect(0, 0, surface.ActualWidth, surface.ActualHeight);

            Action<Rect> addClip = (clip) =>
            {
                // Intersects the running clip with clip, and clamps width and height at zero when
                // they don't overlap. Example: running (0,0,100,100) and clip (80,50,50,50) give X
                // 80, Y 50, width 20, height 50.
                var x2 = Math.Min(accumClip.Right, clip.Right);
                var y2 = Math.Min(accumClip.Bottom, clip.Bottom);
                accumClip.X = Math.Max(accumClip.X, clip.X);
                accumClip.Y = Math.Max(accumClip.Y, clip.Y);
                accumClip.Width = Math.Max(x2 - accumClip.X, 0);
                accumClip.Height = Math.Max(y2 - accumClip.Y, 0);
            };

            FrameworkElement lastParent = null;
            // Reverse puts the root first, and element is appended last so its own clip and slot
            // are also applied.
            var enumerator = C1.Xaml.Extensions.GetAllParents(element).Reverse().Concat(new[] { element }).GetEnumerator();
            while (enumerator.MoveNext())
            {
                var parent = enumerator.Current;
                if (lastParent != null)
                {
                    // Maps the running rectangle from the previous, outer element into the current
                    // one. An identity MatrixTransform is skipped.
                    var transform = lastParent.TransformToVisual(parent);
                    if (!(transform is MatrixTransform mtx && mtx.Matrix == Matrix.Identity))
                        accumClip = transform.TransformBounds(accumClip);
                }

                if (parent.Clip != null && parent.Clip.Bounds.Height > 0 && parent.Clip.Bounds.Width > 0)
                    addClip(parent.Clip.Bounds);

                var layoutSlot = Windows.UI.Xaml.Controls.Primitives.LayoutInformation.GetLayoutSlot(parent);
                if (layoutSlot.Height > 0 && layoutSlot.Width > 0)
                {
                    // The slot is shrunk by the margins in width and height, floored at zero,
                    // while its X and Y are kept.
                    var margin = new Rect(layoutSlot.X, layoutSlot.Y,
                        Math.Max(layoutSlot.Width - parent.Margin.Left - parent.Margin.Right, 0),
                        Math.Max(layoutSlot.Height - parent.Margin.Bottom - parent.Margin.Top, 0));

                    layoutSlot.Intersect(margin);

                    if (layoutSlot == margin)
                        layoutSlot = Rect.Empty;
                    else
                        layoutSlot = margin;
                }
                else
                {
                    // A slot with zero width or height adds no clip.
                    layoutSlot = Rect.Empty;
                }
                if (!layoutSlot.IsEmpty)
                    addClip(layoutSlot);

                lastParent = parent;
            }

            // Clamps both edges into 0 to ActualWidth (or ActualHeight). Example: with ActualWidth
            // 400 and an accumulated X of -30 and width 200, X becomes 0 and Width becomes 170.
            return new Rect
                {
                    X = Math.Max(0, Math.Min(element.ActualWidth, accumClip.X)),
                    Y = Math.Max(0, Math.Min(element.ActualHeight, accumClip.Y)),
                    Width = Math.Max(0, Math.Min(element.ActualWidth, accumClip.Width + accumClip.X)) - Math.Max(0, Math.Min(element.ActualWidth, accumClip.X)),
                    Height = Math.Max(0, Math.Min(element.ActualHeight, accumClip.Height + accumClip.Y)) - Math.Max(0, Math.Min(element.ActualHeight, accumClip.Y))
                };
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting Source to null raises OnSourcePropertyChanged, which sees this flag and
                // only detaches the old source.
                this.disposing = true;
                _elementContent = null;
                Source = null;
                this.disposing = false;
            }
        }

    }
}
