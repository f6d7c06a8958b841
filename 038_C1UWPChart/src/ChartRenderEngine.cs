using C1.UWP.Core;
using Windows.Foundation;

#if WPF
using _Matrix = System.Windows.Media.Matrix;
#else
using _Matrix = Windows.UI.Xaml.Media.Matrix;
#endif

namespace C1.UWP.Chart
{
	internal class ChartRenderEngine : RenderEngine
	{
		private _Style style = new _Style();

		internal _Style Style
		{
			get
			{
				return style;
			}

			set
			{
				if (value != null)
				{
					style = value;
					this.SetStroke(style.Stroke);
					this.SetFill(style.Fill);
					this.SetStrokePattern(style.StrokePattern);
					this.SetStrokeThickness(style.StrokeThickness);

				}
				else
				{
					this.SetStroke(null);
					this.SetFill(null);
					this.SetStrokePattern(null);
					this.SetStrokeThickness(0);
				}
			}
		}

		internal void SetStyleIfPropertyNotNull(_Style style)
		{
			this.style = style;

			if (style.Fill != null)
			{
				SetFill(style.Fill);
			}

			if (style.Stroke != null)
			{
				SetStroke(style.Stroke);
			}

			if (style.StrokePattern != null)
			{
				SetStrokePattern(style.StrokePattern);
			}

			SetStrokeThickness(style.StrokeThickness);
		}

		public new void SetFill(object brush)
		{
			style.Fill = brush;
			base.SetFill(brush);
		}

		public new void SetStroke(object brush)
		{
			style.Stroke = brush;
			base.SetStroke(brush);
		}

		public new void SetStrokeThickness(double thickness)
		{
			style.StrokeThickness = thickness;
			base.SetStrokeThickness(thickness);
		}

		public new void SetStrokePattern(double[] pattern)
		{
			style.StrokePattern = pattern;
			base.SetStrokePattern(pattern);
		}
	}
}
