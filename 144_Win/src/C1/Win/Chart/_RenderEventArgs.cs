using System;
using System.Drawing;
using DorviRo;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
	/// <summary>
	/// Provides data for BeforeDrawLabel and AfterDrawLabel events.
	/// </summary>
    public class RenderDataLabelEventArgs : RenderSymbolEventArgs
	{
		/// <summary>
		/// Gets or sets text of the data label.
		/// </summary>
        [C1Description("RenderDataLabelEventArgs.Text", "Data label text. It can be changed in event handler.")]
		public string Text { get; set; }

        internal RenderDataLabelEventArgs(IRenderEngine engine, string txt, ISeries ser, int pi, PointF pt)
            :base(engine, (Series)ser, pi, pt)
		{
			// Handlers may replace this text before the label is drawn, so the renderer should
			// read it back after raising the event.
			Text = txt;
		}
	}

	/// <summary>
	/// Provides data for Rendering and Rendered events.
	/// </summary>
    public class RenderEventArgs : BaseRenderEventArgs
	{
        internal RenderEventArgs(IRenderEngine engine)
            : base(engine)
        {
        }
		
		/// <summary>
		/// Gets the graphics.
		/// </summary>
        [C1Description("RenderEventArgs.Graphics", "Gets the graphics.")]
		public Graphics Graphics
		{
			get
			{
				// Only the GDI engine exposes a Graphics; for SVG or other engines this property
				// returns null, so handlers must check before drawing.
				GdiRenderEngine eng = Engine as GdiRenderEngine;
				if (eng != null)
				{
					return eng.Graphics;
				}
				return null;
			}
		}
	}

	/// <summary>
	/// Provides data for BeforeDrawSymbol and AfterDrawSymbol events.
	/// </summary>
	public class RenderSymbolEventArgs : RenderEventArgs
	{
        private ISeries m_series;

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderSymbolEventArgs"/> class.
		/// </summary>
		internal RenderSymbolEventArgs(IRenderEngine engine, Series ser, int pi, PointF pt)
			: base(engine)
		{
            m_series = ser;
			Index = pi;
			Point = pt;
		}

		/// <summary>
		/// Gets the symbol point in control pixel coordinates.
		/// </summary>
        [C1Description("RenderSymbolEventArgs.Point", "Gets the symbol point in control pixel coordinates.")]
        public PointF Point { get; set; }

		/// <summary>
		/// Gets the data point index.
		/// </summary>
		[C1Description("RenderSymbolEventArgs.Index", "Gets the data point index.")]
		public int Index { get; private set; }

		/// <summary>
		/// Gets the data item.
		/// </summary>
        [C1Description("RenderSymbolEventArgs.Item", "Gets the data item.")]
        public object Item
        {
            get
            {
                // The item is looked up on each access, so it reflects the series data at read
                // time rather than when the event was raised.
                return m_series.GetItem(Index);
            }
        }

		/// <summary>
		/// Gets the data series.
		/// </summary>
		[C1Description("RenderSymbolEventArgs.Series", "Gets the data series.")]
		public Series Series
		{
			get
			{
				// The field is typed as the interface; this yields null if the stored series is
				// not a Series instance.
				return m_series as Series;
			}
		}
	}
}
