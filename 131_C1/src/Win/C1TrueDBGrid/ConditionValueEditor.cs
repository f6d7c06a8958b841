/*
 * Adapts any WinForms control into a typed value editor for a filter condition. Reads and writes
 * take the first path that fits: the control's own IConditionValueEditor implementation, then a
 * public instance property named Value whose type exactly equals the column type (looked up once
 * by reflection), then the control's Text, parsed to the column type.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	internal class ConditionValueEditor : IConditionValueEditor
	{
		IConditionValueEditor _conditionEditor;
		Type _type;
		bool _hasValueProperty;
		PropertyInfo _valueProperty;

		public ConditionValueEditor(Control control, Type type)
		{
			if (control is IConditionValueEditor)
				_conditionEditor =(IConditionValueEditor)control;

			this.Control = control;
			_type = type;
			_valueProperty = Control.GetType().GetProperty("Value", BindingFlags.Instance | BindingFlags.Public);
			_hasValueProperty = _valueProperty != null;
		}

		public void SetValue(object value)
		{
			if (_conditionEditor != null)
			{
				_conditionEditor.SetValue(value);
				return;
			}

			// The type must match exactly: DateTimePicker.Value is DateTime, so it is used only
			// for DateTime columns, and other types fall back to Text.
			if (_hasValueProperty && _valueProperty.CanWrite && _valueProperty.PropertyType == _type)
			{
				_valueProperty.SetValue(Control, value, null);
				return;
			}

			Control.Text = value == null ? string.Empty : value.ToString();
		}

		public object GetValue()
		{
			if (_conditionEditor != null)
				return _conditionEditor.GetValue();

			if (_hasValueProperty && _valueProperty.CanRead && _valueProperty.PropertyType == _type)
				return _valueProperty.GetValue(Control, null);
			return GetParameterValue(Control.Text);
		}

		public bool IsDroppedDown
		{
			get
			{ 
				// Only custom editors can report an open drop-down; any other control reports
				// false.
				return _conditionEditor != null && _conditionEditor.IsDroppedDown; 
			}
		}

		public Control Control { get; private set; }

		private object GetParameterValue(string text)
		{
			// A null or object type keeps the raw text. Enums parse case-insensitively. TimeSpan
			// has its own Parse because Convert.ChangeType cannot convert a string to it. Other
			// types throw on bad text, for example "abc" to int.
			if (_type == null || _type == typeof(object))
				return text;
			if (_type.IsEnum)
				return Enum.Parse(_type, text, true);
			if (_type == typeof(TimeSpan))
				return TimeSpan.Parse(text);
			return Convert.ChangeType(text, _type);
		}
	}
}
