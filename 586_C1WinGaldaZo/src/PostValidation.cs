using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using C1.Util.Localization;
using C1.Util;
using C1.Util.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Defines post-validation environment for the <see cref="C1EditBase"/> and
	/// its derived classes.
	/// </summary>
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.GenericInheritConverter))]
	public class PostValidation : MarshalByRefObject, IDisposable, IValidatorProvider
	{
		private ValueIntervalCollection intervals;
		private ValidationHandler validating;
		private ValidationHandler validated;
		internal Type valueType = typeof(string);
		private bool allowDbNull = true;
		private PostValidationTypeEnum validation = PostValidationTypeEnum.ValuesAndIntervals;
		private Array values = Array.CreateInstance(typeof(string), 0);
		private Hashtable valuesTbl = new Hashtable();
		private Array valuesExcluded = Array.CreateInstance(typeof(string), 0);
		private Hashtable valuesExcludedTbl = new Hashtable();
		private Hashtable intervalsTbl = new Hashtable();
		private PostValidationInheritFlags inherit = PostValidationInheritFlags.All;
		private UpdateValidator updateValidator = null;
		private EditableControl galdaZoControl;
		private string errorMessage = "";
		private bool caseSensitive = false;

		internal PostValidation(System.Windows.Forms.Control control,
			ValidationHandler validatingDelegate,
			ValidationHandler validatedDelegate)
		{
			if (!(control is EditableControl))
				throw new ArgumentException(InputResources.ControlInterfaceMessage, "control");
			// Inherit changes are allowed only through this validator; see the Inherit setter.
			this.updateValidator = FlagsConverter.NewUpdateValidator(this, "Inherit");
			galdaZoControl = (EditableControl)control;
			intervals = new ValueIntervalCollection(galdaZoControl, typeof(string));
			this.validating = validatingDelegate;
			this.validated = validatedDelegate;
		}

		void IDisposable.Dispose()
		{
		}

		UpdateValidator IValidatorProvider.UpdateValidator(string sortedmoniker)
		{
			return updateValidator;
		}

		/// <summary>
		/// With init false, the current lists are saved under the old type and those saved for the
		/// new type are restored, so switching types and back keeps the user's entries.
		/// </summary>
		internal void SetValueType(Type newValueType, bool init)
		{
			if (newValueType != valueType)
			{
				if (!init)
				{
					valuesTbl[valueType] = values;
					valuesExcludedTbl[valueType] = valuesExcluded;
					intervalsTbl[valueType] = intervals;
					values = valuesTbl[newValueType] as Array;
					if (values == null) values = Array.CreateInstance(newValueType, 0);
					valuesExcluded = valuesExcludedTbl[newValueType] as Array;
					if (valuesExcluded == null) valuesExcluded = Array.CreateInstance(newValueType, 0);
					if (intervals != null)
					{
						try
						{
							intervals.SetItemType(newValueType);
						}
						catch
						{
							// When the intervals cannot be converted, the collection stored for
							// the new type is used, or a new empty one below.
							intervals = intervalsTbl[newValueType] as ValueIntervalCollection;
						}
					}
					else intervals = intervalsTbl[newValueType] as ValueIntervalCollection;
					if (intervals == null) intervals = new ValueIntervalCollection(galdaZoControl, newValueType);
				}
				else
				{
					// During initialization, only empty arrays are recreated; non-empty arrays
					// loaded by the designer are kept as they are.
					if (values.GetLength(0) == 0) values = Array.CreateInstance(newValueType, 0);
					if (valuesExcluded.GetLength(0) == 0) valuesExcluded = Array.CreateInstance(newValueType, 0);
					intervals.SetItemType(newValueType);
				}
				valueType = newValueType;
			}
		}

		/// <summary>
		/// Gets or sets the type of the validation.
		/// </summary>
		[Localizable(true)]
		[LocalizationAttribute("PostValidation.Validation", "Validation method.")]
		[DefaultValue(PostValidationTypeEnum.ValuesAndIntervals)]
		[RefreshProperties(RefreshProperties.All)]
		public PostValidationTypeEnum Validation
		{
			get { return validation; }
			set { validation = value; }
		}

		/// <summary>
		/// Gets or sets the bool value to indicate whether the <see cref="DBNull.Value"/> is allowed
		/// or not.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[LocalizationAttribute("PostValidation.AllowDbNull", "Determines whether it is possible to enter DbNull value in the control.")]
		public bool AllowDbNull
		{
			get { return allowDbNull; }
			set { allowDbNull = value; }
		}

		/// <include file='Doc/PostValidation.uex' path='docs/ShouldSerializeAllowDbNull/*' />
		protected bool ShouldSerializeAllowDbNull()
		{
			// Serialized only when it differs from the default value of true.
			return !allowDbNull;
		}

		/// <summary>
		/// Gets or sets property that specifies which properies will be
		/// inherited during post validation process.
		/// </summary>
		[ParenthesizePropertyName(true)]
		[DefaultValue(PostValidationInheritFlags.All)]
		[LocalizationAttribute("PostValidation.Inherit", "Manages inheritance of the PreValidation properties from the host control properties.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public PostValidationInheritFlags Inherit
		{
			get	{ return this.inherit;	}
			set {
				// The new flags are stored only when the validator approves the change.
				if (this.updateValidator.ValidationRequired(inherit, value))
					this.inherit = value;
			}
		}

		/// <summary>
		/// Gets or sets whether string comparissons are case-sensitive.
		/// </summary>
		/// <remarks>
		/// GaldaZoBase control calls default validation handler CompareStrings
		/// to compare string values while post-validating.
		/// </remarks>
		[Localizable(true)]
		[LocalizationAttribute("PostValidation.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
		public bool CaseSensitive
		{
			get
			{
				// With the CaseSensitive flag inherited, the host control's setting wins and the
				// local field is ignored.
				if ((inherit & PostValidationInheritFlags.CaseSensitive) != 0)
					return galdaZoControl.GetInheritCaseSensitive();
				else 
					return caseSensitive;
			}
			set { caseSensitive = value; }
		}

		/// <include file='Doc/PostValidation.uex' path='docs/ShouldSerializeCaseSensitive/*' />
		protected bool ShouldSerializeCaseSensitive()
		{
			return ((inherit & PostValidationInheritFlags.CaseSensitive) == 0) && caseSensitive;
		}

		/// <summary>
		/// Gets or sets the error message shown by the standard message box.
		/// </summary>
		[Localizable(true)]
		[LocalizationAttribute("PostValidation.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		public string ErrorMessage
		{
			get 
			{
				// With the ErrorMessage flag inherited, the host control's message is returned,
				// even when a local one is set.
				if ((inherit & PostValidationInheritFlags.ErrorMessage) != 0)
					return galdaZoControl.GetInheritErrorMessage();
				else
					return errorMessage; 
			}
			// Null is stored as an empty string, so the getter never returns null from the local
			// field.
			set	{ errorMessage = (value != null) ? value : "";	}
		}

		/// <include file='Doc/PostValidation.uex' path='docs/ShouldSerializeErrorMessage/*' />
		protected bool ShouldSerializeErrorMessage()
		{
			return ((inherit & PostValidationInheritFlags.ErrorMessage) == 0) && !InternalUtils.IsNullOrEmpty(errorMessage);
		}

		/// <summary>
		/// Gets an array of the values that post validation uses to match with the one
		/// of the input value.
		/// </summary>
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizationAttribute("PostValidation.Values", "Predefined values used for matching the input value.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Array Values
		{
			get { return this.values; }
			set { values = value; }
		}

		/// <include file='Doc/PostValidation.uex' path='docs/ShouldSerializeValues/*' />
		protected bool ShouldSerializeValues()
		{
			return values.GetLength(0) > 0;
		}


		/// <summary>
		/// Gets an array of the values that post validation explicitly excludes
		/// from a check.
		/// </summary>
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizationAttribute("PostValidation.ValuesExcluded", "List of values that are not permitted as input value.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Array ValuesExcluded
		{
			get { return this.valuesExcluded; }
			set { valuesExcluded = value; }
		}

		/// <include file='Doc/PostValidation.uex' path='docs/ShouldSerializeValuesExcluded/*' />
		protected bool ShouldSerializeValuesExcluded()
		{
			return valuesExcluded.GetLength(0) > 0;
		}

		/// <summary>
		/// Gets a collection of the <see cref="C1.Win.GaldaZo.ValueInterval"/> objects that post validation
		/// uses to determine validity of the input value.
		/// </summary>
		[LocalizationAttribute("PostValidation.Intervals", "Collection of intervals. The input value must belong to one of these intervals.")]
		[RefreshProperties(RefreshProperties.All)]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueIntervalCollection Intervals
		{
			get
			{
				return intervals;
			}
		}

		/// <include file='Doc/PostValidation.uex' path='docs/ShouldSerializeIntervals/*' />
		protected bool ShouldSerializeIntervals()
		{
			return intervals.Count > 0;
		}

		/// <summary>
		/// Determines whether or not the specified value is valid based
		/// on the post validation values, exclude values and intervals.
		/// </summary>
		/// <param name="value">The value to be checked.</param>
		/// <param name="errorInfo">Additional information about validity of the input.</param>
		/// <returns>True if the specified value is valid</returns>
		public bool ValidateValuesAndIntervals(object value, ErrorInfo errorInfo)
		{
			// Null and DBNull skip all list and interval checks; only AllowDbNull decides.
			if (InternalUtils.IsNullOrDBNull(value))
			{
				if (!allowDbNull && errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
					errorInfo.ErrorMessage = InputResources.NullNotAllowedMessage;
				return allowDbNull;
			}

			IComparable iComparableValue = null;
			string stringValue = null;
			System.Globalization.CompareOptions options = CaseSensitive ?
				System.Globalization.CompareOptions.None : System.Globalization.CompareOptions.IgnoreCase;
			System.Globalization.CompareInfo ci = null;
			if (valueType != typeof(string))
			{
				// A type that cannot be compared is valid only when no values, exclusions or
				// intervals are defined at all.
				if (valueType.GetInterface("IComparable") == null)
					return (values.GetLength(0) == 0 && valuesExcluded.GetLength(0) == 0 && intervals.Count == 0);
				// Convert.ChangeType can throw for input that does not convert; the exception is
				// not caught here.
				iComparableValue = (IComparable)Convert.ChangeType(
					value, valueType, galdaZoControl.GetCurrentCulture());
			}
			else
			{
				stringValue = value.ToString();
				ci = galdaZoControl.GetCurrentCulture().CompareInfo;
			}

			// checking for excluded object
			bool excluded = false;
			int len = valuesExcluded.GetLength(0);
			object o;
			if (valueType != typeof(string))
			{
				for (int i = 0; i < len; i++)
				{
					o = valuesExcluded.GetValue(i);
					if (!InternalUtils.IsNullOrDBNull(o) && iComparableValue.CompareTo(o) == 0)
					{
						excluded = true;
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < len; i++)
				{
					o = valuesExcluded.GetValue(i);
					if (!InternalUtils.IsNullOrDBNull(o) && ci.Compare(stringValue, (string)o, options) == 0)
					{
						excluded = true;
						break;
					}
				}
			}
			if (excluded)
			{
				if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
					errorInfo.ErrorMessage = InputResources.ExcludedRangeMessage;
				return false;
			}

			// checking for valid array value
			len = values.GetLength(0);
			// With no allowed values and no intervals, anything not excluded passes.
			if (len == 0 && intervals.Count == 0) return true;

			if (valueType != typeof(string))
			{
				for (int i = 0; i < len; i++)
				{
					o = values.GetValue(i);
					if (!InternalUtils.IsNullOrDBNull(o) && iComparableValue.CompareTo(o) == 0) return true;
				}

				int n;
				for (int i = 0; i < intervals.Count; i++)
				{
					ValueInterval vi = intervals[i];
					// An unused bound is open, so an interval with neither bound accepts every
					// value.
					if (vi.UseMinValue)
					{
						n = iComparableValue.CompareTo(vi.MinValue);
						if (n < 0 || (n == 0 && !vi.IncludeMin))
							continue;
					}
					if (vi.UseMaxValue)
					{
						n = iComparableValue.CompareTo(vi.MaxValue);
						if (n > 0 || (n == 0 && !vi.IncludeMax))
							continue;
					}
					return true;
				}
			}
			else
			{
				for (int i = 0; i < len; i++)
				{
					o = values.GetValue(i);
					if (!InternalUtils.IsNullOrDBNull(o) && ci.Compare(stringValue, (string)o, options) == 0)
						return true;
				}
				int n;
				for (int i = 0; i < intervals.Count; i++)
				{
					ValueInterval vi = intervals[i];
					if (vi.UseMinValue)
					{
						// String intervals compare with the current culture and the case option,
						// so with IgnoreCase "b" lies in ["A", "C"].
						n = ci.Compare(stringValue, (string)vi.MinValue, options);
						if (n < 0 || (n == 0 && !vi.IncludeMin))
							continue;
					}
					if (vi.UseMaxValue)
					{
						n = ci.Compare(stringValue, (string)vi.MaxValue, options);
						if (n > 0 || (n == 0 && !vi.IncludeMax))
							continue;
					}
					return true;
				}
			}
			// The message is set only if it is still empty, so an earlier, more specific message
			// is kept.
			if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = InputResources.OutOfRangeMessage;
			return false;
		}

		/// <summary>
		/// Determines whether or not the specified value is valid based
		/// either on the post-validation values, exclude values and intervals or
		/// on the PostValidating and PostValidated events.
		/// </summary>
		/// <param name="value">The value to be checked.</param>
		/// <param name="errorInfo">Additional information about validity of the input.</param>
		/// <returns>True if the specified value is valid</returns>
		public bool Validate(object value, ErrorInfo errorInfo)
		{
			bool succeeded = false;
			// Under PostValidatingEvent, the validated handler runs only when the validating
			// handler leaves Succeeded true.
			switch (validation)
			{
				case PostValidationTypeEnum.ValuesAndIntervals:
					succeeded = ValidateValuesAndIntervals(value, errorInfo);
					break;
				case PostValidationTypeEnum.PostValidatingEvent:
					PostValidationEventArgs e = new PostValidationEventArgs(value, this, errorInfo);
					// A disallowed DBNull is pre-marked as failed but still passed to the
					// validating handler, which may set Succeeded back to true.
					if ((value is DBNull) && !allowDbNull)
					{
						if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
							errorInfo.ErrorMessage = InputResources.NullNotAllowedMessage;
						e.Succeeded = false;
					}
					validating(e);
					if (e.Succeeded) validated(e);
					else
					{
						if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
							errorInfo.ErrorMessage = InputResources.PostParseRejectedMessage;
					}
					return e.Succeeded;
			}
			// Other Validation values leave succeeded false, so the value is rejected.
			if (succeeded)
				validated(new PostValidationEventArgs(value, this, errorInfo));
			else
			{
				if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
					errorInfo.ErrorMessage = InputResources.PostParseRejectedMessage;
			}
			return succeeded;
		}
	}
}
