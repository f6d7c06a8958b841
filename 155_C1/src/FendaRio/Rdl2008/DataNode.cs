/*
 * Builds a runtime tree of data for report processing. Each DataNode holds one set of records and
 * owns DataHolders. Each DataHolder stands for one nested data object and owns a DataNodes list of
 * child nodes. Navigation upward follows the owner links: node to DataNodes to DataHolder to
 * DataHolders to parent node. DataSetResolvedInfo and ReportParameterResolvedInfo form a
 * dependency graph between data set queries and report parameters. Open and Resolve walk it depth
 * first, marking each item Processing to catch cycles, and Reopen and Reresolve reset that state
 * so the items that depend on a change are computed again.
 */
using System;
using System.Data;
using System.Linq;
using C1.FenleVel;
using C1.FenleVel.Localization;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace C1.FendaRio.Rdl2008
{
	#region DataRecordsBase
	/// <summary>
	/// Record store behind one node: Count records, each field read by name and record index, with
	/// single records copied into another store through AddRecordTo and whole stores combined
	/// through MixWith.
	/// </summary>
	internal abstract class DataRecordsBase
	{
		public abstract int Count { get; }
		public abstract void AddRecordTo(int recordIndex, DataRecordsBase dest);
		public abstract object GetDataFieldValue(string fieldName, int recordIndex);

		public abstract DataRecordsBase MixWith(DataRecordsBase other);
	}
	#endregion
	#region DataHolder
	/// <summary>
	/// Groups the child nodes that one linked data object produces under a single parent node;
	/// scope name and type are taken from that linked object.
	/// </summary>
	internal class DataHolder
	{
		private IDataObject _linkedObject;				// DataObject holding this data holder
		private DataHolders _owner;						// Owner of these items
		private DataNodes _nodes;

		public DataHolder(IDataObject linkedObject)
		{
			_linkedObject = linkedObject;
		}

		/// <summary>
		/// Every link is dereferenced without a null check, so the holder must already sit in a
		/// DataHolders whose node is itself inside another holder's list, or this throws.
		/// </summary>
		public DataHolder ParentDataHolder
		{
			get
			{
				//_owner.Owner = DataNode
				//_owner.Owner.Owner = DataNodes
				//_owner.Owner.Owner.Owner = enclosing DataHolder

				return _owner.Owner.Owner.Owner;
			}
		}
		public DataHolders Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		/// <summary>
		/// Delegates to the owning node, which climbs to the nearest data set node; null while this
		/// holder is not yet added to a DataHolders.
		/// </summary>
		public DataSetRuntimeBase DataSet
		{
			get
			{
				if (_owner != null && _owner.Owner != null)
				{
					return _owner.Owner.DataSet;
				}
				return null;
			}
		}
		public DataSet DataSetDef
		{
			get
			{
				if (_owner != null && _owner.Owner != null)
				{
					return _owner.Owner.DataSetDef;
				}
				return null;
			}
		}
		public DataNodes Nodes
		{
			get
			{
				return _nodes;
			}
			// Back-links the list to this holder, which DataNode.Holder and DataNode.Parent need
			// in order to climb the tree.
			set
			{
				_nodes = value;
				if (_nodes != null)
				{
					_nodes.Owner = this;
				}
			}
		}
		public IDataObject LinkedObject
		{
			get
			{
				return _linkedObject;
			}
		}
		/// <summary>
		/// Needs Nodes to have been set; an empty list gives false.
		/// </summary>
		public bool HasVisibleNodes
		{
			get
			{
				for (int i = 0; i < _nodes.Count; i++)
				{
					if (_nodes[i].Visible)
					{
						return true;
					}
				}
				return false;
			}
		}
		public string ScopeName
		{
			get
			{
				return _linkedObject.ScopeName;
			}
		}
		public ScopeTypeEnum ScopeType
		{
			get
			{
				return _linkedObject.ScopeType;
			}
		}
	}
	#endregion
	#region DataHolders
	/// <summary>
	/// Holders of one node, one per nested data object; Add sets each holder's Owner so that
	/// ParentDataHolder and Parent can climb through it.
	/// </summary>
	internal class DataHolders
	{
		private DataNode _owner;
		private List<DataHolder> _data = new List<DataHolder>();

		public DataHolders(DataNode owner)
		{
			_owner = owner;
		}

		public DataNode Owner
		{
			get
			{
				return _owner;
			}
		}
		public int Count
		{
			get
			{
				return _data.Count;
			}
		}
		public DataHolder this[int index]
		{
			get
			{
				return _data[index];
			}
		}

		public void Add(DataHolder dh)
		{
			dh.Owner = this;
			_data.Add(dh);
		}
		/// <summary>
		/// Compares linked objects by reference and returns the first match, or null.
		/// </summary>
		public DataHolder FindByLinkedObject(object obj)
		{
			foreach (DataHolder ds in _data)
			{
				if (ds.LinkedObject == obj)
				{
					return ds;
				}
			}
			return null;
		}
	}
	#endregion

	#region DataNode
	internal class DataNode
	{
		private DataNodes _owner;
		private DataRecordsBase _records;
		private DataHolders _holders;
		private bool _visible = true;
		/// <summary>
		/// Second parent and child relation, kept apart from the holder tree; the list is created
		/// on the first AddRecursiveChildren, so it stays null for nodes that never get one.
		/// </summary>
		private List<DataNode> _recursiveChildren;
		private DataNode _recursiveParent;

		public void AddRecursiveChildren(DataNode dataNode)
		{
			if (_recursiveChildren == null)
			{
				_recursiveChildren = new List<DataNode>();
			}
			_recursiveChildren.Add(dataNode);
		}
		public int GetIndex()
		{
			// A node not yet added to any DataNodes has no index.
			if (_owner == null)
			{
				return -1;
			}
			return _owner.IndexOf(this);
		}
		/// <summary>
		/// Climbs Parent links from dataNode and is true when this is any ancestor, never for
		/// dataNode itself; for A above B above C, A.IsParentFor(C) checks B and then A.
		/// </summary>
		public bool IsParentFor(DataNode dataNode)
		{
			DataNode p = dataNode.Parent;
			if (p == null)
			{
				return false;
			}
			if (p == this)
			{
				return true;
			}
			return IsParentFor(p);
		}
		/// <summary>
		/// Returns the previous sibling when one exists; at index 0 it takes the parent's previous
		/// node, recursing across as many scope levels as needed, and returns the last node of that
		/// node's holder for the same data object, so group 2's first row is preceded by group 1's
		/// last row.
		/// </summary>
		public DataNode GetPrevious()
		{
			int ix = _owner.IndexOf(this);
			if (ix > 0)
			{
				return _owner[ix - 1];
			}

			// we're the first of the selection for this scope instance.  pop up a scope level and look from there
			DataNode parent = this.Parent;
			if (parent == null)
			{
				return null;
			}
			DataNode prevParent = parent.GetPrevious();
			if (prevParent == null)
			{
				return null;
			}

			DataHolder dh;
			// Holders are matched by linked object because every parent node has its own
			// DataHolder instances for the same data object.
			for (ix = 0; ix < prevParent.Holders.Count; ix++)
			{
				dh = prevParent.Holders[ix];
				if (dh.LinkedObject == _owner.Owner.LinkedObject)
				{
					if (dh.Nodes.Count > 0)
					{
						return dh.Nodes[dh.Nodes.Count - 1];
					}
					else
					{
						// there are no downstream items for the ancestor scope - therefore, there's nothing to be seen here
						return null;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Mirror of GetPrevious: the next sibling, or else the first node of the matching holder
		/// under the parent's next node.
		/// </summary>
		public DataNode GetNext()
		{
			int ix = _owner.IndexOf(this);
			if (ix < _owner.Count - 1)
			{
				return _owner[ix + 1];
			}

			// we're the last of the selection for this scope instance.  pop up a scope level and look from there
			DataNode parent = this.Parent;
			if (parent == null)
			{
				return null;
			}
			DataNode prevParent = parent.GetNext();
			if (prevParent == null)
			{
				return null;
			}

			DataHolder dh;
			for (ix = 0; ix < prevParent.Holders.Count; ix++)
			{
				dh = prevParent.Holders[ix];
				if (dh.LinkedObject == _owner.Owner.LinkedObject)
				{
					if (dh.Nodes.Count > 0)
					{
						return dh.Nodes[0];
					}
					else
					{
						// there are no upstream items for the ancestor scope - therefore, there's nothing to be seen here
						return null;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Nearest node, this one included, whose scope is a data region or a data set; null when
		/// no ancestor has either.
		/// </summary>
		public DataNode GetDataSetOrDataRegion()
		{
			ScopeTypeEnum scopeType = this.ScopeType;
			if (scopeType == ScopeTypeEnum.DataRegion || scopeType == ScopeTypeEnum.DataSet)
			{
				return this;
			}
			else
			{
				DataNode parent = this.Parent;
				if (parent != null)
				{
					return parent.GetDataSetOrDataRegion();
				}
			}
			return null;
		}
		/// <summary>
		/// Depth-first search in holder order: a holder for the same data object gives its first
		/// node, and if that holder is empty, null is returned at this level at once; any other
		/// holder is searched only through its first node.
		/// </summary>
		public DataNode GetFirstNodeForNestedDataHolder(DataHolder dataHolder)
		{
			for (int i = 0; i < this.Holders.Count; i++)
			{
				DataHolder current = this.Holders[i];
				// Compared by linked object, as the holder passed in usually belongs to another
				// node.
				if (current.LinkedObject == dataHolder.LinkedObject)
				{
					if (current.Nodes.Count > 0)
					{
						return current.Nodes[0];
					}
					else
					{
						return null;
					}
				}
				else
				{
					if (this.Holders[i].Nodes.Count > 0)
					{
						DataNode dataNode = this.Holders[i].Nodes[0].GetFirstNodeForNestedDataHolder(dataHolder);
						if (dataNode != null)
						{
							return dataNode;
						}
					}
				}
			}
			return null;
		}
		public List<DataNode> RecursiveChildren
		{
			get
			{
				return _recursiveChildren;
			}
		}
		public DataNode RecursiveParent
		{
			get
			{
				return _recursiveParent;
			}
			set
			{
				_recursiveParent = value;
			}
		}
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}
		public DataNodes Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}
		
		public DataSetRuntimeBase DataSet
		{
			get
			{
				// The cast relies on data set scope being reported by DataSetRuntimeBase
				// instances, which override ScopeType to return it.
				if (ScopeType == ScopeTypeEnum.DataSet)
				{
					return (DataSetRuntimeBase) this;
				}
				DataNode parent = this.Parent;
				if (parent != null)
				{
					return parent.DataSet;
				}
				return null;
			}
		}
		public DataSet DataSetDef
		{
			get
			{
				DataSetRuntimeBase dataSet = this.DataSet;
				if (dataSet != null)
				{
					return dataSet.Def;
				}
				return null;
			}
		}
	
		public DataRecordsBase Records
		{
			get
			{
				return _records;
			}
			set
			{
				_records = value;
			}
		}
		/// <summary>
		/// Created on first access, so callers never get null.
		/// </summary>
		public DataHolders Holders
		{
			get
			{
				if (_holders == null)
				{
					_holders = new DataHolders(this);
				}
				return _holders;
			}
		}
		/// <summary>
		/// Null when the containing DataNodes has no owning holder; _owner itself must be set.
		/// </summary>
		public DataHolder Holder
		{
			get
			{
				return _owner.Owner;
			}
		}
		/// <summary>
		/// Parent is the node owning the DataHolders that holds this node's holder.
		/// </summary>
		public DataNode Parent
		{
			get	// a data set does not have a parent
			{
				DataHolder dh = Holder;
				if (dh != null)
				{
					return dh.Owner.Owner;
				}
				return null;
			}
		}
		public virtual string ScopeName
		{
			get
			{
				DataHolder dh = Holder;
				if (dh != null)
				{
					return dh.ScopeName;
				}
				return null;
			}
		}
		/// <summary>
		/// Unknown for a node whose list has no holder; DataSetRuntimeBase overrides this and
		/// ScopeName.
		/// </summary>
		public virtual ScopeTypeEnum ScopeType
		{
			get
			{
				DataHolder dh = Holder;
				if (dh != null)
				{
					return dh.ScopeType;
				}
				return ScopeTypeEnum.Unknown;
			}
		}
	}
	#endregion
	#region DataNodes
	/// <summary>
	/// Ordered child nodes of one holder; this order is the sequence GetPrevious and GetNext
	/// follow.
	/// </summary>
	internal class DataNodes
	{
		private DataHolder _owner;
		private List<DataNode> _data = new List<DataNode>();

		protected List<DataNode> Data
		{
			get
			{
				return _data;
			}
		}
		public DataHolder Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}
		public int Count
		{
			get
			{
				return _data.Count;
			}
		}
		public DataNode this[int index]
		{
			get
			{
				return _data[index];
			}
		}
		/// <summary>
		/// Swap and RemoveAt leave Owner untouched, so a removed node still points at this list and
		/// its GetIndex returns -1.
		/// </summary>
		public void Swap(int index1, int index2)
		{
			DataNode temp = _data[index1];
			_data[index1] = _data[index2];
			_data[index2] = temp;
		}
		public void Add(DataNode dn)
		{
			// Add takes over ownership but does not remove the node from a list it was in before.
			dn.Owner = this;
			_data.Add(dn);
		}
		public void RemoveAt(int index)
		{
			_data.RemoveAt(index);
		}
		public int IndexOf(DataNode dataNode)
		{
			return _data.IndexOf(dataNode);
		}
	}
	#endregion

	#region DataSetRuntimeBase
	/// <summary>
	/// Node standing for one data set definition, with its scope taken from that definition instead
	/// of a holder; subclasses create its record store and report missing fields.
	/// </summary>
	internal abstract class DataSetRuntimeBase : DataNode, IDisposable
	{
		private DataSet _dataSet;

		public DataSetRuntimeBase(DataSet dataSet)
		{
			_dataSet = dataSet;
		}

		public abstract DataRecordsBase CreateDataRecords();
		public abstract bool IsDataFieldMissing(string fieldName);

		public virtual void Dispose()
		{
		}

		public DataSet Def
		{
			get
			{
				return _dataSet;
			}
		}

		public override string ScopeName
		{
			get
			{
				return _dataSet.Name;
			}
		}
		public override ScopeTypeEnum ScopeType
		{
			get
			{
				return ScopeTypeEnum.DataSet;
			}
		}
	}
	#endregion
	#region DataSetRuntimeList
	internal class DataSetRuntimeList : DataNodes
	{
		public DataSetRuntimeBase FindByName(string dataSetName)
		{
			// Case-insensitive name match by string.Compare with ignoreCase true; the first match
			// wins.
			foreach (DataSetRuntimeBase dsr in base.Data)
			{
				if (string.Compare(dsr.DataSetDef.Name, dataSetName, true) == 0)
				{
					return dsr;
				}
			}
			return null;
		}
		public DataSetRuntimeBase FindByDataSet(DataSet dataSet)
		{
			int index = IndexByDataSet(dataSet);
			if (index >= 0)
			{
				return this[index];
			}
			return null;
		}
		public int IndexByDataSet(DataSet dataSet)
		{
			for (int i = 0; i < Count; i++)
			{
				// For a data set node, DataSet returns the node itself, so this compares the
				// definition by reference.
				if (this[i].DataSet.Def == dataSet)
				{
					return i;
				}
			}
			return -1;
		}
		public void RemoveByDataSet(DataSet dataSet)
		{
			int index = IndexByDataSet(dataSet);
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}
		/// <summary>
		/// Hides the base indexer so that callers get a DataSetRuntimeBase.
		/// </summary>
		public new DataSetRuntimeBase this[int index]
		{
			get
			{
				return (DataSetRuntimeBase)base[index];
			}
		}
	}
	#endregion

	#region DataSetResolvedInfo
	// collects info about the data set and the report parameter(s) that are invoved in the DataSet.Query definition
	internal class DataSetResolvedInfo
	{
		private DataSet _dataSet;
		/// <summary>
		/// None, then Processing, then Processed; meeting Processing again during Open means a
		/// cycle.
		/// </summary>
		private ProcessingState _state;
		
		private ReportParameterResolvedInfoList _usedBy = new ReportParameterResolvedInfoList();		// these report parameters used in this data set query
		private ReportParameterResolvedInfoList _dependsOn = new ReportParameterResolvedInfoList();		// these report parameters are used by this data set query

		public DataSetResolvedInfo(DataSet dataSet)
		{
			_dataSet = dataSet;
		}

		/// <summary>
		/// Resets the state so Open runs BuildData again, then re-resolves every parameter in
		/// UsedBy; each of those reopens its own data sets in turn, and the first failure stops the
		/// chain.
		/// </summary>
		public bool Reopen(List<object> processedObjects)
		{
			_state = ProcessingState.None;
			processedObjects.Add(this);
			if (!Open())
			{
				return false;
			}
			foreach (ReportParameterResolvedInfo rpri in _usedBy)
			{
				if (!rpri.Reresolve(processedObjects))
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Resolves DependsOn before building, so those are the query's prerequisites; for a query
		/// needing parameter P whose Resolve opens this data set again, the second Open sees
		/// Processing, warns of a circular reference and returns false down the chain; the failed
		/// item is left at Processing.
		/// </summary>
		public bool Open()
		{
			if (_state == ProcessingState.Processed)
			{
				return true;
			}
			if (_state == ProcessingState.Processing)
			{
				_dataSet.Report.AddWarning(this,
											Strings.FendaRioReportStrings.DataSetCircularReference,
											_dataSet.Name);
				return false;
			}
			_state = ProcessingState.Processing;
			foreach (ReportParameterResolvedInfo rpri in _dependsOn)
			{
				if (!rpri.Resolve())
				{
					return false;
				}
			}

			// BuildData runs only after every prerequisite parameter has resolved.
			if (!_dataSet.BuildData())
			{
				return false;
			}
			_state = ProcessingState.Processed;
			return true;
		}

		public ProcessingState State
		{
			get
			{
				return _state;
			}
		}
		public DataSet DataSet
		{
			get
			{
				return _dataSet;
			}
		}
		public ReportParameterResolvedInfoList UsedBy
		{
			get
			{
				return _usedBy;
			}
		}
		public ReportParameterResolvedInfoList DependsOn
		{
			get
			{
				return _dependsOn;
			}
		}
	}
	/// <summary>
	/// Reference lookups that keep one info per data set definition.
	/// </summary>
	internal class DataSetResolvedInfoList : List<DataSetResolvedInfo>
	{
		public int IndexByDataSet(DataSet dataSet)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].DataSet == dataSet)
				{
					return i;
				}
			}
			return -1;
		}
		public DataSetResolvedInfo FindByDataSet(DataSet dataSet)
		{
			int index = IndexByDataSet(dataSet);
			if (index >= 0)
			{
				return this[index];
			}
			return null;
		}
		public DataSetResolvedInfo AddIfNotExists(DataSet dataSet)
		{
			DataSetResolvedInfo dsri = FindByDataSet(dataSet);
			if (dsri == null)
			{
				dsri = new DataSetResolvedInfo(dataSet);
				Add(dsri);
			}
			return dsri;
		}
		public void AddIfNotExists(DataSetResolvedInfo dsri)
		{
			if (Contains(dsri))
			{
				return;
			}
			Add(dsri);
		}
	}
	#endregion
	#region ReportParameterResolvedInfo
	// collects info about the report parameter and the data set(s) according to the resolving order
	internal class ReportParameterResolvedInfo
	{
		private ReportParameter _parameter;
		private ResolvedParameter _resolvedParameter;
		private ProcessingState _state;

		private DataSetResolvedInfoList _usedBy = new DataSetResolvedInfoList();		// data sets, this report parameter is used by
		private DataSetResolvedInfoList _dependsOn = new DataSetResolvedInfoList();		// data sets, this report parameter depends from

		public ReportParameterResolvedInfo(ReportParameter parameter)
		{
			_parameter = parameter;
		}

		/// <summary>
		/// Only data sets that feed other parameters, UsedBy non-empty, are reopened here.
		/// </summary>
		public bool ReopenDataSets(List<object> processedObjects)
		{
			foreach (DataSetResolvedInfo dsri in _usedBy)
			{
				if (dsri.UsedBy.Count > 0 && !dsri.Reopen(processedObjects))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Resets the state, resolves again, then reopens the data sets built from this parameter;
		/// the result reflects this parameter's Resolve only.
		/// </summary>
		public bool Reresolve(List<object> processedObjects)
		{
			_state = ProcessingState.None;
			processedObjects.Add(this);

			if (!Resolve())
			{
				return false;
			}

			ReopenDataSets(processedObjects);
			return true;
		}
		/// <summary>
		/// Opens each data set this parameter depends on before asking the report to resolve it,
		/// with the same cycle detection as DataSetResolvedInfo.Open.
		/// </summary>
		public bool Resolve()
		{
			if (_state == ProcessingState.Processed)
			{
				return true;
			}

			if (_state == ProcessingState.Processing)
			{
				_parameter.Report.AddWarning(this,
										Strings.FendaRioReportStrings.ReportParameterCircularReference,
										_parameter.Name);
				return false;
			}
			_state = ProcessingState.Processing;

			foreach (DataSetResolvedInfo dsri in _dependsOn)
			{
				if (!dsri.Open())
				{
					return false;
				}
			}

			_resolvedParameter = _parameter.Report.ResolveReportParameter(_parameter);
			_state = ProcessingState.Processed;
			return true;
		}

		public ProcessingState State
		{
			get
			{
				return _state;
			}
		}
		public ReportParameter Parameter
		{
			get
			{
				return _parameter;
			}
		}
		public ResolvedParameter ResolvedParameter
		{
			get
			{
				return _resolvedParameter;
			}
		}
		public DataSetResolvedInfoList UsedBy
		{
			get
			{
				return _usedBy;
			}
		}
		public DataSetResolvedInfoList DependsOn
		{
			get
			{
				return _dependsOn;
			}
		}
	}
	/// <summary>
	/// Reference lookups that keep one info per parameter definition.
	/// </summary>
	internal class ReportParameterResolvedInfoList : List<ReportParameterResolvedInfo>
	{
		public int IndexByReportParameter(ReportParameter parameter)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Parameter == parameter)
				{
					return i;
				}
			}
			return -1;
		}
		public ReportParameterResolvedInfo FindByReportParameter(ReportParameter parameter)
		{
			int index = IndexByReportParameter(parameter);
			if (index >= 0)
			{
				return this[index];
			}
			return null;
		}
		public ReportParameterResolvedInfo AddIfNotExists(ReportParameter parameter)
		{
			ReportParameterResolvedInfo rpri = FindByReportParameter(parameter);
			if (rpri == null)
			{
				rpri = new ReportParameterResolvedInfo(parameter);
				Add(rpri);
			}
			return rpri;
		}
		public void AddIfNotExists(ReportParameterResolvedInfo rpri)
		{
			if (Contains(rpri))
			{
				return;
			}
			Add(rpri);
		}
	}
	#endregion
}
