// The Gantt view's ambient property (its VisualStyle), written from its callers in RenvaLin.cs, RenvaLin.ThemesAndConverters.cs
// and C1.Win.RenvaLin.FieldsAndConstructor.cs; no part declares it. It behaves as the scheduler's AmbientProperty<T> (501): a value
// the user did not set is taken from the closest parent control that has the property, a value set is passed
// on to the child controls that keep the ambient one (their OnAmbientChanged<Name> is called). The short
// names are the ones the callers use: c() reads, a(value) sets, b() tells whether the value was set, a()
// resets it; ResetTheme puts a value back without marking it as set.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	internal class ValueRegistry<T>
	{
		const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		readonly string _propertyName;
		readonly T _defaultValue;
		readonly Control _owner;
		T _value;
		bool _setByUser;

		public ValueRegistry(Control owner, string propertyName, T defaultValue)
		{
			_owner = owner;
			_propertyName = propertyName;
			_value = _defaultValue = defaultValue;
			_owner.ParentChanged += OnOwnerParentChanged;
		}

		/// <summary>The value: the one set, else the closest parent's, else the default.</summary>
		internal T c()
		{
			return _setByUser ? _value : GetAmbientValue(_owner, _propertyName, _defaultValue);
		}

		/// <summary>Sets the value and tells the child controls that keep the ambient one.</summary>
		internal void a(T value)
		{
			_setByUser = true;
			_value = value;
			NotifyChildren(_owner, _propertyName);
		}

		/// <summary>Whether the value was set (the designer serializes it then).</summary>
		internal bool b()
		{
			return _setByUser;
		}

		/// <summary>Forgets the value set: the ambient one applies again.</summary>
		internal void a()
		{
			_setByUser = false;
			_value = GetAmbientValue(_owner, _propertyName, _defaultValue);
		}

		/// <summary>Puts a value back without marking it as set (a theme clears its preset this way).</summary>
		internal void ResetTheme(T value)
		{
			_setByUser = false;
			_value = value;
		}

		void OnOwnerParentChanged(object sender, EventArgs e)
		{
			if (_owner.Disposing || _owner.IsDisposed)
			{
				_owner.ParentChanged -= OnOwnerParentChanged;
				return;
			}
			NotifyControl(_owner, _propertyName);
		}

		static void NotifyChildren(Control ctl, string propertyName)
		{
			foreach (Control child in ctl.Controls)
				NotifyControl(child, propertyName);
		}

		static void NotifyControl(Control ctl, string propertyName)
		{
			Type type = ctl.GetType();
			if (type.GetProperty(propertyName) != null)
			{
				MethodInfo mi = type.GetMethod("ShouldSerialize" + propertyName, Flags);
				if (mi != null && mi.ReturnType == typeof(bool) && !(bool)mi.Invoke(ctl, null))
				{
					mi = type.GetMethod("OnAmbientChanged" + propertyName, Flags);
					if (mi != null)
						mi.Invoke(ctl, null);
				}
			}
			NotifyChildren(ctl, propertyName);
		}

		static T GetAmbientValue(Control ctl, string propertyName, T defaultValue)
		{
			for (ctl = ctl.Parent; ctl != null; ctl = ctl.Parent)
			{
				PropertyInfo pi = ctl.GetType().GetProperty(propertyName);
				if (pi != null && pi.PropertyType == typeof(T))
					return (T)pi.GetValue(ctl, null);
			}
			return defaultValue;
		}
	}
}
