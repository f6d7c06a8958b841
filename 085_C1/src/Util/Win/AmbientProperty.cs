#region Using directives

using System;
using System.Windows.Forms;
using System.Reflection;

#endregion

namespace C1.Util.Win
{
	/// <summary>
	/// A helper class used to retrieve the current value
	/// of an ambient property.
	/// </summary>
	/// <typeparam name="T">The type of the property value.</typeparam>
	/// <remarks>
	/// 	<para>The value is either the one set on the owner or, when none was set,
	/// the value of the property with the same name on the nearest parent control.
	/// </para>
	/// 	<para>Setting the value notifies the child controls that inherit it.
	/// </para>
	/// </remarks>
	internal class AmbientProperty<T>
	{
		/// <summary>
		/// Non-public members are included so ShouldSerialize and OnAmbientChanged methods may be
		/// private or protected.
		/// </summary>
		const BindingFlags AllBindings = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		string _name;
		bool _hasLocalValue;
		T _localValue;
		T _defaultValue;


		/// <summary>
		/// Initializes a new instance of the <see cref="T:AmbientProperty&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="parent">The control that owns the ambient property.</param>
		/// <param name="name">The name of the property.</param>
		/// <param name="defaultValue">The default value of the property.</param>
		public AmbientProperty(Control parent, string name, T defaultValue)
		{
			_name = name;
			// Default and local value start equal, so IsModified is false until SetValue.
			_defaultValue = _localValue = defaultValue;
			// A new parent can change the inherited value, so children are notified again on every
			// reparent.
			parent.ParentChanged += new EventHandler(this.Control_ParentChanged);
		}

		/// <summary>
		/// Sets the value of the ambient property and also recursively sets it for 
		/// any child controls so their values match (unless they have been overridden
		/// by the user).
		/// </summary>
		/// <param name="owner">The control that owns the ambient property.</param>
		/// <param name="value">The value of the ambient property.</param>
		public void SetValue(Control owner, object value)
		{
			_hasLocalValue = true;
			// The cast throws if value is not a T; the flag is already set at that point.
			_localValue = (T)value;
			InheritValues(owner, _name);
		}

		/// <summary>
		/// Gets the current value for the ambient property.
		/// </summary>
		/// <param name="owner">The control that owns the collection.</param>
		/// <returns>The current value of the ambient property.</returns>
		public T GetValue(Control owner)
		{
			if (_hasLocalValue)
			{
				return _localValue;
			}
			else
			{
				return FindTopmostValue(owner, _name, _defaultValue);
			}
		}

		/// <summary>
		/// Clears the value of the ambient property and restores the default value.
		/// </summary>
		public void Reset()
		{
			_hasLocalValue = false;
			_localValue = _defaultValue;

		}

		/// <summary>
		/// Determines whether the ambient property value has been customized.
		/// </summary>
		/// <returns>True if a value other than the default has been set.</returns>
		public bool IsModified()
		{
			// A value explicitly set back to the default is not counted as modified.
			return _hasLocalValue && !object.Equals(_localValue, _defaultValue);
		}

		/// <summary>
		/// Updates the child controls when the owner gets a new parent.
		/// </summary>
		private void Control_ParentChanged(object sender, EventArgs e)
		{
			Control owner = (Control)sender;
			InheritValues(owner, _name);
		}

		/// <summary>
		/// Only children are visited, not the owner itself.
		/// </summary>
		static void InheritValues(Control owner, string propertyName)
		{
			foreach (Control child in owner.Controls)
			{
				InheritValue(child, propertyName);
			}
		}

		/// <summary>
		/// Determines if a value should be inherited, 
		/// then updates the corresponding property on the owner
		/// </summary>
		/// <param name="owner">The control to update.</param>
		/// <param name="propertyName">The name of the property.</param>
		static void InheritValue(Control owner, string propertyName)
		{
			Type hostType = owner.GetType();
			PropertyInfo propertyInfo = hostType.GetProperty(propertyName);
			// A control without the property cannot pass it on directly, but its descendants may
			// still have it.
			if (propertyInfo == null)
			{
				// Not found - recurse
				InheritValues(owner, propertyName);
				return;
			}

			MethodInfo shouldSerializeMethod = hostType.GetMethod("ShouldSerialize" + propertyName, AllBindings);
			if (shouldSerializeMethod != null && shouldSerializeMethod.ReturnType == typeof (bool))
			{
				bool shouldSerialize = (bool) shouldSerializeMethod.Invoke(owner, null);
				// False from ShouldSerialize means the child has no value of its own, so it
				// follows the ambient value and is told it changed.
				if (!shouldSerialize)
				{
					MethodInfo onAmbientChangedMethod = hostType.GetMethod("OnAmbientChanged" + propertyName, AllBindings);
					if (onAmbientChangedMethod != null)
					{
						onAmbientChangedMethod.Invoke(owner, null);
					}
				}
			}

			// Descendants are visited whether or not this control was updated.
			InheritValues(owner, propertyName);
		}

		private static T FindTopmostValue(Control owner, string propertyName, T defaultValue)
		{
			// Search up the hierarchy
			for (owner = owner.Parent; owner != null; owner = owner.Parent)
			{
				PropertyInfo propertyInfo = owner.GetType().GetProperty(propertyName);
				if (propertyInfo != null)
				{
					object value = propertyInfo.GetValue(owner, null);
					T result;
					// The nearest ancestor whose value converts wins; ancestors with unconvertible
					// values are skipped.
					if (TryCast(value, defaultValue, out result))
					{
						return result;
					}
				}
			}

			return defaultValue;
		}

		/// <summary>
		/// Attempts a conversion to type T.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="defaultValue">The value returned when the conversion fails.</param>
		/// <param name="convertedValue">The converted value.</param>
		/// <returns>True if the conversion succeeded.</returns>
		private static bool TryCast(object value, T defaultValue, out T convertedValue)
		{
			convertedValue = defaultValue;

			// Try to convert Enums, which may be of a couple variations, by comparing names.
			if (value != null && value.GetType().IsEnum && typeof(T).IsEnum)
			{
				string strValue = value.ToString();
				// Enums of different types are matched by member name, e.g. Both maps to Both even
				// if the numbers differ.
				foreach (string name in Enum.GetNames(typeof(T)))
				{
					if (strValue == name)
					{
						convertedValue = (T)Enum.Parse(typeof(T), strValue);
						return true;
					}
				}

				// An enum name with no match in T fails rather than falling through to a direct
				// cast.
				return false;
			}


			try
			{
				// A null value succeeds as null for reference types and throws for value types,
				// landing in the catch.
				convertedValue = (T)value;
				return true;
			}
			catch
			{
			}

			return false;
		}
	}
}
