using System;
using System.ComponentModel;
using C1.Util.Localization;
using System.Drawing;
using System.Xml.Serialization;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Represents data set that has a regularly spaced X and Y components and arbitrary Z components.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataSetIrGrid : Chart3DDataSetGrid
	{
		/// <summary>
		/// Per-column spacing. Element i is the distance from column i-1 to column i; element 0 is
		/// added to OriginX before the first column, so column i sits at OriginX plus the sum of
		/// elements 0..i.
		/// </summary>
		private double[] _deltaColumn;
		/// <summary>
		/// Per-row spacing, laid out the same way as _deltaColumn but measured from OriginY.
		/// </summary>
		private double[] _deltaRow;

		#region Constructors
		internal Chart3DDataSetIrGrid()	
		{
			DataLayout = DataLayoutEnum.IrGridData;
		}

		/// <summary>
		/// Constructs irreqular grid data set based on Z double array.
		/// </summary>
		/// <param name="xvalues">Array of Xs.</param>
		/// <param name="yvalues">Array of Ys.</param>
		/// <param name="zvalues">Two-dimensional array of Zs.</param>
		public Chart3DDataSetIrGrid(double[] xvalues, double[] yvalues, double[,] zvalues)
		{
			DataLayout = DataLayoutEnum.IrGridData;
			SetData(xvalues, yvalues, zvalues);
		}

		/// <summary>
		/// Constructs irreqular grid data set based on Z float array.
		/// </summary>
		/// <param name="xvalues">Array of Xs.</param>
		/// <param name="yvalues">Array of Ys.</param>
		/// <param name="zvalues">Two-dimensional array of Zs.</param>
		public Chart3DDataSetIrGrid(float[] xvalues, float[] yvalues, float[,] zvalues)
		{
			DataLayout = DataLayoutEnum.IrGridData;
			// A null array leaves the set empty rather than throwing.
			if(xvalues == null || yvalues == null || zvalues == null)
				return;
			// prepare arrays for sort
			int i,j;
			// Widens every array to double so the shared SetData path sorts and checks all
			// overloads the same way.
			double[] xvalues_d = (double[])Array.CreateInstance(typeof(double),xvalues.Length);
			for(i = 0; i < xvalues_d.Length; i++)
				xvalues_d[i] = xvalues[i];
			double[] yvalues_d = (double[])Array.CreateInstance(typeof(double),yvalues.Length);
			for(i = 0; i < yvalues_d.Length; i++)
				yvalues_d[i] = yvalues[i];
			double[,] zvalues_d = (double[,])Array.CreateInstance(typeof(double),
				zvalues.GetLength(0), zvalues.GetLength(1));
			for(i = 0; i < zvalues.GetLength(0); i++)
				for(j = 0; j < zvalues.GetLength(1); j++)
					zvalues_d[i,j] = zvalues[i,j];
			SetData(xvalues_d, yvalues_d, zvalues_d);
		}

		/// <summary>
		/// Constructs irreqular grid data set based on Z double[] or Z double[,] arrays.
		/// </summary>
		/// <param name="xvalues">Array of Xs.</param>
		/// <param name="yvalues">Array of Ys.</param>
		/// <param name="zvalues">Array of Zs.</param>
		public Chart3DDataSetIrGrid(double[] xvalues, double[] yvalues, object zvalues)
		{
			DataLayout = DataLayoutEnum.IrGridData;
			// prepare array for sort
			double[,] zvalues_d = null;
			// A one-dimensional zvalues is read as jagged rows. Short rows are padded with Hole up
			// to the longest row, so {{1,2},{3}} becomes {{1,2},{3,Hole}}. Any input that is not
			// an array, or has a higher rank, leaves zvalues_d null and SetData returns without
			// change.
			if(zvalues is System.Array)
			{
				System.Array zv = zvalues as System.Array;
				if(zv.Rank == 1)
				{
					double[][] tmpvalues = ToDoubleJagged(zvalues, true);
					if(tmpvalues != null)
					{
						int m = tmpvalues.Length,n = 0;
						for(int i = 0; i < m; i++)
							if(n < tmpvalues[i].Length)
								n = tmpvalues[i].Length;
						zvalues_d = new double[m,n];
						for(int i = 0; i < m; i++)
						{
							int l = tmpvalues[i].Length;
							for(int j = 0; j < n; j++)
								if(j < l && !IsHole(tmpvalues[i][j]))
									zvalues_d[i,j] = tmpvalues[i][j];
								else
									zvalues_d[i,j] = Hole;
						}
					}
				}
				else if(zv.Rank == 2)
					zvalues_d = ToDoubleMatrix(zvalues, true);
			}
			SetData(xvalues, yvalues, zvalues_d);
		}
		#endregion Constructors
		/// <summary>
		/// Internal set or get the distance between data points columns.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		]
		public string ColumnDeltaData
		{
			get{return Chart3DData.DoubleArrayToString(_deltaColumn);}
			set{_deltaColumn = Chart3DData.StringToDoubleArray(value);}
		}

		/// <summary>
		/// Internal set or get the distance between data points rows.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		]
		public string RowDeltaData
		{
			get{return Chart3DData.DoubleArrayToString(_deltaRow);}
			set{_deltaRow = Chart3DData.StringToDoubleArray(value);}
		}

		#region public props
		/// <summary>
		/// Gets or sets column step.
		/// </summary>
		[
		Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override double ColumnDelta
		{
			get{return base.ColumnDelta;}
			set{base.ColumnDelta = value;}
		}

		/// <summary>
		/// Gets or sets row step.
		/// </summary>
		[
		Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)		
		]
		public override double RowDelta
		{
			get{return base.RowDelta;}
			set{base.RowDelta = value;}
		}

		/// <summary>
		/// Gets or set array of distances between data columns.
		/// </summary>
		[
		C1Description("Gets or set array of distances between data columns."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        TypeConverter(typeof(System.ComponentModel.TypeConverter))
		]
		public double[] ColumnDeltaArray
		{
			get{return _deltaColumn;}
			set
			{
				// Element 0 may be zero but never negative; every later element must be strictly
				// positive so column positions keep rising.
				if(!EnsurePositiveDecArray(value))
					throw new ArgumentException(Localizer.GetString("Array members must have positive values"));
				// Only the spacing can change here. The length must match the current column
				// count.
				if(_deltaColumn.Length == value.Length)
				{
					_deltaColumn = value;
					// Clearing PointsValid first makes SyncPoints rebuild every point from the new
					// spacing.
					PointsValid = false;
					SyncPoints();
					NotifyChanges();
				}
				else
					throw new ArgumentException(Localizer.GetString("Array length must be ") + ColumnCount);
			}
		}

		/// <summary>
		/// Gets or set array of distances between data rows.
		/// </summary>
		[
		C1Description("Gets or set array of distances between data rows."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        TypeConverter(typeof(System.ComponentModel.TypeConverter))
		]
		public double[] RowDeltaArray
		{
			get{return _deltaRow;}
			set
			{
				if(!EnsurePositiveDecArray(value))
					throw new ArgumentException(Localizer.GetString("Array members must have positive values"));
				if(_deltaRow.Length == value.Length)
				{
					_deltaRow = value;
					PointsValid = false;
					SyncPoints();
					NotifyChanges();
				}
				else
					throw new ArgumentException(Localizer.GetString("Array length must be ") + RowCount);
			}
		}

		/// <summary>
		/// Internal usage. Sets or gets columns count.
		/// </summary>
		protected internal override int CountX
		{
			get{return base.CountX;}
			set
			{
				// When the column count changes, the spacing array is resized to match. Existing
				// entries are kept, and new slots copy element 0 of the new array. That element is
				// already filled unless the old array was null or empty, in which case it is 0.
				if(value != CountX && value > 0)
				{
					double[] newarray = (double[])Array.CreateInstance(typeof(double),value);
					for(int i = 0; i<newarray.Length; i++)
						if(_deltaColumn != null && i < _deltaColumn.Length)
							newarray[i] = _deltaColumn[i];
						else
							newarray[i] = newarray[0];
					_deltaColumn = newarray;
				}
				// This runs after the resize so _deltaColumn already has CountX entries when the
				// base reacts to the new count.
				base.CountX = value;
			}
		}

		/// <summary>
		/// Internal usage. Sets or gets rows count.
		/// </summary>
		protected internal override int CountY 
		{
			get{return base.CountY;}
			set
			{
				// Same resize rule as CountX, applied to the row spacing.
				if(value != CountY && value > 0)
				{
					double[] newarray = (double[])Array.CreateInstance(typeof(double),value);
					for(int i = 0; i<newarray.Length; i++)
						if(_deltaRow != null && i < _deltaRow.Length)
							newarray[i] = _deltaRow[i];
						else
							newarray[i] = newarray[0];
					_deltaRow = newarray;
				}
				base.CountY = value;
			}
		}
		#endregion public props

		private bool EnsurePositiveDecArray(double[] arr)
		{
			// A null array is not accepted here; arr.Length throws.
			for(int i=0; i<arr.Length; i++)
				if(arr[i] < 0 || (i!=0 && arr[i] == 0))
					return false;
			return true;
		}

		/// <summary>
		/// This method returns the "x" value of data field starting from 0.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <returns>The double value.</returns>
		public double GetRowValue(int row)
		{
			return GetRowValueInternal(row);
		}

		/// <summary>
		/// This method returns the "z" value of data field starting from 0.
		/// </summary>
		/// <param name="col">The col.</param>
		/// <returns>The double value.</returns>
		public double GetColumnValue(int col)
		{
			return GetColumnValueInternal(col);
		}

		/// <summary>
		/// Internal usage. Refreshes osinternal data in the object.
		/// </summary>
		protected internal override void Refresh()
		{
			if(PointArray == null)
				SyncPoints();
			base.Refresh ();
		}

		// auxilary functions for the initialization
		private double[] SortArr(double[] arr)
		{
			// Sorts the caller's array in place. Two equal values would give a zero spacing, so
			// they are rejected.
			Array.Sort(arr);
			for(int i = 1; i < arr.Length; i++)
				if(arr[i-1] == arr[i])
					throw new ArgumentException(Localizer.GetString("Array members must be different."));
			return arr;
		}

		/// <summary>
		/// Internal usage.
		/// </summary>
		internal void SetData(double[] xvalues, double[] yvalues, double[,] zvalues)
		{
			if(xvalues == null || yvalues == null || zvalues == null)
				return;
			// A null input returns earlier, but an empty x or y reaches x[0] and throws.
			double[] x = SortArr(xvalues), y = SortArr(yvalues);
			// The origin is the smallest value and element 0 of each spacing array stays 0, so the
			// first column lands exactly on x[0]. For x = {1,3,4}, spacing is {0,2,1} and the
			// columns fall at 1, 3 and 4.
			OriginX = x[0];
			OriginY = y[0];
			ColumnTotal = x.Length;
			RowTotal = y.Length;
			// prepare arrays
			_deltaColumn = (double[])Array.CreateInstance(typeof(double),ColumnTotal);
			_deltaRow = (double[])Array.CreateInstance(typeof(double),RowTotal);
			int i = 1;
			for(; i < _deltaColumn.Length; i++)
				_deltaColumn[i] = x[i]-x[i-1];
			for(i = 1; i < _deltaRow.Length; i++)
				_deltaRow[i] = y[i]-y[i-1];
			UpdateMaxX();
			UpdateMaxY();
			// Z values are copied only when the matrix is columns by rows. On a mismatch the axes
			// and spacing are still updated, but the existing grid and points are kept.
			if(zvalues.GetLength(0) == ColumnTotal && zvalues.GetLength(1) == RowTotal)
			{
				GridValues=(double[,])Array.CreateInstance(typeof(double),ColumnTotal,RowTotal);
				for (i=0; i<ColumnTotal; i++)
					for (int j=0; j<RowTotal; j++)
						GridValues[i,j] = zvalues[i,j];
				PointsValid = false;
				PropsValid = false;
				SyncPoints();
			}
		}

		#region internal 
		protected internal override void SyncPoints()
		{
			if(!PointsValid)
			{
				// The point array is reused while its size matches, so ScenePoint instances
				// survive a rebuild.
				if(PointArray == null || PointArray.Length != ColumnTotal*RowTotal)
					PointArray = new ScenePoint[ColumnTotal*RowTotal];
				double x = OriginX, y;
				for(int i=0; i<ColumnTotal; i++)
				{
					// x grows before the first use, so column 0 is at OriginX + _deltaColumn[0].
					// This matches GetColumnValueInternal.
					x+=_deltaColumn[i];
					y = OriginY;
					for(int j = 0; j<RowTotal; j++)
					{
						// Points are stored column-major with index i*RowTotal+j, and that same
						// index is written to tieBreak.
						if(PointArray[i*RowTotal+j] == null)
							PointArray[i*RowTotal+j] = new ScenePoint();
						y+=_deltaRow[j];
						PointArray[i*RowTotal+j].X = x;
						PointArray[i*RowTotal+j].Y = y;
						if(GridValues != null)
							PointArray[i*RowTotal+j].Z = GridValues[i,j];
						PointArray[i*RowTotal+j].tieBreak = i*RowTotal+j;
					}
				}
				PointsValid = true;
				// Moving the points makes the cached ranges stale, so SyncProps must recompute
				// them.
				PropsValid = false;
			}
		}

		protected internal override RectangleF GetRectById(int id)
		{
			// Splits the flat point index back into a column and a row, using the same layout as
			// SyncPoints.
			int i = id/RowTotal,j=id%RowTotal;
			double width, leftx;
			// Element 0 of the spacing array is an offset from the origin, not a gap, so the first
			// column borrows the gap to column 1. A lone column uses its offset, or 1 when that
			// offset is 0.
			if(i==0)
			{
				if(_deltaColumn.Length == 1)
				{
					// only one column
					if(_deltaColumn[0] > 0)
					{
						width = _deltaColumn[0];
						leftx = _deltaColumn[0];
					}
					else
					{
						width = 1;
						leftx = 1;
					}
				}
				else
				{
					width = _deltaColumn[1];
					leftx = _deltaColumn[1];
				}
			}
			else if(i == CountX-1)
			{
				width = _deltaColumn[i];
				leftx = _deltaColumn[i];
			}
			else
			{
				width = _deltaColumn[i];
				leftx = _deltaColumn[i+1];
			}
			double height, topy;
			if(j==0)
			{
				if(_deltaRow.Length == 1)
				{
					if(_deltaRow[0] > 0)
					{
						height = _deltaRow[0];
						topy = _deltaRow[0];
					}
					else
					{
						height = 1;
						topy = 1;
					}
				}
				else
				{
					height = _deltaRow[1];
					topy = _deltaRow[1];
				}
			}
			else if(j == CountY-1)
			{
				height = _deltaRow[j];
				topy = _deltaRow[j];
			}
			else
			{
				height = _deltaRow[j];
				topy = _deltaRow[j+1];
			}
			// Left and right extents are passed as X and Width, and top and bottom as Height and
			// Y, in RectangleF argument order.
			return new RectangleF((float)leftx,(float)height,(float)width,(float)topy);
		}

		protected internal override double GetRowValueInternal(int i)
		{
			// An out-of-range index returns NaN rather than throwing.
			if(i<0 || i >= CountY)
				return double.NaN;
			double y = OriginY;
			// include i as y point is processing (>,not >=)
			for(int j = 0; j<=i; j++)
			{
				y+=_deltaRow[j];
			}
			return y;
		}

		protected internal override double GetColumnValueInternal(int j)
		{
			if(j<0 || j >= CountX)
				return double.NaN;
			double x = OriginX;
			for(int i = 0; i<=j; i++)
			{
				x+=_deltaColumn[i];
			}
			return x;
		}

		internal void UpdateMaxX()
		{
			// The maximum is the origin plus the sum of all spacing, which is the position of the
			// last column.
			MaxXValue = OriginX;
			if(_deltaColumn != null)
				for (int i = 0; i < _deltaColumn.Length; i++)
					MaxXValue += _deltaColumn[i];
		}

		internal void UpdateMaxY()
		{
			MaxYValue = OriginY;
			if(_deltaRow != null)
				for (int i = 0; i < _deltaRow.Length; i++)
					MaxYValue += _deltaRow[i];
		}

		protected internal override void SyncProps()
		{
			if(!PropsValid)
			{
				// The base recomputes its ranges first; the maxima are then replaced with the
				// values derived from the spacing.
				base.SyncProps ();
				UpdateMaxX();
				UpdateMaxY();
			}
		}

		/// <summary>
		/// Minimal X value.
		/// </summary>
		public override double MinX
		{
			// Adds the element-0 offset so the minimum matches the position of the first column.
			get {return base.MinX+_deltaColumn[0];}
		}

		/// <summary>
		/// Minimal Y value.
		/// </summary>
		public override double MinY
		{
			get {return base.MinY+_deltaRow[0];}
		}
		#endregion internal

		protected internal override double[] GetColumnValues()
		{
			// Builds a running sum of the spacing, giving the same positions as
			// GetColumnValueInternal in one pass.
			double[] values = (double[])Array.CreateInstance(typeof(double),ColumnCount);
			values[0] = OriginX + _deltaColumn[0];
			for(int i=1; i<ColumnCount; i++)
			{
				values[i] = values[i-1] + _deltaColumn[i];
			}
			return values;
		}

		protected internal override double[] GetRowValues()
		{
			double[] values = (double[])Array.CreateInstance(typeof(double),RowCount);
			values[0] = OriginY + _deltaRow[0];
			for(int i=1; i<RowCount; i++)
			{
				values[i] = values[i-1] + _deltaRow[i];
			}
			return values;
		}
	}
}
