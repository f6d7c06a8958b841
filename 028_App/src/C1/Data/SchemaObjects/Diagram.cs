using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Data;
using C1.Util.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// 	<para>The Diagram class is the base class for diagrams such as data set definitions and composite table definitions.</para>
	/// </summary>
	/// <remarks>
	/// 	<para>Diagrams are used to describe entities of your database as abstract views.</para>
	/// </remarks>
	public abstract class Diagram
	{
		/// <summary>
		/// Null for a diagram built with the parameterless constructor until AfterDeserialize
		/// assigns the schema.
		/// </summary>
		private Schema owner;
		private string name = "";
		private TableViewCollection tviews;
		private ViewRelationCollection vrelations;

		/// <summary>
		/// <para>Initializes a new instance of the Diagram class with the specified Schema.</para>
		/// </summary>
		/// <param name="schema">Schema object the diagram is created in.</param>
		protected Diagram(Schema schema)
		{
			// The collections take this diagram as owner so that items added to them are bound to
			// it.
			this.owner = schema;
			this.tviews = new TableViewCollection(this);
			this.vrelations = new ViewRelationCollection(this);
		}

		/// <summary>
		/// Initializes a new instance of the Diagram class.
		/// </summary>
		protected Diagram()
		{
			this.tviews = new TableViewCollection(this);
			this.vrelations = new ViewRelationCollection(this);
		}


		/// <summary>
		/// Returns the string representation of the diagram.
		/// </summary>
		/// <returns>A string that represents the current diagram.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Gets a hash code for the object.
		/// </summary>
		/// <returns>The name hash code.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			// The hash depends on the mutable name, so renaming a diagram held in a hashed
			// collection leaves it under its old hash.
			return name.GetHashCode();
		}


		/// <summary>
		/// Called from schema after the object has been deserialized.
		/// </summary>
		/// <param name="schema">Schema object the diagram belongs to.</param>
		protected internal virtual void AfterDeserialize(Schema schema)
		{
			// The owner must be set before the child loops, because table views and relations
			// reach the schema through this diagram.
			owner = schema;

			foreach (TableView tv in tviews)
				tv.AfterDeserialize(this);

			foreach (ViewRelation vr in vrelations)
				vr.AfterDeserialize(this);

			// Relations are rebuilt last, after every table view and view relation has been
			// re-attached.
			RefreshTableViews();
		}

		/// <summary>
		/// Rebuilding relations would otherwise mark the schema modified even though the user
		/// changed nothing; the saved flag is put back afterwards. Requires a non-null Schema.
		/// </summary>
		internal void RefreshTableViews()
		{
			// workaround to avoid isModified flag being set when the table views
			// of a diagram are refreshed
			bool needToRestoreProgress = Schema.IsModified;

			foreach (TableView tv in tviews)
				tv.RebuildRelations();
			// end of workaround

			Schema.IsModified = needToRestoreProgress;
		}
		
		/// <summary>
		/// Appends this diagram's tables to the list without duplicates, descending into composite
		/// tables. Relations are collected only for the outermost call: nested calls pass null, so
		/// relations are matched once against the full table set.
		/// </summary>
		internal void CollectTablesAndRelations(ArrayList tables, ArrayList rels)
		{
			foreach (TableView tv in tviews)
			{
				Table tab = tv.Table;
				if (!tables.Contains(tab))
					tables.Add(tab);
				if (tab is CompositeTable)
					((CompositeTable)tab).CompositeTableDef.CollectTablesAndRelations(tables, null);
			}

			if (rels != null)
			{
				foreach (Relation cr in owner.Relations)
				{
					// A relation is taken only when both ends are known and both belong to the
					// collected tables; a relation with a missing end is skipped.
					if (cr.Parent != null && cr.Child != null && tables.Contains(cr.Parent) && tables.Contains(cr.Child))
						rels.Add(cr);
				}
			}
		}

		/// <summary>
		/// Gets the schema the diagram belongs to.
		/// </summary>
		/// <value>Schema to which the diagram belongs.</value>
		[
			Browsable(false),
			DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
			LocalizedDescription("Diagram.Schema", "Gets the schema the diagram belongs to."),
			LocalizedCategory("Schema")
		]
		public Schema Schema
		{
			get
			{
				return owner;
			}
		}

		/// <summary>
		/// Gets or sets the name of the diagram object.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If name of a Diagram is changed, its tables views and view relations
		/// don't get changed names.
		/// </para>
		/// </remarks>
		[XmlAttribute, LocalizedDescription("Diagram.Name", "Gets or sets the name of the diagram object."), LocalizedCategory("Schema")]
		public virtual string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
				SchemaManager.NotifyDiagramNameChanged(this);
			}
		}
		
		/// <summary>
		/// Gets the collection of table views.
		/// </summary>
		/// <value>Collection of <see cref="TableView"/> objects.</value>
		[Browsable(false), LocalizedDescription("Diagram.TableViews", "Gets the collection of table views."), CollectionElementType(typeof(TableView)), LocalizedCategory("Schema")]
		public virtual TableViewCollection TableViews
		{
			get
			{
				return tviews;
			}
		}

		/// <summary>
		/// Gets the collection of view relations.
		/// </summary>
		/// <value>Collection of <see cref="ViewRelation"/> objects.</value>
		[Browsable(false), LocalizedDescription("Diagram.ViewRelations", "Gets the collection of view relations."), CollectionElementType(typeof(ViewRelation)), LocalizedCategory("Schema")]
		public virtual ViewRelationCollection ViewRelations
		{
			get
			{
				return vrelations;
			}
		}
	}

	/// <summary>
	/// Describes a data set.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class is used as a design-time representation of a data set and contains information from which data sets can be created.</para>
	/// </remarks>
	public class DataSetDef : Diagram
	{
		private CacheProperties cache = new CacheProperties();
		private FieldDefaults fldDefs = new FieldDefaults();

		/// <summary>
		/// Initializes a new instance of the DataSetDef class with the specified Schema.
		/// </summary>
		/// <param name="schema">Schema object the DataSetDef is created in.</param>
		public DataSetDef(Schema schema) : base(schema)
		{
			// Registering in the schema's DataSetDefs happens here; the parameterless constructor
			// never registers the instance.
			if(this.Schema != null)
				this.Schema.DataSetDefs.Add(this);
		}

		/// <summary>
		/// Initializes a new instance of the DataSetDef class.
		/// </summary>
		public DataSetDef()
		{
		}

		/// <summary>
		/// Gets the CacheProperties object containing cache settings.
		/// </summary>
		/// <seealso cref="FieldDefaults"/>
		[LocalizedDescription("DataSetDef.CacheProperties", "Gets the CacheProperties object containing cache settings.")]
		public CacheProperties CacheProperties
		{
			get
			{
				return cache;
			}
			// Unlike Description, changing cache or field defaults does not notify the schema of a
			// modification.
			set
			{
				cache = value;
			}
		}

		/// <summary>
		/// Gets the FieldDefaults object containing default settings used for fields accessed through this data set.
		/// </summary>
		/// <seealso cref="CacheProperties"/>
		[LocalizedDescription("DataSetDef.FieldDefaults", "Gets the FieldDefaults object containing default settings used for fields accessed through this data set.")]
		public FieldDefaults FieldDefaults
		{
			get
			{
				return fldDefs;
			}
			set
			{
				fldDefs = value;
			}
		}

		private string descr = "";

		/// <summary>
		/// Gets or sets a description for the dataset.
		/// </summary>
		[DefaultValue(""), XmlAttribute, LocalizedDescription("DataSetDef.Description", "Gets or sets a description for the dataset."), LocalizedCategory("Misc")]
		public string Description
		{
			get
			{
				return descr;
			}
			set
			{
				descr = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}
	}

	/// <summary>
	/// Contains cache settings used when creating data sets.
	/// </summary>
	/// <seealso cref="FieldDefaults"/>
	/// <seealso cref="Schema"/>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CacheProperties
	{
		/// <summary>
		/// Each constant feeds both the field initializer and its DefaultValue attribute, so the
		/// two must stay equal or default values get written to or dropped from the XML wrongly.
		/// </summary>
		private const int DEFAULT_POOL_SIZE = 10;
		/// <summary>
		/// Zero means wait indefinitely, per the PoolTimeout documentation.
		/// </summary>
		private const int DEFAULT_POOL_TIMEOUT = 0;
		private const CacheModeEnum DEFAULT_CACHE_MODE = CacheModeEnum.InWebForms;
		private const CacheStorageEnum DEFAULT_CACHE_STORAGE = CacheStorageEnum.File; 
		private const bool DEFAULT_CACHE_COMPRESSED = false;
		private const string DEFAULT_CACHE_STORAGE_PATH = "";
		private const int DEFAULT_MAX_COUNT = 50;
		private const CacheStorageEnum DEFAULT_CHANGES_CACHE_STORAGE = CacheStorageEnum.File; 
		private const bool DEFAULT_CHANGES_CACHE_COMPRESSED = false;
		private const string DEFAULT_CHANGES_CACHE_STORAGE_PATH = "";

		/// <summary>
		/// Creates an instance of the CacheProperties class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CacheProperties()
		{
		}

		/// <summary>
		/// Gets or sets the maximum number of data set objects that can be used simultaneously for fetching data by different threads on a server.
		/// </summary>
		[DefaultValue(DEFAULT_POOL_SIZE), XmlAttribute, LocalizedDescription("CacheProperties.PoolSize", "Gets or sets the maximum number of data set objects that can be used simultaneously for fetching data by different threads on a server.")]
		public int PoolSize
		{
			get { return poolSize; }
			set { poolSize = value; }
		}
		private int poolSize = DEFAULT_POOL_SIZE;

		/// <summary>
		/// Gets or sets the number of seconds to wait while all existing data set objects are busy serving other threads on the server
		/// and a new object cannot be created because there the PoolSize limit is already reached.
		/// PoolTimeout = 0 means wait indefinitely.
		/// </summary>
		[DefaultValue(DEFAULT_POOL_TIMEOUT), XmlAttribute, LocalizedDescription("CacheProperties.PoolTimeout", "Gets or sets the number of seconds to wait while all existing data set objects are busy serving other threads on the server and a new object cannot be created because there the PoolSize limit is already reached. PoolTimeout = 0 means wait indefinitely.")]
		public int PoolTimeout
		{
			get { return poolTimeout; }
			set { poolTimeout = value; }
		}
		private int poolTimeout = DEFAULT_POOL_TIMEOUT;

		/// <summary>
		/// Gets or sets a value indicating under what conditions caching is enabled.
		/// </summary>
		[DefaultValue(DEFAULT_CACHE_MODE), XmlAttribute, LocalizedDescription("CacheProperties.CacheMode", "Gets or sets a value indicating under what conditions caching is enabled.")]
		public CacheModeEnum CacheMode
		{
			get { return cacheMode; }
			set { cacheMode = value; }
		}
		private CacheModeEnum cacheMode = DEFAULT_CACHE_MODE;

		/// <summary>
		/// Gets or sets the storage medium used to cache data.
		/// </summary>
		[DefaultValue(DEFAULT_CACHE_STORAGE), XmlAttribute, LocalizedDescription("CacheProperties.CacheStorage", "Gets or sets the storage medium used to cache data.")]
		public CacheStorageEnum CacheStorage
		{
			get { return cacheStorage; }
			set { cacheStorage = value; }
		}
		private CacheStorageEnum cacheStorage = DEFAULT_CACHE_STORAGE;

		/// <summary>
		/// Gets or sets a value indicating whether the data in cache should be compressed.
		/// </summary>
		[DefaultValue(DEFAULT_CACHE_COMPRESSED), XmlAttribute, LocalizedDescription("SessionCacheProperties.CacheCompressed", "Gets or sets a value indicating whether the data in cache should be compressed.")]
		public bool CacheCompressed
		{
			get { return cacheCompressed; }
			set { cacheCompressed = value; }
		}
		private bool cacheCompressed = DEFAULT_CACHE_COMPRESSED;

		/// <summary>
		/// Gets or sets the path for storing cache data files, if CacheStorage = File.
		/// </summary>
		[DefaultValue(DEFAULT_CACHE_STORAGE_PATH), XmlAttribute, LocalizedDescription("CacheProperties.CacheStoragePath", "Gets or sets the path for storing cache data files, if CacheStorage = File.")]
		public string CacheStoragePath
		{
			get { return cacheStoragePath; }
			set { cacheStoragePath = value; }
		}
		private string cacheStoragePath = DEFAULT_CACHE_STORAGE_PATH;

		/// <summary>
		/// Gets or sets the maximum number of data sets that can be stored in the cache for this DataSetDef.
		/// </summary>
		[DefaultValue(DEFAULT_MAX_COUNT), XmlAttribute, LocalizedDescription("CacheProperties.MaxCount", "Gets or sets the maximum number of data sets that can be stored in the cache for this DataSetDef.")]
		public int MaxCount
		{
			get { return maxCount; }
			set { maxCount = value; }
		}
		private int maxCount = DEFAULT_MAX_COUNT;

		/// <summary>
		/// Gets or sets the storage medium used to cache changes made by the user.
		/// </summary>
		[DefaultValue(DEFAULT_CHANGES_CACHE_STORAGE), XmlAttribute, LocalizedDescription("CacheProperties.ChangesCacheStorage", "Gets or sets the storage medium used to cache changes made by the user.")]
		public CacheStorageEnum ChangesCacheStorage
		{
			get { return changesCacheStorage; }
			set { changesCacheStorage = value; }
		}
		private CacheStorageEnum changesCacheStorage = DEFAULT_CHANGES_CACHE_STORAGE;

		/// <summary>
		/// Gets or sets a value indicating whether the cached changes should be compressed.
		/// </summary>
		[DefaultValue(DEFAULT_CHANGES_CACHE_COMPRESSED), XmlAttribute, LocalizedDescription("SessionCacheProperties.ChangesCacheCompressed", "Gets or sets a value indicating whether the cached changes should be compressed.")]
		public bool ChangesCacheCompressed
		{
			get { return changesCacheCompressed; }
			set { changesCacheCompressed = value; }
		}
		private bool changesCacheCompressed = DEFAULT_CHANGES_CACHE_COMPRESSED;

		/// <summary>
		/// Gets or sets the path for storing cached changes, if ChangesCacheMode = File.
		/// </summary>
		[DefaultValue(DEFAULT_CHANGES_CACHE_STORAGE_PATH), XmlAttribute, LocalizedDescription("CacheProperties.ChangesCacheStoragePath", "Gets or sets the path for storing cached changes, if ChangesCacheMode = File.")]
		public string ChangesCacheStoragePath
		{
			get { return changesCacheStoragePath; }
			set { changesCacheStoragePath = value; }
		}
		private string changesCacheStoragePath = DEFAULT_CHANGES_CACHE_STORAGE_PATH;
}

	/// <summary>
	/// Contains default settings used for fields.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Providers use this information when reading data from relational databases or synchronizing changes made back to the database.
	/// </para>
	/// </remarks>
	/// <seealso cref="CacheProperties"/>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FieldDefaults
	{
		private const bool DEFAULT_CONVERT_NULL_TO_EMPTY = false;
		private const bool DEFAULT_CONVERT_EMPTY_TO_NULL = false;

		/// <summary>
		/// Creates an instance of the FieldDefaults class.
		/// </summary>
		public FieldDefaults()
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether DbNull values of string fields are returned as empty strings.
		/// </summary>
		[DefaultValue(DEFAULT_CONVERT_NULL_TO_EMPTY), XmlAttribute, LocalizedDescription("FieldDefaults.ConvertNullToEmpty", "Gets or sets a value indicating whether DbNull values of string fields are returned as empty strings.")]
		public bool ConvertNullToEmpty
		{
			get { return convertNullToEmpty; }
			set { convertNullToEmpty = value; }
		}
		private bool convertNullToEmpty = DEFAULT_CONVERT_NULL_TO_EMPTY;

		/// <summary>
		/// Gets or sets a value indicating whether empty strings are stored as DbNull values for string fields.
		/// </summary>
		[DefaultValue(DEFAULT_CONVERT_EMPTY_TO_NULL), XmlAttribute, LocalizedDescription("FieldDefaults.ConvertEmptyToNull", "Gets or sets a value indicating whether empty strings are stored as DbNull values for string fields.")]
		public bool ConvertEmptyToNull
		{
			get { return convertEmptyToNull; }
			set { convertEmptyToNull = value; }
		}
		private bool convertEmptyToNull = DEFAULT_CONVERT_EMPTY_TO_NULL;
}

	/// <summary>
	/// Allows you to create a data set composed of fields from various data sets and relationships between them.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class provides an abstract representation of a set of fields from a relational database that may
	/// be combined into a composite table.
	/// </para>
	/// </remarks>
	public class CompositeTableDef : Diagram
	{

		private CompositeTable compTable;

		/// <summary>
		/// Initializes a new instance of the CompositeTableDef class with the specified CompositeTable.
		/// </summary>
		/// <param name="compositeTable">Composite table to which the created CompositeTableDef belongs.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CompositeTableDef(CompositeTable compositeTable) : base(compositeTable.Schema)
		{
			this.compTable = compositeTable;
		}

		/// <summary>
		/// Initializes a new instance of the CompositeTableDef class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CompositeTableDef()
		{
		}

		/// <summary>
		/// The composite table is located by the name read from XML; if no table has that name,
		/// compTable keeps its previous value, which is null after deserialization.
		/// </summary>
		protected internal override void AfterDeserialize(Schema schema)
		{
			base.AfterDeserialize(schema);

			// The name is checked first because an unmatched name would not resolve; a table that
			// is not a CompositeTable gives null through the "as" cast.
			if(this.Schema != null && this.Schema.Tables.IndexOf(compTableNm) != -1)
				compTable = this.Schema.Tables[compTableNm] as CompositeTable;
		}

		/// <summary>
		/// Holds the name read from XML only; the getter reports the live table's name instead, so
		/// this value is used only in AfterDeserialize.
		/// </summary>
		private string compTableNm = "";

		/// <summary>
		/// Gets the composite table the diagram belongs to.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
		 LocalizedDescription("CompositeTableDef.CompositeTable", "Gets the composite table the diagram belongs to."), LocalizedCategory("Schema")]
		public CompositeTable CompositeTable
		{
			get
			{
				return compTable;
			}
		}

		/// <summary>
		/// Gets or sets the name of the composite table the diagram belongs to.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), XmlAttribute, Browsable(false)]
		public string CompositeTableName
		{
			get
			{
				// Returns an empty string, not null, when no table is bound, so the attribute is
				// still written.
				return compTable != null ? compTable.Name : "";
			}
			set
			{
				compTableNm = value;
			}
		}

		/// <summary>
		/// Overridden only to tell the serializer the collection elements are CompositeDefView
		/// objects.
		/// </summary>
		[CollectionElementType(typeof(CompositeDefView))]
		public override TableViewCollection TableViews
		{
			get
			{
				return base.TableViews;
			}
		}

		[CollectionElementType(typeof(CompositeDefRelation))]
		public override ViewRelationCollection ViewRelations
		{
			get
			{
				return base.ViewRelations;
			}
		}
	}

	/// <summary>
	/// Represents a collection of TableView objects.
	/// </summary>
	/// <seealso cref="Diagram"/>
	public class TableViewCollection : System.Collections.CollectionBase
	{
		private Diagram owner;

		internal TableViewCollection(Diagram ow)
		{
			this.owner = ow;
		}

		/// <summary>
		/// Gets a TableView from the collection by its index.
		/// </summary>
		/// <value>TableView object with the specified index in the collection.</value>
		public TableView this[int index]
		{
			get
			{
				return (TableView)this.List[index];
			}
		}

		/// <summary>
		/// Gets the index of the TableView with the specified name.
		/// </summary>
		/// <value>Zero-based int index of the table view with the specified name in the collection (-1 if not found).</value>
		public int IndexOf(string name)
		{
			// Names are matched case-insensitively in the invariant culture, so "Orders" and
			// "ORDERS" count as the same view; the first match wins if duplicates exist.
			for (int i=0; i<this.Count; i++)
				if (string.Compare(this[i].Name, name, true,
					System.Globalization.CultureInfo.InvariantCulture) == 0)
					return i;
			return -1;
		}

		/// <summary>
		/// Gets the index of the specified TableView.
		/// </summary>
		/// <value>Zero-based int index of the TableView in the collection (-1 if not found).</value>
		public int IndexOf(TableView tableView)
		{
			for (int i=0; i<this.Count; i++)
				if (this[i] == tableView)
					return i;
			return -1;
		}

		/// <summary>
		/// Gets a TableView by its name from the collection.
		/// </summary>
		/// <value>TableView object with the specified name in the collection.</value>
		public TableView this[string name]
		{
			get
			{
				int i = this.IndexOf(name);
				return i == -1 ? null : this[i];
			}
		}

		/// <summary>
		/// Adds a TableView to the end of the collection.
		/// </summary>
		/// <param name="obj">TableView to add to the collection.</param>
		public void Add(TableView obj)
		{
			// The view is attached to the diagram before the insert, so insert notifications
			// already see its diagram.
			obj.SetDiagram(owner);
			this.List.Add(obj);
            // The fetch index is the new item's position: with three views already present, the
            // added view gets index 3.
            obj.InternalFetchIndex = owner.TableViews.Count - 1;
			
		}

		/// <summary>
		/// Inserts a TableView object before the item found at the specified index in the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the item to insert.</param>
		/// <param name="obj">The TableView to insert.</param>
		public void Insert(int index, TableView obj)
		{
			obj.SetDiagram(owner);
			this.List.Insert(index, obj);
			// The inserted view takes the slot index, and every view after it moves up by one to
			// keep the fetch indexes contiguous.
			obj.FetchIndex = index;

			for(int ind = index+1; ind < owner.TableViews.Count; ind++)
				owner.TableViews[ind].InternalFetchIndex++;
		}

		/// <summary>
		/// Removes a TableView from the collection.
		/// </summary>
		/// <param name="obj">TableView to remove from the collection.</param>
		public void Remove(TableView obj)
		{
			this.List.Remove(obj);
		}

        /// <summary>
        /// Copies the TableView objects from the collection into the Array,
        /// starting from the Array's first index
        /// </summary>
		public void CopyTo(TableView[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Determines whether the collection contains the specified table view.
		/// </summary>
		/// <param name="name">Name of the table view to find in the collection.</param>
		/// <returns><b>true</b> if the collection contains the specified TableView, otherwise <b>false</b>.</returns>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			TableView tview = (TableView)value;
			SchemaManager.NotifyDiagramEntityInserted(tview);
		    if (this.owner != null)
                SchemaManager.NotifyDirty(this.owner.Schema);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			TableView tview = (TableView)value;
			SchemaManager.NotifyDiagramEntityRemoved(tview);

			// After removal, views whose fetch index was at or above the removed one move down by
			// one; for example, removing index 1 from 0,1,2 turns the former 2 into 1.
			for(int ind = 0; ind < owner.TableViews.Count; ind++)
				if(owner.TableViews[ind].InternalFetchIndex >= tview.InternalFetchIndex)
					owner.TableViews[ind].InternalFetchIndex--;

		    if (this.owner != null)
                SchemaManager.NotifyDirty(this.owner.Schema);
		}

		/// <summary>
		/// Swapping reorders the list positions only; fetch indexes are left as they were.
		/// </summary>
		internal void Swap(int i, int j)
		{
			object tmp = this.List[i];
			this.List[i] = this.List[j];
			this.List[j] = tmp;

            if (this.owner != null)
                SchemaManager.NotifyDirty(this.owner.Schema);
		}
	}

	/// <summary>
	/// Represents a collection of ViewRelation objects.
	/// </summary>
	/// <seealso cref="Diagram"/>
	public class ViewRelationCollection : System.Collections.CollectionBase
	{
		private Diagram owner;

		internal ViewRelationCollection(Diagram ow)
		{
			this.owner = ow;
		}

		/// <summary>
		/// Gets a ViewRelation object from the collection by its index.
		/// </summary>
		/// <value>ViewRelation object with the specified index in the collection.</value>
		public ViewRelation this[int index]
		{
			get
			{
				return (ViewRelation)this.List[index];
			}
		}

		/// <summary>
		/// Gets the index of the ViewRelation object with the specified name.
		/// </summary>
		/// <value>Zero-based int index of the ViewRelation object with the specified name in the collection (-1 if not found).</value>
		public int IndexOf(string name)
		{
			for (int i=0; i<this.Count; i++)
				if (string.Compare(this[i].Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return i;
			return -1;
		}

		/// <summary>
		/// Gets the index of the specified ViewRelation.
		/// </summary>
		/// <value>Zero-based int index of the ViewRelation in the collection (-1 if not found).</value>
		public int IndexOf(ViewRelation viewRelation)
		{
			for (int i = 0; i < this.Count; i++)
				if (this[i] == viewRelation)
					return i;
			return -1;
		}

		/// <summary>
		/// Gets a ViewRelation by its name from the collection.
		/// </summary>
		/// <value>ViewRelation object with the specified name in the collection.</value>
		public ViewRelation this[string name]
		{
			get
			{
				int i = this.IndexOf(name);
				return i == -1 ? null : this[i];
			}
		}

		/// <summary>
		/// Adds a ViewRelation to the end of the collection.
		/// </summary>
		/// <param name="obj">ViewRelation to add to the collection.</param>
		public void Add(ViewRelation obj)
		{
			// Unlike TableViewCollection.Add, no diagram is set on the relation here.
			this.List.Add(obj);
		}

		/// <summary>
		/// Inserts a ViewRelation object before the item found at the specified index in the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the item to insert.</param>
		/// <param name="obj">The ViewRelation to insert.</param>
		public void Insert(int index, ViewRelation obj)
		{
			this.List.Insert(index, obj);
		}

        /// <summary>
        /// Removes a ViewRelation from the collection.
        /// </summary>
        /// <param name="obj">ViewRelation to remove from the collection.</param>
		public void Remove(ViewRelation obj)
		{
			this.List.Remove(obj);
		}

		/// <summary>
		/// Copies the ViewRelation objects from the collection into the Array,
		/// starting from the Array's first index
		/// </summary>
		public void CopyTo(ViewRelation[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Determines whether the collection contains the specified ViewRelation.
		/// </summary>
		/// <param name="name">Name of the ViewRelation to find in the collection.</param>
		/// <returns><b>true</b> if the collection contains the specified ViewRelation, otherwise <b>false</b>.</returns>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		/// <summary>
		/// Performs additional custom processes after inserting a new element into the collection.
		/// </summary>
		/// <param name="index">Zero-based index at which value can be found.</param>
		/// <param name="value">Value of the element to insert.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			ViewRelation vrel = (ViewRelation)value;
			SchemaManager.NotifyDiagramRelationInserted(vrel);
		    if (this.owner != null)
                SchemaManager.NotifyDirty(this.owner.Schema);
		}

		/// <summary>
		/// Performs additional custom processes after removing an element from the collection.
		/// </summary>
		/// <param name="index">Zero-based index at which value can be found.</param>
		/// <param name="value">Value of the element to remove. </param>
		protected override void OnRemoveComplete(int index, object value)
		{
			ViewRelation vrel = (ViewRelation)value;
			SchemaManager.NotifyDiagramRelationRemoved(vrel);
		    if (this.owner != null)
                SchemaManager.NotifyDirty(this.owner.Schema);
		}
	}
}
