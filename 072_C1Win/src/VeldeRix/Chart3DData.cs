using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// The Chart3DData class provides the data storage for VeldeRix.
	/// It links to the Chart3DDataSet, a raw data container which can
	/// have different dataset types.
	/// </summary>
	[System.ComponentModel.TypeConverter( typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DData : INotifyChanges, IMemberTypeEncoder
	{
		/// <summary>
		/// Given an instance of a Chart3DDataSet, encode the type of the dataset in a string.
		/// </summary>
		/// <param name="member">Dataset type.</param>
		/// <returns>String encoded information.</returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeToString(object member)
		{
			if (member is Chart3DDataSetIrGrid)
				return "Chart3DDataSetIrGrid";
			if (member is Chart3DDataSetGrid)
				return "Chart3DDataSetGrid";
			if (member is Chart3DDataSetPoint)
				return "Chart3DDataSetPoint";
			return string.Empty;
		}

		/// <summary>
		/// Given a string, decode it into a Type.
		/// </summary>
		/// <param name="member">A string encoded type.</param>
		/// <returns>Decoded type.</returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Type StringToType(string member)
		{
			{
				switch(member)
				{
					case "Chart3DDataSetIrGrid":
						return typeof(Chart3DDataSetIrGrid);
					case "Chart3DDataSetGrid":
						return typeof(Chart3DDataSetGrid);
					case "Chart3DDataSetPoint":
						return typeof(Chart3DDataSetPoint);										                    
				}
			}
			return null;
		
		}

		private Chart3DDataSet	_dset = null;
		private double[,] _contourData = null;
		private double[] _contourDataArray = null;
		private VeldeRix _owner;
		internal VeldeRix ChartControl{get{return _owner;} set{_owner = value;}} 

		#region public and internal methods

		// initialize storage
		internal Chart3DData()
		{
		}

		internal Chart3DData(Chart3DDataSet dset)
		{
			Set = dset;
		}

		#endregion public and internal methods

		#region protected members and methods

		[
		at("Gets or set data layout.")
		]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataLayoutEnum Layout
		{
			get
			{
				// At design time an empty chart is given a sample grid so the designer has
				// something to show; at run time a null dataset just reports GridData.
				if(_dset == null && this._owner != null && _owner.IsDesignMode)
				{
					CreateDefaultGridData();
				}
				if(_dset == null) return DataLayoutEnum.GridData;

				return _dset.DataLayoutKind;
			}
			set
			{
				if (_dset != null && value != _dset.DataLayoutKind)
				{
					bool convert = false;
					// Switching layout discards the current data, so the designer or wizard asks
					// first; at run time the switch happens without asking.
					if (ChartControl.IsDesignOrWizardActive)
					{
						if (MessageBox.Show(Localizer.AS("Current data will be lost. Continue?"), Localizer.AS("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
						{
							convert = true;
						}
					}
					else
					{
						convert = true;
					}
					if (convert)
					{
						if (value == DataLayoutEnum.PointData)
						{
							Chart3DDataSetPoint ds = new Chart3DDataSetPoint();
							Set = ds;
						}
						if (value == DataLayoutEnum.GridData)
						{
							// Cleared first because CreateDefaultGridData only builds data when no
							// dataset exists.
							_dset = null;
							CreateDefaultGridData();
						}
						if (value == DataLayoutEnum.IrGridData)
						{
							EnsureIrGridData();
						}
					}
				}
			}
		}
		[
		at("Gets or set data array for contour(4D-chart).")
		]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(System.ComponentModel.TypeConverter))]
		[Editor(typeof(Single2DArrayTypeEditor), typeof(UITypeEditor))]
		public double[,] ContourData
		{
			get
			{
				ApplyPendingContourValues();
				return _contourData;
			}
			set
			{
				if (_dset == null || _dset.DataLayoutKind == DataLayoutEnum.PointData)
					return;

				// The cast holds for both regular and irregular grids, since the irregular dataset
				// derives from the grid dataset; point data was excluded above.
				Chart3DDataSetGrid ds = (Chart3DDataSetGrid)_dset;
				if (value == null)
				{
					_contourData = null;
				}
				else
				{
					// A 2D array is accepted only when its total length matches CountX * CountY; a
					// mismatched array is silently ignored but still triggers NotifyChanges.
					if (value.Rank == 2 && value.Length == ds.CountX * ds.CountY)
					{
						_contourData = value;
					}
					else if (value.Rank == 1 && value.Length == ds.CountX)
					{
						// A one-dimensional value whose length equals CountX is treated as an
						// array of rows and goes through the jagged conversion.
						SetJaggedContourData(value);
					}
				}
				NotifyChanges();
			}
		}
		public object GetJaggedContourData()
		{
			if (_contourData == null)
				return null;
			int rows = _contourData.GetLength(0);
			int columns = _contourData.GetLength(1);
			double[][] retVal = new double[	_contourData.GetLength(0)][];
			for (int i = 0; i < rows ; i++)
			{
				retVal[i]= new double[columns];
				for(int j =0; j<columns; j++)
				{
					retVal[i][j] = _contourData[i,j];
				}
			}
			return retVal;
		}
		public void SetJaggedContourData(object z)
		{
			if (z!= null && z is Array)
			{
				Array zOrg = (Array)z;
				if (zOrg.Rank == 1 )
				{
					double[][] zArray;
					zArray = _dset.ToDoubleJagged(z, false);
					if (zArray != null && zArray.Length > 0)
					{
						// The longest row sets the second dimension, so ragged input becomes a
						// rectangular matrix.
						int count = zArray.Length;
						int maxYcount = 0;
						for(int i = 0; i < count; i++)
						{
							if (maxYcount < zArray[i].Length)
								maxYcount = zArray[i].Length;
						}
						if (count > 0 && maxYcount > 0)
						{
							double[,] zData = new double[count,maxYcount];
							for(int i = 0; i < count; i++)
							{
								int localZ = zArray[i].Length;
								for (int j = 0; j < maxYcount; j++)
								{
									if (j < localZ)
									{
										zData[i,j] = zArray[i][j];
									}
									else
									{
										// Rows shorter than the longest are padded by repeating
										// their last value, or 0.0 if the row is empty. Example:
										// rows {1,2} and {3} give a 2x2 matrix {1,2},{3,3}.
										zData[i,j] = (j> 0)? zData[i,j -1]:0.0;
									}
								}
							}
							_contourData= zData;
 							// Reached only when both dimensions are non-zero, so an all-empty
 							// jagged input leaves the current contour data untouched and raises no
 							// change notification.
 							NotifyChanges();
							return;
						}
					}
				}
				else if (zOrg.Rank == 2)
				{
					double[,] zArray;
					zArray = _dset.ToDoubleMatrix(z, false);
					if (zArray != null)
					{
						_contourData = zArray;
						NotifyChanges();
					}
				}
			}
		}

		public void ResetContourData()
		{
			_contourData = null;
			NotifyChanges();
		}

		/// <summary>
		/// String representation of the ContourData.
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string ContourDataString
		{
			// Allows the UI to be saved.
			get
			{
				// Reading ContourData first applies any pending deserialized values, so
				// _contourData below reflects them.
				if (ContourData == null)
					return "";
				// Flattened in row-major order, which is the order ApplyPendingContourValues reads
				// back.
				double[] tmpv = new double[_contourData.Length];
				int k =0;
				for (int i = 0; i < _contourData.GetLength(0); i++)
				{
					for (int j = 0; j < _contourData.GetLength(1); j++)
					{
						tmpv[k] = _contourData[i,j];
						k++;
					}
				}
				return Chart3DData.DoubleArrayToString(tmpv);
			}

			set
			{
				// An empty string leaves any pending values unchanged rather than clearing the
				// contour data.
				if (value != "")
				{
					_contourDataArray = Chart3DData.StringToDoubleArray(value);
				}
			}
		}

		/// <summary>
		/// Deserialized contour values arrive as a flat array before the grid dimensions may be
		/// known, so they are held until a grid dataset exists and then expanded here.
		/// </summary>
		internal void ApplyPendingContourValues()
		{
			if (_contourDataArray != null)
			{
				if (_dset == null || _dset.DataLayoutKind == DataLayoutEnum.PointData)
					return;


				Chart3DDataSetGrid ds = (Chart3DDataSetGrid)_dset;
				// The flat values are laid out row by row into a ColumnCount x RowCount matrix; if
				// fewer values were stored, the remaining cells stay 0.0. Example: 6 values on a
				// 2x3 grid fill [0,0],[0,1],[0,2],[1,0],[1,1],[1,2].
				_contourData = (double[,])Array.CreateInstance(typeof(double), ds.ColumnCount, ds.RowCount);
				int j = 0;
				for (int i = 0; i < _contourData.GetLength(0); i++)
				{
					for (int k = 0; k < _contourData.GetLength(1); k++)
					{
						// Excess stored values beyond the grid size are dropped; this only breaks
						// the inner loop, so the outer loop continues but finds nothing more to
						// copy.
						if (j >= _contourDataArray.Length) break;
						_contourData[i,k] = _contourDataArray[j];
						j++;
					}
				}
				// Cleared so the pending string values are applied once; later reads of
				// ContourData return the matrix directly.
				_contourDataArray = null;

				if (ChartControl != null)
				{
					ChartControl.ChartGroups[0].Contour.NotifyChanges();
				}
			}
		}

		internal void CreateDefaultGridData()
		{
			if (_dset == null)
			{
				Chart3DDataSetGrid ds = new Chart3DDataSetGrid();
				double rorigin = 0.0;
				double corigin = 0.0;
				ds.ReinitializeGrid(rorigin, corigin, 1.0, 1.0, 11, 11);
				for (int i = 0; i < ds.CountX; i++)
				{
					for (int j = 0; j < ds.CountY; j++)
					{
						// Both axes are shifted by -5 so the 11 samples span -5..5 around the
						// origin, producing a saddle centred on the grid.
						double x = rorigin + (i * ds.RowDelta) - 5;
						double y = corigin + (j * ds.ColumnDelta) - 5;
						double z = 0.1f*x *x - 0.4f*y*y + 12; 
						ds.SetValue(i,j,z);
					}
				}
				Set = ds;
			}
		}

		internal void EnsureIrGridData()
		{
			{
				double[] columnDelta = new double[]{0,1,2,3,4,5,6,7,8,9,10};
				double[] rowDelta = new double[]{0,1,2,3,4,5,6,7,8,9,10};
				double[,] zData = null;
				
				// A regular grid is converted by expanding its origin and delta into explicit
				// coordinate arrays and keeping its values; otherwise an empty 11x11 grid with
				// coordinates 0..10 is used. Example: origin 2, delta 0.5, 3 columns give {2, 2.5,
				// 3}.
				if (_dset != null && this.Layout == DataLayoutEnum.GridData)
				{
					columnDelta = (double[])Array.CreateInstance(typeof(double), SetGrid.CountX);
					rowDelta = (double[])Array.CreateInstance(typeof(double), SetGrid.CountY);
					for (int i = 0; i < columnDelta.Length; i++)
					{
						columnDelta[i] = SetGrid.ColumnOrigin + i*SetGrid.ColumnDelta;
					}
					for (int i = 0; i < rowDelta.Length; i++)
					{
						rowDelta[i] = SetGrid.RowOrigin + i*SetGrid.RowDelta;
					}
					zData = SetGrid.GridData;
				}
				else
				{
					zData = (double[,])Array.CreateInstance(typeof(double), columnDelta.Length,rowDelta.Length);
				}
					
				Chart3DDataSetGrid irgridDataSet = new Chart3DDataSetIrGrid(columnDelta,rowDelta,zData);
				Set = irgridDataSet;
			}
		}
		#endregion

		#region public members and methods
		/// <summary>
		/// Identifies the DataSet type as one of the Chart3DDataSet types:
		/// </summary>
		[
		at("Gets or set dataset"),
		RefreshProperties(RefreshProperties.Repaint),
		TypeSerialization(TypeSerialization.Custom),
		]
		public Chart3DDataSet Set
		{
			get
			{
				return this._dset;
			}
			set
			{
				// The new dataset takes this object as parent and the old one is detached, so only
				// the current dataset is linked to this storage.
				if (!Object.Equals(_dset,value))
				{
					Chart3DDataSet tmp = _dset;					
					_dset = value;
					if (_dset!=null) _dset.Parent = this;
					if (tmp!=null) tmp.Parent = null;
					NotifyChanges();
				}
			}
		}

		[
		at("Gets or set regular grid dataset"), 
		Browsable(false),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Chart3DDataSetGrid SetGrid
		{
			get
			{
				// Throws if no dataset is set; callers must ensure one exists.
				if (this._dset.DataLayoutKind == DataLayoutEnum.GridData)
					return (Chart3DDataSetGrid)_dset;
				return null;
			}
			set
			{
				Set = value;
			}
		}
		[
		Browsable(false),
		at("Gets or set irregular grid dataset"), 
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Chart3DDataSetIrGrid SetIrGrid
		{
			get
			{
				if (_dset is Chart3DDataSetIrGrid)
					return (Chart3DDataSetIrGrid)_dset;
				return null;
			}
			set
			{
				Set = value;
			}
		}
		[
		Browsable(false),
		at("Gets or set point dataset"), 
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]

		public Chart3DDataSetPoint SetPoint
		{
			get
			{
				if (_dset is Chart3DDataSetPoint)
					return (Chart3DDataSetPoint)_dset;
				return null;
			}
			set
			{
				Set = value;
			}
		}

		/// <summary>
		/// Tell the Owner that "something has changed". This will rarely need to
		/// be called by the UI developers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			if (_owner != null)
			{
				Chart3DGroupsEventArgs c = new Chart3DGroupsEventArgs();
				ChartControl.ChartGroups.GD(c);
			}
		}

		#endregion public members

		#region misc methods

		public double GetMin(AxisTypeEnum axisType)
		{
			if (Set == null) return 0.0;
			if (axisType == AxisTypeEnum.AxisX)
			{
				return  Set.MinX;
			}
			if (axisType == AxisTypeEnum.AxisY)
			{
				return  Set.MinY;
			}

			// Bar charts grow from the bar origin, so the Z range is widened to include it even
			// when all data lies above or below it.
			if (_owner != null && _owner.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
			{
				return Math.Min(_owner.ChartGroups[0].Bar.Origin, Set.MinZ);
			}
			return  Set.MinZ;
		}

		public double GetMax(AxisTypeEnum axisType)
		{
			if (Set == null) return 0.0;
			if (axisType == AxisTypeEnum.AxisX)
			{
				return  Set.MaxX;
			}
			if (axisType == AxisTypeEnum.AxisY)
			{
				return  Set.MaxY;
			}

			// Same widening as GetMin so bars reaching down or up to the origin stay inside the Z
			// range.
			if (_owner != null && _owner.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
			{
				return Math.Max(_owner.ChartGroups[0].Bar.Origin, Set.MaxZ);
			}
			return  Set.MaxZ;
		}

		internal double GetContourMaxValue()
		{
			// Without contour data, the contour range falls back to the Z axis range.
			if (_contourData == null) return GetMax(AxisTypeEnum.AxisZ);
			double z, zMax = double.MinValue;
			double[,] arr = _contourData;
			int imax = arr.GetUpperBound(0);
			int jmax = arr.GetUpperBound(1);
			for(int i = arr.GetLowerBound(0); i <= imax; i++)
				for(int j = arr.GetLowerBound(1); j <= jmax; j++)
				{
					z = (double)arr[i, j];
					if (z > zMax) zMax = z;
				}
			return zMax;
		}

		internal double GetContourMinValue()
		{
			if (_contourData == null) return GetMin(AxisTypeEnum.AxisZ);
			double z, zMin = double.MaxValue;
			double[,] arr = _contourData;
			int imax = arr.GetUpperBound(0);
			int jmax = arr.GetUpperBound(1);
			for(int i = arr.GetLowerBound(0); i <= imax; i++)
				for(int j = arr.GetLowerBound(1); j <= jmax; j++)
				{
					z = (double)arr[i, j];
					if (z < zMin) zMin = z;
				}
			return zMin;
		}

		internal int GetSeriesCount()
		{
			// Grid layouts, including irregular grids, always count as a single series.
			if (Set == null || Set is Chart3DDataSetGrid) 
				return 1;

			Chart3DDataSetPoint ds = (Chart3DDataSetPoint)Set;
			return ds.SeriesCollection.Count;
		}

		/// <summary>
		/// Determines whether the data coordinates of a specific 3D-point defined by x,y and z is actually displayed.
		/// </summary>
		/// <param name="x">The x-value of the position (or row value if a grid is specified).</param>
		/// <param name="y">The y-value of the position (or column value if a grid is specified).</param>
		/// <param name="z">The z-value of the position.</param>
		/// <param name="sx">Returns the corresponding (integer x-coordinate of the pixel in the control.</param>
		/// <param name="sy">Returns the corresponding (integer y-coordinate of the pixel in the control.</param>
		/// <returns>True, if the specified 3D-point is actually displayed at a position specified by sx and sy on the control; otherwise false.</returns>
		/// <seealso cref="CoordToDataCoord"/>
		/// <seealso cref="DataIndexToCoord"/>
		/// <seealso cref="CoordToDataIndex"/>
		public bool DataCoordToCoord(float x, float y, float z,ref int sx, ref int sy)
		{
			return DataCoordToCoord((double)x, (double)y, (double)z,ref sx, ref sy);
		}

		/// <summary>
		/// Determines whether the data coordinates of a specific 3D-point defined by x,y and z is actually displayed.
		/// </summary>
		/// <param name="x">The x-value of the position (or row value if a grid is specified).</param>
		/// <param name="y">The y-value of the position (or column value if a grid is specified).</param>
		/// <param name="z">The z-value of the position.</param>
		/// <param name="sx">Returns the corresponding (integer x-coordinate of the pixel in the control.</param>
		/// <param name="sy">Returns the corresponding (integer y-coordinate of the pixel in the control.</param>
		/// <returns>True, if the specified 3D-point is actually displayed at a position specified by sx and sy on the control; otherwise false.</returns>
		/// <seealso cref="CoordToDataCoord"/>
		/// <seealso cref="DataIndexToCoord"/>
		/// <seealso cref="CoordToDataIndex"/>
		public bool DataCoordToCoord(double x, double y, double z,ref int sx, ref int sy)
		{
			// Points outside the chart area's bounds are rejected before projecting.
			if (!_owner.ChartArea.BD(x, y, z)) return false;

			Vector4 pt0 = new Vector4(x, y, z);
			pt0.Transform(_owner.ChartArea.View.rx);
			Matrix projXform = _owner.ChartArea.View.rp;
			// The projection matrix is applied by hand using only scale and translation elements,
			// so any rotation or shear in it is ignored.
			sx = (int)(pt0.X * projXform.Elements[0] + projXform.Elements[4]);
			sy = (int)(projXform.Elements[5] + pt0.Y * projXform.Elements[3]);
			// A point counts as displayed only when the projected pixel hits the chart area
			// region, which HitTest reports as 5.
			return (_owner.HitTest(sx, sy) == 5);
		}

		private int FindPointIndex(int sx, int sy)
		{
			Matrix resizeXform = _owner.ChartArea.View.rq;
			// Maps the pixel back through the resize transform into the projected space that the
			// scene points are stored in.
			float col = sx * resizeXform.Elements[0] + resizeXform.Elements[4];
			float row = resizeXform.Elements[5] + sy * resizeXform.Elements[3];

			if (_owner.ChartGroups[0].ChartType == Chart3DTypeEnum.Surface)
				return _owner.ChartArea.RL.C6(col, row);
			if (_owner.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
				return _owner.ChartArea.RK.BQ(col, row);

			// For scatter and other types the nearest projected point by squared distance wins;
			// with no points, index 0 is returned.
			float minDist = float.MaxValue;	// for find nearest neighbor
			int minIndex = 0;
			for(int i = 0; i < _dset.Points.Length; i++)
			{
				ScenePoint ptXf = _dset.Points[i];
				float colDist = ptXf.ProjectedX - col;
				float rowDist = ptXf.ProjectedY - row;
				float dist = colDist*colDist + rowDist*rowDist;
				if (dist < minDist) 
				{
					minDist = dist;
					minIndex = i;
				}						
			}

			return minIndex;
		}

		/// <summary>
		/// Determines the data coordinate position defined by an integer x and an integer y defining a certain position on the control in pixels.
		/// </summary>
		/// <param name="sx">The x-value of the pixel position.</param>
		/// <param name="sy">The y-value of the pixel position.</param>
		/// <param name="x">Returns the row value of the corresponding grid coordinate (or x-value otherwise).</param>
		/// <param name="y">Returns the column value of the corresponding grid coordinate (or y-value otherwise).</param>
		/// <param name="z">Returns the z-value of the grid coordinate (or z-value otherwise).</param>
		/// <returns>True if a coordinate is found for the specified sx and sy value; otherwise false (which will happen if these values are outside of the control.</returns>
		/// <seealso cref="DataCoordToCoord"/>
		/// <seealso cref="DataIndexToCoord"/>
		/// <seealso cref="CoordToDataIndex"/>
		public bool CoordToDataCoord(int sx, int sy, ref float x, ref float y, ref float z)
		{
			double xtemp = x;
			double ytemp = y;
			double ztemp = z;
			bool retval = CoordToDataCoord(sx, sy, ref xtemp, ref ytemp, ref ztemp);
			x = (float) xtemp;
			y = (float) ytemp;
			z = (float) ztemp;
			return retval;
		}

		/// <summary>
		/// Determines the data coordinate position defined by an integer x and an integer y defining a certain position on the control in pixels.
		/// </summary>
		/// <param name="sx">The x-value of the pixel position.</param>
		/// <param name="sy">The y-value of the pixel position.</param>
		/// <param name="x">Returns the row value of the corresponding grid coordinate (or x-value otherwise).</param>
		/// <param name="y">Returns the column value of the corresponding grid coordinate (or y-value otherwise).</param>
		/// <param name="z">Returns the z-value of the grid coordinate (or z-value otherwise).</param>
		/// <returns>True if a coordinate is found for the specified sx and sy value; otherwise false (which will happen if these values are outside of the control.</returns>
		/// <seealso cref="DataCoordToCoord"/>
		/// <seealso cref="DataIndexToCoord"/>
		/// <seealso cref="CoordToDataIndex"/>
		public bool CoordToDataCoord(int sx, int sy, ref double x, ref double y, ref double z)
		{
			if (_owner.HitTest(sx, sy) != 5)
			{
				x = y = z = 0;
				return false;
			}
			
			int minIndex = FindPointIndex(sx,sy);
			
			if (minIndex == -1) return false;
			if (_owner.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
			{
				Chart3DDataSetGrid gridDataSet = (Chart3DDataSetGrid)Set;
				// Bar hits come back as a flat index with RowCount cells per column, so the
				// remainder gives the row and the quotient the column.
				int rowIndex = minIndex % gridDataSet.RowCount;
				int colIndex = ScaleMath.jw(minIndex , gridDataSet.RowCount);
				x = gridDataSet.GetColumnValueInternal(colIndex);
				y = gridDataSet.GetRowValueInternal(rowIndex);
				z = gridDataSet.GetValue(colIndex, rowIndex);
			}
			else
			{
				x = _dset.Points[minIndex].X;
				y = _dset.Points[minIndex].Y;
				z = _dset.Points[minIndex].Z;
			}
			return true;
		}

		/// <summary>
		/// Determines indices in the dataset corresponding to a certain position defined by an integer x and an integer y defining a certain position on the control in pixels.  For
		/// grids, this will be the row and column indexes of the corresponding grid coordinate value.  For Point datasets, it will return the axis
		/// indices (x,y) for the corresponding plot.
		/// </summary>
		/// <param name="sx">The x-value of the pixel position.</param>
		/// <param name="sy">The y-value of the pixel position.</param>
		/// <param name="columnIndex">Returns the column index (x index in case of point datasets) of the corresponding grid coordinate.</param>
		/// <param name="rowIndex">Returns the row index (y index in case of point datasets) of the corresponding grid coordinate.</param>
		/// <returns>True if an index is found for the specified sx and sy value; otherwise false (which will happen if these values are outside of the control.</returns>
		/// <seealso cref="DataCoordToCoord"/>
		/// <seealso cref="DataIndexToCoord"/>
		/// <seealso cref="CoordToDataCoord"/>
		public bool CoordToDataIndex(int sx, int sy, ref int columnIndex, ref int rowIndex)
		{
			if (_owner.HitTest(sx, sy) != 5)
			{
				rowIndex = -1;
				columnIndex = -1;
				return false;
			}

			int minIndex = FindPointIndex(sx,sy);
			if (minIndex == -1) return false;
			if (_owner.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
			{
				Chart3DDataSetGrid gridDataSet = (Chart3DDataSetGrid)Set;
				rowIndex = minIndex % gridDataSet.RowCount;
				columnIndex = ScaleMath.jw(minIndex , gridDataSet.RowCount);
				return true;
			}
			// Point datasets report series in columnIndex and point-within-series in rowIndex, the
			// reverse of the grid mapping below.
			if (Layout == DataLayoutEnum.PointData)
			{
				columnIndex = _dset.GetRowByPointIndex(minIndex);
				rowIndex = _dset.GetColumnByPointIndex(minIndex);
				return true;
			}
			rowIndex = _dset.GetRowByPointIndex(minIndex);
			columnIndex = _dset.GetColumnByPointIndex(minIndex);
			return true;
		}

		/// <summary>
		/// Returns the position of an x,y coordinate as integer coordinates (could be read thought screen pixels) as a result of indices position.
		/// </summary>
		/// <param name="columnIndex">Column index (or x index in case of point dataset).</param>
		/// <param name="rowIndex">Row index (or y index in case of point dataset).</param>
		/// <param name="sx">Returns a integer coordinate for the corresponding x value.</param>
		/// <param name="sy">Returns a integer coordinate for the corresponding y value.</param>
		/// <returns>True if the position is (at least partly) displayed on the Chart within the chart area; otherwise false.</returns>
		/// <seealso cref="DataCoordToCoord"/>
		/// <seealso cref="CoordToDataIndex"/>
		/// <seealso cref="CoordToDataCoord"/>
		public bool DataIndexToCoord(int columnIndex, int rowIndex, ref int sx, ref int sy)
		{
			ScenePoint pt3d = Set.GetPoint(columnIndex, rowIndex);
			// A tieBreak of -1 marks a point that is not placed in the scene.
			if (pt3d == null || pt3d.tieBreak == -1 || IsHolePoint(pt3d))
			{
				sx = -1;
				sy = -1;
				return false;
			}
			else
			{
				Matrix projXform = _owner.ChartArea.View.rp;
				sx = (int)(pt3d.ProjectedX * projXform.Elements[0] + projXform.Elements[4]);
				sy = (int)(projXform.Elements[5] + pt3d.ProjectedY * projXform.Elements[3]);
				return (_owner.HitTest(sx, sy) == 5);
			}
		}
		private bool IsHolePoint(ScenePoint pt3d)
		{
			if (_dset.IsHole(pt3d.Z))
				return true;
			if (_dset.DataLayoutKind == DataLayoutEnum.PointData)
			{	
				if (_dset.IsHole(pt3d.X)
					|| _dset.IsHole(pt3d.Y))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Only for internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Array GetZSortedScreenPoints()
		{
			Array zsortedItems = null;
			switch (_owner.ChartGroups[0].ChartType)
			{
				case Chart3DTypeEnum.Scatter:
					zsortedItems = GetScatterScreenPoints();
					break;
				case Chart3DTypeEnum.Bar:
					zsortedItems = GetBarScreenPoints();
					break;
			}
			return zsortedItems;
		}
		private Array GetScatterScreenPoints()
		{
			// Entries for holes and hidden series stay null; callers must skip them. Each entry
			// holds top-left corner, size, and the data index.
			Array zsortedItems = Array.CreateInstance(typeof(Point[]), _dset.Points.Length);
			Hashtable depthCueList = null;
			if (_owner.ChartGroups[0].Elevation.DepthCue) 
				depthCueList = _owner.ChartArea.RV;
			
			for (int i = 0; i < _dset.Points.Length; i++)
			{
				Point[] points = (Point[])Array.CreateInstance(typeof(Point), 3);
				ScenePoint pt3d = _dset.Points[i];
				bool isHole = (_dset.IsHole(pt3d.X)
					|| _dset.IsHole(pt3d.Y)
					|| _dset.IsHole(pt3d.Z));
				bool isSeriesVisible = true;
				if (Layout == DataLayoutEnum.PointData)
				{
					// The tieBreak field holds the series index for point data, so points of
					// hidden or removed series are skipped.
					isSeriesVisible = pt3d.tieBreak < SetPoint.SeriesCollection.Count && SetPoint.SeriesCollection[pt3d.tieBreak].Visible;
				}
				if (!isHole)
				{
					if (isSeriesVisible)
					{
						Matrix projXform = _owner.ChartArea.View.rp;
						int cx = (int)(pt3d.ProjectedX * projXform.Elements[0] + projXform.Elements[4]);
						int cy = (int)(projXform.Elements[5] + pt3d.ProjectedY * projXform.Elements[3]);
						int pointSize = 0;
						if (depthCueList != null)
						{
							int tkey;
							// Depth-cued sizes are keyed by a flat index across all series for
							// point data and by tieBreak for grids; a missing key leaves size 0.
							if (SetPoint != null) tkey = SetPoint.ComputeFlatIndex(pt3d.tieBreak, pt3d.SortIndex);
							else tkey = pt3d.tieBreak;
							object obj = depthCueList[tkey];
							if (obj != null) pointSize = (int)obj;
						}
						else
							pointSize = Set.GetSStyleByHash(pt3d.tieBreak).Size;

						points[0].X = cx - pointSize / 2;
						points[0].Y = cy - pointSize / 2;
						points[1].X = pointSize;
						points[1].Y = pointSize;

						if (_dset.DataLayoutKind == DataLayoutEnum.PointData)
						{
							points[2].Y = _dset.GetColumnByPointIndex(i);
							points[2].X = _dset.GetRowByPointIndex(i);
						}
						else
						{
							// For grid scatter, tieBreak holds the flat grid index, which is split
							// into column and row.
							points[2] = GetGridIndexPoint(pt3d.tieBreak);
						}

						zsortedItems.SetValue(points,i);
					}
				}
			}
			return zsortedItems;
		}

		private Point ToScreenPoint(PointF sxy)
		{
			Matrix projXform = _owner.ChartArea.View.rp;
			int cx = (int)(sxy.X * projXform.Elements[0] + projXform.Elements[4]);
			int cy = (int)(projXform.Elements[5] + sxy.Y * projXform.Elements[3]);
			return new Point(cx,cy);
		}
		private Point GetGridIndexPoint(int surfaceIndex)
		{
			int colIndex = -1, rowIndex = -1;
			if (_dset is Chart3DDataSetGrid)
			{
				Chart3DDataSetGrid ds = (Chart3DDataSetGrid)_dset;
				// The flat index uses CountY cells per column. Example: CountY 5, index 12 gives
				// column 2, row 2.
				colIndex = ScaleMath.jw(surfaceIndex, ds.CountY);
				rowIndex = surfaceIndex % ds.CountY;
			}
			return new Point(colIndex,rowIndex);
		}
		private Array GetBarScreenPoints()
		{
			Array zsortedItems = null;

			Chart3DElevation elevation = _owner.ChartGroups.Group0.Elevation;
			Chart3DContour contour = _owner.ChartGroups.Group0.Contour;
			// Bars drawn with no mesh, shading, contour or zone have no filled polygons to
			// hit-test, so nothing is returned.
			if (!elevation.IsMeshed
				&& !elevation.IsShaded
				&& !contour.IsContoured
				&& !contour.IsZoned)
			{
				return null;
			}
			
			Chart3DPolygon[] mxr = _owner.ChartArea.RK.xc;
			
			if (mxr != null)
			{	
				int count = _owner.ChartArea.RK.xd;
				zsortedItems = Array.CreateInstance(typeof(Point[]), count);
				for (int i = 0; i < count; i++)
				{
					// A depth of float.MaxValue marks a polygon that is not drawn; its entry stays
					// null.
					if (mxr[i].Depth != float.MaxValue)
					{
						Point[] points = (Point[])Array.CreateInstance(typeof(Point), 5);
						for (int j = 0; j < 4; j++)
						{
							points[j] = ToScreenPoint(mxr[i].Vertices[j]);
						}
						points[4] = GetGridIndexPoint(mxr[i].SortKey);
						zsortedItems.SetValue(points,i);
					}
				}
			}
			return zsortedItems;
		}
		private void LoadXml(string filename)
		{
			StreamReader sr = File.OpenText(filename);
			string str = sr.ReadToEnd();
			sr.Close();

			MemoryStream ms = new MemoryStream();
			StreamWriter sw = new StreamWriter(ms);
			sw.Write(str);
			sw.Flush();
			ms.Seek(0, SeekOrigin.Begin);
		
			Serializer ser = new Serializer();
			Chart3DData data = (Chart3DData)ser.Deserialize(ms, GetType());
			sw.Close();
			ms.Close();
			Set = data.Set;
			// Assigning ContourData after Set matters because the setter is ignored unless a grid
			// dataset is present.
			ContourData = data.ContourData;
		}
		private void SaveXml(string filename)
		{
			MemoryStream ms = new MemoryStream();
			Serializer ser = new Serializer();
			ser.Formatting = System.Xml.Formatting.Indented;
			ser.Indentation = 2;
			XmlTextWriter textWriter;
			string str = "";
			ser.Serialize(ms, this, null, out textWriter);
			ms.Seek(0, SeekOrigin.Begin);
			StreamReader sr = new StreamReader(ms);
			str = sr.ReadToEnd();
			sr.Close();
			textWriter.Close();
			StreamWriter sw = File.CreateText(filename);
			sw.Write(str);
			sw.Close();
		}
		/// <summary>
		/// Loads a dataset from a text file.
		/// </summary>
		/// <param name="filename">A datafile (ie. "simple.dat").</param>
		/// <seealso cref="LoadDataFromFile(String, DataFormatEnum)"/>
		/// <seealso cref="SaveDataToFile(String, DataFormatEnum)"/>
		/// <seealso cref="SaveDataToFile(String)"/>
		public void LoadDataFromFile(string filename)
		{
			// The extension match is case-sensitive, so ".DAT" is read as XML.
			if (Path.GetExtension(filename) == ".dat")
				LoadDataFromFile(filename, DataFormatEnum.Chart7);
			else
				LoadDataFromFile(filename, DataFormatEnum.Xml);
		}

		/// <summary>
		/// Loads a dataset from a text file.
		/// </summary>
		/// <param name="filename">A datafile (ie. "simple.dat").</param>
		/// <param name="dataFormat">This enumeration specifies the file format.</param>
		/// <seealso cref="LoadDataFromFile(String)"/>
		/// <seealso cref="SaveDataToFile(String)"/>
		/// <seealso cref="SaveDataToFile(String, DataFormatEnum)"/>
		public void LoadDataFromFile(string filename, DataFormatEnum dataFormat)
		{
			if(dataFormat == DataFormatEnum.Chart7)
			{
				Chart3DDataSet ds = null;
				ds = C1.Win.VeldeRix.Chart3DData.Chart3DDataFile.LoadDataSet(filename);
				if (ds!= null)
				{
					Set = ds;
					// The plain text format carries no contour values, so old ones are dropped to
					// avoid a size mismatch with the new grid.
					ContourData = null;
				}
			}
			else // XML
			{
				LoadXml(filename);
			}
		}

		/// <summary>
		/// Saves a dataset from a text file.
		/// </summary>
		/// <param name="filename">A file path.</param>
		/// <seealso cref="LoadDataFromFile(String)"/>
		/// <seealso cref="LoadDataFromFile(String, DataFormatEnum)"/>
		/// <seealso cref="SaveDataToFile(String, DataFormatEnum)"/>
		public void SaveDataToFile(string filename)
		{
			if (Path.GetExtension(filename) == ".dat")
				SaveDataToFile(filename, DataFormatEnum.Chart7);
			else
				SaveDataToFile(filename, DataFormatEnum.Xml);
		}

		/// <summary>
		/// Saves a dataset from a text file.
		/// </summary>
		/// <param name="filename">A file path.</param>
		/// <param name="dataFormat">This enumeration specifies the file format.</param>
		/// <seealso cref="LoadDataFromFile(String)"/>
		/// <seealso cref="LoadDataFromFile(String, DataFormatEnum)"/>
		/// <seealso cref="SaveDataToFile(String)"/>
		public void SaveDataToFile(string filename, DataFormatEnum dataFormat)
		{
			if (dataFormat == DataFormatEnum.Chart7)
				C1.Win.VeldeRix.Chart3DData.Chart3DDataFile.SaveDataSet(Set, filename);
			else
				SaveXml(filename);
		}
	 
		#endregion public members

		#region To and from string utilities
		/// <summary>
		/// Convert an array of floats to a string that can be written for the serialized form.
		/// </summary>
		/// <param name="z">The float array to convert.</param>
		/// <returns>A string form of the array.</returns>
		internal static string FloatArrayToString(float[] z)
		{
			return C1.Win.DorviRoBase.ScaleMath.kx(z, ' ', "r");
		}

		/// <summary>
		/// Convert an array of doubles to a string that can be written for the serialized form.
		/// </summary>
		/// <param name="z">The double array to convert.</param>
		/// <returns>A string form of the array.</returns>
		internal static string DoubleArrayToString(double[] z)
		{
			return C1.Win.DorviRoBase.ScaleMath.la(z, ' ', "r");
		}

		/// <summary>
		/// Convert a string that was written from the serialized form back into an array of floats.
		/// </summary>
		/// <param name="z">A string array to convert.</param>
		/// <returns>An float array.</returns>
		internal static float[] StringToFloatArray(string z)
		{
			return ScaleMath.ky(z, ' ');
		}

		/// <summary>
		/// Convert a string that was written from the serialized form back into an array of doubles.
		/// </summary>
		/// <param name="z">A string array to convert.</param>
		/// <returns>An float array.</returns>
		internal static double[] StringToDoubleArray(string z)
		{
			return ScaleMath.lb(z, ' ');
		}
		#endregion To and from string utilities
		#region Chart3DDataFile

		internal class Chart3DDataFile
		{
			static char[] delimit = new char[] {' ', '\n', '|', '!', '\t'};
			static string invalidfile = Localizer.AS("Invalid data file.");
			static string pointLabel = "POINT";
			static string gridLabel = "GRID";
			static string irGridLabel = "IRGRID";
			static int maxCols = 10;
			/// <summary>
			/// Shared static token buffer, used by both parsing and writing, so these methods are
			/// not safe to run concurrently.
			/// </summary>
			static System.Collections.ArrayList lst = new ArrayList();
			
			internal static DataLayoutEnum ParseDataLayout(string val)
			{
				if (String.Compare(val,gridLabel, true, System.Globalization.CultureInfo.InvariantCulture) == 0) return DataLayoutEnum.GridData;
				if (String.Compare(val, irGridLabel, true, System.Globalization.CultureInfo.InvariantCulture) == 0) return DataLayoutEnum.IrGridData;
				if (String.Compare(val,pointLabel, true, System.Globalization.CultureInfo.InvariantCulture)== 0) return DataLayoutEnum.PointData;
				throw new IOException(invalidfile);
			}

			private static void Parse(string filePath)
			{
				lst.Clear();
				StreamReader sr = File.OpenText(filePath);
				string fileLine;

				while (true) 
				{
					fileLine = sr.ReadLine();
					if (fileLine == null)
					{
						sr.Close();
						return;
					}
					// remove leading and trailing spaces
					fileLine = fileLine.Trim();

					// check for empty strings or comments
					if (fileLine.Length != 0 && fileLine.IndexOf('!') != 0 && fileLine.IndexOf('#') != 0) 
					{
						// parse file line if it is a data line
						foreach (string item in fileLine.Split (delimit)) 
						{
							if (item.Length > 0) 
							{ 
								lst.Add(item); 
							}
						}
					}
				}
			}
			private static Chart3DDataSetPoint ParsePointData()
			{
				Chart3DDataSetPoint ds = new Chart3DDataSetPoint();
				int numSeries = Int32.Parse(lst[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				// The hole value of point files is parsed only to validate it and is then
				// discarded.
				double.Parse(lst[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				int j = 3;
				for (int seriesIndex = 0; seriesIndex < numSeries;seriesIndex++)
				{
					int numPoints = Int32.Parse(lst[j].ToString(), System.Globalization.CultureInfo.InvariantCulture);
					j++;
					Chart3DPoint[] pts = (Chart3DPoint[])Array.CreateInstance(typeof(Chart3DPoint), numPoints);
					for (int i = 0; i < numPoints; i++)
					{
						// When the file runs short, remaining points keep default coordinates
						// instead of throwing.
						if (j + 2 + i < lst.Count)
						{
							pts[i].X = double.Parse(lst[j +(i * 3)].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							pts[i].Y = double.Parse(lst[j +(i * 3) + 1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							pts[i].Z = double.Parse(lst[j +(i * 3) + 2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
						}
		
					}
					ds.AddSeries(pts);
					// Advances past the three values per point whether or not they were all
					// present.
					j += numPoints * 3;
				}

				return ds;
			}
			private static Chart3DDataSetGrid ParseGridData()
			{
				Chart3DDataSetGrid ds = new Chart3DDataSetGrid();
				int numX = Int32.Parse(lst[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				int numY = Int32.Parse(lst[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				double hole = double.Parse(lst[3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				// Values come in the order written by WriteGridData: counts, hole, row delta then
				// column delta, row origin then column origin, then values starting at token 8.
				double dy = double.Parse(lst[4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				double dx = double.Parse(lst[5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				// Origins are parsed as float, so they lose precision beyond single precision on a
				// round trip.
				double originY = float.Parse(lst[6].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				double originX = float.Parse(lst[7].ToString(), System.Globalization.CultureInfo.InvariantCulture);

				ds.ReinitializeGrid(originY, originX, dy, dx, numX, numY);

				double[,] gridData = (double[,])Array.CreateInstance(typeof(double), numX, numY);

				for (int i = 0; i < numX; i++)
				{
					for (int j = 0; j < numY; j++)
					{
						int pos = (i * numY) + j + 8;
						if (pos < lst.Count)
						{
							double d = double.Parse(lst[pos].ToString(),  System.Globalization.CultureInfo.InvariantCulture);
							gridData[i,j] = d;
						}
						else
						{
							// Missing trailing values become holes rather than errors.
							gridData[i,j] = hole;
						}
					}
				}
				ds.Hole = hole;
				ds.GridData = gridData;	
				return ds;

			}

			private static Chart3DDataSetIrGrid ParseIrGridData()
			{
				Chart3DDataSetIrGrid ds = new Chart3DDataSetIrGrid();
				int numX = Int32.Parse(lst[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				int numY = Int32.Parse(lst[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				double hole = double.Parse(lst[3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				double[] xArray = (double[])Array.CreateInstance(typeof(double), numX);
				for (int i = 0; i < numX; i++)
				{
					xArray[i] = double.Parse(lst[4 + i].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				}		

				double[] yArray = (double[])Array.CreateInstance(typeof(double), numY);
				for (int i = 0; i < numY; i++)
				{
					yArray[i] = double.Parse(lst[4 + numX + (i)].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				}		

				double[,] gridData = (double[,])Array.CreateInstance(typeof(double), numX, numY);

				// Layout is counts, hole, numX column coordinates, numY row coordinates, then
				// numX*numY values column by column.
				int offsetbegin = 4 + numX + numY; 
				for (int i = 0; i < numX; i++)
				{
					for (int j = 0; j < numY; j++)
					{
						int pos = i * numY + j + offsetbegin;
						if (pos < lst.Count)
						{
							double d = double.Parse(lst[pos].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							gridData[i,j] = d;
						}
						else
						{
							gridData[i,j] = hole;
						}
					}
				}
				ds.Hole = hole;
				ds.SetData(yArray, xArray, gridData);	
				return ds;
			}
			public static Chart3DDataSet LoadDataSet(string filename)
			{
				Chart3DDataSet ds = null;
				Parse(filename);
				DataLayoutEnum type = ParseDataLayout(lst[0].ToString());	
				switch (type)
				{

					case DataLayoutEnum.GridData:
						ds = ParseGridData();
						break;
					case DataLayoutEnum.IrGridData:
						ds = ParseIrGridData();
						break;	
					case DataLayoutEnum.PointData:
						ds = ParsePointData();
						break;
				}
				lst.Clear();
				return ds;
			}

			public static string SaveDataSetToString(Chart3DDataSet ds)
			{
				MemoryStream ms = new MemoryStream();
				StreamWriter sw = new StreamWriter(ms);

				WriteDataSet(ds, sw);
				sw.Close();

				ms.Seek(0, SeekOrigin.Begin);
				StreamReader sr = new StreamReader(ms);
				string str = sr.ReadToEnd();
				sr.Close();
				return str;
			}
			public static void SaveDataSet(Chart3DDataSet ds, string filename)
			{
				StreamWriter sw = File.CreateText(filename);
				WriteDataSet(ds, sw);
				sw.Close();
			}
			static void WriteDataSet(Chart3DDataSet ds, StreamWriter sw)
			{
				switch (ds.DataLayoutKind)
				{
					// Unknown layouts write nothing, leaving an empty file that LoadDataSet cannot
					// parse.
					default:
						return;
					case DataLayoutEnum.PointData:
						Chart3DDataSetPoint ptDs = (Chart3DDataSetPoint)ds;
						WritePointData(ptDs, sw);
						break;
					case DataLayoutEnum.GridData:
						Chart3DDataSetGrid gridDs = (Chart3DDataSetGrid)ds;
						WriteGridData(gridDs, sw);
						break;
					case DataLayoutEnum.IrGridData:
						Chart3DDataSetIrGrid irGridDs = (Chart3DDataSetIrGrid)ds;
						WriteIrGridData(irGridDs, sw);
						break;
				}
			}
			static void WriteValues(StreamWriter sw)
			{
				int i = 0;
				for (; i < lst.Count; i++)
				{
					// Every tenth token ends a line; writing stays compatible with Parse because
					// newlines and tabs are both delimiters.
					if (i%maxCols == 0 && i != 0)
						sw.WriteLine(lst[i]);
					else 
					{
						sw.Write(lst[i]); 
						sw.Write("\t");
					}
				}
				// Adds a closing newline unless the last token already ended a line; with an empty
				// list i is 0 and one blank line is written.
				if ((i - 1)%maxCols != 0)
					sw.WriteLine();

				lst.Clear();
			}

			static void WritePointData(Chart3DDataSetPoint ds, StreamWriter sw)
			{
				sw.Write(pointLabel + " ");
				int numSeries = ds.SeriesCollection.Count;
				sw.WriteLine(numSeries);
				sw.WriteLine(ds.Hole.ToString(System.Globalization.CultureInfo.InvariantCulture));
				for (int i = 0; i < numSeries; i++)
				{
					int count = ds.SeriesCollection[i].Count;
					sw.WriteLine(count);
					for (int j = 0; j < count; j++)
					{
						ScenePoint pt3d = ds.GetPoint(i,j);
						sw.WriteLine("{0} {1} {2}",
							pt3d.X.ToString(System.Globalization.CultureInfo.InvariantCulture),
							pt3d.Y.ToString(System.Globalization.CultureInfo.InvariantCulture),
							pt3d.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
					}
				}
			}
			static void WriteGridData(Chart3DDataSetGrid ds, StreamWriter sw)
			{
				sw.WriteLine("{0} {1} {2}", 
					gridLabel, ds.CountX, ds.CountY);
				sw.WriteLine(ds.Hole.ToString(System.Globalization.CultureInfo.InvariantCulture));
				sw.WriteLine("{0} {1}", 
					ds.RowDelta.ToString(System.Globalization.CultureInfo.InvariantCulture),
					ds.ColumnDelta.ToString(System.Globalization.CultureInfo.InvariantCulture));
				sw.WriteLine("{0} {1}",
					ds.RowOrigin.ToString(System.Globalization.CultureInfo.InvariantCulture),
					ds.ColumnOrigin.ToString(System.Globalization.CultureInfo.InvariantCulture));
				
				for(int i = 0; i < ds.CountX; i++)
				{
					for(int j = 0; j < ds.CountY; j++)
					{
						lst.Add(ds.GridData[i,j].ToString(System.Globalization.CultureInfo.InvariantCulture));
					}
				}
				WriteValues(sw);
			}

			static void WriteIrGridData(Chart3DDataSetIrGrid ds, StreamWriter sw)
			{
				sw.WriteLine("{0} {1} {2}", 
					irGridLabel, ds.CountX, ds.CountY);
				sw.WriteLine(ds.Hole.ToString(System.Globalization.CultureInfo.InvariantCulture));
				for (int i = 0; i < ds.CountX; i++)
				{
					lst.Add(ds.ColumnDeltaArray[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				WriteValues(sw);
				for (int i = 0; i < ds.CountY; i++)
				{
					lst.Add(ds.RowDeltaArray[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				WriteValues(sw);
				for(int i = 0; i < ds.CountX; i++)
				{
					for(int j = 0; j < ds.CountY; j++)
					{
						lst.Add(ds.GridData[i,j].ToString(System.Globalization.CultureInfo.InvariantCulture));
					}
				}
				WriteValues(sw);
			}
		}
		#endregion Chart3DDataFile
	}
}
