/*
 * Resolves a bound object and an optional member name into an enumerable list and a set of column
 * descriptions, and wraps that list in a PagedDataSource for paging. GridDataBinder.Bind stores
 * the source and member, then resolves the list and the schema. GetSchemaList tries several
 * strategies in turn and keeps the first that yields a result: an ITypedList source, the return
 * type of an int indexer named by DefaultMemberAttribute, an IDataReader's fields, the first
 * item's ICustomTypeDescriptor or reflected public members, and finally an ITypedList list. Each
 * column becomes a ColumnAccessor, which records which kind of metadata it wraps and dispatches
 * Name, ValueType, IsReadOnly and GetValue2 on that kind. The paging properties pass straight
 * through to the one PagedDataSource, which only receives the list when PagedSource is read.
 */
namespace C1.Web.C1WebGrid.Data
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Diagnostics;
	using System.Reflection;
    using System.Web.UI.WebControls;
    using C1.Util.Localization;

	#region DataSource

    /// <summary>
    /// 支持Grid的绑定
    /// </summary>
	internal class GridDataBinder
	{
		#region ** fields
		/// <summary>
		/// Raw object given to Bind; null means nothing is bound, and both resolvers then return
		/// empty results.
		/// </summary>
		private object	_dataSource;
		private string	_dataMember;
		/// <summary>
		/// List resolved by GetList during Bind; null when the source is neither an IListSource nor
		/// an IEnumerable.
		/// </summary>
		private IEnumerable _currentList;
		private ColumnCollection _schemaList;
		/// <summary>
		/// Created once in the constructor, so paging settings survive later calls to Bind.
		/// </summary>
		private PagedDataSource _pagedDataSet;
		#endregion

        /// <summary>
        /// 默认构造函数
        /// </summary>
		public GridDataBinder()
		{
			_pagedDataSet = new PagedDataSource();
		}

		#region ** 分页接口属性
		/// <summary>
		/// 得到页面数
		/// </summary>
		public int PageCount
		{
			get
			{
				// Read from the wrapped PagedDataSource, so this reflects the list attached by the
				// last read of PagedSource, not necessarily the latest Bind.
				return _pagedDataSet.PageCount;
			}
		}

		/// <summary>
		/// 当前页号
		/// </summary>
		public int CurrentPageIndex
		{
			get
			{
				return _pagedDataSet.CurrentPageIndex;
			}
			set
			{
				_pagedDataSet.CurrentPageIndex = value;
			}
		}

		/// <summary>
		/// 得到或者设置页面大小
		/// </summary>
		public int PageSize
		{
			get
			{
				return _pagedDataSet.PageSize;
			}
			set
			{
				_pagedDataSet.PageSize = value;
			}
		}

		/// <summary>
		/// 是否允许分页
		/// </summary>
		public bool AllowPaging
		{
			get
			{
				return _pagedDataSet.AllowPaging;
			}
			set
			{
				_pagedDataSet.AllowPaging = value;
			}
		}

		/// <summary>
		/// 是否允许自定义分页的情况
		/// </summary>
		public bool AllowCustomPaging
		{
			get
			{
				return _pagedDataSet.AllowCustomPaging;
			}
			set
			{
				_pagedDataSet.AllowCustomPaging = value;
			}
		}

		/// <summary>
		/// 虚拟读取的行数,自定义分页下使用的属性
		/// </summary>
		public int VirtualItemCount
		{
			get
			{
				// In custom paging the PagedDataSource uses this count instead of counting the
				// list, so the page count can exceed what the current list holds.
				return _pagedDataSet.VirtualCount;
			}
			set
			{
				_pagedDataSet.VirtualCount = value;
			}
		}
		#endregion

		#region ** 方法
		/// <summary>
		/// 设置数据源
		/// </summary>
		public void Bind(object dataSource, string dataMember)
		{
			// Both fields must be set first because GetList and GetSchemaList read the fields
			// rather than taking parameters.
			_dataSource = dataSource;
			_dataMember = dataMember;
			_currentList = GetList();
			// GetSchemaList calls GetList again internally, so the list is resolved twice per
			// Bind.
			_schemaList = GetSchemaList();
		}

		#endregion

		#region ** 属性

		/// <summary>
		/// 得到当前的原始数据
		/// </summary>
		public IEnumerable ResolvedDataSource
		{
			get
			{
				return _currentList;
			}
		}

		/// <summary>
		/// 得到分页后的数据
		/// </summary>
		public PagedDataSource PagedSource
		{
			get
			{
				// Reattached on every read so the paged view always follows the most recent Bind.
				_pagedDataSet.DataSource = ResolvedDataSource;
				return _pagedDataSet;
			}
		}

		/// <summary>
		/// 得到架构信息
		/// </summary>
		public ColumnCollection Columns
		{
			get
			{
				return _schemaList;
			}
		}
		#endregion

		/// <summary>
		/// 遍历队列中的每一项
		/// </summary>
		/// <param name="processor"></param>
		public void GenerateColumns(IGridNodeProcessor processor)
		{
			// Builds a fresh schema instead of reusing the cached Columns, so each call
			// re-resolves the source; the processor sees columns in schema order.
			ColumnCollection schemaList = GetSchemaList();
			foreach(ColumnAccessor fieldInfo in schemaList)
			{
				processor.Process(fieldInfo);
			}
		}

		#region ** Schema
			
		/// <summary>
		/// Resolution order: a null source gives null; an IListSource without list collections
		/// gives its list; one with list collections, such as a DataSet, gives the collection named
		/// by the member; otherwise an IEnumerable source is returned as is; anything else gives
		/// null.
		/// </summary>
		private IEnumerable GetList()
		{
			// No data source provided
			if (_dataSource == null)
			{
				return null;
			}

			// Take the direct approach for IListSource
			IListSource listSource = _dataSource as IListSource;

			if (listSource != null)
			{
				IList fetchedList = listSource.GetList();

				// No further work is required
				if (!listSource.ContainsListCollection)
				{
					return fetchedList;
				}

				// We need to find a member from the list
				if (fetchedList != null && fetchedList is ITypedList)
				{
					ITypedList typedList = ((ITypedList)fetchedList);
					// An empty accessor array asks for the top-level properties, one per contained
					// collection.
					PropertyDescriptorCollection collection = typedList.GetItemProperties(new PropertyDescriptor[0]);

					if (collection != null && collection.Count != 0)
					{
						PropertyDescriptor descriptor;
						
						// With no member name the first contained collection is used, for example
						// the first table of a multi-table source.
						if (this._dataMember == null || this._dataMember.Length == 0)
						{
							descriptor = collection[0];
						}
						else
						{
							// Find is called with ignoreCase true, so a member "orders" matches a
							// property "Orders".
							descriptor = collection.Find(this._dataMember, true);
						}

						if (descriptor != null)
						{
							object tmpObject = descriptor.GetValue(fetchedList[0]);

							if (tmpObject != null && (tmpObject is IEnumerable))
							{
								return (IEnumerable) tmpObject;
							}
						}

						// Cannot resolve table member param
						throw new Exception(Localizer.jh("Missing DataMember"));
					}
					else
					{
						// No columns returned from typed item properties
						throw new Exception(Localizer.jh("Missing DataMember"));
					}
				}
			}

			// Check to see if this is simply an enumerable list
			if (_dataSource is IEnumerable)
			{
				return (IEnumerable)_dataSource;
			}
			else 
			{
				// Some other list type
				return null;
			}
		}

		/// <summary>
		/// Never returns null: an empty collection means no columns could be determined. The
		/// strategies are tried in order and the first that applies wins.
		/// </summary>
		private ColumnCollection GetSchemaList()
		{
			ColumnCollection schemaInfo = new ColumnCollection();

			// don't know the data source, leave
			if(_dataSource == null)
			{
				return schemaInfo;
			}
			
			//1、ITypedList接口支持
			ITypedList typedList = _dataSource as ITypedList;
			if (typedList != null)
			{
				// A null accessor list yields the item properties, for example the columns of a
				// DataView.
				PropertyDescriptorCollection collection = typedList.GetItemProperties(null);
				return CreateSchemaListFromProperties(schemaInfo, collection);
			}

			// The default member of a collection type names its indexer; an Item[int] returning a
			// concrete type gives the columns even when the collection holds no items.
			DefaultMemberAttribute memberAttr = (DefaultMemberAttribute) Attribute.GetCustomAttribute(_dataSource.GetType(), typeof(DefaultMemberAttribute));
			
			if(memberAttr != null)
			{
				PropertyInfo propInfo =	_dataSource.GetType().GetProperty(memberAttr.MemberName, new Type[] {typeof(int)});
				if(propInfo != null)
				{
					MethodInfo methodInfo = propInfo.GetGetMethod();
					// An indexer typed as object would give no useful columns, so the code falls
					// through to inspecting the data.
					if(methodInfo != null && !methodInfo.ReturnType.Equals(typeof(object)))
					{
						return CreateSchemaListFromType(schemaInfo, methodInfo.ReturnType);
					}
				}
			}

			IEnumerable enumerator = GetList();
			if(enumerator == null) 
			{
				return schemaInfo;
			}
			else
			{
				IDataReader tmpReader = enumerator as IDataReader;

				// Readers are handled before enumeration so the schema comes from FieldCount and
				// GetName, not from reading a row.
				if(tmpReader != null)
				{
					return CreateSchemaListFromReader(schemaInfo, tmpReader);
				}

				//2、查找第一个元素，属性查看元素
				IEnumerator tmpEnumerator = enumerator.GetEnumerator();
				// Only the first item is inspected; a null first item skips straight to the
				// ITypedList check.
				if (tmpEnumerator.MoveNext())
				{
					object obj = tmpEnumerator.Current;
		
					if(obj != null) 
					{
						ICustomTypeDescriptor customTypeDescriptor = obj as ICustomTypeDescriptor;
						if (customTypeDescriptor != null)
						{
							schemaInfo = CreateSchemaListFromTypeDescriptor(schemaInfo, customTypeDescriptor);
							return schemaInfo;
						}

						//3、反射
						Type tmpType = obj.GetType();

						// Reflecting over System.Object would produce no columns, so this case
						// falls through as well.
						if(!tmpType.Equals(typeof(object)))
						{
							
							return CreateSchemaListFromType(schemaInfo, tmpType);
						}
					}
				}

				//4、否则使用itemProperties
				typedList = enumerator as ITypedList;
				if (typedList != null)
				{
					PropertyDescriptorCollection descriptorCollection = typedList.GetItemProperties(null);
					return CreateSchemaListFromProperties(schemaInfo, descriptorCollection);
				}

				return schemaInfo;
			}
		}

		/// <summary>
		/// Relation descriptors are recognised by type name and skipped, so child-relation
		/// navigation does not become a column.
		/// </summary>
		private ColumnCollection CreateSchemaListFromProperties(ColumnCollection schemaInfo, PropertyDescriptorCollection propertyDescriptors)
		{
			foreach(PropertyDescriptor prop in propertyDescriptors) 
			{
				if(!prop.GetType().FullName.Equals("System.Data.DataRelationPropertyDescriptor"))
				{
					schemaInfo.AddColumn(new ColumnAccessor(prop));
				}
			}
			return schemaInfo;
		}

		private ColumnCollection CreateSchemaListFromType(ColumnCollection schemaInfo, Type tmpType)
		{
			PropertyInfo[] props = tmpType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
			foreach (PropertyInfo prop in props) 
			{
				ParameterInfo[] indexParams = prop.GetIndexParameters();
				// Indexed properties are skipped because they cannot be read without index
				// arguments; GetValue2 relies on this by passing null.
				if (indexParams.Length == 0) 
				{
					schemaInfo.AddColumn(new ColumnAccessor(prop));
				}
			}

			// get the public fields of the type
			FieldInfo[] fields = tmpType.GetFields(BindingFlags.Instance | BindingFlags.Public);
			foreach (FieldInfo field in fields) 
			{
				schemaInfo.AddColumn(new ColumnAccessor(field));
			}

			return schemaInfo;
		}

		private ColumnCollection CreateSchemaListFromTypeDescriptor(ColumnCollection schemaInfo, ICustomTypeDescriptor typeDescriptor)
		{
			return CreateSchemaListFromProperties(schemaInfo, typeDescriptor.GetProperties());
		}

		private ColumnCollection CreateSchemaListFromReader(ColumnCollection schemaInfo, IDataReader tmpReader)
		{
			// IDataRecord supports a property schema
			for (int i = 0; i < tmpReader.FieldCount; i++)
			{
				// Each column keeps the reader's ordinal, which GetValue2 later uses to read the
				// value from an IDataRecord row.
				schemaInfo.AddColumn(new ColumnAccessor(new ReaderField(tmpReader.GetName(i), i, tmpReader.GetFieldType(i))));
			}
			return schemaInfo;
		}

		#endregion
	}

	#endregion



	#region Field

	/// <summary>
	/// 字段的信息记录
	/// </summary>
	internal class ReaderField
	{
		internal Type		    FieldType	= null;
		internal string 		FieldName	 =string.Empty;

		/// <summary>
		/// Stays -1 only until the constructor assigns the reader's column index.
		/// </summary>
		internal int		Ordinal=-1;
		internal bool		IsHidden=false;
		public ReaderField(string name, int ord, Type type)
		{
            FieldName = name;
			Ordinal = ord;
			FieldType = type;
		}
	}

	/// <summary>
	/// 原始字段的信息
	/// </summary>
	internal class ColumnAccessor
	{
		private PropertyDescriptor columnInfo = null;
		private PropertyInfo propertyInfo = null;
		private FieldInfo fieldInfo = null;
		
		private ReaderField propertyRecord;

		/// <summary>
		/// Set by the constructor that was used; only the matching one of the four members above is
		/// non-null, and every accessor switches on this value.
		/// </summary>
		DataOption _fieldType;

        /// <summary>
        /// 字段的类型
        /// </summary>
		public Type ValueType
		{
			get
			{
				switch(_fieldType)
				{
					case DataOption.PropertyDescriptor:
						return columnInfo.PropertyType;
					case DataOption.FieldInfo:
						return fieldInfo.FieldType;
					case DataOption.PropertyInfo:
						return propertyInfo.PropertyType;
					case DataOption.PropertyRecord:
						return propertyRecord.FieldType;
					default:
						return null;
				}
			}
		}

        /// <summary>
        /// 字段的名字
        /// </summary>
		public string Name
		{
			get
			{
				switch(_fieldType)
				{
					case DataOption.PropertyDescriptor:
						return columnInfo.Name;
					case DataOption.FieldInfo:
						return fieldInfo.Name;
					case DataOption.PropertyInfo:
						return propertyInfo.Name;
					case DataOption.PropertyRecord:
						return propertyRecord.FieldName;
					default:
						return null;
				}
			}
		}
		
        /// <summary>
        /// 是否只读
        /// </summary>
		public bool IsReadOnly
		{
			get
			{
				switch(_fieldType)
				{
					case DataOption.PropertyDescriptor:
						return columnInfo.IsReadOnly;
					case DataOption.FieldInfo:
						// Public fields are reported as writable.
						return false;
					case DataOption.PropertyInfo:
						// A reflected property counts as read-only when it has no setter.
						return !propertyInfo.CanWrite;
					case DataOption.PropertyRecord:
						// Reader columns are always read-only.
						return true;
					default:
						return false;
				}
			}
		}

        /// <summary>
        /// 根据属性描述建立
        /// </summary>
        /// <param name="columnDescriptor">属性描述</param>
		public ColumnAccessor(PropertyDescriptor columnDescriptor)
		{
			_fieldType = DataOption.PropertyDescriptor;
			
			columnInfo = columnDescriptor;
		}
		
		/// <summary>
		/// 根据属性信息建立
		/// </summary>
		/// <param name="propertyInfo"></param>
		public ColumnAccessor(PropertyInfo propertyInfo)
		{
			_fieldType = DataOption.PropertyInfo;
			this.propertyInfo = propertyInfo;
		}
		
		/// <summary>
		/// 根据字段信息建立
		/// </summary>
		/// <param name="fieldInfo"></param>
		public ColumnAccessor(FieldInfo fieldInfo)
		{
			_fieldType = DataOption.FieldInfo;
			
			this.fieldInfo = fieldInfo;
		}

		public ColumnAccessor(ReaderField ri)
		{
			_fieldType = DataOption.PropertyRecord;
			
			propertyRecord = ri;
		}

        /// <summary>
        /// 得到字段的单行的值
        /// </summary>
        /// <param name="row">字段值的源</param>
        /// <returns>值</returns>
		public object GetValue2(object row)
		{
			// For reader columns the row must implement IDataRecord, otherwise the cast throws
			// InvalidCastException.
			switch(_fieldType)
			{
				case DataOption.PropertyDescriptor:
					return columnInfo.GetValue(row);
				case DataOption.FieldInfo:
					return fieldInfo.GetValue(row);
				case DataOption.PropertyInfo:
					// Null index arguments are enough because indexed properties are never added
					// to the schema.
					return propertyInfo.GetValue(row, null);
				case DataOption.PropertyRecord:
					return ((IDataRecord)row).GetValue(propertyRecord.Ordinal);
				default:
					return null;
			}
		}

	}

	/// <summary>
	/// 一个架构的字段集
	/// </summary>
	internal class ColumnCollection : CollectionBase
	{
        /// <summary>
        /// 加入新的字段
        /// </summary>
        /// <param name="item">字段</param>
		public void AddColumn(ColumnAccessor item)
		{
			List.Add(item);
		}

        /// <summary>
        /// 删除某个index的字段
        /// </summary>
        /// <param name="index"></param>
		public void RemoveColumn(int index)
		{
			// The range is checked explicitly so a bad index throws IndexOutOfRangeException; for
			// example, with 3 columns only 0 to 2 pass.
			if(index > Count - 1 || index < 0)
			{
				throw new IndexOutOfRangeException();
			}
			List.RemoveAt(index);
		}
		/// <summary>
		/// 访问某个index的字段
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("IndexItem")]
		public ColumnAccessor this[int index]  
		{
			get 
			{
				// The cast assumes the inner list holds only ColumnAccessor items, which is all
				// AddColumn puts there.
				return (ColumnAccessor)List[index];
			}
			set 
			{
				List[index] = value;
			}
		}
	}
	#endregion
}
