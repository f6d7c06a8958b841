using System;
using C1.Util.Localization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Xml;
using System.Runtime.InteropServices;

namespace C1.Win.VeldeRix
{
	#region Chart3DDataSet
	/// <summary>
	/// Defines a base class for data respresentation.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class Chart3DDataSet : INotifyChanges
	{
		internal double MaxXValue;
		internal double MaxYValue;
		internal double MaxZValue;
		internal double OriginX;
		internal double OriginY;
		internal double MinZValue;

		internal DataLayoutEnum DataLayout;

		/// <summary>
		/// Single.MaxValue is the default hole marker, which keeps it a value a float array can
		/// also hold.
		/// </summary>
		internal double HoleValue = Single.MaxValue;
		internal Chart3DData OwnerChart = null;
		internal ScenePoint[] PointArray = null;
		internal bool PropsValid = false;

		internal Chart3DDataSet(DataLayoutEnum layout)
		{
			DataLayout = layout;
			PropsValid = false; // init as not synced.
		}

		/// <summary>
		/// Notifies the control about changes of data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			if (OwnerChart!=null)
			{
				// Cached ranges are refreshed before the owner is told, so it reads current
				// bounds; without an owner nothing is recalculated.
				SyncProps();
				OwnerChart.NotifyChanges(); // forward.
			}
		}

		internal virtual Chart3DData Parent
		{
			get
			{
				return OwnerChart;
			}
			set
			{
				OwnerChart = value;
			}
		}

		internal DataLayoutEnum DataLayoutKind
		{
			get
			{
				return DataLayout;
			}
		}
	
		protected internal virtual void SyncPoints()
		{
		}

		internal ScenePoint[] Points 
		{
			get
			{
				// Reading Points always resyncs, so GetRow/GetColumnByPointIndex see current
				// tieBreak values.
				this.SyncPoints();
				return PointArray;
			}
		}

		internal Chart3DSymbolStyle PrimarySymbolStyle
		{
			get
			{
				return OwnerChart.ChartControl.ChartGroups.ChartStyles[0].SymbolStyle;
			}
		}

		[C1Description("Chart3DDataSet.MinX", "Gets the minimum X value of the chart data.")]
		public virtual double MinX
		{
			get { return OriginX; }
		}
		[C1Description("Chart3DDataSet.MinY", "Gets the minimum Y value of the chart data.")]
		public virtual double MinY
		{
			get { return OriginY; }
		}
		[C1Description("Chart3DDataSet.MinZ", "Gets the minimum Z value of the chart data.")]
		public virtual double MinZ
		{
			get { return MinZValue; }
		}
		[C1Description("Chart3DDataSet.MaxX", "Gets the maximum X value of the chart data.")]
		public virtual double MaxX
		{
			get { return MaxXValue; }
		}
		[C1Description("Chart3DDataSet.MaxY", "Gets the maximum Y value of the chart data.")]
		public virtual double MaxY
		{
			get { return MaxYValue; }
		}
		[C1Description("Chart3DDataSet.MaxZ", "Gets the maximum Z value of the chart data.")]
		public virtual double MaxZ
		{
			get { return MaxZValue; }
		}

		/// <summary>
		/// Whether specified value is a hole.
		/// </summary>
		/// <param name="x">The value to chack</param>
		/// <returns>If x is NaN, infinite or equals Hole, returns True, else returns false.</returns>
		public bool IsHole(double x)
		{
			// NaN and infinities are always holes, whatever Hole is set to.
			return (Double.IsNaN(x) || Double.IsInfinity(x) || x == HoleValue);
		}

		internal void UpdateMinMax(double pointzvalue, ref double minZ, ref double maxZ)
		{
			if (!IsHole(pointzvalue))
			{
				// A hole bound means nothing has been recorded yet, so the first real value
				// replaces it rather than being compared with it.
				if (IsHole(minZ))
					minZ = pointzvalue;
				else if (pointzvalue < minZ)
					minZ = pointzvalue;

				if (IsHole(maxZ))
					maxZ = pointzvalue;
				else if (pointzvalue > maxZ)
					maxZ = pointzvalue;
			}
		}

		/// <summary>
		/// Performs data recalculation.
		/// </summary>
		protected internal virtual void Refresh()
		{
			PropsValid = false;
		}

		/// <summary>
		/// Performs data sync and calculates properties.
		/// </summary>
		protected internal virtual void SyncProps()
		{}

		/// <summary>
		/// Gets symbol style by hash value
		/// </summary>
		/// <param name="hashvalue">hash value</param>
		/// <returns>symbol style</returns>
		protected internal virtual Chart3DSymbolStyle GetSStyleByHash(int hashvalue)
		{
			// Any failure on the owner path, such as having no owner or no styles, gives null
			// instead of an exception.
			try
			{
				return OwnerChart.ChartControl.ChartGroups.ChartStyles[0].SymbolStyle;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Gets line style by hash value
		/// </summary>
		/// <param name="hashvalue">hash value</param>
		/// <returns>line style</returns>
		protected internal virtual Chart3DLineStyle GetLStyleByHash(int hashvalue)
		{
			try
			{
				return OwnerChart.ChartControl.ChartGroups.ChartStyles[0].LineStyle;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Get column index by point index.
		/// </summary>
		/// <param name="pointIndex">point index</param>
		/// <returns>column index</returns>
		protected internal virtual int GetColumnByPointIndex(int pointIndex)
		{
			return -1;
		}

		/// <summary>
		/// Get row index by point index.
		/// </summary>
		/// <param name="pointIndex">point index</param>
		/// <returns>row index</returns>
		protected internal virtual int GetRowByPointIndex(int pointIndex)
		{
			return -1;
		}

		#region Inner point and its collection.
		internal ScenePoint GetPoint(int col, int row)
		{
			return (ScenePoint)GetPointInternal(col, row);
		}

		/// <summary>
		/// Gets (column, row) point.
		/// </summary>
		/// <param name="i">Column number (dataset index)</param>
		/// <param name="j">Row number (point index)</param>
		protected internal virtual object GetPointInternal(int i, int j)
		{
			return null;
		}
		#endregion

		/// <summary>
		/// Gets and sets the value representing a missing data value.
		/// </summary>
		[C1Description("Chart3DDataSet.Hole", "The value representing a missing data value (a hole in the chart).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public virtual double Hole
		{
			get { return HoleValue; }
			set
			{
				HoleValue = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the point specified by column and row.
		/// </summary>
		/// <param name="col">Column number.</param>
		/// <param name="row">Row number.</param>
		/// <returns>The point.</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Chart3DPoint this[int col, int row]
		{
			get
			{
				ScenePoint point = GetPoint(col, row);
				// A fresh Chart3DPoint is returned, so edits to it never reach the grid; the
				// setter is a no-op.
				return new Chart3DPoint(point.X, point.Y, point.Z);
			}
			set
			{
			}
		}

		#region internal conversion methods
		/// <summary>
		/// Get 2d double array from object array data.
		/// </summary>
		/// <param name="value">object array data</param>
		/// <param name="bholedetect">bool value to indicates whether detect hole value</param>
		/// <returns>2d double array</returns>
		internal double[][] ToDoubleJagged(object value, bool bholedetect)
		{
			double[][] ret = null;
			// Only an exact double[][] is returned as is, with no copy and no hole check; other
			// element types give null.
			if (value.GetType().Equals(typeof(double[][])))
			{
				ret = (double[][])value;
				return ret;
			}
			if (value is System.Array && ((System.Array)value).Rank == 1)
			{
				System.Array tempArray = (System.Array)value;
				int dim1Length = tempArray.Length;
				if (value.GetType().Equals(typeof(int[][])))
				{
					int[][] temp = (int[][])value;
					ret = new double[dim1Length][];
					for (int ii = 0; ii < dim1Length; ii++)
					{
						int dim2Length = temp[ii].Length;
						ret[ii] = new double[dim2Length];
						for (int ij = 0; ij < dim2Length; ij++)
						{
							ret[ii][ij] = temp[ii][ij];
						}
					}
				}
				else if (value.GetType().Equals(typeof(float[][])))
				{
					float[][] temp = (float[][])value;
					ret = new double[dim1Length][];
					for (int ii = 0; ii < dim1Length; ii++)
					{
						int dim2Length = temp[ii].Length;
						ret[ii] = new double[dim2Length];
						for (int ij = 0; ij < dim2Length; ij++)
						{
							if (bholedetect)
							{
								// IsHole is called on the float widened to double, so a float
								// equal to the hole value, such as the default Single.MaxValue, is
								// also caught.
								if (IsHole(temp[ii][ij]) || Single.IsNaN(temp[ii][ij]) || Single.IsInfinity(temp[ii][ij]))
								{
									// Hole here is the current marker, so converted holes compare
									// equal under IsHole later on.
									ret[ii][ij] = Hole;
									continue;
								}
							}
							ret[ii][ij] = temp[ii][ij];
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Get multiple dimension double array from multiple object array data.
		/// </summary>
		/// <param name="value">multiple object array data</param>
		/// <param name="bholedetect">bool value to indicates whether detect hole value</param>
		/// <returns>multiple dimension double array</returns>
		internal double[,] ToDoubleMatrix(object value, bool bholedetect)
		{
			double[,] ret = null;
			if (value.GetType().Equals(typeof(double[,])))
			{
				ret = (double[,])value;
				return ret;
			}
			if (value is System.Array && ((System.Array)value).Rank == 2)
			{
				System.Array tempArray = (System.Array)value;
				int dim1Length = tempArray.GetLength(0);
				int dim2Length = tempArray.GetLength(1);
				if (value.GetType().Equals(typeof(int[,])))
				{
					int[,] temp = (int[,])value;
					ret = new double[dim1Length, dim2Length];
					for (int ii = 0; ii < dim1Length; ii++)
					{
						for (int ij = 0; ij < dim2Length; ij++)
						{
							ret[ii, ij] = temp[ii, ij];
						}
					}
				}
				else if (value.GetType().Equals(typeof(float[,])))
				{
					float[,] temp = (float[,])value;
					ret = new double[dim1Length, dim2Length];
					for (int ii = 0; ii < dim1Length; ii++)
					{
						for (int ij = 0; ij < dim2Length; ij++)
						{
							if (bholedetect)
							{
								if (IsHole(temp[ii, ij]) || Single.IsNaN(temp[ii, ij]) || Single.IsInfinity(temp[ii, ij]))
								{
									ret[ii, ij] = Hole;
									continue;
								}
							}
							ret[ii, ij] = temp[ii, ij];
						}
					}
				}
			}
			return ret;
		}
		#endregion
	}
	#endregion

	#region Chart3DDataSetGrid
	/// <summary>
	/// Represents data in a regular 2D grid as a x and y origin (upper left corner),
	/// spacings between rows and columns (x_delta and y_delta),
	/// and a matrix of height values.
	/// </summary>
	/// <included>C1.Win.VeldeRix</included>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataSetGrid : Chart3DDataSet
	{
		#region private variables.
		internal int ColumnTotal = 0;

		internal int RowTotal = 0;

		internal double[,] GridValues = null;

		internal double StepX = 1.0f;//default value.

		internal double StepY = 1.0f;//default value.

		internal bool PointsValid = false;

		#endregion

		#region Constructors
		internal Chart3DDataSetGrid()
			: base(DataLayoutEnum.GridData)
		{ }

		internal Chart3DDataSetGrid(double rowOrigin, double colOrigin, double rowDelta, double colDelta,
			int rowCount, int colCount, double[] data)
			: base(DataLayoutEnum.GridData)
		{
			OriginX = colOrigin;
			OriginY = rowOrigin;
			StepX = colDelta;
			StepY = rowDelta;
			ColumnTotal = colCount;
			RowTotal = rowCount;
			// GridValues is indexed [column, row], while the flat data is read row by row, with
			// the column varying fastest.
			GridValues = (double[,])System.Array.CreateInstance(typeof(double), ColumnTotal, RowTotal);
			PropsValid = false;
			PointsValid = false;
			int k = 0;
			for (int i = 0; i < CountY; i++)
				for (int j = 0; j < CountX; j++)
				{
					// This assumes data has at least rowCount * colCount items; k advances once
					// for every cell.
					GridValues[j, i] = data[k];
					k++;
				}
		}

		private void InitProperties(double colOrigin, double rowOrigin, double colDelta, double rowDelta,
			int columnCount, int rowCount)
		{
			OriginX = colOrigin;
			OriginY = rowOrigin;
			StepX = colDelta;
			StepY = rowDelta;
			ColumnTotal = columnCount;
			RowTotal = rowCount;
			GridValues = (double[,])System.Array.CreateInstance(typeof(double), ColumnTotal, RowTotal);
			PropsValid = false;
			PointsValid = false;
		}

		/// <summary>
		/// Initializes a new instance of a Chart3DDataSetGrid class.
		/// </summary>
		/// <param name="colOrigin">The origin of the column value.</param>
		/// <param name="rowOrigin">The origin of the row value.</param>
		/// <param name="colDelta">The delta value of the column value.</param>
		/// <param name="rowDelta">The dealt value of the row value.</param>
		/// <param name="z">The z value array.</param>
		public Chart3DDataSetGrid(float colOrigin, float rowOrigin, float colDelta, float rowDelta, float[,] z)
			: base(DataLayoutEnum.GridData)
		{
			InitProperties(colOrigin, rowOrigin, colDelta, rowDelta, z.GetLength(0), z.GetLength(1));
			int j;
			for (int i = 0; i < CountY; i++)
				for (j = 0; j < CountX; j++)
				{
					GridValues[j, i] = z[j, i];
				}
		}

		/// <summary>
		/// Initializes a new instance of a Chart3DDataSetGrid class.
		/// </summary>
		/// <param name="colOrigin">The origin of the column value.</param>
		/// <param name="rowOrigin">The origin of the row value.</param>
		/// <param name="colDelta">The delta value of the column value.</param>
		/// <param name="rowDelta">The dealt value of the row value.</param>
		/// <param name="z">The z value array.</param>
		public Chart3DDataSetGrid(double colOrigin, double rowOrigin, double colDelta, double rowDelta, double[,] z)
			: base(DataLayoutEnum.GridData)
		{
			InitProperties(colOrigin, rowOrigin, colDelta, rowDelta, z.GetLength(0), z.GetLength(1));
			int j;
			for (int i = 0; i < CountY; i++)
				for (j = 0; j < CountX; j++)
				{
					this.GridValues[j, i] = z[j, i];
				}
		}

		/// <summary>
		/// Initializes a new instance of a Chart3DDataSetGrid class.
		/// </summary>
		/// <param name="colOrigin">The origin of the column value.</param>
		/// <param name="rowOrigin">The origin of the row value.</param>
		/// <param name="colDelta">The delta value of the column value.</param>
		/// <param name="rowDelta">The dealt value of the row value.</param>
		/// <param name="z">The z value array. Could be float[,] and double[,]</param>
		public Chart3DDataSetGrid(double colOrigin, double rowOrigin, double colDelta, double rowDelta, object z)
			: base(DataLayoutEnum.GridData)
		{
			System.Array tempArray = z as Array;
			if (tempArray != null)
			{
				if (tempArray.Rank == 1)
				{
					double[][] temp = ToDoubleJagged(z, true);
					if (temp != null)
					{
						int nrow = temp.Length;
						int ncol = 0;
						for (int j = 0; j < nrow; j++)
						{
							if (ncol < temp[j].Length)
								ncol = temp[j].Length;
						}
						// nrow becomes the column count here, so each inner array of the jagged
						// input is one column, padded to the longest.
						InitProperties(colOrigin, rowOrigin, colDelta, rowDelta, nrow, ncol);
						for (int j = 0; j < this.CountX; j++)
						{
							ncol = temp[j].Length;
							for (int i = 0; i < this.CountY; i++)
							{
								// Entries past a short inner array, and hole values, become Hole,
								// so ragged input still fills a full rectangle.
								if (i < ncol && !IsHole(temp[j][i]))
								{
									this.GridValues[j, i] = temp[j][i];
								}
								else
								{
									this.GridValues[j, i] = Hole;
								}
							}
						}
						return;
					}
				}
				else if (tempArray.Rank == 2)
				{
					double[,] temp = ToDoubleMatrix(z, true);
					InitProperties(colOrigin, rowOrigin, colDelta, rowDelta, temp.GetLength(0), temp.GetLength(1));
					for (int i = 0; i < this.CountY; i++)
						for (int j = 0; j < this.CountX; j++)
						{
							this.GridValues[j, i] = temp[j, i];
						}
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets and sets the number of rows in the data array. 
		/// </summary>
		[C1Description("Chart3DDataSetGrid.RowCount", "Number of data rows.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int RowCount
		{
			get { return CountY; }
			set { CountY = value; }
		}

		/// <summary>
		/// Gets and sets the number of columns in the data array.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Chart3DDataSetGrid.ColumnCount", "Number of data columns.")]
		[XmlAttribute]
		public int ColumnCount
		{
			get { return CountX; }
			set { CountX = value; }
		}

		protected internal virtual int CountX
		{
			get
			{
				return ColumnTotal;
			}
			set
			{
				if (value != ColumnTotal)
				{
					// Zero or negative counts are ignored, so the grid never shrinks to empty
					// through the count properties.
					if (value > 0)
					{
						ResizeGrid(value, RowTotal);
						NotifyChanges();
					}
				}
			}
		}

		protected internal virtual int CountY
		{
			get
			{
				return RowTotal;
			}
			set
			{
				if (value != RowTotal)
				{
					if (value > 0)
					{
						ResizeGrid(ColumnTotal, value);
						NotifyChanges();
					}
				}
			}
		}

		internal void ResizeGrid(int columnCount, int rowCount)
		{
			if (columnCount > 0 && rowCount > 0)
			{
				double[,] temp;
				if (GridValues == null || columnCount != GridValues.GetLength(0) || rowCount != GridValues.GetLength(1))
				{
					temp = (double[,])System.Array.CreateInstance(typeof(double), columnCount, rowCount);
				}
				else
				{
					// When the size is unchanged the array is reused, so the copy loop writes
					// cells onto themselves.
					temp = GridValues;
				}
				for (int i = 0; i < columnCount; i++)
				{
					for (int j = 0; j < rowCount; j++)
					{
						// Cells inside the old bounds keep their values, and cells added by
						// growing are filled with Hole.
						if (i < ColumnTotal && j < RowTotal && GridValues != null)
						{
							temp[i, j] = GridValues[i, j];
						}
						else
						{
							temp[i, j] = this.Hole;
						}
					}
				}
				GridValues = temp;
				PropsValid = false;
				PointsValid = false;
			}
			// The counts are updated even when the size is not positive and no array was made.
			ColumnTotal = columnCount;
			RowTotal = rowCount;
		}

		/// <summary>
		/// Gets and sets the delta value of row value.
		/// </summary>
		/// <remarks>
		/// In general, y is the vertical dimension and x is the horizontal dimension.
		/// </remarks>
		[C1Description("Chart3DDataSetGrid.RowDelta", "Indicates space between neighbor rows")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual double RowDelta
		{
			get { return StepY; }
			set
			{
				// Spacing must be above float.Epsilon, so zero or negative deltas are ignored and
				// the range arithmetic never collapses.
				if (StepY != value && value > float.Epsilon)
				{
					StepY = value;
					PropsValid = false;
					PointsValid = false;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets and sets the delta value of column value.
		/// </summary>
		/// <remarks>
		/// In general, y is the vertical dimension and x is the horizontal dimension.
		/// </remarks>
		[C1Description("Chart3DDataSetGrid.ColumnDelta", "Indicates space between neighbor columns.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public virtual double ColumnDelta
		{
			get { return StepX; }
			set
			{
				if (StepX != value && value > float.Epsilon)
				{
					StepX = value;
					PropsValid = false;
					PointsValid = false;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets and sets the origin of row value.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[C1Description("Chart3DDataSetGrid.RowOrigin", "The origin of grid data.")]
		public double RowOrigin
		{
			get { return OriginY; }
			set
			{
				OriginY = value;
				PropsValid = false;
				PointsValid = false;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets and sets the origin of column value.
		/// </summary>
		[C1Description("Chart3DDataSetGrid.ColumnOrigin", "The origin of grid data.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public double ColumnOrigin
		{
			get { return OriginX; }
			set
			{
				OriginX = value;
				PropsValid = false;
				PointsValid = false;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets and sets the z value in multiple dimension array.
		/// </summary>
		[C1Description("Chart3DDataSetGrid.GridData", "Array of z-value data.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(VeldeRix.Single2DArrayTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(System.ComponentModel.TypeConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual double[,] GridData
		{
			get { return GridValues; }
			set
			{
				// A double[,] always has rank 2, so only SetGridMatrix is reached from here.
				if (value.Rank == 2)
					SetGridMatrix(value);
				else if (value.Rank == 1)
					SetJaggedGridData(value);
				NotifyChanges();
			}
		}

		internal void SetGridMatrix(double[,] value)
		{
			int nrow = value.GetLength(0);
			int ncol = value.GetLength(1);
			double[,] temp;
			if (GridValues == null || nrow != GridValues.GetLength(0) || ncol != GridValues.GetLength(1))
			{
				temp = (double[,])System.Array.CreateInstance(typeof(double), nrow, ncol);
			}
			else
			{
				temp = GridValues;
			}
			for (int i = 0; i < nrow; i++)
			{
				for (int j = 0; j < ncol; j++)
				{
					temp[i, j] = value[i, j];
				}
			}
			GridValues = temp;
			// The first dimension of the matrix is the column count, in keeping with [column, row]
			// indexing elsewhere.
			ColumnTotal = nrow;
			RowTotal = ncol;
			PropsValid = false;
			PointsValid = false;
		}

		/// <summary>
		/// Gets jagged grid data depending on current grid data.
		/// </summary>
		/// <returns>jagged grid data.</returns>
		public object GetJaggedGridData()
		{
			if (GridValues == null)
				return null;
			int dim1 = GridValues.GetLength(0);
			int dim2 = GridValues.GetLength(1);

			double[][] ret = new double[GridValues.GetLength(0)][];
			for (int i = 0; i < dim1; i++)
			{
				ret[i] = new double[dim2];
				for (int j = 0; j < dim2; j++)
				{
					ret[i][j] = GridValues[i, j];
				}
			}
			return ret;
		}

		/// <summary>
		/// Sets grid data by jagged array.
		/// </summary>
		/// <param name="z">jagger data value.</param>
		public void SetJaggedGridData(object z)
		{
			if (z != null && z is System.Array)
			{
				System.Array tempArray = (System.Array)z;
				if (tempArray.Rank == 1)
				{
					double[][] temp = ToDoubleJagged(z, true);
					// An empty or unconvertible array leaves the current grid untouched.
					if (temp != null && temp.Length > 0)
					{
						int dim1 = temp.Length;
						int dim2 = 0;
						for (int j = 0; j < dim1; j++)
						{
							if (dim2 < temp[j].Length)
								dim2 = temp[j].Length;
						}
						if (dim1 > 0 && dim2 > 0)
						{
							double[,] ret = new double[dim1, dim2];
							for (int i = 0; i < dim1; i++)
							{
								int tempdim2 = temp[i].Length;
								for (int ii = 0; ii < dim2; ii++)
								{
									if (ii < tempdim2 && !IsHole(temp[i][ii]))
									{
										ret[i, ii] = temp[i][ii];
									}
									else
									{
										ret[i, ii] = Hole;
									}
								}
							}
							// SetGridMatrix adopts the padded matrix's size; this path then
							// notifies, and the GridData setter notifies again.
							SetGridMatrix(ret);
							NotifyChanges();
							return;
						}
					}
				}
				else if (tempArray.Rank == 2)
				{
					double[,] temp = ToDoubleMatrix(z, true);
					if (temp != null)
					{
						SetGridMatrix(temp);
						NotifyChanges();
					}
				}
			}
		}


		internal void ReinitializeGrid(double colOrigin, double rowOrigin, double colDelta, double rowDelta, int columnCount, int rowCount)
		{
			OriginX = colOrigin;
			OriginY = rowOrigin;
			StepX = colDelta;
			StepY = rowDelta;
			ColumnTotal = columnCount;
			RowTotal = rowCount;
			GridValues = (double[,])System.Array.CreateInstance(typeof(double), columnCount, rowCount);
			PropsValid = false;
			PointsValid = false;
		}

		protected internal override void SyncProps()
		{
			if (!PropsValid)
			{
				// Points are forced to rebuild first, because the Z range below is read from
				// PointArray and not from GridValues.
				PointsValid = false;
				SyncPoints();

				// Starting from NaN counts as a hole in UpdateMinMax, so the first non-hole Z
				// seeds both bounds; a grid made only of holes leaves both as NaN.
				MinZValue = Double.NaN;
				MaxZValue = Double.NaN;

				foreach (ScenePoint pt in PointArray)
					UpdateMinMax(pt.Z,ref MinZValue,ref MaxZValue);

				// PropsValid is set after SyncPoints runs, because SyncPoints clears it.
				this.PropsValid = true;

				// The last column sits at Origin + Step * (count - 1); e.g. origin 0, step 2 and 5
				// columns give MaxX 8.
				this.MaxXValue = this.OriginX + this.StepX * (this.ColumnTotal - 1);
				this.MaxYValue = this.OriginY + this.StepY * (this.RowTotal - 1);
			}
		}

		protected internal override void SyncPoints()
		{
			if (!PointsValid)
			{
				if (PointArray == null || PointArray.Length != GridValues.Length)
				{
					PointArray = (ScenePoint[])System.Array.CreateInstance(typeof(ScenePoint), GridValues.Length);
				}
				int n = 0;
				for (int j = 0; j < this.ColumnTotal; j++)
				{
					for (int i = 0; i < this.RowTotal; i++)
					{
						if (this.PointArray[n] == null)
						{
							this.PointArray[n] = new ScenePoint();
						}
						this.PointArray[n].X = this.OriginX + j * this.StepX;
						this.PointArray[n].Y = this.OriginY + i * this.StepY;
						this.PointArray[n].Z = this.GridValues[j, i];
						// tieBreak records the point's original grid slot (column * RowTotal +
						// row), so the point can still be mapped back to its column and row after
						// PointArray is reordered.
						this.PointArray[n].tieBreak = j * this.RowTotal + i;
						n++;
					}
				}
				this.PointsValid = true;
				// New points invalidate the cached ranges, so SyncProps must recompute them after
				// any resync.
				this.PropsValid = false;
			}
		}

		/// <summary>
		/// Performs data recalculation
		/// </summary>
		protected internal override void Refresh()
		{
			base.Refresh();
			// Grid data also keeps a points cache, so that cache is invalidated along with the
			// base props flag.
			PointsValid = false;
		}

		/// <summary>
		/// Gets or sets point specified by i and j from the data set.
		/// </summary>
		/// <param name="i">The X index of the two dimensional array. It is column.</param>
		/// <param name="j">The Y index of the two dimensional array. It is row.</param>
		/// <returns>The Z value.</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new double this[int i, int j]
		{
			// GridValues uses [column, row] indexing, which is why i is the column.
			get { return GridValues[i, j]; }
			set
			{
				GridValues[i, j] = value;
				PropsValid = false;
				PointsValid = false;
				NotifyChanges();
			}
		}

		protected internal override object GetPointInternal(int i, int j)
		{
			if (!(i < 0 || i >= this.ColumnTotal || j < 0 || j >= this.RowTotal))
			{
				SyncPoints();
				// Points are laid out column-major, so (col, row) maps to col * RowTotal + row;
				// e.g. with 4 rows, (2, 1) is index 9.
				int n = i * this.RowTotal + j;
				// The fast path is used when the point at index n still carries its own tieBreak;
				// otherwise the array is scanned for the point whose tieBreak matches, which keeps
				// lookups working if PointArray has been reordered.
				if (PointArray[n].tieBreak == n)
				{
					return PointArray[n];
				}
				foreach (ScenePoint pt in PointArray)
					if (pt.tieBreak == n)
					{
						return pt;
					}
				// An in-range index whose tieBreak is not found anywhere in PointArray is treated
				// as a broken state and throws, while an out-of-range index just returns null
				// below.
				throw new IndexOutOfRangeException();
			}
			return null;
		}

		#region cmobase.Data related to following.

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string Data
		{
			get
			{
				// An unowned dataset serializes as empty.
				if (OwnerChart == null)
					return string.Empty;
				return Chart3DData.DoubleArrayToString(GetFlatValues());
			}
			set
			{
				SetFlatValues(Chart3DData.StringToDoubleArray(value));
				NotifyChanges();
			}
		}

		internal double[] GetFlatValues()
		{
			double[] ret = (double[])System.Array.CreateInstance(typeof(double), GridValues.Length);
			int k = 0;
			for (int i = 0; i < this.CountY; i++)
				for (int j = 0; j < this.CountX; j++)
				{
					// The same row-major flattening as the flat-data constructor, so GetFlatValues
					// and SetFlatValues round-trip.
					ret[k] = GridValues[j, i];
					k++;
				}
			return ret;
		}

		internal void SetFlatValues(double[] data)
		{
			if (GridValues == null)
			{
				// A missing array is created at the current counts before the flat values are
				// copied in.
				GridValues = (double[,])System.Array.CreateInstance(typeof(double), ColumnTotal, RowTotal);
			}
			int k = 0;
			for (int i = 0; i < this.CountY; i++)
				for (int j = 0; j < this.CountX; j++)
				{
					// Extra data is ignored, and if data is short the remaining cells keep their
					// previous values.
					if (k < data.Length)
					{
						GridValues[j, i] = data[k];
						k++;
					}
				}
			PropsValid = false;
			PointsValid = false;
		}
		#endregion

		/// <summary>
		/// Gets the minimum z  value in the data set.
		/// </summary>
		public override double MinZ
		{
			get 
			{
				SyncProps();
				return MinZValue; 
			}
		}

		/// <summary>
		/// Gets the maximum z  value in the data set.
		/// </summary>
		public override double MaxZ
		{
			get
			{
				SyncProps();
				return MaxZValue;
			}
		}

		internal bool IsBarChart()
		{
			if (OwnerChart != null && OwnerChart.ChartControl != null)
			{
				// Only the first chart group's type decides whether the bar padding applies.
				return  OwnerChart.ChartControl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar;
			}
			return false;
		}

		/// <summary>
		/// Gets the minimum x  value in the data set.
		/// </summary>
		public override double MinX
		{
			get 
			{ 
				SyncProps();
				// Bars are centred on grid points, so the range widens by half a step on each
				// side; e.g. origin 0 and step 2 give MinX -1.
				if (IsBarChart())
					return base.MinX - this.StepX / 2.0f;
				return this.OriginX; 
			}
		}

		/// <summary>
		/// Gets the maximum x value in the data set.
		/// </summary>
		public override double MaxX
		{
			get 
			{ 
				SyncProps();
				if (IsBarChart())
					return base.MaxX + this.StepX / 2.0f;
				return this.MaxXValue; 
			}
		}

		/// <summary>
		/// Gets the minimum y  value in the data set.
		/// </summary>
		public override double MinY
		{
			get 
			{ 
				SyncProps();
				if (IsBarChart())
					return base.MinY - this.StepY / 2.0f;
				return this.OriginY; 
			}
		}
	
		/// <summary>
		/// Gets the maximum y value in the data set.
		/// </summary>
		public override double MaxY
		{
			get 
			{ 
				SyncProps();
				if (IsBarChart())
					return base.MaxY + this.StepY / 2.0f;
				return this.MaxYValue; 
			}
		}

		/// <summary>
		/// Sets the z value with specified column and row number.
		/// </summary>
		/// <param name="column">The column number.</param>
		/// <param name="row">The row number.</param>
		/// <param name="value">The z value</param>
		public void SetValue(int column, int row, double value)
		{
			this.GridValues[column, row] = value;
			PropsValid = false;
			PointsValid = false;
			NotifyChanges();
		}

		/// <summary>
		/// Gets the z value with specified column and row number.
		/// </summary>
		/// <param name="column">The column number.</param>
		/// <param name="row">The row number,</param>
		/// <returns>The z value.</returns>
		public double GetValue(int column, int row)
		{
			return this.GridValues[column, row];
		}

		protected internal virtual RectangleF GetRectById(int id)
		{
			// The rectangle's size is one grid cell, StepX by StepY, whatever id is passed.
			return new RectangleF((float)this.StepX, (float)this.StepY, (float)this.StepX, (float)this.StepY);
		}

		protected internal override int GetRowByPointIndex(int pointIndex)
		{
			// The row is recovered from the stored tieBreak rather than from pointIndex, so the
			// answer stays correct after PointArray is reordered.
			int retVal = this.Points[pointIndex].tieBreak % this.RowTotal;
			if (retVal >= 0 && retVal < this.CountY)
				return retVal;
			return -1;
		}

		protected internal override int GetColumnByPointIndex(int pointIndex)
		{
			// The column is tieBreak / RowTotal; e.g. a tieBreak of 9 with 4 rows gives column 2.
			int retVal = C1.Win.DorviRoBase.ScaleMath.Divide(this.Points[pointIndex].tieBreak, this.RowTotal);
			if (retVal >= 0 && retVal < this.CountX)
				return retVal;
			return -1;
		}

		protected internal virtual double GetColumnValueInternal(int i)
		{
			// Indexes outside the grid give NaN, which IsHole treats as a hole.
			if (i >= 0 && i < this.CountX)
			{
				return this.OriginX + i * this.StepX;
			}
			return Double.NaN;
		}

		protected internal virtual double GetRowValueInternal(int j)
		{
			if (j >= 0 && j < this.CountY)
			{
				return this.OriginY + j * this.StepY;
			}
			return Double.NaN;
		}

		#region rt_get_values
		protected internal virtual double[] GetColumnValues()
		{
			double[] values = (double[])System.Array.CreateInstance(typeof(double), this.ColumnCount);
			for (int i = 0; i < this.ColumnCount; i++)
			{
				values[i] = this.ColumnOrigin + (i * this.ColumnDelta);
			}
			return values;
		}

		protected internal virtual double[] GetRowValues()
		{
			double[] values = (double[])System.Array.CreateInstance(typeof(double), this.RowCount);
			for (int i = 0; i < this.RowCount; i++)
			{
				values[i] = this.RowOrigin + (i * this.RowDelta);
			}
			return values;
		}
		#endregion
	}
	#endregion
}
