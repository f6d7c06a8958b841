using System;
using System.Xml.Serialization;
using ComponentModel = System.ComponentModel;
using System.Data.OleDb;
using System.Data;
using System.Globalization;
using C1;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;
using C1.Data;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Field is an object in the Schema collection hierarchy. A Field corresponds to a column
	/// of data in a database Table object, XML Node object, or virtual Table object in a Schema.
	/// </summary>
	public abstract class Field
	{
		private string				_name = "";
		private Schema				_schema;
		private BaseTable			_baseEntity;
		private Field				_refField = null;
		private bool				_allowSetRefField = false;
		//
		private Type				_type;
		private int					_oleDbDataType = -1;
		private string              _description = "";
		private string				_caption = "";
		private bool				_allowDBNull = true;
		private bool				_hasDefaultValueOnServer = false;
		private bool				_unique = false;
		private AutoIncrementEnum	_autoIncrement = AutoIncrementEnum.None;
		private long				_autoIncrementSeed = 1, _autoIncrementStep = 1;
		private string				_autoIncrementSequenceName = "";
		private int					_maxLength = 0;
		private byte				_precision = 0, _scale = 0;
		private object				_defaultValue = null;
		private bool				_readOnly = false;
		private bool				_readOnlyUnlessNew = false;
		private bool				_userReadOnly = false;
		private FieldCalculationCollection	_calculations = new FieldCalculationCollection();
		private ConstraintCollection		_constraints = new ConstraintCollection();
		private YesNoDefaultEnum	_convertNullToEmpty = YesNoDefaultEnum.Default;
		private YesNoDefaultEnum	_convertEmptyToNull = YesNoDefaultEnum.Default;

		#region ** constructor
		/// <summary>
		/// Initializes a new instance of the Field class with no arguments.
		/// </summary>
		protected Field(BaseTable table)
		{
			_baseEntity = table;
		}
		/// <summary>
		/// Initializes a new instance of the Field class with no arguments.
		/// </summary>
		protected Field()
		{
		}
		#endregion

		/// <summary>
		/// Gets a value indicating whether the field is bound.
		/// </summary>
		[
		ComponentModel.Browsable(false),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden),
		ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)
		]
		public abstract bool Bound
		{
			get;
		}

		/// <summary>
		/// Gets field name.
		/// </summary>
		[ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
		public override string ToString()
		{
			return _name;
		}
		private FieldCalculationInfo GetCalc(bool create)
		{
			// When changes pass on to a referenced field, the calculation lives on that field.
			// Only entry 0 of the collection is used by the single-calculation properties.
			if (AllowSetRefField && _refField != null)	// get calculation from refField
			{
				return _refField.GetCalc(create);
			}

			if (_calculations.Count == 0)
			{
				// With create false this returns null and never adds an entry, so getters do not
				// grow the collection.
				if (create)
					_calculations.Add(new FieldCalculationInfo());
				else 
					return null;
			}

			return _calculations[0];
		}
		private ConstraintInfo GetConstr(bool create)
		{
			// Constraints follow the same rule as calculations: they come from the referenced
			// field when changes pass on, and only entry 0 is used.
			if (AllowSetRefField && _refField != null)	// get constraint from refField
			{
				return _refField.GetConstr(create);
			}

			if (_constraints.Count == 0)
			{
				if (create)
					_constraints.Add(new ConstraintInfo());
				else 
					return null;
			}

			return _constraints[0];
		}
		private void calculation_Changed()
		{
			// Removes the single calculation once its expression and condition are blank, or
			// whitespace only, and FireEvent is false. This keeps an empty default from being kept
			// in the collection.
			if (_calculations.Count == 1)
			{
				FieldCalculationInfo fcr = _calculations[0];
				if ((fcr.Expression == null || fcr.Expression.Trim().Length == 0) &&
					(fcr.Condition == null || fcr.Condition.Trim().Length == 0) &&
					!fcr.FireEvent)
				{
					_calculations.RemoveAt(0);
				}
			}
		}
		private void constraint_Changed()
		{
			// Removes the single constraint once its expression, condition and error description
			// are all blank, so clearing every part removes the entry.
			if (_constraints.Count == 1)
			{
				ConstraintInfo fcr = _constraints[0];
				if ((fcr.Expression == null || fcr.Expression.Trim().Length == 0) &&
					(fcr.Condition == null || fcr.Condition.Trim().Length == 0) &&
					(fcr.ErrorDescription == null || fcr.ErrorDescription.Trim().Length == 0))
				{
					_constraints.RemoveAt(0);
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the field.
		/// </summary>
		[
		LocalizedDescription("Field.Name", "Gets or sets the name of the field."),
		LocalizedCategory("Data"),
		ComponentModel.Browsable(false),
		XmlAttribute()
		]
		public string Name
		{
			get { return _name; }
			set 
			{
				// The old name is read before any change so the manager can match the field under
				// its previous name.
				string oldName = Name;
				if (AllowSetRefField && _refField != null)
				{
					// The referenced field is renamed as well, and it sends its own notification
					// before this field's.
					_refField.Name = value;
				}

				_name = value;
				SchemaManager.NotifyFieldNameChanged(this, oldName);
			}
		}
		/// <summary>
		/// Gets or sets the type of field data.
		/// </summary>
		[
		LocalizedDescription("Field.Type", "Gets or sets the type of field data."),
		LocalizedCategory("Data"),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden), // exclude from CodeDOM serialization
		ComponentModel.Browsable(false)
		]
		public Type Type
		{
			get 
			{
				// A field with a referenced field always reports that field's type and ignores its
				// own _type.
				if (this._refField == null)
					return _type;
				else
					return _refField.Type;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.Type = value;
				}

				// The local value is stored only when there is no referenced field. With a
				// referenced field, the setter above changed that field or, if passing on is off,
				// nothing at all.
				if (_refField == null)
				{
					_type = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}
		/// <summary>
		/// Gets or sets the type of field data.
		/// </summary>
		[
		LocalizedDescription("Field.Type", "Gets or sets the type of field data."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)
		]
		public string DataType
		{
			get { return FieldTypes.DotNetFieldTypes.GetTypeNameByStdType(this.Type); }
			set 
			{ 
				object obj = FieldTypes.DotNetFieldTypes.GetStdTypeByName(value);
				this.Type = (obj == null) ? null : (Type)obj;
			}
		}
		/// <summary>
		/// Sets or gets the OleDbDataType of the field.
		/// </summary>
		[
		XmlAttribute(),
		ComponentModel.DefaultValue(typeof(string), "Variant"),
		ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden), // exclude from CodeDOM serialization
		ComponentModel.Browsable(false)
		]
		public virtual string OleDbDataType
		{
			get 
			{ 
				// -1, or any value not defined in OleDbType, reads as "Variant". An unknown name
				// in the setter stores -1.
				if (!Enum.IsDefined(typeof(OleDbType), _oleDbDataType)) 
					return "Variant";
				return FieldTypes.OleDBFieldTypes.GetTypeNameByStdType((OleDbType)Enum.ToObject(typeof(OleDbType), _oleDbDataType));
			}
			set 
			{
				object val = FieldTypes.OleDBFieldTypes.GetStdTypeByName(value);
				_oleDbDataType = val == null ? -1 : (int)(OleDbType)val;
			}
		}
		/// <summary>
		/// Sets or gets the field data type as a native data type of the underlying database.
		/// </summary>
		[
		LocalizedDescription("Field.NativeDbType", "Gets or sets the field data type as a native data type of the underlying database."),
		LocalizedCategory("Misc"),
		XmlAttribute(),
		ComponentModel.DefaultValue(-1)
		]
		public virtual int NativeDbType
		{
			get { return this._oleDbDataType; }
			set { _oleDbDataType = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the field belongs to the table's primary key.
		/// </summary>
		[
		LocalizedDescription("Field.PrimaryKey", "Gets or sets a value indicating whether the field belongs to the table's primary key."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(false)
		]
		public virtual bool PrimaryKey
		{
			get 
			{ 
				// The base field has no primary-key storage of its own; it is true only through a
				// referenced field. TableField overrides this.
				return (_refField != null ? _refField.PrimaryKey : false);				
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.PrimaryKey = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the caption of the field.
		/// </summary>
		[
		XmlAttribute(),
		ComponentModel.Browsable(false),
		ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never),
		ComponentModel.DefaultValue("")
		]
		public string Caption
		{
			get { return _caption; }
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.Caption = value;
				}

				_caption = value;
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether null or empty string values are allowed in this field.
		/// </summary>
		[
		LocalizedDescription("Field.AllowDbNull", "Gets or sets a value indicating whether null or empty string values are allowed in this field."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(true)
		]
		public virtual bool AllowDbNull
		{
			get 
			{ 
				// A referenced field that forbids nulls forbids them here too. Otherwise the local
				// setting decides.
				if ((this._refField != null) && (!_refField.AllowDbNull))
					return false; 
				else
					return _allowDBNull;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.AllowDbNull = value;
				}

				_allowDBNull = value;
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Gets the effective value of the AllowDbNull property at run time.
		/// </summary>
		[
		LocalizedDescription("Field.EffectiveAllowDbNull", "Gets the effective value of the AllowDbNull property at run time."),
		LocalizedCategory("Misc"),
		ComponentModel.Browsable(false)
		]
		public bool EffectiveAllowDbNull
		{
			get 
			{ 
				// The check repeats for each referenced field in turn, so one non-nullable field
				// anywhere along the chain makes this false.
				if ((_refField != null) && (!_refField.EffectiveAllowDbNull))
					return false; 
				else
					return this.AllowDbNull;
			}
		}
		/// <summary>
		/// Gets or sets whether this field has a default value in the database.
		/// </summary>
		[
		LocalizedDescription("Field.HasDefaultValueOnServer", "Gets or sets whether this field has a default value in the database."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(false)
		]
		public virtual bool HasDefaultValueOnServer
		{
			get 
			{ 
				if (_refField != null)
					return _refField.HasDefaultValueOnServer; 
				else
					return _hasDefaultValueOnServer;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.HasDefaultValueOnServer = value;
				}
				if (_refField == null)
				{
					_hasDefaultValueOnServer = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the values of this field in each row must be unique.
		/// </summary>
		[
		LocalizedDescription("Field.Unique", "Gets or sets a value indicating whether the values of this field in each row must be unique."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(false)
		]
		public virtual bool Unique
		{
			get 
			{ 
				if (_refField != null)
					return _refField.Unique; 
				else
					return _unique;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.Unique = value;
				}
				if (_refField == null)
				{
					_unique = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the field automatically receives an incremented value for a new row
		/// added to the table.
		/// </summary>
		[
		ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.Repaint),
		LocalizedDescription("Field.AutoIncrement", "Gets or sets a value indicating whether the field automatically receives an incremented value for a new row added to the table."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(AutoIncrementEnum.None)
		]
		public virtual AutoIncrementEnum AutoIncrement
		{
			get 
			{
				if (_refField != null)
					return _refField.AutoIncrement; 
				else
					return _autoIncrement;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.AutoIncrement = value;
				}
				if (_refField == null)
				{
					_autoIncrement = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}
		/// <summary>
		/// Gets or sets the starting value for a field with AutoIncrement value other than None.
		/// </summary>
		[
		LocalizedDescription("Field.AutoIncrementSeed", "Gets or sets the starting value for a field with AutoIncrement value other than None."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(1L)
		]
		public virtual long AutoIncrementSeed
		{
			get 
			{ 
				if (_refField != null)
					return _refField.AutoIncrementSeed;
				// ClientAndServer numbering reports -1 for seed and step whatever was stored. This
				// holds only for a field with no referenced field; otherwise the referenced
				// field's values are returned.
				if (_autoIncrement == AutoIncrementEnum.ClientAndServer)
					return -1;
				else
					return _autoIncrementSeed;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.AutoIncrementSeed = value;
				}
				if (_refField == null)
				{
					_autoIncrementSeed = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}
		/// <summary>
		/// Gets or sets the name of a sequence or generator database object used for autoincrement on the server.
		/// </summary>
		[
		LocalizedDescription("Field.AutoIncrementSequenceName", "Gets or sets the name of a sequence or generator database object used for autoincrement on the server."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue("")
		]
		public virtual string AutoIncrementSequenceName
		{
			get 
			{ 
				if (_refField != null)
					return _refField.AutoIncrementSequenceName; 
				else
					return _autoIncrementSequenceName;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.AutoIncrementSequenceName = value;
				}
				if (_refField == null)
				{
					_autoIncrementSequenceName = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}
		/// <summary>
		/// Gets or sets the increment for a field with AutoIncrement value other than None.
		/// </summary>
		[
		LocalizedDescription("Field.AutoIncrementStep", "Gets or sets the increment for a field with AutoIncrement value other than None."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(1L)
		]
		public virtual long AutoIncrementStep
		{
			get 
			{
				if (_refField != null)
					return _refField.AutoIncrementStep; 
				// As with the seed, ClientAndServer numbering reports -1 for the step.
				if (_autoIncrement == AutoIncrementEnum.ClientAndServer)
					return -1;
				else
					return _autoIncrementStep;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.AutoIncrementStep = value;
				}
				if (_refField == null)
				{
					_autoIncrementStep = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}
		/// <summary>
		/// Gets or sets the maximum length of a string field, in characters.
		/// </summary>
		[
		LocalizedDescription("Field.MaxLength", "Gets or sets the maximum length of a string field, in characters."),
		LocalizedCategory("Misc"),
		XmlAttribute(),
		ComponentModel.DefaultValue(0)
		]
		public virtual int MaxLength
		{
			get 
			{
				if (_refField != null)
					return _refField.MaxLength; 
				else
					return _maxLength;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.MaxLength = value;
				}
				if (_refField == null)
				{
					_maxLength = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}
		/// <summary>
		/// Gets or sets the maximum number of digits used to represent the field value.
		/// </summary>
		[
		LocalizedDescription("Field.Precision", "Gets or sets the maximum number of digits used to represent the field value."),
		LocalizedCategory("Misc"),
		XmlAttribute(),
		ComponentModel.DefaultValue((byte)0)
		]
		public virtual byte Precision
		{
			get 
			{ 
				if (_refField != null)
					return _refField.Precision; 
				else
					return _precision;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.Precision = value;
				}
				if (_refField == null)
				{
					_precision = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}
		/// <summary>
		/// Gets or sets the number of decimal places to in the field value.
		/// </summary>
		[
		LocalizedDescription("Field.Scale", "Gets or sets the number of decimal places to in the field value."),
		LocalizedCategory("Misc"),
		XmlAttribute(),
		ComponentModel.DefaultValue((byte)0)
		]
		public virtual byte Scale
		{
			get 
			{ 
				if (_refField != null)
					return _refField.Scale;
				else
					return _scale;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.Scale = value;
				}
				if (_refField == null)
				{
					_scale = value;
					SchemaManager.NotifyDirty(_schema);
				}
			}
		}

		/// <summary>
		/// Stores the default and tries to coerce it to _type. Note that the raw value, not the
		/// converted one, is passed to the referenced field's DefaultValue.
		/// </summary>
		private void SetDefaultValue(object value, CultureInfo locale)
		{
			if (AllowSetRefField && _refField != null)	// reference field property
			{
				_refField.DefaultValue = value;
			}
			_defaultValue = value;
			// A value already of the field's type is stored as given. A string going to TimeSpan
			// is parsed directly, and every other type goes through Convert.ChangeType with the
			// given culture.
			if (_type != null && _defaultValue != null && _defaultValue.GetType() != _type)
			{
				try // convert value to the type
				{
					bool done = false;
					if ((_defaultValue.GetType() == typeof(string)) && (_type == typeof(System.TimeSpan)))
					{
						_defaultValue = System.TimeSpan.Parse((string)_defaultValue);
						done = true;
					}

					if (!done)
					{
						_defaultValue = System.Convert.ChangeType(_defaultValue, _type, locale);
					}
				}
				catch // conversion fails
				{
					// A failed conversion under the invariant culture is retried once under the
					// current culture. A failure under any other culture leaves the default null,
					// so a value that cannot be converted is dropped without an error.
					if (locale == System.Globalization.CultureInfo.InvariantCulture && locale != System.Globalization.CultureInfo.CurrentCulture)
					{
						// retry with current culture
						SetDefaultValue(value, System.Globalization.CultureInfo.CurrentCulture);
					}
					else
					{
						_defaultValue = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the default value for the field when creating new rows.
		/// </summary>
		[
		LocalizedDescription("Field.DefaultValue", "Gets or sets the default value for the field when creating new rows."),
		LocalizedCategory("Data"),
		ComponentModel.TypeConverter(typeof(ComponentModel.StringConverter)),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden) // exclude from CodeDOM serialization
		]
		public object DefaultValue
		{
			get 
			{ 
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					return _refField.DefaultValue;
				}
	
				// convert value to the type
				this.SetDefaultValue(_defaultValue, System.Globalization.CultureInfo.CurrentCulture);

				return _defaultValue;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.DefaultValue = value;
				}
				// The value is stored without conversion, which is deferred to the getter.
				_defaultValue = value;
				SchemaManager.NotifyDirty(_schema);
			}
		}

		/// <summary>
		/// Gets or sets the default value for the field when creating new rows.
		/// </summary>
		[
		ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never),
		XmlAttribute(),
		ComponentModel.Browsable(false),
		ComponentModel.DefaultValue("")
		]
		public string DefaultValueString // string representing Default value
		{
			get 
			{ 
				// This checks the local _defaultValue even when a referenced field supplies
				// DefaultValue.
				if (_defaultValue == null)
					return "";

				string defaultString = "";
				try 
				{
					// The default is written back as text with the invariant culture so it
					// round-trips through SetDefaultValue in the setter. If ChangeType fails,
					// ToString is used instead.
					defaultString = System.Convert.ChangeType(this.DefaultValue, typeof(string), CultureInfo.InvariantCulture) as string;
				} 
				catch 
				{
					defaultString = _defaultValue.ToString();
				}

				return defaultString;
			}
			set 
			{
				// The referenced field gets the raw string converted with the invariant culture.
				// This field's own copy is converted below the same way, unless the value is null
				// or empty.
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.SetDefaultValue(value, System.Globalization.CultureInfo.InvariantCulture);
				}
				// convert from string value to the type based on invariant locale
				if (DbValueHelper.IsNullOrEmptyValue(value))
				{
					this._defaultValue = null;
					return;
				}
				SetDefaultValue(value, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		#region ** only DEntity fields
		/// <summary>
		/// Indicates the database Connection that this TableField is associated with.
		/// </summary>
		[ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
		[ComponentModel.Browsable(false)]
		public virtual Connection Connection 
		{
            get { return null; }
		}
		#endregion
		/// <summary>
		/// Gets the diagram entity field this field targets.
		/// </summary>
		protected internal virtual TableViewField TargetDEntityField
		{
			get { return null; }
		}
		/// <summary>
		/// Sets or gets a value indicating wheather the value of the field is read only.
		/// </summary>
		[
		LocalizedDescription("Field.ReadOnly", "Gets or sets a value indicating whether modifications to field values are allowed."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(false)
		]
		public virtual bool ReadOnly
		{
			get 
			{ 
				// Read-only settings combine with OR. A referenced field that is read-only makes
				// this field read-only even if _readOnly is false.
				if (_refField != null && _refField.ReadOnly) 
				{ 
					return true; 
				}
				return _readOnly;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.ReadOnly = value;
				}
				_readOnly = value;
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Effective ReadOnly property at runtime, read-only.
		/// </summary>
		[
		LocalizedDescription("Field.EffectiveReadOnly", "Gets the effective value of the ReadOnly property at run time."),
		LocalizedCategory("Misc"),
		ComponentModel.Browsable(false)
		]
		public virtual bool EffectiveReadOnly
		{
			get 
			{ 
				// This field's ReadOnly, or its owning entity's effective ReadOnly, is enough to
				// make it read-only at run time.
				if (this.ReadOnly)
					return true;
				if (_baseEntity != null && _baseEntity.EffectiveReadOnly)
					return true;
				return false;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the user can change this field value using bound controls.
		/// </summary>
		[
		LocalizedDescription("Field.UserReadOnly", "Gets or sets a value indicating whether the user can change this field value using bound controls."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(false)
		]
		public virtual bool UserReadOnly
		{
			get 
			{
				if (_refField != null && _refField.UserReadOnly) 
				{ 
					return true; 
				}
				return _userReadOnly;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.UserReadOnly = value;
				}
				_userReadOnly = value;
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// EffectiveUserReadOnly property at runtime, read-only.
		/// </summary>
		[
		LocalizedDescription("Field.EffectiveUserReadOnly", "Gets the effective value of the UserReadOnly property at run time."),
		LocalizedCategory("Misc"),
		ComponentModel.Browsable(false)
		]
		public virtual bool EffectiveUserReadOnly
		{
			get 
			{ 
				if (this.EffectiveReadOnly)
					return true;
				// This uses _userReadOnly directly, so a referenced field's UserReadOnly does not
				// count here, although the UserReadOnly getter would include it.
				if (this._userReadOnly)
					return true;
				if (_baseEntity == null)
					return false;
				return _baseEntity.EffectiveUserReadOnly;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether modifications to field values are allowed only in newly added rows.
		/// </summary>
		[
		LocalizedDescription("Field.ReadOnlyUnlessNew", "Gets or sets a value indicating whether modifications to field values are allowed only in newly added rows."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(false)
		]
		public virtual bool ReadOnlyUnlessNew
		{
			get 
			{
				if (_refField != null && _refField.ReadOnlyUnlessNew) 
				{ 
					return true; 
				}
				return _readOnlyUnlessNew;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.ReadOnlyUnlessNew = value;
				}
				_readOnlyUnlessNew = value;
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// EffectiveReadOnlyUnlessNew property at runtime, read-only.
		/// </summary>
		[
		LocalizedDescription("Field.EffectiveReadOnlyUnlessNew", "Gets the effective value of the ReadOnlyUnlessNew property at run time."),
		LocalizedCategory("Misc"),
		ComponentModel.Browsable(false)
		]
		public virtual bool EffectiveReadOnlyUnlessNew
		{
			get 
			{ 
				if (this.EffectiveReadOnly)
					return true;
				// A referenced field's ReadOnlyUnlessNew is likewise not counted here; only the
				// local flag and EffectiveReadOnly are.
				if (this._readOnlyUnlessNew)
					return true;
				return false;
			}
		}
		/// <summary>
		/// Gets or sets the expression producing the result of a calculation.
		/// </summary>
		[
		LocalizedDescription("Field.CalculationExpression", "Gets or sets the expression producing the result of a calculation."),
		LocalizedCategory("Data"),
		ComponentModel.DefaultValue(""),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden) // exclude from CodeDOM serialization
		]
		public string CalculationExpression
		{
			get 
			{ 
				FieldCalculationInfo fcr = GetCalc(false);
				return (fcr != null) ? fcr.Expression : "";
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.CalculationExpression = value;
				}
				// When changes pass on, GetCalc returns the referenced field's entry, so the
				// assignment above is made twice to the same object.
				GetCalc(true).Expression = value;
				this.calculation_Changed();
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Gets or sets an optional boolean expression defining applicability of a calculation.
		/// </summary>
		[
		LocalizedDescription("Field.CalculationCondition", "Gets or sets an optional boolean expression defining applicability of a calculation."),
		LocalizedCategory("Data"),
		ComponentModel.DefaultValue(""),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden) // exclude from CodeDOM serialization
		]
		public string CalculationCondition
		{
			get 
			{ 
				FieldCalculationInfo fcr = GetCalc(false);
				return (fcr != null) ? fcr.Condition : "";
			}
			set 
			{
				// There is no explicit call to the referenced field here. GetCalc already
				// redirects to it when AllowSetRefField is set.
				GetCalc(true).Condition = value;
				this.calculation_Changed();
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether calculation triggers the same events as field
		/// modification by the user.
		/// </summary>
		[
		LocalizedDescription("Field.CalculationFireEvent", "Gets or sets a value indicating whether calculation triggers the same events as field modification by the user."),
		LocalizedCategory("Data"),
		ComponentModel.Browsable(false),
		ComponentModel.DefaultValue(false),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden) // exclude from CodeDOM serialization
		]
		public bool CalculationFireEvent
		{
			get 
			{ 
				FieldCalculationInfo fcr = GetCalc(false); 
				return (fcr != null) ? fcr.FireEvent : false;
			}
			set 
			{
				GetCalc(true).FireEvent = value;
				this.calculation_Changed();
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Gets or sets the boolean expression used to test a constraint.
		/// </summary>
		[
		LocalizedDescription("Field.ConstraintExpression", "Gets or sets the boolean expression used to test a constraint."),
		LocalizedCategory("Data"),
		ComponentModel.Browsable(false),
		ComponentModel.DefaultValue(""),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden) // exclude from CodeDOM serialization
		]
		public string ConstraintExpression
		{
			get 
			{ 
				ConstraintInfo cr = GetConstr(false);
				return (cr != null) ? cr.Expression : "";
			}
			set 
			{ 
				// The constraint properties likewise reach the referenced field only through
				// GetConstr.
				GetConstr(true).Expression = value;
				this.constraint_Changed();
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Gets or sets an optional boolean expression defining applicability of a constraint.
		/// </summary>
		[
		LocalizedDescription("Field.ConstraintCondition", "Gets or sets an optional boolean expression defining applicability of a constraint."),
		LocalizedCategory("Data"),
		ComponentModel.Browsable(false),
		ComponentModel.DefaultValue(""),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden) // exclude from CodeDOM serialization
		]
		public string ConstraintCondition
		{
			get 
			{ 
				ConstraintInfo cr = GetConstr(false);
				return (cr != null) ? cr.Condition : "";
			}
			set 
			{ 
				GetConstr(true).Condition = value;
				this.constraint_Changed();
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Gets or sets the string used as the error description in the exception thrown when a
		/// constraint is not satisfied.
		/// </summary>
		[
		LocalizedDescription("Field.ConstraintErrorDescription", "Gets or sets the string used as the error description in the exception thrown when a constraint is not satisfied."),
		LocalizedCategory("Data"),
		ComponentModel.Browsable(false),
		ComponentModel.DefaultValue(""),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden) // exclude from CodeDOM serialization
		]
		public string ConstraintErrorDescription
		{
			get 
			{ 
				ConstraintInfo cr = GetConstr(false);
				return (cr != null) ? cr.ErrorDescription : "";
			}
			set 
			{ 
				GetConstr(true).ErrorDescription = value;
				this.constraint_Changed();
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Gets the collection of field constraints, ConstraintInfo objects.
		/// </summary>
		[
		LocalizedDescription("Field.Constraints", "Gets the collection of field constraints, ConstraintInfo objects."),
		LocalizedCategory("Data"),
		CollectionElementType(typeof(ConstraintInfo))
		]
		public ConstraintCollection Constraints
		{
			get 
			{ 
				// Both collections are shared with the referenced field only while changes pass on
				// to it.
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					return _refField.Constraints;
				}
				return _constraints; 
			}
		}
		/// <summary>
		/// Gets the collection of field calculations, FieldCalculationInfo objects.
		/// </summary>
		[
		LocalizedDescription("Field.Calculations", "Gets the collection of field calculations, FieldCalculationInfo objects."),
		LocalizedCategory("Data"),
		CollectionElementType(typeof(FieldCalculationInfo))
		]
		public FieldCalculationCollection Calculations
		{
			get 
			{ 
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					return _refField.Calculations;
				}
				return _calculations; 
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether DbNull values of a string field are returned as empty strings.
		/// </summary>
		[
		LocalizedDescription("Field.ConvertNullToEmpty", "Gets or sets a value indicating whether DbNull values of a string field are returned as empty strings."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(YesNoDefaultEnum.Default)
		]
		public virtual YesNoDefaultEnum ConvertNullToEmpty 
		{
			get
			{
				// These conversion flags read from the referenced field only while changes pass
				// on; otherwise the local value is used.
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					return _refField.ConvertNullToEmpty;
				}
				return this._convertNullToEmpty;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.ConvertNullToEmpty = value;
				}
				this._convertNullToEmpty = value;
				SchemaManager.NotifyDirty(_schema);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether empty strings are stored as DbNull values.
		/// </summary>
		[
		LocalizedDescription("Field.ConvertEmptyToNull", "Gets or sets a value indicating whether empty strings are stored as DbNull values."),
		LocalizedCategory("Data"),
		XmlAttribute(),
		ComponentModel.DefaultValue(YesNoDefaultEnum.Default)
		]
		public virtual YesNoDefaultEnum ConvertEmptyToNull
		{
			get
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					return _refField.ConvertEmptyToNull;
				}
				return this._convertEmptyToNull;
			}
			set 
			{
				if (AllowSetRefField && _refField != null)	// reference field property
				{
					_refField.ConvertEmptyToNull = value;
				}
				this._convertEmptyToNull = value;
				SchemaManager.NotifyDirty(_schema);
			}
		}
		internal Schema OwnerSchema
		{
			get {return _schema;}
			set {_schema = value;}
		}
		internal BaseTable BaseEntity
		{
			get 
			{ 
				return this._baseEntity;
			}
			set 
			{ 
				_baseEntity = value;
			}
		}
		/// <summary>
		/// Gets or sets the field this field refers to.
		/// </summary>
		protected Field RefField
		{
			get { return _refField; }
			set { _refField = value; }
		}
		/// <summary>
		/// Description of the field.
		/// </summary>
		[
		LocalizedDescription("Field.Description", "Gets or sets a description for the field."),
		LocalizedCategory("Misc"),
		XmlAttribute(),
		ComponentModel.DefaultValue("")
		]
		public string Description
		{
			get { return _description; }
			set { _description = value; SchemaManager.NotifyDirty(_schema); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether property changes are passed on to the referenced field.
		/// </summary>
		protected bool AllowSetRefField
		{
			get { return _allowSetRefField ; } 
			set { _allowSetRefField = value; }
		}
	}

	/// <summary>
	/// TableField is an abstract parent class for DbTable and VirtualTable fields. This class encapsulates
	/// the elements an managed data field has in common, regardless of whether the field is 
	/// virtual (but not bound to a database Connection) or associated with a database Connection.
	/// </summary>
	public abstract class TableField : Field
	{
		private bool				_primaryKey = false;
		private Table				_table;

		#region ** constructor

		/// <summary>
		/// Initializes a new instance of the Field class with no arguments.
		/// </summary>
		protected TableField(Table table) : base(table)
		{
			this.SetTable(table);
		}
		/// <summary>
		/// Initializes a new instance of the Field class with no arguments.
		/// </summary>
		protected TableField() : base()
		{
		}

		internal TableField(Table table, string name) : base(table)
		{
			this.Name = name;
			this.SetTable(table);
		}
		#endregion

		private void SetTable(Table table)
		{
			// Adding to Fields happens here, unlike BindToTable, which only re-links the field to
			// a table and its schema.
			_table = table;
			if (_table != null)
			{
				// The schema is set before the add, so notifications raised while adding reach the
				// right schema.
				this.OwnerSchema = _table.Schema;
				_table.Fields.Add(this);
			}
		}
		internal void BindToTable(Table table)
		{
			_table = table;
			this.BaseEntity = _table;
			if (_table != null)
			{
				this.OwnerSchema = _table.Schema;
			}
		}
		internal TableField CloneIntoTable(Table tableToClone)
		{
			// Cloning goes through an XML serialize and deserialize round trip. Only members the
			// serializer writes reach the copy.
			System.IO.MemoryStream memStream = new System.IO.MemoryStream();
			System.Xml.XmlTextWriter xmlTextWriter;
			C1.Util.Xml.Serialization.Serializer myClone = new C1.Util.Xml.Serialization.Serializer();
			myClone.Serialize(memStream, this, null, out xmlTextWriter);
			System.Type myType = GetType();
			memStream.Position = 0;
			// Deserialize the class content.
			Object newClone = myClone.Deserialize(memStream, myType);
			TableField newFld = (TableField)newClone;
			// The writer is closed only after deserializing, because the stream is read first.
			xmlTextWriter.Close();
			// The copy is bound to the target table before being added to it, so its table and
			// schema links are set first.
			newFld.AfterDeserialize(tableToClone);
			// add to the table
			tableToClone.Fields.Add(newFld);
			return newFld;
		}

		/// <summary>
		/// Gets field name.
		/// </summary>
		[ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
		public override string ToString()
		{
			if (_table != null)
				return _table.Name + "." + this.Name;

			return Name;
		}

		/// <summary>
		/// Required for correct object links after Deserialization operation.
		/// </summary>
		/// <param name="entity"></param>
		protected internal virtual void AfterDeserialize(Table entity)
		{
			// Deserialization does not restore the table or schema links, so they must be set here
			// before the field is used.
			this.BindToTable(entity); // gets Schema
		}

		/// <summary>
		/// Gets the table to which the field belongs.
		/// </summary>
		[
		LocalizedDescription("TableField.Table", "Gets the table to which the field belongs."),
		LocalizedCategory("Data"),
		ComponentModel.Browsable(false),
		ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden) // exclude from CodeDOM serialization
		]
		public Table Table
		{
			get {return _table;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field belongs to the table's primary key.
		/// </summary>
		[
		XmlAttribute(),
		ComponentModel.DefaultValue(false)
		]
		public override bool PrimaryKey
		{
			get 
			{ 
				return _primaryKey;
			}
			set 
			{
				if (AllowSetRefField && RefField != null)	// reference field property
				{
					RefField.PrimaryKey = value;
				}
				// The primary key is stored locally even when a referenced field exists, and this
				// setter notifies the primary-key manager rather than just marking the schema
				// dirty.
				_primaryKey = value;
				SchemaManager.NotifyPrimaryKeyChanged(this);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the values of this field in each row must be unique.
		/// </summary>
		public override bool Unique
		{
			get 
			{
				// A primary-key field counts as unique only when it is the table's sole key field.
				// For example, with key fields Id and Line, each is unique only if its own Unique
				// setting says so.
				if (this.PrimaryKey)
				{
					// With no table there are no other fields to count, so the key field counts as
					// unique.
					if (_table == null)
						return true;

					int nPrim = 0;
					TableFieldCollection fieldsToExam = _table.Fields;
					for (int i=0; i < fieldsToExam.Count; i++)
						if (fieldsToExam[i].PrimaryKey) 
							nPrim += 1;

					if (nPrim == 1) 
						return true;
				}
				return base.Unique; 
			}
			set {base.Unique = value;}
		}
		/// <summary>
		/// Gets or sets a value indicating whether null or empty string values are allowed in this field.
		/// </summary>
		[
		XmlAttribute(),
		ComponentModel.DefaultValue(true)
		]
		public override bool AllowDbNull
		{
			get 
			{ 
				// Primary-key fields never allow nulls, whatever the stored setting.
				if (this.PrimaryKey)
				{
					return false;
				}
				return base.AllowDbNull; 
			}
			set {base.AllowDbNull = value;}
		}

		#region ** only DEntity fields
		/// <summary>
		/// Gets the database Connection with which the field is associated.
		/// </summary>
		[
		ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never),
		ComponentModel.Browsable(false)
		]
		public override Connection Connection
		{
			// Only fields of a DbTable have a connection. Every other table gives null.
			get { return (_table as DbTable) != null ? (_table as DbTable).Connection : null; }
		}
		#endregion
	}
}
