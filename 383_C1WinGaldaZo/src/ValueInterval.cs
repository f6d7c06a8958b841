using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.Serialization;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{    
	/// <summary>
	/// Provides the interval of values. This interval is defined by the lower (MinValue) and the upper value (MaxValue).
	/// </summary>
	[TypeConverter(typeof(ValueIntervalConverter))]
	[Serializable]
	public class ValueInterval: ICloneable, ISerializable
	{
		IGaldaZoControl _galdaZoControl;

		/// <summary>
		/// Stays null until the owning collection assigns it. The MinValue and MaxValue setters
		/// dereference it, so assigning a non-null bound before the interval is added to a
		/// collection throws.
		/// </summary>
		private Type               _dataType;
		private object             _minValue;
		private object             _maxValue;
		private bool               _includeMin = true;
		private bool               _includeMax = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueInterval"/> class.
		/// </summary>
		public ValueInterval()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueInterval"/> class
		/// with specific values of its properties.
		/// </summary>
		/// <param name="minValue">The lower bound.</param>
		/// <param name="maxValue">The upper bound.</param>
		/// <param name="includeMin">Determines whether the lower bound is included (&gt;=).</param>
		/// <param name="includeMax">Determines whether the upper bound is included (&lt;=).</param>
		public ValueInterval(object minValue, object maxValue, bool includeMin, bool includeMax)
		{
			_minValue = minValue;
			_maxValue = maxValue;
			_includeMin = includeMin;
			_includeMax = includeMax;
		}

		/// <summary>
		/// Reads entries by name, so missing entries keep their defaults: bounds stay null and both
		/// Include flags stay true. Data type and control are not serialized and are set again when
		/// the interval is added to a collection.
		/// </summary>
		protected ValueInterval(SerializationInfo info, StreamingContext context)
		{
			System.Runtime.Serialization.SerializationInfoEnumerator enumerator = info.GetEnumerator();
			while (enumerator.MoveNext())
			{
				System.Runtime.Serialization.SerializationEntry entry = enumerator.Current;
				switch (entry.Name)
				{
					case "MinValue":
						_minValue = entry.Value;
						break;
					case "MaxValue":
						_maxValue = entry.Value;
						break;
					case "IncludeMin":
						_includeMin = (bool)entry.Value;
						break;
					case "IncludeMax":
						_includeMax = (bool)entry.Value;
						break;
				}
			}
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("MinValue", _minValue);
			info.AddValue("MaxValue", _maxValue);
			info.AddValue("IncludeMin", _includeMin);
			info.AddValue("IncludeMax", _includeMax);
		}

		object ICloneable.Clone()
		{
			// Copies the data type and control reference along with the bounds, so the clone can
			// convert bound values without being added to a collection first.
			return new ValueInterval(_minValue, _maxValue, _includeMin, _includeMax) { _dataType = _dataType, _galdaZoControl = _galdaZoControl};
		}

		/// <summary>
		/// Data type of the bounds.
		/// </summary>
		[Browsable(false)]
		public Type DataType
		{
			get { return _dataType; }
			set
			{
				if (value != _dataType)
				{
					// Needs SetInputControl to have run first, otherwise this dereferences null.
					CultureInfo cultureInfo = _galdaZoControl.GetCultureInfo();
					// Existing bounds are converted to the new type, except when the new type is
					// object, where any bound value is accepted as it is. For example, the string
					// "10" becomes the number 10 when the type changes to int. A failed conversion
					// throws before _dataType changes, so the type only changes once both bounds
					// have converted.
					if (!Util.IsObjectDbNull(_minValue) && !value.Equals(typeof(object)))
					{
						_minValue = Util.ChangeType(_minValue, value, cultureInfo);
					}
					if (!Util.IsObjectDbNull(_maxValue) && !value.Equals(typeof(object)))
					{
						_maxValue = Util.ChangeType(_maxValue, value, cultureInfo);
					}
					_dataType = value;
					AdjustMinMax();
				}
			}
		}

		/// <summary>
		/// Lower bound.
		/// </summary>
		/// <value>
		/// Lower bound. This value must be of the <see cref="DataType"/>.
		/// </value>
		/// <remarks>
		/// The lower bound is included if <see cref="IncludeMin"/> property is true (default),
		/// otherwise the lower bound is excluded.
		/// </remarks>
		[C1Description("ValueInterval.MinValue", "Lower bound.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(MultitypeValueConverter))]
		[Localizable(true)]
		[Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor))]
		public object MinValue
		{
			get { return _minValue; }
			set
			{
				// This compares references, so a boxed value equal to the current one still passes
				// and is stored again.
				if (value != _minValue)
				{
					if (!Util.IsObjectDbNull(value))
					{
						if (_dataType == null || value.GetType().Equals(_dataType) || _dataType.Equals(typeof(object)))
						{
							_minValue = value;
						}
						else
						{
							// Values of another type are converted to the interval's data type
							// using the control's culture, so comparisons during validation see
							// matching types.
							_minValue = Util.ChangeType(value, _dataType, _galdaZoControl.GetCultureInfo());
						}
					    // Reorders the bounds after every non-null assignment. For example,
					    // setting Min=10 while Max=5 leaves Min=5 and Max=10.
					    AdjustMinMax();
					}
					else
					{
						// Null or DBNull clears the bound, which turns UseMinValue false; the
						// lower bound then acts as negative infinity.
						_minValue = null;
					}
				}
			}
		}

		/// <summary>
		/// Always returns 'Use...' property value.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeMinValue()
		{
			// A bound is serialized only while it is set; an unset bound is left at its default.
			return UseMinValue;
		}

		/// <summary>
		/// Upper bound.
		/// </summary>
		/// <value>
		/// Upper bound. This value must be of the <see cref="DataType"/>.
		/// </value>
		/// <remarks>
		/// The upper bound is included if <see cref="IncludeMax"/> property is true (default),
		/// otherwise the upper bound is excluded.
		/// </remarks>
		[C1Description("ValueInterval.MaxValue", "Upper bound.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(MultitypeValueConverter))]
		[Localizable(true)]		
		[Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor))]
		public object MaxValue
		{
			get { return _maxValue; }
			set
			{
				if (value != _maxValue)
				{
					if (!Util.IsObjectDbNull(value))
					{
						if (_dataType == null || value.GetType().Equals(_dataType) || _dataType.Equals(typeof(object)))
						{
							_maxValue = value;
						}
						else
						{
							_maxValue = Util.ChangeType(value, _dataType, _galdaZoControl.GetCultureInfo());
						}
						AdjustMinMax();					
					}
					else
					{
						// Null or DBNull clears the upper bound, which then acts as positive
						// infinity.
						_maxValue = null;
					}
				}
			}
		}

		/// <summary>
		/// Always returns 'Use...' property value.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeMaxValue()
		{
			return UseMaxValue;
		}

		/// <summary>
		/// True to use the lower bound.
		/// </summary>
		/// <value>
		/// True if the lower bound is set (<see cref="MinValue"/> is not DBNull.Value),
		/// otherwise False.
		/// </value>
		/// <remarks>
		/// Setting this to False causes setting the <see cref="MinValue"/> to DBNull.Value.
		/// </remarks>
		[C1Description("ValueInterval.UseMinValue", "If False (default), the lower bound is negative infinity.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseMinValue
		{
			get { return !Util.IsObjectDbNull(_minValue); }
			set
			{
				// Setting this to true does nothing; a bound is turned on only by assigning
				// MinValue.
				if (!value)
				{
					_minValue = null;
				}
			}
		}

		/// <summary>
		/// True to use the upper bound.
		/// </summary>
		/// <value>
		/// True if the upper bound is set (<see cref="MaxValue"/> is not DBNull.Value),
		/// otherwise False.
		/// </value>
		/// <remarks>
		/// Setting this to False causes setting the <see cref="MaxValue"/> to DBNull.Value.
		/// </remarks>
		[C1Description("ValueInterval.UseMaxValue", "If False (default), the upper bound is positive infinity.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]	
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseMaxValue
		{
			get { return !Util.IsObjectDbNull(_maxValue); }
			set
			{
				// Setting this to true does nothing; a bound is turned on only by assigning
				// MaxValue.
				if (!value)
				{
					_maxValue = null;
				}
			}
		}

		/// <summary>
		/// Determines whether the lower bound is included (&gt;=).
		/// </summary>
		[C1Description("ValueInterval.IncludeMin", "If True (default), the lower bound is included (>=).")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool IncludeMin
		{
			get { return _includeMin; }
			set { _includeMin = value; }
		}

		/// <summary>
		/// Determines whether the upper bound is included (&lt;=).
		/// </summary>
		[C1Description("ValueInterval.IncludeMax", "If True (default), the upper bound is included (<=).")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool IncludeMax
		{
			get { return _includeMax; }
			set { _includeMax = value; }
		}

		/// <summary>
		/// Keeps the rule MinValue &lt;= MaxValue when both bounds are set and the lower one is
		/// IComparable. The IncludeMin and IncludeMax flags are not swapped with the values.
		/// </summary>
		private void AdjustMinMax()
		{
			if (UseMinValue && UseMaxValue)
			{
				if (_minValue is IComparable && ((IComparable)_minValue).CompareTo(_maxValue) > 0)
				{
					object temp = _minValue;
					_minValue = _maxValue;
					_maxValue = temp;
				}               
			}
		}

        /// <summary>
        /// Sets reference to the <see cref="IGaldaZoControl"/> object.
        /// </summary>
        /// <param name="galdaZoControl">Reference to the <see cref="IGaldaZoControl"/> object.</param>
        internal void SetInputControl(IGaldaZoControl galdaZoControl)
        {
            _galdaZoControl = galdaZoControl;
		}
	}

	/// <summary>
	/// Typed collection of <see cref="C1.Win.GaldaZo.ValueInterval"/>.
	/// </summary>
	/// <remarks>
	/// The collection ensures that all its members have the same DataType.
	/// </remarks>
	[Editor(typeof(GenericCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[ListBindable(false)]
	public class ValueIntervalCollection: CollectionBase
	{
		private IGaldaZoControl _galdaZoControl;
		/// <summary>
		/// Every interval added or stored is given this data type, so all members share one
		/// DataType.
		/// </summary>
		private Type _itemType;

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueIntervalCollection"/> class.
		/// </summary>
		/// <param name="itemType">DataType of the items of the collection.</param>
		internal ValueIntervalCollection(IGaldaZoControl galdaZoControl, Type itemType)
		{
			_galdaZoControl = galdaZoControl;
			_itemType = itemType;
		}


		/// <summary>
		/// Index based access to the ValueInterval objects in the collection.
		/// </summary>
		/// <value>
		/// Returns ValueInterval objects.
		/// </value>
		public ValueInterval this[int index]
		{
			get
			{
				return (ValueInterval)List[index];
			}
		}

		/// <summary>
		/// Copies elements from the specified array to the end of the collection.
		/// </summary>
		/// <param name="c">Array to be appended to the collection.</param>
		/// <returns>
		/// Nothing.
		/// </returns>
		public void AddRange(ValueInterval[] c)
		{
            // Each item is attached to the control before DataType is set, because setting
            // DataType reads the control's culture.
            foreach (ValueInterval item in c)
            {
                item.SetInputControl(_galdaZoControl);
                // The conversion happens before any item is added, so a failure leaves the list
                // unchanged, although earlier items have already been converted.
                item.DataType = _itemType;
            }
		    // This adds through InnerList, so OnInsert is not raised again.
		    InnerList.AddRange(c);
		}

		/// <summary>
		/// Adds value interval to the collection.
		/// </summary>
		/// <param name="vi">ValueInterval to be added to collection.</param>
		/// <returns>
		/// Nothing.
		/// </returns>
		public void Add(ValueInterval vi)
		{
            vi.SetInputControl(_galdaZoControl);
            vi.DataType = _itemType;
			// This adds through InnerList, so the preparation above is not repeated in OnInsert.
			InnerList.Add(vi);
		}

		/// <summary>
		/// Inserts a <see cref="ValueInterval"/> to the collection at a specified index.
		/// </summary>
		/// <param name="index">The index to insert ValueInterval.</param>
		/// <param name="vi">ValueInterval to be inserted to collection.</param>
		/// <returns>
		/// Nothing.
		/// </returns>
		public void Insert(int index, ValueInterval vi)
		{
            vi.SetInputControl(_galdaZoControl);
            vi.DataType = _itemType;
			InnerList.Insert(index, vi);
		}

		/// <summary>
		/// This method is called each time the user type the collection via the user-interface.
		/// </summary>
		/// <param name="index">index of the item</param>
		/// <param name="value">new value</param>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
		    // Handles items added through the IList interface, for example by the collection
		    // editor, which bypass Add and Insert.
		    ValueInterval vi = (ValueInterval)value;
            vi.SetInputControl(_galdaZoControl);
            vi.DataType = _itemType;
		}
        
		/// <summary>
		/// This method is called each time the user set the collection via the user-interface.
		/// </summary>
		/// <param name="index">index of the item</param>
		/// <param name="oldValue">old value</param>
		/// <param name="newValue">new value</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);
            ValueInterval vi = (ValueInterval)newValue;
            vi.SetInputControl(_galdaZoControl);
            vi.DataType = _itemType;
        }

        /// <summary>
        /// A failed conversion throws partway through, leaving some items converted. The caller
        /// catches this and switches to a stored collection.
        /// </summary>
        internal void SetNewItemType(Type itemType)
        {
            _itemType = itemType;
            foreach (ValueInterval vi in List)
            {
                vi.DataType = itemType;
            }
        }


		/// <summary>
		/// Determines whether a specified ValueInterval is in the collection. 
		/// </summary>
		/// <param name="vi">Specified ValueInterval.</param>
		/// <returns>
		/// True if ValueInterval is found in the collection; otherwise, False.
		/// </returns>
		public bool Contains(ValueInterval vi)
		{
			return InnerList.Contains(vi);
		}

		/// <summary>
		/// Returns the zero-based index of the value interval object.
		/// </summary>        
		/// <param name="vi">specified valueinterval.</param>
		/// <returns>
		/// The zero-based index of the value interval object. The value of -1 indicates that the object is not found in the collection.
		/// </returns>
		public int IndexOf(ValueInterval vi)
		{
			return InnerList.IndexOf(vi);
		}


		/// <summary>
		/// Removes a specified value interval from the collection.
		/// </summary>
		/// <param name="vi">specified valueinterval to remove from the collection.</param>
		/// <returns>
		/// Nothing.
		/// </returns>
		public void Remove(ValueInterval vi)
		{
			InnerList.Remove(vi);
		}

        /// <summary>
        /// Copies collection items to specified array, starting at specified collection index.
        /// </summary>
        /// <param name="array">destination array to the copy the collection items to</param>        
        /// <param name="index">0-based index at which to start copying items from this collection</param>
        public void CopyTo(ValueInterval[] array, int index)
        {
            InnerList.CopyTo(array, index);
        }
	}
}
