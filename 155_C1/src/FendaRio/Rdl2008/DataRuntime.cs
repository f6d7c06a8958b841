/*
 * Holds the data side of a report run: it links report parameters to the datasets they depend on
 * or feed, resolves those parameters, opens independent datasets and asks body items to build
 * their data. Report items then call AddDataHolder to attach data holders under a parent node. One
 * overload narrows a single record list by filters and sort expressions; the other splits the
 * records into group nodes that can be filtered, sorted and linked recursively. Filtering,
 * grouping and sorting all walk entries through a script context whose Position selects the
 * current record or node. Sorting builds a tree of SortedItemList levels, one per sort expression,
 * and then flattens it back in order. ResolveParameters must run before Build, because Build reads
 * the UsedBy links that BuildResolvedInfo fills.
 */
using System;
using System.Collections.Generic;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;

namespace C1.FendaRio.Rdl2008
{
	internal class DataRuntime : IDisposable
	{
		/// <summary>
		/// The report this runtime serves; it supplies the datasets, parameters, body items,
		/// warnings and progress events used below.
		/// </summary>
		FendaRioReport _owner;
		/// <summary>
		/// Runtime datasets registered through AddDataSetRuntime; Dispose disposes each of them.
		/// </summary>
		DataSetRuntimeList			_dataSets = new DataSetRuntimeList( );
		/// <summary>
		/// Dependency records for datasets, rebuilt by BuildResolvedInfo; Build opens the ones that
		/// feed no parameter.
		/// </summary>
		DataSetResolvedInfoList _dataSetRI = new DataSetResolvedInfoList();
		/// <summary>
		/// Filled by BuildResolvedInfo, which adds parameters referenced by datasets before the
		/// remaining report parameters; ResolveParameters walks this list in order.
		/// </summary>
		ReportParameterResolvedInfoList _reportParametersRI = new ReportParameterResolvedInfoList();

		public DataRuntime( FendaRioReport owner )
		{
			_owner = owner;
		}

		//Private methods
		//=====================================================================
		//
		private bool CalcSortExpressions( SortExpressions sortExpressions, IScriptContext scriptContext, object[] values )
		{
			// Evaluates every sort expression for the current entry into values, which needs at
			// least sortExpressions.Count slots. It stops at the first expression that fails and
			// returns false, so later slots may still hold the previous entry's values.
			for ( int i = 0; i < sortExpressions.Count; i++ )
			{
				if ( !sortExpressions[i].GetValue( scriptContext, out values[i] ) )
					return false;
			}
			return true;
		}
		private struct NodeIndex
		{
			public DataNode DataNode;
			public int Index;
			public NodeIndex( DataNode dataNode, int index )
			{
				DataNode = dataNode;
				Index = index;
			}
		}
		/// <summary>
		/// Script context over a list of entries, where Position picks the current one. Field
		/// lookups go through FieldsInt back to GetDataFieldValue, so filter and sort expressions
		/// see the entry at Position.
		/// </summary>
		internal abstract class DataListContext : ScriptContextBase
		{
			/// <summary>
			/// Set by callers; the loops in this file start it at 0 and stop before RecordCount,
			/// and no range check is made here.
			/// </summary>
			private int _position;

			protected abstract object GetDataFieldValue( string fieldName );

			protected override FieldsBase CreateFields( )
			{
				return new FieldsInt( this );
			}

			protected override DataSetsBase CreateDataSets( )
			{
				return new DataSetsBase( Report );
			}

			protected override DataSourcesBase CreateDataSources( )
			{
				return new DataSourcesBase( Report );
			}

			public abstract int RecordCount
			{
				get;
			}
			public abstract DataSetRuntimeBase DataSet
			{
				get;
			}

			public object GetFieldValue( string fieldName )
			{
				return Fields[ fieldName ].Value;
			}

			public int Position
			{
				get
				{
					return _position;
				}
				set
				{
					_position = value;
				}
			}


			/// <summary>
			/// Field collection built from the field definitions of the context's dataset; value
			/// reads are routed to the owning context, so they follow its Position.
			/// </summary>
			private class FieldsInt : FieldsImplBase
			{
				private DataListContext _owner;

				/// <summary>
				/// owner.DataSet is read here, so a derived context must have its dataset assigned
				/// before its fields are created.
				/// </summary>
				public FieldsInt( DataListContext owner ) : base( owner.DataSet.DataSetDef.Fields )
				{
					_owner = owner;
				}

				internal override bool GetIsMissing( FieldImplBase field )
				{
					// A field with no DataField counts as missing; otherwise the dataset decides
					// whether that column exists.
					if ( string.IsNullOrEmpty( field.FieldDef.DataField ) )
						return true;
					return _owner.DataSet.IsDataFieldMissing( field.FieldDef.DataField );
				}

				internal override object GetDataFieldValue( FieldImplBase field )
				{
					return _owner.GetDataFieldValue( field.FieldDef.DataField );
				}

				internal override IScriptContext FieldScriptContext
				{
					get
					{
						return _owner;
					}
				}
			}
		}

		/// <summary>
		/// Context whose entries are the records of one data node; Position is a record index into
		/// that node's Records.
		/// </summary>
		internal class DataRecordsContext : DataListContext
		{
			private DataSetRuntimeBase _dataSet;
			private FendaRioReport _report;
			private DataNode _dataNode;

			/// <summary>
			/// Protected so that instances come from Create, which calls Init only after these
			/// fields are set.
			/// </summary>
			protected DataRecordsContext( DataNode dataNode )
			{
				_dataNode = dataNode;
				_dataSet = _dataNode.DataSet;
				_report = _dataSet.DataSetDef.Report;
			}

			protected override object GetDataFieldValue( string fieldName )
			{
				return _dataNode.Records.GetDataFieldValue( fieldName, Position );
			}

			//Public members
			//
			public static DataRecordsContext Create( DataNode dataNode )
			{
				DataRecordsContext scriptContext = new DataRecordsContext( dataNode );
				scriptContext.Init( );
				return scriptContext;
			}

			public override FendaRioReport Report
			{
				get
				{
					return _report;
				}
			}

			public override int RecordCount
			{
				get
				{
					return _dataNode.Records.Count;
				}
			}

			public override DataSetRuntimeBase DataSet
			{
				get
				{
					return _dataSet;
				}
			}
		}

		/// <summary>
		/// Context whose entries are the nodes of a data holder, such as group instances. Each
		/// field value comes from record 0 of the node at Position, so group filters and sorts see
		/// the first record of each group.
		/// </summary>
		internal class DataNodesContext : DataListContext
		{
			private DataSetRuntimeBase _dataSet;
			private FendaRioReport _report;
			private DataHolder _dataHolder;

			protected DataNodesContext( DataHolder dataHolder )
			{
				_dataHolder = dataHolder;
				_dataSet = _dataHolder.DataSet;
				_report = _dataSet.DataSetDef.Report;
			}
			public static DataNodesContext Create( DataHolder dataHolder )
			{
				DataNodesContext scriptContext = new DataNodesContext( dataHolder );
				scriptContext.Init( );
				return scriptContext;
			}

			public override FendaRioReport Report
			{
				get
				{
					return _report;
				}
			}

			public override int RecordCount
			{
				get
				{
					return _dataHolder.Nodes.Count;
				}
			}

			public override DataSetRuntimeBase DataSet
			{
				get
				{
					return _dataSet;
				}
			}

			protected override object GetDataFieldValue( string fieldName )
			{
				return _dataHolder.Nodes[ Position ].Records.GetDataFieldValue( fieldName, 0 );
			}
		}


		/// <summary>
		/// Items of the sort tree built by SortData. SortedNode is an inner level keyed by one sort
		/// value; SortedItem is a leaf holding a record or node index.
		/// </summary>
		abstract class SortedItemBase
		{
			public object Value;
		}
		class SortedNode : SortedItemBase
		{
			public SortedItemList Children;

			public SortedNode( object value, SortDirection sortDirection )
			{
				Value = value;
				Children = new SortedItemList( sortDirection );
			}
		}
		class SortedItem : SortedItemBase
		{
			public int RecordIndex;

			public SortedItem( object value, int recordIndex )
			{
				Value = value;
				RecordIndex = recordIndex;
			}
		}
		/// <summary>
		/// One level of the sort tree. It is kept ordered by inserting at the index FindObjectIndex
		/// returns, in the direction of its own sort expression.
		/// </summary>
		class SortedItemList : List<SortedItemBase>
		{
			public SortDirection SortDirection;

			public SortedItemList( SortDirection sortDirection )
			{
				SortDirection = sortDirection;
			}

			/// <summary>
			/// Binary search over Value. It returns true with the index of an equal item, or false
			/// with the insertion point that keeps the list ordered. Example, ascending [10, 20,
			/// 30] and value 25: index 1 gives 20 &lt; 25, so start = 2; index 2 gives 30 &gt; 25,
			/// so last = 1; the loop ends and index = 2.
			/// </summary>
			public bool FindObjectIndex( object value, out int index )
			{
				if ( Count == 0 )
				{
					index = 0;
					return false;
				}

				int start = 0;
				int last = Count - 1;
				do
				{
					index = ( last - start ) / 2 + start;
					int c = C1.FenleVel.Utils.CompareObjects( this[ index ].Value, value );
					// Negating the comparison lets the same search keep a descending list ordered
					// largest first.
					if ( SortDirection == SortDirection.Descending )
						c = -c;
					if ( c == 0 )
						return true;
					else if ( c < 0 )
						start = index + 1;
					else
						last = index - 1;
				} while ( start <= last );
				index = start;
				return false;
			}

		}

		/// <summary>
		/// Builds a sort tree over all entries of the context. Each sort expression but the last
		/// adds a level of SortedNode keyed by its value, and the last level holds SortedItem
		/// leaves carrying the entry's Position. Example with keys (Country ascending, City
		/// descending): the top list holds one node per country, each with a City list kept
		/// descending. Returns null if any expression fails.
		/// </summary>
		private DataRuntime.SortedItemList SortData( DataListContext scriptContext, SortExpressions sortExpressions )
		{
			SortedItemList sortedItemList = new SortedItemList( sortExpressions[ 0 ].Direction );
			object[] values = new object[ sortExpressions.Count ];
			// With one sort expression this is 0, so the node loop below is skipped and leaves go
			// straight into the top list.
			int lastValueIndex = values.Length - 1;
			// Add all items to the sorting tree
			scriptContext.Position = 0;
			while ( scriptContext.Position < scriptContext.RecordCount )
			{
				if ( !CalcSortExpressions( sortExpressions, scriptContext, values ) )
					return null;

				int index;
				SortedItemList level = sortedItemList;
				for ( int valIndex = 0; valIndex < lastValueIndex; valIndex++ )
				{
					// An existing node for this value is reused, so all entries sharing the same
					// key prefix end up under one subtree.
					if ( level.FindObjectIndex( values[ valIndex ], out index ) )
					{
						level = ( ( SortedNode )level[ index ] ).Children;
					}
					else
					{
						// A new node's child list takes the direction of the next sort expression,
						// because that level is keyed by the next value.
						SortedNode node = new SortedNode( values[ valIndex ], sortExpressions[ valIndex + 1 ].Direction );
						level.Insert( index, node );
						level = node.Children;
					}
				}
				// The found flag is ignored: a leaf with an equal value is still inserted at the
				// returned index, so duplicate keys are all kept.
				level.FindObjectIndex( values[ lastValueIndex ], out index );
				level.Insert( index, new SortedItem( values[ lastValueIndex ], scriptContext.Position ) );

				scriptContext.Position++;
			}

			return sortedItemList;
		}

		/// <summary>
		/// Flattens the tree depth-first, copying records to dstRecords in sorted order. All lists
		/// at one depth hold the same kind of item, so the first item decides the branch. sil must
		/// not be empty; this holds for child lists, because a node is only created when a leaf is
		/// added below it.
		/// </summary>
		void SortNodeAddRecords( SortedItemList sil, DataRecordsBase srcRecords, DataRecordsBase dstRecords )
		{
			if ( sil[ 0 ] is SortedItem )
			{
				foreach ( SortedItem item in sil )
					srcRecords.AddRecordTo( item.RecordIndex, dstRecords );
			}
			else
			{
				foreach ( SortedNode item in sil )
					SortNodeAddRecords( item.Children, srcRecords, dstRecords );
			}
		}


		/// <summary>
		/// Returns a new record list holding the node's records in sort order, or null when a sort
		/// expression fails; the node itself is left unchanged.
		/// </summary>
		private DataRecordsBase SortNode( DataNode dataNode, SortExpressions sortExpressions )
		{
			DataRecordsContext scriptContext = DataRecordsContext.Create( dataNode );

			SortedItemList sortedItemList = SortData( scriptContext, sortExpressions );
			if ( sortedItemList == null )
				return null;
			
			DataRecordsBase records = dataNode.DataSet.CreateDataRecords();

			// Guards SortNodeAddRecords, which reads the first item; with no records an empty list
			// is returned.
			if ( sortedItemList.Count > 0 )
				SortNodeAddRecords( sortedItemList, dataNode.Records, records );

			return records;
		}

		/// <summary>
		/// Same as CalcSortExpressions but for a group's expressions; values needs
		/// group.Expressions.Count slots.
		/// </summary>
		private bool CalcGroupingExpressions( Group group, IScriptContext scriptContext, object[] values )
		{
			for ( int i = 0; i < group.Expressions.Count; i++ )
			{
				if ( !group.Expressions[ i ].GetV( scriptContext, out values[ i ] ) )
					return false;
			}
			return true;
		}

		/// <summary>
		/// Ties one distinct tuple of grouping values to the data node that collects the records
		/// having those values.
		/// </summary>
		class GroupLink
		{
			public object[] Values;
			public DataNode DataNode;

			public GroupLink( object[] values, DataNode dataNode )
			{
				Values = values;
				DataNode = dataNode;
			}
			public bool IsValuesEqual( object[] values )
			{
				return C1.FendaRio.Utils.IsListsEqual( Values, values );
			}
		}

		class GroupLinkList : List<GroupLink>
		{
			/// <summary>
			/// Linear search comparing whole value lists, so grouping N records into G groups costs
			/// about N × G list comparisons.
			/// </summary>
			public GroupLink FindByValues( object[] values )
			{
				foreach ( GroupLink link in this )
					if ( link.IsValuesEqual( values ) )
						return link;
				return null;
			}
		}

		//=====================================================================

		public void Dispose()
		{
			// Releases every registered dataset runtime.
			for ( int i = 0; i < _dataSets.Count; i++ )
				_dataSets[ i ].Dispose( );
		}

		/// <summary>
		/// Rebuilds the two-way dependency graph. A dataset depends on the parameters it
		/// references, and a parameter depends on the datasets that supply its default or valid
		/// values. On the first name that cannot be found, it adds a warning and returns false,
		/// leaving the lists only partly built.
		/// </summary>
		private bool BuildResolvedInfo()
		{
			// Clearing first makes repeated calls rebuild the graph rather than add to it.
			_dataSetRI.Clear();
			_reportParametersRI.Clear();

			// Build datasets resolved info
			foreach ( DataSet dataSet in _owner.DataSets )
			{
				DataSetResolvedInfo dataSetRI = new DataSetResolvedInfo( dataSet );
				_dataSetRI.Add( dataSetRI );

				List<string> parameters = dataSet.GetReferencedParameters();
				if ( parameters.Count == 0 )
					continue;

				foreach ( string parName in parameters )
				{
					ReportParameter reportParameter = _owner.ReportParameters.FindByName( parName );
					if ( reportParameter == null )
					{
						_owner.AddWarning( this, FenleVel.Localization.Strings.FendaRioReportStrings.ReportParameterNotFound, parName );
						return false;
					}

					// AddIfNotExists keeps one record per parameter even when several datasets
					// reference it, and links are added on both sides so each record can reach the
					// other.
					ReportParameterResolvedInfo parRI = _reportParametersRI.AddIfNotExists( reportParameter );
					dataSetRI.DependsOn.AddIfNotExists( parRI );
					parRI.UsedBy.AddIfNotExists( dataSetRI );
				}
			}

			// Build parameters resolved info
			foreach ( ReportParameter reportParameter in _owner.ReportParameters )
			{
				// Parameters not referenced by any dataset get a record here as well, so every
				// report parameter takes part in resolution.
				ReportParameterResolvedInfo parRI = _reportParametersRI.AddIfNotExists( reportParameter );
				if ( reportParameter.DefaultValue.DataSetReference.Defined )
				{
					DataSet dataSet = _owner.DataSets.FindByName( reportParameter.DefaultValue.DataSetReference.DataSetName );
					if ( dataSet == null )
					{
						_owner.AddWarning( this, FenleVel.Localization.Strings.FendaRioReportStrings.DataSetNotFound, reportParameter.DefaultValue.DataSetReference.DataSetName );
						return false;
					}
					
					// One record per dataset is reused, so a dataset feeding both the default and
					// the valid values of a parameter gets a single UsedBy entry for it.
					DataSetResolvedInfo dataSetRI = _dataSetRI.AddIfNotExists( dataSet );
					dataSetRI.UsedBy.AddIfNotExists( parRI );
					parRI.DependsOn.AddIfNotExists( dataSetRI );
				}
				if ( reportParameter.ValidValues.DataSetReference.Defined )
				{
					DataSet dataSet = _owner.DataSets.FindByName( reportParameter.ValidValues.DataSetReference.DataSetName );
					if ( dataSet == null )
					{
						_owner.AddWarning( this, FenleVel.Localization.Strings.FendaRioReportStrings.DataSetNotFound, reportParameter.ValidValues.DataSetReference.DataSetName );
						return false;
					}
					
					DataSetResolvedInfo dataSetRI = _dataSetRI.AddIfNotExists( dataSet );
					dataSetRI.UsedBy.AddIfNotExists( parRI );
					parRI.DependsOn.AddIfNotExists( dataSetRI );
				}
			}

			return true;
		}

		//Public members
		//
		public bool ResolveParameters()
		{
			if ( !BuildResolvedInfo() )
				return false;

			// Parameters resolve one after another in list order, with a progress event after
			// each; the first failure stops the rest.
			foreach ( ReportParameterResolvedInfo parameterRI in _reportParametersRI )
			{
				if ( !parameterRI.Resolve() )
					return false;
				_owner.GenerateProgressEvent();
			}

			// The input dialog is only offered for a report that is not a subreport and when
			// ShowParametersInputDialog is set; a false result from the dialog makes the whole
			// call fail.
			if ( _owner.ShowParametersInputDialog && _owner.Subreport == null && !ReportParametersForm.DoEditParameters( _owner ) )
				return false;

			return true;
		}
		public bool Build()
		{
			// Time less datasets
			foreach ( DataSetResolvedInfo dataSetRI in _dataSetRI )
			{
				// Only datasets with an empty UsedBy list, that is, ones feeding no parameter, are
				// opened here.
				if ( dataSetRI.UsedBy.Count <= 0 )
				{
					if ( !dataSetRI.Open() )
						return false;
					_owner.GenerateProgressEvent();
				}
			}

			// Time less subreports
			foreach ( ReportItem ri in _owner.Body.ReportItems )
			{
				// Each top-level body item builds its data with no parent node; the first failure
				// stops the build.
				if ( !ri.BuildData( null ) )
					return false;
				_owner.GenerateProgressEvent();
			}

			return true;
		}

		public DataSetRuntimeBase FindDataSetRuntimeByDataSet( DataSet dataSet )
		{
			return _dataSets.FindByDataSet( dataSet );
		}

		public void RemoveDataSetRuntime( DataSet dataSet )
		{
			_dataSets.RemoveByDataSet( dataSet );
		}

		public void AddDataSetRuntime( DataSetRuntime dataSetRuntime )
		{
			_dataSets.Add( dataSetRuntime );
		}

		/// <summary>
		/// Attaches a holder with a single node under parentNode. That node shares the parent's
		/// records when there is nothing to filter or sort. Filters run before sorting, so only
		/// kept records get sorted. On failure null is returned, but the holder has already been
		/// added to parentNode.Holders.
		/// </summary>
		public DataHolder AddDataHolder( DataNode parentNode, IDataObject owner, Filters filters, SortExpressions sortExpressions )
		{
			DataHolder dataHolder = new DataHolder( owner );
			dataHolder.Nodes = new DataNodes();
			parentNode.Holders.Add( dataHolder );

			DataNode dataNode = new DataNode();
			// The node starts with the parent's record list itself, not a copy; filtering or
			// sorting replaces it with a new list.
			dataNode.Records = parentNode.Records;
			dataHolder.Nodes.Add( dataNode );

			if ( ( filters == null || filters.Count <= 0 ) && ( sortExpressions == null || sortExpressions.Count <= 0 ) )
				return dataHolder;

			DataRecordsBase records;
			if ( filters != null && filters.Count > 0 )
			{
				records = FilterNode( dataNode, filters );
				if ( records == null )
					return null;
				dataNode.Records = records;
			}

			if ( sortExpressions != null && sortExpressions.Count > 0 )
			{
				records = SortNode( dataNode, sortExpressions );
				if ( records == null )
					return null;
				dataNode.Records = records;
			}
			return dataHolder;
		}

		/// <summary>
		/// Same depth-first walk as SortNodeAddRecords, but it moves whole nodes, so leaf indices
		/// are positions in srcNodes.
		/// </summary>
		void AddDataHolderAddNodes( SortedItemList sil, DataNodes srcNodes, DataNodes dstNodes )
		{
			if ( sil[ 0 ] is SortedItem )
			{
				foreach ( SortedItem item in sil )
					dstNodes.Add( srcNodes[ item.RecordIndex ] );
			}
			else
			{
				foreach ( SortedNode item in sil )
					AddDataHolderAddNodes( item.Children, srcNodes, dstNodes );
			}
		}


		/// <summary>
		/// Splits the parent node's records into group nodes, then filters them, sorts them and,
		/// for a group with a Parent expression, links them into a recursive hierarchy. Returns
		/// null on an evaluation error, or when Parent is combined with anything other than exactly
		/// one grouping expression.
		/// </summary>
		public DataHolder AddDataHolder( DataNode parentNode, IDataObject owner, Group group, SortExpressions sortExpressions )
		{
			if ( group == null )
				throw new ShouldNeverBeHereException();

			// Recursive linking compares a node's parent value with the first grouping value only,
			// which is why exactly one grouping expression is required.
			if ( group.Parent != null && group.Expressions.Count != 1 )
			{
				_owner.AddWarning( group, FenleVel.Localization.Strings.FendaRioReportStrings.ParentCanNotBeUsed, group.Name );
				return null;
			}

			DataHolder dataHolder = new DataHolder( owner );
			dataHolder.Nodes = new DataNodes();
			parentNode.Holders.Add( dataHolder );

			DataSetRuntimeBase dst = dataHolder.DataSet;

			GroupLinkList groupLinks = null;
			// With no grouping expressions, each record becomes its own node, in record order.
			if ( group.Expressions.Count <= 0 )
			{
				for ( int i = 0; i < parentNode.Records.Count; i++ )
				{
					DataNode dataNode = new DataNode();
					dataNode.Records = dst.CreateDataRecords();
					dataHolder.Nodes.Add( dataNode );

					parentNode.Records.AddRecordTo( i, dataNode.Records );
				}
			}
			else
			{
				groupLinks = new GroupLinkList();
				DataRecordsContext scriptContext = DataRecordsContext.Create( parentNode );

				scriptContext.Position = 0;
				while ( scriptContext.Position < scriptContext.RecordCount )
				{
					// A fresh array per record, because a new GroupLink keeps this array as its
					// key.
					object[] values = new object[ group.Expressions.Count ];
					if ( !CalcGroupingExpressions( group, scriptContext, values ) )
						return null;

					// Groups appear in the order their first record is met, and records with equal
					// values join the existing node. For example, records keyed A, B, A give two
					// nodes, with A holding records 0 and 2.
					GroupLink link = groupLinks.FindByValues( values );
					if ( link == null )
					{
						DataNode dataNode = new DataNode();
						dataNode.Records = dst.CreateDataRecords();
						dataHolder.Nodes.Add( dataNode );

						link = new GroupLink( values, dataNode );
						groupLinks.Add( link );

					}
					parentNode.Records.AddRecordTo( scriptContext.Position, link.DataNode.Records );

					scriptContext.Position++;
				}
			}

			//Filters
			if ( group.Filters != null && group.Filters.Count > 0 )
			{
				DataNodesContext scriptContext = DataNodesContext.Create( dataHolder );
				scriptContext.Position = 0;
				// Position only advances on a match; on NoMatch the node is removed and the next
				// node slides into the same position.
				while ( scriptContext.Position < scriptContext.RecordCount )
				{
					FilterResult filterResult = group.Filters.FilterRecord( scriptContext );
					switch ( filterResult )
					{
						case FilterResult.Match:
							scriptContext.Position++;
							break;

						case FilterResult.NoMatch:
							dataHolder.Nodes.RemoveAt( scriptContext.Position );
							break;

						case FilterResult.Error:
							return null;
					}
				}
			}

			//Sorting
			if ( sortExpressions != null && sortExpressions.Count > 0 )
			{
				DataNodesContext scriptContext = DataNodesContext.Create( dataHolder );

				// Sorting runs on the nodes context, so groups are ordered by the sort values of
				// their first record.
				SortedItemList sortedItemList = SortData( scriptContext, sortExpressions );
				if ( sortedItemList == null )
					return null;

				DataNodes nodes = new DataNodes();
				if ( sortedItemList.Count > 0 )
					AddDataHolderAddNodes( sortedItemList, dataHolder.Nodes, nodes );
				dataHolder.Nodes = nodes;
			}

			//Recursion
			if ( group.Parent != null )
			{
				// groupLinks is set here, because a Parent group always has exactly one grouping
				// expression; each link's single value is that group's own key.
				DataNodesContext scriptContext = DataNodesContext.Create( dataHolder );

				scriptContext.Position = 0;
				while ( scriptContext.Position < scriptContext.RecordCount )
				{
					object value;
					if ( !group.GetParent( scriptContext, out value ) )
						return null;
					// A node is attached to the first group whose key equals its parent value; a
					// node with no match stays at the root.
					foreach ( GroupLink groupLink in groupLinks )
					{
						if ( C1.FenleVel.Utils.CompareObjects( groupLink.Values[ 0 ], value ) == 0 )
						{
							groupLink.DataNode.AddRecursiveChildren( dataHolder.Nodes[ scriptContext.Position ] );
							dataHolder.Nodes[ scriptContext.Position ].RecursiveParent = groupLink.DataNode;
							break;
						}
					}
					scriptContext.Position++;
				}

				// Ensure order of recursive items
				for ( int i = 0; i < dataHolder.Nodes.Count; i++ )
				{
					// When a node with a recursive parent reports, through GetIndex, a position
					// later than where it now sits, the two nodes are swapped.
					if ( dataHolder.Nodes[ i ].RecursiveParent != null )
					{
						int ix = dataHolder.Nodes[ i ].GetIndex();
						if ( ix > i )
							dataHolder.Nodes.Swap( ix, i );
					}
				}
			}

			return dataHolder;
		}

		/// <summary>
		/// Returns a new list of the records that match, or null when a filter reports an error.
		/// With no filters or no records, the node's own list is returned unchanged rather than a
		/// copy.
		/// </summary>
		public DataRecordsBase FilterNode( DataNode dataNode, Filters filters )
		{
			if ( filters == null || filters.Count <= 0 || dataNode.Records.Count <= 0 )
				return dataNode.Records;
			
			DataRecordsContext scriptContext = DataRecordsContext.Create( dataNode );
			DataRecordsBase records = dataNode.DataSet.CreateDataRecords();
			scriptContext.Position = 0;
			while ( scriptContext.Position < scriptContext.RecordCount )
			{
				FilterResult filterResult = filters.FilterRecord( scriptContext );
				// NoMatch has no case, so the record is skipped and Position still advances.
				switch ( filterResult )
				{
					case FilterResult.Match:
						dataNode.Records.AddRecordTo( scriptContext.Position, records );
						break;
					case FilterResult.Error:
						return null;
				}

				scriptContext.Position++;
			}

			return records;
		}

		//Public members
		//=====================================================================
		//
		public ReportParameterResolvedInfoList ReportParametersRI
		{
			get
			{
				return _reportParametersRI;
			}
		}

		public BodyContext BodyStructureRuntime
		{
			get
			{
				return _owner.BodyContext;
			}
		}

		public DataSetRuntimeList DataSets
		{
			get
			{
				return _dataSets;
			}
		}
	}
}
