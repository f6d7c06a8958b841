/*
 * Holds the schema metadata of one data field (name, type, nullability, key and uniqueness flags,
 * autoincrement settings, size limits, default value, read-only flags, calculations and
 * constraints) and lets a subclass link it to another Field through RefField. Most getters read
 * from the linked field when one is set, and most setters write through to it only when
 * AllowSetRefField is also true. Some properties keep a local copy as well, while others store
 * locally only when there is no linked field. Many setters then call SchemaManager.PI with the
 * owning schema, and Name calls SchemaManager.PP with the previous name. Type and DefaultValue are
 * hidden from designer serialization and have no XmlAttribute, so DataType and DefaultValueString
 * are the string forms marked for XML.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using C1.Data.SchemaObjects.FieldTypes;
using C1.Util.Xml.Serialization;
using C1.Data;

namespace C1.Data.SchemaObjects {

	public abstract class Field {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString() {
			// Returns the raw stored name; TableField overrides this to prefix the table name.
			return mName;
		}

		/// <summary>
		/// Only records the owning table; the owning schema stays null until a subclass assigns it.
		/// </summary>
		protected Field(BaseTable table) {
			mTable = table;
		}

		/// <summary>
		/// Leaves table and schema null; TableField attaches them later through AssignTable.
		/// </summary>
		protected Field() {}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract bool Bound { get; }

		private string mName = "";

		[C1.Util.Localization.H("Field.Name", "Gets or sets the name of the field."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[Browsable(false)]
		public string Name {
			get { return mName; }
			set { 
				// The previous name is read before anything changes so that SchemaManager.PP
				// receives both the field and its old name after the update.
				string oldName = this.Name;
				if (mAllowSetRefField && mRefField != null) {
					mRefField.Name = value;
				}
				// The local name is always stored, even when linked, and the getter never consults
				// the linked field.
				mName = value; 
				SchemaManager.PP(this, oldName);
			}
		}

		/// <summary>
		/// -1 means no native type is set; OleDbDataType reads -1 back as "Variant".
		/// </summary>
		private int mNativeDbType = -1;

		[C1.Util.Localization.H("Field.NativeDbType", "Gets or sets the field data type as a native data type of the underlying database."), XmlAttribute()]
		[C1.Util.Localization.I("Misc")]
		[DefaultValue(-1)]
		public virtual int NativeDbType {
			get { return mNativeDbType; }
			set { mNativeDbType = value; }
		}

		internal Schema OwningSchema { get { return mSchema; } set { mSchema = value; } }

		internal BaseTable OwningTable { get { return mTable; } set { mTable = value; } }
		private BaseTable mTable;
		private Schema mSchema;

		protected Field RefField { get { return mRefField; } set { mRefField = value; } }
		protected bool AllowSetRefField { get { return mAllowSetRefField; } set { mAllowSetRefField = value; } }
		/// <summary>
		/// With mRefField null every property uses local state. With it set, getters such as Type,
		/// Unique, AutoIncrement, MaxLength, Precision and Scale return the linked value whatever
		/// mAllowSetRefField holds. mAllowSetRefField only decides whether setters forward, plus a
		/// few getters (DefaultValue, Constraints, Calculations, the Convert properties).
		/// </summary>
		private Field mRefField = null;
		private bool mAllowSetRefField = false;

		[C1.Util.Localization.H("Field.PrimaryKey", "Gets or sets a value indicating whether the field belongs to the table's primary key."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(false)]
		public virtual bool PrimaryKey {
			// Field has no local storage for this flag, so an unlinked Field always reports false
			// and its setter only forwards; TableField overrides both accessors with its own
			// field.
			get { return mRefField != null && mRefField.PrimaryKey; }
			set {
				if (mAllowSetRefField && mRefField != null) {
					mRefField.PrimaryKey = value;
				}
			}
		}

		private Type mType = null;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1.Util.Localization.H("Field.Type", "Gets or sets the type of field data.")]
		[C1.Util.Localization.I("Data")]
		public Type Type { 
			get { return mRefField == null ? mType : mRefField.Type;}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.Type = value;
				}
				// The local type is written only when unlinked. For a linked field with
				// AllowSetRefField false the assignment has no effect, because the getter keeps
				// returning the linked type.
				if (mRefField == null) {
					mType = value;
					SchemaManager.PI(mSchema); 
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1.Util.Localization.H("Field.Type", "Gets or sets the type of field data."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		public string DataType {
			// Converts Type to text through DotNetFieldTypes.R0; the setter converts back through
			// QZ, and a null result clears Type.
			get { return DotNetFieldTypes.R0(Type); }
			set {
				object type = DotNetFieldTypes.QZ(value);
				Type = type == null ? null : (Type)type;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never),Browsable(false),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		 XmlAttribute(), 
		 DefaultValue("Variant")]
		public virtual string OleDbDataType {
			get {
				// The default -1 is not an OleDbType member, so it reads as "Variant", as does any
				// other undefined code.
				if (!Enum.IsDefined(typeof(System.Data.OleDb.OleDbType), mNativeDbType)) {
					return "Variant";
				}
				return OleDBFieldTypes.R0((System.Data.OleDb.OleDbType)(Enum.ToObject(typeof(System.Data.OleDb.OleDbType), mNativeDbType)));
			}
			set {
				object type = OleDBFieldTypes.QZ(value);
				// An unrecognised name stores -1, which then reads back as "Variant".
				mNativeDbType = type == null ? -1 : (int)(System.Data.OleDb.OleDbType)type;
			}
		}

		private string mCaption = "";

		[EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
		[XmlAttribute()]
		[DefaultValue("")]
		public string Caption {
			get { return mCaption; }
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.Caption = value;
				}
				mCaption = value; 
				SchemaManager.PI(mSchema);
			}
		}

		private bool mAllowDbNull = true;

		[C1.Util.Localization.H("Field.AllowDbNull", "Gets or sets a value indicating whether null or empty string values are allowed in this field."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(true)]
		public virtual bool AllowDbNull {
			get { 
				// A linked field that forbids nulls wins, so a local true cannot re-allow them; a
				// linked true defers to the local value.
				if (mRefField != null && ! mRefField.AllowDbNull) {
					return false;
				}
				return mAllowDbNull; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.AllowDbNull = value;
				}
				mAllowDbNull = value; 
				SchemaManager.PI(mSchema);
			}
		}

		[Browsable(false)]
		[C1.Util.Localization.H("Field.EffectiveAllowDbNull", "Gets the effective value of the AllowDbNull property at run time.")]
		[C1.Util.Localization.I("Misc")]
		public bool EffectiveAllowDbNull { 
			get {
				// Same rule as AllowDbNull but recursive through the linked field's effective
				// value, and the final AllowDbNull call lets overrides apply (TableField returns
				// false for primary keys).
				if (mRefField != null && ! mRefField.EffectiveAllowDbNull) {
					return false;
				}
				return AllowDbNull; 
			}
		}

		private bool mUnique = false;

		[C1.Util.Localization.H("Field.Unique", "Gets or sets a value indicating whether the values of this field in each row must be unique."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(false)]
		public virtual bool Unique {
			get { return mRefField == null ? mUnique : mRefField.Unique; }
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.Unique = value;
				}
				if (mRefField == null) {
					mUnique = value;
					SchemaManager.PI(mSchema); 
				}
			}
		}

		private AutoIncrementEnum mAutoIncrement = AutoIncrementEnum.None;

		[C1.Util.Localization.H("Field.AutoIncrement", "Gets or sets a value indicating whether the field automatically receives an incremented value for a new row added to the table."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(AutoIncrementEnum.None)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual AutoIncrementEnum AutoIncrement { 
			get { 
				return mRefField == null ? mAutoIncrement : mRefField.AutoIncrement;
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.AutoIncrement = value;
				}
				if (mRefField == null) {
					mAutoIncrement = value;
					SchemaManager.PI(mSchema); 
				}
			}
		}

		private long mAutoIncrementSeed = 1;

		[C1.Util.Localization.H("Field.AutoIncrementSeed", "Gets or sets the starting value for a field with AutoIncrement value other than None."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(1L)]
		public virtual long AutoIncrementSeed { 
			get { 
				if (mRefField != null) {
					return mRefField.AutoIncrementSeed;
				} else if(mAutoIncrement == AutoIncrementEnum.ClientAndServer) {
					return -1;
				}
				return mAutoIncrementSeed; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.AutoIncrementSeed = value;
				}
				if (mRefField == null) {
					mAutoIncrementSeed = value;
					SchemaManager.PI(mSchema); 
				}
			}
		}

		private long mAutoIncrementStep = 1;

		[C1.Util.Localization.H("Field.AutoIncrementStep", "Gets or sets the increment for a field with AutoIncrement value other than None."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(1L)]
		public virtual long AutoIncrementStep { 
			get { 
				if (mRefField != null) {
					return mRefField.AutoIncrementStep;
				} else if(mAutoIncrement == AutoIncrementEnum.ClientAndServer) {
					return -1;
				}
				return mAutoIncrementStep; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.AutoIncrementStep = value;
				}
				if (mRefField == null) {
					mAutoIncrementStep = value;
					SchemaManager.PI(mSchema); 
				}
			}
		}
		private string mAutoIncrementSequenceName = "";

		[C1.Util.Localization.H("Field.AutoIncrementSequenceName", "Gets or sets the name of a sequence or generator database object used for autoincrement on the server."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue("")]
		public virtual string AutoIncrementSequenceName { 
			get { 
				if (mRefField != null) {
					return mRefField.AutoIncrementSequenceName;
				} 
				return mAutoIncrementSequenceName; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.AutoIncrementSequenceName = value;
				}
				if (mRefField == null) {
					mAutoIncrementSequenceName = value;
					SchemaManager.PI(mSchema); 
				}
			}
		}

		int mMaxLength = 0;

		[C1.Util.Localization.H("Field.MaxLength", "Gets or sets the maximum length of a string field, in characters."), XmlAttribute()]
		[C1.Util.Localization.I("Misc")]
		[DefaultValue(0)]
		public virtual int MaxLength {
			get { return mRefField == null ? mMaxLength : mRefField.MaxLength; }
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.MaxLength = value;
				}
				if (mRefField == null) {
					mMaxLength = value;
					SchemaManager.PI(mSchema); 
				}
			}
		}

		private byte mPrecision = 0;

		[C1.Util.Localization.H("Field.Precision", "Gets or sets the maximum number of digits used to represent the field value."), XmlAttribute()]
		[C1.Util.Localization.I("Misc")]
		[DefaultValue((byte)0)]
		public virtual byte Precision { 
			get { return mRefField == null ? mPrecision : mRefField.Precision; }
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.Precision = value;
				}
				if (mRefField == null) {
					mPrecision = value;
					SchemaManager.PI(mSchema); 
				}
			}
		}

		private byte mScale = 0;

		[C1.Util.Localization.H("Field.Scale", "Gets or sets the number of decimal places to in the field value."), XmlAttribute()]
		[C1.Util.Localization.I("Misc")]
		[DefaultValue((byte)0)]
		public virtual byte Scale { 
			get { return mRefField == null ? mScale : mRefField.Scale; }
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.Scale = value;
				}
				if (mRefField == null) {
					mScale = value;
					SchemaManager.PI(mSchema); 
				}
			}
		}

		private object mDefaultValue = null;

		/// <summary>
		/// Stores a default and coerces it to mType with the given culture. It is used by the
		/// DefaultValue getter (current culture) and by DefaultValueString (invariant first).
		/// </summary>
		private void setDefaultValue(object value, CultureInfo ci) {
			if (mAllowSetRefField && mRefField != null) {
				mRefField.DefaultValue = value;
			}

			mDefaultValue = value;
			// Conversion runs only when a type is known and the value's runtime type differs, e.g.
			// "42" with mType int becomes the int 42 through Convert.ChangeType.
			if (mType != null && mDefaultValue != null && mDefaultValue.GetType() != mType)	{
				try {
					bool converted = false;
					// Convert.ChangeType cannot turn a string into a TimeSpan, so the text is
					// parsed directly, e.g. "01:30:00" becomes one and a half hours.
					if (mDefaultValue.GetType() == typeof(string) && mType == typeof(System.TimeSpan)) {
						mDefaultValue = System.TimeSpan.Parse((string)mDefaultValue);
						converted = true;
					}
					if (! converted) {
						mDefaultValue = Convert.ChangeType(mDefaultValue, mType, ci);
					}
				} catch {
					// A retry with the current culture happens only when the first attempt used
					// the invariant culture and the two differ. The retry passes CurrentCulture,
					// so it cannot recurse again. For example "abc" for an int field fails both
					// times and ends as null.
					if (ci == CultureInfo.InvariantCulture && ci != CultureInfo.CurrentCulture) {
						setDefaultValue(value, CultureInfo.CurrentCulture);
					} else {
						mDefaultValue = null;
					}
				}
			}
		}

		[C1.Util.Localization.H("Field.DefaultValue", "Gets or sets the default value for the field when creating new rows.")]
		[C1.Util.Localization.I("Data")]
		[TypeConverter(typeof(StringConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DefaultValue { 
			get { 
				// Unlike Type or Unique, the getter follows the linked field only when forwarding
				// is enabled.
				if (mAllowSetRefField && mRefField != null) {
					return mRefField.DefaultValue; 
				}

				// Each read re-runs the conversion with the current culture against the current
				// mType. A raw value from the setter, or one kept across a Type change, is
				// converted on demand, and a failed conversion replaces the stored value with
				// null.
				setDefaultValue(mDefaultValue, CultureInfo.CurrentCulture);
				return mDefaultValue; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.DefaultValue = value;
				}
				// The setter stores the value unconverted; coercion is deferred to the getter.
				mDefaultValue = value; 
				SchemaManager.PI(mSchema); 
			}
		}

		[XmlAttribute()]
		[DefaultValue("")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string DefaultValueString { 
			get { 
				if (mDefaultValue == null) {
					return "";
				}
				string s = "";
				try {
					// Goes through the DefaultValue getter so the value is converted to mType
					// first, and uses the invariant culture to match the invariant-first parsing
					// in the setter.
					s = (string) Convert.ChangeType(DefaultValue, typeof(string), CultureInfo.InvariantCulture);
				} catch {
					// Falls back to the stored object's own text when no string conversion exists.
					s = mDefaultValue.ToString();
				}
				return s; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					// Forwards through the linked field's private setDefaultValue, bypassing that
					// field's DefaultValue setter.
					mRefField.setDefaultValue(value, CultureInfo.InvariantCulture);
				}
				// When TextHelper.RD returns true for the text, the default becomes null without
				// any conversion.
				if (TextHelper.RD(value)) {
					mDefaultValue = null; 
				} else {
					setDefaultValue(value, CultureInfo.InvariantCulture);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
		public virtual Connection Connection { get { return null; } }

		protected internal virtual TableViewField TargetDEntityField { get { return null; } }

		private bool mReadOnly = false;

		[C1.Util.Localization.H("Field.ReadOnly", "Gets or sets a value indicating whether modifications to field values are allowed."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(false)]
		public virtual bool ReadOnly {	
			get { 
				if (mRefField != null && mRefField.ReadOnly) {
					return true;
				}
				return mReadOnly; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.ReadOnly = value;
				}
				mReadOnly = value; 
				SchemaManager.PI(mSchema);
			}
		}

		/// <summary>
		/// Read-only if the field's own ReadOnly (including a linked field's) or the owning table's
		/// effective flag says so.
		/// </summary>
		[Browsable(false)]
		[C1.Util.Localization.H("Field.EffectiveReadOnly", "Gets the effective value of the ReadOnly property at run time.")]
		[C1.Util.Localization.I("Misc")]
		public virtual bool EffectiveReadOnly { get { return ReadOnly || (mTable != null && mTable.EffectiveReadOnly); } }

		private bool mUserReadOnly = false;

		[C1.Util.Localization.H("Field.UserReadOnly", "Gets or sets a value indicating whether the user can change this field value using bound controls."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(false)]
		public virtual bool UserReadOnly {	
			get { 
				if (mRefField != null && mRefField.UserReadOnly) {
					return true;
				}
				return mUserReadOnly; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.UserReadOnly = value;
				}
				mUserReadOnly = value; 
				SchemaManager.PI(mSchema);
			}
		}

		[Browsable(false)]
		[C1.Util.Localization.H("Field.EffectiveUserReadOnly", "Gets the effective value of the UserReadOnly property at run time.")]
		[C1.Util.Localization.I("Misc")]
		public virtual bool EffectiveUserReadOnly { 
			get { 
				// Combines the effective read-only state, the local user flag and the table's
				// effective user flag; any one being true is enough.
				return EffectiveReadOnly || mUserReadOnly || (mTable == null ? false : mTable.EffectiveUserReadOnly);
			}
		}

		private bool mReadOnlyUnlessNew = false;

		[C1.Util.Localization.H("Field.ReadOnlyUnlessNew", "Gets or sets a value indicating whether modifications to field values are allowed only in newly added rows."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(false)]
		public virtual bool ReadOnlyUnlessNew {	
			get { 
				if (mRefField != null && mRefField.ReadOnlyUnlessNew) {
					return true;
				}
				return mReadOnlyUnlessNew; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.ReadOnlyUnlessNew = value;
				}
				mReadOnlyUnlessNew = value; 
				SchemaManager.PI(mSchema);
			}
		}

		[Browsable(false)]
		[C1.Util.Localization.H("Field.EffectiveReadOnlyUnlessNew", "Gets the effective value of the ReadOnlyUnlessNew property at run time.")]
		[C1.Util.Localization.I("Misc")]
		public virtual bool EffectiveReadOnlyUnlessNew { get { return EffectiveReadOnly || mReadOnlyUnlessNew; } }

		FieldCalculationCollection mCalculations = new FieldCalculationCollection();

		/// <summary>
		/// Only the first entry of the collection is used by the scalar Calculation properties.
		/// With create true an empty entry is added on demand; with false an empty collection
		/// yields null. A linked field with forwarding enabled supplies its own entry instead.
		/// </summary>
		private FieldCalculationInfo getCalculationInfo(bool create) {
			if (mAllowSetRefField && mRefField != null) {
				return mRefField.getCalculationInfo(create);
			}
			if (mCalculations.Count == 0) {
				if (create) {
					mCalculations.Add(new FieldCalculationInfo());
				} else {
					return null;
				}
			}
            return mCalculations[0];
		}

		/// <summary>
		/// Drops the single entry once expression and condition are blank (null or whitespace) and
		/// FireEvent is false, so clearing every property leaves the collection empty again. With
		/// more than one entry nothing is removed.
		/// </summary>
		private void removeCurrentCalcInfoIfNeeded() {
			if (mCalculations.Count == 1) {
				FieldCalculationInfo info = mCalculations[0];
				if (info.Expression == null || info.Expression.Trim().Length == 0) {
					if (info.Condition == null || info.Condition.Trim().Length == 0) {
						if (! info.FireEvent) {
							mCalculations.RemoveAt(0);
						}
					}
				}
			}
		}

		ConstraintCollection mConstraints = new ConstraintCollection();
		
		/// <summary>
		/// Same lazy first-entry scheme as getCalculationInfo, applied to the constraint
		/// collection.
		/// </summary>
		private ConstraintInfo getConstraintInfo(bool create) {
			if (mAllowSetRefField && mRefField != null) {
				return mRefField.getConstraintInfo(create);
			}
			if (mConstraints.Count == 0) {
				if (create) {
					mConstraints.Add(new ConstraintInfo());
				} else {
					return null;
				}
			}
            return mConstraints[0];
		}
		/// <summary>
		/// Removes the sole constraint once expression, condition and error description are all
		/// blank.
		/// </summary>
		private void removeCurrentConstraintInfoIfNeeded() {
			if (mConstraints.Count == 1) {
				ConstraintInfo info = mConstraints[0];
				if (info.Expression == null || info.Expression.Trim().Length == 0) {
					if (info.Condition == null || info.Condition.Trim().Length == 0) {
						if (info.ErrorDescription == null || info.ErrorDescription.Trim().Length == 0) {
							mConstraints.RemoveAt(0);
						}
					}
				}
			}
		}

		[C1.Util.Localization.H("Field.CalculationExpression", "Gets or sets the expression producing the result of a calculation.")]
		[C1.Util.Localization.I("Data")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CalculationExpression { 
			get { 
				if (getCalculationInfo(false) != null) {
					return getCalculationInfo(false).Expression; 
				}
				return "";
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.CalculationExpression = value;
				}

				// get it always
				getCalculationInfo(true).Expression = value;
				// Setting a blank value on a field without calculations creates the entry and
				// removes it straight away, e.g. CalculationExpression = "" leaves
				// Calculations.Count at 0.
				removeCurrentCalcInfoIfNeeded();

				SchemaManager.PI(mSchema); 
			}
		}
		[C1.Util.Localization.H("Field.CalculationCondition", "Gets or sets an optional boolean expression defining applicability of a calculation.")]
		[C1.Util.Localization.I("Data")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CalculationCondition { 
			get { 
				if (getCalculationInfo(false) != null) {
					return getCalculationInfo(false).Condition; 
				}
				return "";
			}
			set { 
				// get it always
				getCalculationInfo(true).Condition = value;
				removeCurrentCalcInfoIfNeeded();

				SchemaManager.PI(mSchema); 
			}
		}
		[C1.Util.Localization.H("Field.CalculationFireEvent", "Gets or sets a value indicating whether calculation triggers the same events as field modification by the user.")]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool CalculationFireEvent { 
			get { 
				// False when no calculation entry exists, without creating one.
				return getCalculationInfo(false) != null && getCalculationInfo(false).FireEvent; 
			}
			set { 
				// get it always
				getCalculationInfo(true).FireEvent = value;
				removeCurrentCalcInfoIfNeeded();

				SchemaManager.PI(mSchema); 
			}
		}

		[C1.Util.Localization.H("Field.ConstraintExpression", "Gets or sets the boolean expression used to test a constraint.")]
		[C1.Util.Localization.I("Data")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string ConstraintExpression { 
			get { 
				if (getConstraintInfo(false) != null) {
					return getConstraintInfo(false).Expression; 
				}
				return "";
			}
			set { 
				// get it always
				getConstraintInfo(true).Expression = value;
				removeCurrentConstraintInfoIfNeeded();

				SchemaManager.PI(mSchema); 
			}
		}
		[C1.Util.Localization.H("Field.ConstraintCondition", "Gets or sets an optional boolean expression defining applicability of a constraint.")]
		[C1.Util.Localization.I("Data")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string ConstraintCondition { 
			get { 
				if (getConstraintInfo(false) != null) {
					return getConstraintInfo(false).Condition; 
				}
				return "";
			}
			set { 
				// get it always
				getConstraintInfo(true).Condition = value;
				removeCurrentConstraintInfoIfNeeded();

				SchemaManager.PI(mSchema); 
			}
		}
		[C1.Util.Localization.H("Field.ConstraintErrorDescription", "Gets or sets the string used as the error description in the exception thrown when a constraint is not satisfied.")]
		[C1.Util.Localization.I("Data")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string ConstraintErrorDescription { 
			get { 
				if (getConstraintInfo(false) != null) {
					return getConstraintInfo(false).ErrorDescription; 
				}
				return "";
			}
			set { 
				// get it always
				getConstraintInfo(true).ErrorDescription = value;
				removeCurrentConstraintInfoIfNeeded();

				SchemaManager.PI(mSchema); 
			}
		}

		[C1.Util.Localization.H("Field.Constraints", "Gets the collection of field constraints, ConstraintInfo objects.")]
		[C1.Util.Localization.I("Data")]
		[CollectionElementType(typeof(ConstraintInfo))]
		public ConstraintCollection Constraints { 
			// With forwarding enabled the linked field's collection is returned, so additions land
			// there rather than in the local collection.
			get { 
				if (mAllowSetRefField && mRefField != null) {
					return mRefField.Constraints;
				}
				return mConstraints; 
			}
		}

		[C1.Util.Localization.H("Field.Calculations", "Gets the collection of field calculations, FieldCalculationInfo objects.")]
		[C1.Util.Localization.I("Data")]
		[CollectionElementType(typeof(FieldCalculationInfo))]
		public FieldCalculationCollection Calculations { 
			get { 
				if (mAllowSetRefField && mRefField != null) {
					return mRefField.Calculations;
				}
				return mCalculations; 
			}
		}

		YesNoDefaultEnum mConvertNullToEmpty = YesNoDefaultEnum.Default;

		[C1.Util.Localization.H("Field.ConvertNullToEmpty", "Gets or sets a value indicating whether DbNull values of a string field are returned as empty strings."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(YesNoDefaultEnum.Default)]
		public virtual YesNoDefaultEnum ConvertNullToEmpty { 
			get { 
				// Read and written through the linked field only when forwarding is enabled; the
				// local value is also updated in the setter.
				if (mAllowSetRefField && mRefField != null) {
					return mRefField.ConvertNullToEmpty; 
				}
				return mConvertNullToEmpty; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.ConvertNullToEmpty = value;
				}
				mConvertNullToEmpty = value; 
				SchemaManager.PI(mSchema); 
			}
		}

		private YesNoDefaultEnum mConvertEmptyToNull = YesNoDefaultEnum.Default;

		[C1.Util.Localization.H("Field.ConvertEmptyToNull", "Gets or sets a value indicating whether empty strings are stored as DbNull values."), XmlAttribute()]
		[C1.Util.Localization.I("Data")]
		[DefaultValue(YesNoDefaultEnum.Default)]
		public virtual YesNoDefaultEnum ConvertEmptyToNull { 
			get { 
				if (mAllowSetRefField && mRefField != null) {
					return mRefField.ConvertEmptyToNull; 
				}
				return mConvertEmptyToNull; 
			}
			set { 
				if (mAllowSetRefField && mRefField != null) {
					mRefField.ConvertEmptyToNull = value;
				}
				mConvertEmptyToNull = value; 
				SchemaManager.PI(mSchema); 
			}
		}

		string mDescription = "";

		[DefaultValue("")]
		[C1.Util.Localization.H("Field.Description", "Gets or sets a description for the field."), XmlAttribute()]
		[C1.Util.Localization.I("Misc")]
		public string Description {
			// Purely local: neither read from nor forwarded to a linked field.
			get { return mDescription; }
			set { 
				mDescription = value; 
				SchemaManager.PI(mSchema);
			}
		}
	}
}
