using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;

using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Attachment data of a chart label: the data point or the coordinates
	/// the label is attached to.
	/// </summary>
	[TypeConverter(typeof(AttachMethodData.TypeConverter))]
	public class AttachMethodData 
	{
		private ChartLabel owner;

		internal void NotifyOwner()
		{
			if (owner != null)
				owner.NotifyChanges();
		}
		private
			int 
			groupIndex = -1,
			seriesIndex = -1,
			pointIndex = -1;

		private double
			x = -1,
			y = -1;
	
		/// <summary>
		/// Constructs a default AttachMethodData
		/// </summary>
		public AttachMethodData()
		{
		}

		internal AttachMethodData(ChartLabel label)
		{
			this.owner = label;
		}

		internal void SetOwner(ChartLabel label)
		{
			owner = label;
		}

		internal void CopyFrom(AttachMethodData data)
		{
			// Set all the values
			this.groupIndex = data.groupIndex;
			this.seriesIndex = data.seriesIndex;
			this.pointIndex = data.pointIndex; 

			this.x = data.x;
			this.y = data.y;
		}

		/// <summary>
		/// Gets or sets the group index of the data point to attach a label when the label specifies DataIndex attachment
		/// </summary>
		/// <value>The group index.</value>
		[ChartDescription("Gets or sets the group index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int GroupIndex  
		{ 
			get { return this.groupIndex; }
			set { this.groupIndex = value; this.NotifyOwner(); }
		}

		/// <summary>
		/// Gets or sets the series index of the data point to attach a label when the label specifies DataIndex attachment
		/// </summary>
		/// <value>The index of the series.</value>
		[ChartDescription("Gets or sets the series index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int SeriesIndex  
		{ 
			get { return this.seriesIndex; }
			set { this.seriesIndex = value; this.NotifyOwner(); }
		}

		/// <summary>
		/// Gets or sets the point index of the data point to attach a label when the label specifies DataIndex attachment
		/// </summary>
		/// <value>The index of the point.</value>
		[ChartDescription("Gets or sets the point index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int PointIndex  
		{ 
			get { return this.pointIndex; }
			set { this.pointIndex = value; this.NotifyOwner(); }
		}

		/// <summary>
		/// Gets or sets the X coordinate (data or client) when the label species Coordinate or DataCoordinate attachment
		/// </summary>
		/// <value>The x coordinate.</value>
		[ChartDescription("Gets or sets the X coordinate (data or client) when the label species Coordinate or DataCoordinate attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double X  
		{ 
			get { return this.x; }
			set { this.x = value; this.NotifyOwner(); }
		}

		/// <summary>
		/// Gets or sets the Y coordinate (data or client) when the label species Coordinate or DataCoordinate attachment
		/// </summary>
		/// <value>The y coordinate.</value>
		[ChartDescription("Gets or sets the Y coordinate (data or client) when the label species Coordinate or DataCoordinate attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Y  
		{ 
			get { return this.y; }
			set { this.y = value; this.NotifyOwner(); }
		}

		internal bool IsSameAs(AttachMethodData data)
		{
			return 
				data.x == this.x && // X
				data.y == this.y && // Y
				data.pointIndex == this.pointIndex && // PointIndex
				data.seriesIndex == seriesIndex && // SeriesIndex
				data.groupIndex == groupIndex; // GroupIndex
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
 		public class TypeConverter : DorviRoBase.dorviRoToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				object parent = CreateContextObject(obj, typeof(AttachMethodData));
				return base.ObjFromString(parent, str);

			}
		}
	}
    
	/// <summary>
	/// A ChartLabel object
	/// </summary>
	[TypeConverter(typeof(DorviRoBase.dorviRoTypeConverter))]
    internal class ChartLabel : baseChartRect, System.IDisposable, iNotifyChanges, C1.Win.DorviRoBase.iChartRect
	{

		private void InitDefaults()
		{
			RegionCode = 10;
		}

		private AttachMethodEnum attachMethod;
		private AttachMethodData attachData = new AttachMethodData();
		private bool connected; 
		private int offset; 

		internal string labelName;
		
		internal System.Drawing.Point[] connectorPoints = new Point[] { PointD.EmptyPoint, PointD.EmptyPoint }; 
		private bool positioned = true;
		private LabelCompassEnum compass = LabelCompassEnum.East;
		private string styleName = string.Empty; 
		private System.Drawing.Point connectorOffset = System.Drawing.Point.Empty;
		
		/// <summary>
		/// Constructs a default label
		/// </summary>
		public ChartLabel() : base((iChartRect)null)
		{
			InitDefaults();
		}

		internal ChartLabel(baseChartStyle style, DorviRo chart) : base(style, chart)
		{
			InitDefaults();
			this.attachData.SetOwner(this);
		}

		internal ChartLabel CreateWithStyle(DorviRo chart, baseChartStyle parentStyle)
		{
			DorviRoBase.baseChartStyle st_orig = parentStyle.CreateChildStyle(this.styleName);
			return new ChartLabel(st_orig, chart);

		}
		
		// copies internal members
        internal void CopyFrom(ChartLabel label)
        {
            base.CopyFrom(label);
			this.attachMethod = label.attachMethod;
			this.attachData.CopyFrom(label.attachData);
			this.connected = label.connected;
			this.offset = label.offset;
			this.connectorPoints = (Point[])label.connectorPoints.Clone();
			this.positioned = label.positioned;
			this.compass = label.compass;
			this.labelName = label.labelName;
			this.styleName = label.styleName;
		}

		// overrides baseChartRect to include a default.
		internal string StyleName
		{
			get 
			{ 
				string st = string.Empty;
				if ( styleName != null && styleName != string.Empty)
				{
					st = styleName;
				}
				else if ( m_owner != null && m_ChartStyle != null)
				{
					st = this.m_ChartStyle.GetStyleName();
				}
				return st; 
			}
			set 
			{ 
				styleName = value; 
			}
		}
		
		// returns the chart that owns this object
		internal DorviRo _chart
		{
			set 
			{ 
				m_owner = value; 
				attachData.SetOwner(this);
			}
			get 
			{ 
				return (DorviRo)m_owner; 
			}
		}

		internal iPlotCache mCache
		{
			get
			{
				int i = attachData.GroupIndex;
				if (i >= 0 && i < _chart.ChartGroups.Count)
				{
					return _chart.ChartGroups[i]._plotCache;
				}

				return null;
			}
		}


		// convenience method to return nopoint
		internal System.Drawing.Point nopoint
		{ 
			get {
				return PointD.EmptyPoint; 
			} 
		}

		// convenience method to return nopointf
		internal System.Drawing.PointF nopointf
		{ 
			get 
			{
				return PointD.EmptyF;
			} 
		}

		// returns true if [point] is not the default for a single point
		internal bool IsValidPoint(System.Drawing.Point point)
		{
			return PointD.IsValid(point);
		}
		
		// returns true if [point] is not the default for a single pointf
		internal bool IsValidPointF(System.Drawing.PointF point)
		{
			return PointD.IsValid(point);
		}

		// cleanup
		public void Dispose()
		{
			if (m_ChartStyle != null)
			{
				m_ChartStyle.DetachStyle();
				m_ChartStyle = null;
			}
		}
		
		#region Public Properties

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the label name")]
		public string Name  
		{ 
			get 
			{ 
				if (labelName ==null)
				{
					if (m_text == null || m_text.Equals(string.Empty))
						return this.ToString();
					return m_text;
				}
				else return labelName; 
			}
			set { labelName = value; }
		}

		/// <summary>
		/// Gets or sets the label AttachMethodData object
		/// </summary>
		/// <value>The label attach method data.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the attachment data for the label")]
		public AttachMethodData AttachMethodData  
		{ 
			get { return attachData; }
			set 
			{
				if (!attachData.IsSameAs(value))
				{
					attachData = value;
					attachData.SetOwner(this);
					this.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the label attachment method.
		/// </summary>
		/// <value>The label attach method.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the label attachment method")]
		public AttachMethodEnum AttachMethod  
		{ 
			get { return attachMethod; }
			set 
			{ 
				if (value != attachMethod)
				{
					attachMethod = value; 
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether a connecting line is drawn to an associated data point.
		/// </summary>
		/// <value>If true, the connecting line is drawn; otherwise, false.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets whether a connecting line is drawn to an associated data point")]
		public bool Connected  
		{ 
			get { return connected; }
			set { connected = value; NotifyChanges(); }
		}

		/// <summary>
		/// Gets or sets the offset distance from an associated data point.
		/// </summary>
		/// <value>The offset.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the offset distance from an associated data point")]
		public int Offset  
		{ 
			get { return offset; }
			set { offset = value; NotifyChanges(); }
		}

		/// <summary>
		/// Gets or sets the position of the label relative it's specified location.
		/// </summary>
		/// <value>The label compass.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the position of the label relative it's specified location")]
		public LabelCompassEnum Compass  
		{ 
			get { return compass; }
			set { compass = value; NotifyChanges(); }
		}

		/// <summary>
		/// Gets the style.
		/// </summary>
		/// <value>The style.</value>
		public baseChartStyle Style 
		{ 
			get 
			{ 
				return m_ChartStyle;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Computes the label location and size from its attachment, compass and offset
		/// </summary>
		/// <param name="gr">A Graphics context used to measure the label</param>
		/// <param name="r">A Rectangle defining the clipping region for the label</param>
		public override void AutoPosition(Graphics gr, Rectangle r)
		{			
			// Go for defaults
			connectorPoints[0] = nopoint;
			connectorPoints[1] = nopoint;

			// No cache found
            if (mCache == null && attachMethod != AttachMethodEnum.Coordinate)
            {
				positioned = false;
                return;
            }

            positioned = true;

			// See what kind of attachment we're doing
			switch (attachMethod)
			{
			case (AttachMethodEnum.Coordinate):
				// Convert Local to Client Coordinates
				this.m_location = new PointD(attachData.X, attachData.Y).ToPoint();

				// get rid of spurious offset
				if (offset != 0)
				{
					this.connectorPoints[0] = this.m_location;
					this.connectorPoints[1] = this.m_location;
				}
				break;
			case AttachMethodEnum.DataCoordinate:
				// Convert Data to Client Coordinates

                Point p = mCache.DataToPoint(attachData.X, attachData.Y);
                
				if(!this.IsValidPoint(p))
				{
					this.m_location = System.Drawing.Point.Empty;
					this.positioned = false;
					return;
				}

				this.m_location = p;

				// get rid of spurious offset
				if (offset != 0)
				{
					this.connectorPoints[0] = this.m_location;
					this.connectorPoints[1] = this.m_location;
				}
				break;
			case AttachMethodEnum.DataIndex :
				//Use an existing data point's location					
				
                Point p2 = this.nopoint;
                
				try
				{
                    p2 = mCache.GetScreenPoint(attachData.SeriesIndex, attachData.PointIndex);
				}
				catch (Exception)
                {
                }

				if(!this.IsValidPoint(p2))
				{
					this.m_location = System.Drawing.Point.Empty;
					this.positioned = false;
					return;
				}

				this.m_location = p2;

				// get rid of spurious offset
				if (offset != 0)
				{
					this.connectorPoints[0] = this.m_location;
					this.connectorPoints[1] = this.m_location;
				}
				break;
			case AttachMethodEnum.DataIndexY :
				//Use an existing data point's X location but user specified Y
				
                Point p3 = this.nopoint;

                try
                {
                    p3 = mCache.GetScreenPoint(attachData.SeriesIndex, attachData.PointIndex);
                }
                catch (Exception)
                {
                }

				if(!this.IsValidPoint(p3))
				{
					this.m_location = System.Drawing.Point.Empty;
					this.positioned = false;
					return;
				}

                PointF d4 = this.nopointf;
                
				// swap order 
				if (_chart._chartarea.GetAxisX().IsLogScale())
				{
			        PointD d = mCache.PixelToData(attachData.SeriesIndex, attachData.PointIndex);
                    if (!PointD.IsValid(d))
                    {
                        this.m_location = System.Drawing.Point.Empty;
                        this.positioned = false;
                        return;
                    }

					d4 = this.ToPointF(mCache.DataToPoint(d.X, attachData.Y));
				}
				else
				{
                    Point p4 = mCache.DataToPoint(0, attachData.Y);
                    
				    if (!this.IsValidPoint(p4))
				    {
					    this.m_location = System.Drawing.Point.Empty;
					    this.positioned = false;
					    return;
				    }

					d4 = this.ToPointF(p4);
				}


				if (!this.IsValidPointF(d4))
				{
					this.m_location = System.Drawing.Point.Empty;
					this.positioned = false;
					return;
				}

				if (!_chart._chartarea.GetAxisX().IsLogScale())
				{
					if (_chart._chartarea.GetInverted())
					{
						d4.Y = (float)p3.Y;
					}
					else
					{
						d4.X = (float)p3.X;
					}
				}

				// get rid of spurious offset
				this.m_location = System.Drawing.Point.Round(d4);

				if (offset != 0)
				{
					this.connectorPoints[0] = this.m_location;
					this.connectorPoints[1] = this.m_location;
				}
				break;
			default : //takes the default value
				this.m_location = m_locationDefault;
				break;
			}
			this.m_size = m_sizeDefault;

            Size s;
			if (m_size.Height <= 0 || m_size.Width <= 0)
			{
				s = this.GetContentSize(gr, m_size);

				if (m_size.Width <= 0) m_size.Width = s.Width;
				if (m_size.Height <= 0) m_size.Height = s.Height;
			}
			// don't justify anything to the outside by default
            PointF deltaXYDefault = PointF.Empty;
			PointD deltaXY = PointD.Zero;
			
			switch (compass)
			{
				case (LabelCompassEnum.Orthogonal):
					if (mCache != null)
					{
						deltaXY = mCache.GetAnchorPoint(attachData.SeriesIndex, attachData.PointIndex);
					}
					else
					{
                        ChartPanel pp = _chart.ChartArea.PlotArea._plotarea;
						deltaXY = PlotCacheBase.ComputeUnitDirection(attachData.X, attachData.Y, (pp._left + pp._right) / 2, (pp._top + pp._bottom) / 2);

					}


				if (!double.IsNaN(deltaXY.X) && !double.IsNaN(deltaXY.Y))
				{
					deltaXYDefault = deltaXY.ToPointF();
				}
				break;
				
				case (LabelCompassEnum.Radial):
					if (mCache != null)
					{
						deltaXY = mCache.GetDirectionPoint(attachData.SeriesIndex, attachData.PointIndex);
					}
					else
					{
                        ChartPanel pp = _chart.ChartArea.PlotArea._plotarea;
						deltaXY = PlotCacheBase.ComputeUnitDirection(attachData.X, attachData.Y, (pp._left + pp._right) / 2, (pp._top + pp._bottom) / 2);

					}

					if (!double.IsNaN(deltaXY.X) && !double.IsNaN(deltaXY.Y))
					{
						deltaXYDefault = deltaXY.ToPointF();
					}
					break;

				case (LabelCompassEnum.North):
					deltaXYDefault.X = 0;
					deltaXYDefault.Y = -1;
					break;
				
				case (LabelCompassEnum.NorthEast):
					deltaXYDefault.X = (float)Math.Sin(Math.PI / 4);
					deltaXYDefault.Y = -(float)Math.Cos(Math.PI / 4);
					break;

                case (LabelCompassEnum.East):
                    deltaXYDefault.X = 1;
                    deltaXYDefault.Y = 0;
                    break;
				
				case (LabelCompassEnum.SouthEast):
					deltaXYDefault.X = (float)Math.Sin(Math.PI / 4);
					deltaXYDefault.Y = (float)Math.Cos(Math.PI / 4);
					break;

				case (LabelCompassEnum.South):
					deltaXYDefault.X = 0;
					deltaXYDefault.Y = 1;
					break;
				
				case (LabelCompassEnum.SouthWest):
					deltaXYDefault.X = - (float)Math.Sin(Math.PI / 4);
					deltaXYDefault.Y = (float)Math.Cos(Math.PI / 4);
					break;

				case (LabelCompassEnum.West):
					deltaXYDefault.X = - (float)Math.Sin(Math.PI / 4);
					deltaXYDefault.Y = 0;
					break;

				case (LabelCompassEnum.NorthWest):
					deltaXYDefault.X = - (float)Math.Sin(Math.PI / 4);
					deltaXYDefault.Y = - (float)Math.Cos(Math.PI / 4);
					break;
			}

			int deltaX = (int)System.Math.Round(deltaXYDefault.X);
			int deltaY = (int)System.Math.Round(deltaXYDefault.Y);

			if (offset < 0)
			{
				deltaX = -deltaX;
				deltaY = -deltaY;
			}

			switch (deltaX)
			{
				// Needs to account for strings longer than rectangle in the x
				case ( -1 ):
					m_location.X -= m_size.Width;
					break;
				
				case ( 0 ):
					m_location.X -= m_size.Width / 2;
					break;
				
				case ( 1 ):
					// Do Nothing
					break;
			}
			switch (deltaY)
			{
				// Needs to account for strings longer than rectangle in the y
				case ( -1 ):
					m_location.Y -= m_size.Height;
					break;
                
				case ( 0 ):
					m_location.Y -= m_size.Height / 2;
					break;
                
				case ( 1 ):
					// Do Nothing
					break;
			}

			int left = this.ToInt(deltaXYDefault.X * offset);
			m_location.X += left;
			connectorPoints[1].X += left;

			int top = this.ToInt(deltaXYDefault.Y * offset);
			m_location.Y += top;
			connectorPoints[1].Y += top;

			connectorOffset.X = m_location.X - connectorPoints[1].X;
			connectorOffset.Y = m_location.Y - connectorPoints[1].Y;
		}

		/// <summary>
		/// Positions and draws the label, with its connecting line if requested
		/// </summary>
		/// <param name="gr">A Graphics context to draw on</param>
		/// <param name="r">A Rectangle defining the clipping region for the label</param>
		public override void Draw(Graphics gr, Rectangle r)
		{
			AutoPosition(gr, r);
			if (positioned)
			{
				base.Draw(gr, r);

				if (connected && offset != 0 && !System.Drawing.Point.Empty.Equals(this.connectorPoints) && r.Contains(connectorPoints[0]) && r.Contains(connectorPoints[1]))
				{
					Pen p = new Pen(this.Style.ForeColor);
					gr.DrawLine(p, connectorPoints[0], connectorPoints[1]);
					p.Dispose();
				}
			}
		}

		void iChartRect.Draw(Graphics gr, Rectangle r)
		{
			this.Draw(gr, r);
		}

		internal void DrawConnector(Graphics gr, Rectangle r)
		{
			if (positioned)
			{
				base.Draw(gr, r);

				if (connected && offset != 0 && !System.Drawing.Point.Empty.Equals(this.connectorPoints))
				{
					// fix up second point based on new size value
					connectorPoints[1].X = m_location.X - connectorOffset.X;
					connectorPoints[1].Y = m_location.Y - connectorOffset.Y;

					if(r.Contains(connectorPoints[0]) && r.Contains(connectorPoints[1]))
					{
						Pen p = new Pen(this.Style.ForeColor);
						gr.DrawLine(p, connectorPoints[0], connectorPoints[1]);
						p.Dispose();
					}
				}
			}
		}
		#endregion

		internal void SetLocation(System.Drawing.Point location)
		{
			m_location = location;
		}

		// for the labels' auto-arrangement (ChartLabels.ArrangeLabels): whether AutoPosition found the anchor, and
		// the box the arrangement chose, with the connector from the anchor to the box's edge
		internal bool IsPositioned
		{
			get { return positioned; }
		}

		internal void SetArrangedLocation(System.Drawing.Point location, System.Drawing.Point anchor, System.Drawing.Point edge)
		{
			m_location = location;
			connectorPoints[0] = anchor;
			connectorPoints[1] = edge;
			connectorOffset = new System.Drawing.Point(location.X - edge.X, location.Y - edge.Y);
		}

	}
}
