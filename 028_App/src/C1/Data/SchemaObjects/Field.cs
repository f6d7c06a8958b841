using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Data;
using System.Data.OleDb;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Data;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;
using C1.Data.Designer;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Abstract base class for a field: a table column, constant, calculated expression....
	/// </summary>
	public abstract class Field
	{
		/// <summary>
		/// Initializes new instance of Field.
		/// </summary>
		protected Field(BaseTable table)
		{
			_baseTable = table;
        }

		/// <summary>
		/// Initializes new instance of Field.
		/// </summary>
		protected Field()
		{
		}

		/// <summary>
		/// Gets a value indicating whether the field is bound.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool Bound
		{
			get;
		}

		#region overrides
		/// <summary>
		/// Overrides method ToString.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return _name;
		}
		#endregion

		#region private methods
        private FieldCalculationInfo GetCalculationInfo(bool createIfNeeded)
        {
            // When linked to a reference field, calculation settings live in the reference field's
            // collection, so both fields read and write the same FieldCalculationInfo.
            if (_allowSetRefField && _refField != null)
            {
                return _refField.GetCalculationInfo(createIfNeeded);
            }

            // Only the first FieldCalculationInfo backs the flat Calculation* properties; with
            // createIfNeeded false an unused section returns null instead of adding an entry.
            if (_calculations.Count == 0)   // No associated FieldCalculationInfo in collection
            {
                if (createIfNeeded)
                {
                    _calculations.Add( new FieldCalculationInfo() );
                }
                else
                {
                    return null;    // property section not being used
                }
            }
            return _calculations[0];
        }

        /// <summary>
        /// Same sharing rule as for calculations: a linked field reads and writes the reference
        /// field's first ConstraintInfo.
        /// </summary>
        private ConstraintInfo GetConstraintInfo(bool createIfNeeded)
        {
            if (_allowSetRefField && _refField != null)
            {
                return _refField.GetConstraintInfo(createIfNeeded);
            }
            if (_constraints.Count == 0)   // No associated ConstraintInfo in collection
            {
                if (createIfNeeded)
                {
                    _constraints.Add(new ConstraintInfo());
                }
                else
                {
                    return null;    // property section not being used
                }
            }
            return _constraints[0];
        }

        /// <summary>
        /// Drops the single calculation entry once expression and condition are blank or whitespace
        /// and FireEvent is false, so an all-default section does not linger in the collection.
        /// Collections with more than one entry are never trimmed.
        /// </summary>
        private void RemoveCalculationIfEmpty()
		{
            if (_calculations.Count == 1)
            {
                FieldCalculationInfo fci = _calculations[0];
                if ((fci.Expression == null || fci.Expression.Trim().Length == 0) &&
                    (fci.Condition == null || fci.Condition.Trim().Length == 0) &&
                    (fci.FireEvent == false))
                {
                    _calculations.RemoveAt(0);
                }
            }
		}

        /// <summary>
        /// Same cleanup for constraints: removed only when it is the sole entry and expression,
        /// condition and error text are all blank.
        /// </summary>
        private void RemoveConstraintIfEmpty()
        {
            if (_constraints.Count == 1)
            {
                ConstraintInfo ci = _constraints[0];
                if ((ci.Expression == null || ci.Expression.Trim().Length == 0) &&
                    (ci.Condition == null || ci.Condition.Trim().Length == 0) &&
                    (ci.ErrorDescription == null || ci.ErrorDescription.Trim().Length == 0))
                {
                    _constraints.RemoveAt(0);
                }
            }
        }
		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets the name of the field.
		/// </summary>
		[XmlAttribute(), LocalizedDescription("Field.Name", "Gets or sets the name of the field."), LocalizedCategory("Data"), Browsable(false)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// The old name is captured before assignment so the schema manager can map the old
				// name to the new one.
				string oldName = this.Name;
				if (_allowSetRefField && _refField != null) _refField.Name = value;

				_name = value;

				SchemaManager.NotifyFieldNameChanged(this, oldName);
			}
		}

		/// <summary>
		/// Gets or sets the type of field data.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), LocalizedCategory("Data"), LocalizedDescription("Field.Type", "Gets or sets the type of field data.")]
		public System.Type Type
		{
			get
			{
                // A linked field always reports the reference field's type; the local _fieldType
                // is used only when unlinked.
                if (_refField == null)
				    return _fieldType;
                return _refField.Type;
			}
			set
			{
                if (_allowSetRefField && _refField != null) 
                    _refField.Type = value;
                // While linked, the local type is left untouched, so a field whose link is later
                // removed keeps its earlier type.
                if (_refField == null)
                {
                    _fieldType = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
			}
		}

		/// <summary>
		/// Gets or sets the type of field data as data type string, "Long", "String"....
		/// </summary>
        [Editor(typeof(C1.Data.Designer.FieldTypeEditor), typeof(UITypeEditor))]
        [LocalizedDescription("Field.Type", "Gets or sets the type of field data."), XmlAttribute(), EditorBrowsable(EditorBrowsableState.Never), LocalizedCategory("Data")]
		public string DataType
		{
            get { return FieldTypes.DotNetFieldTypes.GetTypeNameByValue(this.Type); }
            set { this.Type = (Type)FieldTypes.DotNetFieldTypes.GetValueByTypeName(value); }
		}

		/// <summary>
		/// Gets or sets the type of field data as Field Type string, "adInteger", "adChar"....
		/// </summary>
		[XmlAttribute(), Browsable(false), DefaultValue(typeof(string), "Variant"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string OleDbDataType
		{
			get 
			{
				// Values outside OleDbType, including the default -1 for a native type, are
				// reported as "Variant".
				if (!Enum.IsDefined(typeof(OleDbType), _nativeDbType))
					return "Variant";

				return FieldTypes.OleDBFieldTypes.GetTypeNameByValue((OleDbType)Enum.ToObject(typeof(OleDbType), _nativeDbType));
			}
			set 
			{
				object converted = FieldTypes.OleDBFieldTypes.GetValueByTypeName(value);
				// An unknown type name maps to -1, the same value used for "not set".
				this._nativeDbType = converted == null ? -1 : (int)(OleDbType)converted;
			}
		}

		/// <summary>
		/// Gets or sets the field data type as a native data type of the underlying database server, "varchar2(254)"....
		/// </summary>
		[XmlAttribute, TypeConverter(typeof(FieldNativeDBTypeConverter)), DefaultValue(-1), LocalizedDescription("Field.NativeDbType", "Gets or sets the field data type as a native data type of the underlying database."), LocalizedCategory("Misc")]
		public virtual int NativeDbType
		{
			get
			{
                return _nativeDbType;
			}
            set
            {
                _nativeDbType = value;
            }
		}

        /// <summary>
        /// Gets or sets a value indicating whether the field belongs to the table's primary key.
        /// </summary>
		[LocalizedDescription("Field.PrimaryKey", "Gets or sets a value indicating whether the field belongs to the table's primary key."), LocalizedCategory("Data"), XmlAttribute(), DefaultValue(false)]
        public virtual bool PrimaryKey
        {
			get
			{
				// The base class never stores a primary key flag; without a reference field it is
				// always false. TableField overrides this with its own storage.
				if (_refField == null)
					return false;

				return _refField.PrimaryKey;
			}
			set
			{
                if (_allowSetRefField && _refField != null) 
                    _refField.PrimaryKey = value;
            }
        }

		/// <summary>
		/// Gets or sets the field caption.
		/// </summary>
		[DefaultValue(typeof(string), ""), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute]
		public string Caption
		{
			get
			{
				return _caption;
			}
			set
			{
				if (_allowSetRefField && _refField != null) _refField.Caption = value;
				_caption = value;
				SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field can contain null or empty string.
		/// </summary>
		[XmlAttribute(), DefaultValue(true), LocalizedCategory("Data"), LocalizedDescription("Field.AllowDbNull", "Gets or sets a value indicating whether null or empty string values are allowed in this field.")]
		public virtual bool AllowDbNull
		{
			get
			{
				// A non-nullable reference field makes this field non-nullable regardless of its
				// own setting; the local flag can only narrow, not widen.
				if (_refField != null && !_refField.AllowDbNull)
					return false;
				return _allowDbNull;
			}
			set
			{
                if (_allowSetRefField && _refField != null) _refField.AllowDbNull = value;
                _allowDbNull = value;
				SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets the effective value of AllowDbNull at run time.
		/// </summary>
		[Browsable(false), LocalizedCategory("Misc"), LocalizedDescription("Field.EffectiveAllowDbNull", "Gets the effective value of the AllowDbNull property at run time.")]
		public bool EffectiveAllowDbNull
		{
			get
			{
				if (_refField != null && !_refField.EffectiveAllowDbNull)
					return false;
				return AllowDbNull;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field has default value on the server.
		/// </summary>
		[XmlAttribute(), DefaultValue(false), LocalizedCategory("Data"), LocalizedDescription("Field.HasDefaultValueOnServer", "Gets or sets whether this field has a default value in the database.")]
		public virtual bool HasDefaultValueOnServer
		{
			get
			{
				if (_refField != null)
					return _refField.HasDefaultValueOnServer;
				return _hasDefaultValueOnServer;
			}
			set
			{
                if (_allowSetRefField && _refField != null) 
                    _refField.HasDefaultValueOnServer = value;
                if (_refField == null)
                {
                    _hasDefaultValueOnServer = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field value must be unique.
		/// </summary>
		[XmlAttribute(), DefaultValue(false), LocalizedCategory("Data"), LocalizedDescription("Field.Unique", "Gets or sets a value indicating whether the values of this field in each row must be unique.")]
		public virtual bool Unique
		{
			get
			{
				if (_refField == null)
					return _unique;
				return _refField.Unique;
			}
			set
			{
                if (_allowSetRefField && _refField != null) 
                    _refField.Unique = value;
                if (_refField == null)
                {
                    _unique = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether the field automatically receives an incremented value for a new row.
        /// </summary>
        [XmlAttribute(), LocalizedCategory("Data"), DefaultValue(AutoIncrementEnum.None), RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Field.AutoIncrement", "Gets or sets a value indicating whether the field automatically receives an incremented value for a new row added to the table.")]
        public virtual AutoIncrementEnum AutoIncrement
        {
            get
            {
                if (_refField == null)
                    return _autoIncrement;
                return _refField.AutoIncrement;
            }
            set
            {
                if (_allowSetRefField && _refField != null)
                    _refField.AutoIncrement = value;
                if (_refField == null)
                {
                    _autoIncrement = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
            }
        }

		/// <summary>
		/// Gets or sets the starting value for a field with AutoIncrement value other than None.
		/// </summary>
		[XmlAttribute(), LocalizedCategory("Data"), DefaultValue(1L), LocalizedDescription("Field.AutoIncrementSeed", "Gets or sets the starting value for a field with AutoIncrement value other than None.")]
		public virtual long AutoIncrementSeed
		{
			get
			{
				if (_refField != null)
					return _refField.AutoIncrementSeed;
                // Under ClientAndServer the seed reports -1 whatever was stored; the stored value
                // is still kept and returned again if the mode changes.
                if (_autoIncrement == AutoIncrementEnum.ClientAndServer)
                    return -1;
                return _autoIncrementSeed;
			}
			set
			{
                if (_allowSetRefField && _refField != null) _refField.AutoIncrementSeed = value;
                if (_refField == null)
                {
                    _autoIncrementSeed = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
			}
		}

        /// <summary>
        /// Gets or sets the name of a sequence or generator database object used for autoincrement on the server.
        /// </summary>
        [XmlAttribute(), LocalizedCategory("Data"), DefaultValue(""), LocalizedDescription("Field.AutoIncrementSequenceName", "Gets or sets the name of a sequence or generator database object used for autoincrement on the server.")]
        public virtual string AutoIncrementSequenceName
        {
            get
            {
                if (_refField != null)
                    return _refField.AutoIncrementSequenceName;
                return _autoIncrementSequenceName;
            }
            set
            {
                if (_allowSetRefField && _refField != null) _refField.AutoIncrementSequenceName = value;
                if (_refField == null)
                {
                    _autoIncrementSequenceName = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
            }
        }

        /// <summary>
		/// Gets or sets the increment for a field with AutoIncrement value other than None.
		/// </summary>
		[XmlAttribute(), LocalizedCategory("Data"), DefaultValue(1L), LocalizedDescription("Field.AutoIncrementStep", "Gets or sets the increment for a field with AutoIncrement value other than None.")]
		public virtual long AutoIncrementStep
		{
			get
			{
				if (_refField != null)
					return _refField.AutoIncrementStep;
                // Under ClientAndServer the step also reports -1, matching the seed.
                if (_autoIncrement == AutoIncrementEnum.ClientAndServer)
                    return -1;
                return _autoIncrementStep;
			}
			set
			{
                if (_allowSetRefField && _refField != null) _refField.AutoIncrementStep = value;
                if (_refField == null)
                {
                    _autoIncrementStep = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
			}
		}

		/// <summary>
		/// Gets or sets the maximum length of a string field, in characters.
		/// </summary>
		[XmlAttribute(), LocalizedCategory("Misc"), DefaultValue(0), LocalizedDescription("Field.MaxLength", "Gets or sets the maximum length of a string field, in characters.")]
		public virtual int MaxLength
		{
			get
			{
				if (_refField == null)
					return _maxLength;
				return _refField.MaxLength;
			}
			set
			{
                if (_allowSetRefField && _refField != null) 
                    _refField.MaxLength = value;
                if (_refField == null)
                {
                    _maxLength = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of digits used to represent the field value.
		/// </summary>
		[XmlAttribute(), LocalizedCategory("Misc"), DefaultValue((byte)0), LocalizedDescription("Field.Precision", "Gets or sets the maximum number of digits used to represent the field value.")]
		public virtual byte Precision
		{
			get
			{
				if (_refField == null)
					return _precision;
				return _refField.Precision;
			}
			set
			{
                if (_allowSetRefField && _refField != null) _refField.Precision = value;
                if (_refField == null)
                {
                    _precision = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
			}
		}

		/// <summary>
		/// Gets or sets the number of decimal places to in the field value.
		/// </summary>
		[XmlAttribute(), LocalizedCategory("Misc"), DefaultValue((byte)0), LocalizedDescription("Field.Scale", "Gets or sets the number of decimal places to in the field value.")]
		public virtual byte Scale
		{
			get
			{
				if (_refField == null)
					return _scale;
				return _refField.Scale;
			}
			set
			{
                if (_allowSetRefField && _refField != null) 
                    _refField.Scale = value;
                if (_refField == null)
                {
                    _scale = value;
                    SchemaManager.NotifyDirty(_ownerSchema);
                }
			}
		}

		/// <summary>
		/// Gets or sets the default value for the field.
		/// </summary>
		[LocalizedCategory("Data"), LocalizedDescription("Field.DefaultValue", "Gets or sets the default value for the field when creating new rows."), TypeConverter(typeof(StringConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DefaultValue
		{
			// Reading the value reconverts the stored default to the field type each time, so a
			// Type change after the default was set is applied lazily on the next read.
			get
			{
				if (_allowSetRefField && _refField != null)
					return _refField.DefaultValue;
				SetDefaultValue(_defaultValue, CultureInfo.CurrentCulture);
				return _defaultValue;
			}
			set
			{
                if (_allowSetRefField && _refField != null) _refField.DefaultValue = value;
                _defaultValue = value;
				SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		private void SetDefaultValue(object value, CultureInfo info)
		{
			if (_allowSetRefField && _refField != null)
				_refField.DefaultValue = value;

            _defaultValue = value;
            // Conversion runs only when the stored value's type differs from the field type;
            // values with a null field type are kept as given.
            if (_fieldType != null && _defaultValue != null && _defaultValue.GetType() != _fieldType)
            {
                try 
                {
                    bool converted = false;
                    // TimeSpan is handled separately because Convert.ChangeType cannot convert a
                    // string to TimeSpan.
                    if (_defaultValue.GetType() == typeof(string) && _fieldType == typeof(TimeSpan))
                    {
                        _defaultValue = TimeSpan.Parse((string)_defaultValue);
                        converted = true;
                    }
                    if (!converted)
                        _defaultValue = Convert.ChangeType(_defaultValue, _fieldType, info);
                } 
                catch 
                {
                    // A failed invariant-culture conversion is retried once with the current
                    // culture; if that also fails the default value becomes null rather than
                    // throwing.
                    if (info == CultureInfo.InvariantCulture && info != CultureInfo.CurrentCulture)
                    {
                        // If InvariantCulture and convert failed try current culture conversion instead
                        this.SetDefaultValue(value, CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        _defaultValue = null;
                    }
                }
            }
		}

		/// <summary>
		/// Gets or sets the default value of the field in string format (invariant culture).
		/// </summary>
		[XmlAttribute(), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(typeof(string), "")]
		public string DefaultValueString
		{
			get
			{
				// An empty string stands for "no default"; the setter below maps empty input back
				// to null.
				if (_defaultValue == null)
					return "";

				string ret = "";
				try
				{
					// Invariant culture keeps the serialized text independent of the machine's
					// regional settings, e.g. 1.5 is written as "1.5" not "1,5".
					ret = (string)Convert.ChangeType(DefaultValue, typeof(string), CultureInfo.InvariantCulture);
				}
				catch
				{
					ret = _defaultValue.ToString();
				}
				return ret;
			}
			set
			{
				// The reference field receives the same invariant-culture parse so both keep an
				// equal typed default.
				if (_allowSetRefField && _refField != null) _refField.SetDefaultValue(value, CultureInfo.InvariantCulture);
				if (string.IsNullOrEmpty(value))
				{
					_defaultValue = null;
					return;
				}

				this.SetDefaultValue(value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Gets the Connection object for the field. For internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public virtual Connection Connection
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the TargetDEntityField for the field. For internal use.
		/// </summary>
		internal protected virtual TableViewField TargetDEntityField
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether field values can be changed.
		/// </summary>
		[XmlAttribute(), DefaultValue(false), LocalizedCategory("Data"), LocalizedDescription("Field.ReadOnly", "Gets or sets a value indicating whether modifications to field values are allowed.")]
		public virtual bool ReadOnly
		{
			get
			{
                // Read-only on the reference field forces read-only here; otherwise the local flag
                // decides.
                if (_refField != null && _refField.ReadOnly)
                    return true;
				return _readOnly;
			}
			set
			{
                if (_allowSetRefField && _refField != null) _refField.ReadOnly = value;
                _readOnly = value;
				SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets the effective value of ReadOnly at run time.
		/// </summary>
		[Browsable(false), LocalizedCategory("Misc"), LocalizedDescription("Field.EffectiveReadOnly", "Gets the effective value of the ReadOnly property at run time.")]
		public virtual bool EffectiveReadOnly
		{
			get
			{
				// This dereferences _baseTable without a null check, so the field must belong to a
				// table when this is read.
				return ReadOnly || _baseTable.EffectiveReadOnly;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether user can modify field values using bound controls.
		/// </summary>
		[XmlAttribute(), DefaultValue(false), LocalizedCategory("Data"), LocalizedDescription("Field.UserReadOnly", "Gets or sets a value indicating whether the user can change this field value using bound controls.")]
		public virtual bool UserReadOnly
		{
			get
			{
                if (_refField != null && _refField.UserReadOnly)
                    return true;
				return _userReadOnly;
			}
			set
			{
                if (_allowSetRefField && _refField != null) 
                    _refField.UserReadOnly = value;
                _userReadOnly = value;
				SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets the effective value of UserReadOnly at run time.
		/// </summary>
		[Browsable(false), LocalizedCategory("Misc"), LocalizedDescription("Field.EffectiveUserReadOnly", "Gets the effective value of the UserReadOnly property at run time.")]
		public virtual bool EffectiveUserReadOnly
		{
			get
			{
				// User read-only also follows full read-only and the table's user read-only state.
				return EffectiveReadOnly || _userReadOnly || (_baseTable == null ? false : _baseTable.EffectiveUserReadOnly);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether field values can be changed in new (not saved yet) rows only.
		/// </summary>
		[XmlAttribute(), DefaultValue(false), LocalizedCategory("Data"), LocalizedDescription("Field.ReadOnlyUnlessNew", "Gets or sets a value indicating whether modifications to field values are allowed only in newly added rows.")]
		public virtual bool ReadOnlyUnlessNew
		{
			get
			{
                if (_refField != null && _refField.ReadOnlyUnlessNew)
                    return true;
				return _readOnlyUnlessNew;
			}
			set
			{
                if (_allowSetRefField && _refField != null) 
                    _refField.ReadOnlyUnlessNew = value;
                _readOnlyUnlessNew = value;
				SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets the effective value of ReadOnlyUnlessNew at run time.
		/// </summary>
		[Browsable(false), LocalizedCategory("Misc"), LocalizedDescription("Field.EffectiveReadOnlyUnlessNew", "Gets the effective value of the ReadOnlyUnlessNew property at run time.")]
		public virtual bool EffectiveReadOnlyUnlessNew
		{
			get
			{
				// Uses the local flag only; a reference field's ReadOnlyUnlessNew is not consulted
				// here.
				return EffectiveReadOnly || _readOnlyUnlessNew;
			}
		}

        /// <summary>
        /// Gets or sets expression used for calculation of a field value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(typeof(string), ""), LocalizedCategory("Data"), LocalizedDescription("Field.CalculationExpression", "Gets or sets the expression producing the result of a calculation.")]
        public string CalculationExpression
        {
			get
            {
                FieldCalculationInfo fci = GetCalculationInfo(false);
                if (fci != null)
                    return fci.Expression;
                return "";
            }
			set
            {
                if (_allowSetRefField && _refField != null) 
                    _refField.CalculationExpression = value;
                // Setting the expression first may create an entry; the following cleanup removes
                // it again if everything is blank.
                GetCalculationInfo(true).Expression = value;
                RemoveCalculationIfEmpty();
                SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets or sets the boolean expression to be used as a condition determining calculation.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(typeof(string), ""), LocalizedCategory("Data"), LocalizedDescription("Field.CalculationCondition", "Gets or sets an optional boolean expression defining applicability of a calculation.")]
		public string CalculationCondition
		{
			get
            {
                FieldCalculationInfo fci = GetCalculationInfo(false);
                if (fci != null)
                    return fci.Condition;
                return "";
            }
			set
            {
                GetCalculationInfo(true).Condition = value;
                RemoveCalculationIfEmpty();
                SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether calculation triggers the same events as the field being modified by the user.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Data"), DefaultValue(false), LocalizedDescription("Field.CalculationFireEvent", "Gets or sets a value indicating whether calculation triggers the same events as field modification by the user.")]
        public bool CalculationFireEvent
        {
			get
            {
                FieldCalculationInfo fci = GetCalculationInfo(false);

                return (fci != null && fci.FireEvent);
            }
			set
            {
                GetCalculationInfo(true).FireEvent = value;
                RemoveCalculationIfEmpty();
                SchemaManager.NotifyDirty(_ownerSchema);
			}
        }

		/// <summary>
		/// Gets or sets the boolean expression used to test a constraint.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(typeof(string), ""), Browsable(false), LocalizedCategory("Data"), LocalizedDescription("Field.ConstraintExpression", "Gets or sets the boolean expression used to test a constraint.")]
		public string ConstraintExpression
		{
			get
            {
                ConstraintInfo ci = GetConstraintInfo(false);
                if (ci != null)
                    return ci.Expression;
                return "";
            }
			set
            {
                GetConstraintInfo(true).Expression = value;
                RemoveConstraintIfEmpty();
                SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets or sets the boolean expression determining when the constraint is applicable.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(typeof(string), ""), Browsable(false), LocalizedCategory("Data"), LocalizedDescription("Field.ConstraintCondition", "Gets or sets an optional boolean expression defining applicability of a constraint.")]
		public string ConstraintCondition
		{
			get
            {
                ConstraintInfo ci = GetConstraintInfo(false);
                if (ci != null)
                    return ci.Condition;
                return "";
            }
			set
            {
                GetConstraintInfo(true).Condition = value;
                RemoveConstraintIfEmpty();
                SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets or sets the string used as the error description in the exception thrown when the constraint is not satisfied.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(typeof(string), ""), Browsable(false), LocalizedCategory("Data"), LocalizedDescription("Field.ConstraintErrorDescription", "Gets or sets the string used as the error description in the exception thrown when a constraint is not satisfied.")]
		public string ConstraintErrorDescription
		{
			get
            {
                ConstraintInfo ci = GetConstraintInfo(false);
                if (ci != null)
                    return ci.ErrorDescription;
                return "";
            }
			set
            {
                GetConstraintInfo(true).ErrorDescription = value;
                RemoveConstraintIfEmpty();
                SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets the collection of field constraints.
		/// </summary>
		[LocalizedCategory("Data"), LocalizedDescription("Field.Constraints", "Gets the collection of field constraints, ConstraintInfo objects."), Editor(typeof(ConstraintCollectionEditor), typeof(UITypeEditor)), CollectionElementType(typeof(ConstraintInfo))]
		public ConstraintCollection Constraints
		{
			get
			{
				// Collections are shared with the reference field only when linking is allowed;
				// otherwise the local collection is returned even if a reference exists.
				if ((_refField != null) && (_allowSetRefField))
					return _refField.Constraints;
				else
					return _constraints;
			}
		}

		/// <summary>
		/// Gets the collection of field calculations.
		/// </summary>
		[LocalizedCategory("Data"), LocalizedDescription("Field.Calculations", "Gets the collection of field calculations, FieldCalculationInfo objects."), Editor(typeof(CalculationCollectionEditor), typeof(UITypeEditor)), CollectionElementType(typeof(FieldCalculationInfo))]
		public FieldCalculationCollection Calculations
		{
			get
			{
				if ((_refField != null) && (_allowSetRefField))
					return _refField.Calculations;
				else
					return _calculations;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether DbNull values of a string field are returned as empty strings.
		/// </summary>
		[XmlAttribute(), DefaultValue(YesNoDefaultEnum.Default), LocalizedCategory("Data"), LocalizedDescription("Field.ConvertNullToEmpty", "Gets or sets a value indicating whether DbNull values of a string field are returned as empty strings.")]
		public virtual YesNoDefaultEnum ConvertNullToEmpty
		{
			get
			{
				if (_allowSetRefField && _refField != null)
					return _refField.ConvertNullToEmpty;
                return _convertNullToEmpty;
			}
			set
			{
				if (_allowSetRefField && _refField != null)
					_refField.ConvertNullToEmpty = value;
				_convertNullToEmpty = value;
				SchemaManager.NotifyDirty(_ownerSchema);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether empty strings are stored as DbNull values.
		/// </summary>
		[XmlAttribute(), DefaultValue(YesNoDefaultEnum.Default), LocalizedCategory("Data"), LocalizedDescription("Field.ConvertEmptyToNull", "Gets or sets a value indicating whether empty strings are stored as DbNull values.")]
		public virtual YesNoDefaultEnum ConvertEmptyToNull
		{
			get
			{
				if (_allowSetRefField && _refField != null)
					return _refField.ConvertEmptyToNull;
                return _convertEmptyToNull;
			}
			set
			{
                if (_allowSetRefField && _refField != null)
                    _refField.ConvertEmptyToNull = value;
				_convertEmptyToNull = value;
				SchemaManager.NotifyDirty(_ownerSchema);

			}
		}

		internal Schema OwnerSchema
		{
			get { return _ownerSchema; }
			set { _ownerSchema = value; }
		}

		internal BaseTable BaseEntity
		{
			get { return _baseTable; }
			set { _baseTable = value; }
		}

        /// <summary>
		/// Gets or sets the reference field in the collection of the schema the field or unbound table belongs to.
		/// </summary>
		protected Field RefField
		{
			get { return _refField; }
			set { _refField = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a table field can reference the field in the collection of the schema.
		/// </summary>
		protected bool AllowSetRefField
		{
			get { return _allowSetRefField; }
			set { _allowSetRefField = value; }
		}

		/// <summary>
		/// Gets or sets the description for the field.
		/// </summary>
		[XmlAttribute(), LocalizedCategory("Misc"), LocalizedDescription("Field.Description", "Gets or sets a description for the field."), DefaultValue("")]
		public string Description
        {
			get { return _description; }
			set
			{
				_description = value;
				SchemaManager.NotifyDirty(_ownerSchema);
			}
        }
		#endregion

		#region private members
        bool _allowSetRefField = false;
        Field _refField;

        BaseTable _baseTable;
		Schema _ownerSchema;
		string _name = "";
		string _caption = "";
		int		_nativeDbType = -1;
		System.Type _fieldType;
		bool _allowDbNull = true;
		bool _hasDefaultValueOnServer;
		bool _unique;
        AutoIncrementEnum _autoIncrement;
		long _autoIncrementSeed = 1;
        string _autoIncrementSequenceName = "";
		long _autoIncrementStep = 1;
		int _maxLength;
		byte _precision;
		byte _scale;
		object _defaultValue;
		bool _readOnly;
		bool _userReadOnly;
		bool _readOnlyUnlessNew;
        FieldCalculationCollection _calculations = new FieldCalculationCollection();
        ConstraintCollection _constraints = new ConstraintCollection();
        YesNoDefaultEnum _convertNullToEmpty = YesNoDefaultEnum.Default;
        YesNoDefaultEnum _convertEmptyToNull = YesNoDefaultEnum.Default;
		string _description = "";
		#endregion
	}

	/// <summary>
	/// Abstract base class for a table field.
	/// </summary>
	public abstract class TableField : Field
	{
		/// <summary>
		/// Creates new instance of TableField.
		/// </summary>
		protected TableField(Table table)
			:base(table)
		{
			// Attaching adds this field to the table's Fields, so constructing a TableField with a
			// table registers it there.
			AttachTable(table);
		}

		/// <summary>
		/// Creates new instance of TableField.
		/// </summary>
		protected TableField()
		{
		}

		internal TableField(Table table, string			name):
			base(table)
		{
			Name = name;
			this.AttachTable(table);
		}

		private void AttachTable(Table table)
		{
			_table = table;
			if (_table != null)
			{
				this.OwnerSchema = _table.Schema;
				// The owner schema is set before the add so the field is already tied to the
				// schema when it joins the collection.
				_table.Fields.Add(this);
			}
		}

		/// <summary>
		/// Unlike AttachTable, this does not add the field to the table's Fields; callers that need
		/// membership add it themselves.
		/// </summary>
		internal void SetTable(Table table)
		{
			_table = table;
            base.BaseEntity = _table;
			if (_table != null)
			{
				this.OwnerSchema = _table.Schema;
			}
		}

		/// <summary>
		/// Copies the field by XML round trip, so only serialized properties carry over; values
		/// marked hidden from serialization, such as Type and the calculation and constraint
		/// properties, are rebuilt only through their serialized forms (DataType, Calculations,
		/// Constraints).
		/// </summary>
		internal TableField CloneToTable(Table table)
		{
			MemoryStream ms = new MemoryStream();
			XmlTextWriter xtw;
			Serializer ser = new Serializer();
			ser.Serialize((Stream)ms, this, null, out xtw);
			Type tp = this.GetType();
			// The stream is rewound so deserialization reads from the start of what was just
			// written.
			ms.Position = 0;
			
			object tb = ser.Deserialize((Stream)ms, tp);
			TableField ret = (TableField)tb;
			// The writer is closed only after deserialization because it wraps the same stream.
			xtw.Close();

			// Set properties that are dependant on the passed schema
			ret.AfterDeserialize(table);
			// The copy is added to the target table's fields; the source field stays in its own
			// table.
			table.Fields.Add(ret);
			return ret;
		}

		#region overrides
		/// <summary>
		/// Overrides method ToString.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			if (_table != null)
				return _table.Name + "." + this.Name;
			return this.Name;
		}

		internal protected virtual void AfterDeserialize(Table entity)
		{
			this.SetTable(entity);
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets the table to which the field belongs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), LocalizedCategory("Data"), LocalizedDescription("TableField.Table", "Gets the table to which the field belongs.")]
		public Table Table
		{
			get
			{
				return this._table;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field belongs to the table's primary key.
		/// </summary>
		[XmlAttribute(), DefaultValue(false)]
		public override bool PrimaryKey
		{
			get
			{
				return _primaryKey;
			}
			set
			{
				if (AllowSetRefField && RefField != null)
                    RefField.PrimaryKey = value;
				// Primary key state is stored locally on a table field, unlike the base class that
				// only forwards to a reference field.
				_primaryKey = value;
                SchemaManager.NotifyPrimaryKeyChanged(this);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field value must be unique.
		/// </summary>
		public override bool Unique
		{
			// Unique is forced true when this is the table's only primary key column; with a
			// composite key (two or more key columns) each column falls back to its own Unique
			// setting. With no table attached, a key field counts as unique.
			get
			{
				// If the table has one primary key, the field is unique
				if (this.PrimaryKey)
				{
					if (_table == null)
						return true;
					int count = 0;
					TableFieldCollection fields = _table.Fields;
					for (int i = 0; i < fields.Count; i++)
					{
						if (fields[i].PrimaryKey)
							count ++;
					}
					if (count == 1)
						return true;
				}

				// Keep base behavior if there is more than one primary key
				return base.Unique;
			}
			set
			{
				base.Unique = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field can contain null or empty string.
		/// </summary>
		[XmlAttribute(), DefaultValue(true)]
		public override bool AllowDbNull
		{
			get
			{
				// A primary key column never allows nulls, whatever AllowDbNull was set to.
				if (this.PrimaryKey)
					return false;

				return base.AllowDbNull;
			}
			set
			{
				base.AllowDbNull = value;
			}
		}

		/// <summary>
		/// Gets the Connection object for the field. For internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override Connection Connection
		{
			get
			{
                // Only fields of database-backed tables have a connection; other tables yield
                // null.
                if (_table is DbTable)
                    return ((DbTable)_table).Connection;
                return null;
			}
		}
		#endregion

		#region private members
        Table _table;
		bool _primaryKey;
		#endregion
	}
}
