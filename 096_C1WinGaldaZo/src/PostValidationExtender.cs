using System;
using System.Collections.Generic;


using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.InteropServices;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration.Assemblies;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using CultureInfo = System.Globalization.CultureInfo;
using Regex = System.Text.RegularExpressions.Regex;
using Math = System.Math;
using Type = System.Type;
using Array = System.Array;


namespace C1.Win.GaldaZo
{
	internal class PostValidationInheritConverter : FlagsConverter
	{
		/// <summary>Initializes new instance of PostValidationInheritConverter class.</summary>
		public PostValidationInheritConverter() :
			base(typeof(PostValidationInheritFlags), GaldaZoStrings.flagsPostValidationInherit)
		{
		}
	}

	/// <summary>The C1.Win.GaldaZo.PostValidationEventArgs class represents the event arguments passed to the custom method when performing manually adjusted post-validation.</summary>
	public class PostValidationEventArgs : EventArgs
	{
		private object	 _value;
		private PostValidation _postValidation;
		private ErrorInfo		_errorInfo;
		private bool		_isValid = true;

		/// <summary>Initializes new instance of PostValidationEventArgs class.</summary>
		internal PostValidationEventArgs(object value, PostValidation postValidation, ErrorInfo errorInfo)
		{
			_value	 = value;
			_postValidation = postValidation;
			_errorInfo = errorInfo;
		}

		///<summary>The value to be validated.</summary>
		///<remarks>Use this property to obtain the value to be validated. For example, you can use the value to decide whether to change
		/// the Succeeded property value to False if the value is not good.
		///</remarks>
		public object Value
		{
			get { return _value; }
		}

		///<summary>The PostValidation object.</summary>
		///<remarks>Using this property, you can access the PostValidation object inside the PostValidation event handling routine. The
		/// main reason to do so is to set the PostValidation.ErrorMessage, in which case the event argument ErrorInfo should be ignored.
		/// Another and more general reason is to avoid the compiler warning that the argument is unused in the case you do not intend to
		/// use the ErrorInfo at all.
		///</remarks>
		public PostValidation PostValidation
		{
			get { return (_postValidation); }
		}

		///<summary>The ErrorInfo object.</summary>
		///<remarks>This property or the property PostValidation may be used to set the error message in the event handling method, see
		/// remarks for the property PostValidation.
		///</remarks>
		public ErrorInfo ErrorInfo
		{
			get { return (_errorInfo); }
		}
		
		///<summary>Validation can be succeeded or failed. It is the responsibility of the event handler to set the Succeeded flag.</summary>
		///<remarks>The responsibility of the event handler is also to check the Value against whatever criteria it may have, to take into
		/// account the property AllowDbNull regarding DBNull.Value, and to set the property Succeeded to True or False, depending on the result.
		///</remarks>
		public bool Succeeded 
		{
			get { return _isValid; }
			set { _isValid = value; }
		}
	}

	/// <summary>Interval of values used by the PostValidation property.</summary>
	[SerializableAttribute]
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.ValueIntervalConverter))]
	public class ValueInterval : ICloneable, ISerializable
	{
		private Type				_dataType = null;
		private object				_minValue = null;
		private object				_maxValue = null;
		private IGaldaZoControl		_control = null;
		private bool				_includeMin = true;
		private bool				_includeMax = true;

		/// <summary>Initializes new instance of ValueInterval class.</summary>
		public ValueInterval() { }

		/// <summary>Initializes new instance of ValueInterval class.</summary>
		public ValueInterval(object minValue, object maxValue, bool includeMin, bool includeMax)
		{
			_minValue = minValue;
			_maxValue = maxValue;
			_includeMin = includeMin;
			_includeMax = includeMax;
		}

		// implements ISerializable interface
		protected ValueInterval(SerializationInfo info, StreamingContext context)
		{
			// Entries are matched by name, so unknown entries are ignored and a missing one keeps
			// the field's default.
			SerializationInfoEnumerator enumerator = info.GetEnumerator();
			while(enumerator.MoveNext())
			{
				SerializationEntry se = enumerator.Current;
				switch(se.Name)
				{
					case "MinValue":
						_minValue = se.Value;
						break;
					case "MaxValue":
						_maxValue = se.Value;
						break;
					case "IncludeMin":
						_includeMin = (bool)se.Value;
						break;
					case "IncludeMax":
						_includeMax = (bool)se.Value;
						break;
				}
			}
		}

		// implements ISerializable interface
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("MinValue", _minValue);
			info.AddValue("MaxValue", _maxValue);
			info.AddValue("IncludeMin", _includeMin);
			info.AddValue("IncludeMax", _includeMax);
		}

		object ICloneable.Clone()
		{
			// The clone shares the data type and control and copies the bound objects by
			// reference.
			return new ValueInterval(_minValue, _maxValue, _includeMin, _includeMax) { _dataType = _dataType, _control = _control};
		}

		//--------------------------------------------------------------------------
		// Properties
		//--------------------------------------------------------------------------
		/// <summary>Set by the "host", used to convert values.</summary>
		[Browsable(false)]
		public System.Type DataType
		{
			get { return _dataType; }
			set 
			{
				if (value != _dataType) 
				{
				    // _control must be set through SetInputControl before DataType changes, since
				    // the culture used for conversion comes from it. Bounds are left unconverted
				    // when the type is object.
				    CultureInfo culture = _control.GetCultureInfo();
					if (!Util.IsObjectDbNull(_minValue) && !value.Equals(typeof(object)))
						_minValue = Util.ChangeType(_minValue, value, culture);
					if (!Util.IsObjectDbNull(_maxValue) && !value.Equals(typeof(object)))
						_maxValue = Util.ChangeType(_maxValue, value, culture);
					_dataType = value;
					FixMinMax();
				}
			}
		}

		///<summary>Lower bound.</summary>
		///<remarks>Cannot be set to DBNull.Value. For excluding any value, one can set UseMinValue or UseMaxValue to False,
		/// or IncludeMin or IncludeMax to False.</remarks>
		[
		TypeConverter(typeof(MultitypeValueConverter)),
		Editor(typeof(MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor)),
		C1Description("ValueInterval.MinValue", "Lower bound."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public object MinValue
		{
			get { return _minValue; }
			set 
			{
				if (value != _minValue) 
				{
					if (!Util.IsObjectDbNull(value))
					{
						// When no data type is set yet, the type already matches, or the data type
						// is object, the value is stored as given; otherwise it is converted with
						// the control's culture, which can throw.
						if (_dataType == null || value.GetType().Equals(_dataType) || _dataType.Equals(typeof(object)))
							_minValue = value;
						else
							_minValue = Util.ChangeType(value, _dataType, _control.GetCultureInfo());
						// Keeps min not greater than max by swapping them when both are set, so
						// entering bounds in either order gives the same interval, e.g. min 10 and
						// max 1 become 1 and 10.
						FixMinMax();
					}
					else
						_minValue = null;
				}
			}
		}
		///<exclude/>
		protected bool ShouldSerializeMinValue()
		{
			return UseMinValue;
		}

		///<summary>Upper bound.</summary>
		///<remarks>Cannot be set to DBNull.Value. For excluding any value, one can set UseMinValue or UseMaxValue to False,
		/// or IncludeMin or IncludeMax to False.</remarks>
		[
		TypeConverter(typeof(MultitypeValueConverter)),
		Editor(typeof(MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor)),
		C1Description("ValueInterval.MaxValue", "Upper bound."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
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
							_maxValue = value;
						else
							_maxValue = Util.ChangeType(value, _dataType, _control.GetCultureInfo());
						FixMinMax();
					}
					else
						_maxValue = null;
				}
			}
		}
		///<exclude/>
		protected bool ShouldSerializeMaxValue()
		{
			return UseMaxValue;
		}

		///<summary>If False (default), the lower bound is negative infinity.</summary>
		[
		DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("ValueInterval.UseMinValue", "If False (default), the lower bound is negative infinity.")
		]
		public bool UseMinValue
		{
			// A bound is "used" exactly when it is not DBNull or null; UseMinValue = true does
			// nothing by itself, because a value must be assigned.
			get { return !Util.IsObjectDbNull(_minValue); }
			set
			{
				if (!value) 
					_minValue = null;
			}
		}

		///<summary>If False (default), the upper bound is positive infinity.</summary>
		[
		DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("ValueInterval.UseMaxValue", "If False (default), the upper bound is positive infinity.")
		]
		public bool UseMaxValue
		{
			get { return !Util.IsObjectDbNull(_maxValue); }
			set 
			{
				if (!value) 
					_maxValue = null;
			}
		}

		///<summary>If True (default), the lower bound is included (>=).</summary>
		[
		DefaultValue(true),
		Localizable(true),
		C1Description("ValueInterval.IncludeMin", "If True (default), the lower bound is included (>=).")
		]
		public bool IncludeMin
		{
			get { return _includeMin; }
			set { _includeMin = value; }
		}

		///<summary>If True (default), the upper bound is included (&lt;=).</summary>
		[
		DefaultValue(true),
		Localizable(true),
		C1Description("ValueInterval.IncludeMax", "If True (default), the upper bound is included (<=).")
		]
		public bool IncludeMax
		{
			get { return _includeMax; }
			set { _includeMax = value; }
		}

		//--------------------------------------------------------------------------
		// Methods
		//--------------------------------------------------------------------------
		private void FixMinMax()
		{
			// Only compares when both bounds are set and the minimum implements IComparable;
			// mismatched types may make CompareTo throw.
			if (UseMinValue && UseMaxValue && _minValue is IComparable && ((IComparable)_minValue).CompareTo(_maxValue) > 0)
			{
				object temp = _minValue;
				_minValue = _maxValue;
				_maxValue = temp;
			}
		}

		internal void SetInputControl(IGaldaZoControl galdaZoControl)
		{
			_control = galdaZoControl;
		}
	}

	/// <summary>
	/// Holds value intervals for PostValidation property.
	/// </summary>
	[Editor(typeof(GenericCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[ListBindable(false)]
	public class ValueIntervalCollection : CollectionBase
	{
		private Type _itemType;
		private IGaldaZoControl _galdaZoControl;

		internal ValueIntervalCollection(IGaldaZoControl galdaZoControl, Type itemType)
		{
			_galdaZoControl = galdaZoControl;
			_itemType = itemType;
		}

		///<exclude/>
		public ValueInterval this[int index] 
		{ 
			get { return (ValueInterval)List[index]; }
		}

		/// <summary>Adds range of ValueInterval objects.</summary>
		public void AddRange(ValueInterval[] c)
		{
			foreach (ValueInterval interval in c)
			{
				// Each interval gets the owning control before DataType is set, because the
				// DataType setter reads the control's culture.
				interval.SetInputControl(_galdaZoControl);
				interval.DataType = _itemType;
			}
			InnerList.AddRange(c);
		}

		/// <summary>Adds ValueInterval object.</summary>
		public void Add(ValueInterval vi)
		{
			vi.SetInputControl(_galdaZoControl);
			vi.DataType = _itemType;
			InnerList.Add(vi);
		}

		/// <summary>Inserts ValueInterval object to the specified position.</summary>
		public void Insert(int index, ValueInterval vi)
		{
			vi.SetInputControl(_galdaZoControl);
			vi.DataType = _itemType;
			InnerList.Insert(index, vi);
		}

		///<exclude/>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert (index, value);
			ValueInterval vi = (ValueInterval)value;
			vi.SetInputControl(_galdaZoControl);
			vi.DataType = _itemType;
			// Refreshes the designer's property grid, when one is open, so edits made in the
			// collection editor show at once.
			if (GenericCollectionEditor.PG != null)
				GenericCollectionEditor.PG.Refresh();
		}

		///<exclude/>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet (index, oldValue, newValue);
			ValueInterval vi = (ValueInterval)newValue;
			vi.SetInputControl(_galdaZoControl);
			vi.DataType = _itemType;
		}

		/// <exclude/>
		internal void SetNewItemType(Type itemType)
		{
			// The new type is stored first, then every existing interval converts its bounds; a
			// conversion failure propagates to the caller.
			_itemType = itemType;
			foreach (object val in List)
				((ValueInterval)val).DataType = itemType;
		}

		/// <summary>Determines whether specified ValueInterval object belongs to the collection.</summary>
		public bool Contains(ValueInterval vi)
		{
			return InnerList.Contains(vi);
		}

		/// <summary>Finds specified ValueInterval object in the collection.</summary>
		public int IndexOf(ValueInterval vi)
		{
			return InnerList.IndexOf(vi);
		}

		/// <summary>Deletes specified ValueInterval object from the collection.</summary>
		public void Remove(ValueInterval vi)
		{
			InnerList.Remove(vi);
		}

		/// <summary>Copies collection to the specified array.</summary>
		public void CopyTo(ValueInterval[] array, int index)
		{
			InnerList.CopyTo(array, index);
		}
	}

	/// <summary>
	/// The C1.Win.GaldaZo.PostValidation class is used by the following C1.Win.GaldaZo controls: C1DateEdit, C1NumericEdit, C1CurrencyEdit, C1MaskEdit.
	/// Acting in a way similar to an event procedure, the PostValidation class has three validation options: values, intervals ,and a custom method.
	/// Validation by values and intervals stands for checking the user-entered value. In the method by which post-validation is performed, an entered
	/// value is compared with the intervals that are specified within the ValueIntervals collection property.  When an entered input value
	/// matches any interval, the entered value is considered to be valid.
	/// </summary>
	[TypeConverter(typeof(GenericInheritConverter))]
	public class PostValidation : MarshalByRefObject, IDisposable, IFlagsUpdateValidatorHost
	{
		private PostValidationTypeEnum	_validationType = PostValidationTypeEnum.ValuesAndIntervals;
		private bool				_allowDbNull = true;
		private System.Array		_values = Array.CreateInstance(typeof(string), 0);
		private Hashtable			_valuesH = new Hashtable();
		private System.Array		_valuesExcluded = Array.CreateInstance(typeof(string), 0);
		private Hashtable			_valuesExcludedH = new Hashtable();
		private ValueIntervalCollection	_intervals = null;
		private Hashtable			_intervalsH = new Hashtable();
		internal System.Type		_itemType = typeof(string);
		private PostValidationInheritFlags _inherit = PostValidationInheritFlags.All;
		private IFlagsUpdateValidator	_inheritUpdateValidator = null;
		private string				_errorMessage = "";
		private bool				_caseSensitive = false;
		private PostValidationDelegate	_postValidatingDelegate;
		private PostValidationDelegate	_postValidatedDelegate;
		private IGaldaZoControl		_galdaZoControl;

		///<exclude/>
		internal PostValidation(Control control, PostValidationDelegate validatingDelegate, PostValidationDelegate validatedDelegate) : base()
		{
			// The control must implement IGaldaZoControl, because culture, case sensitivity and
			// the inherited error message are all read from it.
			if (!(control is IGaldaZoControl))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

			_inheritUpdateValidator = FlagsConverter.NewUpdateValidator(this, "Inherit");
			_galdaZoControl = (IGaldaZoControl)control;
			_intervals = new ValueIntervalCollection(_galdaZoControl, typeof(string));
			_postValidatingDelegate = validatingDelegate;
			_postValidatedDelegate = validatedDelegate;
		}

		void IDisposable.Dispose()
		{
			// Nothing to do
		}

		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
		{
			return _inheritUpdateValidator;
		}

		internal void SetItemType(System.Type itemType, bool initStage)
		{
			if (itemType != _itemType)
			{
				if (!initStage)
				{
					// Lists and intervals for the old type are kept per type, so switching back to
					// an earlier item type restores its settings instead of losing them.
					_valuesH[_itemType] = _values;
					_valuesExcludedH[_itemType] = _valuesExcluded;
					_intervalsH[_itemType] = _intervals;
					_values = _valuesH[itemType] as System.Array;
					if (_values == null)
						_values = Array.CreateInstance(itemType, 0);
					_valuesExcluded = _valuesExcludedH[itemType] as System.Array;
					if (_valuesExcluded == null)
						_valuesExcluded = Array.CreateInstance(itemType, 0);
					if (_intervals != null)
					{
						try
						{
							// Converting existing interval bounds to the new type can throw; in
							// that case a collection kept earlier for the new type is used
							// instead, or a new empty one below.
							_intervals.SetNewItemType(itemType);
						}
						catch 
						{
							_intervals = _intervalsH[itemType] as ValueIntervalCollection;
						}
					}
					else
						_intervals = _intervalsH[itemType] as ValueIntervalCollection;
					if (_intervals == null)
						_intervals = new ValueIntervalCollection(_galdaZoControl, itemType);
				}
				else
				{
					// During initialization only empty arrays are re-created with the new element
					// type; non-empty arrays loaded by the designer are kept as they are.
					if (_values.GetLength(0) == 0)
						_values = Array.CreateInstance(itemType, 0);
					if (_valuesExcluded.GetLength(0) == 0)
						_valuesExcluded = Array.CreateInstance(itemType, 0);
					_intervals.SetNewItemType(itemType);
				}
				_itemType = itemType;
			}
		}

		///<summary>Validation method.</summary>
		/// <remarks>Default is one of standard methods, i.e. the ability to use DataValidator.Values and/or DataValidator.Intervals.
		/// PostValidatingEvent method raises event RowValidate.
		///</remarks>
		[
		DefaultValue(PostValidationTypeEnum.ValuesAndIntervals),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true),
		C1Description("PostValidation.Validation", "Validation method.")
		]
		public PostValidationTypeEnum Validation
		{
			get { return _validationType; }
			set { _validationType = value; }
		}

		///<summary>Determines whether it is possible to enter DbNull value in the control.</summary>
		///<remarks>When property AllowDbNull is False, and the entered value is DbNull, and the control tries to do post-validation,
		/// the validation fails.
		///</remarks>
		[
		DefaultValue(true),
		RefreshProperties(RefreshProperties.Repaint),
		C1Description("PostValidation.AllowDbNull", "Determines whether it is possible to enter DbNull value in the control.")
		]
		public bool AllowDbNull
		{
			get { return _allowDbNull; }
			set { _allowDbNull = value; }
		}

		///<summary>Manages inheritance of the PostValidation properties from the host control properties.</summary>
		///<remarks>If the corresponding flag is set to False, the following PostValidation properties are used instead of
		/// the corresponding control properties:
		/// <list type='table'>
		///		<itemheader><term>PostValidation property</term>
		///		<description>Control property</description></itemheader>
		///		<item><term>CaseSensitive</term><description>CaseSensitive</description></item>
		///		<item><term>ErrorMessage</term><description>ErrorMessage, except for error messages in post-validation</description></item>
		/// </list></remarks>
		[
		Browsable(false),
		DefaultValue(PostValidationInheritFlags.All),
		RefreshProperties(RefreshProperties.All),
		ParenthesizePropertyName(true),
		Localizable(true),
		C1Description("PostValidation.Inherit", "Manages inheritance of the PostValidation properties from the host control properties.")
		]
		public PostValidationInheritFlags Inherit
		{
			get { return _inherit; }
			set
			{
				// The inherit flags change only when the update validator accepts the new
				// combination.
				if (_inheritUpdateValidator.NeedsUpdate(_inherit, value))
					_inherit = value;
			}
		}

		///<summary>True if string comparisons are case-sensitive; otherwise, False.</summary>
		/// <remarks>Property Inherit must be set to False in order to make this property values be used.</remarks>
		[
		Localizable(true),
		RefreshProperties(RefreshProperties.Repaint),
		C1Description("PostValidation.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")
		]
		public bool CaseSensitive
		{
			get
			{
				// While the CaseSensitive inherit flag is set, the control's setting wins and the
				// local field is ignored.
				if ((_inherit & PostValidationInheritFlags.CaseSensitive) != 0)
					return _galdaZoControl.GetCaseSensitive();
				else
					return _caseSensitive;
			}
			set
			{
				_caseSensitive = value;
				// Assigning a value clears the inherit flag so that the assigned value takes
				// effect; ResetCaseSensitive sets the flag again.
				_inherit &= ~PostValidationInheritFlags.CaseSensitive;
			}
		}
		///<exclude/>
		protected bool ShouldSerializeCaseSensitive()
		{
			// Serialized only when not inherited and different from the control's setting, so
			// redundant values are not written out.
			return (_inherit & PostValidationInheritFlags.CaseSensitive) == 0 && _caseSensitive != _galdaZoControl.GetCaseSensitive();
		}
		///<exclude/>
		protected void ResetCaseSensitive()
		{
			_caseSensitive = _galdaZoControl.GetCaseSensitive();
			_inherit |= PostValidationInheritFlags.CaseSensitive;
		}

		/// <summary>Error message shown in the standard message box and/or in the exception.</summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true),
		C1Description("PostValidation.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")
		]
		public string ErrorMessage
		{
			get
			{
				if ((_inherit & PostValidationInheritFlags.ErrorMessage) != 0)
					return _galdaZoControl.GetErrorMessage();
				else
					return _errorMessage;
			}
			set
			{
				// A null message is stored as an empty string, so later emptiness checks need no
				// null test.
				_errorMessage = (value != null) ? value : "";
				_inherit &= ~PostValidationInheritFlags.ErrorMessage;
			}
		}
		///<exclude/>
		protected bool ShouldSerializeErrorMessage()
		{
			return (_inherit & PostValidationInheritFlags.ErrorMessage) == 0 && !Util.IsStringEmpty(_errorMessage);
		}
		///<exclude/>
		protected void ResetErrorMessage()
		{
			_errorMessage = "";
			_inherit |= PostValidationInheritFlags.ErrorMessage;
		}

		/// <summary>Predefined values used for matching the input value.</summary>
		/// <remarks>The type of items in Value array must be the same as the type of the Value property of the host control.
		/// You can chose from a list of Variant, Multitype, or of the exact type. For example, Variant[] for the NumericEdit or
		/// CurrencyEdit Value array, Multitype[] for the DateEdit or MaskEdit, etc.
		/// <para/>
		/// If Intervals are not used, then there must be at least one matching value
		/// to consider the input value valid. On the other hand, a value will be considered valid if it exists in the Values or in the
		/// Intervals.</remarks>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true),
		C1Description("PostValidation.Values", "Predefined values used for matching the input value."),
		Editor(typeof(MultitypeArrayEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public Array Values
		{
			get { return _values; }
			set { _values = value; }
		}
		///<exclude/>
		protected bool ShouldSerializeValues()
		{
			return _values.GetLength(0) > 0;
		}

		/// <summary>List of values that are not permitted as input value.</summary>
		/// <remarks>The type of items in ValuesExcluded array must be the same as the type of the Value
		/// property of the host control. You can chose from a list of Multitype, Variant, or of the exact type.
		/// For example, Variant[] for the NumericEdit or CurrencyEdit Value array, Multitype[] for the DateEdit and MaskEdit, etc.
		/// <para/>
		/// If the input value is one of exceptions, validation by values and intervals will return False, regardless if the value exists in the Values
		/// array or within an Interval.</remarks>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true),
		C1Description("PostValidation.ValuesExcluded", "List of values that are not permitted as input value."),
		Editor(typeof(MultitypeArrayEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public Array ValuesExcluded
		{
			get { return _valuesExcluded; }
			set { _valuesExcluded = value; }
		}
		///<exclude/>
		protected bool ShouldSerializeValuesExcluded()
		{
			return _valuesExcluded.GetLength(0) > 0;
		}

		/// <summary>Collection of intervals. The input value must belong to one of these intervals.</summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true),
		C1Description("PostValidation.Intervals", "Collection of intervals. The input value must belong to one of these intervals.")
		]
		public ValueIntervalCollection Intervals
		{
			get { return _intervals; }
		}
		///<exclude/>
		protected bool ShouldSerializeIntervals()
		{
			return _intervals.Count > 0;
		}

		/// <summary>Resets all properties to their default values.</summary>
		public void Reset()
		{
			_inherit = PostValidationInheritFlags.All;
			_allowDbNull = true;
			_validationType = PostValidationTypeEnum.ValuesAndIntervals;
			_values = Array.CreateInstance(_itemType, 0);
			_valuesExcluded = Array.CreateInstance(_itemType, 0);
			// Intervals are cleared in place rather than replaced, so references already held to
			// the collection stay valid. Stored per-type lists are not cleared.
			_intervals.Clear();
			_errorMessage = "";
			_caseSensitive = false;
		}

		/// <summary>Method for validating the passed value using values and intervals.</summary>
		public bool ValidateValuesAndIntervals(object value, ErrorInfo errorInfo)
		{
			if (Util.IsObjectDbNull(value))
			{
				// A DBNull value is never compared against lists; AllowDbNull alone decides the
				// result, and a message is set only if none is present yet.
				if (!_allowDbNull && errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
					errorInfo.ErrorMessage = GaldaZoStrings.errDbNullNotAllowed;
				return _allowDbNull;
			}

			System.IComparable valueIC = null;
			string valueStr = null;
			CompareOptions compareOptions = (CaseSensitive) ? CompareOptions.None : CompareOptions.IgnoreCase;
			CompareInfo compareInfo = null;
			if (_itemType != typeof(string))
			{
				// A non-string item type that does not implement IComparable cannot be compared,
				// so such a value passes only when no values, exclusions or intervals are
				// configured at all.
				if (_itemType.GetInterface("IComparable") == null)
					return _values.GetLength(0) == 0 && _valuesExcluded.GetLength(0) == 0 && _intervals.Count == 0;
				// The value is converted to the item type using the control's culture, so
				// comparisons against stored bounds and list entries happen between values of one
				// type. A failed conversion throws out of this method.
				valueIC = (System.IComparable)Convert.ChangeType(value, _itemType, _galdaZoControl.GetCultureInfo());
			}
			else
			{
				valueStr = value.ToString();
				compareInfo = _galdaZoControl.GetCultureInfo().CompareInfo;
			}

			bool exception = false;
			int valueExcludedCnt = _valuesExcluded.GetLength(0);
			object valueExclObject;
			if (_itemType != typeof(string))
			{
				for (int i = 0; i < valueExcludedCnt; i++)
				{
					valueExclObject = _valuesExcluded.GetValue(i);
					if (!Util.IsObjectDbNull(valueExclObject) && valueIC.CompareTo(valueExclObject) == 0)
					{
						exception = true;
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < valueExcludedCnt; i++)
				{
					valueExclObject = _valuesExcluded.GetValue(i);
					if (!Util.IsObjectDbNull(valueExclObject) && compareInfo.Compare(valueStr, (string)valueExclObject, compareOptions) == 0)
					{
						exception = true;
						break;
					}
				}
			}
			// Exclusions are checked before Values and Intervals, so a forbidden value fails even
			// when it is also listed as allowed or lies inside an interval.
			if (exception)
			{
				if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
					errorInfo.ErrorMessage = GaldaZoStrings.errForbiddenValue;
				return false;
			}

			int valueCnt = _values.GetLength(0);
			// With no allowed values and no intervals, any value that is not excluded is accepted.
			if (valueCnt == 0 && _intervals.Count == 0)
				return true;
			
			if (_itemType != typeof(string))
			{
				for (int i = 0; i < valueCnt; i++)
				{
					object valueObject = _values.GetValue(i);
					if (!Util.IsObjectDbNull(valueObject) && valueIC.CompareTo(valueObject) == 0)
						return true;
				}

				for (int i = 0; i < _intervals.Count; i++)
				{
					ValueInterval inter = _intervals[i];
					// Each bound is skipped when unused; otherwise IncludeMin selects >= versus >,
					// and IncludeMax selects <= versus <. For example, with min 1 excluded and max
					// 10 included, 1 fails, 1.5 passes and 10 passes.
					if ((!inter.UseMinValue || ((!inter.IncludeMin || valueIC.CompareTo(inter.MinValue) >= 0) && (inter.IncludeMin || valueIC.CompareTo(inter.MinValue) > 0))) &&
						(!inter.UseMaxValue || ((!inter.IncludeMax || valueIC.CompareTo(inter.MaxValue) <= 0) && (inter.IncludeMax || valueIC.CompareTo(inter.MaxValue) < 0))))
						return true;
				}
			}
			else
			{
				for (int i = 0; i < valueCnt; i++)
				{
					object valueObject = _values.GetValue(i);
					if (!Util.IsObjectDbNull(valueObject) && compareInfo.Compare(valueStr, (string)valueObject, compareOptions) == 0)
						return true;
				}

				for (int i = 0; i < _intervals.Count; i++)
				{
					int cmp;
					ValueInterval inter = _intervals[i];
					if (inter.UseMinValue)
					{
						// String bounds are compared with the culture's CompareInfo and the
						// CaseSensitive setting, so "abc" lies within ["ABA","ABD"] only when case
						// is ignored or the culture orders it so.
						cmp = compareInfo.Compare(valueStr, (string)inter.MinValue, compareOptions);
						// A value below the minimum, or equal to an excluded minimum, rejects only
						// this interval; the loop moves on to try the next one.
						if (cmp < 0 || (!inter.IncludeMin && cmp == 0))
							continue;
					}
					if (inter.UseMaxValue)
					{
						cmp = compareInfo.Compare(valueStr, (string)inter.MaxValue, compareOptions);
						if (cmp > 0 || (!inter.IncludeMax && cmp == 0))
							continue;
					}
					// Reached only when both used bounds are satisfied; an interval with neither
					// bound used accepts every value.
					return true;
				}
			}
			// Reaching here means the value matched no allowed value and no interval. An existing
			// message in errorInfo is kept and never overwritten.
			if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errValuesIntervalsError;
			return false;
		}

		/// <summary>Validates the passed value according to the PostValidation settings.</summary>
		public bool Validate(object value, ErrorInfo errorInfo)
		{
			bool valid = false;
			switch (_validationType)
			{
				case PostValidationTypeEnum.ValuesAndIntervals:
					valid = ValidateValuesAndIntervals(value, errorInfo);
					break;
				case PostValidationTypeEnum.PostValidatingEvent:
					PostValidationEventArgs ePostValidationTestEventArgs = new PostValidationEventArgs(value, this, errorInfo);
					// The handler is still called after a refused DBNull, with Succeeded already
					// False, so it can see the refusal and may override it.
					if (value is DBNull && !_allowDbNull)
					{
						if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
							errorInfo.ErrorMessage = GaldaZoStrings.errDbNullNotAllowed;
						ePostValidationTestEventArgs.Succeeded = false;
					}
					// The custom handler decides the outcome by setting Succeeded; the validated
					// delegate runs only when it stays True.
					_postValidatingDelegate(ePostValidationTestEventArgs);
					if (ePostValidationTestEventArgs.Succeeded)
					{
						_postValidatedDelegate(ePostValidationTestEventArgs);
						return true;
					}
					else
					{
						if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
							errorInfo.ErrorMessage = GaldaZoStrings.errPostValidationError;
						return false;
					}
			}
			// The validated delegate fires only on success; on failure a generic message is set
			// unless one is already present.
			if (valid)
				_postValidatedDelegate(new PostValidationEventArgs(value, this, errorInfo));
			else
			{
				if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
					errorInfo.ErrorMessage = GaldaZoStrings.errPostValidationError;
			}
			return valid;
		}
	}

	internal class PreValidationInheritConverter : FlagsConverter
	{
		/// <summary>Initializes new instance of PreValidationInheritConverter class.</summary>
		public PreValidationInheritConverter() :
			base(typeof(PreValidationInheritFlags), GaldaZoStrings.flagsPreValidationInherit)
		{
		}
	}

	internal class RegexOptionsConverter : FlagsConverter
	{
		/// <summary>Initializes new instance of RegexOptionsConverter class.</summary>
		public RegexOptionsConverter() :
			base(typeof(RegexOptionFlags), GaldaZoStrings.flagsRegexOptions)
		{
		}
	}
	/// <summary>The C1.Win.GaldaZo.PreValidationEventArgs class represents the event arguments passed to the
	///  custom method when performing manually adjusted pre-validation.</summary>
	public class PreValidationEventArgs : EventArgs
	{
		private string				        _text;
		private PreValidation		        _preValidation;
		private ErrorInfo			        _errorInfo;
		private bool				        _isValid = true;

		internal PreValidationEventArgs(string text, PreValidation preValidation, ErrorInfo errorInfo)
		{
			_text = text;
			_preValidation = preValidation;
			_errorInfo = errorInfo;
		}

		///<summary>String value to be validated.</summary>
		///<remarks>Use this property to obtain the value to be validated. For example, if you need to
		/// support custom input format, you can use the text following the mask or regular expression,
		/// to convert it to another string that can be automatically converted to the internal value,
		/// thus supporting not only the new input format but also preserving the value.
		///</remarks>
		public string Text
		{
			get { return _text; }
		}

		///<summary>The PreValidation object.</summary>
		///<remarks>Using this property, you can access the PreValidation object inside the PreValidation event handling routine. The
		/// main reason to do so is to set the PreValidation.ErrorMessage, in which case the event argument ErrorInfo should be ignored.
		/// Another and more general reason is to avoid the compiler warning that the argument is unused in the case you do not intend to
		/// use the ErrorInfo at all.
		///</remarks>
		public PreValidation PreValidation
		{
			get { return (_preValidation); }
		}

		///<summary>The ErrorInfo object.</summary>
		///<remarks>This property or the property PreValidation may be used to set the error message in the event handling method, see
		/// remarks for the property PreValidation.
		///</remarks>
		public ErrorInfo ErrorInfo
		{
			get { return (_errorInfo); }
		}
		
		///<summary>Validation can be succeeded or failed. It is the responsibility of the event handler
		/// to set the Succeeded flag.</summary>
		///<remarks>
		/// Intervals and Values properties are not taken into account if the validation method is PreValidatingEvent.
		/// If only several symbols were typed, for example, you can set the Succeeded property to False, and restore the original value from
		/// this.Value property.
		/// </remarks>
		public bool Succeeded 
		{
			get { return _isValid; }
			set { _isValid = value; }
		}
	}
}
