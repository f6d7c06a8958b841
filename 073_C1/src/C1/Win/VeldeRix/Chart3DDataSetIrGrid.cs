/*
 * Extends the regular grid data set to columns and rows at arbitrary positions. SetIrregularData
 * sorts the x and y coordinate arrays, keeps the smallest as MinXValue and MinYValue, and turns
 * each into a gap array whose entry 0 is zero and entry i is the distance from the previous
 * coordinate. A coordinate is then the origin plus the running sum of gaps up to its index.
 * SyncPoints, the coordinate getters, UpdateMaxX/UpdateMaxY and GetRectById read those gap arrays
 * instead of the uniform spacing, and the count overrides resize them alongside the grid.
 */
namespace C1.Win.VeldeRix
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Xml.Serialization;
    using System.Drawing.Design;
    using System.Drawing;

    /// <summary>
    /// Irregular Grid data set.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Chart3DDataSetIrGrid : Chart3DDataSetGrid
    {
        /// <summary>
        /// Gap before each column: entry 0 offsets column 0 from MinXValue (zero after
        /// SetIrregularData), and entry i is x[i] - x[i - 1].
        /// </summary>
        double[] irregularColumnDelta;
        /// <summary>
        /// Gap before each row, built the same way from the y coordinates.
        /// </summary>
        double[] irregularRowDelta;

        /// <summary>
        /// Chains to the base parameterless constructor, then relabels the layout as irregular grid
        /// data; the gap arrays stay null until data or counts are set.
        /// </summary>
        internal Chart3DDataSetIrGrid()
        {
            DataLayoutValue = DataLayoutEnum.IrGridData;
        }

        /// <summary>
        /// SetIrregularData sorts xvalues and yvalues in place and does nothing if any array is
        /// null.
        /// </summary>
        public Chart3DDataSetIrGrid(double[] xvalues, double[] yvalues, double[,] zvalues)
        {
            DataLayoutValue = DataLayoutEnum.IrGridData;
            SetIrregularData(xvalues, yvalues, zvalues);
        }

        /// <summary>
        /// Widens each float array to double before calling SetIrregularData; if any argument is
        /// null the object is left empty.
        /// </summary>
        public Chart3DDataSetIrGrid(float[] xvalues, float[] yvalues, float[,] zvalues)
        {
            DataLayoutValue = DataLayoutEnum.IrGridData;
            if (xvalues != null && yvalues != null && zvalues != null)
            {
                double[] xValuesD = (double[])Array.CreateInstance(typeof(double), xvalues.Length);
                for (int i = 0; i < xValuesD.Length; i++) xValuesD[i] = xvalues[i];
                double[] yValuesD = (double[])Array.CreateInstance(typeof(double), yvalues.Length);
                for (int i = 0; i < yValuesD.Length; i++) yValuesD[i] = yvalues[i];
                double[,] zValuesD = (double[,])Array.CreateInstance(typeof(double), zvalues.GetLength(0), zvalues.GetLength(1));
                for (int i = 0; i < zvalues.GetLength(0); i++)
                    for (int j = 0; j < zvalues.GetLength(1); j++)
                        zValuesD[i, j] = zvalues[i, j];
                SetIrregularData(xValuesD, yValuesD, zValuesD);
            }
        }

        /// <summary>
        /// Converts zvalues like the base object constructor: rank 1 as jagged columns padded with
        /// holes to the longest column, rank 2 as [column, row]. Other input leaves zValene null,
        /// so SetIrregularData returns without setting anything.
        /// </summary>
        public Chart3DDataSetIrGrid(double[] xvalues, double[] yvalues, object zvalues)
        {
            DataLayoutValue = DataLayoutEnum.IrGridData;
            double[,] zValene = null;
            System.Array array = zvalues as Array;
            if (array != null)
            {
                if (array.Rank == 1)
                {
                    double[][] jaggedArr = ToJaggedArray(zvalues, true);
                    if (jaggedArr != null)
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
                        zValene = new double[countX, countY];

                        for (int r = 0; r < countX; r++)
                        {
                            int rowSubArraySize = jaggedArr[r].Length;
                            for (int c = 0; c < countY; c++)
                            {
                                if ((c < rowSubArraySize) && !IsHole(jaggedArr[r][c]))
                                {
                                    zValene[r, c] = jaggedArr[r][c];
                                }
                                else
                                {
                                    zValene[r, c] = Chart3DDataSet.Hole;
                                }
                            }
                        }
                    }
                }
                else if (array.Rank == 2)
                {
                    zValene = ToRectangularArray(zvalues, true);
                }
            }
            SetIrregularData(xvalues, yvalues, zValene);
        }

        /// <summary>
        /// String forms of the gap arrays; the setters replace the arrays without validation, point
        /// rebuild or notification.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string ColumnDeltaData
        {
            get
            {
                return Chart3DData.ConvertToString(irregularColumnDelta);
            }
            set
            {
                irregularColumnDelta = Chart3DData.ConvertFromString(value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public string RowDeltaData
        {
            get
            {
                return Chart3DData.ConvertToString(irregularRowDelta);
            }
            set
            {
                irregularRowDelta = Chart3DData.ConvertFromString(value);
            }
        }

        /// <summary>
        /// Hidden here because SyncPoints places columns from the gap arrays rather than from this
        /// single spacing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override double ColumnDelta
        {
            get
            {
                return base.ColumnDelta;
            }
            set
            {
                base.ColumnDelta = value;
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override double RowDelta
        {
            get
            {
                return base.RowDelta;
            }
            set
            {
                base.RowDelta = value;
            }
        }
        /// <summary>
        /// Gets or set array of distances between data columns.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DescriptionText("Gets or set array of distances between data columns.")]
        [RefreshProperties(RefreshProperties.Repaint), TypeConverter(typeof(System.ComponentModel.TypeConverter))]
        public double[] ColumnDeltaArray
        {
            get
            {
                return irregularColumnDelta;
            }
            set
            {
                // isPositive accepts a zero or positive first entry and requires every later entry
                // to be strictly positive.
                if (!isPositive(value))
                    throw new ArgumentException(ResourceStrings.GetString("Array members must have positive values"));
                // The length must match the current array, so the column count cannot change
                // through this property; the caller's array is stored as is, not copied.
                if (irregularColumnDelta.Length == value.Length)
                {
                    irregularColumnDelta = value;
                    pointsSynced = false;
                    // Points are rebuilt immediately; SyncPoints clears NeedsRefresh, so the next
                    // range query also recomputes MaxX through SyncProps.
                    SyncPoints();
                    NotifyChanges();
                }
                else
                    throw new ArgumentException(ResourceStrings.GetString("Array length must be ") + ColumnCount);
            }
        }

        /// <summary>
        /// Gets or set array of distances between data rows.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(System.ComponentModel.TypeConverter)), DescriptionText("Gets or set array of distances between data rows.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double[] RowDeltaArray
        {
            get
            {
                return irregularRowDelta;
            }
            set
            {
                // Same validation as ColumnDeltaArray: a non-negative first gap, strictly positive
                // later gaps, and an unchanged length.
                if (!isPositive(value))
                    throw new ArgumentException(ResourceStrings.GetString("Array members must have positive values"));
                if (irregularRowDelta.Length == value.Length)
                {
                    irregularRowDelta = value;
                    pointsSynced = false;
                    SyncPoints();
                    NotifyChanges();
                }
                else
                    throw new ArgumentException(ResourceStrings.GetString("Array length must be ") + RowCount);
            }
        }

        internal protected override int CountX
        {
            get
            {
                return base.CountX;
            }
            set
            {
                if (value != CountX && value > 0)
                {
                    // When the count grows, new entries copy entry 0, or the previous gap (1 for the
                    // first) when entry 0 is zero. Entry 0 is assigned on the first pass, before anything reads cArray[0].
                    double[] cArray = (double[])Array.CreateInstance(typeof(double), value);
                    // Example: gaps {0, 2, 3} grown to 5 give {0, 2, 3, 3, 3} because entry 0 is
                    // zero, while gaps {1, 2} grown to 4 give {1, 2, 1, 1}. Shrinking keeps the
                    // leading entries.
                    for (int i = 0; i < cArray.Length; i++)
                    {
                        if (irregularColumnDelta != null && i < irregularColumnDelta.Length)
                            cArray[i] = irregularColumnDelta[i];
                        else
                            cArray[i] = i == 0 || cArray[0] > 0 ? cArray[0] : (i > 1 ? cArray[i - 1] : 1);
                    }
                    irregularColumnDelta = cArray;
                }
                // base.CountX then resizes gridValues, keeping overlapping cells and filling new
                // ones with holes, and notifies when the count changed.
                base.CountX = value;
            }
        }

        internal protected override int CountY
        {
            get
            {
                return base.CountY;
            }
            set
            {
                if (value != CountY && value > 0)
                {
                    // Row gaps are extended with the same rule as the column gaps above, then
                    // base.CountY resizes the grid.
                    double[] cArray = (double[])Array.CreateInstance(typeof(double), value);
                    for (int i = 0; i < cArray.Length; i++)
                    {
                        if (irregularRowDelta != null && i < irregularRowDelta.Length)
                            cArray[i] = irregularRowDelta[i];
                        else
                            cArray[i] = i == 0 || cArray[0] > 0 ? cArray[0] : (i > 1 ? cArray[i - 1] : 1);
                    }
                    irregularRowDelta = cArray;
                }
                base.CountY = value;
            }
        }
        /// <summary>
        /// Rejects any negative entry and any zero entry after the first; entry 0 may be zero
        /// because it only offsets the first column or row from the origin.
        /// </summary>
        bool isPositive(double[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] < 0)
                    return false;
                if (i != 0 && array[i] == 0)
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Gets the value/coordinat of the specific row.
        /// </summary>
        /// <param name="row">Zero-based row index.</param>
        /// <returns>The coordinat of the specified row.</returns>
        public double GetRowValue(int row)
        {
            // MinYValue plus the row gaps up to and including row, or NaN outside the grid.
            return this.GetRowValueInternal(row);
        }

        /// <summary>
        /// Gets the value/coordinat of the specific column.
        /// </summary>
        /// <param name="col">Zero-based column index.</param>
        /// <returns>The coordinat of the specified column.</returns>
        public double GetColumnValue(int col)
        {
            return this.GetColumnValueInternal(col);
        }

        internal protected override void Refresh()
        {
            // Builds the points first when none exist yet, before the base refresh marks them
            // stale again.
            if (Points == null)
                SyncPoints();
            base.Refresh();
        }

        /// <summary>
        /// Sorts the caller's array in place with Array.Sort and throws ArgumentException on any
        /// repeated value, since equal coordinates would give a zero gap.
        /// </summary>
        double[] SortArray(double[] ordinats)
        {
            Array.Sort(ordinats);
            for (int i = 1; i < ordinats.Length; i++)
            {
                if (ordinats[i - 1] == ordinats[i])
                {
                    throw new ArgumentException(ResourceStrings.GetString("Array members must be different."));
                }
            }
            return ordinats;
        }

        /// <summary>
        /// Sets the whole irregular geometry: the sorted coordinates give the origin and the gap
        /// arrays, then the heights are copied. Example x = {5, 1, 3}: sorted to {1, 3, 5},
        /// MinXValue = 1, gaps {0, 2, 2}, so columns sit at 1, 3 and 5 and MaxXValue = 5.
        /// </summary>
        internal void SetIrregularData(double[] xordinats, double[] yordinats, double[,] zordinats)
        {
            if (xordinats == null || yordinats == null || zordinats == null)
                return;
            MinXValue = SortArray(xordinats)[0];
            MinYValue = SortArray(yordinats)[0];
            xCount = xordinats.Length;
            yCount = yordinats.Length;


            irregularColumnDelta = (double[])Array.CreateInstance(typeof(double), xordinats.Length);
            irregularRowDelta = (double[])Array.CreateInstance(typeof(double), yordinats.Length);
            for (int i = 1; i < irregularColumnDelta.Length; i++)
            {
                irregularColumnDelta[i] = xordinats[i] - xordinats[i - 1];
            }
            for (int i = 1; i < irregularRowDelta.Length; i++)
            {
                irregularRowDelta[i] = yordinats[i] - yordinats[i - 1];
            }
            UpdateMaxX();
            UpdateMaxY();
            // zordinats must be xCount by yCount; otherwise counts and gaps are already replaced
            // but gridValues keeps its previous contents. Heights are copied in the given order,
            // so z's first index pairs with the sorted x values.
            if (zordinats.GetLength(0) == xCount && zordinats.GetLength(1) == yCount)
            {
                gridValues = (double[,])Array.CreateInstance(typeof(double), xCount, yCount);
                for (int i = 0; i < xCount; i++)
                    for (int j = 0; j < yCount; j++)
                        gridValues[i, j] = zordinats[i, j];
                pointsSynced = false;
                NeedsRefresh = false;
                SyncPoints();
            }
        }

        /// <summary>
        /// Places each point at the origin plus the running sum of gaps: lX and lZ grow before use,
        /// so column i sits at MinXValue plus irregularColumnDelta[0] through
        /// irregularColumnDelta[i]. The point index i * yCount + j and its Priority match the base
        /// layout.
        /// </summary>
        internal protected override void SyncPoints()
        {
            if (pointsSynced == false)
            {
                if (Points == null || Points.Length != xCount * yCount)
                {
                    Points = (DepthSortedPoint[])Array.CreateInstance(typeof(DepthSortedPoint), xCount * yCount);
                }
                double lX = MinXValue;
                for (int i = 0; i < xCount; i++)
                {
                    lX += irregularColumnDelta[i];
                    double lZ = MinYValue;
                    for (int j = 0; j < yCount; j++)
                    {
                        if (Points[i * yCount + j] == null)
                            Points[i * yCount + j] = new DepthSortedPoint();
                        lZ += irregularRowDelta[j];
                        Points[i * yCount + j].PosX = lX;
                        Points[i * yCount + j].PosY = lZ;
                        // With no grid yet, PosZ keeps whatever the point object held.
                        if (gridValues != null)
                            Points[i * yCount + j].PosZ = gridValues[i, j];
                        Points[i * yCount + j].Priority = i * yCount + j;
                    }
                }
                pointsSynced = true;
                NeedsRefresh = false;
            }
        }

        /// <summary>
        /// Decodes id as column id / yCount and row id % yCount, then picks gaps around the cell.
        /// For an interior column rectWidth is the gap to the previous column and rectWidthLeft the
        /// gap to the next; the first column uses the gap to column 1 for both, the last uses its
        /// own gap for both, and a lone column uses entry 0, or 1 when that is zero. Rows follow
        /// the same rules. Gaps {0, 2, 4, 1} give column 1 rectWidth 2 and rectWidthLeft 4.
        /// </summary>
        internal protected override RectangleF GetRectById(int id)
        {
            int i = MathUtil.IntDiv(id, yCount);
            int j = id % yCount;

            double rectWidthLeft, rectHeightUp, rectWidth, rectHeight;

            if (i == 0)
            {
                if (irregularColumnDelta.Length == 1)
                {
                    if (irregularColumnDelta[0] > 0)
                    {
                        rectWidth = irregularColumnDelta[0];
                        rectWidthLeft = irregularColumnDelta[0];
                    }
                    else
                    {
                        rectWidth = 1;
                        rectWidthLeft = 1;
                    }
                }
                else
                {
                    rectWidth = irregularColumnDelta[1];
                    rectWidthLeft = irregularColumnDelta[1];
                }
            }
            else if (i == xCount - 1)
            {
                rectWidth = irregularColumnDelta[i];
                rectWidthLeft = irregularColumnDelta[i];
            }
            else
            {
                rectWidth = irregularColumnDelta[i];
                rectWidthLeft = irregularColumnDelta[i + 1];
            }

            if (j == 0)
            {
                if (irregularRowDelta.Length == 1)
                {
                    if (irregularRowDelta[0] > 0)
                    {
                        rectHeight = irregularRowDelta[0];
                        rectHeightUp = irregularRowDelta[0];
                    }
                    else
                    {
                        rectHeight = 1;
                        rectHeightUp = 1;
                    }
                }
                else
                {
                    rectHeight = irregularRowDelta[1];
                    rectHeightUp = irregularRowDelta[1];
                }
            }
            else if (j == yCount - 1)
            {
                rectHeight = irregularRowDelta[j];
                rectHeightUp = irregularRowDelta[j];
            }
            else
            {
                rectHeight = irregularRowDelta[j];
                rectHeightUp = irregularRowDelta[j + 1];
            }

            // The fields are packed as (rectWidthLeft, rectHeight, rectWidth, rectHeightUp), the
            // slots the base version fills with the uniform spacings.
            return new RectangleF((float)rectWidthLeft, (float)rectHeight, (float)rectWidth, (float)rectHeightUp);

        }

        /// <summary>
        /// Sums gaps 0 through i, so the cost grows with the index; gaps {0, 2, 3} with MinYValue 1
        /// place row 2 at 6.
        /// </summary>
        internal protected override double GetRowValueInternal(int i)
        {
            if (i >= 0 && i < this.CountY)
            {
                double value = MinYValue;
                for (int j = 0; j <= i; j++)
                {
                    value += irregularRowDelta[j];
                }
                return value;
            }
            else
                return double.NaN;
        }

        /// <summary>
        /// Column counterpart of GetRowValueInternal, summing column gaps 0 through j.
        /// </summary>
        internal protected override double GetColumnValueInternal(int j)
        {
            if (j >= 0 && j < this.CountX)
            {
                double value = MinXValue;
                for (int i = 0; i <= j; i++)
                {
                    value += irregularColumnDelta[i];
                }
                return value;
            }
            return double.NaN;
        }

        /// <summary>
        /// MaxXValue becomes the origin plus all column gaps, which is the last column's
        /// coordinate; with null gaps it equals MinXValue.
        /// </summary>
        internal void UpdateMaxX()
        {
            MaxXValue = MinXValue;
            if (irregularColumnDelta != null)
            {
                for (int i = 0; i < irregularColumnDelta.Length; i++)
                {
                    MaxXValue += irregularColumnDelta[i];
                }
            }
        }

        /// <summary>
        /// MaxYValue becomes the origin plus all row gaps, the last row's coordinate.
        /// </summary>
        internal void UpdateMaxY()
        {
            MaxYValue = MinYValue;
            if (irregularRowDelta != null)
            {
                for (int i = 0; i < irregularRowDelta.Length; i++)
                {
                    MaxYValue += irregularRowDelta[i];
                }
            }
        }

        internal protected override void SyncProps()
        {
            if (!NeedsRefresh)
            {
                // The base pass recomputes points and the z range but derives MaxX and MaxY from
                // the uniform spacing, so the irregular maxima must be written after it.
                base.SyncProps();
                UpdateMaxX();
                UpdateMaxY();
            }

        }

        public override double MinX
        {
            get
            {
                // Adds gap 0, the offset of column 0 from MinXValue, matching where SyncPoints
                // places the first column; the base getter runs SyncProps first.
                return base.MinX + irregularColumnDelta[0];
            }
        }

        public override double MinY
        {
            get
            {
                // Adds row gap 0 to the base minimum, matching the first row's placement in
                // SyncPoints.
                return base.MinY + irregularRowDelta[0];
            }
        }

        /// <summary>
        /// Running sum from ColumnOrigin, so entry 0 already includes gap 0; gaps {0, 2, 2} with
        /// origin 1 give {1, 3, 5}.
        /// </summary>
        internal protected override double[] GetColumnValues()
        {
            double[] values = new double[ColumnCount];
            values[0] = ColumnOrigin + irregularColumnDelta[0]; ;
            for (int i = 1; i < ColumnCount; i++)
            {
                values[i] = values[i - 1] + irregularColumnDelta[i];
            }
            return values;
        }

        /// <summary>
        /// Row counterpart of GetColumnValues, summing row gaps from RowOrigin.
        /// </summary>
        internal protected override double[] GetRowValues()
        {
            double[] values = new double[RowCount];
            values[0] = RowOrigin + irregularRowDelta[0]; ;
            for (int i = 1; i < RowCount; i++)
            {
                values[i] = values[i - 1] + irregularRowDelta[i];
            }
            return values;
        }
    }
}
