/*
 * Keeps the contour levels of a 3-D chart group, gives each level a value and a style, and paints
 * contour lines and filled zones from them. Every setting change goes through NotifyChanges. That
 * method reruns init, which resizes the level list, spreads the values between the data's contour
 * minimum and maximum when auto distribution is on, and reassigns styles; it then invalidates the
 * legend. UpdateZoneBounds copies the level values into the sorted array that DrawZones and
 * GetZoneColor index by position, so it must run before either. The quad buffers are reused across
 * draw calls, and DrawContours carries the previous level's edge in them from one loop pass to the
 * next.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Contour
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DContour : INotifyChanges
	{
		/// <summary>
		/// Its Groups supply the contour style table and the chart label whose legend is
		/// invalidated on change.
		/// </summary>
		private Chart3DGroup _owner;
		/// <summary>
		/// Source of the contour minimum and maximum that init spreads the automatic level values
		/// across.
		/// </summary>
		private Chart3DData _data;
		/// <summary>
		/// Assigned only in the Group setter; while it is null, init returns at once and leaves the
		/// levels untouched.
		/// </summary>
		private Chart3DContourStyles _styles;
		private int _numberOfLevels = 10;
 
		private Chart3DContourLevelsCollection _levels = new Chart3DContourLevelsCollection();
		/// <summary>
		/// When true, init overwrites every level value and style. When false, the Distribution
		/// setter accepts manual values and init keeps them.
		/// </summary>
		internal bool autoDistribution = true; 
		private bool _isContoured = false;
		private bool _isZoned = false;
		private ZoneMethodEnum _zoneMethod = ZoneMethodEnum.Contours;
		/// <summary>
		/// Screen-space polygon buffers shared by DrawContours and DrawZones; indices 0 and 1 hold
		/// the current edge and indices 2 and 3 the previous or cut edge.
		/// </summary>
		private PointF[] _quad1 = new PointF[4];
		private PointF[] _quad2 = new PointF[4];
		private PointF[] _triangle = new PointF[3];
		/// <summary>
		/// Filled by UpdateZoneBounds. DrawZones and GetZoneColor read it at the same indices as
		/// _levels.
		/// </summary>
		private double[] _sortedLevels = null;

		/// <summary>
		/// _styles is still null after this constructor, so the init call does nothing until Group
		/// is assigned.
		/// </summary>
		internal Chart3DContour(Chart3DGroup owner, Chart3DData data)
		{
			_owner = owner;
			_data = data;
			attachLevelsCollection();
			init();
		}
	
		internal Chart3DContour()
		{ 
			attachLevelsCollection();
		}

		internal Chart3DGroup Group
		{
			get { return _owner; }
			set 
			{ 
				_owner = value; 

				//update ContourStyles. It was not inited in parametr-less constructor!
				_styles = _owner.Groups.ContourStyles;
				_styles.Styles._seriesObj = this;
			}
		}

		internal Chart3DData Data
		{
			set { _data = value; }
		}
		
		private void attachLevelsCollection()
		{
			_levels.Owner = this;
		}
		
		///<exclude/>
		internal Chart3DContourStyles Styles
		{ get { return _styles; } }
		
		/// <summary>Allows access memeber of collection for setting up them</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),localize("Gets levels list")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DContourLevelsCollection Levels
		{
			get
			{
				// SortIfNeeded runs before the collection is returned, so callers see it after any
				// pending sort.
				_levels.SortIfNeeded();
				return _levels;
			}
		}


		/// <summary>Gets or sets Distribution of contour levels
		/// <p>Setting of array of levels for contour calculation</p></summary>
		[Browsable(false),localize("Gets or sets array of levels for contour calculation")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double[] Distribution
		{
			get
			{
				// With auto distribution an empty array is reported, so only manually set levels
				// are exposed here.
				return autoDistribution ? new double[0] : _levels.GetManualLevels();
			}
			set
			{
				// The value is ignored while auto distribution is on; AutoDistribution must be set
				// to false first.
				if (!autoDistribution)
				{ 
					_levels.AddValues(value);
					NotifyChanges();
				}
			}
		}


		/// <summary>Gets or sets auto calculation of levels
		/// <p>Allows the auto distribution of contour levels</p></summary>
		[DefaultValue(true), XmlAttribute, localize("Auto calculation of contour levels")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoDistribution
		{
			get { return autoDistribution; }
			set 
			{ 
				autoDistribution = value; 
				NotifyChanges();
			}
		}


		/// <summary>Gets or sets whether the chart is contoured.
		/// <p>Sets or gets the value that controls whether the data plotted on the 3-D chart should appear as contours.</p></summary>
		[DefaultValue(false), XmlAttribute, localize("Gets or sets whether the chart is contoured.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IsContoured
		{
			get { return _isContoured; }
			set 
			{ 
				_isContoured = value;
				NotifyChanges();
			}
		}
		

		/// <summary>Gets or sets whether the chart is zoned.
		/// <p>Sets or gets the value that controls whether the 3-D effect should be simulated by filling.</p></summary>
		[DefaultValue(false), XmlAttribute, localize("Gets or sets whether the chart is zoned.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IsZoned
		{
			get { return _isZoned; }
			set 
			{ 
				_isZoned = value;
				NotifyChanges();
			}
		}
		

		/// <summary>Gets or sets the method for calculating zones.
		/// <p>Sets or gets the zone calculation method.</p></summary>
		[DefaultValue(ZoneMethodEnum.Contours), XmlAttribute, localize("Gets or sets zone calculation method")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ZoneMethodEnum ZoneMethod
		{
			get { return _zoneMethod; }
			set 
			{ 
				_zoneMethod = value;
				NotifyChanges();
			}
		}


		/// <summary>Gets or sets number of visible levels on chart
		/// <p>Sets count contour levels in collection</p></summary>
		[DefaultValue(10), XmlAttribute, localize("Gets or sets numbers of contours")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int NumLevels
		{
			get { return _numberOfLevels; }
			set
			{
				// Values equal to the current count or outside 1..1000 are silently dropped. An
				// accepted value also switches back to auto distribution, so init overwrites any
				// manual level values.
				if (_numberOfLevels != value && value > 0 && value <= 1000)
				{
					_numberOfLevels = value;
					autoDistribution = true;
					init();
					NotifyChanges();
				}
			}
		}
		
		
		/// <summary>
		/// Auto mode pads or trims the list to _numberOfLevels; manual mode instead takes
		/// _numberOfLevels from the list count. Both then regenerate values and styles.
		/// </summary>
		private void init()
		{
			//If styles in collectionnot not exists - initialize
			if (_styles == null) return;
			if (Styles.Styles.Count == 0)
				Styles.Styles.initDefaults();

			if (autoDistribution)
			{
				//Setting the level count in the list.
				int i;
				if (_numberOfLevels > _levels.Count)
				{
					int nAdd = _numberOfLevels - _levels.Count;
					for (i = 0; i < nAdd; i++)
						_levels.Add(new Chart3DContourLevel());
				}
				else if (_numberOfLevels < _levels.Count)
				{
					int nRemove = _levels.Count - _numberOfLevels;
					for (i = 0; i < nRemove; i++)
						_levels.RemoveAt(_levels.Count - 1);
				}
			}
			else
			{
				//Levels are set manually - keep their values and styles
				_levels.SortIfNeeded();
				_numberOfLevels = _levels.Count;
			}

			//Generating the values of levels.
			double minZ = this._data.GetContourMinValue();
			double maxZ = this._data.GetContourMaxValue();

			// Example: minZ 0, maxZ 90 and 10 levels give delta 10 and values 0, 10, ..., 90. With
			// one level the divisor is zero, but that level hits the l == _numberOfLevels - 1
			// branch and gets maxZ, so delta is never applied.
			double delta = (double) (maxZ - minZ) / (double) (_numberOfLevels - 1);
			
			int l = 0;
			IEnumerator enumerator = _levels.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Chart3DContourLevel level = null;
				if (enumerator.Current is Chart3DContourLevel) level = (Chart3DContourLevel) enumerator.Current;

				if (autoDistribution)
				{
					// The top level takes maxZ itself rather than minZ + delta * l, so accumulated
					// rounding cannot leave it below the data maximum.
					if (l == _numberOfLevels - 1)
						level.levelValue = maxZ;
					else
					{
						level.levelValue = minZ + delta * l;
					}
				}
				// Integer division spreads the levels across the style table. Example: 5 styles
				// and 10 levels give level 0 style 0, level 4 style 4*4/9 = 1 and level 9 style 4.
				// In manual mode only levels without a style get one.
				if (autoDistribution || level.Style == null)
				{
					if(_levels.Count!=1)
						level.Style=_styles[l*(_styles.Styles.Count - 1)/(_levels.Count-1)];
					else
						level.Style=_styles[0];
				}
			
				l++;
			}
		}

		/// <summary>
		/// pPoints gives three points forming two segments, 0-1 and 1-2. Each level lifts them to
		/// its normalized height and projects them. From the second drawn level on, the quads
		/// between the previous and current edge are filled or outlined.
		/// </summary>
		internal void DrawContours(System.Drawing.Graphics gr, Chart3DView view,
			PointF[] pPoints, double dMinZ, double dMaxZ, bool ChartTransparent)
			{
				if (!_isContoured && !_isZoned) return;

				System.Drawing.Pen pen = new System.Drawing.Pen(Color.Empty);
				System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(Color.Empty);

				Vector4 p11 = new Vector4();
				Vector4 p12 = new Vector4();
				Vector4 p13 = new Vector4();

				bool  bFirst = true, bCycle = false;
				for (int i = 0; i < _levels.Count; ++i) 
				{
					// Normalized z lets the level be compared with dMinZ and dMaxZ and used as a
					// point coordinate.
					double dLevel = view.TransformNormalized(AxisTypeEnum.AxisZ, this[i].Level);
					if(dLevel < dMinZ) 
					{
						// A level below the floor is skipped unless the next level reaches the
						// floor. In that case it is clamped to dMinZ. Example: floor 0.2 and
						// levels 0.1, 0.3 give a first edge at 0.2.
						if(i != _levels.Count - 1) 
						{
							double dTmpLevel = view.TransformNormalized(AxisTypeEnum.AxisZ, this[i + 1].Level);
							if(dTmpLevel < dMinZ) continue;
						}
						dLevel = dMinZ;
					}
					if(dLevel > dMaxZ) 
					{
						dLevel = dMaxZ;
						bCycle = true;
					}

					p11.Set(pPoints[0].X, pPoints[0].Y, dLevel);
					p12.Set(pPoints[1].X, pPoints[1].Y, dLevel);
					p13.Set(pPoints[2].X, pPoints[2].Y, dLevel);

					p11.Transform(view.matrix);
					p12.Transform(view.matrix);
					p13.Transform(view.matrix);

					_quad1[0].X = (float)p11.X;
					_quad1[1].X = (float)p12.X;
					_quad1[0].Y = (float)p11.Y;
					_quad1[1].Y = (float)p12.Y;

					_quad2[0].X = (float)p12.X;
					_quad2[1].X = (float)p13.X;
					_quad2[0].Y = (float)p12.Y;
					_quad2[1].Y = (float)p13.Y;


		  
					// The first drawn level only records its edge, because a band needs a previous
					// edge to close against.
					if(!bFirst) 
					{
						// The band between levels i-1 and i takes level i-1's fill when
						// transparent, otherwise the view background.
						if(ChartTransparent) 
							brush.Color = _levels[i - 1].Style.FillColor;
						else
							brush.Color = view.BackColor;

						if(_isZoned) 
						{
							gr.FillPolygon(brush, _quad1);
							gr.FillPolygon(brush, _quad2);
						}
						if(_isContoured) 
						{
							// The upper edge uses the current level's line color and the lower
							// edge the previous level's.
							pen.Color = _levels[i].Style.LineStyle.Color;  
							pen.Width = 0; 
							gr.DrawLine(pen, _quad1[0], _quad1[1]);
							gr.DrawLine(pen, _quad2[0], _quad2[1]);							
							pen.Color = _levels[i - 1].Style.LineStyle.Color;  
							pen.Width = 0; 
							gr.DrawLine(pen, _quad1[2], _quad1[3]);
							gr.DrawLine(pen, _quad2[2], _quad2[3]);
						}
					}

					// Once a level is clamped to the ceiling, the band up to the ceiling has been
					// drawn and no higher band can fit.
					if(bCycle) return;

					// The edge is stored reversed (0 to 3, 1 to 2), so the next quad runs new 0,
					// new 1, old 1, old 0 around its perimeter instead of crossing itself.
					_quad1[3].X = _quad1[0].X; _quad1[2].X = _quad1[1].X;
					_quad1[3].Y = _quad1[0].Y; _quad1[2].Y = _quad1[1].Y;
			  
					_quad2[3].X = _quad2[0].X; _quad2[2].X = _quad2[1].X;
					_quad2[3].Y = _quad2[0].Y; _quad2[2].Y = _quad2[1].Y;

					bFirst = false;
				}
		}

		/// <summary>
		/// Half-open in either direction: a level equal to dTop counts, one equal to dBottom does
		/// not. Example: top 2, bottom 5 gives true for 2 and false for 5.
		/// </summary>
		private bool GetIso(double dTop, double dBottom, double dLevel)
		{
			return (dLevel >= dTop && dLevel < dBottom) || (dLevel >= dBottom && dLevel < dTop);
		}

		/// <summary>
		/// Interpolates linearly along the edge. Example: depths 2 and 6 with level 3 give dCoeff
		/// 0.25. A fixedZ of Single.MaxValue means Z is interpolated too; any other value pins Z.
		/// Returns false and leaves result unchanged when the level misses the edge.
		/// </summary>
		private bool CalcIso(Chart3DView view, ScenePoint pTop, ScenePoint pBottom,	double level, ref Vector4 result, double fixedZ)
		{
			if (GetIso(pTop.Depth, pBottom.Depth, level))
			{
				double dCoeff = (level - pTop.Depth) / (pBottom.Depth - pTop.Depth);
				if (fixedZ == Single.MaxValue)
					result.Set((pTop.X + dCoeff * (pBottom.X - pTop.X)), 
													(pTop.Y + dCoeff * (pBottom.Y - pTop.Y)), 
													(pTop.Z + dCoeff * (pBottom.Z - pTop.Z)));
				else
					result.Set((pTop.X + dCoeff * (pBottom.X - pTop.X)), 
													(pTop.Y + dCoeff * (pBottom.Y - pTop.Y)), fixedZ);

				result.Transform(view.matrix1);
				return true;
			}
			return false;
		}

		internal void UpdateZoneBounds()
		{
			if (_levels != null)
				_sortedLevels = _levels.CopyLevels(_sortedLevels);
		}

		/// <summary>
		/// Layers bands painter-style on one triangular face. Each qualifying level fills the part
		/// of the face above that level, and later, higher levels paint over it. The comparisons
		/// treat Nodes[0] as the highest depth and Nodes[2] as the lowest.
		/// </summary>
		internal void DrawZones(System.Drawing.Graphics gr, Chart3DView view,
			System.Drawing.SolidBrush brush, DepthPolygon face, double currentZLevel,
			bool showLines, bool customColor, bool ChartTransparent,
			System.Drawing.SolidBrush chartBackgroundBrush)
		{
			if (!showLines && !customColor) return;
			
			Vector4 INTER;
			Vector4 INTBEF;
			INTER = new Vector4();
			INTBEF = new Vector4();
        
			// Faces at a fixed Z use their precomputed projected vertices. The quad starts as the
			// triangle with its third vertex doubled.
			if (currentZLevel != Single.MaxValue) 
			{
				_quad1[0] = face.ProjectedVertices[0];
				_quad1[1] = face.ProjectedVertices[1];
				_quad1[2] = face.ProjectedVertices[2];
				_quad1[3] = face.ProjectedVertices[2];
			}
			else
			{
				_quad1[0].X = (float)face.Nodes[0].ProjectedX;
				_quad1[0].Y = (float)face.Nodes[0].ProjectedY;
				_quad1[1].X = (float)face.Nodes[1].ProjectedX;
				_quad1[1].Y = (float)face.Nodes[1].ProjectedY;
				_quad1[2].X = (float)face.Nodes[2].ProjectedX;
				_quad1[3].X = (float)face.Nodes[2].ProjectedX;
				_quad1[2].Y = (float)face.Nodes[2].ProjectedY;
				_quad1[3].Y = (float)face.Nodes[2].ProjectedY;
			}
			double vert1 = face.Nodes[0].Depth;
			double vert2 = face.Nodes[1].Depth;
			double vert3 = face.Nodes[2].Depth;

			System.Drawing.Pen boundary = null;
			// A face lying wholly below the first level gets the background fill when the chart is
			// transparent.
			if (_levels.Count == 0 || vert3 < _sortedLevels[0])
				if (ChartTransparent) gr.FillPolygon(chartBackgroundBrush, _quad1);
			// cont runs from 1 to the level count. The last pass has no upper neighbour, so
			// nextLevel is 0 there.
			for (int i = _levels.Count, cont = 0; ++cont <= i;)
			{
				double level = _sortedLevels[cont - 1]; 
				double nextLevel = ((cont == i) ? 0 : _sortedLevels[cont]);
				// Levels ascend, so once one exceeds the face's top depth no later level can cut
				// this face.
				if (level > vert1) return;
				// A band whose upper bound is below the face's lowest vertex cannot cover any of
				// it.
				if (cont != i)
					if (nextLevel < vert3)
						continue;
				if (customColor)
				{
					// Per-level brushes and outline pens apply only for transparent charts and
					// methods other than Cells; otherwise the caller's brush stays.
					if (ChartTransparent && ZoneMethod != ZoneMethodEnum.Cells)
					{
						Chart3DContourStyle style = _levels[cont - 1].Style;
						brush = style.FillBrush;
						boundary = style.OutlinePen;
					}
				}
				if (showLines && !customColor && brush != null)
				{
					// With lines drawn and no custom colors, a translucent brush is replaced by an
					// opaque copy, and an outline pen of the same color is made from it.
					if (brush.Color.A != 255)
					{
						brush = new System.Drawing.SolidBrush(Color.FromArgb(255, brush.Color));
						boundary = new System.Drawing.Pen(brush.Color, 0);
					}
				}
            
				// Check this level with the face.
				if (cont != i)
				{
					// Test if the whole face is inside of this ring of contour.
					if (level <= vert3 && nextLevel >= vert1)
					{
						if (brush == null) break;
						gr.FillPolygon(brush, _quad1);
						return;
					}
					else
					if ((level < vert3 && nextLevel >= vert3 && nextLevel < vert1))
					{
						if (brush == null) continue;
						gr.FillPolygon(brush, _quad1);
						continue;
					}
				}
				else
				{
					// For the top level, a face whose lowest vertex is at or above it is filled
					// entirely with the background brush.
					if (chartBackgroundBrush != null && level <= vert3)
					{
						gr.FillPolygon(chartBackgroundBrush, _quad1);
						return;
					}
				}

				// _levelPen is static, so its color is set fresh from this level before each use.
				if (showLines)
				{
					_levelPen.Color = _levels[cont - 1].Style.LineStyle.Color;
					_levelPen.Width = 0;
				}
				
				// The level cuts the lower part of the face. The quad is Nodes[0], Nodes[1], the
				// cut on edge 2-1 and the cut on edge 2-0, which is the region above the level.
				if (level >= vert3 && level < vert2)
				{
					CalcIso(view, face.Nodes[2], face.Nodes[0], level, ref INTER, currentZLevel);
					CalcIso(view, face.Nodes[2], face.Nodes[1], level, ref INTBEF, currentZLevel);
					_quad1[2].X = (float)INTBEF.X;
					_quad1[2].Y = (float)INTBEF.Y;
                
					_quad1[3].X = (float)INTER.X;
					_quad1[3].Y = (float)INTER.Y;

					if (brush != null)
					{
						gr.FillPolygon(brush, _quad1);
						if (!showLines && boundary != null)
						{
							gr.DrawLine(boundary, _quad1[0].X, _quad1[0].Y, _quad1[3].X, _quad1[3].Y);
							gr.DrawLine(boundary, _quad1[1].X, _quad1[1].Y, _quad1[2].X, _quad1[2].Y);
						}
					}
					if (showLines && _levelPen != null)
						gr.DrawLine(_levelPen, (float)INTER.X, (float)INTER.Y,
							(float)INTBEF.X, (float)INTBEF.Y);
				}
             
				// The level cuts the upper part. Setting _quad1[1] to Nodes[0] collapses the quad
				// to the triangle Nodes[0], the cut on edge 1-0 and the cut on edge 2-0.
				if (level >= vert2 && level < vert1)
				{
					CalcIso(view, face.Nodes[2], face.Nodes[0], level, ref INTER, currentZLevel);
					CalcIso(view, face.Nodes[1], face.Nodes[0], level, ref INTBEF, currentZLevel);
					if(currentZLevel != Single.MaxValue)
						_quad1[1] = face.ProjectedVertices[0];
					else
					{
						_quad1[1].X = (float)face.Nodes[0].ProjectedX;
						_quad1[1].Y = (float)face.Nodes[0].ProjectedY;
					}

					_quad1[2].X = (float)INTBEF.X;
					_quad1[2].Y = (float)INTBEF.Y;
					_quad1[3].X = (float)INTER.X;
					_quad1[3].Y = (float)INTER.Y;

					if(brush != null)
					{
						gr.FillPolygon(brush, _quad1);
						if(!showLines && boundary != null)
						{
							gr.DrawLine(boundary, _quad1[0].X, _quad1[0].Y, _quad1[3].X, _quad1[3].Y);
							gr.DrawLine(boundary, _quad1[1].X, _quad1[1].Y, _quad1[2].X, _quad1[2].Y);
						}
					}
					if (showLines && _levelPen != null)
						gr.DrawLine(_levelPen, (float)INTER.X, (float)INTER.Y, 
							(float)INTBEF.X, (float)INTBEF.Y);
				}
			}
		}

		
		/// <summary>
		/// Finds the largest decimal count, as reported by ScaleMath, of the gaps between
		/// consecutive levels. Returns int.MinValue when there are fewer than two levels.
		/// </summary>
		private int GetMaximumDecimal()
		{
			int nInt = int.MinValue;
			double nTmp;
			for (int a = 0; a < NumLevels - 1; a++)
			{
				nTmp = _levels[a + 1].Level - _levels[a].Level;
				int nTmpInt = C1.Win.DorviRoBase.ScaleMath.GetDecimalOfDouble(nTmp);
				if (nTmpInt > nInt)
					nInt = nTmpInt;
			}
			return nInt;
		}

		/// <summary>
		/// Widest string among levels 0 through NumLevels-2, each rounded to decimals + 1 places
		/// and formatted; used to pad legend entries to a common width.
		/// </summary>
		private int GetMaximumStringLenght(int decimals, string format)
		{
			int ret = 0;
			double nTmp;
			for (int a = 0; a < NumLevels - 1; a++)
			{
				nTmp = Math.Round(_levels[a].Level, decimals + 1);
				int nTmpInt = nTmp.ToString(format, CultureInfo.CurrentCulture).Length;
				if (nTmpInt > ret)
					ret = nTmpInt;
			}

			return ret;

		}

		internal bool IsRenderable
		{
			get
			{
				// Zones need at least two levels to form a band.
				if (NumLevels <= 1 && _isZoned) return false;
				return true;
			}
		}

		/// <summary>
		/// Continuous legends give one padded level value per entry. Ranges legends give "low ..
		/// high" for band nIndex, with both sides padded to nMaxLen. Out-of-range indexes give an
		/// empty string.
		/// </summary>
		internal string GetLegendText(int nIndex, LegendTypeEnum type, string format)
		{
			string s = "";

			_levels.SortIfNeeded();
			if (_levels.Count == 0)
				return s;

			int decimals = GetMaximumDecimal();
			// Clamping keeps decimals + 1 at 0 or more; Math.Round rejects a negative digit count.
			if (decimals < -1) decimals = -1;
			int nMaxLen = GetMaximumStringLenght(decimals, format);

			if (type == LegendTypeEnum.Continuous)
			{
				if (NumLevels > 1 && nIndex >= 0 && nIndex < NumLevels)
				{
					double nLevel = Math.Round(this.Levels[nIndex].Level, decimals + 1);

					s = nLevel.ToString(format, CultureInfo.CurrentCulture);
					s = s.PadLeft(nMaxLen);
				}
			}
			if (type == LegendTypeEnum.Ranges)
			{
				if (nIndex >= 0 && nIndex < NumLevels - 1)
				{
					double nLevel = Math.Round(this.Levels[nIndex].Level, decimals + 1);
					double nLevelNext = Math.Round(this.Levels[nIndex + 1].Level, decimals + 1);

					s = nLevel.ToString(format, CultureInfo.CurrentCulture).PadLeft(nMaxLen) + " .. " +
						nLevelNext.ToString(format, CultureInfo.CurrentCulture).PadLeft(nMaxLen);
				}
			}
			return s;
		}

		/// <summary>
		/// Gets contour level.
		/// </summary>
		public Chart3DContourLevel this[int i]
		{
			get
			{
				// An index at or past the count yields null; a negative index is passed to the
				// collection.
				if (_levels != null && i < _levels.Count) 
					return _levels[i];

				return null;
			}
		}

		/// <summary>Notify owner objects about changing.</summary> 
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			init();
			InvalidateLegend();
		}


		internal void InvalidateLegend()
		{
			// Each link in the chain is checked, so a contour that is not yet attached to a chart
			// skips invalidation.
			if (_owner != null && _owner.Groups != null && _owner.Groups.chartLabel != null && _owner.Groups.chartLabel.Legend != null)
				_owner.Groups.chartLabel.Invalidate();
		}
	

		/// <summary>
		/// Returns the fill of the band where sortedLevels[i] &lt;= value &lt; sortedLevels[i+1].
		/// Example: levels 0, 10, 20 give level 1's color for 15 and level 2's for exactly 20.
		/// Values 25 and -1 get cDefault.
		/// </summary>
		internal System.Drawing.Color GetZoneColor(double dValue, Color cDefault)
		{
			if (_sortedLevels.Length == 0) return cDefault;
			if (_sortedLevels[0] > dValue) return cDefault;

			int max = _levels.Count - 1;
			for (int i = 0; i < max; i++)
				if (_sortedLevels[i] <= dValue && _sortedLevels[i + 1] > dValue)
					return this[i].Style.FillColor;

			if (this[max].Level == dValue) return this[max].Style.FillColor;

			return cDefault;
		}

		internal bool IsDefault()
		{
			// True only when every setting still equals its declared default.
			return (_numberOfLevels == 10 &&
				autoDistribution &&
				!_isContoured &&
				!_isZoned &&
				_zoneMethod==ZoneMethodEnum.Contours);
		}


		/// <summary>
		/// Shared by all instances. Width 0 makes GDI+ draw the thinnest possible line.
		/// </summary>
		private static Pen _levelPen = new Pen(Color.Empty, 0);

	}

}
