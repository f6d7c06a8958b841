/*
 * Joins one chart group's surface, bar, elevation and contour settings to a single shared
 * Chart3DData and to the parent Chart3DGroups. EnsureComponents creates any missing part and
 * points each part's owner back at this group. It also points the bar's and the contour's data at
 * the shared data, so a setter change travels up through NotifyChanges to the groups object. The
 * ShouldSerialize methods let the designer write a part only when it is not empty or default.
 * While the control saves a template, ChartData reads and writes null and the axis refresh is
 * skipped.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGroup : INotifyChanges
	{
		private string m_curveGroupName="";
		private Chart3DTypeEnum m_chartType = Chart3DTypeEnum.Surface;

		private Chart3DGroups groups;

		private Chart3DSurface surface;
		private Chart3DBar m_bar;
		private Chart3DElevation elevation;
		private Chart3DContour contour;
		private Chart3DData chartData = new Chart3DData();

		internal Chart3DGroup()
		{
		}

		internal Chart3DGroup(Chart3DGroups parent, string groupName)
		{
			groups = parent;
			m_curveGroupName = groupName;
			EnsureComponents();
		}

		/// <summary>
		/// Needs groups to be set because it reads groups.chart; the parameterless constructor
		/// skips this call, and the Parent setter runs it later. Calling it again only re-links the
		/// existing parts. Data listeners are notified only when a data set exists and no template
		/// is being saved.
		/// </summary>
		internal void EnsureComponents()
		{
			if(surface == null)
				surface = new Chart3DSurface();
			if(m_bar == null)
				m_bar = new Chart3DBar(this, chartData);
			if(elevation == null)
				elevation = new Chart3DElevation(this);
			if(contour == null)
				contour = new Chart3DContour(this, chartData);

			surface.Owner = this;
			m_bar.Owner = this;
			m_bar.Data = chartData;
			elevation.Owner = this;
			contour.Owner = this;
			contour.Data = chartData;
			chartData.mCtrl = groups.chart;
			if (chartData.Set != null && (!chartData.mCtrl.isSavingTemplate))
				chartData.NotifyChanges();

		}

		internal Chart3DGroups Parent
		{
			get
			{
				return groups;
			}
			set
			{
				groups = value;
				EnsureComponents();
			}
		}

		[LocalizedDescription("Gets the surface object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DSurface Surface
		{
			get
			{ 
				return surface; 
			}
			
			set
			{ 
				surface = value; 
			}
		}
		/// <summary>
		/// Follows the designer's ShouldSerialize naming pattern, so Surface is written only when
		/// it is not empty.
		/// </summary>
		public bool ShouldSerializeSurface()
		{
			return !surface.IsEmpty();
		}
		
		[LocalizedDescription("Gets the bar object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DBar Bar
		{
			get
			{ 
				return m_bar; 
			}
			
			set
			{ 
				m_bar = value; 
			}
		}
		public bool ShouldSerializeBar()
		{
			return !m_bar.IsEmpty();
		}
		
		[LocalizedDescription("Gets the elevation object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DElevation Elevation
		{
			get
			{ 
				return elevation; 
			}
			
			set
			{ 
				elevation = value; 
			}
		}

		public bool ShouldSerializeElevation()
		{
			return !elevation.IsDefaultSettings();
		}
		
		[LocalizedDescription("Gets the contour object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DContour Contour
		{
			get
			{ 
				return contour; 
			}
			
			set
			{ 
				contour = value; 
			}
		}
		public bool ShouldSerializeContour()
		{
			return !contour.IsEmpty();
		}
		
		[DefaultValue(Chart3DTypeEnum.Surface), XmlAttribute]
		[LocalizedDescription("Gets or sets type of chart")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DTypeEnum ChartType
		{
			get
			{ 
				return m_chartType; 
			}
			
			set
			{ 
			  // Setting the same type again does nothing. When the contour draws contours or
			  // zones, the change goes through the contour's NotifyChanges instead of straight to
			  // the groups.
			  if(m_chartType != value)
			  {
				  m_chartType = value;
					// refresh axes property
					RefreshChart();
					if(contour != null && (contour.IsContoured || contour.IsZoned))
					   contour.NotifyChanges();
					else NotifyChanges();
			  }

			}
		}
		
		/// <summary>
		/// Refreshes the data set, then the three axes, then marks the view to redraw unscaled. The
		/// chart part is skipped when there is no parent or a template is being saved.
		/// </summary>
		internal void RefreshChart()
		{
			if (ChartData != null && ChartData.Set != null)
				ChartData.Set.Refresh();
			if (groups != null && (!groups.chart.isSavingTemplate))
			{
				groups.chart.ChartArea.AxisX.Refresh();
				groups.chart.ChartArea.AxisY.Refresh();
				groups.chart.ChartArea.AxisZ.Refresh();
				groups.chart.ChartArea.View.RefreshUnscaled = true;
			}
		}

		internal void InvalidateView()
		{
			if (groups != null && groups.chart != null && groups.chart.ChartArea != null && groups.chart.ChartArea.View != null)
				groups.chart.ChartArea.View.RefreshUnscaled = true;
		}

		[LocalizedDescription("Gets the chart data object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DData ChartData
		{
			get
			{
				// Returns null instead of the stored data while the control saves a template, and
				// a set during that time drops the stored data.
				if (groups != null && groups.chartControl != null && groups.chartControl.isSavingTemplate) return null;
				return chartData;
			}
			
			set
			{ 
				if (groups != null && groups.chartControl != null && groups.chartControl.isSavingTemplate)
				{
					chartData = null;
					return;
				}
				
				chartData = value;
			}
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			 if(groups != null)
				groups.NotifyChanges();
		}
		
		/// <summary>
		/// Returns custom string for this objects, to display in designer
		/// </summary>
		public override string ToString()
		{
			return "Chart3DGroup";
		}
	}
}
