using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.CalviNix
{
	internal class FlagPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// This is one boolean child of a flags property. Reads and writes go through the parent
		/// descriptor on the host, toggling only this flag's bits.
		/// </summary>
		private object						_host;
		private PropertyDescriptor			_pd;
		internal string						_name;
		internal string						_displayName;
		internal string						_description;
		internal object						_value;
		internal object						_complement;
		private long						_mask;
		private bool						_hasDefaultValue;
		private long						_defaultMask;
        private FlagsPropertyCollection     _fepc;

		internal FlagPropertyDescriptor(object host, PropertyDescriptor pd,
			string name,
			object value, object defaultValue,
            Attribute[] attributes, FlagsPropertyCollection fepc) : base(name, attributes)
		{
			_host		= host;
			_pd			= pd;
			_name		= name;
			_value		= value;
			// A mask of zero marks the enum's "none" value, and it gets its own rules below.
			_mask		= Convert.ToInt64(value, CultureInfo.InvariantCulture);
            _fepc       = fepc;

			if (defaultValue != null)
			{
				_defaultMask	= Convert.ToInt64(defaultValue, CultureInfo.InvariantCulture);
				_hasDefaultValue= true;
			}
 		}

		private long GetLongFromEnum(object objValue)
		{
			if (objValue != null && !(objValue is DBNull))
			{
				return Convert.ToInt64(objValue, CultureInfo.InvariantCulture);
			}

			return 0;
		}

		// Summary:
		//			Gets the type of the component this property is bound to.
		// Returns:
		//			A Type that represents the type of component this property is bound to. 
		//			When the System.ComponentModel.PropertyDescriptor.GetValue(System.Object) or 
		//			System.ComponentModel.PropertyDescriptor.SetValue(System.Object,System.Object) 
		//			methods are invoked, the object specified might be an instance of this type.
		public override Type ComponentType
		{
			get	{ return _pd.ComponentType;	}
		}
 
		// Summary:
		//			Gets a description of the member.
		public override string Description
		{
			get { return _description;		}
		}
 
		// Summary:
		//			Gets a value indicating whether this member can only be set at design time.
		public override bool DesignTimeOnly
		{
			get { return _pd.DesignTimeOnly;	}
		}
 
		// Summary:
		//			Gets the name that can be displayed in a window like the Properties window.
		//			A string representing the name to display for this member. 
		public override string DisplayName
		{
			get { return _displayName == null ? _name : _displayName; }
		}
 
		// Summary:
		//			Gets the name of the member.
		public override string Name
		{
			get { return _name;					}
		}

		// Summary:
		//			Gets a value indicating whether this property is read-only.
		public override bool IsReadOnly
		{
			get
			{
				TypeConverter tc = TypeDescriptor.GetConverter(_host.GetType());
				if (tc != null)
				{
					// A null context is passed here. The host's converter may expose a wrapped
					// descriptor with its own read-only state, and that state takes priority.
					if (tc.GetPropertiesSupported(null))
					{
						PropertyDescriptorCollection pdc = 
							tc.GetProperties(null, _host, new Attribute[]{BrowsableAttribute.Yes});
						PropertyDescriptor pd = pdc.Find(_pd.Name, false);
						if (pd != null)
						{
							return pd.IsReadOnly;
						}
					}
				}

				return _pd.IsReadOnly;
			}
		}

		// Summary:
		//			When overridden in a derived class, gets the type of the property.
		// Returns:
		//			A Type that represents the type of the property.
		public override Type PropertyType
		{
			get { return typeof(bool);				}
		}

		private bool IntCanResetValue()
		{
			long parentValue = GetLongFromEnum(_pd.GetValue(_host));
			// For the zero flag, reset is offered only when the current value and the default
			// disagree on whether the value is zero.
			if (_mask == 0)
			{
				return (parentValue == 0 && _defaultMask != 0) ||
					   (parentValue !=  0 && _defaultMask == 0);
			}
			else
			{
				// Reset is offered only when all of the mask bits differ from the default. A
				// partly set multi-bit mask counts as matching the default.
				return
					((parentValue & _mask) == 0 && (_defaultMask & _mask) == _mask) ||
					((parentValue & _mask) == _mask && (_defaultMask & _mask) == 0);
			}
		}
		
		public override bool CanResetValue(object component)
		{
			bool ret = _pd.CanResetValue(_host);
			if (ret && _hasDefaultValue)
			{
				ret = IntCanResetValue();
			}

			return ret;
		}

		public override object GetValue(object component)
		{
			long parentValue = GetLongFromEnum(_pd.GetValue(_host));
			if (_mask != 0)
			{
				return 
					((parentValue & _mask) == _mask);
			}
			else
			{
				// The zero flag reads as true only when no bits are set at all.
				return (parentValue == 0);
			}
		}

		private void IntSetValue(long newValue, object prevValue)
		{
            // The guard is turned off during the write and then turned on again with the previous
            // value, so the next NeedsUpdate call can skip the echo of this change.
            _fepc.checkIsNeeded = false;
			// Parsing the numeric string also accepts combinations that no single named member
			// covers.
			_pd.SetValue(_host, Enum.Parse(_pd.PropertyType, newValue.ToString(CultureInfo.InvariantCulture)));
            _fepc.prevValue = prevValue;
            _fepc.checkIsNeeded = true;
		}
		
		public override void ResetValue(object component)
		{
			if (_hasDefaultValue)
			{
				object prevValue = _pd.GetValue(_host);
				if (_mask == 0)
				{
					IntSetValue(_defaultMask, prevValue);
					return;
				}

				long newValue = GetLongFromEnum(prevValue);

				// Reset flips the flag's bits rather than copying the default, so it relies on
				// IntCanResetValue having confirmed that the current value is the opposite of the
				// default.
				if ((newValue & _mask) == 0)
				{
					newValue |= _mask;
				}
				else
				{
					newValue &= ~_mask;
				}

				IntSetValue(newValue, prevValue);
				return;
			}

			_pd.ResetValue(_host);
		}
		
		public override void SetValue(object component, object value)
		{
			object prevValue = _pd.GetValue(_host);
			long parentValue = GetLongFromEnum(prevValue);
			long newValue = parentValue;
		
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
				// Setting the zero flag clears everything. Clearing it sets the "all" value when
				// one is known, and otherwise leaves the value unchanged.
				if ((bool)value)
					newValue = 0;
				else if (_complement != null)
					newValue = GetLongFromEnum(_complement);
			}

			// Unchanged values are not written back, so no change notification is raised.
			if (newValue != parentValue)
			{
				IntSetValue(newValue, prevValue);
			}
		}

		public override bool ShouldSerializeValue(object component)
		{
			bool ret = _pd.ShouldSerializeValue(_host);
			if (ret && _hasDefaultValue)
			{
				ret = IntCanResetValue();
			}

			return ret;
		}
	}
}
