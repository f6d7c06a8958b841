using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Specifies attachment data for a chart label.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DAttachMethodData
	{
		private iChartRect m_owner = null;
		/// <summary>
		/// Coordinate mode reads X and Y as client offsets; DataCoordinate mode reads X, Y and Z as
		/// data values.
		/// </summary>
		private float m_x = -1, m_y = -1, m_z = -1;
		private int m_seriesIndex = -1;
		private int m_pointIndex = -1;

		internal Chart3DAttachMethodData()
		{
		}
		internal Chart3DAttachMethodData(iChartRect owner)
		{
			this.m_owner = owner;
		}

		/// <summary>
		/// Only an owner that is a Chart3DLabel gets notified, so any other owner sees no change.
		/// </summary>
		internal void NotifyTarget()
		{
			if (this.m_owner != null)
			{
				Chart3DLabel l = this.m_owner as Chart3DLabel;
				if (l != null)
					l.NotifyChanges();
			}
		}
		internal void SetTarget(iChartRect owner)
		{
			this.m_owner = owner;
		}

		/// <summary>
		/// The X coordinate (data or client) used for Coordinate and DataCoordinate attaching method
		/// </summary>
		[DefaultValue(-1f)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the X coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public float X
		{
			get { return m_x; }
			set 
			{ 
				m_x = value;
				NotifyTarget();
			}
		}

		/// <summary>
		/// The Y coordinate (data or client) used for Coordinate and DataCoordinate attaching method
		/// </summary>
		[DefaultValue(-1f)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the Y coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public float Y
		{
			get { return m_y; }
			set
			{
				m_y = value;
				NotifyTarget();
			}
		}
		/// <summary>
		/// The Z data coordinate used for DataCoordinate attaching method
		/// </summary>
		[DefaultValue(-1f)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the Z data coordinate when the label AttachMethod property specifies DataCoordinate attachment.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public float Z
		{
			get { return m_z; }
			set 
			{ 
				m_z = value;
				NotifyTarget();
			}
		}
		/// <summary>
		/// The series index part of the 2D index (point data) used for DataIndex attaching method
		/// </summary>
		[DefaultValue(-1)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the series index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int SeriesIndex
		{
			get { return m_seriesIndex; }
			set 
			{
				m_seriesIndex = value;
				NotifyTarget();
			}
		}
		/// <summary>
		/// The point index part of the 2D index (point data) used for DataIndex attaching method.
		/// </summary>
		[DefaultValue(-1)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the point index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int PointIndex
		{
			get
			{
				return m_pointIndex;
			}
			set
			{ 
				m_pointIndex = value;
				NotifyTarget();
			}
		}
		/// <summary>
		/// The series index part of the 2D index (grid data) used for DataIndex attaching method.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets the Column of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Column
		{
			get { return m_seriesIndex; }
			set 
			{ 
				m_seriesIndex = value;
				NotifyTarget();
			}
		}
		/// <summary>
		/// The point index part of the 2D index (grid data) used for DataIndex attaching method
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets the Row of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Row
		{
            // Shares its storage with PointIndex.
            get { return m_pointIndex; }
			set
			{ 
				m_pointIndex = value;
				NotifyTarget();
			}
		}
	}

	/// <summary>
	/// A chart label is used to display custom information about a 3D chart. 
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DLabel : baseChartRect, IDisposable
	{
		private AttachMethodEnum m_attachMethod = AttachMethodEnum.Coordinate;
		private bool m_connected = false;
		private int m_offset = 0;
		private LabelView3DEnum m_view3d = LabelView3DEnum.None;
		internal string customName = null;
		private string m_StyleName = string.Empty;

		private Style m_style;

		private PointF[] m_points = null;
		private Point[] m_connectorPoints = new Point[] { Point.Empty, Point.Empty };
		private bool successfulAutoposition = true;
		private LabelCompassEnum m_labelCompass = LabelCompassEnum.East;
		// the base line count both constructors set (the label base of this version, in no part, kept it)
		internal int m_baseLineCount;

		internal VeldeRix mChart
		{
			get { return (VeldeRix)m_owner; }
			set
			{
				m_owner = value;
				m_attachMethodData.SetTarget(this);
			}
		}

		#region ** ctor
		/// <summary>
		/// Default CTOR
		/// </summary>
		public Chart3DLabel()
		{
			// Both constructors set this to 6.
			this.m_baseLineCount = 6;
		}

		/// <summary>
		/// The attach data is stored without being given a target. The mChart setter later points
		/// it at this label.
		/// </summary>
		internal Chart3DLabel(string text, bool visible, bool connected, int offset, LabelCompassEnum labelCompass, LabelView3DEnum view3d, AttachMethodEnum attachMethod, Chart3DAttachMethodData attachMethodData)
		{
			this.AttachMethod = attachMethod;
			this.m_attachMethodData = attachMethodData;
            this.m_text = text;
			this.m_visible = visible;

			this.m_connected = connected;
			this.m_offset = offset;
			this.m_labelCompass = labelCompass;
			this.m_view3d = view3d;
			this.m_baseLineCount = 6;
		}
		#endregion

		#region ** IDisposable
		/// <summary>
		/// Releases the unmanaged resources used by Chart3DLabel and optionally releases the managed resources.
		/// </summary>
		public void Dispose()
		{
			if (m_ChartStyle != null)
			{
				m_ChartStyle.DetachStyle();
				m_ChartStyle = null;
			}
		}
		#endregion

#region ** propertys

		#region ** Chart3DAttachMethodData
		private Chart3DAttachMethodData m_attachMethodData = new Chart3DAttachMethodData();
		/// <summary>
		/// Specifies all attach data for a label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the attachment data for the label")]
		public Chart3DAttachMethodData AttachMethodData
		{
			get
			{
				return m_attachMethodData;
			}
			set
			{
				m_attachMethodData = value;
				m_attachMethodData.SetTarget(this);
				NotifyChanges();
			}
		}
		#endregion
		#region ** AttachMethod
		/// <summary>
		/// Indicates the method by which the position of the label is determined.
		/// </summary>
		[DefaultValue(typeof(AttachMethodEnum), "Coordinate")]
		[LocalizedDescription("Gets or sets the label attachment method")]
		[RefreshProperties(RefreshProperties.All)]
		[XmlAttribute]
		public AttachMethodEnum AttachMethod
		{
			get
			{
				return m_attachMethod;
			}
			set
			{
				m_attachMethod = value;
				NotifyChanges();
			}

		}
		#endregion
		#region ** Name
		/// <summary>
		/// Gets or sets the name of the label.
		/// </summary>
		[LocalizedDescription("Gets or sets the label name")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public string Name
		{
			// Falls back to the text, and to ToString when the text is null or empty.
			get
			{
				if (this.customName == null)
				{
					if (this.m_text == null || this.m_text.Equals(string.Empty))
						return this.ToString();
					else
						return (this.m_text);
				}
				return customName;
			}
			set
			{
				this.customName = value;
			}
		}
		/// <summary>
		/// Indicates whether the Name property should be persisted.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeName()
		{
			return customName != null && customName != string.Empty;
		}
		#endregion
		#region ** Connected
		/// <summary>
		/// Specifies whether a connecting line is drawn to an associated data point
		/// </summary>
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets whether a connecting line is drawn to an associated data point")]
		[XmlAttribute]
		public bool Connected
		{
			get { return m_connected; }
			set
			{
				m_connected = value;
				NotifyChanges();
			}
		}
		#endregion
		#region ** Offset
		/// <summary>
		/// Specifies the distance from an associated data point to the offset relative to the label position.
		/// </summary>
		[LocalizedDescription("Gets or sets the offset distance from an associated data point")]
		[XmlAttribute]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Offset
		{
			get { return m_offset; }
			set
			{
				m_offset = value;
				NotifyChanges();
			}
		}
		#endregion
		#region ** LabelCompass
		/// <summary>
		/// Specifies the position of the label relative it's specified location
		/// </summary>
		[DefaultValue(LabelCompassEnum.East)]
		[LocalizedDescription("Gets or sets the position of the label relative it's specified location")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public LabelCompassEnum LabelCompass
		{
			get { return m_labelCompass; }
			set
			{
				m_labelCompass = value;
				NotifyChanges();
			}
		}
		#endregion
		#region ** View3D
		/// <summary>
		/// Specifies the 3D-view-plane for the label. If value is different than None, the label will be drawn in the specified view-coordinates 
		/// (XZ or YZ axis plane) and attached at the specified LabelAttachmentMethod.
		/// </summary>
		[DefaultValue(LabelView3DEnum.None)]
		[LocalizedDescription("Gets or sets the 3D-view plane of the label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public LabelView3DEnum View3D
		{
			get { return m_view3d; }
			set
			{
				m_view3d = value;
				NotifyChanges();
			}
		}
		#endregion
		#region ** Styles
		/// <summary>
		/// If there has been assigned a name to a ChartLabel.Style object, this member will contain it.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute]
		public string StyleName
		{
			get { return m_StyleName; }
			set
			{
				// Accepted only once, and only while there is no chart style and no name yet.
				// Later assignments are ignored.
				if (m_ChartStyle == null && this.m_StyleName.Equals(string.Empty))
					this.m_StyleName = value;
			}
		}
#endregion		
#endregion

		#region ** overrides
		/// <summary>
		/// Informs the hosting control that the associated item has been changed and needs to be repainted.
		/// </summary>
		///	<devdoc>
		///    <para>Informs the hosting control that the associated item has been changed and needs to be repainted.</para>
		/// </devdoc>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void NotifyChanges()
		{
			// Marks the owning chart dirty before the base notification.
			if (mChart != null)
				mChart.Dirty = true;
			base.NotifyChanges();
		}
		/// <summary>
		/// Shifts the label box so the anchor sits on the side opposite the compass direction. Then
		/// it moves both the box and the connector end along a unit direction scaled by Offset.
		/// NorthEast with Offset 10 moves each axis by (int)(0.7071*10)=7.
		/// </summary>
		private void _adjustLocation()
		{
			PointF offset = PointF.Empty;
			switch (this.LabelCompass)
			{
				case LabelCompassEnum.North:
					offset.X = 0f;
					offset.Y = -1;
					m_location.X -= m_size.Width / 2;
					m_location.Y -= m_size.Height;
					break;
				case LabelCompassEnum.NorthEast:
					offset.X = 0.70710677f;
					offset.Y = -0.70710677f;

					m_location.Y -= m_size.Height;
					break;
				case LabelCompassEnum.East:
					offset.X = 1;
					offset.Y = 0;
					m_location.Y -= m_size.Height / 2;
					break;
				case LabelCompassEnum.SouthEast:
					offset.X = 0.70710677f;
					offset.Y = 0.70710677f;
					break;
				case LabelCompassEnum.South:
					offset.X = 0f;
					offset.Y = 1;
					m_location.X -= m_size.Width / 2;
					break;
				case LabelCompassEnum.SouthWest:
					offset.X = -0.70710677f;
					offset.Y = 0.70710677f;
					m_location.X -= m_size.Width;
					break;
				case LabelCompassEnum.West:
					// Unlike East, the X component here is the diagonal value 0.7071 rather than
					// 1, so an Offset of 10 shifts only 7 pixels.
					offset.X = -0.70710677f;
					offset.Y = 0;
					m_location.Y -= m_size.Height / 2;
					m_location.X -= m_size.Width;
					break;
				case LabelCompassEnum.NorthWest:
					offset.X = -0.70710677f;
					offset.Y = -0.70710677f;
					m_location.X -= m_size.Width;
					m_location.Y -= m_size.Height;
					break;
				default:
					offset.X = 0f;
					offset.Y = -1;
					m_location.X -= m_size.Width / 2;
					m_location.Y -= m_size.Height;
					break;
			}
			// The casts truncate toward zero.
			int iXOff = (int)(offset.X * this.m_offset);
			m_location.X += iXOff;
			this.m_connectorPoints[1].X += iXOff;
			iXOff = (int)(offset.Y * this.m_offset);
			m_location.Y += iXOff;
			this.m_connectorPoints[1].Y += iXOff;
		}
		/// <summary>
		/// Retrieves the position of the chart rectangle from it's contents (ie. size, location, labelCompass...).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void AutoPosition(
			Graphics g,		// Indicates the used graphics object.
			Rectangle r		// Indicates the outer (parent) rectangle.
			)
		{
			// Connector points are reset on every pass, so a zero Offset leaves both points empty.
			this.m_connectorPoints[0] = Point.Empty;
			this.m_connectorPoints[1] = Point.Empty;
			this.successfulAutoposition = true;
			int x = 0, y = 0;
			switch (this.m_attachMethod)
			{
				case AttachMethodEnum.Coordinate:
					// Coordinate mode treats X and Y as pixel offsets from the parent rectangle's
					// top-left corner.
					m_location = Point.Round(new PointF(this.AttachMethodData.X + r.X, this.AttachMethodData.Y + r.Y));
					if (this.m_offset != 0)
					{
						this.m_connectorPoints[0] = this.m_location;
						this.m_connectorPoints[1] = this.m_location;
					}
					break;
				case AttachMethodEnum.DataCoordinate:
					Point pX = Point.Empty;
					// Points outside the chart area are not placed; Draw then skips the label.
					if (!this.mChart.ChartArea.IsInRange(this.AttachMethodData.X, this.AttachMethodData.Y, this.AttachMethodData.Z))
					{
						this.successfulAutoposition = false;
						break;
					}
					if (this.mChart.ChartGroups[0].ChartData.DataCoordToCoord(this.AttachMethodData.X, this.AttachMethodData.Y, this.AttachMethodData.Z, ref x, ref y))
					{
						pX = new Point(x, y);
					}
					// A projection that fails leaves (0,0), and a real result of (0,0) is also
					// treated as failure.
					if (pX.Equals(Point.Empty))
					{
						m_location = Point.Empty;
						this.successfulAutoposition = false;
					}
					else
						m_location = pX;
					if (this.m_offset != 0)
					{
						this.m_connectorPoints[0] = this.m_location;
						this.m_connectorPoints[1] = this.m_location;
					}
					break;
				case AttachMethodEnum.DataIndex:
					Point pI = Point.Empty;
					// Exceptions from the index lookup are swallowed, so bad indexes leave the
					// label unplaced.
					try
					{
						if (this.mChart.ChartGroups[0].ChartData.DataIndexToCoord(this.AttachMethodData.SeriesIndex, this.AttachMethodData.PointIndex, ref x, ref y))
						{
							pI = new Point(x, y);
						}
					}
					catch (Exception) { }
					if (pI.Equals(Point.Empty))
					{
						m_location = Point.Empty;
						this.successfulAutoposition = false;
						// Returns early and skips sizing. DataCoordinate failure takes no such
						// return; it breaks and still sizes.
						return;
					}
					else
						m_location = pI;
					if (this.m_offset != 0)
					{
						this.m_connectorPoints[0] = this.m_location;
						this.m_connectorPoints[1] = this.m_location;
					}
					break;
				default:
					m_location = this.m_locationDefault;
					break;
			}
			m_size = this.m_sizeDefault;
			// A -1 in either dimension means the label is sized from its content.
			if (m_size.Height == -1 || m_size.Width == -1)
			{
				m_size = this.GetContentSize(g, m_size);
			}
			_adjustLocation();
		}
		/// <summary>
		/// Draws the label in a 3D axis plane. The label is anchored at the data X,Y at the top of
		/// the Z axis, and the connector runs down to the data Z.
		/// </summary>
		private void _draw3DLabel(Graphics g)
		{
			float x = 0, y = 0, z = 0;
			switch (this.AttachMethod)
			{
				case AttachMethodEnum.DataCoordinate:
					x = this.AttachMethodData.X;
					y = this.AttachMethodData.Y;
					z = this.AttachMethodData.Z;
					break;
				case AttachMethodEnum.DataIndex:
					DepthPoint d = this.mChart.ChartGroups[0].ChartData.Set.GetPoint(this.AttachMethodData.SeriesIndex, this.AttachMethodData.PointIndex);
					// A missing data point draws nothing; the transform is not changed yet at this
					// point.
					if (d == null)
						return;
					x = (float)d.PosX;
					y = (float)d.PosY;
					z = (float)d.PosZ;
					break;
			}
			veldeRixVector p = new veldeRixVector(x, y, this.mChart.ChartArea.AxisZ.Max);
			p.Multiply(this.mChart.ChartArea.View.ProjectionMatrix);
			Matrix2 mTmp = new Matrix2();
			mTmp.Multiply(this.mChart.ChartArea.View.ViewMatrix);
			// The view is first applied to an identity matrix, then a translation to the projected
			// anchor.
			mTmp.Translate(p.x, p.y, 1);
			switch (this.View3D)
			{
				case LabelView3DEnum.XZ:
					// -90° about X lays the text in the XZ plane; a further +90° about Y turns it
					// into YZ.
					mTmp.RotateAxis(AxisTypeEnum.AxisX, -(float)(Math.PI / 2));
					break;
				case LabelView3DEnum.YZ:
					mTmp.RotateAxis(AxisTypeEnum.AxisX, -(float)(Math.PI / 2));
					mTmp.RotateAxis(AxisTypeEnum.AxisY, (float)(Math.PI / 2));
					break;
			}

			g.MultiplyTransform(this.mChart.ChartArea.View.ScreenMatrix);

			this.m_points = this.mChart.ChartArea.View.DrawTextBox3D(g, this.Text, this.Style._style, mTmp, 0, 0, this.LabelCompass);

			// Converts the drawn outline to device pixels for GetPolygon hit testing.
			if (this.m_points != null)
				g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, this.m_points);

			if (this.Connected)
			{
				veldeRixVector p1 = new veldeRixVector(x, y, z);
				veldeRixVector p2 = new veldeRixVector(x, y, this.mChart.ChartArea.AxisZ.Max);
				p1.Multiply(this.mChart.ChartArea.View.FinalMatrix);
				p2.Multiply(this.mChart.ChartArea.View.FinalMatrix);
				// A width of 0 draws a one-pixel line under any transform.
				Pen pen = new Pen(this.Style.ForeColor, 0);
				g.DrawLine(pen, (float)p1.x, (float)p1.y, (float)p2.x, (float)p2.y);
				pen.Dispose();
			}

			// Undoes the screen matrix multiplied in above. Any transform the caller had set is
			// also cleared.
			g.ResetTransform();
		}
		/// <summary>
		/// Draws a label on the specified graphics surface.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void Draw(Graphics g, Rectangle r)
		{
			// The 3D path is used only for data attachment with a view plane set. Coordinate
			// labels are always drawn flat.
			if (this.AttachMethod == AttachMethodEnum.Coordinate || this.View3D == LabelView3DEnum.None)
			{
				AutoPosition(g, r);
				if (this.successfulAutoposition)
				{
					base.Draw(g, r);
					if (m_connected && this.m_offset != 0 && !this.m_connectorPoints[0].Equals(Point.Empty))
					{
						Pen pen = new Pen(this.Style.ForeColor);
						g.DrawLine(pen, this.m_connectorPoints[0], this.m_connectorPoints[1]);
						pen.Dispose();
					}
				}
			}
			else
				_draw3DLabel(g);
		}
		#endregion

		#region ** misc
		internal baseChartStyle baseStyle
		{
			get
			{
				return base.Style;
			}
		}
		/// <summary>
		/// Gets the <see cref="Style"/> object of the label.
		/// </summary>
		[LocalizedDescription("Gets the Style object of the label.")]
		public new Style Style
		{
			// Created lazily and cached. Stays null until a chart style exists.
			get
			{
				if (this.m_style == null && m_ChartStyle != null)
				{
					this.m_style = new Style(this.m_ChartStyle);
				}
				return this.m_style;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Point[] GetPolygon()
		{
			if (this.m_points != null)
			{
				Point[] pixels = (Point[])Array.CreateInstance(typeof(Point), this.m_points.Length);
				for (int i = 0; i < this.m_points.Length; i++)
				{
					pixels[i] = new Point((int)Math.Round((double)m_points[i].X), (int)Math.Round((double)m_points[i].Y));
				}
				return pixels;
			}
			return null;
		}

		/// <summary>
		/// Gets the position of the label <see cref="Chart3DLabel.AttachMethodData"/>.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Point LocationDefault
		{
			get
			{
				return m_locationDefault;
			}
		}
		/// <summary>
		/// Gets the location of the label.
		/// </summary>
		[LocalizedDescription("Gets the location of the label.")]
		public Point Location
		{
			get
			{
				return m_location;
			}
		}
		/// <summary>
		/// Gets the default size of the label.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute]
		public Size SizeDefault
		{
			get
			{
				return m_sizeDefault;
			}
			set
			{
				m_sizeDefault = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets the size of the label.
		/// </summary>
		[LocalizedDescription("Gets the size of the label.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size Size
		{
			get
			{
				return m_size;
			}
			// Writes the default size, so the change is seen only after the next AutoPosition. A
			// -1 in either dimension asks for sizing from content.
			set
			{
				m_sizeDefault = value;
				NotifyChanges();
			}
		}
		public override string ToString()
		{
			if (this.customName != null && this.customName.Length > 0)
				return customName;
			return "Chart3DLabel";
		}
		#endregion		
	}
}
