/*
 * Holds a 3D chart's data set, which is a point, regular grid or irregular grid set, together with
 * an optional contour array, and reports every change to the owning control. It also converts
 * between data coordinates, screen coordinates and data indices. Changing the layout replaces the
 * data set, and the Set property keeps each data set's Parent pointing back here. Contour values
 * read from a serialized string are held as pending values until a grid exists to size them, and
 * the ContourData getter rebuilds them on first read. Files are loaded and saved either through
 * the XML Serializer or through a whitespace-delimited text format handled by the nested
 * Chart3DDataFile.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Text;

using C1.Win.VeldeRix;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Specifies point data in 3DChart.
	/// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Chart3DData : INotifyChanges, IMemberTypeEncoder
	{
        /// <summary>
        /// The active data set; its concrete type decides the layout, and Set keeps its Parent
        /// pointing back to this object.
        /// </summary>
        private Chart3DDataSet _dataSet;
		/// <summary>
		/// Optional contour values, one per grid node, with the first index running over columns
		/// and the second over rows, as RebuildContourFromPending and SetJaggedContourData fill
		/// them.
		/// </summary>
		private double[,] _contourData;
		/// <summary>
		/// Flat values parsed from ContourDataString, held until RebuildContourFromPending can size
		/// them against the grid; null means nothing is pending.
		/// </summary>
		private double[] _serializeData = null;
		/// <summary>
		/// Owning control; while it is null, NotifyChanges does nothing and the Layout getter never
		/// creates the sample grid.
		/// </summary>
		private VeldeRix _ctrl = null;


        #region IMemberTypeEncoder Members

        /// <summary>
        /// Maps a data set instance to its type name; the irregular grid is tested first because it
        /// derives from Chart3DDataSetGrid and would otherwise be reported as a regular grid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public string TypeToString(object member)
        {
            if (member is Chart3DDataSetIrGrid)
                return "Chart3DDataSetIrGrid";
            if (member is Chart3DDataSetGrid)
                return "Chart3DDataSetGrid";
            if (member is Chart3DDataSetPoint)
                return "Chart3DDataSetPoint";
            // Any other object, including null, maps to an empty string.
            return string.Empty;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public Type StringToType(string member)
        {
            // Inverse of TypeToString; an unknown name yields null.
            switch (member)
            {
                case "Chart3DDataSetIrGrid":
                    return typeof(Chart3DDataSetIrGrid);
                case "Chart3DDataSetGrid":
                    return typeof(Chart3DDataSetGrid);
                case "Chart3DDataSetPoint":
                    return typeof(Chart3DDataSetPoint);
            }
            return null;

        }
        #endregion

        internal VeldeRix mCtrl
		{
			get{return _ctrl;}
			set{_ctrl = value;}
		}
		#region constructor
		/// <summary>
		/// Leaves Set null; the Layout getter then reports GridData, or creates the sample grid
		/// when a design-mode control is attached.
		/// </summary>
		internal Chart3DData()
		{
		}

		internal Chart3DData(Chart3DDataSet dataSet)
		{
			this.Set = dataSet;
		}
		#endregion

		#region property

		/// <summary>
		/// Gets or set data layout.
		/// </summary>
		[
		DescriptionText("Gets or set data layout."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.All)
		]
		public DataLayoutEnum Layout
		{
			// In design mode with no data set yet, reading Layout builds the 11 by 11 sample grid
			// as a side effect.
			get
			{
				if(Set == null && mCtrl != null)
				{
					if(mCtrl.IsDesign)
						CreateDefaultGrid();
				}
				// With no data set, grid layout is reported as the default.
				if(Set == null)
					return DataLayoutEnum.GridData;
                return Set.DataLayout;
			}
			set
			{
				// Only acts when a data set exists and the layout really changes; with no data set
				// the assignment is ignored.
				if(_dataSet != null && value != Set.DataLayout)
				{
					bool destory = false;
					// When the control shows warnings, answering No keeps the current data
					// untouched.
					if(mCtrl.ShowWarningBox)
					{
						if(MessageBox.Show(
							ResourceStrings.GetString("Current data will be lost. Continue?"), 
							ResourceStrings.GetString("Warning"),
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Warning
							) == DialogResult.Yes)
						{
							destory = true;
						}
					}
					else
					{
						destory = true;
					}
					if(destory)
					{
						if(value == DataLayoutEnum.PointData)
						{
							// The new point set starts empty.
							Chart3DDataSetPoint dataSet = new Chart3DDataSetPoint();
							Set = dataSet;
						}
						if(value == DataLayoutEnum.GridData)
						{
							// Cleared first because CreateDefaultGrid only builds a grid when no
							// data set exists.
							this._dataSet = null;
							CreateDefaultGrid();
						}
						if(value == DataLayoutEnum.IrGridData)
						{
							// At this point the old data set is still in place, so a regular
							// grid's coordinates and values carry over into the irregular grid;
							// from point data an 11 by 11 zero grid is created instead.
							CreateIrGridData();
						}
					}
				}
			}
		}
		/// <summary>
		/// Gets or set data array for contour(4D-chart).
		/// </summary>
		[TypeConverter(typeof(TypeConverter)),
		DescriptionText("Gets or set data array for contour(4D-chart)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Editor(typeof(Single2DArrayTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public double[,] ContourData
		{
			get
			{
				// Pending serialized contour values are turned into the array before it is
				// returned.
				RebuildContourFromPending();
				return _contourData;
			}
			set
			{
				// Contour data is ignored with no data set or with point data; the cast below
				// relies on the irregular grid deriving from the grid type.
				if(_dataSet == null || (_dataSet.DataLayout == DataLayoutEnum.PointData))
					return;
				Chart3DDataSetGrid gridSet = (Chart3DDataSetGrid)_dataSet;
				// Null clears the contour; a 2D array is accepted only when its element count
				// equals CountX times CountY, for example 121 values on an 11 by 11 grid. Other
				// arrays leave the contour as it was, but listeners are still notified.
				if(value == null)
					_contourData = null;
				else if(value.Rank == 2 && value.Length == gridSet.CountX * gridSet.CountY)
					_contourData = value;
				else if(value.Rank == 1 && value.Length == gridSet.CountX)
					SetJaggedContourData(value);
				NotifyChanges();
			}
		}

		#region interface ISerializer
		/// <summary>
		/// Copies the contour into a jagged array, where ret[i][j] equals contourData[i, j];
		/// returns null when there is no contour.
		/// </summary>
		public object GetJaggedContourData()
		{
			if (_contourData == null)
				return null;
			int w = _contourData.GetLength(0);
			int h = _contourData.GetLength(1);
			double[][] ret = new double[_contourData.GetLength(0)][];
			for (int i = 0; i < w; i++)
			{
				ret[i] = new double[h];
				for (int j = 0; j < h; j++)
				{
					ret[i][j] = _contourData[i, j];
				}
			}
			return ret;
		}

		/// <summary>
		/// Accepts a jagged (rank 1) or rectangular (rank 2) array and converts it through the data
		/// set's helpers; non-arrays and other ranks are ignored. A data set must already exist,
		/// because it is dereferenced for the conversion.
		/// </summary>
		public void SetJaggedContourData(object z)
		{
			if (z != null && z is Array)
			{
				Array arr = (Array)z;
				if (arr.Rank == 1)
				{
					double[][] val = _dataSet.ToJaggedArray(z, false);
					if (val != null && val.Length > 0)
					{
						// The width is the number of columns and the height is the longest column;
						// shorter columns are padded below.
						int w = val.Length;
						int h = 0;
						for (int col = 0; col < w; col++)
						{
							if (h < val[col].Length)
								h = val[col].Length;
						}
						if (w > 0 && h > 0)
						{
							double[,] data = new double[w, h];
							for (int col = 0; col < w; col++)
							{
								int wlen = val[col].Length;
								// Worked example: columns {1,2,3} and {5} give h = 3, and the
								// second column becomes 5,5,5; an empty column becomes all zeros.
								for (int row = 0; row < h; row++)
								{
									// fill data
									if (row < wlen)
										data[col, row] = val[col][row];
										// extend data with last value for consistentness that we need.
									else
										data[col, row] = row > 0 ? data[col, row - 1] : 0;
								}
							}
							// The contour is replaced only when both dimensions are positive.
							_contourData = data;
							NotifyChanges();
						}
					}
				}
				else if (arr.Rank == 2)
				{
					double[,] val = _dataSet.ToRectangularArray(z, false);
					if (val != null)
					{
						_contourData = val;
						NotifyChanges();
					}
				}
			}
		}

        /// <summary>
        /// Drops the contour and lets the chart redraw without it.
        /// </summary>
        public void ResetContourData()
        {
            _contourData = null;
            NotifyChanges();
        }

		[Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DefaultValue("")
        ]
		public virtual string ContourDataString
		{
			// Reading ContourData first flushes pending values, and then the array is flattened
			// with the second index running fastest, e.g. [[1,2],[3,4]] becomes 1 2 3 4, the same
			// order RebuildContourFromPending reads back.
			get
			{
				if (ContourData == null)
					return "";

				double[] data = (double[])Array.CreateInstance(typeof(double), _contourData.Length);
				int k = 0;
				for (int i = 0; i < _contourData.GetLength(0); i++)
				{
					for (int j = 0; j < _contourData.GetLength(1); j++)
					{
						data[k] = _contourData[i, j];
						k++;
					}
				}
				return Chart3DData.ToDelimitedString(data);
			}

			set
			{
				// Only stores the parsed values as pending; an empty string leaves both the
				// existing contour and any pending values unchanged.
				if (value != "")
					_serializeData = ParseDoubleValues(value);
			}
		}

		/// <summary>
		/// The array is sized ColumnCount by RowCount and filled in the order ContourDataString
		/// wrote it. Surplus values are dropped and missing ones stay 0. With no grid yet it
		/// returns before clearing the pending values, so a later read can retry.
		/// </summary>
		internal void RebuildContourFromPending()
		{
			if (_serializeData != null)
			{
				if(_dataSet == null || (_dataSet.DataLayout == DataLayoutEnum.PointData))
					return;
				Chart3DDataSetGrid gridSet = (Chart3DDataSetGrid)_dataSet;
				_contourData = new double[gridSet.ColumnCount, gridSet.RowCount];
				int k = 0;
				for (int i = 0; i < _contourData.GetLength(0); i++)
				{
					for (int j = 0; j < _contourData.GetLength(1); j++)
					{
						if(k >= _serializeData.Length)
							break;
						_contourData[i, j] = _serializeData[k];
						k++;
					}
				}
				_serializeData = null;
				// Only the first chart group's contour is told about the rebuilt data.
				if(mCtrl != null)
					mCtrl.ChartGroups[0].Contour.NotifyChanges();
			}
		}
		#endregion
		#region CreateDefaultGrid and CreateIrGridData

		/// <summary>
		/// Does nothing when a data set already exists. Otherwise it builds an 11 by 11 grid at
		/// origin 0 with step 1, where z = 0.1*(r-5)^2 - 0.4*(c-5)^2 + 12. This is a saddle: the
		/// centre gives 12, (0,0) gives about 4.5, and (0,5) gives about 14.5.
		/// </summary>
		internal void CreateDefaultGrid()
		{
			Chart3DDataSetGrid samplegridSet;
			if(_dataSet == null)
			{
				samplegridSet = new Chart3DDataSetGrid();
				double xorg = 0;
				double yorg = 0;
				samplegridSet.SetGridParameters(
					xorg,
					yorg,
					1,
					1,
					11,
					11);
				double rowValue;
				double columnValue;
				for(int r = 0; r < samplegridSet.CountX; r++)
				{
					for(int c = 0; c < samplegridSet.CountY; c++)
					{
						rowValue = (xorg + r * samplegridSet.RowDelta)-5;
						columnValue = (yorg + c * samplegridSet.ColumnDelta)-5;
						double value;
						value = 0.1f*rowValue*rowValue
							-0.4f*columnValue*columnValue
							+12f;
						samplegridSet.SetValue(r, c, value);
					}
				}
				this.Set = samplegridSet;
			}
		}

		/// <summary>
		/// Without a regular grid, the irregular grid gets coordinates 0 through 10 on both axes
		/// and all-zero values.
		/// </summary>
		internal void CreateIrGridData()
		{
			double[] ColumnDeltaArray = new double[]{0,1,2,3,4,5,6,7,8,9,10};
			double[] RowDeltaArray = new double[]{0,1,2,3,4,5,6,7,8,9,10};
			double[,] Data = null;
			// From a regular grid each coordinate is origin plus i times delta; for example
			// ColumnOrigin 2, ColumnDelta 0.5 and CountX 3 give 2, 2.5 and 3. The existing
			// GridData values are reused.
			if(_dataSet != null && Layout == DataLayoutEnum.GridData)
			{
				ColumnDeltaArray = (double[])Array.CreateInstance(typeof(double), SetGrid.CountX);
				RowDeltaArray = (double[])Array.CreateInstance(typeof(double), SetGrid.CountY);
				for(int i = 0; i < ColumnDeltaArray.Length; i++)
					ColumnDeltaArray[i] = SetGrid.ColumnOrigin + i * SetGrid.ColumnDelta;
				for(int i = 0; i < RowDeltaArray.Length; i++)
					RowDeltaArray[i] = SetGrid.RowOrigin + i * SetGrid.RowDelta;
				Data = SetGrid.GridData;
			}
			else
				Data = (double[,])Array.CreateInstance(typeof(double), ColumnDeltaArray.Length, RowDeltaArray.Length);
			Chart3DDataSetGrid GridSet = new Chart3DDataSetIrGrid(
				ColumnDeltaArray,
				RowDeltaArray,
				Data);
			this.Set = GridSet;
		}
		#endregion
		/// <summary>
		/// Gets or set dataset
		/// </summary>
		[
        TypeSerialization(TypeSerialization.Custom),
		DescriptionText("Gets or set dataset"),
        RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DDataSet Set
		{
			get{return _dataSet;}
			set
			{
				// Assigning the same data set does nothing. Otherwise the new set is installed and
				// given this object as Parent, the old set is detached, and only then are
				// listeners notified.
				if(!object.Equals(_dataSet, value))
				{
					Chart3DDataSet tempData = this._dataSet;
					this._dataSet = value;
					if(_dataSet != null)
						_dataSet.Parent = this;
					if(tempData != null)
						tempData.Parent = null;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Gets or set regular grid dataset
		/// </summary>
		[
		DescriptionText("Gets or set regular grid dataset"),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DDataSetGrid SetGrid
		{
			get
			{
				// Returns the set only when its layout is GridData, so an irregular grid gives
				// null here even though it derives from the grid type.
				if(_dataSet.DataLayout == DataLayoutEnum.GridData)
					return (Chart3DDataSetGrid)_dataSet;
				else
					return null;
			}
			set
			{
				this.Set = value;
			}
		}
		/// <summary>
		/// Gets or set irregular grid dataset
		/// </summary>
		[
		DescriptionText("Gets or set irregular grid dataset"),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DDataSetIrGrid SetIrGrid
		{
			get
			{
				// Unlike SetGrid, this getter tests the runtime type and does not look at
				// DataLayout.
				if(_dataSet is Chart3DDataSetIrGrid)
					return (Chart3DDataSetIrGrid)_dataSet;
				else
					return null;
			}
			set
			{
				this.Set = value;
			}
		}
		/// <summary>
		/// Gets or set point dataset
		/// </summary>
		[
		DescriptionText("Gets or set point dataset"),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DDataSetPoint SetPoint
		{
			get
			{
				if(_dataSet is Chart3DDataSetPoint)
					return (Chart3DDataSetPoint)_dataSet;
				else
					return null;
			}
			set
			{
				this.Set = value;
			}
		}
		#endregion
		#region method

		#region Chart methods
        [EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// Routes the change through the control's chart groups so the chart recomputes;
			// without a control it does nothing.
			if(mCtrl != null)
			{
				EmptyEventArgs e = new EmptyEventArgs();
				mCtrl.ChartGroups.OnUpdateData(e);
			}
		}

		#endregion
		#region calculate min and max
		/// <summary>
		/// Gets the minimum of x,y or z aixs
		/// </summary>
		/// <param name="axisType">The type of aixs.</param>
		/// <returns></returns>
		public double GetMin(AxisTypeEnum axisType)
		{
			// Returns 0 with no data set. For bar charts the Z minimum also covers the bar origin;
			// for example origin 0 with MinZ 3 gives 0, so bars are measured from their base.
			if(_dataSet == null)
				return 0;
			else if(axisType == AxisTypeEnum.AxisX)
				return _dataSet.MinX;
			else if(axisType == AxisTypeEnum.AxisY)
				return _dataSet.MinY;
			else
				if(mCtrl != null && mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
					return Math.Min(mCtrl.ChartGroups[0].Bar.Origin, _dataSet.MinZ);
				else
					return _dataSet.MinZ;
		}
		/// <summary>
		/// Gets the maximum of x,y or z aixs
		/// </summary>
		/// <param name="axisType">The type of aixs.</param>
		/// <returns></returns>
		public double GetMax(AxisTypeEnum axisType)
		{
			// Mirror of GetMin; for bar charts the Z maximum is at least the bar origin.
			if(_dataSet == null)
				return 0;
			else if(axisType == AxisTypeEnum.AxisX)
				return _dataSet.MaxX;
			else if(axisType == AxisTypeEnum.AxisY)
				return _dataSet.MaxY;
			else if(mCtrl != null && mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
				return Math.Max(mCtrl.ChartGroups[0].Bar.Origin, _dataSet.MaxZ);
			else
				return _dataSet.MaxZ;
		}

		internal double GetContourMax()
		{
                // Without contour data, the contour range falls back to the Z axis range.
                if (_contourData == null)
                    return GetMax(AxisTypeEnum.AxisZ);
                else
				{
					// A full scan starting from double.MinValue; an array with no elements would
					// return that start value.
					double max = double.MinValue;
					double val;
					double[,] array = _contourData;
					int dim1Upper = array.GetUpperBound(0);
					int dim2Upper = array.GetUpperBound(1);
					for (int i = array.GetLowerBound(0); i <= dim1Upper; i++)
						for (int j = array.GetLowerBound(1); j <= dim2Upper; j++)
						{
							val = (double)array[i, j];
							if (val > max)
								max = val;
						}
					return max;
				}
		}

		internal double GetContourMin()
		{
                // Without contour data, the Z minimum is used.
                if (_contourData == null)
                    return GetMin(AxisTypeEnum.AxisZ);
                else
				{
					double min = double.MaxValue;
					double val;
					double[,] array = _contourData;
					int dim1Upper = array.GetUpperBound(0);
					int dim2Upper = array.GetUpperBound(1);
					for (int i = array.GetLowerBound(0); i <= dim1Upper; i++)
						for (int j = array.GetLowerBound(1); j <= dim2Upper; j++)
						{
							val = (double)array[i, j];
							if (val < min)
								min = val;
						}
					return min;
				}
		}

		#endregion

		#region GetXXXCount
		internal int GetSeriesCount()
		{
			// Every grid layout, including the irregular one, counts as one series; point data
			// reports its series count.
			if (_dataSet == null || _dataSet is Chart3DDataSetGrid)
				return 1;
			else
			{
				Chart3DDataSetPoint pointdata = (Chart3DDataSetPoint)_dataSet;
				return pointdata.SeriesCollection.Count;
			}
		}
		#endregion
		#region convert related methods
		/// <summary>
		/// Converts a point from the data coordinate to the screen coordinate in the chart.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		/// <param name="sx"></param>
		/// <param name="sy"></param>
		/// <returns></returns>
		public bool DataCoordToCoord(float x, float y, float z, ref int sx, ref int sy)
		{
            // Widens to double and delegates.
            return this.DataCoordToCoord((double)x, (double)y, (double)z, ref sx, ref sy);
		}

		/// <summary>
		/// Converts a point from the data coordinate to the screen coordinate in the chart.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		/// <param name="sx"></param>
		/// <param name="sy"></param>
		/// <returns></returns>
		public bool DataCoordToCoord(double x, double y, double z, ref int sx, ref int sy)
		{
            // Points outside the axis ranges fail before any projection is done.
            if (mCtrl.ChartArea.InValidRange(x, y, z) == false)
                return false;
           
            HomogeneousVector point = new HomogeneousVector(x, y, z);
            // The 3D view transform is applied first. Then only the scale (Elements[0],
            // Elements[3]) and offset (Elements[4], Elements[5]) of the 2D matrix are used; for
            // example X 3, scale 2 and offset 10 give sx 16 after truncation.
            point.Transform(mCtrl.ChartArea.View.ActionMatrix);
            Matrix matrix = mCtrl.ChartArea.View.TransformMatrix;
            sx = (int)(point.X * matrix.Elements[0] + matrix.Elements[4]);
		    sy = (int)(matrix.Elements[5] + point.Y * matrix.Elements[3]);
			// True only when the projected pixel lies on the drawn surface, although sx and sy are
			// set either way.
			return (mCtrl.GetPositionFlag(sx, sy) == PositionFlagInChart.OnSurface);
		}

		/// <summary>
		/// Maps a pixel back through the view's NewMatrix, using the same scale-and-offset pattern,
		/// and finds the element under it.
		/// </summary>
		private int CoordToIndex(int sx, int sy)
		{
			Matrix matrix = mCtrl.ChartArea.View.NewMatrix;
			float x = sx * matrix.Elements[0] + matrix.Elements[4];
			float y = matrix.Elements[5]+ sy * matrix.Elements[3];

            // Surface and bar charts use their sorters' searches; other chart types fall through
            // to a nearest-point scan.
            if (mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Surface)
            {
                return mCtrl.ChartArea.TriangleSorter.BsearchTriGet(x, y);
            }
            else if (mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
            {
                return mCtrl.ChartArea.BarSorter.BsearchBarGet(x, y);
            }

			// The scan compares squared distances against each point's projected Weight and Scale;
			// on ties the lower index is kept.
			float distance2D = float.MaxValue;
			int minIndex = 0;
			for(int i = 0; i< _dataSet.PointData.Length; i++)
			{
				float dx = _dataSet.PointData[i].Weight() - x;
				float dy = _dataSet.PointData[i].Scale() - y;

				float dis = dx*dx + dy*dy;

				if (dis < distance2D)
				{
					distance2D = dis;
					minIndex = i;
				}
			}
			return minIndex;
		}
		/// <summary>
		/// Converts a point from the screen coordinate to the data coordinate in the chart.
		/// </summary>
		/// <param name="sx"></param>
		/// <param name="sy"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		/// <returns></returns>
		public bool CoordToDataCoord(int sx, int sy, ref float x, ref float y, ref float z)
		{
			// The current values are passed in as doubles and the results are narrowed back to
			// float.
			double tmpX = x;
			double tmpY = y;
			double tmpZ = z;
			bool ret =  CoordToDataCoord(sx, sy, ref tmpX, ref tmpY, ref tmpZ);
			x = (float)tmpX;
			y = (float)tmpY;
			z = (float)tmpZ;
			return ret;
		}
		/// <summary>
		/// Converts a point from the screen coordinate to the data coordinate in the chart.
		/// </summary>
		/// <param name="sx"></param>
		/// <param name="sy"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		/// <returns></returns>
		public bool CoordToDataCoord(int sx, int sy, ref double x, ref double y, ref double z)
		{
			// Off the surface, all three outputs are zeroed and the call fails.
			if (mCtrl.GetPositionFlag(sx, sy) != PositionFlagInChart.OnSurface)
			{
				x = 0; y = 0; z = 0;
				return false;
			}
			
			int index = CoordToIndex(sx, sy);
			// When no element is found, the outputs are left as they were.
			if(index == -1)
				return false;
			if(mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
			{
				Chart3DDataSetGrid gridSet = (Chart3DDataSetGrid)_dataSet;

				//Convert index to a point on the grid.
				int rowIndex = index % gridSet.RowCount;
				int columnIndex = MathUtil.Quotient(index, gridSet.RowCount);
				x = gridSet.GetColumnValueInternal(columnIndex);
				y = gridSet.GetRowValueInternal(rowIndex);
				z = gridSet.GetValue(columnIndex, rowIndex);
			}
			else
			{
				// For other chart types the index addresses PointData directly.
				x = _dataSet.PointData[index].PosX();
				y = _dataSet.PointData[index].PosY();
				z = _dataSet.PointData[index].PosZ();
			}
			return true;
		}
		/// <summary>
		/// Converts a point from the screen coordinate to the index index of the dataset in the chart.
		/// </summary>
		/// <param name="sx"></param>
		/// <param name="sy"></param>
		/// <param name="columnIndex"></param>
		/// <param name="rowIndex"></param>
		/// <returns></returns>
		public bool CoordToDataIndex(int sx, int sy, ref int columnIndex, ref int rowIndex)
		{
			// Off the surface, both indices become -1.
			if (mCtrl.GetPositionFlag(sx, sy) != PositionFlagInChart.OnSurface)
			{
				rowIndex = -1;
				columnIndex = -1;
				return false;
			}
			
			int index = CoordToIndex(sx, sy);
			// When no element is found, the ref arguments keep their incoming values.
			if(index == -1)
				return false;
			if(mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
			{
				Chart3DDataSetGrid gridSet = (Chart3DDataSetGrid)_dataSet;

				rowIndex = index % gridSet.RowCount;
				columnIndex = MathUtil.Quotient(index, gridSet.RowCount);
			}
			else if(this.Layout == DataLayoutEnum.PointData)
			{
				// For point data, columnIndex receives GetRowByPointIndex and rowIndex receives
				// GetColumnByPointIndex, the reverse of the grid branch below.
				columnIndex = _dataSet.GetRowByPointIndex(index);
				rowIndex = _dataSet.GetColumnByPointIndex(index);
			}
			else
			{
				rowIndex = _dataSet.GetRowByPointIndex(index);
				columnIndex = _dataSet.GetColumnByPointIndex(index);
			}
			return true;
		}

		/// <summary>
		/// Converts a point from the index index of the dataset to the screen coordinate in the chart.
		/// </summary>
		/// <param name="columnIndex"></param>
		/// <param name="rowIndex"></param>
		/// <param name="sx"></param>
		/// <param name="sy"></param>
		/// <returns></returns>
		public bool DataIndexToCoord(int columnIndex, int rowIndex, ref int sx, ref int sy)
		{
			// Fails with -1 outputs when the point is missing, its Priority is -1, or it is a
			// hole; otherwise its already-projected Weight and Scale are mapped to pixels.
			DepthSortedPoint point = _dataSet.GetPoint(columnIndex, rowIndex);
			if(point == null || point.Priority == -1 || IsHole(point))
			{
				sx = -1;
				sy = -1;
				return false;
			}			
			Matrix matrix = mCtrl.ChartArea.View.TransformMatrix;
			sx = (int)(point.Weight() * matrix.Elements[0] + matrix.Elements[4]);
			sy = (int)(matrix.Elements[5]+ point.Scale() * matrix.Elements[3]);
			return (mCtrl.GetPositionFlag(sx, sy) == PositionFlagInChart.OnSurface);
		}

		/// <summary>
		/// Z holes count in every layout; X and Y holes count only for point data.
		/// </summary>
		private bool IsHole(DepthSortedPoint point)
		{
			if(_dataSet.IsHole(point.PosZ())) return true;
            if (_dataSet.DataLayout == DataLayoutEnum.PointData)
                if (_dataSet.IsHole(point.PosX()) || _dataSet.IsHole(point.PosY())) return true;
			return false;
		}
		#endregion
		#region GetZSortedScreenPoints
		/// <summary>
		/// Gets z sorted screen point.
		/// </summary>
		/// <returns>Array of Point, it is System.Drawing.Point[][] if in grid dataset, otherwise it is System.Drawing.Point[],type of internal (System.Drawing.Point)[]</returns>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Array GetZSortedScreenPoints()
		{
			Array ret = null;
			// Only scatter and bar charts produce screen points; any other chart type returns
			// null.
			switch(mCtrl.ChartGroups[0].ChartType)
			{
				case Chart3DTypeEnum.Scatter:
				{
					ret = this.ScatterStrategry();
					break;
				}
				case Chart3DTypeEnum.Bar:
				{
					ret = this.BarStrategy();
					break;
				}
			}
			return ret;
		}
		/// <summary>
		/// Returns one entry per point. An entry stays null for holes and hidden series; otherwise
		/// it holds a marker box origin, its size in both coordinates, and the point's row and
		/// column indices.
		/// </summary>
		private Array ScatterStrategry()
		{
			Array arr = Array.CreateInstance(typeof(Point[]), _dataSet.PointData.Length);
			Hashtable zsizetable = null;
			// With depth cueing on, marker sizes come from the chart area's per-point size table
			// instead of the series style.
			if(mCtrl.ChartGroups[0].Elevation.DepthCue)
				zsizetable = mCtrl.ChartArea.zsize;
			for(int i = 0; i < _dataSet.PointData.Length; i++)
			{
				Point[] array = new Point[3];
				DepthSortedPoint point = _dataSet.PointData[i];

				bool isHole = _dataSet.IsHole(point.PosX())
					|| _dataSet.IsHole(point.PosY())
					|| _dataSet.IsHole(point.PosZ());
				bool isShow = true;

				// In point layout, Priority is the series index; an out-of-range series, or one
				// that is not Visible, is skipped.
				if(this.Layout == DataLayoutEnum.PointData)
				{
					isShow = (point.Priority < this.SetPoint.SeriesCollection.Count
						&& this.SetPoint.SeriesCollection[point.Priority].Visible);
				}
				if(isHole == false && isShow == true)
				{
					Matrix matrix = mCtrl.ChartArea.View.TransformMatrix;
					int sx = (int)(point.Weight() * matrix.Elements[0] + matrix.Elements[4]);
					int sy = (int)(matrix.Elements[5]+ point.Scale() * matrix.Elements[3]);

					int diameter = 0;

					if (zsizetable != null)
					{
                        int index;
                        // The size table is keyed by the flat point index in point layout and by
                        // Priority otherwise; a missing key leaves the diameter 0.
                        if (this.SetPoint != null)
                        {
                            index = this.SetPoint.GetFlatIndex(point.Priority, point.Order());
                        }
                        else
                            index = point.Priority;
						
                        object obj = zsizetable[index];
						if (obj != null)
							diameter = (int)obj;
					}
					else
						diameter = Set.GetSStyleByHash(point.Priority).Size;
					// The marker box is centred on the pixel; for example sx 100, sy 50 and
					// diameter 7 give origin (97, 47) and size 7.
					array[0].X = sx - diameter / 2;
					array[0].Y = sy - diameter / 2;
					array[1].X = diameter;
					array[1].Y = diameter;

                    // Point layout stores the row in X and the column in Y; grids decode Priority
                    // as a flat grid index.
                    if (this.Layout == DataLayoutEnum.PointData)
                    {
                        array[2].Y = Set.GetColumnByPointIndex(i);
                        array[2].X = Set.GetRowByPointIndex(i);
                    }
                    else
						array[2] = this.CalcRCIndex(point.Priority);
					arr.SetValue(array, i);
				}
			}
			return arr;
		}
		/// <summary>
		/// Applies the view's scale and offset to an already projected 2D point.
		/// </summary>
		private Point CalcScreenPoint(PointF p)
		{
			Matrix matrix = mCtrl.ChartArea.View.TransformMatrix;
			int sx = (int)(p.X * matrix.Elements[0] + matrix.Elements[4]);
			int sy = (int)(matrix.Elements[5]+ p.Y * matrix.Elements[3]);
			return new Point(sx, sy);
		}
		/// <summary>
		/// Treats the index as flat with CountY as the fast dimension; CountY 11 and index 25 give
		/// row 2 and column 3. Non-grid sets give (-1, -1).
		/// </summary>
		private Point CalcRCIndex(int index)
		{
			int row = -1;
			int column = -1;
			if(_dataSet is Chart3DDataSetGrid)
			{
				Chart3DDataSetGrid data = (Chart3DDataSetGrid)_dataSet;
				//Convert index to a point on the grid.
				row = MathUtil.Quotient(index, data.CountY);
				column = index % data.CountY;
			}
			return new Point(row, column);
		}
		/// <summary>
		/// Returns null unless the bars are meshed, shaded, contoured or zoned. Bars whose Depth
		/// equals float.MaxValue are left null, and each other bar gets its four face vertices plus
		/// its SourceIndex point in screen pixels.
		/// </summary>
		private Array BarStrategy()
		{
			Array arr = null;
			Chart3DElevation elevation = mCtrl.ChartGroups.Group0.Elevation;
			Chart3DContour contour = mCtrl.ChartGroups.Group0.Contour;
			if(!elevation.IsMeshed && !elevation.IsShaded && !contour.IsContoured && !contour.IsZoned)
				return null;
			ProjectedFace[] barinfos = mCtrl.ChartArea.BarSorter.getBarInfo();
			if(barinfos != null)
			{
				int barcount = mCtrl.ChartArea.BarSorter.getNrOfBars();
				arr = Array.CreateInstance(typeof(Point[]), barcount);
				for (int i=0; i<barcount; i++)
				{
					if(barinfos[i].Depth != float.MaxValue)
					{
						Point[] array = new Point[5];
						for(int j = 0; j < 4; j++)
							array[j] = CalcScreenPoint(barinfos[i].Vertices[j]);
						array[4] = CalcScreenPoint(barinfos[i].SourceIndex);
						arr.SetValue(array, i);
					}
				}
			}
			return arr;
		}
		#endregion
		#region Serialize and Deserialize
		private void LoadDataCore(string filename)
		{
			// The whole file is read as text and rewritten into a memory stream so the Serializer
			// can read it from the start.
			StreamReader reader = File.OpenText(filename);
			string content = reader.ReadToEnd();
			reader.Close();
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(content);
			writer.Flush();
			stream.Seek(0, SeekOrigin.Begin);
			Serializer ser = new Serializer();
			// A fresh object of this runtime type is deserialized, then its values are copied
			// across.
			Chart3DData data = (Chart3DData)ser.Deserialize(stream, this.GetType());
			writer.Close();
			stream.Close();
			
			// Set must be assigned before ContourData, because the contour setter ignores values
			// while no grid is present; reading data.ContourData also rebuilds that object's
			// pending contour string.
			this.Set = data.Set;
			this.ContourData = data.ContourData;
		}
		private void SaveDataCore(string filename)
		{
			MemoryStream memory = new MemoryStream();
			
			Serializer ser = new Serializer();
			// The XML is indented by two spaces and written to memory first, then copied into the
			// file as text.
			ser.Formatting = Formatting.Indented;
			ser.Indentation = 2;
			XmlTextWriter tw;
			string str="";
			ser.Serialize(memory, this, null, out tw);
			memory.Seek(0, SeekOrigin.Begin);
			StreamReader reader = new StreamReader(memory);
			str = reader.ReadToEnd();
			reader.Close();
			
			tw.Close();
			
			StreamWriter writer = File.CreateText(filename);
			writer.Write(str);
			writer.Close();
		}

        /// <summary>
		/// Loads the data from local file.
        /// Support .dat(chart7) and .XML format.
		/// </summary>
		/// <param name="filename">The name of data file.</param>
		public void LoadDataFromFile(string filename)
		{
            // The extension test is exact and case-sensitive, so only ".dat" selects the text
            // format and anything else, including ".DAT", is read as XML.
            if(Path.GetExtension(filename) == ".dat")
                this.LoadDataFromFile(filename, DataFormatEnum.Chart7);
            else
                this.LoadDataFromFile(filename, DataFormatEnum.Xml);
		}
        /// <summary>
        /// Loads the data from local file.
        /// </summary>
        /// <param name="filename">The name of data file.</param>
        /// <param name="dataFormat">The format of data file.</param>
        public void LoadDataFromFile(string filename, DataFormatEnum dataFormat)
        {
            if(dataFormat == DataFormatEnum.Chart7)
            {
				// A successful text load replaces the data set and drops any contour, since the
				// text format carries no contour values.
				Chart3DDataSet dataSet = null;
                dataSet = Chart3DDataFile.Load(filename);
                if (dataSet != null)
				{
					this.Set = dataSet;
					this.ContourData = null;
				}
            }
            else
				this.LoadDataCore(filename);
        }

        /// <summary>
		/// Saves the data to local file
        /// Support .dat(chart7) and .XML format.
		/// </summary>
		/// <param name="filename">The name of data file.</param>
		public void SaveDataToFile(string filename)
		{
            // Uses the same case-sensitive ".dat" test as LoadDataFromFile.
            if(Path.GetExtension(filename) == ".dat")
                this.SaveDataToFile(filename, DataFormatEnum.Chart7);
            else
                this.SaveDataToFile(filename, DataFormatEnum.Xml);
		}

        /// <summary>
		/// Saves the data to local file.
        /// /// </summary>
		/// <param name="filename">The name of data file.</param>
		/// <param name="dataFormat">The format of data file.</param>
        public void SaveDataToFile(string filename, DataFormatEnum dataFormat)
        {
            if(dataFormat == DataFormatEnum.Chart7)
            {
                Chart3DDataFile.SaveToFile(this.Set, filename);
            }
            else
				this.SaveDataCore(filename);
        }

		internal static string ToDelimitedString(float[] vals)
		{
			// Values are joined with single spaces, the form that ParseFloatValues and
			// ParseDoubleValues read back.
			return MathUtil.SeriallizeArray(vals, ' ', "r");
		}
		internal static string ToDelimitedString(double[] vals)
		{
			return MathUtil.SeriallizeArray(vals, ' ', "r");
		}

		internal static float[] ParseFloatValues(string seriallizeStr)
		{
			return MathUtil.DeserializeArrayToSingle(seriallizeStr, ' ');
		}

		internal static double[] ParseDoubleValues(string seriallizeStr)
		{
			// Counterpart of ToDelimitedString(double[]); reads space-separated values into a
			// double array.
			return MathUtil.DeserializeArrayToFloat(seriallizeStr, ' ');
		}
		#endregion
		#region DataFormat
		/// <summary>
		/// Reads and writes the whitespace-delimited text format. Loading and every writer share
		/// one static token list, which each clears when it finishes.
		/// </summary>
		internal class Chart3DDataFile
		{
			/// <summary>
			/// Tabs, spaces, newlines, '|' and '!' all separate tokens, so line layout does not
			/// matter to the reader.
			/// </summary>
			static char[] delim = new char[]{' ', '\n', '|', '!', '\t'};
			static string InvalidDataFile = ResourceStrings.GetString("Invalid data file.");
			private static string keyPoint = "POINT";
			private static string keyGrid = "GRID";
			private static string keyIrGrid = "IRGRID";
			/// <summary>
			/// The number of tokens per output line used by WriteWithDelimiter.
			/// </summary>
			private static int counterPerLine = 10;

			private static ArrayList localFileData = new ArrayList();

			/// <summary>
			/// Matching is case-insensitive, so "grid" and "GRID" are equal; any other first token
			/// raises IOException.
			/// </summary>
			internal static DataLayoutEnum ParseLayout(string layout)
			{
				if(string.Compare(layout, keyGrid, true, CultureInfo.InvariantCulture) == 0)
					return DataLayoutEnum.GridData;

				if(string.Compare(layout, keyIrGrid, true, CultureInfo.InvariantCulture) == 0)
					return DataLayoutEnum.IrGridData;

				if(string.Compare(layout, keyPoint, true, CultureInfo.InvariantCulture) == 0)
					return DataLayoutEnum.PointData;
				
				throw new IOException(InvalidDataFile);
			}

			/// <summary>
			/// Lines that are empty or whose first character is '!' or '#' are skipped. Every other
			/// line is split into tokens, and empty tokens are discarded.
			/// </summary>
			private static void LoadDataFileCore(string fileName)
			{
				localFileData.Clear();

				StreamReader reader = File.OpenText(fileName);
				string text = null;
				while((text = reader.ReadLine()) != null)
				{
					text.Trim();
					if(text.Length == 0)
						continue;
					if(text.IndexOf('!') == 0)
						continue;
					if(text.IndexOf('#') == 0)
						continue;
					string[] lines = text.Split(delim);
					foreach(string line in lines)
					{
						if(line.Length > 0)
							localFileData.Add(line);
					}
				}
				reader.Close();
			}

			/// <summary>
			/// Token layout: 0 is POINT, 1 is the series count, 2 is the hole value, then for each
			/// series a point count followed by x y z triples. For example "POINT 1 -1 2 0 0 1 1 0
			/// 2" is one series of two points.
			/// </summary>
			private static Chart3DDataSetPoint ReadDataSetPoint()
			{
				Chart3DDataSetPoint data = new Chart3DDataSetPoint();
				int seriesCount = int.Parse(localFileData[1].ToString(), CultureInfo.InvariantCulture);
				double hole = double.Parse(localFileData[2].ToString(), CultureInfo.InvariantCulture);
				data.Hole = hole;

				int index = 3;
				for(int i = 0;i < seriesCount; i++)
				{
					int pointCount = int.Parse(localFileData[index].ToString(), CultureInfo.InvariantCulture);
					index++;
					Chart3DPoint[] pds = (Chart3DPoint[])Array.CreateInstance(typeof(Chart3DPoint), pointCount);
					for(int j = 0; j < pointCount; j++)
					{
						if(index + 2 + j < localFileData.Count)
						{
							pds[j].X = double.Parse(localFileData[index + j * 3].ToString(), CultureInfo.InvariantCulture);
							pds[j].Y = double.Parse(localFileData[index + j * 3 + 1].ToString(), CultureInfo.InvariantCulture);
							pds[j].Z = double.Parse(localFileData[index + j * 3 + 2].ToString(), CultureInfo.InvariantCulture);
						}
					}
					data.AddSeries(pds);
					// Moves past this series' triples to the next series' point count.
					index += pointCount * 3;
				}
				return data;
			}

			/// <summary>
			/// Token layout: 1 and 2 are the counts, 3 is the hole value, 4 through 7 are the
			/// deltas and origins, and the values start at token 8 with the second index running
			/// fastest. With countY 3, value (1,2) sits at token 1*3+2+8 = 13.
			/// </summary>
			private static Chart3DDataSetGrid ReadDataSetGrid()
			{
				Chart3DDataSetGrid data = new Chart3DDataSetGrid();
				int countX = int.Parse(localFileData[1].ToString(), CultureInfo.InvariantCulture);
				int countY = int.Parse(localFileData[2].ToString(), CultureInfo.InvariantCulture);
				double hole = double.Parse(localFileData[3].ToString(), CultureInfo.InvariantCulture);
				double deltaX = double.Parse(localFileData[4].ToString(), CultureInfo.InvariantCulture);
				double deltaY = double.Parse(localFileData[5].ToString(), CultureInfo.InvariantCulture);
				double originX = float.Parse(localFileData[6].ToString(), CultureInfo.InvariantCulture);
				double originY = float.Parse(localFileData[7].ToString(), CultureInfo.InvariantCulture);

				data.SetGridParameters(originX, originY, deltaX, deltaY, countX, countY);
				double[,] grid = (double[,])Array.CreateInstance(typeof(double), countX, countY);
				for(int i = 0; i < countX; i++)
				{
					for(int j = 0; j < countY; j++)
					{
						int index = i*countY+j+8;
						if(index < localFileData.Count)
						{
							double val  = double.Parse(localFileData[index].ToString(), CultureInfo.InvariantCulture);
							grid[i, j] = val;
						}
						else
						{
							// Values missing at the end of the file become holes.
							grid[i, j] = hole;
						}
					}
				}
				data.Hole = hole;
				data.GridData = grid;
				return data;
			}

			/// <summary>
			/// Token layout: counts and hole as for the regular grid, then countX column
			/// coordinates, countY row coordinates, then values. With countX 2 and countY 3, the
			/// coordinates take tokens 4 to 8 and the values start at 9.
			/// </summary>
			private static Chart3DDataSetIrGrid ReadDataSetIrGrid()
			{
				Chart3DDataSetIrGrid data = new Chart3DDataSetIrGrid();
				int countX = int.Parse(localFileData[1].ToString(), CultureInfo.InvariantCulture);
				int countY = int.Parse(localFileData[2].ToString(), CultureInfo.InvariantCulture);
				double hole = double.Parse(localFileData[3].ToString(), CultureInfo.InvariantCulture);
				double[] colArr = (double[])Array.CreateInstance(typeof(double), countX);
				for (int i = 0; i < countX; i++)
				{
					colArr[i] = double.Parse(localFileData[4 + i].ToString(), CultureInfo.InvariantCulture);
				}
				
				double[] rowArr = (double[])Array.CreateInstance(typeof(double), countY);
				for (int i = 0; i < countY; i++)
				{
					rowArr[i] = double.Parse(localFileData[4 + countX + i].ToString(), CultureInfo.InvariantCulture);
				}

				double[,] grid = (double[,])Array.CreateInstance(typeof(double), countX, countY);
				int offsetIndex = 4 + countX + countY;

				for(int i = 0; i < countX; i++)
				{
					for(int j = 0; j < countY; j++)
					{
						int index = i*countY+j+offsetIndex;
						if(index < localFileData.Count)
						{
							double val  = double.Parse(localFileData[index].ToString(), CultureInfo.InvariantCulture);
							grid[i, j] = val;
						}
						else
						{
							grid[i, j] = hole;
						}
					}
				}
				data.Hole = hole;
				// Row coordinates are passed before column coordinates here, the reverse of the
				// order they appear in the file.
				data.SetIrregularData(rowArr, colArr, grid);
				return data;
			}

			public static Chart3DDataSet Load(string fileName)
			{
				Chart3DDataSet dataSet = null;
				LoadDataFileCore(fileName);

				// The first token selects the reader; ParseLayout throws before any reader runs
				// when it is not recognised.
				DataLayoutEnum dl = ParseLayout(localFileData[0].ToString());
				switch (dl)
				{
					case DataLayoutEnum.GridData:
						dataSet = ReadDataSetGrid();
						break;
					case DataLayoutEnum.IrGridData:
						dataSet = ReadDataSetIrGrid();
						break;
					case DataLayoutEnum.PointData:
						dataSet = ReadDataSetPoint();
						break;
				}
				localFileData.Clear();
				return dataSet;
			}

			/// <summary>
			/// Writes the text format into memory and returns it as a string instead of a file.
			/// </summary>
			public static string SerializeToString(Chart3DDataSet dataSet)
			{
				MemoryStream memory = new MemoryStream();
				StreamWriter writer = new StreamWriter(memory);
				Save(dataSet, writer);
				writer.Flush();
				memory.Seek(0, SeekOrigin.Begin);
				StreamReader reader = new StreamReader(memory);
				string str = reader.ReadToEnd();
				reader.Close();
				return str;
			}

			public static void SaveToFile(Chart3DDataSet dataSet, string fileName)
			{
				StreamWriter writer = File.CreateText(fileName);
				Save(dataSet, writer);
				writer.Close();
			}

			private static void Save(Chart3DDataSet dataSet, StreamWriter writer)
			{
				// The DataLayout value chooses the writer, and the cast assumes the set's type
				// matches that layout.
				switch(dataSet.DataLayout)
				{
					case DataLayoutEnum.PointData:
					{
						Chart3DDataSetPoint data = (Chart3DDataSetPoint)dataSet;
						WriteDataSetPoint(data, writer);
					}
						break;
						
					case DataLayoutEnum.GridData:
					{
						Chart3DDataSetGrid data = (Chart3DDataSetGrid)dataSet;
						WriteDataSetGrid(data, writer);
					}
						break;
					case DataLayoutEnum.IrGridData:
					{
						Chart3DDataSetIrGrid data = (Chart3DDataSetIrGrid)dataSet;
						WriteDataSetIrGrid(data, writer);
					}
						break;
				}
			}

			/// <summary>
			/// Tokens are tab-separated. Token 10 closes the first line and every tenth token after
			/// that closes a line, so 25 tokens give lines of 11, 10 and 4. The final WriteLine
			/// ends a partial last line.
			/// </summary>
			private static void WriteWithDelimiter(StreamWriter writer)
			{
				int i = 0;
				for(; i < localFileData.Count; i++)
				{
					if(i%counterPerLine == 0 && i != 0) // new line
						writer.WriteLine(localFileData[i]);
					else
					{
						writer.Write(localFileData[i]);
						writer.Write("\t");
					}
				}
				if((i-1)%counterPerLine != 0)
					writer.WriteLine();
				localFileData.Clear();
			}
			/// <summary>
			/// Writes "POINT" and the series count on one line, then the hole value, then for each
			/// series its point count and one x y z line per point, the order ReadDataSetPoint
			/// expects.
			/// </summary>
			private static void WriteDataSetPoint(Chart3DDataSetPoint data, StreamWriter writer)
			{
				//Write Layout
				writer.Write(keyPoint);
				writer.Write(" ");
				//Write seriesCount
				int seriesCount = data.SeriesCollection.Count;
				writer.WriteLine(seriesCount);
				//Write hole
				writer.WriteLine(data.Hole.ToString(CultureInfo.InvariantCulture));
				//Write Contents
				for(int i = 0; i < seriesCount; i++)
				{
					int pointCount = data.SeriesCollection[i].Count;
					writer.WriteLine(pointCount);
					for(int j = 0; j < pointCount; j++)
					{
						DepthSortedPoint pd = ((Chart3DDataSet)data).GetPoint(i, j);
						writer.WriteLine("{0} {1} {2}",
							pd.PosX().ToString(CultureInfo.InvariantCulture),
							pd.PosY().ToString(CultureInfo.InvariantCulture),
							pd.PosZ().ToString(CultureInfo.InvariantCulture));
					}
				}
			}
			
			/// <summary>
			/// Writes the header with both counts, then the hole value, then RowDelta and
			/// ColumnDelta, then RowOrigin and ColumnOrigin, then the values. ReadDataSetGrid takes
			/// tokens 4 to 7 in this same position order.
			/// </summary>
			private static void WriteDataSetGrid(Chart3DDataSetGrid data, StreamWriter writer)
			{
				writer.WriteLine("{0} {1} {2}",
					keyGrid,
					data.CountX,
					data.CountY);
				writer.WriteLine(data.Hole.ToString(CultureInfo.InvariantCulture));
				writer.WriteLine("{0} {1}",
					data.RowDelta.ToString(CultureInfo.InvariantCulture),
					data.ColumnDelta.ToString(CultureInfo.InvariantCulture));
				writer.WriteLine("{0} {1}",
					data.RowOrigin.ToString(CultureInfo.InvariantCulture),
					data.ColumnOrigin.ToString(CultureInfo.InvariantCulture));

				for(int i = 0; i < data.CountX; i++)
				{
					for(int j = 0; j < data.CountY; j++)
					{
						localFileData.Add(data.GridData[i, j].ToString(CultureInfo.InvariantCulture));
					}
				}
				WriteWithDelimiter(writer);
			}
			/// <summary>
			/// Column coordinates, row coordinates and values are each flushed as their own block,
			/// in the order ReadDataSetIrGrid reads them back.
			/// </summary>
			private static void WriteDataSetIrGrid(Chart3DDataSetIrGrid data, StreamWriter writer)
			{
				writer.WriteLine("{0} {1} {2}",
					keyIrGrid,
					data.CountX,
					data.CountY);
				writer.WriteLine(data.Hole.ToString(CultureInfo.InvariantCulture));
				for(int i = 0; i < data.CountX; i++)
				{
					localFileData.Add(data.ColumnDeltaArray[i].ToString(CultureInfo.InvariantCulture));
				}
				WriteWithDelimiter(writer);
				for(int i = 0; i < data.CountY; i++)
				{
					localFileData.Add(data.RowDeltaArray[i].ToString(CultureInfo.InvariantCulture));
				}
				WriteWithDelimiter(writer);
				for(int i = 0; i < data.CountX; i++)
				{
					for(int j = 0; j < data.CountY; j++)
					{
						localFileData.Add(data.GridData[i, j].ToString(CultureInfo.InvariantCulture));
					}
				}
				WriteWithDelimiter(writer);
			}
		}
		#endregion
		#endregion
	}
}
