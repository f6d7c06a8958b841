/*
 * Stores a height for every node of a regular x-y grid: column i sits at MinXValue + i *
 * columnSpacing, row j at MinYValue + j * rowSpacing, and gridValues[i, j] holds its z value.
 * Constructors and the GridData, SetJaggedGridData and Data setters fill gridValues from
 * rectangular, jagged or flat input. Most mutators mark cached state stale through pointsSynced
 * and NeedsRefresh and then call NotifyChanges. SyncPoints lazily rebuilds the Points array from
 * the grid, and SyncProps, run by the range getters, rebuilds the points and recomputes the x, y
 * and z extents. Virtual counts, coordinate helpers and cell rectangles let a subclass replace the
 * uniform spacing.
 */
namespace C1.Win.VeldeRix
{
    using System;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Windows.Forms.Design;
    using System.Drawing;

    /// <summary>
    /// Represents a range of grid values associated with a rectangular grid in the x,y plane. The points of the data set have co-ordinates equal to those of the grid and a value (z co-ordinate) that corresponds to the z-value of the grid.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Chart3DDataSetGrid : Chart3DDataSet
    {
        /// <summary>
        /// True while Points reflects the current grid values, origin and spacing; mutators clear
        /// it and SyncPoints sets it after rebuilding.
        /// </summary>
        internal bool pointsSynced;
        /// <summary>
        /// Column count, the first dimension of gridValues; Reset, ResizeGrid and AssignGridData
        /// keep it in step with the array.
        /// </summary>
        internal int xCount;
        internal int yCount;
        /// <summary>
        /// Heights indexed [column, row], so gridValues[i, j] is the node at x = MinXValue + i *
        /// columnSpacing, y = MinYValue + j * rowSpacing.
        /// </summary>
        internal double[,] gridValues;
        /// <summary>
        /// Uniform x gap between neighbouring columns; setters only accept values above
        /// float.Epsilon, and SyncProps uses it to derive MaxXValue.
        /// </summary>
        internal double columnSpacing = 1;
        internal double rowSpacing = 1;

        /// <summary>
        /// Leaves gridValues null and both counts zero; the grid has to be sized later, for example
        /// through SetGridParameters or the GridData setter.
        /// </summary>
        internal Chart3DDataSetGrid() : base(DataLayoutEnum.GridData) { }

        /// <summary>
        /// Reads gridData as a flat list with x varying fastest: element n lands in column n %
        /// countX, row n / countX, so with countX = 3 element 4 fills [1, 1]. Row origin and
        /// spacing come before the column ones here, unlike in the public constructors.
        /// </summary>
        internal Chart3DDataSetGrid(double rowOrigin, double columnOrigin,
            double rowDelta, double columnDelta,
            int countY, int countX,
            double[] gridData)
            : base(DataLayoutEnum.GridData)
        {
            MinXValue = columnOrigin;
            MinYValue = rowOrigin;
            columnSpacing = columnDelta;
            rowSpacing = rowDelta;
            xCount = countX;
            yCount = countY;
            // Sizing x by y matches the [column, row] indexing used everywhere else; gridData must
            // hold at least countX * countY values.
            gridValues = (double[,])Array.CreateInstance(typeof(double), xCount, yCount);
            // NeedsRefresh false marks the derived ranges as stale so the next SyncProps
            // recomputes them.
            NeedsRefresh = false;
            pointsSynced = false;
            int n = 0;
            for (int j = 0; j < this.CountY; j++)
            {
                for (int i = 0; i < this.CountX; i++)
                {
                    gridValues[i, j] = gridData[n];
                    n++;
                }
            }
        }

        /// <summary>
        /// Shared setup for the public constructors: stores origin, spacing and counts, then
        /// allocates a fresh grid of zeros and marks points and ranges stale. Callers fill the
        /// cells afterwards.
        /// </summary>
        private void Reset(double columnOrigin, double rowOrigin,
            double columnDelta, double rowDelta,
            int countX, int countY)
		{
			MinXValue = columnOrigin;
			MinYValue = rowOrigin;
			columnSpacing = columnDelta;
			rowSpacing = rowDelta;
			xCount = countX;
			yCount = countY;
			gridValues = (double[,])Array.CreateInstance(typeof(double), xCount, yCount);
			NeedsRefresh = false;
			pointsSynced = false;
		}

        /// <summary>
        ///  Constructs a grid dataset object with specified parameters.
        /// </summary>
        /// <param name="colOrigin"> Origin of grid data along the x-axis.</param>
        public Chart3DDataSetGrid(float colOrigin, float rowOrigin, float colDelta, float rowDelta, float[,] z)
            : base(DataLayoutEnum.GridData)
        {
            // The first dimension of z gives the column count and the second the row count, so z
            // is copied as [column, row] with no transposition.
            Reset(colOrigin, rowOrigin, colDelta, rowDelta, z.GetLength(0), z.GetLength(1));
            for (int r = 0; r < CountY; r++)
            {
                for (int c = 0; c < CountX; c++)
                {
                    gridValues[c, r] = z[c, r];
                }
            }

        }

        public Chart3DDataSetGrid(double colOrigin, double rowOrigin, double colDelta, double rowDelta, double[,] z)
            : base(DataLayoutEnum.GridData)
        {
            Reset(colOrigin, rowOrigin, colDelta, rowDelta, z.GetLength(0), z.GetLength(1));
            for (int r = 0; r < CountY; r++)
            {
                for (int c = 0; c < CountX; c++)
                {
                    gridValues[c, r] = z[c, r];
                }
            }

        }

        public Chart3DDataSetGrid(double colOrigin, double rowOrigin, double colDelta, double rowDelta, object z)
            : base(DataLayoutEnum.GridData)
        {
            // Rank 1 input is treated as an array of columns (jagged), rank 2 as [column, row];
            // any other input, including null, leaves gridValues null.
            Array arr = z as Array;

            if (arr != null && arr.Rank == 1)
            {
                // A null result from ToJaggedArray leaves the grid unallocated.
                double[][] jaggedArr = ToJaggedArray(z, true);
                if (jaggedArr != null)
                {
                    int countX = jaggedArr.Length;
                    // The row count is the longest inner array, so ragged columns are padded;
                    // columns {1, 2} and {3} give a 2 by 2 grid.
                    int countY = 0;
                    for (int i = 0; i < countX; i++)
                    {
                        if (countY < jaggedArr[i].Length)
                        {
                            countY = jaggedArr[i].Length;
                        }
                    }
                    Reset(colOrigin, rowOrigin, colDelta, rowDelta, countX, countY);

                    // The outer index walks columns (first dimension) and the inner index rows,
                    // matching the jagged layout.
                    for (int r = 0; r < CountX; r++)
                    {
                        int rowSubArraySize = jaggedArr[r].Length;
                        for (int c = 0; c < CountY; c++)
                        {
                            // Cells past the end of a short column, and entries IsHole reports as
                            // holes, are stored as Chart3DDataSet.Hole, so missing data is marked
                            // rather than left at zero.
                            if ((c < rowSubArraySize) && !IsHole(jaggedArr[r][c]))
                            {
                                gridValues[r, c] = jaggedArr[r][c];
                            }
                            else
                            {
                                gridValues[r, c] = Chart3DDataSet.Hole;
                            }
                        }
                    }
                }
            }
            else if (arr != null && arr.Rank == 2)
            {
                double[,] rectArr = ToRectangularArray(z, true);
                Reset(colOrigin, rowOrigin, colDelta, rowDelta, rectArr.GetLength(0), rectArr.GetLength(1));
                for (int r = 0; r < CountY; r++)
                {
                    for (int c = 0; c < CountX; c++)
                    {
                        gridValues[c, r] = rectArr[c, r];
                    }
                }
            }
        }

        /// <summary>
        /// RowCount and ColumnCount forward to the virtual CountY and CountX, so a subclass that
        /// overrides the counts is also resized through these public properties.
        /// </summary>
        [XmlAttribute()]
        [DescriptionText("Number of data rows.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int RowCount
        {
            get { return CountY; }
            set { CountY = value; }

        }
        [DescriptionText("Number of data columns.")]
        [XmlAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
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

        internal protected virtual int CountX
        {
            get
            {
                return xCount;
            }
            set
            {
                // Zero, negative and unchanged counts are ignored silently; otherwise ResizeGrid
                // keeps existing cells and fills new ones with holes before listeners are
                // notified.
                if (value != xCount && value > 0)
                {
                    ResizeGrid(value, yCount);
                    NotifyChanges();
                }
            }
        }

        internal protected virtual int CountY
        {
            get
            {
                return yCount;
            }
            set
            {
                if (value != yCount && value > 0)
                {
                    ResizeGrid(xCount, value);
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Resizes gridValues to newCountX by newCountY while keeping the overlapping block; a 3 by
        /// 2 grid grown to 4 by 2 gets Hole in column 3 and keeps columns 0 to 2. When the size is
        /// unchanged, the same array is rewritten in place.
        /// </summary>
        internal void ResizeGrid(int newCountX, int newCountY)
        {
            if (newCountX > 0 && newCountY > 0)
            {
                double[,] z;
                if ((gridValues == null) || (newCountX != gridValues.GetLength(0)) || (newCountY != gridValues.GetLength(1)))
                {
                    z = (double[,])Array.CreateInstance(typeof(double), newCountX, newCountY);
                }
                else
                {
                    z = gridValues;
                }
                for (int c = 0; c < newCountX; ++c)
                {
                    for (int r = 0; r < newCountY; ++r)
                    {
                        // xCount and yCount still hold the old sizes here because they are only
                        // updated after the copy, which is what limits copying to the old bounds.
                        if (c < this.xCount && r < this.yCount && gridValues != null)
                        {
                            z[c, r] = gridValues[c, r];
                        }
                        else
                        {
                            z[c, r] = Chart3DDataSet.Hole;
                        }
                    }
                }
                gridValues = z;
                this.NeedsRefresh = false;
                this.pointsSynced = false;
            }

            this.xCount = newCountX;
            this.yCount = newCountY;
        }

        /// <summary>
        /// Gets or sets the delta between ordinats of neighbor points in the same column.
        /// </summary>
        [DescriptionText("Indicates space between neighbor rows")]
        [XmlAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
        public virtual double RowDelta
        {
            get
            {
                return rowSpacing;
            }
            set
            {
                // Values at or below float.Epsilon, including zero and negatives, are ignored
                // without error, as is setting the same value.
                if ((rowSpacing != value) && (value > float.Epsilon))
                {
                    rowSpacing = value;
                    // A spacing change moves every node, so both the point cache and the derived
                    // ranges are invalidated.
                    NeedsRefresh = false;
                    pointsSynced = false;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the delta between abscissas of neighbor points in the same row.
        /// </summary>
        [DescriptionText("Indicates space between neighbor columns.")]
        [XmlAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
        public virtual double ColumnDelta
        {
            get
            {
                return columnSpacing;
            }
            set
            {
                if ((columnSpacing != value) && (value > float.Epsilon))
                {
                    columnSpacing = value;
                    NeedsRefresh = false;
                    pointsSynced = false;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the y-origin of the grid dataset object - the y-coordinate of the arithmetic grid data origin.
        /// </summary>
        [XmlAttribute()]
        [DescriptionText("The origin of grid data.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double RowOrigin
        {
            get
            {
                return MinYValue;
            }
            set
            {
                // The origin lives in MinYValue, which doubles as the data set's minimum; this
                // setter notifies even when the value is unchanged.
                MinYValue = value;
                NeedsRefresh = false;
                pointsSynced = false;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the x-origin of the grid dataset object - the x-coordinate of the arithmetic grid data origin.
        /// </summary>
        [XmlAttribute()]
        [DescriptionText("The origin of grid data.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double ColumnOrigin
        {
            get
            {
                return MinXValue;
            }
            set
            {
                // The origin lives in MinXValue, which doubles as the data set's minimum; this
                // setter notifies even when the value is unchanged.
                MinXValue = value;
                NeedsRefresh = false;
                pointsSynced = false;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the z values for the grid data being represented by the dataset.
        /// </summary>
        /// <remarks><para>You can set the particular z value either by directly assigning the two dimension array containing all the z
        /// values to the <b>GridData</b> properties or by using the indexer with two parameters.</para></remarks>
        [DescriptionText("Array of z-value data.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(Single2DArrayTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), TypeConverter(typeof(System.ComponentModel.TypeConverter))]
        public virtual double[,] GridData
        {
            get
            {
                return gridValues;
            }
            set
            {
                // Rank 2 input is copied cell by cell through AssignGridData, so later edits to
                // the caller's array do not reach the grid.
                if (value.Rank == 2)
                {
                    AssignGridData(value);
                }
                else if (value.Rank == 1)
                {
                    SetJaggedGridData(value);
                }
                NotifyChanges();

            }
        }

        /// <summary>
        /// Copies z into gridValues, reusing the existing array when the shape matches, and takes
        /// the counts from z's dimensions. It does not notify; the GridData and SetJaggedGridData
        /// setters call NotifyChanges afterwards.
        /// </summary>
        internal void AssignGridData(double[,] z)
        {
            int newCountX = z.GetLength(0);
            int newCountY = z.GetLength(1);
            double[,] newData;
            if ((gridValues == null) || (newCountX != gridValues.GetLength(0)) || (newCountY != gridValues.GetLength(1)))
            {
                newData = (double[,])Array.CreateInstance(typeof(double), newCountX, newCountY);
            }
            else
            {
                newData = gridValues;
            }
            for (int c = 0; c < newCountX; ++c)
            {
                for (int r = 0; r < newCountY; ++r)
                {
                    newData[c, r] = z[c, r];
                }
            }
            gridValues = newData;
            this.xCount = newCountX;
            this.yCount = newCountY;
            this.NeedsRefresh = false;
            this.pointsSynced = false;
        }

        /// <summary>
        /// Converts the grid data to a jagged array.
        /// </summary>
        public object GetJaggedGridData()
        {
            if (gridValues != null)
            {
                // The outer array follows the first dimension (columns), so result[c][r] equals
                // gridValues[c, r] and the output can be fed back to SetJaggedGridData.
                int rowCount = gridValues.GetLength(0), columnCount = gridValues.GetLength(1);
                double[][] jaggedArr = new double[gridValues.GetLength(0)][];
                for (int i = 0; i < rowCount; i++)
                {
                    jaggedArr[i] = new double[columnCount];
                    for (int j = 0; j < columnCount; j++)
                        jaggedArr[i][j] = gridValues[i, j];
                }
                return jaggedArr;
            }
            else
                return null;
        }


        /// <summary>
        /// Sets the grid datadataset object .
        /// </summary>
        /// <param name="z">Object containing grid datadataset. Could be a jagged or rectangular array.</param>
        public void SetJaggedGridData(object z)
        {
            // Null and non-array input are ignored; rank 1 is read as jagged columns, rank 2 as
            // [column, row].
            if (z != null && z is Array)
            {
                Array array = (Array)z;
                if (array.Rank == 1)
                {
                    double[][] jaggedArr = ToJaggedArray(z, true);
                    // An empty jagged array, or one whose inner arrays are all empty, leaves the
                    // grid untouched.
                    if (jaggedArr != null && jaggedArr.Length > 0)
                    {
                        int countX = jaggedArr.Length;
                        int countY = 0;
                        for (int i = 0; i < countX; i++)
                        {
                            if (countY < jaggedArr[i].Length)
                            {
                                countY = jaggedArr[i].Length;
                            }
                        }
                        if (countX > 0 && countY > 0)
                        {
                            // A separate array is built here so holes can be filled in before
                            // AssignGridData copies it into the grid.
                            double[,] m = new double[countX, countY];

                            for (int r = 0; r < countX; r++)
                            {
                                int rowSubArraySize = jaggedArr[r].Length;
                                for (int c = 0; c < countY; c++)
                                {
                                    if ((c < rowSubArraySize) && !IsHole(jaggedArr[r][c]))
                                    {
                                        m[r, c] = jaggedArr[r][c];
                                    }
                                    else
                                    {
                                        m[r, c] = Chart3DDataSet.Hole;
                                    }
                                }
                            }
                            AssignGridData(m);
                            NotifyChanges();
                        }
                    }
                }
                else if (array.Rank == 2)
                {
                    double[,] rectArr = ToRectangularArray(z, true);
                    if (rectArr != null)
                    {
                        AssignGridData(rectArr);
                        NotifyChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Re-initialises the geometry and allocates a zeroed countX by countY grid, dropping any
        /// previous values; unlike the count setters it neither preserves data nor notifies.
        /// </summary>
        internal void SetGridParameters(double colOrigin, double rowOrigin, double colDelta, double rowDelta, int countX, int countY)
        {
            this.MinXValue = colOrigin;
            this.MinYValue = rowOrigin;
            this.columnSpacing = colDelta;
            this.rowSpacing = rowDelta;
            this.xCount = countX;
            this.yCount = countY;
            gridValues = (double[,])Array.CreateInstance(typeof(double), countX, countY);
            NeedsRefresh = false;
            pointsSynced = false;
        }

        /// <summary>
        /// Runs only while NeedsRefresh is false: rebuilds points, recomputes the z range from
        /// every point starting from NaN, then derives MaxX and MaxY. For origin 2, spacing 0.5 and
        /// 5 columns, MaxXValue = 2 + 0.5 * 4 = 4.
        /// </summary>
        internal protected override void SyncProps()
        {
            if (!NeedsRefresh)
            {
                this.pointsSynced = false;
                SyncPoints();
                this.MinZValue = double.NaN;
                this.MaxZValue = double.NaN;
                foreach (DepthSortedPoint point in Points)
                {
                    UpdateRange(point.PosZ, ref this.MinZValue, ref this.MaxZValue);
                }
                // Set after SyncPoints, which clears NeedsRefresh, so the ranges count as current
                // until the next change.
                NeedsRefresh = true;
                MaxXValue = MinXValue + columnSpacing * (xCount - 1);
                MaxYValue = MinYValue + rowSpacing * (yCount - 1);
            }
        }

        /// <summary>
        /// Rebuilds the Points cache in column-major order, one point per cell, reusing the array
        /// and its point objects when the cell count is unchanged.
        /// </summary>
        internal protected override void SyncPoints()
        {
            if (!pointsSynced)
            {
                if (Points == null || Points.Length != gridValues.Length)
                {
                    Points = (DepthSortedPoint[])Array.CreateInstance(typeof(DepthSortedPoint), gridValues.Length);
                }
                int k = 0;
                for (int i = 0; i < this.xCount; i++)
                {
                    for (int j = 0; j < this.yCount; j++)
                    {
                        if (Points[k] == null)
                            Points[k] = new DepthSortedPoint();
                        Points[k].PosX = MinXValue + i * columnSpacing;
                        Points[k].PosY = MinYValue + j * rowSpacing;
                        Points[k].PosZ = gridValues[i, j];
                        // Priority stores the cell's own index k = i * yCount + j (yCount 3 and
                        // cell [2, 1] give 7), which the Priority-based lookups below decode even
                        // if the points are reordered.
                        Points[k].Priority = i * yCount + j;
                        k++;
                    }
                }
                pointsSynced = true;
                NeedsRefresh = false;
            }
        }

        /// <summary>
        /// Points are marked stale after the base refresh so the next SyncPoints rebuilds them from
        /// the grid.
        /// </summary>
        internal protected override void Refresh()
        {
            base.Refresh();
            pointsSynced = false;
        }
        /// <summary>
        /// Gets or sets the value of data object bound to the point at (i,j).
        /// </summary>
        /// <value>The value of data object bound to the point at (i,j).</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double this[int i, int j]
        {
            get
            {
                return gridValues[i, j];
            }
            // Index order is [column, row]; out-of-range indices throw from the array access.
            // Writing a cell invalidates points and ranges and notifies listeners.
            set
            {
                gridValues[i, j] = value;
                NeedsRefresh = false;
                pointsSynced = false;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Returns null for indices outside the grid. After syncing, the point at i * yCount + j is
        /// tried first; if its Priority differs, the whole array is searched, and
        /// IndexOutOfRangeException is thrown when no point carries that priority.
        /// </summary>
        internal protected override object GetPointInternal(int i, int j)
        {
            if (i < 0 || i >= xCount || j < 0 || j >= yCount)
                return null;
            SyncPoints();
            int pointIndex = i * yCount + j;
            if (Points[pointIndex].Priority == pointIndex)
            {
                return Points[pointIndex];
            }
            else
            {
				foreach (DepthSortedPoint dataPoint in this.Points)
				{
					if (dataPoint.Priority == pointIndex)
					{
						return dataPoint;
					}
				}
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// String form of the grid built from GetFlatValues; it is empty while the data set has no
        /// ParentData. The setter writes through SetFlatValues without notifying.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public virtual string Data
        {
            get
            {
                if (this.ParentData == null)
                    return string.Empty;
                return Chart3DData.ConvertToString(GetFlatValues());
            }
            set
            {
                SetFlatValues(Chart3DData.ConvertFromString(value));
            }
        }

		/// <summary>
		/// Flattens the grid row by row with x varying fastest, the order the flat-array
		/// constructor reads, so element n is cell [n % CountX, n / CountX].
		/// </summary>
		internal double[] GetFlatValues()
        {
            double[] z = (double[])Array.CreateInstance(typeof(double), gridValues.Length);
            int n = 0;
            for (int j = 0; j < CountY; j++)
            {
                for (int k = 0; k < CountX; k++)
                {
                    z[n] = gridValues[k, j];
                    n++;
                }
            }
            return z;
        }

		/// <summary>
		/// Fills cells in GetFlatValues order using the current counts, so RowCount and ColumnCount
		/// must already hold the intended sizes. Extra values are ignored, and when value is short
		/// the remaining cells keep what they had.
		/// </summary>
		internal void SetFlatValues(double[] value)
        {
            if (gridValues == null)
            {
                gridValues = (double[,])Array.CreateInstance(typeof(double), xCount, yCount);
            }
            int n = 0;
            for (int j = 0; j < CountY; j++)
            {
                for (int k = 0; k < CountX; k++)
                {
                    if (n < value.Length)
                    {
                        gridValues[k, j] = value[n];
                        n++;
                    }
                }
            }
        }

        public override double MinZ
        {
            get
            {
                // SyncProps runs first so the z range reflects the latest edits.
                SyncProps();
                return MinZValue;
            }
        }

        public override double MaxZ
        {
            get
            {
                SyncProps();
                return MaxZValue;
            }
        }

        /// <summary>
        /// True only when the data set belongs to a chart whose first chart group is a bar chart;
        /// other chart types and unattached data sets give false.
        /// </summary>
        internal bool IsBarChart()
        {
            return this.ParentData != null && this.ParentData.mCtrl != null && this.ParentData.mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar;
        }

        /// <summary>
        /// For bar charts the minimum is pushed out by half a column spacing so the edge bar fits;
        /// with spacing 2 and a base minimum of 0 this returns -1.
        /// </summary>
        public override double MinX
        {
            get
            {
                SyncProps();
                if (IsBarChart())
                {
                    return base.MinX - (columnSpacing / 2);
                }
                else
                {
                    return MinXValue;
                }
            }
        }

        /// <summary>
        /// Mirrors MinX: for bar charts the maximum grows by half a column spacing.
        /// </summary>
        public override double MaxX
        {
            get
            {
                SyncProps();
                if (IsBarChart())
                {
                    return base.MaxX + (columnSpacing / 2);
                }
                else
                {
                    return MaxXValue;
                }
            }
        }

        /// <summary>
        /// Same half-spacing widening as MinX, applied along rows.
        /// </summary>
        public override double MinY
        {
            get
            {
                SyncProps();
                if (IsBarChart())
                {
                    return base.MinY - (rowSpacing / 2);
                }
                else
                {
                    return MinYValue;
                }
            }
        }

        public override double MaxY
        {
            get
            {
                SyncProps();
                if (IsBarChart())
                {
                    return base.MaxY + (rowSpacing / 2);
                }
                else
                {
                    return MaxYValue;
                }
            }
        }

        /// <summary>
        /// Same effect as the indexer setter: [column, row] indexing, invalidation of points and
        /// ranges, and a change notification.
        /// </summary>
        public void SetValue(int column, int row, double value)
        {
            gridValues[column, row] = value;
            NeedsRefresh = false;
            pointsSynced = false;
            NotifyChanges();
        }

        public double GetValue(int column, int row)
        {
            return gridValues[column, row];
        }

        /// <summary>
        /// The id is ignored because every cell of a uniform grid has the same size; the four
        /// fields carry column spacing, row spacing, column spacing and row spacing, the slots the
        /// irregular subclass fills with per-cell gaps.
        /// </summary>
        internal protected virtual RectangleF GetRectById(int id)
        {
            return new RectangleF((float)columnSpacing, (float)rowSpacing, (float)columnSpacing, (float)rowSpacing);
        }

        /// <summary>
        /// Decodes the Priority stored by SyncPoints: row = Priority % yCount, so with yCount 3 a
        /// priority of 7 gives row 1 (and column 2 below). Returns -1 when the result is outside
        /// the grid.
        /// </summary>
        internal protected override int GetRowByPointIndex(int pointIndex)
        {
            int j = PointData[pointIndex].Priority % yCount;
            if (j >= 0 && j < this.CountY)
                return j;
            else
                return -1;
        }

        /// <summary>
        /// Column = Priority / yCount through MathUtil.IntDiv, or -1 when it falls outside 0 to
        /// CountX - 1.
        /// </summary>
        internal protected override int GetColumnByPointIndex(int pointIndex)
        {
            int i = MathUtil.IntDiv(PointData[pointIndex].Priority, yCount);
            if (i >= 0 && i < this.CountX)
                return i;
            else
                return -1;
        }

        /// <summary>
        /// Coordinate of column i on the uniform grid, or NaN for an out-of-range index; the
        /// irregular subclass overrides this with a running sum of gaps.
        /// </summary>
        internal protected virtual double GetColumnValueInternal(int i)
        {
            if (i >= 0 && i < this.CountX)
                return this.MinXValue + i * columnSpacing;
            else
                return double.NaN;
        }

        internal protected virtual double GetRowValueInternal(int j)
        {
            if (j >= 0 && j < this.CountY)
                return this.MinYValue + j * rowSpacing;
            else
                return double.NaN;
        }

        /// <summary>
        /// Lists all column coordinates through the public properties; with origin 1, delta 0.5 and
        /// 3 columns it returns {1, 1.5, 2}.
        /// </summary>
        internal protected virtual double[] GetColumnValues()
        {
            double[] values = new double[ColumnCount];
            for (int i = 0; i < ColumnCount; i++)
            {
                values[i] = ColumnOrigin + i * ColumnDelta;
            }
            return values;
        }

        /// <summary>
        /// Row counterpart of GetColumnValues, built from RowOrigin and RowDelta.
        /// </summary>
        internal protected virtual double[] GetRowValues()
        {
            double[] values = new double[RowCount];
            for (int i = 0; i < RowCount; i++)
            {
                values[i] = RowOrigin + i * RowDelta;
            }
            return values;
        }

    }
}
