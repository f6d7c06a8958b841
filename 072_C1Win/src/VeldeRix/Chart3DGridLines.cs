/*
 * An expandable property-grid view of one axis's grid settings. It keeps no state besides the axis
 * and forwards every get and set to it. For a plane that contains the axis, it uses the flag named
 * after the plane's other axis. For the plane perpendicular to the axis, the getter falls back to
 * the axis's own flag and the setter does nothing.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGridLines
	{
		/// <summary>
		/// Every accessor dereferences the axis, so it must be set before any property is read.
		/// </summary>
		internal Chart3DGridLines(Chart3DAxis axis)
		{
			SetAxis( axis );
		}

		private Chart3DAxis axis;

		internal void SetAxis(Chart3DAxis axis)
		{
			this.axis = axis;
		}

		[C1Description("Grid line style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DLineStyle Style
		{
			get { return this.axis.GridStyle; }
			set { this.axis.GridStyle = value; }
		}

		[C1Description("Gets or sets whether grid lines are to appear on the XY-plane.")]
		public bool IsOnXYPlane
		{
			// For example, an X axis reads GridY and a Y axis reads GridX. A Z axis, which does
			// not lie in this plane, reads its own GridZ.
			get
			{
				if( this.axis.AxisType == AxisTypeEnum.AxisX ) return this.axis.GridY;
				if( this.axis.AxisType == AxisTypeEnum.AxisY ) return this.axis.GridX;
				return this.axis.GridZ;
			}
			// Only X and Y axes write a flag; on a Z axis the assignment is dropped and the getter
			// keeps returning GridZ.
			set
			{
				if( this.axis.AxisType == AxisTypeEnum.AxisX ) this.axis.GridY = value;
				if( this.axis.AxisType == AxisTypeEnum.AxisY ) this.axis.GridX = value;
			}
		}

		[C1Description("Gets or sets whether grid lines are to appear on the XZ-plane.")]
		public bool IsOnXZPlane
		{
			get
			{
				if( this.axis.AxisType == AxisTypeEnum.AxisX ) return this.axis.GridZ;
				if( this.axis.AxisType == AxisTypeEnum.AxisZ ) return this.axis.GridX;
				return this.axis.GridY;
			}
			// Only X and Z axes write a flag; on a Y axis the assignment is dropped.
			set
			{
				if( this.axis.AxisType == AxisTypeEnum.AxisX ) this.axis.GridZ = value;
				if( this.axis.AxisType == AxisTypeEnum.AxisZ ) this.axis.GridX = value;
			}
		}

		[C1Description("Gets or sets whether grid lines are to appear on the YZ-plane.")]
		public bool IsOnYZPlane
		{
			get
			{
				if( this.axis.AxisType == AxisTypeEnum.AxisY ) return this.axis.GridZ;
				if( this.axis.AxisType == AxisTypeEnum.AxisZ ) return this.axis.GridY;
				return this.axis.GridX;
			}
			// Only Y and Z axes write a flag; on an X axis the assignment is dropped.
			set
			{
				if( this.axis.AxisType == AxisTypeEnum.AxisY ) this.axis.GridZ = value;
				if( this.axis.AxisType == AxisTypeEnum.AxisZ ) this.axis.GridY = value;
			}
		}
	}
}
