/*
 * Exposes one member of a flags enum as a boolean sub-property of the host's enum property,
 * reading and writing the host value through the wrapped descriptor. A non-zero member reads true
 * when all of its bits are set, and the zero member reads true when no bits are set. Every write
 * goes through IntSetValue, which records the previous value on the shared FlagsPropertyCollection
 * and toggles its checkIsNeeded flag around the set.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The property descriptor represents one flag variable.
	/// </summary>
	internal class FlagPropertyDescriptor : PropertyDescriptor
	{		
		object _host;
		PropertyDescriptor _pd;
		internal string _name;
		internal string _displayName;
		internal string _description;
		internal object _value;
		/// <summary>
		/// Value written when the zero member is set to false; the collection fills it with the
		/// member marked IsAll.
		/// </summary>
		internal object _complement;
		long _mask;
		bool _hasDefaultValue;
		/// <summary>
		/// Bits of the host property's default value, meaningful only when _hasDefaultValue is
		/// true.
		/// </summary>
		long _defaultMask;
		FlagsPropertyCollection _fepc;

		internal FlagPropertyDescriptor(object host, PropertyDescriptor pd, string name,
			object value, object defaultValue, System.Attribute[] attributes, FlagsPropertyCollection fepc)
			: base(name, attributes)
		{
			_host = host;
			_pd = pd;
			_name = name;
			_value = value;
            _mask = Convert.ToInt64(value, CultureInfo.InvariantCulture);
			_fepc = fepc;
			if (defaultValue != null)
			{
                _defaultMask = Convert.ToInt64(defaultValue, CultureInfo.InvariantCulture);
				_hasDefaultValue = true;
			}
		}

		long GetLongFromEnum(object objValue)
		{
			if (objValue == null || objValue is DBNull)
				return 0;
            return Convert.ToInt64(objValue, CultureInfo.InvariantCulture);
		}

		public override Type ComponentType
		{
			get
			{
				return _pd.ComponentType;
			}
		}

		public override string Description
		{
			get
			{
				return _description;
			}
		}
		public override bool DesignTimeOnly
		{
			get
			{
				return _pd.DesignTimeOnly;
			}
		}
		public override string DisplayName
		{
			get
			{
				if (_displayName == null)
					return _name;
				return _displayName;
			}
		}
		public override string Name
		{
			get
			{
				return _name;
			}
		}
		/// <summary>
		/// Prefers the read-only state that the host type's converter reports for the property, and
		/// falls back to the wrapped descriptor.
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				TypeConverter tc = TypeDescriptor.GetConverter(_host.GetType());
				if (tc != null && tc.GetPropertiesSupported(null))
				{
					PropertyDescriptor pd = tc.GetProperties(null, _host, new System.Attribute[] {
						System.ComponentModel.BrowsableAttribute.Yes }).Find(_pd.Name, false);
					if (pd != null)
						return pd.IsReadOnly;
				}
				return _pd.IsReadOnly;
			}
		}
		public override System.Type PropertyType
		{
			get
			{
				return typeof(bool);
			}
		}
		/// <summary>
		/// Tells whether this flag differs from its default. For the zero member, that means
		/// exactly one of the current and default values is zero. For other members, it means the
		/// flag's bits are fully set in one value and fully clear in the other; partly set bits
		/// count as no difference.
		/// </summary>
		bool IntCanResetValue()
		{
			long hostMask = GetLongFromEnum(_pd.GetValue(_host));
			if (_mask == 0)
			{
				return (hostMask != 0 && _defaultMask == 0) || 
					(hostMask == 0 && _defaultMask != 0);
			}
			
			return (((hostMask & _mask) == 0 && (_defaultMask & _mask) == _mask) ||
				((hostMask & _mask) == _mask && (_defaultMask & _mask) == 0));
		}
		public override bool CanResetValue(object component)
		{
			bool state = _pd.CanResetValue(_host);
			if (state && _hasDefaultValue)
				return IntCanResetValue();
			return state;
		}
		public override object GetValue(object component)
		{
			long valueMask = GetLongFromEnum(_pd.GetValue(_host));
			if (_mask != 0)
				return (valueMask & _mask) == _mask;
			return valueMask == 0;
		}
		void IntSetValue(long newValue, object prevValue)
		{
			_fepc.checkIsNeeded = false;
            // Going through the invariant number string lets Enum.Parse produce a value of the
            // host enum type, even for bit combinations that have no name.
            _pd.SetValue(_host, Enum.Parse(_pd.PropertyType, newValue.ToString(CultureInfo.InvariantCulture)));
			_fepc.prevValue = prevValue;
			_fepc.checkIsNeeded = true;
		}
		public override void ResetValue(object component)
		{
			if (_hasDefaultValue)
			{
				object prevValue = _pd.GetValue(_host);
				// The zero member restores the whole default value. Any other member toggles: if
				// none of its bits are set they are all set, otherwise they are all cleared.
				if (_mask == 0)
					IntSetValue(_defaultMask, prevValue);
				else
				{
					long valueMask = GetLongFromEnum(prevValue);
					if ((valueMask & _mask) == 0)
						valueMask |= _mask;
					else
						valueMask &= ~_mask;
					IntSetValue(valueMask, prevValue);
				}
			}
			else
			{
				_pd.ResetValue(_host);
			}
		}
		public override void SetValue(object component, object value)
		{
			object prevValue = _pd.GetValue(_host);
			long intValue = GetLongFromEnum(prevValue);
			long newValue = intValue;
			if (_mask != 0)
			{
				if ((bool)value)
				{
					newValue |= _mask;
				}
				else
				{
					newValue &= ~_mask;
				}
			}
			else
			{
				// Setting the zero member to true clears every bit. Setting it to false writes the
				// complement, or leaves the value as is when there is none.
				if ((bool)value)
				{
					newValue = 0;
				}
				else
				{
					if (_complement != null)
						newValue = GetLongFromEnum(_complement);
				}
			}
			// Unchanged values are not written back, so no set or prevValue bookkeeping happens.
			if (newValue != intValue)
			{
				IntSetValue(newValue, prevValue);  
			}
		}
		public override bool ShouldSerializeValue(object component)
		{
			bool state = _pd.ShouldSerializeValue(_host);
			if (state && _hasDefaultValue)
				return IntCanResetValue();
			return state;
		}
	}
}
