using System;
using System.Collections;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// Performs check of the schema for validity and finds all structure issues.
	/// </summary>
	public class SchemaChecker
	{
		#region Object Model
		private Schema		m_schema;
		private ArrayList	m_errorParams	= new ArrayList();
		private ArrayList	m_errorCodes	= new ArrayList();
		private ArrayList	m_errorObjects  = new ArrayList();
		private int			m_errorCount;
		private int			m_warningCount;
		#endregion
		#region Object Construction
		/// <summary>
		/// SchemaChecker constructor.
		/// </summary>
		/// <param name="schema">Schema to be checked.</param>
		public SchemaChecker(Schema schema)
		{
			m_schema	= schema;
		}
		#endregion
		#region Private Functions
		/// <summary>
		/// Records schema error to be displayed at report in results list.
		/// </summary>
		/// <param name="errorCode">The error code as defined in SchemaMessages.</param>
		/// <param name="errorParam">Parent object to be selected on double-click on results list item.</param>
		private void	AddError(int errorCode, object errorParam)
		{
			AddError(errorCode, errorParam, null);
		}
		/// <summary>
		/// Records schema error to be displayed at report in results list.
		/// </summary>
		/// <param name="errorCode">The error code as defined in SchemaMessages.</param>
		/// <param name="errorParam">Parent object to be selected on double-click on results list item.</param>
		/// <param name="errorParam2">Arbitrary object to be selected on double-click on results list item.</param>
		private void	AddError(int errorCode, object errorParam, object errorParam2)
		{
			// A group header row is added the first time a parent object is seen, so later issues
			// for the same object are listed under one header. m_errorObjects holds the parent for
			// every row, headers included, so IndexOf finds the object after its first issue. The
			// placeholder and summary codes never get a header.
			if (m_errorObjects.IndexOf(errorParam) == -1 
					&& errorCode != SchemaMessages.SchRes_NoErrorsFound
					&& errorCode != SchemaMessages.SchRes_SummaryReport)
			{
				// A parent that matches none of the types keeps the placeholder code as its
				// header. A CompositeTable passes the Table test and is grouped as a table issue.
				int i = SchemaMessages.SchRes_NoErrorsFound;
				if (errorParam is Table)	i = SchemaMessages.SchRes_TableIssue;
				else if (errorParam is DataSetDef)	i = SchemaMessages.SchRes_DataSetIssue;
				else if (errorParam is Relation)	i = SchemaMessages.SchRes_RelationIssue;
				else if (errorParam is Connection)	i = SchemaMessages.SchRes_ConnectionIssue;
				m_errorCodes.Add(i);
				m_errorParams.Add(errorParam);
				m_errorObjects.Add(errorParam);
			}
			// The three lists always grow together, one item each per row, so index k in
			// ErrorCodes, ErrorParams and ErrorObjects describes the same row. m_errorParams
			// receives the second parameter here, while the header row above stores the parent
			// itself.
			m_errorCodes.Add(errorCode);
			m_errorParams.Add(errorParam2);
			m_errorObjects.Add(errorParam);
			// Header, placeholder and summary rows are excluded from the counts. Codes below
			// SchRes_FirstWarning count as errors and all others count as warnings, so new codes
			// must be numbered on the correct side of that boundary.
			if (!IsParentCode(errorCode))
			{
				if (errorCode < SchemaMessages.SchRes_FirstWarning)	m_errorCount++;
				else												m_warningCount++;
			}
		}
		#endregion
		#region Protected Functions
		/// <summary>
		/// Determines if the code is a group header or a summary report code.
		/// </summary>
		/// <param name="errorCode">The error code to be checked.</param>
		/// <returns>True if the code corresponds to a group header or summary report code.</returns>
		internal bool	IsParentCode(int errorCode)
		{
			// These four codes are the group headers that AddError inserts for the parent object
			// types.
			if (errorCode == SchemaMessages.SchRes_TableIssue
				|| errorCode == SchemaMessages.SchRes_DataSetIssue
				|| errorCode == SchemaMessages.SchRes_RelationIssue
				|| errorCode == SchemaMessages.SchRes_ConnectionIssue)
			{
				return true;
			}
			if (errorCode == SchemaMessages.SchRes_NoErrorsFound
				|| errorCode == SchemaMessages.SchRes_SummaryReport)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Performs the schema check.
		/// </summary>
		internal void	Validate()
		{
			// Validate can run again on the same instance, so the counts and all three parallel
			// lists are reset before any row is added.
			m_errorCount	= 0;
			m_warningCount	= 0;
			m_errorObjects.Clear();
			m_errorParams.Clear();
			m_errorCodes.Clear();

			// The list always starts with this placeholder row, with a null object. It is not
			// counted and gets no header.
			AddError(SchemaMessages.SchRes_NoErrorsFound, null);

			//	Check tables.
			for (int i = 0; i < m_schema.Tables.Count; i++)
			{
				Table table = m_schema.Tables[i];
				//	Table name should not be empty.
				if (table.Name.Trim().Length == 0)	AddError(SchemaMessages.SchRes_NoTableName, table);
				//	There should not be tables with the same name.
				for (int j = (i+1); j < m_schema.Tables.Count; j++)
				{
					// Duplicate names are compared case-insensitively with the invariant culture.
					// Because the inner loop starts after i and breaks on the first match, each
					// item that has a later duplicate is reported once. For example, with "A",
					// "a", "A", the first two are reported and the last is not.
					if (string.Compare(m_schema.Tables[j].Name, table.Name, true, 
						System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						AddError(SchemaMessages.SchRes_NonUniqueTable, table);
						break;
					}
				}
				if (m_schema.Tables[i] is DbTable)
				{
					DbTable dbTable		= m_schema.Tables[i] as DbTable;
					string	dbTableName = dbTable.DbTableName.Trim();
					//	If data mode is bound, db table name should not be empty and connection should be defined.
					switch (dbTable.DataMode)
					{
						// Bound mode needs both a db table name and a connection.
						case DataModeEnum.Bound:
							if (dbTableName.Length == 0 || dbTable.Connection == null)
								AddError(SchemaMessages.SchRes_NoDbTableOrConnectionForBound, table);
							break;
						// Sql-based mode needs a connection and must leave the db table name
						// empty.
						case DataModeEnum.SqlBased:
							if (dbTableName.Length != 0 || dbTable.Connection == null)
								AddError(SchemaMessages.SchRes_NoDbTableOrNoConnectionForSqlBased, table);
							break;
						// Unbound mode must have neither a db table name nor a connection.
						case DataModeEnum.Unbound:
							if (dbTableName.Length != 0 || dbTable.Connection != null)
								AddError(SchemaMessages.SchRes_DbTableOrConnectionForUnbound, table);
							break;
					}
					// For all modes except of sql-based select command should be not set.
					if (dbTable.SelectCommandText.Length != 0 && 
						dbTable.DataMode != DataModeEnum.SqlBased)
					{
						AddError(SchemaMessages.SchRes_SqlSelectForNonSqlBased, table);
					}
				}
				//	Normally, there should be primary key at least.
				if (table.PrimaryKey.Length == 0 && !table.ReadOnly)  AddError(SchemaMessages.SchRes_NoPrimaryKeyInTable, table);
				//	Expression should be not empty if constraint is defined.
				foreach (ConstraintInfo constraint in table.ConstraintsFieldLevel)
				{
					// The third argument is a property path string, so the results list can point
					// at the member inside the table.
					if (constraint.Expression.Trim().Length == 0)		AddError(SchemaMessages.SchRes_NoConstraintExpression, table, "ConstraintsFieldLevel");
				}
				foreach (ConstraintInfo constraint in table.ConstraintsRecordLevel)
				{
					if (constraint.Expression.Trim().Length == 0)		AddError(SchemaMessages.SchRes_NoConstraintExpression, table, "ConstraintsRecordLevel");
				}
				//	Expression should be not empty if calculation is defined. Constraint should be not empty.
				foreach(TableField field in table.Fields)
				{
					foreach (FieldCalculationInfo calc in field.Calculations)
					{
						if (calc.Expression.Trim().Length == 0)			AddError(SchemaMessages.SchRes_NoConstraintExpression, table, field.Name + ".Calculations");
					}
					foreach (ConstraintInfo constraint in field.Constraints)
					{
						if (constraint.Expression.Trim().Length ==0)	AddError(SchemaMessages.SchRes_NoConstraintExpression, table, field.Name + ".Constraints");
					}
				}
				//	Composite tables checks are specific.
				if (table is CompositeTable)
				{
					CompositeTable compTable = (CompositeTable)table;
					//	Check table views of composite table.
					for (int i1 = 0; i1 < compTable.CompositeTableDef.TableViews.Count; i1++)
					{
						//	Views' name should not be empty.
						string viewName = compTable.CompositeTableDef.TableViews[i1].Name;
						// Unlike table names, this name is not trimmed, so a name of only spaces
						// passes this check.
						if (viewName.Length == 0)	AddError(SchemaMessages.SchRes_NoTableViewNameInCompTable, compTable, compTable.CompositeTableDef.TableViews[i1]);
						//	Tableviews should be unique.
						for (int i2 = i1+1; i2 < compTable.CompositeTableDef.TableViews.Count; i2++)
						{
							if (string.Compare(viewName, 
								compTable.CompositeTableDef.TableViews[i2].Name, 
								true, 
								System.Globalization.CultureInfo.InvariantCulture) == 0)
							{
								AddError(SchemaMessages.SchRes_NonUniqueTableViewInCompositeTable, compTable, compTable.CompositeTableDef.TableViews[i2]);
								break;
							}
						}
						//	Tableview should have a table.
						if (compTable.CompositeTableDef.TableViews[i1].Table == null)	AddError(SchemaMessages.SchRes_NoTableInTableViewOfCompTable, compTable, compTable.CompositeTableDef.TableViews[i1]);
						if (compTable.CompositeTableDef.TableViews[i1].MemoryResident)
						{
							bool tvRO = compTable.CompositeTableDef.TableViews[i1].ReadOnly;
							// A view with no table counts as read-only on the table side, so only
							// the view's own flag decides. A memory-resident view is accepted only
							// when both the view and its table are read-only.
							bool tRO = true;
							if (compTable.CompositeTableDef.TableViews[i1].Table != null)	tRO = compTable.CompositeTableDef.TableViews[i1].Table.ReadOnly;
							if (!tvRO || !tRO)	AddError(SchemaMessages.SchRes_CompositeTableModeAsMemoryResident, compTable, compTable.CompositeTableDef.TableViews[i1]);
						}
					}
					//	Relation should be not empty.
					for (int i1 = 0; i1 < compTable.CompositeTableDef.ViewRelations.Count; i1++)
					{
						if (compTable.CompositeTableDef.ViewRelations[i1].Relation == null) AddError(SchemaMessages.SchRes_NoRelationInTableView, compTable, compTable.CompositeTableDef.ViewRelations[i1]);
					}
					//	All tableviews should be based on dbtables with the same connection. Also, normally, they should
					//	have primary key. Any dbtable should have primary key.
					ArrayList connList = new ArrayList();
					for (int i1 = 0; i1 < compTable.CompositeTableDef.TableViews.Count; i1++)
					{
						DbTable dbTable = compTable.CompositeTableDef.TableViews[i1].Table as DbTable;
						if (dbTable != null)
						{
							if (dbTable.DataMode != DataModeEnum.Bound)	AddError(SchemaMessages.SchRes_DbTableBoundModeOnly, compTable, dbTable);
							if (dbTable.PrimaryKey.Length == 0)			AddError(SchemaMessages.SchRes_NoPrimaryKeyInDbTableTableView, compTable, dbTable);
							// connList collects distinct connections. Views with no connection are
							// not counted.
							if (dbTable.Connection != null && connList.IndexOf(dbTable.Connection) ==-1)	connList.Add(dbTable.Connection);
						}
					}
					if (connList.Count > 1 && !compTable.AllowMultipleConnections)	AddError(SchemaMessages.SchRes_MultipleConnectionsForCompTable, compTable);
					//	Check view order only if no issue was found for the table yet.
					if (m_errorObjects.IndexOf(compTable) == -1)
					{
						CheckCompositeViewOrder(compTable.CompositeTableDef);
					}
				}
				//	There should be at least 1 field in table.
				if (m_schema.Tables[i].Fields.Count == 0)	AddError(SchemaMessages.SchRes_NoFieldInTable, m_schema.Tables[i]);
			}
			//	Datasets checks are specific.
			for (int i = 0; i < m_schema.DataSetDefs.Count; i++)
			{
				DataSetDef dataSet = m_schema.DataSetDefs[i];
				//	Name should not be empty.
				if (dataSet.Name.Trim().Length == 0)	AddError(SchemaMessages.SchRes_NoDataSetName, dataSet);

				for (int i1 = i+1; i1 < m_schema.DataSetDefs.Count; i1++)
				{
					//	There should not be datasets with the same name.
					if (string.Compare(m_schema.DataSetDefs[i1].Name, 
						m_schema.DataSetDefs[i].Name, 
						true, 
						System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						AddError(SchemaMessages.SchRes_NonUniqueDataSet, dataSet, dataSet);
						break;
					}
				}
				//	Check all tableviews.
				for (int i1 = 0; i1 < dataSet.TableViews.Count; i1++)
				{
					TableView tableView = dataSet.TableViews[i1];
					//	Name should not be empty.
					if (string.IsNullOrEmpty(tableView.Name))	AddError(SchemaMessages.SchRes_NoTableViewNameInDataSet, dataSet);
					//	There should not be tableviews with the same name.
					for (int i2 = i1+1; i2 < dataSet.TableViews.Count; i2++)
					{
						if (string.Compare(tableView.Name, dataSet.TableViews[i2].Name, 
							true, 
							System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							AddError(SchemaMessages.SchRes_NonUniqueTableViewInDataSet, dataSet, dataSet.TableViews[i2]);
							break;
						}
					}
					//	Table should be not empty.
					if (tableView.Table == null) AddError(SchemaMessages.SchRes_NoTableViewInDataSet, dataSet, tableView);
					//	Check constraints.
					foreach (ConstraintInfo constraint in tableView.ConstraintsFieldLevel)
					{
						if (constraint.Expression.Trim().Length == 0)		AddError(SchemaMessages.SchRes_NoConstraintExpressionInDataSet, dataSet, tableView.Name + ".ConstraintsFieldLevel");
					}
					foreach (ConstraintInfo constraint in tableView.ConstraintsRecordLevel)
					{
						if (constraint.Expression.Trim().Length == 0)		AddError(SchemaMessages.SchRes_NoConstraintExpressionInDataSet, dataSet, tableView.Name + ".ConstraintsRecordLevel");
					}
					//	Check fields.
					bool hasKey = false;
					foreach (TableViewField field in tableView.Fields)
					{
						if (field.PrimaryKey)							hasKey = true;
						foreach (FieldCalculationInfo calc in field.Calculations)
						{
							if (calc.Expression.Trim().Length == 0)		AddError(SchemaMessages.SchRes_NoConstraintExpressionInDataSet, dataSet, tableView.Name + "." + field.Name + ".Calculations");
						}
						foreach (ConstraintInfo constraint in field.Constraints)
						{
							if (constraint.Expression.Trim().Length ==0)	AddError(SchemaMessages.SchRes_NoConstraintExpressionInDataSet, dataSet, tableView.Name + "." + field.Name + ".Constraints");
						}
					}
					if (!hasKey && tableView.DataAccessMode != DataAccessModeEnum.Locked)
													AddError(SchemaMessages.SchRes_NoPrimaryKeysInTableViewOfDataSet, dataSet, tableView);
					//	Check if read/only settings take place.
					if (tableView.MemoryResident)
					{
						bool tvRO = tableView.ReadOnly;
						bool tRO = true;
						if (tableView.Table != null)	tRO = tableView.Table.ReadOnly;
						if (!tvRO || !tRO)	AddError(SchemaMessages.SchRes_DataSetModeAsMemoryResident, dataSet, tableView);
					}
					//	Check compatibility of cache and data access mode.
					if (dataSet.CacheProperties.CacheMode != CacheModeEnum.NotCached)
					{
						if (tableView.DataAccessMode != DataAccessModeEnum.Locked &&
							dataSet.CacheProperties.CacheMode != CacheModeEnum.Locked)
							AddError(SchemaMessages.SchRes_CacheModeAsDataAccessMode, dataSet, tableView);
						if (string.IsNullOrEmpty(tableView.PrimaryKey))	AddError(SchemaMessages.SchRes_CacheWithDBTableWithoutKey, dataSet, tableView);
					}
				}
				//	There should be at least 1 tableview.
				if (dataSet.TableViews.Count == 0)	AddError(SchemaMessages.SchRes_EmptyDataSet, dataSet);
				
				//	Check viewrelations.
				for (int i1 = 0; i1 < dataSet.ViewRelations.Count; i1++)
				{
					ViewRelation viewRelation = dataSet.ViewRelations[i1];
					//	Name should not be empty.
					if (string.IsNullOrEmpty(viewRelation.Name))	AddError(SchemaMessages.SchRes_NoViewRelationNameInDataSet, dataSet);
					//	There should not be viewrelations with the same name.
					for (int i2 = i1+1; i2 < dataSet.ViewRelations.Count; i2++)
					{
						if (string.Compare(viewRelation.Name, dataSet.ViewRelations[i2].Name, 
							true, 
							System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							AddError(SchemaMessages.SchRes_NonUniqueViewRelationInDataSet, dataSet, dataSet.ViewRelations[i2]);
							break;
						}
					}
					//	Relation should be not empty.
					if (viewRelation.Relation == null && !viewRelation.GetRowsEvent)AddError(SchemaMessages.SchRes_NoRelationInTableView, dataSet, dataSet.ViewRelations[i1]);
				}
			}
			//	Check relations.
			for (int i = 0; i < m_schema.Relations.Count; i++)
			{
				Relation relation = m_schema.Relations[i];
				//	Name should not be empty.
				if (m_schema.Relations[i].Name.Trim().Length == 0)	AddError(SchemaMessages.SchRes_NoRelationName, relation);
				//	There should not be relations with the same name.
				for (int i1 = i+1; i1 < m_schema.Relations.Count; i1++)
				{
					if (string.Compare(m_schema.Relations[i].Name, m_schema.Relations[i1].Name, 
						true, 
						System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						AddError(SchemaMessages.SchRes_NonUniqueRelation, relation);
						break;
					}
				}
				//	Parent table should be not empty.
				if (m_schema.Relations[i].Parent == null)	AddError(SchemaMessages.SchRes_NoParentInRelation, relation);
				//	Child table should be not empty.
				if (m_schema.Relations[i].Child == null)	AddError(SchemaMessages.SchRes_NoChildInRelation, relation);
				//	Table view should be not empty if it is of composite relation.
				if (m_schema.Relations[i] is CompositeRelation && 
					((CompositeRelation)m_schema.Relations[i]).ParentTableView == null &&
					m_schema.Relations[i].Parent is CompositeTable
					)	AddError(SchemaMessages.SchRes_NoParentViewInRelation, relation);
				//	Table view should be not empty if it is of composite relation.
				if (m_schema.Relations[i] is CompositeRelation && 
					((CompositeRelation)m_schema.Relations[i]).ChildTableView == null &&
					m_schema.Relations[i].Child is CompositeTable
					)	AddError(SchemaMessages.SchRes_NoChildViewInRelation, relation);
				//	Check fields.
				if (m_schema.Relations[i] is SimpleRelation)
				{
					SimpleRelation sr = (SimpleRelation)relation;
					//	There should be at least 1 join.
					if (sr.Joins.Count == 0)					AddError(SchemaMessages.SchRes_NoFieldsInRelation, relation);
					//	There should not be empty fields.
					for (int i1 = 0; i1 < sr.Joins.Count; i1++)
					{
						System.Type parentFieldType = null;
						System.Type childFieldType = null;
						//	...and non-empty fields types should be compatible.
						if (sr.Joins[i1].ParentField == null)	AddError(SchemaMessages.SchRes_NoParentFieldInFieldPair, relation, sr.Joins[i1]);
						else parentFieldType = sr.Joins[i1].ParentField.Type;
						if (sr.Joins[i1].ChildField == null)	AddError(SchemaMessages.SchRes_NoChildFieldInFieldPair, relation, sr.Joins[i1]);
						else childFieldType = sr.Joins[i1].ChildField.Type;
						//	Check types mismatch.
						if (parentFieldType != null && childFieldType != null && parentFieldType != childFieldType)	AddError(SchemaMessages.SchRes_DifferentFieldTypes, relation, sr.Joins[i1]);
					}
				}
				//	Relations can not be duplicated.
				//	Formally, relations are the same if their parent and child tables and fields are the same.
				for (int i1 = i+1; i1 < m_schema.Relations.Count; i1++)
				{
					Relation otherRelation = m_schema.Relations[i1];
					if (relation.GetType().Equals(otherRelation.GetType()) &&		//	same relation type
						RelationsMatch(relation, otherRelation) 
						){
						AddError(SchemaMessages.SchRes_NonUniqueRelationInSchema, relation, otherRelation);
						break;
					}
				}
			}
			//	Check connections.
			for (int i = 0; i < m_schema.Connections.Count; i++)
			{
				//	Connections should have unique and non-empty names.
				if (m_schema.Connections[i].Name.Trim().Length == 0)	AddError(SchemaMessages.SchRes_NoConnectionName, m_schema.Connections[i]);
				for (int i1 = i+1; i1 < m_schema.Connections.Count; i1++)
				{
					if (string.Compare(m_schema.Connections[i].Name, 
						m_schema.Connections[i1].Name, 
						true, 
						System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						AddError(SchemaMessages.SchRes_NonUniqueConnectionName, m_schema.Connections[i]);
					}
				}
				//	Non-unique connection string is allowed, but connection string should not be empty.
				if (m_schema.Connections[i].ConnectionString.Trim().Length == 0)	AddError(SchemaMessages.SchRes_NoConnectionString, m_schema.Connections[i]);
			}
			//	Report summary with error and warning counts.
			int summaryReportCode = SchemaMessages.SchRes_SummaryReport;
			// The summary is always the last row. Its parameter is an array of the error count and
			// the warning count, taken after all checks, so the placeholder and header rows are
			// not included.
			AddError(summaryReportCode, null, new object[]{m_errorCount, m_warningCount});
		}
		/// <summary>
		/// Removes from the list and returns the first view that has no incoming relation from views left in the list.
		/// </summary>
		/// <param name="compView">Diagram holding the view relations.</param>
		/// <param name="tableViews">Views left to be processed.</param>
		/// <returns>Removed view or null if there is none.</returns>
		internal TableView	FindNextLeafView(Diagram compView, ref ArrayList tableViews)
		{
			// Only relations whose parent and child are both still in the list count as incoming.
			// Views are tried in list order, so the first view with no remaining incoming relation
			// is removed and returned. Returning null with views left means every remaining view
			// has an incoming relation, which is a cycle.
			for (int i = 0; i < tableViews.Count; i++)
			{
				TableView tableView = (TableView)tableViews[i];
				bool exists = true;
				for (int i1 = 0; i1 < compView.ViewRelations.Count; i1++)
				{
					if (tableViews.IndexOf(compView.ViewRelations[i1].Parent) > -1 && 
						tableViews.IndexOf(compView.ViewRelations[i1].Child) > -1 &&
						compView.ViewRelations[i1].Child == tableView)
					{
						exists = false;
						break;
					}
				}
				if (exists)
				{
					tableViews.Remove(tableView);
					return tableView;
				}
			}
			return null;
		}
		/// <summary>
		/// Search for diagram loop. Only the first loop is reported.
		/// </summary>
		/// <param name="diagram">Diagram to be checked.</param>
		internal void	CheckCompositeViewOrder(Diagram diagram)
		{
			// The method does nothing for diagrams that are not composite definitions or that have
			// fewer than two views. Such diagrams have no order to check.
			bool IsCompositeView = diagram is CompositeTableDef;
			if (!IsCompositeView)	return;
			if (diagram.TableViews.Count < 2)			return;
			CompositeTableDef definition = (CompositeTableDef)diagram;
			bool errorFired = false;
			ArrayList tableViews = new ArrayList();
			// This is a connectivity check that ignores relation direction. It grows the reached
			// set from view 0, adding one view per pass that crosses from reached to unreached,
			// and stops when a pass adds nothing.
			tableViews.Add(diagram.TableViews[0]);
			bool stateChanged = true;
			ArrayList relations = new ArrayList();
			int i;
			while (stateChanged)
			{
				stateChanged = false;
				for (i = 0; i < diagram.ViewRelations.Count; i++)
				{
					TableView parentView = diagram.ViewRelations[i].Parent;
					TableView childView = diagram.ViewRelations[i].Child;
					if ((tableViews.IndexOf(parentView) >= 0 && tableViews.IndexOf(childView) < 0) ||
						(tableViews.IndexOf(parentView) < 0 && tableViews.IndexOf(childView) >= 0)
						){
						relations.Add(diagram.ViewRelations[i]);
						tableViews.Add(tableViews.IndexOf(parentView) < 0 ? parentView : childView);
						stateChanged = true;
						break;
					}
				}
			}
			// Any view that was never reached means the graph is split. Only one connectivity
			// error is reported.
			for (i = 0; i < diagram.TableViews.Count; i++)
			{
				if (tableViews.IndexOf(diagram.TableViews[i]) < 0)
				{
					AddError(SchemaMessages.SchRes_NoConnectivityInCompositeView, definition.CompositeTable);
					errorFired = true;
					break;
				}
			}
			//	Remove views without incoming relations one by one; views left over form a cycle.
			ArrayList orderedTableViews = new ArrayList();
			for (i = 0; i < diagram.TableViews.Count; i++)
			{
				orderedTableViews.Add(diagram.TableViews[i]);
			}
			// Leaf views are removed repeatedly. Views still present afterwards lie on or behind a
			// directed cycle.
			TableView tableView1 = FindNextLeafView(diagram, ref orderedTableViews);
			while (tableView1 != null)
			{
				tableView1 = FindNextLeafView(diagram, ref orderedTableViews);
			}
			if (orderedTableViews.Count > 0)
			{
				AddError(SchemaMessages.SchRes_DisjoinedFragment, definition.CompositeTable);
				errorFired = true;
			}
			// The flow analysis below assumes a connected, acyclic graph, so it is skipped after
			// either error.
			if (errorFired) return;
			//	Need to make flow line for further view relations' iterations.
			ArrayList orderedViews = new ArrayList();
			ArrayList orderedComposingRelations = new ArrayList();
			int noIncomingRelations = 0;
			//	Find first table view.
			for (i = 0; i < diagram.TableViews.Count; i++)
			{
				TableView tableView = diagram.TableViews[i];
				bool hasIncoming = false;
				for (int j=0; j < diagram.ViewRelations.Count; j++)
				{
					if (diagram.ViewRelations[j].Child == tableView)
					{
						hasIncoming = true;
						break;
					}
				}
				if (!hasIncoming)
				{
					orderedViews.Add(tableView);
					break;
				}
			}
			errorFired = false;
			ViewRelation currentViewRelation;
			ArrayList possibleRelations;
			while (true)
			{
				//	Greedy part of the algo - find all many-to-one relations that are followed from ordered table views.
				bool iterate = true;
				// Every reachable many-to-one child is followed before any one-to-many step. Each
				// pass takes the first match and then restarts the scan.
				while (iterate)
				{
					iterate = false;
					for (i = 0; i < diagram.ViewRelations.Count; i++)
					{
						ViewRelation viewRel = diagram.ViewRelations[i];
						if (orderedViews.IndexOf(viewRel.Parent) >= 0 &&
							orderedViews.IndexOf(viewRel.Child) == -1 &&
							viewRel.Cardinality == RelationCardinalityEnum.ManyToOne)
						{
							orderedViews.Add(viewRel.Child);
							orderedComposingRelations.Add(viewRel);
							iterate = true;
							break;
						}
					}
				}
				//	If the added view relation creates two possible one-to-many, this is error.
				noIncomingRelations = 0;
				currentViewRelation = null;
				possibleRelations = new ArrayList();
				//	Now search for a one-to-many relation that has parent in the ordered collection.
				for (i = 0; i < diagram.ViewRelations.Count; i++)
				{
					ViewRelation viewRel = diagram.ViewRelations[i];
					if (orderedComposingRelations.IndexOf(viewRel) == -1 &&
						orderedViews.IndexOf(viewRel.Parent) >= 0 &&
						orderedViews.IndexOf(viewRel.Child) == -1 &&
						viewRel.Cardinality == RelationCardinalityEnum.OneToMany)
					{
						noIncomingRelations++;
						possibleRelations.Add(viewRel.Child);
						currentViewRelation = viewRel;
					}
				}
				if (noIncomingRelations > 1)
				{
					AddError(SchemaMessages.SchRes_NondeterministicFlow, definition.CompositeTable, new object[]{possibleRelations[0], possibleRelations[1]});
					errorFired = true;
					break;
				}
				//	If there was found any relation, add table view to collection.
				if (currentViewRelation != null)
				{
					orderedViews.Add(currentViewRelation.Child);
					orderedComposingRelations.Add(currentViewRelation);
				}
				//	If not all table views are processed, the situation is perspective.
				bool tvNotIterated = false;
				for (i = 0; i < diagram.TableViews.Count; i++)
				{
					if (orderedViews.IndexOf(diagram.TableViews[i])==-1)
					{
						tvNotIterated = true;
						break;
					}
				}
				// With views still unordered, the loop continues only if this round took a
				// one-to-many step. If nothing could be taken, the remaining views cannot be
				// reached by the flow.
				if (tvNotIterated)
				{
					if (noIncomingRelations==0)
					{
						AddError(SchemaMessages.SchRes_NoConnectivityInCompositeView, definition.CompositeTable);
						errorFired = true;
					}
					else
					{
						continue;
					}
				}
				break;
			}
			if (errorFired)	return;
			//	Check if not readonly composite table view may store editable data:
			//	at least child table view should have one to many relation to a table view that has not readonly fields.
			//	All is done as table views are ordered properly now.
			for (i = 0; i < diagram.TableViews.Count; i++)
			{
				TableView tv = diagram.TableViews[i];
				// Only the first parent relation of each view is examined.
				if (tv.Parents.Count == 0)	continue;	//	This branch is no mistake - first tv has no parents.
				if (definition.CompositeTable.ReadOnly)	continue;
				ViewRelation pr = tv.Parents[0];
				if (pr.Cardinality != RelationCardinalityEnum.OneToMany)	continue;
				SimpleRelation sr = pr.Relation as SimpleRelation;
				if (sr == null)										continue;
				TableView parentTv = pr.Parent;
				if (parentTv == null)									continue;
				if (parentTv.ReadOnly)									continue;
				bool atLeastOneParentFieldReferencedInCompTable = false;
				// The check looks for a parent join field that is editable at every level: the
				// table field, the matching field of the parent view, and the composite table
				// field mapped to that view field. Any null or read-only link skips that join.
				for (int j = 0; j < sr.Joins.Count; j++)
				{
					TableField tf = sr.Joins[j].ParentField;
					if (tf == null || tf.ReadOnly)						continue;
					TableViewField tfv = null;
					for (int j1 = 0; j1 < parentTv.Fields.Count; j1++)
					{
						if (parentTv.Fields[j1].TableField == tf)
						{	tfv = parentTv.Fields[j1];	break;	}
					}
					if (tfv == null)									continue;
					CompositeTableField tfc = null;
					for (int j1 = 0; j1 < definition.CompositeTable.Fields.Count; j1++)
					{
						CompositeTableField ctf = (CompositeTableField)definition.CompositeTable.Fields[j1];
						if (ctf.TableViewField== tfv)	{	tfc = ctf;	break;	}
					}
					if (tfc == null || tfc.ReadOnly)					continue;
					atLeastOneParentFieldReferencedInCompTable = true;
					break;
				}
				if (atLeastOneParentFieldReferencedInCompTable)
				{
					// An editable parent key in a non-read-only composite table is accepted only
					// when the relation enforces constraints and cascades updates.
					if (!sr.EnforceConstraints || sr.UpdateCascadeRule != ReferentialIntegrityRuleEnum.Cascade)
					{
						AddError(SchemaMessages.SchRes_CompositeTableIsNotReadonly, definition.CompositeTable, sr);
					}
				}
			}
		}
		/// <summary>
		/// Checks if joins of two relations reference the same fields, in the same or in the reverse direction.
		/// </summary>
		/// <param name="relation1">First relation to be compared.</param>
		/// <param name="relation2">Second relation to be compared.</param>
		/// <returns>True if relations are equal.</returns>
		internal bool	JoinsMatch(SimpleRelation relation1, SimpleRelation relation2)
		{
			//	Try to find parent and child in other relation.
			if (relation1.Joins.Count != relation2.Joins.Count || relation1.Joins.Count == 0)	return false;
			//	Collections to be compared must be sorted.
			ArrayList relation1Col2 = new ArrayList();
			ArrayList relation2Col2 = new ArrayList();
			ArrayList relation1Col3 = new ArrayList();
			ArrayList relation2Col3 = new ArrayList();
			// Each side is reduced to "Table.Field" strings, sorted, and concatenated, so join
			// order does not matter. A field with no table gives ".Field". Null fields are left
			// out.
			string	relation1Col2str = "";
			string	relation2col2str = "";
			string	relation1Col3str = "";
			string	relation2Col3str = "";
			for (int i = 0; i < relation1.Joins.Count; i++)
			{
				if (relation1.Joins[i].ParentField != null)
				{
					TableField tf = relation1.Joins[i].ParentField;
					relation1Col2.Add((tf.Table != null ? tf.Table.Name : "") + "." + tf.Name);
				}
				if (relation1.Joins[i].ChildField != null)
				{
					TableField tf = relation1.Joins[i].ChildField;
					relation2Col2.Add((tf.Table != null ? tf.Table.Name : "") + "." + tf.Name);
				}
				if (relation2.Joins[i].ParentField != null)
				{
					TableField tf = relation2.Joins[i].ParentField;
					relation1Col3.Add((tf.Table != null ? tf.Table.Name : "") + "." + tf.Name);
				}
				if (relation2.Joins[i].ChildField != null)
				{
					TableField tf = relation2.Joins[i].ChildField;
					relation2Col3.Add((tf.Table != null ? tf.Table.Name : "") + "." + tf.Name);
				}
			}
			relation1Col2.Sort();
			relation2Col2.Sort();
			relation1Col3.Sort();
			relation2Col3.Sort();
			for (int i = 0; i < relation1Col2.Count; i++)
			{
				relation1Col2str += relation1Col2[i];
			}
			for (int i = 0; i < relation2Col2.Count; i++)
			{
				relation2col2str += relation2Col2[i];
			}
			for (int i = 0; i < relation1Col3.Count; i++)
			{
				relation1Col3str += relation1Col3[i];
			}
			for (int i = 0; i < relation2Col3.Count; i++)
			{
				relation2Col3str += relation2Col3[i];
			}
			//	Join collections.
			if ((relation1Col2str == relation1Col3str && relation2col2str == relation2Col3str)
				|| (relation1Col2str == relation2Col3str && relation2col2str == relation1Col3str))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Checks if two relations are simple relations with matching joins.
		/// </summary>
		/// <param name="relation1">First relation to be compared.</param>
		/// <param name="relation2">Second relation to be compared.</param>
		/// <returns>True if relations are equal.</returns>
		internal bool	RelationsMatch(Relation relation1, Relation relation2)
		{
			// Only two simple relations can match. Any other relation type is never reported as a
			// duplicate.
			return (relation1 is SimpleRelation && relation2 is SimpleRelation &&
				JoinsMatch((SimpleRelation)relation1, (SimpleRelation)relation2));
		}
		#endregion

		#region Properties
		/// <summary>
		/// Error objects collection.
		/// </summary>
		internal ArrayList ErrorParams
		{
			get
			{
				// This returns the live list. It is rebuilt in place by Validate.
				return m_errorParams;
			}
		}
		/// <summary>
		/// Error codes collection.
		/// </summary>
		internal ArrayList ErrorCodes
		{
			get
			{
				return m_errorCodes;
			}
		}
		/// <summary>
		/// Schema object, where there is an issue.
		/// </summary>
		internal ArrayList ErrorObjects
		{
			get
			{
				return m_errorObjects;
			}
		}
		/// <summary>
		/// Error count.
		/// </summary>
		public int ErrorCount
		{
			get
			{
				return m_errorCount;
			}
		}
		/// <summary>
		/// Warning count.
		/// </summary>
		public int WarningCount
		{
			get
			{
				return m_warningCount;
			}
		}
		#endregion
	}
}
