using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Represents a Chart area for the DorviRo. It encapsulates all drawing of the PlotArea, axes, and data
	/// </summary>
	[TypeConverter(typeof(DorviRoBase.dorviRoTypeConverter))]
	public class Area
	{
		internal ChartAreaWithAxes nativeArea;

		PlotArea plotArea;
		Axis axisX, axisY, axisY2;
		Style style;
		Margin margins;
		internal Area(ChartAreaWithAxes area)
		{
			nativeArea = area;
		}
		internal ChartAreaWithAxes NativeArea
		{
			get { return nativeArea; }
		}

        internal static Area FromNativeArea(ChartAreaWithAxes area)
        {
            if (area == null)
                return null;
            else
                return new Area(area);
        }

		#region Public Properties

		/// <summary>
		/// Gets the plot area.
		/// </summary>
		/// <value>The plot area.</value>
		[ChartDescription("Gets the PlotArea object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public PlotArea PlotArea
		{
			get 
			{ 
				if (plotArea == null)
					plotArea = PlotArea.FromPlotCore(nativeArea.GetPlotArea());
				
				return plotArea; 
			}
		}
		
		/// <summary>
		/// Gets the X axis.
		/// </summary>
		/// <value>The X axis.</value>
		[ChartDescription("Gets the X axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Axis AxisX 
		{ 
			get 
			{ 
				if (axisX == null)
					axisX = Axis.FromCore(nativeArea.GetAxisX());
				
				return axisX; 
			}
		}
		
		/// <summary>
		/// Gets the Y axis.
		/// </summary>
		/// <value>The Y axis.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets the Y axis")]
		public Axis AxisY 
		{ 
			get 
			{ 
				if (axisY == null)
					axisY = Axis.FromCore(nativeArea.GetAxisY());
				
				return axisY; 
			}
		}
		
		/// <summary>
		/// Gets the Y2 axis.
		/// </summary>
		/// <value>The Y2 axis.</value>
		[ChartDescription("Gets the Y2 axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Axis AxisY2
		{ 
			get 
			{ 
				if (axisY2 == null)
					axisY2 = Axis.FromCore(nativeArea.GetAxisY2());
				
				return axisY2; 
			}
		}
		
		/// <summary>
		/// Gets the axes.
		/// </summary>
		/// <value>The axes.</value>
		[ChartDescription("Gets the axes collection. This collection contains the X, Y and Y2 axes")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public AxesCollection Axes
		{ 
			get { return nativeArea.GetAxes(); }
		}
		
		/// <summary>
		/// Gets or sets the location.
		/// </summary>
		/// <value>The location.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ChartDescription("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Point Location
		{ 
			get 
			{ 
				if (nativeArea.LocationDefault.X != -1 || nativeArea.LocationDefault.Y != -1) 
				{
					// Part of both the location and the default are defined, need to 
					// presevere calculated values.  Note: this is a special case and should
					// not be encourage.
					int x, y;
					
					if (nativeArea.LocationDefault.X == -1)
						x = nativeArea.Location.X;
					else
						x = nativeArea.LocationDefault.X;

					if (nativeArea.LocationDefault.Y == -1)
						y = nativeArea.Location.Y;
					else
						y = nativeArea.LocationDefault.Y;
					
					return new Point(x, y);
				}
				else
					return nativeArea.Location; 
			}
			set { nativeArea.Location = value; }
		}
		
		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>The size.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		public Size Size
		{ 
			get 
			{ 
				if (nativeArea.SizeDefault.Width != -1 || nativeArea.SizeDefault.Height != -1) 
				{
					// Size holds two pieces of info anyways.  Just allow the defaults
					// to overide the calculated size.
					int x, y;
					
					if (nativeArea.SizeDefault.Width == -1)
						x = nativeArea.Size.Width;
					else
						x = nativeArea.SizeDefault.Width;

					if (nativeArea.SizeDefault.Height == -1)
						y = nativeArea.Size.Height;
					else
						y = nativeArea.SizeDefault.Height;
					
					return new Size(x, y);
				}
				else
					return nativeArea.Size; 
			}
			set { nativeArea.Size = value; }
		}
		
		/// <summary>
		/// Gets or sets the margins.
		/// </summary>
		/// <value>The margins.</value>
		[ChartDescription("Gets or sets the margins of the ChartArea")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Margin Margins
		{ 
			get { if (margins == null)
					  margins = Margin.FromChartMargin(nativeArea.Margins);
				  return margins; 
			}
			set { nativeArea.Margins.CopyFrom(value.chartMargin); }
		}
		/// <summary>
		/// Determines whether [should serialize margins].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [should serialize margins]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeMargins()
		{
			DorviRoBase.Margin m = nativeArea.Margins;
			return  ! (m.IsEmpty);
		}
		
		/// <summary>
		/// Gets or sets the location default.
		/// </summary>
		/// <value>The location default.</value>
		[ChartDescription("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Point LocationDefault
		{ 
			get { return nativeArea.LocationDefault; }
			set { nativeArea.LocationDefault = value; }
		}
		/// <summary>
		/// Determines whether [should serialize location default].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [should serialize location default]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeLocationDefault()
		{
			if (nativeArea.LocationDefault.X == -1)
				return (nativeArea.LocationDefault.Y != -1);

			return true;
		}
		/// <summary>
		/// Resets the location default.
		/// </summary>
		public void ResetLocationDefault()
		{
			nativeArea.LocationDefault = (new Point(-1,-1)); 
		}
		
		/// <summary>
		/// Gets or sets the size default.
		/// </summary>
		/// <value>The size default.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning.")]
		public Size SizeDefault
		{ 
			get { return nativeArea.SizeDefault; }
			set { nativeArea.SizeDefault = value; }
		}
		/// <summary>
		/// Determines whether [should serialize size default].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [should serialize size default]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeSizeDefault()
		{
			if (nativeArea.SizeDefault.Width == -1)
				return (nativeArea.SizeDefault.Height != -1);

			return true;
		}
		/// <summary>
		/// Resets the size default.
		/// </summary>
		public void ResetSizeDefault()
		{
			nativeArea.SizeDefault = (new Size(-1, -1)); ;
		}
		
		/// <summary>
		/// Gets the style.
		/// </summary>
		/// <value>The style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets the ChartArea style. Inherits from the DorviRo style")]
		public Style Style
		{ 
			get { if (style == null)
					  style = Style.Wrap(nativeArea.Style);
				  return style; 
			}
		}
		/// <summary>
		/// Determines whether [should serialize style].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [should serialize style]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeStyle()
		{
			return nativeArea.Style.HasAttributes();
		}
		/// <summary>
		/// Resets the style.
		/// </summary>
		public void ResetStyle()
		{
			nativeArea.Style.ClearAttributes();
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Area"/> is visible.
		/// </summary>
		/// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
		[DefaultValue(true)]
		[XmlAttribute]
		[ChartDescription("Gets or sets the ChartArea visibility")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Visible 
		{ 
			get { return nativeArea.Visible; }
			set { nativeArea.Visible = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Area"/> is inverted.  If
		/// true, the direction of the X and Y axes is swapped.
		/// </summary>
		/// <value><c>true</c> if inverted; otherwise, <c>false</c>.</value>
		[DefaultValue(false)]
		[XmlAttribute]
		[ChartDescription("Gets or sets whether the X and Y axes are inverted (swapped)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Inverted 
		{ 
			get {return nativeArea.GetInverted(); } 
			set { nativeArea.SetInverted(value); }
		}
		
		#endregion
	}
	internal class GradientStyleEditor : GradientStyleEditorBase
	{
		public GradientStyleEditor()
			: base()
		{
		}
	}
}

/// <summary>
/// Paints a preview of a gradient fill in the property grid.
/// </summary>
internal class GradientStyleEditorBase : UITypeEditor
{
	public override bool GetPaintValueSupported(ITypeDescriptorContext context)
	{
		return true;
	}

	public override void PaintValue(PaintValueEventArgs e)
	{
		Color backColor = Color.Black;
		Color backColor2 = Color.White;
		try
		{
			C1.Util.Styles.GradientStyleEnum gradientStyle = (C1.Util.Styles.GradientStyleEnum)e.Value;
			if (e.Context != null && e.Context.Instance != null)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(e.Context.Instance);
				backColor = (Color)properties["BackColor"].GetValue(e.Context.Instance);
				backColor2 = (Color)properties["BackColor2"].GetValue(e.Context.Instance);
			}

			Brush brush = null;
			if (gradientStyle == C1.Util.Styles.GradientStyleEnum.None || backColor2.IsEmpty)
				brush = new SolidBrush(backColor);
			else
				brush = C1.Util.Styles.StyleContext.CreateGradientBrush(backColor, backColor2, e.Bounds, gradientStyle);

			if (brush != null)
			{
				e.Graphics.FillRectangle(brush, e.Bounds);
				brush.Dispose();
			}
		}
		catch
		{
		}
	}
}

namespace C1.Win.DorviRo
{
	internal class HatchStyleEditor : HatchStyleEditorBase
	{
		public HatchStyleEditor()
			: base()
		{
		}
	}
}

/// <summary>
/// Paints a preview of a hatch fill in the property grid.
/// </summary>
internal class HatchStyleEditorBase : UITypeEditor
{
	public override bool GetPaintValueSupported(ITypeDescriptorContext context)
	{
		return true;
	}

	public override void PaintValue(PaintValueEventArgs e)
	{
		Color backColor = Color.Black;
		Color backColor2 = Color.White;
		try
		{
			C1.Util.Styles.HatchStyleEnum hatchStyle = (C1.Util.Styles.HatchStyleEnum)e.Value;
			if (e.Context != null && e.Context.Instance != null)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(e.Context.Instance);
				backColor = (Color)properties["BackColor"].GetValue(e.Context.Instance);
				backColor2 = (Color)properties["BackColor2"].GetValue(e.Context.Instance);
			}

			Brush brush = null;
			if (hatchStyle == C1.Util.Styles.HatchStyleEnum.None || backColor2.IsEmpty)
				brush = new SolidBrush(backColor);
			else
				brush = new HatchBrush((HatchStyle)hatchStyle, backColor2, backColor);

			if (brush != null)
			{
				e.Graphics.FillRectangle(brush, e.Bounds);
				brush.Dispose();
			}
		}
		catch
		{
		}
	}
}
