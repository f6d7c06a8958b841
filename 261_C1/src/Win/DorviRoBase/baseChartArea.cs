/*
 * Base for chart areas that start top-aligned, placed at the west compass position and visible,
 * and that lay themselves out inside a given rectangle. AutoPosition turns the stored default
 * location and size into the actual m_location and m_size. It scales positive values by DrawFactor
 * and fills unset ones from the bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Util.Imaging;
using C1.Util.WinForms;
using C1.Util.Styles;
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public abstract class baseChartArea : baseChartRect
	{
		internal baseChartArea(baseChartStyle chartStyle, iChartRect owner) : base(chartStyle, owner)
		{
			if (Style != null)
			{
				Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top;
			}
			#region Generate Expressions
			m_compass = CompassEnum.West;
			m_visible = true;
			m_expressions = 5;
			#endregion
			if (m_ChartStyle != null)
				m_ChartStyle.setAsDefaultStyle();
		}

		internal Style FindStyle(string name)
		{
			return m_ChartStyle.s().a().a(name, m_ChartStyle.s());
		}
		#region auto position
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void AutoPosition(Graphics g, Rectangle r)
		{
			int sizeDefaultWidth = this.SizeDefault.Width;
			int sizeDefaultHeight = this.SizeDefault.Height;
			int locationDefaultX= LocationDefault.X;
			int locationDefaultY= LocationDefault.Y;
			// Zero is neither scaled nor replaced, so a default of 0 stays 0.
			if(locationDefaultX > 0)
				locationDefaultX = (int)(locationDefaultX * DrawFactor.Width);
			if(sizeDefaultWidth > 0)
				sizeDefaultWidth = (int)(sizeDefaultWidth * DrawFactor.Width);
			if(locationDefaultY > 0)
				locationDefaultY = (int)(locationDefaultY * DrawFactor.Height);
			if(sizeDefaultHeight > 0)
				sizeDefaultHeight = (int)(sizeDefaultHeight * DrawFactor.Height);
			// Negative defaults fall back to r inset by this margin on each side; with r =
			// (0,0,400,300), a margin of 10 and both unset, the location is (10,10) and the size
			// 380x280.
			int rectMargin = _calculateRectMargin(r.Width, r.Height);
			if(sizeDefaultWidth < 0 || sizeDefaultHeight < 0)
			{
				if(sizeDefaultWidth < 0)
				{
					sizeDefaultWidth = (r.Width - rectMargin - rectMargin);
				}
				if(sizeDefaultHeight < 0)
				{
					sizeDefaultHeight = (r.Height - rectMargin - rectMargin);
				}
			}
			if(locationDefaultX < 0 || locationDefaultY < 0)
			{
				if(locationDefaultX < 0)
				{
					locationDefaultX = r.Left + rectMargin;
				}
				if(locationDefaultY < 0)
				{
					locationDefaultY = r.Top + rectMargin;
				}
			}
			m_location.X  = locationDefaultX;
			m_location.Y = locationDefaultY;
			m_size.Width = sizeDefaultWidth;
			m_size.Height = sizeDefaultHeight;
		}
		#endregion
	}
}
