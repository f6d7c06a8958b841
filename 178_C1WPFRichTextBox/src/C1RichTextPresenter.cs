/*
 * Hosts rich text content inside a templated control and drives it through the WPF layout cycle.
 * Setting Source links it to this control through its Instance property. Measuring the control
 * passes the available size to the source and from there to the view manager. After each layout
 * pass the control works out which part of itself is visible and schedules a repaint when that
 * area changes. That repaint invalidates arrange, so the source paints into the "Content" canvas
 * from ArrangeOverride. During a paint pass the source places each element it is handed onto that
 * canvas and then removes any earlier child that was not placed again.
 */
using C1.CodeGeneration;
using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Defines the <see cref="C1RichTextPresenter.Source"/> that is presented in the <see cref="C1RichTextBox"/>.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "Content", Type = typeof(Canvas))]
    [TemplatePart(Name = "Content", Type = typeof(Canvas))]
    public class C1RichTextPresenter : Control, IDisposable
    {
        #region ** fields
        /// <summary>
        /// Visible area in this control's own coordinates, refreshed on each layout update and used
        /// as the viewport for painting; it becomes infinite while the control is outside the
        /// visual tree.
        /// </summary>
        private Rect _clip;
        /// <summary>
        /// Set during measure only when the width is infinite, so contentTextWrapping stays null
        /// until a ScrollPresenter ancestor has been found.
        /// </summary>
        private ScrollPresenter _scrollPresenter;
        [C1DependencyProperty]
        private C1RichTextPresenterSource _source;
        /// <summary>
        /// Once this becomes true it stays true, so IsInVisualTree stops walking the tree on later
        /// calls.
        /// </summary>
        private bool _isInVisualTree;
        /// <summary>
        /// The "Content" canvas from the template; it is null before the template is applied and
        /// after Dispose, and ArrangeOverride does not paint while it is null.
        /// </summary>
        private Canvas _elementContent;

        /// <summary>
        /// Identifies the <see cref="Source"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty;
        #endregion

        #region ** properties

        internal TextWrapping? contentTextWrapping
        {
            get
            {
                return _scrollPresenter?.TextWrapping;
            }
        }

        internal Rect Clip
        {
            get
            {
                return _clip;
            }
        }

        internal Canvas Content
        {
            get
            {
                return _elementContent;
            }
        }
         #endregion

        #region ** override

        /// <summary>
        /// Provides the behavior for the Measure pass of layout. Classes can override this
        /// method to define their own Measure pass behavior.
        /// </summary>
        /// <param name="availableSize">The available size that parent can give to the child. May be infinity, in which case the width of the hosting scroll presenter is used when text wraps.</param>
        /// <returns>
        /// The size that the presenter will determine it needs during layout, based on its calculations of content's 
        /// sizes.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Without a source the control measures like a plain Control.
            if (Source == null)
            {
                return base.MeasureOverride(availableSize);
            }

            // Only an infinite width is replaced. If the scroll presenter wraps text, the content
            // must wrap at its visible width instead of growing without limit. For example, (∞, ∞)
            // with Wrap and an AvailableWidth of 500 is measured as (500, ∞), while NoWrap keeps
            // the infinite width.
            if (availableSize.Width == double.PositiveInfinity)
            {
                _scrollPresenter = this.GetParents(true, false).OfType<ScrollPresenter>().FirstOrDefault();
                if (_scrollPresenter != null)
                {
                    if (_scrollPresenter.TextWrapping == TextWrapping.Wrap ||
                        _scrollPresenter.TextWrapping == TextWrapping.WrapWithOverflow)
                    {
                        availableSize.Width = _scrollPresenter.AvailableWidth;
                    }
                }
            }

            // The source floors the size and can return an empty size when the size changed and
            // more than one presenter is in use.
            return Source.Measure(availableSize);
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations 
        /// that are directed by the layout system. The rendering instructions for 
        /// this element are not used directly when this method is invoked, and are 
        /// instead preserved for later asynchronous use by layout and drawing. 
        /// </summary>
        /// <param name="finalSize">The final size that the object determines it needs during layout, based on its calculations of child objects sizes.</param>
        /// <returns>
        /// The actual size that the presenter uses after arrangement of its children.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Painting is done here because SchedulePaint calls InvalidateArrange, and it uses the
            // clip stored by the last layout update.
            if (Source != null && _elementContent != null)
            {
                Source.Paint(_clip, _elementContent);
            }
            return base.ArrangeOverride(finalSize);
        }
        #endregion  

        #region ** private

        /// <summary>
        /// Runs after every layout pass. It recomputes the visible rectangle, repaints only when
        /// that rectangle changes, and finally tells the source that layout has been updated.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs args)
        {
            if (Source == null)
            {
                return;
            }

            if (IsInVisualTree())
            {
                Rect bounds = new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity);
                // The accumulated clip is already in this control's coordinates and limited to its
                // ActualWidth and ActualHeight.
                bounds = GetAccumulatedClip(this);

                // A fully clipped (empty) area is not widened, but it is still compared with the
                // stored clip below.
                if (bounds.Height > 0 && bounds.Width > 0)
                {
                    C1RichTextBox richBox = this.GetParents(true, false).OfType<C1RichTextBox>().FirstOrDefault();

                    if (richBox != null)
                    {
                        Point offsetPoint = new Point(richBox.HorizontalOffset, richBox.VerticalOffset);
                        // In Draft mode the scroll offset is mapped into this control's
                        // coordinates and both axes are widened to at least the viewport size. In
                        // other modes only the horizontal extent is widened and the vertical clip
                        // is kept. For example, bounds (10,20,100,50) with offset 0 and
                        // ViewportWidth 300 become (0,20,300,50).
                        if (richBox.ViewMode == TextViewMode.Draft)
                        {
                            offsetPoint = richBox.TransformToVisual(this).Transform(new Point(richBox.HorizontalOffset, richBox.VerticalOffset));
                            bounds = new Rect(Math.Min(bounds.X, offsetPoint.X), Math.Min(bounds.Y, offsetPoint.Y), 
                                Math.Max(bounds.Width, richBox.ViewportWidth), Math.Max(bounds.Height, richBox.ViewportHeight));
                        }
                        else
                        {
                            bounds = new Rect(Math.Min(bounds.X, offsetPoint.X), bounds.Y,
                                Math.Max(bounds.Width, richBox.ViewportWidth), bounds.Height);
                        }
                    }
                }

                // Painting triggers another layout pass, so repainting only on a real change stops
                // an unchanged view from invalidating arrange again on every pass.
                if (bounds != _clip)
                {
                    _clip = bounds;
                    Source.SchedulePaint();
                }
            }
            else
            {
                // Off the visual tree there is no clipping. No paint is scheduled here, but the
                // next paint covers the whole content.
                _clip = new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity);
            }

            Source.LayoutUpdated();
        }

        /// <summary>
        /// The topmost ancestor counts as being in the tree if it is the root visual, or if its
        /// parent is an open Popup. Only a true result is cached.
        /// </summary>
        private bool IsInVisualTree()
        {
            if (!_isInVisualTree)
            {
                var root = this.GetParents(true, false).LastOrDefault();
                if (root == null)
                {
                    return false;
                }
                var popup = root.Parent as Popup;
                _isInVisualTree = root == this.C1GetRootVisual() || (popup != null && popup.IsOpen);
            }

            return _isInVisualTree;
        }

        /// <summary>
        /// Walks from the root visual down to the element while keeping one rectangle that starts
        /// at the root's size. At each step it maps the rectangle into the next node's coordinates,
        /// then intersects it with that node's Clip and layout clip. The result is finally limited
        /// to the element's own size.
        /// </summary>
        private static Rect GetAccumulatedClip(FrameworkElement element)
        {
            var root = (FrameworkElement)element.C1GetRootVisual();
            Rect accumClip = new Rect(0, 0, root.ActualWidth, root.ActualHeight);

            // Intersects the two rectangles by taking the larger left and top edges and the
            // smaller right and bottom edges, with width and height never below 0. For example,
            // (0,0,800,600) with (100,50,1000,200) gives (100,50,700,200).
            Action<Rect> updateClip = (clip) =>
            {
                // Intersect clip against current accumulated clip
                double left = Math.Min(accumClip.Right, clip.Right);
                double bottom = Math.Min(accumClip.Bottom, clip.Bottom);
                accumClip.X = Math.Max(accumClip.X, clip.X);
                accumClip.Y = Math.Max(accumClip.Y, clip.Y);
                accumClip.Width = Math.Max(left - accumClip.X, 0);
                accumClip.Height = Math.Max(bottom - accumClip.Y, 0);
            };

            FrameworkElement child = null;
            
            // The ancestors are reversed so the walk starts at the root, and the element itself is
            // added last so that its own clip also applies.
            foreach (var node in element.GetParents(false, false).Reverse().Concat(new FrameworkElement[] { element }))
            {
                if (child != null)
                {
                    // A missing MatrixTransform includes any other kind of transform, and in that
                    // case the rectangle is always mapped.
                    var mt = node.RenderTransform as MatrixTransform;
                    if (mt == null || mt.Matrix != Matrix.Identity)
                    {
                        accumClip = child.TransformToVisual(node).TransformBounds(accumClip);
                    }
                    else
                    {
                        Vector offset = VisualTreeHelper.GetOffset(node);
                        if (offset.X != 0 || offset.Y != 0 || offset.Length != 0 || offset.LengthSquared != 0)
                        {
                            accumClip = child.TransformToVisual(node).TransformBounds(accumClip);
                        }
                    }
                }

                var clipDetail = node.Clip;
                if (clipDetail != null)
                {
                    // A Clip geometry with zero height or width is ignored instead of reducing the
                    // rectangle to nothing.
                    if (clipDetail.Bounds.Height > 0)
                    {
                        if (clipDetail.Bounds.Width > 0)
                        {
                            updateClip(clipDetail.Bounds);
                        }
                    }
                }

                var layoutClip = LayoutInformation.GetLayoutClip(node);
                if (layoutClip != null)
                {
                    updateClip(layoutClip.Bounds);
                }

                child = node;
            }

            // Limits the rectangle to the element's size. For example, a 400x300 element with an
            // accumulated rectangle of (-50,20,500,100) gives (0,20,400,100).
            Rect bound = new Rect();
            bound.X = Math.Max(0, Math.Min(element.ActualWidth, accumClip.X));
            bound.Y = Math.Max(0, Math.Min(element.ActualHeight, accumClip.Y));
            bound.Width = Math.Max(0, Math.Min(element.ActualWidth, accumClip.Width + accumClip.X)) - bound.X;
            bound.Height = Math.Max(0, Math.Min(element.ActualHeight, accumClip.Height + accumClip.Y)) - bound.Y;
            return bound;
        }

        #endregion

        #region ** static constructor
        static C1RichTextPresenter()
        {
            // Registers Source with a change callback that receives the old value, and points the
            // default style key at this type.
            SourceProperty = DependencyPropertyEx.Register<C1RichTextPresenter, C1RichTextPresenterSource>(nameof(Source), null, null, (c, o, n) => c.OnSourceChanged(o), null, false);
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RichTextPresenter), new FrameworkPropertyMetadata(typeof(C1RichTextPresenter)));
        }
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RichTextPresenter"/> class.
        /// </summary>
        public C1RichTextPresenter()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1RichTextPresenter), this);
            InitializeModel();
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="C1RichTextPresenter"/> class.
		/// </summary>
		~C1RichTextPresenter()
        {
            // Passing false from the finalizer leaves managed fields untouched and only sets
            // IsDisposed.
            Dispose(false);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes 
        /// (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, 
        /// this means the method is called just before a UI element displays in an application. For more 
        /// information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            bool flag = IsUIInitialized;
            base.OnApplyTemplate();
            IsUIInitialized = true;
            // The result is null if the template has no "Content" part or if that part is not a
            // Canvas.
            _elementContent = GetTemplateChild("Content") as Canvas;
        }
        #endregion

        #region ** IDisposable()

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or 
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

      
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or 
        /// resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> then managed resources are released; otherwise called from the finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Calling Dispose again has no effect.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                    // Once the canvas is released, ArrangeOverride stops painting.
                    _elementContent = null;
				}
				this.IsDisposed = true;
            }
        }
        #endregion

        #region ** private
      
        /// <summary>
        /// The control cannot take keyboard focus, and it subscribes to LayoutUpdated once, from
        /// the constructor.
        /// </summary>
        private void InitializeModel()
        {
            IsTabStop = false;
            LayoutUpdated += new EventHandler(OnLayoutUpdated);
        }
        #endregion

        #region ** source

        /// <summary>
        /// Gets or sets the source to presenter.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public C1RichTextPresenterSource Source
        {
            get
            {
                return (C1RichTextPresenterSource)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }

        /// <summary>
        /// The old source is detached only if it still points at this control, because another
        /// presenter may have taken it over. A disposed control does not attach the new source, but
        /// either way measure is invalidated so the content is laid out again.
        /// </summary>
        private void OnSourceChanged(C1RichTextPresenterSource old)
        {
            if (old != null && old.Instance == this)
            {
                old.Instance = null;
            }
            if (IsDisposed)
            {
                return;
            }
            if (Source != null)
            {
                Source.Instance = this;
            }
            InvalidateMeasure();
        }
        #endregion

        #region UIInitialize
        private bool IsUIInitialized { get; set; }
        #endregion
    }

    /// <summary>
    /// Represents a drawer that can assist in painting text as <see cref="C1RichTextPresenter"/> (visual element) on window.
    /// Draw based on the <see cref="C1.WPF.RichText.C1RichText"/> that bind to <see cref="C1RichTextBox"/>.
    /// </summary>
    public class C1RichTextPresenterSource
    {
        #region ** fields
        /// <summary>
        /// Starts true so the first Paint draws.
        /// </summary>
        private bool _needsRepaint = true;

        /// <summary>
        /// Elements placed during the current paint pass. It exists only inside Paint and decides
        /// which canvas children are kept.
        /// </summary>
        private Dictionary<UIElement, bool> _paintedElements;
        /// <summary>
        /// Z index counter that is reset each pass, so elements placed later sit on top.
        /// </summary>
        private int _paintOrder;
        /// <summary>
        /// The canvas being painted. It is null outside a paint pass, and while it is null both the
        /// placement Paint and PaintLineNumber do nothing.
        /// </summary>
        private Canvas _currentCanvas;

        /// <summary>
        /// Result of the last measure, also used as the size of an element's clip rectangle.
        /// </summary>
        private Size _desiredSize;
        #endregion

        #region ** ctor
        /// <summary>
        /// NeedsLayout starts true so the first measure asks the view manager for a full layout.
        /// </summary>
        internal C1RichTextPresenterSource(C1RichTextViewManager viewManager, int index)
        {
            Index = index;
            ViewManager = viewManager;
            NeedsLayout = true;
        }
        #endregion

        #region ** Properties
               
        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; private set; }

        /// <summary>
        /// Gets the view manager.
        /// </summary>
        /// <value>
        /// The view manager.
        /// </value>
        public C1RichTextViewManager ViewManager { get; private set; }

        /// <summary>
        /// Gets/sets the Top position.
        /// </summary>
        public double Top { get; internal set; }

        /// <summary>
        /// The presenter control currently showing this source, set by its OnSourceChanged.
        /// </summary>
        internal C1RichTextPresenter Instance { get; set; }

        internal Size AvailableSize { get; set; }

        internal bool NeedsLayout { get; set; }
        #endregion

        #region ** internal method
         
        /// <summary>
        /// Disposes the attached presenter, clears the recorded lines and drops the view manager.
        /// After this, Measure returns an empty size and Paint returns at once.
        /// </summary>
        internal void Dispose()
        {
            if (this.Instance != null)
            {
                this.Instance.Dispose();
                this.Instance = null;
                this.ResetLineNumber();
            }
            this.ViewManager = null;
        }

        /// <summary>
        /// Sizes are floored before comparing, so 500.2 and 500.9 both become 500 and count as no
        /// change. A real change sets NeedsLayout and clears line numbers when they are shown. With
        /// more than one presenter it then returns an empty size and leaves NeedsLayout set.
        /// </summary>
        internal Size Measure(Size availableSize)
        {
            Size oldAlvailableSize = AvailableSize;
            AvailableSize = new Size(Math.Floor(availableSize.Width), Math.Floor(availableSize.Height));
            if (oldAlvailableSize != AvailableSize)
            {
                NeedsLayout = true;
                if (ViewManager != null && ViewManager.LineNumberMode != TextLineNumberMode.None)
                {
                    ResetLineNumber();
                }
                if (ViewManager != null && !ViewManager.SinglePresenter)
                {
                    return new Size();
                }
            }

            // Every measure forces the next paint to draw again.
            _needsRepaint = true;

            if (ViewManager != null)
            {
                // NeedsLayout is cleared only after the view manager has measured with it.
                _desiredSize = ViewManager.PresenterMeasure(this, NeedsLayout);
                NeedsLayout = false;
                return _desiredSize;
            }

            return new Size();
        }

        /// <summary>
        /// InvalidateArrange leads to ArrangeOverride on the presenter, which calls Paint with the
        /// current clip.
        /// </summary>
        internal void SchedulePaint()
        {
            _needsRepaint = true;
            if (this.Instance != null)
            {
                this.Instance.InvalidateArrange();
            }
        }

        internal void Paint(Rect viewport, Canvas canvas)
        {
            if (ViewManager == null)
            {
                return;
            }

            // While layout is pending nothing is painted. Instead every presenter with a control
            // has its measure invalidated, so the next measure, even at the same size, reaches the
            // view manager.
            if (NeedsLayout)
            {
                foreach (C1RichTextPresenterSource pre in this.ViewManager.Presenters)
                {
                    if (pre.Instance != null)
                    {
                        pre.Instance.InvalidateMeasure();
                    }
                }
                return;
            }

            // A viewport of zero height skips drawing, but the repaint flag is still cleared
            // below.
            if (_needsRepaint && viewport.Height > 0)
            {
                _paintedElements = new Dictionary<UIElement, bool>();
                _paintOrder = 0;
                _currentCanvas = canvas;
                // The left margin reserves a gutter for line numbers, which are placed at a
                // negative Left inside it.
                _currentCanvas.Margin = new Thickness(this.ViewManager.LineNumberSpace, 0, 0, 0);
                ViewManager.Paint(this, viewport);
                // The children are copied to a list first so they can be removed while looping.
                // Children not placed during this pass are removed, and the rest are kept and
                // reused.
                foreach (var element in (from UIElement el in _currentCanvas.Children where el is UIElement select el).ToList())
                {
                    if (!_paintedElements.ContainsKey(element))
                    {
                        
                        _currentCanvas.Children.Remove(element);
                    }
                }

                _currentCanvas.InvalidateArrange();
                _paintedElements = null;
                _currentCanvas = null;
            }

            _needsRepaint = false;
        }

        internal void LayoutUpdated()
        {
            if (ViewManager != null)
            {
                ViewManager.PresenterLayoutUpdated();
            }
        }

        /// <summary>
        /// Places one element during a paint pass. The top is converted from document coordinates
        /// into coordinates relative to this source's Top, so with a Top of 1000 a top of 1040
        /// becomes 40. When clip is true, the element's clip rectangle is shifted by -left and
        /// -localTop and sized to the desired size, which limits the element to this presenter's
        /// area in its own coordinates.
        /// </summary>
        internal void Paint(double left, double top, bool clip, FrameworkElement element)
        {
            if (_currentCanvas != null && _paintedElements != null)
            {
                var localTop = top - Top;

                if (clip)
                {
                    var rectGeometry = element.Clip as RectangleGeometry;
                    if (rectGeometry == null)
                    {
                        element.Clip = rectGeometry = new RectangleGeometry();
                    }
                    rectGeometry.Rect = new Rect(-left, -localTop, _desiredSize.Width, _desiredSize.Height);
                }
                element.SetValue(Canvas.ZIndexProperty, _paintOrder++);
                element.SetValue(Canvas.LeftProperty, left);
                element.SetValue(Canvas.TopProperty, localTop);

                DependencyObject prev = element.Parent;
                // An element can belong to only one panel's Children, so it is removed from its
                // previous panel before being added here.
                if (prev != _currentCanvas)
                {
                    var panel = prev as Panel;
                    if (panel != null)
                    {
                        panel.Children.Remove(element);
                    }

                    _currentCanvas.Children.Add(element);
                }

                _paintedElements[element] = true;
            }
        }

        /// <summary>
        /// Lines this source has numbered, in the order they were first seen. A line's index plus
        /// one is its local number, and ResetLineNumber clears the list.
        /// </summary>
        List<C1Line> _lines = new List<C1Line>();
        /// <summary>
        /// In Continuous mode the number is offset by the line counts of earlier presenters. An
        /// earlier presenter that is not painting and has no recorded lines is painted in full on
        /// its own canvas, and its TextBlocks are counted. For example, with earlier counts of 12
        /// and 8, the third new line here gets 23.
        /// </summary>
        internal void PaintLineNumber(C1Line line, C1PaintingContext context, bool isShowing)
        {
            int count = 0;
            if (_currentCanvas != null && _paintedElements != null)
            {
                string str = "";

                if (context.ViewManager.LineNumberMode == TextLineNumberMode.Continuous)
                {
                    foreach (C1RichTextPresenterSource pre in context.ViewManager.Presenters)
                    {
                        if (pre == this)
                        {
                            break;
                        }
                        else
                        {
                            if (pre._currentCanvas == null && pre._lines.Count == 0 && pre.Instance != null)
                            {
                                pre._needsRepaint = true;
                                pre.Paint(new Rect(0, 0, double.MaxValue, double.MaxValue), pre.Instance.Content);
                                
                                count += pre.Instance.Content.Children.Cast<UIElement>().Where(el => el is TextBlock).Count();

                            }
                            else
                            {
                                count += pre._lines.Count;
                            }

                        }
                    }
                }

                // A new line is appended, and a line painted again keeps its index, so numbers
                // stay the same across repaints until a reset.
                if (!_lines.Contains(line))
                {
                    _lines.Add(line);
                    str = (count + (_lines.Count)).ToString();
                }
                else
                {
                    str = (count+ (_lines.IndexOf(line) + 1)).ToString();
                }
                // When isShowing is false the line is still recorded and counted, but no TextBlock
                // is created.
                if (isShowing)
                {
                    TextBlock linenum = new TextBlock { Text = str };
                    linenum.VerticalAlignment = VerticalAlignment.Bottom;
                    // Measuring fills in BaselineOffset, so the top places the number's baseline
                    // on the line's baseline: line.Top - Top + line.Baseline - BaselineOffset.
                    linenum.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    // _paintOrder is not incremented here, so the number shares its Z index with
                    // the next element placed.
                    linenum.SetValue(Canvas.ZIndexProperty, _paintOrder);
                    linenum.SetValue(Canvas.LeftProperty, -context.ViewManager.LineNumberSpace);
                    linenum.SetValue(Canvas.TopProperty, line.Top - Top - linenum.BaselineOffset + line.Baseline);
                    _currentCanvas.Children.Add(linenum);
                    // A new TextBlock is made on each pass. Marking it keeps it through the
                    // cleanup at the end of Paint, while the previous pass's numbers are removed
                    // because they are not marked.
                    _paintedElements[linenum] = true;

                }
            }
        }

        /// <summary>
        /// Called when the size changes while numbering is on, and on Dispose.
        /// </summary>
        internal void ResetLineNumber()
        {
            _lines.Clear();
        }

        /// <summary>
        /// Forces a full layout on the next measure even if the size has not changed.
        /// </summary>
        internal void InvalidateMeasure()
        {
            this.NeedsLayout = true;
            if (this.Instance != null)
            {
                this.Instance.InvalidateMeasure();
            }
        }
        #endregion
    }
}
