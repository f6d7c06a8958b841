/*
 * Holds contour and zone settings for one 3D chart group, keeps a list of level values each paired
 * with a style, and uses them to draw level lines and filled bands on surface triangles and side
 * walls, to pick colors and to build legend text. Update rebuilds the levels: in auto mode it
 * resizes the list to NumLevels and spreads values evenly over the data range, while in manual
 * mode the count follows the list. Most setters go through NotifyChanges, which reruns Update and
 * then notifies the owner group and the chart legend. CacheLevels must run before
 * FillContourSurface, which reads level values by index from that snapshot. Both drawing methods
 * reuse the two four-point arrays held in fields.
 */
using System;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace  C1.Win.VeldeRix
{
	/// <summary>
	/// Stores contour properties
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DContour : INotifyChanges
	{
		#region fields
		/// <summary>
		/// Group this contour belongs to; its Parent supplies the shared contour styles and the
		/// chart whose legend is notified.
		/// </summary>
		private Chart3DGroup _owner;
		private Chart3DData _data;
		/// <summary>
		/// Stays null until the Owner property is set, because the two-argument constructor assigns
		/// the owner field directly; Update does nothing while this is null.
		/// </summary>
		private Chart3DContourStyles _styles;
		private bool _contoured = false;
		private bool _zoned = false;
		private ZoneMethodEnum _zoneMethod;
		private int _numberOfLevels = 10;
		/// <summary>
		/// Snapshot of level values taken by CacheLevels; FillContourSurface indexes it up to the
		/// collection's count, so it must be refreshed after the level count changes.
		/// </summary>
		private double[] _zoneLevels;
		/// <summary>
		/// When true, level values are derived from the data range in Update; when false they come
		/// from the user through Distribution.
		/// </summary>
		internal bool autoLevels = true;
		private Chart3DContourLevelsCollection _contourLevels = new Chart3DContourLevelsCollection();
		/// <summary>
		/// Scratch quadrilaterals shared by the drawing methods; DrawContourBands keeps the
		/// previous level's edge in slots 2 and 3 between loop passes.
		/// </summary>
		private System.Drawing.PointF[] _drawArr1 = new System.Drawing.PointF[4];
		private System.Drawing.PointF[] _drawArr2 = new System.Drawing.PointF[4];
		/// <summary>
		/// Static pens shared by all instances; FillContourSurface strokes edges in the fill color
		/// with LinePen and contour lines with LinePen4.
		/// </summary>
		private static Pen LinePen = new Pen(Color.Empty, 0f);
		private static Pen LinePen4 = new Pen(Color.Empty, 0f);
		#endregion

		#region access methods

		internal Chart3DGroup Owner
		{
			get{return _owner;}
			// Requires a non-null owner with a Parent; points the shared style collection back at
			// this instance.
			set
			{
				_owner = value;
				_styles = _owner.Parent.ContourStyles;
				_styles.Styles.Owner = this;
			}
		}

		internal Chart3DData Data{set{_data = value;}}

		private void Initialize()
		{
			_contourLevels.Owner = this;
		}

		#endregion

		#region constructors

		internal Chart3DContour(Chart3DGroup owner,Chart3DData data)
		{
			_owner = owner;
			_data = data; 
			Initialize();
			Update();
		}
		internal Chart3DContour()
		{
			Initialize();
		}

		#endregion

		#region public properties

		internal Chart3DContourStyles Styles{get{return _styles;}}

		/// <summary>
		/// Gets levels list
		/// </summary>
		[DescriptionText("Gets levels list")]
		[RefreshProperties(RefreshProperties.Repaint),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DContourLevelsCollection Levels{get{_contourLevels.SortLevels();return _contourLevels;}}

		/// <summary>
		/// Gets or sets array of levels for contour calculation
		/// </summary>
		[Browsable(false)]
		[DescriptionText("Gets or sets array of levels for contour calculation")]
        [RefreshProperties(RefreshProperties.Repaint)]
		public double[] Distribution
		{
			get
			{
				// In auto mode the computed values are not exposed here; an empty array is
				// returned instead.
				if(!AutoDistribution)
					return _contourLevels.GetManualLevels();
				else
					return new double[0];
			}
			set
			{
				// Assigning while AutoDistribution is true is ignored, so switch it off first.
				if(!AutoDistribution)
				{
					_contourLevels.AddLevels(value);
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Auto calculation of contour levels
		/// </summary>
		[DefaultValue(true),RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Auto calculation of contour levels")]
		[XmlAttribute]
		public bool AutoDistribution{get{return autoLevels;}set{autoLevels = value;NotifyChanges();}}

		/// <summary>
		/// Gets or sets whether the chart is contoured.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(false),RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or sets whether the chart is contoured.")]
		public bool IsContoured{get{return _contoured;}set{_contoured = value;NotifyChanges();}}

		/// <summary>
		/// Gets or sets whether the chart is zoned.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(false),RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or sets whether the chart is zoned.")]
		public bool IsZoned{get{return _zoned;}set{_zoned = value;NotifyChanges();}}

		/// <summary>
		/// Gets or sets zone calculation method
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(ZoneMethodEnum.Contours),RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or sets zone calculation method")]
		public ZoneMethodEnum ZoneMethod{get{return _zoneMethod;}set{_zoneMethod = value;NotifyChanges();}}

		/// <summary>
		/// Gets or sets numbers of contours
		/// </summary>
		[XmlAttribute()]
        [RefreshProperties(RefreshProperties.Repaint), DefaultValue(10)]
        [DescriptionText("Gets or sets numbers of contours")]
		public int NumLevels
		{
			get{ return _numberOfLevels; }
			set
			{
				// Values outside 1..1000, or equal to the current count, are ignored; a valid
				// change also switches back to automatic levels.
				if(_numberOfLevels != value && 
					value > 0  && value <= 1000)
				{
					_numberOfLevels = value;
					autoLevels = true;
					Update();
					NotifyChanges();
				}
			}
		}
		#endregion

		#region private
		/// <summary>
		/// Brings the level list in line with the settings and assigns values and styles; it runs
		/// after every NotifyChanges.
		/// </summary>
		private void Update()
		{
			if(_styles == null)
				return;

			// Ensures at least one style exists before styles are indexed below.
			if(Styles.Styles.Count == 0)
				Styles.Styles.CreateDefaultStyles();

			if(autoLevels)
			{
				// Auto mode grows or trims the list from its end so that its count equals
				// NumLevels.
				if(_numberOfLevels > _contourLevels.Count)
				{
					int n = _numberOfLevels - _contourLevels.Count;
					for(int i = 0; i < n; i++)
						_contourLevels.Add(new Chart3DContourLevel());
				}
				else if(_numberOfLevels < _contourLevels.Count)
				{
					int n = _contourLevels.Count - _numberOfLevels;
					for(int i = 0; i < n; i++)
						_contourLevels.RemoveAt(_contourLevels.Count - 1);
				}
			}
			else
			{
				_contourLevels.SortLevels();
				// In manual mode the count follows the user's list, sorted by value.
				_numberOfLevels = _contourLevels.Count;
			}
			
			double zmin = _data.GetMinValue();
			double zmax = _data.GetMaxValue();

			// Example: data from 0 to 90 with 10 levels gives a step of 10, so levels 0, 10, ...,
			// 80 and a last level set to exactly 90 rather than computed.
			double zint = (zmax - zmin) / (_numberOfLevels - 1);

			int i1 = 0;
			foreach(Chart3DContourLevel level in _contourLevels)
			{
				if(autoLevels)
				{
					if(i1 == _numberOfLevels - 1)
						level.levelValue = zmax;
					else
						level.levelValue = zmin + zint * i1;
				}
				// Levels are mapped evenly across the styles with integer division; with 10 levels
				// and 5 styles, i1*4/9 yields style indexes 0,0,0,1,1,2,2,3,3,4. Manual levels
				// keep a style they already have.
				if(autoLevels || level.Style == null)
				{
					// A single level takes the first style, since the formula would divide by
					// zero.
					if(_contourLevels.Count != 1)
						level.Style = Styles[i1 * (Styles.Styles.Count - 1) / (_contourLevels.Count - 1)];
					else
						level.Style = Styles[0];
				}
				i1++;
			}
		}

		/// <summary>
		/// Draws levels on a wall through the three projected points in zpts; each pass projects
		/// those points at the level's height to get a two-segment edge, then fills and strokes the
		/// strip between it and the previous edge. MIN and MAX bound the scaled z range; levels are
		/// read in list order.
		/// </summary>
		internal void DrawContourBands(Graphics g,Chart3DView view,System.Drawing.PointF[] zpts,double MIN,double MAX,bool prevNotAssigned)
		{
			if(!IsContoured && !IsZoned)
				return;

			// Local pen that shadows the static LinePen field.
			Pen LinePen = new Pen(Color.Empty);
			SolidBrush FillBrush = new SolidBrush(Color.Empty);
			HomogeneousVector p1,p2,p3;
			p1 = p2 = p3 = new HomogeneousVector();
			bool first = true;
			bool stop = false;
			for(int i = 0; i < _contourLevels.Count; i++)
			{
				double lev1 = view.ScaleAxisValue(AxisTypeEnum.AxisZ,this[i].Level);
				// A level below MIN is skipped unless the next one reaches MIN, in which case it
				// is clamped to MIN so the first strip starts at the floor; the last level is
				// clamped rather than skipped.
				if(lev1 < MIN)
				{
					if(i != _contourLevels.Count - 1)
					{
						double lev2 = view.ScaleAxisValue(AxisTypeEnum.AxisZ,this[i + 1].Level);
						if(lev2 < MIN)
							continue;
					}
					lev1 = MIN;
				}
				// A level above MAX is clamped and drawing ends after that strip.
				if(lev1 > MAX)
				{
					lev1 = MAX;
					stop = true;
				}

				p1.SetComponents(zpts[0].X,zpts[0].Y,lev1);
				p2.SetComponents(zpts[1].X,zpts[1].Y,lev1);
				p3.SetComponents(zpts[2].X,zpts[2].Y,lev1);
				p1.Transform(view.ViewTransform);
				p2.Transform(view.ViewTransform);
				p3.Transform(view.ViewTransform);


				_drawArr1[0].X = (float)p1.X;
				_drawArr1[1].X = (float)p2.X;
				_drawArr1[0].Y = (float)p1.Y;
				_drawArr1[1].Y = (float)p2.Y;

				_drawArr2[0].X = (float)p2.X;
				_drawArr2[1].X = (float)p3.X;
				_drawArr2[0].Y = (float)p2.Y;
				_drawArr2[1].Y = (float)p3.Y;

				// The first edge only records a position; strips need two edges.
				if(!first)
				{
					// The strip takes the lower level's fill color when prevNotAssigned is true,
					// otherwise the view's background.
					if(prevNotAssigned)
						FillBrush.Color = this[i-1].Style.FillColor;
					else
						FillBrush.Color = view.BackColor;
					if(IsZoned)
					{
						g.FillPolygon(FillBrush,_drawArr1);
						g.FillPolygon(FillBrush,_drawArr2);
					}
					if(IsContoured)
					{
						// The current edge is stroked at width 0 in the current level's color; the
						// previous edge uses the previous level's color and thickness.
						LinePen.Color = this[i].Style.LineStyle.Color;
						LinePen.Width = 0;

			
						g.DrawLine(LinePen,_drawArr1[0],_drawArr1[1]);
						g.DrawLine(LinePen,_drawArr2[0],_drawArr2[1]);
						LinePen.Color = this[i-1].Style.LineStyle.Color;
						LinePen.Width = this[i-1].Style.LineStyle.Thickness;

						g.DrawLine(LinePen,_drawArr1[2],_drawArr1[3]);
						g.DrawLine(LinePen,_drawArr2[2],_drawArr2[3]);
					}
				}
				if(stop)
					return;

				// The current edge is stored reversed in slots 3 and 2, so the points 0,1,2,3 run
				// around the strip without crossing.
				_drawArr1[3].X = _drawArr1[0].X;
				_drawArr1[2].X = _drawArr1[1].X;
				_drawArr1[3].Y = _drawArr1[0].Y;
				_drawArr1[2].Y = _drawArr1[1].Y;

				_drawArr2[3].X = _drawArr2[0].X;
				_drawArr2[2].X = _drawArr2[1].X;
				_drawArr2[3].Y = _drawArr2[0].Y;
				_drawArr2[2].Y = _drawArr2[1].Y;
				first = false;
			}
			

		}
		

		/// <summary>
		/// Half-open test in either direction: for n=5, m=2, l=2 is inside and l=5 is not.
		/// </summary>
		private bool IsBetween(double n,double m,double l)
		{
			return (((l >= n) && (l < m)) || ((l >= m) && (l < n)));
		}

		/// <summary>
		/// Interpolates along the segment by depth: depths 0 and 10 with zLev 4 give dz = 0.4. A
		/// clipZ of float.MaxValue keeps the interpolated z, any other value replaces it. On false,
		/// result is left untouched.
		/// </summary>
		private bool GetIntersection(Chart3DView view,DepthSortedPoint p1, DepthSortedPoint p2, double zLev, ref HomogeneousVector result,double clipZ)
		{
			if(IsBetween(p1.Depth(),p2.Depth(),zLev))
			{
				double dz = (zLev - p1.Depth()) / (p2.Depth() - p1.Depth());
				if(clipZ == float.MaxValue)
					result.SetComponents(p1.PosX() + dz*(p2.PosX() - p1.PosX()),p1.PosY() + dz*(p2.PosY() - p1.PosY()),p1.PosZ() + dz*(p2.PosZ() - p1.PosZ()));
				else
					result.SetComponents(p1.PosX() + dz*(p2.PosX() - p1.PosX()),p1.PosY() + dz*(p2.PosY() - p1.PosY()),clipZ);
				result.Transform(view.ScreenTransform);
				return true;
			}
			else return false;
		}


		internal void CacheLevels()
		{
			if(_contourLevels != null)
				_zoneLevels = _contourLevels.GetLevelValues();
		}

		/// <summary>
		/// Fills one surface triangle band by band and draws its contour lines. With a clip plane
		/// the outline comes from the projected points, otherwise from each vertex's Weight() and
		/// Scale(); the third point is repeated so a triangle fits the four-point array.
		/// </summary>
		internal void FillContourSurface(Graphics g,Chart3DView view,SolidBrush FillBrush,SurfaceTriangle triangle,double clipZ,bool contoured,bool zoned,bool outOfBounds,System.Drawing.Color borderColor)
		{
			if(!contoured && !zoned)
				return;

			HomogeneousVector p1 = new HomogeneousVector();
			HomogeneousVector p2 = new HomogeneousVector();

			if(clipZ != float.MaxValue)
			{
				_drawArr1[0] = triangle.projectedPoints[0];
				_drawArr1[1] = triangle.projectedPoints[1];
				_drawArr1[2] = triangle.projectedPoints[2];
				_drawArr1[3] = triangle.projectedPoints[2];
			}
			else
			{
				_drawArr1[0].X = triangle.vertices[0].Weight();
				_drawArr1[0].Y = triangle.vertices[0].Scale();
				_drawArr1[1].X = triangle.vertices[1].Weight();
				_drawArr1[1].Y = triangle.vertices[1].Scale();
				_drawArr1[2].X = triangle.vertices[2].Weight();
				_drawArr1[3].X = triangle.vertices[2].Weight();
				_drawArr1[2].Y = triangle.vertices[2].Scale();
				_drawArr1[3].Y = triangle.vertices[2].Scale();
			}
			double minz = triangle.vertices[0].Depth();
			double midz = triangle.vertices[1].Depth();
			double maxz = triangle.vertices[2].Depth();

			// With no levels, or the top vertex depth below the first level, an out-of-bounds
			// triangle is filled with the border color; the loop still runs afterwards.
			if(_contourLevels.Count == 0 || maxz < this[0].Level)
			{
				if(outOfBounds)
				{
					SolidBrush sb = new SolidBrush(borderColor);
					g.FillPolygon(sb,_drawArr1);
				}
			}
			int n = _contourLevels.Count;
			for(int i = 0; i < n; i++)
			{
				double level1 = _zoneLevels[i];
				// The last level has no upper bound; its 0 is never read because the test below
				// checks i == n - 1 first.
				double level2 = (i != n - 1)?_zoneLevels[i+1]:0;
				
				// Treating levels as ascending, once a level exceeds minz this and later levels
				// draw nothing.
				if(level1 > minz)
					return;
				
				if(i == n - 1 || ( level2 >= maxz ))
				{
					if(zoned)
					{
						// Zoned out-of-bounds triangles use the level's own fill color unless the
						// zone method is Cells; otherwise the caller's brush is used.
						if(outOfBounds && ZoneMethod != ZoneMethodEnum.Cells)
							FillBrush = new SolidBrush(this[i].Style.FillColor);
					}
					// Contour-only drawing forces the fill opaque, replacing the brush with a new
					// one.
					if(contoured && !zoned && FillBrush != null)
					{
						if(FillBrush.Color.A != 255)
							FillBrush = new SolidBrush(Color.FromArgb(255,FillBrush.Color));
					}
					SolidBrush fill = FillBrush;
					if(fill != null)
						LinePen.Color = fill.Color;
					
					if(i != n - 1)
					{
						// The triangle lies wholly inside this band, so one fill finishes it.
						if(level1 <= maxz && level2 >= minz)
						{
							if(FillBrush != null)
								g.FillPolygon(FillBrush,_drawArr1);
							return;
						}
						else if(level1 < maxz && level2 >= maxz && level2 < minz) 
						{
							if(FillBrush != null)
								g.FillPolygon(FillBrush,_drawArr1);
							continue;
						}
					}
					else//last
					{
						if(FillBrush != null)
						{
							// For the last level the brush object in use, possibly the caller's,
							// is recolored to borderColor.
							FillBrush.Color = borderColor;
							LinePen.Color = FillBrush.Color;
							if (level1 <= maxz)
							{
								g.FillPolygon(FillBrush,_drawArr1);
								return;
							}
						}
					}
					if(contoured)
					{
						LinePen4.Color = this[i].Style.LineStyle.Color;
						LinePen4.Width = 0;
					}

					// The level cuts edges 2-0 and 2-1; the quad is vertices 0 and 1 plus the two
					// cut points, and without contour lines its side edges are stroked in the fill
					// color.
					if(level1 >= maxz && level1 < midz)
					{
						GetIntersection(view,triangle.vertices[2],triangle.vertices[0],level1,ref p1,clipZ);
						GetIntersection(view,triangle.vertices[2],triangle.vertices[1],level1,ref p2,clipZ);

						_drawArr1[2].X = (float)p2.X;
						_drawArr1[2].Y = (float)p2.Y;
						_drawArr1[3].X = (float)p1.X;
						_drawArr1[3].Y = (float)p1.Y;

						if(FillBrush != null)
						{
							g.FillPolygon(FillBrush,_drawArr1);
							if(!contoured)
							{
								g.DrawLine(LinePen,
									_drawArr1[0].X,
									_drawArr1[0].Y,
									_drawArr1[3].X,
									_drawArr1[3].Y);
								g.DrawLine(LinePen,
									_drawArr1[1].X,
									_drawArr1[1].Y,
									_drawArr1[2].X,
									_drawArr1[2].Y);
							}
						}
						if(contoured && LinePen4 != null)
							g.DrawLine(LinePen4,
							(float)p1.X,
							(float)p1.Y,
							(float)p2.X,
							(float)p2.Y);
					}
					// Here the level cuts edges 2-0 and 1-0; slot 1 becomes vertex 0 as well, so
					// the polygon collapses to a triangle at vertex 0.
					if(level1 >= midz && level1 < minz)
					{
						GetIntersection(view,triangle.vertices[2],triangle.vertices[0],level1,ref p1,clipZ);
						GetIntersection(view,triangle.vertices[1],triangle.vertices[0],level1,ref p2,clipZ);
						if(clipZ != float.MaxValue)
							_drawArr1[1] = triangle.projectedPoints[0];
						else
						{
							_drawArr1[1].X = triangle.vertices[0].Weight();
							_drawArr1[1].Y = triangle.vertices[0].Scale();
						}
						_drawArr1[2].X = (float)p2.X;
						_drawArr1[2].Y = (float)p2.Y;
						_drawArr1[3].X = (float)p1.X;
						_drawArr1[3].Y = (float)p1.Y;

						if(FillBrush != null)
						{
							g.FillPolygon(FillBrush,_drawArr1);
							if(!contoured)
							{
								g.DrawLine(LinePen,
									_drawArr1[0].X,
									_drawArr1[0].Y,
									_drawArr1[3].X,
									_drawArr1[3].Y);
								g.DrawLine(LinePen,
									_drawArr1[1].X,
									_drawArr1[1].Y,
									_drawArr1[2].X,
									_drawArr1[2].Y);
							}
						}
						if(contoured && LinePen4 != null)
							g.DrawLine(LinePen4,
								(float)p1.X,
								(float)p1.Y,
								(float)p2.X,
								(float)p2.Y);
					}
				}
			}
		}

		/// <summary>
		/// Returns the largest floor(log10) of the gaps between adjacent levels: levels 0, 0.5, 1
		/// give log10 0.5 = -0.30, so -1. A zero gap gives negative infinity and never raises it;
		/// with fewer than two levels int.MinValue comes back.
		/// </summary>
		private int CalculateValuePrecision()
		{
			int i = int.MinValue;
			double value,d;
			for(int ii = 0; ii < NumLevels - 1; ii++)
			{
				value = _contourLevels[ii + 1].Level - _contourLevels[ii].Level;
				d = Math.Floor(System.Math.Log10(value>=0?value:-value));
				if(d > i) 
					i = (int)d;
			}	
			return i;
		}

		/// <summary>
		/// Width of the widest formatted value among all levels but the last, rounded to contPrec +
		/// 1 digits, used to pad legend labels to one width.
		/// </summary>
		private int CalculateValueStringLength(int contPrec,string fmt)
		{
			int i = 0;
			double d;
			for(int ii = 0; ii < NumLevels - 1; ii++)
			{
				d = Math.Round(_contourLevels[ii].Level,contPrec + 1);
				int len = d.ToString(fmt,CultureInfo.CurrentCulture).Length;
				if(len > i) 
					i = len;
			}
			return i;
		}

		/// <summary>
		/// The legend is hidden only for zoned charts with at most one level.
		/// </summary>
		internal bool isLegend{get{ return !(NumLevels <= 1 && IsZoned);}}

		internal string GetLegendText(int number, LegendTypeEnum type,string fmt)
		{
			string str = "";

			_contourLevels.SortLevels();
			if(_contourLevels.Count == 0)
				return str;

			// Clamped at -1 so the digit count passed to Math.Round is never negative.
			int contPrec = Math.Max(CalculateValuePrecision(), -1);
			int contLen = CalculateValueStringLength(contPrec,fmt);
			double d;

			// Continuous legends label each level; discrete legends label each band as "low ..
			// high", so valid numbers run from 0 to NumLevels - 2.
			if(type == LegendTypeEnum.Continuous)
			{
				if(NumLevels > 1 && number >= 0 && number < NumLevels)
				{
					d = Math.Round(Levels[number].Level,contPrec + 1);
					str = d.ToString(fmt,CultureInfo.CurrentCulture);
					str = str.PadLeft(contLen);
				}
			}
			if(type == LegendTypeEnum.Discrete)
			{
				if(number >= 0 && number < NumLevels - 1)
				{
					double a1 = Math.Round(Levels[number].Level,contPrec + 1);
					double a2 = Math.Round(Levels[number + 1].Level,contPrec + 1);
					str = a1.ToString(fmt,CultureInfo.CurrentCulture).PadLeft(contLen) 
						+ " .. " + a2.ToString(fmt,CultureInfo.CurrentCulture).PadLeft(contLen);
				}
			}
			return str;
		}

		#endregion

		#region index access property
		public Chart3DContourLevel this[int i]
		{
			// Returns null for indexes at or past the count.
			get{ if (_contourLevels != null && i < _contourLevels.Count)
					 return _contourLevels[i];
					return null;}
		}
		#endregion

		#region INotifyChanges implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Update runs first so the owner and legend see refreshed levels.
			Update();
			if(_owner != null)
			{
				_owner.NotifyChanges();
				if(_owner.Parent != null && 
					_owner.Parent.chart != null && 
					_owner.Parent.chart.Legend != null)
				{
					_owner.Parent.chart.Legend.NotifyChanges();
				}
			}
		}
		#endregion

		/// <summary>
		/// Bands are half-open, with the top level matched only on equality: for levels 0, 10, 20,
		/// value 10 takes level 1's color, 20 takes level 2's and 25 gets the default.
		/// </summary>
		internal Color GetColorForValue(double value,System.Drawing.Color defaultColor)
		{
			// Reading Levels also sorts the collection before the scan.
			if(Levels == null || Levels.Count == 0)
				return defaultColor;
			if(this[0].Level > value)
				return defaultColor;
			for(int i = 0;i < _contourLevels.Count - 1;++i)
			{
				if(this[i].Level <= value && this[i + 1].Level > value)
					return this[i].Style.FillColor;
			}
			if(this[_contourLevels.Count-1].Level == value)
				return this[_contourLevels.Count-1].Style.FillColor;
			return defaultColor;
		}

		internal bool HasDefaultSettings()
		{
			// Mirrors the field defaults, so it returns true only while nothing has been changed
			// from them.
			return (_numberOfLevels == 10 && autoLevels && !_contoured && !_zoned && _zoneMethod == ZoneMethodEnum.Contours);
		}

	}

	/// <summary>
	/// Stores contour level
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Chart3DContourLevel : IComparable
	{
		internal Chart3DContourStyle levelStyle = null;
		private EventHandler _levelChanged = null;
		/// <summary>
		/// Written directly by Update, which raises no Changed event.
		/// </summary>
		internal double levelValue;

		protected internal event EventHandler Changed
		{
			add{_levelChanged += value;}
			remove{_levelChanged -= value;}
		}

		private void OnLevelChanged(EventArgs e)
		{
			if(_levelChanged != null)
				_levelChanged(this, e);
		}

		#region constructors
		public Chart3DContourLevel()
		{
		}

		internal Chart3DContourLevel(double l)
		{
			levelValue = l;
		}

		#endregion

		#region IComparable implementation
		public int CompareTo(object obj)
		{
			// Only other levels can be compared; other objects fail the cast.
			Chart3DContourLevel level = (Chart3DContourLevel)obj;
			if(levelValue < level.levelValue)
				return -1;
			if(levelValue > level.levelValue)
				return 1;
			return 0;
		}

		#endregion

		#region public properties
		/// <summary>
		/// Gets or set level value
		/// </summary>
		[XmlAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or set level value")]
		public double Level{get{return levelValue;} set{levelValue = value;OnLevelChanged(EventArgs.Empty);}}


		/// <summary>
		/// Gets or sets level style
		/// </summary>
		[DescriptionText("Gets or sets level style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DContourStyle Style{ get{ return levelStyle; } set{ levelStyle = value; } }
		#endregion

		/// <summary>
		/// Converts this object into string
		/// </summary>
		public override string ToString()
		{
			return "Level:{" + levelValue.ToString(CultureInfo.CurrentCulture) + "}";
		}

	}
}
