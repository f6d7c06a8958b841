using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides a mechanism for validating a specific value
	/// entered in a <see cref="C1TextBoxBase">Galdazo control</see>.
	/// </summary>
	[TypeConverter(typeof(GenericInheritConverter))]
	public class PostValidation: MarshalByRefObject, IDisposable, IFlagsUpdateValidatorHost
	{
		PostValidationTypeEnum _validation;
		ValueIntervalCollection _intervals;
		IFlagsUpdateValidator _uvInherit;
		PostValidationDelegate _validatingDelegate;
		PostValidationDelegate _validatedDelegate;
		bool _caseSensitive;
        IGaldaZoControl _galdaZoControl;

		/// <summary>
		/// String by default; this must match the element type of the empty Values and
		/// ValuesExcluded arrays created below.
		/// </summary>
		internal System.Type _itemType = typeof(string);
		/// <summary>
		/// Type of the validation item.
		/// </summary>
		/// <value>
		/// Returns the value type.
		/// </value>
		/// <remarks>
		/// The ItemType can be set only via <see cref="C1MaskedTextProvider.PostValidation"/>.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Type ItemType { get { return _itemType; } }

		bool _allowDbNull = true;
		System.Array _values = Array.CreateInstance(typeof(string), 0);
		/// <summary>
		/// These hashes keep the values, excluded values and intervals per item type, so switching
		/// the type back restores the earlier settings.
		/// </summary>
		System.Collections.Hashtable _valuesHash = new System.Collections.Hashtable();
		System.Array _valuesExcluded = Array.CreateInstance(typeof(string), 0);
		System.Collections.Hashtable _valuesExcludedHash = new System.Collections.Hashtable();
		System.Collections.Hashtable _intervalsHash = new System.Collections.Hashtable();
		/// <summary>
		/// By default every inheritable setting follows the host control until it is set
		/// explicitly.
		/// </summary>
		PostValidationInheritFlags _inherit = PostValidationInheritFlags.All;
		string _errorMessage = "";

        internal PostValidation(Control control, PostValidationDelegate validatingDelegate, PostValidationDelegate validatedDelegate)
		{
            // Only IGaldaZoControl hosts can supply the culture, case sensitivity and error
            // message this object reads.
            if (!(control is IGaldaZoControl))
            {
                throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
            }
            _uvInherit = FlagsConverter.NewUpdateValidator(this, "Inherit");
            _galdaZoControl = (IGaldaZoControl)control;
            _intervals = new ValueIntervalCollection(_galdaZoControl, typeof(string));
            _validatingDelegate = validatingDelegate;
			_validatedDelegate = validatedDelegate;
		}

		void IDisposable.Dispose()
		{
		}

		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
		{
			return _uvInherit;
		}

		ValueIntervalCollection CloneIntervals(ValueIntervalCollection source, System.Type type)
		{
			ValueIntervalCollection res = new ValueIntervalCollection(_galdaZoControl, type);
			foreach (ValueInterval vi in source)
				res.Add((ValueInterval)((ICloneable)vi).Clone());
			return res;
		}

		/// <summary>
		/// initStage is used during initialization. There the existing settings are kept and only
		/// empty arrays are recreated with the new element type; the intervals are converted in
		/// place.
		/// </summary>
		internal void SetItemType(System.Type itemType, bool initStage)
		{
			if (itemType != _itemType)
			{
				if (!initStage)
				{
					// Stores the current settings under the old type before switching, so they can
					// be restored if that type returns.
					_valuesHash[_itemType] = _values;
					_valuesExcludedHash[_itemType] = _valuesExcluded;
					_intervalsHash[_itemType] = _intervals;

					_values = _valuesHash[itemType] as Array;
					if (_values == null)
						_values = Array.CreateInstance(itemType, 0);

					_valuesExcluded = _valuesExcludedHash[itemType] as Array;
					if (_valuesExcluded == null)
						_valuesExcluded = Array.CreateInstance(itemType, 0);

					if (_intervals != null && _intervalsHash[itemType] == null)
					{
						// A copy is converted, so the collection stored under the old type keeps
						// its bounds.
						try
						{
							_intervals = CloneIntervals(_intervals, itemType);
						}
						catch
						{
							// Nothing is saved for the new type here, so intervals that cannot be
							// converted are replaced by a new empty collection from the check below.
							_intervals = null;
						}
					}
					else
					{
						_intervals = _intervalsHash[itemType] as ValueIntervalCollection;
					}
					if (_intervals == null)
					{
                        _intervals = new ValueIntervalCollection(_galdaZoControl, itemType);
					}
				}
				else
				{
					// Non-empty arrays keep their element type, and their items are not converted
					// here.
					if (_values.GetLength(0) == 0)
						_values = Array.CreateInstance(itemType, 0);
					if (_valuesExcluded.GetLength(0) == 0)
						_valuesExcluded = Array.CreateInstance(itemType, 0);
					_intervals.SetNewItemType(itemType);
				}
				// This is set last, so _itemType still names the old type while the old settings
				// are being stored.
				_itemType = itemType;
			}
		}

		/// <summary>
		/// Manages the validation during the data typing.
		/// </summary>
        /// <value>Specifies, which validation will be used.</value>
        /// <default>PostValidationTypeEnum.ValuesAndIntervals</default>
		/// <remarks>
		/// This is the main validation method. The second is the post-validating event.
		/// </remarks>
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
		/// True if the input DBNull value is permited.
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
		/// Determines whether the <see cref="PostValidation"/> inherits the properties
		/// from the owner control.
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
				// The update validator decides whether the new flags are accepted; rejected values
				// leave _inherit unchanged.
				if (_uvInherit.NeedsUpdate(_inherit, value))
					_inherit = value;
			}
		}

		/// <summary>
		/// Determines whether string comparisons are case-sensitive.
		/// </summary>
		[C1Description("PostValidation.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool CaseSensitive
		{
			// While the CaseSensitive flag is set, the value comes from the host control and the
			// local field is ignored.
			get { return (_inherit & PostValidationInheritFlags.CaseSensitive) != 0 ? _galdaZoControl.GetCaseSensitive() : _caseSensitive; }
			set
			{
				_caseSensitive = value;
				// Assigning any value, even the inherited one, stops the inheritance of this
				// setting.
				_inherit &= ~PostValidationInheritFlags.CaseSensitive;
			}
		}
		/// <summary>
		/// Determines whether the CaseSensitive property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeCaseSensitive()
		{
			// Serialized only when the setting is local and differs from the host's current value.
			return ((_inherit & PostValidationInheritFlags.CaseSensitive) == 0) && (_caseSensitive != _galdaZoControl.GetCaseSensitive());
		}
		/// <summary>
		/// Resets the CaseSenstitive property value to Inherit state.
		/// </summary>
		protected void ResetCaseSensitive()
		{
			_caseSensitive = _galdaZoControl.GetCaseSensitive();
			_inherit |= PostValidationInheritFlags.CaseSensitive;
		}

		/// <summary>
		/// Error message shown in the standard message box and/or in the exception.
		/// </summary>
		[C1Description("PostValidation.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string ErrorMessage
		{
			get { return (_inherit & PostValidationInheritFlags.ErrorMessage) != 0 ? _galdaZoControl.GetErrorMessage() : _errorMessage; }
			set
			{
				// Null is stored as an empty string, so the getter never returns null for a local
				// message.
				_errorMessage = value != null ? value : "";
				_inherit &= ~PostValidationInheritFlags.ErrorMessage;
			}
		}
		/// <summary>
		/// Determines whether the ErrorMessage property value should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeErrorMessage()
		{
			return ((_inherit & PostValidationInheritFlags.ErrorMessage) == 0) && !Util.IsStringEmpty(_errorMessage);
		}
		/// <summary>
		/// Resets the ErrorMessage property value to Inherit state.
		/// </summary>
		protected void ResetErrorMessage()
		{
			_errorMessage = "";
			_inherit |= PostValidationInheritFlags.ErrorMessage;
		}

		/// <summary>
		/// Predefined values used for matching the input value.
		/// </summary>
		/// <value>
		/// Array of values used as predefined values for matching the input value.
		/// </value>
		/// <remarks>
		/// The input value matches one of the values of the <b>Values</b> array if and only if
		/// it belongs to one of the values of the <b>Values</b> collection in the sense of
		/// <see cref="IComparable.CompareTo"/> method of the <see cref="IComparable"/> interface.
		/// </remarks>
		[C1Description("PostValidation.Values", "Predefined values used for matching the input value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(true)]
		[Editor(typeof(Design.MultitypeArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Array Values
		{
			get { return _values; }
			set { _values = value; }
		}
		/// <summary>
		/// Determines whether the Values array should be serialized.
		/// </summary>
		/// <returns>True if the Values array should be serialized.</returns>
		protected bool ShouldSerializeValues()
		{
			return _values.GetLength(0) > 0;
		}

		/// <summary>
		/// List of values that are not permitted as input value.
		/// </summary>
		/// <value>
		/// Array of values that are not permitted as the input value.
		/// </value>
		[C1Description("PostValidation.ValuesExcluded", "List of values that are not permitted as input value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(true)]
		[Editor(typeof(Design.MultitypeArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Array ValuesExcluded
		{
			get { return _valuesExcluded; }
			set { _valuesExcluded = value; }
		}
		/// <summary>
		/// Determines whether the ValuesExcluded array should be serialized.
		/// </summary>
		/// <returns>True if the ValuesExcluded array should be serialized.</returns>
		protected bool ShouldSerializeValuesExcluded()
		{
			return _valuesExcluded.GetLength(0) > 0;
		}

		/// <summary>
		/// Collection of intervals. The input value must belong to one of these intervals.
		/// </summary>
		/// <value>
		/// Collection of <see cref="ValueInterval">value intervals</see>.
		/// The input value must belong to one of these intervals.
		/// </value>
		/// <remarks>
		/// The input value must belong to one of the intervals defined in the PostValidation.Intervals
		/// collection. The value is considered to belongs the interval if it is greater or equal
		/// (if the inclusive lower bound property is true) or greater (if this property is false) then the lower bound,
		/// and less or equal (if the inclusive upper bound property is true) or less
		/// (if this property is false) then the upper bound.
		/// The null value in the upper or the lower bound of the interval is understood as
		/// the negative or positive infinity, respectively. If the whole interval has the null bounds,
		/// it represents the whole range of values (including <see cref="System.DBNull"/> but excluding null).
		/// </remarks>
		[C1Description("PostValidation.Intervals", "Collection of intervals. The input value must belong to one of these intervals.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public ValueIntervalCollection Intervals
		{
			get { return _intervals; }			
		}
		/// <summary>
		/// Determines whether the intervals should be serialized.
		/// </summary>
		/// <returns>True if intervals count is greater then zero, otherwise false.</returns>
		protected bool ShouldSerializeIntervals()
		{
			return _intervals.Count > 0;
		}

		/// <summary>
		/// Resets the values to the default (Inherit) state.
		/// </summary>
		public void Reset()
		{
			_inherit = PostValidationInheritFlags.All;
			_allowDbNull = true;
			_validation = PostValidationTypeEnum.ValuesAndIntervals;
			_values = Array.CreateInstance(_itemType, 0);
			_valuesExcluded = Array.CreateInstance(_itemType, 0);
			_intervals.Clear();
			_errorMessage = "";
			_caseSensitive = false;
		}

		/// <summary>
		/// Validates a value specified by the Value parameter against <see cref="PostValidation.Values"/>,
		/// <see cref="PostValidation.ValuesExcluded"/> and <see cref="PostValidation.Intervals"/> properties.
		/// </summary>
		/// <param name="value">Value to validate.</param>
		/// <param name="errorInfo">Error information (out)</param>
		/// <returns>True if Value is valid.</returns>
		public bool ValidateValuesAndIntervals(object value, ErrorInfo errorInfo)
		{
			if (Util.IsObjectDbNull(value))
			{
				// A DBNull value skips every list and interval check; only AllowDbNull decides the
				// result.
				if (!_allowDbNull && errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
                    errorInfo.ErrorMessage = GaldaZoStrings.errDbNullNotAllowed;
				return _allowDbNull;
			}

			IComparable convertedValue = null;
			string convertedStringValue = null;

            // Affects only string comparisons; other item types use CompareTo as they are.
            CompareOptions options = CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase;
            CompareInfo compareInfo = null;

            if (_itemType != typeof(string))
            {
                // A type that cannot be compared passes only when no values, exclusions or
                // intervals are defined; otherwise it always fails.
                if (_itemType.GetInterface("IComparable") == null)
                {
                    return _values.GetLength(0) == 0 && _valuesExcluded.GetLength(0) == 0 && _intervals.Count == 0; 
                }
                try
                {
                    // Only FormatException and OverflowException are caught. Other conversion
                    // failures, such as an invalid cast, propagate to the caller.
                    convertedValue = (IComparable)Convert.ChangeType(value, _itemType, _galdaZoControl.GetCultureInfo());
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
                        errorInfo.ErrorMessage = GaldaZoStrings.errValuesIntervalsError;
                    return false;
                }
            }
            else
            {
                // Strings are compared through the control culture's CompareInfo, so the result
                // depends on the culture as well as on CaseSensitive.
                convertedStringValue = value.ToString();
                compareInfo = _galdaZoControl.GetCultureInfo().CompareInfo;
            }

            // Excluded values are checked first, so a value that is both listed and excluded is
            // rejected.
            bool forbiddenValue = false;
			int valuesExcludedCount = _valuesExcluded.GetLength(0);
			object item;
            if (_itemType != typeof(string))
            {
                for (int i = 0; i < valuesExcludedCount; ++i)
                {
                    item = _valuesExcluded.GetValue(i);
                    // DBNull entries in the arrays are skipped, not matched.
                    if (!Util.IsObjectDbNull(item) && convertedValue.CompareTo(item) == 0)
                    {
                        forbiddenValue = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < valuesExcludedCount; ++i)
                {
                    item = _valuesExcluded.GetValue(i);
                    if (!Util.IsObjectDbNull(item) && compareInfo.Compare(convertedStringValue, (string)item, options) == 0)
                    {
                        forbiddenValue = true;
                        break;
                    }
                }
            }

            if (forbiddenValue)
            {
			    if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
				    errorInfo.ErrorMessage = GaldaZoStrings.errForbiddenValue;
			    return false;
            }

            int valuesCount = _values.GetLength(0);
			// With no allowed values and no intervals, anything not excluded is accepted.
			if (valuesCount == 0 && _intervals.Count == 0)
				return true;

            if (_itemType != typeof(string))
            {
			    for (int i = 0; i < valuesCount; ++i)
			    {
				    item = _values.GetValue(i);
				    if (!Util.IsObjectDbNull(item) && convertedValue.CompareTo(item) == 0)
					    return true;
			    }	

			    for (int i = 0; i < _intervals.Count; ++i)
			    {
				    ValueInterval vi = _intervals[i];
                    // Continuing moves to the next interval; the value must fit a single interval.
                    // For example, with [1,5) the value 5 fails the upper bound, while 1 passes.
                    if (vi.UseMinValue &&
					    ((vi.IncludeMin && convertedValue.CompareTo(vi.MinValue) < 0) ||
					    (!vi.IncludeMin && convertedValue.CompareTo(vi.MinValue) <= 0)))
					    continue;
                    if (vi.UseMaxValue &&
					    ((vi.IncludeMax && convertedValue.CompareTo(vi.MaxValue) > 0) ||
					    (!vi.IncludeMax && convertedValue.CompareTo(vi.MaxValue) >= 0)))
					    continue;
					return true;
			    }
            }
            else
            {
                int compareResult;
			    for (int i = 0; i < valuesCount; ++i)
			    {
				    item = _values.GetValue(i);
                    if (!Util.IsObjectDbNull(item) && compareInfo.Compare(convertedStringValue, (string)item, options) == 0)
					    return true;
			    }	

			    for (int i = 0; i < _intervals.Count; ++i)
			    {
				    ValueInterval vi = _intervals[i];
                    // The casts below assume string bounds, which holds when the intervals'
                    // DataType is string.
                    if (vi.UseMinValue)
                    {
                        compareResult = compareInfo.Compare(convertedStringValue, (string)vi.MinValue, options);
                        if (compareResult < 0 || !vi.IncludeMin && compareResult == 0)
                            continue;
                    }
                    if (vi.UseMaxValue)
                    {
                        compareResult = compareInfo.Compare(convertedStringValue, (string)vi.MaxValue, options);
                        if (compareResult > 0 || !vi.IncludeMax && compareResult == 0)
                            continue;
                    }
					return true;
			    }                
            }

			// Existing error messages are never overwritten, so the first failure's message wins.
			if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errValuesIntervalsError;
			return false;
		}

		/// <summary>
		/// Validates a value specified by the Value parameter.
		/// </summary>
		/// <param name="value">Value to validate.</param>
		/// <param name="errorInfo">Error information (out)</param>
		/// <returns>True if Value is valid. False otherwise.</returns>
		/// <remarks>
		/// Depending on the <see cref="Validation"/> property, the value is checked against the
		/// <see cref="Values"/>, <see cref="ValuesExcluded"/> and <see cref="Intervals"/> properties,
		/// or by the post-validating event.
		/// </remarks>
		/// <seealso cref="ValueInterval.DataType"/>
		/// <seealso cref="ValueInterval.IncludeMin"/>
		/// <seealso cref="ValueInterval.IncludeMax"/>
		/// <seealso cref="ValueInterval.MinValue"/>
		/// <seealso cref="ValueInterval.MaxValue"/>
		/// <seealso cref="Values"/>
		/// <seealso cref="ValuesExcluded"/>
		/// <seealso cref="Intervals"/>
		public bool Validate(object value, ErrorInfo errorInfo)
		{
			bool succeeded = false;
			switch (_validation)
			{
				case PostValidationTypeEnum.ValuesAndIntervals:
					succeeded = ValidateValuesAndIntervals(value, errorInfo);
					break;
				case PostValidationTypeEnum.PostValidatingEvent:
					PostValidationEventArgs e = new PostValidationEventArgs(value, this, errorInfo);
					// Even when DBNull is rejected, the validating handler still runs and may set
					// Succeeded back to true.
					if ((value is DBNull) && !_allowDbNull)
					{
						if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
                            errorInfo.ErrorMessage = GaldaZoStrings.errDbNullNotAllowed;
						e.Succeeded = false;
					}
					// Both delegates are called without a null check, so the owner must supply
					// them.
					_validatingDelegate(e);
					if (e.Succeeded)
						_validatedDelegate(e);
					else if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
						errorInfo.ErrorMessage = GaldaZoStrings.errPostValidationError;
					// Returns early so the shared success and failure handling below does not run
					// a second time.
					return e.Succeeded;
			}
			// This runs only for ValuesAndIntervals or for an unknown enum value, which always
			// fails.
			if (succeeded)
				_validatedDelegate(new PostValidationEventArgs(value, this, errorInfo));
			else
			{
				if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
					errorInfo.ErrorMessage = GaldaZoStrings.errPostValidationError;
			}

			return succeeded;
		}
	}
}
