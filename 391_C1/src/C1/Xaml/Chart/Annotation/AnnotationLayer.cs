/*
 * Draws a chart's free-standing annotations and shows their tooltips by hooking into the
 * C1FlexChart set as its Chart. Setting Chart detaches the previous chart's PreviewPointerChanged
 * and Rendered handlers and attaches them to the new one. It also creates a fresh
 * AnnotationRenderer and hands the chart to every AnnotationBase already in Annotations, while
 * items added later receive it from the collection handler. On each chart render the renderer
 * draws the layer, then Template annotations are built from their data templates as UI elements on
 * the chart's canvas. Pointer moves hit-test annotations through the same renderer to open, move
 * or close the chart's tooltip.
 */
using DorviRo;
using DorviRo.Annotation;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.Foundation;

namespace C1.Xaml.Chart.Annotation
{
    /// <summary>
    /// Represents a set of non-series visual annotations (i.e. annotations not tied to <see cref="Series"/> object) in a chart.
    /// </summary>
    [ContentProperty(Name = "Annotations")]
    public class AnnotationLayer : DependencyObject, IAnnotationLayer, IChartLayer
    {
        #region ** static / fields

        /// <summary>
        /// Identifies the <see cref="Chart"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartProperty =
            DependencyProperty.Register("Chart", typeof(C1FlexChart), typeof(AnnotationLayer),
            new PropertyMetadata(null, OnChartPropertyChanged));

        /// <summary>
        /// Pointer position at which the tooltip was last shown; null while this layer has no
        /// tooltip open, so HandleTooltip closes it only once when the pointer leaves.
        /// </summary>
        private Point? _toolTipLastPoint;
        /// <summary>
        /// Created when a chart is attached and cleared when it is detached; it renders, hit-tests
        /// and positions the annotations.
        /// </summary>
        private AnnotationRenderer _renderer;
        private ObservableCollection<IAnnotationBase> _annotations;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationLayer"/> class.
        /// </summary>
        public AnnotationLayer()
        {
            _annotations = new ObservableCollection<IAnnotationBase>();
            // Subscribed for the layer's lifetime, so additions, removals and resets all reach
            // HandleCollectionChanged.
            _annotations.CollectionChanged += HandleCollectionChanged;
        }

        /// <summary>
        /// Gets a collection of <see cref="AnnotationBase"/> object defining a set of
        /// visual annotations displayed on a chart.
        /// </summary>
        public ObservableCollection<IAnnotationBase> Annotations
        {
            get
            {
                return _annotations;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1FlexChart"/> which the layer is belongs to.
        /// </summary>
        public C1FlexChart Chart
        {
            get { return (C1FlexChart)GetValue(ChartProperty); }
            set { SetValue(ChartProperty, value); }
        }

        private static void OnChartPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            AnnotationLayer thisObj = obj as AnnotationLayer;
            if (thisObj != null)
            {
                thisObj.OnChartPropertyChanged(e.OldValue as C1FlexChart);
            }
        }

        IChart IChartLayer.Chart
        {
            get
            {
                return this.Chart;
            }
            set
            {
                // Any chart that is not a C1FlexChart becomes null here, which detaches the layer
                // from its current chart.
                this.Chart = value as C1FlexChart;
            }
        }

        /// <summary>
        /// The old chart comes from the change arguments, while the new one is read from Chart,
        /// which already holds it when this runs.
        /// </summary>
        private void OnChartPropertyChanged(C1FlexChart oldChart)
        {
            if (oldChart != null)
            {
                oldChart.PreviewPointerChanged -= HandlePointerChanged;
                oldChart.Rendered -= HandleRendered;
                _renderer = null;
            }
            if (this.Chart != null)
            {
                this.Chart.PreviewPointerChanged += HandlePointerChanged;
                this.Chart.Rendered += HandleRendered;
                _renderer = new AnnotationRenderer(this.Chart);
                if (Annotations != null)
                {
                    foreach (var item in Annotations)
                    {
                        AnnotationBase anno = item as AnnotationBase;
                        if (anno != null)
                        { anno.Chart = this.Chart; }
                    }
                }
            }
        }

        private void HandleTooltip(Point pt, PointerRoutedEventArgs e)
        {
            // Returns null when no annotation is under the pointer.
            IAnnotationBase anno = _renderer.HitTest(new DorviRo._Point(pt.X, pt.Y));
            ToolTip tooltip = Chart.ToolTip;
            string text = anno == null ? string.Empty : anno.TooltipText;
            if (anno != null && !string.IsNullOrEmpty(text))
            {
                // Content and position are refreshed only when the pointer has moved, so repeated
                // events at the same spot leave the tooltip as it is.
                if (_toolTipLastPoint != pt)
                {
                    tooltip.Content = text;
                    Chart.UpdateTooltipPosition(pt);
                    _toolTipLastPoint = pt;
                    if (!tooltip.IsOpen)
                    {
                        tooltip.IsOpen = true;
                    }
                }
                // The event is marked handled whenever an annotation with text is under the
                // pointer, even when nothing was updated.
                if (e != null)
                {
                    e.Handled = true;
                }
            }
            else if (_toolTipLastPoint.HasValue)
            {
                // Reached only after this layer has shown the tooltip, so other uses of the chart
                // tooltip are not closed on every pointer move.
                tooltip.IsOpen = false;
                _toolTipLastPoint = null;
            }
        }

        private void HandlePointerChanged(Object sender, PointerRoutedEventArgs e)
        {
            var pt = e.GetCurrentPoint(this.Chart).Position;

            HandleTooltip(pt, e);
        }

        private void HandleCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // With no chart attached, changes are ignored; items added then get their chart when
            // Chart is later set.
            if (this.Chart != null)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (var item in e.NewItems)
                    {
                        var anno = item as AnnotationBase;
                        if (anno != null)
                        { anno.Chart = this.Chart; }
                    }
                }
                // Any change, including a removal or reset, forces a redraw.
                this.Chart.Invalidate();
            }
        }

        private void HandleRendered(Object sender, RenderEventArgs e)
        {
            var engine = e.Engine;
            if (_renderer != null)
            {
                _renderer.Render(this, engine);
            }

            // Template elements from the previous render are removed from the canvas before new
            // ones are added, so they do not pile up; during a Direct2D export the on-screen
            // elements are left in place.
            if ((engine as Direct2DRenderEngine)?.IsExport != true)
            {
                foreach (var item in list)
                {
                    Chart.RenderCanvas.Children.Remove(item);
                }
                list.Clear();
            }
            // Each Template annotation is built after the renderer has drawn the layer.
            foreach (IAnnotationBase item in this.Annotations.Where((IAnnotationBase anno) => { return anno is Template; }))
            {
                RenderTemplateAnno(item as Template, engine);
            }
        }

        /// <summary>
        /// UI elements placed on the chart canvas by the last canvas render, kept so the next
        /// render can remove them.
        /// </summary>
        private List<UIElement> list = new List<UIElement>();

        /// <summary>
        /// Annotations without a template, or whose template content is not a UIElement, are
        /// skipped.
        /// </summary>
        private void RenderTemplateAnno(Template anno, DorviRo.IRenderEngine engine)
        {
            if (anno.AnnoTemplate != null)
            {
                var loc = this._renderer.CalculatePosition(anno);
                var sz = ((IAnnotationBase)anno).GetSize();
                // The offset position is treated as the element's centre: for a centre at (100,
                // 50) and a 40 by 20 size, the element's top-left is (80, 40).
                var pos = _renderer.GetOffsetPosition(anno.Position, sz, loc);
                var obj = anno.AnnoTemplate.LoadContent() as UIElement;
                if (obj != null)
                {
                    var x = pos.X - sz.Width / 2;
                    var y = pos.Y - sz.Height / 2;

                    // Only a canvas engine hosts the element; with other engines nothing is drawn,
                    // but the rectangle is still saved.
                    if (engine is CanvasRenderEngine en)
                    {
                        en.DrawUIElement(obj, x, y);
                        list.Add(obj);
                    }

                    // Stores the drawn rectangle with the renderer under this annotation.
                    _renderer.SaveBufferSize(anno, new DorviRo._Rect(x, y, sz.Width, sz.Height));
                }
            }
        }
    }
}
