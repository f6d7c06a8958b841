using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Util.Styles;


namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Base class for chart areas.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public abstract class baseChartArea: baseChartRect
	{
		/// <summary>
		/// Adds new C1.Util.Styles.Style into underlying StyleContext.
		/// </summary>
		/// <param name="sname">Style name.</param>
		/// <returns>New Style.</returns>
		protected C1.Util.Styles.Style AddStyle(string sname)
		{
			C1.Util.Styles.Style s = m_ChartStyle.utilStyle();
			return s.GetContext().AddStyle(sname, m_ChartStyle.utilStyle());
		}

		internal baseChartArea(baseChartStyle a_cs, iChartRect a_parent):base(a_cs, a_parent)
		{
			if (Style != null){
				Style.VerticalAlignment = AlignVertEnum.Top;
			}
			
			m_compass=CompassEnum.West;		// default
			m_visible=true;
            RegionCode = 5;
            if (m_ChartStyle != null)
            {
                m_ChartStyle.setAsDefaultStyle();
            }
		}

		/// <summary>
		/// Default positioning of the  chart area.
		/// </summary>
		/// <param name="g">Used GDI object for drawing.</param>
		/// <param name="r">The rectangle where default position is calculated.</param>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override void AutoPosition(Graphics g, Rectangle r)
		{
			int wid, hgt, left, top, margin;
			Size s=SizeDefault; 
			Point p=LocationDefault;
			wid=s.Width; hgt=s.Height; left=p.X; top=p.Y;
			margin=_calculateRectMargin(r.Width, r.Height);
			
			if (wid<0 || hgt<0)
			{
				if (wid<0) wid=(r.Width-2*margin);
				if (hgt<0) hgt=(r.Height-2*margin);
			}
			if (left<0 || top<0)
			{
				if (left<0) left=(r.Left+margin);
				if (top<0) top=(r.Top+margin);
			}
			
			m_location.X=left;
			m_location.Y=top;
			m_size.Width=wid;
			m_size.Height=hgt;
		}
	}
}
