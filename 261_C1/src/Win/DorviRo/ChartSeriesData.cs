/*
 * Stores one chart series as separate X and Y double arrays. Either array may be null, and the two
 * may differ in length. Count is the longer of the two lengths. Reads past the end of an array
 * give the data model's hole value; GetPoint alone gives the index when X is null. Setters grow
 * arrays on demand through ExtendArray, filling new slots with the hole value, while ResizeArray
 * can only shrink. The hole value always comes from the shared ChartDataModel passed to the
 * constructor.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;


namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoToStringTypeConverter))]
	internal class ChartSeriesData
	{
		// Fields...
		private ChartDataModel dataModel;
		internal double[] XValues;
		internal double[] YValues;
		/// <summary>
		/// Indexed by the integer value of Axis2, so the three entries line up with X, Y and Z.
		/// </summary>
		internal Type[] ValueTypes = new Type[3] {
			typeof(System.Double),
			typeof(System.Double),
			typeof(System.Drawing.PointF)
		};

		// Methods...
		internal Type GetValueType(Axis2 axis)
		{
			return ValueTypes[(int)axis];
		}

		internal void SetValueType(Axis2 axis, Type type)
		{
			ChartCoordArray coordArray = null;
			switch (axis)
			{
				case Axis2.X:
					coordArray = dataModel.X;
					break;
				case Axis2.Y:
					coordArray = dataModel.Y;
					break;
			}
			// Works out the hole as a double before and after the type is stored. If the two
			// differ, stored entries equal to the old hole are rewritten to the new one, so
			// missing points stay marked as missing.
			DorviRoDataConverter oldConverter = new DorviRoDataConverter(coordArray.Hole);
			double oldHole = oldConverter.DoubleVal;
			ValueTypes[(int)axis] = type;
			DorviRoDataConverter newConverter = new DorviRoDataConverter(coordArray.Hole);
			double newHole = newConverter.DoubleVal;
			if (oldHole != newHole)
			{
				double[] values = GetValues(axis);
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

		internal double[] GetValues(Axis2 axis)
		{
			double[] result = null;
			switch (axis)
			{
				case Axis2.X:
					result = XValues;
					break;
				case Axis2.Y:
					result = YValues;
					break;
			}
			return result;
		}

		internal void SetValues(Axis2 axis, double[] values)
		{
			switch (axis)
			{
				case Axis2.X:
					XValues = values;
					break;
				case Axis2.Y:
					YValues = values;
					break;
			}
		}

		internal int GetCount(Axis2 axis)
		{
			double[] values = GetValues(axis);
			if (values != null)
			{
				return values.Length;
			}
			return 0;
		}

		/// <summary>
		/// A count of zero or less sets the axis array to null. Otherwise a null array is created
		/// filled with the hole value, a shorter one is extended with the hole value, and a longer
		/// one is cut. An array that already has the exact length is left alone.
		/// </summary>
		internal void SetCount(Axis2 axis, int count)
		{
			double[] values = null;
			if (count > 0)
			{
				values = GetValues(axis);
				if (values == null)
				{
					values = ExtendArray(values, count, GetHoleValue());
				}
				else if (values.Length < count)
				{
					values = ExtendArraySafe(values, count, GetHoleValue());
				}
				else if (values != null && values.Length > count)
				{
					ResizeArray(ref values, count);
				}
				else
				{
					return;
				}
			}
			SetValues(axis, values);
		}

		/// <summary>
		/// The bound is Count, not this axis's own length, so an index that only the other axis
		/// reaches still succeeds and yields the hole value.
		/// </summary>
		public bool TryGetValue(Axis2 axis, int index, ref double value)
		{
			double[] values = GetValues(axis);
			if (index >= 0)
			{
				if (index < Count)
				{
					value = GetValueOrDefault(values, index, GetHoleValue());
					return true;
				}
			}
			return false;
		}

		public bool TrySetValue(Axis2 axis, int index, double value)
		{
			double[] values = GetValues(axis);
			double[] originalValues = values;
			if (index >= 0)
			{
				if (index < Count)
				{
					// Grows only up to index+1. For example, with Count 5 and a Y array of length
					// 2, writing index 3 gives Y the length 4 with hole at index 2. A new array is
					// stored back only if one was created.
					if (values == null || index >= values.Length)
					{
						values = ExtendArray(values, index + 1, GetHoleValue());
					}
					values[index] = value;
					if (values != originalValues)
					{
						SetValues(axis, values);
					}
					return true;
				}
			}
			return false;
		}

		internal static double GetValueOrDefault(double[] values, int index, double defaultValue)
		{
			if (values != null && index < values.Length)
			{
				defaultValue = values[index];
			}
			return defaultValue;
		}

		internal ChartSeriesData(ChartDataModel dataModel)
		{
			this.dataModel = dataModel;
		}

		private float ToFloat(double value)
		{
			return DorviRoDataConverter.f(value, true, false);
		}

		private double ToDouble(float value)
		{
			return DorviRoDataConverter.a(value, true, false);
		}

		internal double GetHoleValue()
		{
			return dataModel.Hole;
		}

		internal bool IsValidValue(double value)
		{
			return this.dataModel.a(value);
		}

		/// <summary>
		/// Only shrinks. It does nothing for a null or empty array, a negative length, or a length
		/// that is not smaller. Length 0 on a non-empty array gives an empty array.
		/// </summary>
		internal void ResizeArray(ref double[] values, int length)
		{
			if (values != null)
			{
				if (values.Length != 0)
				{
					if (length >= 0)
					{
						if (length < values.Length)
						{
							double[] resized = (double[])Array.CreateInstance(typeof(System.Double), length);
							for (int i = 0; i < length; i++)
							{
								resized[i] = values[i];
							}
							values = resized;
						}
					}
				}
			}
		}

		internal int Count
		{
			get
			{
				// With 3 X values and 5 Y values, Count is 5.
				int xCount = 0;
				int yCount = 0;
				if (XValues != null)
				{
					xCount = XValues.Length;
				}
				if (YValues != null)
				{
					yCount = YValues.Length;
				}
				if (yCount > xCount)
				{
					return yCount;
				}
				return xCount;
			}
			set
			{
				int count = value;
				// Negative counts are treated as 0.
				if (count < 0)
				{
					count = 0;
				}
				double[] extended = null;
				// When X is non-null and shorter than the new count, only X is extended and the
				// setter returns at once. Y is not touched in that case, and growing never happens
				// when X is null.
				if (this.XValues != null && count > this.XValues.Length)
				{
					extended = ExtendArraySafe(this.XValues, count, GetHoleValue());
					this.XValues = extended;
					return;
				}
				ResizeArray(ref this.XValues, count);
				ResizeArray(ref this.YValues, count);
			}
		}

		/// <summary>
		/// For example, 3 gives {0, 1, 2}; zero or a negative count gives null.
		/// </summary>
		internal static double[] CreateRamp(int count)
		{
			if (count <= 0)
			{
				return null;
			}
			double[] ramp = (double[])Array.CreateInstance(typeof(System.Double), count);
			for (int i = 0; i < count; i++)
			{
				ramp[i] = (double)i;
			}
			return ramp;
		}

		/// <summary>
		/// Never shrinks: the result length is the larger of length and values.Length. For example,
		/// {5, 6} with length 4 and fill h gives {5, 6, h, h}; null input gives an array made only
		/// of fill values.
		/// </summary>
		internal static double[] ExtendArray(double[] values, int length, double fillValue)
		{
			if (values != null && values.Length > length)
			{
				length = values.Length;
			}
			double[] extended = (double[])Array.CreateInstance(typeof(System.Double), length);
			int start = 0;
			if (values != null)
			{
				start = values.Length;
				values.CopyTo(extended, 0);
			}
			for (int i = start; i < length; i++)
			{
				extended[i] = fillValue;
			}
			return extended;
		}

		/// <summary>
		/// Unlike ExtendArray, a null array stays null instead of becoming a filled array.
		/// </summary>
		internal static double[] ExtendArraySafe(double[] values, int length, double fillValue)
		{
			if (values == null)
			{
				return null;
			}
			return ChartSeriesData.ExtendArray(values, length, fillValue);
		}

		public aj GetPoint(int index)
		{
			int count = this.Count;
			if (index < 0 || index >= count)
			{
				throw new ArgumentOutOfRangeException();
			}
			double x;
			if (this.XValues != null && index < this.XValues.Length)
			{
				x = this.XValues[index];
			}
			else
			{
				// A null X array acts as an implicit ramp, so the X value is the index itself; an
				// X array that is too short gives the hole value instead.
				if (this.XValues == null)
				{
					x = (double)index;
				}
				else
				{
					x = GetHoleValue();
				}
			}
			double y;
			if (this.YValues != null && index < this.YValues.Length)
			{
				y = this.YValues[index];
			}
			else
			{
				y = GetHoleValue();
			}
			return new aj(x, y);
		}

		public void SetPoint(aj point, int index)
		{
			int count = this.Count;
			if (index < 0 || index >= count)
			{
				throw new ArgumentOutOfRangeException();
			}
			double hole = GetHoleValue();
			// Creates the ramp first so that points not set here keep their index as X, matching
			// what GetPoint reports.
			if (this.XValues == null)
			{
				this.XValues = ChartSeriesData.CreateRamp(count);
			}
			if (index >= this.XValues.Length)
			{
				this.XValues = ChartSeriesData.ExtendArraySafe(this.XValues, count, hole);
			}
			this.XValues[index] = point.k();
			if (this.YValues == null || index >= this.YValues.Length)
			{
				this.YValues = ChartSeriesData.ExtendArray(this.YValues, count, hole);
			}
			this.YValues[index] = point.j();
		}

		public double[] this[int index]
		{
			get
			{
				int count = this.Count;
				if (index < 0 || index >= count)
				{
					throw new ArgumentOutOfRangeException();
				}
				double hole = GetHoleValue();
				double[] result = new double[2];
				result[0] = ChartSeriesData.GetValueOrDefault(this.XValues, index, hole);
				// A value equal to this axis's converted hole is swapped for the model's hole
				// value, so callers see a single hole value.
				DorviRoDataConverter xConverter = new DorviRoDataConverter(this.dataModel.X.Hole);
				double xHole = xConverter.DoubleVal;
				if (result[0] == xHole)
				{
					result[0] = GetHoleValue();
				}
				result[1] = ChartSeriesData.GetValueOrDefault(this.YValues, index, hole);
				DorviRoDataConverter yConverter = new DorviRoDataConverter(this.dataModel.Y.Hole);
				double yHole = yConverter.DoubleVal;
				if (result[1] == yHole)
				{
					result[1] = GetHoleValue();
				}
				return result;
			}
			set
			{
				int count = this.Count;
				if (index < 0 || index >= count)
				{
					throw new ArgumentOutOfRangeException();
				}
				double hole = GetHoleValue();
				// Grows the array to the full Count, not just to index+1.
				if (this.XValues == null || index >= this.XValues.Length)
				{
					this.XValues = ChartSeriesData.ExtendArray(this.XValues, count, hole);
				}
				this.XValues[index] = value[0];
				if (this.YValues == null || index >= this.YValues.Length)
				{
					this.YValues = ChartSeriesData.ExtendArray(this.YValues, count, hole);
				}
				this.YValues[index] = value[1];
			}
		}

		/// <summary>
		/// Replaces both arrays with new ones of the same length; null clears both, so Count
		/// becomes 0.
		/// </summary>
		public void SetPoints(aj[] points)
		{
			if (points == null)
			{
				this.XValues = null;
				this.YValues = null;
				return;
			}
			int count = points.Length;
			double[] xValues = (double[])Array.CreateInstance(typeof(System.Double), count);
			double[] yValues = (double[])Array.CreateInstance(typeof(System.Double), count);
			for (int i = 0; i < count; i++)
			{
				xValues[i] = points[i].k();
				yValues[i] = points[i].j();
			}
			this.XValues = xValues;
			this.YValues = yValues;
		}

		public void SetPointFs(PointF[] points)
		{
			if (points == null)
			{
				this.XValues = null;
				this.YValues = null;
				return;
			}
			int count = points.Length;
			double[] xValues = (double[])Array.CreateInstance(typeof(System.Double), count);
			double[] yValues = (double[])Array.CreateInstance(typeof(System.Double), count);
			for (int i = 0; i < count; i++)
			{
				xValues[i] = points[i].X;
				yValues[i] = points[i].Y;
			}
			this.XValues = xValues;
			this.YValues = yValues;
		}

		public aj[] GetPoints()
		{
			DorviRoDataConverter xConverter = new DorviRoDataConverter(this.dataModel.X.Hole);
			double xHole = xConverter.DoubleVal;
			DorviRoDataConverter yConverter = new DorviRoDataConverter(this.dataModel.Y.Hole);
			double yHole = yConverter.DoubleVal;
			int count = this.Count;
			double hole = GetHoleValue();
			double[] xValues = this.XValues;
			double[] yValues = this.YValues;
			int xCount = 0;
			int yCount = 0;
			if (xValues != null)
			{
				xCount = xValues.Length;
			}
			if (yValues != null)
			{
				yCount = yValues.Length;
			}
			aj[] points = (aj[])Array.CreateInstance(typeof(aj), count);
			for (int i = 0; i < count; i++)
			{
				// Entries past the end of an array, or equal to that axis's converted hole, become
				// the model's hole value.
				if (i < xCount && xValues[i] != xHole)
				{
					points[i].b(xValues[i]);
				}
				else
				{
					points[i].b(hole);
				}
				if (i < yCount && yValues[i] != yHole)
				{
					points[i].a(yValues[i]);
				}
				else
				{
					points[i].a(hole);
				}
			}
			return points;
		}

		public PointF[] GetPointFs()
		{
			int count = this.Count;
			// Unlike GetPoints, stored values are not compared with the axis holes. Only slots
			// past the end of an array get the converted hole value.
			float hole = ToFloat(GetHoleValue());
			double[] xValues = this.XValues;
			double[] yValues = this.YValues;
			int xCount = 0;
			int yCount = 0;
			if (xValues != null)
			{
				xCount = xValues.Length;
			}
			if (yValues != null)
			{
				yCount = yValues.Length;
			}
			PointF[] points = (PointF[])Array.CreateInstance(typeof(PointF), count);
			for (int i = 0; i < count; i++)
			{
				if (i < xCount)
				{
					points[i].X = ToFloat(xValues[i]);
				}
				else
				{
					points[i].X = hole;
				}
				if (i < yCount)
				{
					points[i].Y = ToFloat(yValues[i]);
				}
				else
				{
					points[i].Y = hole;
				}
			}
			return points;
		}

		internal enum Axis2
		{
			X,
			Y,
			Z
		}
	}
}
