/*
 * Wraps one data slot of a chart series as a list-like, design-time-visible array, and attaches a
 * lazily computed statistics object to it. ChartDataArray reads and writes values through the
 * owning series' calculator, converting between stored doubles and the external type reported by
 * DataType, and calls OwnerSeries.NotifyChanges after each edit. It can also bind to a field of
 * the chart's DataSource through a CurrencyManager, reloading all values or a single row when the
 * list or an item changes. StatisticalData gets its numbers through delegates that ChartDataArray
 * sets in InitStatistics, counts the non-hole elements on demand, and keeps cached results until
 * Reset clears them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing.Design;

using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(C1.Win.DorviRoBase.HiddenPropsTypeConverter))]
	public partial class StatisticalData
	{
		/// <summary>
		/// Supplies the single value array whose statistics are computed; set by
		/// ChartDataArray.InitStatistics for every slot other than point data.
		/// </summary>
		public delegate double[] GetDoubleArray();
		/// <summary>
		/// Supplies a two-element jagged array, element 0 holding X values and element 1 holding Y
		/// values; used only for point data.
		/// </summary>
		public delegate double[][] GetDoubleArrayXY();
		public delegate bool	IsHole(double x);

		/// <summary>
		/// Confidence levels; each member's ordinal picks the matching entry of TValues, so the
		/// order here must stay in step with that table.
		/// </summary>
		public enum Level
		{
			P99,
			P98,
			P95,
			P90,
			P80,
			P60,
			P50,
			P40,
			P20,
			P10,
		};

		/// <summary>
		/// A cached double paired with a validity flag, letting a result be marked stale without
		/// losing the stored number.
		/// </summary>
		internal struct OptionalDouble
		{
			private double value;
			private bool hasValue;

			internal OptionalDouble(double initialValue)
			{
				value = initialValue;
				hasValue = true;
			}

			/// <summary>
			/// Only clears the flag; GetValue still returns the last stored number, so callers must
			/// check HasValue before they trust it.
			/// </summary>
			internal void Invalidate() { hasValue = false; }

			internal bool HasValue() { return hasValue; }

			internal double GetValue() { return value; }

		}

		[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
		public class ConfidenceInterval
		{
			/// <summary>
			/// The statistics object whose ElementCount and StdDev feed Interval; set by the
			/// constructor.
			/// </summary>
			internal StatisticalData Owner = null;

			private Level probability = Level.P95;

			internal ConfidenceInterval(StatisticalData owner)
			{ Owner = owner; }

			[Localized("Gets or sets the desired percent confidence level used to calculate the confidence interval for the associated data."), DefaultValue(Level.P95), RefreshProperties(RefreshProperties.Repaint)]
			public Level Probability
			{
				get { return probability; }
				set { probability = value; }
			}

			[Localized("Gets the confidence interval for the associated data for the specified confidence level of probability.")]
			public double Interval
			{
				// Computed on each read from the owner's current statistics. Example: with 4
				// elements, StdDev 2 and P95, the entry 2.581 gives 2.581 * 2 / sqrt(4) = 2.581.
				get 
				{
					// With zero or one usable element there is no spread to measure, so NaN is
					// returned rather than a figure.
					if (Owner.ElementCount <= 1)
						return double.NaN;
					return (Owner.TValues[(int)probability] * Owner.StdDev) / Math.Sqrt(Owner.ElementCount);
				}
			}

			public override string ToString()
			{ return Enum.GetName(typeof(Level), probability) + "," + Interval.ToString(); }
		}

		/// <summary>
		/// ReturnsDoubleArray takes precedence in LoadData; ReturnsDoubleArrayXY is consulted only
		/// when it is null.
		/// </summary>
		public GetDoubleArray	ReturnsDoubleArray = null;
		public GetDoubleArrayXY ReturnsDoubleArrayXY = null;
		public IsHole			TestForDataHole = null;

		private IsHole			holeTest = null;
		/// <summary>
		/// One entry per Level member, in the same order; Interval indexes it with the Level's
		/// ordinal.
		/// </summary>
		internal double[]		TValues = new double[10]
										{
											3.749f, 3.189f, 2.581f, 2.280f, 1.886f, 1.389f, 1.202f, 1.007f, 0.665f, 0.518f
										};

		/// <summary>
		/// -1 means not yet counted; ElementCount calls LoadData whenever it sees a negative value,
		/// and Reset sets it back to -1.
		/// </summary>
		private int					count = -1;

		private OptionalDouble		meanValue = new OptionalDouble(double.NaN),
						medianValue = new OptionalDouble(double.NaN),
						stdDevValue = new OptionalDouble(double.NaN),
						varianceValue = new OptionalDouble(double.NaN),
						rsqValue = new OptionalDouble(double.NaN);

		private bool	propertyGridEnabled = false;

		private ConfidenceInterval
						confidence = null;

		/// <summary>
		/// Start at the opposite extremes of the double range, so the first real value compared
		/// against them replaces each one.
		/// </summary>
		private OptionalDouble		dataMax = new OptionalDouble(double.MinValue),
						dataMin = new OptionalDouble(double.MaxValue);

		/// <summary>
		/// Fallback hole rule used when no TestForDataHole delegate is given: infinite and NaN
		/// values count as holes.
		/// </summary>
		private bool IsDefaultHole(double x)
		{ return double.IsInfinity(x) || double.IsNaN(x); }

		/// <summary>
		/// Re-read on each load, so a TestForDataHole assigned after construction takes effect on
		/// the next count.
		/// </summary>
		private void InitHoleTest()
		{ holeTest = TestForDataHole == null ? new IsHole(this.IsDefaultHole) : TestForDataHole; }

		/// <summary>
		/// Counts the usable elements and returns the value array. Example: a single array {1, NaN,
		/// 3} gives count 2. For XY data only the shorter of the two lengths is scanned, and a pair
		/// is dropped if either its X or its Y is a hole; the Y array is returned. With no
		/// delegate, or a null array, count stays 0.
		/// </summary>
		private double[] LoadData()
		{
			count = 0;
			if (ReturnsDoubleArray != null)
			{
				double[] z = ReturnsDoubleArray();
				if (z != null)
				{
					count = z.Length;
					InitHoleTest();

					for (int i=0; i<z.Length; i++)
						if (holeTest(z[i]))
							count--;
				}

				return z;	
			}
			else if (ReturnsDoubleArrayXY != null)
			{
				double[][] z = ReturnsDoubleArrayXY();
				if (z != null && z[0] != null && z[1] != null)
				{
					count = Math.Min(z[0].Length, z[1].Length);
					int q = count;
					InitHoleTest();

					for (int i=0; i<q; i++)
					{
						double w = z[0][i];
						double e = z[1][i];
						if (holeTest(w) || holeTest(e))
							count--;
					}
				}

				return z != null ? z[1] : null;
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset()
		{
			count = -1;
			meanValue.Invalidate();
			medianValue.Invalidate();
			stdDevValue.Invalidate();
			varianceValue.Invalidate();
			rsqValue.Invalidate();
			dataMax.Invalidate();
			dataMin.Invalidate();
		}

		[Localized("Gets an object reporting the confidence interval for the associated data."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ConfidenceInterval Confidence
		{ get { return confidence; } }

		[Localized("Gets a string indicating whether data is available for statistical calculations.")]
		public string DataStatus
		{
			// ElementCount > 0 requires at least one non-hole value, so an array made entirely of
			// holes reports "Not available".
			get
			{
				if (ReturnsDoubleArray != null && ElementCount > 0) return C1.Util.Localization.LocalizationManager.GetString("Available");
				if (ReturnsDoubleArrayXY != null && ElementCount > 0) return C1.Util.Localization.LocalizationManager.GetString("XY available");
				return C1.Util.Localization.LocalizationManager.GetString("Not available");
			}
		}

		[Localized("Gets the number of data elements used to compute the statistics.")]
		public int ElementCount
		{
			// Loads lazily: the first read after construction or Reset scans the data, and later
			// reads return the cached count.
			get { if (count < 0) LoadData(); return count; }
		}

		[Localized("Gets or sets whether statistic calculations are reported in property grids and by reflection."), RefreshProperties(RefreshProperties.All), DefaultValue(false)]
		public bool PropertyGridEnabled
		{
			get { return propertyGridEnabled; }
			set { propertyGridEnabled = value; }
		}

		internal double DataMax { get { return dataMax.GetValue(); } }

		internal double DataMin { get { return dataMin.GetValue(); } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetHiddenProperties()
		{
			bool b1 = ReturnsDoubleArray != null;
			bool b2 = ReturnsDoubleArrayXY != null;
			if (PropertyGridEnabled && (b1 || b2))
			{
				if (!b2)
				{
					string[] ssB = new string[1] {
														"Rsq"
												};
					return ssB;
				}
				return null;
			}
			else
			{
				string[] ssA = new string[7] {
													"ElementCount",
													"Mean",
													"Median",
													"StdDev",
													"Variance",
													"Rsq",
													"Confidence"
											};
				return ssA;
			}
		}
	}

	/// <summary>
	/// Provides programmatic access to data for a <see cref="ChartDataSeries"/> object.
	/// </summary>
	/// <remarks>
	/// Changes made to ChartDataArray properties of a chart, change the associated element in the <see cref="C1.Win.DorviRo.ChartData.ChartDataSeriesCollection"/> 
	/// properties and vice-versa.  If any data is changed, the chart is redrawn to reflect the new data.
	/// </remarks>
	[EditorAttribute(typeof(C1.Win.DorviRo.DataEditor.Chart2dDataTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class ChartDataArray: System.Collections.IList
	{
		/// <summary>
		/// Series that owns the stored values; most members dereference it and its seriesCalculator
		/// without a null check.
		/// </summary>
		internal ChartDataSeries		OwnerSeries = null;
		/// <summary>
		/// Once true, writes no longer replace the external type with the type of incoming values;
		/// point data and an explicit DataType assignment set it.
		/// </summary>
		internal bool					TypeSet = false;
		/// <summary>
		/// Which value slot of the series this array reads and writes; Sixth means point data,
		/// stored as the series' X and Y arrays together.
		/// </summary>
		internal ChartSeriesValues.ValueSlot DataIndex = ChartSeriesValues.ValueSlot.First; // the element type this object represents

		/// <summary>
		/// Current binding source; BindDataSource swaps it and moves the event handlers, and
		/// RefreshFromBinding and UpdateItem read from it.
		/// </summary>
		internal CurrencyManager		BindingManager = null;
		internal IBindingList			BindingList = null;

		internal String					BoundField = "";

		internal StatisticalData		StatisticsData = new StatisticalData();

		/// <summary>
		/// Parameterless form has no owner, so InitStatistics falls back to this array's own hole
		/// test.
		/// </summary>
		internal ChartDataArray()
		{
			OwnerSeries = null;
			InitStatistics();
		}

		/// <summary>
		/// Point data always reports PointF, so its type is fixed at construction.
		/// </summary>
		internal ChartDataArray(ChartDataSeries series, ChartSeriesValues.ValueSlot index)
		{
			OwnerSeries = series;
			DataIndex = index;
			if (_isPointData)
				TypeSet = true;
			InitStatistics();
		}

		/// <summary>
		/// Chooses the hole test (the series calculator's when there is one, else this array's own)
		/// and the data delegate that matches the slot; point data supplies X and Y together, every
		/// other slot a single array.
		/// </summary>
		private void InitStatistics()
		{
			if (OwnerSeries != null && OwnerSeries.seriesCalculator != null)
				StatisticsData.TestForDataHole = new StatisticalData.IsHole(OwnerSeries.seriesCalculator.IsHole);
			else
				StatisticsData.TestForDataHole = new StatisticalData.IsHole(this.IsHoleValue);

			if (_isPointData)
				StatisticsData.ReturnsDoubleArrayXY = new StatisticalData.GetDoubleArrayXY(this.GetXYValues);
			else
				StatisticsData.ReturnsDoubleArray = new StatisticalData.GetDoubleArray(this.GetDoubleValues);
		}

		private float ToSingle(double value)
		{ return DorviRoDataConverter.ToSingle(value, true, false); }

		private double ToDouble(float value)
		{ return DorviRoDataConverter.ToDouble(value, true, false); }

		private string GetDescription() { return DataIndex.ToString() + " data elements"; }

		/// <summary>
		/// Slot Sixth is the only slot treated as point data throughout this class.
		/// </summary>
		private bool _isPointData
		{ get { return (DataIndex == ChartSeriesValues.ValueSlot.Sixth); } }

		private System.Type _type
		{
			get { return OwnerSeries.seriesCalculator.GetValueType(DataIndex); }
			set { OwnerSeries.seriesCalculator.SetValueType(DataIndex, value); }
		}

		/// <summary>
		/// Controls the type of data stored in this object.
		/// </summary>
		[Localized("Gets or sets the external datatype")]
		[EditorAttribute(typeof(DataTypeEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Type DataType
		{
			// Point data always reports PointF; the setter ignores assignments in that case and
			// leaves TypeSet unchanged.
			get { if (_isPointData) return typeof(System.Drawing.PointF); return _type; }
			set 
			{
				if (!_isPointData)
				{
					_type = value;
					TypeSet = true;
				}
			}
		}
		/// <summary>
		/// Gets or sets the number of elements in this <see cref="C1.Win.DorviRo.ChartDataArray"/>.
		/// </summary>
		/// <remarks>
		/// Data is truncated if <see cref="Length"/> is set to a smaller value than the current number of values. 
		/// Setting <see cref="Length"/> to a larger value does not affect the existing data. 
		/// </remarks>
		[Localized("Gets or sets the number of elements of the ChartDataArray")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Length
		{
			get 
			{
				// Point data spans two slots, so the longer of the First and Second counts is
				// reported; the setter resizes both slots to the same length.
				if (_isPointData)
					return Math.Max( OwnerSeries.seriesCalculator.GetValueCount(ChartSeriesValues.ValueSlot.First), OwnerSeries.seriesCalculator.GetValueCount(ChartSeriesValues.ValueSlot.Second) );

				return OwnerSeries.seriesCalculator.GetValueCount(DataIndex); 
			}
			set 
			{ 
				if (_isPointData)
				{
					OwnerSeries.seriesCalculator.SetValueCount(ChartSeriesValues.ValueSlot.First, value);
					OwnerSeries.seriesCalculator.SetValueCount(ChartSeriesValues.ValueSlot.Second, value);
				}
				else
					OwnerSeries.seriesCalculator.SetValueCount(DataIndex, value); 

				// Notified after each resize so the chart redraws with the new length.
				OwnerSeries.NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the value of the data hole value for this <see cref="C1.Win.DorviRo.ChartDataArray"/> with the requested data type.
		/// </summary>
		[Localized("Gets the data hole value.")]
		public Object Hole
		{
			// Returns the series' hole value converted to this array's external type: float for
			// point data, the raw double for double, otherwise a DorviRoDataConverter conversion.
			get
			{ 
				// Used when the series has no parent to take the hole value from.
				double U = 3.4028234663852886E+38;
				if (OwnerSeries._parent != null)
					U = OwnerSeries._parent.Hole;

				if (_isPointData)
					return ToSingle(U);

				if (_type.Equals(typeof(double)))
					return U;

				DorviRoDataConverter z = new DorviRoDataConverter(U);
				return z.ConvertTo((_type)); 
			}
		}

		public bool IsHole (object value)
		{
			DorviRoDataConverter aK = new DorviRoDataConverter(value);
			double W = 3.4028234663852886E+38;
			if (OwnerSeries._parent != null)
				W = OwnerSeries._parent.Hole;
			DorviRoDataConverter aC = new DorviRoDataConverter(W);
			object K = aC.ConvertTo(value.GetType());

			// DateTime values are compared through their OLE Automation dates, so ticks finer than
			// that form are ignored.
			if (K is System.DateTime
				&& value is System.DateTime)
			{// convert to same accuracy as axis min/max
				return ((DateTime)K).ToOADate() == ((DateTime)value).ToOADate();
			}
			else if (K.Equals(value))
			{
				return true;
			}

			return OwnerSeries.IsHole(aK.DoubleVal);
		}

		internal double ReadDouble(int index)
		{
			if (index < 0 || index > OwnerSeries.Length)
				throw new ArgumentOutOfRangeException();

			if (_isPointData)
				throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Point data does not return double"));

			double x=0;
			// TryGetValue leaves x at 0 when it cannot read the element, so a failed read returns
			// 0.
			OwnerSeries.seriesCalculator.TryGetValue(DataIndex, index, ref x);
			return x;
		}

		[Localized("Gets the object that provides statistics for the data of this ChartDataArray."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StatisticalData Statistics
		{ get { return StatisticsData; } }

		/// <summary>
		/// Statistics delegate for single-slot data; returns null when there is no owner or
		/// calculator, which LoadData turns into a count of 0.
		/// </summary>
		internal double[] GetDoubleValues()
		{
			if (OwnerSeries == null || OwnerSeries.seriesCalculator == null)
				return null;
			double[] z = OwnerSeries.seriesCalculator.GetValues(DataIndex);
			return z;
		}

		/// <summary>
		/// Statistics delegate for point data; index 0 holds the X array and index 1 the Y array,
		/// as LoadData expects.
		/// </summary>
		internal double[][] GetXYValues()
		{
			if (OwnerSeries == null || OwnerSeries.seriesCalculator == null)
				return null;
			double[] x = OwnerSeries.seriesCalculator.XArray;
			double[] y = OwnerSeries.seriesCalculator.YArray;
			double[][] z = new double[2][];
			z[0] = x;
			z[1] = y;
			return z;
		}

		/// <summary>
		/// Double-typed adapter so IsHole(object) fits the StatisticalData.IsHole delegate.
		/// </summary>
		internal bool IsHoleValue(double value)
		{
			return IsHole(value);
		}

		internal void ResetStatistics()
		{ StatisticsData.Reset(); }

		/// <summary>
		/// Gets or sets the element indicated by the subscript.
		/// </summary>
		/// <remarks>
		/// <p>
		/// The index subscript is the integer index to the array.
		/// </p>
		/// </remarks>
		[Localized("Get or sets the specified element of the ChartDataArray")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Object this[int index]
		{
			// Point data returns a PointF; other slots read the stored double and convert it to
			// the current DataType.
			get
			{
				if (index < 0 || index > OwnerSeries.Length) throw new ArgumentOutOfRangeException();

				if (_isPointData)
				{
					return OwnerSeries.seriesCalculator.GetPoint(index).ToPointF();
				}

				double z = 0;
				OwnerSeries.seriesCalculator.TryGetValue(DataIndex, index, ref z);
				DorviRoDataConverter a = new DorviRoDataConverter(z);
				object result = a.ConvertTo(_type);
				return result;
			}
			// Rejects arrays outright. A point slot requires a PointF; other values are converted
			// to double, and until TypeSet is true the value's runtime type becomes the external
			// type.
			set
			{
				if (index < 0 || index > OwnerSeries.Length) throw new ArgumentOutOfRangeException();
				if (value is System.Array) throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Array types are not valid in this case"));
				if (_isPointData)
				{
					if (!(value is System.Drawing.PointF))
						throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("PointF required"));
					PointD pd = new PointD((System.Drawing.PointF)value);
					OwnerSeries.seriesCalculator.SetPoint(pd, index);
				}
				else
				{
					DorviRoDataConverter aC = new DorviRoDataConverter(0);
					aC.Assign(value);

					double d = aC.DoubleVal;
					if (!TypeSet) 
						_type = value.GetType();

					OwnerSeries.seriesCalculator.TrySetValue(DataIndex, index, d);
				}
				OwnerSeries.NotifyChanges();
			}
		}
		/// <summary>
		/// Copies the given array to this <see cref="C1.Win.DorviRo.ChartDataArray"/>.
		/// </summary>
		/// <remarks>
		/// <p>
		/// The array will be converted to an array of double, and any element of the array which converts to Double.NaN will be interpreted as a "hole" without data.
		/// </p>
		/// </remarks>
		/// <param name="o">An array containing new data of the proper type for this ChartDataArray.</param>
		public bool CopyDataIn(object o)
		{
			// A null argument is allowed and clears the slot; any other non-array is rejected.
			if (!(o is System.Array) && o != null) throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("An array is required"));
			if (_isPointData)
			{
				System.Drawing.PointF[] pdA = null;
				if (o != null)
				{
					if (!(o is System.Drawing.PointF[])) throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("PointF array required"));
					pdA = (System.Drawing.PointF[])o;
				}
				// A null array is passed on to the calculator for point data as well.
				OwnerSeries.seriesCalculator.SetPointsFromPointFs(pdA);
			}
			else if (o != null)
			{
				// A string array is swapped for an array from CreateRamp sized to the string
				// count, and each string becomes a value label at its index on the X axis for slot
				// First, otherwise on the Y axis. The axis then switches to value-label
				// annotation.
				if (o is string[])
				{
					string[] stringArray = (string[])o;
					int len = stringArray.Length;

					if (len > 0)
					{
						o = ChartSeriesValues.CreateRamp(stringArray.Length);

						ChartAxis axis = null;
						if ((int)DataIndex == (int)ChartSeriesValues.ValueSlot.First)
							axis = OwnerSeries._group._chart._chartarea.GetAxisX();
						else
							axis = OwnerSeries._group._chart._chartarea.GetAxisY();

						//Remove all value labels
						axis.ValueLabels().Clear();
                            
						for (int i = 0; i < len; i++)
							axis.ValueLabels().Add(i, stringArray[i]);

						axis.AnnotationMethod(AnnotationMethodEnum.ValueLabels);
					}
				}
				DorviRoDataConverter z = new DorviRoDataConverter(o);
				OwnerSeries.seriesCalculator.SetValues(DataIndex, z.DoubleValArray);
				// Takes the element type of o as it stands after any string replacement, so string
				// input records the ramp's element type, not string.
				if (!TypeSet) 
					_type = o.GetType().GetElementType();
			}
			else
				OwnerSeries.seriesCalculator.SetValues(DataIndex, (double[])null);
			OwnerSeries.NotifyChanges();
			return true;
		}

		/// <summary>
		/// Returns a copy of the contents of this <see cref="C1.Win.DorviRo.ChartDataArray"/> with its current type.
		/// </summary>
		/// <remarks>
		/// <p>
		/// The returned data may contain array elements set to Double.NaN when the converted form of the data has "holes" (such as DateTime.Min).
		/// </p>
		/// </remarks>
		/// <returns>An array containing data of the proper type for this ChartDataArray.</returns>
		public object CopyDataOut()
		{
			// Point data is returned as PointF[] whatever DataType says; other slots convert the
			// stored doubles to DataType, or return null when the slot holds no values.
			if (_isPointData)
			{
				System.Drawing.PointF[] pdA = OwnerSeries.seriesCalculator.GetPointFs();
				return pdA;
			}
			double[] zA = OwnerSeries.seriesCalculator.GetValues(DataIndex);
			object o = null;
			if (zA != null)
			{
				DorviRoDataConverter z = new DorviRoDataConverter(zA);
				o = z.ConvertTo((_type));
			}
			return o;
		}
		/// <summary>
		/// Returns a copy of the contents of this <see cref="C1.Win.DorviRo.ChartDataArray"/> converted to an arbitrary array element type specified as a parameter.
		/// </summary>
		/// <remarks>
		/// <p>
		/// The returned data may contain array elements set to Double.NaN when the converted form of the data has "holes" (such as DateTime.Min).
		/// </p>
		/// </remarks>
		/// <param name="t">The type of the array elements, and the type of array object to return.</param>
		/// <returns>An array containing data of the proper type.</returns>
		public object CopyDataOut(Type t)
		{
			// Point data accepts only PointF or PointF[] as the requested type and returns
			// PointF[] either way.
			if (_isPointData)
			{
				if (!t.Equals(typeof(System.Drawing.PointF)) && !t.Equals(typeof(System.Drawing.PointF[]))) 
					throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("PointF or PointF array type required"));
				System.Drawing.PointF[] pdA = OwnerSeries.seriesCalculator.GetPointFs();
				return pdA;
			}
			double[] zA = OwnerSeries.seriesCalculator.GetValues(DataIndex);
			object o = null;
			if (zA != null)
			{
				DorviRoDataConverter z = new DorviRoDataConverter(zA);
				o = z.ConvertTo(t);
			}
			return o;
		}

		internal bool CopyPointsIn(PointD[] points)
		{
			OwnerSeries.seriesCalculator.SetPointsFromCoords(points);
			return true;
		}

		/// <summary>
		/// Histogram series return one point per distinct interval value, with Y taken from the
		/// matching interval count; the last point's Y is set to the series hole value. Example: 4
		/// distinct values give points 0 to 2 with counts and point 3 with the hole value. Other
		/// series return the calculator's points.
		/// </summary>
		internal PointD[] GetPoints()
		{
			PointD[] U=null;

			//Nesting of data only makes sense for histograms
			if (OwnerSeries._isHistogram)
			{
				double[] xL = OwnerSeries.histogramIntervals.GetDistinctValues();
				double[] yL = OwnerSeries.histogramIntervals.GetValues();
				if (xL != null && yL != null)
				{
					U = new PointD[xL.Length];
					//Accomodate one too many width measurements
					int xI = 0;
					for (xI = 0; xI < xL.Length-1; xI++)
					{
						U[xI].SetX(xL[xI]);
						U[xI].SetY(yL[xI]);
					}
					U[xI].SetX(xL[xI]);
					U[xI].SetY(OwnerSeries.HoleValue);
				}
			}
			else
				U = OwnerSeries.seriesCalculator.GetPoints();

			return U;
		}

		/// <summary>
		/// Label for the slot; Sixth and any unlisted slot yield an empty string.
		/// </summary>
		internal String IndexName
		{
			get
			{
				String x=System.String.Empty;

				switch (DataIndex)
				{
					case ChartSeriesValues.ValueSlot.First: x = "X"; break;
					case ChartSeriesValues.ValueSlot.Second: x = "Y"; break;
					
					case ChartSeriesValues.ValueSlot.Third: x = "Y1"; break;
					case ChartSeriesValues.ValueSlot.Fourth: x = "Y2"; break;
					case ChartSeriesValues.ValueSlot.Fifth: x = "Y3"; break;
				}

				return x;
			}
		}

		/// <summary>
		/// Returns a string representation of an object of this class.
		/// </summary>
		/// <remarks>
		/// The returned string indicates the number of elements of this ChartDataArray and the value of the DataType property.
		/// </remarks>
		/// <returns>The string that constitutes the text representation of this object.</returns>
		public override string ToString()
		{
			// Strips the namespace from the type name. Example: System.Double with 5 elements
			// gives "Length=5;Type=Double".
			String q = DataType.ToString();
			int w = q.LastIndexOf('.');
			if (w >= 0)
				q = q.Substring(w+1);
			return "Length=" + Length.ToString() + ";Type=" + q;
		}

		/// <summary>
		/// Gets or sets the data field of a data-bound chart <see cref="C1.Win.DorviRo.ChartDataArray"/> object.
		/// </summary>
		[Localized("The data field that is bound to.")]
		[LocalizedCategory("Data")]
		[EditorAttribute(typeof(C1DataMemberFieldEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string DataField
		{ 
			get { return BoundField; }
			// Null and empty are treated as the same field, so switching between them does
			// nothing. A non-point slot rebinds first; setup and web charts stop there. Otherwise
			// field-name listeners are told, and the data is cleared when the field is blank or
			// reloaded when it is not.
			set
			{
				if (value != BoundField)
				{
					if (value==null && BoundField==string.Empty)
						return;
					else if (value==string.Empty && BoundField==null)
						return;

					bool wasBlank = (value==null || value.Length==0);
					BoundField = value; 
				
					if (this.DataIndex != ChartSeriesValues.ValueSlot.Sixth)
						BindDataSource();

					if (OwnerSeries._group._chart.inSetup || OwnerSeries._group._chart.m_isWeb)
						return; // don't allow setup or propgrid stuff

					if (OwnerSeries._group._chart is C1.Win.DorviRo.Designer.IDataFieldProvider)
						((C1.Win.DorviRo.Designer.IDataFieldProvider)OwnerSeries._group._chart).FieldNamesChanged();
			
					if (wasBlank)
						CopyDataIn(null);
					else
						RefreshFromBinding();
				}
			}
		}

		/// <summary>
		/// Reloads every value of the bound field from the current binding list; does nothing with
		/// no field, no binding manager, or at design time.
		/// </summary>
		internal void RefreshFromBinding()
		{
			if (BoundField == null || BoundField == "")
				return;

			if (this.ParentControl!=null && BindingManager!=null)
			{
				if (this.ParentControl.Site != null && this.ParentControl.Site.DesignMode)
					return; // don't redraw plotted image during design-time

				PropertyDescriptorCollection Pdc = BindingManager.GetItemProperties();

				// may need to drill in to find the real field (if grandparent or further up is being used):
				string[] splitname = BoundField.Split('.');
				if (splitname.GetLength(0) > 0)
				{
					PropertyDescriptor pd = Pdc[splitname[splitname.GetLength(0) - 1]];
					if (pd == null)
						pd = Pdc[BoundField];
					double[] yA = this.GetFieldValues(BindingManager.List, pd);

					// An empty list is turned into null so CopyDataIn clears the slot instead of
					// storing a zero-length array.
					if (yA != null && yA.Length == 0)
						yA = null;
						
					this.CopyDataIn(yA);
				}
			}
		}

		/// <summary>
		/// Index -1 means the whole list changed and triggers a full reload; later steps require an
		/// index inside the list, so they do nothing for -1.
		/// </summary>
		internal void UpdateItem(int itemIndex)
		{
			if (itemIndex == -1)
				RefreshFromBinding();

			if (BoundField == null || BoundField == "")
				return;

			if (this.ParentControl != null && BindingManager != null)
			{
				if (this.ParentControl.Site != null && this.ParentControl.Site.DesignMode)
					return; // don't redraw plotted image during design-time

				IList list = BindingManager.List;
				if (list != null && itemIndex >= 0 && itemIndex < list.Count)
				{
					PropertyDescriptorCollection Pdc = BindingManager.GetItemProperties();

					// may need to drill in to find the real field (if grandparent or further up is being used):
					string[] splitname = BoundField.Split('.');
					if (splitname.GetLength(0) > 0)
					{
						PropertyDescriptor pd = Pdc[splitname[splitname.GetLength(0) - 1]];
						if (pd == null)
							pd = Pdc[BoundField];

						if (pd != null)
						{
							// String fields are plotted as row indices with axis labels, so the
							// whole field is reloaded to keep the labels in step.
							if (pd.PropertyType == typeof(string) && !_isPointData)
							{
								RefreshFromBinding();
								return;
							}
							// Only the changed row is converted and written at its own index, then
							// the series is notified.
							Object o = pd.GetValue(list[itemIndex]);
							double d = DorviRoDataConverter.ToDouble(o, true, true);
							OwnerSeries.seriesCalculator.TrySetValue(this.DataIndex, itemIndex, d);
							OwnerSeries.NotifyChanges();
						}
					}
				}
			}
		}

		/// <summary>
		/// Converts one property of each list item into a double array and sets DataType to match.
		/// String fields become indices 0..n-1 with the strings as axis value labels and DataType
		/// int; others are converted value by value and DataType becomes the property type.
		/// </summary>
		private double[] GetFieldValues(IList list, PropertyDescriptor property)
		{
			if (list == null || property == null) 
				return null;

			Type PropType = property.PropertyType;
			int count = list.Count;

			double[] daA = (double[])Array.CreateInstance(typeof(double), count);

			// Strings are ok if we're not creating point data (x,y coordinates), convert to x values but label them too:
			if (PropType == typeof(string) && !_isPointData)
			{
				ChartAxis axis = null;
				if ((int)DataIndex == (int)ChartSeriesValues.ValueSlot.First)
					axis = OwnerSeries._group._chart._chartarea.GetAxisX();
				else
					axis = OwnerSeries._group._chart._chartarea.GetAxisY();

				//Remove all value labels
				axis.ValueLabels().Clear();

				for (int i = 0; i < count; i++)
				{
					string s = ((string)property.GetValue(list[i]));

					axis.ValueLabels().Add(i, s);
					// Each row's index is stored as its value, so the plotted position lines up
					// with the label added at that index.
					daA.SetValue(i, i);
				}
				
				axis.AnnotationMethod(AnnotationMethodEnum.ValueLabels);

				DataType = typeof(int);
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					Object o = property.GetValue(list[i]);
					double d = DorviRoDataConverter.ToDouble(o, true, false);
					daA.SetValue(d, i);
				}

				DataType = PropType;
			}
			return daA;
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Control ParentControl
		{ get { return this.OwnerSeries._parent._group._chart; } }

		/// <summary>
		/// Resolves the CurrencyManager for DataField on the chart's DataSource and, in normal run
		/// mode, moves the change handlers from the previous manager and list to the new ones.
		/// </summary>
		internal void BindDataSource()
		{
			DorviRo chart = null;
			if (ParentControl is DorviRo)
				chart = (DorviRo)ParentControl;

			if (chart == null)
				return; // can only assign data to systems with "ChartDataSeries"

			System.Windows.Forms.CurrencyManager BindManager = null;
			System.ComponentModel.IBindingList List = null;
			if (chart.DataSource != null && chart.BindingContext != null && DataField != null && DataField != "")
			{
				System.Windows.Forms.BindingMemberInfo bmi = new BindingMemberInfo(DataField);
				string s = bmi.BindingPath;
				try
				{
					// BindingContext can throw for a path it cannot resolve; the retry uses the
					// data source itself, and if that also fails the method returns and the
					// existing binding is kept.
					BindManager = (System.Windows.Forms.CurrencyManager)chart.BindingContext[chart.DataSource,s];
				}
				catch
				{
					s = "";
					try
					{
						BindManager = (System.Windows.Forms.CurrencyManager)chart.BindingContext[chart.DataSource,s];					
					}
					catch { return; }
				}

				List = (BindManager.List as System.ComponentModel.IBindingList);
			}

			// At design time, during setup or for web charts only DataType is updated from the
			// field's type, with string mapped to int; no handlers are attached.
			if ((chart.Site != null && chart.Site.DesignMode) || chart.inSetup || chart.m_isWeb)
			{
				if (BindManager != null)
				{
					PropertyDescriptorCollection Pdc = BindManager.GetItemProperties();
					if (Pdc != null)
					{
						string[] splitname = DataField.Split('.');
						string propertyName = splitname[splitname.Length-1];
						PropertyDescriptor pdtmp = Pdc.Find(propertyName, true);
						if (pdtmp == null)
							pdtmp = Pdc.Find(BoundField, true);
						if (pdtmp != null)
						{
							Type t = pdtmp.PropertyType;
							if (t == typeof(string))
								t = typeof(int);
							this.DataType = t;
						}
					}
				}
				return;
			}

			// Handlers are moved only when the manager changes, so rebinding to the same manager
			// does not subscribe twice.
			if (BindingManager == null || !BindingManager.Equals(BindManager))
			{
				// Detaching from the old list and manager first keeps them from raising reloads
				// for data this array no longer shows.
				if (BindingList != null && BindingList.SupportsChangeNotification)
					BindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);

				if (BindingManager != null)
				{
					BindingManager.PositionChanged -= new EventHandler(OnPositionChanged);
					BindingManager.ItemChanged -= new ItemChangedEventHandler(OnItemChanged);
				}

				BindingManager = BindManager;
				BindingList = List;

				if (BindingList != null && BindingList.SupportsChangeNotification)
					BindingList.ListChanged += new ListChangedEventHandler(BindingListChanged);

				if (BindingManager != null)
				{
					BindingManager.ItemChanged += new ItemChangedEventHandler(OnItemChanged);
					BindingManager.PositionChanged += new EventHandler(OnPositionChanged);
				}
			}
		}

		/// <summary>
		/// Negative indexes are ignored here.
		/// </summary>
		private void OnItemChanged(Object sender, System.Windows.Forms.ItemChangedEventArgs e)
		{
			if (e.Index >= 0)
				UpdateItem(e.Index);
		}

		/// <summary>
		/// Any list change, of whatever kind, reloads the whole field.
		/// </summary>
		public void BindingListChanged(object sender, ListChangedEventArgs e)
		{
			RefreshFromBinding();	
		}

		private void OnPositionChanged(Object sender, System.EventArgs e)
		{
		}

#region // IList Implementation

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsFixedSize { get { return false; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsReadOnly { get { return false; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Count { get { return Length; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsSynchronized { get { return false; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object SyncRoot { get { return this; } }

		/// <summary>
		/// Grows by one element and writes value into the new last position, returning that index.
		/// </summary>
		public int Add(object value)
		{ Length++; this[Length-1] = value; return Length-1; }

		public void Clear()
		{ Length = 0; }

		/// <summary>
		/// i runs from Length down to 1, so Length-i visits indexes 0 through Length-1 in forward
		/// order; Equals is called on the stored element converted to DataType.
		/// </summary>
		public bool Contains(object value)
		{ for (int i=Length; i>0; i-- ) if (this[Length-i].Equals(value)) return true; return false; }

		/// <summary>
		/// Same forward scan as Contains, returning the first matching index or -1.
		/// </summary>
		public int IndexOf(object value)
		{ for (int i=Length; i>0; i-- ) if (this[Length-i].Equals(value)) return Length-i; return -1; }

		/// <summary>
		/// Grows by one, then shifts elements upward from the end. Example: Length 3, index 1 gives
		/// this[3]=this[2], this[2]=this[1], then this[1]=value. index may equal Length, which
		/// appends.
		/// </summary>
		public void Insert(int index, object value)
		{
			int q = Length;
			if (index < 0 || index > q) throw new ArgumentOutOfRangeException();
			Length++;
			for (int i=q; i>0; i-- ) if (i > index) this[i] = this[i-1];
			this[index] = value;
		}

		/// <summary>
		/// Only the first match is removed: once found, every later element shifts down one and the
		/// length shrinks by one; with no match nothing changes.
		/// </summary>
		public void Remove(object value)
		{
			int q = Length;
			bool x = false;
			for (int i=0; i<q; i++ )
			{
				if (!x && this[i].Equals(value)) x = true;
				if (x && i != q-1) this[i] = this[i+1];
			}
			if (x) 
				Length = q-1;
		}

		/// <summary>
		/// Shifts each element after index down by one, then drops the last slot.
		/// </summary>
		public void RemoveAt(int index)
		{
			int q = Length;
			if (index < 0 || index > q-1) throw new ArgumentOutOfRangeException();

			for (int i=index; i<q-1;i++) 
				this[i] = this[i+1];	

			Length = q-1;
		}

		/// <summary>
		/// Enumerates through the indexer, so each value comes back converted to DataType; Length
		/// is read on every MoveNext.
		/// </summary>
		internal class ChartDataEnumerator : System.Collections.IEnumerator
		{ 
			/// <summary>
			/// Starts before the first element, so MoveNext must be called before Current.
			/// </summary>
			int position = -1;
			ChartDataArray owner = null;
			public ChartDataEnumerator(ChartDataArray array)
			{ owner = array; }

			public bool MoveNext()
			{
				if (position < owner.Length-1)
				{ position++; return true; }
				return false;
			}
		
			public void Reset()
			{ position = -1; }

			object System.Collections.IEnumerator.Current { get { return owner[position]; } }
		}

		public System.Collections.IEnumerator GetEnumerator()
		{ return new ChartDataEnumerator(this); }

		/// <summary>
		/// Requires a one-dimensional target with room for all elements from index onward; values
		/// are written one at a time through the indexer.
		/// </summary>
		public void CopyTo(System.Array arr, int index)
		{ 
			if (arr == null) throw new System.NullReferenceException();
			if (index < 0) throw new ArgumentOutOfRangeException();
			int qL = Length;
			if (index + qL > arr.Length || arr.Rank > 1) throw new ArgumentException ();

			for (int i=0;i<qL;i++)
				arr.SetValue(this[i], index + i);
		}
#endregion //IList Implementation

		/// <summary>
		/// Builds the data editor form and fills it from this array; ApplyEditor writes it back.
		/// </summary>
		internal Form CreateEditor()
		{
			DataEditor.Chart2dDataEditor pdU = new C1.Win.DorviRo.DataEditor.Chart2dDataEditor();
			DataEditor.Chart2dDataTypeEditor.LoadEditor(this, pdU);
			return pdU;
		}

		/// <summary>
		/// Copies values back only when the form is the data editor, but marks the chart's designer
		/// as changed whenever a designer is present.
		/// </summary>
		internal void ApplyEditor(Form form)
		{
			DataEditor.Chart2dDataEditor pdU = form as DataEditor.Chart2dDataEditor;
			if (pdU != null)
				DataEditor.Chart2dDataTypeEditor.SaveEditor(this, pdU);
			DorviRo p = OwnerSeries._group._chart;
			if (p != null && p.designer != null)
				p.designer.changed = true;
		}

	} //Class ChartDataArray

} //namespace
