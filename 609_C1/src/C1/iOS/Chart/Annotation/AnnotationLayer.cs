using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using C1.iOS.Core;
using CoreGraphics;
using UIKit;

namespace C1.iOS.Chart.Annotation
{
    /// <summary>
    /// <para>Represents the layer of annotations that render on <see cref="FlexChart"/>.</para>
    /// <para>
    /// The <see cref="AnnotationLayer"/> class is used to place arbitrary text, shapes, images, and so on for a rich visual representation of data.
    /// </para>
    /// <code language="c#">
    /// var layer = new AnnotationLayer();
    /// layer.Chart = flexChart;
    /// layer.Annotations.Add(new Line() { Start = new Point(0, 0), End = new Point(1, 1), Attachment = AnnotationAttachment.Absolute, Content = "Line" });
    /// </code>
    /// </summary>
    public class AnnotationLayer : UIView, IDependencyObject, IAnnotationLayer, IChartLayer
    {
        /// <summary>
        /// Not used by any code in this class.
        /// </summary>
        ChartTooltip _toolTip;
        CGPoint _toolTipLastPoint;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationLayer"/> class.
        /// </summary>
        public AnnotationLayer()
        {
            _annotations = new ObservableCollection<IAnnotationBase>();
            _annotations.CollectionChanged += HandleCollectionChanged;
            _toolTip = new ChartTooltip();
        }
        #endregion

        #region Dependency Property
        /// <summary>
        /// Identifies the <see cref="Chart"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartProperty =
            DependencyPropertyEx.Register<AnnotationLayer, FlexChart>(p => p.Chart, null, null, (s, o, n) => s.OnChartPropertyChanged(o));


        /// <summary>
        /// Gets or sets the <see cref="FlexChart"/> contains this layer.
        /// </summary>
        public FlexChart Chart
        {
            get { return (FlexChart)GetValue(ChartProperty); }
            set { SetValue(ChartProperty, value); }
        }

        IChart IChartLayer.Chart
        {
            get { return Chart; }
            set { Chart = value as FlexChart; }
        }

        /// <summary>
        /// The handler moves from the old chart to the new one, and the renderer is rebuilt because
        /// it keeps the chart it was made with.
        /// </summary>
        private void OnChartPropertyChanged(FlexChart oldChart)
        {
            if (oldChart != null)
            {
                oldChart.Rendered -= HandleRendered;
                _renderer = null;
            }
            if (Chart != null)
            {
                Chart.Rendered += HandleRendered;
                _renderer = new AnnotationRenderer(Chart);

                if (Annotations != null)
                {
                    foreach (var item in Annotations)
                    {
                        // Annotations that were added before a chart was set are bound to it here.
                        if (item is AnnotationBase)
                        {
                            var anno = item as AnnotationBase;
                            anno.Chart = Chart;
                        }
                    }
                }
            }
        }

        private void HandleRendered(object sender, RenderEventArgs e)
        {
            var engine = e.Engine;
            // Draws after the chart has finished, so the annotations appear on top of the series.
            _renderer?.Render(this, engine);

            if(engine is RenderEngine renderEngine)
            {
                foreach (var anno in Annotations.Where(x => x is Template))
                {
                    RenderTemplateAnno(anno as Template, renderEngine);
                }
            }
        }

        /// <summary>
        /// Computes the position of a template annotation, but nothing is drawn with it.
        /// </summary>
        private void RenderTemplateAnno(Template anno, RenderEngine engine)
        {
            if (anno.AnnoTemplate != null)
            {
                _Point pt = _renderer.CalculatePosition(anno);
                _Size size = ((IAnnotationBase)anno).GetSize();
                var offsetPosition = _renderer.GetOffsetPosition(anno.Position, size, pt);
            }
        }

		#endregion

		#region Events Handler
		private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Chart != null)
            {
                // Only added or replacing items get the chart; items that are removed or replaced keep their
                // old reference. Any change triggers a redraw.
                if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
                {
                    foreach (var item in e.NewItems)
                    {
                        if (item is AnnotationBase)
                        {
                            var anno = item as AnnotationBase;
                            anno.Chart = Chart;
                        }
                    }
                }

                Chart.Invalidate();
            }
            
        }
		#endregion

		#region Field
        AnnotationRenderer _renderer;
        ObservableCollection<IAnnotationBase> _annotations;
        #endregion

        #region Public

        /// <summary>
        /// Gets a <see cref="ObservableCollection{Object}"/> of <see cref="IAnnotationBase"/> that contains the specific annotations render on <see cref="FlexChart"/>.
        /// </summary>
        public ObservableCollection<IAnnotationBase> Annotations
        {
            get { return _annotations; }
        }

        /// <summary>
        /// Sets the value of a <see cref="DependencyProperty"/>.
        /// </summary>
        /// <param name="dp">The property to set.</param>
        /// <param name="value">The property value.</param>
        protected void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        /// <summary>
        /// Gets the value of a <see cref="DependencyProperty"/>.
        /// </summary>
        /// <param name="dp">The property to get the value for.</param>
        /// <returns>The property current value.</returns>
        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        #endregion
    }
}
