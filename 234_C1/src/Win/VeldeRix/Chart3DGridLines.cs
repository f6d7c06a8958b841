using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	#region Chart3DGridLines
	/// <summary>
	/// Defines grid lines on the axis.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGridLines
	{
		#region fields
		/// <summary>
		/// Every property dereferences this axis, so it must be set before any property is read or
		/// written.
		/// </summary>
		Chart3DAxis ax = null;
		#endregion

		#region constructor
		/// <summary>
		/// Chart3DGridLines constructor.
		/// </summary>
		internal Chart3DGridLines(Chart3DAxis owner)
		{
			SetAxis(owner);
		}
		internal void SetAxis(Chart3DAxis owner)
		{
			ax = owner;
		}
		#endregion
		#region public
		/// <summary>
		/// Represents the grid line style.
		/// </summary>
		[LocalizedDescription("Grid line style")]
		[RefreshProperties(RefreshProperties.Repaint)]	
		public Chart3DLineStyle Style
		{
			get{return ax.GridStyle;}
			set{ax.GridStyle = value;}
		}

		/// <summary>
		/// Gets or sets whether grid lines are to appear on the XY-plane.
		/// </summary>
		[LocalizedDescription("Gets or sets whether grid lines are to appear on the XY-plane.")]
		public bool IsOnXYPlane
		{
			get
			{
				// Each axis has grid lines on the two planes containing it, and the flag for a
				// plane is named after the plane's other axis: for axis X, the XY plane uses GridY
				// and the XZ plane uses GridZ.
				if(ax.AxisType == AxisTypeEnum.AxisX)
					return ax.GridY;
				if(ax.AxisType == AxisTypeEnum.AxisY)
					return ax.GridX;
				// For axis Z, which does not lie in the XY plane, the getter returns GridZ, while
				// the setter changes nothing.
				return ax.GridZ;
			}
			set
			{
				if(ax.AxisType == AxisTypeEnum.AxisX)
					ax.GridY = value;
				if(ax.AxisType == AxisTypeEnum.AxisY)
					ax.GridX = value;
			}
		}

		/// <summary>
		/// Gets or sets whether grid lines are to appear on the XZ-plane.
		/// </summary>
		[LocalizedDescription("Gets or sets whether grid lines are to appear on the XZ-plane.")]
		public bool IsOnXZPlane
		{
			get
			{
				if(ax.AxisType == AxisTypeEnum.AxisX)
					return ax.GridZ;
				if(ax.AxisType == AxisTypeEnum.AxisZ)
					return ax.GridX;
				// For axis Y the getter returns GridY, while the setter ignores the value.
				return ax.GridY;
			}
			set
			{
				if(ax.AxisType == AxisTypeEnum.AxisX)
					ax.GridZ = value;
				if(ax.AxisType == AxisTypeEnum.AxisZ)
					ax.GridX = value;
			}
		}
		/// <summary>
		/// Gets or sets whether grid lines are to appear on the YZ-plane.
		/// </summary>
		[LocalizedDescription("Gets or sets whether grid lines are to appear on the YZ-plane.")]
		public bool IsOnYZPlane
		{
			get
			{
				if(ax.AxisType == AxisTypeEnum.AxisY)
					return ax.GridZ;
				if(ax.AxisType == AxisTypeEnum.AxisZ)
					return ax.GridY;
				// For axis X the getter returns GridX, while the setter ignores the value.
				return ax.GridX;
			}
			set
			{
				if(ax.AxisType == AxisTypeEnum.AxisY)
					ax.GridZ = value;
				if(ax.AxisType == AxisTypeEnum.AxisZ)
					ax.GridY = value;
			}
		}
		#endregion
	}
	#endregion
}
