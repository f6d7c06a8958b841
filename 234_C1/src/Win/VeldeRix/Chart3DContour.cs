/*
 * Holds the contour-level settings of a 3D chart group and draws contour lines, coloured zones and
 * cell outlines from them. Every public setter ends in NotifyChanges, which runs
 * OnNumLevelsChanged to resize the level list or re-space its values, reassign styles from the
 * owner's style set, and then mark the chart dirty. The drawing and colour-lookup methods read
 * level heights from the `times` snapshot, so RefreshLevelValues must run after levels change and
 * before any of them draws. The point buffers p and p1 are instance fields reused across draw
 * calls, and DrawContourSegments relies on what they hold from one level to the next. Legend
 * labels round level values to a digit count taken from the gaps between adjacent levels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Contour lines properties
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DContour : INotifyChanges
	{
		#region fileds
		/// <summary>
		/// Set directly by the main constructor and through Owner; null after the parameterless
		/// constructor, in which case InvalidateChart does nothing and ContourMethod skips the
		/// refresh.
		/// </summary>
		private Chart3DGroup _owner;
		/// <summary>
		/// Supplies the Z range that OnNumLevelsChanged spreads automatic levels over; it is read
		/// whenever styles are present, so it must be set by then.
		/// </summary>
		private Chart3DData _data;
		private int _NumLevels = 10;
		private C1.Win.VeldeRix.Chart3DContourLevelsCollection _Levels = new C1.Win.VeldeRix.Chart3DContourLevelsCollection();
		private Chart3DContourStyles _Styles;
		/// <summary>
		/// When true, OnNumLevelsChanged overwrites every level value with evenly spaced ones; when
		/// false, _NumLevels is made to follow the number of levels already in the collection.
		/// </summary>
		internal bool autoDistribution = true;
		private bool _isContoured = false;
		private bool _isZoned = false;
		private ZoneMethodEnum _method_zones;
		private ContourMethodEnum _contourMethod = ContourMethodEnum.Default;
		/// <summary>
		/// Snapshot of level values filled only by RefreshLevelValues; drawing code indexes it by
		/// level position, so it must hold at least as many entries as _Levels.
		/// </summary>
		private double[] times;
		/// <summary>
		/// Four-point quad buffers. In DrawContourSegments slots 0 and 1 hold the current level's
		/// edge and slots 2 and 3 keep the previous level's edge, so the pair forms the band
		/// between two levels; DrawContourCell repeats a corner in slot 3 to draw a triangle as a
		/// quad.
		/// </summary>
		private PointF[] p = new PointF[4];
		private PointF[] p1 = new PointF[4];
		private PointF[] p2 = new PointF[3];

		#endregion

		#region ctr
		/// <summary>
		/// OnNumLevelsChanged returns at once here, because _owner is assigned to the field and not
		/// through Owner, so _Styles is still null; levels are sized only after Owner is set and a
		/// change is notified.
		/// </summary>
		internal Chart3DContour(Chart3DGroup owner, Chart3DData data)
		{
			this._owner = owner;
			this._data = data;
			this.Initialize();
			this.OnNumLevelsChanged();
		}
		/// <summary>
		/// Leaves owner and data unset; Owner and Data must be assigned before a notified change
		/// can size the levels.
		/// </summary>
		internal Chart3DContour()
		{
			this.Initialize();
		}
		#endregion

		#region object model

		internal Chart3DGroup Owner
		{
			get { return this._owner; }
			// Takes the style set from the owner's parent and points that set's Owner back at this
			// instance, so the value and its Parent must not be null.
			set
			{
				this._owner = value;
				this._Styles = _owner.Parent.ContourStyles;
				_Styles.Styles.Owner = this;
			}
		}

		internal Chart3DData Data
		{
			set { _data = value; }
		}

		private void Initialize()
		{
			// Links the level collection back to this instance.
			_Levels.Owner = this;
		}

		/// <summary>
		/// Styles for contour lines
		/// </summary>
		internal Chart3DContourStyles Styles
		{
			get { return _Styles; }
		}

		/// <summary>
		/// Levels for contour lines
		/// </summary>
		[LocalizedDescription("Gets levels list")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DContourLevelsCollection Levels
		{
			// Sorts on every read, so callers and indexes always see levels in the order
			// SortLevels produces.
			get 
			{ 
				_Levels.SortLevels();
				return _Levels; 
			}
		}

		/// <summary>
		/// Levels for contour lines
		/// </summary>
		[LocalizedDescription("Gets or sets array of levels for contour calculation")]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double[] Distribution
		{
			// Returns an empty array in automatic mode, because the values there are generated
			// rather than user-supplied.
			get 
			{ 
				if (!autoDistribution)
					return _Levels.GetLevelValues();
				else 
					return new double[0];
			}
			set
			{
				// Assignments are silently ignored while AutoDistribution is true, so it must be
				// set to false first.
				if (!autoDistribution)
				{
					// NotifyChanges then takes the manual branch of OnNumLevelsChanged, which
					// sorts the new levels and sets NumLevels to their count.
					_Levels.Clear(); _Levels.AddLevels(value);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Flag for automatic contours generation
		/// </summary>
		[LocalizedDescription("Auto calculation of contour levels")]
		[DefaultValue(true)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoDistribution
		{
			get
			{
				return autoDistribution;
			}
			set
			{
				autoDistribution = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Flag for contour lines drawing
		/// </summary>
		[LocalizedDescription("Gets or sets whether the chart is contoured.")]
		[DefaultValue(false)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IsContoured
		{
			get
			{
				return _isContoured;
			}
			set
			{
				_isContoured = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Flag for coloured zones
		/// </summary>
		[LocalizedDescription("Gets or sets whether the chart is zoned.")]
		[DefaultValue(false)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IsZoned
		{
			get
			{
				return _isZoned;
			}
			set
			{
				_isZoned = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or set zone calculation method.
		/// </summary>
		[LocalizedDescription("Gets or sets zone calculation method")]
		[DefaultValue(ZoneMethodEnum.Contours)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ZoneMethodEnum ZoneMethod
		{
			get
			{
				return _method_zones;
			}
			set
			{
				_method_zones = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the contour calculation method.
		/// </summary>
		[LocalizedDescription("Gets or sets the contour calculation method.")]
		[DefaultValue(ContourMethodEnum.Default)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ContourMethodEnum ContourMethod
		{
			get { return _contourMethod; }
			set
			{
				this._contourMethod = value;
				// Unlike the other setters, this also asks the owner group to refresh before
				// notifying.
				if (this._owner != null)
					this._owner.RefreshChart();
				NotifyChanges();
			}
		}

		/// <summary>
		/// Number of contour levels. Ignored if AutoDistribution is false
		/// </summary>
		[LocalizedDescription("Gets or sets numbers of contours")]
		[DefaultValue(10)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int NumLevels
		{
			get 
			{
				return _NumLevels;
			}
			set
			{
				// Only values from 1 to 1000 that differ from the current count are accepted;
				// anything else is dropped without error. An accepted value switches back to
				// automatic distribution even if manual levels were set.
				if (_NumLevels != value && value > 0 && value <= 1000)
				{
					_NumLevels = value;
					autoDistribution = true;
					this.OnNumLevelsChanged();
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Worked example: Z from 0 to 90 with 10 levels gives dLevel 10 and values 0, 10, …, 80,
		/// with the last set to exactly 90. With 5 styles, level l takes style l*4/9 in integer
		/// division: 0,0,0,1,1,2,2,3,3,4.
		/// </summary>
		private void OnNumLevelsChanged()
		{
			// Without styles nothing can be assigned, so levels are left as they are.
			if (_Styles == null) return;
			// Refills an empty style set so the style lookups below have an entry to return.
			if (Styles.Styles.Count == 0)
				Styles.Styles.ResetStyles();

			if (autoDistribution)
			{
				// Grows or shrinks only at the end of the list, so existing levels and their
				// styles at lower indexes are kept.
				if (_NumLevels > _Levels.Count)
				{
					int n = _NumLevels - _Levels.Count;
					for (int i = 0; i < n; i++)
						_Levels.Add(new Chart3DContourLevel());
				}
				else if (_NumLevels < _Levels.Count)
				{
					int n = _Levels.Count - _NumLevels;
					for (int i = 0; i < n; i++)
						_Levels.RemoveAt(_Levels.Count - 1);
				}
			}
			else
			{
				_Levels.SortLevels();
				_NumLevels = _Levels.Count;
			}

			double min = _data.GetMin(AxisTypeEnum.AxisZ);
			double max = _data.GetMax(AxisTypeEnum.AxisZ);
			// With one level the divisor is zero, but that level takes the last-index branch and
			// gets max, so dLevel is never used. In manual mode it is not used at all.
			double dLevel = (max - min) / (_NumLevels - 1);
			int l = 0;
			foreach (Chart3DContourLevel level in _Levels)
			{
				if (autoDistribution)
				{
					if (l == _NumLevels - 1)
						level.level = max;
					else
						level.level = min + dLevel * l;
				}
				// In manual mode only levels without a style get one; styles already chosen are
				// kept.
				if (autoDistribution || level.Style == null)
				{
					if (_Levels.Count != 1)
						level.Style = Styles[l * (Styles.Styles.Count - 1) / (_Levels.Count - 1)];
					else
						level.Style = Styles[0];
				}
				l++;
			}
		}

		// for contour drawing
		internal void DrawContourSegments(Graphics gr, Chart3DView view, PointF[] pl, double min, double max, bool nightMode)
		{
			// For each level, lifts the two edges pl[0]-pl[1] and pl[1]-pl[2] to the level's
			// mapped height and projects them. From the second drawn level on, it fills and
			// outlines the band between that edge pair and the previous level's pair. min and max
			// are the mapped height limits the bands are clamped to.
			if (!_isContoured && !_isZoned)
				return;
			Pen pen = new Pen(Color.Empty);
			SolidBrush sb = new SolidBrush(Color.Empty);
			veldeRixVector v1 = new veldeRixVector(), v2 = new veldeRixVector(), v3 = new veldeRixVector();
			bool isFirst = true;
			bool overflow = false;
			for (int i = 0; i < _Levels.Count; i++)
			{
				double _prevHeight = view.MapAxisValue(AxisTypeEnum.AxisZ, this[i].Level);
				// not draw first bottom contour
				if (_prevHeight < min)
				{
					// A level below min is skipped only if the next one is also below; otherwise
					// it is clamped to min so the lowest band starts exactly at the floor.
					if (i != _Levels.Count - 1 && view.MapAxisValue(AxisTypeEnum.AxisZ, this[i + 1].Level) < min)
						continue;
					_prevHeight = min;
				}
				// A level above max is clamped, and overflow ends the loop after this band, since
				// nothing higher can be drawn.
				if (_prevHeight > max)
				{
					_prevHeight = max;
					overflow = true;
				}
				v1.Setup(pl[0].X, pl[0].Y, _prevHeight);
				v2.Setup(pl[1].X, pl[1].Y, _prevHeight);
				v3.Setup(pl[2].X, pl[2].Y, _prevHeight);
				v1.Multiply(view.ViewMatrix);
				v2.Multiply(view.ViewMatrix);
				v3.Multiply(view.ViewMatrix);
				p[0].X = (float)v1.x;
				p[1].X = (float)v2.x;
				p[0].Y = (float)v1.y;
				p[1].Y = (float)v2.y;
				p1[0].X = (float)v2.x;
				p1[1].X = (float)v3.x;
				p1[0].Y = (float)v2.y;
				p1[1].Y = (float)v3.y;
				// The first drawn level only records its edge; a band needs two levels.
				if (!isFirst)
				{
					// In night mode the band takes the fill colour of the lower level, otherwise
					// the view background.
					if (nightMode)
						sb.Color = this[i - 1].Style.FillColor;
					else
						sb.Color = view.BackColor;
					if (_isZoned)
					{
						gr.FillPolygon(sb, p);
						gr.FillPolygon(sb, p1);
					}
					if (_isContoured)
					{
						// The upper edge uses this level's line colour and the lower edge the
						// previous level's colour.
						pen.Color = this[i].Style.LineStyle.Color;
						pen.Width = 0;
						gr.DrawLine(pen, p[0], p[1]);
						gr.DrawLine(pen, p1[0], p1[1]);
						pen.Color = this[i - 1].Style.LineStyle.Color;
						pen.Width = 0;
						gr.DrawLine(pen, p[2], p[3]);
						gr.DrawLine(pen, p1[2], p1[3]);
					}
				}
				if (overflow) break;
				// The current edge is copied into slots 3 and 2 in reverse, so p runs 0→1→2→3
				// around a closed quad when the next level fills slots 0 and 1.
				p[3].X = p[0].X;
				p[2].X = p[1].X;
				p[3].Y = p[0].Y;
				p[2].Y = p[1].Y;
				p1[3].X = p1[0].X;
				p1[2].X = p1[1].X;
				p1[3].Y = p1[0].Y;
				p1[2].Y = p1[1].Y;
				isFirst = false;
			}
		}

		private bool isPointBtw(double first_h, double second_h, double height)
		{
			// The range is half-open. When both heights are equal it is empty, so GetPlotBtw never
			// divides by a zero height difference.
			return (height >= first_h && height < second_h) || (height >= second_h && height < first_h);
		}

		private bool GetPlotBtw(Chart3DView view, DepthPoint first, DepthPoint second, double height, ref veldeRixVector v, double zVal)
		{
			// Linear interpolation along the edge: depths 2 and 6 with height 3 give k = 0.25. A
			// zVal of float.MaxValue means the Z is interpolated too; any other zVal pins Z. On
			// false, v keeps its previous contents.
			if (isPointBtw(first.Depth, second.Depth, height))
			{
				double k = (height - first.Depth) / (second.Depth - first.Depth);
				if (zVal == float.MaxValue)
					v.Setup(first.PosX + k * (second.PosX - first.PosX),
						first.PosY + k * (second.PosY - first.PosY),
						first.PosZ + k * (second.PosZ - first.PosZ));
				else
					v.Setup(first.PosX + k * (second.PosX - first.PosX),
						first.PosY + k * (second.PosY - first.PosY), 
						zVal);
				v.Multiply(view.FinalMatrix);
				return true;
			}
			return false;
		}

		internal void RefreshLevelValues()
		{
			// Must run after the levels change and before any drawing or GetColorForValue, because
			// these read only `times`.
			if (_Levels != null)
				times = _Levels.GetLevelValues();
		}

		// for triangle areas drawing
		internal void DrawContourCell(Graphics gr, Chart3DView view, SolidBrush br, Triangle triangle, double zVal, bool boundary, bool filled, bool nightMode, SolidBrush minBrush)
		{
			// The comparisons below read as if Corners[2] is the lowest corner, Corners[1] the
			// middle and Corners[0] the highest, whatever the variable names say. Each level's
			// area is painted over the lower levels, so lower levels are drawn first and higher
			// ones cover them.
			if (!boundary && !filled)
				return;

			veldeRixVector v1 = new veldeRixVector(), v2 = new veldeRixVector();
			// float.MaxValue marks the case that uses corner screen coordinates; otherwise
			// precomputed projected points are used. Slot 3 repeats the last corner so the quad
			// draws as a triangle.
			if (zVal != float.MaxValue)
			{
				p[0] = triangle.ProjectedPoints[0];
				p[1] = triangle.ProjectedPoints[1];
				p[2] = triangle.ProjectedPoints[2];
				p[3] = triangle.ProjectedPoints[2];
			}
			else
			{
				p[0].X = triangle.Corners[0].ScreenScale;
				p[0].Y = triangle.Corners[0].ScreenOffset;
				p[1].X = triangle.Corners[1].ScreenScale;
				p[1].Y = triangle.Corners[1].ScreenOffset;
				p[2].X = triangle.Corners[2].ScreenScale;
				p[3].X = triangle.Corners[2].ScreenScale;
				p[2].Y = triangle.Corners[2].ScreenOffset;
				p[3].Y = triangle.Corners[2].ScreenOffset;
			}
			double minHeight = triangle.Corners[0].Depth;
			double maxHeight = triangle.Corners[1].Depth;
			double ctrHeight = triangle.Corners[2].Depth;
			Pen linePen = null;
			// In night mode, a triangle whose lowest corner lies below the first level, or one
			// with no levels at all, is first filled with minBrush. The Count check short-circuits
			// before times[0] is read.
			if ((_Levels.Count == 0 || ctrHeight < this.times[0]) && nightMode)
				gr.FillPolygon(minBrush, p);
			for (int i = 0, count = _Levels.Count; i < count; ++i)
			{
				// current top level and it's height
				double prevHeight = this.times[i];
				// For the last level 0 is only a placeholder; every use of nextHeight below is
				// guarded by an index check.
				double nextHeight = i != count - 1 ? this.times[i + 1] : 0;

				// the step is above the threshold, no need to go any further, as the drawn area is covered
				if (prevHeight > minHeight)
					break;
				// A level is handled only if it is the last one or the next level reaches at least
				// the lowest corner.
				if (i == count - 1 || nextHeight >= ctrHeight)
				{
					if (filled && nightMode && ZoneMethod != ZoneMethodEnum.Cells)
					{
						// fill with the current contour style
						Chart3DContourStyle prevStyle = _Levels[i].Style;
						br = prevStyle.FillBrush;
						linePen = prevStyle.FillPen;
					}

					// In outline-only mode a translucent brush is replaced by an opaque copy of
					// its colour.
					if (boundary && !filled && br != null)
						if (br.Color.A != 255)
						{
							br = new SolidBrush(Color.FromArgb(255, br.Color));
							linePen = new Pen(br.Color, 0);
						}
					if (linePen == null && br != null)
						linePen = new Pen(br.Color, 0);
					// the current level hits fully within the area to be drawn
					if (i != count - 1)
					{
						// The band from this level to the next covers the whole triangle, so one
						// fill finishes the cell.
						if (prevHeight <= ctrHeight && nextHeight >= minHeight)
						{
							if (br == null) break;
							gr.FillPolygon(br, p);
							return;
						}

						// top boundary is overlapping the triangle, but not passing through its middle. 
						// we have to fill bottom area with the current color
						if (prevHeight < ctrHeight && nextHeight >= ctrHeight && nextHeight < minHeight)
						{
							if (br == null) continue;
							gr.FillPolygon(br, p);
							continue;
						}
					}
					else if (minBrush != null && prevHeight <= ctrHeight)
					{
						gr.FillPolygon(minBrush, p);
						return;
					}

					// draw shape and/or boundary
					if (boundary)
					{
						// LinePen is a single static pen, so it is recoloured before each use.
						LinePen.Color = this[i].Style.LineStyle.Color;
						LinePen.Width = 0;
					}
					// Level between the lowest and middle corners: crossings on edges 2-0 and 2-1
					// replace slots 3 and 2, so p becomes corner0, corner1 and the two crossings,
					// which is the part above the level.
					if (prevHeight >= ctrHeight && prevHeight < maxHeight)
					{
						// line hits first and third point, build two additional nodes (top point and bottom), if this level is the most 
						// bottom fill it with the current color
						GetPlotBtw(view, triangle.Corners[2], triangle.Corners[0], prevHeight, ref v1, zVal);
						GetPlotBtw(view, triangle.Corners[2], triangle.Corners[1], prevHeight, ref v2, zVal);

						p[2].X = (float)v2.x;
						p[2].Y = (float)v2.y;
						p[3].X = (float)v1.x;
						p[3].Y = (float)v1.y;

						if (br != null)
						{
							// Above the last level, minBrush is used, and the two side edges are
							// also stroked with it.
							if (i == count - 1)
							{
								if (minBrush != null)
								{
									gr.FillPolygon(minBrush, p);
									using (Pen pen = new Pen(minBrush, 0))
									{
										gr.DrawLine(pen, p[0].X, p[0].Y, p[3].X, p[3].Y);
										gr.DrawLine(pen, p[1].X, p[1].Y, p[2].X, p[2].Y);
									}
								}

							}
							else
							{
								gr.FillPolygon(br, p);
								if (!boundary)
								{
									gr.DrawLine(linePen, p[0].X, p[0].Y, p[3].X, p[3].Y);
									gr.DrawLine(linePen, p[1].X, p[1].Y, p[2].X, p[2].Y);
								}
							}
						}

						if (boundary && LinePen != null) gr.DrawLine(LinePen, (float)v1.x, (float)v1.y, (float)v2.x, (float)v2.y);
					}

					// Level between the middle and top corners: crossings on edges 2-0 and 1-0,
					// with slot 1 reset to corner 0, leave the small triangle around the top
					// corner.
					if (prevHeight >= maxHeight && prevHeight < minHeight)
					{
						// line hits first and third point
						// hits first and second point

						GetPlotBtw(view, triangle.Corners[2], triangle.Corners[0], prevHeight, ref v1, zVal);
						GetPlotBtw(view, triangle.Corners[1], triangle.Corners[0], prevHeight, ref v2, zVal);

						if (zVal != float.MaxValue)
							p[1] = triangle.ProjectedPoints[0];
						else
						{
							p[1].X = triangle.Corners[0].ScreenScale;
							p[1].Y = triangle.Corners[0].ScreenOffset;
						}
						p[2].X = (float)v2.x;
						p[2].Y = (float)v2.y;
						p[3].X = (float)v1.x;
						p[3].Y = (float)v1.y;

						if (br != null)
						{
							if (i == count - 1)
							{
								if (minBrush != null)
								{
									gr.FillPolygon(minBrush, p);
									using (Pen pen = new Pen(minBrush, 0))
									{
										gr.DrawLine(pen, p[0].X, p[0].Y, p[3].X, p[3].Y);
										gr.DrawLine(pen, p[1].X, p[1].Y, p[2].X, p[2].Y);
									}
								}
							}
							else
							{
								gr.FillPolygon(br, p);
								if (!boundary)
								{
									gr.DrawLine(linePen, p[0].X, p[0].Y, p[3].X, p[3].Y);
									gr.DrawLine(linePen, p[1].X, p[1].Y, p[2].X, p[2].Y);
								}
							}
						}

						if (boundary && LinePen != null) gr.DrawLine(LinePen, (float)v1.x, (float)v1.y, (float)v2.x, (float)v2.y);
					}
				}
			}
		}

		/// <summary>
		/// Clips the four-vertex cell at each level value and draws the returned segments in that
		/// level's line colour. When not filled, the cell is first painted with the highlight
		/// brush, the owner's shaded bottom brush for clockwise cells, or br.
		/// </summary>
		internal void DrawZoneSurface(Graphics gr, Chart3DView view, SolidBrush br, Triangle triangle, double zVal, bool boundary, bool filled, bool nightMode, SolidBrush minBrush)
		{			
			int N = this._Levels.Count;
			if (!boundary && !filled) return;
			// Cells without a primary vertex have nothing to draw.
			if (triangle.PrimaryVertex == null) return;
			PointF p0 = new PointF(triangle.PrimaryVertex.ScreenScale, triangle.PrimaryVertex.ScreenOffset);
			PointF p1 = new PointF(triangle.LastVertex.ScreenScale, triangle.LastVertex.ScreenOffset);
			PointF p2 = new PointF(triangle.AuxVertex.ScreenScale, triangle.AuxVertex.ScreenOffset);
			PointF p3 = new PointF(triangle.SecondaryVertex.ScreenScale, triangle.SecondaryVertex.ScreenOffset);
			if (!filled)
			{
				if (triangle.Highlighted)
				{
					if (br != null)
						gr.FillPolygon(br, new PointF[] { p0, p3, p2 });
				}
				else if (triangle.Clockwise)
				{
					gr.FillPolygon(_owner.Elevation.ShadedBottomBrush, new PointF[] { p0, p2, p1 });
				}
				else if (br != null)
				{
					gr.FillPolygon(br, new PointF[] { p0, p2, p1 });
				}
			}
			for (int i = 0; i < N; ++i)
			{
				double lo = times[i];
				PlotGeometry polyg = ContourClipper.ClipQuad(
					new PointF(triangle.PrimaryVertex.ScreenScale, triangle.PrimaryVertex.ScreenOffset),
					new PointF(triangle.LastVertex.ScreenScale, triangle.LastVertex.ScreenOffset),
					new PointF(triangle.AuxVertex.ScreenScale, triangle.AuxVertex.ScreenOffset),
					new PointF(triangle.SecondaryVertex.ScreenScale, triangle.SecondaryVertex.ScreenOffset),
					triangle.PrimaryVertex.PosZ, triangle.LastVertex.PosZ, triangle.AuxVertex.PosZ, triangle.SecondaryVertex.PosZ, lo);
				if (boundary && polyg.Points.Count > 0)
				{
					LinePen.Color = this[i].Style.LineStyle.Color;
					LinePen.Width = 0;
					// Segment endpoints come in consecutive pairs, so the point count is expected
					// to be even.
					for (int h = 0; h < polyg.Points.Count; h += 2)
					{
						gr.DrawLine(LinePen, polyg.Points[h], polyg.Points[h + 1]);
					}
				}
			}
		}

		/// <summary>
		/// A clipped band polygon with its fill and line colour; its sort key is the mean Z of its
		/// vertices.
		/// </summary>
		private class ContourPolygon : IComparable<ContourPolygon>
		{
			private Brush fill;
			public Brush FillBrush
			{
				get
				{
					return this.fill;
				}
				private set
				{
					this.fill = value;
				}
			}
			
			private Color cont;
			public Color LineColor
			{
				get
				{
					return this.cont;
				}
				private set
				{
					this.cont = value;
				}
			}

			private Point3D[] vertices;
			public Point3D[] Vertices
			{
				get
				{
					return this.vertices;
				}
				private set
				{
					this.vertices = value;
				}
			}

			private int[] _distMap;
			public int[] EdgeIndices
			{
				get
				{
					return this._distMap;
				}
				private set
				{
					this._distMap = value;
				}
			}
			private double dist = float.MaxValue;

			public ContourPolygon(Brush p, Color c, Point3D[] n, int[] m, Chart3DView view)
			{
				this.FillBrush = p;
				this.LineColor = c;
				this.Vertices = n;
				this.EdgeIndices = m;
				double z_t = 0;
				int nodes_n = n.Length;
				for (int h = 0; h < nodes_n; h++)
				{
					Point3D point = n[h];
					z_t += point.Z;
				}
				z_t /= nodes_n;				
				this.dist = z_t;
			}

			/// <summary>
			/// Reversed comparison, so a plain Sort puts the polygons with larger mean Z first.
			/// </summary>
			public int CompareTo(ContourPolygon other)
			{
				if (this.dist > other.dist)
					return -1;
				if (this.dist < other.dist)
					return 1;
				return 0;
			}
		};

		/// <summary>
		/// Builds the polygons of each band between consecutive levels for this cell, colours each
		/// band with its lower level's style, then projects and draws them in depth order.
		/// </summary>
		internal void DrawSortedZones(Graphics gr, Chart3DView view, SolidBrush br, Triangle triangle, double zVal, bool boundary, bool filled, bool nightMode, SolidBrush minBrush)
		{
			int N = this._Levels.Count;
			if (!boundary && !filled) return;
			if (triangle.PrimaryVertex == null) return;
			List<ContourPolygon> nodesLevel = new List<ContourPolygon>();
			for (int i = 0; i < N - 1; ++i)
			{
				Chart3DContourStyle stt = this._Levels[i].Style;
				SolidBrush sb = stt.FillBrush;
				double lo = times[i];
				double hi = i != N - 1 ? times[i + 1] : lo;
				foreach (Polygon3D polyg in ContourClipper.BuildCellPolygons(triangle.PrimaryVertex, triangle.LastVertex, triangle.AuxVertex, triangle.SecondaryVertex, triangle.PrimaryVertex.PosZ, triangle.LastVertex.PosZ, triangle.AuxVertex.PosZ, triangle.SecondaryVertex.PosZ, lo, hi).Polygons)
				{
					nodesLevel.Add(new ContourPolygon(sb, stt.LineStyle.Color,
						polyg.Vertices, polyg.Indices, view));
				}
			}
			// Sorted by mean Z, largest first. The order is reversed when the camera offset makes
			// a positive angle with +Z, so the draw order flips with the camera side.
			nodesLevel.Sort();

			veldeRixVector dummy1 = new veldeRixVector(0f, 0f, 1f);
			if (dummy1.angle(view.CameraOffset) > 0)
			{
				nodesLevel.Reverse();
			}
			foreach (ContourPolygon pp in nodesLevel)
			{
				int l = pp.Vertices.Length;
				PointF[] pnts = new PointF[pp.Vertices.Length];
				for (int i = 0; i < l; ++i)
				{
					Point3D node = pp.Vertices[i];
					veldeRixVector dummy2 = new veldeRixVector(node.X, node.Y, node.Z);
					dummy2.Multiply(view.FinalMatrix);
					pnts[i] = new PointF((float)dummy2.x, (float)dummy2.y);
				}
				if (filled)
					gr.FillPolygon(pp.FillBrush, pnts);
				if (boundary && pp.EdgeIndices != null)
				{
					LinePen.Color = pp.LineColor;
					LinePen.Width = 0;
					// Edge indices come in pairs, each pair naming the two vertices of one outline
					// segment.
					for (int h = 0; h < pp.EdgeIndices.Length; h += 2)
					{
						gr.DrawLine(LinePen, pnts[pp.EdgeIndices[h]], pnts[pp.EdgeIndices[h + 1]]);
					}
				}
			}
		}

		/// <summary>
		/// triangle.Style values 1 to 4 each suppress two of the four cell edges. For example,
		/// Style 1 draws only p0-p3 and p0-p1; any other value draws all four, subject to the left
		/// and right flags.
		/// </summary>
		internal void DrawCellOutline(Graphics gr, Triangle triangle, Pen pen, bool showLeft, bool showRight)
		{
			if (null != pen)
			{
				PointF p0 = new PointF(triangle.PrimaryVertex.ScreenScale, triangle.PrimaryVertex.ScreenOffset);
				PointF p1 = new PointF(triangle.LastVertex.ScreenScale, triangle.LastVertex.ScreenOffset);
				PointF p2 = new PointF(triangle.AuxVertex.ScreenScale, triangle.AuxVertex.ScreenOffset);
				PointF p3 = new PointF(triangle.SecondaryVertex.ScreenScale, triangle.SecondaryVertex.ScreenOffset);
				if (showLeft)
				{
					if (triangle.Style != 4 && triangle.Style != 3)
						gr.DrawLine(pen, p0, p3);
					if (triangle.Style != 1 && triangle.Style != 2)
						gr.DrawLine(pen, p2, p1);
				}
				if (showRight)
				{
					if (triangle.Style != 1 && triangle.Style != 4)
						gr.DrawLine(pen, p3, p2);
					if (triangle.Style != 2 && triangle.Style != 3)
						gr.DrawLine(pen, p0, p1);
				}
			}
		}
		private int DrawComplement()
		{
			// Largest precision over adjacent level gaps; it stays int.MinValue with fewer than
			// two levels, which GetLegendText clamps. The loop bound is NumLevels, which matches
			// the level count after OnNumLevelsChanged.
			int res = int.MinValue;
			for (int i = 0; i < NumLevels - 1; i++)
			{
				int d = C1.Win.DorviRoBase.ChartDrawing.GetPrecision(_Levels[i + 1].Level - _Levels[i].Level);
				if (d > res)
				{
					res = d;
				}
			}
			return res;
		}

		private int GetMaxLength(int complement, string format)
		{
			int res = 0;
			for (int i = 0; i < NumLevels - 1; i++)
			{
				// Digits are capped at 15, the most Math.Round accepts for a double; the clamp in
				// GetLegendText keeps them at zero or more.
				double leftBoundary = Math.Round(_Levels[i].Level, (complement + 1) > 15 ? 15 : (complement + 1));
				int n = leftBoundary.ToString(format, CultureInfo.CurrentCulture).Length;
				if (n > res)
				{
					res = n;
				}
			}
			return res;
		}

		internal bool isLegend
		{
			get
			{
				// A zoned chart with at most one level has no bands to list.
				if (NumLevels <= 1 && _isZoned)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// A leading '-' in format selects left alignment and is stripped before formatting.
		/// Continuous labels show one level value; Stepped labels join a level and the next with
		/// rdiv, so idx stops one short. An out-of-range idx returns an empty string. Example:
		/// levels 0 and 10 with "F1" in Stepped mode give "0.0" + rdiv + "10.0", each padded to
		/// maxLength.
		/// </summary>
		internal string GetLegendText(int idx, LegendTypeEnum levelLegendType, string format, string rdiv)
		{
			string label = "";
			this._Levels.SortLevels();
			if (this._Levels.Count == 0)
				return label;
			int complement = DrawComplement();
			// Keeps the rounding digits at zero or more, since Math.Round rejects negative digits.
			if (complement < -1)
				complement = -1;
			int maxLength = GetMaxLength(complement, format);
			bool leftAlign = (format != null && format.Length > 0 && format[0] == '-');
			if (leftAlign) format = format.Substring(1);
			if (levelLegendType == LegendTypeEnum.Continuous && NumLevels > 1 && idx >= 0 && idx < NumLevels)
			{
				double leftBoundary = Math.Round(this.Levels[idx].Level, (complement + 1) > 15 ? 15 : (complement + 1));
				label = leftBoundary.ToString(format, CultureInfo.CurrentCulture);
				if (!leftAlign)
					label = label.PadLeft(maxLength);
			} else if (levelLegendType == LegendTypeEnum.Stepped && idx >= 0 && idx < NumLevels - 1)
			{

				double leftBoundary = Math.Round(this.Levels[idx].Level, (complement + 1) > 15 ? 15 : (complement + 1));
				double rightBoundary = Math.Round(this.Levels[idx + 1].Level, (complement + 1) > 15 ? 15 : (complement + 1));
				if (leftAlign)
					label = leftBoundary.ToString(format, CultureInfo.CurrentCulture) + rdiv + rightBoundary.ToString(format, CultureInfo.CurrentCulture);
				else
					label = leftBoundary.ToString(format, CultureInfo.CurrentCulture).PadLeft(maxLength) + rdiv + rightBoundary.ToString(format, CultureInfo.CurrentCulture).PadLeft(maxLength);
			}
			return label;
		}

		/// <summary>
		/// Returns style of contour line with specified index
		/// </summary>
		public Chart3DContourLevel this[int i]
		{
			// An index at or past the end gives null instead of throwing.
			get
			{
				if (_Levels != null && i < _Levels.Count)
					return _Levels[i];
				else return null;
			}
		}
		#endregion

		#region internal functions
		/// <summary>
		/// Resyncs level count, values and styles before invalidating, so every property change
		/// goes through one path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			this.OnNumLevelsChanged();
			InvalidateChart();
		}
		internal void InvalidateChart()
		{
			// Marks the chart dirty in any case, but forces a repaint only when the chart has a
			// legend.
			if (_owner != null &&
				_owner.Parent != null &&
				_owner.Parent.chart != null)
			{
				_owner.Parent.chart.Dirty = true;
				if (_owner.Parent.chart.Legend != null)
				{
					_owner.Parent.chart.Invalidate();
				}
			}
		}

		/// <summary>
		/// Return threshold that contains value
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>Returns level color</returns>
		internal Color GetColorForValue(double value, Color color)
		{
			// Returns the fill colour of the band [times[i], times[i+1]) holding value; a value
			// equal to the top level takes that level's colour; anything else returns the given
			// colour. With levels 0, 10 and 20: 10 gives level 1's colour, 20 gives level 2's, 25
			// gives color.
			if (this.times.Length == 0) return color;
			if (this.times[0] > value)
			{
				return color;
			}
			int len = this._Levels.Count - 1;
			for (int i = 0; i < len; ++i)
				if (this.times[i] <= value && this.times[i + 1] > value)
				{
					return this[i].Style.FillColor;
				}

			if (this[len].Level == value)
				return this[len].Style.FillColor;
			return color;
		}

		internal bool IsDefaultState()
		{
			// True when the properties match their declared DefaultValue attributes.
			return NumLevels == 10
				&& autoDistribution
				&& !_isContoured
				&& !_isZoned
				&& _method_zones == ZoneMethodEnum.Contours;
		}

		#endregion

		/// <summary>
		/// Shared by all instances and recoloured before each use; width 0 draws the thinnest line
		/// GDI+ allows.
		/// </summary>
		private static readonly Pen LinePen = new Pen(Color.Empty, 0);


	}


}
