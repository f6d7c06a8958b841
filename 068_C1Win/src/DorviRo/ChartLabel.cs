/*
 * Positions and draws one chart label that can be anchored to a fixed coordinate, a data
 * coordinate or a data point of a chart group. The label can be offset in a compass direction and
 * joined to its anchor by a connector line. AutoPosition finds the anchor through the plot cache
 * of the group named in the attachment data, sizes the label and shifts it by direction and
 * Offset. It fills Points with the anchor and the connector end and records their offset in alu.
 * Draw and DrawWithConnector render only while IsPositioned is set, and RefreshOwner passes
 * changes up and clears the chart's cached labels.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Win.DorviRo;
using C1.Win.DorviRoBase;
using C1.Util;

namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(dorviRoTypeConverter))]
	internal partial class ChartLabel : baseChartRect, IDisposable, iNotifyChanges
	{
		/// <summary>
		/// Attach method that AutoPosition switches on; its zero value is the only one AutoPosition
		/// carries on with when no plot cache is found.
		/// </summary>
		internal AttachMethodEnum all;
		AttachMethodData alm;
		bool aln;
		internal int Offset2;
		/// <summary>
		/// Two entries: [0] is the anchor and [1] the connector's far end after the offset;
		/// AutoPosition writes both indexes, so the array must hold at least two points.
		/// </summary>
		internal Point [] Points;
		internal bool IsPositioned;
		internal LabelCompassEnum CompassValue;
		internal String LabelName;
		string alt;
		/// <summary>
		/// Offset of the label's location from Points[1], saved by AutoPosition so
		/// DrawWithConnector can rebuild the connector end after the location moves.
		/// </summary>
		Point alu;
		private void InitializeDefaults() 
		{
			this.asr = 10;
		}

		/// <summary>
		/// Builds a new label for chart A_0 whose style comes from A_1.a applied to this label's
		/// own style name; no other field is copied, so callers such as LabelsCollection.CopyFrom
		/// follow it with CopyFrom.
		/// </summary>
		internal ChartLabel CreateForChart(DorviRo A_0, baseChartStyle A_1)
		{
			baseChartStyle ca = A_1.a(alt);
			ChartLabel cb = new ChartLabel(ca, A_0);
			return cb;
		}

		/// <summary>
		/// Points is copied, not shared with the source, so AutoPosition on either label
		/// leaves the other's array alone.
		/// </summary>
		internal void CopyFrom(ChartLabel A_0)
		{
			base.a(A_0);
			this.all = A_0.all;
			this.alm.CopyFrom(A_0.alm);
			this.aln = A_0.aln;
			this.Offset2 = A_0.Offset2;
			this.Points = (Point[])A_0.Points.Clone();
			this.IsPositioned = A_0.IsPositioned;
			this.CompassValue = A_0.CompassValue;
			this.LabelName = A_0.LabelName;
			this.alt = A_0.alt;
		}
		/// <summary>
		/// Falls back in order: the explicit name in alt if it is non-empty, then the assigned
		/// style's u() when both owner and style are set, else an empty string.
		/// </summary>
		internal string StyleName
		{
			get
			{
				string tempStyleName = String.Empty;
				if (this.alt != null && this.alt != string.Empty)
				{
					tempStyleName = alt;
				}
				else if (this.m_owner != null && this.m_ChartStyle != null)
				{
					tempStyleName = this.m_ChartStyle.u();
				}
				return tempStyleName;
			}
			set
			{
				this.alt = value;
			}
		}
			
		/// <summary>
		/// Setting the owner also calls AttachLabel on the current attachment data with this label,
		/// each time it is assigned.
		/// </summary>
		internal DorviRo _chart
		{
			get
			{
				return (DorviRo)this.m_owner;
			}
			set
			{
				this.m_owner = value;
				this.alm.AttachLabel(this);
			}
		}
		
		/// <summary>
		/// Plot cache of the chart group whose index is in the attachment data, or null when that
		/// index is out of range; for example GroupIndex -1, or one equal to ChartGroups.Count,
		/// gives null.
		/// </summary>
		internal iPlotCache mCache
		{
			get
			{
				int l = this.alm.GroupIndex;
				if ((l >= 0) && (l < this._chart.ChartGroups.Count))
					return this._chart.ChartGroups[l]._plotCache;
				return null;
			}
		}
		internal Point nopoint
		{
			get
			{
				return DataPoint.b();
			}
		}
		internal PointF nopointf
		{
			get
			{
				return DataPoint.c();
			}
		}
		internal bool IsValidPoint(Point A_0)
		{
			return DataPoint.a(A_0);
		}

		internal bool IsValidPointF(PointF A_0)
		{
			return DataPoint.a(A_0);
		}
		
		#region IDisposable members
		/// <summary>
		/// Calls m() on the style and drops it; a second call finds null and does nothing.
		/// </summary>
		public void Dispose()
		{
			if(this.m_ChartStyle != null)
			{
				this.m_ChartStyle.m();
				this.m_ChartStyle = null;
			}
		}		
		#endregion
		#region specific stuff



		#region public properties

		[Localization.Localized("Gets or sets the label name")]
		[RefreshProperties(RefreshProperties.All)]
		public string Name
		{
			// Without an explicit name, falls back to the text, then to ToString(); an empty
			// LabelName is returned as it is, since only null triggers the fallback.
			get
			{
				if (this.LabelName == null)
				{
					if (this.m_text == null || this.m_text.Equals(String.Empty))
						return this.ToString();
					else
						return this.m_text;
				}
				return this.LabelName;
			}
			set
			{
				this.LabelName = value;
			}
		}
		[Localization.Localized("Gets or sets the attachment data for the label")]
		[RefreshProperties(RefreshProperties.All)]
		public AttachMethodData AttachMethodData
		{
			get
			{
				return this.alm;
			}
			// Only a different attachment is stored, bound to this label and announced; a value
			// that IsSameAttachment reports equal is ignored and the old object is kept.
			set
			{
				if (!this.alm.IsSameAttachment(value))
				{
					this.alm = value;
					this.alm.AttachLabel(this);
					this.NotifyChanges();
				}
			}
		}
		[Localization.Localized("Gets or sets the label attachment method")]
		[RefreshProperties(RefreshProperties.All)]
		public C1.Win.DorviRo.AttachMethodEnum AttachMethod
		{
			get
			{
				return this.all;
			}
			set
			{
				if (value != this.all)
				{
					this.all = value;
					this.NotifyChanges();
				}
			}
		}
		[Localization.Localized("Gets or sets whether a connecting line is drawn to an associated data point")]
		[RefreshProperties(RefreshProperties.All)]
		public bool Connected
		{
			get
			{
				return this.aln;
			}
			set
			{
				// Unlike AttachMethod, this setter and those of Offset and Compass notify even
				// when the value does not change.
				this.aln = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Sign matters: AutoPosition mirrors both the alignment and the shift when Offset is
		/// negative, so the label moves to the opposite side of its anchor.
		/// </summary>
		[Localization.Localized("Gets or sets the offset distance from an associated data point")]
		[RefreshProperties(RefreshProperties.All)]
		public int Offset
		{
			get
			{
				return this.Offset2;
			}
			set
			{
				this.Offset2 = value;
				this.NotifyChanges();
			}
		}
		[Localization.Localized("Gets or sets the position of the label relative it's specified location")]
		[RefreshProperties(RefreshProperties.All)]
		public LabelCompassEnum Compass
		{
			get
			{
				return this.CompassValue;
			}
			set
			{
				this.CompassValue = value;
				this.NotifyChanges();
			}
		}
		#endregion
		#region public properties
		public baseChartStyle Style
		{
			get
			{
				return this.m_ChartStyle;
			}
		}
		#endregion



		#endregion
		#region rendering stuff

		#region public methods

		public override void AutoPosition(Graphics A_0, Rectangle A_1)
		{
			// Both points are reset first so a failed lookup leaves no connector from an earlier
			// pass; each failing path sets IsPositioned false, and all but the first also move the
			// location to Point.Empty.
			this.Points[0] = this.nopoint;
			this.Points[1] = this.nopoint;
			// Without a plot cache, positioning stops for every attach method but the zero value,
			// and m_location is left as it was.
			if (this.mCache == null && this.all != 0){
				this.IsPositioned = false;
				return;
			}
			else
			{
				this.IsPositioned = true;
			}

			switch(this.all)
			{
				case AttachMethodEnum.Coordinate:
					// Coordinate: alm.X and alm.Y go through DataPoint.h() directly, with no
					// lookup in the cache.
					this.m_location = new DataPoint(alm.X, alm.Y).h();
					this.Points[0] = this.m_location;
					this.Points[1] = this.m_location;
					break;
				case AttachMethodEnum.DataCoordinate:
					// The cache must accept the coordinate and the point it maps to must pass
					// IsValidPoint; either failure leaves the label unpositioned at Point.Empty.
					if (!this.mCache.e(alm.X, alm.Y))
					{
						this.m_location = Point.Empty;
						this.IsPositioned = false;
						return;
					}

					Point hi = this.mCache.b(alm.X, alm.Y);
					
					if (!this.IsValidPoint(hi))
					{
						this.m_location = Point.Empty;
						this.IsPositioned = false;
						return;
					}
					this.m_location = hi;
					this.Points[0] = this.m_location;
					this.Points[1] = this.m_location;
					break;
				case AttachMethodEnum.DataIndex:
					Point hj = this.nopoint;
					// Any exception from the lookup is caught and ignored, leaving hj at nopoint
					// for the check below.
					try
					{
						hj = this.mCache.f(alm.SeriesIndex, alm.PointIndex);
					}
					catch(Exception ex)
					{
					}
					if (!this.IsValidPoint(hj))
					{
						this.m_location = Point.Empty;
						this.IsPositioned = false;
						return;
					}
					this.m_location = hj;
					this.Points[0] = this.m_location;
					this.Points[1] = this.m_location;
					break;
				// DataIndexY: the data point's position hk is found first, then a second position
				// hl is built from alm.Y through this.c; which path builds hl depends on the chart
				// area's m().aq().
				case AttachMethodEnum.DataIndexY:
					Point hk = this.nopoint;
					try
					{
						hk = this.mCache.f(alm.SeriesIndex, alm.PointIndex);
					}
					catch(Exception ex)
					{
					}
					if (!this.IsValidPoint(hk))
					{
						this.m_location = Point.Empty;
						this.IsPositioned = false;
						return;
					}
					PointF hl = this.nopointf;
					
					if (this._chart._chartarea.m().aq())
					{
						DataPoint hm = this.mCache.b(alm.SeriesIndex, alm.PointIndex);
						if (!DataPoint.a(hm))
						{
							this.m_location = Point.Empty;
							this.IsPositioned = false;
							return;
						}
						hl = this.c(this.mCache.b(hm.j(), alm.Y));
					}
					else
					{
						Point hn = this.mCache.b(0, alm.Y);
						if (!this.IsValidPoint(hn))
						{
							this.m_location = Point.Empty;
							this.IsPositioned = false;
							return;
						}
						hl = this.c(hn);
					}
					if (!this.IsValidPointF(hl))
					{
						this.m_location = Point.Empty;
						this.IsPositioned = false;
						return;
					}

					// When the chart area's m().ax() holds, one coordinate of hl is replaced by
					// hk's: Y when _chartarea.d() is true, else X.
					if (this._chart._chartarea.m().ax())
					{
						if (this._chart._chartarea.d())
						{
							hl.Y = (float)hk.Y;
						}
						else
						{
							hl.X = (float)hk.X;
						}
					}
					this.m_location = Point.Round(hl);
					this.Points[0] = this.m_location;
					this.Points[1] = this.m_location;
					break;
				default:
					this.m_location = this.m_locationDefault;
					break;
			}
            // Size starts from SizeDefault; each non-positive side is measured from the content on
            // its own, e.g. a default of (-1, 30) takes the measured width and keeps height 30.
            this.m_size = m_sizeDefault;
            if (m_size.Height <= 0 || m_size.Width <= 0)
            {
                Size hp = GetContentSize(A_0, m_size);
                if (m_size.Width <= 0)
                {
                    m_size.Width = hp.Width;
                }
                if (m_size.Height <= 0)
                {
                    m_size.Height = hp.Height;
                }
            }
            PointF hq = PointF.Empty;
			DataPoint hr = DataPoint.a();
			// hq becomes the push direction: fixed compass points use unit vectors, diagonals with
			// both parts about 0.707 so the length stays 1, and Orthogonal and Radial take a
			// vector from the cache or, without one, from GetUnitVector between alm.X, alm.Y and
			// the plot area's centre; Auto leaves hq at zero.
			switch(this.CompassValue)
			{
				case LabelCompassEnum.Orthogonal:
					if (mCache != null)
						hr = this.mCache.i(this.alm.SeriesIndex, this.alm.PointIndex);
					else
					{
						ChartLayer hs = this._chart.ChartArea.PlotArea._plotarea;
						hr = PlotBase.GetUnitVector(alm.X, alm.Y, (hs._left + hs._right) / 2,  (hs._top + hs._bottom) / 2);
					}
					// A NaN part in the vector keeps hq at zero, so the box is centred on its
					// anchor before the offset step.
					if (!(double.IsNaN(hr.j()) || double.IsNaN(hr.i())))
					{
						hq = hr.f();
					}
					break;
				case LabelCompassEnum.Radial:
					if (mCache != null)
						hr = this.mCache.h(this.alm.SeriesIndex, this.alm.PointIndex);
					else
					{
						ChartLayer ht = this._chart.ChartArea.PlotArea._plotarea;
						hr = PlotBase.GetUnitVector(alm.X, alm.Y, (ht._left + ht._right) / 2,  (ht._top + ht._bottom) / 2);
					}
					if (!(double.IsNaN(hr.j()) || double.IsNaN(hr.i())))
					{
						hq = hr.f();
					}
					break;
				case LabelCompassEnum.North:
					hq.X = 0;
					hq.Y = -1;
					break;
				case LabelCompassEnum.NorthEast:
					hq.X = (float)0.70710677;
					hq.Y = (float)-0.70710677;
					break;
				case LabelCompassEnum.East:
					hq.X = 1;
					hq.Y = 0;
					break;
				case LabelCompassEnum.SouthEast:
					hq.X = (float)0.70710677;
					hq.Y = (float)0.70710677;
					break;
				case LabelCompassEnum.South:
					hq.X = 0;
					hq.Y = 1;
					break;
				case LabelCompassEnum.SouthWest:
					hq.X = (float)-0.70710677;
					hq.Y = (float)0.70710677;
					break;
				case LabelCompassEnum.West:
					hq.X = -1;
					hq.Y = 0;
					break;
				case LabelCompassEnum.NorthWest:
					hq.X = (float)-0.70710677;
					hq.Y = (float)-0.70710677;
					break;
			}
			// Rounding turns the direction into -1, 0 or 1 per axis: 0 centres the box on the
			// anchor, -1 puts it wholly left or above, 1 leaves the anchor at its left or top
			// edge. For NorthEast, 0.707 and -0.707 round to 1 and -1, so X stays and Y drops by
			// Height.
			int offx = (int) Math.Round((double)hq.X);
			int offy = (int) Math.Round((double)hq.Y);
			if (this.Offset2 < 0)
			{
				offx  = -offx;
				offy = -offy;
			}
			switch(offx)
			{
				case 0:
					m_location.X -= m_size.Width / 2;
					break;
				case -1:
					m_location.X -= m_size.Width;
					break;
				case 1:
					break;
			}
			switch(offy)
			{
				case 0:
					m_location.Y -= m_size.Height / 2;
					break;
				case -1:
					m_location.Y -= m_size.Height;
					break;
				case 1:
					break;
			}
			int hu = 0;
			// The shift is this.a of the direction times Offset, added both to the location and to
			// Points[1], so the connector's far end moves with the label while Points[0] stays on
			// the anchor.
			hu = this.a(hq.X * (float)this.Offset2);
            m_location.X += hu;
			this.Points[1].X += hu;
            hu = this.a(hq.Y * (float)this.Offset2);
            m_location.Y += hu;
			this.Points[1].Y += hu;
            // alu records the label's location relative to the connector end, for
            // DrawWithConnector.
            alu.X = m_location.X - this.Points[1].X;
            alu.Y = m_location.Y - this.Points[1].Y;
		}
		
		
		
		public override void Draw(Graphics g, Rectangle r)
		{
			// Draws nothing unless AutoPosition succeeded; the connector is drawn only when
			// Connected is set, its two ends differ and both lie inside r.
			if (this.IsPositioned)
			{
                base.Draw(g, r);								
                if (this.aln == true && this.Points[0] != this.Points[1] &&
					(!Points.Equals(Point.Empty) ) && r.Contains(this.Points[0]) && r.Contains(this.Points[1]))
				{
					Pen hv = new Pen(this.Style.ForeColor);
					g.DrawLine(hv, this.Points[0], this.Points[1]);
					hv.Dispose();
				}
			}
		}
		#endregion
		#region iDrawEntity members
		/// <summary>
		/// Runs AutoPosition first when the size still has a negative side. For a compass other
		/// than Auto, the connector end is rebuilt as the current location minus alu, so a label
		/// moved by SetLocation keeps its line at the same relative spot. Unlike Draw, it needs a
		/// non-zero Offset but not distinct ends.
		/// </summary>
		internal void DrawWithConnector(Graphics A_0, Rectangle A_1)
		{
			if (this.m_size.Width < 0 || this.m_size.Height < 0)
				this.AutoPosition(A_0, A_1);
			if (this.IsPositioned)
			{
                base.Draw(A_0, A_1);
                if (this.aln == true && this.Offset2 != 0 && (!Points.Equals(Point.Empty)))
				{
					if (this.Compass != LabelCompassEnum.Auto)
					{
                        this.Points[1].X = this.m_location.X - this.alu.X;
                        this.Points[1].Y = this.m_location.Y - this.alu.Y;
					}

					if (A_1.Contains(this.Points[0]) && A_1.Contains(this.Points[1]))
					{
						Pen hw = new Pen(this.Style.ForeColor);
						A_0.DrawLine(hw, this.Points[0], this.Points[1]);
						hw.Dispose();
					}
				}
			}
		}
		
		#endregion
		/// <summary>
		/// Only assigns the location: no notification is raised, and Points are left until the next
		/// draw or positioning pass.
		/// </summary>
		internal void SetLocation(Point A_0)
		{
			this.m_location = A_0;
		}
		#region iNotifyChanges members
		/// <summary>
		/// Passes changes on only when a chart is attached and its m is 0, then clears that chart's
		/// cached labels.
		/// </summary>
		public override void RefreshOwner()
		{
			DorviRo c1cht = this._chart;
			if ((c1cht != null) && c1cht.m == 0)
			{
				base.NotifyChanges();
				if (c1cht.ChartLabels != null)
				{
					c1cht.ChartLabels.ClearCachedLabels();
				}
			}
		}
		#endregion
		#endregion
	}
}
