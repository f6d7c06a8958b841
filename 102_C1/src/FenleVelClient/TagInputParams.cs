using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	#region TagInputParams.
	/// <summary>
	/// Base class for all input params.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate()]
	internal abstract class TagInputParams : ICloneable
	{
		/// <summary>
		/// Constructs <see cref="TagInputParams"/> object.
		/// </summary>
		public TagInputParams()
		{
		}

		#region Public methods.
		/// <summary>
		/// Copies <see cref="TagInputParams"/> object from source.
		/// </summary>
		/// <param name="source"></param>
		public virtual void AssignFrom(TagInputParams source)
		{
		}
		/// <summary>
		/// Creates a new instance of the object with specified type copied from original.
		/// </summary>
		public TagInputParams Clone()
		{
			// Clone relies on a public parameterless constructor: a subclass without one makes ci
			// null and Invoke throws a NullReferenceException.
			ConstructorInfo ci = GetType().GetConstructor(Type.EmptyTypes);
			
			TagInputParams inst =(TagInputParams)ci.Invoke(null);
			
			// The copy is filled by the virtual AssignFrom, so each subclass must override it to
			// copy its own fields or they keep their defaults.
			inst.AssignFrom(this);
			
			return inst;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion
	}
	#endregion

	#region TagStringInputParams.
	/// <summary>
	/// Represents text-box parameters.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate()]
	internal class TagStringInputParams : TagInputParams
	{
		#region Fields.
		/// <summary>
		/// The default maximum length of 32767 is the TextBox default; with DefaultValue, that
		/// value is left out of the XML.
		/// </summary>
		internal const int c_DefMaxLength = 32767;

		[XmlAttribute("MaxLength")]
		[DefaultValue(c_DefMaxLength)]
		private int _maxLength = c_DefMaxLength;
		#endregion

		#region Service public methods.
		/// <summary>
		/// Constructs <see cref="TagStringInputParams"/> object.
		/// </summary>
		public TagStringInputParams()
		{
		}

		/// <summary>
		/// Constructs <see cref="TagStringInputParams"/> object.
		/// </summary>
		/// <param name="maxLength">Maximum input length.</param>
		public TagStringInputParams(int maxLength):this()
		{
			_maxLength = maxLength;
		}
		#endregion

		#region Overriden methods.
		/// <summary>
		/// Copies <see cref="TagStringInputParams"/> object from source.
		/// </summary>
		public override void AssignFrom(TagInputParams source)
		{
			base.AssignFrom (source);

			// A source of another parameter type leaves this object unchanged instead of throwing.
			TagStringInputParams src = source as TagStringInputParams;
			if(src != null)
			{
				_maxLength = src._maxLength;
			}
		}
		#endregion

		#region Public properties.
		/// <summary>
		/// Gets or sets the maximum number of characters allowed in the TextBox.
		/// </summary>
		public int MaxLength
		{
			get
			{
				return _maxLength;
			}
			set
			{
				_maxLength = value;
			}
		}
		#endregion
	}
	#endregion

	#region TagDateTimeInputParams.
	/// <summary>
	/// Represents DateTimePicker parameters.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate()]
	internal class TagDateTimeInputParams : TagInputParams
	{
		#region Fields.
		/// <summary>
		/// DateTime values cannot be const, so the defaults are static readonly and omitted from
		/// XML through the ShouldSerialize methods instead of DefaultValue.
		/// </summary>
		internal static readonly DateTime c_DefMinDate = DateTime.MinValue;
		internal static readonly DateTime c_DefMaxDate = DateTime.MaxValue;
		internal const DateTimePickerFormat c_DefFormat = DateTimePickerFormat.Long;

		[XmlAttribute("MinDate")]
		private DateTime _minDate = c_DefMinDate;
		[XmlAttribute("MaxDate")]
		private DateTime _maxDate = c_DefMaxDate;
		[XmlAttribute("Format")]
		[DefaultValue(c_DefFormat)]
		private DateTimePickerFormat _format = c_DefFormat;
		[XmlAttribute("CustomFormat")]
		private string _customFormat;
		#endregion

		#region Service public methods.
		/// <summary>
		/// Constructs <see cref="TagDateTimeInputParams"/> object.
		/// </summary>
		public TagDateTimeInputParams()
		{
		}
		/// <summary>
		/// Constructs <see cref="TagDateTimeInputParams"/> object.
		/// </summary>
		/// <param name="minDate">The minimum date and time that can be selected in the control.</param>
		/// <param name="maxDate">The maximum date and time that can be selected in the control.</param>
		/// <param name="format">The date and time format to be used in the control.</param>
		/// <param name="customFormat">Custom date and time format string.</param>
		public TagDateTimeInputParams(DateTime minDate, DateTime maxDate, DateTimePickerFormat format, string customFormat) : this(format, customFormat)
		{
			// The chained constructor sets format first; the range is not checked, so minDate may
			// be later than maxDate.
			_minDate = minDate;
			_maxDate = maxDate;
		}
		/// <summary>
		/// Constructs <see cref="TagDateTimeInputParams"/> object.
		/// </summary>
		/// <param name="format">The date and time format to be used in the control.</param>
		/// <param name="customFormat">Custom date and time format string.</param>
		public TagDateTimeInputParams(DateTimePickerFormat format, string customFormat)
		{
			_format = format;
			_customFormat = customFormat;
		}
		#endregion

		#region Overriden methods.
		/// <summary>
		/// Copies <see cref="TagDateTimeInputParams"/> object from source.
		/// </summary>
		public override void AssignFrom(TagInputParams source)
		{
			base.AssignFrom (source);

			TagDateTimeInputParams src = source as TagDateTimeInputParams;
			if(src != null)
			{
				_minDate = src._minDate;
				_maxDate = src._maxDate;
				_format = src._format;
				_customFormat = src._customFormat;
			}
		}
		#endregion

		#region Public properties.
		#region ShouldSerialize*/Reset* methods.
		[DoNotObfuscate()]
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeMinDate()
		{
			// The attribute is written only when it differs from DateTime.MinValue.
			return _minDate != c_DefMinDate;
		}

		[DoNotObfuscate()]
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeMaxDate()
		{
			return _maxDate != c_DefMaxDate;
		}
		#endregion
		/// <summary>
		/// Gets or sets the custom date/time format string.
		/// </summary>
		public string CustomFormat
		{
			get
			{
				// A null custom format reads as an empty string, but the field stays null so the
				// attribute is omitted when serializing.
				if(_customFormat != null)
					return _customFormat;
				else
					return string.Empty;
			}
			set
			{
				_customFormat = value;
			}
		}
		/// <summary>
		/// Gets or sets the minimum date and time values that a user can select.
		/// </summary>
		public DateTime MinDate
		{
			get
			{
				return _minDate;
			}
			set
			{
				_minDate = value;
			}
		}
		/// <summary>
		/// Gets or sets the maximum date and time values that a user can select.
		/// </summary>
		public DateTime MaxDate
		{
			get
			{
				return _maxDate;
			}
			set
			{
				_maxDate = value;
			}
		}
		/// <summary>
		/// Gets or sets the format of the date and time displayed in the control.
		/// </summary>
		public DateTimePickerFormat Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
			}
		}
		#endregion
	}
	#endregion

	#region TagListInputParams.
	/// <summary>
	/// Represents ComboBox or ListBox parameters.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate()]
	internal class TagListInputParams : TagInputParams, ICollectionOwner
	{
		#region Fields.
		/// <summary>
		/// The defaults are a ComboBox with 8 visible rows; values equal to these are left out of
		/// the XML.
		/// </summary>
		internal const TagListInputParamsTypeEnum c_DefType = TagListInputParamsTypeEnum.ComboBox;
		internal const int c_DefVisibleItemCount = 8;
		
		[XmlAttribute("Type")]
		[DefaultValue(c_DefType)]
		private TagListInputParamsTypeEnum _type = c_DefType;
		[XmlAttribute("VisibleItemCount")]
		[DefaultValue(c_DefVisibleItemCount)]
		private int _visibleItemCount = c_DefVisibleItemCount;
		[XmlElement("Items")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private TagListInputParamsItemCollection _items;
		#endregion

		#region Service public methods.
		/// <summary>
		/// Constructs <see cref="TagListInputParams"/> object.
		/// </summary>
		public TagListInputParams()
		{
		}
		/// <summary>
		/// Constructs <see cref="TagListInputParams"/> object.
		/// </summary>
		/// <param name="type">The type of input.</param>
		/// <param name="items">Items to control.</param>
		public TagListInputParams(TagListInputParamsTypeEnum type, params TagListInputParamsItem[] items) : this()
		{
			_type = type;
			// A null items array leaves _items null, so HasItems is false without creating a
			// collection.
			if(items != null)
			{
				_items = new TagListInputParamsItemCollection(this);
				foreach(TagListInputParamsItem item in items)
				{
					_items.Add(item);
				}
			}
		}
		#endregion

		#region Overriden methods.
		/// <summary>
		/// Copies <see cref="TagListInputParams"/> object from source.
		/// </summary>
		public override void AssignFrom (TagInputParams source)
		{
			base.AssignFrom(source);

			TagListInputParams src = source as TagListInputParams;
			if(src != null)
			{
				_type = src._type;
				_visibleItemCount = src._visibleItemCount;
				if(src._items == null)
				{
					_items = null;
				}
				else
				{
					// Items creates the collection on first access, so a source with an empty but
					// non-null list still yields an empty, non-null list here.
					Items.Clear();
					foreach(TagListInputParamsItem item in src._items)
					{
						// Each item is cloned so that both parameter objects never share item
						// instances.
						Items.Add((TagListInputParamsItem)item.Clone());
					}
				}
			}
		}
		#endregion

		#region Public properties.
		/// <summary>
		/// Gets or sets input type.
		/// </summary>
		public TagListInputParamsTypeEnum Type 
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}
		/// <summary>
		/// Returns true if there are defined items in the list.
		/// </summary>
		public bool HasItems
		{
			get
			{
				// HasItems does not go through Items, so checking it never allocates the
				// collection.
				return _items != null && _items.Count > 0;
			}
		}
		/// <summary>
		/// Stringsting items for the control.
		/// </summary>
		public TagListInputParamsItemCollection Items
		{
			get
			{
				// The collection is created on first access, with this object as its owner.
				if(_items == null)
				{
					_items = new TagListInputParamsItemCollection(this);
				}
				return _items;
			}
		}
		#endregion

		/// <summary>
		/// The owner callbacks are empty: this object only has to satisfy ICollectionOwner and does
		/// not react to changes in its items.
		/// </summary>
		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
	}
	#endregion

	#region TagListInputParamsItem.
	/// <summary>
	/// Represents <see cref="TagListInputParams"/> item.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagListInputParamsItem : NamedCollectionItem
	{
		#region Fields.
		[C1TypeSerialization(C1TypeSerializationEnum.Default)]
		[XmlElement("Value")]
		[C1IgnoreDeserializeError()]
		[C1CheckSerializable()]
		private object _value;
		#endregion

		#region Service public methods.
		/// <summary>
		/// Constructs <see cref="TagListInputParamsItem"/> object.
		/// </summary>
		internal TagListInputParamsItem()
		{
		}

		/// <summary>
		/// Constructs <see cref="TagListInputParamsItem"/> object.
		/// </summary>
		/// <param name="name">Item's name.</param>
		/// <param name="value">Item's value.</param>
		public TagListInputParamsItem(string name, object value)
		{
			Name = name;
			_value = value;
		}
		#endregion

		#region Overriden methods.
		/// <summary>
		/// Copies <see cref="TagListInputParamsItem"/> object from source.
		/// </summary>
		public override void AssignFrom(NamedCollectionItem source)
		{
			TagListInputParamsItem src = source as TagListInputParamsItem;
			if(src != null)
			{
				// Only the value is copied; the name is presumably handled by the base collection
				// item and is not touched here.
				_value = src._value;
			}
		}
		#endregion

		#region Overriden public methods.
		/// <summary>
		/// Gets the <see cref="TagListInputParamsItem"/> as string.
		/// </summary>
		public override string ToString()
		{
			// The display text falls back from name to value to an empty string, so a null or
			// empty name and a null value give "".
			if(Name == null || Name.Length == 0)
			{
				if(_value == null)
				{
					return string.Empty;
				}
				else
				{
					return _value.ToString();
				}
			}
			else
			{
				return Name;
			}
		}
		#endregion

		#region Public properties.
		/// <summary>
		/// Represents item value.
		/// </summary>
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
		#endregion
	}
	#endregion

	#region TagListInputParamsItemCollection.
	/// <summary>
	/// Collection of <see cref="TagListInputParamsItem"/> objects.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate()]
	internal class TagListInputParamsItemCollection : NamedCollection
	{
		/// <summary>
		/// Constructs <see cref="TagListInputParamsItemCollection"/> object.
		/// </summary>
		internal TagListInputParamsItemCollection()
		{
		}
		/// <summary>
		/// Constructs <see cref="TagListInputParamsItemCollection"/> object.
		/// </summary>
		/// <param name="owner">Collection owner.</param>
		public TagListInputParamsItemCollection(ICollectionOwner owner) : base(owner)
		{
		}

		#region Public methods.
		/// <summary>
		/// Adds the specified <see cref='TagListInputParamsItem'/> to the <see cref="TagListInputParamsItemCollection"/>.
		/// </summary>
		/// <returns>TagListInputParamsItem's index in collection</returns>
		public int Add(TagListInputParamsItem item)
		{
			return AddInt(item);
		}
		/// <summary>
		/// Removes the specified <see cref='TagListInputParamsItem'/> from the <see cref="TagListInputParamsItemCollection"/>.
		/// </summary>
		public void Remove(TagListInputParamsItem item)
		{
			RemoveInt(item);
		}
		#endregion

		#region Public properties.
		/// <summary>
		/// Gets or sets the <see cref='TagListInputParamsItem'/> at the specified index.
		/// </summary>
		public TagListInputParamsItem this[int index]  
		{
			get
			{
				return (TagListInputParamsItem)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}
		/// <summary>
		/// Searches the <see cref='TagListInputParamsItem'/> with specified name and returns it or null if not found.
		/// Search ignores case.
		/// </summary>
		/// <returns>Founded tag or <see langword="null"/>.</returns>
		public TagListInputParamsItem this[string tagName]
		{
			get
			{
				int index = IndexOfName(tagName);
				
				if(index != -1)
				{
					return this[index];
				}

				return null;
			}
		}
		#endregion
	}
	#endregion

	#region TagBoolInputParams.
	/// <summary>
	/// Represents CheckBox parameters.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate()]
	internal class TagBoolInputParams : TagInputParams
	{
		/// <summary>
		/// Constructs <see cref="TagBoolInputParams"/> object.
		/// </summary>
		public TagBoolInputParams()
		{
		}

		#region Overriden methods.
		/// <summary>
		/// Copies <see cref="TagBoolInputParams"/> object from source.
		/// </summary>
		public override void AssignFrom(TagInputParams source)
		{
			base.AssignFrom (source);
		}
		#endregion
	}
	#endregion

	#region TagNumericInputParams.
	/// <summary>
	/// Represents <see cref="NumericUpDown"/> parameters.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate()]
	internal class TagNumericInputParams : TagInputParams
	{
		#region Fields.
		/// <summary>
		/// Decimal defaults cannot be const, so omitting them from XML depends on the
		/// ShouldSerialize methods below.
		/// </summary>
		internal static readonly decimal c_DefMinimum = decimal.MinValue;
		internal static readonly decimal c_DefMaximum = decimal.MaxValue;
		internal static readonly decimal c_DefIncrement = 1;
		/// <summary>
		/// A default of 0 decimal places shows whole numbers; the range and increment are not
		/// checked against each other here.
		/// </summary>
		internal const int c_DefDecimalPlaces = 0;

		[XmlAttribute("MinValue")]
		private decimal _minimum = c_DefMinimum;
		[XmlAttribute("MaxValue")]
		private decimal _maximum = c_DefMaximum;
		[XmlAttribute("Increment")]
		private decimal _increment = c_DefIncrement;
		[XmlAttribute("DecimalPlaces")]
		[DefaultValue(c_DefDecimalPlaces)]
		private int _decimalPlaces = c_DefDecimalPlaces;
		#endregion

		#region Service public methods.
		/// <summary>
		/// Constructs <see cref="TagNumericInputParams"/> object.
		/// </summary>
		public TagNumericInputParams()
		{
		}
		/// <summary>
		/// Constructs <see cref="TagNumericInputParams"/> object.
		/// </summary>
		/// <param name="minimum">Minimum value.</param>
		/// <param name="maximum">Maximum value.</param>
		/// <param name="increment">Increment.</param>
		/// <param name="decimalPlaces">Decimal places.</param>
		public TagNumericInputParams(decimal minimum, decimal maximum, decimal increment, int decimalPlaces)
		{
			// The values are stored as given; minimum greater than maximum or a zero increment is
			// not rejected.
			_minimum = minimum;
			_maximum = maximum;
			_increment = increment;
			_decimalPlaces = decimalPlaces;
		}
		#endregion

		#region Overriden methods.
		/// <summary>
		/// Copies <see cref="TagNumericInputParams"/> object from source.
		/// </summary>
		public override void AssignFrom(TagInputParams source)
		{
			base.AssignFrom (source);

			TagNumericInputParams src = source as TagNumericInputParams;
			if(src != null)
			{
				_minimum = src._minimum;
				_maximum = src._maximum;
				_increment = src._increment;
				_decimalPlaces = src._decimalPlaces;
			}
		}
		#endregion

		#region Public properties.
		#region ShouldSerialize*/Reset* methods.
		[DoNotObfuscate()]
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeMinimum()
		{
			return _minimum != c_DefMinimum;
		}

		[DoNotObfuscate()]
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeMaximum()
		{
			return _maximum != c_DefMaximum;
		}

		[DoNotObfuscate()]
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeIncrement()
		{
			return _increment != c_DefIncrement;
		}
		#endregion
		/// <summary>
		/// Gets or sets the minimum value for the NumericUpDown.
		/// </summary>
		public decimal Minimum
		{
			get
			{
				return _minimum;
			}
			set
			{
				_minimum = value;
			}
		}
		/// <summary>
		/// Gets or sets the maximum value for the NumericUpDown.
		/// </summary>
		public decimal Maximum
		{
			get
			{
				return _maximum;
			}
			set
			{
				_maximum = value;
			}
		}
		/// <summary>
		/// Gets or sets the increment to be applied when the up or down buttons are pressed.
		/// </summary>
		public decimal Increment
		{
			get
			{
				return _increment;
			}
			set
			{
				_increment = value;
			}
		}
		/// <summary>
		/// Gets or sets the number of decimal places to display in the up-down control.
		/// </summary>
		public int DecimalPlaces
		{
			get
			{
				return _decimalPlaces;
			}
			set
			{
				_decimalPlaces = value;
			}
		}
		#endregion
	}
	#endregion
}
