using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using ValueSlot = ChartSeriesData.ValueSlot;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Class holds input arrays of data for the chart. 
	/// DataType is the external datatype, separate from the
	/// internal double representation (the DataType is the
	/// range of the Scale).
	/// Supports IList interface for array operations.
	/// Supports Binding.
	/// </summary>
	[TypeConverter( typeof( C1.Win.DorviRoBase.dorviRoTypeConverter ))]
	[Editor(typeof(C1.Win.DorviRo.DataEditor.Chart2dDataTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ChartDataArray : IList
	{
		internal ChartDataSeries series;

		internal ValueSlot dataKind;
		
		// binding variables
		internal CurrencyManager currencyManager;
		internal IBindingList bindingList;
		internal string dataField = ""; // backing variable for DataField property

		// Parameterless constructor. Do a NOP so class can be instantiated as design time.
		internal ChartDataArray(){series = null; InitStatistics();}

		private float ConvertToFloat(double nr)
		{
			return DorviRoDataConverter.ToSingle(nr, true, false);
		}

		internal bool typeFixed;

		internal ChartDataArray( ChartDataSeries series, ValueSlot dataKind ) : base()
		{
			this.series = series;
			this.dataKind = dataKind;
			// A point slot always holds PointF values, so its type is fixed from construction and
			// the DataType setter ignores it.
			if ( _isPointData )
			{
				typeFixed = true;
			}
			InitStatistics();
		}

		// the statistics of the array's values (joined from 261_C1's copy of this class)
		internal StatisticalData StatsCache = new StatisticalData();

		/// <summary>
		/// Gets the object that provides statistics for the data of this ChartDataArray.
		/// </summary>
		[ChartDescription("Gets the object that provides statistics for the data of this ChartDataArray.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StatisticalData Statistics
		{
			get { return StatsCache; }
		}

		// Holes are tested by the series' own test; a point array gives X and Y together.
		private void InitStatistics()
		{
			if ( series != null && series.SeriesPoints != null )
				StatsCache.TestForDataHole = new StatisticalData.IsHole(series.SeriesPoints.IsHoleValue);
			else
				StatsCache.TestForDataHole = new StatisticalData.IsHole(IsHoleValue);
			if ( _isPointData )
				StatsCache.ReturnsDoubleArrayXY = new StatisticalData.GetDoubleArrayXY(GetXYValues);
			else
				StatsCache.ReturnsDoubleArray = new StatisticalData.GetDoubleArray(GetStatisticsValues);
		}

		internal double[] GetStatisticsValues()
		{
			if ( series == null || series.SeriesPoints == null )
				return null;
			return series.SeriesPoints.GetValues(dataKind);
		}

		internal double[][] GetXYValues()
		{
			if ( series == null || series.SeriesPoints == null )
				return null;
			return new double[][] { series.SeriesPoints.GetXValues(), series.SeriesPoints.GetYValues() };
		}

		internal bool IsHoleValue(double data)
		{
			return IsHole(data);
		}

		internal void ResetStatistics()
		{
			StatsCache.Reset();
		}

		private bool _isPointData
		{
			get { return dataKind == ValueSlot.Point; }
		}

		private Type _type
		{
			get { return series.SeriesPoints.GetValueType(dataKind); }
			set { series.SeriesPoints.SetValueType( dataKind, value ); }
		}

		/// <summary>
		/// The datatype of the input data array.
		/// </summary>
		[ChartDescription("Gets or sets the external datatype")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(DataTypeEditor), typeof( System.Drawing.Design.UITypeEditor ) )]
		public Type DataType
		{
			get
			{
				if ( _isPointData ) return typeof( PointF );
				var dt = _type;
				return dt;
			}
			set
			{
				if ( !_isPointData )
				{
					_type = value;
					typeFixed = true;
				}
			}
		}

		/// <summary>
		/// Number of elements in the input data array.
		/// Returns the max length of the internal storage arrays.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets or sets the number of elements of the ChartDataArray")]
		public int Length
		{
			get 
			{ 
				// A point slot spans two storage slots, which may differ in length, so the longer
				// count is reported.
				if ( _isPointData )
				{
					return Math.Max( series.SeriesPoints.GetValueCount(ValueSlot.First), series.SeriesPoints.GetValueCount(ValueSlot.Second) ); 
				}

				return series.SeriesPoints.GetValueCount(dataKind);
			}
			set 
			{ 
				if ( _isPointData )
				{
					// Both slots are resized together so the X and Y parts of each point stay
					// paired.
					series.SeriesPoints.ResizeValues( ValueSlot.First, value );
					series.SeriesPoints.ResizeValues( ValueSlot.Second, value );
				}
				else
				{
					series.SeriesPoints.ResizeValues( dataKind, value );
				}

				series.NotifyChanges();
			}
		}

		[ChartDescription("Gets the data hole value.")]
		/// <summary>
		/// Gets the data hole value.
		/// </summary>
		public object Hole
		{
			get 
			{ 
				// When the series has no parent, float.MaxValue is used as the hole marker,
				// widened to double.
				var hv = (double)float.MaxValue;
				if ( series._parent != null )
				{
					hv = series._parent.Hole;
				}

				if ( _isPointData )
				{
					return ConvertToFloat( hv );
				}

				
				if ( _type.Equals( typeof( double ) ) )
				{
					return hv;
				}

				var cdc = new DorviRoDataConverter( hv );
				return cdc.ConvertTo( _type );

			}
		} 

		/// <summary>
		/// Checks is the passed value is a hole.
		/// </summary>
		/// <param name="value">The value to check.</param>
		/// <returns></returns>
		public bool IsHole( object value )
		{
			var cdc = new DorviRoDataConverter( value );
			var hv = (double)float.MaxValue;
			if ( series._parent != null )
			{
				hv = series._parent.Hole;
			}

			var hcdc = new DorviRoDataConverter( hv );

			// The hole value is converted to the type of the argument so values in the external
			// type compare directly; DateTime values are compared through their OLE automation
			// date.
			object outval = hcdc.ConvertTo( value.GetType() );

			if ( outval is DateTime && value is DateTime )
			{
				DateTime d1 = (DateTime)outval;
				return d1.ToOADate() == ((DateTime)value).ToOADate();
			}
			else if ( outval.Equals( value ) )
			{
				return true;
			}

			// If the direct comparison fails, the value's double form is checked with the series'
			// own hole test.
			return series.IsHole( cdc.DoubleVal );

		}

		internal double GetValue(int index)
		{
			if ( index < 0 || index >= series.Length )
				throw new ArgumentOutOfRangeException();

			if ( _isPointData )
			{
				throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Point data does not return double"));
			}

			var val = (double) 0;
			series.SeriesPoints.TryGetValue( dataKind, index, ref val );
			return val;
		}

		/// <summary>
		/// Copy of the data array element in external data type.
		/// Since it is a copy, direct update of the arrary 
		/// is not possible and will have no effect.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Get or sets the specified element of the ChartDataArray")]
		public object this[ int index ]
		{
			get 
			{
				if ( index < 0 || index >= series.Length )
					throw new ArgumentOutOfRangeException();

				if ( _isPointData )
				{
					var pf = series.SeriesPoints.GetPoint(index).ToPointF();
					return pf;
				}

				// Get internal data array element in 'DoubleRange'. 
				var val = (double) 0;
				series.SeriesPoints.TryGetValue( dataKind, index, ref val );
	
				// Convert the 'DoubleRange' into the 'DataType'. 
				var cdc = new DorviRoDataConverter( val );
				var outval = cdc.ConvertTo( _type );

				return outval;
			}
			set 
			{
				if ( index < 0 || index >= series.Length )
					throw new ArgumentOutOfRangeException();

				if ( value is Array )
				{
					throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Array types are not valid in this case"));
				}
				
				if ( _isPointData )
				{
					if ( value is PointF == false )
						throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("PointF required"));
		
					// Convert item data to internal data format.
					PointD val = new PointD( (PointF) value );
					
					// Set DataTypeIndex to be PointF type. Array is fixed to PointF.
					series.SeriesPoints.SetPoint( val, index );
				}
				else
				{
					// Convert item data to internal data format.
					var cdc = new DorviRoDataConverter( 0d );
					cdc.SetValue( value );
					// Every value is stored internally as a double and converted back to DataType
					// on read.
					var val = cdc.DoubleVal;
					// The first value assigned while the type is not fixed sets the external type.
					if ( !typeFixed )
					{
						_type = value.GetType();
						typeFixed = true;
					}
					
					// Set data array element.
					series.SeriesPoints.TrySetValue( dataKind, index, val );
				}

				series.NotifyChanges();

			}
		}

		/// <summary>
		/// Sets the internal data arrays to the same values as the specified object.  Object can be of type
		/// double[], int[], string[], DateTime[].
		/// </summary>
		/// <param name="o">The source array of data.</param>
		/// <returns>Always true.</returns>
		public bool CopyDataIn( object o )
		{
			if ( ( o is Array ) == false && o != null )
				throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("An array is required"));

			if ( _isPointData )
			{
				PointF[] pfa = null;
				if ( o != null )
				{
					if ( o is PointF[] == false )
						throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("PointF array required"));

					pfa = (PointF[])o ;
				}
	
				series.SeriesPoints.SetPoints( pfa );
			}

			else if ( o != null )
			{
				// A string array is replaced by the index array 0..n-1 before conversion, and the
				// strings become value labels on the axis. An empty string array skips that
				// replacement and is converted as it stands.
				if ( o is string[] )
				{
					var strArray = (string[])o;
					var caiLen = strArray.Length;
					if ( caiLen > 0 )
					{
						o = ChartSeriesData.CreateIndexArray(strArray.Length);
						ChartAxis ax = null;
						if ( dataKind == ValueSlot.First )
						{
							ax = series._group._chart._chartarea.GetAxisX();
						}
						else 
						{
							ax = series._group._chart._chartarea.GetAxisY();
						}
						ax.ValueLabelsList().Clear();
						for ( int i = 0 ; i < caiLen ; i++ )
						{
							ax.ValueLabelsList().Add( (object) i, strArray[i] );
						}
						ax.SetAnnotationMethod( AnnotationMethodEnum.ValueLabels );
					}
				}       
				DorviRoDataConverter cdc = new DorviRoDataConverter( o );
				series.SeriesPoints.SetValues( dataKind, cdc.DoubleValArray );	
				// Once DataType has been set explicitly, or the slot holds point data, incoming
				// values no longer change the recorded type.
				if ( !typeFixed )
				{
					// The element type is taken from o after any string replacement, so string
					// input records the index array's element type and not string.
					_type = o.GetType().GetElementType();
				}
			}
				
			else // o == null
			{
				series.SeriesPoints.SetValues( dataKind, (double[])null );
			}

			series.NotifyChanges();

			return true;
		}
        internal bool SetPoints(PointD[] points)
        {
            series.SeriesPoints.SetPoints(points);
            return true;
        }

		internal PointD[] GetPointArray()
		{
			PointD[] points = series.SeriesPoints.ToPoints();
			return points;
		}

		/// <summary>
		/// Gets the internal data array as the specified type. For DataType PointF, the correct type
		/// will automatically be returned.
		/// </summary>
		/// <returns>The internal data array cast to the passed type.</returns>
		public object CopyDataOut()
		{
			if ( _isPointData )
			{
				var pf = series.SeriesPoints.ToPointFs();
				return pf;
			}

			var dblArray = series.SeriesPoints.GetValues( dataKind );
			object o = null;
			if ( dblArray != null )
			{
				var cdc = new DorviRoDataConverter( dblArray );
				o = cdc.ConvertTo( _type );
			}			

			return o;
		}

		/// <summary>
		/// Gets the internal data array as the specified type.
		/// </summary>
		/// <param name="t">The data type to cast the internal data array as.</param>
		/// <returns>The internal data array cast to the passed type.</returns>
		public object CopyDataOut( Type t )
		{
			if ( _isPointData )
			{
				if ( !t.Equals( typeof( PointF ) ) && !t.Equals( typeof( PointF[] ) ) )
				{
					throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("PointF or PointF array type required"));
				}

				var pf = series.SeriesPoints.ToPointFs();
				return pf;
			}

			var dblArray = series.SeriesPoints.GetValues( dataKind );
			object o = null;
			if ( dblArray != null )
			{
				var cdc = new DorviRoDataConverter( dblArray );
				o = cdc.ConvertTo( t );
			}			

			return o;
		}

		#region helpers

		/// <summary>
		/// Provides a fast access value for ToString().
		/// </summary>
		internal string IndexName
		{
			get 
			{
				string retVal = string.Empty;

				switch ( dataKind ) 
				{
					case ValueSlot.First:
						retVal = "X";
						break;
					case ValueSlot.Second:
						retVal = "Y";
						break;
					case ValueSlot.Third:
						retVal = "Y1";
						break;
					case ValueSlot.Fourth:
						retVal = "Y2";
						break;
					case ValueSlot.Fifth:
						retVal = "Y3";
						break;
				}

				return retVal; 
			}
		}
		#endregion

		/// <summary>
		/// Gets a string which represents the ChartDataArray.
		/// </summary>
		/// <returns>Representative string for the ChartDataArray.</returns>
		public override string ToString()
		{
			string[] split = this.DataType.ToString().Split('.');
			string typeVal = split[split.Length-1];
			return "Length=" + Length.ToString() + ";Type=" + typeVal;
		}

		/// <summary>
		/// The string name of the databound array to represent.
		/// </summary>
		[ChartDescription("The data field that is bound to.")]
		[Editor( typeof( C1DataMemberFieldEditor ), typeof( UITypeEditor ) )]
		[ChartCategory("Data")]
		[DefaultValue( "" )]
		[RefreshProperties( RefreshProperties.Repaint)]
		public string DataField
		{
			get { return dataField; }
			set    
			{
				// Null and the empty string both mean unbound, so switching between the two is
				// treated as no change.
				if ( value != dataField )
				{
					if ( value == null && dataField == string.Empty )
						return;
					if ( value == string.Empty && dataField == null )
						return;

					// Clearing the field also clears the stored values, but only at run time,
					// since the design-time and web checks return before that step.
					bool removeData = ( value == null || value.Length == 0 );
					dataField = value;

					// do not send update for PointF type
					if ( dataKind != ValueSlot.Point ) 
						UpdateBindingSource();
					if ( series._group._chart.isDesignTime ) return;
					if ( series._group._chart.m_isWeb ) return;
					if ( removeData ) // removed value
					{
						CopyDataIn( null );
					}
					else
						LoadBoundData();
				}
			}
		}

		internal void LoadBoundData()
		{
			if ( dataField == null || dataField == "" )
				return;

			if ( ParentControl != null && currencyManager != null )
			{
				if ( ParentControl.Site != null && ParentControl.Site.DesignMode )
					return;

				PropertyDescriptorCollection properties = currencyManager.GetItemProperties();

				string[] split = dataField.Split('.');

				if ( split.GetLength( 0 ) > 0 )
				{
					// A dotted field such as "Table.Column" is first looked up by its last part
					// and then by the full text.
					PropertyDescriptor prop = properties[split[split.GetLength(0 ) - 1]];
					if ( prop == null )
						prop = properties[dataField];

					double[] value = GetFieldValues( currencyManager.List, prop );
					// A bound list with no rows is passed on as null, so the slot is cleared
					// instead of holding an empty array.
					if ( value != null && value.Length == 0 )
						value = null;

					CopyDataIn( value );
				}
			}
		}

		internal void UpdateBoundItem(int i)
		{
			if ( i == -1 ) // current item changed.
				LoadBoundData();

			if ( dataField == null || dataField == "" )
				return;

			if ( ParentControl != null && currencyManager != null )
			{
				if ( ParentControl.Site != null && ParentControl.Site.DesignMode )
					return;

				IList coll = currencyManager.List;

				// Indices outside the bound list are ignored, so an ItemChanged for a row the list
				// no longer holds does not touch storage.
				if ( coll != null && i >= 0 && i < coll.Count )
				{
					PropertyDescriptorCollection properties = currencyManager.GetItemProperties();

					string[] split = dataField.Split('.');

					if ( split.GetLength( 0 ) > 0 )
					{
						PropertyDescriptor prop = properties[split[split.GetLength(0 ) - 1]];
						if ( prop == null )
							prop = properties[dataField];

						if ( prop != null )
						{
							// String fields are plotted as row indices with axis labels, so the
							// whole field is reloaded to keep the labels in step.
							if ( prop.PropertyType == typeof( System.String ) && _isPointData == false )
							{
								LoadBoundData();
								return;
							}
							object dataValue = prop.GetValue( coll[i] );
							double dd = DorviRoDataConverter.ToDouble( dataValue, true, true );
							series.SeriesPoints.TrySetValue( dataKind, i, dd );
							series.NotifyChanges();
						}
					}
				}
			}
		}

		private double[] GetFieldValues( IList list, PropertyDescriptor pd )
		{
			if ( list == null || pd == null )
				return null;

			Type p = pd.PropertyType;
			int nRows = list.Count;
			double[] value = (double[])Array.CreateInstance( typeof( double ), nRows );
        
			// A text column becomes the label table of the matching axis: row i is stored as the
			// number i and labelled with its text, so three rows "a","b","c" store 0,1,2. The
			// First slot uses the X axis and every other slot uses the Y axis.
			if ( p == typeof( System.String ) && _isPointData == false )
			{

				ChartAxis ax = null;
				if ( dataKind == ValueSlot.First )
				{
					ax = series._group._chart._chartarea.GetAxisX();
				}
				else 
				{
					ax = series._group._chart._chartarea.GetAxisY();
				}
				ax.ValueLabelsList().Clear();

				for ( int i = 0 ; i < nRows ; i++ )
				{
					string dataValue = (string)pd.GetValue(list[i]);
					ax.ValueLabelsList().Add((object)i, dataValue);
					value.SetValue( (double)i, i );
				}
				ax.SetAnnotationMethod( AnnotationMethodEnum.ValueLabels );
				// DataType is forced to int because the stored values are now row indices and no
				// longer the field's text.
				DataType = typeof( int );
			}
			else
			{
				for ( int i = 0 ; i < nRows ; i++ )
				{
					object dataValue = pd.GetValue(list[i]);
					double dd = DorviRoDataConverter.ToDouble( dataValue, true, false );
					value.SetValue(dd, i);
				}
				DataType = p;
			}
			return value;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Control ParentControl
		{
			get
			{
				return series._parent._group._chart;
			}
		}

		internal void UpdateBindingSource()
		{
			DorviRo chart = null;

			if ( ParentControl is DorviRo )
				chart = (DorviRo)ParentControl;

			if ( chart == null )
				return;

			CurrencyManager manager = null;
			IBindingList list = null;

			if ( chart.DataSource != null && chart.BindingContext != null && DataField != null && DataField != "" )
			{
				BindingMemberInfo bmi = new BindingMemberInfo( DataField );
				string bindingPath = bmi.BindingPath;
				try
				{
					// If the binding path from DataField cannot be resolved, the data source root
					// is tried, and if that also fails the current binding stays unchanged.
					manager = (CurrencyManager)chart.BindingContext[chart.DataSource, bindingPath];
				}
				catch
				{
					bindingPath = "";
					try
					{
						manager = (CurrencyManager)chart.BindingContext[chart.DataSource, bindingPath];
					}
					catch
					{
						return;
					}
				}
				list = manager.List as IBindingList;
			}

			// At design time or on the web only DataType is taken from the field's property type,
			// with text mapped to Int32 to match GetFieldValues, and no change events are hooked.
			if ( ( chart.Site != null && chart.Site.DesignMode ) || chart.isDesignTime || chart.m_isWeb )
			{
				if ( manager != null )
				{
					PropertyDescriptorCollection properties = manager.GetItemProperties();
					if ( properties != null )
					{
						string[] split = dataField.Split('.');
						string propfieldname = split[split.Length-1];
						PropertyDescriptor pd = properties.Find( propfieldname, true );
						if ( pd == null )
							pd = properties.Find( dataField, true );
						if ( pd != null )
						{
							Type p = pd.PropertyType;
							if ( p == typeof( System.String ) )
							{
								p = typeof( Int32 );
							}
							DataType = p;
						}
					}
				}

				return;		
			}
    
			// Handlers are moved only when the manager changes, so repeated calls with the same
			// source do not attach ListChanged or ItemChanged twice.
			if ( this.currencyManager == null || this.currencyManager.Equals( manager ) == false )
			{
				if ( this.bindingList != null )
				{
					if ( this.bindingList.SupportsChangeNotification )
						this.bindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);
				}
				if ( this.currencyManager != null )
				{
					this.currencyManager.PositionChanged -= new EventHandler( OnPositionChanged );
					this.currencyManager.ItemChanged -= new ItemChangedEventHandler( OnItemChanged );
				}
				this.currencyManager = manager;
				this.bindingList = list;
				if ( this.bindingList != null )
				{
					if ( this.bindingList.SupportsChangeNotification )
						this.bindingList.ListChanged += new ListChangedEventHandler(BindingListChanged);
				}
				if ( this.currencyManager != null )
				{
					this.currencyManager.ItemChanged += new ItemChangedEventHandler( OnItemChanged );
					this.currencyManager.PositionChanged += new EventHandler(OnPositionChanged);
				}
			}
		}
	    
		private void OnItemChanged( object sender, ItemChangedEventArgs e )
		{
			if ( e.Index >= 0 )
				UpdateBoundItem( e.Index );
		}
    
		public void BindingListChanged( object sender, ListChangedEventArgs e)
		{
			LoadBoundData();
		}
    
		private void OnPositionChanged( object sender, EventArgs e )
		{
		}

		#region IList Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int Count
		{
			get
			{
				return Length;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		public int Add(object value)
		{
			// The length is grown before the store so the new last slot exists; the returned index
			// is the new Length minus 1.
			Length++;
			this[Length-1] = value;
			return Length-1;
		}

		public void Clear()
		{
			Length = 0;
		}

		public bool Contains(object value)
		{
			int count = Length;
			for (int idx=0;idx<count;idx++)
			{
				// Each element is compared through the indexer's converted copy using Equals, so
				// the value passed must have the external type to match.
				if (this[idx].Equals(value))
					return true;
			}
			return false;
		}

		public int IndexOf(object value)
		{
			int count = Length;
			for (int idx=0;idx<count;idx++)
			{
				if (this[idx].Equals(value))
					return idx;
			}
			return -1;
		}

		public void Insert(int index, object value)
		{
			int count = Length;

			if ( index < 0 || index > count )
				throw new ArgumentOutOfRangeException();
			
			// Elements are moved from the end towards index so no value is overwritten before it
			// has been copied.
			Length = count + 1;
			for (int idx=count;idx>0;idx--)
			{
				if ( idx <= index )
					break;
				this[idx] = this[idx-1];
			}
			this[index] = value;
		}

		public void Remove(object value)
		{
			int count = Length;

			bool removed = false;
			// Only the first matching element is removed; later elements shift down one place and
			// the array then shrinks by one.
			for (int idx=0;idx<count;idx++)
			{
				if ( !removed && this[idx].Equals(value) ) 
					removed = true;
				if ( removed )
				{
					if( idx != count-1 )
						this[idx] = this[idx+1];
				}
			}
			if ( removed )
				Length = count-1;
		}

		public void RemoveAt(int index)
		{
			int count = Length;

			if ( index < 0 || index > count-1 )
				throw new ArgumentOutOfRangeException();

			for (int idx=index;idx<count-1;idx++)
			{
				this[idx] = this[idx+1];
			}
			Length = count-1;
		}
        
		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		internal class Enumerator : IEnumerator
		{
			int index = -1;
			ChartDataArray collection;

			public Enumerator(ChartDataArray collection)
			{
				this.collection = collection;
			}

			#region IEnumerator Members

			public bool MoveNext()
			{
				// Length is read on every step, so resizing during enumeration changes where it
				// ends.
				if (index < collection.Length-1)
				{
					index++;
					return true;
				}
				else
					return false;
			}

			public void Reset()
			{
				index = -1;
			}

			object IEnumerator.Current
			{
				get
				{
					return collection[index];
				}
			}

			#endregion
		}
		#endregion

		#region ICollection Members

		public void CopyTo(Array arr, int index)
		{
			if ( arr == null )
				throw new NullReferenceException();
			if ( index < 0 )
				throw new ArgumentOutOfRangeException();

			int count = Length;
			// Only a one-dimensional target with room for all elements from index onward is
			// accepted.
			if ( index + count > arr.Length || arr.Rank > 1 )
			{
				throw new ArgumentException();
			}

			for ( int i = 0 ; i < count ; i++ )
			{
				arr.SetValue( this[i], i + index );
			}

		}

		#endregion

		internal Form OpenDataEditor()
		{
            // The editor is filled from this array, and CloseDataEditor writes its contents back.
            var frm = new DataEditor.Chart2dDataEditor();
            DataEditor.Chart2dDataTypeEditor.LoadArrayData(this, frm);
			return frm;
		}

		internal void CloseDataEditor( Form oo )
		{
            var edt = oo as DataEditor.Chart2dDataEditor;
			if ( edt != null )
			{
				DataEditor.Chart2dDataTypeEditor.SaveArrayData( this, edt );
			}

			DorviRo chart = series._group._chart;
			// Flagging designerInfo tells the designer the chart changed, even when no editor form
			// was passed in.
			if ( chart != null && chart.m_Designer != null )
			{
				chart.m_Designer.changed = true;
			}
		}

	}

	/// <summary>
	/// Provides access to the methods and properties of the data series entry Attributes property.
	/// </summary>
	internal class ChartDataSeriesTypeConverter : C1.Win.DorviRoBase.dorviRoTypeConverter
	{
		/// <summary>
		/// The names listed here are the properties that are hidden for that chart type.
		/// </summary>
		private string[] GetPropsFor2dChart( Chart2DTypeEnum idx )
		{
			Chart2DTypeEnum propcase = idx;
			switch ( propcase ) 
			{
				case Chart2DTypeEnum.Area:
					return new string[] { "LineStyle", "SymbolStyle", "Offset", "Y1", "Y2", "Y3", };
				case Chart2DTypeEnum.Bar:
					return new string[] { "LineStyle", "FitType", "SymbolStyle", "Offset", "Y1", "Y2", "Y3", };
				case Chart2DTypeEnum.Bubble:
					return new string[] { "FillStyle", "Offset", "Y2", "Y3", };
				case Chart2DTypeEnum.HiLo:
					return new string[] { "FillStyle", "FitType", "Offset", "SymbolStyle", "Y2", "Y3", };
				case Chart2DTypeEnum.Candle:
					return new string[] { "FillStyle", "FitType", "Offset", };
				case Chart2DTypeEnum.HiLoOpenClose:
					return new string[] { "FillStyle", "FitType", "Offset", "SymbolStyle", };
				case Chart2DTypeEnum.Pie:
					return new string[] { "LineStyle", "FitType", "SymbolStyle", "Y1", "Y2", "Y3", };
				case Chart2DTypeEnum.Polar:
					return new string[] { "FillStyle", "Offset", "Y1", "Y2", "Y3", };
				case Chart2DTypeEnum.Radar:
					return new string[] { "Offset", "Y1", "Y2", "Y3", };
				case Chart2DTypeEnum.Gantt:
					return new string[] { "LineStyle", "FitType", "Offset", "X", "Y2", "Y3", };
				default:
					return new string[] { "FillStyle", "Offset", "Y1", "Y2", "Y3", };
			}
		}

		/// <summary>
		/// This member overrides TypeConverter.GetProperties. Displays only those properties from the object specified by value
		/// that fit with the passed in settings value
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context. Use this parameter to extract additional information about the environment from which this converter is invoked. This parameter or properties of this parameter can be a null reference (Nothing in Visual Basic)</param>
		/// <param name="value">An Object specifying the Style used to filter the options set of properties passed back through GetPropertiesSupported. This parameter or properties of this parameter can be a null reference (Nothing in Visual Basic).</param>
		/// <param name="attributes">An array of MemberAttribute objects to use as a filter.</param>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			bool retval=false;
			if (context != null)
			{
				if (attributes!=null)
				{
					foreach (Attribute tmpAtt in attributes)
					{
						if (tmpAtt is BrowsableAttribute)
						{
							BrowsableAttribute tmpBrowsableAtt = (BrowsableAttribute)tmpAtt;
							if (tmpBrowsableAtt.Browsable)
							{
								retval=true;
								break;
							}
						}
					}
					if (retval)
					{
						ChartDataSeries tmpChartDataSeries = null;
						if (value is ChartDataSeries)
						{
							tmpChartDataSeries = (ChartDataSeries)value;
							if (tmpChartDataSeries!=null && tmpChartDataSeries._group !=null)
							{

								// The names listed for each chart type are hidden; every other
								// property is shown.
								string[] validprops = this.GetPropsFor2dChart( tmpChartDataSeries._group.ChartType );

								PropertyDescriptorCollection filteredPropertyDescriptors = new PropertyDescriptorCollection(null);
								PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);

								foreach (PropertyDescriptor pd in pdc)
								{
									bool add = false;
									if ( validprops != null )
									{
										foreach ( string vp in validprops )
										{
											if ( vp.Equals( pd.Name ) )
											{
												add = true;
												break;
											}
										}
									}
									// A property is added only when its name is absent from the
									// hidden list, so the filter keeps the remaining properties in
									// their original order.
									if ( add == false )
										filteredPropertyDescriptors.Add(pd);
								}
								return filteredPropertyDescriptors;
							}
						}
					}
				}
			}
			return base.GetProperties(context, value, attributes);
		}

		/// <summary>
		/// This member overrides TypeConverter.GetPropertiesSupported.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context. Use this parameter to extract additional information about the environment from which this converter is invoked. This parameter or properties of this parameter can be a null reference (Nothing in Visual Basic).</param>
		/// <returns>Always returns true.</returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}

	#region c1EventArgs
	public class PostDrawSeriesEventArgs : EventArgs
	{
		private System.Drawing.Graphics _g;
		private ChartDataSeries _s;
		
		// constructor
		internal PostDrawSeriesEventArgs(ChartDataSeries s, Graphics g) 
		{
			this._s = s;
			this._g = g;
		}

		public System.Drawing.Graphics Graphics{get{return _g;}}
		public ChartDataSeries Series{get{return _s;}}
	}

	public class DrawSeriesEventArgs : PostDrawSeriesEventArgs
	{
		private bool _cancel;
		
		// constructor
		internal DrawSeriesEventArgs(ChartDataSeries s, Graphics g):base(s,g){}

		public bool Cancel{get{return _cancel;}set{_cancel = value;}}
	}
	#endregion c1EventArgs
}
