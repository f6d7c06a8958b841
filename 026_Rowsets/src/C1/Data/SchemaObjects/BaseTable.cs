/*
 * Holds the settings every schema table shares: edit-permission flags, record- and field-level
 * constraint collections, a description and the class used for its rows. The setters of ReadOnly,
 * UserReadOnly, AllowAddNew, AllowDelete and Description store the value and then report the
 * owning schema as dirty through SchemaManager. The Effective* properties combine these flags into
 * the values used at run time, and derived tables may override them. CreateRow builds row objects
 * for RowType; for a custom row class it fetches a RowFactory once and caches it until RowType
 * changes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.Data;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;


namespace C1.Data.SchemaObjects
{
	/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="class"]/BaseTable/*' />
	public abstract class BaseTable
	{
		/// <summary>
		/// Schema passed to SchemaManager.NotifyDirty by the setters; it stays null after the
		/// parameterless constructor until OwnerSchema is assigned.
		/// </summary>
		private		Schema						m_ownerSchema;

		private		bool						m_readOnly						=	false;
		private		bool						m_userReadOnly					=	false;
		private		bool						m_allowAddNew					=	true;
		private		bool						m_allowDelete					=	true;

		/// <summary>
		/// Both constraint collections are created with the table and only exposed through getters,
		/// so callers edit them in place rather than replacing them.
		/// </summary>
		private		ConstraintCollection		m_constraintsRecordLevel		=	new ConstraintCollection();
		private		ConstraintCollection		m_constraintsFieldLevel			=	new ConstraintCollection();

		/// <summary>
		/// Null means no row class was chosen; the RowType getter then returns DefaultRowType.
		/// </summary>
		private		System.Type					m_rowType						=	null;
		private		string						m_description					=	"";

		private		C1DataRow					m_userObjPrototype				=	null;
		/// <summary>
		/// Factory for the current custom RowType, filled on the first CreateRow call that needs it
		/// and cleared whenever RowType changes.
		/// </summary>
		private		RowFactory					m_typeCache						=	null;

		private		static System.Type			s_defaultRowType				=	typeof(C1DataRow);



		// Constructors
		protected BaseTable(Schema schema, C1DataRow userObjPrototype)
		{
			m_ownerSchema					=	schema;
			m_userObjPrototype				=	userObjPrototype;
		}

		/// <summary>
		/// Leaves the row prototype null, unlike the two-argument constructor.
		/// </summary>
		protected BaseTable(Schema schema)
		{
			m_ownerSchema					=	schema;
		}

		// Constructor required by XMLSerialize
		protected BaseTable()	
		{
		}

		[C1Description("BaseTable.PrimaryKey", "Gets the name(s) of the table primary key field(s).")]
		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="PrimaryKey"]/PrimaryKey/*' />
		[LocalizedCategory("Data")]
		public abstract string		PrimaryKey
		{
			get;
		}

		[C1Description("BaseTable.Name", "Gets or sets the table name.")]
		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="Name"]/Name/*' />
		[XmlAttribute()]
		[LocalizedCategory("Data")]
		public abstract string Name
		{
			get;
			set;
		}

		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="ReadOnly"]/ReadOnly/*' />
		[LocalizedCategory("Data")]
		[C1Description("BaseTable.ReadOnly", "Gets or sets a value indicating whether modifying table data is allowed.")]
		[DefaultValue(false)]
		[XmlAttribute()]
		public bool ReadOnly
		{
			get 
			{
				return m_readOnly;
			}
			set
			{
				m_readOnly		= value;
				// The schema is reported dirty even when the new value equals the old one.
				SchemaManager.NotifyDirty(m_ownerSchema);
			}
		}

		[Browsable(false)]
		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="EffectiveReadOnly"]/EffectiveReadOnly/*' />
		[C1Description("BaseTable.EffectiveReadOnly", "Gets the effective value of the ReadOnly property at run time.")]
		[LocalizedCategory("Misc")]
		public virtual bool EffectiveReadOnly
		{
			get
			{
				// EffectiveAllowAddNew and EffectiveAllowDelete read this property, so an override
				// here also changes what they return.
				return ReadOnly;
			}
		}


		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="UserReadOnly"]/UserReadOnly/*' />
		[LocalizedCategory("Data")]
		[C1Description("BaseTable.UserReadOnly", "Gets or sets a value indicating whether modifying table data in bound controls is allowed.")]
		[DefaultValue(false)]
		[XmlAttribute()]
		public bool UserReadOnly
		{
			get 
			{
				return m_userReadOnly;
			}
			set 
			{
				m_userReadOnly	= value;
				SchemaManager.NotifyDirty(m_ownerSchema);
			}
		}

		[Browsable(false)]
		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="EffectiveUserReadOnly"]/EffectiveUserReadOnly/*' />
		[LocalizedCategory("Misc")]
		[C1Description("BaseTable.EffectiveUserReadOnly", "Gets the effective value of the UserReadOnly property at run time.")]
		public virtual bool EffectiveUserReadOnly
		{
			get
			{
				// Reads ReadOnly rather than EffectiveReadOnly; for example UserReadOnly false and
				// ReadOnly true gives true, so bound controls are blocked whenever the table
				// itself is read-only.
				return UserReadOnly || ReadOnly;
			}
		}

		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="AllowAddNew"]/AllowAddNew/*' />
		[LocalizedCategory("Data")]
		[C1Description("BaseTable.AllowAddNew", "Gets or sets a value indicating whether adding new rows to the table is allowed.")]
		[DefaultValue(true)]
		[XmlAttribute()]
		public virtual bool AllowAddNew
		{
			get 
			{
				return m_allowAddNew;
			}
			set 
			{
				m_allowAddNew	= value;
				SchemaManager.NotifyDirty(m_ownerSchema);
			}
		}

		[Browsable(false)]
		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="EffectiveAllowAddNew"]/EffectiveAllowAddNew/*' />
		[LocalizedCategory("Misc")]
		[C1Description("BaseTable.EffectiveAllowAddNew", "Gets the effective value of the AllowAddNew property at run time.")]
		public virtual bool EffectiveAllowAddNew
		{
			get
			{
				// For example AllowAddNew true but EffectiveReadOnly true gives false: a read-only
				// table never accepts new rows, whatever AllowAddNew says.
				return AllowAddNew && !this.EffectiveReadOnly;
			}
		}


		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="AllowDelete"]/AllowDelete/*' />
		[LocalizedCategory("Data")]
		[C1Description("BaseTable.AllowDelete", "Gets or sets a value indicating whether deleting rows from the table is allowed.")]
		[DefaultValue(true)]
		[XmlAttribute()]
		public virtual bool AllowDelete
		{
			get 
			{
				return m_allowDelete;
			}
			set 
			{
				m_allowDelete	= value;
				SchemaManager.NotifyDirty(m_ownerSchema);
			}
		}
		
		[Browsable(false)]
		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="EffectiveAllowDelete"]/EffectiveAllowDelete/*' />
		[LocalizedCategory("Misc")]
		[C1Description("BaseTable.EffectiveAllowDelete", "Gets the effective value of the AllowDelete property at run time.")]
		public virtual bool EffectiveAllowDelete
		{
			get
			{
				return AllowDelete && !this.EffectiveReadOnly;
			}
		}


		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="ConstraintsRecordLevel"]/ConstraintsRecordLevel/*' />
		[CollectionElementType(typeof(ConstraintInfo))]
		[LocalizedCategory("Data")]
		[C1Description("BaseTable.ConstraintsRecordLevel", "Gets the collection of record level constraints.")]
		public virtual ConstraintCollection		ConstraintsRecordLevel 
		{
			get 
			{
				return m_constraintsRecordLevel;
			}
		}
		
		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="ConstraintsFieldLevel"]/ConstraintsFieldLevel/*' />
		[CollectionElementType(typeof(ConstraintInfo))]
		[LocalizedCategory("Data")]
		[C1Description("BaseTable.ConstraintsFieldLevel", "Gets the collection of field level constraints.")]
		public virtual ConstraintCollection	ConstraintsFieldLevel 
		{
			get 
			{
				return m_constraintsFieldLevel;
			}
		}


		/// <summary>
		/// Setting the owner does not mark the schema dirty; it only attaches the table to a
		/// schema, such as after parameterless construction.
		/// </summary>
		internal Schema OwnerSchema
		{
			get 
			{
				return m_ownerSchema;
			}
			set 
			{
				m_ownerSchema	= value;
			}
		}


		// Create a new instance of the class represented by this table.
		// If the RowType is not set then the default row type is used.
		internal C1DataRow CreateRow()
		{
			// RowType falls back to the default type, so x is never null here.
			System.Type x = this.RowType; 

			// Only the exact C1DataRow type skips the factory; any subclass, even one without
			// extra members, goes through the cached RowFactory.
			if(x.Equals(typeof(C1DataRow)))
				return new C1DataRow();

			// Locking makes concurrent first calls fetch the factory only once; the cached factory
			// is then used outside the lock.
			lock (this)
			{
				if(m_typeCache == null)
					m_typeCache		= FactoryRegistry.GetCurrent().GetRowFactory(x);
			}

			// The cast relies on the RowType setter having accepted only types assignable to
			// C1DataRow.
			return (C1DataRow)m_typeCache.CreateInstance();
		}


		// Returns class used to represent rows in this table.
		// If it's not set, method returns the default class.
		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="RowType"]/RowType/*' />
		[C1Description("BaseTable.RowType", "Gets or sets a class representing rows of this table or view.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual System.Type	RowType
		{
			get
			{
				if(m_rowType	== null)
					return DefaultRowType;
				
				return m_rowType;
			}
			set 
			{
				// Assigning the same type again is a no-op and keeps the cached factory.
				if(m_rowType	!= value)
				{
					// Null is accepted and restores the default row type; any type not derived
					// from C1DataRow throws before the field or cache changes.
					if(value != null && (typeof(C1DataRow).IsAssignableFrom(value) == false))
						throw new ArgumentException(ResourceStrings.InvalidRowTypeMessage);
			
					m_rowType		= value;
					// Dropping the cache forces the next CreateRow to fetch a factory for the new
					// type instead of building rows of the old one.
					m_typeCache		= null;
				}
			}
		}

		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="DefaultRowType"]/DefaultRowType/*' />
		protected static System.Type DefaultRowType
		{
			get
			{
				return s_defaultRowType;
			}
		}

		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="EffectiveAutoEndAddNew"]/EffectiveAutoEndAddNew/*' />
		protected internal virtual bool EffectiveAutoEndAddNew
		{
			get 
			{
				// The base table never ends add-new operations automatically; derived tables may
				// override this.
				return false;
			}
		}

		/// <include file='Doc\BaseTable.doc.xml' path='doc/members[@name="Description"]/Description/*' />
		[C1Description("BaseTable.Description", "Gets or sets a description for the table.")]
		[DefaultValue("")]
		[XmlAttribute()]
		[LocalizedCategory("Misc")]
		public string Description 
		{
			get 
			{
				return m_description;
			}
			set
			{
				m_description	= value;
				SchemaManager.NotifyDirty(m_ownerSchema);
			}
		}
	}
}
