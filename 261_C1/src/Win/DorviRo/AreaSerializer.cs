/*
 * Captures the layout and 3D view settings of a chart area with axes in a flat object of XML
 * attributes plus a margin element, so they can be written out and read back by XML serialization.
 * The internal constructor reads the area and its plot area once. The public parameterless
 * constructor gives the default state that deserialization fills in. Points and sizes use (-1,-1)
 * as the unset value, which the Has, ShouldSerialize and Reset methods test against or restore.
 * The boolean, numeric and shading properties carry DefaultValue attributes that match their field
 * initializers, so default values can be left out of the output.
 */
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.Win.DorviRoBase;


namespace C1.Win.DorviRo
{
	/// <summary>
	/// The chart area serialisation class
	/// </summary>
	internal class AreaSerializer
	{
		/// <summary>
		/// Leaves every field at its initializer; XmlSerializer needs a public parameterless
		/// constructor to create the object before it assigns the attributes.
		/// </summary>
		public AreaSerializer()
		{
		}

		internal AreaSerializer(ChartAreaWithAxes area)
		{
			this.LocationDefault = area.LocationDefault;
			this.SizeDefault = area.SizeDefault;
			this.Visible = area.Visible;
			this.PlotVisible = area.GetPlotArea().Visible;

			this.Inverted = area.GetInverted();
			this.PlotAntiAlias = area.GetPlotArea().AntiAlias;
			this.Elevation = area.GetPlotArea().view3D.Elevation;
			this.Rotation = area.GetPlotArea().view3D.Rotation;
			this.Depth = area.GetPlotArea().view3D.Depth;
			this.Shading = area.GetPlotArea().view3D.Shading;
			this.PlotLocation = area.GetPlotArea().LocationDefault;
			this.PlotSize = area.GetPlotArea().SizeDefault;
			// Copies the area's margins into the existing margin instance rather than replacing
			// it, so Margin stays the object created by the field initializer.
			this.Margin.CopyFrom(new C1.Win.DorviRoBase.baseChartMargin(area.Margins.Top, area.Margins.Left, area.Margins.Bottom, area.Margins.Right));
		}

		private Point __LocationDefault = new Point(-1,-1);
		
		[XmlAttribute]
		public Point LocationDefault
		{
			get
			{
				return __LocationDefault;
			}
			set
			{
				__LocationDefault = value;
			}
		}

		/// <summary>
		/// Only the pair (-1,-1) counts as unset: (-1, 5) returns true because Y differs.
		/// </summary>
		public bool HasLocationDefault()
		{
			return __LocationDefault.X != -1 || __LocationDefault.Y != -1;
		}

		public void ResetLocationDefault()
		{
			__LocationDefault = new Point(-1, -1);
		}

		private Size __SizeDefault = new Size(-1,-1);

		[XmlAttribute]
		public Size SizeDefault
		{
			get
			{
				return __SizeDefault;
			}
			set
			{
				__SizeDefault = value;
			}
		}

		public bool HasSizeDefault()
		{
			return __SizeDefault.Width != -1 || __SizeDefault.Height != -1;
		}

		public void ResetSizeDefault()
		{
			__SizeDefault = new Size(-1, -1);
		}

		private bool __Visible = true;

		[XmlAttribute]
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return __Visible;
			}
			set
			{
				__Visible = value;
			}
		}

		private bool __PlotVisible = true;

		[XmlAttribute]
		[DefaultValue(true)]
		public bool PlotVisible
		{
			get
			{
				return __PlotVisible;
			}
			set
			{
				__PlotVisible = value;
			}
		}

		private bool __Inverted = false;

		[XmlAttribute]
		[DefaultValue(false)]
		public bool Inverted
		{
			get
			{
				return __Inverted;
			}
			set
			{
				__Inverted = value;
			}
		}

		
		private bool __PlotAntiAlias = false;

		[XmlAttribute]
		[DefaultValue(false)]
		public bool PlotAntiAlias
		{
			get
			{
				return __PlotAntiAlias;
			}
			set
			{
				__PlotAntiAlias = value;
			}
		}

		private int __Elevation = 0;
		
		[XmlAttribute]
		[DefaultValue(0)]
		public int Elevation
		{
			get
			{
				return __Elevation;
			}
			set
			{
				__Elevation = value;
			}
		}

		private int __Rotation = 0;
		
		[XmlAttribute]
		[DefaultValue(0)]
		public int Rotation
		{
			get
			{
				return __Rotation;
			}
			set
			{
				__Rotation = value;
			}
		}

		private int __Depth = 0;
		
		[XmlAttribute]
		[DefaultValue(0)]
		public int Depth
		{
			get
			{
				return __Depth;
			}
			set
			{
				__Depth = value;
			}
		}

		private ShadingEnum __Shading = ShadingEnum.ColorDark;
		
		[XmlAttribute]
		[DefaultValue(ShadingEnum.ColorDark)]
		public ShadingEnum Shading
		{
			get
			{
				return __Shading;
			}
			set
			{
				__Shading = value;
			}
		}

		/// <summary>
		/// Written as a child element rather than an attribute, since it has no XmlAttribute;
		/// ShouldSerializeMargin leaves it out while its isDefault flag is set.
		/// </summary>
		private C1.Win.DorviRoBase.baseChartMargin __Margin= new C1.Win.DorviRoBase.baseChartMargin();
		
		#region Generate Sort
		public C1.Win.DorviRoBase.baseChartMargin Margin
		{
			get
			{
				return __Margin;
			}
			set
			{
				__Margin = value;
			}
		}
		public bool ShouldSerializeMargin()
		{
			return !__Margin.isDefault;
		}

		#endregion 

		private Point __PlotLocation = new Point(-1,-1);
		
		[XmlAttribute]
		public Point PlotLocation
		{
			get
			{
				return __PlotLocation;
			}
			set
			{
				__PlotLocation = value;
			}
		}

		/// <summary>
		/// XmlSerializer calls this by naming convention, so PlotLocation is written unless both
		/// coordinates are -1.
		/// </summary>
		public bool ShouldSerializePlotLocation()
		{
			return __PlotLocation.X != -1 || __PlotLocation.Y != -1;
		}

		public void ResetPlotLocation()
		{
			__PlotLocation = new Point(-1, -1);
		}

		private Size __PlotSize = new Size(-1,-1);
		
		[XmlAttribute]
		public Size PlotSize
		{
			get
			{
				return __PlotSize;
			}
			set
			{
				__PlotSize = value;
			}
		}

		/// <summary>
		/// Same rule as the plot location: a size of (200, -1) is still written.
		/// </summary>
		public bool ShouldSerializePlotSize()
		{
			return __PlotSize.Width != -1 || __PlotSize.Height != -1;
		}

		public void ResetPlotSize()
		{
			__PlotSize = new Size(-1, -1);
		}
	}
}
