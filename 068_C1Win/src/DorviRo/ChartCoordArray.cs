/*
 * Exposes one coordinate of chart data as an IList: the X values, the Y values, or a Point view
 * that pairs them as PointF. Values are stored as doubles in a CoordData2 owned by a ChartData2.
 * They are converted to and from the array's external DataType by DorviRoDataConverter. Every
 * mutating call ends with data.DataChanged(). CoordData2 keeps separate X and Y arrays that may be
 * null or of different lengths. Its readers fill gaps with the chart's hole value, or, in
 * GetPoint, with the index when X is absent. FillStyleEditor paints a FillStyle swatch in the
 * property grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Util.Localization;
using C1.Win.DorviRo.DataEditor;
using C1.Win.DorviRoBase;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{
	#region ChartCoordArray
	[TypeConverter(typeof(dorviRoTypeConverter))]
	[Editor(typeof(ChartCoordTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ChartCoordArray : IList
	{
		/// <summary>
		/// Owning chart data. It is null only after the parameterless constructor, and most members
		/// dereference it.
		/// </summary>
		internal ChartData2 data = null;
		/// <summary>
		/// Records whether the external type has been fixed. Until then, the first value stored
		/// through the indexer sets the type.
		/// </summary>
		internal bool typeSet = false;
		/// <summary>
		/// Selects which store this array reads and writes. It also indexes CoordData2.dataTypes.
		/// </summary>
		internal CoordData2.CoordKind coordKind = CoordData2.CoordKind.X;

		internal ChartCoordArray()
		{
			data = null;
		}

		internal ChartCoordArray(ChartData2 data, CoordData2.CoordKind index)
		{
			this.data = data;
			coordKind = index;
			// A Point view always reports PointF, so it counts as typed from the start.
			if (_isPointData)
			{
				typeSet = true;
			}
		}

		#region --- Attributes and properties

		#region ------ auxiliary properties
		private CoordData2 _CoordData
		{
			get
			{
				return (CoordData2)data.CoordData;
			}
		}

		private bool _isPointData
		{
			get
			{
				return coordKind == CoordData2.CoordKind.Point;
			}
		}

		private Type _type
		{
			get
			{
				return _CoordData.GetDataType(coordKind);
			}
			set
			{
				_CoordData.SetDataType(coordKind, value);
			}
		}

		#endregion	// auxiliary properties

		#region ------ props

		[Localized("Gets or sets the external datatype")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(DataTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Type DataType
		{
			get
			{
				if (_isPointData)
				{
					return typeof(System.Drawing.PointF);
				}
				return _type;
			}
			set
			{
				if (!_isPointData)
				{
					_type = value;
					typeSet = true;
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[Localized("Gets or sets the number of elements of the ChartCoordArray")]
		public int Length
		{
			get
			{
				if (_isPointData)
				{
					// A Point view is as long as the longer of the two arrays. For example, 5 X
					// values and 3 Y values give 5.
					return Math.Max(_CoordData.GetCount(CoordData2.CoordKind.X), _CoordData.GetCount(CoordData2.CoordKind.Y));
				}
				else
				{
					return _CoordData.GetCount(coordKind);
				}
			}
			set
			{
				if (_isPointData)
				{
					// Resizing a Point view gives X and Y the same count.
					_CoordData.SetCount(CoordData2.CoordKind.X, value);
					_CoordData.SetCount(CoordData2.CoordKind.Y, value);
				}
				else
				{
					_CoordData.SetCount(coordKind, value);
				}
				data.DataChanged();
			}
		}

		[Localized("Gets the data hole value.")]
		public object Hole
		{
			get
			{
				// With no owning data, the hole defaults to float.MaxValue. It is then returned as
				// a float for the Point view, unchanged for double, or converted to the external
				// type otherwise.
				double dblHole = float.MaxValue;
				if (data != null)
				{
					dblHole = data.Hole;
				}
				if (_isPointData)
				{
					return DorviRoDataConverter.ToSingle(dblHole, true, false);
				}
				if (_type.Equals(typeof(double)))
				{
					return dblHole;
				}
				DorviRoDataConverter n = new DorviRoDataConverter(dblHole);
				return n.ValueOfType(_type);
			}
		}

		#endregion	// props
		#endregion	// attributes/properties

		#region ------ public methods

		/// <summary>
		/// The hole is converted to the runtime type of value and compared with it. DateTimes are
		/// compared by OADate, and anything else falls back to the chart's numeric hole test. A
		/// null value throws from GetType.
		/// </summary>
		public bool IsHole(object value)
		{
			DorviRoDataConverter cdc = new DorviRoDataConverter(value);
			double dblHole = float.MaxValue;
			if (data != null)
			{
				dblHole = data.Hole;
			}
			DorviRoDataConverter holeValue = new DorviRoDataConverter(dblHole);
			object objHole = holeValue.ValueOfType(value.GetType());
			if (objHole is DateTime && value is DateTime)
			{
				return ((DateTime)objHole).ToOADate() == ((DateTime)value).ToOADate();
			}
			if (objHole.Equals(value))
			{
				return true;
			}
			return data.IsHole(cdc.DoubleVal);
		}

		internal double GetDouble(int index)
		{
			// The range comes from data.Length, not from this coordinate's own count.
			if (index < 0 || index >= data.Length)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (_isPointData)
			{
				throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Point data does not return double"));
			}

			double rv = 0.0;
			// rv stays 0.0 if TryGetValue rejects the index.
			_CoordData.TryGetValue(coordKind, index, ref rv);

			return rv;
		}

		[Localized("Get or sets the specified element of the ChartCoordArray")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public object this[int index]
		{
			get
			{
				// The double is read from the store and converted back to the external type on
				// each read, so the returned object is a new value.
				if (index < 0 || index >= data.Length)
				{
					throw new ArgumentOutOfRangeException();
				}
				if (_isPointData)
				{
					return _CoordData.GetPoint(index).ToPointF();
				}
				double sv = 0.0;
				this._CoordData.TryGetValue(coordKind, index, ref sv);
				DorviRoDataConverter CDC = new DorviRoDataConverter(sv);
				return CDC.ValueOfType(_type);
			}
			set
			{
				if (index < 0 || index >= data.Length)
				{
					throw new ArgumentOutOfRangeException();
				}
				// Array values are rejected here, and whole arrays go through CopyDataIn instead.
				if (value is Array)
				{
					throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Array types are not valid in this case"));
				}
				if (_isPointData)
				{
					if (!(value is System.Drawing.PointF))
					{
						throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("PointF required"));
					}
					PointD p = new PointD(
						(System.Drawing.PointF)value);
					_CoordData.SetPoint(p, index);	
				}
				else
				{
					// Non-point values are converted to double before storage.
					DorviRoDataConverter v = new DorviRoDataConverter(0.0);
					v.Value = value;
					double ss = v.DoubleVal;

					// The first assignment on an untyped array fixes DataType to the runtime type
					// of value. For example, assigning an int makes later reads return Int32.
					if (!typeSet)
					{
						_type = value.GetType();
						typeSet = true;
					}

					_CoordData.TrySetValue(coordKind, index, ss);
				}
				data.DataChanged();
			}
		}

		#endregion	// public member functions

		#region ------ auxiliary member functions

		/// <summary>
		/// A null argument clears the coordinate, and for a Point view it clears both X and Y. Any
		/// non-array argument throws.
		/// </summary>
		public bool CopyDataIn(object o)
		{
			if (!(o is System.Array) && o != null)
			{
				throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("An array is required"));
			}
			if (_isPointData)
			{
				System.Drawing.PointF[] pta = null;
				if (o != null)
				{
					if (!(o is System.Drawing.PointF[]))
					{
						throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("PointF array required"));
					}
					pta = (System.Drawing.PointF[])o;
				}
				_CoordData.SetPointFs(pta);							
			}
			else
			{
				if (o != null)
				{
					DorviRoDataConverter CDC = new DorviRoDataConverter(o);						
					_CoordData.SetValues(coordKind, CDC.DoubleValArray);				
					// The type is taken from the array's element type, for example Int32 for an
					// int[]. typeSet is not changed here.
					if (!typeSet)
					{
						_type = o.GetType().GetElementType();
					}
				}
				else
				{
					_CoordData.SetValues(coordKind, null);	
				}
			}
			data.DataChanged();
			return true;
		}

		public object CopyDataOut()
		{
			if (_isPointData)
			{
                return _CoordData.GetPointFs();
			}

			// Returns null when no values are stored. Otherwise the doubles are converted to the
			// external type.
			double[] da = _CoordData.GetValues(coordKind);
			object rv = null;
			if (da != null)
			{
				DorviRoDataConverter CDC = new DorviRoDataConverter(da);
				rv = CDC.ValueOfType(_type);
			}
			return rv;
		}

		public object CopyDataOut(Type t)
		{
			if (_isPointData)
			{
				// Either PointF or PointF[] is accepted, and a PointF[] is returned in both cases.
				if (!t.Equals(typeof(System.Drawing.PointF)) && !t.Equals(typeof(System.Drawing.PointF[])))
				{
					throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("PointF or PointF array type required"));
				}
				return _CoordData.GetPointFs();
			}

			double[] da = _CoordData.GetValues(coordKind);
			object rv = null;
			if (da != null)
			{
				DorviRoDataConverter CDC = new DorviRoDataConverter(da);
				rv = CDC.ValueOfType(t);
			}
			return rv;
		}

		#endregion	// auxiliary member functions

		#region ------ conversion methods

		internal bool SetPoints(PointD[] pda)
		{
			_CoordData.SetPoints(pda);
			return true;
		}

		internal PointD[] GetPoints()
		{
			return _CoordData.GetPoints();
		}

		#endregion	// conversion methods

		#region --- from IList

		#region ------ props

		internal string IndexName
		{
			get
			{
				// A Point view yields an empty string.
				string rv = String.Empty;
				switch (coordKind)
				{
					case CoordData2.CoordKind.X:
						rv = "X"; break;
					case CoordData2.CoordKind.Y:
						rv = "Y"; break;
				}
				return rv;
			}
		}

		public override string ToString()
		{
			// Only the short type name is kept, for example "Length=5;Type=Double".
			string typeName = DataType.ToString();
			int dot = typeName.LastIndexOf('.');
			if (dot >= 0)
			{
				typeName = typeName.Substring(dot + 1);
			}
			return "Length=" + Length.ToString() + ";Type=" + typeName;
		}

		#endregion	// props

		#region ------ counts

		[Browsable(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool IsFixedSize
		{
			get 
			{
				return false;
			}
		}
		
		[Browsable(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		[Browsable(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int Count
		{
			get 
			{
				return Length;
			}
		}
		
		[Browsable(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
		
		[Browsable(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object SyncRoot
		{
			get
			{
				return (this);
			}
		}
		#endregion	// counts

		#region ------ add/remove

		public int Add(object value)
		{
			// The new slot is created first, then written through the indexer, so type inference
			// and conversion apply as for any assignment.
			Length = Length + 1;
			this[Length - 1] = value;
			return Length - 1;
		}
	
		public void Clear()
		{
			Length = 0;
		}
		
		public bool Contains(object value)
		{
			int l = Length;
			for (int i = 0; i < l; i++)
			{
				// Each element is converted to its external type and compared with Equals, so a
				// boxed int does not match a stored double.
				if (this[i].Equals(value))
				{
					return true;
				}
			}
			return false;
		}

		public int IndexOf(object value)
		{
			int l = Length;
			for(int i = 0; i < l; i++)
			{
				if (this[i].Equals(value))
				{
					return i;
				}
			}
			return -1;
		}
		
		public void Insert(int index, object value)
		{
			int l = Length; 
			if (index < 0 || index > l)
			{
				throw new ArgumentOutOfRangeException();				
			}			

			Length = l + 1;

			// Elements are shifted up from the end to index+1. For example, with l=3 and index=1,
			// Length becomes 4, this[3]=this[2] and this[2]=this[1], and then this[1] receives
			// value.
			for (int i = l; i > 0; i--)
			{
				if (i <= index)
				{
					break;
				}
				this[i] = this[i-1];
			}
			this[index] = value;
		}
		
		public void Remove(object value)
		{
			int l = Length;
			bool gotIt = false;
			// After the first match, each later element moves one place left. The final Length
			// reduction then drops the duplicated last slot. Only the first match is removed.
			for (int n = 0; n < l; n++)
			{
				if (!gotIt && this[n].Equals(value))
				{
					gotIt = true;
				}
				if (gotIt && n != l -1)
				{
					this[n] = this[n + 1];
				}
			}
			if (gotIt)
			{
				Length = l - 1;
			}
		}
		
		public void RemoveAt(int index)
		{
			int l = Length;
			if (index < 0 || index > l -1)
			{
				throw new ArgumentOutOfRangeException();
			}

			// Elements after index move left, and then the count shrinks by one.
			for (int i = index; i < l - 1; i++)
			{
				this[i] = this[i+1];
			}
			Length = l - 1;
		}

		#endregion	// add/remove

		#region ------ enumerator

		public System.Collections.IEnumerator GetEnumerator()
        {
			return new ChartCoordArrayEnumerator(this);
        }

		#endregion	// enumerator

		#region ------ copy methods

		public void CopyTo(Array arr, int index)
		{
			if (arr == null)
			{
				throw new NullReferenceException();
			}
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			int l = Length;
			// The destination must be one-dimensional and hold Length items starting at index.
			if (((index + l) > arr.Length) || arr.Rank > 1)
			{
				throw new System.ArgumentException();
			}
			for (int i = 0; i < l; i++)
			{
				arr.SetValue(this[i], index + i);
			}
		}

		#endregion	// copy methods

		#endregion	// from IList

		#region ------ editor

		internal Form CreateEditor()
		{
			Chart2dDataEditor editor = new Chart2dDataEditor();
			ChartCoordTypeEditor.LoadArrayData(this, editor);
			return editor;
		}

		/// <summary>
		/// Saves the edited data back, and then flags the owning chart's change tracker when one
		/// exists.
		/// </summary>
		internal void ApplyEditor(Form form)
		{
			Chart2dDataEditor editor = form as Chart2dDataEditor;
			if (editor != null)
			{
				ChartCoordTypeEditor.SaveArrayData(this, editor);
			}
			DorviRo chart = data.ChartGroup != null ? data.ChartGroup._chart : null;
			if (chart != null && chart.changeTracker != null)
			{
				chart.changeTracker.changed = true;
			}
		}

		#endregion	// editor

		#region --- ChartCoordArray definition and implementation for the ChartCoordArrayEnumerator class

		internal class ChartCoordArrayEnumerator : IEnumerator
		{
			private ChartCoordArray _arr;
			private int _index = -1;

			public ChartCoordArrayEnumerator(ChartCoordArray arr)
			{
				_arr = arr;
			}

			public bool MoveNext()
			{
				// Length is re-read on each step, so the enumeration follows resizes made during
				// iteration.
				if (_index < (_arr.Length - 1))
				{
					_index++;
					return true;
				}
				return false;
			}

			public void Reset()
			{
				_index = -1;
			}

			object IEnumerator.Current
			{
				get
				{
					// Reads go through the indexer, so the elements arrive already converted to
					// the external type.
					return _arr[_index];
				}
			}
		}
		#endregion	// class ChartCoordArrayEnumerator
	}
	#endregion	// class ChartCoordArray

	#region --- misc

	[TypeConverter(typeof(dorviRoToStringTypeConverter))]
	internal class CoordData2
	{
		/// <summary>
		/// Supplies the hole value and the X/Y arrays used in hole conversions.
		/// </summary>
		private ChartData2 chartData = null;
		internal double[] xValues = null;
		internal double[] yValues = null;
		/// <summary>
		/// Indexed by CoordKind. X and Y default to double, and the Point entry is PointF.
		/// </summary>
		internal Type[] dataTypes = new Type[] { typeof(double), typeof(double), typeof(System.Drawing.PointF) };

		internal CoordData2(ChartData2 data)
		{
			chartData = data;
		}

		private float ToFloat(double value)
		{
			return DorviRoDataConverter.ToSingle(value, true, false);
		}

		internal double Hole
		{
			get
			{
				return chartData.Hole;
			}
		}

		internal bool IsHole(double value)
		{
			return chartData.IsHole(value);
		}

		/// <summary>
		/// Only shrinks, keeping the leading elements. For example, 5 values resized to 3 keep the
		/// first 3. A null or empty array, or a length that is negative or not smaller, leaves the
		/// array as it is.
		/// </summary>
		internal void Resize(ref double[] values, int length)
		{
			if (values != null && values.Length > 0 && length >= 0 && length < values.Length)
			{
				double[] resized = new double[length];
				for (int i = 0; i < length; i++)
				{
					resized[i] = values[i];
				}
				values = resized;
			}
		}

		internal int Length
		{
			get
			{
				int xLength = 0;
				int yLength = 0;
				if (xValues != null)
				{
					xLength = xValues.Length;
				}
				if (yValues != null)
				{
					yLength = yValues.Length;
				}
				// The combined length is that of the longer array, with null counted as 0.
				if (yLength <= xLength)
				{
					return xLength;
				}
				return yLength;
			}
			set
			{
				// Negative lengths become 0. When growing and X exists, only X is extended with
				// holes and the method returns. Otherwise both arrays pass through Resize, which
				// only shrinks.
				if (value < 0)
				{
					value = 0;
				}
				if (xValues != null && value > xValues.Length)
				{
					xValues = ExtendOrNull(xValues, value, Hole);
					return;
				}
				Resize(ref xValues, value);
				Resize(ref yValues, value);
			}
		}

		/// <summary>
		/// Builds the values 0..length-1, for example [0,1,2] for 3. A length of zero or less
		/// yields null.
		/// </summary>
		internal static double[] CreateRamp(int length)
		{
			if (length <= 0)
			{
				return null;
			}
			double[] values = new double[length];
			for (int i = 0; i < length; i++)
			{
				values[i] = i;
			}
			return values;
		}

		/// <summary>
		/// Never shrinks. The result is at least values.Length long, with the copied values first
		/// and fill after them. For example, [1,2] at length 4 gives [1,2,fill,fill]. A null array
		/// yields length fills.
		/// </summary>
		internal static double[] Extend(double[] values, int length, double fill)
		{
			if (values != null && values.Length > length)
			{
				length = values.Length;
			}
			double[] result = new double[length];
			int start = 0;
			if (values != null)
			{
				start = values.Length;
				values.CopyTo(result, 0);
			}
			for (int i = start; i < length; i++)
			{
				result[i] = fill;
			}
			return result;
		}

		internal static double[] ExtendOrNull(double[] values, int length, double fill)
		{
			if (values == null)
			{
				return null;
			}
			return Extend(values, length, fill);
		}

		public PointD GetPoint(int index)
		{
			int length = Length;
			if (index < 0 || index >= length)
			{
				throw new ArgumentOutOfRangeException();
			}
			double x;
			// A missing X array makes X equal the index. An X array that is too short gives the
			// hole, and a missing or short Y array also gives the hole.
			if (xValues != null && index < xValues.Length)
			{
				x = xValues[index];
			}
			else if (xValues == null)
			{
				x = index;
			}
			else
			{
				x = Hole;
			}
			double y;
			if (yValues != null && index < yValues.Length)
			{
				y = yValues[index];
			}
			else
			{
				y = Hole;
			}
			return new PointD(x, y);
		}

		public void SetPoint(PointD point, int index)
		{
			int length = Length;
			if (index < 0 || index >= length)
			{
				throw new ArgumentOutOfRangeException();
			}
			double hole = Hole;
			if (xValues == null)
			{
				// A missing X array is replaced by an index ramp over the combined length, so
				// existing points keep their implied X values.
				xValues = CreateRamp(length);
			}
			// A short array is extended only when the new coordinate is not a hole. A hole written
			// past the end is then simply not stored, and reads there still yield the hole.
			if (index >= xValues.Length && !chartData.IsHole(point.X))
			{
				xValues = ExtendOrNull(xValues, length, hole);
			}
			if (index < xValues.Length)
			{
				xValues[index] = point.X;
			}
			if ((yValues == null || index >= yValues.Length) && !chartData.IsHole(point.Y))
			{
				yValues = Extend(yValues, length, hole);
			}
			if (yValues != null && index < yValues.Length)
			{
				yValues[index] = point.Y;
			}
		}

		internal Type GetDataType(CoordKind kind)
		{
			return dataTypes[(int)kind];
		}

		internal void SetDataType(CoordKind kind, Type type)
		{
			ChartCoordArray array = null;
			switch (kind)
			{
				case CoordKind.X:
					array = chartData.X; break;
				case CoordKind.Y:
					array = chartData.Y; break;
			}
			// The array's hole is read as a double under the old type and again under the new
			// type. If the two differ, stored old-hole entries are rewritten to the new one, so
			// they stay recognized as holes.
			DorviRoDataConverter converter = new DorviRoDataConverter(array.Hole);
			double oldHole = converter.DoubleVal;
			dataTypes[(int)kind] = type;
			converter = new DorviRoDataConverter(array.Hole);
			double newHole = converter.DoubleVal;
			if (oldHole != newHole)
			{
				double[] values = GetValues(kind);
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

		internal double[] GetValues(CoordKind kind)
		{
			double[] values = null;
			switch (kind)
			{
				case CoordKind.X:
					values = xValues; break;
				case CoordKind.Y:
					values = yValues; break;
			}
			return values;
		}

		internal void SetValues(CoordKind kind, double[] values)
		{
			switch (kind)
			{
				case CoordKind.X:
					xValues = values; break;
				case CoordKind.Y:
					yValues = values; break;
			}
		}

		internal int GetCount(CoordKind kind)
		{
			double[] values = GetValues(kind);
			if (values != null)
			{
				return values.Length;
			}
			return 0;
		}

		internal void SetCount(CoordKind kind, int count)
		{
			double[] values = null;
			// A count of zero or less sets the array to null. Growing fills the new slots with the
			// hole, shrinking truncates, and an equal count leaves the array untouched.
			if (count > 0)
			{
				values = GetValues(kind);
				if (values == null)
				{
					values = Extend(values, count, Hole);
				}
				else if (values.Length < count)
				{
					values = ExtendOrNull(values, count, Hole);
				}
				else if (values.Length > count)
				{
					Resize(ref values, count);
				}
				else
				{
					return;
				}
			}
			SetValues(kind, values);
		}

		public bool TryGetValue(CoordKind kind, int index, ref double value)
		{
			double[] values = GetValues(kind);
			// An index is accepted below the combined length of both arrays. Reading past this
			// coordinate's own array returns the hole.
			if (index >= 0 && (index < Length || index < values.Length))
			{
				value = GetOrDefault(values, index, Hole);
				return true;
			}
			return false;
		}

		public bool TrySetValue(CoordKind kind, int index, double value)
		{
			double[] values = GetValues(kind);
			double[] original = values;
			if (index >= 0 && (index < Length || index < values.Length))
			{
				// Storage grows to index+1 with holes in the gap. For example, Y of length 2
				// written at index 4 becomes length 5, with holes at indexes 2 and 3.
				if (values == null || index >= values.Length)
				{
					values = Extend(values, index + 1, Hole);
				}
				values[index] = value;
				// The field is replaced only when a new array was allocated.
				if (!object.ReferenceEquals(values, original))
				{
					SetValues(kind, values);
				}
				return true;
			}
			return false;
		}

		internal static double GetOrDefault(double[] values, int index, double defaultValue)
		{
			if (values != null && index < values.Length)
			{
				defaultValue = values[index];
			}
			return defaultValue;
		}

		public double[] this[int index]
		{
			get
			{
				int length = Length;
				if (index < 0 || index >= length)
				{
					throw new ArgumentOutOfRangeException();
				}
				double hole = Hole;
				double[] values = new double[2];
				// Each coordinate's hole, expressed in its external type and read back as a
				// double, is mapped to the chart's Hole value.
				values[0] = GetOrDefault(xValues, index, hole);
				DorviRoDataConverter xConverter = new DorviRoDataConverter(chartData.X.Hole);
				double xHole = xConverter.DoubleVal;
				if (values[0] == xHole)
				{
					values[0] = Hole;
				}
				values[1] = GetOrDefault(yValues, index, hole);
				DorviRoDataConverter yConverter = new DorviRoDataConverter(chartData.Y.Hole);
				double yHole = yConverter.DoubleVal;
				if (values[1] == yHole)
				{
					values[1] = Hole;
				}
				return values;
			}
			set
			{
				int length = Length;
				if (index < 0 || index >= length)
				{
					throw new ArgumentOutOfRangeException();
				}
				double hole = Hole;
				// As in SetPoint, a short array grows only for a non-hole value.
				if (index >= xValues.Length && !chartData.IsHole(value[0]))
				{
					xValues = ExtendOrNull(xValues, length, hole);
				}
				xValues[index] = value[0];
				if (index >= yValues.Length && !chartData.IsHole(value[1]))
				{
					yValues = ExtendOrNull(yValues, length, hole);
				}
				yValues[index] = value[1];
			}
		}

		public void SetPoints(PointD[] points)
		{
			// A null argument clears both arrays. Otherwise X and Y get equal lengths taken from
			// the points.
			if (points == null)
			{
				xValues = null;
				yValues = null;
				return;
			}
			int length = points.Length;
			double[] xs = new double[length];
			double[] ys = new double[length];
			for (int i = 0; i < length; i++)
			{
				xs[i] = points[i].X;
				ys[i] = points[i].Y;
			}
			xValues = xs;
			yValues = ys;
		}

		public void SetPointFs(System.Drawing.PointF[] points)
		{
			if (points == null)
			{
				xValues = null;
				yValues = null;
				return;
			}
			int length = points.Length;
			double[] xs = new double[length];
			double[] ys = new double[length];
			for (int i = 0; i < length; i++)
			{
				xs[i] = points[i].X;
				ys[i] = points[i].Y;
			}
			xValues = xs;
			yValues = ys;
		}

		public PointD[] GetPoints()
		{
			// Values equal to the X or Y external hole become the chart's Hole value. Unlike
			// GetPoint, a missing X array gives holes here, not index values.
			DorviRoDataConverter xConverter = new DorviRoDataConverter(chartData.X.Hole);
			double xHole = xConverter.DoubleVal;
			DorviRoDataConverter yConverter = new DorviRoDataConverter(chartData.Y.Hole);
			double yHole = yConverter.DoubleVal;
			int length = Length;
			double hole = Hole;
			double[] xs = xValues;
			double[] ys = yValues;
			int xLength = 0;
			int yLength = 0;
			if (xs != null)
			{
				xLength = xs.Length;
			}
			if (ys != null)
			{
				yLength = ys.Length;
			}
			PointD[] points = new PointD[length];
			for (int i = 0; i < length; i++)
			{
				if (i < xLength && xs[i] != xHole)
				{
					points[i].X = xs[i];
				}
				else
				{
					points[i].X = hole;
				}
				if (i < yLength && ys[i] != yHole)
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

		public System.Drawing.PointF[] GetPointFs()
		{
			int length = Length;
			// Each value, and the hole, is narrowed to float through the same ToSingle conversion
			// that Hole uses.
			float hole = ToFloat(Hole);
			double[] xs = xValues;
			double[] ys = yValues;
			int xLength = 0;
			int yLength = 0;
			if (xs != null)
			{
				xLength = xs.Length;
			}
			if (ys != null)
			{
				yLength = ys.Length;
			}
			System.Drawing.PointF[] points = new System.Drawing.PointF[length];
			for (int i = 0; i < length; i++)
			{
				if (i < xLength)
				{
					points[i].X = ToFloat(xs[i]);
				}
				else
				{
					points[i].X = hole;
				}
				if (i < yLength)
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
		/// The numeric values double as indexes into dataTypes.
		/// </summary>
		internal enum CoordKind
		{
			X = 0,
			Y = 1,
			Point = 2,
		}
	}

	#endregion // misc

  #region --- Editors

    internal class FillStyleEditor : System.Drawing.Design.UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
            // Exceptions raised while building or painting the brush are swallowed, so a failing
            // swatch leaves the cell blank.
            try
            {
                FillStyle fs = e.Value as FillStyle;
                if (fs != null)
                {
                    System.Drawing.Brush br = fs.GetBrush(e.Bounds);
                    if (br != null)
                        e.Graphics.FillRectangle(br, e.Bounds);
                }
            }
            catch { }
        }
    }
 #endregion
}
