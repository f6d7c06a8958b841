/*
 * Lays out and draws a chart area that holds a plot layer and three axes, and carries its settings
 * through an XML-serializable snapshot. Draw first trims the area for text and margins. When an
 * axis-type chart group exists, two loops of at most five passes each place the y and z axes, then
 * the x axis in what they leave. These loops shrink axes to 95 percent of the available span, and
 * the plot rectangle with them, until sizes settle. The plot is then placed inside a
 * BeginSizeCalculations/EndSizeCalculations pair on its 3D view and everything is painted. Hit
 * tests ask the plot first, then the axes.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(dorviRoTypeConverter))]
	internal partial class ChartArea3D : baseChartArea
	{
		#region Internal Members and default properties values

		private baseChartStyle axLeft;
		private ChartLayer plotArea;
		private baseChartStyle axRight;
		private ChartAxis xAxis;
		private baseChartStyle axTop;
		private ChartAxis yAxis;
		private baseChartStyle axBottom;
		private ChartAxis zAxis;
		private AxesCollection axA;
		private bool m_inverted;
		/// <summary>
		/// Emptied at the start of each first-loop pass in Draw; if it is non-empty once the axes
		/// are placed, it drives the plot-area trimming there.
		/// </summary>
		internal ValueBounds bounds;
		internal Rectangle reservedRect;

		internal override void setStyle(baseChartStyle value)
		{
			// Besides the area's own style, the four side styles take the new style's utilStyle as
			// their context.
			base.setStyle(value);
			axLeft.utilSetContext(value.utilStyle());
			axRight.utilSetContext(value.utilStyle());
			axTop.utilSetContext(value.utilStyle());
			axBottom.utilSetContext(value.utilStyle());
		}

        internal override void replaceContext(baseChartStyle oldStyle)
        {
            base.replaceContext(oldStyle);
            plotArea.replaceContext(oldStyle);
            xAxis.replaceContext(oldStyle);
            yAxis.replaceContext(oldStyle);
            zAxis.replaceContext(oldStyle);
        }

		internal C1.Win.DorviRo.DorviRo GetOwnerChart()
		{
			return (C1.Win.DorviRo.DorviRo)m_owner;
		}

		internal ChartLayer GetPlotDirect()
		{
			return plotArea;
		}

        internal virtual AxisLayout CreateLayout()
        {
			// Built from the x and y axes only; the z axis's scale and offset take no part.
			return new AxisLayout(xAxis.ScaleFactor, yAxis.ScaleFactor, xAxis.PixelOffset, yAxis.PixelOffset);
        }

		#endregion

		#region Public Properties

		public virtual ChartLayer GetPlot()
		{
			return plotArea;
		}

		public virtual void SetPlot(ChartLayer value)
		{
			plotArea = value;
			NotifyChanges();
		}

		public virtual ChartAxis GetXAxis()
		{
			return xAxis;
		}

		public virtual void SetXAxis(ChartAxis value)
		{
			xAxis = value;
			NotifyChanges();
		}

		public virtual ChartAxis GetYAxis()
		{
			return yAxis;
		}

		public virtual void SetYAxis(ChartAxis value)
		{
			yAxis = value;
			NotifyChanges();
		}

		public virtual ChartAxis GetZAxis()
		{
			return zAxis;
		}

		public virtual void SetZAxis(ChartAxis value)
		{
			zAxis = value;
			NotifyChanges();
		}

		public virtual AxesCollection GetAxes()
		{
			return axA;
		}

		public bool GetInverted()
		{
			return m_inverted;
		}

		public void SetInverted(bool value)
		{
			// Setting the same value does nothing; m_ignoreChanges is held true while the three
			// axes rotate their compasses, and one NotifyChanges follows after it is cleared.
			if (m_inverted != value)
			{
				this.m_ignoreChanges = true;
				m_inverted = value;
				xAxis.RotateCompass(m_inverted);
				yAxis.RotateCompass(m_inverted);
				zAxis.RotateCompass(m_inverted);
				this.m_ignoreChanges = false;
				this.NotifyChanges();
			}
		}

		#endregion

		#region Private Properties

        internal bool HasEastAxis()
        {
            // Each of these four checks is true if any of the three axes sits on that side.
            return (xAxis.AxisCompass == CompassEnum.East ||
                    yAxis.AxisCompass == CompassEnum.East ||
                    zAxis.AxisCompass == CompassEnum.East);
        }

        internal bool HasWestAxis()
        {
            return (xAxis.AxisCompass == CompassEnum.West ||
                    yAxis.AxisCompass == CompassEnum.West ||
                    zAxis.AxisCompass == CompassEnum.West);
        }

        internal bool HasNorthAxis()
        {
            return ((xAxis.AxisCompass == CompassEnum.North) ||
                   (yAxis.AxisCompass == CompassEnum.North) ||
                    zAxis.AxisCompass == CompassEnum.North);
        }

        internal bool HasSouthAxis()
        {
            return (xAxis.AxisCompass == CompassEnum.South ||
                    yAxis.AxisCompass == CompassEnum.South ||
                    zAxis.AxisCompass == CompassEnum.South);
        }
        #endregion
    
		#region methods

		internal bool HasAxisChartGroup()
		{
			// True if any group is axis-type, except that Polar and Radar groups after the first
			// are skipped; the first group counts whatever its chart type, so [Radar] gives true
			// while [a non-axis group, Radar] gives false.
			bool b = false;
			C1.Win.DorviRo.DorviRo ch = GetOwnerChart();
			ChartGroup cg;
			for (int i = 0; i < ch.ChartGroups.Count; i++)
			{
				cg = ch.ChartGroups[i];
				if (cg.isAxisType)
				{
					if (i > 0)
						if (cg.ChartType == Chart2DTypeEnum.Polar ||
							cg.ChartType == Chart2DTypeEnum.Radar) continue;
					b = true;
					break;
				}
			}
			return b;
		}

		private Rectangle ByLocationTransformation(int x, int y, int w, int h)
		{
			// The left shift applies in both modes: (10,20,100,50) becomes (9,20,102,50) normally
			// and (9,20,100,52) when inverted.
			Rectangle rect = new Rectangle(x - 1,y, w,h);
			if (m_inverted)
				rect.Height += 2;
			else
				rect.Width += 2;

			return rect;
		}

		internal Rectangle GetPaddedRect(Rectangle r)
		{
			return this.ByLocationTransformation(r.X,r.Y,r.Width,r.Height);
		}

		private Rectangle ShowAxes(Rectangle r)
		{
			// A zero-size rectangle is returned unchanged; otherwise Inflate(1,0) turns
			// (10,20,100,50) into (9,20,102,50) and Inflate(0,1) turns it into (10,19,100,52).
			if (!r.Size.IsEmpty)
			{
				if (m_inverted)
					r.Inflate(1,0);
				else
					r.Inflate(0,1);
			}
			return r;
		}

		private int GetMaximumHeight(bool verticalAxis, Rectangle r)
		{
			// Cap with integer division on the span the axis eats into: a vertical axis is capped
			// by the width, so width 333 gives 316.
			if (verticalAxis)
				return r.Width * 95 /100;
			else
				return r.Height * 95 /100;
		}

		private bool TestAxes(Graphics g, Rectangle r)
		{
			// When both y and z render, both are placed in r, and if their combined extent passes
			// the cap both shrink by one factor: extents 60 and 40 against a cap of 76 give 0.76,
			// so 45 and 30 after truncation; true only then.
			bool resize = false;
			if (yAxis.IsRenderable() && zAxis.IsRenderable())
			{
				yAxis.AutoPosition(g,r);
				int x = yAxis.ExtentLength;
				zAxis.AutoPosition(g,r);
				int y = zAxis.ExtentLength;
				int max = GetMaximumHeight(yAxis.IsVerticalAxis(), r);
				float c = x + y;
				if (c > max)
				{
					c = max /c;
					x = (int) (c * x);
					y = (int) (c * y);
					SetAxisHeight(yAxis, x);
					SetAxisHeight(zAxis, y);
					resize = true;
				}
			}
			return resize;
		}

		private void TestAxes(Graphics g, ref int axisHeight, Rectangle r, ref Rectangle axContainer)
		{
			// Thickness is the width of a vertical x axis, else its height; axContainer is rebuilt
			// as the padded form of r and the axis repositioned only when the cap bites.
			if (xAxis.IsVerticalAxis())
				axisHeight = xAxis._width;
			else
				axisHeight = xAxis._height;

			int maxHeight = GetMaximumHeight(xAxis.IsVerticalAxis(), r);
			if (axisHeight > maxHeight)
			{
				axisHeight = maxHeight;
				SetAxisHeight(xAxis, axisHeight);
				axContainer = ByLocationTransformation(r.X, r.Y, r.Width, r.Height);
				xAxis.AutoPosition(g, axContainer);
			}
		}

		private bool TestAxes(ChartAxis axis, Rectangle r)
		{
			// Single-axis form: caps the axis extent and reports whether it had to.
			bool resize = false;
			int axisHeight = axis.ExtentLength;
			int maxHeight = GetMaximumHeight(axis.IsVerticalAxis(), r);
			if (axisHeight > maxHeight)
			{
				SetAxisHeight(axis, maxHeight);
				resize = true;
			}
			return resize;
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			if (!this.Visible) return;

			base.Draw( g,  r);

			Rectangle pArea	= new Rectangle(m_location, m_size);
			pArea = this.m_ChartStyle.GetInnermostRect(pArea);

			// Off-centre text gets its own strip: compass, border sizing and margin are swapped so
			// GetContentPosition measures the bare text, pArea is shrunk around it, and the three
			// fields get their prior values back.
			if (this.m_text.Length > 0 && 
				(this.m_ChartStyle.HorizontalAlignment != C1.Util.Styles.AlignHorzEnum.Center ||
				this.m_ChartStyle.VerticalAlignment != C1.Util.Styles.AlignVertEnum.Center))
			{
					
					C1.Win.DorviRoBase.CompassEnum old = m_compass;
					m_compass = base.GetTextCompass();
					bool oldWithBorders = m_sizeWithBorders;
					m_sizeWithBorders = false;
					int m = m_rectMargin;
					m_rectMargin = 0;
					Rectangle textR = base.GetContentPosition(g,pArea);
					base.AdjustContainingRect(ref pArea, textR.Location, textR.Size);
					m_rectMargin = m;
					m_sizeWithBorders = oldWithBorders;
					m_compass = old;
			}
			base.ApplyMargins(ref pArea);

			if (this.HasAxisChartGroup())
			{
				int maxLoops = 5;
				// pAreaOld keeps the area before layout and is what the reservedRect trimming
				// measures against; pAreaOld2 tracks the area minus the x axis, and pAreaOld3 the
				// area minus the y and z axes.
				Rectangle pAreaOld = pArea;
				Rectangle pAreaOld2 = pArea;
				Rectangle pAreaOld3 = pArea;

				Rectangle arSBoundXAxis  = Rectangle.Empty;

				// int.MinValue marks an extent not yet measured; the second loop only compares
				// against values that were set.
				int calcHeightAxX  = int.MinValue;
				int calcHeightAxX2 = int.MinValue;
				int axisHeightX    = int.MinValue;

				// Closed by EndSizeCalculations after the plot is positioned.
				GetPlotDirect().view3D.BeginSizeCalculations();

				SetAxisHeight(xAxis,-1);
				SetAxisHeight(yAxis,-1);
				SetAxisHeight(zAxis,-1);
                
				// repeat the layout until the axes fit, at most five times
				do
				{
					reservedRect = Rectangle.Empty;
				
					pAreaOld2 = pArea;
					pAreaOld3 = pArea;
                        
					calcHeightAxX  = int.MinValue;
					calcHeightAxX2 = int.MinValue;
					axisHeightX    = int.MinValue;

					// When y and z were scaled down together, their reduced extents are remembered
					// for the second loop.
					if (TestAxes(g, pArea))
					{
						calcHeightAxX  = yAxis.ExtentLength;
						calcHeightAxX2 = zAxis.ExtentLength;
					}
        			
					yAxis.AutoPosition(g, pArea);
					if (yAxis.IsRenderable())
					{
						yAxis.AdjustContainingRect(ref pAreaOld3);
						// With only y rendered and too thick, it is clamped and the pass restarts;
						// continue goes to the while test, so this still uses up one of the five
						// passes.
						if (!zAxis.IsRenderable() && TestAxes(yAxis, pArea))
						{
							--maxLoops;
							pAreaOld3 = pArea;
							continue;
						}
						else
							calcHeightAxX  = yAxis.ExtentLength;
					}
					// z is placed in what y left.
					zAxis.AutoPosition(g, pAreaOld3);
					if (zAxis.IsRenderable())
					{
						zAxis.AdjustContainingRect(ref pAreaOld3);
						if (!yAxis.IsRenderable() && TestAxes(zAxis, pArea))
						{
							--maxLoops;
							pAreaOld3 = pArea;
							continue;
						}
						else
							calcHeightAxX2  = zAxis.ExtentLength;
					}
					// when the axes are positioned good
					// the xAxis position can be calculated
					arSBoundXAxis	= this.ByLocationTransformation(pAreaOld3.X, pAreaOld3.Y, pAreaOld3.Width, pAreaOld3.Height);
					xAxis.AutoPosition(g, arSBoundXAxis);
					if (xAxis.IsRenderable())
					{
						TestAxes(g, ref axisHeightX, pAreaOld3, ref arSBoundXAxis);

						arSBoundXAxis	= this.ByLocationTransformation(xAxis._x, xAxis._y, xAxis._width, xAxis._height);
						xAxis.AdjustContainingRect(ref pAreaOld2, arSBoundXAxis.Location, arSBoundXAxis.Size);
					}

					if (!this.reservedRect.IsEmpty)
					{
						// The x axis's thickness comes off its side; reservedRect's Width and
						// Height are compared below with Right and Bottom, so they act as right
						// and bottom edges, and only X or Y moves for a west axis or a non-south
						// horizontal one.
						if (xAxis.IsVerticalAxis())
						{
							if (xAxis.AxisCompass == CompassEnum.West)
							{
								reservedRect.X += xAxis.Size.Width;
							}
							else
							{
								reservedRect.Width -= xAxis.Size.Width;
							}
						}
						else
						{
							if (xAxis.AxisCompass == CompassEnum.South)
								reservedRect.Height -= xAxis.Size.Height;
							else
								reservedRect.Y += xAxis.Size.Height;
						}

						// Each side of reservedRect reaching past pAreaOld shrinks pArea by the
						// overhang: with pAreaOld.Left 10 and reservedRect.X 4, pArea moves right
						// 6 and loses 6 of width; pDiff stays 0 only if no side moved, which ends
						// the loop.
						int pDiff = 0;
						if (pAreaOld.Left > reservedRect.X)
						{
							pDiff = pAreaOld.Left - reservedRect.X;
							pArea.X		+= pDiff;
							pArea.Width	-= pDiff;
						}
						if (pAreaOld.Right < reservedRect.Width)
						{
							pArea.Width -= reservedRect.Width - pAreaOld.Right;
							pDiff = 1;
						}
						if (pAreaOld.Top > reservedRect.Y)
						{
							pDiff = pAreaOld.Top - reservedRect.Y;
							pArea.Y += pDiff;
							pArea.Height -= pDiff;
						}
						if (pAreaOld.Bottom < reservedRect.Height)
						{
							pArea.Height -= reservedRect.Height - pAreaOld.Bottom;
							pDiff = 1;
						}
						// prevent the negative values
						if (pArea.X < 0) pArea.X = 0;
						if (pArea.Y < 0) pArea.Y = 0;
						if (pArea.Width < 0) pArea.Width = 0;
						if (pArea.Height < 0) pArea.Height = 0;

						if(pDiff == 0)
							maxLoops = 0;
						else
							--maxLoops;
					}
					else
					{
						// No reserved rectangle means nothing to trim, so one pass is enough.
						maxLoops = 0;
					}
				} while (maxLoops > 0);

				// The second loop restarts from the area minus the x axis and reconciles the axes
				// with the padded rectangles and the extents the first loop found.
				pArea	 = pAreaOld2;
				maxLoops = 5;

				do
				{
					bool change = false;
					
					pArea = pAreaOld2;
					Rectangle tmpX				= pArea;
					Rectangle pArea1		    = this.ShowAxes(tmpX);

					if (TestAxes(g, pArea1))
					{
						calcHeightAxX  = yAxis.ExtentLength;
						calcHeightAxX2 = zAxis.ExtentLength;
					}
        			
					yAxis.AutoPosition(g, pArea1);
					if (yAxis.IsRenderable())
					{
						// If the remembered extent is larger, the axis is held to it; if it
						// differs otherwise and was measured, the new extent is remembered,
						// pAreaOld3 is cut again and another pass is asked for.
						int tempHeight = yAxis.ExtentLength;
						if (calcHeightAxX > tempHeight)
							yAxis.SetLayoutSize(calcHeightAxX);
						else if (calcHeightAxX != tempHeight && calcHeightAxX != int.MinValue)
						{
							// if width changed zAxis needs to be adjusted
							if (!zAxis.IsRenderable() && TestAxes(yAxis, pArea1))
								tempHeight = yAxis.ExtentLength;

							calcHeightAxX = tempHeight;
							yAxis.AdjustContainingRect(ref pAreaOld3);
							change = true;
						}

						// pArea loses the y axis's padded rectangle; z then works within what
						// remains.
						pArea1		= this.ShowAxes(yAxis._rect);
						yAxis.AdjustContainingRect(ref pArea, pArea1.Location, pArea1.Size);
					}
					Rectangle pArea2 = pArea;

					pArea1		= this.ShowAxes(pArea2);
					zAxis.AutoPosition(g, pArea1);
					if (zAxis.IsRenderable())
					{
						int tempHeight	= zAxis.ExtentLength;
						if (calcHeightAxX2 > tempHeight)
							zAxis.SetLayoutSize(calcHeightAxX2);
						else if (calcHeightAxX2 != tempHeight && calcHeightAxX2 != int.MinValue)
						{
							// if width changed yAxis needs to be adjusted
							if (!yAxis.IsRenderable() && TestAxes(zAxis, pArea1))
								tempHeight = zAxis.ExtentLength;
							calcHeightAxX2 = tempHeight;
							zAxis.AdjustContainingRect(ref pAreaOld3);
							change = true;
						}

						pArea1		= this.ShowAxes(zAxis._rect);
						zAxis.AdjustContainingRect(ref pArea, pArea1.Location, pArea1.Size);
					}

					// pAreaOld3 takes the plot's span along the x axis, so x is laid out against
					// what y and z left.
					if (xAxis.IsVerticalAxis())
					{
						pAreaOld3.Y      = pArea.Y;
						pAreaOld3.Height = pArea.Height;
					}
					else
					{
						pAreaOld3.X     = pArea.X;
						pAreaOld3.Width = pArea.Width;
					}

					arSBoundXAxis	= this.ByLocationTransformation(pAreaOld3.X, pAreaOld3.Y, pAreaOld3.Width, pAreaOld3.Height);
					xAxis.AutoPosition(g, arSBoundXAxis);
					if (xAxis.IsRenderable())
					{
						// x is reprocessed only when its thickness differs from the one last
						// recorded; then pArea and pAreaOld2 both lose its padded bounds and
						// another pass is asked for.
						bool recalc = true;
						if (xAxis.IsVerticalAxis())
						{
							if (axisHeightX == xAxis._width)
								recalc = false;
							else
								TestAxes(g, ref axisHeightX, pAreaOld3, ref arSBoundXAxis);
						}
						else
						{
							if (axisHeightX == xAxis._height)
								recalc = false;
							else
								TestAxes(g, ref axisHeightX, pAreaOld3, ref arSBoundXAxis);
						}
						if (recalc)
						{
							arSBoundXAxis	= this.ByLocationTransformation(xAxis._x, xAxis._y, xAxis._width, xAxis._height);
							xAxis.AdjustContainingRect(ref pArea, arSBoundXAxis.Location, arSBoundXAxis.Size);
							xAxis.AdjustContainingRect(ref pAreaOld2, arSBoundXAxis.Location, arSBoundXAxis.Size);
							change = true;
						}
					}
					// A pass with no change ends the loop; otherwise passes count down from five.
					if (change)
						--maxLoops;
					else
						maxLoops = 0;
				} while (maxLoops > 0);

				// Axes get their 3D offsets only after the plot's size calculations are closed.
				plotArea.AutoPosition(g, pArea);
				GetPlotDirect().view3D.EndSizeCalculations();
				xAxis.Apply3DOffset();
				yAxis.Apply3DOffset();
				zAxis.Apply3DOffset();

				// mixedTypes decides whether the z axis is drawn at all.
				bool mixedTypes = plotArea.HasMixedTypes();
				if (plotArea.Visible)
					plotArea.RenderChart(g, pArea);

				// Axes are drawn against the whole area rectangle; those whose AxisVisible is
				// false go before the plot's frame and those with it true after, so the latter
				// paint over the plot.
				pAreaOld3 = new Rectangle(m_location, m_size);
				if (!xAxis.AxisVisible)
					((baseChartRect) xAxis).Draw(g, pAreaOld3);
				if (!yAxis.AxisVisible)
					((baseChartRect) yAxis).Draw(g, pAreaOld3);
				if (!zAxis.AxisVisible && mixedTypes)
					((baseChartRect) zAxis).Draw(g, pAreaOld3);
				if (!xAxis.AxisVisible)
					xAxis.DrawAxis(g);
				if (!yAxis.AxisVisible)
					yAxis.DrawAxis(g);
				if (!zAxis.AxisVisible && mixedTypes)
					zAxis.DrawAxis(g);

				((baseChartRect) plotArea).Draw(g, pArea);

				if (xAxis.AxisVisible)
					((baseChartRect) xAxis).Draw(g, pAreaOld3);
				if (yAxis.AxisVisible)
					((baseChartRect) yAxis).Draw(g, pAreaOld3);
				if (zAxis.AxisVisible && mixedTypes)
					((baseChartRect) zAxis).Draw(g, pAreaOld3);
				if (xAxis.AxisVisible)
					xAxis.DrawAxis(g);
				if (yAxis.AxisVisible)
					yAxis.DrawAxis(g);
				if (zAxis.AxisVisible && mixedTypes)
					zAxis.DrawAxis(g);
			}
			else
			{
				// Without an axis-type group the axes take no space and the plot fills the trimmed
				// area.
				xAxis.m_size = Size.Empty;
				yAxis.m_size = Size.Empty;
				zAxis.m_size = Size.Empty;
				if (plotArea.Visible)
				{
					plotArea.AutoPosition(g, pArea);
					plotArea.RenderChart(g, pArea);
				}
				((baseChartRect) plotArea).Draw(g, pArea);
			}
		}

		internal override int getRegionCode(int col, int row)
		{
			// Hit test by precedence: plot, then the z, y and x axes, then the area itself; a 0
			// from one passes the question to the next.
			int pos = plotArea.getRegionCode(col, row);
			if (pos == 0) pos = zAxis.getRegionCode(col, row);
			if (pos == 0) pos = yAxis.getRegionCode(col, row);
			if (pos == 0) pos = xAxis.getRegionCode(col, row);
			if (pos == 0) pos = base.getRegionCode(col, row);

			return pos;
		}

		#endregion

        #region serialization methods

        internal AreaSerializer GetSerializer()
        {
            return new AreaSerializer(this);
        }

        internal void LoadFromSerializer(AreaSerializer s)
        {
            this.m_locationDefault = s.LocationDefault;
            this.m_sizeDefault = s.SizeDefault;

            this.m_visible = s.Visible;

            this.GetPlot().SetVisible(s.PlotVisible);
            this.GetPlot().smoothingEnabled = s.PlotAntiAlias;

            // Assigned directly rather than through SetInverted, so no compass rotation or
            // NotifyChanges happens here.
            m_inverted = s.Inverted;
            this.GetPlot().view3D.SetSettings(s.Depth, s.Elevation, s.Rotation, s.Shading);
            this.m_margin.Assign(s.Margin);
        }

        internal bool HasAutoPositionedAxis()
        {
            // True if any of the three axes has a scroll bar.
            return (this.GetXAxis().HasScrollBar() ||
                this.GetYAxis().HasScrollBar() ||
                this.GetZAxis().HasScrollBar());
        }

        #endregion
    }

    #region baseChartAreaSerializer
    internal partial class AreaSerializer
    {
        private System.Drawing.Point locationDefault;
        private System.Drawing.Size sizeDefault;
        private bool visible;
        private bool plotVisible;
        private bool plotAntiAlias;
        private bool inverted;
        private int elevation;
        private int rotation;
        private int depth;
        private ShadingEnum shading;
        private C1.Win.DorviRoBase.baseChartMargin marginL;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Drawing.Point LocationDefault
        {
            get { return locationDefault; }
            set { locationDefault = value; }
        }

        public bool HasLocationDefault()
        {
            // Both coordinates at -1 mean no default location; any other value on either counts as
            // set.
            return (locationDefault.X != -1 ||
                locationDefault.Y != -1);
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Drawing.Size SizeDefault
        {
            get { return sizeDefault; }
            set { sizeDefault = value; }
        }

        public bool HasSizeDefault()
        {
            // Same rule as HasLocationDefault, with -1 on both sides meaning no default size.
            return (sizeDefault.Width != -1 ||
                sizeDefault.Height != -1);
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(true)]
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        [System.ComponentModel.DefaultValue(true)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool PlotVisible
        {
            get { return plotVisible; }
            set { plotVisible = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Inverted
        {
            get { return inverted; }
            set { inverted = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(0)]
        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(0)]
        public int Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(0)]
        public int Elevation
        {
            get { return elevation; }
            set { elevation = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(ShadingEnum.ColorDark)]
        public ShadingEnum Shading
        {
            get { return shading; }
            set { shading = value; }
        }

        public C1.Win.DorviRoBase.baseChartMargin Margin
        {
            get { return this.marginL; }
            set { this.marginL = value; }
        }

        public bool HasMargin()
        {
            // Needs Margin to be non-null.
            return !this.marginL.isDefault;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(false)]
        public bool PlotAntiAlias
        {
            get { return plotAntiAlias; }
            set { plotAntiAlias = value; }
        }
    }
    #endregion
}
