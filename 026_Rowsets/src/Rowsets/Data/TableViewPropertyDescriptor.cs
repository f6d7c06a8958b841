namespace C1.Data
{
	using System;
	using System.ComponentModel;

	using C1.Data.SchemaObjects;

	/// <summary>
	/// Used to describe a property in a <see cref="C1DataRow"/>.
	/// </summary>
	internal class TableViewPropertyDescriptor : PropertyDescriptor
	{
		TableViewField _tableViewField;

		/// <summary>
		/// Initializes a new instance of the <see cref="TableViewPropertyDescriptor"/> class with the
		/// given <paramref name="tableViewField"/>.
		/// </summary>
		/// <param name="tableViewField">Metadata about the property.</param>
		public TableViewPropertyDescriptor(TableViewField tableViewField) : base(tableViewField.Name, null)
		{
			this._tableViewField = tableViewField;
		}

		/// <summary>
		/// Gets the type of the component this property is bound to.
		/// </summary>
		public override Type ComponentType
		{
			get { return typeof(C1DataRow); }
		}

		/// <summary>
		/// Gets a value indicating if this property is read only.
		/// </summary>
		public override bool IsReadOnly
		{
			get { return _tableViewField.EffectiveReadOnly; }
		}

		/// <summary>
		/// Gets the type of the property.
		/// </summary>
		public override Type PropertyType
		{
			get
			{
				// byte[] fields are shown as object, which keeps property grids and binding from
				// treating them as an editable array.
				if (_tableViewField.Type == typeof(byte[]))
					return typeof(object);
				return _tableViewField.Type;
			}
		}

		/// <summary>
		/// Gets the name that can be displayed in a window like a properties window.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				// An empty caption falls back to the field name.
				if (_tableViewField.Caption.Length == 0)
					return _tableViewField.Name;
				return _tableViewField.Caption;
			}
		}

		/// <summary>
		/// Gets a type converter for this property.
		/// </summary>
		public override TypeConverter Converter
		{
			// The converter is chosen from the real field type, even when PropertyType reports
			// object.
			get { return TypeDescriptor.GetConverter(_tableViewField.Type); }
		}

		/// <summary>
		/// Retrieves the current value of the property by <paramref name="component"/>, which should be a <see cref="C1DataRow"/>.
		/// </summary>
		/// <param name="component">A <see cref="C1DataRow"/> for which the property value is being requested.</param>
		/// <returns>The value of the property.</returns>
		public override object GetValue(object component)
		{
			// Always returns null, whatever the component.
			return null;
		}

		/// <summary>
		/// Sets the value of the property for the given <paramref name="component"/>, which should be a <see cref="C1DataRow"/>.
		/// </summary>
		/// <param name="component">A <see cref="C1DataRow"/> for which the property value is being set.</param>
		/// <param name="value">The new value.</param>
		public override void SetValue(object component, object value)
		{
		}

		/// <summary>
		/// Indicates if a property can be reset to it's default value for the given <paramref name="component"/>, which should be a <see cref="C1DataRow"/>.
		/// </summary>
		/// <param name="component">A <see cref="C1DataRow"/> for which the value is being queried.</param>
		/// <returns>False always, since this property cannot be reset for any <see cref="C1DataRow"/>.</returns>
		public override bool CanResetValue(object component)
		{
			return false; // We don't maintain default values...
		}

		public override void ResetValue(object component)
		{
			// No code, because we don't maintain default values...
		}

		public override bool ShouldSerializeValue(object component)
		{
			// Always returns false, so values are never serialized by the designer.
			return false;
		}
	}
}
