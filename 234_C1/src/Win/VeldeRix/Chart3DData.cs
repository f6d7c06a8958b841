/*
 * Holds the dataset behind a 3D chart (a regular grid, an irregular grid or a point set), an
 * optional contour array, and a link to the owning control. Every dataset or contour change ends
 * in NotifyChanges, which raises the control's chart-group data-changed handler. The class also
 * converts between data values, data indices and screen pixels. It does this through the chart
 * area's view matrices and the surface or bar renderers, with the control's HitTest deciding
 * whether a pixel counts. Data can be loaded or saved as XML through ObjectXmlSerializer, or as a
 * token-based text format handled by the nested Chart3DDataFile. That nested class stages its
 * tokens in one shared static list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// The Chart data for the <see cref="VeldeRix"/> object.
	/// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Chart3DData : INotifyChanges, ICustomSerializer, IMemberTypeEncoder
    {
        #region ICustomSerializer Members
        /// <summary>
        /// Given a member returns the its string type
        /// </summary>
        /// <param name="member">Member to translate type into a string</param>
        /// <returns>String representation of the type</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string TypeToString(object member)
        {
            // The first matching test wins, so a derived type must be tested before any base type
            // it could also match. Any other object maps to an empty name.
            if (member is Chart3DDataSetIrGrid) return "Chart3DDataSetIrGrid";
            else if (member is Chart3DDataSetGrid) return "Chart3DDataSetGrid";
            else if (member is Chart3DDataSetPoint) return "Chart3DDataSetPoint";
            // An empty name tells the serializer there is no custom type name for this member.
            return String.Empty;
        }
        /// <summary>
        /// The explicit interface member delegates to the public method, so both paths give the
        /// same name.
        /// </summary>
        string ICustomSerializer.GetTypeName(object member)
        {
            return TypeToString(member);
        }

        /// <summary>
        /// Given the type's string representation it returns the Type
        /// </summary>
        /// <param name="member">Member type to translate</param>
        /// <returns>The type</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Type StringToType(string member)
        {
            // Inverse of TypeToString. Names match exactly and case-sensitively, and any other
            // string yields null, so only the three dataset types can be rebuilt.
            switch (member)
            {
                case "Chart3DDataSetIrGrid": return typeof(Chart3DDataSetIrGrid);
                case "Chart3DDataSetGrid": return typeof(Chart3DDataSetGrid);
                case "Chart3DDataSetPoint": return typeof(Chart3DDataSetPoint);
                default: return null;
            }
        }
        Type ICustomSerializer.GetTypeByName(string member)
        {
            return StringToType(member);
        }

        #endregion

        /// <summary>
        /// Current dataset, or null until one is assigned or sample data is created. Its Parent is
        /// kept pointing at this object by the Set setter.
        /// </summary>
        private Chart3DDataSet mDataSet;
        /// <summary>
        /// Contour values as a 2D array, or null when no contour data is set. It is filled
        /// directly, through the jagged-array path, or lazily from mDataArray.
        /// </summary>
        private double[,] mContourData;
        /// <summary>
        /// Owning control. Many members dereference it without a null check, so the coordinate and
        /// screen-point methods need it assigned first.
        /// </summary>
        internal VeldeRix mCtrl;
        /// <summary>
        /// Flat contour values read from ContourDataString and waiting until a grid dataset exists.
        /// ApplyPendingContourValues reshapes them into mContourData and then clears this field.
        /// </summary>
        private double[] mDataArray;

        internal VeldeRix ChartControl
        {
            get
            {
                return mCtrl;
            }
            set
            {
                mCtrl = value;
            }
        }

        /// <summary>
        /// Leaves the dataset null. The Layout getter fills in sample data later when the control
        /// is in design mode.
        /// </summary>
        internal Chart3DData()
        {
        }

        /// <summary>
        /// Goes through the Set property, not the field, so the dataset's Parent is set and a
        /// change notification is raised.
        /// </summary>
        internal Chart3DData(Chart3DDataSet dataSet)
        {
            Set = dataSet;
        }

        /// <summary>
        /// Gets and sets the data layout.
        /// </summary>
        [LocalizedDescription("Gets or set data layout.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        public DataLayoutEnum Layout
        {
            set
            {
                // Nothing happens when there is no dataset yet or when the layout is unchanged.
                // Each layout switch replaces the dataset, so the current values are discarded.
                if (mDataSet != null && (value != Set.DataLayout))
                {
                    bool change = false;
                    // Only in design or wizard mode is the user asked to confirm losing data. At
                    // run time the switch goes ahead without asking.
                    if (mCtrl.IsDesignOrWizardActive)
                    {
                        if (MessageBox.Show(LocalizationManager.GetString("Current data will be lost. Continue?"),
                        LocalizationManager.GetString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        {
                            change = true;
                        }
                    }
                    else change = true;
                    if (change)
                    {
                        // Switching to point layout installs a new, empty point dataset.
                        if (value == DataLayoutEnum.PointData)
                        {
                            Chart3DDataSetPoint ds = new Chart3DDataSetPoint();
                            Set = ds;
                        }
                        // The field is cleared before CreateSampleData because that method builds
                        // sample data only when no dataset exists.
                        if (value == DataLayoutEnum.GridData)
                        {
                            mDataSet = null;
                            this.CreateSampleData();
                        }
                        // EnsureIrGridData reads Layout while the old dataset is still in place. A
                        // grid keeps its axes and values, and any other layout gets a default 11
                        // by 11 axis of zeros.
                        if (value == DataLayoutEnum.IrGridData)
                        {
                            this.EnsureIrGridData();
                        }
                    }
                }
            }
            get
            {
                // Reading Layout in design mode with no dataset creates the sample grid as a side
                // effect, so the designer always has data to show.
                if (this.Set == null && mCtrl != null && mCtrl.IsDesignMode) 
                    this.CreateSampleData();

                // Without a dataset the reported layout is GridData, not None.
                if (this.Set == null)
                    return DataLayoutEnum.GridData;

                return this.Set.DataLayout;
            }
        }
        /// <summary>
        /// Gets and sets the data for the contour(4D-chart).
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(TypeConverter))]
        [Editor(typeof(Single2DArrayTypeEditor), typeof(UITypeEditor))]
        [LocalizedDescription("Gets or set data array for contour(4D-chart).")]
        public double[,] ContourData
        {
            set
            {
                // Contour data applies only to grid-style datasets, so assignments are ignored
                // with no dataset or with point data. In those cases no notification is raised
                // either.
                if (mDataSet == null || mDataSet.DataLayout == DataLayoutEnum.PointData)
                    return;

                // The non-point dataset is treated as a grid so that its CountX and CountY can
                // size-check the incoming array.
                Chart3DDataSetGrid ds = (Chart3DDataSetGrid)mDataSet;

                // Null clears the contour. A 2D array is accepted when its total element count
                // equals CountX*CountY, and only the total is compared: for an 11 by 11 grid, a
                // 121 by 1 array also passes. A 1D array with CountX entries is treated as jagged
                // rows. Any other shape leaves the contour unchanged.
                if (value == null)
                    mContourData = null;
                else if (value.Rank == 2 && value.Length == ds.CountX*ds.CountY)
                    mContourData = value;
                else if (value.Rank == 1 && value.Length == ds.CountX)
                    this.SetJaggedContourData(value);

                // The notification is raised even when the value was rejected by the shape checks.
                NotifyChanges();
            }
            get
            {
                // Values loaded through ContourDataString are turned into the 2D array the first
                // time the contour is read.
                ApplyPendingContourValues();
                return mContourData;
            }
        }

        /// <summary>
        /// Gets contour data in jagged array.
        /// </summary>
        /// <returns></returns>
        public object GetJaggedContourData()
        {
            // Copies the 2D contour into a new double[][] with one inner array per first-dimension
            // index. Changing the result does not change the stored contour.
            if (mContourData == null)
                return null;

            int countX = mContourData.GetLength(0);
            int countY = mContourData.GetLength(1);
            double[][] jaggedArray = new double[mContourData.GetLength(0)][];
            for (int i = 0; i < countX; i++)
            {
                jaggedArray[i] = new double[countY];
                for (int j = 0; j < countY; j++)
                {
                    jaggedArray[i][j] = mContourData[i, j];
                }
            }
            return jaggedArray;
        }

        /// <summary>
        /// Sets the contour data in jagged array
        /// </summary>
        /// <param name="objectData">Contour data in jagged array</param>
        public void SetJaggedContourData(object objectData)
        {
            // Anything that is not an array is ignored without notification. The conversions below
            // use the current dataset's helpers, so a dataset must be assigned before calling.
            if (objectData!=null && objectData is Array) 
            {
                Array array = (Array)objectData;
                if (array.Rank == 1)
                {
                    // Each row may have its own length, so the widest row fixes the column count
                    // of the rectangular result.
                    double[][] jaggedData = mDataSet.ToDoubleJagged(objectData, false);
                    if (jaggedData != null && jaggedData.Length > 0)
                    {
                        int countX = jaggedData.Length;
                        int countY = 0;
                        for (int i = 0; i < countX; i++)
                            if (countY < jaggedData[i].Length)
                                countY = jaggedData[i].Length;
                        if (countX > 0 && countY > 0)
                        {
                            // Short rows are padded by repeating their last value, and an empty
                            // row is padded with 0. Example: rows {1,2,3} and {4} give countY 3
                            // and rows 1,2,3 and 4,4,4.
                            double[,] retArray = new double[countX, countY];
                            for (int i = 0; i < countX; i++)
                            {
                                int CountY = jaggedData[i].Length;
                                for (int j = 0; j < countY; j++)
                                {
                                    // CountY is the length of this row, while countY is the widest
                                    // row's length. Entries at or past the row's length take the
                                    // padding value.
                                    if (j < CountY)
                                        retArray[i, j] = jaggedData[i][j];
                                    else
                                        retArray[i, j] = (j > 0) ? retArray[i, j - 1] : 0;
                                }
                            }
                            mContourData = retArray;
                            NotifyChanges();
                        }
                    }
                }
                else if (array.Rank == 2)
                {
                    // A 2D input is converted by the dataset helper. A null result leaves the
                    // contour and listeners untouched.
                    double[,] retArray = mDataSet.ToDoubleGrid(objectData, false);
                    if (retArray != null)
                    {
                        mContourData = retArray;
                        NotifyChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Reset Contour Data Property
        /// </summary>
        public void ResetContourData()
        {
            // Clears the contour array and notifies the chart groups so contour rendering is
            // refreshed.
            mContourData = null;
            NotifyChanges();
        }

        /// <summary>
        /// Used only for serialization
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue("")]
        virtual public string ContourDataString
        {
            set
            {
                // An empty string leaves the pending values as they are. Anything else is parsed
                // into the flat pending array, because the grid size may not be known while
                // deserializing.
                if (value != "")
                    mDataArray = StringToDoubles(value);
            }
            get
            {
                // Reading ContourData first applies any pending values, so a value set and read
                // back before rendering round-trips.
                if (this.ContourData == null)
                    return "";
                // Flattens in row-major order, walking the second index fastest. A 2 by 3 contour
                // is written as [0,0],[0,1],[0,2],[1,0],[1,1],[1,2], the order
                // ApplyPendingContourValues reads back.
                double[] apdata = (double[])Array.CreateInstance(typeof(double), mContourData.Length);
                int Index = 0;
                for (int i = 0; i < mContourData.GetLength(0); i++)
                {
                    for (int j = 0; j < mContourData.GetLength(1); j++)
                    {
                        apdata[Index] = mContourData[i, j];
                        Index++;
                    }
                }
                return DoublesToString(apdata);
            }
        }

        internal void ApplyPendingContourValues()
        {
            // Runs only while parsed values are waiting. With no dataset or with point data, the
            // pending values are kept for a later call.
            if (mDataArray != null)
            {
                if (mDataSet == null || mDataSet.DataLayout == DataLayoutEnum.PointData)
                    return;
                // The target array is sized ColumnCount by RowCount from the dataset, not from the
                // number of pending values.
                Chart3DDataSetGrid ag = (Chart3DDataSetGrid)mDataSet;
                mContourData = (double[,])Array.CreateInstance(typeof(double), ag.ColumnCount, ag.RowCount);
                int Index = 0;
                for (int i = 0; i < mContourData.GetLength(0); i++)
                {
                    for (int j = 0; j < mContourData.GetLength(1); j++)
                    {
                        // When the flat array runs out, the inner loop breaks and every later row
                        // also breaks at once. The remaining cells stay 0, and extra values beyond
                        // the grid are ignored.
                        if (Index >= mDataArray.Length)
                            break;
                        mContourData[i, j] = mDataArray[Index];
                        Index++;
                    }
                }
                // Clearing the pending array makes the reshaping run only once per
                // ContourDataString assignment.
                mDataArray = null;
                // The first chart group's contour is told that its input changed, because the
                // contour was filled outside the ContourData setter.
                if (mCtrl != null)
                    mCtrl.ChartGroups[0].Contour.NotifyChanges();
            }
        }

        internal void CreateSampleData()
        {
            // Builds an 11 by 11 grid with origin 0 and step 1 only when no dataset exists, so it
            // never overwrites user data.
            if (mDataSet == null)
            {
                Chart3DDataSetGrid ds = new Chart3DDataSetGrid();
                double ox = 0, oy = 0;
                ds.InitializeGrid(ox, oy, 1, 1, 11, 11);
                for (int x = 0; x < ds.CountX; x++)
                {
                    for (int y = 0; y < ds.CountY; y++)
                    {
                        double x1 = ox + x*ds.RowDelta - 5;
                        double y1 = oy + y*ds.ColumnDelta - 5;
                        // x1 and y1 range from -5 to 5, which gives a saddle shape. At grid cell
                        // (0,0): x1=-5, y1=-5, so z = 0.1*25 - 0.4*25 + 12 = 4.5. The factors are
                        // float literals, so values carry float precision.
                        double z1 = .1f*x1*x1 - .4f*y1*y1 + 12;
                        ds.SetValue(x, y, z1);
                    }
                }
                // Assigned through Set so the new grid gets its Parent and listeners are notified.
                Set = ds;
            }
        }

        internal void EnsureIrGridData()
        {
            // Default axes of 0 through 10 and an all-zero value array are used when there is no
            // grid to convert.
            double[] x = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            double[] y = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            double[,] values = null;
            // When the current data is a regular grid, its column and row axes are expanded into
            // explicit coordinates. Example: ColumnOrigin 2 and ColumnDelta 0.5 give x = 2, 2.5, 3
            // and so on. The grid's values are reused as they are.
            if (mDataSet != null && this.Layout == DataLayoutEnum.GridData)
            {
                x = (double[])Array.CreateInstance(typeof(double), SetGrid.CountX);
                y = (double[])Array.CreateInstance(typeof(double), SetGrid.CountY);
                for (int i = 0; i < x.Length; i++)
                    x[i] = this.SetGrid.ColumnOrigin + i * this.SetGrid.ColumnDelta;
                for (int i = 0; i < y.Length; i++)
                    y[i] = this.SetGrid.RowOrigin + i * this.SetGrid.RowDelta;
                values = this.SetGrid.GridData;
            }
            else
                values = (double[,])Array.CreateInstance(typeof(double), x.Length, y.Length);

            Chart3DDataSetIrGrid ds = new Chart3DDataSetIrGrid(x, y, values);
            Set = ds;
        }

        /// <summary>
        /// Gets and sets the Chart3D Dataset.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeSerializationAttribute(TypeSerialization.Custom)]
        [LocalizedDescription("Gets or set dataset")]
        public Chart3DDataSet Set
        {
            get
            {
                return mDataSet;
            }
            set
            {
                // Reparenting and notification happen only when the dataset really changes. The
                // new set becomes owned by this object and the old one is detached.
                if (!object.Equals(mDataSet, value))
                {
                    Chart3DDataSet old = mDataSet;
					mDataSet = value;
					if (mDataSet != null) mDataSet.Parent = this;
					if (old != null) old.Parent = null;
					NotifyChanges();
				}
                // A point dataset has its point index rebuilt and raises its own notification on
                // every assignment, even when the same instance is assigned again.
                if (mDataSet is Chart3DDataSetPoint)
                {
                    ((Chart3DDataSetPoint)mDataSet).RebuildPointIndex();
                    mDataSet.NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets and sets the regular Chart3D Dataset.
        /// </summary>
        [LocalizedDescription("Gets or set regular grid dataset")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Chart3DDataSetGrid SetGrid
        {
            get
            {
                // Reads DataLayout without a null check, so the getter needs a dataset. Datasets
                // that report any other layout give null.
                if (mDataSet.DataLayout == DataLayoutEnum.GridData)
                {
                    return (Chart3DDataSetGrid) mDataSet;
                }
                return null;
            }

            set
            {
                this.Set = value;
            }
        }

        /// <summary>
        /// Gets and sets the Irregularly grid Chart Dataset.
        /// </summary>
        [LocalizedDescription("Gets or set irregular grid dataset")]
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Chart3DDataSetIrGrid SetIrGrid
        {
            set
            {
                Set = value;
            }
            get
            {
                if (mDataSet is Chart3DDataSetIrGrid)
                {
                    return (Chart3DDataSetIrGrid)mDataSet;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets and sets the point Chart3D Dataset.
        /// </summary>
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("Gets or set point dataset")]
        public Chart3DDataSetPoint SetPoint
        {
            set
            {
                Set = value;
            }
            get
            {
                if (mDataSet is Chart3DDataSetPoint)
                {
                    return (Chart3DDataSetPoint) mDataSet;
                }
                return null;
            }
        }

        /// <summary>
        /// This method is intended for internal purposes
        /// It is RISKY to use since unhandled exceptions could affect internal
        /// engines of the chart data
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void NotifyChanges()
        {
            // With no owning control, changes are not reported to anyone.
            if (this.mCtrl != null)
            {
                Chart3DGroupsEventArgs p = new Chart3DGroupsEventArgs();
                this.mCtrl.ChartGroups.DataChangedHandler(p);
            }
        }



        /// <summary>
        /// Gets the minimum value of the dataset.
        /// </summary>
        /// <param name="axisType"></param>
        /// <returns></returns>
        public double GetMin(AxisTypeEnum axisType)
        {
            if (this.Set == null)
                return 0;

            // The X and Y extents come directly from the dataset. Only the Z extent is adjusted
            // below.
            if (axisType == AxisTypeEnum.AxisX)
                return mDataSet.MinX;
            if (axisType == AxisTypeEnum.AxisY)
                return mDataSet.MinY;

            // For bar charts the Z range is widened to include the bar origin so bars drawn from
            // it fit. Example: MinZ 3 with origin 0 gives 0.
            if (mCtrl != null && mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
                return Math.Min(mCtrl.ChartGroups[0].Bar.Origin, mDataSet.MinZ);
            return mDataSet.MinZ;
        }

        /// <summary>
        /// Gets the maximum value of the dataset.
        /// </summary>
        /// <param name="axisType"></param>
        /// <returns></returns>
        public double GetMax(AxisTypeEnum axisType)
        {
            if (this.Set == null)
                return 0;

            if (axisType == AxisTypeEnum.AxisX)
                return mDataSet.MaxX;
            if (axisType == AxisTypeEnum.AxisY)
                return mDataSet.MaxY;

            // Mirror of GetMin: with MaxZ -2 and bar origin 0, a bar chart reports a maximum of 0.
            if (mCtrl != null && mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
                return Math.Max(mCtrl.ChartGroups[0].Bar.Origin, mDataSet.MaxZ);
            return mDataSet.MaxZ;
        }

        internal double MaxContourValue()
        {
            // Scans every contour cell for the largest value. A zero-length contour array returns
            // Double.MinValue.
            if (mContourData != null)
            {
                double aq = Double.MinValue;
                double[,] ar = mContourData;
                int aa = ar.GetUpperBound(0);
                int ab = ar.GetUpperBound(1);
                for (int aj = ar.GetLowerBound(0); aj <= aa; aj++)
                {
                    for (int ak = ar.GetLowerBound(1); ak <= ab; ak++)
                    {
                        double vp = ar[aj, ak];
                        if (vp > aq)
                            aq = vp;
                    }
                }
                return aq;
            }
            // Without contour data, the contour scale falls back to the dataset's Z maximum,
            // including the bar-origin adjustment.
            return GetMax(AxisTypeEnum.AxisZ);
        }

        internal double MinContourValue()
        {
            // Same scan as MaxContourValue but for the smallest value. It falls back to the Z
            // minimum when there is no contour.
            if (mContourData != null)
            {
                double aq = Double.MaxValue;
                double[,] ar = mContourData;
                int aa = ar.GetUpperBound(0);
                int ab = ar.GetUpperBound(1);
                for (int aj = ar.GetLowerBound(0); aj <= aa; aj++)
                {
                    for (int ak = ar.GetLowerBound(1); ak <= ab; ak++)
                    {
                        double vp = ar[aj, ak];
                        if (vp < aq)
                            aq = vp;
                    }
                }
                return aq;
            }
            return GetMin(AxisTypeEnum.AxisZ);
        }

        internal int GetSeriesCount()
        {
            // No dataset or a grid dataset counts as a single series. Anything else is treated as
            // a point dataset and reports its series count.
            if (mDataSet == null || mDataSet is Chart3DDataSetGrid)
                return 1;
            Chart3DDataSetPoint dsp = (Chart3DDataSetPoint)mDataSet;
            return dsp.SeriesCollection.Count;
        }

        /// <summary>
        /// Given the z coordinates in data it returns the associated screen coordinates.
        /// </summary>
        /// <param name="x">The x-axis value.</param>
        /// <param name="y">The y-axis value.</param>
        /// <param name="z">The z-axis value.</param>
        /// <param name="sx">ScreenX</param>
        /// <param name="sy">ScreenY</param>
        /// <returns></returns>
        public bool DataCoordToCoord(float x, float y, float z, ref int sx, ref int sy)
        {
            return DataCoordToCoord((double)x, (double)y, (double)z, ref sx, ref sy);
        }
        /// <summary>
        /// Given the z coordinates in data it returns the associated screen coordinates.
        /// </summary>
        /// <param name="x">The x-axis value.</param>
        /// <param name="y">The y-axis value.</param>
        /// <param name="z">The z-axis value.</param>
        /// <param name="sx">ScreenX</param>
        /// <param name="sy">ScreenY</param>
        /// <returns></returns>
        public bool DataCoordToCoord(double x, double y, double z, ref int sx, ref int sy)
        {
            // Values outside the chart area's range fail at once, and sx and sy keep their
            // incoming values.
            if (!this.mCtrl.ChartArea.IsInRange(x, y, z))
                return false;
            veldeRixVector vp = new veldeRixVector(x, y, z);
            // The data point is first taken through the view's full 3D transform, then through the
            // 2D screen matrix.
            vp.Multiply(this.mCtrl.ChartArea.View.FinalMatrix);
            Matrix m = this.mCtrl.ChartArea.View.ScreenMatrix;
            // Only the scale entries (Elements 0 and 3) and the offsets (Elements 4 and 5) are
            // applied, and results are truncated to int. Example: scale 2, offset 10 and x 3.7
            // give 17.
            sx = (int)(vp.x * m.Elements[0] + m.Elements[4]);
            sy = (int)(m.Elements[5] + vp.y * m.Elements[3]);
            // The pixel is always written, but the method returns true only when the control's
            // HitTest at that pixel returns 5.
            return this.mCtrl.HitTest(sx, sy) == 5;
        }

        int DataIndexOfPointIn(int mx, int my)
        {
            // The inverse screen matrix maps the pixel back to view coordinates, using the same
            // four elements as the forward mapping.
            Matrix m = this.mCtrl.ChartArea.View.InverseScreenMatrix;
            float x = mx * m.Elements[0] + m.Elements[4];
            float y = m.Elements[5] + my * m.Elements[3];

            // Surface and bar charts hand the search to their renderers, which may return -1 when
            // nothing is found.
            if (this.mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Surface)
                return this.mCtrl.ChartArea.SurfaceRenderer.HitTestIndex(x, y);
            else if (this.mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
                return this.mCtrl.ChartArea.BarRenderer.FindFace(x, y);

            // Other chart types pick the point whose projected position is nearest by squared
            // distance, with ties kept at the first index. With no points the result is 0.
            float mdist = float.MaxValue;
            int mi = 0;
            for (int i = 0; i < this.Set.PointData.Length; i++)
            {
                float dx = this.Set.PointData[i].ScreenScale - x;
                float dy = this.Set.PointData[i].ScreenOffset - y;
                float d = dx * dx + dy * dy;
                if (d < mdist)
                {
                    mdist = d;
                    mi = i;
                }
            }
            return mi;
        }

        /// <summary>
        /// Given the screen coordinates it returns the associated data coordinates.
        /// </summary>
        /// <param name="sx">Screen X</param>
        /// <param name="sy">Screen y</param>
        /// <param name="x">data x</param>
        /// <param name="y">data y</param>
        /// <param name="z">data z</param>
        /// <returns></returns>
        public bool CoordToDataCoord(int sx, int sy, ref float x, ref float y, ref float z)
        {
            // The float overload copies the values in, calls the double overload, and copies the
            // results back, truncating to float precision.
            double dx = x, dy = y, dz = z;
            bool b = this.CoordToDataCoord(sx, sy, ref dx, ref dy, ref dz);
            x = (float)dx;
            y = (float)dy;
            z = (float)dz;
            return b;
        }

        /// <summary>
        /// Given the screen coordinates it returns the associated data coordinates.
        /// </summary>
        /// <param name="sx">Screen X</param>
        /// <param name="sy">Screen y</param>
        /// <param name="x">data x</param>
        /// <param name="y">data y</param>
        /// <param name="z">data z</param>
        /// <returns></returns>
        public bool CoordToDataCoord(int sx, int sy, ref double x, ref double y, ref double z)
        {
            // Pixels where HitTest does not return 5 zero all three outputs and fail.
            if (this.mCtrl.HitTest(sx, sy) != 5)
            {
                x = 0;
                y = 0;
                z = 0;
                return false;
            }

            // When no index is found, the outputs keep their incoming values.
            int index = this.DataIndexOfPointIn(sx, sy);
            if (index == -1)
                return false;
            // Bar faces are numbered column-major over the grid rows. The coordinates come from
            // the grid's column and row values and the cell value.
            if (this.mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
            {
                Chart3DDataSetGrid gs = (Chart3DDataSetGrid)this.Set;
                // Example: RowCount 4 and face index 9 give row 9 % 4 = 1 and column 9 / 4 = 2.
                int i = index % gs.RowCount;
                int j = index / gs.RowCount;
                x = gs.GetColumnValueInternal(j);
                y = gs.GetRowValueInternal(i);
                z = gs.GetValue(j, i);
            }
            else
            {
                // Surface and scatter indices refer directly into the dataset's point array, so
                // its stored X, Y and Z are returned.
                x = this.Set.PointData[index].PosX;
                y = this.Set.PointData[index].PosY;
                z = this.Set.PointData[index].PosZ;
            }
            return true;
        }

        /// <summary>
        /// Given the screen coordinates it returns the associated data indice.
        /// </summary>
        /// <param name="sx">Screen X</param>
        /// <param name="sy">Screen Y</param>
        /// <param name="columnIndex">data columnIndex</param>
        /// <param name="rowIndex">data rowIndex</param>
        /// <returns></returns>
        public bool CoordToDataIndex(int sx, int sy, ref int columnIndex, ref int rowIndex)
        {
            // A pixel off the chart returns -1 for both indices. A later search miss leaves the
            // outputs unchanged instead.
            if (this.mCtrl.HitTest(sx, sy) != 5)
            {
                rowIndex = -1;
                columnIndex = -1;
                return false;
            }
            int index = this.DataIndexOfPointIn(sx, sy);
            if (index == -1)
                return false;
            // Same column-major decoding as in CoordToDataCoord. RowCount 4 and index 9 give row 1
            // and column 2.
            if (this.mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
            {
                Chart3DDataSetGrid gs = (Chart3DDataSetGrid)this.Set;
                rowIndex = index % gs.RowCount;
                columnIndex = index / gs.RowCount;
            }
            else
            {
                // For point data, columnIndex takes GetRowByPointIndex and rowIndex takes
                // GetColumnByPointIndex. Grid layouts assign them directly.
                if (this.Layout == DataLayoutEnum.PointData)
                {
                    columnIndex = this.Set.GetRowByPointIndex(index);
                    rowIndex = this.Set.GetColumnByPointIndex(index);
                }
                else
                {
                    rowIndex = this.Set.GetRowByPointIndex(index);
                    columnIndex = this.Set.GetColumnByPointIndex(index);
                }
            }
            return true;
        }

        /// <summary>
        /// Given the data index it returns the associated screeen coordinates.
        /// </summary>
        /// <param name="columnIndex">data columnIndex</param>
        /// <param name="rowIndex">data rowIndex</param>
        /// <param name="sx">Screen x</param>
        /// <param name="sy">Screen y</param>
        /// <returns></returns>
        public bool DataIndexToCoord(int columnIndex, int rowIndex, ref int sx, ref int sy)
        {
            // A missing point, a sortIndex of -1 or a hole gives -1 for both outputs and false.
            DepthPoint p = this.Set.GetPoint(columnIndex, rowIndex);
            if (p == null || p.sortIndex == -1 || this.IsHole(p))
            {
                sx = -1;
                sy = -1;
                return false;
            }

            // The point's stored projected position (ScreenScale, ScreenOffset) goes through the
            // screen matrix, as in DataCoordToCoord. True is returned only when HitTest returns 5
            // there.
            Matrix m = this.mCtrl.ChartArea.View.ScreenMatrix;
            sx = (int)(p.ScreenScale * m.Elements[0] + m.Elements[4]);
            sy = (int)(m.Elements[5] + p.ScreenOffset * m.Elements[3]);
            return this.mCtrl.HitTest(sx, sy) == 5;
        }

        private bool IsHole(DepthPoint p3d)
        {
            // A hole Z value always marks a hole.
            if (this.Set.IsHole(p3d.PosZ))
                return true;
            // X and Y are checked only for point data, since grid points take X and Y from the
            // grid axes.
            if (this.Set.DataLayout == DataLayoutEnum.PointData)
            {
                if (this.Set.IsHole(p3d.PosX) || this.Set.IsHole(p3d.PosY))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the set of z-order-sorted screen points of the object.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Array GetZSortedScreenPoints()
        {
            Array point = null;
            // Only scatter and bar charts produce screen points. Every other chart type returns
            // null.
            switch (this.mCtrl.ChartGroups[0].ChartType)
            {
                case Chart3DTypeEnum.Scatter:
                    point = this.GetScatterScreenPoints();
                    break;
                case Chart3DTypeEnum.Bar:
                    point = this.GetBarScreenPoints();
                    break;
            }
            return point;
        }

        private Array GetScatterScreenPoints()
        {
            // With no dataset or no points there is nothing to return, so the result is null, not
            // an empty array.
            if (this.Set == null || this.Set.PointData == null || this.Set.PointData.Length == 0)
                return null;
            // One slot per data point. Holes and hidden series leave their slot null, so slot
            // positions always match point indices.
            Array array = Array.CreateInstance(typeof(System.Drawing.Point[]), this.Set.PointData.Length);
            Hashtable vp = null;
            // When depth cueing is on, marker sizes come from the chart area's depth-cue table.
            // Otherwise they come from the series style.
            if (this.mCtrl.ChartGroups[0].Elevation.DepthCue)
                vp = this.mCtrl.ChartArea.DepthCueTable;
            for (int i = 0; i < this.Set.PointData.Length; i++)
            {
                Point[] p = (Point[])Array.CreateInstance(typeof(Point), 3);
                DepthPoint p3d = this.Set.PointData[i];
                // Unlike IsHole, X and Y are checked for every layout here.
                bool isHole = this.Set.IsHole(p3d.PosX) || this.Set.IsHole(p3d.PosY) || this.Set.IsHole(p3d.PosZ);
                bool isShow = true;
                // For point data a point is drawn only when its series index is in range and that
                // series is visible. Grid layouts show all points.
                if (this.Layout == DataLayoutEnum.PointData)
                    isShow = p3d.sortIndex < this.SetPoint.SeriesCollection.Count && this.SetPoint.SeriesCollection[p3d.sortIndex].Visible;
                if (!isHole && isShow)
                {
                    Matrix m3d = this.mCtrl.ChartArea.View.ScreenMatrix;
                    int x = (int)(p3d.ScreenScale * m3d.Elements[0] + m3d.Elements[4]);
                    int y = (int)(m3d.Elements[5] + p3d.ScreenOffset * m3d.Elements[3]);
                    int size = 0;
                    if (vp != null)
                    {
                        int index;
                        if (this.SetPoint != null)
                            index = this.SetPoint.GetSeriesPointOffset(p3d.sortIndex, p3d.Index);
                        else
                            index = p3d.sortIndex;
                        // The depth-cue table is keyed by a flat point offset for point datasets
                        // and by sortIndex otherwise. A missing key leaves size 0.
                        object resultObject = vp[index];
                        if (resultObject != null)
                            size = (int)resultObject;
                    }
                    else
                        size = this.Set.GetSStyleByHash(p3d.sortIndex).Size;
                    // Entry 0 holds the marker's top-left corner and entry 1 its width and height.
                    // Example: centre (100,50) with size 7 gives corner (97,47), since 7/2 is 3.
                    p[0].X = x - size / 2;
                    p[0].Y = y - size / 2;
                    p[1].X = size;
                    p[1].Y = size;
                    // Entry 2 carries the data index. Point data stores row in X and column in Y,
                    // while grid data decodes sortIndex into column and row.
                    if (this.Set.DataLayout == DataLayoutEnum.PointData)
                    {
                        p[2].Y = this.Set.GetColumnByPointIndex(i);
                        p[2].X = this.Set.GetRowByPointIndex(i);
                    }
                    else
                    {
                        p[2] = getPointIndex(p3d.sortIndex);
                    }
                    array.SetValue(p, i);
                }
            }
            return array;
        }

        /// <summary>
        /// Converts a point to screen coordinates.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Point getPointIndex(PointF p)
        {
            // Maps a view-space vertex to pixels with the same scale-and-offset elements used
            // elsewhere, truncating to int.
            Matrix m3d = this.mCtrl.ChartArea.View.ScreenMatrix;
            int x = (int)(p.X * m3d.Elements[0] + m3d.Elements[4]);
            int y = (int)(m3d.Elements[5] + p.Y * m3d.Elements[3]);

            return new Point(x, y);
        }
        private Point getPointIndex(int i)
        {
            // A non-grid dataset yields (-1,-1).
            int x = -1, y = -1;
            if (this.Set is Chart3DDataSetGrid)
            {
                Chart3DDataSetGrid ds = (Chart3DDataSetGrid)this.Set;
                // The flat index is split with the second count as the fast dimension, and the
                // returned Point has X=i/CountY and Y=i%CountY. Example: CountY 11 and i 25 give
                // (2,3).
                x = i % ds.CountY;
                y = i / ds.CountY;
            }
            return new Point(y, x);
        }

        private Array GetBarScreenPoints()
        {
            Array array = null;
            Chart3DElevation e = this.mCtrl.ChartGroups.Group0.Elevation;
            Chart3DContour c = this.mCtrl.ChartGroups.Group0.Contour;
            // Bars produce output only when meshing, shading, contouring or zoning is on.
            // Otherwise the result is null.
            if (!e.IsMeshed && !e.IsShaded && !c.IsContoured && !c.IsZoned)
                return null;
            // Array length comes from GetFaceCount, not from the face array's length.
            Face[] result = this.mCtrl.ChartArea.BarRenderer.GetFaces();
            if (result != null)
            {
                int j = this.mCtrl.ChartArea.BarRenderer.GetFaceCount();
                array = Array.CreateInstance(typeof(Point[]), j);
                for (int i = 0; i < j; i++)
                {
                    // Faces whose Depth is float.MaxValue are skipped and leave a null slot.
                    if (result[i].Depth != float.MaxValue)
                    {
                        Point[] p = (Point[])Array.CreateInstance(typeof(Point), 5);
                        for (int n = 0; n < 4; n++)
                        {
                            // Entries 0 to 3 are the face's four corners in pixels, and entry 4 is
                            // its grid position decoded from the face index.
                            p[n] = this.getPointIndex(result[i].Vertices[n]);
                        }
                        p[4] = this.getPointIndex(result[i].Index);
                        array.SetValue(p, i);
                    }
                }
            }
            return array;
        }

        private void ImportText(string path)
        {
            // The whole file is read into a string and written back into a memory stream, so the
            // serializer reads from memory with the file already closed.
            StreamReader input = File.OpenText(path);
            string localString = input.ReadToEnd();
            input.Close();
            MemoryStream localMStream = new MemoryStream();
            StreamWriter localOutputWriter = new StreamWriter(localMStream);
            localOutputWriter.Write(localString);
            localOutputWriter.Flush();
            localMStream.Seek(0, SeekOrigin.Begin);
            ObjectXmlSerializer serializer = new ObjectXmlSerializer();
            // Deserializes into a new Chart3DData and copies its parts, so this instance keeps its
            // identity and control link.
            Chart3DData cdata = (Chart3DData)serializer.Deserialize(localMStream, this.GetType());
            localOutputWriter.Close();
            localMStream.Close();
            // The dataset is copied before the contour so the ContourData setter checks sizes
            // against the loaded grid. Reading cdata.ContourData also turns its pending
            // ContourDataString into a 2D array.
            this.Set = cdata.Set;
            this.ContourData = cdata.ContourData;
        }

        private void ExportText(string path)
        {
            // Serializes this object with two-space indentation into memory, then copies the XML
            // text to the file.
            MemoryStream localMStrem = new MemoryStream();
            ObjectXmlSerializer serializer = new ObjectXmlSerializer();
            serializer.SetFormatting(Formatting.Indented);
            serializer.SetIndentation(2);
            XmlTextWriter writer;
            string strXML = "";
            // The serializer hands back the XmlTextWriter it used. It is closed after the text has
            // been read out.
            serializer.Serialize(localMStrem, this, (XmlSerializerNamespaces)null, out writer);
            localMStrem.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(localMStrem);
            strXML = sr.ReadToEnd();
            sr.Close();
            writer.Close();
            // File.CreateText overwrites any existing file at the path.
            StreamWriter localWriter = File.CreateText(path);
            localWriter.Write(strXML);
            localWriter.Close();
        }

        /// <summary>
        /// Loads a Chart3D DataSet from a file.
        /// </summary>
        /// <param name="filename"></param>
        public void LoadDataFromFile(string filename)
        {
            // The extension is compared case-sensitively, so only ".dat" selects the text token
            // format. ".DAT" and every other name go to XML.
            if (System.IO.Path.GetExtension(filename) == ".dat")
                LoadDataFromFile(filename, DataFormatEnum.Chart7);
            else
                LoadDataFromFile(filename, DataFormatEnum.Xml);
        }

        /// <summary>
        /// Loads data from the file with a specific format.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="dataFormat"></param>
        public void LoadDataFromFile(string filename, DataFormatEnum dataFormat)
        {
            if (dataFormat == DataFormatEnum.Chart7)
            {
                Chart3DDataSet ds = null;
                ds = Chart3DDataFile.ReadDataSet(filename);
                // A null result leaves the current data in place. On success the contour is
                // cleared because it belonged to the previous dataset.
                if (ds != null)
                {
                    this.Set = ds;
                    this.ContourData = null;
                }
            }
            else
            {
                this.ImportText(filename);
            }
        }

        /// <summary>
        /// Saves a Chart3D data to a file.
        /// </summary>
        /// <param name="filename"></param>
        public void SaveDataToFile(string filename)
        {
            // Same extension rule as LoadDataFromFile: exact ".dat" writes the token format, and
            // anything else writes XML.
            if (System.IO.Path.GetExtension(filename) == ".dat")
                SaveDataToFile(filename, DataFormatEnum.Chart7);
            else
                SaveDataToFile(filename, DataFormatEnum.Xml);
        }


        /// <summary>
        /// Saves a Chart3D data to a file with specific format.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="dataFormat"></param>
        public void SaveDataToFile(string filename, DataFormatEnum dataFormat)
        {
            // The token format writes only the dataset, so contour data is saved only by the XML
            // path.
            if (dataFormat == DataFormatEnum.Chart7)
            {
                Chart3DDataFile.SaveDataSet(this.Set, filename);
            }
            else
            {
                this.ExportText(filename);
            }
        }

        internal static string FloatsToString(float[] array)
        {
            return ChartDrawing.GetString(array, ' ', "r");
        }

        /// <summary>
        /// Values are joined with single spaces, which matches the separator that StringToDoubles
        /// splits on.
        /// </summary>
        internal static string DoublesToString(double[] array)
        {
            return ChartDrawing.GetString(array, ' ', "r");
        }

        internal static float[] StringToFloats(string str)
        {
            return ChartDrawing.GetSFArray(str, ' ');
        }

        internal static double[] StringToDoubles(string str)
        {
            return ChartDrawing.GetSArray(str, ' ');
        }

        /// <summary>
        /// Reads and writes datasets as a stream of tokens. The first token names the layout, a
        /// layout-specific header follows, then the values. All methods share one static token list
        /// that each read or write clears.
        /// </summary>
        internal class Chart3DDataFile
        {
            /// <summary>
            /// Any of these characters splits tokens, so values may be spread over lines in any
            /// way. The tab separators written by WritePortion read back correctly.
            /// </summary>
            static char[] sepFlag = { ' ', '\n', '|', '!', '\t' };
            static string k_exception = LocalizationManager.GetString("Invalid data file.");
            const string k_Point = "POINT";
            const string k_Grid = "GRID";
            const string k_IRGrid = "IRGRID";
            const int lineAlough = 10;
            /// <summary>
            /// Shared scratch list of tokens. Reads fill it from a whole file, and writes fill it
            /// with one group before WritePortion flushes it.
            /// </summary>
            static ArrayList mSerializeList = new ArrayList();

            internal static DataLayoutEnum ParseLayoutName(string layout)
            {
                // Layout names match case-insensitively in the invariant culture, so "grid" and
                // "Grid" both work. Unknown names throw an IOException with the localized message.
                if (0 == String.Compare(layout, Chart3DDataFile.k_Grid, true, System.Globalization.CultureInfo.InvariantCulture))
                    return DataLayoutEnum.GridData;
                else if (String.Compare(layout, Chart3DDataFile.k_IRGrid, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    return DataLayoutEnum.IrGridData;
                else if (String.Compare(layout, Chart3DDataFile.k_Point, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    return DataLayoutEnum.PointData;
                throw new IOException(Chart3DDataFile.k_exception);
            }

            private static void ReadDataFile(string fileName)
            {
                // Clearing first makes sure leftover tokens from an earlier call do not shift the
                // positions.
                mSerializeList.Clear();
                StreamReader sr = File.OpenText(fileName);
                string line;
                while (true)
                {
                    line = sr.ReadLine();
                    if (line == null) break;
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    // Lines whose first non-blank character is '!' or '#' are skipped whole. A '!'
                    // later in a line still acts as a separator.
                    if (line.IndexOf('!') == 0) continue;//recognize '!' as comment
                    if (line.IndexOf('#') == 0) continue;//recognize '#' as title
                    // Split leaves empty strings between adjacent separators, so only non-empty
                    // tokens are kept.
                    string[] words = line.Split(sepFlag);
                    foreach (string s in words)
                    {
                        if (s.Length > 0)
                            mSerializeList.Add(s);
                    }
                }
                sr.Close();
            }

            private static Chart3DDataSetPoint LoadPointDataSet()
            {
                Chart3DDataSetPoint ds = new Chart3DDataSetPoint();
                // Layout: token 1 is the series count, token 2 the hole value, then each series
                // gives its point count followed by X Y Z triples. Example: POINT 1 -1 2 0 0 1 1 1
                // 2 has one series of two points.
                int numSeries = int.Parse(mSerializeList[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                double hole = double.Parse(mSerializeList[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                ds.Hole = hole;
                // cursor points at the next series' point-count token.
                int cursor = 3;
                for (int i = 0; i < numSeries; i++)
                {
                    int numPoints = int.Parse(mSerializeList[cursor].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    cursor++;
                    Chart3DPoint[] data = (Chart3DPoint[])Array.CreateInstance(typeof(Chart3DPoint), numPoints);
                    for (int j = 0; j < numPoints; j++)
                    {
                        // A point is parsed only when the index cursor+2+j is inside the token
                        // list. Otherwise it keeps its default values.
                        if (cursor + 2 + j < mSerializeList.Count)
                        {
                            data[j].X =
                                double.Parse(mSerializeList[cursor + j * 3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            data[j].Y =
                                double.Parse(mSerializeList[cursor + j * 3 + 1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            data[j].Z =
                                double.Parse(mSerializeList[cursor + j * 3 + 2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    ds.AddSeries(data);
                    // The cursor moves past all the series' triples, whether or not they were
                    // parsed.
                    cursor = cursor + numPoints * 3;
                }
                return ds;
            }

            private static Chart3DDataSetGrid LoadGridDataSet()
            {
                Chart3DDataSetGrid ds = new Chart3DDataSetGrid();
                // Header tokens: 1 CountX, 2 CountY, 3 hole, 4 and 5 the deltas, 6 and 7 the
                // origins. Values start at token 8.
                int CountX = int.Parse(mSerializeList[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                int CountY = int.Parse(mSerializeList[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                double hole = double.Parse(mSerializeList[3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                double xDelta = double.Parse(mSerializeList[4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                double yDelta = double.Parse(mSerializeList[5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                double yOrigin = float.Parse(mSerializeList[6].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                double xOrigin = float.Parse(mSerializeList[7].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                ds.InitializeGrid(yOrigin, xOrigin, xDelta, yDelta, CountX, CountY);
                double[,] data = (double[,])Array.CreateInstance(typeof(double), CountX, CountY);
                for (int i = 0; i < CountX; i++)
                {
                    for (int j = 0; j < CountY; j++)
                    {
                        // Values are read row-major with the second index fastest. Example: CountY
                        // 3 puts cell (1,2) at token 1*3+2+8 = 13.
                        int pos = i * CountY + j + 8;
                        if (pos < mSerializeList.Count)
                        {
                            double value = double.Parse(mSerializeList[pos].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            data[i, j] = value;
                        }
                        else
                        {
                            // A file that stops early is padded with the hole value, so missing
                            // cells show as holes instead of zeros.
                            data[i, j] = hole;
                        }
                    }
                }
                // The hole value is set before GridData so the new values are interpreted with it.
                ds.Hole = hole;
                ds.GridData = data;
                return ds;
            }

            private static Chart3DDataSetIrGrid LoadIrGridDataSet()
            {
                Chart3DDataSetIrGrid ds = new Chart3DDataSetIrGrid();
                int CountX = int.Parse(mSerializeList[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                int CountY = int.Parse(mSerializeList[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                double hole = double.Parse(mSerializeList[3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                // X coordinates start at token 4, followed by CountY Y coordinates. Example:
                // CountX 2 and CountY 3 put X at 4-5, Y at 6-8 and values from 9.
                double[] xArray = (double[])Array.CreateInstance(typeof(double), CountX);
                for (int i = 0; i < CountX; i++)
                {
                    xArray[i] = (double)double.Parse(mSerializeList[4 + i].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                double[] yArray = (double[])Array.CreateInstance(typeof(double), CountY);
                for (int i = 0; i < CountY; i++)
                {
                    yArray[i] = (double)double.Parse(mSerializeList[4 + CountX + i].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }

                double[,] values = (double[,])Array.CreateInstance(typeof(double), CountX, CountY);
                int pos = 4 + CountX + CountY;
                for (int i = 0; i < CountX; i++)
                {
                    for (int j = 0; j < CountY; j++)
                    {
                        // Values use the same row-major layout as the regular grid. Missing
                        // trailing values become holes.
                        int posi = i * CountY + j + pos;
                        if (posi < mSerializeList.Count)
                        {
                            double value = double.Parse(mSerializeList[posi].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            values[i, j] = value;
                        }
                        else
                        {
                            values[i, j] = hole;
                        }
                    }
                }

                ds.Hole = hole;
                ds.SetGridData(xArray, yArray, values);
                return ds;
            }

            /// <summary>
            /// The first token picks the loader. An unknown name throws, and an empty token list
            /// fails when token 0 is read.
            /// </summary>
            public static Chart3DDataSet ReadDataSet(string fileName)
            {
                Chart3DDataSet ds = null;
                ReadDataFile(fileName);
                switch (ParseLayoutName(mSerializeList[0].ToString()))
                {
                    case DataLayoutEnum.GridData:
                        ds = LoadGridDataSet();
                        break;
                    case DataLayoutEnum.IrGridData:
                        ds = LoadIrGridDataSet();
                        break;
                    case DataLayoutEnum.PointData:
                        ds = LoadPointDataSet();
                        break;
                }
                // The shared list is cleared after a successful load so the next read or write
                // starts empty.
                mSerializeList.Clear();
                return ds;
            }

            public static string DataSetToText(Chart3DDataSet ds)
            {
                // Writes the dataset into a memory stream and then reads it back as a string.
                MemoryStream localMStream = new MemoryStream();
                StreamWriter localWriter = new StreamWriter(localMStream);
                Serialize(ds, localWriter);
                localWriter.Close();
                localMStream.Seek(0, SeekOrigin.Begin);
                StreamReader localReader = new StreamReader(localMStream);
                string localStr = localReader.ReadToEnd();
                localReader.Close();
                return localStr;
            }

            public static void SaveDataSet(Chart3DDataSet ds, string fileName)
            {
                // File.CreateText replaces any existing file with the same name.
                StreamWriter localWriter = File.CreateText(fileName);
                Serialize(ds, localWriter);
                localWriter.Close();
            }

            private static void Serialize(Chart3DDataSet ds, StreamWriter writer)
            {
                switch (ds.DataLayout)
                {
                    // A dataset with no layout writes nothing, which leaves an empty file.
                    case DataLayoutEnum.None:
                        break;
                    case DataLayoutEnum.PointData:
                        SerializePointDataSet((Chart3DDataSetPoint)ds, writer);
                        break;
                    case DataLayoutEnum.GridData:
                        SerializeGridDataSet((Chart3DDataSetGrid)ds, writer);
                        break;
                    case DataLayoutEnum.IrGridData:
                        SerializeIrGridDataSet((Chart3DDataSetIrGrid)ds, writer);
                        break;
                }
            }

            private static void WritePortion(StreamWriter writer)
            {
                // Tokens are written tab-separated, and each token whose index is a non-zero
                // multiple of ten ends a line. The first line therefore holds eleven tokens and
                // later lines ten.
                int i = 0;
                for (; i < mSerializeList.Count; i++)
                {
                    if (i % lineAlough == 0 && i != 0)
                    {
                        writer.WriteLine(mSerializeList[i]);
                    }
                    else
                    {
                        writer.Write(mSerializeList[i]);
                        writer.Write("\t");
                    }
                }
                // A final newline is added unless the last token already ended a line. Example: 12
                // tokens end at index 11, and 11 % 10 is 1, so a newline is written. An empty list
                // writes a single blank line.
                if ((i-1) % lineAlough != 0) writer.WriteLine();
                mSerializeList.Clear();
            }

            private static void SerializePointDataSet(Chart3DDataSetPoint ds, StreamWriter writer)
            {
                int Series = ds.SeriesCollection.Count;
                // Writes the header, the hole value, then each series' point count and one X Y Z
                // line per point. This is the order LoadPointDataSet reads back.
                writer.WriteLine("{0} {1}", k_Point, Series);
                writer.WriteLine(ds.Hole.ToString(System.Globalization.CultureInfo.InvariantCulture));
                for (int i = 0; i < Series; i++)
                {
                    int Points = ds.SeriesCollection[i].Count;
                    writer.WriteLine(Points);
                    for (int j = 0; j < Points; j++)
                    {
                        // Each point's stored position is written in the invariant culture so
                        // decimal separators do not depend on locale.
                        DepthPoint pd = ds.GetPoint(i, j);
                        writer.WriteLine("{0} {1} {2}",
                            pd.PosX.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                            pd.PosY.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                            pd.PosZ.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }

            private static void SerializeGridDataSet(Chart3DDataSetGrid ds, StreamWriter writer)
            {
                // Header lines: layout and counts, hole value, RowDelta and ColumnDelta, then
                // RowOrigin and ColumnOrigin. The values follow row-major.
                writer.WriteLine("{0} {1} {2}", k_Grid, ds.CountX, ds.CountY);
                writer.WriteLine(ds.Hole.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("{0} {1}", ds.RowDelta.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                    ds.ColumnDelta.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("{0} {1}", ds.RowOrigin.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                    ds.ColumnOrigin.ToString(System.Globalization.CultureInfo.InvariantCulture));
                for (int i = 0; i < ds.CountX; i++)
                {
                    for (int j = 0; j < ds.CountY; j++)
                    {
                        mSerializeList.Add(ds.GridData[i, j].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                WritePortion(writer);
            }

            private static void SerializeIrGridDataSet(Chart3DDataSetIrGrid ds, StreamWriter writer)
            {
                writer.WriteLine("{0} {1} {2}", k_IRGrid, ds.CountX, ds.CountY);
                writer.WriteLine(ds.Hole.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // Column coordinates are written as running sums of ColumnDeltaArray. Example:
                // deltas 0, 1, 2 give 0, 1, 3.
                double xValue = 0;
                for (int i = 0; i < ds.CountX; i++)
                {
                    xValue += ds.ColumnDeltaArray[i];
                    mSerializeList.Add(xValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                // Each group is flushed on its own so X coordinates, Y coordinates and values each
                // start on a fresh line.
                WritePortion(writer);
                double yValue =0;
                for (int i = 0; i < ds.CountY; i++)
                {
                    yValue += ds.RowDeltaArray[i];
                    mSerializeList.Add(yValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                WritePortion(writer);
                // Grid values are written last, with the second index fastest, which matches the
                // posi formula in LoadIrGridDataSet.
                for (int i = 0; i < ds.CountX; i++)
                {
                    for (int j = 0; j < ds.CountY; j++)
                    {
                        mSerializeList.Add(ds.GridData[i, j].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                WritePortion(writer);
            }
        }
    }
}
