using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	internal class PostValidationInheritConverter : C1.Win.GaldaZo.FlagsConverter
	{
		public PostValidationInheritConverter() : 
			base(typeof(C1.Win.GaldaZo.PostValidationInheritFlags), GaldaZoStrings.PostValidationInheritFlagDescriptions)
		{
		}
	}
	
	/// <summary>
	/// Provides data for the post-validation events.
	/// </summary>
	public class PostValidationEventArgs : EventArgs
	{
		private object _value;
		private PostValidation _postVal;
		private ErrorInfo _errorInfo;
		private bool _succeeded = true;
		
		internal PostValidationEventArgs(object text, PostValidation val, ErrorInfo errorInfo)
		{
			_value = text;
			_postVal = val;
			_errorInfo = errorInfo;
		}

		/// <summary>
		/// Gets the input value to check.
		/// </summary>
		public object Value
		{
			get { return _value; }
		}
		/// <summary>
		/// Gets current validation mode.
		/// </summary>
		public PostValidation PostValidation
		{
			get { return _postVal; }
		}
		/// <summary>
		/// Gets the detailed information about validation error(s).
		/// </summary>
		public ErrorInfo ErrorInfo
		{
			get { return _errorInfo; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the input value is considered valid.
		/// </summary>
		public bool Succeeded
		{
			get { return _succeeded; }
			set { _succeeded = value; }
		}
	}

	#region ValueInterval
	/// <summary>
	/// Represents an interval of values for PostValidation.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.ValueIntervalConverter))]
	public class ValueInterval : ICloneable, ISerializable
	{
		private InputControl _ctrl;
		private Type _type;
		private object _min, _max;
		private bool _includeMin = true, _includeMax = true;

		/// <summary>
		/// Creates and initializes a new instance of the ValueInterval class.
		/// </summary>
		public ValueInterval()
		{}

		/// <summary>
		/// Creates and initializes a new instance of the ValueInterval class
		/// with the given properties.
		/// </summary>
		/// <param name="minValue">Minimum value.</param>
		/// <param name="maxValue">Maximum value.</param>
		/// <param name="includeMin">True (default) to include the minimum value.</param>
		/// <param name="includeMax">True (default) to include the maximum value.</param>
		public ValueInterval(object minValue, object maxValue, bool includeMin, bool includeMax)
		{
			_min = minValue;
			_max = maxValue;
			_includeMin = includeMin;
			_includeMax = includeMax;
		}

		#region Serialization
		/// <summary>
		/// Deserializes an object.
		/// </summary>
		/// <param name="info">Object to deserialize.</param>
		/// <param name="context">Streaming context.</param>
		protected ValueInterval(SerializationInfo info, StreamingContext context)
		{
			// Only known names are read; unknown entries are ignored, and missing ones keep their
			// defaults.
			SerializationInfoEnumerator infos = info.GetEnumerator();

			while (infos.MoveNext())
			{
				SerializationEntry entry = infos.Current;
				switch (entry.Name)
				{
					case "MinValue":
						_min = entry.Value;
						break;
					case "MaxValue":
						_max = entry.Value;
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
			info.AddValue("MinValue", _min);
			info.AddValue("MaxValue", _max);
			info.AddValue("IncludeMin", _includeMin);
			info.AddValue("IncludeMax", _includeMax);
		}
		#endregion

		/// <summary>
		/// Creates a clone of the ValueInterval.
		/// </summary>
		/// <returns>A newly constructed ValueInterval object.</returns>
		object ICloneable.Clone()
		{
			// The clone shares the control and type, but the bound objects are the same
			// references.
			ValueInterval newone = new ValueInterval(_min, _max, _includeMin, _includeMax);
			newone._type = _type;
			newone._ctrl = _ctrl;
			return newone;
		}

		/// <summary>
		/// A data type of the minimum and maximum values.
		/// </summary>
		[Browsable(false)]
		public Type DataType
		{
			get { return _type; }
			set
			{
				if (value != _type)
				{
					// Changing the type converts existing bounds with the owning control's
					// culture, so SetControl must run before DataType is set.
					CultureInfo ci = _ctrl.GetFormatProvider();

					// The object type accepts any bound, so existing bounds are kept unconverted.
					if (!StringHelper.IsNull(_min) && !value.Equals(typeof(object)))
						_min = StringHelper.ConvertObject(_min, value, ci);
					if (!StringHelper.IsNull(_max) && !value.Equals(typeof(object)))
						_max = StringHelper.ConvertObject(_max, value, ci);
					_type = value;
					AdjustMinMax();
				}
			}
		}

		/// <summary>
		/// The minimum value of the interval. If UseMinValue is false (default), <see cref="MinValue"/>
		/// is not used and the lower bound is negative infinity.
		/// </summary>
		[C1Description("ValueInterval.MinValue", "Lower bound.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.MultitypeValueConverter))]
		[Localizable(true)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeValueEditor), typeof(UITypeEditor))]
		public object MinValue
		{
			get { return _min; }
			set
			{
				if (value != _min)
				{
					if (!StringHelper.IsNull(value))
					{
						// A bound of another type is converted to DataType; an object DataType
						// keeps the value as given.
						if (value.GetType().Equals(_type) || _type.Equals(typeof(object)))
							_min = value;
						else
							_min = StringHelper.ConvertObject(value, _type, _ctrl.GetFormatProvider());
						// Bounds set in reverse order are swapped, so MinValue 10 followed by
						// MaxValue 5 yields the interval [5,10].
						AdjustMinMax();
					}
					else
						_min = null;
				}
			}
		}

		/// <summary>
		/// This method is required for VS to enable floating tooltip with the value.
		/// </summary>
		/// <remarks>VS tries to show a tooltip with name of current object if
		/// constructed object cannot be serialized. VS2010 doesn't realize there is
		/// enough info in toolbox for serialization. This method will be used via reflection.</remarks>
		protected bool ShouldSerializeMinValue()
		{
			return UseMinValue;
		}

		/// <summary>
		/// The maximum value of the interval. If UseMaxValue is false (default), <see cref="MaxValue"/>
		/// is not used and the upper bound is positive infinity.
		/// </summary>
		[C1Description("ValueInterval.MaxValue", "Upper bound.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.MultitypeValueConverter))]
		[Localizable(true)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeValueEditor), typeof(UITypeEditor))]
		public object MaxValue
		{
			get { return _max; }
			set
			{
				if (value != _max)
				{
					if (!StringHelper.IsNull(value))
					{
						if (value.GetType().Equals(_type) || _type.Equals(typeof(object)))
							_max = value;
						else
							_max = StringHelper.ConvertObject(value, _type, _ctrl.GetFormatProvider());
						AdjustMinMax();
					}
					else
						_max = null;
				}
			}
		}

		/// <summary>
		/// This method is required for VS to enable floating tooltip with the value.
		/// </summary>
		/// <remarks>VS tries to show a tooltip with name of current object if
		/// constructed object cannot be serialized. VS2010 doesn't realize there is
		/// enough info in toolbox for serialization. This method will be used via reflection.</remarks>
		protected bool ShouldSerializeMaxValue()
		{
			return UseMaxValue;
		}

		/// <summary>
		/// True if <see cref="MinValue"/> is used, otherwise the lower bound is negative infinity.
		/// </summary>
		[C1Description("ValueInterval.UseMinValue", "If False (default), the lower bound is negative infinity.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseMinValue
		{
			get { return !StringHelper.IsNull(_min); }
			set
			{
				// Setting true has no effect; a bound counts as used only once a non-null value is
				// assigned.
				if (!value)
					_min = null;
			}
		}

		/// <summary>
		/// True if <see cref="MaxValue"/> is used, otherwise the upper bound is positive infinity.
		/// </summary>
		[C1Description("ValueInterval.UseMaxValue", "If False (default), the upper bound is positive infinity.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseMaxValue
		{
			get { return !StringHelper.IsNull(_max); }
			set
			{
				if (!value)
					_max = null;
			}
		}

		/// <summary>
		/// True (default) if the minimum value is included, otherwise the interval is open from left.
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
		/// True (default) if the maximum value is included, otherwise the interval is open from right.
		/// </summary>
		[C1Description("ValueInterval.IncludeMax", "If True (default), the upper bound is included (<=).")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool IncludeMax
		{
			get { return _includeMax; }
			set { _includeMax = value; }
		}

		private void AdjustMinMax()
		{
			// The swap needs both bounds and a comparable minimum; IncludeMin and IncludeMax are
			// not swapped with them.
			if (UseMinValue && UseMaxValue && _min is IComparable && ((IComparable)_min).CompareTo(_max) > 0)
			{
				object temp = _min;
				_min = _max;
				_max = temp;
			}
		}

		internal void SetControl(InputControl ctrl)
		{
			_ctrl = ctrl;
		}
	}
	#endregion

	#region ValueIntervalCollection
	/// <summary>
	/// Represents a collection of ValueInterval objects.
	/// </summary>
	[Editor(typeof(C1.Win.GaldaZo.Design.GenericCollectionEditor), typeof(UITypeEditor))]
	[ListBindable(false)]
	public class ValueIntervalCollection : CollectionBase
	{
		private InputControl _ctrl;
		private Type _itemType;

		internal ValueIntervalCollection(InputControl ctrl, Type itemType)
		{
			_ctrl = ctrl;
			_itemType = itemType;
		}

		/// <summary>
		/// Provides indexing to the collection.
		/// </summary>
		public ValueInterval this[int index]
		{
			get { return (ValueInterval)List[index]; }
		}

		/// <summary>
		/// Adds a range of ValueIntervals.
		/// </summary>
		/// <param name="vi">ValueInterval array to add.</param>
		public void AddRange(ValueInterval[] vi)
		{
			// Every item is bound to the control and converted to the item type before any is
			// added, so one failed conversion adds none of them.
			foreach (ValueInterval item in vi)
			{
				item.SetControl(_ctrl);
				item.DataType = _itemType;
			}
			InnerList.AddRange(vi);
		}

		/// <summary>
		/// Adds the specified ValueInterval to the collection.
		/// </summary>
		/// <param name="vi">ValueInterval to add.</param>
		public void Add(ValueInterval vi)
		{
			vi.SetControl(_ctrl);
			vi.DataType = _itemType;
			InnerList.Add(vi);
		}

		/// <summary>
		/// Inserts the specified ValueInterval into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which ValueInterval should be inserted.</param>
		/// <param name="vi">The ValueInterval to insert.</param>
		public void Insert(int index, ValueInterval vi)
		{
			vi.SetControl(_ctrl);
			vi.DataType = _itemType;
			InnerList.Insert(index, vi);
		}

		/// <summary>
		/// Called when a ValueInterval has been added to the collection.
		/// </summary>
		/// <param name="index">The index of the new ValueInterval object.</param>
		/// <param name="value">The object being added to the collection.</param>
		protected override void OnInsert(int index, object value)
		{
			// Items added through the IList interface get the same control binding and type
			// conversion as Add and Insert.
			base.OnInsert(index, value);
			ValueInterval vi = (ValueInterval)value;
			vi.SetControl(_ctrl);
			vi.DataType = _itemType;
		}

		/// <summary>
		/// Called when the value of a ValueInterval has changed.
		/// </summary>
		/// <param name="index">The index where the ValueInterval was changed.</param>
		/// <param name="oldValue">The old value of the ValueInterval object.</param>
		/// <param name="newValue">The new value of the ValueInterval object.</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);
			ValueInterval vi = (ValueInterval)newValue;
			vi.SetControl(_ctrl);
			vi.DataType = _itemType;
		}

		internal void ApplyItemType(Type itemType)
		{
			_itemType = itemType;
			foreach (object item in List)
				((ValueInterval)item).DataType = itemType;
		}

		/// <summary>
		/// Determines whether a specific ValueInterval is in the collection.
		/// </summary>
		/// <param name="vi">The ValueInterval to locate in the collection.</param>
		/// <returns>True if the ValueInterval is found in the collection; otherwise, false.</returns>
		public bool Contains(ValueInterval vi)
		{
			return (InnerList.Contains(vi));
		}

		/// <summary>
		/// Returns the zero-based index of a ValueInterval in the collection.
		/// </summary>
		/// <param name="vi">The ValueInterval to locate in the collection.</param>
		/// <returns>The zero-based index of the first occurrence of value within the entire CollectionBase,
		/// if found; otherwise, -1.</returns>
		public int IndexOf(ValueInterval vi)
		{
			return (InnerList.IndexOf(vi));
		}
		
		/// <summary>
		/// Removes a ValueInterval from the collection.
		/// </summary>
		/// <param name="vi">The ValueInterval to remove from the collection.</param>
		public void Remove(ValueInterval vi)
		{
			InnerList.Remove(vi);
		}
		
		/// <summary>
		/// Copies the elements of the collection to a one-dimensional ValueInterval array, starting at the specified index.
		/// </summary>
		/// <param name="array">The one-dimensional ValueInterval array that is the destination of the elements copied from collection.</param>
		/// <param name="index">The zero-based index in array where copying begins.</param>
		public void CopyTo(ValueInterval[] array, int index)
		{
			InnerList.CopyTo(array, index);
		}
	}
	#endregion

	#region PostValidation
	/// <summary>
	/// PostValidation contains properties determining how the input value will be
	/// checked for validity after the user completes editing (i.e. control looses focus)
	/// and the Text property is parsed.
	/// </summary>
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.GenericInheritConverter))]
	public class PostValidation : MarshalByRefObject, IDisposable, IValidatorProvider
	{
		#region IValidatorProvider implementation
		UpdateValidator IValidatorProvider.GetUpdateValidator(string propName)
		{
			return _uv;
		}
		#endregion

		private PostValidationTypeEnum _validation;
		private bool _allowDbNull = true;
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Type ItemType
		{
			get
			{
				return itemType;
			}
		}
		internal Type itemType = typeof(string);
		private Array _validValues = Array.CreateInstance(typeof(string), 0);
		private Hashtable _htValValues = new Hashtable();
		private Array _valuesExcluded = Array.CreateInstance(typeof(string), 0);
		private Hashtable _htExcValues = new Hashtable();
		private ValueIntervalCollection _intervals;
		private Hashtable _htIntervals = new Hashtable();
		private PostValidationInheritFlags _inherit = PostValidationInheritFlags.All;
		private UpdateValidator _uv;
		private ValidationHandler _validating;
		private ValidationHandler _validated;
		private bool _caseSensitive;
		private InputControl _ctrl;
		private string _errMsg = "";

		internal PostValidation(Control ctrl, ValidationHandler validating, ValidationHandler validated)
		{
			if (!(ctrl is InputControl))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			_uv = FlagsConverter.NewUpdateValidator(this, "Inherit");

			_ctrl = (InputControl)ctrl;
			_intervals = new ValueIntervalCollection(_ctrl, typeof(string));
			_validating = validating;
			_validated = validated;
        }

		void IDisposable.Dispose()
		{			
		}

		ValueIntervalCollection CloneIntervals(ValueIntervalCollection source, Type type)
		{
			ValueIntervalCollection res = new ValueIntervalCollection(_ctrl, type);
			foreach (ValueInterval vi in source)
				res.Add((ValueInterval)((ICloneable)vi).Clone());
			return res;
		}

		/// <summary>
		/// Unless an IController is used, the values, exclusions and intervals for the old type are
		/// stored per type, and those stored for the new type are restored, so switching back
		/// recovers earlier settings.
		/// </summary>
		internal void ChangeItemType(Type value, bool usesIController)
		{
			if (value != itemType)
			{
				if (!usesIController)
				{
					_htValValues[itemType] = _validValues;
					_htExcValues[itemType] = _valuesExcluded;
					_htIntervals[itemType] = _intervals;

					_validValues = _htValValues[value] as Array;
					if (_validValues == null)
						_validValues = Array.CreateInstance(value, 0);
					_valuesExcluded = _htExcValues[value] as Array;
					if (_valuesExcluded == null)
						_valuesExcluded = Array.CreateInstance(value, 0);
					if (_intervals != null && _htIntervals[value] == null)
					{
						try
						{
							// A copy is converted, so the collection saved for the old type keeps
							// its bounds. If it cannot be converted to the new type, a new empty
							// one is used.
							_intervals = CloneIntervals(_intervals, value);
						}
						catch
						{
							_intervals = null;
						}
					}
					else
						_intervals = _htIntervals[value] as ValueIntervalCollection;
					if (_intervals == null)
						_intervals = new ValueIntervalCollection(_ctrl, value);
				}
				else
				{
					// Only empty arrays are recreated with the new element type; non-empty arrays
					// keep their old contents and element type.
					if (_validValues.GetLength(0) == 0)
						_validValues = Array.CreateInstance(value, 0);
					if (_valuesExcluded.GetLength(0) == 0)
						_valuesExcluded = Array.CreateInstance(value, 0);
					_intervals.ApplyItemType(value);
				}
				itemType = value;
			}
		}

		/// <summary>
		/// This option specifies the policy used by the control to check for validity
		/// after the user completes editing.
		/// </summary>
		[C1Description("PostValidation.Validation", "Validation method.")]
		[DefaultValue(PostValidationTypeEnum.ValuesAndIntervals)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public PostValidationTypeEnum Validation
		{
			get { return _validation; }
			set { _validation = value; }
		}

		/// <summary>
		/// This field determines whether it is possible to enter DbNull value in the control.
		/// The DbNull value is support by the control through InputText property only, and usually
		/// is used for data-binding. Entering empty text in the control results in InputText = DbNull.Value.
		/// If you wish to disable DbNull values, enter some default value while AllowDbNull is False.
		/// </summary>
		[C1Description("PostValidation.AllowDbNull", "Determines whether it is possible to enter DbNull value in the control.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AllowDbNull
		{
			get { return _allowDbNull; }
			set { _allowDbNull = value; }
		}

		/// <summary>
		/// Gets/sets a value that specifies how child-properties values are inherited
		/// from corresponding control properties. For example, the "inherit self" value
		/// means "inherit those child-properties that had not been explicitly set before".
		/// </summary>
		[C1Description("PostValidation.Inherit", "Manages inheritance of the PostValidation properties from the host control properties.")]
		[DefaultValue(PostValidationInheritFlags.All)]
		[ParenthesizePropertyName(true)]
		[RefreshProperties(RefreshProperties.All)]
		[Browsable(false)]
		[Localizable(true)]
		public PostValidationInheritFlags Inherit
		{
			get { return _inherit; }
			set 
			{
				if (_uv.ProcessUpdate(_inherit, value))
					_inherit = value;
			}
		}

		/// <summary>
		/// Gets/sets a value that specifies whether the input value must match value case.
		/// </summary>
		[C1Description("PostValidation.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool CaseSensitive
		{
			get 
			{
				// While the CaseSensitive flag is inherited, the host control's setting wins, and
				// the stored field is ignored; setting the property clears the flag.
				if ((_inherit & PostValidationInheritFlags.CaseSensitive) != 0)
					return _ctrl.IsCaseSensitive();
				return _caseSensitive; 
			}
			set 
			{ 
				_caseSensitive = value; 
				_inherit &= ~PostValidationInheritFlags.CaseSensitive;
			}
		}
		/// <summary>
		/// This method is required for VS to enable floating tooltip with the value.
		/// </summary>
		/// <remarks>VS tries to show a tooltip with name of current object if
		/// constructed object cannot be serialized. VS2010 doesn't realize there is
		/// enough info in toolbox for serialization. This method will be used via reflection.</remarks>
		protected bool ShouldSerializeCaseSensitive()
		{
			// Serialized only when set explicitly and different from the host control's value.
			return  (_inherit & PostValidationInheritFlags.CaseSensitive) == 0 &&
				_caseSensitive != _ctrl.IsCaseSensitive();
		}
		/// <summary>
		/// This method is required for VS to correctly reset the value.
		/// </summary>
		/// <remarks>VS requires that every property with gray collapsable 
		/// tree within property grid should have ResetXXX() method for doing
		/// reset invokation. This method will be used via reflection.</remarks>
		protected void ResetCaseSensitive()
		{
			_caseSensitive = _ctrl.IsCaseSensitive();
			_inherit |= PostValidationInheritFlags.CaseSensitive;
		}

		/// <summary>
		/// Error message used in displaying error and filling the exception.
		/// </summary>
		[C1Description("PostValidation.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string ErrorMessage
		{
			get 
			{
				if ((_inherit & PostValidationInheritFlags.ErrorMessage) != 0)
					return _ctrl.GetErrorMessage();
				return _errMsg; 
			}
			set 
			{ 
				// Null is stored as an empty string, so ErrorMessage never returns null once it is
				// set explicitly.
				_errMsg = value != null ? value : ""; 
				_inherit &= ~PostValidationInheritFlags.ErrorMessage;
			}
		}
		/// <summary>
		/// This method is required for VS to enable floating tooltip with the value.
		/// </summary>
		/// <remarks>VS tries to show a tooltip with name of current object if
		/// constructed object cannot be serialized. VS2010 doesn't realize there is
		/// enough info in toolbox for serialization. This method will be used via reflection.</remarks>
		protected bool ShouldSerializeErrorMessage()
		{
			return (_inherit & PostValidationInheritFlags.ErrorMessage) == 0 &&
				!StringHelper.IsNullOrEmpty(_errMsg);
		}
		/// <summary>
		/// This method is required for VS to correctly reset the value.
		/// </summary>
		/// <remarks>VS requires that every property with gray collapsable 
		/// tree within property grid should have ResetXXX() method for doing
		/// reset invokation. This method will be used via reflection.</remarks>
		protected void ResetErrorMessage()
		{
			_errMsg = "";
			_inherit |= PostValidationInheritFlags.ErrorMessage;
		}

		/// <summary>
		/// This property is an array of candidate values for an input.
		/// </summary>
		[C1Description("PostValidation.Values", "Predefined values used for matching the input value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(true)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeArrayEditor), typeof(UITypeEditor))]
		public Array Values
		{
			get { return _validValues; }
			set { _validValues = value; }
		}
		/// <summary>
		/// This method is required for VS to enable floating tooltip with the value.
		/// </summary>
		/// <remarks>VS tries to show a tooltip with name of current object if
		/// constructed object cannot be serialized. VS2010 doesn't realize there is
		/// enough info in toolbox for serialization. This method will be used via reflection.</remarks>
		protected bool ShouldSerializeValues()
		{
			return _validValues.GetLength(0) > 0;
		}

		/// <summary>
		/// This property is an array of values that are not permitted as input.
		/// </summary>
		[C1Description("PostValidation.ValuesExcluded", "List of values that are not permitted as input value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(true)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeArrayEditor), typeof(UITypeEditor))]
		public Array ValuesExcluded
		{
			get { return _valuesExcluded; }
			set { _valuesExcluded = value; }
		}
		/// <summary>
		/// This method is required for VS to enable floating tooltip with the value.
		/// </summary>
		/// <remarks>VS tries to show a tooltip with name of current object if
		/// constructed object cannot be serialized. VS2010 doesn't realize there is
		/// enough info in toolbox for serialization. This method will be used via reflection.</remarks>
		protected bool ShouldSerializeValuesExcluded()
		{
			return _valuesExcluded.GetLength(0) > 0;
		}

		/// <summary>
		/// This property is an array of candidate value intervals for an input.
		/// </summary>
		[C1Description("PostValidation.Intervals", "Collection of intervals. The input value must belong to one of these intervals.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public ValueIntervalCollection Intervals
		{
			get { return _intervals; }
		}
		/// <summary>
		/// This method is required for VS to enable floating tooltip with the value.
		/// </summary>
		/// <remarks>VS tries to show a tooltip with name of current object if
		/// constructed object cannot be serialized. VS2010 doesn't realize there is
		/// enough info in toolbox for serialization. This method will be used via reflection.</remarks>
		protected bool ShouldSerializeIntervals()
		{
			return _intervals.Count > 0;
		}

		/// <summary>
		/// Resets all PostValidation properties to its default values.
		/// </summary>
		public void Reset()
		{
			// The arrays are recreated with the current item type.
			_inherit = PostValidationInheritFlags.All;
			_allowDbNull = true;
			_validation = PostValidationTypeEnum.ValuesAndIntervals;
			_validValues = Array.CreateInstance(itemType, 0);
			_valuesExcluded = Array.CreateInstance(itemType, 0);
			_intervals.Clear();
			_errMsg = "";
			_caseSensitive = false;
		}

		/// <summary>
		/// This method determines whether given input value is valid according to specified validation rules.
		/// </summary>
		/// <param name="value">Input value to validate.</param>
		/// <param name="errorInfo">Detailed information on why validation failed.</param>
		/// <returns>True if the value is valid; otherwise, false.</returns>
		public bool ValidateValuesAndIntervals(object value, ErrorInfo errorInfo)
		{
			// A null or DBNull value skips every list and interval check, so AllowDbNull alone
			// decides the result; an empty value passes only when it is allowed.
			if (StringHelper.IsNull(value))
			{
				// An existing message in errorInfo is never overwritten, so the first failing rule
				// keeps its text; the same rule applies at every later point that records an
				// error.
				if (!_allowDbNull && errorInfo != null && StringHelper.IsNullOrEmpty(errorInfo.ErrorMessage))
					errorInfo.ErrorMessage = GaldaZoStrings.errDbNullNotAllowed;
				return _allowDbNull;
			}

			IComparable iVal = null;
			string sVal = null;
			CompareOptions co = CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase;
			CompareInfo compInfo = null;

			if (itemType != typeof(string))
			{
				// A non-string item type that cannot be compared can only pass when no values,
				// exclusions or intervals are configured, since none of them could be checked.
				if (itemType.GetInterface("IComparable") == null)
					return _validValues.GetLength(0) == 0 && _valuesExcluded.GetLength(0) == 0 && _intervals.Count == 0;
				else
				{
					try
					{
						// The input is converted to the item type with the control's culture, so
						// "1,5" can become 1.5 under a culture that uses a comma decimal
						// separator. Only FormatException and OverflowException are caught here;
						// any other conversion exception reaches the caller.
						iVal = (IComparable)Convert.ChangeType(value, itemType, _ctrl.GetFormatProvider());
					}
					catch (Exception e) when (e is FormatException || e is OverflowException)
					{
						if (errorInfo != null && StringHelper.IsNullOrEmpty(errorInfo.ErrorMessage))
							errorInfo.ErrorMessage = GaldaZoStrings.errValuesIntervalsError;
						return false;
					}
				}
			}
			else
			{
				sVal = value.ToString();
				// Strings are compared with the culture's CompareInfo, not ordinal comparison, so
				// "b" sorts between "a" and "c" under the culture's collation rules, and case is
				// ignored unless CaseSensitive is true.
				compInfo = _ctrl.GetFormatProvider().CompareInfo;
			}

			// check if is in list of forbidden values
			bool found = false;
			int cnt = _valuesExcluded.GetLength(0);
			object arrValue;
			if (itemType != typeof(string))
			{
				for (int i = 0; i < cnt; i++)
				{
					arrValue = _valuesExcluded.GetValue(i);
					// Null entries in the exclusion array are skipped, so a blank row in the
					// designer array never matches anything.
					if (!StringHelper.IsNull(arrValue) && iVal.CompareTo(arrValue) == 0)
					{
						found = true;
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < cnt; i++)
				{
					arrValue = _valuesExcluded.GetValue(i);
					if (!StringHelper.IsNull(arrValue) && compInfo.Compare(sVal, (string)arrValue, co) == 0)
					{
						found = true;
						break;
					}
				}
			}

			if (found)
			{
				if (errorInfo != null && StringHelper.IsNullOrEmpty(errorInfo.ErrorMessage))
					errorInfo.ErrorMessage = GaldaZoStrings.errForbiddenValue;
				return false;
			}

			// check validity - against predefined values
			cnt = _validValues.GetLength(0);
			// With no allowed values and no intervals, every value not excluded passes.
			if (cnt == 0 && _intervals.Count == 0)
				return true;
			if (itemType != typeof(string))
			{
				for (int i = 0; i < cnt; i++)
				{
					arrValue = _validValues.GetValue(i);
					if (!StringHelper.IsNull(arrValue) && iVal.CompareTo(arrValue) == 0)
						return true;
				}

				// check validity - interval 
				for (int i = 0; i < _intervals.Count; i++)
				{
					ValueInterval vi = _intervals[i];
					// An interval acts as an OR across the collection: the value passes on the
					// first interval that contains it. For example, with [1,5] and (10,20], the
					// value 10 fails both intervals while 15 passes the second. An interval with
					// neither bound set accepts every value.
					if (vi.UseMinValue)
					{
						int test = iVal.CompareTo(vi.MinValue);
						// A closed bound accepts equality; an open bound (IncludeMin false)
						// rejects a value equal to the minimum.
						if (test < 0 || (!vi.IncludeMin && test == 0))
							continue;
					}
					if (vi.UseMaxValue)
					{
						int test = iVal.CompareTo(vi.MaxValue);
						if (test > 0 || (!vi.IncludeMax && test == 0))
							continue;
					}
					return true; // value matches interval - it's Ok
				}
			}
			else
			{
				int tmp;
				for (int i = 0; i < cnt; i++)
				{
					arrValue = _validValues.GetValue(i);
					if (!StringHelper.IsNull(arrValue) && compInfo.Compare(sVal, (string)arrValue, co) == 0)
						return true;
				}

				// check validity - interval 
				for (int i = 0; i < _intervals.Count; i++)
				{
					ValueInterval vi = _intervals[i];
					if (vi.UseMinValue)
					{
						// String interval bounds are compared in collation order, so "apple" lies
						// within ["a","b"] while "b1" lies outside it when the maximum is
						// included.
						tmp = compInfo.Compare(sVal, (string)vi.MinValue, co);
						if (tmp < 0 || (!vi.IncludeMin && tmp == 0))
							continue;
					}

					if (vi.UseMaxValue)
					{
						tmp = compInfo.Compare(sVal, (string)vi.MaxValue, co);
						if (tmp > 0 || (!vi.IncludeMax && tmp == 0))
							continue;
					}
					return true; // value matches interval - it's Ok
				}
			}

			// Reaching this point means the value is not excluded but matched neither an allowed
			// value nor an interval.
			if (errorInfo != null && StringHelper.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errValuesIntervalsError;
			return false;
		}

		/// <summary>
		/// This method controls the post-validation process, the post-validating event firing and
		/// determines whether given input value is valid according to specified validation rules.
		/// </summary>
		/// <param name="value">Input value to validate.</param>
		/// <param name="errorInfo">Detailed information on why validation failed.</param>
		/// <returns>True if the value is valid; otherwise, false.</returns>
		public bool Validate(object value, ErrorInfo errorInfo)
		{
			// Validation that is neither ValuesAndIntervals nor PostValidatingEvent leaves retval
			// false, so such values fail and raise no validated event.
			bool retval = false;
			switch (_validation)
			{
				case PostValidationTypeEnum.ValuesAndIntervals:
					retval = ValidateValuesAndIntervals(value, errorInfo);
					break;

				case PostValidationTypeEnum.PostValidatingEvent:
				{
					PostValidationEventArgs e = new PostValidationEventArgs(value, this, errorInfo);
					// A disallowed DBNull is marked failed before the handler runs, but the
					// validating handler may still set Succeeded back to true and accept it.
					if (value is DBNull && !_allowDbNull)
					{
						if (errorInfo != null && StringHelper.IsNullOrEmpty(errorInfo.ErrorMessage))
							errorInfo.ErrorMessage = GaldaZoStrings.errDbNullNotAllowed;
						e.Succeeded = false;
					}
					// The validated handler runs only after validating reports success, and it
					// sees the same event arguments, including any error message already recorded.
					_validating.Invoke(e);
					if (e.Succeeded)
						_validated.Invoke(e);
					else if (errorInfo != null && StringHelper.IsNullOrEmpty(errorInfo.ErrorMessage))
						errorInfo.ErrorMessage = GaldaZoStrings.errPostValidationError;
					return e.Succeeded;
				}
			}

			if (retval)
				_validated.Invoke(new PostValidationEventArgs(value, this, errorInfo));
			else if (errorInfo != null && StringHelper.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errPostValidationError;
			return retval;
		}
	}
	#endregion
}
