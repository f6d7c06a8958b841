/*
 * Holds the shared data state for one 3D chart data set: cached X, Y and Z ranges, the value that
 * marks a missing point (a hole), and a cached point array that subclasses fill by overriding
 * SyncPoints, SyncProps and GetPointInternal. Change notifications go through NotifyChanges, which
 * first lets the subclass recompute its cached state with SyncProps and then forwards the change
 * to the parent Chart3DData. Readers of PointData always trigger SyncPoints first, so they see
 * points rebuilt from the current values. Helper methods turn int, float or double arrays into
 * double arrays and can map invalid float values to Hole.
 */
namespace C1.Win.VeldeRix
{
	using System;
	using System.Drawing.Text;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml.Serialization;
 	using C1.Util.Localization;
	using System.ComponentModel.Design.Serialization;

	/// <summary>
	/// Provides Data for charting in the DorviRo control.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class Chart3DDataSet : INotifyChanges
	{
		/// <summary>
		/// Stays null until Parent is assigned. While it is null, NotifyChanges does nothing, and
		/// SymbolStyle cannot be read because it dereferences this field.
		/// </summary>
		internal Chart3DData parentData = null;

		#region ** fields
		internal double minXValue, minYValue, minZValue, maxXValue, maxYValue, maxZValue;
		/// <summary>
		/// In the grid subclass, false means the ranges must be recomputed, and SyncProps sets it
		/// to true once they are. Refresh clears it.
		/// </summary>
		internal bool syncNeeded;

		// points coordinate data
		internal DepthPoint[] pointData = null;

		// chart style
		internal DataLayoutEnum dataLayout;

		// update
		internal double holeValue = float.MaxValue;
		#endregion
		#region ** object model

		internal virtual Chart3DData Parent
		{
			set { parentData = value; }
		    get { return parentData; }
		}

		internal DepthPoint[] PointData
		{
			get 
			{ 
				// The base SyncPoints does nothing, so unless a subclass overrides it, this can
				// return null.
				SyncPoints();
				return pointData;
			}
		}
		
		internal Chart3DDataSet(DataLayoutEnum type)
		{
			dataLayout = type;
            syncNeeded = false;
		}

		/// <summary>
		/// Notifies the container that changes have occurred and the chart needs to be recalculated.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// With no parent attached the change is not forwarded, and SyncProps is not run here;
			// range getters that call SyncProps themselves still catch up later.
			if(parentData != null)
			{
                // Runs before the parent is notified so that the parent's recalculation reads
                // ranges that are already up to date.
                SyncProps();
				parentData.NotifyChanges();
			}
		}

		#endregion
		#region ** properties

		internal DataLayoutEnum DataLayout
		{
			get
			{
				return dataLayout;
			}
		}

		internal Chart3DSymbolStyle SymbolStyle
		{		
			get
			{
				// Always reads chart style 0 and needs a parent with a control attached.
				return parentData.mCtrl.ChartGroups.ChartStyles.EnsureStyle(0).SymbolStyle;
			}
		}

		/// <summary>
		/// Gets the minimum X value of the chart data.
		/// </summary>
		[
		LocalizedDescription("Gets the minimum X value of the chart data.")
		]
		public virtual double MinX
		{
			get
			{
				return minXValue;
			}
		}

		/// <summary>
		/// Gets the minimum Y value of the chart data.
		/// </summary>
		[
		LocalizedDescription("Gets the minimum Y value of the chart data.")
		]
		public virtual double MinY
		{
			get
			{
				return minYValue;
			}
		}

		/// <summary>
		/// Gets the minimum Z value of the chart data.
		/// </summary>
		[
		LocalizedDescription("Gets the minimum Z value of the chart data.")
		]
		public virtual double MinZ
		{
			get
			{
				return minZValue;
			}
		}

		/// <summary>
		/// Gets the maximum X value of the chart data.
		/// </summary>
		[
		LocalizedDescription("Gets the maximum X value of the chart data.")
		]
        public virtual double MaxX
		{
			get
			{
				return maxXValue;
			}
		}

		/// <summary>
		/// Gets the maximum Y value of the chart data.
		/// </summary>
		[
		LocalizedDescription("Gets the maximum Y value of the chart data.")
		]
        public virtual double MaxY
		{
			get
			{
				return maxYValue;
			}
		}

		/// <summary>
		/// Gets the maximum Z value of the chart data.
		/// </summary>
		[
		LocalizedDescription("Gets the maximum Z value of the chart data.")
		]
		public virtual double MaxZ
		{
			get
			{
				return maxZValue;
			}
		}

		/// <summary>
		/// value whih represnets missed data
		/// </summary>
		[
		LocalizedDescription("The value representing a missing data value (a hole in the chart)."),
		RefreshProperties (RefreshProperties.Repaint)
		]
		[XmlAttribute()]
		public virtual double Hole
		{
			get
			{
				return holeValue;
			}
			set
			{
				// Values already stored are not rewritten; only later IsHole checks compare
				// against the new number.
				this.holeValue = value;
				this.NotifyChanges();
			}
		}

		public bool IsHole(double x)
		{
			// NaN and both infinities count as holes whatever Hole is set to. For example, with
			// Hole left at its default, IsHole(double.NaN) is true and IsHole(5) is false.
			return (double.IsNaN(x) || double.IsInfinity(x) || x == this.holeValue);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Chart3DPoint this[int col, int row]
		{
			get
			{
				// The point comes from the subclass's GetPointInternal, and its coordinates are
				// copied into a new Chart3DPoint.
				DepthPoint p =  GetPoint(col, row);
				return new Chart3DPoint(p.PosX, p.PosY, p.PosZ);
			}
			set 
			{
			} 
		}

		/// <summary>
		/// Holes in v are skipped. A min or max that is itself a hole (for example NaN) is replaced
		/// by the first real value. Starting from NaN/NaN, the values 3, NaN, 1 leave min = 1 and
		/// max = 3.
		/// </summary>
		internal void UpdateRange(double v, ref double min, ref double max)
		{
			if (!this.IsHole(v))
			{
				if (this.IsHole(min))
				{
					min = v;
				}
				else if (v < min)
				{
					min = v;
				}
				if (this.IsHole(max))
				{
					max = v;
				}
				else if (v > max)
				{
					max = v;
				}
			}
		}

		protected internal virtual void Refresh()
		{
			// Clearing the flag makes the next SyncProps recompute the cached ranges.
			this.syncNeeded = false;
		}

		protected internal virtual void SyncProps() 
		{
		}

		/// <summary>
		/// Synchronizes the point data with the chart values.
		/// </summary>
		protected internal virtual void SyncPoints() 
		{
		}
		/// <summary>
		/// hashvalue is not used; any exception, such as no parent being attached, turns into a
		/// null result.
		/// </summary>
		protected internal virtual Chart3DSymbolStyle GetSStyleByHash(int hashvalue) 
		{
		    try
		    {
		        return parentData.mCtrl.ChartGroups.ChartStyles.EnsureStyle(0).SymbolStyle;
		    }
		    catch
		    {
		        return null;
		    }
        }
		protected internal virtual Chart3DLineStyle GetLStyleByHash(int hashvalue) 
		{
		    try
		    {
		        return parentData.mCtrl.ChartGroups.ChartStyles.EnsureStyle(0).LineStyle;
		    }
		    catch
		    {
		        return null;
		    }
        }
        /// <summary>
        /// Gets the 0-based column containing the point with the given index, or -1.
        /// </summary>
        protected internal virtual int GetColumnByPointIndex(int pointIndex)
        {
            // -1 means no column is known; subclasses override this.
            return -1;
        }
		
        /// <summary>
		/// Gets the 0-based row containing this point.
		/// </summary>
		protected internal virtual int GetRowByPointIndex(int pointIndex)
		{
			return -1;
		}

		internal DepthPoint GetPoint(int i, int j)
		{
		    // The base GetPointInternal returns null, so without an override this yields null.
		    return (DepthPoint)GetPointInternal(i, j);
        }
		protected internal virtual object GetPointInternal(int i, int j)
		{
			return null;
		}

		internal double[][] ToDoubleJagged(object z, bool checkHole)
		{
			double[][] data = null;
			// The type must match exactly, and a double[][] is returned as the same instance, so
			// later writes to it change the caller's array. z must not be null.
			if(z.GetType().Equals(typeof(double[][])))
			{
				data = (double[][])z;
			}
			else if(z is Array && ((Array)z).Rank == 1)
			{
				Array obj = (Array)z;
				int n = obj.Length;
				if(z.GetType().Equals(typeof(int[][])))
				{
					int[][] vals = (int[][])z;
					data = new double[n][];
					for(int i = 0;i< n;i++)
					{
						int m = vals[i].Length;
						data[i] = new double[m];
						for(int j = 0; j < m;j++)
						{
							// Int values are copied without any hole check.
							data[i][j] = (double)vals[i][j];
						}
					}
				}
				else if(z.GetType().Equals(typeof(float[][])))
				{
					float[][] vals = (float[][])z;
					data = new double[n][];
					for(int i = 0;i< n;i++)
					{
						int m = vals[i].Length;
						data[i] = new double[m];
						for(int j = 0; j < m;j++)
						{
							// A float that is NaN, infinite, or equal to Hole after widening
							// becomes Hole. For example, float.MaxValue widens to the default Hole
							// value and is stored as a hole.
							if(checkHole && (this.IsHole((double)vals[i][j]) || 
								float.IsNaN(vals[i][j]) || float.IsInfinity(vals[i][j])))
							{
								data[i][j] = this.Hole;
							}
							else
							{
								data[i][j] = (double)vals[i][j];
							}
						}
					}
				}
			}
			return data;
		}

		internal double[,] ToDoubleGrid(object z, bool checkHole)
		{
			double[,] data = null;
			if(z.GetType().Equals(typeof(double[,])))
			{
				data = (double[,])z;
			}
			else if(z is Array && ((Array)z).Rank == 2)
			{
				Array obj = (Array)z;
				int cols = obj.GetLength(0);
				int rows = obj.GetLength(1);
				if(z.GetType().Equals(typeof(int[,])))
				{
					int[,] vals = (int[,])z;
					data = new double[cols,rows];
					for(int i = 0;i< cols;i++)
					{
						for(int j = 0; j < rows;j++)
						{
							data[i, j] = (double)vals[i, j];
						}
					}
				}
				else if(z.GetType().Equals(typeof(float[,])))
				{
					float[,] vals = (float[,])z;
					data = new double[cols, rows];
					for(int i = 0;i< cols;i++)
					{
						for(int j = 0; j < rows;j++)
						{
							// Uses the same float hole mapping as the jagged version; int grids
							// are copied unchanged.
							if(checkHole && (this.IsHole((double)vals[i, j]) || 
								float.IsNaN(vals[i, j]) || float.IsInfinity(vals[i, j])))
							{
								data[i, j] = this.Hole;
							}
							else
							{
								data[i, j] = (double)vals[i, j];
							}
						}
					}
				}
			}
			return data;
		}
		#endregion
	}
}
