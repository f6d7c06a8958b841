/*
 * Hosts a source object that measures and paints rich-text content onto a Canvas template part.
 * Setting Source gives the source a back-reference to this presenter and invalidates measure.
 * MeasureOverride hands sizing to the source. When width is unbounded and the enclosing
 * ScrollPresenter wraps text, it passes that presenter's width instead. ArrangeOverride paints
 * through the source within the current clip rectangle, then asks the owning rich text box to
 * paint its thumbs. OnLayoutUpdated recomputes the visible clip by walking the ancestor chain and
 * schedules a repaint only when that clip changes. Painting needs the Canvas found in
 * OnApplyTemplate.
 */
using System;
using System.Globalization;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.RichTextBox
{
    [TemplatePart(Name = C1RichTextPresenter.ContentElementName, Type = typeof(Canvas))]
    public partial class C1RichTextPresenter : Control
    {

        #region static

        /// <summary>
        /// Name of the required Canvas template part; OnApplyTemplate looks it up and paints go
        /// into it.
        /// </summary>
        internal const string ContentElementName = "Content";

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(
                "Source", typeof(C1RichTextPresenterSource), typeof(C1RichTextPresenter),
                new PropertyMetadata(null, OnSourcePropertyChanged));

        #endregion

        /// <summary>
        /// Visible region in this presenter's coordinates, last computed by OnLayoutUpdated and
        /// handed to Source.Paint during arrange.
        /// </summary>
        private Rect _clip;

        #region internal

        internal Rect Clip
        {
            get { return _clip; }
        }

        /// <summary>
        /// True only after OnApplyTemplate found the Content part without template errors.
        /// </summary>
        internal bool _isLoaded;
        internal Canvas _elementContent;

        private void OnSourceChanged(C1RichTextPresenterSource old)
        {
            // The source keeps a back-reference to this presenter; a null Source is skipped.
            if (Source != null)
                Source.Instance = this;
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (Source != null)
            {
                // Unbounded width would let lines grow forever, so a wrapping ancestor
                // ScrollPresenter supplies its AvailableWidth as the wrap limit.
                if (availableSize.Width == Double.PositiveInfinity)
                {
                    var presenter = this.FindParent<ScrollPresenter>();
                    if (presenter != null && presenter.TextWrapping == TextWrapping.Wrap)
                    {
                        availableSize.Width = presenter.AvailableWidth;
                    }
                }
                return Source.Measure(availableSize);
            }
            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Source != null && _elementContent != null)
            {
                // Outside the visual tree no clip can be computed, so an unbounded rectangle lets
                // the source paint everything.
                var clip = IsInVisualTree() ? _clip : new Rect(0, 0, Double.PositiveInfinity, Double.PositiveInfinity);
                Source.Paint(clip, _elementContent);
                // Thumbs are repainted right after each content paint from this presenter.
                Source.ViewManager.Document.RichTextBox.PaintThumbs();
            }
            return base.ArrangeOverride(finalSize);
        }

        #endregion

        #region private

        private void OnLayoutUpdated(object sender, object args)
        {
            if (Source != null)
            {

                if (IsInVisualTree())
                {
                    // Design mode keeps this unbounded clip and skips the ancestor walk.
                    Rect clip = new Rect(0, 0, Double.PositiveInfinity, Double.PositiveInfinity);
                    if (!PlatformIndependent.IsInDesignMode(this))
                    {
                        clip = GetAccumulatedClip(this);
                        // A zero-area clip means the presenter is fully hidden, and it is then
                        // used as is.
                        if (clip.Height > 0 && clip.Width >0)
                        {
                            C1RichTextBox rtb = this.FindParent<C1RichTextBox>();
                            if (rtb != null)
                            {
                                // The clip is widened to start no later than the box's scroll
                                // offsets and to be at least viewport-sized. For example, clip
                                // (0,0,200,100) with offset (0,300) and viewport 400x250 becomes
                                // (0,0,400,250).
                                Point editPageOffset = new Point(rtb.HorizontalOffset, rtb.VerticalOffset);
                                if (rtb.ViewMode == RichTextBoxViewMode.Print)
                                {
                                    // In Print view the offsets are first transformed into this
                                    // presenter's coordinates.
                                    editPageOffset = rtb.TransformToVisual(this).Transform(new Point(rtb.HorizontalOffset, rtb.VerticalOffset));
                                }
                                clip = new Rect(Math.Min(clip.X,editPageOffset.X), Math.Min(clip.Y,editPageOffset.Y), Math.Max(clip.Width,rtb.ViewportWidth), Math.Max(clip.Height,rtb.ViewportHeight));
                            }
                        }
                    }
                    // Comparing first keeps repeated layout passes from rescheduling paints when
                    // nothing visible changed.
                    if (clip != _clip)
                    {
                        _clip = clip;
                        Source.SchedulePaint();
                    }
                }
                // The source is told of every layout pass, whether or not the clip changed.
                Source.LayoutUpdated();
            }
        }

        private bool IsInVisualTree()
        {
            if (!PlatformIndependent.IsInDesignMode(this))
            {
                return PlatformIndependent.IsInVisualTree(this);
            }
            else
            {
                // In design mode, an element counts as in the tree when its topmost ancestor is
                // the root visual or sits directly in an open Popup.
                FrameworkElement parent = this.GetAllParents().LastOrDefault();
                return parent==UIElementEx.C1GetRootVisual(this)
                    || (parent != null && (parent.Parent is Popup && (parent.Parent as Popup).IsOpen));
            }
        }

        /// <summary>
        /// Starts from the root's full size and walks from the root down to the element. At each
        /// step it carries the rectangle into the child's coordinates, then intersects it with the
        /// child's Clip bounds and possibly its layout slot. The result is then clamped to the
        /// element's own size.
        /// </summary>
        private static Rect GetAccumulatedClip(FrameworkElement element)
        {
            Rect accumClip;
            FrameworkElement rootElm = (FrameworkElement)UIElementEx.C1GetRootVisual(element);
            accumClip = new Rect(0, 0, rootElm.ActualWidth, rootElm.ActualHeight);
            Action<Rect> performIntersection = (Rect clip) =>
            {
                // Intersects in place; an empty overlap becomes zero width or height, never
                // negative. Example: accum (0,0,100,100) with clip (50,80,100,100) gives
                // (50,80,50,20).
                double right = Math.Min(accumClip.Right, clip.Right);
                double bottom = Math.Min(accumClip.Bottom, clip.Bottom);
                accumClip.X = Math.Max(accumClip.X, clip.X);
                accumClip.Y = Math.Max(accumClip.Y, clip.Y);
                accumClip.Width = Math.Max(right - accumClip.X, 0);
                accumClip.Height = Math.Max(bottom - accumClip.Y, 0);
            };

            FrameworkElement previousParent = null;
            // Root-first order, ending with the element itself, so the rectangle is carried
            // downward one coordinate space at a time.
            foreach (FrameworkElement parent in element.GetAllParents().Reverse().Concat(new[] { element }))
            {
                if (previousParent != null)
                {
                    var pt = previousParent.TransformToVisual(parent);
                    var matrixTransform = pt as MatrixTransform;
                    // An identity MatrixTransform would leave the rectangle unchanged, so only
                    // other transforms are applied.
                    if (matrixTransform == null || (matrixTransform.Matrix != Matrix.Identity))
                    {
                        accumClip = pt.TransformBounds(accumClip);
                    }
                }
                if (parent.Clip != null && parent.Clip.Bounds.Height > 0 && parent.Clip.Bounds.Width > 0)
                {
                    performIntersection(parent.Clip.Bounds);
                }
                var parentSlot = LayoutInformation.GetLayoutSlot(parent);
                if (parentSlot.Height > 0 && parentSlot.Width > 0)
                {
                    // The slot shrunk by the margins keeps the slot's origin. It is intersected
                    // only when intersecting it with the slot yields something other than itself;
                    // otherwise the slot adds no limit.
                    var controlView = new Rect(parentSlot.X, parentSlot.Y, Math.Max(parentSlot.Width - parent.Margin.Left - parent.Margin.Right, 0), Math.Max(parentSlot.Height - parent.Margin.Bottom - parent.Margin.Top, 0));
                    parentSlot.Intersect(controlView);
                    if (parentSlot == controlView)
                    {
                        parentSlot = Rect.Empty;
                    }
                    else
                    {
                        parentSlot = controlView;
                    }
                }
                else
                {
                    parentSlot = Rect.Empty;
                }
                if (!parentSlot.IsEmpty)
                {
                    performIntersection(parentSlot);
                }
                previousParent = parent;
            }

            // Clamps both edges into [0, ActualWidth] and [0, ActualHeight]. Example: X=-20,
            // Width=150, ActualWidth=100 gives X=0 and width 100.
            return new Rect(Math.Max(0, Math.Min(element.ActualWidth, accumClip.X)),
                            Math.Max(0, Math.Min(element.ActualHeight, accumClip.Y)),
                            Math.Max(0, Math.Min(element.ActualWidth, accumClip.Width + accumClip.X)) - Math.Max(0, Math.Min(element.ActualWidth, accumClip.X)),
                            Math.Max(0, Math.Min(element.ActualHeight, accumClip.Height + accumClip.Y)) - Math.Max(0, Math.Min(element.ActualHeight, accumClip.Y)));

        }
        #endregion

        #region properties

        public C1RichTextPresenterSource Source
        {
            get { return (C1RichTextPresenterSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        #endregion

        /// <summary>
        /// Static callback that forwards the change to the owning presenter instance.
        /// </summary>
        static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1RichTextPresenter;
            var old = (C1RichTextPresenterSource)e.OldValue;
            o.OnSourceChanged(old);
        }

        #region ctor
        public C1RichTextPresenter()
        {
            DefaultStyleKey = typeof(C1RichTextPresenter);
            SetCustomDefaultValues();

        }
        #endregion

        #region template overrides

        protected override void OnApplyTemplate()
        {
            string templateErrors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
           
            _elementContent = GetTemplateChild<Canvas>(C1RichTextPresenter.ContentElementName, true, ref templateErrors);

            if (!string.IsNullOrEmpty(templateErrors))
            {
                // Any template error clears the loaded flag before deciding whether to throw.
                _isLoaded = false;
                // Handling when "Template" is "null"
                if (Template == null)
                {
                    // A missing Template and design mode both return quietly; otherwise the
                    // collected errors are thrown together.
                    return;
                }
                if (PlatformIndependent.IsInDesignMode(this))
                {
                    return;
                }
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1RichTextPresenter.\nDetails: {0}", templateErrors));
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            DependencyObject child = this.GetTemplateChild(childName);
            // The helper receives the error text by reference, so messages for several parts can
            // build up in one string.
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            // Looks the key up only in the given root's own Resources dictionary and checks it
            // against T.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            // Storyboard-typed shorthand for the generic resource lookup.
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
    }
}
