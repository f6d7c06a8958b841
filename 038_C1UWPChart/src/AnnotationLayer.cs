/*
 * Holds the annotations drawn on a FlexChart and shows their tooltips. Adding annotations to the
 * observable collection hands each AnnotationBase the current chart and invalidates the chart.
 * HandleRendered then draws them through the renderer and places Template annotations as live UI
 * elements. Pointer handlers pass chart-relative positions to HandleTooltip, which hit-tests
 * through the renderer and shows the layer's own ToolTip on the chart. HandleTooltip and
 * RenderTemplateAnno use _renderer without a null check, so it must be assigned before they run.
 */
namespace C1.UWP.Chart
{
	using System;
	using System.Linq;
	using System.Collections.ObjectModel;
	using Windows.Foundation;
	using Windows.UI.Xaml;
	using Windows.UI.Xaml.Controls;
	using Windows.UI.Xaml.Markup;
	using C1.UWP.Chart.Annotation;
	using System.Collections.Specialized;
	using C1.UWP.Core;

	/// <summary>
	/// Contains a set of <see cref="IAnnotationBase"/> objects.
	/// </summary>
	[ContentProperty(Name = "Annotations")]
	public partial class AnnotationLayer : DependencyObject, IAnnotationLayer, IChartLayer
	{
		// annotations rendered
		private ObservableCollection<IAnnotationBase> _annotations;
		/// <summary>
		/// One ToolTip instance is reused for every annotation; only its content and popup offsets
		/// change between hits.
		/// </summary>
		private ToolTip _toolTip;
		/// <summary>
		/// Cleared to the origin whenever the pointer is over no annotation that has tooltip text.
		/// </summary>
		private Point _toolTipLastPoint;
		private AnnotationRenderer _renderer;

		/// <summary>
		/// Initializes a new instance of the <see cref="AnnotationLayer"/> class.
		/// </summary>
		public AnnotationLayer()
		{
			// init annotations
			_annotations = new ObservableCollection<IAnnotationBase>();
			// Subscribed here so annotations added later, including XAML content, receive the
			// chart.
			_annotations.CollectionChanged += HandleCollectionChanged;

			// init tooltip
			_toolTip = new ToolTip();
		}

		#region Public Properties
		/// <summary>
		/// Gets the collection of custom annotation elements.
		/// </summary>
		public ObservableCollection<IAnnotationBase> Annotations
		{
			get
			{
				return _annotations;
			}
		}

		/// <summary>
		/// Gets or sets the chart associated with the <see cref="AnnotationLayer"/>.
		/// </summary>
		public FlexChart Chart
		{
			get { return (FlexChart)GetValue(ChartProperty); }
			set { SetValue(ChartProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Chart"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ChartProperty =
			DependencyProperty.Register("Chart", typeof(FlexChart), typeof(AnnotationLayer), new PropertyMetadata(null, OnChartPropertyChanged));

		/// <summary>
		/// Forwards the previous chart to the instance overload; any other sender type is ignored.
		/// </summary>
		private static void OnChartPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var layer = obj as AnnotationLayer;
			if (layer != null)
			{
				layer.OnChartPropertyChanged(e.OldValue as FlexChart);
			}
		}

		#endregion Public Properties

		#region IChartLayer
		IChart IChartLayer.Chart
		{
			get { return this.Chart; }
			// Any IChart that is not a FlexChart sets Chart to null.
			set { this.Chart = value as FlexChart; }
		}
		#endregion IChartLayer

		#region Private methods
		private void HandleTooltip(Point pt, RoutedEventArgs e = null)
		{
			// A null hit, or a hit whose tooltip text is null or empty, takes the else branch and
			// closes the tooltip.
			var toolTip = _renderer.HitTest(new C1.UWP.Core._Point(pt.X, pt.Y));
			if (toolTip != null && !string.IsNullOrEmpty(toolTip.TooltipText))
			{
				if (_toolTipLastPoint != pt)
				{
					// always close the chart's tooltip
					this.Chart.ToolTip.IsOpen = false;

					_toolTip.Content = toolTip.TooltipText;
					// The tooltip is attached to the chart only when it is not already attached,
					// so repeated moves do not reassign it.
					if (ToolTipService.GetToolTip(this.Chart) != _toolTip)
					{
						ToolTipService.SetToolTip(this.Chart, _toolTip);
					}

					// Position the toolTip based on the mouse position (relative to the chart)
					var popup = _toolTip.Parent as Windows.UI.Xaml.Controls.Primitives.Popup;
					if (popup != null)
					{
						// Example: popup origin at chart (10,20), pointer (100,80), tooltip height
						// 30 gives vertical offset 80-20-30=30 and horizontal offset 90, so the
						// tooltip sits just above the pointer.
						var chartPos = popup.TransformToVisual(this.Chart).TransformPoint(new Windows.Foundation.Point(0, 0));
						_toolTip.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
						popup.VerticalOffset = pt.Y - chartPos.Y - _toolTip.ActualHeight;
						popup.HorizontalOffset = pt.X - chartPos.X;
					}

					// open the annotation tooltip if it is not opened.
					if (!_toolTip.IsOpen)
					{
						_toolTip.IsOpen = true;
					}
				}
			}
			else
			{
				// close it.
				_toolTip.IsOpen = false;
				_toolTipLastPoint = new Point();
			}
		}

		private void HandlePointerMove(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			var pt = e.GetCurrentPoint(this.Chart).Position;
			HandleTooltip(pt);
		}

		private void HandlePointerExited(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			var pt = e.GetCurrentPoint(this.Chart).Position;
			HandleTooltip(pt);
		}

		private void HandlePointerEntered(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			var pt = e.GetCurrentPoint(this.Chart).Position;
			HandleTooltip(pt);
		}

		private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (this.Chart != null)
			{
				// Only additions set the chart; removals and resets just invalidate. While Chart
				// is null, added annotations never get a chart from this handler.
				if (e.Action == NotifyCollectionChangedAction.Add)
				{
					foreach (var it in e.NewItems)
					{
						var anno = it as AnnotationBase;
						if (anno != null)
						{
							anno.Chart = this.Chart;
						}
					}
				}
				this.Chart.Invalidate();
			}
		}

		private void HandleRendered(object sender, RenderEventArgs e)
		{
			C1.UWP.Core.IRenderEngine engine = e.Engine;
			if (_renderer != null)
			{
				_renderer.Render(this, engine);
			}

			// Render template annoation
			var canvasEngine = engine as CanvasRenderEngine;
			if (canvasEngine != null)
			{
				// Template annotations are drawn after the renderer pass, and only on a
				// CanvasRenderEngine.
				foreach (var anno in Annotations.Where(anno => anno is Template))
				{
					RenderTemplateAnno(anno as Template, canvasEngine);
				}
			}
		}

		private void RenderTemplateAnno(Template anno, CanvasRenderEngine engine)
		{
			if (anno.AnnoTemplate != null)
			{
				var pos = _renderer.CalculatePosition(anno);
				var size = anno.GetSize();
				var offsetPos = _renderer.GetOffsetPosition(anno.Position, size, pos);

				var ctrl = anno.AnnoTemplate.LoadContent() as UIElement;

				if (ctrl != null)
				{
					// The element is centred on the offset position; offset (200,100) with size
					// 80x40 gives left 160, top 80.
					double left = offsetPos.X - size.Width / 2;
					double top = offsetPos.Y - size.Height / 2;

					engine.DrawUIElement(ctrl, left, top);
					// Stores the rectangle the element occupies with the renderer.
					_renderer.SaveBufferSize(anno, new C1.UWP.Core._Rect(left, top, size.Width, size.Height));
				}
			}
		}

		#endregion Private methods
	}
}
