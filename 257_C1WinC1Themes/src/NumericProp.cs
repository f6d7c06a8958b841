/*
 * Base for numeric theme properties that adds MinValue and MaxValue to the value. Subclasses
 * supply ReadValue and WriteValue for their number type, and this class uses them for all three
 * names in both read and write. Reset sets both bounds to default(T), and write skips any bound
 * equal to default(T). As a result, a bound of 0 is never written and reads back as 0.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class NumericProp<T> : ThemeProp<T> where T : struct
	{
		private T _minValue;
		private T _maxValue;

		protected const string c_propMinValue = "MinValue";
		protected const string c_propMaxValue = "MaxValue";

		protected abstract T ReadValue(Serialization.Serializer serializer);
		protected abstract void WriteValue(Serialization.Serializer serializer, string valueName, T value);

		#region ** Serialization

		protected override void SerializeReset()
		{
			_minValue = default(T);
			_maxValue = default(T);
			base.SerializeReset();
		}

		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propMinValue:
					_minValue = ReadValue(serializer);
					break;
				case c_propMaxValue:
					_maxValue = ReadValue(serializer);
					break;
				case c_propValue:
					Value = ReadValue(serializer);
					break;
				default:
					base.SerializeReadProp(serializer, propName, type, objectName);
					break;
			}
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (!_minValue.Equals(default(T)))
				WriteValue(serializer, c_propMinValue, _minValue);

			if (!_maxValue.Equals(default(T)))
				WriteValue(serializer, c_propMaxValue, _maxValue);

			if (IsValueConst)
				WriteValue(serializer, c_propValue, m_Value);

			base.SerializeWrite(serializer);
		}

		#endregion

		#region ** Attrs

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AssignAttrsFrom(ThemeItem source)
		{
			base.AssignAttrsFrom(source);

			// Bounds are copied only from a NumericProp of the same T. For example, a DoubleProp
			// source copied into an IntProp leaves the bounds unchanged.
			NumericProp<T> s = source as NumericProp<T>;
			if (s != null)
			{
				_minValue = s._minValue;
				_maxValue = s._maxValue;
			}
		}
		
		#endregion

		#region ** Properties

		public T MinValue { get { return _minValue; } set { _minValue = value; } }

		public T MaxValue { get { return _maxValue; } set { _maxValue = value; } }

		#endregion
	}
}
