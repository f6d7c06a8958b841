/*
 * Gives a control a property whose value, unless set explicitly, comes from the nearest ancestor
 * that has a property of the same name and a compatible type. Both the lookup and the change
 * notification find members by name through reflection. SetValue pushes a notification down the
 * owner's child tree, and a parent change notifies the owner itself and then its descendants.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.C1SplitContainer
{
	internal class AmbientProperty<T>
	{
		private string _propertyName;
		private T _value;
		T _defaultValue;

		Control _owner;

		/// <summary>
		/// True once SetValue runs; while false, GetValue ignores _value and asks the ancestors on
		/// every call.
		/// </summary>
		bool _setByUser;

		private const BindingFlags _bindingFlags =
			BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		public AmbientProperty(Control owner, string propertyName, T defaultValue)
		{
			_propertyName = propertyName;
			_defaultValue = _value = defaultValue;
			_owner = owner;
			_owner.ParentChanged += new EventHandler(owner_ParentChanged);
		}

		public void SetValue(T value)
		{
			_setByUser = true;
			_value = value;
			NotifyChildrenOfAmbientChange(_owner, _propertyName);
		}

		public T GetValue()
		{
			return (_setByUser)
				? _value
				: GetAmbientValue(_owner, _propertyName, _defaultValue);
		}

		public bool ShouldSerializeValue()
		{
			return _setByUser;
		}

		public void ResetValue()
		{
			_setByUser = false;
			_value = GetAmbientValue(_owner, _propertyName, _defaultValue); ;
		}

		void owner_ParentChanged(object sender, EventArgs e)
		{
			NotifyControlOfAmbientChange(_owner, _propertyName);
		}

		internal static void NotifyChildrenOfAmbientChange(Control ctl, string propertyName)
		{
			foreach (Control childCtl in ctl.Controls)
			{
				NotifyControlOfAmbientChange(childCtl, propertyName);
			}
		}

		private static void NotifyControlOfAmbientChange(Control ctl, string propertyName)
		{
			Type type = ctl.GetType();
			if (type.GetProperty(propertyName) == null)
			{
				//Continue to notify children because if you have a nested control that doesn't have an
				//AmbientFont property, their may be more controls below it that do.
				NotifyChildrenOfAmbientChange(ctl, propertyName);
				return;
			}

			MethodInfo shouldSerializeMethod =
				type.GetMethod("ShouldSerialize" + propertyName, _bindingFlags);

			if (shouldSerializeMethod != null)
			{
				if (shouldSerializeMethod.ReturnType == typeof(bool))
				{
					// A false result means the control has no explicit value of its own, so only
					// then is its OnAmbientChanged method invoked; a ShouldSerialize method that
					// does not return bool is ignored.
					if (!(bool)shouldSerializeMethod.Invoke(ctl, null))
					{
						MethodInfo ambientChangedMethod =
							type.GetMethod("OnAmbientChanged" + propertyName, _bindingFlags);

						if (ambientChangedMethod != null)
						{
							ambientChangedMethod.Invoke(ctl, null);

						}
					}
				}
			}
			NotifyChildrenOfAmbientChange(ctl, propertyName);
		}

		internal static T GetAmbientValue(Control ctl, string propertyName, T defaultValue)
		{
			// Starts at the parent, so the owner's own property is never read.
			ctl = ctl.Parent;
			while (ctl != null)
			{
				PropertyInfo pi;
				pi = ctl.GetType().GetProperty(propertyName);
				T tvalue;
				if (pi != null && TryCastFrom(pi.GetValue(ctl, null), defaultValue, out tvalue))
				{
					return tvalue;
				}
				ctl = ctl.Parent;
			}
			return defaultValue;
		}

		static bool TryCastFrom(object value, T defaultValue, out T tValue)
		{
			tValue = defaultValue;
			// Enums are matched by member name: a parent value named Left maps to T's Left, and a
			// name that T lacks returns false, so the search moves on to the next ancestor.
			if (value != null && value.GetType().IsEnum && typeof(T).IsEnum)
			{
				//We must special case when T and the value's type are the same enum only defined in different assemblies.
				string typeName = value.ToString();
				foreach (string enumName in Enum.GetNames(typeof(T)))
				{
					if (typeName == enumName)
					{
						tValue = (T)Enum.Parse(typeof(T), typeName);
						return true;
					}
				}
				return false;
			}
			try
			{
				// A null value succeeds for a reference T and returns null, but for a value T it
				// throws and yields false; a boxed int also fails to cast to long.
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
