using System;

namespace C1.UWP.Chart
{
	/// <summary>
	/// Provides data for the <see cref="FlexChart.Rendering"/> and <see cref="FlexChart.Rendered"/> events.
	/// </summary>
	public class BaseRenderEventArgs : System.ComponentModel.CancelEventArgs
	{
		private C1.UWP.Core.IRenderEngine _engine;

		internal BaseRenderEventArgs(C1.UWP.Core.IRenderEngine engine)
		{
			_engine = engine;
		}

		/// <summary>
		/// Gets the <see cref="C1.UWP.Core.IRenderEngine"/> object that is used to render.
		/// </summary>
		public C1.UWP.Core.IRenderEngine Engine
		{
			get
			{
				return _engine;
			}
		}
	}
	/// <summary>
	/// Provides data for the <see cref="FlexChart.Rendering"/> and <see cref="FlexChart.Rendered"/> events.
	/// </summary>
	public class RenderEventArgs : BaseRenderEventArgs
	{
		/// <summary>
		/// Width and height are the chart size passed by the renderer when the event is raised.
		/// </summary>
		private double w;
		private double h;

		internal RenderEventArgs(C1.UWP.Core.IRenderEngine engine, double w, double h)
			: base(engine)
		{
			this.w = w;
			this.h = h;
		}

		/// <summary>
		/// Gets the width of chart.
		/// </summary>
		public double Width
		{
			get
			{
				return w;
			}
		}

		/// <summary>
		/// Gets the height of chart.
		/// </summary>
		public double Height
		{
			get
			{
				return h;
			}
		}
	}
	/// <summary>
	/// Provides data for the Rendering and Rendered events of a symbol.
	/// </summary>
	public class RenderSymbolEventArgs : BaseRenderEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderSymbolEventArgs"/> class.
		/// </summary>
		/// <param name="engine">The rendering engine.</param>
		/// <param name="series">The <see cref="ChartSeries">series</see> being rendered.</param>
		/// <param name="index">The index of symbol being rendered.</param>
		/// <param name="point">The point of symbol being rendered.</param>
		/// <param name="size">The size of symbol being rendered.</param>
		internal RenderSymbolEventArgs(C1.UWP.Core.IRenderEngine engine, ChartSeries series, int index, Windows.Foundation.Point point, Windows.Foundation.Size size)
			: base(engine)
		{
			// The series is stored only to resolve Item. It is not exposed directly.
			this._ser = series;
			Index = index;
			Point = point;
			Size = size;
		}

		private IChartSeries _ser;

		/// <summary>
		/// Gets or sets the symbol size.
		/// </summary>
		public double SymbolSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the symbol point.
		/// </summary>
		public Windows.Foundation.Point Point
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the symbol size.
		/// </summary>
		public Windows.Foundation.Size Size
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the symbol index.
		/// </summary>
		public int Index
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the bound item.
		/// </summary>
		public object Item
		{
			get
			{
				// The item is looked up from the series each time it is read, using Index.
				return _ser.GetItem(Index);
			}
		}
	}
}
