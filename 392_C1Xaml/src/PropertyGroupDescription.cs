using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
	/// <summary>
	/// Defines grouping configuration of a <see cref="C1CollectionView"/> according to a specified <see cref="PropertyName"/>.
	/// </summary>
	public class PropertyGroupDescription : GroupDescription
	{
		private IValueConverter _converter;
		private string _propertyName;
		/// <summary>
		/// Stays Ordinal unless another comparison is passed to the constructor or set later.
		/// </summary>
		private StringComparison _stringComparison = StringComparison.Ordinal;
		private ValueAccessorBase _valueAccessor;

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyGroupDescription"/> class.
		/// </summary>
		public PropertyGroupDescription()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyGroupDescription"/> class.
		/// </summary>
		/// <param name="propertyName">Name of the property, according to which the grouping works. This value can represent a simple property name or
		/// a property path.</param>
		public PropertyGroupDescription(string propertyName)
			: this(propertyName, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyGroupDescription"/> class.
		/// </summary>
		/// <param name="propertyName">Name of the property, according to which the grouping works. This value can represent a simple property name
		/// or a property path.</param>
		/// <param name="converter">Value converter, which can be used to convert values of a property before using them as group keys.</param>
		public PropertyGroupDescription(string propertyName, IValueConverter converter)
			: this(propertyName, converter, StringComparison.Ordinal)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyGroupDescription"/> class.
		/// </summary>
		/// <param name="propertyName">Name of the property, according to which the grouping works. This value can represent a simple property name
		/// or a property path.</param>
		/// <param name="converter">Value converter, which can be used to convert values of a property before using them as group keys.</param>
		/// <param name="stringComparison">String comparison configuration. This value is used when comparing string-valued group keys.</param>
		public PropertyGroupDescription(string propertyName, IValueConverter converter, StringComparison stringComparison)
		{
			_converter = converter;
			_stringComparison = stringComparison;
			// This also builds the accessor, so a null or blank name groups by the whole item.
			UpdatePropertyName(propertyName);
		}

		private void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		#region public

		/// <summary>
		/// Gets or sets a value converter, which can be used to convert the values of a group key to an object of arbitrary type.
		/// </summary>
		public IValueConverter Converter
		{
			get
			{
				return _converter;
			}
			set
			{
				// Raises PropertyChanged but leaves the accessor as it is. Only the property name
				// decides how values are read.
				_converter = value;
				OnPropertyChanged("Converter");
			}
		}

		/// <summary>
		/// Gets or sets name of the property, according to which the grouping works. This value can represent a simple property name or
		/// a property path.
		/// </summary>
		public string PropertyName
		{
			get
			{
				return _propertyName;
			}
			set
			{
				// The accessor is rebuilt before the change is raised, so listeners already read
				// through the new path.
				UpdatePropertyName(value);
				OnPropertyChanged("PropertyName");
			}
		}

		/// <summary>
		/// Gets or sets string comparison configuration. This value is used when comparing string-valued group keys.
		/// </summary>
		public StringComparison StringComparison
		{
			get
			{
				return _stringComparison;
			}
			set
			{
				_stringComparison = value;
				OnPropertyChanged("StringComparison");
			}
		}

		#endregion


		/// <summary>
		/// Obtains group key from a specified item.
		/// </summary>
		/// <param name="item">Item, for which the group key should be obtained.</param>
		/// <param name="level">Level of grouping to get the key for. Zero means the highest level of grouping.</param>
		/// <param name="culture">Culture info. This value is passed to value converters when converting values during the grouping process.</param>
		/// <returns>Group key value for the item specified.</returns>
		public override object GroupNameFromItem(object item, int level, CultureInfo culture)
		{
			if (item == null) return null;

			// A failed read yields null, which puts the item in the same group as items with a
			// null value.
			var value = _valueAccessor.ReadValue(item);

			// Null values skip the converter. Culture must be non-null whenever a converter runs,
			// since its Name is read.
			if (Converter != null && value != null)
				value = Converter.Convert(value, typeof(object), level, culture.Name);

			return value;
		}

		/// <summary>
		/// Determines whether the specified group key value matches the specified item's key value. Overriden to ensure group key names semantics.
		/// </summary>
		/// <param name="groupName">Group key value to compare.</param>
		/// <param name="itemName">Item key value to compare.</param>
		/// <returns>True, if group and item match, otherwise falsoe.</returns>
		public override bool NamesMatch(object groupName, object itemName)
		{
			// Two strings are compared with StringComparison. Any other pair uses Object.Equals,
			// so a string never matches a non-string, and null matches null.
			var a = groupName as string;
			var b = itemName as string;

			if (a != null && b != null) return string.Equals(a, b, StringComparison);
			return Object.Equals(groupName, itemName);
		}

		private void UpdatePropertyName(string propertyName)
		{
			_propertyName = propertyName;
			_valueAccessor = ValueAccessorBase.GetValueAccessor(propertyName);
		}
	}
}
