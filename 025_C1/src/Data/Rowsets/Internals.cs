using System;
using System.Collections;
using System.Collections.Specialized;

#if (!NETCF)
using System.Xml;
#endif

using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;


namespace C1.Data
{
	internal class DiagramSessionLoader
	{
		internal DiagramSessionLoader( C1.Data.InternalImpl.DiagramSession diagramSession )
		{
			m_diagramSession = diagramSession;
			m_ownerDiagram = m_diagramSession.OwnerDiagram;
			m_rowsetSession = diagramSession.RowsetSession;

			m_crudHasChangesValuePrev = m_rowsetSession.m_crudHasChanges;
			m_rowsetSession.m_crudHasChanges = true;

			foreach(RowsetBase internalRowset in m_rowsetSession.Rowsets)
				internalRowset.SetTimestamp(0);
		}

		internal void BeginRestore(bool isRequery)
		{
			if (m_done2)
				throw new InvalidOperationException( ErrorMessages.FlatteningMayHaveBeenCalledOnce );

			if (m_done1)
				throw new InvalidOperationException( ErrorMessages.BeforeFlatteningMayHaveBeenCalledOnce );

			m_done1 = true;

			foreach(RowsetBase internalRowset in m_rowsetSession.Rowsets)
			{
				if (internalRowset is SimpleEntityRowset)
				{
					internalRowset.ClearRows();
				}
			}

			foreach(RowsetBase internalRowset in m_rowsetSession.Rowsets)
			{
				if (internalRowset is SimpleEntityRowset)
				{
					internalRowset.RebuildItems(false);
				}
			}

			if (isRequery)
			{
				foreach(RowsetBase internalRowset in m_rowsetSession.Rowsets)
				{
					if (! (internalRowset is SimpleEntityRowset) && internalRowset.GetSegments() == null)
					{
						internalRowset.ResetItems();
					}
				}
				m_dataWasBeforeFlattened = true;
			}			
		}

		internal void CompleteRestore()
		{
			if (!m_done1)
				throw new InvalidOperationException( ErrorMessages.BeforeFlatteningMayHaveBeenCalledOnce );

			if (m_done2)
				throw new InvalidOperationException( ErrorMessages.FlatteningMayHaveBeenCalledOnce );

			m_done2 = true;


			if (m_dataWasBeforeFlattened)
			{
				foreach (C1.Data.SchemaObjects.TableView tableView in m_ownerDiagram.TableViews)
				{
					if (!m_alreadyFlattenedTableViewSet.Contains(tableView.Name))
					{
						if (tableView.DataAccessMode == DataAccessModeEnum.OnDemandUncacheableRowset)
						{
							ArrayList rows = GetViewRows(tableView.Name);
							string sortExpression = tableView.FillSort;
							if (sortExpression == null ||  sortExpression.Length == 0)
							{
								sortExpression = tableView.PrimaryKey;
							}
							AddRowsToView(tableView.Name, rows, sortExpression);
						}
					}
				}
			}

			if (m_rowsetSession.m_crudHasChanges && !m_crudHasChangesValuePrev)
			{
 				m_rowsetSession.m_crudHasChanges = false;
			}

            m_rowsetSession.RefreshAll();
		}


		
		internal ArrayList GetViewRows(string tableViewName)
		{
			TableView tableView = GetTableView(tableViewName);
			RowsetBase internalRowset = GetInternalRowset(tableViewName);

			if (tableView == null)
				throw new ArgumentOutOfRangeException();
			if (tableView.Table == null || internalRowset == null)
				throw new InvalidOperationException(ErrorMessages.InvalidCrossReferenceObject);
			if (internalRowset.GetSegments() != null)
				throw new InvalidOperationException(ErrorMessages.CannotCallGetDEntityDataRowsOnCacheableRowset);


			if (internalRowset is ComplexDiagramEntityRowset)
			{
				ArrayList rows = new ArrayList();
				
				ParentRelationBinding rootEntity = ((ComplexDiagramEntityRowset)internalRowset).ComplexEntity.RootSimpleEntity;

				ChildRowCursor rootScanTreeNode = new ChildRowCursor(null, rootEntity);

				int simpleEntityCount = 0;

				ParentRelationBinding reference = rootEntity;
				for(; reference!=null; reference = reference.FindParentBinding()) 
					simpleEntityCount++;

				m_scanTree = new ChildRowCursor[simpleEntityCount];
				reference = rootEntity;
				for( int level=0; level<simpleEntityCount; level++ )
				{
					m_scanTree[level] = rootScanTreeNode.FindCursor(reference);
					reference = reference.FindParentBinding();
				}
				
				m_currentLevel = simpleEntityCount-1;
				for(int i = 0; i < simpleEntityCount; i++)
				{
					if (m_scanTree[i].MoveToFirst()==false)
					{
						m_currentLevel = i-1;
						break;
					}					
				}

				if (m_currentLevel == simpleEntityCount-1)
				{
					C1DataRow[] rowSet = new C1DataRow[simpleEntityCount];
					for(int level=0; level<simpleEntityCount; level++)
					{
						rowSet[level] = m_scanTree[level].CurrentRow.UserRowObj;
					}
					rows.Add(rowSet);
				}


				while (m_currentLevel >= 0)
				{
					ChildRowCursor scanTreeLevel = m_scanTree[m_currentLevel];
					if (scanTreeLevel.MoveToNext()==false)
					{
						m_currentLevel--;
						continue;
					}
					
					// scanning subtree
					bool success = true;

					for(int i=m_currentLevel+1; i<simpleEntityCount; i++)
					{
						if (m_scanTree[i].MoveToFirst()==false)
						{
							success = false;
							break;
						}					
					}

					if (success==true)
					{
						m_currentLevel = simpleEntityCount-1;
						C1DataRow[] rowSet = new C1DataRow[simpleEntityCount];
						for(int level=0; level<simpleEntityCount; level++)
						{
							rowSet[level] = m_scanTree[level].CurrentRow.UserRowObj;
						}
						rows.Add(rowSet);
					}
				}
				
				return rows;
			}
			else if (internalRowset is SimpleDiagramEntityRowset)
			{
				IndexedChangeBinding simpleEntityRef = ((SimpleDiagramEntityRowset)internalRowset).SimpleEntityRef;
				RowsetBase internalRowsetOfTable = simpleEntityRef.Target();
				ArrayList list = new ArrayList(internalRowsetOfTable.GetExtendedTable().Rows);
				return list;

			}
			else
			{
				return new ArrayList();
			}
			
		}

		internal ArrayList GetFlatViewRows(string tableViewName)
		{
			TableView tableView = GetTableView(tableViewName);
			RowsetBase internalRowset = GetInternalRowset(tableViewName);
			
			if (tableView == null)
				throw new ArgumentOutOfRangeException();
			if (tableView.Table == null || internalRowset == null)
				throw new InvalidOperationException(ErrorMessages.InvalidCrossReferenceObject);
			if (internalRowset.GetSegments() != null)
				throw new InvalidOperationException(ErrorMessages.CannotCallGetDEntityDataRowsOnCacheableRowset);

			return new ArrayList(internalRowset.GetExtendedTable().Rows);
		}

		internal void AddRowsToView(string tableViewName, ICollection rows, string sortExpression)
        {
			if (rows == null)
				throw new ArgumentOutOfRangeException();

			TableView tableView = GetTableView(tableViewName);
			RowsetBase internalRowset = GetInternalRowset(tableViewName);
			
			if (tableView == null)
				throw new ArgumentOutOfRangeException();
			if (tableView.Table == null || internalRowset == null)
				throw new InvalidOperationException(ErrorMessages.InvalidCrossReferenceObject);

			m_alreadyFlattenedTableViewSet.Add(tableView.Name);

			if (internalRowset.GetSegments() != null)
				throw new InvalidOperationException(ErrorMessages.CannotFlattenTableViewDataItemsOnCacheableRowset);

			if (!m_dataWasBeforeFlattened)
				internalRowset.ResetItems();
			
			ArrayList indirectReferences = new ArrayList();
			internalRowset.CollectLinks(indirectReferences, true);
		
			DataItem[] dataItems = new DataItem[indirectReferences.Count];
			C1DataRow[] dataRows = new C1DataRow[indirectReferences.Count];

			DataTable storage = internalRowset.GetStorage();
			object[] dataValues = new object[storage.Columns.Count];
			for(int i=0; i<dataValues.Length; i++)
			{
				dataValues[i] = DBNull.Value;
			}

			foreach(object rowx in rows)
			{
				bool oneObject = false;
				
				if (rowx is C1DataRow)
				{
					if (indirectReferences.Count!=1)
					{
						throw new System.InvalidOperationException(ErrorMessages.InvalidDataItemForSimpleObject);
					}

					dataItems[0] = ((C1DataRow)rowx).InternalRowObj;
				} 
				else 
				{
					oneObject = true;
					ICollection dataRowCollection = rowx as ICollection;
					if (dataRowCollection==null)
					{
						throw new InvalidOperationException(ErrorMessages.InvalidDataItemForCompositeObject);
					}
					if (indirectReferences.Count != dataRowCollection.Count)
					{
						throw new System.InvalidOperationException(ErrorMessages.InternalExceptionCalledByTableView);
					}

					dataRowCollection.CopyTo(dataRows, 0);
					
					for(int i=0; i<indirectReferences.Count; i++)
					{						
						dataItems[i] = dataRows[i].InternalRowObj;
					}
				}

				for(int i=0; i<indirectReferences.Count; i++)
				{
					IndexedRowBinding indirectReference = (IndexedRowBinding)indirectReferences[i];
					dataValues[indirectReference.KeyColumn()] = dataItems[i].RowNo;
				}

				// adds item to internalRowset from the dataitems array
				DataItem dataItemResult = internalRowset.AddRow(dataValues, true);
				if (oneObject)
					dataItemResult.MarkFreeDataItem();
			}

			if (sortExpression != null && sortExpression.Length != 0)
			{
				ArrayList sortedRows = new ArrayList();
				InternalView internalView = new InternalView(m_diagramSession.DataSet, tableView, null, false, null, null);
				internalView.Sort = sortExpression;
				internalView.OpenHardCopy();

				int viewCount = internalView.Count;
				for(int i=0; i<viewCount; i++)
				{
					DataItem viewItem = (DataItem)internalView[i];
					C1DataRow[] rowSet = null;
					if (indirectReferences.Count > 1)
						rowSet = new C1DataRow[indirectReferences.Count];

					DataItem referencedItem = null;
					for(int j=0; j<indirectReferences.Count; j++)
					{
						IndexedRowBinding indirectReference = (IndexedRowBinding)indirectReferences[j];
						referencedItem = indirectReference.GetRowByNo(viewItem);
						if (referencedItem == null)
							break;
						if (indirectReferences.Count > 1)
							rowSet[j] = referencedItem.UserRowObj;
					}

					if (referencedItem != null)
					{
						if (indirectReferences.Count == 1)
							sortedRows.Add(referencedItem.UserRowObj);
						else
							sortedRows.Add(rowSet);
					}
				}
				internalRowset.ResetItems();
				internalView.Detach();

				AddRowsToView(tableViewName, sortedRows, null);
			}
		}

		private TableView GetTableView(string tableViewName)
		{
			if (m_ownerDiagram == null || m_diagramSession.OwnerDiagram == null)
			{ return null; }
			else
			{
				return m_diagramSession.OwnerDiagram.TableViews[tableViewName];
			}
		}

		private RowsetBase GetInternalRowset(string tableViewName)
		{
			TableView tableView = GetTableView(tableViewName);
			if (tableView == null)
			{	return null; }

			return m_diagramSession.FindViewRowset(tableView);
		}


		private class ChildRowCursor
		{
			RelationBinding m_reference;
			RowsetBase m_internalRowset;
			DataItemList m_dataRows;
			ChildRowCursor m_parentScanTreeNode;
			DataItem m_dataItem=null;

			int[]  m_childRows;
			int j=-1;

			ArrayList m_nodes = new ArrayList();


			internal ChildRowCursor(ChildRowCursor parent, RelationBinding reference)
			{
				m_parentScanTreeNode = parent;
				m_reference = reference;
				
				m_internalRowset = m_reference.Target();
				m_dataRows = m_internalRowset.GetItems();

				for (int i = 0; i < m_reference.ChildCount(); i++)
				{
					RelationBinding entityRef = m_reference.GetChild(i);
					
					ChildRowCursor node = new ChildRowCursor(this, entityRef);
					m_nodes.Add(node);
				}
			}

			internal bool MoveToFirst()
			{
				if (m_parentScanTreeNode != null)
				{
					m_parentScanTreeNode.GetChildRow(m_reference.Relation().RelationName);
					int parentRow = m_parentScanTreeNode.ChildRow;
					if(parentRow == -1)
					{
						m_dataItem = null;
					}
					else
                    {
                        m_dataItem = (DataItem)m_dataRows[parentRow];
					}
					
				}
				else
				{
					if(m_dataRows.Count == 0)
					{
						m_dataItem = null;
					}
					else
					{
                        m_dataItem = (DataItem)m_dataRows[0];
					}
				}

				if (m_dataItem != null)
				{
					SupplementNoParentScanTreeNode();
				}
				return m_dataItem != null;
			}
			internal bool MoveToNext()
			{
				if (m_parentScanTreeNode != null)
				{
					int childRow = m_parentScanTreeNode.GetNextChildRow();
					if (childRow == -1)
					{
						m_dataItem = null;
					}
					else
                    {
                        m_dataItem = (DataItem)m_dataRows[childRow];
					}
					
				}
				else
				{
					int dataItemIndex = m_dataItem.RowNo + 1;
					if(dataItemIndex >= m_dataRows.Count)
					{
						m_dataItem = null;
					}
					else
					{
                        m_dataItem = (DataItem)m_dataRows[dataItemIndex];
					}
				}
				
				if (m_dataItem != null)
				{
					SupplementNoParentScanTreeNode();
				}
				return m_dataItem != null;
			}

			internal ChildRowCursor FindCursor(RelationBinding reference)
			{
				if (m_reference == reference)
				{
					return this;
				}

				foreach (ChildRowCursor node in m_nodes)
				{
					ChildRowCursor result = node.FindCursor(reference);
					if (result != null)
					{
						return result;
					}
				}
				return null;
			}

			private void GetChildRow(string relationName)
			{
				if (m_dataItem == null)
				{
					m_childRows = null;
					j = -1;
				}
				else
				{
					m_childRows = m_internalRowset.GetChildRows(relationName, m_dataItem.RowNo);
					if (m_childRows == null || m_childRows.Length == 0)
					{
	                    j = -1;
					}
					else
					{
						j = 0;
					}
				}
			}

			private int GetNextChildRow()
			{
				if (m_childRows == null)
				{
					return -1;
				}
				else
				{
					j++;

					if(j>=m_childRows.Length)
					{
						return -1;
					}
					else
					{
						return m_childRows[j];
					}
				}
			}


			private void SupplementNoParentScanTreeNode()
			{
				foreach(ChildRowCursor childScanTreeNode in m_nodes)
				{
					if (childScanTreeNode.m_reference is ParentRelationBinding && m_dataItem != null)
					{
						int rowIndex = m_internalRowset.GetParentRow(childScanTreeNode.m_reference.Relation().RelationName, m_dataItem.RowNo);
						if (rowIndex == -1)
						{
							childScanTreeNode.m_dataItem = null;
						}
						else
						{
							childScanTreeNode.m_dataItem = (DataItem)childScanTreeNode.m_dataRows[rowIndex];
						}
						childScanTreeNode.SupplementNoParentScanTreeNode();
					}
				}
			}


			internal DataItem CurrentRow
			{
				get
				{
					return m_dataItem;
				}
			}

			private int ChildRow
			{
				get
				{
					if (m_childRows == null || j<0)
					{
						return -1;
					}
					else
					{
						return m_childRows[j];
					}
				}
			}
		}


		private C1.Data.InternalImpl.DiagramSession m_diagramSession;
		private C1.Data.InternalImpl.RowsetSession m_rowsetSession;
		private C1.Data.SchemaObjects.Diagram m_ownerDiagram;
		private bool m_crudHasChangesValuePrev;
		private bool m_done1 = false;
		private bool m_done2 = false;
		private bool m_dataWasBeforeFlattened = false;
		private ChildRowCursor[] m_scanTree;
		private int m_currentLevel;
		private StringCollection m_alreadyFlattenedTableViewSet = new StringCollection();
	}

	/// <summary>
	/// Represents a condition for a filter.
	/// </summary>
	[Serializable]
	public class FilterCondition : ISerializable
	{
		/// <summary>
		/// Constructs a <see cref="FilterCondition"/> object.
		/// </summary>
		/// <param name="tableView">The <see cref="TableView"/> that the condition is applied to.</param>
		/// <param name="conditionText">The defination of the condition.</param>
		public FilterCondition(TableView tableView, string conditionText)
		{
			m_tableView = tableView;
			m_conditionText = conditionText;

			if (m_tableView == null)
			{
				throw new ArgumentNullException("tableView");
			}
		}


		/// <summary>
		/// Constructs a <see cref="FilterCondition"/> object.
		/// </summary>
		/// <param name="tableView">The <see cref="TableView"/> that the condition is applied to.</param>
		/// <param name="conditionText">The defination of the condition.</param>
		/// <param name="isCustom">A value indicating whether the filter is custom. See <see cref="FilterCondition.IsCustom"/> for detail.</param>
		public FilterCondition(TableView tableView, string conditionText, bool isCustom)
		{
			m_tableView = tableView;
			m_conditionText = conditionText;
			m_custom = isCustom;

			if (m_custom == false  && m_tableView == null)
			{
				throw new ArgumentNullException("tableView");
			}
		}

		/// <summary>
		/// Constructs a <see cref="FilterCondition"/> object.
		/// </summary>
		/// <param name="dataSet">The <see cref="C1DataSet"/>object that is going to be filtered.</param>
		/// <param name="tableViewName">The name of the anchor table view that the filter is applied to.</param>
		/// <param name="conditionText">The defination of the condition.</param>
		/// <param name="isCustom">A value indicating whether the filter is custom. See <see cref="FilterCondition.IsCustom"/> for detail.</param>
		public FilterCondition(C1DataSet dataSet, string tableViewName, string conditionText, bool isCustom)
		{
			if (dataSet != null)
			{
				if (dataSet.Schema == null )
				{
					throw new System.ArgumentException(ErrorMessages.InvalidCrossReferenceObject);
				}
				DataSetDef dataSetDef = dataSet.Schema.DataSetDefs[dataSet.DataSetDef];
				if (dataSetDef == null)
				{
					throw new System.ArgumentException(ErrorMessages.InvalidCrossReferenceObject);
				}
				m_tableView = dataSetDef.TableViews[tableViewName];
				
				if (m_tableView == null)
				{
					throw new System.ArgumentOutOfRangeException("tableViewName");
				}
			}
			else 
			{
				m_tableViewName = tableViewName;
			}

			m_conditionText = conditionText;
			m_custom = isCustom;
		}



		/// <summary>
		/// Constructs a <see cref="FilterCondition"/> object.
		/// </summary>
		/// <param name="dataSet">The <see cref="C1DataSet"/>object that is going to be filtered.</param>
		/// <param name="tableViewName">The name of the anchor table view that the filter is applied to.</param>
		/// <param name="conditionText">The defination of the condition.</param>
		public FilterCondition(C1DataSet dataSet, string tableViewName, string conditionText) :
			this (dataSet, tableViewName, conditionText, false)
		{
		}

		///  <summary>
		///  For internal use.
		///  </summary>
		public FilterCondition()
		{
		}




		protected FilterCondition(SerializationInfo info, StreamingContext context)
		{
			this.DeserializeValues(info, context);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			this.SerializeValues(info, context);
		}

		internal void SerializeValues(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("TableViewName", TableViewName);
			info.AddValue("ConditionText", ConditionText);
			info.AddValue("IsCustom", IsCustom);
			info.AddValue("FillSort", FillSort);
		}

		internal void DeserializeValues(SerializationInfo info, StreamingContext context)
		{
			foreach(SerializationEntry serializationEntry in info)
			{
				switch(string.IsInterned(serializationEntry.Name))
				{
					case "TableViewName":
						TableViewName = (string)serializationEntry.Value;
						continue;
					case "ConditionText":
						ConditionText = (string)serializationEntry.Value;
						continue;
					case "IsCustom":
						IsCustom = (bool)serializationEntry.Value;
						continue;
					case "FillSort":
						FillSort = (string)serializationEntry.Value;
						continue;
				}
			}

		}

		internal void ResolveTableView(Diagram schema)
		{
            if (m_tableView == null && schema.TableViews.IndexOf(m_tableViewName)!=-1)
                m_tableView = schema.TableViews[m_tableViewName];

		}

		/// <summary>
		/// Gets the <see cref="TableView"/> that the filter applies to.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TableView TableView
		{
			get
			{
                return m_tableView;
			}
		}

		/// <summary>
		/// Gets the name of the <see cref="TableView"/> that the filter applies to.
		/// </summary>
		[XmlAttribute]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TableViewName
		{
			get
			{
				if (m_tableView == null)
				{
					return m_tableViewName;
				}
				return m_tableView.Name;
			}
			set
			{
				m_tableViewName = (value != null) ? value : "";
			}
		}

		/// <summary>
		/// Gets or sets the definition of the filter.
		/// </summary>
		/// <remarks>
		/// This definition can be either a filter string or a SQL statement
		/// based on the <b>custom</b> value.
		/// </remarks>
		/// <seealso cref="FilterCondition.IsCustom"/>
		[XmlAttribute]
		public string ConditionText 
		{
			get
			{
				return m_conditionText;
			}
			set
			{
				m_conditionText = value;
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets a value indicating whether the filter is a custom one.
		/// </para>
		/// <para>
		/// When the value of the property is <b>false</b>, the value of the property <see cref="FilterCondition.ConditionText"/>
		/// is a filter expression. For example: 
		/// <c>OrderDate > '1/1/95'</c>.
		/// </para>
		/// <para>
		/// When the value of the property is <b>true</b>, the value of the property <see cref="FilterCondition.ConditionText"/>
		/// is a custom SQL statement. For example: 
		/// <c>SELECT * FROM Orders WHERE OrderDate > #1/1/95#</c>.
		/// </para>
		/// </summary>
		[XmlAttribute]
		public bool IsCustom
		{
			get
			{
				return m_custom;
			}
			set
			{
				m_custom = value;
			}
		}

		
		/// <summary>
		/// Gets or sets the custom sorting expression when filling the <see cref="TableView"/>.
		/// </summary>
		[XmlAttribute]
		public string FillSort
		{
			get
			{
				return m_fillSort;
			}
			set
			{
				if (value == null)
					value = "";

				m_fillSort = value.Trim();
			}
		}

		#region private members

		string m_tableViewName = "";
		TableView m_tableView;
		string m_conditionText = "";
		bool m_custom = false;
		internal bool hasCustomSort = false;
		internal bool isResolved = false;
		string m_fillSort = "";

		#endregion

		// Set by the select statement builder: the condition was translated (loaded), and
		// translated into SQL of its own (dirty).
		internal bool isLoaded;
		internal bool isDirty;
	}
	#region FilterConditions

	/// <summary>
	/// Represents a collection of <see cref="FilterCondition"/> objects.
	/// </summary>
	[Serializable()]
	public class FilterConditions : System.Collections.CollectionBase, C1.Util.Xml.Serialization.IMemberTypeEncoder
	{
		private static C1.Util.Xml.Serialization.MemberTypeEncoderHelper _MemberTypeEncoderHelper = new
			C1.Util.Xml.Serialization.MemberTypeEncoderHelper(
			new object[2,2] {{typeof (FilterCondition), "sql"}, {typeof (FilterCondition), "C1.Data.FilterCondition"}});

		/// <summary>
		/// For internal use.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeToString(object o)
		{
			return _MemberTypeEncoderHelper.TypeToString(o);
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Type StringToType(string str)
		{
			return _MemberTypeEncoderHelper.StringToType(str);
		}

		/// <summary>
		/// Contructs a <see cref="FilterConditions"/> object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FilterConditions() {}


		/// <summary>
		/// Gets the condition object at the specified index.
		/// </summary>
		public FilterCondition this[int index]
		{
			get { return (FilterCondition) List[index]; }
		}

		/// <summary>
		/// Adds a condition object to the collection.
		/// </summary>
		public void Add(FilterCondition obj)
		{
			List.Add(obj);
		}

		/// <summary>
		/// Inserts a condition object at the specified index in the collection. 
		/// </summary>
		public void Insert(int index, FilterCondition obj)
		{
			List.Insert(index, obj);
		}

		/// <summary>
		/// Copies this collection into an array.
		/// </summary>
		public void CopyTo(FilterCondition[] array, int index)
		{
			((System.Collections.ICollection) List).CopyTo(array, index);
		}

		/// <summary>
		/// Gets the index of the specific condition object in the collection.
		/// </summary>
		public int IndexOf(FilterCondition obj)
		{
			return List.IndexOf(obj);
		}

		/// <summary>
		/// Determines whether the collection contains the specified condition object.
		/// </summary>
		public bool Contains(FilterCondition obj)
		{
			return IndexOf(obj) >= 0;
		}

		/// <summary>
		/// Removes the specified condition object from the collection.
		/// </summary>
		public void Remove(FilterCondition obj)
		{
			List.Remove(obj);
		}

		internal static string ResolveFillSort(FilterConditions filterConditions, TableView root)
		{
			if (root == null)
				return "";
			
			string fillSort = "";
			for(int i=0; filterConditions!=null && i<filterConditions.Count; i++)
			{
				FilterCondition filter = filterConditions[i];
				if (filter.TableView != null && filter.TableView.Name == root.Name && filter.FillSort.Length!=0)
				{
					fillSort = filter.FillSort;
					break;
				}
			}
			if (fillSort.Length == 0)
			{
				fillSort = root.FillSort;
			}

			return fillSort;
		}
	}
	#endregion
}
