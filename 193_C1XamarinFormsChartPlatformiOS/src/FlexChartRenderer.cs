/*
 * Connects a Xamarin.Forms FlexChart to the native iOS FlexChart. CreateNativeElement builds the
 * native chart and a FlexChartBaseRenderer, and it must run before InitializeNativeElement.
 * Initialization copies the series, axes, data label and layers into native objects and binds
 * chart-level properties, so later Forms-side changes reach the native chart. Events flow both
 * ways: Forms property and collection changes are pushed into the native object at the same index,
 * and native selection, visibility and axis scale or scroll changes are written back to the Forms
 * model. Custom axis labels, symbol content and templated data labels are Forms views that are
 * laid out, converted to native views and stored in string-keyed caches shared with the base
 * renderer, so each view is created once and only repositioned on later redraws.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.iOS;
using C1.iOS.Core;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using XLabel = Xamarin.Forms.Label;
using XFC = C1.Xamarin.Forms.Chart;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Chart.FlexChart), typeof(C1.Xamarin.Forms.Chart.Platform.iOS.FlexChartRenderer))]
namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
	public class FlexChartRenderer : C1ViewRenderer<FlexChart, C1.iOS.Chart.FlexChart>
	{
		/// <summary>
		/// Helper that handles shared chart state and native-view placement; it owns the two label
		/// caches that this renderer aliases.
		/// </summary>
		private FlexChartBaseRenderer baseRenderer;
		/// <summary>
		/// Native views this renderer has added onto the chart for custom axis labels and symbol
		/// content; OnFlexChartTypeChanged removes them from the chart.
		/// </summary>
		System.Collections.Generic.List<UIKit.UIView> NAxisLabels = new System.Collections.Generic.List<UIKit.UIView>();
		/// <summary>
		/// Checked in OnFlexChartTypeChanged to decide whether the Forms children and the Forms
		/// view cache are cleared.
		/// </summary>
		System.Collections.Generic.List<View> XFAxisLabels = new System.Collections.Generic.List<View>();
		internal LineMarkerManager lineMarkerManager;
        /// <summary>
        /// Forms views keyed by label strings such as "1datalabel4"; this is the same dictionary
        /// object the base renderer holds.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, View> _XFlabelViewCache;
		/// <summary>
		/// Native views keyed by label strings such as "0:3" or "1symbol4"; the native cache of the
		/// base renderer, shared by reference.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, UIKit.UIView> _labelViewCache;
		/// <summary>
		/// Holds the most recently computed cache key; AddViewToNaitive stores its view under this
		/// value, so callers set it before calling.
		/// </summary>
		private string labelKey;
		private ChartType chartType;

		public static void Init()
		{
			C1.Xamarin.Forms.Core.Platform.iOS.C1CoreRenderer.Init();
		}

		protected override C1.iOS.Chart.FlexChart CreateNativeElement()
		{
			// The cache fields below copy references, so entries added here and in the base
			// renderer land in the same dictionaries.
			baseRenderer = new FlexChartBaseRenderer();
			_XFlabelViewCache = baseRenderer._XFlabelViewCache;
			_labelViewCache = baseRenderer._labelViewCache;
			return new C1.iOS.Chart.FlexChart();
		}

		protected override void InitializeNativeElement()
		{
			// The base renderer sets up shared chart state first; the series, axis, data label and
			// layer copies and the property bindings follow.
			baseRenderer.InitializeBaseElement(NElement, XElement);
			InitFlexChartSeries(NElement, XElement);
			InitFlexChartAxis(NElement, XElement);
			InitFlexChartDataLabel(NElement, XElement);
			InitFlexChartLayers(NElement, XElement);
			// Series and chart types are carried as nullable ChartType, so the converter casts to
			// ChartType? before mapping to the native enum.
			NElement.SetBinding(C1.iOS.Chart.FlexChart.ChartTypeProperty, XElement, x => x.ChartType,
					new C1.iOS.Core.DelegateConverter(value => XFlexChart.ToNative((ChartType?)value)));
			NElement.SetBinding(C1.iOS.Chart.FlexChart.StackingProperty, XElement,
					x => x.Stacking, new C1.iOS.Core.DelegateConverter(value => XFlexChart.ToNative((ChartStackingType)value)));
			NElement.SetBinding(C1.iOS.Chart.FlexChart.RotatedProperty, XElement,
					x => x.Rotated);
			NElement.SetBinding(C1.iOS.Chart.FlexChart.BindingXProperty, XElement,
					x => x.BindingX);
			NElement.SetBinding(C1.iOS.Chart.FlexChart.PlotMarginProperty, XElement, x => x.PlotMargin,
								new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XThickness.ToNative((Thickness)value)));
			NElement.SetBinding(C1.iOS.Chart.FlexChart.OptionsProperty, XElement, x => x.Options,
					new C1.iOS.Core.DelegateConverter(
						value => XChartOptions.ToNative((ChartOptions)value, NElement)));
			NElement.SetBinding(C1.iOS.Chart.FlexChart.SelectedSeriesProperty, XElement, x => x.SelectedSeries,
					new C1.iOS.Core.DelegateConverter(
						value => XSeries.ToNative((ChartSeries)value, NElement)));
			// Native visibility and selection changes are written back to the Forms series; Forms
			// collection changes are pushed to the native series list.
			NElement.SeriesVisibilityChanged += OnFlexChartSeriesVisibilityChanged;
			XElement.Series.CollectionChanged += OnFlexChartSeriesChanged;
			// Hit tests from the Forms side convert the point to native, run the native hit test
			// and wrap the result for the Forms chart.
			XElement.HitTestAction = point => XHitTestInfo.FromNative(NElement.HitTest(XFlexChart.ToNative(point)), XElement);
			NElement.SelectionChanged += OnSelectionChanged;
			XElement.ChartTypeChanged += OnFlexChartTypeChanged;
			// Templated data labels are only set up when a ContentTemplate exists; otherwise the
			// native chart draws its own labels.
			if (XElement.DataLabel != null && XElement.DataLabel.ContentTemplate != null)
			{
				NElement.DataLabelsLoading += OnChartDataLabelsLoading;
				CreateChartXFCustomDataLabels();
			}
		}

		protected override void FinalizeNativeElement()
		{
			baseRenderer.FinalizeBaseElement(NElement, XElement);
			// Each RemoveBinding mirrors a SetBinding from InitializeNativeElement, with the same
			// property, selector and converter.
			NElement.RemoveBinding(C1.iOS.Chart.FlexChart.ChartTypeProperty, XElement, x => x.ChartType,
					new C1.iOS.Core.DelegateConverter(value => XFlexChart.ToNative((ChartType?)value)));
			NElement.RemoveBinding(C1.iOS.Chart.FlexChart.StackingProperty, XElement,
					x => x.Stacking, new C1.iOS.Core.DelegateConverter(value => XFlexChart.ToNative((ChartStackingType)value)));
			NElement.RemoveBinding(C1.iOS.Chart.FlexChart.RotatedProperty, XElement,
					x => x.Rotated);
			NElement.RemoveBinding(C1.iOS.Chart.FlexChart.BindingXProperty, XElement,
					x => x.BindingX);
			NElement.RemoveBinding(C1.iOS.Chart.FlexChart.OptionsProperty, XElement, x => x.Options,
					new C1.iOS.Core.DelegateConverter(
						value => XChartOptions.ToNative((ChartOptions)value, NElement)));
			NElement.RemoveBinding(C1.iOS.Chart.FlexChart.SelectedSeriesProperty, XElement, x => x.SelectedSeries,
					new C1.iOS.Core.DelegateConverter(
						value => XSeries.ToNative((ChartSeries)value, NElement)));
			NElement.RemoveBinding(C1.iOS.Chart.FlexChart.PlotMarginProperty, XElement, x => x.PlotMargin,
					new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XThickness.ToNative((Thickness)value)));
			// Undoes the event subscriptions made during initialization, including the per-axis
			// and data-label handlers.
			NElement.SeriesVisibilityChanged -= OnFlexChartSeriesVisibilityChanged;
			XElement.Series.CollectionChanged -= OnFlexChartSeriesChanged;
			XElement.AxisX.PropertyChanged -= OnAxisPropertyChanged;
			XElement.AxisY.PropertyChanged -= OnAxisPropertyChanged;
			NElement.AxisX.NAxisPropertyChanging -= OnNativeAxisPropertyChanging;
			NElement.AxisY.NAxisPropertyChanging -= OnNativeAxisPropertyChanging;
			XElement.DataLabel.PropertyChanged -= OnDataLabelPropertyChanged;
			XElement.DataLabel.Style.PropertyChanged -= DataLabel_Style_PropertyChanged;
			XElement.DataLabel.BorderStyle.PropertyChanged -= DataLabel_BorderStyle_PropertyChanged;
			NElement.SelectionChanged -= OnSelectionChanged;
			// Detaches the property handler that SubscribeSeries attached to each Forms series.
			foreach (XFC.ChartSeries s in XElement.Series)
			{
				s.PropertyChanged -= OnSeriesPropertyChanged;
			}
		}

		private void CreateChartXFCustomDataLabels()
		{
			// Pre-creates a Forms view for each point of each native series, using the series
			// position as the series index in the cache keys.
			for(int i =0; i < NElement.Series.Count; i += 1)
			{
				// A series' own ItemsSource takes priority; when it is not an IEnumerable, the
				// chart-level ItemsSource is used instead.
				var items = (NElement.Series[i].ItemsSource as System.Collections.IEnumerable) ?? (NElement.ItemsSource as System.Collections.IEnumerable);
				baseRenderer.CreateXFCustomDataLabels(XElement, XElement.DataLabel.ContentTemplate, items, i);
			}
		}

		private void OnChartDataLabelsLoading(object sender, C1.iOS.Chart.DataLabelLoadingEventArgs e)
		{
			// Series 1, point 4 gives "1datalabel4", which is distinct from the axis form "0:3"
			// and the symbol form "1symbol4".
			labelKey = e.DataPoint.SeriesIndex + "datalabel" + e.DataPoint.PointIndex;
			View xView = null;
			// Only points whose views were pre-created are handled here; other points are left to
			// the native label drawing.
			if(_XFlabelViewCache.ContainsKey(labelKey))
			{
				xView = _XFlabelViewCache[labelKey];
				// The anonymous object exposes Value, Name, SeriesName, PointIndex and BubbleSize,
				// so bindings in the template resolve against the current point.
				xView.BindingContext = new
				{
					Value = e.DataPoint.ValueY,
					Name = e.DataPoint.ValueX,
					SeriesName = e.DataPoint.SeriesName,
					PointIndex = e.DataPoint.PointIndex,
					BubbleSize = e.DataPoint.BubbleSize,
				};
				baseRenderer.OnDataLabelsLoading(XElement, NElement, e, xView, labelKey);
            }
        }

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			// Maps the native selected series back to its Forms counterpart; the result can be
			// null.
			XFC.ChartSeries xf_s = XSeries.FromNative((C1.iOS.Chart.ChartSeries)NElement.SelectedSeries, XElement);
			// Writes back only when either side is null or the series names differ, so a selection
			// that already matches by name leaves the Forms property untouched.
			if (XElement.SelectedSeries == null || xf_s == null ||
				!string.Equals(XElement.SelectedSeries.SeriesName, xf_s.SeriesName))
			{
				XElement.SelectedSeries = xf_s;
			}
		}

		private void InitFlexChartSeries(C1.iOS.Chart.FlexChart NChart, FlexChart XChart)
		{
			if (NChart == null || XChart == null)
			{
				return;
			}

			// Rebuilding from empty keeps the native list index-aligned with XChart.Series, which
			// the property, symbol and visibility handlers rely on.
			NChart.Series.Clear();
			foreach (ChartSeries s in XChart.Series)
			{
				// The owning chart is set on the series before it is converted to native.
				s.Chart = XChart;
				C1.iOS.Chart.ChartSeries xf_s = XSeries.ToNative(s, NChart);
				NChart.Series.Add(xf_s);
				SubscribeSeries(s, xf_s);
            }
		}

		/// <summary>
		/// Subscribes to a series' property changes and its native series' symbol rendering
		/// events; used by InitFlexChartSeries and when series are added.
		/// </summary>
		private void SubscribeSeries(ChartSeries s, C1.iOS.Chart.ChartSeries ns)
		{
			s.PropertyChanged += OnSeriesPropertyChanged;

			// SymbolRendering is hooked only for series with custom symbol rendering, so other
			// series draw their native symbols without a round trip.
			if (((IChartSeries)s).HasCustomSymbolRendering)
			{
				ns.SymbolRendering += OnSymbolRendering;
			}

			// 191's series does not tell whether SymbolRendered has handlers: the native event is
			// always followed, and IChartSeries.OnSymbolRendered does nothing without them.
			ns.SymbolRendered += OnSymbolRendered;
		}

		private void OnSeriesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			ChartSeries xf_s = sender as ChartSeries;
			// The Forms index is used directly on the native list, which depends on both lists
			// keeping the same order.
			int index = XElement.Series.IndexOf(xf_s);
			C1.iOS.Chart.ChartSeries n_s = NElement.Series[index];
			XSeries.SeriesPropertyChanged(n_s, xf_s, e.PropertyName, NElement);
		}

		private void InitFlexChartLayers(C1.iOS.Chart.FlexChart NChart, FlexChart XChart)
		{
			if (NChart == null || XChart == null)
			{
				return;
			}

			NChart.Layers.Clear();
			foreach (IChartLayer s in XChart.Layers)
			{
				// The renderer itself is passed in along with the native chart when each layer is
				// converted.
				var n_layer = XChartLayer.ToNative(s, this, NChart);
				NChart.Layers.Add(n_layer);
			}
		}

		private void OnLayerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			IChartLayer xf_s = sender as IChartLayer;
			int index = XElement.Layers.IndexOf(xf_s);
			C1.iOS.Chart.IChartLayer n_s = NElement.Layers[index];
		}
		private void InitFlexChartAxis(C1.iOS.Chart.FlexChart NChart, FlexChart XChart)
		{
			if (NChart == null || XChart == null)
			{
				return;
			}

			// The native axes are replaced by converted ones before any subscription, so the
			// handlers attach to the objects the chart actually uses.
			NChart.AxisX = XAxis.ToNative(XChart.AxisX, NChart);
			NChart.AxisY = XAxis.ToNative(XChart.AxisY, NChart);
			NChart.AxisX.NAxisPropertyChanging += OnNativeAxisPropertyChanging;
			NChart.AxisY.NAxisPropertyChanging += OnNativeAxisPropertyChanging;
			XChart.AxisX.PropertyChanged += OnAxisPropertyChanged;
			XChart.AxisY.PropertyChanged += OnAxisPropertyChanged;
			// LabelLoading is hooked on every axis the native chart reports, so OnAxisLabelLoading
			// can offer each label to the Forms handlers.
			var allAxis = ((C1.iOS.Chart.IChart)NChart).GetAxes();
			for (int i = 0; i < allAxis.Count; i++)
			{
				((C1.iOS.Chart.ChartAxis)allAxis[i]).LabelLoading += OnAxisLabelLoading;
			}
			// Forms ScrollTo requests are forwarded to the matching native axis; the data and
			// date-time variants make the same native call.
			XChart.AxisX.ScrollToDataAction = (position, scrollPosition) =>
			{
				NChart.AxisX.ScrollTo(position, XFlexChart.ToNative(scrollPosition));
			};
			XChart.AxisY.ScrollToDataAction = (position, scrollPosition) =>
			{
				NChart.AxisY.ScrollTo(position, XFlexChart.ToNative(scrollPosition));
			};
			XChart.AxisX.ScrollToDateTimeAction = (position, scrollPosition) =>
			{
				NChart.AxisX.ScrollTo(position, XFlexChart.ToNative(scrollPosition));
			};
			XChart.AxisY.ScrollToDateTimeAction = (position, scrollPosition) =>
			{
				NChart.AxisY.ScrollTo(position, XFlexChart.ToNative(scrollPosition));
			};
		}

		/// <summary>
		/// Copies the native scale, scroll position and displayed range back onto the Forms axis of
		/// the same type, so the Forms model follows native zoom and pan.
		/// </summary>
		private void OnNativeAxisPropertyChanging(object sender, EventArgs e)
		{
			C1.iOS.Chart.ChartAxis ax = (C1.iOS.Chart.ChartAxis)sender;
			if (ax != null && XElement != null)
			{
				if (ax.AxisType == C1.iOS.Chart.AxisType.X)
				{
					XElement.AxisX.Scale = ax.Scale;
					XElement.AxisX.ScrollPosition = ax.ScrollPosition;
					XElement.AxisX.DisplayedRange = ax.DisplayedRange;
				}
				if (ax.AxisType == C1.iOS.Chart.AxisType.Y)
				{
					XElement.AxisY.Scale = ax.Scale;
					XElement.AxisY.ScrollPosition = ax.ScrollPosition;
					XElement.AxisY.DisplayedRange = ax.DisplayedRange;
				}
			}
		}

		private void OnAxisLabelLoading(object sender, C1.iOS.Chart.RenderLabelLoadingEventArgs e)
		{
			((C1.iOS.Chart.ChartAxis)sender).IsNative = false;
			// The native label slot is converted to a Forms Rectangle for the event arguments.
			var rect = new Rectangle((double)e.Rect.Left, (double)e.Rect.Top, (double)e.Rect.Width, (double)e.Rect.Height);
			View xLabel = new global::Xamarin.Forms.Grid();
			// The native axis position is used to pick the Forms axis, so both GetAxes lists are
			// expected to share the same order.
			var index = ((C1.iOS.Chart.IChart)NElement).GetAxes().IndexOf((C1.iOS.Chart.ChartAxis)sender);
			var xAxis = ((IChart)XElement).GetAxes().ElementAt(index) as ChartAxis;
			XFC.AxisLabelLoadingEventArgs xPlotArgs = new XFC.AxisLabelLoadingEventArgs(
				null, e.Value, e.LabelString, rect, xAxis, e.Index);
			// A placeholder Grid is offered as the label; if no handler runs, or the handler
			// leaves the placeholder in place, the native label is kept.
			xPlotArgs.Label = xLabel;
			if (!xAxis.OnAxisLabelLoading(xPlotArgs) || xPlotArgs.Label == xLabel)
			{
				return;
			}

            // Got this far, the label loading event exists and returns a custom view.
            ((C1.iOS.Chart.ChartAxis)sender).IsXFCustom = true; // Dont render the native labels, use custom handler.

            var xfView = xPlotArgs.Label;
			CoreGraphics.CGSize stringSize = new CoreGraphics.CGSize();
			var xfLabel = xfView as XLabel;
			if (xfLabel != null)
			{
				// Only a Forms Label is measured; for other views the size stays zero and the
				// native slot size is used below.
				stringSize = e.Engine.MeasureString(xfLabel.Text);
			}
			var w = (double)(stringSize.Width > 0 ? stringSize.Width : e.Rect.Width);
			var h = (double)(stringSize.Height > 0 ? stringSize.Height : e.Rect.Height);
			var x = (double)e.Rect.Left;
			var y = (double)e.Rect.Top;
			var padding = 7d;
			// Wider text is shifted left by the overflow plus padding: slot left 100, slot width
			// 40, text width 60 gives x = 100 - 20 - 7 = 73.
			if (stringSize.Width > e.Rect.Width)
			{
				x -= (double)(stringSize.Width - e.Rect.Width) + padding;
			}
			// When the shift pushes x below zero, the padding is added back: left 5 with the same
			// sizes gives -22, then -15.
			if (x < 0)
			{
				x += padding;
			}
			// The key joins the native axis index and the label index, e.g. axis 0, label 3 gives
			// "0:3". Symbols use a separate "symbol" form, so both kinds stay apart in one cache.
			labelKey = index + ":" + e.Index;
			// A key found in neither cache means this label is appearing for the first time, so a
			// native view is created; otherwise the cached view is reused.
			if (!_labelViewCache.ContainsKey(labelKey) && !_XFlabelViewCache.ContainsKey(labelKey))
			{
				if (xfView != xLabel)
				{
                    //first time the labels are loaded.
					AddViewToNaitive(xfView, x, y, w, h, (C1.iOS.Core.RenderEngine)e.Engine);
				}
			}
			else
			{
				// A key found only in the native cache means the view already exists, and it is
				// moved to the new slot.
				if (!_XFlabelViewCache.ContainsKey(labelKey) && _labelViewCache.ContainsKey(labelKey))
				{  //Axis label orientation changed. 
					var nView = _labelViewCache[labelKey];
					baseRenderer.SetNativeView(nView, (C1.iOS.Core.RenderEngine)e.Engine, x, y, w, h);
				}
			}
		}

		private void AddViewToNaitive(View xView, double left, double top, double width, double height, C1.iOS.Core.RenderEngine engine)
		{
			// The Forms view is laid out at the target rectangle before conversion, so the native
			// view gets its size.
			xView.Layout(new Rectangle(left, top, width, height));
			var nView = xView.ToNative();
			baseRenderer.SetNativeView(nView, engine, left, top, width, height);
			// Dictionary.Add throws on a duplicate key; the callers check both caches before
			// calling.
			_labelViewCache.Add(labelKey, nView);
			// Tracking the view lets OnFlexChartTypeChanged remove it from the chart later.
			NAxisLabels.Add(nView);
			NElement.Add(nView);
		}
		private void OnSymbolRendered(object sender, C1.iOS.Chart.RenderSymbolEventArgs e)
		{
			// The native series position selects the Forms series at the same index.
			int index = NElement.Series.IndexOf((C1.iOS.Chart.ChartSeries)sender);
			var xf_sMarker = XElement.Series[index];
			XFC.SymbolEventArgs args = new XFC.SymbolEventArgs(null,
																		xf_sMarker,
																		e.Index,
																		new Point(e.Point.X, e.Point.Y),
																		new Size(e.Size.Width, e.Size.Height));
			((IChartSeries)xf_sMarker).OnSymbolRendered(args);
		}

		private void OnSymbolRendering(object sender, C1.iOS.Chart.RenderSymbolEventArgs e)
		{
			int index = NElement.Series.IndexOf((C1.iOS.Chart.ChartSeries)sender);
			var xf_sMarker = XElement.Series[index];
			// Sentinel element: if a handler swaps PlotElement for another object, the symbol has
			// custom content.
			XFC.ChartPlotElement defaultElement = new XFC.ChartPlotElement();
			XFC.SymbolEventArgs args = new XFC.SymbolEventArgs(null,
																		xf_sMarker,
																		e.Index,
																		new Point(e.Point.X, e.Point.Y),
																		new Size(e.Size.Width, e.Size.Height));
			args.PlotElement = defaultElement;
			// A false result means no rendering handler ran, and the native symbol is drawn
			// unchanged.
			bool isRenderCallBackCalled = ((IChartSeries)xf_sMarker).OnSymbolRendering(args);
			if (!isRenderCallBackCalled)
			{
				return;
			}
			e.Cancel = args.Cancel;
			if (e.Cancel)
			{
				return;
			}

			var plotElement = args.PlotElement;
			var engine = (C1.iOS.Core.RenderEngine)e.Engine;
			var isCustomContent = args.PlotElement != defaultElement;
			if (isCustomContent)
			{
				ChartType chartType;
				// A series without its own ChartType uses the chart's type.
				if (xf_sMarker.ChartType == null)
				{
					chartType = XElement.ChartType;
				}
				else
				{
					chartType = (ChartType)xf_sMarker.ChartType;
				}
				// r sets the anchor: 0.5 centres the content on the point, and 0 for Column, Bar
				// and Candlestick puts its top-left corner at (x, y). Point (100,50), size 10x10,
				// r 0.5 places a 10x10 view at (90,45).
				float r = 0.5f;
				if (chartType == ChartType.Column ||
				chartType == ChartType.Bar ||
				chartType == ChartType.Candlestick)
				{
					r = 0f;
				}
				args.PlotElement = defaultElement;
				var xDef = (double)e.Size.Width;
				var yDef = (double)e.Size.Height;
				var x = (double)(e.Point.X - ((e.Size.Width) / 2));
				var y = (double)(e.Point.Y + ((e.Size.Height - e.Size.Width) / 2));
				// If either size request is positive, both sizes are taken from the requests.
				if (plotElement.Content.WidthRequest > 0 || plotElement.Content.HeightRequest > 0)
				{
					xDef = plotElement.Content.WidthRequest;
					yDef = plotElement.Content.HeightRequest;
				}

				// Series 2, point 7 gives "2symbol7".
				labelKey = index + "symbol" + e.Index;
				if (!_labelViewCache.ContainsKey(labelKey) && !_XFlabelViewCache.ContainsKey(labelKey))
				{
					// Add custom content to the XFChart so that it will be shown on screen.
                    args.PlotElement = defaultElement;
                    ((IChartSeries)xf_sMarker).OnSymbolRendering(args);
					// plotElement still holds the content returned by the first handler call.
					if (defaultElement != plotElement)
					{
                        AddViewToNaitive(plotElement.Content, x-(xDef*r), y-(yDef*r), xDef, yDef, (C1.iOS.Core.RenderEngine)e.Engine);
					}
				}
				else
				{
					if (!_XFlabelViewCache.ContainsKey(labelKey) && _labelViewCache.ContainsKey(labelKey))
					{
						var nView = _labelViewCache[labelKey];
						baseRenderer.SetNativeView(nView, (C1.iOS.Core.RenderEngine)e.Engine, x-(xDef*r), y-(yDef*r), xDef, yDef);
					}
				}
			}
			else
			{
				//render native symbol
				var style = ((C1.iOS.Chart.IStyleProvider)sender).GetStyle(null);
				// The symbol size is changed only for positive values.
				if (args.SymbolSize > 0)
				{
					e.SymbolSize = (int)args.SymbolSize;
				}
				if (plotElement.Content.BackgroundColor != Color.Default &&
					!(plotElement.Content.BackgroundColor.ToNative().Equals(style.Fill)))
				{
					engine.SetFill(plotElement.Content.BackgroundColor.ToNative());
				}
				// Color is applied after BackgroundColor, so Color wins when both are set; in the
				// same way SymbolBorderColor wins over BorderColor and SymbolBorderWidth over
				// BorderWidth.
				if (plotElement.Color != Color.Default &&
					!(plotElement.Color.ToNative().Equals(style.Fill)))
				{
					engine.SetFill(plotElement.Color.ToNative());
				}
				if (plotElement.BorderColor != Color.Default &&
					!plotElement.BorderColor.ToNative().Equals(style.Stroke))
				{
					engine.SetStroke(plotElement.BorderColor.ToNative());
				}
				if (plotElement.SymbolBorderColor != Color.Default &&
					!plotElement.SymbolBorderColor.ToNative().Equals(style.Stroke))
				{
					engine.SetStroke(plotElement.SymbolBorderColor.ToNative());
				}
				if (!double.IsNaN(plotElement.BorderWidth) && plotElement.BorderWidth != style.StrokeThickness)
				{
					engine.SetStrokeThickness(plotElement.BorderWidth);
				}
				if (!double.IsNaN(plotElement.SymbolBorderWidth) && plotElement.SymbolBorderWidth != style.StrokeThickness)
				{
					engine.SetStrokeThickness(plotElement.SymbolBorderWidth);
				}
				// Opacity applies to Color when one is set, and otherwise to the style's fill.
				if (!double.IsNaN(plotElement.Opacity) &&
					plotElement.Color != Color.Default &&
					!(plotElement.Color.ToNative().Equals(style.Fill)))
				{
					engine.SetFill(engine.SetOpacity(plotElement.Color.ToNative(), plotElement.Opacity));
				}
				else if (!double.IsNaN(plotElement.Opacity) && plotElement.Color == Color.Default)
				{
					engine.SetFill(engine.SetOpacity(style.Fill, plotElement.Opacity));
				}
			}
		}

		private void OnAxisPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			ChartAxis xf_ax = sender as ChartAxis;
			// Changes are routed by axis type; axes of other types are not handled.
			switch (xf_ax.AxisType)
			{
				case AxisType.X:
					XAxis.AxisPropertyChanged(NElement.AxisX, xf_ax, e.PropertyName);
					break;
				case AxisType.Y:
					XAxis.AxisPropertyChanged(NElement.AxisY, xf_ax, e.PropertyName);
					break;
			}
		}

		private void InitFlexChartDataLabel(C1.iOS.Chart.FlexChart NChart, FlexChart XChart)
		{
			if (NChart == null || XChart == null)
			{
				return;
			}

			// The native data label is replaced before subscribing, so later changes update the
			// converted object.
			NChart.DataLabel = XDataLabel.ToNative(XChart.DataLabel, NChart);
			XChart.DataLabel.PropertyChanged += OnDataLabelPropertyChanged;
			XChart.DataLabel.Style.PropertyChanged += DataLabel_Style_PropertyChanged;
			XChart.DataLabel.BorderStyle.PropertyChanged += DataLabel_BorderStyle_PropertyChanged;
		}

		private void OnDataLabelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			ChartDataLabel xf_dl = sender as ChartDataLabel;
			XDataLabel.DataLabelPropertyChanged(NElement.DataLabel, xf_dl, e.PropertyName);
		}

		private void DataLabel_Style_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Style changes are copied to the native style, then Invalidate triggers a redraw.
			XChartStyle.ChartStylePropertyChanged(XElement.DataLabel.Style, NElement.DataLabel.Style, e.PropertyName);
			(NElement).Invalidate();
		}

		private void DataLabel_BorderStyle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			XChartStyle.ChartStylePropertyChanged(XElement.DataLabel.BorderStyle, NElement.DataLabel.BorderStyle, e.PropertyName);
			(NElement).Invalidate();
		}

		private void OnFlexChartSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Each new series is inserted at NewStartingIndex + i, which keeps the native
					// order parallel to the Forms list.
					for (var i = 0; i < e.NewItems.Count; i++)
					{
						((ChartSeries)e.NewItems[i]).Chart = XElement;
						C1.iOS.Chart.ChartSeries ncs = XSeries.ToNative((ChartSeries)e.NewItems[i], NElement);
						XFC.ChartSeries nss = (ChartSeries)e.NewItems[i];
						SetSeriesBinding(ncs, nss);
						SubscribeSeries(nss, ncs);
						NElement.Series.Insert(e.NewStartingIndex + i, ncs);
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					// Removal goes from the highest index down, so earlier removals do not shift
					// the rest: start 2 with 3 items removes 4, 3 and then 2.
					for (int i = 0; i < e.OldItems.Count; i++)
					{
						((ChartSeries)e.OldItems[i]).PropertyChanged -= OnSeriesPropertyChanged;
						NElement.Series.RemoveAt(e.OldStartingIndex + (e.OldItems.Count - 1 - i));
					}
					break;

				case NotifyCollectionChangedAction.Replace:
					// Only the first new item is converted, and it replaces the native series at
					// OldStartingIndex.
					if (e.NewItems.Count > 0)
					{
						C1.iOS.Chart.ChartSeries ns = XSeries.ToNative((ChartSeries)e.NewItems[0], NElement);
						XFC.ChartSeries newser = (ChartSeries)e.NewItems[0];
						SetSeriesBinding(ns,newser);
						NElement.Series[e.OldStartingIndex] = ns;
					}
					break;

				case NotifyCollectionChangedAction.Reset:
					// On reset the native list is emptied.
					NElement.Series.Clear();
					break;
			}
		}

		private void OnFlexChartSeriesVisibilityChanged(object sender, C1.iOS.Chart.SeriesEventArgs ne)
		{
			int index = NElement.Series.IndexOf(ne.Series);
			// The range check skips a native series that is not in the list, for which IndexOf
			// returns -1.
			if (index >= 0 && index < NElement.Series.Count)
			{
				var xf_s = XElement.Series[index];
                xf_s.Visibility = ne.Series.Visibility.FromNative();
			}
		}

		private void OnFlexChartTypeChanged(object sender, EventArgs e)
		{
			// Custom native label views are removed and their cache cleared, so the next render
			// creates them again for the new chart type.
			if (NAxisLabels != null && NAxisLabels.Count > 0)
			{
				chartType = XElement.ChartType;
				foreach (var lbl in NAxisLabels)
				{
					lbl.RemoveFromSuperview();
				}
				NAxisLabels.Clear();
				_labelViewCache.Clear();
			}
			// The Forms children and the Forms view cache are cleared only when XFAxisLabels has
			// entries.
			if (XFAxisLabels != null && XFAxisLabels.Count > 0)
			{
				XElement.Children.Clear();
				_XFlabelViewCache.Clear();
			}
		}

		private void SetSeriesBinding(C1.iOS.Chart.ChartSeries NSeries, ChartSeries XSeries)
		{
			// Binds each series property one by one, with converters for styles and enums; used
			// for series added after initialization.
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.BindingProperty, XSeries, x => x.Binding);
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.BindingXProperty, XSeries, x => x.BindingX);
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.ItemsSourceProperty, XSeries, x => x.ItemsSource);
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.StyleProperty, XSeries, x => x.Style,
				new C1.iOS.Core.DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.AltStyleProperty, XSeries, x => x.AltStyle,
				new C1.iOS.Core.DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.SymbolStyleProperty, XSeries, x => x.SymbolStyle,
				new C1.iOS.Core.DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.ChartTypeProperty, XSeries, x => x.ChartType,
				new C1.iOS.Core.DelegateConverter(value => XFlexChart.ToNative((ChartType?)value)));
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.VisibilityProperty, XSeries, x => x.Visibility,
				new C1.iOS.Core.DelegateConverter(value => XFlexChart.ToNative((ChartSeriesVisibilityType)value)));
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.SymbolMarkerProperty, XSeries, x => x.SymbolMarker,
				new C1.iOS.Core.DelegateConverter(value => XFlexChart.ToNative((ChartMarkerType)value)));
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.SymbolSizeProperty, XSeries, x => x.SymbolSize);
			NSeries.SetBinding(C1.iOS.Chart.ChartSeries.SeriesNameProperty, XSeries, x => x.SeriesName);
		}

	}
}
