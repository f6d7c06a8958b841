using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Data;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
    /// <summary>
    /// Represents a metadata entity, containing information common to tables and views.
    /// </summary>
    public abstract class BaseTable
    {
        private bool readOnly = false;
        private bool userReadOnly = false;
        private C1DataRow userObjPrototype;

        /// <summary>
        /// Initializes a new instance of the BaseTable class.
        /// </summary>
        protected BaseTable(Schema schema, C1DataRow userObjPrototype)
        {
            this.owner = schema;
            this.userObjPrototype = userObjPrototype;
        }

        /// <summary>
        /// Initializes a new instance of the BaseTable class with the specified schema.
        /// </summary>
        protected BaseTable(Schema schema)
        {
            this.owner = schema;
        }

        /// <summary>
        /// Initializes a new instance of the BaseTable class.
        /// </summary>
        protected BaseTable()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether modifying table data is allowed.
        /// </summary>
        /// <value><b>true</b> if the table data is read-only, otherwise <b>false</b>.</value>
        [XmlAttribute, DefaultValue(false), LocalizedDescription("BaseTable.ReadOnly", "Gets or sets a value indicating whether modifying table data is allowed."), LocalizedCategory("Data")]
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                readOnly = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }

        /// <summary>
        /// Gets the effective value of the ReadOnly property at run time.
        /// </summary>
        /// <value><b>true</b> if the ReadOnly property is set to <b>true</b>, otherwise <b>false</b>.</value>
	    [Browsable(false), LocalizedDescription("BaseTable.EffectiveReadOnly", "Gets the effective value of the ReadOnly property at run time."), LocalizedCategory("Misc")]
        public virtual bool EffectiveReadOnly
        {
            get
            {
                return ReadOnly;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether modifying table data in bound controls is allowed.
        /// </summary>
        /// <value><b>true</b> if the table data in bound controls is read-only, otherwise <b>false</b>.</value>
        [LocalizedDescription("BaseTable.UserReadOnly", "Gets or sets a value indicating whether modifying table data in bound controls is allowed."), LocalizedCategory("Data"), DefaultValue(false), XmlAttribute]
        public bool UserReadOnly
        {
            get
            {
                return userReadOnly;
            }
            set
            {
                userReadOnly = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }

        /// <summary>
        /// Gets the effective value of the UserReadOnly property at run time.
        /// </summary>
        /// <value><b>true</b> if either UserReadOnly or ReadOnly is set to <b>true</b>, otherwise <b>false</b>.</value>
        [LocalizedDescription("BaseTable.EffectiveUserReadOnly", "Gets the effective value of the UserReadOnly property at run time."), LocalizedCategory("Misc"), Browsable(false)]
        public virtual bool EffectiveUserReadOnly
        {
            get
            {
                // A table that is ReadOnly is also read-only in bound controls, whatever
                // UserReadOnly holds.
                return UserReadOnly || ReadOnly;
            }
        }

        
       /// <summary>
        /// Gets or sets the table name.
        /// </summary>
        /// <value>
        /// Name of the table.
        /// </value>
        [XmlAttribute, LocalizedDescription("BaseTable.Name", "Gets or sets the table name."), LocalizedCategory("Data")]
        public abstract string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name(s) of the table primary key field(s).
        /// </summary>
        /// <value>The primary key.</value>
        [LocalizedDescription("BaseTable.PrimaryKey", "Gets the name(s) of the table primary key field(s)."), LocalizedCategory("Data")]
        public abstract string PrimaryKey
        {
            get;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether adding new rows to the table is allowed.
        /// </summary>
        /// <value><b>true</b> if new rows can be added to the table, otherwise <b>false</b>.</value>
        [LocalizedDescription("BaseTable.AllowAddNew", "Gets or sets a value indicating whether adding new rows to the table is allowed."), LocalizedCategory("Data")]
        [DefaultValue(true), XmlAttribute]
        public virtual bool AllowAddNew
        {
            get
            {
                return this.allowAddNew;
            }
            set
            {
                allowAddNew = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }
        private bool allowAddNew = true;

        /// <summary>
        /// Gets the effective value of the AllowAddNew property at run time.
        /// </summary>
        /// <value><b>true</b> if the AllowAddNew property is set to <b>true</b>
        /// and EffectiveReadOnly is <b>false</b>, otherwise <b>false</b>.</value>
        [LocalizedDescription("BaseTable.EffectiveAllowAddNew", "Gets the effective value of the AllowAddNew property at run time."), LocalizedCategory("Misc"), Browsable(false)]
        public virtual bool EffectiveAllowAddNew
        {
            get
            {
                // Adding rows needs both the flag and a writable table; ReadOnly alone blocks
                // adding.
                return AllowAddNew && !EffectiveReadOnly;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether deleting rows from the table is allowed.
        /// </summary>
        /// <value><b>true</b> if rows can be deleted from the table, otherwise <b>false</b>.</value>
        [LocalizedDescription("BaseTable.AllowDelete", "Gets or sets a value indicating whether deleting rows from the table is allowed."), LocalizedCategory("Data")]
        [DefaultValue(true), XmlAttribute]
        public virtual bool AllowDelete
        {
            get
            {
                return allowDelete;
            }
            set
            {
                allowDelete = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }
        private bool allowDelete = true;

        /// <summary>
        /// Gets the effective value of the AllowDelete property at run time.
        /// </summary>
        /// <value><b>true</b> if the AllowDelete property is set to <b>true</b>
        /// and EffectiveReadOnly is <b>false</b>, otherwise <b>false</b>.</value>
        [LocalizedDescription("BaseTable.EffectiveAllowDelete", "Gets the effective value of the AllowDelete property at run time."), LocalizedCategory("Misc"), Browsable(false)]
        public virtual bool EffectiveAllowDelete
        {
            get
            {
                return AllowDelete && !EffectiveReadOnly;
            }
        }
        
        /// <summary>
        /// Gets the collection of record level constraints.
        /// </summary>
        /// <value>Collection of <see cref="ConstraintInfo"/> objects, each of which defines a record level constraint.</value>
        [LocalizedDescription("BaseTable.ConstraintsRecordLevel", "Gets the collection of record level constraints."), LocalizedCategory("Data")]
        [CollectionElementType(typeof(ConstraintInfo))]
        [Editor(typeof(C1.Data.Designer.ConstraintCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual ConstraintCollection ConstraintsRecordLevel
        {
            get { return constraintsRec; }
        }
        private ConstraintCollection constraintsRec = new ConstraintCollection();
        
        /// <summary>
        /// Gets the collection of field level constraints.
        /// </summary>
        /// <value>Collection of <see cref="ConstraintInfo"/> objects, each of which defines a field level constraint.</value>
        [LocalizedDescription("BaseTable.ConstraintsFieldLevel", "Gets the collection of field level constraints."), LocalizedCategory("Data")]
        [CollectionElementType(typeof(ConstraintInfo))]
        [Editor(typeof(C1.Data.Designer.ConstraintCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual ConstraintCollection ConstraintsFieldLevel
        {
            get { return constraintsFld; }
        }
        private ConstraintCollection constraintsFld = new ConstraintCollection();
        
        internal Schema OwnerSchema
        {
            get { return owner; }
            set { owner = value; }
        }
        private Schema owner;

        /// <summary>
        /// Rows of the base row type are created directly; any other type goes through a generated
        /// factory that is built once and cached.
        /// </summary>
        internal C1DataRow CreateRow()
        {
            Type t = RowType;
            if (t.Equals(typeof(C1DataRow)))
                return new C1DataRow();
            C1DataRow tmpUserObjPrototype = null;
            // The lock makes sure concurrent callers build the factory only once. Create runs
            // outside the lock, reading the cached field.
            lock(this)
            {
                if (objGenerator == null)
                    objGenerator = EmitHelper.GetCurrent().GenerateCustomRow(t);
            }
            tmpUserObjPrototype = (C1DataRow)objGenerator.Create();
            return tmpUserObjPrototype;
        }
        private CustomRowFactory objGenerator;

        /// <summary>
        /// Gets or sets a class representing rows of this table or view.
        /// </summary>
        /// <value>System.Type representing this table's rows.</value>
        [Browsable(false), LocalizedDescription("BaseTable.RowType", "Gets or sets a class representing rows of this table or view.")]
        [DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Type RowType
        {
            get
            {
                // A null type means the default row type, so the getter never returns null.
                if (type == null)
                    return DefaultRowType;
                else 
                    return type;
            }
            set
            {
                if (type != value)
                {
                    // Only types deriving from C1DataRow are accepted; null is allowed and
                    // restores the default.
                    if (value != null && !typeof(C1DataRow).IsAssignableFrom(value))
                        throw new ArgumentException(Messages.InvalidRowTypeError);
                    type = value;
                    // The cached factory was built for the old type and must be dropped so the
                    // next CreateRow builds one for the new type.
                    objGenerator = null;
                }
            }
        }
        private Type type;

        protected static Type DefaultRowType
        {
            get { return defType; }
        }
        private static Type defType = typeof(C1DataRow);

        protected internal virtual bool EffectiveAutoEndAddNew
        {
            get
            {
                // Returns false by default; derived tables may override it.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a description for the table.
        /// </summary>
        [XmlAttribute(DataType = "string"), DefaultValue(""), LocalizedDescription("BaseTable.Description", "Gets or sets a description for the table."), LocalizedCategory("Misc")]
        public string Description
        {
            get { return descr; }
            set { descr = value; SchemaManager.NotifyDirty(this.OwnerSchema); }
        }
        private string descr = "";
    }
}
