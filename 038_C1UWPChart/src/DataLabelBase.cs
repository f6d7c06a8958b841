using Windows.UI.Xaml;

namespace C1.UWP.Chart
{
	/// <summary>
	/// Base class of the data labels.
	/// </summary>
	abstract public class DataLabelBase : DependencyObject, IStyleProvider
	{
		/// <summary>
		/// Identifies the Content dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentProperty =
			DependencyPropertyEx.Register<DataLabelBase, string>(p => p.Content, string.Empty, null, (s, o, n) => 
				{
					// Any change to the label text only asks the owning chart to redraw; when no
					// chart is attached yet, nothing happens.
					s.Invalidate();
				});

		/// <summary>
		/// Identifies the Border dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderProperty = 
			DependencyPropertyEx.Register<DataLabelBase, bool>(p => p.Border, false, null, (s, o, n) =>
				{
					s.Invalidate();
				});

		/// <summary>
		/// Identifies the ConnectingLine dependency property.
		/// </summary>
		public static readonly DependencyProperty ConnectingLineProperty = 
			DependencyPropertyEx.Register<DataLabelBase, bool>(p => p.ConnectingLine, false, null, (s, o, n) =>
				{
					s.Invalidate();
				});

		/// <summary>
		/// Identifies the Offset dependency property.
		/// </summary>
		public static readonly DependencyProperty OffsetProperty = 
			DependencyPropertyEx.Register<DataLabelBase, int>(p => p.Offset, 0, null, (s, o, n) =>
				{
					s.Invalidate();
				});

		/// <summary>
		/// Identifies the Style dependency property.
		/// </summary>
		public static readonly DependencyProperty StyleProperty = DependencyPropertyEx.Register<ChartDataLabel, ChartStyle>(p => p.Style);

		/// <summary>
		/// Identifies the BorderStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderStyleProperty = DependencyPropertyEx.Register<ChartDataLabel, ChartStyle>(p => p.BorderStyle);

		/// <summary>
		/// Set by the owning chart; while it is null, property changes do not trigger a redraw.
		/// </summary>
		private ChartBase _chart;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataLabelBase"/> class.
		/// </summary>
		protected DataLabelBase()
		{
			// Both styles start as fresh, empty objects so style lookups have something to read,
			// but callers may still set them to null later.
			Style = new ChartStyle();
			BorderStyle = new ChartStyle();
		}

		/// <summary>
		/// Gets or sets the content.
		/// </summary>
		/// <value>
		/// The content.
		/// </value>
		public string Content
		{
			get { return (string)GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value to specify whether draw border around the content or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if draw border around the content; otherwise, <c>false</c>.
		/// </value>
		public bool Border
		{
			get { return (bool)GetValue(BorderProperty); }
			set { SetValue(BorderProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value to specify whether draw a connecting line to the label or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if draw a connecting line; otherwise, <c>false</c>.
		/// </value>
		public bool ConnectingLine
		{
			get { return (bool)GetValue(ConnectingLineProperty); }
			set { SetValue(ConnectingLineProperty, value); }
		}

		/// <summary>
		/// Gets or sets the distance to the <see cref="ChartSeries"/>.
		/// </summary>
		public int Offset
		{
			get { return (int)GetValue(OffsetProperty); }
			set { SetValue(OffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the styles used to draw the content.
		/// </summary>
		/// <value>
		/// The style of the content text.
		/// </value>
		public ChartStyle Style
		{
			get { return (ChartStyle)GetValue(StyleProperty); }
			set { SetValue(StyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the styles used to draw the content border.
		/// </summary>
		/// <value>
		/// The style of the content border.
		/// </value>
		public ChartStyle BorderStyle
		{
			get { return (ChartStyle)GetValue(BorderStyleProperty); }
			set { SetValue(BorderStyleProperty, value); }
		}

		internal ChartBase Chart
		{
			get { return _chart; }
			set { _chart = value; }
		}

		/// <summary>
		/// Invalidates this instance.
		/// </summary>
		protected void Invalidate()
		{
			if (Chart != null)
				Chart.Invalidate();
		}

		/// <summary>
		/// The "Border" style merges the border style, then the text style, then the chart's base
		/// style, so that order decides which values win.
		/// </summary>
		_Style IStyleProvider.GetStyle(string name)
		{
			if (name == "Border")
			{
				_Style stl = new _Style();
				if (BorderStyle != null)
					stl = BorderStyle.ToStyle();

				if (Style != null)
				{
					stl.Combine(Style.ToStyle());
					// When the border style leaves the thickness at zero, the text style's
					// thickness is used; a final zero becomes 1 so the border stays visible.
					if (stl.StrokeThickness == 0)
						stl.StrokeThickness = Style.StrokeThickness;
				}

				if (stl.StrokeThickness == 0)
					stl.StrokeThickness = 1;

				// This cast uses the chart field without a null check, so reading a style needs
				// the label attached to a chart.
				return stl.Combine(((IStyleProvider)_chart).GetStyle(null));
			}
			else
			{
				// This thickness of 1 applies only when Style is null; a non-null Style replaces
				// this whole object.
				_Style style = new _Style() { // defaults
					StrokeThickness = 1,
				};
				if (Style != null)
					style = Style.ToStyle();
				return style.Combine(((IStyleProvider)_chart).GetStyle(null));
			}
		}

		void IStyleProvider.SetStyle(_Style style, string name)
		{
			// A null style clears the target property instead of storing an empty style.
			ChartStyle obj = style != null ? new ChartStyle(style) : null;

			if (name == "Border")
				BorderStyle = obj;
			else
				Style = obj;
		}
	}
}
