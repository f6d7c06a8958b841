/*
 * Stores one chart series' numbers as up to five parallel double arrays (X, Y and three more value
 * slots), and the chart type of the series' group sets how many of the extra slots count.
 * PointCount is the length of the longest counted array. Readers pad shorter arrays with the
 * series hole value, and when the series auto-enumerates a null X array is replaced by a 0, 1, 2,
 * ... ramp. Values can be read and written per slot, per point, as point arrays or as matrices,
 * and GetCoords and GetTransposedValues order points by X through a nested index sorter. Analyze
 * records hole and sortedness flags and then returns early while IsAnalyzed is set.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.DorviRo.Editor;
using C1.Win.DorviRoBase;
using C1.Util.Licensing;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Holds the raw arrays for one ChartDataSeries; the series supplies the hole value, the hole
	/// test, the auto-enumerate flag, its group's chart type and the per-slot data arrays whose
	/// Hole settings several readers consult.
	/// </summary>
	[TypeConverter(typeof(dorviRoToStringTypeConverter))]
	internal class ChartSeriesValues
	{
		/// <summary>
		/// Given at construction; members that read the hole, the auto-enumerate flag or the data
		/// arrays dereference it without a null check, and only ValuesPerPoint tolerates null.
		/// </summary>
		private ChartDataSeries series = null;

		/// <summary>
		/// Point-indexed slot arrays that may differ in length, where null means the slot has no
		/// data; X and Y always count toward PointCount, Z counts from two values per point and W
		/// and V only from four.
		/// </summary>
		internal double[] XArray = null;
		internal double[] YArray = null;
		internal double[] ZArray = null;
		internal double[] WArray = null;
		internal double[] VArray = null;

		/// <summary>
		/// Declared type per ValueSlot, indexed by the enum's integer value: five doubles, then
		/// PointF for Sixth. Values are stored as doubles whatever is recorded here.
		/// </summary>
		internal Type[] ValueTypes = new Type[]
			{
				typeof(double)
				, typeof(double)
				, typeof(double)
				, typeof(double)
				, typeof(double)
				, typeof(PointF)
			};

		/// <summary>
		/// Results cached by Analyze; while IsAnalyzed is true Analyze returns at once, so the
		/// other three flags keep their last computed values.
		/// </summary>
		internal bool IsAnalyzed = false;
		internal bool HasHoles = false;
		internal bool IsXSorted = true;
		internal bool IsYSorted = true;

		internal ChartSeriesValues(ChartDataSeries dataSeries)
		{
			this.series = dataSeries;
		}

		/// <summary>
		/// Used by GetPointFs for both the hole value and every coordinate it returns.
		/// </summary>
		private float ToFloat(double value)
		{
			return DorviRoDataConverter.f(value, true, false);
		}

		private double ToDouble(float value)
		{
			return DorviRoDataConverter.a(value, true, false);
		}

		/// <summary>
		/// Read from the series on every access; used as the fill when arrays are padded and as the
		/// result for entries past an array's end.
		/// </summary>
		internal double HoleValue
		{
			get
			{
				return this.series.HoleValue;
			}
		}

		/// <summary>
		/// The series' own hole test; MinValue, MaxValue and Analyze also compare against a
		/// converted per-array hole, and the point setters use this test to decide whether to grow
		/// an array.
		/// </summary>
		internal bool IsHole(double value)
		{
			return this.series.IsHole(value);
		}

		/// <summary>
		/// Counts the dependent values per point, X excluded: 2 for Bubble, HiLo and Gantt, 4 for
		/// HiLoOpenClose and Candle, and 1 for every other type or when the series or its group is
		/// null. Callers size per-point buffers as this plus one for X.
		/// </summary>
		internal int ValuesPerPoint
		{
			get
			{
				int count = 1;
				if ((this.series != null) && this.series._group != null)
				{
					Chart2DTypeEnum chartType = this.series._group.ChartType;

					switch (chartType)
					{
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.HiLo:
						case Chart2DTypeEnum.Gantt:
						{
							count = 2;
							break;
						}
						case Chart2DTypeEnum.HiLoOpenClose:
						case Chart2DTypeEnum.Candle:
						{
							count = 4;
							break;
						}
					}
				}

				return count;
			}
		}

		/// <summary>
		/// Bubble drops from 2 to 1; all other types match ValuesPerPoint. Unlike ValuesPerPoint it
		/// requires the series and its group to be non-null.
		/// </summary>
		internal int EffectiveValuesPerPoint
		{
			get
			{
				int count = this.ValuesPerPoint;
				if (this.series._group.ChartType == Chart2DTypeEnum.Bubble)
				{
					count --;
				}

				return count;
			}
		}

		/// <summary>
		/// Only truncates, through the ref parameter: when the array is non-empty and 0 &lt;=
		/// length &lt; its length, the first length items are copied into a new array. Otherwise
		/// the reference is left as it is, e.g. a 5-element array with length 3 becomes 3 elements,
		/// while length 7 changes nothing.
		/// </summary>
		internal void ResizeValues(ref double[] values, int length)
		{
			if ((values != null) && (values.Length > 0))
			{
				if ((length >= 0) && (length < values.Length))
				{
					double[] resized = (double[]) Array.CreateInstance(typeof(double), length);
					for (int i = 0; i < length; i++)
					{
						resized[i] = values[i];
					}

					values = resized;
				}
			}
		}

		/// <summary>
		/// Null arrays count as 0 and only slots the chart type uses are considered. E.g. with X
		/// 10, Y 8, Z 12, W 12, V 9 a Candle series reports 12, while a plain series reports 10
		/// because Z, W and V are ignored.
		/// </summary>
		internal int PointCount
		{
			get
			{
				int count = 0;
				int yCount = 0;

				if (this.XArray != null)
				{
					count = this.XArray.Length;
				}

				if (this.YArray != null)
				{
					yCount = this.YArray.Length;
				}

				if (yCount > count)
				{
					count = yCount;
				}

				int perPoint = this.ValuesPerPoint;
				if (perPoint > 1)
				{
					int zCount = 0;

					if (this.ZArray != null)
					{
						zCount = this.ZArray.Length;
					}

					if (zCount > count)
					{
						count = zCount;
					}

					if (perPoint > 2)
					{
						int wCount = 0;
						if (this.WArray != null)
						{
							wCount = this.WArray.Length;
						}

						if (wCount > count)
						{
							count = wCount;
						}

						if (perPoint > 3)
						{
							int vCount = 0;
							if (this.VArray != null)
							{
								vCount = this.VArray.Length;
							}

							if (vCount > count)
							{
								count = vCount;
							}
						}
					}
				}

				return count;
			}
		}

		/// <summary>
		/// Negative counts clamp to 0. Growing pads only XArray with holes and leaves a null XArray
		/// null, so the other slots keep their lengths and are padded by readers. Any other count
		/// truncates each of the five arrays that is longer than count.
		/// </summary>
		internal void SetPointCount(int count)
		{
			if (count < 0)
			{
				count = 0;
			}


			double[] extended = null;
			if (count > this.PointCount)
			{
				extended = ExtendValuesIfPresent(this.XArray, count, this.HoleValue);
				this.XArray = extended;
			}
			else
			{
				this.ResizeValues(ref this.XArray, count);

				this.ResizeValues(ref this.YArray, count);

				this.ResizeValues(ref this.ZArray, count);

				this.ResizeValues(ref this.WArray, count);

				this.ResizeValues(ref this.VArray, count);
			}
		}

		/// <summary>
		/// Produces 0, 1, ..., count-1, the X values of an auto-enumerating series that has no
		/// XArray; returns null for count &lt;= 0, e.g. 4 gives {0,1,2,3}.
		/// </summary>
		internal static double[] CreateRamp(int count)
		{
			if (count <= 0)
			{
				return null;
			}

			double[] ramp = (double[])Array.CreateInstance(typeof(double), count);
			for (int i = 0; i < count; i++)
			{
				ramp[i] = i;
			}

			return ramp;

		}

		/// <summary>
		/// Returns a new array of max(length, values.Length) with the old values at the front and
		/// fill after them, so it never truncates. Null input yields an array entirely of fill,
		/// e.g. {1,2} with length 4 gives {1,2,fill,fill}.
		/// </summary>
		internal static double[] ExtendValues(double[] values, int length, double fill)
		{
			if (((values != null) && (values.Length > length)))
			{
				length = values.Length;
			}

			double[] extended = (double[])Array.CreateInstance(typeof(double), length);
			int start = 0;

			if (values != null)
			{
				start = values.Length;
				values.CopyTo(extended, 0);
			}

			for (int i = start; i < length; i++)
			{
				extended[i] = fill;
			}

			return extended;
		}

		/// <summary>
		/// Same as ExtendValues, but a null slot stays null instead of becoming an all-fill array.
		/// </summary>
		internal static double[] ExtendValuesIfPresent(double[] values, int length, double fill)
		{
			if (values == null)
			{
				return null;
			}

			return ExtendValues(values, length, fill);
		}

		/// <summary>
		/// index must be below PointCount. X falls back to the index itself only when XArray is
		/// null and the series auto-enumerates. A short X or Y array, or a null one otherwise,
		/// gives the hole value for that coordinate.
		/// </summary>
		public PointD GetPoint(int index)
		{
			int count = this.PointCount;

			if (index < 0 || index >= count)
			{
				throw new ArgumentOutOfRangeException();
			}


			double x;

			if (this.XArray != null && index < this.XArray.Length)
			{
				x = this.XArray[index];
			}
			else if (this.XArray == null && this.series.autoEnumerate)
			{
				x = index;
			}
			else
			{
				x = this.HoleValue;
			}

			double y;
			if (this.YArray != null && index < this.YArray.Length)
			{
				y = this.YArray[index];
			}
			else
			{
				y = this.HoleValue;
			}

			return new PointD(x, y);
		}

		/// <summary>
		/// Puts point.j into XArray and point.i into YArray; index must be below PointCount. Under
		/// auto-enumeration a null XArray is first replaced by a ramp. An array too short for index
		/// is padded to PointCount only for a non-hole value, and a hole at such an index is not
		/// stored, since readers already report the hole there.
		/// </summary>
		public void SetPoint(PointD point, int index)
		{
			int count = this.PointCount;

			if (index < 0 || index >= count)
			{
				throw new ArgumentOutOfRangeException();
			}

			double hole = this.HoleValue;

			if ((this.XArray == null) && this.series.autoEnumerate)
			{
				this.XArray = CreateRamp(count);
			}

			if ((index >= this.XArray.Length) && !this.series.IsHole(point.j))
			{
				this.XArray = ExtendValuesIfPresent(this.XArray, count, hole);
			}
			if (index < this.XArray.Length)
			{
				this.XArray[index] = point.j;
			}


			if ((index >= this.YArray.Length) && !this.series.IsHole(point.i))
			{
				this.YArray = ExtendValuesIfPresent(this.YArray, count, hole);
			}
			if (index < this.YArray.Length)
			{
				this.YArray[index] = point.i;
			}
		}

		/// <summary>
		/// Sixth yields PointF; any value outside the enum throws from the array index.
		/// </summary>
		internal Type GetValueType(ValueSlot slot)
		{
			Type type = this.ValueTypes[(int)slot];
			return type;
		}

		/// <summary>
		/// Picks the ChartDataArray matching the slot and converts its Hole before and after
		/// recording the new type. When the two doubles differ, stored entries equal to the old
		/// hole are rewritten in place to the new one, so existing gaps stay gaps.
		/// </summary>
		internal void SetValueType(ValueSlot slot, Type type)
		{
			ChartDataArray dataArray = null;
			switch (slot)
			{
				case (ValueSlot.First):
				{
					dataArray = this.series.xDataArray;
					break;
				}
				case (ValueSlot.Second):
				{
					dataArray = this.series.yDataArray;
					break;
				}
				case (ValueSlot.Third):
				{
					dataArray = this.series.y1DataArray;
					break;
				}
				case (ValueSlot.Fourth):
				{
					dataArray = this.series.y2DataArray;
					break;
				}
				case (ValueSlot.Fifth):
				{
					dataArray = this.series.y3DataArray;
					break;
				}
			}

			DorviRoDataConverter converter = new DorviRoDataConverter(dataArray.Hole);
			double oldHole = converter.DoubleVal;

			this.ValueTypes[(int)slot] = type;

			converter = new DorviRoDataConverter(dataArray.Hole);

			double newHole = converter.DoubleVal;
			if (oldHole != newHole)
			{
				double[] values = this.GetValues(slot);
				if (values != null)
				{
					for (int i = 0; i < values.Length; i++)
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
		/// Returns the stored array itself, not a copy, except for First under auto-enumeration
		/// with no XArray, where a fresh ramp of PointCount is returned. Sixth yields null.
		/// </summary>
		internal double[] GetValues(ValueSlot slot)
		{
			double[] values = null;
			switch (slot)
			{
				case (ValueSlot.First):
				{
					values = this.XArray;
					if (values == null && this.series.autoEnumerate)
					{
						values = CreateRamp(this.PointCount);
					}

					break;
				}
				case (ValueSlot.Second):
				{
					values = this.YArray;
					break;
				}
				case (ValueSlot.Third):
				{
					values = this.ZArray;
					break;
				}
				case (ValueSlot.Fourth):
				{
					values = this.WArray;
					break;
				}
				case (ValueSlot.Fifth):
				{
					values = this.VArray;
					break;
				}
			}

			return values;
		}

		/// <summary>
		/// Stores the reference as given, with no copy and no length check; Sixth changes nothing.
		/// </summary>
		internal void SetValues(ValueSlot slot, double[] values)
		{
			switch (slot)
			{
				case (ValueSlot.First):
				{
					this.XArray = values;
					break;
				}
				case (ValueSlot.Second):
				{
					this.YArray = values;
					break;
				}
				case (ValueSlot.Third):
				{
					this.ZArray = values;
					break;
				}
				case (ValueSlot.Fourth):
				{
					this.WArray = values;
					break;
				}
				case (ValueSlot.Fifth):
				{
					this.VArray = values;
					break;
				}
			}
		}

		/// <summary>
		/// Length of the slot array, or 0 for null; an auto-enumerated First slot reports
		/// PointCount through the ramp.
		/// </summary>
		internal int GetValueCount(ValueSlot slot)
		{
			double[] values = this.GetValues(slot);
			if (values == null)
			{
				return 0;
			}
			return values.Length;
		}

		/// <summary>
		/// A count of 0 or less clears the slot to null. Otherwise a null slot becomes count holes,
		/// a shorter array is padded with holes, a longer one is truncated, and an equal length
		/// returns without storing; e.g. a Y of length 3 with count 5 gains two holes.
		/// </summary>
		internal void SetValueCount(ValueSlot slot, int count)
		{
			double[] values = null;

			if (count > 0)
			{
				values = this.GetValues(slot);
				if (values == null)
				{
					values = ExtendValues(values, count, this.HoleValue);
				}
				else if (values.Length < count)
				{
					values = ExtendValuesIfPresent(values, count, this.HoleValue);
				}
				else if ((values != null) && (values.Length > count))
				{
					this.ResizeValues(ref values, count);
				}
				else
				{
					return;
				}
			}
			this.SetValues(slot, values);
		}

		/// <summary>
		/// Succeeds for any index from 0 that is below PointCount or inside the slot array, even
		/// when the array is longer than PointCount. Positions past the array's end read as the
		/// hole, and value is untouched on failure.
		/// </summary>
		public bool TryGetValue(ValueSlot slot, int index, ref double value)
		{
			double[] values = this.GetValues(slot);
			if (index >= 0)
			{
				if (index < this.PointCount || (values != null && index < values.Length))
				{
					value = ValueOrDefault(values, index, this.HoleValue);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same index rule as TryGetValue. A null or too-short array is grown to index + 1 with
		/// holes and stored back through SetValues; an array that already covers index is written
		/// without calling SetValues.
		/// </summary>
		public bool TrySetValue(ValueSlot slot, int index, double value)
		{
			double[] values = this.GetValues(slot);
			double[] original = values;
			if (index >= 0)
			{
				if (index < this.PointCount || (values != null && index < values.Length))
				{
					if (values == null || index >= values.Length)
					{
						values = ExtendValues(values, index + 1, this.HoleValue);
					}

					values[index] = value;
					if (!object.ReferenceEquals(values, original))
					{
						this.SetValues(slot, values);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Negative indices are not guarded and index the array directly.
		/// </summary>
		internal static double ValueOrDefault(double[] values, int index, double defaultValue)
		{
			if ((values != null) && (index < values.Length))
			{
				defaultValue = values[index];
			}
			return defaultValue;
		}

		/// <summary>
		/// Returns ValuesPerPoint + 1 values: X at 0, then Y, Z, W and V as the chart type needs,
		/// e.g. 5 values for Candle. Missing entries become the series hole, and any entry equal to
		/// its own data array's converted hole is also mapped to the series hole, so callers test a
		/// single sentinel.
		/// </summary>
		public double[] GetPointValues(int index)
		{
			int count = this.PointCount;

			if (index < 0 || index >= count)
			{
				throw new ArgumentOutOfRangeException();
			}

			int perPoint = this.ValuesPerPoint;

			double hole = this.HoleValue;
			double[] result = (double[])Array.CreateInstance(typeof(double), perPoint + 1);

			if ((this.XArray == null) && this.series.autoEnumerate)
			{
				result[0] = index;
			}
			else
			{
				result[0] = ValueOrDefault(this.XArray, index, hole);
			}

			DorviRoDataConverter xConverter = new DorviRoDataConverter(this.series.xDataArray.Hole);
			double xHole = xConverter.DoubleVal;

			if (result[0] == xHole)
			{
				result[0] = this.HoleValue;
			}

			result[1] = ValueOrDefault(this.YArray, index, hole);

			DorviRoDataConverter yConverter = new DorviRoDataConverter(this.series.yDataArray.Hole);
			double yHole = yConverter.DoubleVal;

			if (result[1] == yHole)
			{
				result[1] = this.HoleValue;
			}

			if (perPoint > 1)
			{
				result[2] = ValueOrDefault(this.ZArray, index, hole);

				DorviRoDataConverter y1Converter = new DorviRoDataConverter(this.series.y1DataArray.Hole);
				double y1Hole = y1Converter.DoubleVal;

				if (result[2] == y1Hole)
				{
					result[2] = this.HoleValue;
				}

				if (perPoint > 2)
				{
					result[3] = ValueOrDefault(this.WArray, index, hole);

					DorviRoDataConverter y2Converter = new DorviRoDataConverter(this.series.y2DataArray.Hole);
					double y2Hole = y2Converter.DoubleVal;

					if (result[3] == y2Hole)
					{
						result[3] = this.HoleValue;
					}

					if (perPoint > 3)
					{
						result[4] = ValueOrDefault(this.VArray, index, hole);

						DorviRoDataConverter y3Converter = new DorviRoDataConverter(this.series.y3DataArray.Hole);
						double y3Hole = y3Converter.DoubleVal;

						if (result[4] == y3Hole)
						{
							result[4] = this.HoleValue;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// values[0] goes to X and values[1] to Y, so at least two entries are required. Z, W and V
		/// are written as far as both the chart type and values.Length allow, e.g. Candle with
		/// three values writes X, Y and Z only. Arrays grow to PointCount only for non-hole values,
		/// as in SetPoint.
		/// </summary>
		public void SetPointValues(int index, double[] values)
		{
			int count = this.PointCount;

			if (index < 0 || index >= count)
			{
				throw new ArgumentOutOfRangeException();
			}

			int perPoint = this.ValuesPerPoint;

			if (perPoint > (values.Length - 1))
			{
				perPoint = values.Length - 1;
			}

			double hole = this.HoleValue;
			if (this.XArray == null && this.series.autoEnumerate)
			{
				this.XArray = CreateRamp(count);
			}

			if ((index >= this.XArray.Length) && !this.series.IsHole(values[0]))
			{
				this.XArray = ExtendValuesIfPresent(this.XArray, count, hole);
			}
			if (index < this.XArray.Length)
			{
				this.XArray[index] = values[0];
			}

			if ((index >= this.YArray.Length) && !this.series.IsHole(values[1]))
			{
				this.YArray = ExtendValuesIfPresent(this.YArray, count, hole);
			}
			if (index < this.YArray.Length)
			{
				this.YArray[index] = values[1];
			}

			if (perPoint > 1)
			{
				if ((index >= this.ZArray.Length) && !this.series.IsHole(values[2]))
				{
					this.ZArray = ExtendValuesIfPresent(this.ZArray, count, hole);
				}
				if (index < this.ZArray.Length)
				{
					this.ZArray[index] = values[2];
				}

				if (perPoint > 2)
				{
					if ((index >= this.WArray.Length) && !this.series.IsHole(values[3]))
					{
						this.WArray = ExtendValuesIfPresent(this.WArray, count, hole);
					}
					if (index < this.WArray.Length)
					{
						this.WArray[index] = values[3];
					}

					if (perPoint > 3)
					{
						if ((index >= this.VArray.Length) && !this.series.IsHole(values[4]))
						{
							this.VArray = ExtendValuesIfPresent(this.VArray, count, hole);
						}
						if (index < this.VArray.Length)
						{
							this.VArray[index] = values[4];
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces X and Y with new arrays taken from the j and i fields of each point; Z, W and V
		/// are left as they are, and null clears X and Y.
		/// </summary>
		public void SetPointsFromCoords(PointD[] points)
		{
			if (points == null)
			{
				this.XArray = null;
				this.YArray = null;
				return;
			}

			int count = points.Length;

			double[] xs = (double[])Array.CreateInstance(typeof(double), count);
			double[] ys = (double[])Array.CreateInstance(typeof(double), count);
			for (int i = 0; i < count; i ++)
			{
				xs[i] = points[i].j;
				ys[i] = points[i].i;
			}

			this.XArray = xs;
			this.YArray = ys;
		}

		/// <summary>
		/// PointF counterpart of SetPointsFromCoords, taking X and Y from each point.
		/// </summary>
		public void SetPointsFromPointFs(PointF[] points)
		{
			if (points == null)
			{
				this.XArray = null;
				this.YArray = null;
				return;
			}

			int count = points.Length;

			double[] xs = (double[])Array.CreateInstance(typeof(double), count);
			double[] ys = (double[])Array.CreateInstance(typeof(double), count);
			for (int i = 0; i < count; i ++)
			{
				xs[i] = points[i].X;
				ys[i] = points[i].Y;
			}

			this.XArray = xs;
			this.YArray = ys;
		}

		/// <summary>
		/// Builds PointCount points, using the ramp for X under auto-enumeration. Each X or Y that
		/// is missing or equal to the converted hole of the x or y data array becomes the series
		/// hole.
		/// </summary>
		public PointD[] GetPoints()
		{
			DorviRoDataConverter xConverter = new DorviRoDataConverter(this.series.xDataArray.Hole);
			double xHole = xConverter.DoubleVal;

			DorviRoDataConverter yConverter = new DorviRoDataConverter(this.series.yDataArray.Hole);
			double yHole = yConverter.DoubleVal;

			int count = this.PointCount;


			double hole = this.HoleValue;

			double[] xs = this.XArray;
			double[] ys = this.YArray;

			int xCount = 0;
			int yCount = 0;

			if ((xs == null) && this.series.autoEnumerate && count > 0)
			{
				xs = CreateRamp(count);
			}

			if (xs != null)
			{
				xCount = xs.Length;
			}

			if (ys != null)
			{
				yCount = ys.Length;
			}

			PointD[] points = (PointD[]) Array.CreateInstance(typeof(PointD), count);
			for (int i = 0; i < count; i ++)
			{
				if (i < xCount && xs[i] != xHole)
				{
					points[i].b(xs[i]);
				}
				else
				{
					points[i].b(hole);
				}

				if (i < yCount && ys[i] != yHole)
				{
					points[i].a(ys[i]);
				}
				else
				{
					points[i].a(hole);
				}
			}

			return points;
		}

		/// <summary>
		/// Pads missing entries with the converted series hole, but unlike GetPoints it does not
		/// map per-array hole values.
		/// </summary>
		public PointF[] GetPointFs()
		{
			int count = this.PointCount;

			float hole = ToFloat(this.HoleValue);

			double[] xs = this.XArray;
			double[] ys = this.YArray;

			int xCount = 0;
			int yCount = 0;

			if ((xs == null) && this.series.autoEnumerate && count > 0)
			{
				xs = CreateRamp(count);
			}

			if (xs != null)
			{
				xCount = xs.Length;
			}

			if (ys != null)
			{
				yCount = ys.Length;
			}

			PointF[] points = (PointF[]) Array.CreateInstance(typeof(PointF), count);
			for (int i = 0; i < count; i ++)
			{
				if (i < xCount)
				{
					points[i].X = ToFloat(xs[i]);
				}
				else
				{
					points[i].X = hole;
				}

				if (i < yCount)
				{
					points[i].Y = ToFloat(ys[i]);
				}
				else
				{
					points[i].Y = hole;
				}
			}

			return points;
		}

		/// <summary>
		/// Row r holds slot r for every point in stored order, e.g. HiLo with 6 points gives a 3 x
		/// 6 matrix of X, Y and Z. Missing entries are the series hole, and per-array hole values
		/// are kept as stored.
		/// </summary>
		public double[,] GetValueMatrix()
		{
			int count = this.PointCount;
			double hole = this.HoleValue;
			int perPoint = this.ValuesPerPoint;

			double[,] matrix = (double[,])Array.CreateInstance(typeof(double), perPoint + 1, count);

			double[] xs = this.XArray;
			double[] ys = this.YArray;
			double[] zs = this.ZArray;
			double[] ws = this.WArray;
			double[] vs = this.VArray;

			if ((xs == null) && this.series.autoEnumerate)
			{
				xs = CreateRamp(count);
			}

			for (int i = 0; i < count; i ++)
			{
				matrix[0, i] = ValueOrDefault(xs, i, hole);
				matrix[1, i] = ValueOrDefault(ys, i, hole);

				if (perPoint > 1)
				{
					matrix[2, i] = ValueOrDefault(zs, i, hole);

					if (perPoint > 2)
					{
						matrix[3, i] = ValueOrDefault(ws, i, hole);

						if (perPoint > 3)
						{
							matrix[4, i] = ValueOrDefault(vs, i, hole);
						}
					}
				}
			}

			return matrix;
		}

		/// <summary>
		/// Same layout as GetValueMatrix, but the columns follow ascending X, with ties in index
		/// order, and come from GetPointValues, so per-array holes are mapped. Columns number the X
		/// array's length, and the result is null when there is no X data.
		/// </summary>
		internal double[,] GetTransposedValues()
		{
			double[,] matrix = null;

			double[] xs = this.XArray;

			if ((xs == null) && this.series.autoEnumerate)
			{
				xs = CreateRamp(this.PointCount);
			}

			int count = (xs != null) ? xs.Length : 0;

			if (count > 0)
			{
				int[] order = IndexSorter.SortedIndices(xs);
				int perPoint = this.ValuesPerPoint;
				matrix = (double[,])Array.CreateInstance(typeof(double), perPoint + 1, count);
				for (int i = 0; i < count; i ++)
				{
					double[] values = this.GetPointValues(order[i]);
					matrix[0, i] = values[0];
					matrix[1, i] = values[1];
					if (perPoint > 1)
					{
						matrix[2, i] = values[2];
						if (perPoint > 2)
						{
							matrix[3, i] = values[3];
							if (perPoint > 3)
							{
								matrix[4, i] = values[4];
							}
						}
					}
				}
			}

			return matrix;
		}

		/// <summary>
		/// Points come from GetPoint, ordered by ascending X with ties in index order, e.g. X
		/// {3,1,2} yields the points at indices 1, 2 and 0; the result is null when there is no X
		/// data.
		/// </summary>
		internal PointD[] GetCoords()
		{
			PointD[] points = null;

			int count = 0;

			double[] xs = this.XArray;

			if ((xs == null) && this.series.autoEnumerate)
			{
				xs = CreateRamp(this.PointCount);
			}

			if (xs != null)
			{
				count = xs.Length;
			}

			if (count > 0)
			{
				int[] order = IndexSorter.SortedIndices(xs);

				points = (PointD[])Array.CreateInstance(typeof(PointD), count);
				for (int i = 0; i < count; i ++)
				{
					ref PointD point = ref points[i];
					point = this.GetPoint(order[i]);
				}
			}

			return points;
		}


		/// <summary>
		/// Skips values that pass the series hole test or equal the converted hole argument, and
		/// returns NaN when nothing remains or the array is null or empty; e.g. {5, hole, 2, 7}
		/// gives 2.
		/// </summary>
		internal double MinValue(double[] values, object hole)
		{
			DorviRoDataConverter converter = new DorviRoDataConverter(hole);
			double holeValue = converter.DoubleVal;
			double min = double.NaN;

			if (values != null)
			{
				int count = values.Length;

				if (count > 0)
				{
					for (int i = 0; i < count; i++)
					{
						double value = values[i];
						if (!this.IsHole(value))
						{
							if (holeValue != value)
							{
								if (double.IsNaN(min))
								{
									min = value;
								}
								else if (value < min)
								{
									min = value;
								}
							}
						}
					}
				}
			}

			return min;
		}

		/// <summary>
		/// Mirror of MinValue; e.g. {5, hole, 2, 7} gives 7.
		/// </summary>
		internal double MaxValue(double[] values, object hole)
		{
			DorviRoDataConverter converter = new DorviRoDataConverter(hole);
			double holeValue = converter.DoubleVal;
			double max = double.NaN;

			if (values != null)
			{
				int count = values.Length;

				if (count > 0)
				{
					for (int i = 0; i < count; i++)
					{
						double value = values[i];
						if (!this.IsHole(value))
						{
							if (holeValue != value)
							{
								if (double.IsNaN(max))
								{
									max = value;
								}
								else if (value > max)
								{
									max = value;
								}
							}
						}
					}
				}
			}

			return max;
		}

		/// <summary>
		/// The getter returns a new array padded to PointCount, or a ramp under auto-enumeration,
		/// so callers cannot alter the stored data; the setter stores a clone.
		/// </summary>
		public double[] XValues
		{
			get
			{
				if (this.XArray == null)
				{
					if (this.series.autoEnumerate)
					{
						return CreateRamp(this.PointCount);
					}
				}
				else
				{
					return ExtendValuesIfPresent(this.XArray, this.PointCount, this.HoleValue);
				}

				return null;
			}
			set
			{
				if (value == null)
				{
					this.XArray = null;
					return;
				}

				this.XArray = (double[])value.Clone();
			}
		}

		/// <summary>
		/// Same copy rules as XValues but without the ramp fallback.
		/// </summary>
		public double[] YValues
		{
			get
			{
				if (this.YArray == null)
				{
					return null;
				}
				return ExtendValuesIfPresent(this.YArray, this.PointCount, this.HoleValue);
			}
			set
			{
				if (value == null)
				{
					this.YArray = null;
					return;
				}

				this.YArray = (double[])value.Clone();
			}
		}

		/// <summary>
		/// Padded to PointCount even when the chart type does not count Z.
		/// </summary>
		public double[] ZValues
		{
			get
			{
				if (this.ZArray == null)
				{
					return null;
				}

				return ExtendValuesIfPresent(this.ZArray, this.PointCount, this.HoleValue);
			}
			set
			{
				if (value == null)
				{
					this.ZArray = null;
					return;
				}

				this.ZArray = (double[])value.Clone();
			}
		}

		public double[] WValues
		{
			get
			{
				if (this.WArray == null)
				{
					return null;
				}

				return ExtendValuesIfPresent(this.WArray, this.PointCount, this.HoleValue);
			}
			set
			{
				if (value == null)
				{
					this.WArray = null;
					return;
				}

				this.WArray = (double[])value.Clone();
			}
		}

		public double[] VValues
		{
			get
			{
				if (this.VArray == null)
				{
					return null;
				}

				return ExtendValuesIfPresent(this.VArray, this.PointCount, this.HoleValue);
			}
			set
			{
				if (value == null)
				{
					this.VArray = null;
					return;
				}

				this.VArray = (double[])value.Clone();
			}
		}

		/// <summary>
		/// Scans the first min(X, Y) points. A null or empty X or Y is flagged as having holes and
		/// unsorted in both axes. Sorted means non-decreasing, so {1,1,2} is sorted and {1,3,2} is
		/// not. The loop stops once holes are found and neither axis is sorted.
		/// </summary>
		internal void Analyze(object xHole, object yHole)
		{
			if (this.IsAnalyzed)
			{
				return;
			}

			if ((this.XArray == null) || (this.YArray == null))
			{
				this.HasHoles = true;
				this.IsXSorted = false;
				this.IsYSorted = false;
				this.IsAnalyzed = true;
				return;

			}

			int count = Math.Min(this.XArray.Length, this.YArray.Length);
			if (count == 0)
			{
				this.HasHoles = true;
				this.IsXSorted = false;
				this.IsYSorted = false;
				this.IsAnalyzed = true;
				return;
			}

			this.HasHoles = false;
			this.IsXSorted = true;
			this.IsYSorted = true;

			DorviRoDataConverter converter = new DorviRoDataConverter(xHole);
			double xHoleValue = converter.DoubleVal;

			converter = new DorviRoDataConverter(yHole);
			double yHoleValue = converter.DoubleVal;

			for (int i = 0; i < count; i++)
			{
				// Hole checks stop after the first hole, while the sort checks keep running.
				if (!this.HasHoles)
				{
					if (this.IsHole(this.XArray[i]) || xHoleValue == this.XArray[i])
					{
						this.HasHoles = true;
					}

					if (this.IsHole(this.YArray[i]) || yHoleValue == this.YArray[i])
					{
						this.HasHoles = true;
					}
				}

				if (this.IsXSorted && i > 0 && this.XArray[i - 1] > this.XArray[i])
				{
					this.IsXSorted = false;
				}

				if (this.IsYSorted && i > 0 && this.YArray[i - 1] > this.YArray[i])
				{
					this.IsYSorted = false;
				}

				if (this.HasHoles && !this.IsXSorted && !this.IsYSorted)
				{
					break;
				}
			}

			this.IsAnalyzed = true;
		}

		/// <summary>
		/// Pairs each value with its original index, so the unstable Array.Sort still orders equal
		/// values by index and sorting is deterministic.
		/// </summary>
		private class IndexSorter : IComparable
		{
			private int index;
			private double value;

			private IndexSorter(int index, double value)
			{
				this.index = index;
				this.value = value;
			}

			/// <summary>
			/// Orders by the sign of the value difference, then by index; e.g. (2, 5.0) precedes
			/// (0, 7.0), and two entries of 5.0 order by index.
			/// </summary>
			public int CompareTo(object obj)
			{
				IndexSorter other = (IndexSorter)obj;

				double difference = this.value - other.value;

				int result;

				if (difference == 0.0)
				{
					if (this.index < other.index)
					{
						result = -1;
					}
					else if (this.index > other.index)
					{
						result = 1;
					}
					else
					{
						result = 0;
					}
				}
				else if (difference < 0.0)
				{
					result = -1;
				}
				else
				{
					result = 1;
				}

				return result;
			}

			private static void Sort(IndexSorter[] items)
			{
				if (items != null)
				{
					Array.Sort(items);
				}
			}

			/// <summary>
			/// Returns the original indices in ascending value order, e.g. {3, 1, 3} gives {1, 0,
			/// 2}; null input returns null.
			/// </summary>
			internal static int[] SortedIndices(double[] values)
			{
				if (values == null)
				{
					return null;
				}

				int count = values.Length;

				int i = 0;
				IndexSorter[] items = (IndexSorter[])Array.CreateInstance(typeof(IndexSorter), count);
				i = 0;
				while (i < count)
				{
					items[i] = new IndexSorter(i, values[i]);
					i ++;
				}

				Sort(items);

				int[] indices = (int[])Array.CreateInstance(typeof(int), count);
				i = 0;
				while (i < count)
				{
					indices[i] = items[i].index;
					i ++;
				}

				return indices;
			}
		}

		/// <summary>
		/// Shared index into ValueTypes: First to Fifth select X, Y, Z, W, V and the series' x, y,
		/// y1, y2 and y3 data arrays, while Sixth has no array here.
		/// </summary>
		internal enum ValueSlot
		{
			First = 0,
			Second = 1,
			Third = 2,
			Fourth = 3,
			Fifth = 4,
			Sixth = 5
		}
	}
}
