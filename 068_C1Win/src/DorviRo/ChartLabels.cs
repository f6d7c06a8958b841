/*
 * Manages a chart's text labels: it hit-tests them, draws them, and places the auto-compass ones
 * so they avoid each other and any obstacles. ArrangeLabels builds a LeaderLine for each visible,
 * positioned Auto label and adds the extraItems. It passes these to a LabelPlacer, together with
 * the obstacle rectangles (fixed-compass labels plus extraRects) and the plot rectangle as bounds.
 * The placer's result is cached in m_CachedRectInfo and copied back into the ChartLabel objects.
 * The cache is dropped when the plot rectangle, an axis scale or pixel offset, or the inversion
 * flag changes; when the default label style or arrangement settings change, it is dropped and the
 * chart is invalidated. AutoLabelArrangement reports its own setting changes back to its owning
 * ChartLabels.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <include file='doc/ChartLabels.uex' path='docs/doc[@for="ChartLabels"]/*' />
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class ChartLabels
	{
		DorviRo			m_chart = null;
		baseChartStyle	m_LabelDefaultStyle = null;
		LabelsCollection m_labels = null;

		/// <summary>
		/// Counter handed out by NextIndex; it starts at 0 and only grows.
		/// </summary>
		int m_lastZOrder = 0;

		/// <summary>
		/// Both constructors set owner, so any change to the arrangement settings clears this
		/// object's cached layout and repaints the chart.
		/// </summary>
		internal AutoLabelArrangement arrangement = new AutoLabelArrangement();

		// caching for label positionning
		LeaderLine[] m_CachedRectInfo = null;
		/// <summary>
		/// Plot rectangle used by the last arrangement; when ArrangeLabels sees a different one,
		/// the cache is discarded.
		/// </summary>
		Rectangle m_LastPlotRect = Rectangle.Empty;

		/// <summary>
		/// LeaderLine objects added from outside and arranged together with the Auto labels; each
		/// rebuild overwrites their priority with the arrangement's offset value.
		/// </summary>
		internal ArrayList extraItems = new ArrayList();
		/// <summary>
		/// Rectangles added as extra obstacles after the fixed-compass labels' rectangles during
		/// arrangement.
		/// </summary>
		internal ArrayList extraRects = new ArrayList();
		
		/// <summary>
		/// Axis scale factors, pixel offsets and the inversion flag seen by the last
		/// CheckPlotAreaChanged; they start at zero and false, so the first check against nonzero
		/// axis values clears the cache.
		/// </summary>
		double m_xScale = 0;
		double m_xOffset = 0;
		double m_yScale = 0;
		double m_yOffset = 0;
		double m_zScale = 0;
		double m_zOffset = 0;
		bool m_inverted = false;

		/// <include file='doc/ChartLabels.uex' path='docs/doc[@for="ChartLabels.ChartLabels"]/*' />
		public ChartLabels()
		{
			// This constructor leaves m_chart and m_LabelDefaultStyle null; SetChart supplies the
			// chart afterwards.
			m_labels = new LabelsCollection(this);
			arrangement.owner = this;
		}

		/// <include file='doc/ChartLabels.uex' path='docs/doc[@for="ChartLabels.ChartLabels1"]/*' />
		public ChartLabels(DorviRo chart)
		{
			m_chart = chart;
			// The default style is derived from the chart's own style, given a transparent
			// background and marked as the default; its StyleChanged event then clears the layout
			// cache and invalidates the chart.
			m_LabelDefaultStyle = new baseChartStyle(m_chart.a("LabelStyleDefault", m_chart.Style._style));
			m_LabelDefaultStyle.BackColor = Color.Transparent;
			m_LabelDefaultStyle.setAsDefaultStyle();
			m_LabelDefaultStyle.StyleChanged += new baseChartStyleEventHandler(OnLabelDefaultStyleChanged);
			
			m_labels = new LabelsCollection(this);
			arrangement.owner = this;
		}

		/// <summary>
		/// Returns the current counter and then increments it, so successive calls yield 0, 1, 2
		/// and so on.
		/// </summary>
		internal int NextIndex()
		{
			int z = m_lastZOrder;
			m_lastZOrder++;
			return z;
		}
		/// <summary>
		/// Only the chart reference changes; the default label style is left as it is.
		/// </summary>
		internal void SetChart(DorviRo _chart)
		{
			m_chart = _chart;
		}

		internal void ApplyStyle(C1.Util.Styles.Style _style)
		{
			// need to detach the event handler temporarily
			// to prevent unwanted Invalidate's
			m_LabelDefaultStyle.StyleChanged -= new baseChartStyleEventHandler(OnLabelDefaultStyleChanged);
			m_LabelDefaultStyle.a( _style);
			m_LabelDefaultStyle.StyleChanged += new baseChartStyleEventHandler(OnLabelDefaultStyleChanged);
		}

		internal void ApplyBaseStyle(baseChartStyle _style)
		{
			m_LabelDefaultStyle.b(_style.utilStyle());
		}

		internal DorviRo _chart
		{
			get{return m_chart;}
		}

		internal int Count
		{
			get{return m_labels.Count;}
		}

		/// <include file='doc/ChartLabels.uex' path='docs/doc[@for="ChartLabels.LabelFromCoord"]/*' />
		public bool LabelFromCoord(int XCoord, int YCoord, ref int LabelIndex)
		{
			int iDum;
			// The region code is discarded; on a miss LabelIndex becomes -1 and the method returns
			// false.
			LabelIndex = HitTestLabel(XCoord,YCoord, out iDum);
			return LabelIndex>=0;
		}

		internal int HitTestLabel(int xcoord, int ycoord, out int iSegment)
		{
			int cnt = Count;
			if (cnt>0)
			{
				// Scans from the last label to the first; since DrawLabels paints in index order,
				// the label painted on top wins where labels overlap.
				for (int i=cnt-1;i>=0;i--)
				{
					ChartLabel cl = this[i]._label;
					if (cl!=null && cl.Visible)
					{
						// A nonzero region code means the point lies on this label; the code is
						// passed out through iSegment and the label's position is returned.
						int jj = cl.getRegionCode(xcoord,ycoord);
						if (jj!=0)
						{
							iSegment = jj;
							return i;
						}
					}
				}
			}
			iSegment = 0;
			return -1;
		}

		internal int FindLabelIndex(int _xcoord, int _ycoord)
		{
			int iDum;
			HitTestLabel(_xcoord, _ycoord, out iDum);
			// Returns the region code of the hit, or 0 when nothing is hit, rather than the
			// label's position in the collection.
			return iDum;
		}

		internal void SetLabelList(LabelsCollection _labels)
		{
			m_labels = _labels;
		}
		
		internal void DrawLabels(Graphics g, System.Drawing.Rectangle rect)
		{
			int cnt = m_labels.Count;
			if (cnt>0 || extraItems.Count>0)
			{
				// Passing true sends every visible label through AutoPosition before it enters the
				// layout, not just the Auto-compass ones.
				ArrangeLabels(g,rect, true);		// to be able to test labels
				PositionFixedLabels(g,rect);		// auto position labels
				for (int ii=0;ii<cnt;ii++)
				{
					Label lbl = this[ii];
					ChartLabel cl = lbl._label;
					if (cl.Visible)
					{
						((baseChartRect)cl).Draw(g, rect);
					}
				}
			}
		}

		internal void PositionFixedLabels(Graphics g, System.Drawing.Rectangle rect)
		{
			for (int ii=0,cnt = m_labels.Count;ii<cnt;ii++)
			{
				Label lbl = this[ii];
				ChartLabel cl = lbl._label;
				// Only fixed-compass labels are handled here; Auto labels get their place from
				// ArrangeLabels.
				if (cl.Visible && cl.Compass!=LabelCompassEnum.Auto)
				{
					cl.AutoPosition(g, rect);
					lbl.SizeAssigned = false;
				}
			}
		}

		internal void RenderLabels(Graphics g, System.Drawing.Rectangle rect)
		{
			int cnt = m_labels.Count;
			if (cnt>0)
			{
				// Passing false makes ArrangeLabels call AutoPosition only for Auto-compass
				// labels.
				ArrangeLabels(g,rect, false);
				for (int ii=0;ii<cnt;ii++)
				{
					Label lbl = this[ii];
					ChartLabel cl = lbl._label;
					if (cl.Visible)
					{
						// Labels flagged SizeAssigned are positioned again before being drawn with
						// their connector.
						if (lbl.SizeAssigned)
						{
							cl.AutoPosition(g, rect);
						}
						cl.DrawWithConnector(g,rect);
					}
				}
			}
		}

		internal void InvalidateLabels()
		{
			ClearCachedLabels(); // ... invalidate cache
			// Needs m_chart to be set, so it fails for an instance built with the parameterless
			// constructor until SetChart is called.
			m_chart.Invalidate();	
		}

		#region private members
		void OnLabelDefaultStyleChanged(object sender, baseChartStyleEventArgs e)
		{
			InvalidateLabels();
		}
		#endregion

		/// <summary>
		/// Style paremeters that all ChartLabels within Labels collection inherit.
		/// </summary>
		internal baseChartStyle _defaultLabelStyle
		{
			get
			{
				return m_LabelDefaultStyle;
			}
			set
			{
				m_LabelDefaultStyle = value;
				InvalidateLabels();
			}
		}

		/// <include file='doc/ChartLabels.uex' path='docs/doc[@for="ChartLabels.DefaultLabelStyle"]/*' />
		[Localized("Gets the DefaultLabelStyle.  All labels inherit from this Style.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Style DefaultLabelStyle
		{
			// Each get creates a new Style instance from the current default style.
			get{return new Style(m_LabelDefaultStyle);}
		}
		
		/// <include file='doc/ChartLabels.uex' path='docs/doc[@for="ChartLabels.Labels"]/*' />
		[Localized("Gets the LabelsCollection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public LabelsCollection LabelsCollection
		{
			get{return m_labels;}
		}

		/// <include file='doc/ChartLabels.uex' path='docs/doc[@for="ChartLabels.this"]/*' />
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localized("Gets the specified label from the collection by numerical index")]
		public Label this[int index]
		{
			get{return m_labels[index];}
		}

		/// <include file='doc/ChartLabels.uex' path='docs/doc[@for="ChartLabels.this2"]/*' />
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localized("Gets the specified label from the collection by name")]
		public Label this[string name]
		{
			get{return m_labels[name];}
		}

		internal void CheckPlotAreaChanged()
		{
			ChartArea3D _area = _chart._chartarea;
			ChartAxis xAxis = _area.GetXAxis();
			ChartAxis yAxis = _area.GetYAxis();
			ChartAxis zAxis = _area.GetZAxis();
			
			// ... do we need to recalculate Label positions?
			if (m_xScale != xAxis.ScaleFactor() ||
				m_xOffset != xAxis.PixelOffset() ||
				m_yScale != yAxis.ScaleFactor() ||
				m_yOffset != yAxis.PixelOffset() ||
				m_zScale != zAxis.ScaleFactor() ||
				m_zOffset != zAxis.PixelOffset() ||
				m_inverted != _area.GetInverted()
				)
			{
				m_xScale    = xAxis.ScaleFactor();
				m_xOffset   = xAxis.PixelOffset();
				m_yScale    = yAxis.ScaleFactor();
				m_yOffset   = yAxis.PixelOffset();
				m_zScale    = zAxis.ScaleFactor();
				m_zOffset   = zAxis.PixelOffset();
				m_inverted  = _area.GetInverted();
				
				ClearCachedLabels();
			}
		}

		internal void ClearCachedLabels()
		{
			// ... invalidate cache
			m_CachedRectInfo = null;
		}

		[Localized("Gets the AutoLabelArrangement object which controls label arrangement.")]
		public AutoLabelArrangement AutoArrangement
		{
			get{return arrangement;}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void Arrange()
		{
			ClearCachedLabels(); // so arrangement is forced
			InvalidateLabels(); // to rearrange labels...
		}

		#region ** private members

		#region arrange labels
		internal void ArrangeLabels(Graphics g, Rectangle rect, bool bMakeSureLabelsAreAutoPositionned)
		{
			// A changed plot rectangle clears the cache directly; otherwise the axis scaling is
			// compared.
			Rectangle plotRect = _chart.ChartArea.PlotArea._plotarea._rect;
			if (plotRect != m_LastPlotRect)
			{
				m_LastPlotRect = plotRect;
				ClearCachedLabels();
			}
			else
				CheckPlotAreaChanged();
		
			// The layout is computed only when the cache is empty; later calls with unchanged
			// geometry just reapply the cached result below.
			if (m_CachedRectInfo == null)
			{
				ArrayList labelCache = new ArrayList();
				ArrayList occlusionCache = new ArrayList();

				int lcnt = m_labels.Count;

				for (int i=0;i<lcnt;i++)
				{
					Label label = this[i];
					ChartLabel cl = label._label;
					if (cl.Visible)
					{
						// ...if we didn't have to position the labels to draw them for the purpose of testing,
						// then the labels haven't been positionned yet
						if(bMakeSureLabelsAreAutoPositionned || cl.Compass == LabelCompassEnum.Auto)
							cl.AutoPosition(g,rect);

						// Built from the label's second point, its size and the arrangement's
						// offset value.
						LeaderLine crInfo = new LeaderLine(cl.Points[1], cl.Size, arrangement.offsetValue);
						crInfo.Tag(cl);

						// Positioned Auto labels are moved by the placer, and positioned fixed
						// labels act only as obstacles through their rectangle; unpositioned
						// labels take no part.
						if (cl.IsPositioned)
						{
							if (cl.Compass == LabelCompassEnum.Auto)
								labelCache.Add(crInfo);
							else
								occlusionCache.Add(cl._rect);
						}
					}
				}

				// For example, 3 Auto labels and 2 extra items give 5 entries, with the extras at
				// indexes 3 and 4.
				int numberLabelRects = labelCache.Count + extraItems.Count;

				if (numberLabelRects == 0)
				{
					// An empty array rather than null marks the layout as computed, so it is not
					// retried until something clears the cache.
					m_CachedRectInfo = new LeaderLine[0];
					return;
				}

				LeaderLine[] validLabels = new LeaderLine[numberLabelRects];
				labelCache.CopyTo(validLabels);

				// guarantee that extra label objects use the auto arrangement settings
				foreach(LeaderLine advLabelInfo in extraItems)
					advLabelInfo.priority = arrangement.offsetValue;

				extraItems.CopyTo(validLabels,labelCache.Count);

				LabelPlacer mgr = new LabelPlacer(validLabels);

				// Obstacle order is the fixed-label rectangles first, then extraRects.
				int numberOcclusionRects = occlusionCache.Count + extraRects.Count;
				
				// find collisions with discrete occlusion areas
				if(numberOcclusionRects > 0)
				{
					Rectangle [] occlusionRects = new Rectangle[numberOcclusionRects];
					occlusionCache.CopyTo(occlusionRects);
					extraRects.CopyTo(occlusionRects,occlusionCache.Count);

					mgr.Obstacles(occlusionRects);
				}

				mgr.Bounds(plotRect);
				mgr.ApplyArrangement(arrangement);
				// Data point positions are passed as anchors only when the DataPoint option flag
				// is set and the method is Decimation.
				if ((this.arrangement.Options & AutoLabelArrangementOptions.DataPoint) > 0 && this.arrangement.Method == AutoLabelArrangementMethodEnum.Decimation)
				{
					mgr.Anchors(this.GetDataPointPositions());
				}
				mgr.Arrange();
				m_CachedRectInfo = mgr.Labels();
			}
			
			#region draw labels
			if (m_CachedRectInfo != null)
			{
				foreach (LeaderLine labelRect in m_CachedRectInfo)
				{
					// Entries whose tag is not a ChartLabel, such as extra items, are skipped.
					ChartLabel cl = labelRect.Tag() as ChartLabel;
					if (cl != null)
					{
						// Use the properties from labelRect to reposition the text and
						// rectangle for the label.  If we plan to not show this label then
						// just zero out the size.
						if (labelRect.IsSelected() == true)
						{
							cl.m_size = Size.Empty;
						}
						else
						{
							// When Text() is null, only the location and anchor point are updated;
							// size, text and IsPositioned keep their previous values.
							cl.m_location = labelRect.Bounds().Location;
							cl.Points[0] = labelRect.GetAnchorPoint();
							if (labelRect.Text() != null)
							{
								cl.m_size = labelRect.Size();
								cl.m_text = labelRect.Text();
								cl.Points[1] = labelRect.Location();
								cl.IsPositioned = true;

								// For whatever reason, we could have modified the string.  So we
								// need to redraw the text at the end.
								((baseChartRect)cl).Draw(g, rect);
							}
						}
					}
				}
			}

			#endregion
		}
		
		/// <summary>
		/// Collects pixel positions of the data points of every XYPlot group that has a
		/// PointHitTester cache, using only series displayed Normal or ExcludeHoles; returns null
		/// when no point qualifies.
		/// </summary>
		private Point[] GetDataPointPositions()
		{
			ArrayList list = new ArrayList();
			foreach (ChartGroup cg in _chart.ChartGroups.ChartGroupsCollection)
			{
				if (cg.ChartType == ChartGeneralEnum.XYPlot)
				{
					PointHitTester _sp = cg._plotCache as PointHitTester;
					if (_sp!=null)
					{
						double xMin = _sp.ady.Minimum();
						double xMax = _sp.ady.Maximum();
						double yMin = _sp.adz.Minimum();
						double yMax = _sp.adz.Maximum();
						int sc = cg.ChartData.SeriesList.Count;
						for (int ii=0;ii<sc;ii++)
						{
							ChartDataSeries cds = cg.ChartData.SeriesList[ii];
							if (cds.Display == SeriesDisplayEnum.Normal || cds.Display == SeriesDisplayEnum.ExcludeHoles)
							{
								double[] xvalues = cds.seriesCalculator.XArray;
								double[] yvalues = cds.seriesCalculator.YArray;
								if (xvalues!=null && yvalues!=null)
								{
									// Only index pairs present in both arrays are used; for
									// example, 10 X values and 8 Y values give at most 8 points.
									int count = Math.Min(xvalues.Length, yvalues.Length);
									// A point is kept only if its X value lies within _sp.ady's
									// Minimum to Maximum and its Y value within _sp.adz's. When
									// _sp.aeb is true, the Y value feeds the horizontal pixel
									// coordinate and the X value the vertical one.
									if (_sp.aeb)
									{
										for (int jj=0;jj<count;jj++)
										{
											if (xvalues[jj] >= xMin && xvalues[jj] <= xMax &&
												yvalues[jj] >= yMin && yvalues[jj] <= yMax)
											{
												int x = (int)(Math.Round(yvalues[jj]*_sp.aec + _sp.aee));
												int y = (int)Math.Round(xvalues[jj]*_sp.aed + _sp.aef);
												list.Add(new Point(x,y));
											}
										}
									}
									else
									{
										for (int jj=0;jj<count;jj++)
										{
											if (xvalues[jj] >= xMin && xvalues[jj] <= xMax &&
												yvalues[jj] >= yMin && yvalues[jj] <= yMax)
											{
												int x = (int)(Math.Round(xvalues[jj]*_sp.aec + _sp.aee));
												int y = (int)(Math.Round(yvalues[jj]*_sp.aed + _sp.aef));	// upside down coordinates
												list.Add(new Point(x,y));
											}
										}
									}
								}
							}
						}
					}
				}
			}
			if (list.Count>0)
			{
				return (Point[])list.ToArray(typeof(Point));
			}
			return null;
		}

		#endregion

		#endregion **
	}

	/// <include file='doc/AutoLabelArrangement.uex' path='docs/doc[@for="AutoLabelArrangement"]/*' />
	[Browsable(true)]
	[TypeConverter(typeof(dorviRoTypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Always)]
	public class AutoLabelArrangement : C1.Win.DorviRoBase.AutoLabelArrangement
	{
		internal ChartLabels owner;

		/// <summary>
		/// Changes to Options and Method come through here, so the owner's cached layout is cleared
		/// and the chart repainted; without an owner nothing happens.
		/// </summary>
		protected override void NotifyChanges()
		{
			if (owner != null)
				owner.InvalidateLabels();
		}

		/// <include file='doc/AutoLabelArrangement.uex' path='docs/doc[@for="AutoLabelArrangement.Options"]/*' />
		[Localized("Gets or sets the options of label arrangment.")]
		[System.Xml.Serialization.XmlAttribute()]
		[DefaultValue(AutoLabelArrangementOptions.Default)]
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(FlagEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public new AutoLabelArrangementOptions Options
		{
			// The public enum is cast to and from the base class's placement field; Method does
			// the same with strategy.
			get{return (AutoLabelArrangementOptions)placement;}
			set
			{
				placement = (ChartFlags)value;
				NotifyChanges();
			}
			
		}

		/// <include file='doc/AutoLabelArrangement.uex' path='docs/doc[@for="AutoLabelArrangement.Method"]/*' />
		[Localized("Gets or sets the method of label arrangment.")]
		[System.Xml.Serialization.XmlAttribute()]
		[DefaultValue(AutoLabelArrangementMethodEnum.Decimation)]
		public new AutoLabelArrangementMethodEnum Method
		{
			get{return (AutoLabelArrangementMethodEnum)strategy;}
			set
			{
				strategy = (Orientation2)value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// The owner is not copied, and a null argument leaves every setting unchanged.
		/// </summary>
		internal void CopyFrom(AutoLabelArrangement auto)
		{
			if (auto!=null)
			{
				// things that drive NotifyChanges aren't transfered
				placement = auto.placement;
				maxIterations = auto.maxIterations;
				offsetValue = auto.offsetValue;
				strategy = auto.strategy;
			}
		}
	}
}
