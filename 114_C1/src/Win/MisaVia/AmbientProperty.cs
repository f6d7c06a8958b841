/*
 * Holds a control's value for one property. Until a value is set locally, it is inherited from the
 * nearest ancestor that has a public property of that name whose value converts to T, or else from
 * the default. Setting a value walks the descendants by reflection and calls each one's
 * OnAmbientChanged method for that property. The same walk runs from the control itself when its
 * parent changes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.MisaVia {
	internal class AmbientProperty<T> {
		private string _propertyName;
		private T _value;
		private T _defaultValue;
		private Control _control;
		private bool _hasLocalValue;
		private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public AmbientProperty(Control control, string propertyName, T defaultValue) {
			_propertyName = propertyName;
			_value = _defaultValue = defaultValue;
			_control = control;
			// The walk reruns whenever the control moves under another parent, because its
			// inherited value may differ there.
			_control.ParentChanged += new EventHandler(this.OnControlParentChanged);
		}
		public void SetValue(T value) {
			_hasLocalValue = true;
			_value = value;
			NotifyChildren(_control, _propertyName);
		}
		public T GetValue() {
			if (!_hasLocalValue) {
				return GetAmbientValue(_control, _propertyName, _defaultValue);
			}
			return _value;
		}
		public bool HasLocalValue() {
			return _hasLocalValue;
		}
		public void Reset() {
			_hasLocalValue = false;
			_value = GetAmbientValue(_control, _propertyName, _defaultValue);
		}
		private void OnControlParentChanged(object sender, EventArgs e) {
			NotifyControl(_control, _propertyName);
		}
		private static void NotifyChildren(Control control, string propertyName) {
			foreach (object child in control.Controls) {
				NotifyControl((Control)child, propertyName);
			}
		}
		private static void NotifyControl(Control control, string propertyName) {
			Type type = control.GetType();
			if (type.GetProperty(propertyName) == null) {
				NotifyChildren(control, propertyName);
				return;
			}
			MethodInfo method = type.GetMethod("ShouldSerialize" + propertyName, AllInstance);
			// Only a control whose ShouldSerialize method returns false is told the ambient value
			// changed. Controls without that method are skipped, but their children are still
			// visited.
			if (method != null && method.ReturnType == typeof(bool) && !(bool)method.Invoke(control, null)) {
				method = type.GetMethod("OnAmbientChanged" + propertyName, AllInstance);
				if (method != null) {
					method.Invoke(control, null);
				}
			}
			NotifyChildren(control, propertyName);
		}
		private static T GetAmbientValue(Control control, string propertyName, T defaultValue) {
			control = control.Parent;
			for (; control != null; control = control.Parent) {
				PropertyInfo property = control.GetType().GetProperty(propertyName);
				T value;
				// A value that cannot be converted to T is passed over, and the search goes on up
				// the chain.
				if (property != null && TryConvert(property.GetValue(control, null), defaultValue, out value)) {
					return value;
				}
			}
			return defaultValue;
		}
		private static bool TryConvert(object source, T defaultValue, out T result) {
			result = defaultValue;
			// Enums of different types convert by name: a source whose text is Left becomes T's
			// Left, and no matching name fails.
			if (source != null && source.GetType().IsEnum && typeof(T).IsEnum) {
				string text = source.ToString();
				foreach (string name in Enum.GetNames(typeof(T))) {
					if (text == name) {
						result = (T)Enum.Parse(typeof(T), text);
						return true;
					}
				}
				return false;
			}
			try {
				// A null source casts to null for a reference T but throws for a value T, and the
				// catch turns that into false.
				result = (T)source;
				return true;
			} catch {
				return false;
			}
		}
	}
}
