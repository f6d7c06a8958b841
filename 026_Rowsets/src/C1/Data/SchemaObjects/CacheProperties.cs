using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections;

using C1.Data;
using C1.Data.SchemaObjects;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;


namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Contains settings for data caching.
	/// </summary>
	/// <remarks>
	/// You can choose one cache storage for caching data sets and another
	/// cache storage for caching changes made by the user.
	/// </remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CacheProperties
	{
		/// <summary>
		/// Each default constant here is also named in a DefaultValue attribute, so a changed
		/// constant changes both the initial field value and what the designer and XML serializer
		/// treat as "not modified".
		/// </summary>
		private const int	DefPoolSize					= 10;
		/// <summary>
		/// A zero timeout means waiting with no limit, going by the PoolTimeout description.
		/// </summary>
		private const int	DefPoolTimeout				= 0;
		private const CacheModeEnum DefCacheMode		= CacheModeEnum.InWebForms;
		private const CacheStorageEnum DefCacheStorage	= CacheStorageEnum.File;
		private const bool	DefCacheCompressed			= false;
		/// <summary>
		/// An empty path is the default; when the path is left unchanged it is omitted from the
		/// serialized XML.
		/// </summary>
		private const string DefCacheStoragePath		= "";
		private const int	DefMaxCount					= 50;

		/// <summary>
		/// The changes cache keeps its own storage, compression and path settings, so data sets and
		/// user changes can live in different media.
		/// </summary>
		private const CacheStorageEnum DefChangesCacheStorage	= CacheStorageEnum.File;
		private const bool	DefChangesCacheCompressed			= false;
		private const string DefChangesCacheStoragePath			= "";

		private int			m_poolSize					= DefPoolSize;
		private int			m_poolTimeout				= DefPoolTimeout;
		private CacheModeEnum m_cacheMode				= DefCacheMode;
		private CacheStorageEnum m_cacheStorage			= DefCacheStorage;
		private bool		m_cacheCompressed			= DefCacheCompressed;
		private string		m_cacheStoragePath			= DefCacheStoragePath;
		private int			m_maxCount					= DefMaxCount;

		private CacheStorageEnum m_changesCacheStorage	= DefChangesCacheStorage;
		private bool		m_changesCacheCompressed	= DefChangesCacheCompressed;
		private string		m_changesCacheStoragePath	= DefChangesCacheStoragePath;

		/// <summary>
		/// Creates a CacheProperties object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CacheProperties()
		{
		}
		
		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="PoolSize"]/PoolSize/*' />
		[C1Description("CacheProperties.PoolSize", "Gets or sets the maximum number of data set objects that can be used simultaneously for fetching data by different threads on a server.")]
		[XmlAttribute]
		[DefaultValue(DefPoolSize)]
		public int PoolSize
		{
			get 
			{
				return m_poolSize;
			}
			set 
			{
				m_poolSize = value;
			}
		}

		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="PoolTimeout"]/PoolTimeout/*' />
		[DefaultValue(DefPoolTimeout)]
		[C1Description("CacheProperties.PoolTimeout", "Gets or sets the number of seconds to wait while all existing data set objects are busy serving other threads on the server and a new object cannot be created because there the PoolSize limit is already reached. PoolTimeout = 0 means wait indefinitely.")]
		[XmlAttribute]
		public int PoolTimeout 
		{ 
			get 
			{
				return m_poolTimeout;
			}
			set 
			{
				m_poolTimeout = value;
			}
		}

		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="CacheMode"]/CacheMode/*' />
		[C1Description("CacheProperties.CacheMode", "Gets or sets a value indicating under what conditions caching is enabled.")]
		[XmlAttribute]
		[DefaultValue(DefCacheMode)]
		public CacheModeEnum CacheMode
		{
			get 
			{
				return m_cacheMode;
			}
			set 
			{
				m_cacheMode = value;
			}
		}
		
		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="CacheStorage"]/CacheStorage/*' />
		[C1Description("CacheProperties.CacheStorage", "Gets or sets the storage medium used to cache data.")]
		[XmlAttribute]
		[DefaultValue(DefCacheStorage)]
		public CacheStorageEnum CacheStorage
		{
			get
			{
				return m_cacheStorage;
			}
			set 
			{
				m_cacheStorage = value;
			}
		}

		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="CacheCompressed"]/CacheCompressed/*' />
		[C1Description("SessionCacheProperties.CacheCompressed", "Gets or sets a value indicating whether the data in cache should be compressed.")]
		[DefaultValue(DefCacheCompressed)]
		[XmlAttribute]
		public bool CacheCompressed 
		{
			get
			{
				return m_cacheCompressed;
			}
			set
			{
				m_cacheCompressed = value;
			}
		}

		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="CacheStoragePath"]/CacheStoragePath/*' />
		[C1Description("CacheProperties.CacheStoragePath", "Gets or sets the path for storing cache data files, if CacheStorage = File.")]
		[DefaultValue(DefCacheStoragePath)]
		[XmlAttribute]
		public string CacheStoragePath
		{
			get
			{
				return m_cacheStoragePath;
			}
			set
			{
				m_cacheStoragePath = value;
			}
		}

		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="MaxCount"]/MaxCount/*' />
		[C1Description("CacheProperties.MaxCount", "Gets or sets the maximum number of data sets that can be stored in the cache for this DataSetDef.")]
		[XmlAttribute]
		[DefaultValue(DefMaxCount)]
		public int MaxCount
		{
			get
			{
				return m_maxCount;
			}
			set
			{
				m_maxCount= value;
			}
		}

		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="ChangesCacheStorage"]/ChangesCacheStorage/*' />
		[C1Description("CacheProperties.ChangesCacheStorage", "Gets or sets the storage medium used to cache changes made by the user.")]
		[XmlAttribute]
		[DefaultValue(DefChangesCacheStorage)]
		public CacheStorageEnum ChangesCacheStorage
		{
			get 
			{
				return m_changesCacheStorage;
			}
			set 
			{
				m_changesCacheStorage = value;
			}
		}

		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="ChangesCacheCompressed"]/ChangesCacheCompressed/*' />
		[DefaultValue(DefChangesCacheCompressed)]
		[C1Description("SessionCacheProperties.ChangesCacheCompressed", "Gets or sets a value indicating whether the cached changes should be compressed.")]
		[XmlAttribute]
		public bool ChangesCacheCompressed 
		{
			get
			{
				return m_changesCacheCompressed;
			}
			set
			{
				m_changesCacheCompressed = value;
			}
		}

		/// <include file='..\Doc\CacheProperties.DOC.xml' path='doc/members[@name="ChangesCacheStoragePath"]/ChangesCacheStoragePath/*' />
		[XmlAttribute]
		[DefaultValue(DefChangesCacheStoragePath)]
		[C1Description("CacheProperties.ChangesCacheStoragePath", "Gets or sets the path for storing cached changes, if ChangesCacheMode = File.")]
		public string ChangesCacheStoragePath
		{
			get
			{
				return m_changesCacheStoragePath;
			}
			set
			{
				m_changesCacheStoragePath = value;
			}
		}
	}


	/// <summary>
	/// Contains settings for transforming the table fetched from a data source into a view
	/// used to display data.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FieldDefaults
	{
		/// <summary>
		/// Both conversions default to false, so string fields keep DbNull and empty strings as
		/// distinct values unless one is switched on.
		/// </summary>
		private		bool	m_convertNullToEmpty;
		private		bool	m_convertEmptyToNull;

		/// <include file='..\Doc\FieldDefaults.DOC.xml' path='doc/members[@name="ConvertNullToEmpty"]/ConvertNullToEmpty/*' />
		[DefaultValue(false)]
		[XmlAttribute]
		[C1Description("FieldDefaults.ConvertNullToEmpty", "Gets or sets a value indicating whether DbNull values of string fields are returned as empty strings.")]
		public bool ConvertNullToEmpty
		{
			get 
			{
				return m_convertNullToEmpty;
			}
			set 
			{
				m_convertNullToEmpty = value;
			}
		}

		/// <include file='..\Doc\FieldDefaults.DOC.xml' path='doc/members[@name="ConvertEmptyToNull"]/ConvertEmptyToNull/*' />
		[XmlAttribute]
		[C1Description("FieldDefaults.ConvertEmptyToNull", "Gets or sets a value indicating whether empty strings are stored as DbNull values for string fields.")]
		[DefaultValue(false)]
		public bool ConvertEmptyToNull 
		{
			get
			{
				return m_convertEmptyToNull;
			}
			set
			{
				m_convertEmptyToNull = value;
			}
		}
	}


	/// <summary>
	/// Represents a diagram containing <see cref="CompositeDefView">views</see>
	/// and <see cref="CompositeDefRelation">view relations</see>
	/// </summary>
	/// <remarks>
	/// Every diagram can belong to only one <see cref="CompositeTable"/> object 
	/// but can contain several table views and view relations.
	/// </remarks>
	public class CompositeTableDef : Diagram
	{
		/// <summary>
		/// Set by the owning constructor, or after deserialization by looking up
		/// m_compositeTableName; stays null if that lookup fails.
		/// </summary>
		private CompositeTable	m_compositeTable;
		/// <summary>
		/// Holds only the name read from XML until AfterDeserialize resolves it; the getter of
		/// CompositeTableName never returns this field.
		/// </summary>
		private string			m_compositeTableName	= "";

		/// <summary>
		/// Creates a CompositeTableDef object.
		/// </summary>
		/// <param name="compositeTable"><see cref="CompositeTable"/> to which the diagram 
		/// is added.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CompositeTableDef(CompositeTable compositeTable) : base(compositeTable.Schema) 
		{
			// The base constructor reads compositeTable.Schema first, so a null compositeTable
			// throws before this assignment.
			m_compositeTable	= compositeTable;
		}

		/// <summary>
		/// Creates a CompositeTableDef object.
		/// </summary>
		/// <remarks>
		/// This constructor is used on deserialization; the composite table is
		/// resolved afterwards by name.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CompositeTableDef()
		{		
		}
		
		/// <summary>
		/// Called automatically on deserialization to resolve references that don't serialize.
		/// </summary>
		/// <param name="schema">Schema that owns the diagram.</param>
		protected internal override void AfterDeserialize(Schema schema)
		{
			// The base call runs first so that Schema is set before it is used to resolve the
			// table name.
			base.AfterDeserialize(schema);

			// The name lookup must succeed before indexing, and the "as" cast leaves the reference
			// null when the named table is not a CompositeTable.
			if(Schema != null && Schema.Tables.IndexOf(m_compositeTableName) != -1)
				m_compositeTable	= Schema.Tables[m_compositeTableName] as CompositeTable;
		}

		/// <summary>
		/// Gets the composite table the diagram belongs to.
		/// </summary>
		[C1Description("CompositeTableDef.CompositeTable", "Gets the composite table the diagram belongs to.")]
		[LocalizedCategory("Schema")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CompositeTable CompositeTable
		{
			get 
			{
				return m_compositeTable;
			}
		}

		/// <summary>
		/// Gets or sets the name of the table the diagram belongs to.
		/// </summary>
		[XmlAttribute]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string CompositeTableName
		{
			get 
			{
				// The serialized name comes from the live table, so renaming the table is
				// reflected on save; with no table an empty name is written.
				if(m_compositeTable != null) 
				{
					return m_compositeTable.Name;
				} 
				else 
				{
					return "";
				}
			}
			set 
			{
				// The setter only stores the name for AfterDeserialize; it does not change which
				// table the diagram belongs to.
				m_compositeTableName = value;
			}
		}

		/// <summary>
		/// Returns the collection of the table views contained in the diagram.
		/// </summary>
		[CollectionElementType(typeof(CompositeDefView))]
		public override TableViewCollection TableViews
		{
			get 
			{
				return base.TableViews;
			}
		}

		/// <summary>
		/// Returns the collection of the CompositeDef view relations contained in the diagram.
		/// </summary>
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
	/// Represents the collection of zero or more <see cref="TableView">TableViews</see> 
	/// contained in a <see cref="Diagram"/> .
	/// </summary>
	public class TableViewCollection : CollectionBase
	{
		/// <summary>
		/// Owning diagram; Add assigns it to each view and the fetch-index bookkeeping reads the
		/// diagram's own TableViews.
		/// </summary>
		private Diagram	m_diagram;

		/// <summary>
		/// Creates a TableViewCollection object.
		/// </summary>
		/// <param name="diagram"><see cref="Diagram"/> object that will be owning the collection.</param>
		internal TableViewCollection(Diagram diagram)
		{
			m_diagram	= diagram;
		}

		/// <summary>
		/// Indicates the TableView stored in the collection at a specified index.
		/// </summary>
		public TableView this[int index]
		{
			get
			{
				return (TableView)this.List[index];
			}
		}

		/// <summary>
		/// Returns the index of the specified TableView.
		/// </summary>
		/// <param name="name">Name of the TableView to find in the collection.</param>
		public int IndexOf(string name)
		{
			// Names compare case-insensitively with the invariant culture, so "Orders" and
			// "ORDERS" match and the first match wins.
			for(int i=0; i< Count; i++)
				if(String.Compare(this[i].Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return i;

			return -1;
		}

		/// <summary>
		/// Returns the index of the specified TableView.
		/// </summary>
		/// <param name="tableView"><see cref="TableView"/> object to find in the collection.</param>
		public int IndexOf(TableView tableView)
		{
			// Reference equality, so an equal but distinct TableView instance is not found.
			for(int i=0; i< Count; i++)
				if(this[i] == tableView)
					return i;

			return -1;
		}

		/// <summary>
		/// Indicates the TableView stored in the collection with a specified name.
		/// </summary>
		public TableView this[string name] 
		{
			get 
			{
				int	i	= this.IndexOf(name);

				// A missing name yields null instead of an exception.
				if(i == -1)
					return null;

				return this[i];
			}
		}

		/// <summary>
		/// Adds a new table view to the collection.
		/// </summary>
		/// <param name="obj">TableView object to add to the collection.</param>
		public void Add(TableView obj)
		{
			// The view is attached to the diagram before it is added, so the insert notification
			// already sees its diagram.
			obj.SetDiagram(m_diagram);
			List.Add(obj);
			// After List.Add the new view is last, so its fetch index equals its position; with
			// two views already present it gets 2.
			obj.InternalFetchIndex = m_diagram.TableViews.Count - 1;
		}

		/// <summary>
		/// Inserts a new table view to the collection at a specified index.
		/// </summary>
		/// <param name="index">Index to use for new TableView.</param>
		/// <param name="obj">TableView object to add to the collection.</param>
		public void Insert(int index, TableView obj)
		{
			// Like Add, Insert attaches the view to the diagram before inserting it.
			obj.SetDiagram(m_diagram);
			this.List.Insert((int)index, obj);
			// Every view after the insertion point moves down one fetch slot; inserting at 1 among
			// views with indexes 0,1,2 gives 0,new 1,2,3.
			obj.FetchIndex = index;

			for(int i=index+1; i < m_diagram.TableViews.Count; i++)
				m_diagram.TableViews[i].InternalFetchIndex++;
		}

		/// <summary>
		/// Removes a Table View from the collection.
		/// </summary>
		/// <param name="obj">TableView object to remove from the collection.</param>
		public void Remove(TableView obj)
		{
			List.Remove(obj);
		}

		/// <summary>
		/// Copies the collection of table views to the specified array.
		/// </summary>
		/// <param name="array">Specified array.</param>
		/// <param name="index">Starting point of array.</param>
		public void CopyTo(TableView[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns true if the specified TableView is in the collection.
		/// </summary>
		/// <param name="name">Name of the TableView </param>
		public bool Contains(string name) 
		{
			return (this.IndexOf(name)>= 0);
		}

		/// <summary>
		/// Called automatically after a TableView has been inserted into the collection.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// CollectionBase raises this for both Add and Insert, so every new view is announced
			// and marks the schema dirty.
			TableView		tableView					= (TableView) value;
			SchemaManager.NotifyDiagramEntityInserted(tableView);

			if(m_diagram != null)
				SchemaManager.NotifyDirty(m_diagram.Schema);
		}

		/// <summary>
		/// Called automatically after removing a TableView from the collection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			TableView		tableView					= (TableView) value;
			int	i;
			SchemaManager.NotifyDiagramEntityRemoved(tableView);
			
			// Fetch indexes at or above the removed view's are decremented, closing the gap;
			// removing index 1 from 0,1,2 leaves 0,1. The removed view is no longer in the list,
			// so its own index is untouched.
			for(i=0; i<m_diagram.TableViews.Count; i++)
				if(m_diagram.TableViews[i].InternalFetchIndex >= tableView.InternalFetchIndex)
					m_diagram.TableViews[i].InternalFetchIndex--;

			if(m_diagram != null)
				SchemaManager.NotifyDirty(m_diagram.Schema);
		}

		// Swaps the table views at the two positions.
		internal void Swap(int fromIndex, int toIndex)
		{
			// The two list entries are exchanged through a temporary; fetch indexes are not
			// changed, so fetch order can differ from list order afterwards.
			object	x		= this.List[fromIndex];

			this.List[fromIndex]	= this.List[toIndex];
			this.List[toIndex]		= x;

			if(m_diagram != null)
				SchemaManager.NotifyDirty(m_diagram.Schema);
		}
	}

	/// <summary>
	/// Represents the collection of zero or more <see cref="ViewRelation"/> objects.
	/// </summary>
	public class ViewRelationCollection : CollectionBase
	{
		/// <summary>
		/// Used only to find the schema to mark dirty; the relations themselves are not given a
		/// reference to it here.
		/// </summary>
		private Diagram	m_diagram;

		/// <summary>
		/// Creates a ViewRelationCollection object.
		/// </summary>
		/// <param name="diagram"><see cref="Diagram"/> object that contains ViewRelation in the collection.</param>
		internal ViewRelationCollection(Diagram diagram)
		{
			m_diagram	= diagram;
		}
		
		/// <summary>
		/// Indicates the ViewRelation stored in the collection at a specified index.
		/// </summary>
		public ViewRelation this[int index] 
		{
			get 
			{
				return (ViewRelation)this.List[index];
			}
		}

		/// <summary>
		/// Returns the index of the specified ViewRelation.
		/// </summary>
		/// <param name="name">Name of the ViewRelation to find in the collection.</param>
		public int IndexOf(string name)
		{
			// Names compare case-insensitively with the invariant culture; the first match wins.
			for(int i=0; i< Count; i++)
				if(String.Compare(this[i].Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0) 
					return i;

			return -1;
		}

		/// <summary>
		/// Returns the index of the specified ViewRelation.
		/// </summary>
		/// <param name="viewRelation"><see cref="ViewRelation"/> to find in the collection.</param>
		public int IndexOf(ViewRelation viewRelation)
		{
			for(int i=0; i< Count; i++)
				if(this[i] == viewRelation)
					return i;

			return -1;
		}

		/// <summary>
		/// Returns the ViewRelation with the specified name.
		/// </summary>
		public ViewRelation this[string name]
		{
			get
			{
				int	i	= this.IndexOf(name);

				if(i == -1)
					return null;

				return this[i];
			}
		}

		/// <summary>
		/// Adds a ViewRelation to the collection.
		/// </summary>
		/// <param name="obj"><see cref="ViewRelation"/> to add to the collection.</param>
		public void Add(ViewRelation obj)
		{
			// Add and Insert both end in OnInsertComplete, which sends the insert notification and
			// marks the schema dirty.
			List.Add(obj);
		}

		/// <summary>
		/// Inserts a ViewRelation to the collection at a specified index.
		/// </summary>
		/// <param name="index">Index to use to insert ViewRelation.</param>
		/// <param name="obj"><see cref="ViewRelation"/> to add to the collection.</param>
		public void Insert(int index, ViewRelation obj)
		{
			this.List.Insert((int)index, obj);
		}

		/// <summary>
		/// Removes the specified ViewRelation object from this collection. 
		/// </summary>
		/// <param name="obj">The view relation to remove from this collection.</param>
		public void Remove(ViewRelation obj)
		{
			List.Remove(obj);
		}

		/// <summary>
		/// Copies the collection of view relations to the specified array.
		/// </summary>
		/// <param name="array">Specified array.</param>
		/// <param name="index">Starting point of array.</param>
		public void CopyTo(ViewRelation[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns true if the specified ViewRelation is in the collection.
		/// </summary>
		/// <param name="name">Name of a ViewRelation to search for in the collection.</param>
		public bool Contains(string name)
		{
			return this.IndexOf(name) >= 0;
		}

		/// <summary>
		/// Called automatically after a ViewRelation has been inserted into the collection.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// The cast throws if a non-ViewRelation was put in through the untyped IList
			// interface.
			ViewRelation	viewRelation				= (ViewRelation) value;
			SchemaManager.NotifyDiagramRelationInserted(viewRelation);

			if(m_diagram != null)
				SchemaManager.NotifyDirty(m_diagram.Schema);
		}

		/// <summary>
		/// Called automatically after removing a ViewRelation from the collection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			ViewRelation	viewRelation				= (ViewRelation) value;
			SchemaManager.NotifyDiagramRelationRemoved(viewRelation);

			if(m_diagram != null)
				SchemaManager.NotifyDirty(m_diagram.Schema);
		}
	}
}
