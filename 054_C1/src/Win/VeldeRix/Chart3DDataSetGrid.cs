/*
 * Stores surface data as a rectangular grid of Z values indexed [column, row], with X and Y
 * derived from an origin plus a fixed spacing per column and per row. Constructors and setters
 * load gridValues from flat, rectangular or jagged input, filling missing cells with Hole, and
 * then clear pointsCurrent and propsValid. SyncPoints lazily rebuilds the inherited points array
 * in column-major order, where a point's index is its column times the row count plus its row.
 * SyncProps then recomputes the Z range and the X and Y maxima. Most setters end with
 * NotifyChanges, which runs SyncProps and passes the change to the parent chart.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class Chart3DDataSetGrid : Chart3DDataSet 
	{
		/// <summary>
		/// gridColumns and gridRows mirror the two dimensions of gridValues: the first dimension is
		/// columns and the second is rows.
		/// </summary>
		internal int gridRows;
		internal int gridColumns;

		internal double[,] gridValues;
		internal double rowSpacing = 1;
		internal double columnSpacing = 1;

		/// <summary>
		/// False until SyncPoints has copied the current grid into points; edits to values, spacing
		/// or origin clear it.
		/// </summary>
		internal bool pointsCurrent;

		internal Chart3DDataSetGrid() : base(DataLayoutEnum.GridData)
		{
		}

		/// <summary>
		/// The row origin and row delta come before the column ones here. z is read row by row with
		/// the column varying fastest, so it needs at least rowCount times colCount items; with 2
		/// columns, {a, b, c, d} gives [0,0]=a, [1,0]=b, [0,1]=c, [1,1]=d.
		/// </summary>
		internal Chart3DDataSetGrid(
			double rowOrigin, double colOrigin,
			double rowDelta, double colDelta,
			int rowCount, int colCount,
			double[] z) : base(DataLayoutEnum.GridData)
		{
			minXValue = colOrigin;
			minYValue = rowOrigin;
			this.columnSpacing = colDelta;
			this.rowSpacing = rowDelta;
			this.gridColumns = colCount;
			this.gridRows = rowCount;
			this.gridValues = new double[gridColumns, gridRows];
			propsValid = false;
			pointsCurrent = false;

			int index = 0;
			for (int j = 0; j < RowCount; ++j)
			{
				for (int i = 0; i < ColumnCount; ++i)
				{
					this.gridValues[i, j] = z[index];
					++index;
				}
			}
		}

		/// <summary>
		/// Sets the origins, spacings and dimensions and allocates a zeroed grid that the caller
		/// then fills.
		/// </summary>
		private void Init(
			double colOrigin, double rowOrigin,
			double colDelta, double rowDelta,
			int colCount, int rowCount)
		{
			minXValue = colOrigin;
			minYValue = rowOrigin;
			this.columnSpacing = colDelta;
			this.rowSpacing = rowDelta;
			this.gridColumns = colCount;
			this.gridRows = rowCount;
			this.gridValues = new double[gridColumns, gridRows];
			propsValid = false;
			pointsCurrent = false;
		}

		
		/// <summary>
		/// z is read as z[column, row], so its first length becomes the column count.
		/// </summary>
		public Chart3DDataSetGrid(float colOrigin, float rowOrigin, float colDelta, float rowDelta, float[,] z) :
			base(DataLayoutEnum.GridData)
		{
			Init(
				(double)colOrigin, (double)rowOrigin,
				(double)colDelta, (double)rowDelta,
				z.GetLength(0), z.GetLength(1));
            for (int j = 0; j < RowCount; ++j)
			{
				for (int i = 0; i < ColumnCount; ++i)
				{
					this.gridValues[i, j] = z[i, j];
				}
			}
		}

		public Chart3DDataSetGrid(double colOrigin, double rowOrigin, double colDelta, double rowDelta, double [,] z) :
			base(DataLayoutEnum.GridData)
		{
			Init(
				colOrigin, rowOrigin,
				colDelta, rowDelta,
				z.GetLength(0), z.GetLength(1));
            for (int j = 0; j < RowCount; ++j)
			{
				for (int i = 0; i < ColumnCount; ++i)
				{
					this.gridValues[i, j] = z[i, j];
				}
			}
		}


		/// <summary>
		/// Accepts jagged or rectangular int, float or double arrays; other input, or a jagged
		/// array the converter rejects, leaves the grid fields at their defaults.
		/// </summary>
		public Chart3DDataSetGrid(double colOrigin, double rowOrigin, double colDelta, double rowDelta, object z) :
			base(DataLayoutEnum.GridData)
		{
			int i, j;
			
			System.Array a = z as System.Array;
			if (a != null)
			{
				if (a.Rank == 1)
				{
					double[][] zz = ToJaggedArray(z, true);
					if (zz != null)
					{
						// For jagged input the outer length becomes the column count and the
						// longest inner array sets the row count, so each inner array is one
						// column.
						int jmax = zz.Length;
						int imax = 0;
						for (j = 0; j < jmax; ++j)
						{
							if (imax < zz[j].Length)
								imax = zz[j].Length;
						}

						Init(
							colOrigin, rowOrigin,
							colDelta, rowDelta,
							jmax, imax);

						
						for (j = 0; j < ColumnCount; ++j)
						{
							imax = zz[j].Length;
							for (i = 0; i < RowCount; ++i)
							{
								// Cells past the end of a short inner array, and hole values, are
								// stored as Hole; for example {{1, 2}, {3}} gives 2 rows with
								// [1,1] set to Hole.
								if ((i < imax)&&(!IsHole(zz[j][i])))
								{
									this.gridValues[j, i] = zz[j][i];
								}
								else
								{
									this.gridValues[j, i] = Hole;
								}
							}
						}
						return;
					}
				}
				else if (a.Rank == 2)
				{
					// Rank-2 input is converted, with float holes normalized, and copied with its
					// first dimension as columns.
					double[,] zz = ToRectangularArray(z, true);

					Init(
						colOrigin, rowOrigin,
						colDelta, rowDelta,
						zz.GetLength(0), zz.GetLength(1));

					for (j = 0; j < RowCount; ++j)
					{
						for (i = 0; i < ColumnCount; ++i)
						{
							this.gridValues[i, j] = zz[i, j];
						}
					}
				}
			}
		}
		[LocalizedDescription("Number of data rows.")]
		[System.Xml.Serialization.XmlAttribute(), RefreshProperties(RefreshProperties.Repaint)]
		public int RowCount
		{
			get
			{
				return CountY;
			}
			set
			{
				CountY = value;
			}
		}
		[LocalizedDescription("Number of data columns.")]
		[System.Xml.Serialization.XmlAttribute(), RefreshProperties(RefreshProperties.Repaint)]
		public int ColumnCount
		{
			get
			{
				return CountX;
			}
			set
			{
				CountX = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of columns.
		/// </summary>
		protected internal virtual int CountX
		{
			get
			{
				return gridColumns;
			}
			set
			{
				// Zero, negative or unchanged counts are ignored; otherwise the local GetPoint
				// resizes the grid and keeps existing cells.
				if ((value == gridColumns) || (value < 1))
					return;
				
				GetPoint(value, gridRows);
				
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the number of rows.
		/// </summary>
		protected internal virtual int CountY
		{
			get
			{
				return gridRows;
			}
			set
			{
				// Same rule as CountX: the grid is resized to the new row count, and existing
				// cells are kept.
				if ((value == gridRows) || (value < 1))
					return;

				GetPoint(gridColumns, value);

				NotifyChanges();
			}
		}

		/// <summary>
		/// Resizes the grid to newX columns and newY rows. Because it hides the inherited GetPoint,
		/// calls inside this class resize the grid rather than look up a point.
		/// </summary>
		internal new void GetPoint(int newX, int newY)
		{
			if ((newX > 0) && (newY > 0))
			{
				double[,] newz;
				// The array is reused only when its size already matches, and then the copy loop
				// rewrites each cell with itself.
				if (gridValues == null || (newX != this.gridValues.GetLength(0)) || (newY != this.gridValues.GetLength(1)))
				{
					newz = new double[newX, newY];
				}
				else
					newz = gridValues;
				// copy old ones
				for (int i = 0; i < newX; ++i)
				{
					for (int j = 0; j < newY; ++j)
					{
						// Cells inside the old size keep their values and new cells become Hole;
						// growing a 2x2 grid to 3x2 adds a column 2 filled with Hole.
						if ((i < gridColumns) && (j < gridRows) && (gridValues != null))
							newz[i, j] = gridValues[i, j];
						else
							newz[i, j] = Hole;
					}
				}
				gridValues = newz;
				propsValid = false;
				this.pointsCurrent = false;
			}
			// Save new DIMs
			gridColumns = newX;
			gridRows = newY;
		}

		// Spacing between rows
		[LocalizedDescription("Indicates space between neighbor rows"), RefreshProperties(RefreshProperties.Repaint), System.Xml.Serialization.XmlAttribute()]
		public virtual double RowDelta
		{
			get
			{
				return rowSpacing;
			}
			set
			{
				// Only a changed value above float.Epsilon is accepted; zero, negative or equal
				// values are ignored without notice.
				if ((rowSpacing!=value)&&(value>float.Epsilon))
				{
					rowSpacing = value;
					this.propsValid = false;
					this.pointsCurrent = false;
					NotifyChanges();
				}
			}
		}
		
		// Spacing between columns
		[LocalizedDescription("Indicates space between neighbor columns."), RefreshProperties(RefreshProperties.Repaint), System.Xml.Serialization.XmlAttribute()]
		public virtual double ColumnDelta
		{
			get
			{
				return columnSpacing;
			}
			set
			{
				if ((columnSpacing!=value)&&(value>float.Epsilon))
				{
					columnSpacing = value;
					this.propsValid = false;
					this.pointsCurrent = false;
					NotifyChanges();
				}
			}
		}

		[LocalizedDescription("The origin of grid data."), RefreshProperties(RefreshProperties.Repaint), System.Xml.Serialization.XmlAttribute()]
		public double RowOrigin
		{
			get
			{
				return minYValue;
			}
			set
			{
				// RowOrigin is stored as minYValue, so it is also the lowest Y before bar padding.
				minYValue = value;
				this.propsValid = false;
				this.pointsCurrent = false;
				NotifyChanges();
			}
		}

		[LocalizedDescription("The origin of grid data."), RefreshProperties(RefreshProperties.Repaint), System.Xml.Serialization.XmlAttribute()]
		public double ColumnOrigin
		{
			get
			{
				return minXValue;
			}
			set
			{
				minXValue = value;
				this.propsValid = false;
				this.pointsCurrent = false;
				NotifyChanges();
			}
		}
		
		[LocalizedDescription("Array of z-value data."),
		Editor(typeof(Single2DArrayTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(System.ComponentModel.TypeConverter))]
		public virtual double[,] GridData
		{
			get
			{
				return gridValues;
			}
			set
			{
				// The values are copied through SetGridValues, and the parent is then notified.
				if (value.Rank == 2)
				{
					this.SetGridValues(value);
				}
				else if (value.Rank == 1)
				{
					this.SetJaggedGridData(value);
				}
				NotifyChanges();
			}
		}

		internal void SetGridValues(double[,] value)
		{
			int i, j;
			int imax, jmax;
			imax = value.GetLength(0);
			jmax = value.GetLength(1);

			double[,] newz;
			// A new array is allocated only when the size changes; otherwise values are
			// overwritten in place, so the caller's array is never kept by reference.
			if (gridValues == null || (imax != this.gridValues.GetLength(0)) || (jmax != this.gridValues.GetLength(1)))
			{
				newz = new double[imax, jmax];
			}
			else
				newz = gridValues;
			// copy new ones
			for (i = 0; i < imax; ++i)
			{
				for (j = 0; j < jmax; ++j)
				{
					newz[i, j] = value[i, j];
				}
			}
			gridValues = newz;
			// The first dimension of value sets the column count and the second sets the row
			// count.
			gridColumns = imax;
			gridRows = jmax;
			propsValid = false;
			pointsCurrent = false;
		}

		public object GetJaggedGridData()
		{
			if (gridValues == null)
				return null;
			int imax, jmax, i, j;
			imax = gridValues.GetLength(0);
			jmax = gridValues.GetLength(1);
			// Returns a copy with one inner array per column, each holding that column's rows.
			double[][] ret = new double[gridValues.GetLength(0)][];
			for (i = 0; i < imax; ++i)
			{
				ret[i] = new double[jmax];
				for (j = 0; j < jmax; ++j)
				{
					ret[i][j] = gridValues[i, j];
				}
			}
			return ret;
		}

		public void SetJaggedGridData(object z)
		{
			// Null, non-array, empty or unconvertible input is ignored, and the grid is left
			// unchanged.
			if (z != null && z is System.Array)
			{
				System.Array a = (System.Array)z;
				if (a.Rank == 1)
				{
					double[][] nvalue = ToJaggedArray(z, true);
					int rows;
					int cols;
					int i, j;
					if (nvalue != null && nvalue.Length > 0)
					{
						// The outer length becomes the first grid dimension, which SetGridValues
						// stores as the column count; the longest inner array sets the second
						// dimension.
						rows = nvalue.Length;
						cols = 0;
						for (i = 0; i < rows; ++i)
						{
							if (cols < nvalue[i].Length)
							{
								cols = nvalue[i].Length;
							}
						}
						if (rows > 0 && cols > 0)
						{
							double[,] grid = new double[rows, cols];
							// normalize
							for (i = 0; i < rows; ++i)
							{
								int actual_cols = nvalue[i].Length;
								for (j = 0; j < cols; ++j)
								{
									// Short inner arrays are padded with Hole, and hole values are
									// normalized to Hole.
									if ((j < actual_cols)&&(!IsHole(nvalue[i][j])))
									{
										grid[i, j] = nvalue[i][j];
									}
									else
									{
										grid[i, j] = Hole;
									}
								}
							}
							this.SetGridValues(grid);
							NotifyChanges();
							return;
						}
					}
				}
				else if (a.Rank == 2)
				{
					double[,] nvalue = ToRectangularArray(z, true);

					if (nvalue != null)
					{
						this.SetGridValues(nvalue);
						NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Has the same effect as Init but can be called from elsewhere in the assembly; it
		/// discards all existing values.
		/// </summary>
		internal void Configure(double colOrigin, double rowOrigin,
			double colDelta, double rowDelta,
			int colCount, int rowCount)
		{
			minXValue = colOrigin;
			minYValue = rowOrigin;
			this.columnSpacing = colDelta;
			this.rowSpacing = rowDelta;
			this.gridColumns = colCount;
			this.gridRows = rowCount;
			this.gridValues = new double[colCount, rowCount];
			propsValid = false;
			this.pointsCurrent = false;
		}

		
		protected internal override void SyncProps()
		{
			if (!propsValid)
			{
				// Forces a rebuild so that the Z range reflects the current grid values.
				pointsCurrent = false;
				SyncPoints();

				// Starting at NaN lets ExpandRange take the first non-hole Z; if every cell is a
				// hole, the range stays NaN.
				minZValue = double.NaN;
				maxZValue = double.NaN;

				foreach (PointData p in this.points)
				{
					this.ExpandRange(p.GetZ(), ref minZValue, ref maxZValue);
				}

				// This is set after SyncPoints, because SyncPoints clears propsValid itself; in
				// the other order the flag would end up false.
				propsValid = true;
				// Example: ColumnOrigin 0, ColumnDelta 2 and 5 columns give a MaxX of 8.
				maxXValue = minXValue + columnSpacing * (gridColumns - 1);
				maxYValue = minYValue + rowSpacing * (gridRows - 1);
			}
		}

		protected internal override void SyncPoints()
		{
			if (!pointsCurrent)
			{
				// Existing PointData objects are reused; a new array is made only when the cell
				// count changes.
				if (this.points == null || this.points.Length != gridValues.Length)
						this.points = (PointData[])Array.CreateInstance(typeof(PointData), gridValues.Length);
				int index = 0;
				for (int i = 0; i < gridColumns; ++i)
				{
					for (int j = 0; j < gridRows; ++j)
					{
						if (this.points[index] == null)
						{
							this.points[index] = new PointData();
						}
						this.points[index].SetX(minXValue + i * columnSpacing);
						this.points[index].SetY(minYValue + j * rowSpacing);
						this.points[index].SetZ(gridValues[i,j]);
						// Index equals the point's position in points: with 3 rows, column 2 row 1
						// is index 7.
						this.points[index].Index = i*gridRows+j;
						++index;
					}
				}
				pointsCurrent = true;
				this.propsValid = false;
			}
		}

		protected internal override void Refresh()
		{
			base.Refresh();
			pointsCurrent = false;
		}

		// Get/Set the array of Z values
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double this[int i, int j]
		{
			get
			{
				return this.gridValues[i, j];
			}
			set
			{
				this.gridValues[i, j] = value;
				this.propsValid = false;
				this.pointsCurrent = false;
				NotifyChanges();
			}
		}

		protected internal override object GetPointInternal(int i, int j)
		{
			// Out-of-range indices return null rather than throwing.
			if ((i < 0) || (i >= gridColumns) || (j < 0) || (j >= gridRows))
				return null;

			this.SyncPoints();
			int pointIndex = i * gridRows + j;
			// The fast path relies on SyncPoints placing each point at its own Index. The scan
			// covers arrays in a different order, and an index that is not found throws.
			if (this.points[pointIndex].Index == pointIndex)
				return this.points[pointIndex];
			foreach (PointData p in this.points)
			{
				if (p.Index == pointIndex)
					return p;
			}
			throw new IndexOutOfRangeException();
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public virtual string Data
		{
			get
			{
				// A detached set serializes as an empty string.
				if (Parent == null)
					return string.Empty;
				return Chart3DData.ArrayToString(ToLinearArray());
			}
			set
			{
				SetLinearValues(Chart3DData.StringToArray(value));
			}
		}

		internal double[] ToLinearArray()
		{
			// Flattens row by row with the column varying fastest, the same order the flat-array
			// constructor and SetLinearValues use: 2 columns and 2 rows give z[0,0], z[1,0],
			// z[0,1], z[1,1].
			double[] arrayData = (double[])Array.CreateInstance(typeof(double), gridValues.Length);
			int index = 0;
			for (int j = 0; j < CountY; ++j)
			{
				for (int i = 0; i < CountX; ++i)
				{
					arrayData[index] = gridValues[i, j];
					++index;
				}
			}
			return arrayData;
		}

		internal void SetLinearValues(double[] inputData)
		{
			// Fills cells in ToLinearArray order within the current dimensions; extra input is
			// dropped, and a short input leaves the remaining cells unchanged.
			if (gridValues == null)
				gridValues = (double[,])Array.CreateInstance(typeof(double), gridColumns, gridRows);

			int index = 0;
			for (int j = 0; j < CountY; ++j)
			{
				for (int i = 0; i < CountX; ++i)
				{
					if (index < inputData.Length)
					{
						gridValues[i, j] = inputData[index];
						++index;
					}
				}
			}
		}

		public override double MinZ
		{
			get
			{
				// The ranges are recomputed on demand whenever propsValid is false.
				SyncProps();
				return minZValue;
			}
		}
		
		public override double MaxZ
		{
			get
			{
				SyncProps();
				return maxZValue;
			}
		}

		internal bool IsBarChart()
		{
			// Only the first chart group's type is checked; a detached set counts as not a bar
			// chart.
			return (Parent != null) && (Parent.mCtrl != null) &&
				(Parent.mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar);
		}

		// min and max values
		public override double MinX
		{
			get
			{
				SyncProps();
				// For bar charts the X range is widened by half a column spacing on each side: an
				// origin of 0 and a spacing of 2 give a MinX of -1.
				return (IsBarChart() ? base.MinX - columnSpacing / 2 : minXValue);
			}
		}

		public override double MaxX
		{
			get
			{
				SyncProps();
				return (IsBarChart() ? base.MaxX + columnSpacing / 2 : maxXValue);
			}
		}

		public override double MinY
		{
			get
			{
				SyncProps();
				// The same half-spacing widening applies to Y, using the row spacing.
				return (IsBarChart() ? base.MinY - rowSpacing / 2 : minYValue);
			}
		}

		public override double MaxY
		{
			get
			{
				SyncProps();
				return (IsBarChart() ? base.MaxY + rowSpacing / 2 : maxYValue);
			}
		}

		// set and get z values
		public void SetValue(int column, int row, double value)
		{
			gridValues[column, row] = value;
			propsValid = false;
			this.pointsCurrent = false;
			this.NotifyChanges();
		}

		public double GetValue(int column, int row)
		{
			return gridValues[column, row];
		}

		// get data region by ID
		protected internal virtual RectangleF GetRectById(int id)
		{
			// Ignores id; the spacings serve as both the location and the size of the rectangle.
			return new RectangleF((float)columnSpacing, (float)rowSpacing, (float)columnSpacing, (float)rowSpacing);
		}

		//get row by pointindex
		protected internal override int GetRowByPointIndex(int pointIndex)
		{
			// Reads through PointData, which syncs the points first; with 3 rows, Index 7 gives
			// row 1.
			int row = PointData[pointIndex].Index % this.gridRows;
			if (row >= 0 && row < this.CountY)
				return row;
			return -1;
		}
		//get column by pointIndex
		protected internal override int GetColumnByPointIndex(int pointIndex)
		{
			// The column comes from Index and gridRows through MathUtil.quotient; a result outside
			// 0..CountX-1 gives -1.
			int col = C1.Win.DorviRoBase.MathUtil.quotient(PointData[pointIndex].Index, this.gridRows);
			if (col >= 0 && col < this.CountX)
				return col;
			return -1;
		}

		// get values of columns
		protected internal virtual double GetColumnValueInternal(int i)
		{
			if (i >= 0 && i < this.CountX)
				return minXValue + i * columnSpacing;
			// NaN marks an index outside the grid.
			return double.NaN;
		}

		// get values of rows
		protected internal virtual double GetRowValueInternal(int j)
		{
			if (j >= 0 && j < this.CountY)
				return minYValue + j * rowSpacing;
			return double.NaN;
		}


		// get values of columns
		protected internal virtual double[] GetColumnValues()
		{
			// Built from the public properties, so each value matches GetColumnValueInternal for
			// the same valid index.
			double[] columnValues = (double[])System.Array.CreateInstance(typeof (double), ColumnCount);
			for (int i = 0; i < ColumnCount; i++)
				columnValues[i] = ColumnOrigin + i * ColumnDelta;
			return columnValues;
		}

		// get values of rows
		protected internal virtual double[] GetRowValues()
		{
			double[] rowValues = (double[])System.Array.CreateInstance(typeof (double), RowCount);
			for (int i = 0; i < RowCount; i++)
				rowValues[i] = RowOrigin + i * RowDelta;
			return rowValues;
		}
	}
}
