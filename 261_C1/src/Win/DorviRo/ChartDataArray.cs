/*
 * Presents one column of a chart series' data (X, Y, Y1, Y2, Y3, or the paired point data) as a
 * non-generic IList of objects. Values are stored as doubles in Series.DataCache and converted to
 * and from the array's DataType on each access. Data arrives through the indexer, CopyDataIn, or
 * data binding. Setting DataField calls RebindData, which picks a CurrencyManager and subscribes
 * to its change events, and LoadBoundData or UpdateElement then copy field values into the cache.
 * Writes end with Series.NotifyChanges, and Init gives StatsCache delegates so statistics pull
 * their values from this array on demand.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.DorviRo;
using C1.Util.Licensing;
using C1.Win.DorviRo.Designer;
using C1.Win.DorviRoBase;
using C1.Util.Localization;
using C1.Win.DorviRo.DataEditor;


namespace C1.Win.DorviRo
{
	[Editor(typeof(Chart2dDataTypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class ChartDataArray : IList
	{

		/// <summary>
		/// Owning series, left null only by the parameterless constructor. GetValues, GetXYValues
		/// and Init handle a null Series; the other members read through it directly.
		/// </summary>
		internal ChartDataSeries Series;

		/// <summary>
		/// When true, writes through the indexer and CopyDataIn keep the current data type instead
		/// of adopting the incoming value's type. The DataType setter sets it, and the constructor
		/// sets it for point data.
		/// </summary>
		internal bool TypeLocked = false;

		/// <summary>
		/// Bound field path. Both null and empty mean unbound, and LoadBoundData and UpdateElement
		/// return early on either.
		/// </summary>
		internal string dataFieldName = "";
		/// <summary>
		/// Selects the cache column this array reads and writes. PointData means X and Y handled
		/// together.
		/// </summary>
		internal SeriesDataStore._arrayIndexEnum ArrayIndex;

		/// <summary>
		/// Set together with BindingList by RebindData, which removes the old event handlers before
		/// replacing either one.
		/// </summary>
		internal CurrencyManager BindingManager;
		internal IBindingList BindingList;

		internal StatisticalData StatsCache = new StatisticalData();

		internal ChartDataArray()
		{
			// With no series, Init falls back to IsHoleValue for hole tests, and ArrayIndex keeps
			// the enum's default value.
			Series = null; //static use

			Init();
		}

		/// <summary>
		/// Series and ArrayIndex must be set before Init runs, because Init chooses its delegates
		/// from both. Point data is locked at once, so the setters never change its type.
		/// </summary>
		internal ChartDataArray(ChartDataSeries ser, SeriesDataStore._arrayIndexEnum arrayType)
		{
			Series = ser;
			ArrayIndex = arrayType;

			if(_isPointData)
				TypeLocked = true;

			Init();
		}


		private float ConvertDataTypeToFloat(double val)
		{
			return DorviRoDataConverter.f(val, true, false);
		}

		private double ConvertFloatToDataType(float val)
		{
			return DorviRoDataConverter.a(val, true, false);
		}

		private string IndexString()
		{
			return ArrayIndex.ToString() + " data elements";
		}
		private bool _isPointData
		{
			get
			{
				return ArrayIndex == SeriesDataStore._arrayIndexEnum.PointData;
			}
		}
		/// <summary>
		/// The type is not held in a field; it is read from and written to Series.DataCache under
		/// ArrayIndex.
		/// </summary>
		private Type _type
		{
			get
			{
				return Series.DataCache.a(ArrayIndex);				
			}
			set
			{								
				Series.DataCache.a(ArrayIndex, value);
			}

		}

		[C1Description("Gets or sets the external datatype")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(DataTypeEditor), typeof(UITypeEditor))]
		public Type DataType
		{
			get
			{
				// Point data always reports PointF, whatever the cache holds.
				if(_isPointData)
					return(typeof(PointF));

				Type t = _type;

				return t;
			}
			set
			{
				// For other columns, setting the type also sets TypeLocked, so later element
				// writes stop replacing it with the runtime type of each value.
				if(_isPointData) // do not allow client to set
					return;

				_type = value;										
				TypeLocked = true; // don't let auto logic set it
			}
		}
		
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the number of elements of the ChartDataArray")]
		public int Length
		{
			get
			{
				// Point data reports the longer of the X and Y columns: X with 5 values and Y with
				// 3 gives 5.
				if(_isPointData)
					return Math.Max(Series.DataCache.b(SeriesDataStore._arrayIndexEnum.X), Series.DataCache.b(SeriesDataStore._arrayIndexEnum.Y));
				
				return Series.DataCache.b(ArrayIndex);
			}

			set
			{
				// Both X and Y are resized for point data so the two columns keep equal lengths.
				if(_isPointData)
				{
					Series.DataCache.a(SeriesDataStore._arrayIndexEnum.X, value);
					Series.DataCache.a(SeriesDataStore._arrayIndexEnum.Y, value);
				}
				else
				{
					Series.DataCache.a(ArrayIndex, value);
				}

				Series.NotifyChanges();
			}
		}

		[C1Description("Gets the data hole value.")]		
		public object Hole
		{
			// Starts from a fixed default and takes the parent's Hole when a parent exists. It
			// returns a float for point data, the double unchanged when _type is double, and
			// otherwise the value converted to _type.
			get
			{
				double h = 3.4028234663852886e+38;

				if(Series._parent != null)
					h = Series._parent.Hole;

				if(_isPointData)
				{
					return ConvertDataTypeToFloat(h);
				}

				if(_type.Equals(typeof(double)))  // no conversion necessary
				{
					return h;
				}

				DorviRoDataConverter c = new DorviRoDataConverter(h);
				object retVal = c.ToType(_type); 
				return retVal;
			}
		}

		/// <summary>
		/// Converts the hole to the runtime type of value, so value must not be null. If the two
		/// are not equal, the test falls back to Series.IsHole on the double form of value.
		/// </summary>
		public bool IsHole(object value)
		{
			DorviRoDataConverter cdc = new DorviRoDataConverter(value);
			double dh = 3.4028234663852886e+38;
			if(Series._parent != null)
				dh = Series._parent.Hole;

			DorviRoDataConverter dhConvert = new DorviRoDataConverter(dh);
			object hole = dhConvert.ToType(value.GetType());	// convert hole to type of value

			// workaround for round-off error:
			// treat dates as doubles
			if(hole is DateTime && value is DateTime)
				return ((DateTime)hole).ToOADate() == ((DateTime)value).ToOADate();

			if(hole.Equals(value))					// check against sender's possible hole value
				return true;

			return Series.IsHole(cdc.DoubleVal);
		}


		/// <summary>
		/// Returns the raw stored double with no conversion to DataType, and throws for point data.
		/// The bounds check is against Series.Length, not this array's Length.
		/// </summary>
		internal double GetDouble(int index)
		{
			if(index < 0 || index > Series.Length)
				throw new ArgumentOutOfRangeException();

			if(_isPointData)
				throw new System.ArgumentException(LocalizationStrings.GetPrekeyString("Point data does not return double"));

			double outVal = 0;
			Series.DataCache.a(ArrayIndex,  index, ref outVal);
			return outVal;
		}


		[C1Description("Gets the object that provides statistics for the data of this ChartDataArray.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StatisticalData Statistics
		{
			get
			{
				return StatsCache;
			}
		}


		/// <summary>
		/// Delegate target for StatsCache. It returns null rather than throwing when there is no
		/// series or cache.
		/// </summary>
		internal double[] GetValues()
		{
			
			if(Series == null || Series.DataCache == null)
				return null;
			
			double[] retVal = Series.DataCache.c(ArrayIndex);
			return retVal;

		}

		/// <summary>
		/// Builds a two-element jagged array from the cache's _X and _Y fields, for point-data
		/// statistics.
		/// </summary>
		internal double[][] GetXYValues()
		{
			if(Series == null || Series.DataCache == null)
				return null;

			double[] x = Series.DataCache._X;
			double[] y = Series.DataCache._Y;
			return new double[][] {x, y};
		}

		/// <summary>
		/// Adapts IsHole to the StatisticalData.IsHole delegate signature when no cache exists.
		/// </summary>
		internal bool IsHoleValue(double data)
		{
			return(IsHole(data));
		}

		internal void ResetStatistics()
		{
			StatsCache.Reset();
		}

		/// <summary>
		/// Prefers the cache's TestForHole for hole tests. It sets only one data delegate: XY pairs
		/// for point data, a single array otherwise.
		/// </summary>
		private void Init()
		{
			if(Series != null && Series.DataCache != null)
			{
				StatsCache.TestForDataHole = new StatisticalData.IsHole(Series.DataCache.TestForHole); // callback to test for hole
			}
			else
			{
				StatsCache.TestForDataHole = new StatisticalData.IsHole(IsHoleValue); 
			}

			if(_isPointData)
			{
				StatsCache.ReturnsDoubleArrayXY = new StatisticalData.GetDoubleArrayXY(GetXYValues);
			}
			else
			{
				StatsCache.ReturnsDoubleArray = new StatisticalData.GetDoubleArray(GetValues);
			}
		}

		[C1Description("Get or sets the specified element of the ChartDataArray")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public object this[int index]
		{
			get
			{
			
				// Bounds are checked against Series.Length, which is shared by every column of the
				// series.
				if(index < 0 || index > Series.Length)
					throw new ArgumentOutOfRangeException();

				if(_isPointData)
				{
					return Series.DataCache.b(index).g(); // return PointF
				}

				// Other columns read the stored double and convert it to the current _type on
				// every read.
				double outVal = 0;
				Series.DataCache.a(ArrayIndex, index, ref outVal);
					
				DorviRoDataConverter c = new DorviRoDataConverter(outVal);
				object retVal = c.ToType(_type);
				return retVal;
			}

			set
			{
				if(index < 0 || index > Series.Length)
					throw new ArgumentOutOfRangeException();

				// Whole arrays must go through CopyDataIn instead.
				if(value is Array)
					throw new ArgumentException(LocalizationStrings.GetPrekeyString("Array types are not valid in this case"));
		
				if(_isPointData)
				{
					if(!(value is PointF))
						throw new System.ArgumentException(LocalizationStrings.GetPrekeyString("PointF required"));

					DataPoint f = new DataPoint((PointF)value);

					Series.DataCache.a(f, index);
				}
				else 
				{
					// The converter starts at 0.0, takes the incoming value through a(), and then
					// DoubleVal is what gets stored.
					DorviRoDataConverter c = new DorviRoDataConverter(0.0);

					c.a(value); 

					double inVal = c.DoubleVal;

					// On an unlocked array the type follows the last value written: writing a
					// DateTime makes DataType DateTime.
					if(!TypeLocked)			// if client has set this explicity return without changing
						_type = value.GetType();

					Series.DataCache.a(ArrayIndex, index, inVal);
				}
				// Notifies after every element write, so Add, Insert and Remove notify once for
				// each element they move.
				Series.NotifyChanges();
			}
		}

		/// <summary>
		/// Takes either null, which empties the column, or an array. It returns true unless it
		/// throws.
		/// </summary>
		public bool CopyDataIn(object o)
		{
			if(!(o is Array) && o != null)
				throw new System.ArgumentException(LocalizationStrings.GetPrekeyString("An array is required"));

			if(_isPointData)
			{
				// Point data accepts only PointF[]. A null argument passes a null array on to the
				// cache.
				PointF[] f = null; 

				if(o != null) 
				{
					if(!(o is PointF[]))
						throw new System.ArgumentException(LocalizationStrings.GetPrekeyString("PointF array required"));

					f = (PointF[])o;
				}

				Series.DataCache.a(f);

			}
			else
			{
				if(o != null)
				{
					// special case for count and string data.  Create count and value labels dynamically.
					if(o is String[])
					{
						String[] labelObject = (String[])o;
						int len = labelObject.Length;
						// An empty string array skips the labelling and goes straight to the
						// converter.
						if(len>0)
						{
							o = SeriesDataStore.a(labelObject.Length);
							Axis2 xOrYAxis = null;

							if(ArrayIndex == SeriesDataStore._arrayIndexEnum.X)
								xOrYAxis = Series._group._chart._chartarea.g();
							else
								xOrYAxis = Series._group._chart._chartarea.f();

							xOrYAxis.ValueLabels().Clear();

							for(int i=0; i<len; ++i)
							{
								xOrYAxis.ValueLabels().Add(i, labelObject[i]);
							}
							xOrYAxis.AnnotationMethod(AnnotationMethodEnum.ValueLabels);

						}
					}

					DorviRoDataConverter c = new DorviRoDataConverter(o);
					Series.DataCache.a(ArrayIndex, c.DoubleValArray);
			
					// We need to set these if series is only empty array when 
					// not deserializing from the .resx file.
					if(!TypeLocked)	// if client has set this explicity return without changing
						_type = o.GetType().GetElementType(); 
				}
				else
				{
					Series.DataCache.a(ArrayIndex, (double[])null);
				}
			}

			Series.NotifyChanges();

			return true;
		}

		public Object CopyDataOut()
		{
			// Point data comes straight from the cache. Other columns are converted to _type, and
			// null is returned when the cache holds no array.
			if(_isPointData)
				return Series.DataCache.b();

			double[] dataOut = Series.DataCache.c(ArrayIndex);			
			object retval = null;

			if(dataOut != null)
			{
				DorviRoDataConverter c = new DorviRoDataConverter(dataOut);
				retval = c.ToType(_type);
			}
			return retval;
		}

		public Object CopyDataOut(Type t)
		{
			// For point data, t only has to be PointF or PointF[]; the result is the same as
			// CopyDataOut().
			if(_isPointData)
			{
				if(!(t.Equals(typeof(PointF))) && !(t.Equals(typeof(PointF[]))))
					throw new System.ArgumentException(LocalizationStrings.GetPrekeyString("PointF or PointF array type required"));

				return Series.DataCache.b();
			}

			double[] dataOut = Series.DataCache.c(ArrayIndex);			
			object retval = null;

			if(dataOut != null)
			{
				DorviRoDataConverter c = new DorviRoDataConverter(dataOut);
				retval = c.ToType(t);
			}
			return retval;
		}

		internal bool SetPoints(DataPoint[] f)
		{
			Series.DataCache.a(f);
			return true;
		}

		/// <summary>
		/// A histogram series builds its points from the interval cache instead of the data cache.
		/// Bounds {0,1,2} with counts {4,6} give (0,4), (1,6), and then (2, Series._hole), because
		/// the last bound always gets the hole as its y.
		/// </summary>
		internal DataPoint[] GetPointArray()
		{
			DataPoint[] pfArray = null;


			if(Series._isHistogram)
			{
				double[] xval = Series.HistogramIntervalCache.ReturnsDoubleArray();
				double[] yval = Series.HistogramIntervalCache.ReturnsIntervalCounts();
				if(xval != null && yval != null)
				{
					pfArray = new DataPoint[xval.Length];
					int i = 0;

					for(i=0; i<xval.Length-1; i++)
					{
						pfArray[i].b(xval[i]);
						pfArray[i].a(yval[i]);
					}
					pfArray[i].b(xval[i]);
					pfArray[i].a(Series._hole);
				}
			}
			else
			{
				pfArray = Series.DataCache.l();
			}
			return pfArray;
		}



		/// <summary>
		/// PointData and any other unlisted index yield an empty string.
		/// </summary>
		internal string IndexName
		{
			get
			{
				string name = String.Empty;

				switch(ArrayIndex)
				{
					case SeriesDataStore._arrayIndexEnum.X:
						name = "X";
						break;

					case SeriesDataStore._arrayIndexEnum.Y:
						name = "Y";
						break;

					case SeriesDataStore._arrayIndexEnum.Y1:
						name = "Y1";
						break;

					case SeriesDataStore._arrayIndexEnum.Y2:
						name = "Y2";
						break;

					case SeriesDataStore._arrayIndexEnum.Y3:
						name = "Y3";
						break;
				}

				return name;
			}
		}

		public override string ToString()
		{
			// Keeps only the text after the last dot of the type name: System.Double with 4
			// elements gives "Length=4;Type=Double".
			string typeName = DataType.ToString();
			int index = typeName.LastIndexOf('.');
			if(index >=0)
				typeName = typeName.Substring(index+1);

			return "Length=" + Length + ";Type=" + typeName;
		}

		/// <summary>
		/// MoveNext reads the live Length, so resizing during enumeration moves the stopping point.
		/// Current goes through the indexer, so it returns converted values, and reading it before
		/// MoveNext passes -1, which the indexer rejects.
		/// </summary>
		internal class ChartDataArrayEnumerator : IEnumerator
		{
			ChartDataArray _a;
			int _index = -1;

			public ChartDataArrayEnumerator(ChartDataArray a)
			{
				_a = a;
			}

			public bool MoveNext()
			{
				if(_index < _a.Length - 1)
				{
					++_index;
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
					return _a[_index];
				}
			}

		}


		[C1Category("Data")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(C1DataMemberFieldEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[C1Description("The data field that is bound to.")]
		public string DataField
		{
			get
			{
				return(dataFieldName);
			}

			// Switching between null and empty is treated as no change. Rebinding skips point
			// data. In designer or web mode the setter stops after rebinding; otherwise it
			// notifies any IDataFieldProvider and then loads bound data, or clears the column when
			// not in design.
			set	
			{
					if(value != dataFieldName)
					{
						if(value == null && dataFieldName == string.Empty)
							return;
						if(value == string.Empty && dataFieldName == null)
							return;
						bool dataFieldCleared = (value == null || value.Length == 0);
						dataFieldName = value;

						if(ArrayIndex != SeriesDataStore._arrayIndexEnum.PointData)
							RebindData();

						if(Series._group._chart.m_isDesigner ||  Series._group._chart.m_isWeb)
							return;
		
						if(Series._group._chart is IDataFieldProvider)
							((IDataFieldProvider)Series._group._chart).FieldNamesChanged();

						if(dataFieldCleared)
						{
							if(!Series._group._chart.IsDesign)
								CopyDataIn(null);
						}
						else
						{
							LoadBoundData();
						}
					}
				}
			}

		/// <summary>
		/// Returns early when unbound, when there is no parent or manager, or in design mode.
		/// </summary>
		internal void LoadBoundData()
		{
			if(dataFieldName == null || dataFieldName == "")
				return;
			
			if(ParentControl != null && BindingManager != null)
			{
				if(ParentControl.Site != null && ParentControl.Site.DesignMode)
					return;

				PropertyDescriptorCollection pdc = BindingManager.GetItemProperties();

				// Looks the field up by its last dotted token first, so "Orders.Amount" tries
				// "Amount", and then by the whole path.
				string[] tokens = dataFieldName.Split('.');

				if(tokens.GetLength(0) > 0)
				{
					PropertyDescriptor pd = pdc[tokens[tokens.GetLength(0)-1]];

					if(pd == null)
						pd = pdc[dataFieldName];		// if there is a field with '.' equals data member

					double[] binding = GetArrayFromProperty(BindingManager.List, pd);

					// An empty result becomes null, so CopyDataIn clears the column rather than
					// storing an empty array.
					if(binding != null && binding.Length == 0)
						binding = null;

					// When a field was found, GetArrayFromProperty has already set DataType, which
					// locks it, so CopyDataIn keeps the field's type instead of double.
					CopyDataIn(binding);
				}
			}
		}

		internal void UpdateElement(int index)
		{

			// Index -1 reloads the whole column. The range check below then rejects -1, so nothing
			// more happens for it.
			if(index == -1)
				LoadBoundData();


			if(dataFieldName == null || dataFieldName == "")
				return;
 
			// point-by-point binding
			if(ParentControl != null && BindingManager != null)
			{
				if(ParentControl.Site != null && ParentControl.Site.DesignMode)
					return;

				IList list = BindingManager.List ;

				if(list != null && index >= 0 && index < list.Count)
				{

					PropertyDescriptorCollection pdc = BindingManager.GetItemProperties();

					string[] tokens = dataFieldName.Split('.');

					if(tokens.GetLength(0) > 0)
					{
						PropertyDescriptor pd = pdc[tokens[tokens.GetLength(0)-1]];

						if(pd == null)
							pd = pdc[dataFieldName];		// if there is a field with '.' equals data member

						if(pd != null)
						{
							// Single-row update: converts only this row's field value and writes
							// it into the cache at the same index.
							double datum = DorviRoDataConverter.a(pd.GetValue(list[index]),true, true);

							Series.DataCache.a(ArrayIndex, index, datum);
							Series.NotifyChanges();
						}
					}
				}
			}
		}


		/// <summary>
		/// String fields become row positions with axis value labels, and DBNull becomes the series
		/// hole. Rows "Q1", DBNull, "Q3" give 0, hole, 2 with labels 0→"Q1" and 2→"Q3", and
		/// DataType becomes int.
		/// </summary>
		private double[] GetArrayFromProperty(IList list, PropertyDescriptor pd)
		{
			if(list == null || pd == null)
				return null;

			Type type = pd.PropertyType;
			int size = list.Count;

			double[] retArray = (double[])Array.CreateInstance(typeof(double), size);

			if(type == typeof(string) && !_isPointData)
			{
				Axis2 xOrYAxis = null;

				if(ArrayIndex == SeriesDataStore._arrayIndexEnum.X)
					xOrYAxis = Series._group._chart._chartarea.g();
				else
					xOrYAxis = Series._group._chart._chartarea.f();

				xOrYAxis.ValueLabels().Clear();

				for(int i=0;i<size;++i)
				{
					object val = pd.GetValue(list[i]);
							
					if (val == DBNull.Value)
						retArray.SetValue(Series._hole,i);
					else
					{
						string inString = (string)val;
						xOrYAxis.ValueLabels().Add(i, inString);
						retArray.SetValue(i, i);
					}
				}
				xOrYAxis.AnnotationMethod(AnnotationMethodEnum.ValueLabels);
				// Both branches set DataType, which also sets TypeLocked.
				DataType = typeof (int);
			}
			else
			{
				for(int i=0;i<size;++i)
				{
					double val = DorviRoDataConverter.a(pd.GetValue(list[i]),true, false);
					retArray.SetValue(val, i);
				}
				DataType = type;
			}

			return retArray;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Control ParentControl
		{
			get
			{
			// Reached through the series' parent group, not through Series._group.
			return Series._parent._group._chart;
			}
		}

		/// <summary>
		/// Resolves a CurrencyManager for the chart's DataSource and the field's binding path. If
		/// that lookup throws, it retries the top level of the source, and it gives up if the retry
		/// also throws.
		/// </summary>
		internal void RebindData()
		{
			DorviRo chart = null;

			if(ParentControl is DorviRo)
				chart = (DorviRo)ParentControl;

			if(chart == null)
				return;

			CurrencyManager cm = null;
			IBindingList bl = null;

			if(chart.DataSource != null && chart.BindingContext != null)
			{
				if(DataField != null && DataField != "")
				{
					// BindingPath is the part before the last dot, so "Orders.Amount" gives
					// "Orders".
					BindingMemberInfo bindInfo = new BindingMemberInfo(DataField);
					string memberpath = bindInfo.BindingPath;

					try 
					{
						cm = (CurrencyManager)chart.BindingContext[chart.DataSource, memberpath];			
					}
						// bogus member name -- try to bind to top level of datasource
					catch 
					{
						memberpath = "";
						try 
						{
							cm = (CurrencyManager)chart.BindingContext[chart.DataSource, memberpath];			
						}
						catch 
						{
							return;
						}
					}
					bl = cm.List as IBindingList;
				}
			}
			// In design, designer or web mode, it only infers DataType from the field and
			// subscribes to nothing. String maps to int to match the row positions that
			// GetArrayFromProperty stores.
			if((chart.Site != null && chart.Site.DesignMode) || (chart.m_isDesigner || chart.m_isWeb))
			{

				if(cm != null)
				{
					PropertyDescriptorCollection pdc = cm.GetItemProperties();
					if(pdc != null)
					{
						string[] tokens = DataField.Split('.');

						string name = tokens[tokens.Length-1];

						PropertyDescriptor pd = pdc.Find(name, true);
						if(pd == null)
							pd = pdc.Find(dataFieldName, true); // if there is a field with '.' equals data member

						if(pd != null)
						{
							Type t = pd.PropertyType;
							if(t == typeof(string))
								t = typeof(int);

							DataType = t;
						}
					}
				}
				return;
			}

			// Subscriptions are swapped only when the manager changes. Old handlers are removed
			// before the new ones are attached, so repeated rebinding does not stack handlers.
			if(BindingManager == null || !BindingManager.Equals(cm))
			{
				if(BindingList != null && BindingList.SupportsChangeNotification)
				{
					BindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);
				}
				if(BindingManager != null)
				{
					BindingManager.PositionChanged -= new EventHandler(OnPSPositionChanged);
					BindingManager.ItemChanged -= new ItemChangedEventHandler(SeriesItemChanged);
				}

				BindingManager = cm;
				BindingList = bl;
				if(BindingList != null && BindingList.SupportsChangeNotification)
				{
					BindingList.ListChanged += new ListChangedEventHandler(BindingListChanged);
				}
				if(BindingManager != null)
				{
					BindingManager.ItemChanged += new ItemChangedEventHandler(SeriesItemChanged);
					BindingManager.PositionChanged += new EventHandler(OnPSPositionChanged);
				}
			}
		}

		void SeriesItemChanged(object sender, ItemChangedEventArgs e)
		{
			// Negative indexes are ignored here; whole-column reloads arrive through
			// BindingListChanged.
			if(e.Index >= 0)
				UpdateElement(e.Index);
		}


		public void BindingListChanged(object sender, ListChangedEventArgs e)
		{
			// Every kind of list change reloads the whole column.
			LoadBoundData();
		}

		void OnPSPositionChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Gets whether the list has a fixed size.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsFixedSize
		{
			get	{ return false; }
		}

		/// <summary>
		/// Gets whether the list is read-only.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the size of the list.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Count
		{
			get { return Length; }
		}

		/// <summary>
		/// Gets whether the list is thread-safe.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsSynchronized
		{
			get	{ return false; }
		}

		/// <summary>
		/// Gets an object suitable for synchronizing access to the list.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object SyncRoot
		{
			get { return this;	}
		}

		/// <summary>
		/// Adds an item to the list.
		/// </summary>
		/// <param name="value">The item to add to the list.</param>
		/// <returns>The index of the new item.</returns>
		public int Add(object value)
		{
			// Grows the array before writing, so the new slot exists: Length 3 becomes 4 and the
			// value goes to index 3.
			Length += 1;
			this[Length - 1] = value;
			return Length - 1;
		}

		/// <summary>
		/// Clears the items from the list.
		/// </summary>
		public void Clear()
		{
			// Routes through the Length setter, so the change is also notified.
			Length = 0;
		}

		/// <summary>
		/// Gets whether the list contains an item.
		/// </summary>
		/// <param name="value">The item to look for.</param>
		/// <returns>Whether the item was found.</returns>
		public bool Contains(object value)
		{
			int count = Length;
			for (int i = 0; i < count; i++)
			{
				// Compares converted elements with object.Equals, so a value of a different boxed
				// type does not match: an int 3 and a double 3.0 are not equal.
				if (this[i].Equals(value))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the index of a specific item.
		/// </summary>
		/// <param name="value">The item to look for.</param>
		/// <returns>The index of the item, -1 if it wasn't found.</returns>
		public int IndexOf(object value)
		{
			int count = Length;
			for (int i = 0; i < count; i++)
			{
				if (this[i].Equals(value))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts an item into the list.
		/// </summary>
		/// <param name="index">The index at which to insert the item.</param>
		/// <param name="value">The value to be inserted.</param>
		public void Insert(int index, object value)
		{
			int count = Length;

			if (index < 0 || index > count)
			{
				throw new ArgumentOutOfRangeException();
			}

			// Grows the array first, then shifts from the end down to index+1. With count 3 and
			// index 1: this[3]=this[2], this[2]=this[1], then this[1]=value.
			Length = count + 1;

			for (int i = count; i > 0; i--)
			{
				if (i <= index)
				{
					// Important to do this first.
					break;
				}
				this[i] = this[i - 1];
			}
			this[index] = value;
		}

		/// <summary>
		/// Removes the first occurence of an item from the list.
		/// </summary>
		/// <param name="value">The item to remove.</param>
		public void Remove(object value)
		{
			int count = Length;
			bool found = false;
			// After the first match, each later slot copies the next one, and the length then
			// shrinks by one. Removing 7 from [5,7,9] gives [5,9]; if nothing matches, nothing
			// changes.
			for (int i = 0; i < count; i++)
			{
				if (!found && this[i].Equals(value))
				{
					found = true;
				}
				if (found && i != count - 1)
				{
					this[i] = this[i + 1];
				}
			}
			if (found)
			{
				Length = count - 1;
			}
		}

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			int count = Length;

			if (index < 0 || index > count - 1)
			{
				throw new ArgumentOutOfRangeException();
			}

			// Shifts later elements down one place, then drops the last slot.
			for (int i = index; i < count - 1; i++)
			{
				this[i] = this[i + 1];
			}
			Length = count - 1;
		}

		/// <summary>
		/// Gets an enumerator for the list.
		/// </summary>
		/// <returns>An enumerator for the list.</returns>
		public IEnumerator GetEnumerator()
		{
			return new ChartDataArrayEnumerator(this);
		}

		/// <summary>
		/// Copies the items from the list to a specific index in an array.
		/// </summary>
		/// <param name="arr">An array to copy the items to.</param>
		/// <param name="index">The index to start copying into.</param>

		public void CopyTo(Array arr, int index)
		{
			if (arr == null)
				throw new NullReferenceException();

			if (index < 0)
				throw new ArgumentOutOfRangeException();

			int count = Length;

			// Rejects multidimensional targets and targets too short to hold every element from
			// index onward.
			if (index + count > arr.Length || arr.Rank > 1)
				throw new ArgumentException();

			for (int i = 0; i < count; i++)
				arr.SetValue(this[i], index + i);
		}


		internal Form ShowDataEditor()
		{
			// Returns the editor form loaded with this array's data. The caller shows it and then
			// passes the same form to ApplyEditor.
			Chart2dDataEditor cte = new Chart2dDataEditor();
			Chart2dDataTypeEditor.LoadArrayData(this, cte);
			
			return(cte);

		}

		internal void ApplyEditor(Form formObject)
		{
			// Any other form skips the save, but the chart is still marked as changed.
			Chart2dDataEditor cte = formObject as Chart2dDataEditor;

			if(cte != null)
				Chart2dDataTypeEditor.SaveArrayData(this, cte);

				
			DorviRo chart = Series._group._chart;
			if(chart != null && chart._changeContext != null)
				chart._changeContext.changed = true;
		}
	}
}
