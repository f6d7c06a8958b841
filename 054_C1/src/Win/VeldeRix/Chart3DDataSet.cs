/*
 * Provides the shared base for 3D chart data sets. It holds the X, Y and Z ranges, the hole value
 * that marks missing data, the owning Chart3DData and a cached PointData array that subclasses
 * fill. Readers go through PointData or GetPoint, which first call the virtual SyncPoints or
 * GetPointInternal so a subclass can rebuild its points. NotifyChanges runs the virtual SyncProps
 * before passing the change on to the parent chart. IsHole and ExpandRange let range scans skip
 * missing values, and the two array converters turn int and float input into double arrays.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public abstract class Chart3DDataSet : INotifyChanges
	{
		internal double minXValue;
		internal double minYValue;
		internal double minZValue;
		internal double maxXValue;
		internal double maxYValue;
		internal double maxZValue;
		/// <summary>
		/// The default hole marker is float.MaxValue stored as a double; IsHole compares against
		/// this exact value, so data equal to it counts as missing.
		/// </summary>
		internal double holeValue = float.MaxValue;

		internal Chart3DData parentChart;
		/// <summary>
		/// Subclasses fill this in SyncPoints; readers should use the PointData property so the
		/// array is refreshed first.
		/// </summary>
		internal PointData[] points;

		internal DataLayoutEnum layout;

		/// <summary>
		/// False means the cached ranges are out of date; Refresh clears it and subclasses set it
		/// again after recomputing.
		/// </summary>
		internal bool propsValid;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// With no parent chart nothing happens, so SyncProps does not run for a detached data
			// set.
			if (parentChart != null)
			{
				SyncProps();
				parentChart.NotifyChanges();
			}
		}
		internal Chart3DDataSet(DataLayoutEnum dataLayout)
		{
			this.layout = dataLayout;
			propsValid = false;
		}

		internal virtual Chart3DData Parent
		{
			get { return parentChart; }
			set { parentChart = value; }
		}

		internal DataLayoutEnum DataLayout
		{
			get
			{
				return layout;
			}
		}

		internal Chart3DSymbolStyle SymbolStyle
		{
			get
			{
				// Requires an attached parentChart, and it always reads the symbol style of the
				// first chart style.
				return parentChart.mCtrl.ChartGroups.ChartStyles.GetByIndex(0).SymbolStyle;
			}
		}

		// Min and Max values
		[LocalizedDescription("Gets the minimum X value of the chart data.")]
		public virtual double MinX
		{
			get
			{
				return minXValue;
			}
		}
	
		[LocalizedDescription("Gets the minimum Y value of the chart data.")]
		public virtual double MinY
		{
			get
			{
				return minYValue;
			}
		}
	
		[LocalizedDescription("Gets the minimum Z value of the chart data.")]
		public virtual double MinZ
		{
			get
			{
				return minZValue;
			}
		}

		[LocalizedDescription("Gets the maximum X value of the chart data.")]
		public virtual double MaxX
		{
			get
			{
				return maxXValue;
			}
		}

		[LocalizedDescription("Gets the maximum Y value of the chart data.")]
		public virtual double MaxY
		{
			get
			{
				return maxYValue;
			}
		}
		
		[LocalizedDescription("Gets the maximum Z value of the chart data.")]
		public virtual double MaxZ
		{
			get
			{
				return maxZValue;
			}
		}

		public bool IsHole(double x)
		{
			// NaN and both infinities count as holes, as well as the configured hole value.
			return (double.IsNaN(x) || double.IsInfinity(x) || x == holeValue);
		}

		/// <summary>
		/// Widens [minv, maxv] to include v, ignoring hole values; a min or max that is itself a
		/// hole, such as a NaN start, is replaced outright. Example: starting from NaN and NaN, the
		/// values 3 then 1 give min 1 and max 3.
		/// </summary>
		internal void ExpandRange(double v, ref double minv, ref double maxv)
		{
			if (IsHole(v))
				return;
			if (IsHole(minv))
				minv = v;
			else if (v < minv)
				minv = v;
			if (IsHole(maxv))
				maxv = v;
			else if (v > maxv)
				maxv = v;
		}

		protected internal virtual void SyncPoints()
		{
		}

		internal PointData[] PointData
		{
			get
			{
				SyncPoints();
				return points;
			}
		}

		protected internal virtual void Refresh()
		{
			propsValid = false;
		}

		protected internal virtual void SyncProps()
		{
		}		

		/// <summary>
		/// Ignores hashvalue and returns the first chart style's symbol style; any exception along
		/// the chain, such as a detached data set, gives null instead.
		/// </summary>
		protected internal virtual Chart3DSymbolStyle GetSStyleByHash(int hashvalue)
		{
			Chart3DSymbolStyle lstyle;
			try
			{
				lstyle = parentChart.mCtrl.ChartGroups.ChartStyles.GetByIndex(0).SymbolStyle;
			}
			catch
			{
				lstyle = null;
			}
			return lstyle;
		}

		/// <summary>
		/// Same lookup as GetSStyleByHash but for the line style, with null on any exception.
		/// </summary>
		protected internal virtual Chart3DLineStyle GetLStyleByHash(int hashvalue)
		{
			Chart3DLineStyle lstyle;
			try
			{
				lstyle = parentChart.mCtrl.ChartGroups.ChartStyles.GetByIndex(0).LineStyle;
			}
			catch
			{
				lstyle = null;
			}
			return lstyle;

		}

		protected internal virtual int GetColumnByPointIndex(int pointIndex)
		{
			// The base set has no grid layout, so -1 means no column or row; the grid subclass
			// overrides both.
			return -1;
		}
		protected internal virtual int GetRowByPointIndex(int pointIndex)
		{
			return -1;
		}

		internal PointData GetPoint(int i, int j)
		{
			// The base GetPointInternal returns null, which casts to a null PointData.
			return (PointData)GetPointInternal(i, j);
		}

		protected internal virtual object GetPointInternal(int i, int j)
		{
			return null;
		}

		[LocalizedDescription("The value representing a missing data value (a hole in the chart)."), RefreshProperties(RefreshProperties.Repaint), System.Xml.Serialization.XmlAttribute()]
		public virtual double Hole
		{
			get
			{
				return holeValue;
			}
			set
			{
				holeValue = value;
				NotifyChanges();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Chart3DPoint this[int col, int row]
		{
			get
			{
				// An out-of-range pair makes the grid's GetPointInternal return null, so callers
				// must pass valid indices.
				PointData p = GetPoint(col, row);
				return new Chart3DPoint(p.GetX(), p.GetY(), p.GetZ());
			}
			set
			{
			}
		}

		internal double[][] ToJaggedArray(object array, bool check)
		{
			double[][] ret = null;
			// The array must be non-null because GetType is called on it; double[][] input comes
			// back as the same reference, and check is not applied to it.
			if (array.GetType().Equals(typeof(double[][])))
			{
				ret = (double[][])array;
				return ret;
			}
			System.Array a = (array as System.Array);
			if ((a != null) && (a.Rank == 1))
			{
				int jmax = a.Length;
				
				// Only int[][] and float[][] are converted; any other rank-1 array leaves ret
				// null.
				if (array.GetType().Equals(typeof(int[][])))
				{
					int[][] tmp = (int[][])array;
					ret = new double[jmax][];

					for (int j = 0; j < jmax; ++j)
					{
						int imax = tmp[j].Length;
						ret[j] = new double[imax];
						for (int i = 0; i < imax; ++i)
						{
							ret[j][i] = (double)tmp[j][i];
						}
					}
				}
				else if (array.GetType().Equals(typeof(float[][])))
				{
					float[][] tmp = (float[][])array;
					ret = new double[jmax][];

					for (int j = 0; j < jmax; ++j)
					{
						int imax = tmp[j].Length;
						ret[j] = new double[imax];
						for (int i = 0; i < imax; ++i)
						{
							if (check)
							{
								// With check set, a float that is NaN, infinite or equal to Hole
								// is stored as Hole.
								if (IsHole((double)(tmp[j][i])) || float.IsNaN((float)tmp[j][i]) || float.IsInfinity((float)tmp[j][i]))
								{
									ret[j][i] = Hole;
									continue;
								}
							}
							ret[j][i] = (double)tmp[j][i];
						}
					}
				}
			}
			return ret;
		}

		internal double[,] ToRectangularArray(object array, bool check)
		{
			double[,] ret = null;
			// The same rules as ToJaggedArray: double[,] input is returned as is, and the array
			// must be non-null.
			if (array.GetType().Equals(typeof(double[,])))
			{
				ret = (double[,])array;
				return ret;
			}
			System.Array a = (array as System.Array);
			if ((a != null) && (a.Rank == 2))
			{
				int imax = a.GetLength(0);
				int jmax = a.GetLength(1);

				// Only int[,] and float[,] are converted; other rank-2 element types give null.
				if (array.GetType().Equals(typeof(int[,])))
				{
					int[,] tmp = (int[,])array;
					ret = new double[imax, jmax];
					
					for (int i = 0; i < imax; ++i)
					{
						for (int j = 0; j < jmax; ++j)
						{
							ret[i, j] = (double)tmp[i, j];
						}
					}
				}
				else if (array.GetType().Equals(typeof(float[,])))
				{
					float[,] tmp = (float[,])array;
					ret = new double[imax, jmax];

					for (int i = 0; i < imax; ++i)
					{
						for (int j = 0; j < jmax; ++j)
						{
							if (check)
							{
								if (IsHole((double)(tmp[i, j])) || float.IsNaN((float)tmp[i, j]) || float.IsInfinity((float)tmp[i, j]))
								{
									ret[i, j] = Hole;
									continue;
								}
							}
							ret[i, j] = (double)tmp[i, j];
						}
					}
				}
			}
			return ret;
		}
	}
}
