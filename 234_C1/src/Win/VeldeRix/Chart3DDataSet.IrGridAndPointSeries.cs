using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Stores irregular grid data, where distances between columns and rows may differ.
	/// </summary>
	[TypeConverter(typeof( System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DDataSetIrGrid : Chart3DDataSetGrid
	{
		/// <summary>
		/// Entry 0 is the offset of the first column from minXValue, and entry i (i &gt; 0) is the
		/// gap between columns i-1 and i. The array length always equals the column count.
		/// </summary>
		private double[] _columnDeltaArray;
		/// <summary>
		/// Same layout as _columnDeltaArray, applied to rows.
		/// </summary>
		private double[] _rowDeltaArray;

		#region ctors

		internal Chart3DDataSetIrGrid() : base()
		{
			dataLayout = DataLayoutEnum.IrGridData;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Chart3DDataSetIrGrid"/> class.
		/// </summary>
		/// <param name="xvalues">The x-axis coordinates of the columns of matrix z.</param>
		/// <param name="yvalues">The y-axis coordinates of the rows of matrix z.</param>
		/// <param name="zvalues">The matrix values.</param>
		public Chart3DDataSetIrGrid(double[] xvalues, double[] yvalues, double[,] zvalues) : base()
		{
			dataLayout = DataLayoutEnum.IrGridData;
			SetGridData(xvalues, yvalues, zvalues);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Chart3DDataSetIrGrid"/> class.
		/// </summary>
		/// <param name="xvalues">The x-axis coordinates of the columns of matrix z.</param>
		/// <param name="yvalues">The y-axis coordinates of the rows of matrix z.</param>
		/// <param name="zvalues">The matrix values.</param>
		public Chart3DDataSetIrGrid(float[] xvalues, float[] yvalues, float[,] zvalues) : base()
		{
			dataLayout = DataLayoutEnum.IrGridData;
			// If any argument is null, the grid is left empty and no exception is thrown.
			if (xvalues == null || yvalues == null || zvalues == null)
				return;
			int i;
			double[] x = new double[xvalues.Length];
			for (i = 0; i < x.Length; i++)
				x[i] = xvalues[i];
			double[] y = new double[yvalues.Length];
			for (i = 0; i < y.Length; i++)
				y[i] = yvalues[i];
			// Each float value is widened to double so that the double overload does the sorting
			// and validation.
			double[,] z = new double[zvalues.GetLength(0), zvalues.GetLength(1)];
			for (i = 0; i < zvalues.GetLength(0); i++)
				for (int j = 0; j < zvalues.GetLength(1); j++)
					z[i, j] = (double)zvalues[i, j];
			SetGridData(x, y, z);
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Chart3DDataSetIrGrid"/> class from two arrays of X and Y coordinates and an array of height values.
		/// </summary>
		/// <param name="xvalues">Columns.</param>
		/// <param name="yvalues">Rows.</param>
		/// <param name="zvalues">Values.</param>
		public Chart3DDataSetIrGrid(double[] xvalues, double[] yvalues, object zvalues)
			: base()
		{
			dataLayout = DataLayoutEnum.IrGridData;
			double[,] zData = null;
			System.Array sa = zvalues as System.Array;
			if (sa != null)
			{
				if (sa.Rank == 1)
				{
					// A one-dimensional array is read as an array of rows with possibly different
					// lengths. The matrix width is set by the longest row, and shorter rows, as
					// well as holes in the input, are filled with Hole.
					double[][] vals = this.ToDoubleJagged(zvalues, true);
					if (vals != null)
					{
						int i, len = vals.Length;
						int maxsz = 0;
						for (i = 0; i < len; i++)
							if (maxsz < vals[i].Length)
								maxsz = vals[i].Length;
						zData = new double[len, maxsz];

						for (i = 0; i < len; i++)
						{
							int subLen = vals[i].Length;
							for (int j = 0; j < maxsz; j++)
							{
								if (j < subLen && !IsHole(vals[i][j]))
									zData[i, j] = vals[i][j];
								else zData[i, j] = Hole;
							}
						}
					}
				}
				else if (sa.Rank == 2)
					zData = this.ToDoubleGrid(zvalues, true);
			}
			SetGridData(xvalues, yvalues, zData);
		}

		#endregion ctors

		#region public Serialize
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string ColumnDeltaData
		{
			get { return Chart3DData.DoublesToString(_columnDeltaArray); }
			set { _columnDeltaArray = Chart3DData.StringToDoubles(value); }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string RowDeltaData
		{
			get { return Chart3DData.DoublesToString(_rowDeltaArray); }
			set { _rowDeltaArray = Chart3DData.StringToDoubles(value); }
		}

		#endregion

		#region obsolete properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override double ColumnDelta
		{
			get { return base.ColumnDelta; }
			set { base.ColumnDelta = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override double RowDelta
		{
			get { return base.RowDelta; }
			set { base.RowDelta = value; }
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets or set array of distances between data columns.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or set array of distances between data columns.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof( TypeConverter ))]
		public double[] ColumnDeltaArray
		{
			get { return _columnDeltaArray; }
			set
			{
				if (!ValidateDeltaArray(value))
					throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Array members must have positive values"));
				// Only the contents can change through this setter. Its length must equal the
				// current column count, and a new count goes through CountX instead.
				if (_columnDeltaArray.Length == value.Length)
				{
					_columnDeltaArray = value;
					// Clearing the flag makes SyncPoints recompute positions from the new deltas.
					pointsStale = false;
					SyncPoints();
					NotifyChanges();
				}
				else throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Array length must be ") + ColumnCount);
			}
		}

		/// <summary>
		/// Gets or set array of distances between data rows.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1.Util.Localization.LocalizedDescription("Gets or set array of distances between data rows.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof( TypeConverter ))]
		public double[] RowDeltaArray
		{
			get { return _rowDeltaArray; }
			set
			{
				if (!ValidateDeltaArray(value))
					throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Array members must have positive values"));
				// Its length must equal the current row count.
				if (_rowDeltaArray.Length == value.Length)
				{
					_rowDeltaArray = value;
					pointsStale = false;
					SyncPoints();
					NotifyChanges();
				}
				else throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Array length must be ") + RowCount);
			}
		}


		/// <summary>
		/// Gets or sets the number of X coordinates in the data grid.
		/// </summary>
		override protected internal int CountX
		{
			get { return base.CountX; }
			set
			{
				// Keeps the delta array the same length as the column count. Existing entries are
				// kept, and new trailing entries copy entry 0, or the previous gap (1 for the first)
				// when entry 0 is zero. For {0, 2, 4} grown to 5, the result is {0, 2, 4, 4, 4}.
				// Zero or negative counts leave the array unchanged.
				if (value != CountX && value > 0)
				{
					double[] nd = (double[])Array.CreateInstance(typeof(double), value);
					for (int i = 0; i < nd.Length; i++)
						if (_columnDeltaArray != null && i < _columnDeltaArray.Length)
							nd[i] = _columnDeltaArray[i];
						else nd[i] = i == 0 || nd[0] > 0 ? nd[0] : (i > 1 ? nd[i - 1] : 1);
					_columnDeltaArray = nd;
				}
				base.CountX = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of Y coordinates in the data grid.
		/// </summary>
		override protected internal int CountY
		{
			get { return base.CountY; }
			set
			{
				// Resizes the row deltas in the same way as CountX resizes the column deltas.
				if (value != CountY && value > 0)
				{
					double[] nd = (double[])Array.CreateInstance(typeof(double), value);
					for (int i = 0; i < nd.Length; i++)
						if (_rowDeltaArray != null && i < _rowDeltaArray.Length)
							nd[i] = _rowDeltaArray[i];
						else nd[i] = i == 0 || nd[0] > 0 ? nd[0] : (i > 1 ? nd[i - 1] : 1);
					_rowDeltaArray = nd;
				}
				base.CountY = value;
			}
		}

		/// <summary>
		/// Provides validation for deltaArray data. Checks that array elements
		/// are non-negative and all elements except the first one are non-zero.
		/// </summary>
		/// <param name="deltaArray">Array to validate.</param>
		/// <returns>True if array is valid, false otherwise.</returns>
		bool ValidateDeltaArray(double[] deltaArray)
		{
			// Entry 0 is an offset and may be 0. Every later entry is a gap and must be strictly
			// positive. An empty array passes.
			for (int i = 0; i < deltaArray.Length; i++)
			{
				if (deltaArray[i] < 0)
					return false;
				if (i != 0)
					if (deltaArray[i] == 0)
						return false;
			}
			return true;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Returns point's Y-coordinate by index.
		/// </summary>
		/// <param name="row">Point index. If index is negative or exceeds the array size, the method returns NaN.</param>
		/// <returns>Point Y-coordinate.</returns>
		public double GetRowValue(int row)
		{
			return GetRowValueInternal(row);
		}

		/// <summary>
		/// Returns point's X-coordinate by index.
		/// </summary>
		/// <param name="col">Point index. If index is negative or exceeds the array size, the method returns NaN.</param>
		/// <returns>Point X-coordinate.</returns>
		public double GetColumnValue(int col)
		{
			return GetColumnValueInternal(col);
		}

		protected internal override void Refresh()
		{
			// Point data is built on demand before the first refresh.
			if (pointData == null) SyncPoints();
			base.Refresh();
		}
		#endregion

		#region private methods
		/// <summary>
		/// Sorting happens in place, so adjacent equal values mean duplicates.
		/// </summary>
		private double[] SortData(double[] vals)
		{
			Array.Sort(vals);
			for (int i = 1; i < vals.Length; i++)
				if (vals[i - 1] == vals[i])
				{
					throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Array members must be different."));
				}
			return vals;
		}


		/// <summary>
		/// Builds the grid from coordinates. Both coordinate arrays are sorted in place, so the
		/// caller's arrays are reordered, and a repeated coordinate throws. Entry 0 of each delta
		/// array stays 0 and entry i holds the gap to the previous coordinate. For x = {7, 1, 3}: x
		/// becomes {1, 3, 7}, minX = 1, deltas = {0, 2, 4}, maxX = 1 + 0 + 2 + 4 = 7.
		/// </summary>
		internal void SetGridData(double[] xvalues, double[] yvalues, double[,] zvalues)
		{
			if (xvalues == null || yvalues == null || zvalues == null)
				return;

			double[] x = SortData(xvalues);
			double[] y = SortData(yvalues);
			minXValue = x[0];
			minYValue = y[0];
			columnCountValue = x.Length;
			rowCountValue = y.Length;
			//Calculate delta array
			_columnDeltaArray = (double[])Array.CreateInstance(typeof(double), columnCountValue);
			_rowDeltaArray = (double[])Array.CreateInstance(typeof(double), rowCountValue);

			for (int i = 1; i < _columnDeltaArray.Length; i++)
				_columnDeltaArray[i] = x[i] - x[i - 1];
			for (int i = 1; i < _rowDeltaArray.Length; i++)
				_rowDeltaArray[i] = y[i] - y[i - 1];
			RecalculateMaxX();
			RecalculateMaxY();
			//Calc Z-coord
			if (zvalues.GetLength(0) == columnCountValue && zvalues.GetLength(1) == rowCountValue)
			{
				gridValues = (double[,])Array.CreateInstance(typeof(double), columnCountValue, rowCountValue);
				for (int i = 0; i < columnCountValue; i++)
					for (int j = 0; j < rowCountValue; j++)
						gridValues[i, j] = zvalues[i, j];
				// SyncPoints rebuilds only while pointsStale is false, so the flag is cleared
				// first. Clearing syncNeeded lets SyncProps recompute the cached ranges.
				pointsStale = false;
				syncNeeded = false;
				SyncPoints();
			}
		}

		/// <summary>
		/// Rebuilds points only when pointsStale is false, then sets it to true so later calls do
		/// nothing until a setter clears it again. A point's coordinate is minX plus the running
		/// sum of the deltas up to and including its own index. Points are stored column by column:
		/// with 3 rows, cell (2, 1) is at index 2*3 + 1 = 7.
		/// </summary>
		protected internal override void SyncPoints()
		{
			if (!pointsStale)
			{
				// The array is reallocated only when its size changes. Existing DepthPoint objects
				// are otherwise reused and overwritten.
				if (pointData == null || pointData.Length != columnCountValue * rowCountValue)
					pointData = (DepthPoint[])Array.CreateInstance(typeof(DepthPoint), columnCountValue * rowCountValue);

				double X = minXValue;

				for (int i = 0; i < columnCountValue; i++)
				{
					X += _columnDeltaArray[i];
					double Y = minYValue;
					for (int j = 0; j < rowCountValue; j++)
					{
						if (pointData[i * rowCountValue + j] == null)
							pointData[i * rowCountValue + j] = new DepthPoint();
						Y += _rowDeltaArray[j];
						pointData[i * rowCountValue + j].PosX = X;
						pointData[i * rowCountValue + j].PosY = Y;
						if (gridValues != null) pointData[i * rowCountValue + j].PosZ = gridValues[i, j];
						pointData[i * rowCountValue + j].sortIndex = i * rowCountValue + j;
					}
				}
				pointsStale = true;
				syncNeeded = false;
			}
		}

		protected internal override System.Drawing.RectangleF GetRectById(Int32 id)
		{
			Int32 x = C1.Win.DorviRoBase.ChartDrawing.c(id, rowCountValue);
			Int32 y = id % rowCountValue;
			double dx, dx2;
			if (x == 0)
			{
				if (_columnDeltaArray.Length == 1)
				{
					if (_columnDeltaArray[0] > 0)
					{
						dx = _columnDeltaArray[0];
						dx2 = _columnDeltaArray[0];
					}
					else
					{
						dx = 1;
						dx2 = 1;
					}
				}
				else
				{
					dx = _columnDeltaArray[1];
					dx2 = _columnDeltaArray[1];
				}
			}
			else if (x == CountX - 1)
			{
				dx = _columnDeltaArray[x];
				dx2 = _columnDeltaArray[x];
			}
			else
			{
				dx = _columnDeltaArray[x];
				dx2 = _columnDeltaArray[x + 1];
			}
			double dy, dy2;

			if (y == 0)
			{
				if (_rowDeltaArray.Length == 1)
				{
					if (_rowDeltaArray[0] > 0)
					{
						dy = _rowDeltaArray[0];
						dy2 = _rowDeltaArray[0];
					}
					else
					{
						dy = 1;
						dy2 = 1;
					}
				}
				else
				{
					dy = _rowDeltaArray[1];
					dy2 = _rowDeltaArray[1];
				}
			}
			else if (y == CountY - 1)
			{
				dy = _rowDeltaArray[y];
				dy2 = _rowDeltaArray[y];
			}
			else
			{
				dy = _rowDeltaArray[y];
				dy2 = _rowDeltaArray[y + 1];
			}

			return new System.Drawing.RectangleF((float)dx2, (float)dy, (float)dx, (float)dy2);
		}

		protected internal override double GetRowValueInternal(int i)
		{
			if (i >= 0 && i < CountY)
			{
				double y = minYValue;
				// The loop runs from 0 to i inclusive, so the offset in entry 0 is always
				// included. An index outside the range returns NaN. The cost is linear in the
				// index.
				for (int j = 0; j <= i; j++)
					y += _rowDeltaArray[j];
				return y;
			}
			return double.NaN;
		}

		protected internal override double GetColumnValueInternal(int j)
		{
			if (j >= 0 && j < CountX)
			{
				double x = minXValue;
				for (int i = 0; i <= j; i++)
					x += _columnDeltaArray[i];
				return x;
			}
			return double.NaN;
		}

		/// <summary>
		/// maxX = minX + sum of all deltas, so it matches the last point produced by SyncPoints.
		/// </summary>
		internal void RecalculateMaxX()
		{
			maxXValue = minXValue;
			if (_columnDeltaArray != null)
				for (int i = 0; i < _columnDeltaArray.Length; i++)
					maxXValue += _columnDeltaArray[i];
		}

		internal void RecalculateMaxY()
		{
			maxYValue = minYValue;
			if (_rowDeltaArray != null)
				for (int i = 0; i < _rowDeltaArray.Length; i++)
					maxYValue += _rowDeltaArray[i];
		}

		protected internal override void SyncProps()
		{
			// syncNeeded set to true means the cached ranges are current. Setters reset it to
			// false to force a recompute.
			if (!syncNeeded)
			{
				base.SyncProps();
				RecalculateMaxX();
				RecalculateMaxY();
			}
		}
		#endregion

		#region public Properties

		/// <summary>
		/// Overriden. Read-only.
		/// <returns>Returns a double value that represents the minimum value of the X coordinate.</returns>
		/// </summary>
		public override double MinX
		{
			// The stored minimum is the base for the running sums, so the first real coordinate is
			// that base plus delta[0].
			get { return base.MinX + _columnDeltaArray[0]; }
		}


		/// <summary>
		/// Overriden. Read-only.
		/// <returns>Returns a double value that represents the minimum value of the Y coordinate.</returns>
		/// </summary>
		public override double MinY
		{
			// The first real row coordinate is the stored minimum plus delta[0].
			get { return base.MinY + _rowDeltaArray[0]; }
		}

		#endregion

		protected internal override double[] GetColumnValues()
		{
			double[] ret = (double[])Array.CreateInstance(typeof(double), ColumnCount);
			// Produces the same values as GetColumnValueInternal, computed in one pass.
			ret[0] = minXValue + _columnDeltaArray[0];
			for (int i = 1; i < ColumnCount; i++)
				ret[i] = ret[i - 1] + _columnDeltaArray[i];
			return ret;
		}

		protected internal override double[] GetRowValues()
		{
			double[] ret = (double[])Array.CreateInstance(typeof(double), RowCount);
			ret[0] = minYValue + _rowDeltaArray[0];
			for (int i = 1; i < RowCount; i++)
				ret[i] = ret[i - 1] + _rowDeltaArray[i];
			return ret;
		}
	}

	/// <summary>
	/// Holds the parameters of a point series.
	/// </summary>
	[TypeConverter(typeof( System.ComponentModel.ExpandableObjectConverter ))]
	public class Chart3DPointSeries
	{
		/// <summary>
		/// Position of this series' first point in the owner's flat pointData array.
		/// </summary>
		internal Int32 startIndex;
		/// <summary>
		/// -1 means not yet looked up. Index resolves it from the owner's collection on first use.
		/// </summary>
		internal Int32 index = -1;
		internal Chart3DDataSetPoint owner;
		internal String label = "";
		internal Chart3DPoint[] points = new Chart3DPoint[0];
		internal bool connected;
		internal bool visible = true;
		/// <summary>
		/// -1 means no slot in the chart's style collection has been assigned yet.
		/// </summary>
		internal Int32 styleIndex = -1;
		/// <summary>
		/// Holds the style only while the series has no parent chart data. Once attached, the style
		/// lives in the chart's style collection and this field is set back to null.
		/// </summary>
		internal Chart3DStyle style;

		internal int npoints
		{
			get
			{
				if (points == null)
					return 0;
				return points.Length;
			}
		}

		internal int Index
		{
			get
			{
				// The index is cached after the first lookup. Detaching from an owner resets it to
				// -1.
				if (index == -1 && owner != null)
					index = owner.SeriesCollection.IndexOf(this);
				if (owner == null)
					index = -1;
				return index;
			}
		}

		internal C1.Win.VeldeRix.Chart3DSymbolStyle SymbolStyle
		{
			get
			{
				EnsureStyleIndex();
				return this.owner.parentData.mCtrl.ChartGroups.ChartStyles.EnsureStyle(styleIndex).SymbolStyle;
			}
		}

		internal C1.Win.VeldeRix.Chart3DLineStyle LineStyle
		{
			get
			{
				EnsureStyleIndex();
				return this.owner.parentData.mCtrl.ChartGroups.ChartStyles.EnsureStyle(styleIndex).LineStyle;
			}
		}

		#region public Chart3DPointSeries

		/// <summary>
		/// Initializes a new instance of the Chart3DPointSeries class.
		/// </summary>
		public Chart3DPointSeries()
		{
		}

		/// <summary>
		/// Initializes a new instance of the Chart3DPointSeries class.
		/// </summary>
		/// <param name="parent">Parent data instance</param>
		internal Chart3DPointSeries(Chart3DDataSetPoint parent)
		{
			this.owner = parent;
			index = owner.SeriesCollection.IndexOf(this);
		}
		#endregion public Chart3DPointSeries

		#region private methods

		private void PropChanged()
		{
			if (owner != null)
				owner.NotifyChanges();
		}
		#endregion
		#region format converter
		public override string ToString()
		{
			return label;
		}
		#endregion format converter


		#region public properties

		/// <summary>
		/// Gets the series point number.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets the series point number.")]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Int32 Count
		{
			get
			{
				return this.npoints;
			}
		}

		/// <summary>
		/// Gets or sets the series label.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the series label.")]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public String Label
		{
			get { return label; }
			set { label = value; PropChanged(); }
		}

		/// <summary>
		/// Gets the series style.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets the series style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DStyle Style
		{
			// A detached series returns its own local style object, and an attached series returns
			// the shared one from the chart's collection.
			get
			{
				if (owner != null && owner.parentData != null)
				{
					EnsureStyleIndex();
					return this.owner.parentData.mCtrl.ChartGroups.ChartStyles.EnsureStyle(styleIndex);
				}
				else
				{
					if (style == null)
						style = new Chart3DStyle();
					return style;
				}
			}
		}

		/// <summary>
		/// Gets or sets the series visibility.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the series visibility.")]
		[XmlAttribute()]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Boolean Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					PropChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the series points are connected with lines.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets whether the series points are connected with lines.")]
		[DefaultValue(false)]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Boolean Connected
		{
			get
			{
				return connected;
			}
			set
			{
				if (connected != value)
				{
					connected = value;
					PropChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the series points.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets the series points.")]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DPoint[] Points
		{
			get { return points; }
			set
			{
				// Any replacement of the points rebuilds the owner's whole flat point array,
				// because the start offsets of later series shift.
				points = value;
				if (owner != null)
				{
					this.owner.RebuildPointIndex();
					this.owner.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets an item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DPoint this[int i]
		{
			get { return points[i]; }
			set
			{
				points[i] = value;
				if (owner != null)
				{
					this.owner.RebuildPointIndex();
					this.owner.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Hidden. Gets or sets the index of the series style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[XmlAttribute()]
		public int StyleIndex
		{
			get { return styleIndex; }
			set { styleIndex = value; }
		}
		#endregion public properties

		/// <summary>
		/// Picks the lowest style slot that no series in the same collection uses. If every slot is
		/// taken, it picks the next index past the end (styles.Count). Without a parent control,
		/// the index stays at -1.
		/// </summary>
		internal void EnsureStyleIndex()
		{
			if (styleIndex == -1)
			{
				Chart3DStylesCollection styles = null;
				if (owner != null && owner.parentData != null && owner.parentData.mCtrl != null)
					styles = owner.parentData.mCtrl.ChartGroups.ChartStyles;
				if (styles != null)
				{
					for (int i = 0; i < styles.Count; i++)
					{
						bool used = false;
						foreach (Chart3DPointSeries s in owner.SeriesCollection)
						{
							if (s.styleIndex == i)
							{
								used = true;
								break;
							}
						}
						if (!used)
						{
							styleIndex = i;
							break;
						}
					}
				}
				if (styleIndex == -1 && styles != null)
					styleIndex = styles.Count;
			}
		}
	}

	/// <summary>
	/// The Chart3DPointSeriesCollection type defines a collection of Chart3DPointSeries objects.
	/// </summary>
	[Editor(typeof(Chart3DPointSeriesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DPointSeriesCollection : CollectionBase
	{
		internal Chart3DDataSetPoint owner;
		internal Chart3DPointSeriesCollection()
		{
		}

		/// <summary>
		/// Gets the <see cref="Chart3DPointSeries"/> object that identifies a series at the specified index.
		/// </summary>
		/// <param name="i">The zero-based collection index.</param>
		public Chart3DPointSeries this[int i]
		{
			get { return (Chart3DPointSeries)InnerList[i]; }
		}

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="series">The series to search in the collection.</param>
		/// <returns>The index of value if found in the list; otherwise, -1.</returns>
		public int IndexOf(Chart3DPointSeries series)
		{
			return List.IndexOf(series);
		}

		/// <summary>
		/// Add the <see cref="Chart3DPointSeries"/> object to the collection.
		/// </summary>
		/// <param name="series">The series to add.</param>
		/// <returns>The object is added to the end of the SeriesCollection. The return value is the index of the new object.</returns>
		public int Add(Chart3DPointSeries series)
		{
			int i = List.Add(series);
			OnSeriesAdded(series, i);
			return i;
		}

		/// <summary>
		/// Inserts the <see cref="Chart3DPointSeries"/> object into the collection.
		/// </summary>
		/// <param name="index">The zero-based collection index at which <paramref name="series"/> should be inserted.</param>
		/// <param name="series">The series to insert.</param>
		public void Insert(int index, Chart3DPointSeries series)
		{
			List.Insert(index, series);
			OnSeriesAdded(series, index);
		}

		/// <summary>
		/// Determines whether the specified <see cref="Chart3DPointSeries">series</see> object
		/// is a member of the <see cref="Chart3DPointSeriesCollection">collection</see> object.
		/// </summary>
		/// <param name="series">The object to locate in the collection.</param>
		/// <returns>true if item is found in the collection; otherwise, false.</returns>
		public bool Contains(Chart3DPointSeries series)
		{
			return List.Contains(series);
		}

		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional <see cref="Array"/>, starting at the specified index of the target <paramref name="array"/>.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The zero-based relative index in array at which copying begins.</param>
		public void CopyTo(Chart3DPointSeries[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Removes the specified <see cref="Chart3DPointSeries"/> object from the <see cref="Chart3DPointSeriesCollection"/> object.
		/// </summary>
		/// <param name="series">The item to remove from the collection.</param>
		public void Remove(Chart3DPointSeries series)
		{
			List.Remove(series);
		}

		/// <summary>
		/// Adds the elements of an array of chart series to the end of the <see cref="Chart3DPointSeriesCollection"/>.
		/// </summary>
		/// <param name="series">The array of series.</param>
		public void AddRange(Chart3DPointSeries[] series)
		{
			if (series == null || series.Length == 0)
				return;
			int count = series.Length;
			// InnerList bypasses the OnInsert hooks, so the owner, style and notifications are
			// handled below. Default labels are not assigned on this path.
			InnerList.AddRange(series);
			if (owner != null && !owner.suppressNotifications)
			{
				for (int i = 0; i < count; i++)
				{
					Chart3DPointSeries s = series[i];
					s.owner = owner;
					// The series' own style is moved into the chart's collection. An entry already
					// found by IndexOf is reused; otherwise the style is appended.
					if (s.style != null && owner.parentData != null)
					{
						Chart3DStylesCollection styles = owner.parentData.mCtrl.ChartGroups.ChartStyles;
						s.styleIndex = styles.IndexOf(s.style);
						if (s.styleIndex == -1)
							s.styleIndex = styles.Add(s.style);
						s.style = null;
					}
				}
				owner.RebuildPointIndex();
				owner.NotifyChanges();
			}

		}

		/// <summary>
		/// Removes a range of elements from the list of series.
		/// </summary>
		/// <param name="index">The zero-based series index at which the range of elements to remove begins.</param>
		/// <param name="count">The number of elements to remove.</param>
		public void RemoveRange(int index, int count)
		{
			InnerList.RemoveRange(index, count);
			if (owner != null && !owner.suppressNotifications)
			{
				owner.RebuildPointIndex();
				owner.NotifyChanges();
			}
		}


		#region private methods
		private string GetSeriesLabel()
		{
			string n = "";
			for (int i = 0; ; i++)
			{
				// Returns the first "series N" label not already in use, starting from N = 0. The
				// search stops at Int16.MaxValue even if that label is taken.
				string s = "series " + i.ToString();
				bool ex = true;
				for (int j = 0; j < Count; j++)
					if (this[j] != null && this[j].Label == s)
					{
						ex = false;
						break;
					}
				if (ex || i >= Int16.MaxValue)
				{
					n = s;
					break;
				}
			}
			return n;
		}

		private void OnSeriesAdded(Chart3DPointSeries series, int index)
		{
			if (series.label.Length == 0)
				series.label = GetSeriesLabel();
		}
		#endregion

		#region overrided list changed routine
		/// <summary>
		/// Takes ownership before the base insert so that the label and style lookups during
		/// insertion can see the owner.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			Chart3DPointSeries s = null;
			if (value is Chart3DPointSeries)
			{
				s = (Chart3DPointSeries)value;
				s.owner = owner;
			}
			OnSeriesAdded(s, index);
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			// InsertSeriesAt sets suppressNotifications, so this rebuild is skipped while it
			// maintains pointData itself.
			if (owner != null && !owner.suppressNotifications)
			{
				owner.RebuildPointIndex();
				owner.NotifyChanges();
			}
		}

		protected override void OnRemove(int index, object value)
		{
			// A removed series loses its owner, so its later property changes no longer notify
			// this data set.
			if (value is Chart3DPointSeries)
			{
				((Chart3DPointSeries)value).owner = null;
			}
			base.OnRemove(index, value);
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (owner != null && !owner.suppressNotifications)
			{
				owner.RebuildPointIndex();
				owner.NotifyChanges();
			}
		}
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// gt.e() (a chart member in no part) is read as the notification the other handlers send.
			if (owner != null && owner.parentData != null && owner.parentData.mCtrl != null && !owner.suppressNotifications)
				owner.NotifyChanges();
		}
		#endregion
	}

	/// <summary>
	/// Provides simple data storage in the form of a set of 3-D points.
	/// </summary>
	[TypeConverter(typeof( System.ComponentModel.ExpandableObjectConverter ))]
	public class Chart3DDataSetPoint : Chart3DDataSet
	{
		/// <summary>
		/// Initializes a new instance of the <b>Chart3DDataSetPoint</b> class.
		/// </summary>
		public Chart3DDataSetPoint()
			: base(DataLayoutEnum.PointData)
		{
			// The collection needs a back reference so that inserts and removes can rebuild this
			// set's point index.
			seriesCollection.owner = this;
		}

		#region internal fields
		/// <summary>
		/// Set by InsertSeriesAt so that the collection's insert hooks do not rebuild the point
		/// array while it is being patched by hand.
		/// </summary>
		internal bool suppressNotifications = false;
		internal Chart3DPointSeriesCollection seriesCollection = new Chart3DPointSeriesCollection();
		#endregion


		[C1.Util.Localization.LocalizedDescription("Gets point series collection")]
		[C1.Win.DorviRoBase.SerializedType(typeof(C1.Win.VeldeRix.Chart3DPointSeries))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Chart3DPointSeriesCollection SeriesCollection
		{
			get
			{
				return seriesCollection;
			}
		}

		/// <summary>
		/// Also re-attaches every series to this owner. In pointData, sortIndex holds the series
		/// index and Index holds the point's index within its series.
		/// </summary>
		internal void RebuildAllPoints()
		{
			int arrsz = 0;
			foreach (Chart3DPointSeries s in SeriesCollection)
			{
				s.owner = this;
				if (s.points != null)
					arrsz += s.points.Length;
			}

			pointData = (DepthPoint[])Array.CreateInstance(typeof(DepthPoint), arrsz);
			int j = 0;
			for (int ser_i = 0; ser_i < SeriesCollection.Count; ser_i++)
			{
				Chart3DPointSeries s = SeriesCollection[ser_i];
				s.startIndex = j;
				if (s.points != null)
				{
					for (int i = 0; i < s.points.Length; i++)
					{
						pointData[j] = new DepthPoint(s.points[i]);
						pointData[j].sortIndex = ser_i;
						pointData[j].Index = i;
						j++;
					}
				}
			}
			syncNeeded = false;
		}

		/// <summary>
		/// Same rebuild as RebuildAllPoints, but it also refreshes each series' cached index
		/// instead of its owner.
		/// </summary>
		internal void RebuildPointIndex()
		{
			int arrsz = 0;
			foreach (Chart3DPointSeries s in SeriesCollection)
				if (s.points != null)
					arrsz += s.points.Length;

			pointData = (DepthPoint[])Array.CreateInstance(typeof(DepthPoint), arrsz);
			int j = 0;
			for (int ser_i = 0; ser_i < SeriesCollection.Count; ser_i++)
			{
				Chart3DPointSeries s = SeriesCollection[ser_i];
				s.startIndex = j;
				if (s.points != null)
				{
					for (int i = 0; i < s.points.Length; i++)
					{
						pointData[j] = new DepthPoint(s.points[i]);
						pointData[j].sortIndex = ser_i;
						pointData[j].Index = i;
						j++;
					}
				}
				s.index = ser_i;
			}
			syncNeeded = false;
		}

		protected internal override void Refresh()
		{
			RebuildAllPoints();
			base.Refresh();
		}

		/// <summary>
		/// Adds a series of points into the <see cref="SeriesCollection">series collection</see>.
		/// </summary>
		/// <param name="points">Array of points to add.</param>
		/// <returns>The series index.</returns>
		public int AddSeries(Chart3DPoint[] points)
		{
			int index = SeriesCollection.Count;
			InsertSeriesAt(index, points);
			NotifyChanges();
			return index;
		}

		/// <summary>
		/// Points of the other series keep their relative order, and the new points of this series
		/// are appended at the end. Because points are matched by sortIndex, their order in
		/// pointData does not follow series order.
		/// </summary>
		internal void ReplaceSeriesPoints(Int32 index, Chart3DPoint[] px)
		{
			int arrsz;
			int j = 0;
			int oldarrsz = 0;
			if (pointData != null)
				oldarrsz = pointData.Length;
			Chart3DPointSeries series = SeriesCollection[index];
			// The new size is the old total minus this series' old count plus the new count. For
			// example, 10 - 3 + 5 = 12.
			arrsz = oldarrsz - series.npoints + px.Length;
			DepthPoint[] arr = (DepthPoint[])Array.CreateInstance(typeof(DepthPoint), arrsz);
			if (pointData != null)
			{
				for (int i = 0; i < oldarrsz; i++)
				{
					if (pointData[i].sortIndex != index)
					{
						arr[j] = pointData[i];
						j++;
					}
				}
			}
			for (int i = 0; i < px.Length; i++)
			{
				arr[i + j] = new DepthPoint(px[i]);
				arr[i + j].sortIndex = index;
				arr[i + j].Index = i;
			}
			pointData = arr;
			series.points = px;
			syncNeeded = false;
		}

		/// <summary>
		/// The new series' points always go at the end of pointData, whatever its collection index.
		/// Its startIndex is therefore the old array length.
		/// </summary>
		internal void InsertSeriesAt(Int32 index, Chart3DPoint[] px)
		{
			Chart3DPointSeries series = new Chart3DPointSeries(this);
			series.startIndex = 0;
			series.points = px;

			if (pointData != null)
				series.startIndex = pointData.Length;
			DepthPoint[] arr = (DepthPoint[])Array.CreateInstance(typeof(DepthPoint), series.startIndex + series.npoints);
			if (pointData != null)
			{
				for (int i = 0; i < series.startIndex; i++)
					arr[i] = pointData[i];
			}
			pointData = arr;

			suppressNotifications = true;
			SeriesCollection.Insert(index, series);
			suppressNotifications = false;

			// Existing points of series at or after the insert position now belong to a series one
			// place further along, so their sortIndex is shifted by one. The new points are
			// written after this shift so they are not moved themselves.
			for (int i = 0; i < series.startIndex; i++)
				if (pointData[i].sortIndex >= index)
					pointData[i].sortIndex++;

			for (int i = 0; i < series.npoints; i++)
			{
				pointData[i + series.startIndex] = new DepthPoint(px[i]);
				pointData[i + series.startIndex].sortIndex = index;
				pointData[i + series.startIndex].Index = i;
			}
			syncNeeded = false;
		}


		/// <summary>
		/// Removes the series at the specified index.
		/// </summary>
		/// <param name="index">Series index.</param>
		public void RemoveSeries(Int32 index)
		{
			if (SeriesCollection.Count == 0)
				return;
			// The indexer throws for an out-of-range index rather than returning null.
			if (SeriesCollection[index] == null)
				return;
			// RemoveAt goes through OnRemoveComplete, which rebuilds pointData.
			SeriesCollection.RemoveAt(index);
			syncNeeded = false;
			NotifyChanges();
		}

		protected internal override Win.VeldeRix.Chart3DSymbolStyle GetSStyleByHash(Int32 hashvalue)
		{
			return seriesCollection[hashvalue].SymbolStyle;
		}

		protected internal override C1.Win.VeldeRix.Chart3DLineStyle GetLStyleByHash(Int32 hashvalue)
		{
			return seriesCollection[hashvalue].LineStyle;
		}

		protected internal override Int32 GetColumnByPointIndex(Int32 pointIndex)
		{
			return this.PointData[pointIndex].Index;
		}

		protected internal override Int32 GetRowByPointIndex(Int32 pointIndex)
		{
			// For point data, "row" means the series index and "column" means the point's position
			// in its series.
			return this.PointData[pointIndex].sortIndex;
		}

		protected internal override void SyncProps()
		{
			if (!syncNeeded && pointData != null && pointData.Length != 0)
			{
				// Starting from NaN lets UpdateRange take the first point as both minimum and
				// maximum. With no points, the previous ranges are kept.
				minXValue = Double.NaN;
				minYValue = Double.NaN;
				minZValue = Double.NaN;
				maxXValue = Double.NaN;
				maxYValue = Double.NaN;
				maxZValue = Double.NaN;

				foreach (DepthPoint p in pointData)
				{
					if (p == null)
						continue;
					this.UpdateRange(p.PosX, ref minXValue, ref maxXValue);
					this.UpdateRange(p.PosY, ref minYValue, ref maxYValue);
					this.UpdateRange(p.PosZ, ref minZValue, ref maxZValue);
				}
				syncNeeded = true;
			}
		}

		/// <summary>
		/// Read-only. Returns a double value that determines the smallest value of the x-coordinate property.
		/// </summary>
		public override double MinX
		{
			get
			{
				SyncProps();
				return minXValue;
			}
		}

		/// <summary>
		/// Read-only. Returns a double value that determines the smallest value of the y-coordinate property.
		/// </summary>
		public override double MinY
		{
			get
			{
				SyncProps();
				return minYValue;
			}
		}

		/// <summary>
		/// Read-only. Returns a double value that determines the smallest value of the z-coordinate property.
		/// </summary>
		public override double MinZ
		{
			get
			{
				SyncProps();
				return minZValue;
			}
		}

		/// <summary>
		/// Read-only. Returns a double value that determines the largest value of the x-coordinate property.
		/// </summary>
		public override double MaxX
		{
			get
			{
				SyncProps();
				return maxXValue;
			}
		}

		/// <summary>
		/// Read-only. Returns a double value that determines the largest value of the y-coordinate property.
		/// </summary>
		public override double MaxY
		{
			get
			{
				SyncProps();
				return maxYValue;
			}
		}

		/// <summary>
		/// Read-only. Returns a double value that determines the largest value of the z-coordinate property.
		/// </summary>
		public override double MaxZ
		{
			get
			{
				SyncProps();
				return maxZValue;
			}
		}

		internal Chart3DPointSeries FindSeriesByLabel(string name)
		{
			foreach (Chart3DPointSeries s in seriesCollection)
				if (s.Label == name) return s;
			return null;
		}

		/// <summary>
		/// Gets the specified data points.
		/// </summary>
		/// <param name="ser">Series index.</param>
		/// <param name="num">Point index.</param>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Chart3DPoint this[int ser, int num]
		{
			get
			{
				DepthPoint p = base.GetPoint(ser, num);
				return new Chart3DPoint(p.PosX, p.PosY, p.PosZ);
			}
			set
			{
				DepthPoint p = base.GetPoint(ser, num);
				p.PosX = value.X;
				p.PosY = value.Y;
				p.PosZ = value.Z;
				SeriesCollection[ser].points[num] = value;
				// Editing a point can move the ranges, so they are recomputed on next access.
				syncNeeded = false;
				NotifyChanges();
			}
		}

		/// <value>
		/// Gets or sets the parent chart data.
		/// </value>
		internal override Chart3DData Parent
		{
			get
			{
				return base.Parent;
			}
			set
			{
				// On detach, each series copies the shared style into its local field and drops
				// its index, so the style is kept without a parent.
				if (value == null && parentData != null)
				{
					foreach (Chart3DPointSeries s in seriesCollection)
					{
						s.style = s.Style;
						s.StyleIndex = -1;
					}
				}
				base.Parent = value;
				// On attach, locally held styles are registered with the chart, and series without
				// one get a free slot.
				if (parentData != null)
				{
					foreach (Chart3DPointSeries s in seriesCollection)
					{
						if (s.style != null)
						{
							Chart3DStylesCollection styles = parentData.mCtrl.ChartGroups.ChartStyles;
							s.styleIndex = styles.IndexOf(s.style);
							if (s.styleIndex == -1)
								s.styleIndex = styles.Add(s.style);
							s.style = null;
						}
						else
							s.EnsureStyleIndex();
					}
				}
			}
		}

		/// <summary>
		/// Flat offset as if series were stored in collection order: num plus the counts of all
		/// earlier series. For counts {4, 3} and (1, 2), the offset is 4 + 2 = 6.
		/// </summary>
		internal int GetSeriesPointOffset(int serIndex, int num)
		{
			int res = num;
			for (int i = 0; i < serIndex; i++)
				res += SeriesCollection[i].Count;
			return res;
		}

		/// <summary>
		/// Returns a point object by series and point indexes.
		/// </summary>
		/// <param name="serIndex">Series index.</param>
		/// <param name="num">Point index.</param>
		protected internal override object GetPointInternal(int serIndex, int num)
		{
			if (serIndex < 0 || serIndex >= seriesCollection.Count)
				return null;
			if (num < 0 || num >= seriesCollection[serIndex].Count)
				return null;
			int index = serIndex;
			// Searches by the (series, point) pair because pointData is not kept in series order.
			// An in-range request not found in pointData throws.
			for (int i = 0; i < PointData.Length; i++)
				if (index == PointData[i].sortIndex && PointData[i].Index == num)
					return PointData[i];
			throw new System.IndexOutOfRangeException();
		}
	}
}
