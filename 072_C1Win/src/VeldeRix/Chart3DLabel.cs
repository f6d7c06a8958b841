using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

using C1.Util.Localization;
using C1.Win.DorviRoBase;
using C1.Util.Styles;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// A chart label. AutoPosition recomputes Location and Size on every flat draw, so they hold
	/// only the last computed values.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DLabel: baseChartRect, IDisposable
	{
		int m_offset;
		C1.Win.VeldeRix.Style m_ChartStyleObj;

		/// <summary>
		/// Gets the Chart3D object
		/// </summary>
		internal VeldeRix OwnerChart 
		{
			get
			{
				return (VeldeRix)m_owner;
			} 
			set
			{
				m_owner = value;
				// The attach data keeps a back reference to this label, so it is re-pointed
				// whenever the owner changes.
				m_AttachMethodData.SetOwner(this);
			}
		}

		/// <summary>
		/// Label Attachment Method
		/// </summary>
		AttachMethodEnum m_attach = AttachMethodEnum.Coordinate;

		/// <summary>
		/// Attachment method data
		/// </summary>
		Chart3DAttachMethodData m_AttachMethodData = new Chart3DAttachMethodData();

		bool m_connected = false;

		/// <summary>
		/// Both ends of the connector line, in screen pixels. They stay empty when Offset is zero,
		/// and then no line is drawn.
		/// </summary>
		Point[] m_offsetPoints = new Point[2] {Point.Empty, Point.Empty};

		/// <summary>
		/// False if the attached point is not visible
		/// </summary>
		bool m_visiblePoint = true;

		LabelCompassEnum m_compass = LabelCompassEnum.East;
		LabelView3DEnum m_view3D = LabelView3DEnum.None;

		internal string customName = null;
		string m_strStyle = string.Empty;

		/// <summary>
		/// Device-space outline of the label drawn flat in a 3D plane, filled by Draw3DLabel. It is
		/// null until that runs or when no shape is returned.
		/// </summary>
		PointF[] outShape = null;

		public Chart3DLabel()
		{
			// Type code 6 marks this rectangle as a label to the base class. Both constructors set
			// it.
			RectType=6;
		}

		internal Chart3DLabel(string text, bool visible, bool connected, int offset, 
			LabelCompassEnum lcompass, LabelView3DEnum view3D, AttachMethodEnum method, 
			Chart3DAttachMethodData data)
		{
			AttachMethod = method;
			// The data object is stored without SetOwner, so it keeps its own owner until
			// OwnerChart is assigned.
			m_AttachMethodData = data;
			m_text = text;
			m_visible = visible;
			m_connected = connected;
			m_offset = offset;
			m_compass = lcompass;
			m_view3D = view3D;
			RectType=6;
		}

		#region IDisposable

		public void Dispose()
		{
			if (m_ChartStyle != null)
			{
				// Detaching releases the label's link to its style, so a disposed label no longer
				// follows later style changes.
				m_ChartStyle.Detach();
				m_ChartStyle = null;
			}
		}
		#endregion

		/// <summary>
		/// discribes how the label is to be attached to the chart.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the attachment data for the label")]
		
		public Chart3DAttachMethodData AttachMethodData 
		{
			get { return m_AttachMethodData; }
			set 
			{
				m_AttachMethodData=value;
				m_AttachMethodData.SetOwner(this);
				NotifyChanges();
			}
		}

		/// <summary>
		/// discribes how the label is to be attached to the chart.
		/// </summary>
		[C1Description("Gets or sets the label attachment method")]		
		[DefaultValue(AttachMethodEnum.Coordinate)]
		[RefreshProperties(RefreshProperties.All)]
		[XmlAttribute()]
		public AttachMethodEnum AttachMethod 
		{
			get { return m_attach; }
			set 
			{
				m_attach=value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Name of the label
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the label name")]
		public string Name 
		{
			get 
			{ 
				// Precedence: the custom name first, then the text, then ToString. An empty custom
				// name still wins over the text here, but ToString skips it and returns the type
				// name.
				return customName == null ? 
					m_text == null || m_text.Equals(string.Empty) ? 
						this.ToString() : m_text
						: customName ; 
			}
			set 
			{ 
				customName=value; 
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeName()
		{
			// Only a non-empty custom name is written out, so auto-derived names are never
			// serialized.
			return customName != null && customName != string.Empty;	
		}



		/// <summary>
		/// Determines whether or not the label has a connecting line
		/// to its associated data point.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute()]
		[DefaultValue(false)]
		[C1Description("Gets or sets whether a connecting line is drawn to an associated data point")]
		public bool Connected 
		{
			get { return m_connected; }
			set 
			{
				m_connected=value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Distance the label is spaced away from its 
		/// associated datapoint along a line from the
		/// datapoint to the label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the offset distance from an associated data point")]
		[XmlAttribute()]
		[DefaultValue(0)]
		public int Offset
		{
			get { return m_offset; }
			set
			{
				m_offset=value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Determines the orientation of the label relative its fixed position.
		/// </summary>
		[DefaultValue(LabelCompassEnum.East)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Gets or sets the position of the label relative it's specified location")]
		public LabelCompassEnum LabelCompass 
		{
			get { return m_compass; }
			set 
			{ 
				m_compass=value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Determines the plane that the label will orient to in a 3D view chart.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the 3D-view plane of the label")]
		[XmlAttribute]
		[DefaultValue(LabelView3DEnum.None)]
		public LabelView3DEnum View3D
		{
			get { return m_view3D; }
			set 
			{ 
				m_view3D=value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets Style Name
		/// </summary>
		[Browsable(false)]
		[XmlAttribute()]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string StyleName
		{
			// Accesses serialization
			get {return m_strStyle;}
			set 
			{
				// Only the first value is accepted, and only before a style is attached. This lets
				// deserialization name the style while later sets are ignored.
				if (m_ChartStyle == null && m_strStyle.Equals(string.Empty))
					m_strStyle = value;
			}
		}

		/// <summary>
		/// Use NotifyChanges to update the chart if you alter its properties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void NotifyChanges()
		{
			if (OwnerChart != null)
			{
				OwnerChart.Dirty = true;
			}

			// The chart is marked dirty first, so the base repaint sees the changed state.
			base.NotifyChanges();
		}

		/// <summary>
		/// Called by <see cref="Chart3DLabel.AutoPosition"/>; shifts the
		/// label location and the offset line end according to the
		/// compass direction and the offset.
		/// </summary>
		void CoordToLabelAlignment()
		{
			// Unit direction from the anchor toward the label. It is scaled by Offset and moves
			// both the label and the far end of the connector.
			PointF offset = PointF.Empty;

			switch (m_compass)
			{
				case LabelCompassEnum.North:
					offset.X = 0;
					offset.Y = -1;
					// Each case first shifts the top-left corner so the anchor sits on the
					// opposite edge or corner of the label. For example, North centres the label
					// horizontally and puts its bottom edge on the anchor.
					m_location.X -= m_size.Width / 2;
					m_location.Y -= m_size.Height;
					break;

				case LabelCompassEnum.NorthEast:
					offset.X = (float)(1/Math.Sqrt(2));
					offset.Y = (float)(-1/Math.Sqrt(2));
					m_location.Y -= m_size.Height;
					break;

				case LabelCompassEnum.East:
					offset.X = 1;
					offset.Y = 0;
					m_location.Y -= m_size.Height / 2;
					break;

				case LabelCompassEnum.SouthEast:
					offset.X = (float)(1/Math.Sqrt(2));
					offset.Y = (float)(1/Math.Sqrt(2));
					// For SouthEast the top-left corner is already at the anchor, so the label
					// needs no shift.
					break;

				case LabelCompassEnum.South:
					offset.X = 0;
					offset.Y = 1;
					m_location.X -= m_size.Width / 2;
					break;

				case LabelCompassEnum.SouthWest:
					offset.X = (float)(-1/Math.Sqrt(2));
					offset.Y = (float)(1/Math.Sqrt(2));
					m_location.X -= m_size.Width;
					break;

				case LabelCompassEnum.West:
					// West uses a horizontal component of -1/sqrt(2) rather than -1, so its offset
					// distance is about 0.707 of Offset, unlike East.
					offset.X = (float)(-1/Math.Sqrt(2));
					offset.Y = 0;
					m_location.Y -= m_size.Height / 2;
					m_location.X -= m_size.Width;
					break;

				case LabelCompassEnum.NorthWest:
					offset.X = (float)(-1/Math.Sqrt(2));
					offset.Y = (float)(-1/Math.Sqrt(2));
					m_location.X -= m_size.Width;
					m_location.Y -= m_size.Height;
					break;

				default: //North
					offset.X = 0;
					offset.Y = -1;
					m_location.X -= m_size.Width / 2;
					m_location.Y -= m_size.Height;
					break;
			}

			int tempDist;

			// The offset is truncated to an int. With a 1/sqrt(2) component and Offset 35, each
			// axis moves (int)24.75 = 24 pixels.
			tempDist = (int)(offset.X * m_offset);
			m_location.X += tempDist;
			m_offsetPoints[1].X += tempDist;

			tempDist = (int)(offset.Y * m_offset);
			m_location.Y += tempDist;
			m_offsetPoints[1].Y += tempDist;
		}

		/// <summary>
		/// Automatically positions the label on the chart <see cref="baseChartRect.Size"/>
		/// and <see cref="baseChartRect.Location"/> accroding to the attachment method specified
		/// by the user.
		/// </summary>
		/// <remarks >
		/// Controls the size and location of the label for a consistent implementation
		/// when alingning the label to it's specified location.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void AutoPosition(Graphics g, Rectangle r)
		{
			// Reset Points
			m_offsetPoints[0] = Point.Empty;
			// The offset points are cleared each pass, so a later zero Offset leaves no stale
			// connector.
			m_offsetPoints[1] = Point.Empty;

			m_visiblePoint = true;

			int xInt=0, yInt=0;

			// Determine alignment method
			switch(m_attach)
			{
					#region check AttachMethodEnum.Coordinate
				case AttachMethodEnum.Coordinate:

					// Determine the starting point
					m_location = Point.Round(new PointF
						(AttachMethodData.X,
						AttachMethodData.Y));

					// With a zero offset the points stay empty, which Draw reads as "no
					// connector".
					if (m_offset!=0)
					{
						m_offsetPoints[0] = m_location;
						m_offsetPoints[1] = m_location;
					}
					break;
					#endregion	check AttachMethodEnum.Coordinate
					
					#region check AttachMethodEnum.DataCoordinate
				case AttachMethodEnum.DataCoordinate:

					Point labelPoint = Point.Empty;

					// A data point outside the convertible range hides the label. Location then
					// keeps its previous value, but nothing is drawn.
					if (!OwnerChart.ChartArea.CanConvertViewCoordFromDataCoord
						(AttachMethodData.X, AttachMethodData.Y, AttachMethodData.Z))
					{
						m_visiblePoint = false;
					}
					else
					{
						if (
							OwnerChart.ChartGroups[0].ChartData.DataCoordToCoord(
								(float)AttachMethodData.X,
								(float)AttachMethodData.Y,
								(float)AttachMethodData.Z,
								ref xInt,
								ref yInt))
						{
							labelPoint = new Point(
								xInt,
								yInt);
						}

						// A converted point of (0,0) equals Point.Empty, so a label anchored
						// exactly at the client origin is treated as not visible.
						if (labelPoint.Equals(Point.Empty))
						{
							m_location = Point.Empty;
							this.m_visiblePoint = false;
						}
						else
						{
							m_location = labelPoint;
						}

						if (m_offset!=0)
						{
							m_offsetPoints[0] = m_location;
							m_offsetPoints[1] = m_location;
						}
					}
					break;
					#endregion	check AttachMethodEnum.DataCoordinate
					
					#region check AttachMethodEnum.DataIndex
				case AttachMethodEnum.DataIndex:

					Point labelPoint2 = Point.Empty;

					// Index conversion failures are swallowed. An empty point then hides the
					// label.
					try
					{
						if (
							OwnerChart.ChartGroups[0].ChartData.DataIndexToCoord(
								AttachMethodData.SeriesIndex,
								AttachMethodData.PointIndex,
								ref xInt,
								ref yInt))
						{
							labelPoint2 = new Point(
								xInt,
								yInt);
						}
					}
					catch(Exception) {}

					if (labelPoint2.Equals(Point.Empty))
					{
						m_location = Point.Empty;
						this.m_visiblePoint = false;
						// This returns before sizing and alignment, so Size keeps the value from
						// the previous pass.
						return;
					}
					m_location = labelPoint2;

					if (m_offset!=0)
					{
						m_offsetPoints[0] = m_location;
						m_offsetPoints[1] = m_location;
					}
					break;
					#endregion	check AttachMethodEnum.DataIndex
			
					#region check Custom or error
				default:

					// Assume Custom Attachment
					m_location = m_locationDefault;
					break;
					#endregion	// check Custom or error
			}

			// Default size
			m_size = m_sizeDefault;

			// Reset Empty size
			if (m_size.Height == -1 ||
				m_size.Width == -1)
			{
				m_size = GetContentSize(g, m_size);
			}
			
			// Reset the label alignment and offset
			CoordToLabelAlignment();
		}

		/// <summary>
		/// Draws the label lying in a 3D plane. It is placed at the top of the Z axis above the
		/// anchor's X and Y, and optionally joined to the real data point by a line. The graphics
		/// transform is changed and then reset here.
		/// </summary>
		void Draw3DLabel(Graphics g)
		{
			float xValue = 0, yValue = 0, zValue = 0;
			switch (AttachMethod)
			{
				case AttachMethodEnum.DataCoordinate:
					xValue = AttachMethodData.X;
					yValue = AttachMethodData.Y; 
					zValue = AttachMethodData.Z; 
					break;
				case AttachMethodEnum.DataIndex:
					ScenePoint point = 
						OwnerChart.ChartGroups[0].ChartData.Set.GetPoint(AttachMethodData.SeriesIndex, AttachMethodData.PointIndex);

					if (point == null)
					{
						// A missing data point draws nothing. It returns before the transform is
						// changed, so no reset is needed.
						return;
					}

					xValue = (float)point.X; 
					yValue = (float)point.Y; 
					zValue = (float)point.Z; 
					break;
			}
			// The label sits at Z = AxisZ.Max. The connector below runs from there down to the
			// real Z value.
			Vector4 modelPoint = new Vector4(xValue, yValue, OwnerChart.ChartArea.AxisZ.Max);
			modelPoint.Transform(OwnerChart.ChartArea.View.viewportMatrix);
			Matrix4 modelMatrix = new Matrix4();
			modelMatrix.Multiply(OwnerChart.ChartArea.View.rotationMatrix);
			modelMatrix.Translate(modelPoint.X, modelPoint.Y, 1);
			switch(m_view3D)
			{
				case LabelView3DEnum.XZ:
					// Quarter turns in radians lay the text into the XZ or YZ plane. For the None
					// view no rotation is applied.
					modelMatrix.RotateAxis(AxisTypeEnum.AxisX, -1.5707963705062866);
					break;
				case LabelView3DEnum.YZ:
					modelMatrix.RotateAxis(AxisTypeEnum.AxisX, -1.5707963705062866);
					modelMatrix.RotateAxis(AxisTypeEnum.AxisY, 1.5707963705062866);
					break;
			}
			g.MultiplyTransform(OwnerChart.ChartArea.View.viewTransform);
			outShape = OwnerChart.ChartArea.View.Draw3DShape(g, Text, this.Style.BaseStyle, modelMatrix, 0, 0, LabelCompass);
			if (outShape != null)
			{
				// The outline is converted to device points so hit-testing can use client
				// coordinates after the transform is reset.
				g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, outShape);
			}
			if (Connected)
			{
				Vector4 labelEndPoint = new Vector4(xValue, yValue, zValue);
				Vector4 labelStartPoint = new Vector4(xValue, yValue, OwnerChart.ChartArea.AxisZ.Max);
				labelEndPoint.Transform(OwnerChart.ChartArea.View.viewMatrix);
				labelStartPoint.Transform(OwnerChart.ChartArea.View.viewMatrix);
				// A pen width of 0 draws a one-pixel line whatever the world transform's scaling.
				Pen connPen = new Pen(this.Style.ForeColor, 0);
				g.DrawLine(connPen, (float)labelEndPoint.X, (float)labelEndPoint.Y, (float)labelStartPoint.X, (float)labelStartPoint.Y);
				connPen.Dispose();
			}
			// reset transform
			g.ResetTransform();
		}

		/// <summary>
		/// Performs custom drawing of the label depending upon the 
		/// <see cref="AttachMethodEnum"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void Draw(Graphics g, Rectangle r)
		{
			// Labels anchored to screen coordinates are always drawn flat, even when a 3D plane is
			// set.
			if (m_attach != AttachMethodEnum.Coordinate && m_view3D != LabelView3DEnum.None)
			{
				Draw3DLabel(g);
				return;
			}

			AutoPosition(g, r);

			if (m_visiblePoint)
			{
				base.Draw(g, r);

				// draw offset lines if there is an offset
				if (m_connected && m_offset!=0 && ! m_offsetPoints[0].Equals(Point.Empty))
				{
					Pen pen = new Pen(this.Style.ForeColor);
					g.DrawLine(pen, m_offsetPoints[0], m_offsetPoints[1]);
					pen.Dispose();
				}
			}
		}

		/// <summary>
		/// Return base style for internal use 
		/// </summary>
		internal baseChartStyle BaseStyle
		{
			get 
			{ 
				return base.Style; 
			}
		}

		/// <summary>
		/// property Style of the Chart3D control 
		/// </summary>
		[C1Description("Gets the Style object of the label.")]
		public C1.Win.VeldeRix.Style Style
		{
			get
			{
				// The wrapper is created lazily on first access and then cached. It stays null
				// until a chart style is set.
				if ( m_ChartStyleObj==null && m_ChartStyle!=null ) m_ChartStyleObj=new Style(m_ChartStyle);
				return m_ChartStyleObj;
			}
		}

		/// <summary>
		/// Default location from alignment
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Point LocationDefault
		{
			get { return m_locationDefault; }
		}

		/// <summary>
		/// The actual point location on the chart.
		/// </summary>
		[C1Description("Gets the location of the label.")]
		public Point Location
		{
			get { return m_location; }
		}

		/// <summary>
		/// Preferred default size based on <see cref="Size"/> 
		/// or text and font properties, used when the label
		/// Size is <see cref="Size.Empty"/>.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute]
		public Size SizeDefault
		{
			get { return m_sizeDefault; }
			set
			{
				m_sizeDefault = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// The actual size of the label on the chart
		/// before repainted.  This retrieves the size of 
		/// the label after <see cref="Chart3DLabel.AutoPosition"/> 
		/// has sized and relocated the label.
		/// </summary>
		/// <remarks>Setting the size changes the preferred size used by
		/// <see cref="Chart3DLabel.AutoPosition"/>.  
		/// If you increase the size of the label, it will draw in the
		/// direction specified by the <see cref="Chart3DLabel.LabelCompass"/> 
		/// property.
		/// </remarks>
		[C1Description("Gets the size of the label.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size Size
		{
			get { return m_size; }
			set
			{
				// Setting Size only changes the preferred size. The Size value read back reflects
				// it after the next AutoPosition.
				m_sizeDefault = value;
				NotifyChanges();
			}
		}

		#region ToString
		public override string ToString()
		{
			return (customName != null && customName.Length > 0) ? customName : "Chart3DLabel";
		}
		#endregion
}
}
