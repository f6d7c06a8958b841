using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// The object holding view parameters of <see cref="VeldeRix"/> control.
	/// Allows to switch between different view modes of <see cref="VeldeRix"/> control
	/// programmatically or via Designer.
	/// </summary>
	[TypeConverter(typeof(Chart3DViewTypeConverter))]
	[Editor(typeof(Chart3DViewEditor), typeof(UITypeEditor))]
	public class Chart3DView : INotifyChanges
	{
		#region private fields
		private double						perspective				= 2.5;
		internal float						TextScale = 0.01F;
		private double						angleX					= QuarterPi;
		private double						angleY;
		private double						angleZ					= 3.0*QuarterPi;
		private double						horizontalShift;
		private double						verticalShift;
		private double						xScale					= 1.0;
		private double						yScale					= 1.0;
		private Color						backColor;
		private Color						foreColor;
		private Font						axisTitleFont;
		private Font						axisFont;
		private TextRotationEnum			textRotation			= TextRotationEnum.Rot3D;
		private bool						boxed;
		private float						flatness				= 0.0000001F;
		private double						viewportScale			= 1.0;
		internal Matrix						ScreenMatrix;
		internal Matrix						InverseScreenMatrix;
		internal veldeRixVector[]			CubeVertices;
		internal veldeRixVector[]			ProjectedVertices;
		internal veldeRixVector			CameraOffset;
		internal veldeRixVector			CameraPoint;
		internal int						FrontVertexIndex, BackVertexIndex;
		internal double						MinX, MinY, MinZ;
		internal double						MaxX, MaxY, MaxZ;
		private double						extentX					= 2.0;
		private double						extentY					= 2.0;
		private double						extentZ					= 2.0;
		private double						originX					= -1.0;
		private double						originY					= -1.0;
		private double						originZ					= -1.0;
		internal Matrix2					ProjectionMatrix;
		internal Matrix2					CameraMatrix;
		internal Matrix2					RotationMatrix;
		internal Matrix2					InverseRotationMatrix;
		internal Matrix2					ZoomMatrix;
		internal Matrix2					ViewMatrix;
		internal Matrix2					FinalMatrix;
		internal Matrix2					WorldMatrix;
		internal Chart3DArea				ChartArea;
		private baseChartStyle				baseStyle;
		internal RectangleF					ViewBounds;
		private bool						isInteractive;
		private PreviewMethodEnum			previewMethod;
		private bool						planeOrder				= true;
		private bool						surfaceOrder			= true;
		internal bool						boundsFitted			= true;
		private bool						autoFit;
		internal bool						MatrixChanged			= true;
		internal Pen						OutlinePen				= new Pen(Color.Empty, 0.0f);
	    private RotateEventHandler beforeRotate;
		private RotateEventHandler				afterRotate;
        private Chart3DProjection floor;
        private Chart3DProjection ceiling;

		private Chart3DInteraction interaction;
		internal static	double						DegreesToRadians		= Math.PI / 180;
		internal static	double						RadiansToDegrees		= 1 / DegreesToRadians;
		internal static	double						QuarterPi				= 0.78539816339744828;
		internal static	double						InverseSqrt2			= 1 / Math.Sqrt(2);
		/// <summary>
		/// Each row lists the four CubeVertices indices of one face in drawing order; any change to
		/// the vertex list in AttachArea must keep these rows consistent.
		/// </summary>
		internal static int[,] CubeFaces = new int[6, 4] {
														{0, 1, 2, 3},
														{4, 5, 6, 7},
														{0, 7, 6, 1},
														{2, 5, 4, 3},
														{0, 3, 4, 7},
														{1, 6, 5, 2}
													};
		/// <summary>
		/// Index i maps to the vertex diagonally across the cube, e.g. 0 (-1,-1,-1) pairs with 5
		/// (1,1,1); the table must stay in sync with the vertex order in AttachArea.
		/// </summary>
		internal static	int[]						OppositeVertexIndex = new int[] {5, 4, 7, 6, 1, 0, 3, 2};
		#endregion
		#region Icomponent methods

		internal Chart3DView()
		{
		}

		internal Chart3DView(baseChartStyle style, Chart3DArea area)
		{
			// The style argument is not used; the base style always comes from the area.
			AttachArea(area);
		}

		internal void AttachArea(Chart3DArea area)
		{
			baseStyle = area.baseStyle;
			// A view restored before attaching may already have bounds; those are kept.
			if (ViewBounds.IsEmpty)
			{
				ViewBounds = new RectangleF(-3f, 3f, 6f, 6f);
			}
			ScreenMatrix = new Matrix();
			InverseScreenMatrix = new Matrix();
			CameraOffset = new veldeRixVector();
			CameraPoint = new veldeRixVector();
			ProjectionMatrix = new Matrix2();
			CameraMatrix = new Matrix2();
			RotationMatrix = new Matrix2();
			InverseRotationMatrix = new Matrix2();
			ZoomMatrix = new Matrix2();
			ViewMatrix = new Matrix2();
			FinalMatrix = new Matrix2();
			WorldMatrix = new Matrix2();
			CubeVertices = new veldeRixVector[]
				{
					new veldeRixVector(-1.0, -1.0, -1.0),
					new veldeRixVector(-1.0, -1.0, 1.0),
					new veldeRixVector(-1.0, 1.0, 1.0),
					new veldeRixVector(-1.0, 1.0, -1.0),
					new veldeRixVector(1.0, 1.0, -1.0),
					new veldeRixVector(1.0, 1.0, 1.0),
					new veldeRixVector(1.0, -1.0, 1.0),
					new veldeRixVector(1.0, -1.0, -1.0)
				};
			ProjectedVertices = new veldeRixVector[8];
			if (axisTitleFont == null)
			{
				axisTitleFont = new Font(baseStyle.Font.FontFamily, 12f, baseStyle.Font.Style, GraphicsUnit.World);
			}
			if (axisFont == null)
			{
				axisFont = new Font(baseStyle.Font.FontFamily, 10f, baseStyle.Font.Style, GraphicsUnit.World);
			}
			// Existing floor and ceiling objects, e.g. deserialized ones, are re-owned by the area
			// rather than replaced.
			if (ceiling != null)
			{
				ceiling.SetOwner(area);
			}
			else
			{
				ceiling = new Chart3DProjection((INotifyChanges) area);
			}
			if (floor != null)
			{
				floor.SetOwner(area);
			}
			else
			{
				floor = new Chart3DProjection((INotifyChanges) area);
			}
			ChartArea = area;
			// Matrices must exist before the interaction object is created.
			RebuildMatrices();
			interaction = new Chart3DInteraction(ChartArea, this);
			// Re-applies a saved interactive flag now that the interaction object exists to hook
			// events.
			if (isInteractive)
			{
				IsInteractive = true;
			}
			OutlinePen.Color = ForeColor;
		}

		/// <summary>
		/// Sets all transformation parameters to default values.
		/// </summary>
		/// <remarks>
		/// The <see cref="M:ResetTransformation()"/> method resets view parameters to the default settings.
		/// </remarks>
		public void ResetTransformation()
		{
			perspective = 2.5;
			flatness = 0.001F;
			// Goes through RaiseRotate so rotate handlers see the reset to the default angles (45,
			// 0, 135 degrees).
			RaiseRotate(new RotateEventArgs((float) QuarterPi, 0, (float) (3.0 * QuarterPi)));
			ApplyViewport(new ViewportChangeEventArgs(0f, 0f, 1f));
			xScale = 1.0;
			yScale = 1.0;
			View3D = View3DEnum.Default;
		}

		#endregion

		#region View transformers

		/// <summary>
		/// The <see cref="Chart3DView"/> class defines the view parameters of a 3-D view, 
		/// such as perspective, horizontal shift, and vertical shift.
		/// </summary>
		[DefaultValue((float) 0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Horizontal shift")]
		[XmlAttribute]
		public virtual float ViewportHorizontalShift
		{
			get
			{
				return (float) horizontalShift;
			}
			set
			{
				horizontalShift = value;
				NotifyChanges();
			}
		}

		[XmlAttribute]
		[DefaultValue(1)]
		internal double ShiftX
		{
			get
			{
				return horizontalShift;
			}
			set
			{
				horizontalShift = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// The <see cref="Chart3DView"/> class defines the view parameters of a 3-D view,
		/// such as perspective, horizontal shift, and vertical shift.
		/// </summary>
		[DefaultValue((float) 0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Vertical shift")]
		[XmlAttribute]
		public virtual float ViewportVerticalShift
		{
			get
			{
				return (float) verticalShift;
			}
			set
			{
				verticalShift = value;
				NotifyChanges();
			}
		}

		[DefaultValue(0)]
		[XmlAttribute]
		internal double ShiftY
		{
			get
			{
				return verticalShift;
			}
			set
			{
				verticalShift = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// The <see cref="Chart3DView"/> class defines the view parameters of a 3-D view,
		/// such as perspective, horizontal shift, and vertical shift.
		/// </summary>
		[DefaultValue((float) 1)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Scale of chart view")]
		[XmlAttribute]
		public virtual float ViewportScale
		{
			get
			{
				return (float) viewportScale;
			}
			set
			{
				// Zero or negative scales are ignored, since the view size is divided by this
				// value.
				if (value>0)
				{
					viewportScale = value;
					RebuildMatrices();
					NotifyChanges();
				}
			}
		}

		[DefaultValue(1)]
		[XmlAttribute]
		internal double Scale
		{
			get
			{
				return viewportScale;
			}
			set
			{
				if (value>0)
				{
					viewportScale = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets a perspective expressed in float value.
		/// </summary>
		/// <remarks>
		/// <para>The perspective must be a value greater than or equal to 
		/// one. A value of 1.0 coresponds to a 3-D axonometric projection 3
		/// and dictacts that there is no perspective distortion applied to the
		/// view (image).</para>
		/// 
		/// <para>Values greater than 1000 imitate a closer view, for example 
		/// looking at the chart through a telescope. A value of 10000, for example, 
		/// corresponds to orthogonal perspective, in which the image surface 
		/// is perpendicular to the viewing direction. This allows you to look at 
		/// a 3-D chart as though you were looking at an individual face of the 
		/// chart.</para>
		/// 
		/// <para>Values equal to 500 create an isometric projection, simulating 
		/// an actual view of 3-D data as you would see it in the real world. 
		/// You can obtain this effect by clicking the Isometric button.</para>
		/// 
		/// This property has no effect in two-dimensional rendering surfaces.
		/// </remarks>
		[DefaultValue((float) 2.5)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Perspective of 3-D view")]
		public float Perspective
		{
			get
			{
				return (float) perspective;
			}
			set
			{
				// Values of 1 or less are ignored and values above 10000 are clamped; 10000 is the
				// level that IsOrthographic treats as parallel projection.
				if (value>1f)
				{
					if (value>10000)
					{
						value = 10000;
					}
					perspective = value;
					RebuildMatrices();
				}
			}
		}

		/// <summary>
		/// Gets or sets an Euler angle expressed in degrees, describing a 
		/// coordinate system's rotation around its x-axis.
		/// </summary>
		/// <remarks>
		/// <para>The <see cref="RotationX"/> property specifies the amount 
		/// by which the x-axis is rotated away from its default viewing 
		/// position. During rendering, a value of -90 or 90 causes the 
		/// chart to be viewed edge-on. Values greater than 90 or less than 0
		/// can be used to render the chart upside-down. Values greater than 
		/// 180 or less than -180 are not recommended. 
		/// </para>
		/// <note type="note">
		/// The value of the <see cref="RotationX"/> property is not normalized 
		/// into a range of -180 degrees to 180 degrees. 
		/// </note>
		/// </remarks>
		/// <example>
		/// This example illustrates changing the rotation around the x-axis by typing a 
		/// new value into a numeric updown control. The new value of 
		/// <see cref="RotationX"/> affects all subsequent drawing.
		/// <code lang="CS">
		/// void ChangeAngleX(double newAngle)
		/// {
		///		// just setting the new angle will trigger negotiation
		///		Chart3DView.RotationX == newAngle;
		/// }
		/// </code>
		/// <code lang="VB">
		/// Private Sub ChangeAngleX(ByVal newAngle As Object)
		///		' just setting the new angle will trigger negotiation
		///		Chart3DView.RotationX = newAngle
		/// End Sub
		/// </code>
		/// </example>
		[XmlAttribute]
		[LocalizedDescription("Rotation around X-axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(45)]
		public virtual int RotationX
		{
			get
			{
				return (int) Math.Round(angleX * RadiansToDegrees, 0);
			}
			set
			{
				// The comparison is on rounded degrees, so a setting that rounds to the current
				// angle does nothing.
				if (value != RotationX)
				{
					// The remainder keeps the sign, so -370 becomes -10 degrees rather than 350.
					angleX = (value % 360) * DegreesToRadians;
					RaiseRotate(new RotateEventArgs((float) angleX, (float) angleY, (float) angleZ));
				}
			}
		}

		/// <summary>
		/// Gets or sets an Euler angle expressed in degrees, describing a 
		/// coordinate system's rotation around its y-axis.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The <see cref="RotationY"/> property specifies the amount 
		/// by which the y-axis is rotated away from its default viewing 
		/// position. During rendering, a value of -90 or 90 causes the 
		/// chart to be viewed edge-on.  Values greater than 90 or less than 0
		/// can be used to render the chart upside-down. Values greater than 
		/// 180 or less than -180 are not recommended.
		/// </para>
		/// <note type="note">
		/// The value of the <see cref="RotationY"/> property is not normalized 
		/// into a range of -180 degrees to 180 degrees. 
		/// </note>
		/// </remarks>
		/// <example>
		/// This example illustrates changing the rotation around the 
		/// y-axis by typing a new value into a numeric updown control. The 
		/// new value of <see cref="RotationY"/> affects all subsequent drawing.
		/// <code lang="CS">
		/// void ChangeAngleY(double newAngle)
		/// {
		///		// just setting the new angle will trigger negotiation
		///		Chart3DView.RotationY == newAngle;
		/// }
		/// </code>
		/// <code lang="VB">
		/// Private Sub ChangeAngleY(ByVal newAngle As Object)
		///		' just setting the new angle will trigger negotiation
		///		Chart3DView.RotationY = newAngle
		/// End Sub
		/// </code>
		/// </example>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(0)]
		[LocalizedDescription("Rotation around Y-axis")]
		public virtual int RotationY
		{
			get
			{
				return (int) Math.Round(angleY * RadiansToDegrees, 0);
			}
			set
			{
				if (value != RotationY)
				{
					angleY = (value % 360) * DegreesToRadians;
					RaiseRotate(new RotateEventArgs((float) angleX, (float) angleY, (float) angleZ));
				}
			}
		}

		/// <summary>
		/// Gets or sets an Euler angle expressed in degrees, describing a 
		/// coordinate system's rotation around its z-axis.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The <see cref="RotationZ"/> property specifies the amount by 
		/// which the z-axis is rotated away from its default viewing 
		/// position. During rendering, a value of -90 or 90 
		/// causes the chart to be viewed edge-on. Values greater than 90 or
		/// less than 0 can be used to render the chart upside-down. Values
		/// greater than 180 or less than -180 are not recommended.
		/// </para>
		/// <note type="note">
		/// The value of the <see cref="RotationZ"/> property is not normalized 
		/// into a range of -180 degrees to 180 degrees. 
		/// </note>
		/// </remarks>
		/// <example>
		/// This example illustrates changing the rotation around the 
		/// z-axis by typing a new value into a numeric updown control. The 
		/// new value of <see cref="RotationZ"/> affects all subsequent drawing.
		/// <code lang="CS">
		/// void ChangeAngleZ(double newAngle)
		/// {
		///		// just setting the new angle will trigger negotiation
		///		Chart3DView.RotationZ == newAngle;
		/// }
		/// </code>
		/// <code lang="VB">
		/// Private Sub ChangeAngleZ(ByVal newAngle As Object)
		///		' just setting the new angle will trigger negotiation
		///		Chart3DView.RotationZ = newAngle
		/// End Sub
		/// </code>
		/// </example>
		[XmlAttribute]
		[LocalizedDescription("Rotation around Z-axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(135)]
		public virtual int RotationZ
		{
			get
			{
				return (int) Math.Round(angleZ * RadiansToDegrees, 0);
			}
			set
			{
				if (value != RotationZ)
				{
					angleZ = (value % 360) * DegreesToRadians;
					RaiseRotate(new RotateEventArgs((float) angleX, (float) angleY, (float) angleZ));
				}
			}
		}

		/// <summary>
		/// The <see cref="Chart3DView"/> class defines the view parameters of a 3-D view, 
		/// such as perspective, horizontal shift, and vertical shift.
		/// </summary>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Background color of 3-D cube")]
		public virtual Color BackColor
		{
			get
			{
				if (backColor.IsEmpty && baseStyle != null)
				{
					return baseStyle.BackColor;
				}
				return backColor;
			}
			set
			{
				// A colour equal to the style's colour is not stored while a style is attached, so
				// the view keeps following the style.
				if (baseStyle != null && !value.Equals(baseStyle.BackColor))
				{
					backColor = value;
					NotifyChanges();
				}
				else if (!value.IsEmpty)
				{
					backColor = value;
				}
			}
		}

		/// <summary>
		/// Specifies whether the client should serialize the <see cref="BackColor"/>
		///  property.
		/// </summary>
		/// <returns>
		/// If this function returns <see langword="true"/>, the client should serialize
		/// the value of the <see cref="BackColor"/> property. If the method returns
		/// <see langword="false"/>, the client should not serialize the value of the
		/// <see cref="BackColor"/> property.
		/// </returns>
		public bool ShouldSerializeBackColor()
		{
			return !backColor.IsEmpty;
		}



		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Foreground color of 3-D cube")]
		public virtual Color ForeColor
		{
			get
			{
				if (foreColor.IsEmpty && baseStyle != null)
				{
					return baseStyle.ForeColor;
				}
				return foreColor;
			}
			set
			{
				if (baseStyle != null)
				{
					if (!value.Equals(baseStyle.ForeColor))
					{
						foreColor = value;
						OutlinePen.Color = foreColor;
					}
					else
					{
						OutlinePen.Color = baseStyle.ForeColor;
						foreColor = Color.Empty;
					}
					NotifyChanges();
				}
				else if (!value.IsEmpty)
				{
					foreColor = value;
					OutlinePen.Color = foreColor;
				}
			}
		}

		/// <summary>
		/// Specifies whether the client should serialize the <see cref="ForeColor"/>
		///  property.
		/// </summary>
		/// <returns>
		/// If this function returns <see langword="true"/>, the client should serialize
		/// the value of the <see cref="ForeColor"/> property. If the method returns
		/// <see langword="false"/>, the client should not serialize the value of the
		/// <see cref="ForeColor"/> property.
		/// </returns>
		public bool ShouldSerializeForeColor()
		{
			return !foreColor.IsEmpty;
		}



		[XmlAttribute]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font AxisTitleFont
		{
			get
			{
				return axisTitleFont;
			}
			set
			{
				// Fonts are converted to world units because labels are drawn in world space and
				// scaled with the view.
				if (value.Unit != GraphicsUnit.World)
				{
					axisTitleFont = new Font(value.FontFamily, value.Size, value.Style, GraphicsUnit.World);
				}
				else
				{
					axisTitleFont = value;
				}
				RebuildMatrices();
			}
		}

		/// <summary>
		/// Specifies whether the client should serialize the <see cref="AxisTitleFont"/>
		///  property.
		/// </summary>
		/// <returns>
		/// If this function returns <see langword="true"/>, the client should serialize
		/// the value of the <see cref="AxisTitleFont"/> property. If the method returns
		/// <see langword="false"/>, the client should not serialize the value of the
		/// <see cref="AxisTitleFont"/> property.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeAxisTitleFont()
		{
			if (axisTitleFont!=null)
			{
				if (baseStyle!=null)
				{
					// The font is serialized only when it differs from the one AttachArea builds
					// from the style at size 12.
					if (!(axisTitleFont.Size==12 && axisTitleFont.FontFamily.Equals(baseStyle.Font.FontFamily) && axisTitleFont.Style==baseStyle.Font.Style))
					{
						return true;
					}
					return false;
				}
				return true;
			}
			return false;
		}

		[XmlAttribute]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font AxisFont
		{
			get
			{
				return axisFont;
			}
			set
			{
				if (value.Unit != GraphicsUnit.World)
				{
					axisFont = new Font(value.FontFamily, value.Size, value.Style, GraphicsUnit.World);
				}
				else
				{
					axisFont = value;
				}
				RebuildMatrices();
				if (ChartArea != null && ChartArea.AxisCollection!=null)
				{
					ChartArea.AxisCollection.UpdateAxes();
				}
			}
		}

		/// <summary>
		/// Specifies whether the client should serialize the <see cref="AxisFont"/>
		///  property.
		/// </summary>
		/// <returns>
		/// If this function returns <see langword="true"/>, the client should serialize
		/// the value of the <see cref="AxisFont"/> property. If the method returns
		/// <see langword="false"/>, the client should not serialize the value of the
		/// <see cref="AxisFont"/> property.
		/// </returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAxisFont()
		{
			if (axisFont!=null)
			{
				if (baseStyle!=null)
				{
					// Same rule as AxisTitleFont, with the default size 10.
					if (!(axisFont.Size==10 && axisFont.FontFamily.Equals(baseStyle.Font.FontFamily) && axisFont.Style==baseStyle.Font.Style))
					{
						return true;
					}
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// The <see cref="TextRotation"/> property determines how axis labels 
		/// will be rotated in 3-D cube.
		/// </summary>
		[DefaultValue(TextRotationEnum.Rot3D)]
		[LocalizedDescription("Text rotation in 3D cube.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TextRotationEnum TextRotation
		{
			get
			{
				return textRotation;
			}
			set
			{
				textRotation = value;
				NotifyChanges();
			}
		}



		/// <summary>
		/// The <see cref="Ceiling"/> property determines how the ceiling of 
		/// 3-D cube will be displayed.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the ceiling object")]
		public Chart3DProjection Ceiling
		{
			get
			{
				return ceiling;
			}
			set
			{
				ceiling = value;
			}
		}

		/// <summary>
		/// Specifies whether the client should serialize the <see cref="Ceiling"/>
		///  property.
		/// </summary>
		/// <returns>
		/// If this function returns <see langword="true"/>, the client should serialize
		/// the value of the <see cref="Ceiling"/> property. If the method returns
		/// <see langword="false"/>, the client should not serialize the value of the
		/// <see cref="Ceiling"/> property.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeCeiling()
		{
			return ceiling.isComplex;
		}


		/// <summary>
		/// The <see cref="Floor"/> property determines how the floor of 3-D
		/// cube will be displayed.
		/// </summary>
		[LocalizedDescription("Gets the floor object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DProjection Floor
		{
			get
			{
				return floor;
			}
			set
			{
				floor = value;
			}
		}

		/// <summary>
		/// Specifies whether the client should serialize the <see cref="Floor"/>
		///  property.
		/// </summary>
		/// <returns>
		/// If this function returns <see langword="true"/>, the client should serialize
		/// the value of the <see cref="Floor"/> property. If the method returns
		/// <see langword="false"/>, the client should not serialize the value of the
		/// <see cref="Floor"/> property.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeFloor()
		{
			return floor.isComplex;
		}

		/// <summary>
		/// The <see cref="IsInteractive"/> property determines whether user
		/// have to possibility of changing the view of the control with 
		/// mouse or keyboard.
		/// </summary>
		/// <remarks>
		/// Default value is false. 
		/// If you set this property to true, you 
		/// can rotate the 3-D cube, as well as scale and shift the chart 
		/// object.
		/// </remarks>
		/// <example>
		/// The following method sets the <see cref="Chart3DView"/>.<see cref="C1.Win.VeldeRix.Chart3DView.IsInteractive"/> property 
		/// by enumerating 
		/// through the ViewInteractionEnum enumeration.
		/// <code lang="CS">
		/// private void EnumerateViewInteractions(){
		///		foreach (ViewInteractionEnum viewInteract in Enum.GetValues(typeof(ViewInteractionEnum))){
		///			veldeRix1.Chart3DView.Interaction = viewInteract;	// Enable orbiting camera
		///			return;
		///		}
		/// }
		/// </code>
		/// <code lang="VB">
		/// Private Sub EnumerateViewInteractions()
		/// 	Dim viewInteract As ViewInteractionEnum
		/// 	For Each viewInteract In [Enum].GetValues(GetType(ViewInteractionEnum))
		/// 		VeldeRix1.Chart3DView.Interaction = viewInteract
		/// 		' Enable orbiting camera
		/// 		Return
		/// 	Next viewInteract
		/// End Sub
		/// </code>
		/// </example>
		[XmlAttribute]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Is chart view interactive")]
		public bool IsInteractive
		{
			get
			{
				return isInteractive;
			}
			set
			{
				isInteractive = value;
				if (interaction != null)
				{
					interaction.HookEvents(isInteractive);
				}
			}
		}

		/// <summary>
		/// The <see cref="Interaction"/> property determines the object 
		/// responsible for view interactions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Chart3DInteraction Interaction
		{
			get
			{
				return interaction;
			}
		}

		/// <summary>
		/// The <see cref="XScale"/> property describes the chart cube 
		/// horizontal magnification.
		/// </summary>
		[DefaultValue((float) 1)]
		[XmlAttribute]
		[LocalizedDescription("Scale X-axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public float XScale
		{
			get
			{
				return (float) xScale;
			}
			set
			{
				// Scales outside 0.01..1000 are ignored.
				if (value>=0.01f && value<=1000)
				{
					xScale = value;
					RebuildMatrices();
				}
			}
		}

		/// <summary>
		/// The <see cref="YScale"/> property describes the chart cube
		/// vertical magnification.
		/// </summary>
		[DefaultValue((float) 1)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Scale Y-axis")]
		public float YScale
		{
			get
			{
				return (float) yScale;
			}
			set
			{
				if (value>=0.01f && value<=1000)
				{
					yScale = value;
					RebuildMatrices();
				}
			}
		}

		/// <summary>
		/// The <see cref="PreviewMethod"/> property determines what 
		/// image will be shown while some animation methods are working 
		/// (scaling, scrolling, etc.).
		/// </summary>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Preview method")]
		[DefaultValue(PreviewMethodEnum.PreviewAxes)]
		public PreviewMethodEnum PreviewMethod
		{
			get
			{
				return previewMethod;
			}
			set
			{
				previewMethod = value;
			}
		}

		/// <summary>
		/// The <see cref="Boxed"/> property determines whether the full 
		/// 3-D cube will be visible or only the outer boundary.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets whether the full plotting cube is shown.")]
		[DefaultValue(false)]
		[XmlAttribute]
		public bool Boxed
		{
			get
			{
				return boxed;
			}
			set
			{
				boxed = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Restores the 3-D view with the settings from state.
		/// </summary>
		/// <param name="state">A source of settings to restore.</param>
		/// <remarks>
		/// <para>The <see cref="Restore(Chart3DViewState)"/> method 
		/// restores axes properties, style of chart 3-D cube, style of 3-D
		/// cube's ceiling and floor, horizontal, vertical scales, 
		/// perspective, and view angles from state object. The state 
		/// information can be serialized using the <see cref="C1.Win.VeldeRix.Chart3DIO.SaveViewState"/> 
		/// and restored with the <see cref="C1.Win.VeldeRix.Chart3DIO.LoadViewState"/> method of the 
		/// <see cref="C1.Win.VeldeRix.Chart3DIO"/> class.</para>
		/// <note type="note">
		/// Floor, ceiling, and other chart style defaults are defined by a platform-based 
		/// <see cref="C1.Win.VeldeRix.Chart3DViewState"/> object.
		/// </note>
		/// </remarks>
		public void Restore(Chart3DViewState state)
		{
			ViewState = state;
		}

		/// <summary>
		/// Saves the state of 3-D view.
		/// </summary>
		/// <remarks>
		/// <para>The state of the 3-D view is represented with an 
		/// <see cref="C1.Win.VeldeRix.Chart3DViewState"/>, which contains all axes 
		/// properties, style of chart 3-D cube, style of 3-D cube's 
		/// ceiling and floor, horizontal, vertical scales, perspective,
		/// and view angles of a chart, but does not contain the data. 
		/// All values in state object are saved in the measurement unit, 
		/// which is used in the <see cref="VeldeRix"/> control.</para>
		/// 
		/// <para>To select where to save <see cref="M:Save()"/> method
		/// results use the <see cref="C1.Win.VeldeRix.Chart3DIO"/> object.</para>
		/// </remarks>
		/// <returns>A <see cref="C1.Win.VeldeRix.Chart3DViewState"/> representing the 
		/// current state of view.</returns>
		public Chart3DViewState Save()
		{
			return ViewState;
		}

		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets view parameters.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Chart3DViewState ViewState
		{
			get
			{
				Chart3DViewState state = new Chart3DViewState(RotationX, RotationY, RotationZ, perspective,
					viewportScale, horizontalShift, verticalShift, xScale, yScale);
				// ViewBounds is saved only when the viewport is zoomed or shifted, matching
				// UpdateViewBounds, which freezes the bounds in that case.
				if (viewportScale != 1 || horizontalShift != 0 || verticalShift != 0)
				{
					state.emptyRectangle = ViewBounds;
				}
				return state;
			}
			set
			{
				// The angles are set directly rather than through RaiseRotate, so restoring a
				// state raises no rotate events.
				angleX = ((value.RotationX % 360) * DegreesToRadians);
				angleY = ((value.RotationY % 360) * DegreesToRadians);
				angleZ = ((value.RotationZ % 360) * DegreesToRadians);
				perspective = value.Perspective;
				viewportScale = value.ViewportScale;
				horizontalShift = value.ViewportHorizontalShift;
				verticalShift = value.ViewportVerticalShift;
				xScale = value.XScale;
				yScale = value.YScale;
				// An empty rectangle in the state means the bounds were not frozen, so the current
				// bounds are kept.
				if (!value.emptyRectangle.IsEmpty)
				{
					ViewBounds = value.emptyRectangle;
				}
				RebuildMatrices();
			}
		}

		/// <summary>
		/// The <see cref="View3D"/> property determines the view how control
		/// can be rotating in 3D.
		/// </summary>
		/// <remarks>
		/// A user can set one of predefined members of the View3DEnum 
		/// enumeration, or create a custom 3D view using the properties 
		/// of the <see cref="C1.Win.VeldeRix.Chart3DView"/> class.
		/// </remarks>
		/// <example>
		/// The following method sets the <see cref="View3D"/> property
		/// by enumerating through the View3DEnum enumeration.
		/// <code lang="CS">
		/// private void EnumerateViewPredefine(){
		///		foreach (View3DEnum Predef in Enum.GetValues(typeof(View3DEnum))){
		///			veldeRix1.Chart3DView.View3D = Predef;
		///		}
		///		veldeRix1.Chart3DView.View3D = View3DEnum.Custom;
		///	}
		/// </code>
		/// <code lang="VB">
		/// Private Sub EnumerateViewPredefine()
		/// 	Dim Predef As View3DEnum
		/// 	For Each Predef In [Enum].GetValues(GetType(View3DEnum))
		/// 		VeldeRix1.Chart3DView.View3D = Predef
		/// 	Next Predef
		/// 	VeldeRix1.Chart3DView.View3D = View3DEnum.Custom
		/// End Sub
		/// </code>
		/// </example>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets predefined view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public View3DEnum View3D
		{
			get
			{
				return Chart3DViewState.GetViewEnum(ViewState);
			}
			set
			{
				if (value!= View3DEnum.Custom)
				{
					int i = (int) value;
					// Preset indices beyond the table are ignored, and Custom never changes the
					// view.
					if (i<Chart3DViewState.presetViews.Length)
					{
						ViewState = Chart3DViewState.presetViews[i];
					}
				}
			}
		}
		#endregion 

		internal bool HasViewportShift()
		{
			return viewportScale!=1 || horizontalShift!=0 || verticalShift!=0;
		}

		#region AutoFit
		/// <summary>
		/// Gets or sets whether the x/y ratio for 2D projection is calculated 
		/// automatically.
		/// </summary>
		/// <remarks>
		/// If False, the X/Y ratio is defined with XScale, YScale properties.
		/// If True, the X/Y ratio is defined automatically.
		/// </remarks>
		[LocalizedDescription("Gets or sets whether the x/y ratio for 2D projection is calculated automatically.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool AutoFit
		{
			get
			{
				return autoFit;
			}
			set
			{
				if (autoFit!=value)
				{
					autoFit = value;
					RebuildMatrices();
				}
			}
		}
		#endregion

		#region Misc class methods
		/// <summary>
		/// Returns a string with the rotation angles of the view.
		/// </summary>
		/// <returns>A <see cref="String"/> containing the rotation angles around the three axes.</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "RotX:{0}, RotY:{1}, RotZ:{2}", new object[]
				{
					this.RotationX, this.RotationY, this.RotationZ
				});
		}

		#endregion 

		internal bool PlaneOrder
		{
			get
			{
				return planeOrder;
			}
		}

		internal bool SurfaceOrder
		{
			get
			{
				return surfaceOrder;
			}
		}

		#region INotifyChanges methods
		/// <summary>
		/// Notifies owner of object for changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (ChartArea != null)
			{
				ChartArea.Invalidate();
			}
		}
		#endregion

		#region private methods
		private void UpdateFinalMatrix()
		{
			FinalMatrix.SetIdentity();
			FinalMatrix.Multiply(ViewMatrix);
			FinalMatrix.Multiply(ProjectionMatrix);
			CameraOffset.x = 0;
			CameraOffset.y = 0;
			// The camera sits at twice the perspective distance along the view axis, rotated back
			// into model space and then mapped into axis coordinates by CameraMatrix.
			CameraOffset.z = 2 * perspective;
			CameraOffset.Multiply(InverseRotationMatrix);
			CameraPoint.Setup(CameraOffset.x, CameraOffset.y, CameraOffset.z);
			CameraPoint.Multiply(CameraMatrix);
			// Tells the renderers that cached projected geometry must be recomputed.
			MatrixChanged = true;
		}

		private void UpdateProjectionMatrices()
		{
			ProjectionMatrix.SetIdentity();
			// ProjectionMatrix maps axis values into the -1..1 cube, with x mirrored; CameraMatrix
			// applies the reverse scale and translation. Example: with origin -1 and extent 2 on
			// every axis it translates by (0,0,0) and scales by (-1,1,1).
			ProjectionMatrix.Translate(((originX) / extentX) * 2.0 + 1.0, (-originY) / extentY * 2.0 - 1.0, 
				(-originZ) / extentZ * 2.0 - 1.0);
			ProjectionMatrix.Scale((-2.0) / extentX, 2.0 / extentY, 2.0 / extentZ);
			CameraMatrix.SetIdentity();
			CameraMatrix.Scale(-extentX / 2.0, extentY / 2.0, extentZ / 2.0);
			CameraMatrix.Translate((-originX) / extentX * 2.0 - 1.0, originY / extentY * 2.0 + 1.0, 
				originZ / extentZ * 2.0 + 1.0);
			UpdateFinalMatrix();
		}

		internal void RebuildMatrices()
		{
			UpdateMatrices(true);
		}

		internal void UpdateMatrices(bool notify)
		{
			// Nothing is built before an area is attached, because the matrices are created in
			// AttachArea.
			if (ChartArea == null)
			{
				return;
			}
			RotationMatrix.SetIdentity();
			RotationMatrix.RotateAxis(AxisTypeEnum.AxisX, angleX);
			RotationMatrix.RotateAxis(AxisTypeEnum.AxisY, angleY);
			RotationMatrix.RotateAxis(AxisTypeEnum.AxisZ, angleZ);
			// The inverse applies the negated angles in reverse axis order, undoing
			// RotationMatrix.
			InverseRotationMatrix.SetIdentity();
			InverseRotationMatrix.RotateAxis(AxisTypeEnum.AxisZ, -angleZ);
			InverseRotationMatrix.RotateAxis(AxisTypeEnum.AxisY, -angleY);
			InverseRotationMatrix.RotateAxis(AxisTypeEnum.AxisX, -angleX);
			ZoomMatrix.SetIdentity();
			// The perspective distance is scaled by the diagonal of the x/y scales over sqrt 2, so
			// it equals perspective when both scales are 1.
			ZoomMatrix.SetPerspective(perspective * Math.Sqrt(xScale * xScale + yScale * yScale) * InverseSqrt2);
			ViewMatrix.SetIdentity();
			ViewMatrix.Multiply(ZoomMatrix);
			ViewMatrix.Multiply(RotationMatrix);
			ViewMatrix.Scale(xScale, yScale, 1.0);
			UpdateFinalMatrix();
			ProjectCube();
			if (notify)
			{
				NotifyChanges();
			}
		}

		internal void SetupScreenTransform(Graphics graphics, Rectangle bounds)
		{
			FitAxisLabels(graphics);
			UpdateViewBounds();
			RectangleF rect = new RectangleF(ViewBounds.X, ViewBounds.Y, 
				ViewBounds.Width, ViewBounds.Height);
			// Shifts are fractions of the view size: a horizontal shift of 0.5 moves the visible
			// rectangle by half its width.
			rect.X += (float) (horizontalShift * ViewBounds.Width);
			rect.Y += (float) (verticalShift * ViewBounds.Height);
			rect.Width /= (float) viewportScale;
			rect.Height /= (float) viewportScale;
			double scaleX = ((double) bounds.Width) / ((double) rect.Width);
			double scaleY = ((double) bounds.Height) / ((double) rect.Height);
			double scale;
			// The smaller scale is used so the whole view fits without distortion, and the
			// leftover space is split evenly to centre it.
			if (scaleX <= scaleY)
			{
				scale = scaleX;
			}
			else
			{
				scale = scaleY;
			}
			double offsetX = ((double) bounds.X) - (rect.X * scale) + 
				((double) (bounds.Width - (rect.Width * scale))) / 2.0;
			// World y grows upward while screen y grows downward, so the y offset is computed from
			// the top edge (ViewBounds.Y holds MaxY).
			double offsetY = ((double) bounds.Y) + 
				((double) (rect.Height - rect.Y) * scale) + 
				((double) (bounds.Height - (rect.Height * scale))) / 2.0;
			ScreenMatrix.Reset();
			ScreenMatrix.Translate((float) offsetX, (float) offsetY);
			ScreenMatrix.Scale((float) scale, (float) scale);
			InverseScreenMatrix.Reset();
			// The inverse is built in reverse order, scale then translate, so it undoes
			// ScreenMatrix exactly.
			InverseScreenMatrix.Scale((float) (1.0 / scale), (float) (1.0 / scale));
			InverseScreenMatrix.Translate((float) (-offsetX), (float) (-offsetY));
		}

		private void UpdateDrawingOrder()
		{
			// planeOrder depends on which side of z=0 the front-most cube vertex lies in model
			// space, so it flips when rotation brings the other half of the cube forward.
			planeOrder = CubeVertices[FrontVertexIndex].z > 0;
			double area;
			if (planeOrder)
			{
				// Winding sign of the projected triangle 1-2-5 (or 3-0-7 when the front vertex is
				// behind z=0) is twice its signed area; surfaceOrder is true when that area is
				// negative, i.e. the triangle runs clockwise in projected x/y.
				area = (ProjectedVertices[1].x * ProjectedVertices[2].y - ProjectedVertices[2].x * ProjectedVertices[1].y) + 
					(ProjectedVertices[2].x * ProjectedVertices[5].y - ProjectedVertices[5].x * ProjectedVertices[2].y) + 
					(ProjectedVertices[5].x * ProjectedVertices[1].y - ProjectedVertices[1].x * ProjectedVertices[5].y);
			}
			else
			{
				area = (ProjectedVertices[3].x * ProjectedVertices[0].y - ProjectedVertices[0].x * ProjectedVertices[3].y) + 
					(ProjectedVertices[0].x * ProjectedVertices[7].y - ProjectedVertices[7].x * ProjectedVertices[0].y) + 
					(ProjectedVertices[7].x * ProjectedVertices[3].y - ProjectedVertices[3].x * ProjectedVertices[7].y);
			}
			surfaceOrder = area < 0;
		}

		private void ProjectCube()
		{
			FrontVertexIndex = 0;
			BackVertexIndex = 0;
			MinX = double.MaxValue;
			MinY = double.MaxValue;
			MinZ = double.MaxValue;
			MaxX = double.MinValue;
			MaxY = double.MinValue;
			MaxZ = double.MinValue;
			for (int i = 0; i < CubeVertices.Length; i++)
			{
				// veldeRixVector is assigned by value here and then transformed in place, so
				// CubeVertices keep their unit-cube coordinates across rebuilds.
				ProjectedVertices[i] = CubeVertices[i];
				ProjectedVertices[i].Multiply(ViewMatrix);
				// Uses >= so that on ties the last vertex with the largest z becomes
				// FrontVertexIndex; BackVertexIndex is then its diagonal opposite via
				// OppositeVertexIndex.
				if (ProjectedVertices[i].z >= MaxZ)
				{
					FrontVertexIndex = i;
					MaxZ = (float) ProjectedVertices[i].z;
				}
				if (ProjectedVertices[i].z < MinZ)
				{
					MinZ = (float) ProjectedVertices[i].z;
				}
				if (ProjectedVertices[i].x > MaxX)
				{
					MaxX = (float) ProjectedVertices[i].x;
				}
				if (ProjectedVertices[i].y > MaxY)
				{
					MaxY = (float) ProjectedVertices[i].y;
				}
				if (ProjectedVertices[i].x < MinX)
				{
					MinX = (float) ProjectedVertices[i].x;
				}
				if (ProjectedVertices[i].y < MinY)
				{
					MinY = (float) ProjectedVertices[i].y;
				}
			}
			BackVertexIndex = OppositeVertexIndex[FrontVertexIndex];
			UpdateDrawingOrder();
			// Marks label margins stale so the next SetupScreenTransform refits the bounds to the
			// new projection.
			boundsFitted = false;
		}

		private void ExpandBounds(veldeRixVector point, ref double minX, ref double minY, ref double maxX, ref double maxY)
		{
			if (point.x > maxX)
			{
				maxX = point.x;
			}
			if (point.y > maxY)
			{
				maxY = point.y;
			}
			if (point.x < minX)
			{
				minX = point.x;
			}
			if (point.y < minY)
			{
				minY = point.y;
			}
		}

		private void ExpandBoundsForLabels(veldeRixVector probe, int index, double marginX, double marginY, double marginZ, ref double minX, ref double minY, ref double maxX, ref double maxY)
		{
			if (CubeVertices[index].x > 0)
			{
				probe.Setup(CubeVertices[index].x + marginX, CubeVertices[index].y, CubeVertices[index].z);
			}
			else
			{
				probe.Setup(CubeVertices[index].x - marginX, CubeVertices[index].y, CubeVertices[index].z);
			}
			probe.Multiply(ViewMatrix);
			ExpandBounds(probe, ref minX, ref minY, ref maxX, ref maxY);
			if (CubeVertices[index].y > 0)
			{
				probe.Setup(CubeVertices[index].x, CubeVertices[index].y + marginY, CubeVertices[index].z);
			}
			else
			{
				probe.Setup(CubeVertices[index].x, CubeVertices[index].y - marginY, CubeVertices[index].z);
			}
			probe.Multiply(ViewMatrix);
			ExpandBounds(probe, ref minX, ref minY, ref maxX, ref maxY);
			if (CubeVertices[index].z > 0)
			{
				probe.Setup(CubeVertices[index].x, CubeVertices[index].y, CubeVertices[index].z + marginZ);
			}
			else
			{
				probe.Setup(CubeVertices[index].x, CubeVertices[index].y, CubeVertices[index].z - marginZ);
			}
			probe.Multiply(ViewMatrix);
			ExpandBounds(probe, ref minX, ref minY, ref maxX, ref maxY);
		}

		private void FitAxisLabels(Graphics graphics)
		{
			// Fitting runs once per projection change, but on every call when AutoFit is on,
			// because the control size may have changed.
			if (boundsFitted && !autoFit)
			{
				return;
			}
			SizeF sizeX = ChartArea.AxisX.MeasureAxis(graphics);
			SizeF sizeY = ChartArea.AxisY.MeasureAxis(graphics);
			SizeF sizeZ = ChartArea.AxisZ.MeasureAxis(graphics);
			bool orthographic = IsOrthographic();
			// Auto-fitting the x/y ratio applies only to an axis-aligned orthographic view looking
			// along z, where the camera offset has no x or y part.
			if (orthographic && (autoFit && (CameraOffset.x <= 1E-06 && CameraOffset.y <= 1E-06)))
			{
				float ratio = (float) ChartArea._width / (float) ChartArea._height;
				if (ratio >= 1.0)
				{
					// Example: a 2:1 control with no label heights gives xScale 2 and yScale 1; a
					// ratio below 1 instead stretches y, and whichever scale falls under 1 is
					// inverted onto the other axis so neither is ever below 1.
					xScale = (ratio - sizeY.Height) / (1f - sizeX.Height);
					if (xScale < 1.0)
					{
						yScale = 1.0 / xScale;
						xScale = 1.0;
					}
					else
					{
						yScale = 1.0;
					}
				}
				else
				{
					yScale = (1f / ratio - sizeX.Height) / (1f - sizeY.Height);
					if (yScale < 1.0)
					{
						xScale = 1.0 / yScale;
						yScale = 1.0;
					}
					else
					{
						xScale = 1.0;
					}
				}
				// When the rotation maps x onto y (both diagonal cells near zero), the fitted
				// scales are swapped so they follow the screen axes.
				if (Math.Abs(RotationMatrix.Cells[0, 0]) <= 1E-06 && Math.Abs(RotationMatrix.Cells[1, 1]) <= 1E-06)
				{
					double swap = xScale;
					xScale = yScale;
					yScale = swap;
				}
				// Rebuilds without notifying, since this runs during painting and an invalidate
				// here would request another paint.
				UpdateMatrices(false);
			}
			// In an axis-aligned orthographic view the axis pointing at the viewer has no visible
			// labels, so its size is dropped from the margins.
			if (orthographic)
			{
				if (CameraOffset.x <= 1E-06 && CameraOffset.y <= 1E-06)
				{
					sizeZ = SizeF.Empty;
				}
				else if (CameraOffset.x <= 1E-06 && CameraOffset.z <= 1E-06)
				{
					sizeY = SizeF.Empty;
					sizeZ.Height /= (float) xScale;
				}
				else if (CameraOffset.y <= 1E-06 && CameraOffset.z <= 1E-06)
				{
					sizeX = SizeF.Empty;
					sizeZ.Height /= (float) yScale;
				}
			}
			// A margin along one axis is the larger label height of the other two axes, because
			// those labels stand out in that direction.
			double marginX = Math.Max(sizeY.Height, sizeZ.Height);
			double marginY = Math.Max(sizeX.Height, sizeZ.Height);
			double marginZ = Math.Max(sizeY.Height, sizeX.Height);
			double minX = MinX;
			double maxX = MaxX;
			double minY = MinY;
			double maxY = MaxY;
			veldeRixVector probe = new veldeRixVector();
			int i = 0;
			while (i < CubeVertices.Length)
			{
				// The front and back vertices are skipped because they lie inside the projected
				// outline rather than on it, and carry no outward labels.
				if (i != FrontVertexIndex && i != BackVertexIndex)
				{
					if (Math.Abs(ProjectedVertices[i].x - MinX) <= 1E-06)
					{
						ExpandBoundsForLabels(probe, i, marginX, marginY, marginZ, ref minX, ref minY, ref maxX, ref maxY);
					}
					if (Math.Abs(ProjectedVertices[i].y - MinY) <= 1E-06)
					{
						ExpandBoundsForLabels(probe, i, marginX, marginY, marginZ, ref minX, ref minY, ref maxX, ref maxY);
					}
					if (Math.Abs(ProjectedVertices[i].x - MaxX) <= 1E-06)
					{
						ExpandBoundsForLabels(probe, i, marginX, marginY, marginZ, ref minX, ref minY, ref maxX, ref maxY);
					}
					if (Math.Abs(ProjectedVertices[i].y - MaxY) <= 1E-06)
					{
						ExpandBoundsForLabels(probe, i, marginX, marginY, marginZ, ref minX, ref minY, ref maxX, ref maxY);
					}
				}
				i++;
			}
			// The margins are made symmetric so the cube stays centred in the fitted bounds.
			marginX = Math.Max(MinX - minX, maxX - MaxX);
			marginY = Math.Max(MinY - minY, maxY - MaxY);
			MinX -= marginX;
			MaxX += marginX;
			MinY -= marginY;
			MaxY += marginY;
			boundsFitted = true;
		}

		private void UpdateViewBounds()
		{
			// Bounds follow the projection only while the view is neither zoomed nor shifted;
			// otherwise the stored ViewBounds are kept so panning and zooming stay relative to a
			// fixed frame.
			if (viewportScale == 1 && horizontalShift == 0 && verticalShift == 0)
			{
				ViewBounds.Width = (float) (MaxX - MinX);
				ViewBounds.Height = (float) (MaxY - MinY);
				ViewBounds.X = (float) MinX;
				ViewBounds.Y = (float) MaxY;
			}
		}

		internal void FillBackFaces(Graphics graphics)
		{
			// Uses the stored colour, not BackColor, and fills only when it differs from the style
			// background, so faces that inherit the background are left unpainted.
			Brush brush = new SolidBrush(backColor);
			PointF[] array = (PointF[]) Array.CreateInstance(typeof(PointF), 4);
			for (int face = 0; face < 6; face++)
			{
				bool skip = false;
				for (int i = 0; i < 4; i++)
				{
					// Faces touching the front vertex face the viewer, so only the three faces
					// away from it are filled behind the data.
					if (CubeFaces[face, i] == FrontVertexIndex)
					{
						skip = true;
						break;
					}
					array[i].X = (float) ProjectedVertices[CubeFaces[face, i]].x;
					array[i].Y = (float) ProjectedVertices[CubeFaces[face, i]].y;
				}
				if (!skip && !backColor.Equals(baseStyle.BackColor))
				{
					graphics.FillPolygon(brush, array);
				}
			}
		}

		internal void DrawOutline(Graphics graphics)
		{
			PointF[] array = (PointF[]) Array.CreateInstance(typeof(PointF), 4);
			for (int face = 0; face < 6; face++)
			{
				bool skip = false;
				for (int i = 0; i < 4; i++)
				{
					// Faces touching the back vertex are hidden; the outline draws the three
					// front-facing ones.
					if (CubeFaces[face, i] == BackVertexIndex)
					{
						skip = true;
						break;
					}
					array[i].X = (float) ProjectedVertices[CubeFaces[face, i]].x;
					array[i].Y = (float) ProjectedVertices[CubeFaces[face, i]].y;
				}
				if (!skip)
				{
					graphics.DrawPolygon(OutlinePen, array);
				}
			}
		}


		private bool IsVisibleFace(int face)
		{
			for (int i = 0; i < 4; i++)
			{
				if (CubeFaces[face, i] == FrontVertexIndex)
				{
					return false;
				}
			}
			return true;
		}


		internal bool HitTest(float x, float y)
		{
			for (int i = 0; i < 6; i++)
			{
				if (IsVisibleFace(i))
				{
					// The polygon is closed by repeating the first point, giving five points for
					// the hit test.
					PointF[] array = (PointF[]) Array.CreateInstance(typeof(PointF), 5);
					for (int j = 0; j < 4; j++)
					{
						array[j] = new PointF((float) ProjectedVertices[CubeFaces[i, j]].x, (float) ProjectedVertices[CubeFaces[i, j]].y);
					}
					array[4] = new PointF(array[0].X, array[0].Y);
					if (C1.Win.DorviRoBase.ChartDrawing.b(5, array, x, y))
					{
						return true;
					}
				}
			}
			return false;
		}

		internal void GetAxisScaleFactors(Matrix2 transform, out double scaleX, out double scaleY)
		{
			scaleX = 1;
			scaleY = 1;
			// Axis stretching matters only when the view scales differ from 1.
			if (!(XScale == 1 && YScale == 1))
			{
				veldeRixVector point = new veldeRixVector(0f, 0f, 0f);
				veldeRixVector unitX = new veldeRixVector(1f, 0f, 0f);
				veldeRixVector unitY = new veldeRixVector(0f, 1f, 0f);
				point.Multiply(transform);
				unitX.Multiply(transform);
				unitY.Multiply(transform);
				unitX.Subtract(point);
				unitY.Subtract(point);
				point.Setup(1f, 0f, 0f);
				point.Multiply(RotationMatrix);
				// Projects the rotated model x direction onto the label's transformed x and y
				// units; a value near 1 means the label runs along that axis and takes its scale.
				double alongX = ((point.x * unitX.x) + (point.y * unitX.y) + (point.z * unitX.z)) / 
					unitX.Length();
				double alongY = ((point.x * unitY.x) + (point.y * unitY.y) + (point.z * unitY.z)) / 
					unitY.Length();
				if (Math.Abs(alongX) > 0.99f)
				{
					scaleX = XScale;
				}
				if (Math.Abs(alongY) > 0.99f)
				{
					scaleY = XScale;
				}
				point.Setup(0f, 1f, 0f);
				point.Multiply(RotationMatrix);
				alongX = ((point.x * unitX.x) + (point.y * unitX.y) + (point.z * unitX.z)) / 
					unitX.Length();
				double alongYScaled = ((point.x * unitY.x) + (point.y * unitY.y) + (point.z * unitY.z)) / 
					unitY.Length();
				if (Math.Abs(alongX) > 0.99f)
				{
					scaleX = YScale;
				}
				if (Math.Abs(alongYScaled) > 0.99f)
				{
					scaleY = YScale;
				}
			}
		}

		internal void DrawLabel3D(Graphics graphics, string text, Font font, Color color, Matrix2 rotation, float x, float y)
		{
			Matrix2 transform = new Matrix2(ZoomMatrix);
			transform.Multiply(rotation);
			DrawLabelTransformed(graphics, text, font, color, rotation, transform, x, y);
		}

		/// <summary>
		/// Draws 3D text defined with text argument.
		/// </summary>
		/// <param name="graphics">The Graphics object.</param>
		/// <param name="text">The text string.</param>
		/// <param name="font">A Font object defing font attributes.</param>
		/// <param name="color">The color used for filling the text.</param>
		/// <param name="rotation">Rotation matrix for text.</param>
		/// <param name="transform">Alignment matrix for text.</param>.
		/// <param name="x">x-coordinate of text's left border.</param>.
		/// <param name="y">y-coordinate of text's up border.</param>.
		internal void DrawLabelTransformed(Graphics graphics, string text, Font font, Color color, Matrix2 rotation, Matrix2 transform, float x, float y)
		{
			double scaleX;
			double scaleY;
			GetAxisScaleFactors(rotation, out scaleX, out scaleY);
			// Text is measured at 1/100 of the font size to match the cube's world units.
			Font worldFont = new Font(font.FontFamily, 0.01f * font.Size, 
				font.Style, GraphicsUnit.World);
			SizeF sizeF = graphics.MeasureString(text, worldFont);
			if (scaleX != 1.0)
			{
				// When a label is stretched along x, it is narrowed and shifted by half the width
				// difference so its centre stays in place.
				x += (float) (0.5f * sizeF.Width * (1.0 - 1.0 / scaleX));
				sizeF.Width /= (float) scaleX;
			}
			// y comes in label heights and is converted to world units here.
			y *= (float) sizeF.Height;
			if (scaleY != 1.0)
			{
				y /= (float) scaleY;
				sizeF.Height /= (float) scaleY;
			}
			veldeRixVector leftTop = new veldeRixVector(x, y, 0f);
			veldeRixVector leftBottom = new veldeRixVector(x, y + sizeF.Height, 0f);
			veldeRixVector rightBottom = new veldeRixVector(x + sizeF.Width, y + sizeF.Height, 0f);
			veldeRixVector rightTop = new veldeRixVector(x + sizeF.Width, y, 0f);
			leftTop.Multiply(transform);
			leftBottom.Multiply(transform);
			rightBottom.Multiply(transform);
			rightTop.Multiply(transform);
			Brush brush = new SolidBrush(color);
			PointF[] array = (PointF[]) Array.CreateInstance(typeof(PointF), 4);
			array[0] = new PointF((float) leftTop.x, (float) leftTop.y);
			array[1] = new PointF((float) rightTop.x, (float) rightTop.y);
			// The corners go in the order Warp expects: top-left, top-right, bottom-left,
			// bottom-right.
			array[2] = new PointF((float) leftBottom.x, (float) leftBottom.y);
			array[3] = new PointF((float) rightBottom.x, (float) rightBottom.y);
			if (TextRotation == TextRotationEnum.RotNo)
			{
				DrawQuadText(graphics, text, font, brush, array, false);
			}
			else if (TextRotation == TextRotationEnum.Rot2D)
			{
				DrawQuadText(graphics, text, font, brush, array, true);
			}
			else
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				StringFormat format = new StringFormat();
				format.LineAlignment = StringAlignment.Near;
				format.Alignment = StringAlignment.Near;
				graphicsPath.AddString(text, worldFont.FontFamily, 
					(int) worldFont.Style, worldFont.Size, new PointF(0, 0), format);
				format.Dispose();
				Matrix matrix = new Matrix();
				RectangleF destRect = new RectangleF(0, 0, 
					(float) (sizeF.Width * scaleX), 
					(float) (sizeF.Height * scaleY));
				// The path is flattened finely before warping, so curves are bent smoothly by the
				// perspective warp.
				graphicsPath.Flatten(matrix, 0.000001f);
				graphicsPath.Warp(array, destRect, matrix, 
					WarpMode.Perspective);
				SmoothingMode smoothingMode = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.FillPath(brush, graphicsPath);
				graphics.SmoothingMode = smoothingMode;
				graphicsPath.Dispose();
			}
			brush.Dispose();
			worldFont.Dispose();
		}

		internal void DrawQuadText(Graphics graphics, string text, Font font, Brush brush, 
			PointF[] corners, bool rotate)
		{
			GraphicsState gstate = graphics.Save();
			// Corners are moved to page space and the transform reset, so the text is drawn at a
			// plain device size instead of being distorted by the world matrix.
			graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.World, corners);
			graphics.ResetTransform();
			float firstX = (corners[0].X + corners[2].X) / 2f;
			float firstY = (corners[0].Y + corners[2].Y) / 2f;
			float secondX = (corners[3].X + corners[1].X) / 2f;
			float secondY = (corners[3].Y + corners[1].Y) / 2f;
			float topX = (corners[0].X + corners[1].X) / 2f;
			float topY = (corners[0].Y + corners[1].Y) / 2f;
			float bottomX = (corners[2].X + corners[3].X) / 2f;
			float bottomY = (corners[2].Y + corners[3].Y) / 2f;
			// Degenerate projections can yield NaN corners; such labels are skipped.
			if (!float.IsNaN(firstX) && 
				!float.IsNaN(secondX) && !float.IsNaN(topX) && 
				!float.IsNaN(bottomX) && !float.IsNaN(firstY) && 
				!float.IsNaN(secondY) && !float.IsNaN(topY) && 
				!float.IsNaN(bottomY))
			{
				float dx = secondX - firstX;
				float dy = secondY - firstY;
				float hx = bottomX - topX;
				float hy = bottomY - topY;
				// Font size is 80 percent of the projected label height; anything 1 unit or
				// smaller is not drawn.
				float fontSize = (float) Math.Sqrt(hx * hx + hy * hy) * 0.8f;
				float angle = (float) (Math.Atan2((double) dy, (double) dx) * RadiansToDegrees);
				if (fontSize > 1.0)
				{
					Font drawFont = new Font(font.FontFamily, fontSize, font.Style, GraphicsUnit.World);
					Matrix matrix = new Matrix();
					matrix.Translate((firstX + secondX) / 2f, (firstY + secondY) / 2f);
					if (rotate)
					{
						matrix.Rotate(angle);
					}
					graphics.MultiplyTransform(matrix);
					StringFormat stringFormat = new StringFormat();
					stringFormat.LineAlignment = StringAlignment.Center;
					stringFormat.Alignment = StringAlignment.Center;
					graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
					graphics.DrawString(text, drawFont, brush, 0f, 0f, stringFormat);
					drawFont.Dispose();
				}
			}
			graphics.Restore(gstate);
		}

		private void AlignToCompass(SizeF size, ref float x, ref float y, LabelCompassEnum compass)
		{
			switch (compass)
			{
				case LabelCompassEnum.East:
					y = y + size.Height / 2f;
					break;
				case LabelCompassEnum.South:
					x = x - size.Width / 2f;
					break;
				case LabelCompassEnum.West:
					y = y + size.Height / 2f;
					x = x - size.Width;
					break;
				case LabelCompassEnum.North:
					x = x - size.Width / 2f;
					y = y - size.Height;
					break;
				default:
					return;
			}
		}

		internal SizeF MeasureLabel(Graphics graphics, string text, Font font)
		{
			SizeF result = graphics.MeasureString(text, font);
			result.Width *= TextScale;
			result.Height *= TextScale;
			return result;
		}

		internal PointF[] DrawTextBox3D(Graphics graphics, string text, baseChartStyle style, Matrix2 transform, 
			float x, float y, LabelCompassEnum compass)
		{
			Font font = new Font(style.Font.FontFamily, style.Font.Size * 0.01f, style.Font.Style, GraphicsUnit.World);
			SizeF sizeF = graphics.MeasureString(text, font);
		    float margin;
            if (sizeF.Width > sizeF.Height)
			{
				margin = sizeF.Height;
			}
			else
			{
				margin = sizeF.Width;
			}
			// The padding is a quarter of the smaller text dimension.
			margin *= 0.25f;
			SizeF boxSize = sizeF;
			boxSize.Width += 2f * margin;
			boxSize.Height += 2f * margin;
			AlignToCompass(boxSize, ref x, ref y, compass);
			veldeRixVector textLeftTop = new veldeRixVector(x + margin, y + margin, 0f);
			veldeRixVector textLeftBottom = new veldeRixVector(x + margin, y + sizeF.Height + margin, 0f);
			veldeRixVector textRightBottom = new veldeRixVector(x + sizeF.Width + margin, y + sizeF.Height + margin, 0f);
			veldeRixVector textRightTop = new veldeRixVector(x + sizeF.Width + margin, y + margin, 0f);
			textLeftTop.Multiply (transform);
			textLeftBottom.Multiply (transform);
			textRightBottom.Multiply (transform);
			textRightTop.Multiply (transform);
			veldeRixVector boxLeftTop = new veldeRixVector(x, y, 0f);
			veldeRixVector boxLeftBottom = new veldeRixVector(x, y + boxSize.Height, 0f);
			veldeRixVector boxRightBottom = new veldeRixVector(x + boxSize.Width, y + boxSize.Height, 0f);
			veldeRixVector boxRightTop = new veldeRixVector(x + boxSize.Width, y, 0f);
			boxLeftTop.Multiply (transform);
			boxLeftBottom.Multiply (transform);
			boxRightBottom.Multiply (transform);
			boxRightTop.Multiply (transform);
			var solidBrush = new SolidBrush (style.BackColor);
			var graphicsPath = new GraphicsPath ();
			var array = new[] { new PointF ((float)textLeftTop.x, (float)textLeftTop.y), new PointF ((float)textRightTop.x, (float)textRightTop.y), new PointF ((float)textLeftBottom.x, (float)textLeftBottom.y), new PointF ((float)textRightBottom.x, (float)textRightBottom.y) };
			// A negative signed area means the transform mirrored the text box, so left and right
			// corners are swapped to keep the warped text readable.
			if (array[0].X * (array[1].Y - array[2].Y) + array[1].X * (array[2].Y - array[0].Y) + array[2].X * (array[0].Y - array[1].Y) < 0f)
			{
				PointF pointF = array[0];
				array[0] = array[1];
				array[1] = pointF;
				pointF = array[2];
				array[2] = array[3];
				array[3] = pointF;
			}
			graphicsPath.AddString (text, font.FontFamily, (int)font.Style, font.Size, new PointF (0f, 0f), new StringFormat ());
			var matrix = new Matrix ();
			var destRect = new RectangleF (new PointF (0f, 0f), sizeF);
			graphicsPath.Flatten (matrix, flatness);
			graphicsPath.Warp (array, destRect, matrix, WarpMode.Perspective, flatness);
			var pointFarray = new[] { new PointF ((float)boxRightTop.x, (float)boxRightTop.y), new PointF ((float)boxLeftTop.x, (float)boxLeftTop.y), new PointF ((float)boxLeftBottom.x, (float)boxLeftBottom.y), new PointF ((float)boxRightBottom.x, (float)boxRightBottom.y) };
			graphics.FillPolygon (solidBrush, pointFarray);
			if (style.Border.BorderStyle != C1.Win.DorviRoBase.BorderStyleEnum.None)
			{
				var pen = new Pen (style.ForeColor, style.Border.Thickness / 200f);
				graphics.DrawPolygon (pen, pointFarray);
				pen.Dispose ();
			}
			solidBrush.Color = style.ForeColor;
			graphics.FillPath (solidBrush, graphicsPath);
			graphicsPath.Dispose ();
			solidBrush.Dispose ();
			font.Dispose ();
			return pointFarray;
		}
		#endregion 
		#region rotation rulers. internal methods

		internal void SetAxisRange(AxisTypeEnum axis, double origin, double extent)
		{
			if (axis == AxisTypeEnum.AxisX)
			{
				originX = origin;
				extentX = extent;
			}
			else if (axis == AxisTypeEnum.AxisY)
			{
				originY = origin;
				extentY = extent;
			}
			else if (axis == AxisTypeEnum.AxisZ)
			{
				originZ = origin;
				extentZ = extent;
			}
			UpdateProjectionMatrices();
		}

		internal double AxisExtentX
		{
			get
			{
				return extentX;
			}
		}

		internal double AxisExtentY
		{
			get
			{
				return extentY;
			}
		}

		internal double MapAxisValue(AxisTypeEnum axis, double value)
		{
			double result;
			if (axis == AxisTypeEnum.AxisX)
			{
				result = originX + extentX * value;
			}
			else if (axis == AxisTypeEnum.AxisY)
			{
				result = originY + extentY * value;
			}
			else
			{
				// Only the z axis is normalised into -1..1 here; x and y are mapped from fractions
				// of their extent onto axis values.
				result = (value - originZ) / extentZ * 2.0 - 1.0;
			}
			return result;
		}


		internal void ComputeRotationFromDrag(float dx, float dy, AxisTypeEnum axis, ref float rotationX, ref float rotationY, ref float rotationZ)
		{
			switch (axis)
			{
				case AxisTypeEnum.None:
				{
					// For free rotation the drag distance in proportion to the control width sets
					// the angle, 180 degrees per full width, and is split across the x and y axes
					// according to the drag direction.
					float distance = (float) Math.Sqrt((double) (dx * dx + dy * dy));
					if (distance != 0)
					{
						float angle = 180f * distance / ChartArea._width;
						ApplyRotation(-angle * dy / distance, angle * dx / distance, axis, out rotationX, out rotationY, out rotationZ);
					}
				}
					break;
				case AxisTypeEnum.AxisX:
				case AxisTypeEnum.AxisY:
				case AxisTypeEnum.AxisZ:
				{
					veldeRixVector start = default (veldeRixVector);
					veldeRixVector end = default (veldeRixVector);
					start[(int) axis] = -1.0;
					end[(int) axis] = 1.0;
					start.Multiply(ViewMatrix);
					end.Multiply(ViewMatrix);
					PointF[] array = new PointF[]
						{
							new PointF((float) start.x, (float) start.y),
							new PointF((float) end.x, (float) end.y)
						};
					ScreenMatrix.TransformPoints(array);
					float axisDx = array[1].X - array[0].X;
					float axisDy = array[1].Y - array[0].Y;
					float lengthSquared = axisDx * axisDx + axisDy * axisDy;
					// Axes projected shorter than 10 pixels fall back to a horizontal 10 pixel
					// axis, so the angle does not blow up when an axis points at the viewer.
					if (lengthSquared < 100.0)
					{
						axisDx = 10f;
						axisDy = 0f;
						lengthSquared = 100f;
					}
					// The drag component along the projected axis sets the angle: a drag the
					// length of the axis turns it 45 degrees.
					float angle = 45f * (dx * axisDx + dy * axisDy) / lengthSquared;
					ApplyRotation(angle, 0f, axis, out rotationX, out rotationY, out rotationZ);
					break;
				}
				default:
					return;
			}
		}

		private void ApplyRotation(float angle1, float angle2, AxisTypeEnum axis, out float rotationX, out float rotationY, out float rotationZ)
		{
			var rotation = new Matrix2();
			if (axis != AxisTypeEnum.None)
			{
				// The subtraction limits this branch to the three single axes, AxisX through
				// AxisZ.
				if (axis - AxisTypeEnum.AxisX <= 2)
				{
					rotation.Multiply(RotationMatrix);
					rotation.RotateAxis(axis, angle1 * DegreesToRadians);
				}
			}
			else
			{
				// Screen-aligned turns are applied before the current rotation, so a drag turns
				// the cube about the viewer's axes instead of the model's.
				rotation.RotateAxis(AxisTypeEnum.AxisX, angle1 * DegreesToRadians);
				rotation.RotateAxis(AxisTypeEnum.AxisY, angle2 * DegreesToRadians);
				rotation.Multiply(RotationMatrix);
			}
			ExtractEulerAngles(rotation, out rotationX, out rotationY, out rotationZ);
			RebuildMatrices();
		}

		internal void ExtractEulerAngles(Matrix2 matrix, out float rotationX, out float rotationY, out float rotationZ)
		{
			rotationY = (float) Math.Asin(matrix.Cells[0, 2]);
			// When cos(Y) is too small to change 1.0, Y is near ±90 degrees (gimbal lock), so Z is
			// fixed to 0 and the whole turn goes into X.
			if (1.0 + Math.Cos(rotationY) == 1.0)
			{
				rotationX = (float) Math.Atan2(matrix.Cells[1, 0], matrix.Cells[1, 1]);
				rotationZ = 0f;
			}
			else
			{
				rotationX = (float) Math.Atan2(-matrix.Cells[1, 2], matrix.Cells[2, 2]);
				rotationZ = (float) Math.Atan2(-matrix.Cells[0, 1], matrix.Cells[0, 0]);
			}
		}
		#endregion 
		#region rotation rulers. public methods

		internal void SetRotation(float rotationX, float rotationY, float rotationZ)
		{
			// The arguments are in radians, unlike the degree-based Rotation properties.
			angleX = rotationX;
			angleY = rotationY;
			angleZ = rotationZ;
			RebuildMatrices();
		}

		/// <summary>
		/// Sets the shift and the scale of the control's image.
		/// </summary>
		/// <param name="horizontal">The horizontal shift expressed in relative coordinates. 
		/// A value of 0.5 corresponds to an offset equal to half of the image width.</param>
		/// <param name="vertical">The vertical shift expressed in relative coordinates. 
		/// A value of 0.5 corresponds to an offset equal to half of the image height.</param>
		/// <param name="scale">The scale of image. Use the value grater than 1 to expand the image.</param>
		internal void SetViewport(float horizontal, float vertical, float scale)
		{
			horizontalShift = horizontal;
			verticalShift = vertical;
			viewportScale = scale;
			NotifyChanges();
		}


		// events

		/// <summary>
		/// Occurs before the view is rotated.
		/// </summary>
		public event RotateEventHandler BeforeRotate
		{
			add
			{
				RotateEventHandler rotateEventHandler = beforeRotate;
				RotateEventHandler rotateEventHandler2;
				// The lock-free compare-exchange loop retries until no other thread changed the
				// handler list between reading and writing it.
				do
				{
					rotateEventHandler2 = rotateEventHandler;
					RotateEventHandler   value2 = (RotateEventHandler  ) 
						Delegate.Combine(rotateEventHandler2, value);
					rotateEventHandler = System.Threading.Interlocked.CompareExchange<RotateEventHandler>(ref beforeRotate, value2, rotateEventHandler2);
				}
				while (rotateEventHandler != rotateEventHandler2);
			}
			remove
			{
				RotateEventHandler rotateEventHandler = beforeRotate;
				RotateEventHandler rotateEventHandler2;
				do
				{
					rotateEventHandler2 = rotateEventHandler;
					RotateEventHandler   value2 = (RotateEventHandler  )
						Delegate.Remove(rotateEventHandler2, value);
					rotateEventHandler = System.Threading.Interlocked.CompareExchange<RotateEventHandler>(ref beforeRotate, value2, rotateEventHandler2);
				}
				while (rotateEventHandler != rotateEventHandler2);
			}
		}

		/// <summary>
		/// Occurs after the view is rotated.
		/// </summary>
		public event RotateEventHandler AfterRotate
		{
			add
			{
				RotateEventHandler rotateEventHandler = afterRotate;
				RotateEventHandler rotateEventHandler2;
				do
				{
					rotateEventHandler2 = rotateEventHandler;
					RotateEventHandler   value2 = (RotateEventHandler  ) 
						Delegate.Combine(rotateEventHandler2, value);
					rotateEventHandler = System.Threading.Interlocked.CompareExchange<RotateEventHandler>(ref afterRotate, value2, rotateEventHandler2);
				}
				while (rotateEventHandler != rotateEventHandler2);
			}
			remove
			{
				RotateEventHandler rotateEventHandler = afterRotate;
				RotateEventHandler rotateEventHandler2;
				do
				{
					rotateEventHandler2 = rotateEventHandler;
					RotateEventHandler   value2 = (RotateEventHandler  )
						Delegate.Remove(rotateEventHandler2, value);
					rotateEventHandler = System.Threading.Interlocked.CompareExchange<RotateEventHandler>(ref afterRotate, value2, rotateEventHandler2);
				}
				while (rotateEventHandler != rotateEventHandler2);
			}
		}		

		internal void RaiseRotate(RotateEventArgs e)
		{
			if (ChartArea == null)
			{
				return;
			}
			if (beforeRotate != null)
			{
				beforeRotate(this, e);
			}
			// Handlers run before the angles are applied and see the same event object; the angles
			// are read back from it after BeforeRotate runs.
			SetRotation(e.RotationX, e.RotationY, e.RotationZ);
			if (afterRotate != null)
			{
				afterRotate(this, e);
			}
		}

		internal void ApplyViewport(ViewportChangeEventArgs args)
		{
			if (ChartArea != null)
			{
				SetViewport(args.HorizontalShift, args.VerticalShift, args.Scale);
			}
		}

		#endregion

		/// <summary>
		/// Gets a value indicating whether the view is a parallel projection 
		/// aligned with the principal axes.
		/// </summary>
		/// <value>
		/// <c>true</c> if the perspective is at its maximum and all rotation angles 
		/// are multiples of 90 degrees; otherwise, <c>false</c>.
		/// </value>
		internal bool IsOrthographic()
		{
			// The remainders add to zero only when each angle is a multiple of 90 and the
			// remainders cancel; this must agree with the 10000 clamp in Perspective.
			if (perspective >= 10000 && (RotationX % 90 + RotationY % 90 + RotationZ % 90) == 0)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Types of a <see cref="Chart3DView"/> for a 3-D view.
#if REPEATED_TYPE // built from 072_C1Win's copy (Enums.cs), the one its callers name
	/// </summary>
	public enum View3DEnum
	{
		/// <summary>
		/// The default view position emphasizes all three axes.
		/// </summary>
		Default = 0,			
		/// <summary>
		/// Plan view displays a floor plan of the chart.
		/// </summary>
		Plan = 1,				
		/// <summary>
		/// The XY view emphasizes the xy-plane.
		/// </summary>
		XY = 2,					
		/// <summary>
		/// The XZ view emphasizes the xz-plane.
		/// </summary>
		XZ = 3,					
		/// <summary>
		/// The YZ view emphasizes the yz-plane.
		/// </summary>
		YZ = 4,					
		/// <summary>
		/// In this view, the plot is perpendicular to the viewing direction.
		/// </summary>
		Orthogonal = 5,			
		/// <summary>
		/// Simulates a true world view of the data.
		/// </summary>
		Isometric = 6,			
		/// <summary>
		/// Allows users to create a custom view of a 3-D chart by 
		/// using the properties of the <see cref="Chart3DView"/> class.
		/// </summary>
		Custom = 7				
	}
#endif
}
