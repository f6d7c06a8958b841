/*
 * Stores one chart series' data as up to five parallel double arrays (X, Y and three further value
 * rows) and turns them into points, per-point value rows, matrices and X-sorted views. The owning
 * series supplies three things: the hole value that marks a missing entry, whether X is
 * auto-enumerated, and, through its group's chart type, how many value rows beyond X apply. The
 * rows may differ in length. The logical length is the longest relevant row, and a read past the
 * end of a shorter or null row yields the hole instead of failing. Public row getters hand out
 * copies and setters clone their input, while index-based setters grow a row only when a non-hole
 * value must be stored.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.DorviRo;using C1.Win.DorviRoBase;
[System.Reflection.DefaultMemberAttribute("Item")]
[System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoToStringTypeConverter))]
internal class ChartSeriesData
{
    /// <summary>
    /// X values. When this is null and auto-enumeration is on in the series, each point's X is its
    /// own index and nothing is stored.
    /// </summary>
    internal double[] xValues;
    internal double[] yValues;
    /// <summary>
    /// The third to fifth rows count toward the length and point values only when GetDimensionCount
    /// reports enough dimensions: the third row from 2 upward, the fourth and fifth rows only at 4.
    /// </summary>
    internal double[] thirdValues;
    internal double[] fourthValues;
    internal double[] fifthValues;
    /// <summary>
    /// Per-slot types indexed by the integer value of ValueSlot, so the six entries line up with
    /// First through Fifth plus Point; SetValueType replaces one entry.
    /// </summary>
    internal Type[] valueTypes = new Type[] {typeof(double),
        typeof(double), typeof(double), typeof(double), typeof(double),
        typeof(PointF)};
    /// <summary>
    /// Owning series. Hole checks, auto-enumeration tests and chart-type lookups all go through it,
    /// and most members dereference it directly, so it must be set before they are used.
    /// </summary>
    private ChartDataSeries series;

    /// <summary>
    /// Keeps only the series reference; no row is allocated until values are set.
    /// </summary>
    internal ChartSeriesData(ChartDataSeries dataSeries)
    {
        this.series = dataSeries;
    }

    /// <summary>
    /// Narrows a value to float through the data converter; ToPointFs uses it for both stored
    /// values and the hole.
    /// </summary>
    private float ToSingle(double value)
    {
        return C1.Win.DorviRo.DorviRoDataConverter.ToSingle(value,
            true, false);
    }

    private double ToDouble(float value)
    {
        return C1.Win.DorviRo.DorviRoDataConverter.ToDouble((float)value,
            true, false);
    }

    /// <summary>
    /// Series-wide hole, used as the fill for missing entries and as the single marker written into
    /// converted output.
    /// </summary>
    internal double GetHole()
    {
        return this.series.Hole;
    }

    internal bool IsHoleValue(double value)
    {
        return (bool)this.series.IsHole(value);
    }

    /// <summary>
    /// Number of value rows beyond X for the group's chart type: 2 for Bubble, HiLo and Gantt, 4
    /// for HiLoOpenClose and Candle, and 1 for any other type or when the series or its group is
    /// null. Point rows are sized as this plus one, so Candle gives 5 entries and a plain chart
    /// gives 2.
    /// </summary>
    internal int GetDimensionCount()
    {
        int dimensions = 1;
        if (this.series != null && this.series._group != null)
        {
            switch (this.series._group.ChartType)
            {
                case Chart2DTypeEnum.Bubble:
                case Chart2DTypeEnum.HiLo:
                case Chart2DTypeEnum.Gantt:
                    dimensions = 2;
                    break;
                case Chart2DTypeEnum.HiLoOpenClose:
                case Chart2DTypeEnum.Candle:
                    dimensions = 4;
                    break;
            }
        }
        return dimensions;
    }

    /// <summary>
    /// Same count minus one for Bubble, so Bubble yields 1 while every other type matches
    /// GetDimensionCount.
    /// </summary>
    internal int GetEffectiveDimensions()
    {
        int dimensions = this.GetDimensionCount();
        if (this.series._group.ChartType
            == Chart2DTypeEnum.Bubble)
        {
            dimensions--;
        }

        return dimensions;
    }

    /// <summary>
    /// Only ever shrinks. When the array is non-empty and the new length is smaller, the ref
    /// parameter is replaced by a copy of the first length entries, so [1,2,3] with length 2
    /// becomes [1,2]. A null or empty array, a negative length, or a length at or above the current
    /// one leaves it untouched.
    /// </summary>
    internal void ResizeArray(ref double[] values, int length)
    {
        if (values != null && values.Length
            > 0 && length >= 0 && length < values.Length)
        {
            double[] resized = ((double[])
                System.Array.CreateInstance(typeof(double), length));
            for (int i = 0; i < length; i++)
            {
                resized[i] = values[i];
            }

            values = resized;
        }
    }

    /// <summary>
    /// Logical point count: the longest of X and Y, widened to the third row when the chart has 2
    /// or more dimensions and to the fourth and fifth rows when it has more than 2. Null rows count
    /// as 0. With 3 X values, 5 Y values and a one-dimension chart the result is 5, even if the
    /// third row holds 8 values.
    /// </summary>
    internal int GetLength()
    {
        int length = 0;
        int yLength = 0;
        if (this.xValues != null)
        {
            length = (int)this.xValues.Length;
        }

        if (this.yValues != null)
        {
            yLength = (int)this.yValues.Length;
        }

        if (yLength > length)
        {
            length = yLength;
        }

        int dimensions = this.GetDimensionCount();
        if (dimensions > 1)
        {
            int thirdLength = 0;
            if (this.thirdValues != null)
            {
                thirdLength = (int)this.thirdValues.Length;
            }

            if (thirdLength > length)
            {
                length = thirdLength;
            }

            if (dimensions > 2)
            {
                int fourthLength = 0;
                if (this.fourthValues != null)
                {
                    fourthLength = (int)this.fourthValues.Length;
                }

                if (fourthLength > length)
                {
                    length = fourthLength;
                }

                if (dimensions > 3)
                {
                    int fifthLength = 0;
                    if (this.fifthValues != null)
                    {
                        fifthLength = (int)this.fifthValues.Length;
                    }

                    if (fifthLength > length)
                    {
                        length = fifthLength;
                    }
                }
            }
        }
        return length;
    }

    /// <summary>
    /// A negative target is treated as 0.
    /// </summary>
    internal void SetLength(int length)
    {
        if (length < 0)
        {
            length = 0;
        }

        double[] extended = null;
        // Growing extends only X, and only when X is non-null, padding it with the hole to the new
        // length; because GetLength takes the maximum, that becomes the new length. The other rows
        // stay shorter and read as holes past their ends. With X null nothing changes.
        if (length > this.GetLength())
        {
            extended = ((double[])ExtendArrayOrNull(((double[])this.xValues),
                length, this.GetHole()));
            this.xValues = extended;
            return;
        }

        // A smaller or equal target trims each row that is longer than it; rows already at or
        // below the target are kept as they are.
        this.ResizeArray(ref this.xValues,
            length);
        this.ResizeArray(ref this.yValues,
            length);
        this.ResizeArray(ref this.thirdValues,
            length);
        this.ResizeArray(ref this.fourthValues,
            length);
        this.ResizeArray(ref this.fifthValues,
            length);
    }

    /// <summary>
    /// Builds [0, 1, ..., length-1] as doubles, so 3 gives [0,1,2]. Zero or a negative length gives
    /// null rather than an empty array, which callers treat the same as a missing X.
    /// </summary>
    internal static double[] CreateIndexArray(int length)
    {
        if (length <= 0)
        {
            return null;
        }

        double[] indices = ((double[])
            System.Array.CreateInstance(typeof(double), length));
        for (int i = 0; i < length; i++)
        {
            indices[i] = i;
        }

        return ((double[])indices);
    }

    /// <summary>
    /// Always allocates a new array at least as long as the input. A requested length shorter than
    /// the input is raised to it, so nothing is cut. Existing entries are copied and the tail gets
    /// the fill: [1,2] to length 4 with fill h gives [1,2,h,h], and a null input gives length
    /// copies of fill.
    /// </summary>
    internal static double[] ExtendArray(double[] values, int length,
        double fill)
    {
        if (values != null && values.Length > length)
        {
            length = values.Length;
        }

        double[] extended = ((double[])
            System.Array.CreateInstance(typeof(double), length));
        int start = 0;
        if (values != null)
        {
            start = values.Length;
            values.CopyTo(((System.Array)extended), 0);
        }

        for (int i = start; i < length; i++)
        {
            extended[i] = fill;
        }

        return ((double[])extended);
    }

    /// <summary>
    /// Same as ExtendArray but keeps a null row null, so optional rows can be padded without being
    /// brought into existence.
    /// </summary>
    internal static double[] ExtendArrayOrNull(double[] values, int length,
        double fill)
    {
        if (values == null)
        {
            return null;
        }

        return ((double[])ExtendArray(((double[])values),
            length, fill));
    }

    /// <summary>
    /// Returns the (X, Y) pair at an index below GetLength. X comes from the stored row, from the
    /// index itself when X is null and auto-enumeration is on, or is the hole otherwise; Y is the
    /// hole when its row is null or too short. Unlike GetPointValues, data-array hole markers are
    /// passed through unchanged.
    /// </summary>
    public PointD GetPoint(int index)
    {
        int length = this.GetLength();
        if (index
            < 0 || index
            >= length)
        {
            throw new ArgumentOutOfRangeException();
        }

        double x = double.NaN;
        if (this.xValues != null
            && index < this.xValues.Length)
        {
            x = ((double)this.xValues[index]);
        }
        else if (this.xValues
            == null
            && this.series.AutoEnumerateEnabled)
        {
            x = index;
        }
        else
        {
            x = this.GetHole();
        }

        double y = double.NaN;
        if (this.yValues != null
            && index < this.yValues.Length)
        {
            y = ((double)this.yValues[index]);
        }
        else
        {
            y = this.GetHole();
        }
        return new PointD(x, y);
    }

    /// <summary>
    /// Writes a point at an existing index. It never raises GetLength, since the index must already
    /// be below it.
    /// </summary>
    public void SetPoint(PointD point,
        int index)
    {
        int length = this.GetLength();
        if (index < 0
            || index >= length)
        {
            throw new ArgumentOutOfRangeException();
        }

        double hole = this.GetHole();
        // With auto-enumeration and no stored X, the implicit indices are first stored as a real
        // array, so one X can be overwritten while the others keep their index values.
        if (this.xValues == null
            && this.series.AutoEnumerateEnabled)
        {
            this.xValues
                = ((double[])CreateIndexArray(length));
        }

        // A short row is extended to the full length only for a non-hole value, because reads past
        // the end already return the hole and storing one would add nothing.
        if (index >= this.xValues.Length && !this.series.IsHole(point.X))
        {
            this.xValues = ((double[])ExtendArrayOrNull(((double[])this.xValues),
                length, hole));
        }

        if (index < this.xValues.Length)
        {
            this.xValues[index] = point.X;
        }
        // Y may still be null here; ExtendArray, not the OrNull variant, creates it filled with
        // holes when a real value needs a place.
        if ((this.yValues == null || index >= this.yValues.Length) && !this.series.IsHole(point.Y))
        {
            this.yValues = ((double[])ExtendArray(((double[])this.yValues),
                length, hole));
        }

        if (this.yValues != null && index < this.yValues.Length)
        {
            this.yValues[index] = point.Y;
        }
    }

    /// <summary>
    /// Looks up valueTypes by the slot's integer value, so Point returns the last entry.
    /// </summary>
    internal Type GetValueType(ValueSlot slot)
    {
        return ((Type)this.valueTypes[(int)slot]);
    }

    /// <summary>
    /// Records a new type for a slot and keeps missing entries recognisable. The hole reported by
    /// the slot's data array is read through a DorviRoDataConverter before and after the type is
    /// stored. If the two doubles differ, every entry equal to the old hole is rewritten in place
    /// to the new one.
    /// </summary>
    internal void SetValueType(ValueSlot slot,
        Type type)
    {
        ChartDataArray dataArray = null;
        switch (slot)
        {
            case ValueSlot.First:
                dataArray = this.series.XDataArray;
                break;
            case ValueSlot.Second:
                dataArray = this.series.YDataArray;
                break;
            case ValueSlot.Third:
                dataArray = this.series.Y1DataArray;
                break;
            case ValueSlot.Fourth:
                dataArray = this.series.Y2DataArray;
                break;
            case ValueSlot.Fifth:
                dataArray = this.series.Y3DataArray;
                break;
        }
        DorviRoDataConverter converter = new DorviRoDataConverter(dataArray.Hole);
        double oldHole = converter.DoubleVal;
        this.valueTypes[(int)slot] = type;
        converter = new DorviRoDataConverter(dataArray.Hole);
        double newHole = converter.DoubleVal;
        if (oldHole != newHole)
        {
            double[] values = this.GetValues(slot);
            if (values != null)
            {
                for (int i = 0; i < values.Length;
                    i++)
                {
                    if (values[i] == oldHole)
                    {
                        values[i] = newHole;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the stored row for a slot without copying, so writes into it change the series data.
    /// For X with auto-enumeration and nothing stored, a fresh index array of GetLength entries is
    /// built instead and is not kept. Point gives null.
    /// </summary>
    internal double[] GetValues(ValueSlot slot)
    {
        double[] values = null;
        switch (slot)
        {
            case ValueSlot.First:
                values = this.xValues;
                if (values == null && this.series.AutoEnumerateEnabled)
                {
                    values = ((double[])CreateIndexArray(this.GetLength()));
                }
                break;
            case ValueSlot.Second:
                values = this.yValues;
                break;
            case ValueSlot.Third:
                values = this.thirdValues;
                break;
            case ValueSlot.Fourth:
                values = this.fourthValues;
                break;
            case ValueSlot.Fifth:
                values = this.fifthValues;
                break;
        }
        return values;
    }

    /// <summary>
    /// Stores the array reference as given, without cloning, unlike the public SetXValues family;
    /// Point stores nothing.
    /// </summary>
    internal void SetValues(ValueSlot slot, double[] values)
    {
        switch (slot)
        {
            case ValueSlot.First:
                this.xValues = values;
                break;
            case ValueSlot.Second:
                this.yValues = values;
                break;
            case ValueSlot.Third:
                this.thirdValues = values;
                break;
            case ValueSlot.Fourth:
                this.fourthValues = values;
                break;
            case ValueSlot.Fifth:
                this.fifthValues = values;
                break;
        }
    }

    /// <summary>
    /// Entry count of the slot's row, 0 when null; for auto-enumerated X it equals GetLength.
    /// </summary>
    internal int GetValueCount(ValueSlot slot)
    {
        double[] values = this.GetValues(slot);
        if (values == null)
        {
            return 0;
        }

        return ((int)values.Length);
    }

    /// <summary>
    /// Makes a slot's row exactly length entries long. A zero or negative length clears it to null.
    /// Otherwise a null row becomes length holes, a shorter row is padded with holes and a longer
    /// one is trimmed. An equal length returns early and skips SetValues. For auto-enumerated X the
    /// generated indices end up stored.
    /// </summary>
    internal void ResizeValues(ValueSlot slot,
        int length)
    {
        double[] values = null;
        if (length > 0)
        {
            values = this.GetValues(slot);
            if (values == null)
            {
                values = ((double[])ExtendArray(((double[])values),
                    length, this.GetHole()));
            }
            else if (values.Length
                < length)
            {
                values = ((double[])ExtendArrayOrNull(((double[])values),
                    length, this.GetHole()));
            }
            else if
                (values != null && values.Length > length)
            {
                this.ResizeArray(ref
                    values, length);
            }
            else
            {
                return;
            }
        }
        this.SetValues(slot, values);
    }

    /// <summary>
    /// Reads one slot entry. The index is accepted when it is below GetLength or inside the slot's
    /// own row, which can be longer when that row does not count toward the length. Missing entries
    /// come back as the hole. With length 5 and a null third row, index 3 yields the hole and true.
    /// Negative or out-of-range indexes return false and leave value untouched.
    /// </summary>
    public bool TryGetValue(ValueSlot slot, int index,
        ref double value)
    {
        double[] values = this.GetValues(slot);
        if (index >= 0)
        {
            if (index < this.GetLength()
                || (values != null && index < values.Length))
            {
                value = ((double)GetValueOrDefault(values, index, this.GetHole()));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes one slot entry under the same index rule as TryGetValue. A null or short row is grown
    /// to index+1 entries filled with holes, so writing v at index 3 of [a, b] gives [a, b, hole,
    /// v].
    /// </summary>
    public bool
        TrySetValue(ValueSlot slot, int index, double value)
    {
        double[] values = this.GetValues(slot);
        double[] original = values;
        if (index >= 0)
        {
            if (index < this.GetLength()
                || (values != null && index < values.Length))
            {
                if (values == null || index >= values.Length)
                {
                    values = ((double[])ExtendArray(((double[])values),
                        index + 1, this.GetHole()));
                }

                values[index] = value;
                // SetValues is needed only when extension produced a new array; otherwise the
                // write already went into the array GetValues returned.
                if (!object.ReferenceEquals(((object)values),
                    ((object)original)))
                {
                    this.SetValues(slot, values);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Entry at index, or defaultValue when the array is null or too short. Every caller here
    /// passes a non-negative index.
    /// </summary>
    internal static double GetValueOrDefault(double[] values, int index,
        double defaultValue)
    {
        if (values != null && index < values.Length)
        {
            defaultValue = ((double)values[index]);
        }

        return ((double)defaultValue);
    }

    /// <summary>
    /// Returns one point as GetDimensionCount+1 values in the order X, Y, third, fourth, fifth:
    /// five for Candle, two for a plain chart. Missing entries become the series hole and X follows
    /// the auto-enumeration rule. Any value equal to the hole of the matching data array
    /// (XDataArray, YDataArray, Y1DataArray and so on) is replaced by the series hole, so callers
    /// test for only one marker.
    /// </summary>
    public double[] GetPointValues(int index)
    {
        int length = this.GetLength();
        if (index < 0 || index
            >= length)
        {
            throw new ArgumentOutOfRangeException();
        }

        int dimensions = this.GetDimensionCount();
        double hole = this.GetHole();
        double[] result = ((double[])
            System.Array.CreateInstance(typeof(double), dimensions + 1));
        if (this.xValues == null && this.series.AutoEnumerateEnabled)
        {
            result[0] = index;
        }
        else
        {
            result[0] = ((double)GetValueOrDefault(((double[])this.xValues),
                index, hole));
        }

        // The data array's hole is converted to a double so it can be compared with stored
        // entries.
        DorviRoDataConverter xConverter = new DorviRoDataConverter(this.series.XDataArray.Hole);
        double xHole = xConverter.DoubleVal;
        if (result[0] == xHole)
        {
            result[0] = this.GetHole();
        }

        result[1] = ((double)GetValueOrDefault(((double[])this.yValues),
            index, hole));
        DorviRoDataConverter yConverter = new DorviRoDataConverter(this.series.YDataArray.Hole);
        double yHole = yConverter.DoubleVal;
        if (result[1] == yHole)
        {
            result[1] = this.GetHole();
        }

        if (dimensions > 1)
        {
            result[2] = ((double)GetValueOrDefault(((double[])this.thirdValues),
                index, hole));
            DorviRoDataConverter y1Converter = new DorviRoDataConverter(this.series.Y1DataArray.Hole);
            double y1Hole = y1Converter.DoubleVal;
            if (result[2] == y1Hole)
            {
                result[2] = this.GetHole();
            }

            if (dimensions > 2)
            {
                result[3] = ((double)GetValueOrDefault(((double[])this.fourthValues),
                    index, hole));
                DorviRoDataConverter y2Converter = new DorviRoDataConverter(this.series.Y2DataArray.Hole);
                double
                    y2Hole = y2Converter.DoubleVal;
                if (result[3] == y2Hole)
                {
                    result[3] = this.GetHole();
                }

                if (dimensions > 3)
                {
                    result[4]
                        = ((double)GetValueOrDefault(((double[])this.fifthValues),
                        index, hole));
                    DorviRoDataConverter y3Converter = new DorviRoDataConverter(this.series.Y3DataArray.Hole);

                    double y3Hole = y3Converter.DoubleVal;
                    if (result[4]
                        == y3Hole)
                    {
                        result[4] = this.GetHole();
                    }
                }
            }
        }
        return ((double[])result);
    }

    /// <summary>
    /// Writes one point's values in the order GetPointValues returns them. The dimension count is
    /// cut to values.Length-1, so a Candle chart given three values writes only X, Y and the third
    /// row. Each row follows the SetPoint rule: it is extended to GetLength only for a non-hole
    /// value, then written when the index fits.
    /// </summary>
    public void SetPointValues(int index, double[]
        values)
    {
        int length = this.GetLength();
        if (index < 0 || index
            >= length)
        {
            throw new ArgumentOutOfRangeException();
        }

        int dimensions = this.GetDimensionCount();
        if (dimensions
            > values.Length - 1)
        {
            dimensions = values.Length
                - 1;
        }

        double hole = this.GetHole();
        if (this.xValues == null && this.series.AutoEnumerateEnabled)
        {
            this.xValues
                = ((double[])CreateIndexArray(length));
        }

        if (index >= this.xValues.Length && !this.series.IsHole(values[0]))
        {
            this.xValues = ((double[])ExtendArrayOrNull(((double[])this.xValues),
                length, hole));
        }

        if (index < this.xValues.Length)
        {
            this.xValues[index] = values[0];
        }
        if (index >=
            this.yValues.Length && !this.series.IsHole(values[1]))
        {
            this.yValues = ((double[])ExtendArrayOrNull(((double[])this.yValues),
                length, hole));
        }

        if (index < this.yValues.Length)
        {
            this.yValues[index] = values[1];
        }
        if (dimensions > 1)
        {
            if
                (index >= this.thirdValues.Length && !this.series.IsHole(values[2]))
            {
                this.thirdValues
                    = ((double[])ExtendArrayOrNull(((double[])this.thirdValues),
                    length, hole));
            }

            if (index < this.thirdValues.Length)
            {
                this.thirdValues[index]
                    = values[2];
            }
            if (dimensions > 2)
            {
                if (index >= this.fourthValues.Length
                    && !this.series.IsHole(values[3]))
                {
                    this.fourthValues = ((double[])ExtendArrayOrNull(((double[])this.fourthValues),
                        length, hole));
                }

                if (index < this.fourthValues.Length)
                {
                    this.fourthValues[index] = values[3];
                }
                if (dimensions
                    > 3)
                {
                    if
                        (index >= this.fifthValues.Length && !this.series.IsHole(values[4]))
                    {
                        this.fifthValues =
                            ((double[])ExtendArrayOrNull(((double[])this.fifthValues),
                            length, hole));
                    }

                    if (index < this.fifthValues.Length)
                    {
                        this.fifthValues[index]
                            = values[4];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces X and Y with new arrays built from the points and leaves the other rows as they
    /// were; null clears both.
    /// </summary>
    public void SetPoints(PointD[] points)
    {
        if (points == null)
        {
            this.xValues
                = null;
            this.yValues = null;
            return;
        }

        int count = ((int)points.Length);
        double[]
            xs = ((double[])
            System.Array.CreateInstance(typeof(double),
            count));
        double[] ys = ((double[])
            System.Array.CreateInstance(typeof(double),
            count));
        for (int i = 0; i
            < count; i++)
        {
            xs[i] = points[i].X;
            ys[i] = points[i].Y;
        }
        this.xValues = xs;
        this.yValues = ys;
    }

    /// <summary>
    /// Float overload: coordinates are stored as doubles widened from float.
    /// </summary>
    public void
        SetPoints(PointF[] points)
    {
        if (points == null)
        {
            this.xValues = null;
            this.yValues
                = null;
            return;
        }

        int count = ((int)points.Length);
        double[]
            xs = ((double[])
            System.Array.CreateInstance(typeof(double),
            count));
        double[] ys = ((double[])
            System.Array.CreateInstance(typeof(double),
            count));
        for (int i = 0; i
            < count; i++)
        {
            xs[i] = ((float)points[i].X);
            ys[i] = ((float)points[i].Y);
        }

        this.xValues
            = xs;
        this.yValues = ys;
    }

    /// <summary>
    /// Builds a point array of GetLength entries. Positions past a row's end, and values equal to
    /// the X or Y data array's hole, become the series hole. Auto-enumerated X is generated only
    /// when the length is positive.
    /// </summary>
    public PointD[] ToPoints()
    {
        DorviRoDataConverter
            xConverter = new DorviRoDataConverter(this.series.XDataArray.Hole);
        double xHole = xConverter.DoubleVal;
        DorviRoDataConverter yConverter = new DorviRoDataConverter(this.series.YDataArray.Hole);

        double yHole = yConverter.DoubleVal;
        int length = this.GetLength();
        double hole = this.GetHole();
        double[]
            xs = this.xValues;
        double[] ys = this.yValues;
        int xCount = 0;
        int yCount = 0;
        if (xs == null
            && this.series.AutoEnumerateEnabled && length > 0)
        {
            xs = ((double[])CreateIndexArray(length));
        }

        if (xs
            != null)
        {
            xCount = (int)xs.Length;
        }

        if (ys != null)
        {
            yCount = (int)
                ys.Length;
        }

        PointD[] points = ((PointD[])
            System.Array.CreateInstance(typeof(PointD), length));
        for (int i = 0; i < length;
            i++)
        {
            if (i < xCount && xs[i]
                != xHole)
            {
                points[i].X = xs[i];
            }
            else
            {
                points[i].X = hole;
            }

            if (i < yCount && ys[i] != yHole)
            {
                points[i].Y = ys[i];
            }
            else
            {
                points[i].Y = hole;
            }
        }
        return points;
    }

    /// <summary>
    /// Float counterpart of ToPoints. Every stored value and the series hole pass through ToSingle,
    /// but no data-array hole is translated, so only positions past a row's end receive the hole.
    /// </summary>
    public PointF[]
        ToPointFs()
    {
        int length = this.GetLength();
        float hole = this.ToSingle(this.GetHole());
        double[]
            xs = this.xValues;
        double[] ys = this.yValues;
        int xCount = 0;
        int yCount = 0;
        if (xs ==
            null && this.series.AutoEnumerateEnabled && length > 0)
        {
            xs = ((double[])CreateIndexArray(length));
        }
        if (xs
            != null)
        {
            xCount = (int)xs.Length;
        }

        if (ys != null)
        {
            yCount = (int)ys.Length;
        }

        PointF[]
            points = ((PointF[])
            System.Array.CreateInstance(typeof(PointF), length));
        for (int
            i = 0; i < length; i++)
        {
            if (i < xCount)
            {
                points[i].X
                    = this.ToSingle(xs[i]);
            }
            else
            {
                points[i].X = hole;
            }

            if (i <
                yCount)
            {
                points[i].Y = this.ToSingle(ys[i]);
            }
            else
            {
                points[i].Y
                    = hole;
            }
        }
        return points;
    }

    /// <summary>
    /// Returns a (GetDimensionCount+1) by GetLength matrix, with one row per value row and one
    /// column per point; missing entries hold the hole. Unlike GetPointValues, data-array holes are
    /// copied as they are.
    /// </summary>
    public double[,] GetValueMatrix()
    {
        int length = this.GetLength();
        double
            hole = this.GetHole();
        int dimensions = this.GetDimensionCount();
        double[,] matrix =
            ((double[,])
            System.Array.CreateInstance(typeof(double), dimensions + 1,
            length));
        double[] xs = this.xValues;
        double[] ys = this.yValues;
        double[] thirds =
            this.thirdValues;
        double[] fourths = this.fourthValues;
        double[] fifths = this.fifthValues;
        if (xs == null &&
            this.series.AutoEnumerateEnabled)
        {
            xs = ((double[])CreateIndexArray(length));
        }

        for (int i = 0; i
            < length; i++)
        {
            matrix[0,i] = ((double)GetValueOrDefault(((double[])xs),
                i,
                hole));
            matrix[1,i] = ((double)GetValueOrDefault(((double[])ys), i, hole));
            if (dimensions
                > 1)
            {
                matrix[2,i] = ((double)GetValueOrDefault(((double[])thirds),
                    i, hole));
                if (dimensions >
                    2)
                {
                    matrix[3,i] = ((double)GetValueOrDefault(((double[])fourths),
                        i,
                        hole));
                    if (dimensions > 3)
                    {
                        matrix[4,i] = ((double)GetValueOrDefault(((double[])
                            fifths), i, hole));
                    }
                }
            }
        }
        return matrix;
    }

    /// <summary>
    /// Same layout as GetValueMatrix, but columns are ordered by ascending X with ties kept in
    /// original index order. Columns are built through GetPointValues, so data-array holes become
    /// the series hole. The column count is the length of X (GetLength when auto-enumerated), and a
    /// missing X gives a null matrix.
    /// </summary>
    internal double[,] GetSortedValueMatrix()
    {
        double[,] matrix = null;
        double[] xs = this.xValues;
        if (xs
            == null && this.series.AutoEnumerateEnabled)
        {
            xs = ((double[])CreateIndexArray(this.GetLength()));
        }
        int
            count = (xs != null) ? (int)xs.Length : 0;
        if (count > 0)
        {
            // order[i] is the original index of the i-th smallest X; X values [5,2,5] give
            // [1,0,2].
            int[] order = ((int[])IndexSorter.SortedIndices(((double[])xs)));
            int dimensions = this.GetDimensionCount();
            matrix = ((double[,])
                System.Array.CreateInstance(typeof(double), dimensions + 1,
                count));
            for (int i = 0; i < count; i++)
            {
                double[] pointValues =
                    ((double[])this.GetPointValues(order[i]));
                matrix[0, i] = pointValues[0];
                matrix[1, i] = pointValues[1];
                if (dimensions > 1)
                {
                    matrix[2, i] = pointValues[2];
                    if (dimensions > 2)
                    {
                        matrix[3, i] = pointValues[3];
                        if (dimensions > 3)
                        {
                            matrix[4, i]
                                = pointValues[4];
                        }
                    }
                }
            }
        }
        return matrix;
    }

    /// <summary>
    /// Points in ascending X order under the same tie rule, built with GetPoint; null when there is
    /// no X.
    /// </summary>
    internal PointD[] GetSortedPoints()
    {
        PointD[] points = null;
        int count = 0;
        double[] xs = this.xValues;
        if (xs == null && this.series.AutoEnumerateEnabled)
        {
            xs = ((double[])CreateIndexArray(this.GetLength()));
        }

        if (xs != null)
        {
            count = (int)xs.Length;
        }

        if (count > 0)
        {
            int[] order = ((int[])IndexSorter.SortedIndices(((double[])xs)));
            points = ((PointD[])System.Array.CreateInstance(typeof(PointD), count));
            for (int i =
                0; i < count; i++)
            {
                points[i] = this.GetPoint(order[i]);
            }
        }
        return points;
    }

    /// <summary>
    /// Smallest entry that is neither a series hole nor equal to the given hole converted to a
    /// double. The NaN start is replaced by the first accepted value when IsHoleValue reports it as
    /// a hole, so [3, hole, 1] yields 1. Null or empty input returns NaN.
    /// </summary>
    internal double FindMinimum(double[] values, object hole)
    {
        DorviRoDataConverter converter = new DorviRoDataConverter(hole);
        double holeValue =
            converter.DoubleVal;
        double minimum = double.NaN;
        if (values != null)
        {
            int count = (int)values.Length;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    double value = values[i];
                    if
                        (!this.IsHoleValue(value) && holeValue != value)
                    {
                        if (this.IsHoleValue(minimum))
                        {
                            minimum = value;
                        }
                        else if (value < minimum)
                        {
                            minimum = value;
                        }
                    }
                }
            }
        }
        return minimum;
    }

    /// <summary>
    /// Mirror of FindMinimum that keeps the largest accepted entry.
    /// </summary>
    internal double
        FindMaximum(double[] values, object hole)
    {
        DorviRoDataConverter converter = new DorviRoDataConverter(hole);
        double holeValue = converter.DoubleVal;
        double maximum = double.NaN;
        if (values != null)
        {
            int count = (int)values.Length;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    double value = values[i];
                    if (!this.IsHoleValue(value) && holeValue != value)
                    {
                        if (this.IsHoleValue(maximum))
                        {
                            maximum = value;
                        }
                        else if (value > maximum)
                        {
                            maximum = value;
                        }
                    }
                }
            }
        }
        return maximum;
    }

    /// <summary>
    /// Returns a copy of X padded with holes to GetLength (ExtendArray always allocates), the index
    /// sequence when X is null and auto-enumeration is on, or null.
    /// </summary>
    public double[] GetXValues()
    {
        if
            (this.xValues == null)
        {
            if (this.series.AutoEnumerateEnabled)
            {
                return ((double[])CreateIndexArray(this.GetLength()));
            }

            return null;
        }
        return ((double[])ExtendArrayOrNull(((double[])this.xValues),
            this.GetLength(), this.GetHole()));
    }

    /// <summary>
    /// Stores a clone, so later changes to the caller's array do not reach the series.
    /// </summary>
    public void SetXValues(double[] values)
    {
        if (values == null)
        {
            this.xValues = null;
            return;
        }

        this.xValues = ((double[])values.Clone());
    }

    /// <summary>
    /// Copy of Y padded with holes to GetLength, or null when Y is unset.
    /// </summary>
    public double[] GetYValues()
    {
        if (this.yValues == null)
        {
            return null;
        }

        return ((double[])ExtendArrayOrNull(((double[])this.yValues),
            this.GetLength(), this.GetHole()));
    }

    /// <summary>
    /// Clones the input as SetXValues does; null clears Y.
    /// </summary>
    public void SetYValues(double[] values)
    {
        if (values == null)
        {
            this.yValues =
                null;
            return;
        }

        this.yValues = ((double[])values.Clone());
    }

    /// <summary>
    /// The getters for the third to fifth rows pad to GetLength even when the chart's dimension
    /// count leaves that row out of the length.
    /// </summary>
    public double[] GetThirdValues()
    {
        if (this.thirdValues == null)
        {
            return null;
        }

        return ((double[])ExtendArrayOrNull(((double[])this.thirdValues), this.GetLength(), this.GetHole()));
    }

    /// <summary>
    /// Clone-on-set, like the other row setters; null clears the row.
    /// </summary>
    public void SetThirdValues(double[] values)
    {
        if (values == null)
        {
            this.thirdValues
                = null;
            return;
        }

        this.thirdValues = ((double[])values.Clone());
    }

    public
        double[] GetFourthValues()
    {
        if (this.fourthValues == null)
        {
            return null;
        }

        return ((double[])ExtendArrayOrNull(((double[])this.fourthValues), this.GetLength(), this.GetHole()));
    }

    public void SetFourthValues(double[] values)
    {
        if (values == null)
        {
            this.fourthValues
                = null;
            return;
        }

        this.fourthValues = ((double[])values.Clone());
    }

    public
        double[] GetFifthValues()
    {
        if (this.fifthValues == null)
        {
            return null;
        }

        return ((double[])ExtendArrayOrNull(((double[])this.fifthValues), this.GetLength(), this.GetHole()));
    }

    public void SetFifthValues(double[] values)
    {
        if (values == null)
        {
            this.fifthValues
                = null;
            return;
        }

        this.fifthValues = ((double[])values.Clone());
    }

    /// <summary>
    /// Pairs each value with its original index so that sorting yields a permutation. CompareTo
    /// orders by value and breaks ties by index, so the result is deterministic even though
    /// Array.Sort is not stable.
    /// </summary>
    private
        class IndexSorter : IComparable
    {
        private int index;
        private double value;
        private
            IndexSorter(int index, double value)
        {
            this.index = index;
            this.value = value;
        }
        public
            int CompareTo(object obj)
        {
            IndexSorter other = (IndexSorter)obj;
            // The sign of the difference decides the order; only an exact zero falls through to
            // the index comparison.
            double difference = this.value
                - other.value;
            int result;
            if (difference == 0d)
            {
                if (this.index < other.index)
                {
                    result
                        = -1;
                }
                else if (this.index > other.index)
                {
                    result = 1;
                }
                else
                {
                    result
                        = 0;
                }
            }
            else if (difference < 0d)
            {
                result = -1;
            }
            else
            {
                result = 1;
            }
            return result;
        }
        /// <summary>
        /// Sorts in place using CompareTo; a null array is left alone.
        /// </summary>
        private static void Sort(IndexSorter[] items)
        {
            if (items
                != null)
            {
                Array.Sort(((System.Array)items));
            }
        }
        /// <summary>
        /// Returns the original indices in ascending value order, null for null input and an empty
        /// array for empty input.
        /// </summary>
        internal static int[] SortedIndices(double[] values)
        {
            if (values == null)
            {
                return null;
            }
            int count = (int)values.Length;
            int i = 0;
            IndexSorter[] items = ((IndexSorter[])
                System.Array.CreateInstance(typeof(IndexSorter), count));

            i = 0;
            for (; i < count;
                i++)
            {
                items[i] = new IndexSorter(i, values[i]);
            }

            Sort(((IndexSorter[])items));
            int[]
                indices = ((int[])
                System.Array.CreateInstance(typeof(int), count));
            i = 0;
            for (; i < count; i++)
            {
                indices[i] = items[i].index;
            }

            return ((int[])indices);
        }
    }

    /// <summary>
    /// Row selector whose integer values index valueTypes. First to Fifth match xValues to
    /// fifthValues; Point has no row, so GetValues returns null for it.
    /// </summary>
    internal enum ValueSlot
    {
        First = 0,
        Second,
        Third,
        Fourth,
        Fifth,
        Point,
    }
}
/// <summary>
/// Range accumulator for X, Y and Z. Minimums start at double.MaxValue and maximums at
/// double.MinValue, the most negative double, so any finite value lies below the starting minimum
/// and above the starting maximum.
/// </summary>
internal class DataBounds
{
    internal
        double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY
        = double.MinValue, minZ = double.MaxValue, maxZ = double.MinValue;
    public
        DataBounds()
    {
    }
}
