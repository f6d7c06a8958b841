namespace C1.Win.VeldeRix
{
	using System;
	using System.ComponentModel;
    using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Xml.Serialization;
	using C1.Util.Localization;

	using System.ComponentModel.Design.Serialization;

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataSetGrid : Chart3DDataSet
	{
		/// <summary>
		/// Here false means pointData must be rebuilt, and SyncPoints sets it true. syncNeeded
		/// works the same way for ranges: false means SyncProps recomputes. Every mutator clears
		/// both.
		/// </summary>
		internal bool pointsStale = false;

		internal int columnCountValue = 0;
		internal int rowCountValue = 0;

		internal double[,] gridValues = null;

		internal double columnDeltaValue = 1;
		internal double rowDeltaValue = 1;

		#region ** object model

		internal Chart3DDataSetGrid():
			base(DataLayoutEnum.GridData)
		{
		}
        /// <summary>
        /// Note the parameter order is Y before X. vals is row-major: index = row * cols + col. For
        /// example, with cols=3, vals[4] lands at column 1, row 1. vals must hold at least
        /// rows*cols items.
        /// </summary>
        internal Chart3DDataSetGrid(double minY, double minX,
            double deltaY, double deltaX, int rows, int cols, double[] vals)
            : base(DataLayoutEnum.GridData)
        {
            this.minXValue = minX;
            this.minYValue = minY;
            this.columnDeltaValue = deltaX;
            this.rowDeltaValue = deltaY;

            this.columnCountValue = cols;
            this.rowCountValue = rows;

            // The first array dimension is the column (X) and the second is the row (Y),
            // throughout this class.
            this.gridValues = (double[,])Array.CreateInstance(typeof(double), columnCountValue, rowCountValue);

            this.syncNeeded = false;
            this.pointsStale = false;

            int idx = 0;
            for (int i = 0; i < this.CountY; i++)
            {
                for(int j = 0; j < this.CountX; j++)
                {
                    this.gridValues[j, i] = vals[idx];
                    idx++;
                }
            }
        }
        /// <summary>
        /// Gives a zero-filled grid of the new size and clears both sync flags. Existing values are
        /// not kept.
        /// </summary>
        private void Reset(double colOrigin, double rowOrigin, double deltaX, double deltaY, 
			int countX, int countY)
		{
			this.minXValue = colOrigin;
			this.minYValue = rowOrigin;

			this.columnDeltaValue = deltaX;
			this.rowDeltaValue = deltaY;

			this.columnCountValue = countX;
			this.rowCountValue = countY;

			this.gridValues = (double[,])Array.CreateInstance(typeof(double), columnCountValue, rowCountValue);

			this.syncNeeded = false;
			this.pointsStale = false;
		}

		/// <summary>
		/// Initializes a new instance using the specified values.
		/// </summary>
		/// <remarks>
		/// With the GridData you can define series data for the XYZ chart in the grid form. 
		/// So tne length of the sides of the cuboids will be determined by the coordinates. 
		/// </remarks>
		/// <param name="colOrigin">
		/// The origin of the grid data along the x axis. 
		/// </param>
		/// <param name="rowOrigin">
		/// The origin of the grid data along the y axis. 
		/// </param>
		/// <param name="colDelta">
		/// The difference between successive columns in grid data. 
		/// </param>
		/// <param name="rowDelta">
		/// The difference between successive rows in grid data. 
		/// </param>
		/// <param name="z">
		/// Z-coordinates of series data on the chart in the grid form. 
		/// </param>
		public Chart3DDataSetGrid(float colOrigin, float rowOrigin,
			float colDelta, float rowDelta, float[,] z):
			base(DataLayoutEnum.GridData)
		{
			// The first dimension of z becomes the column count.
			this.Reset((double)colOrigin, (double)rowOrigin, (double)colDelta, (double)rowDelta, 
				z.GetLength(0), z.GetLength(1));

			// GridData get values
			for(int i = 0; i < this.CountY; i++)
			{
				for(int j = 0; j < this.CountX; j++)
				{
					this.gridValues[j, i] = z[j, i];
				}
			}
		}
		/// <summary>
		/// Initializes a new instance using the specified values.
		/// </summary>
		/// <remarks>
		/// With the GridData you can define series data for the XYZ chart in the grid form. 
		/// So tne length of the sides of the cuboids will be determined by the coordinates. 
		/// </remarks>
		/// <param name="colOrigin">
		/// The origin of the grid data along the x axis. 
		/// </param>
		/// <param name="rowOrigin">
		/// The origin of the grid data along the y axis. 
		/// </param>
		/// <param name="colDelta">
		/// The difference between successive columns in grid data. 
		/// </param>
		/// <param name="rowDelta">
		/// The difference between successive rows in grid data. 
		/// </param>
		/// <param name="z">
		/// Z-coordinates of series data on the chart in the grid form. 
		/// </param>
		public Chart3DDataSetGrid(double colOrigin, double rowOrigin, 
			double colDelta, double rowDelta, double[,] z):
			base(DataLayoutEnum.GridData)
		{
			this.Reset(colOrigin, rowOrigin, colDelta, rowDelta, z.GetLength(0), z.GetLength(1));

			// GridData get values
			for(int i = 0; i < this.CountY; i++)
			{
				for(int j = 0; j < this.CountX; j++)
				{
					this.gridValues[j, i] = z[j, i];
				}
			}
		}
		/// <summary>
		/// Initializes a new instance using the specified values.
		/// </summary>
		/// <remarks>
		/// With the GridData you can define series data for the XYZ chart in the grid form. 
		/// So tne length of the sides of the cuboids will be determined by the coordinates. 
		/// </remarks>
		/// <param name="colOrigin">
		/// The origin of the grid data along the x axis. 
		/// </param>
		/// <param name="rowOrigin">
		/// The origin of the grid data along the y axis. 
		/// </param>
		/// <param name="colDelta">
		/// The difference between successive columns in grid data. 
		/// </param>
		/// <param name="rowDelta">
		/// The difference between successive rows in grid data. 
		/// </param>
		/// <param name="z">
		/// Z-coordinates of series data on the chart in the grid form. 
		/// </param>
		public Chart3DDataSetGrid(double colOrigin, double rowOrigin,
			double colDelta, double rowDelta, object z):
			base(DataLayoutEnum.GridData)
		{
			// A non-array z leaves the grid null with zero counts.
			if(z is Array) 
			{
				Array array = (Array)z;
				if(array.Rank == 1) 
				{
					// In jagged input, each inner array is one column. The row count is the
					// longest column, and shorter columns are padded with Hole. For example,
					// lengths {2, 4} give a 2x4 grid with column 0, rows 2 and 3 as holes.
					double[][] vals = this.ToDoubleJagged(z, true);
					if(vals != null)
					{
						int cols = vals.Length;
						int rows = 0;
						for(int i = 0; i< cols; i++)
						{
                            if (rows < vals[i].Length)
                            {
                                rows = vals[i].Length;
                            }
                        }
						this.Reset(colOrigin, rowOrigin, colDelta, rowDelta, cols,rows);

						// GridData get values 
						for(int i = 0; i < this.CountX; i++)
						{
                            int count = vals[i].Length;
                            for (int j = 0; j < this.CountY; j++)
                            {
                                if (j < count && !IsHole(vals[i][j]))
                                {
                                    gridValues[i, j] = vals[i][j];
                                }
                                else
                                {
                                    gridValues[i, j] = this.Hole;
                                }
                            }
                        }
					}
				}
				else if(array.Rank == 2)
				{	
					double[,] vals = this.ToDoubleGrid(z, true);
					this.Reset(colOrigin, rowOrigin, colDelta, rowDelta, vals.GetLength(0), vals.GetLength(1));

					// GridData get values 
					for(int i = 0; i < this.CountY; i++)
					{
                        for (int j = 0; j < this.CountX; j++)
                        {
                            gridValues[j, i] = vals[j, i];
                        }
					}
				}
			}
		}

		/// <summary>
		/// Number of rows of GridData. 
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Number of data rows.")]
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
		/// <summary>
		/// Number of columns of GridData. 
		/// </summary>
		 [RefreshProperties(RefreshProperties.Repaint)]
		 [XmlAttribute()]
		[LocalizedDescription("Number of data columns.")]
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

		protected internal virtual int CountX
		{
			get
			{
				return columnCountValue;
			}
			set
			{
				// Zero, negative or unchanged counts are ignored.
				if(value != columnCountValue && value > 0)
				{
					ResizeGrid(value, rowCountValue);
					this.NotifyChanges();
				}
			}
		}
		protected internal virtual int CountY
		{
			get
			{
				return rowCountValue;
			}
			set
			{
				if(value != rowCountValue && value > 0)
				{
                    ResizeGrid(columnCountValue, value);
					this.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Cells inside both the old and new sizes keep their values, and new cells get Hole. For
		/// example, resizing 2x2 to 3x2 fills column 2 with Hole.
		/// </summary>
		internal void ResizeGrid(int countX, int countY)
		{
			if(countX > 0 && countY > 0)
			{
				double[,] data;
				if((gridValues == null) || (countX != gridValues.GetLength(0)) || 
					(countY != gridValues.GetLength(1)))
				{
					data = (double[,])Array.CreateInstance(typeof(double), 
						countX, 
						countY);
				}
				else 
				{
					// With an unchanged shape, the same array is reused and the copy loop rewrites
					// each cell with itself.
					data = gridValues;
				}
				for(int i = 0; i < countX; i++)
				{
					for (int j = 0;j < countY;j++)
					{
						if (i < columnCountValue && j < rowCountValue && (gridValues != null))
						{
							data[i, j] = gridValues[i, j];
						}
						else
						{
							data[i, j] = this.Hole;
						}
					}
				}
				gridValues = data;
                this.syncNeeded = false;
                this.pointsStale = false;
            }
			columnCountValue = countX;
			rowCountValue = countY;
		}

		/// <summary>
		/// Indicates space between neighbor rows. 
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Indicates space between neighbor rows")]
		public virtual double RowDelta
		{
			get
			{
				return rowDeltaValue;
			}
			set
			{
				// The spacing must exceed float.Epsilon, so zero or negative values are ignored.
				if(this.rowDeltaValue != value && value > float.Epsilon)
				{
					this.rowDeltaValue = value;
					this.syncNeeded = false;
					this.pointsStale = false;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Indicates space between neighbor columns. 
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Indicates space between neighbor columns.")]
		public virtual double ColumnDelta
		{
			get
			{
				return columnDeltaValue;
			}
			set
			{
				// Same rule as RowDelta: the spacing must exceed float.Epsilon.
				if(this.columnDeltaValue != value && value > float.Epsilon)
				{
					this.columnDeltaValue = value;
					this.syncNeeded = false;
					this.pointsStale = false;
					this.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// The origin of the grid data along the y-axis.
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("The origin of grid data.")]
		public double RowOrigin
		{
			get
			{
				return minYValue;
			}
			set
			{
				// The origin is stored as minYValue, so it is also the reported MinY for non-bar
				// charts.
				this.minYValue = value;
				this.syncNeeded = false;
				this.pointsStale = false;
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// The origin of the grid data along the x-axis.
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("The origin of grid data.")]
		public double ColumnOrigin
		{
			get
			{
				return minXValue;
			}
			set
			{
				// The origin is stored as minXValue, so it is also the reported MinX for non-bar
				// charts.
				this.minXValue = value;
				this.syncNeeded = false;
				this.pointsStale = false;
				this.NotifyChanges();
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		TypeConverter(typeof(TypeConverter)),
		Editor(typeof(Single2DArrayTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedDescription("Array of z-value data.")
		]
		public virtual double[,] GridData
		{
			get
			{
				return gridValues;
			}
			set
			{
                if (value.Rank == 2)
                {
                    this.SetGridData(value);
                }
                else if (value.Rank == 1)
                {
                    this.SetJaggedGridData(value);
                }
                // Notifies after either branch, so the chart recalculates even when the shape is
                // unchanged.
                NotifyChanges();
			}
		}
        /// <summary>
        /// Set an array of z-value data.
        /// </summary>
		internal void SetGridData(double[,] data)
		{
            int cols = data.GetLength(0);
			int rows = data.GetLength(1);
			double[,] d2;
			// When the shape matches, values are copied into the existing array, so a reference
			// obtained from GridData sees the new values. The caller's array is never kept.
			if(gridValues == null || cols != gridValues.GetLength(0) || rows != gridValues.GetLength(1))
			{
				d2 = (double[,])Array.CreateInstance(typeof(double), cols, rows);
			}
			else 
			{
				d2 = gridValues;
			}
			for(int i = 0; i < cols; i++)
			{
				for(int j = 0; j < rows; j++)
				{
                    d2[i, j] = data[i, j];
                }
			}
			gridValues = d2;
			columnCountValue = cols;
			rowCountValue = rows;
            this.syncNeeded = false;
            this.pointsStale = false;
        }	
        /// <summary>
        /// Returns a copy where the outer index is the column, the same shape SetJaggedGridData
        /// accepts.
        /// </summary>
        public object GetJaggedGridData()
        {
            if (gridValues == null)
            {
                return null;
            }
            else
            {
                int cols = gridValues.GetLength(0);
                int rows = gridValues.GetLength(1);
                double[][] vals = new double[gridValues.GetLength(0)][];
                for (int i = 0; i < cols; i++)
                {
                    vals[i] = new double[rows];
                    for (int j = 0; j < rows; j++)
                    {
                        vals[i][j] = gridValues[i, j];
                    }
                }
                return vals;
            }
        }

        /// <summary>
        /// Set an array of z-value data.
        /// </summary>
		public void SetJaggedGridData(object z)
		{
            if (z != null && z is Array)
            {
                Array arr = (Array)z;
                if (arr.Rank == 1)
                {
                    double[][] vals = this.ToDoubleJagged(z, true);
                    // Empty input, or input where all columns are empty, leaves the grid
                    // unchanged.
                    if (vals != null && vals.Length > 0)
                    {
                        int cols = vals.Length;
                        int rows = 0;
                        for (int i = 0; i < cols; i++)
                        {
                            if (rows < vals[i].Length)
                            {
                                rows = vals[i].Length;
                            }
                        }

                        if (cols > 0 && rows > 0)
                        {
                            double[,] d2 = new double[cols, rows];
                            for (int i = 0; i < cols; i++)
                            {
                                int count = vals[i].Length;
                                for (int j = 0; j < rows; j++)
                                {
                                    // Missing trailing rows and hole values both become Hole, so
                                    // the grid is rectangular.
                                    if (j < count && !IsHole(vals[i][j]))
                                    {
                                        d2[i, j] = vals[i][j];
                                    }
                                    else
                                    {
                                        d2[i, j] = this.Hole;
                                    }
                                }
                            }
                            this.SetGridData(d2);
                            this.NotifyChanges();
                        }
                    }
                }
                else if (arr.Rank == 2)
                {
                    double[,] d2 = this.ToDoubleGrid(z, true);
                    if (d2 != null)
                    {
                        this.SetGridData(d2);
                        this.NotifyChanges();
                    }
                }
            }
		}

        /// <summary>
        /// Allocates a zero-filled grid without notifying.
        /// </summary>
        internal void InitializeGrid(double colOrigin, double rowOrigin, double colDelta, 
            double rowDelta, int countx, int county)
        {
            this.minXValue = colOrigin;
            this.minYValue = rowOrigin;

            this.columnDeltaValue = colDelta;
            this.rowDeltaValue = rowDelta;

            this.columnCountValue = countx;
            this.rowCountValue = county;

            this.gridValues = (double[,])Array.CreateInstance(typeof(double), countx, county);

            this.syncNeeded = false;
            this.pointsStale = false;
        }
        #endregion
		#region ** event handlers
		protected internal override void SyncProps()
		{
            if (!this.syncNeeded)
            {
                this.pointsStale = false;
                this.SyncPoints();

                // Seeding with NaN lets UpdateRange take the first non-hole Z. If every cell is a
                // hole, MinZ and MaxZ stay NaN.
                this.minZValue = double.NaN;
                this.maxZValue = double.NaN;
                foreach (DepthPoint p in this.pointData)
                {
                    this.UpdateRange(p.PosZ, ref this.minZValue, ref this.maxZValue);
                }

                this.syncNeeded = true;
                // For example, origin 0, delta 0.5 and 5 columns give MaxX = 2. With 0 columns,
                // the result is origin minus delta.
                this.maxXValue = this.minXValue + this.columnDeltaValue * (this.columnCountValue - 1);
                this.maxYValue = this.minYValue + this.rowDeltaValue * (this.rowCountValue - 1);
            }
		}

        /// <summary>
        /// Points are stored column-major: index = column * rowCount + row. For example, with
        /// rowCount 4, column 2, row 1 is index 9.
        /// </summary>
        protected internal override void SyncPoints()
        {
            if (!this.pointsStale)
            {
                // The point array and its DepthPoint objects are reused while the cell count is
                // unchanged.
                if (this.pointData == null || this.pointData.Length != this.gridValues.Length)
                {
                    this.pointData = new DepthPoint[this.gridValues.Length];
                }
                int index = 0;
                for (int i = 0; i < this.columnCountValue; i++)
                {
                    for (int j = 0; j < this.rowCountValue; j++)
                    {
                        if (this.pointData[index] == null)
                        {
                            this.pointData[index] = new DepthPoint();
                        }

                        this.pointData[index].PosX = this.minXValue + i * this.columnDeltaValue;
                        this.pointData[index].PosY = this.minYValue + j * this.rowDeltaValue;
                        this.pointData[index].PosZ = this.gridValues[i, j];
                        this.pointData[index].sortIndex = i * this.rowCountValue + j;
                        index++;
                    }
                }
                this.pointsStale = true;
                // Points changed, so SyncProps must recompute the ranges on its next call.
                this.syncNeeded = false;
            }
        }

		protected internal override void Refresh()
		{
			base.Refresh();
			// Forces SyncPoints to rebuild on next access.
			this.pointsStale = false;
		}
		#endregion
		#region ** properties & methods
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double this[int i, int j]
		{
			get
			{
				return gridValues[i, j];
			}
			set
			{
				gridValues[i, j] = value;
				this.syncNeeded = false;
				this.pointsStale = false;
				this.NotifyChanges();
			}
		}

		protected internal override object GetPointInternal(int i, int j)
		{
            // Out-of-range indices return null instead of throwing.
            if (i < 0 || i >= this.columnCountValue || j < 0 || j >= this.rowCountValue)
            {
                return null;
            }
			this.SyncPoints();
			int index = i * this.rowCountValue + j;
			// Fast path when the point at its own index still carries that sortIndex. Otherwise a
			// linear search finds the point by sortIndex.
			if(this.pointData[index].sortIndex == index)
			{
				return this.pointData[index];
			}
			else
			{
				foreach(DepthPoint p in this.pointData)
				{
					if(p.sortIndex == index)
					{
						return p;
					}
				}
			}
			// Reached only when no point carries the expected sortIndex.
			throw new IndexOutOfRangeException();
		}

		[Browsable(false)]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		
		public virtual string Data
		{
			get
			{
                // An unattached data set serializes as an empty string.
                if (this.parentData == null)
				{
					return string.Empty;
				}
                else
                {
                    return Chart3DData.DoublesToString(this.GetFlatData());
                }
            }
            set
            {
                this.SetFlatData(Chart3DData.StringToDoubles(value));
                this.NotifyChanges();
            }
		}

		/// <summary>
		/// Flattens row-major (row * cols + col), the same order the flat-array constructor reads.
		/// </summary>
		internal double[] GetFlatData()
        {
            double[] array = (double[])Array.CreateInstance(typeof(double), this.gridValues.Length);
            int k = 0;
            for (int i = 0; i < this.CountY; i++)
            {
                for (int j = 0; j < this.CountX; j++)
                {
                    array[k] = this.gridValues[j, i];
                    k++;
                }
            }
            return array;
        }
        /// <summary>
        /// Shorter input leaves the remaining cells unchanged, and extra values are ignored. The
        /// point and range caches are marked for a rebuild.
        /// </summary>
        internal void SetFlatData(double[] vals)
        {
            if(this.gridValues == null)
            {
                this.gridValues = (double[,])Array.CreateInstance(typeof(double), this.columnCountValue, this.rowCountValue);
            }
            int index = 0;
            for (int i = 0; i < this.CountY; i++)
            {
                for (int j = 0; j < this.CountX; j++)
                {
                    if (index < vals.Length)
                    {
                        gridValues[j, i] = vals[index];
                        index++;
                    }
                }
            }
            this.syncNeeded = false;
            this.pointsStale = false;
        }

		public override double MinZ
		{
			get
			{					
				this.SyncProps();
				return this.minZValue;
			}
		}
		public override double MaxZ
		{
			get
			{
				this.SyncProps();
				return this.maxZValue;
			}
		}

        internal bool IsBarChart()
        {
            return (this.parentData != null && this.parentData.mCtrl != null
                && this.parentData.mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar);
         }
		public override double MinX
		{
			get
			{
				this.SyncProps();
                if (this.IsBarChart())
                {
                        // For bar charts, a half spacing is added at each side so the outer bars
                        // fit. For example, origin 0 and delta 1 give MinX = -0.5.
                        return base.MinX - this.columnDeltaValue / 2;
                }
                return this.minXValue;
            }
		}
		public override double MaxX
		{
			get
			{
				this.SyncProps();
                if (this.IsBarChart())
                {
                        // Mirrors MinX: a half column spacing beyond the last column.
                        return base.MaxX + this.columnDeltaValue / 2;
                }
                return this.maxXValue;
            }
		}

		public override double MinY
		{
			get
			{
				this.SyncProps();
                if (this.IsBarChart())
                {
                    // For example, row origin 0 and delta 2 give MinY = -1 for bar charts.
                    return base.MinY - this.rowDeltaValue / 2;
                }
                return this.minYValue;
            }
		}
		public override double MaxY
		{
			get
			{
				this.SyncProps();
                if (this.IsBarChart())
                {
                    return base.MaxY + this.rowDeltaValue / 2;
                }
                return this.maxYValue; 
            }
		}
		/// <summary>
		/// Set value of the cell.
		/// </summary>
		/// <param name="column">
		/// The zero-based indexes.
		/// </param>
		/// <param name="row">
		/// The zero-based indexes.
		/// </param>
		/// <param name="value">
		/// Set the cell to hold this value.
		/// </param>
		public void SetValue(int column, int row, double value)
		{
			// Indices are not checked, so out-of-range values throw IndexOutOfRangeException from
			// the array.
			this.gridValues[column, row] = value;
			this.syncNeeded = false;
			this.pointsStale = false;
			this.NotifyChanges();
		}

        /// <summary>
		/// Returns the value of the cell.
		/// </summary>
		/// <param name="column">
		/// The zero-based indexes.
		/// </param>
		/// <param name="row">
		/// The zero-based indexes.
		/// </param>
		public double GetValue(int column, int row)
		{
			return this.gridValues[column, row];
		}

		protected internal virtual RectangleF GetRectById(int id)
		{
			return new RectangleF((float)this.columnDeltaValue, (float)this.rowDeltaValue, (float)this.columnDeltaValue, (float)this.rowDeltaValue);
		}

		/// <summary>
        /// Gets the zero-based row containing this point.
        /// </summary>
		protected internal override int GetRowByPointIndex(int pointIndex)
		{
			// Because points are column-major, the row is sortIndex modulo the row count. For
			// example, index 9 with 4 rows gives row 1.
			int row = this.PointData[pointIndex].sortIndex % this.rowCountValue;
            if(row >= 0 && row < this.CountY)
            {
                return row;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Gets the zero-based column containing this point.
        /// </summary>
        protected internal override int GetColumnByPointIndex(int pointIndex)
        {
            int column = this.PointData[pointIndex].sortIndex / this.rowCountValue;
            if (column >= 0 && column < this.CountX)
            {
                return column;
            }
            else
            {
                return -1;
            }
        }

        protected internal virtual double GetColumnValueInternal(int i)
		{
			// Out-of-range indices return NaN instead of throwing.
			if(i >= 0 && i < this.CountX)
			{
				return this.minXValue + i * this.columnDeltaValue;
			}
			return double.NaN;
		}
		protected internal virtual double GetRowValueInternal(int j)
		{
			if(j >= 0 && j < this.CountY)
			{
				return this.minYValue + j * this.rowDeltaValue;
			}
			return double.NaN;
		}
        protected internal virtual double[] GetColumnValues()
        {
            double[] columnValues =
                (double[])Array.CreateInstance(typeof(double), this.ColumnCount);
            for (int idx = 0; idx < this.ColumnCount; idx++)
            {
                // Gives the same positions SyncPoints assigns to each column's points.
                columnValues[idx] = this.ColumnOrigin + idx * this.ColumnDelta;
            }
            return columnValues;
        }

        protected internal virtual double[] GetRowValues()
        {
            double[] rowValues =
                (double[])Array.CreateInstance(typeof(double), this.RowCount);
            for (int idx = 0; idx < this.RowCount; idx++)
            {
                rowValues[idx] = this.RowOrigin + idx * this.RowDelta;
            }
            return rowValues;
        }

        #endregion
    }
}
