using System.ComponentModel;
namespace C1.Win.VeldeRix
{
	/// <summary>
	/// The <see cref="Chart3DGridLines"/> class.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGridLines
    {
		private Chart3DAxis m_axis;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="axis"><see cref="Chart3DAxis"/>Axis parent.</param>
		internal Chart3DGridLines(Chart3DAxis axis)
		{
			SetAxis(axis);
		}
		internal void SetAxis(Chart3DAxis axis)
		{
			m_axis = axis;
		}

		/// <summary>
		/// Grid line style.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint),
		DescriptionText("Grid line style")
		]
		public Chart3DLineStyle Style
		{
			get { return m_axis.GridStyle; }
			set {m_axis.GridStyle = value;}
		}

		/// <summary>
		/// Gets or sets whether grid lines are to appear on the XY-plane.
		/// </summary>
		[
			DescriptionText("Gets or sets whether grid lines are to appear on the XY-plane.")
		]
		public bool IsOnXYPlane
		{
			get
			{
				if(m_axis.AxisType == AxisTypeEnum.AxisX)
					return m_axis.GridY;
				else if(m_axis.AxisType == AxisTypeEnum.AxisY)
					return m_axis.GridX;
				else
					return m_axis.GridZ;
			}
			set
			{
				if(m_axis.AxisType == AxisTypeEnum.AxisX)
					m_axis.GridY = value;
				if(m_axis.AxisType == AxisTypeEnum.AxisY)
					m_axis.GridX = value;
			}
		}
		/// <summary>
		/// Gets or sets whether grid lines are to appear on the XZ-plane.
		/// </summary>
		[
			DescriptionText("Gets or sets whether grid lines are to appear on the XZ-plane.")
		]
		public bool IsOnXZPlane
		{
			get
			{
				if(m_axis.AxisType == AxisTypeEnum.AxisX)
					return m_axis.GridZ;
				else if(m_axis.AxisType == AxisTypeEnum.AxisZ)
					return m_axis.GridX;
				else
					return m_axis.GridY;
			}
			set
			{
				if(m_axis.AxisType == AxisTypeEnum.AxisX)
					m_axis.GridZ = value;
				if(m_axis.AxisType == AxisTypeEnum.AxisZ)
					m_axis.GridX = value;
			}
		}

		/// <summary>
		/// Gets or sets whether grid lines are to appear on the YZ-plane.
		/// </summary>
		[
			DescriptionText("Gets or sets whether grid lines are to appear on the YZ-plane.")
		]
		public bool IsOnYZPlane
		{
			get
			{
				if(m_axis.AxisType == AxisTypeEnum.AxisY)
					return m_axis.GridZ;
				else if(m_axis.AxisType == AxisTypeEnum.AxisZ)
					return m_axis.GridY;
				else
					return m_axis.GridX;
			}
			set
			{
				if(m_axis.AxisType == AxisTypeEnum.AxisY)
					m_axis.GridZ = value;
				if(m_axis.AxisType == AxisTypeEnum.AxisZ)
					m_axis.GridY = value;
			}
		}
	}
}
