/*
 * Sets an abstract chart area's default style and placement, and fills in its size and location
 * during automatic layout. The constructor sets up the style; AutoPosition later writes the
 * computed rectangle into m_location and m_size.
 */
using C1.Util.Base;
using C1.Util.Agent;
using C1.Util.Invalidate;
using System.ComponentModel;
using C1.Util.Licensing;
using System.Security.Permissions;


namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Base Chart area definitions. inherits: baseChartRect.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public abstract class baseChartArea : baseChartRect
	{
		internal baseChartArea(baseChartStyle style, iChartRect parent) : base(style, parent)
		{
			if (Style != null)
			{
				Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top;
			}

			m_compass = CompassEnum.West;
			m_visible = true;
			RegionCode = 5;

			if (m_ChartStyle != null)
			{
				m_ChartStyle.setAsDefaultStyle();
			}
		}

		#region utility

		protected C1.Util.Styles.Style AddStyle(string sname)
		{
			C1.Util.Styles.Style actx = m_ChartStyle.utilStyle();
			// The new named style goes into the chart style's context and is based on that same
			// style.
			return actx.GetContext().AddStyle(sname, m_ChartStyle.utilStyle());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void AutoPosition(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			int w, h, x, y, m;
			
			// if the width, height, location are specified, use them:
			System.Drawing.Size sz1 = this.SizeDefault;
			w = sz1.Width;
			h = this.SizeDefault.Height;

			System.Drawing.Point pt = this.LocationDefault;
			x = pt.X;
			y = this.LocationDefault.Y;

			m = _calculateRectMargin(r.Width, r.Height);

			// A negative default means unspecified, and each value is filled on its own. With
			// r.Width 400 and margin 10, w becomes 400 - 20 = 380.
			if ((w < 0) || (h < 0))
			{
				// provide a suitable size:
				if (w < 0)
					w = r.Width - (2 * m);
				if (h < 0)
					h = r.Height - (2 * m);
			} 
			// Unspecified coordinates start one margin inside r, for example r.Left + 10.
			if ((x < 0) || (y < 0))
			{
				if (x < 0)
					x = r.Left + m;

				if (y < 0)
					y = r.Top + m;
			}

			m_location.X = x;
			m_location.Y = y;
			m_size.Width = w;
			m_size.Height = h;
		}
		#endregion
	}
}
