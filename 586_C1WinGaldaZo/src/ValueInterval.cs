using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Globalization;
using C1.Util.Localization;
using C1.Util;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Creates the instances of range objects. It is used for defining intervals
	/// needed for post validation.
	/// </summary>
	/// <example>
	/// <code lang="Cs">
	/// C1DateEdit1.PostValidation.Validation = PostValidationTypeEnum.ValuesAndIntervals;
	/// ValueInterval vi = new ValueInterval(
	///		DateTime.Now.AddDays(-10), DateTime.Now.AddDays(-7), true, true);
	/// C1DateEdit1.PostValidation.Intervals.Add(vi);
	/// vi = new ValueInterval(DateTime.Now.AddDays(-5), DateTime.Now.AddDays(5), true, true);
	/// C1DateEdit1.PostValidation.Intervals.Add(vi);
	/// </code>
	/// </example>
	[Serializable]
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.ValueIntervalConverter))]
	public class ValueInterval : ICloneable, ISerializable
	{
		private EditableControl owner;
		private Type dataType = null;
		private object minValue = null;
		private object maxValue = null;
		private bool includeMin = true;
		private bool includeMax = true;

		/// <summary>
		/// Creates the new instance of ValueInterval.
		/// </summary>
		public ValueInterval()
		{
		}

		/// <summary>
		/// Creates the new instance of ValueInterval using the specified
		/// initial parameter values.
		/// </summary>
		/// <param name="minValue">The minimum value of a range object.</param>
		/// <param name="maxValue">The maximum value of a range object.</param>
		/// <param name="includeMin">Determines whether a minimum value is included in range object.</param>
		/// <param name="includeMax">Determines whether a maximum value is included in range object.</param>
		public ValueInterval(object minValue, object maxValue, bool includeMin, bool includeMax)
		{
			this.minValue = minValue;
			this.maxValue = maxValue;
			this.includeMin = includeMin;
			this.includeMax = includeMax;
		}

		/// <summary>For deserialization only</summary>
		protected ValueInterval(SerializationInfo info, StreamingContext context)
		{
			// Fields are reset first so entries missing from the stream keep the same defaults as
			// a new instance; the data type is not stored and stays null until the owning
			// collection sets it.
			dataType = null; minValue = null; maxValue = null; includeMin = true; includeMax = true;
			SerializationInfoEnumerator senum = info.GetEnumerator();
			while (senum.MoveNext())
			{
				SerializationEntry entry = senum.Current;
				switch (entry.Name)
				{
					case "MinValue": minValue = entry.Value; break;
					case "MaxValue": maxValue = entry.Value; break;
					case "IncludeMin": includeMin = (bool)entry.Value; break;
					case "IncludeMax": includeMax = (bool)entry.Value; break;
				}
			}
		}

		/// <include file='Doc/ValueInterval.uex' path='docs/ISerializable.GetObjectData/*' />
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("MinValue", minValue);
			info.AddValue("MaxValue", maxValue);
			info.AddValue("IncludeMin", includeMin);
			info.AddValue("IncludeMax", includeMax);
		}

		/// <summary>
		/// The copy shares the bounds, data type and owner of the original, so it can convert
		/// values without being added to a collection again.
		/// </summary>
		object ICloneable.Clone()
		{
			ValueInterval ret = new ValueInterval(minValue, maxValue, includeMin, includeMax);
			ret.dataType = dataType;
			ret.owner = owner;
			return ret;
		}

		/// <summary>
		/// Gets or sets the type of data contained in a collection of <see cref="C1.Win.GaldaZo.ValueIntervalCollection"/>.
		/// </summary>
		[Browsable(false)]
		public Type DataType
		{
			get { return dataType; }
			set
			{
				// Setting this needs an owner, because bound conversion uses the owner's culture;
				// a null value throws here.
				if (value != dataType)
				{
					CultureInfo rccm = owner.GetCurrentCulture();
					// Existing bounds are converted to the new type, except when the new type is
					// object, where they are kept as they are; if conversion fails, dataType stays
					// unchanged.
					if (!InternalUtils.IsNullOrDBNull(minValue) && !value.Equals(typeof(object)))
						minValue = InternalUtils.ConvertValue(minValue, value, rccm);
					if (!InternalUtils.IsNullOrDBNull(maxValue) && !value.Equals(typeof(object)))
						maxValue = InternalUtils.ConvertValue(maxValue, value, rccm);
					dataType = value;
					CheckIntervalMinMaxOrder();
				}
			}
		}

		/// <summary>
		/// Gets or sets a minimum value of the range.
		/// </summary>
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.MultitypeValueConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizationAttribute("ValueInterval.MinValue", "Lower bound.")]
		[Localizable(true)]
		public object MinValue
		{
			get { return minValue; }
			set
			{
				// Assigning the same reference is ignored; a null or DBNull value clears the
				// bound, which also makes UseMinValue false.
				if (value != minValue)
				{
					if (!InternalUtils.IsNullOrDBNull(value))
					{
						Type newType = value.GetType();
						// A value of a different type is converted with the owner's culture, so
						// DataType and the owner must both be set first, as they are after Add or
						// Insert.
						if (newType.Equals(dataType) || dataType.Equals(typeof(object)))
							minValue = value;
						else
							minValue = InternalUtils.ConvertValue(value, dataType, owner.GetCurrentCulture());
						// Bounds may be swapped here, so the value just assigned can end up as
						// MaxValue.
						CheckIntervalMinMaxOrder();
					}
					else
						minValue = null;
				}
			}
		}

		/// <summary>Used by design-time serializer</summary>
		/// <exclude/>
		protected bool ShouldSerializeMinValue()
		{
			return UseMinValue;
		}

		/// <summary>
		/// Gets or sets a maximum value of the range.
		/// </summary>
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.MultitypeValueConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizationAttribute("ValueInterval.MaxValue", "Upper bound.")]
		[Localizable(true)]
		public object MaxValue
		{
			get { return maxValue; }
			set
			{
				// Mirrors MinValue: null or DBNull clears the bound; other values are converted to
				// DataType before the order check.
				if (value != maxValue)
				{
					if (!InternalUtils.IsNullOrDBNull(value))
					{
						Type newType = value.GetType();
						if (newType.Equals(dataType) || dataType.Equals(typeof(object)))
							maxValue = value;
						else
							maxValue = InternalUtils.ConvertValue(value, dataType, owner.GetCurrentCulture());
						CheckIntervalMinMaxOrder();
					}
					else
						maxValue = null;
				}
			}
		}

		/// <summary>Used by design-time serializer</summary>
		/// <exclude/>
		protected bool ShouldSerializeMaxValue()
		{
			return UseMaxValue;
		}

		/// <summary>
		/// Indicates whether when TRUE will use a MinValue property value, otherwise - negative infinity value is used when False.
		/// </summary>
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.All)]
		[LocalizationAttribute("ValueInterval.UseMinValue", "If False (default), the lower bound is negative infinity.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseMinValue
		{
			// A bound is in use exactly when it holds a non-null, non-DBNull value, so this flag
			// is not stored separately.
			get { return !InternalUtils.IsNullOrDBNull(minValue); }
			set
			{
				// Setting true does nothing; a bound is turned on only by assigning a value.
				if (!value) minValue = null;
			}
		}

		/// <summary>
		/// Indicates whether when TRUE will use a MaxValue property value, otherwise - positive infinity value is used when False.
		/// </summary>
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.All)]
		[LocalizationAttribute("ValueInterval.UseMaxValue", "If False (default), the upper bound is positive infinity.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseMaxValue
		{
			get { return !InternalUtils.IsNullOrDBNull(maxValue); }
			set
			{
				if (!value) maxValue = null;
			}
		}

		/// <summary>
		/// Indicates whether when TRUE will include a MinValue (minimum) bound.
		/// </summary>
		[DefaultValue(true)]
		[LocalizationAttribute("ValueInterval.IncludeMin", "If True (default), the lower bound is included (>=).")]
		[Localizable(true)]
		public bool IncludeMin
		{
			get { return includeMin; }
			set { includeMin = value; }
		}

		/// <summary>
		/// Indicates whether when TRUE will include a MaxValue (maximum) bound.
		/// </summary>
		[DefaultValue(true)]
		[LocalizationAttribute("ValueInterval.IncludeMax", "If True (default), the upper bound is included (<=).")]
		[Localizable(true)]
		public bool IncludeMax
		{
			get { return includeMax; }
			set { includeMax = value; }
		}

		/// <summary>
		/// Keeps MinValue no greater than MaxValue; for example, bounds 10 and 5 become 5 and 10.
		/// Nothing is swapped when either bound is unused or MinValue is not IComparable.
		/// </summary>
		private void CheckIntervalMinMaxOrder()
		{
			if (UseMinValue && UseMaxValue &&
				minValue is IComparable && ((IComparable)minValue).CompareTo(maxValue) > 0)
			{
				object temp = minValue;
				minValue = maxValue;
				maxValue = temp;
			}
		}

		/// <summary>
		/// Set by the collection on every add, insert and replace, before DataType is assigned.
		/// </summary>
		internal void SetOwner(EditableControl value)
		{
			owner = value;
		}
	}
}
