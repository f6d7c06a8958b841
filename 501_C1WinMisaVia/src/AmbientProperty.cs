using System;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.MisaVia
{
	/// <summary>
	/// This class is necessary to ensure that schedules
	/// emplde ambient properties when added to Table.
	/// </summary>
    
	internal class AmbientProperty<T>
	{
		// fields:
		string	_propertyName;  // property name
		T		_value;  // actual value
		T		_defaultValue;
		Control	_owner;  // reference to owner control
		bool	_setByUser;  // true if value was set explicitly
		const BindingFlags _bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// Initializes a new instance of the <see cref="AmbientProperty&lt;T&gt;"/> .
		/// </summary>
		/// <param name="owner">Owner object.</param>
		/// <param name="propertyName">Property name.</param>
		/// <param name="defaultValue">Default value.</param>
		public AmbientProperty(Control owner, string propertyName, T defaultValue)
		{
			// initialize members
			_propertyName = propertyName;
			_value = _defaultValue = defaultValue;
			_owner = owner;

			// track parent changes
			_owner.ParentChanged += owner_ParentChanged;
		}
		// sets the control's ambient property value
		public void SetValue(T value)
		{
			_setByUser = true;
			_value = value;
			NotifyChildrenOfAmbientChange(_owner, _propertyName);
		}
		// gets the control's ambient property value
		public T GetValue()
		{
			// While the value is not set by the user, it is looked up again on every call, so
			// later parent changes show up right away.
			return _setByUser ? _value : GetAmbientValue(_owner, _propertyName, _defaultValue);
		}

		public bool ShouldSerializeValue()
		{
			return _setByUser;
		}
		// resets the control's ambient property value
		public void ResetValue()
		{
			_setByUser = false;
			_value = GetAmbientValue(_owner, _propertyName, _defaultValue);
		}

		// notify children of parent's changes
		private void owner_ParentChanged(object sender, EventArgs e)
		{
			// A ParentChanged raised while the owner is disposing unhooks the handler, so the
			// owner is no longer referenced.
			if (_owner.Disposing || _owner.IsDisposed)
			{
				_owner.ParentChanged -= owner_ParentChanged;
				return;
			}
				NotifyControlOfAmbientChange(_owner, _propertyName);
		}
		// force control to check its ambient property value
		private static void NotifyChildrenOfAmbientChange(Control ctl, string propertyName)
		{
			foreach (Control child in ctl.Controls)
			{
				NotifyControlOfAmbientChange(child, propertyName);
			}
		}

		// force control to check its ambient property value
		private static void NotifyControlOfAmbientChange(Control ctl, string propertyName)
		{
			Type type = ctl.GetType();
			if (type.GetProperty(propertyName) == null)
			{
				NotifyChildrenOfAmbientChange(ctl, propertyName);
				return;
			}

			// if control has its own value,
			// let it handle the change
			MethodInfo mi = type.GetMethod(
				"ShouldSerialize" + propertyName, _bindingFlags);

			// ask control to sync its own value
			if (mi != null && mi.ReturnType == typeof(bool) && !(bool)mi.Invoke(ctl, null))
			{
				mi = type.GetMethod("OnAmbientChanged" + propertyName, _bindingFlags);

				if (mi != null)
				{
					mi.Invoke(ctl, null);
				}
			}
			// proceed with children
			NotifyChildrenOfAmbientChange(ctl, propertyName);
		}

		// get ambient value from the closest parent control
		private static T GetAmbientValue(Control ctl, string propertyName, T defaultValue)
		{
			// get value from parent
			ctl = ctl.Parent;
			while (ctl != null)
			{
				PropertyInfo pi = ctl.GetType().GetProperty(propertyName);
				T value;
				if (pi != null && TryCastFrom(pi.GetValue(ctl, null), defaultValue, out value))
				{
					return value;
				}
				ctl = ctl.Parent;
			}

			// not found: return default value
			return defaultValue;
		}

		private static bool TryCastFrom(object value, T defaultValue, out T tValue)
		{
			tValue = defaultValue;
			// Enum values are matched by name, so a parent property of a different enum type
			// carries over when it has a member with the same name. A name that does not match
			// lets the search continue upward.
			if (value != null && value.GetType().IsEnum && typeof(T).IsEnum)
			{
				string strValue = value.ToString();
				string[] names = Enum.GetNames(typeof(T));
				foreach (string s in names)
				{
					if (strValue == s)
					{
						tValue = (T)Enum.Parse(typeof(T), strValue);
						return true;
					}
				}
				return false;
			}
			// A null or non-convertible value fails the cast and returns false, and the search
			// goes on to the next ancestor.
			try
			{
				tValue = (T)value;
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
