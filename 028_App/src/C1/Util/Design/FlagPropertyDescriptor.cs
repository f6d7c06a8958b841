/*
 * Presents one member of an enum-typed property as a bool sub-property whose value is read from,
 * and written back to, the whole enum property on a fixed instance. A non-zero member reads true
 * when all its bits are set, and writing it sets or clears those bits. A zero member reads true
 * when the whole value is zero. Each write goes through SetMergedValue, which arms the shared
 * FlagsPropertyInfo so that its next change check ignores the value held before the write. When a
 * default value is supplied, reset and serialization are allowed only while this member's bits are
 * fully opposite to that default.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Util.Design
{
	internal class FlagPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Component whose property is edited. Every override reads and writes through it and
		/// ignores the component argument it is given.
		/// </summary>
		private object _instance;
		private PropertyDescriptor _mergedProperty;
		internal string FlagName;
		internal string DisplayNameOverride;
		internal string DescriptionText;
		internal object FlagValue;
		internal object StandardValue;
		/// <summary>
		/// Numeric value of the member. Zero selects the whole-value rules instead of bit tests.
		/// </summary>
		private long _mask;
		private bool _isResetValueEnabled;
		/// <summary>
		/// Default of the whole property as a number, used only when _isResetValueEnabled is set.
		/// </summary>
		private long _resetValue0;
		private FlagsPropertyInfo _mergablePortion;

		internal FlagPropertyDescriptor(object instance,
			PropertyDescriptor mergedProperty, string name, object memberValue, 
			object resetValue0, Attribute[] attributes, FlagsPropertyInfo mergablePortion) : base(name, attributes)
		{
			_instance = instance;
			_mergedProperty = mergedProperty;
			FlagName = name;
			FlagValue = memberValue;
			_mask = Convert.ToInt64(memberValue, CultureInfo.InvariantCulture);
			_mergablePortion = mergablePortion;
			if (resetValue0 != null)
			{
				_resetValue0 = Convert.ToInt64(resetValue0, CultureInfo.InvariantCulture);
				_isResetValueEnabled = true;
			}
		}

		/// <summary>
		/// Reads an enum or numeric value as a 64-bit number, treating null and DBNull as 0.
		/// </summary>
		private long GetValueUInt64(object value)
		{
			if (value != null && !(value is DBNull))
			{
				return Convert.ToInt64(value, CultureInfo.InvariantCulture);
			}
			return 0;
		}

		#region Override Members.

		public override Type ComponentType
		{
			get { return _mergedProperty.ComponentType; }
		}
		
		public override string Description
		{
			get {return DescriptionText;}
		}
		
		public override bool DesignTimeOnly
		{
			get {return _mergedProperty.DesignTimeOnly;}
		}
		
		public override string DisplayName
		{
			get 
			{
				if (DisplayNameOverride == null) return FlagName;
				return DisplayNameOverride;
			}
		}
		
		public override string Name
		{
			get {return FlagName;}
		}
		
		public override bool IsReadOnly
		{
			get 
			{
				// Prefers the read-only state that the instance's own converter reports for the
				// wrapped property. It falls back to the wrapped descriptor when the converter
				// exposes no properties or has no browsable match.
				TypeConverter converter = TypeDescriptor.GetConverter(_instance.GetType());
				if (converter != null && converter.GetPropertiesSupported())
				{
					PropertyDescriptorCollection propDescs = converter.GetProperties(null, _instance, new Attribute[]{BrowsableAttribute.Yes});
					PropertyDescriptor propDesc = propDescs.Find(_mergedProperty.Name, false);
					if (propDesc != null) return propDesc.IsReadOnly;
				}
				return _mergedProperty.IsReadOnly;
			}
		}
		
		public override Type PropertyType
		{
			get { return typeof(bool); }
		}

		/// <summary>
		/// True when this member's bits are all opposite to the default. Example: with mask 6 and
		/// default 6, a value of 0 gives true, but a value of 2 gives false because only part of
		/// the bits differ. For a zero member, it is true when exactly one of value and default is
		/// zero.
		/// </summary>
		private bool IsMergedAllBitsUpState()
		{
			long value = GetValueUInt64(_mergedProperty.GetValue(_instance));
			if (_mask == 0)			
				return (((value != 0) && (_resetValue0 == 0)) || ((value == 0) && (_resetValue0 != 0)));
			else
				return ((((value & _mask) == 0) && ((_resetValue0 & _mask) == _mask)) ||
					(((value & _mask) == _mask) && ((_resetValue0 & _mask) == 0)));
		}

		public override bool CanResetValue(object component)
		{
			bool canResetValue = _mergedProperty.CanResetValue(_instance); 
			if (canResetValue && _isResetValueEnabled)
			{
				return IsMergedAllBitsUpState();
			}
			return canResetValue;
		}
		
		public override object GetValue(object instance)
		{
			long value = GetValueUInt64(_mergedProperty.GetValue(_instance));
			if (_mask != 0) 
				return (value & _mask) == _mask;
			else
				return (value == 0);
		}
		/// <summary>
		/// Suppression is cleared before the write and armed only after it, so only the check that
		/// follows ignores a value equal to the pre-write value. The number is turned back into the
		/// enum by parsing its invariant decimal text.
		/// </summary>
		private void SetMergedValue(long value, object memberValue)
		{
			_mergablePortion.SuppressNextCheck = false;
			_mergedProperty.SetValue(_instance, 
				Enum.Parse(_mergedProperty.PropertyType, value.ToString(CultureInfo.InvariantCulture)));
			_mergablePortion.ExcludedValue = memberValue;
			_mergablePortion.SuppressNextCheck = true;
		}
		
		public override void ResetValue(object instance)
		{
			if (_isResetValueEnabled)
			{
				object currentMemberValue = _mergedProperty.GetValue(_instance);
				if (_mask == 0)
				{
					SetMergedValue(_resetValue0, currentMemberValue);
				}
				else
				{
					long currentMergedValue = GetValueUInt64(currentMemberValue);
					// A non-zero member toggles its bits: if none are set, all are set; otherwise
					// all are cleared. CanResetValue is true only when the bits are fully opposite
					// to the default, so this toggle brings them back to the default.
					if ((currentMergedValue & _mask) == 0)
					{
						currentMergedValue |= _mask; // set
					}
					else
					{
						currentMergedValue &= ~_mask; // reset
					}
					SetMergedValue(currentMergedValue, currentMemberValue);
				}
			}
			else
			{
				_mergedProperty.ResetValue(_instance);
			}
		}
		
		public override void SetValue(object component, object flagged)
		{
			object currentMemberValue = _mergedProperty.GetValue(_instance);
			long currentMergedValue = GetValueUInt64(currentMemberValue);
			long newMergedValue = currentMergedValue;
			if (_mask != 0)
			{
				if ((bool)flagged)
				{
					newMergedValue |= _mask;
				}
				else
				{
					newMergedValue &= ~_mask;
				}
			}
			else
			{
				// A zero member set true clears the whole value. Set false, it restores
				// StandardValue when one was assigned and otherwise leaves the value unchanged.
				if ((bool)flagged)
				{
					newMergedValue = 0;
				}
				else if (StandardValue != null)
				{
					newMergedValue = GetValueUInt64(StandardValue);
				}
			}
			// Skipping an unchanged value leaves both the property and the suppression state
			// untouched.
			if (newMergedValue != currentMergedValue)
			{
				SetMergedValue(newMergedValue, currentMemberValue);
			}
		}
		
		public override bool ShouldSerializeValue(object instance)
		{
			bool result = _mergedProperty.ShouldSerializeValue(_instance); 
			if (result && _isResetValueEnabled)
			{
				return IsMergedAllBitsUpState();
			}
			return result;
		}

		#endregion // Override Members.
	}
}
