using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections;

namespace C1.Data.SchemaObjects {
	/// <summary>
	/// Implements logic for ISchemaManager - a set of operations
	/// on the data, to work together properly.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1DataSchemaManager : ISchemaManager
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public C1DataSchemaManager()
		{

		}

		/// <summary>
		/// Dirty the schema.
		/// </summary>
		/// <param name="schema">The schema to dirty.</param>
		public void Dirty(Schema schema)
		{
			// Null schema is ignored. Otherwise the schema is marked modified before the designer
			// redraws, so the redraw already sees the dirty state.
			if (schema != null)
			{
				schema.IsModified = true;
				if (schema.Designer != null)
					schema.Designer.ResetDirty();
			}
		}

		#region ISchemaManager Members

		#region Entities
		/// <summary>
		/// Callback which is executed when Entities insertion is completed.
		/// </summary>
		/// <param name="e">Inserted item.</param>
		public void EntitiesInsertComplete(Table e)
		{
			// A table that no longer belongs to a schema has nothing to update and no designer to
			// notify.
			Schema schema = e.Schema;
			if (schema == null)
				return;

			if (schema.Designer != null)
				schema.Designer.OnEntityInserted(e);
		}

		/// <summary>
		/// Callback which is executed when removal of Entities is completed.
		/// </summary>
		/// <param name="e">Removed item.</param>
		public void EntitiesRemoveComplete(Table e)
		{
			// The table is already out of the schema's table list here. Every object that still
			// points at it is detached before the designer is told to drop it.
			Schema schema = e.Schema;
			if (schema == null)
				return;

			// A simple table can be referenced by composite definitions, data set views and
			// relation joins. A composite table can only be referenced by data set views and
			// composite relations. The two branches clean up these different sets.
			if (e is SimpleTable)
			{
				for (int i = 0; i < schema.Tables.Count; i++)
				{
					if (schema.Tables[i] is CompositeTable)
					{
						CompositeTable ct = schema.Tables[i] as CompositeTable;
						if (ct.CompositeTableDef != null)
						{
							// Views in composite definitions are kept in place but emptied and
							// unbound. Composite fields that pointed at them are not removed in
							// this step.
							for (int j = 0; j < ct.CompositeTableDef.TableViews.Count; j++)
							{
								if (ct.CompositeTableDef.TableViews[j].Table == e)
								{
									ct.CompositeTableDef.TableViews[j].Fields.Clear();
									ct.CompositeTableDef.TableViews[j].Table = null;
								}
							}
						}
					}
				}
				for (int i = 0; i < schema.DataSetDefs.Count; i++)
				{
					Diagram dataSetDef = schema.DataSetDefs[i];
					// The index moves on only when there is no match. A matching view is unbound
					// in place, so on the next pass its Table is null and it falls through to the
					// increment. Each view is visited at most twice.
					for (int j = 0; j < dataSetDef.TableViews.Count; )
					{
						if (dataSetDef.TableViews[j].Table == e)
						{
							TableView tableView = dataSetDef.TableViews[j];
							tableView.Fields.Clear();
							tableView.Table = null;
						}
						else
							j++;
					}
				}

				for (int i = 0; i < schema.Relations.Count; i++)
				{
					Relation r = schema.Relations[i];
					if (r is SimpleRelation)
					{
						SimpleRelation rel = (SimpleRelation)r;
						// The scan restarts after each removal because RemoveAt shifts the later
						// joins down. Any join that touches the removed table on either side is
						// deleted, not just cleared.
						bool again = true;
						while (again)
						{
							again = false;
							for (int j = 0; j < rel.Joins.Count; j++)
							{
								if ((rel.Joins[j].ParentField != null && rel.Joins[j].ParentField.Table == e) ||
									(rel.Joins[j].ChildField != null && rel.Joins[j].ChildField.Table == e))
								{
									rel.Joins.RemoveAt(j);
									again = true;
									break;
								}
							}
						}
					}
					else
					{
						// Any relation that is not a SimpleRelation is cast to CompositeRelation.
						// Only those two kinds are expected here.
						CompositeRelation rel = (CompositeRelation)r;
						if (rel.ParentTableView != null && rel.ParentTableView.Table == e)
							rel.ParentTableView = null;
						if (rel.ChildTableView != null && rel.ChildTableView.Table == e)
							rel.ChildTableView = null;
					}
					// This runs for both relation kinds, so the relation object stays in the
					// schema with a missing end instead of being removed.
					if (r.Parent == e)
						r.Parent = null;
					if (r.Child == e)
						r.Child = null;
				}
			}
			else if (e is CompositeTable)
			{
				for (int i = 0; i < schema.DataSetDefs.Count; i++)
				{
					Diagram dataSetDef = schema.DataSetDefs[i];
					for (int j = 0; j < dataSetDef.TableViews.Count; )
					{
						if (dataSetDef.TableViews[j].Table == e)
						{
							TableView tableView = dataSetDef.TableViews[j];
							tableView.Fields.Clear();
							tableView.Table = null;
						}
						else
							j++;
					}
				}

				for (int i = 0; i < schema.Relations.Count; i++)
				{
					Relation r = schema.Relations[i];
					if (r is CompositeRelation)
					{
						CompositeRelation rel = (CompositeRelation)r;
						// For a composite relation the end table and its table view are cleared
						// together, so neither is left pointing at the removed table.
						if (rel.Child == e)
						{
							rel.Child = null;
							rel.ChildTableView = null;
						}
						if (rel.Parent == e)
						{
							rel.Parent = null;
							rel.ParentTableView = null;
						}
					}
				}
			}

			// The designer is notified last, after all references are detached, so it never
			// redraws links to the removed table.
			if (schema.Designer != null)
				schema.Designer.OnEntityRemoved(e);
		}

		/// <summary>
		/// Callback which is executed when entity name change is completed.
		/// </summary>
		/// <param name="e">Entity with new name.</param>
		public void EntityNameChangeComplete(Table e)
		{
			Schema schema = e.Schema;
			if (schema == null)
				return;

			if (schema.Designer != null)
				schema.Designer.OnEntityNameChanged(e);
		}
		#endregion

		#region Entity fields
		/// <summary>
		/// Callback which is executed when Fields insertion is completed.
		/// </summary>
		/// <param name="f">Inserted item.</param>
		public void EntityFieldsInsertComplete(TableField f)
		{
			// A field that is not attached to a table in a schema produces no updates and no
			// designer call.
			if(f.Table == null || f.Table.Schema == null)
				return;

			Schema schema = f.Table.Schema;

			// Only base table fields are mirrored. Each view over the field's table in every
			// composite definition gets a view field with the same name that references the new
			// field. Composite fields themselves are never mirrored.
			if(!(f is CompositeTableField))
			{
				for(int i = 0; i < schema.Tables.Count; i++)
				{
					if(schema.Tables[i] is CompositeTable)
					{
						CompositeTable composite = (CompositeTable)schema.Tables[i];
						for(int j = 0; j < composite.CompositeTableDef.TableViews.Count; j++)
						{
							TableView tableView = (TableView)composite.CompositeTableDef.TableViews[j];
							if(tableView.Table == f.Table)
							{
								// The view field is constructed with the view as its owner. Name
								// and TableField are set afterwards.
								TableViewField newField = new TableViewField(tableView);
								newField.Name = f.Name;
								newField.TableField = f;
							}
						}
					}
				}
			}

			if(schema.Designer != null)
				schema.Designer.OnFieldInserted(f);
		}

		/// <summary>
		/// Callback which is executed when removal of Fields is completed.
		/// </summary>
		/// <param name="f">Removed item.</param>
		public void EntityFieldsRemoveComplete(TableField f)
		{
			if(f.Table == null || f.Table.Schema == null)
				return;

			Schema schema = f.Table.Schema;

			// Composite references are cleaned up only for database table fields. Other field
			// kinds skip straight to data set views and joins.
			if(f is DbTableField)
			{
				for(int i = 0; i < schema.Tables.Count; i++)
				{
					if(schema.Tables[i] is CompositeTable)
					{
						CompositeTable composite = (CompositeTable)schema.Tables[i];

						// Composite fields go first, while their view field still references f, so
						// the match can still be made. After that the view fields themselves are
						// removed.
						for(int j = 0; j < composite.Fields.Count; )
						{
							CompositeTableField compositeField = (CompositeTableField)composite.Fields[j];
							if(compositeField.TableViewField != null && compositeField.TableViewField.TableField == f)
							{
								composite.Fields.RemoveAt(j);
								continue;
							}
							j++;
						}

						for(int j = 0; j < composite.CompositeTableDef.TableViews.Count; j++)
						{
							TableView tableView = (TableView)composite.CompositeTableDef.TableViews[j];
							// In each composite view only the first view field that references f
							// is removed. Data set views below remove every match.
							for(int k = 0; k < tableView.Fields.Count; k++)
							{
								if(tableView.Fields[k].TableField == f)
								{
									tableView.Fields.RemoveAt(k);
									break;
								}
							}
						}
					}
				}
			}

			// This runs for any field kind. Every view field in every data set that references f
			// is removed, and the index does not move after a removal.
			for(int i = 0; i < schema.DataSetDefs.Count; i++)
			{
				for(int j = 0; j < schema.DataSetDefs[i].TableViews.Count; j++)
				{
					TableView tableView = (TableView)schema.DataSetDefs[i].TableViews[j];
					for(int k = 0; k < tableView.Fields.Count; )
					{
						if(tableView.Fields[k].TableField == f)
						{
							tableView.Fields.RemoveAt(k);
							continue;
						}
						k++;
					}
				}
			}

			for(int i = 0; i < schema.Relations.Count; i++)
			{
				Relation r = schema.Relations[i];
				if(!(r is CompositeRelation))
				{
					SimpleRelation simpleR = (SimpleRelation)r;
					// Unlike table removal, the joins are kept here. Only the side that referenced
					// f is set to null, so the relation keeps its join count.
					for(int j = 0; j < simpleR.Joins.Count; j++)
					{
						JoinCondition join = simpleR.Joins[j];
						if(join.ChildField == f)
							join.ChildField = null;
						if(join.ParentField == f)
							join.ParentField = null;
					}
				}
			}

			if(schema.Designer != null)
				schema.Designer.OnFieldRemoved(f);
		}

		/// <summary>
		/// Callback which is executed when Fields removal is completed on clear operation.
		/// </summary>
		/// <param name="t">Cleared item.</param>
		public void EntityFieldsClearComplete(Table t)
		{
			// This runs after a table's fields are cleared. It mirrors EntityFieldsRemoveComplete
			// for every field of t at once and matches by owning table instead of by field.
			Schema schema = t.Schema;
			if(schema == null)
				return;
			for(int i = 0; i < schema.Tables.Count; i++)
			{
				if(schema.Tables[i] is CompositeTable)
				{
					CompositeTable composite = (CompositeTable)schema.Tables[i];

					for(int j = 0; j < composite.Fields.Count; )
					{
						CompositeTableField compositeField = (CompositeTableField)composite.Fields[j];
						if(compositeField.TableViewField != null && compositeField.TableViewField.TableField != null
							&& compositeField.TableViewField.TableField.Table == t)
						{
							composite.Fields.RemoveAt(j);
							continue;
						}
						j++;
					}

					for(int j = 0; j < composite.CompositeTableDef.TableViews.Count; j++)
					{
						TableView tableView = (TableView)composite.CompositeTableDef.TableViews[j];
						// The composite views over t stay bound to t but lose all their fields.
						// Composite fields that pointed at them were removed just above.
						if(tableView.Table == t)
							tableView.Fields.Clear();
					}
				}
			}

			for(int i = 0; i < schema.DataSetDefs.Count; i++)
			{
				for(int j = 0; j < schema.DataSetDefs[i].TableViews.Count; j++)
				{
					TableView tableView = (TableView)schema.DataSetDefs[i].TableViews[j];
					if(tableView.Table == t)
					{
						tableView.Fields.Clear();
					}
				}
			}

			for(int i = 0; i < schema.Relations.Count; i++)
			{
				Relation r = schema.Relations[i];
				if(!(r is CompositeRelation))
				{
					SimpleRelation simpleR = (SimpleRelation)r;
					for(int j = 0; j < simpleR.Joins.Count; j++)
					{
						JoinCondition join = simpleR.Joins[j];
						// The null checks are needed because earlier removals may already have set
						// a join side to null.
						if (join.ChildField != null && join.ChildField.Table == t)
							join.ChildField = null;
						if (join.ParentField != null && join.ParentField.Table == t)
							join.ParentField = null;
					}
				}
			}

			if(schema.Designer != null)
				schema.Designer.OnEntityCleared(t);
		}

		/// <summary>
		/// Callback which is executed when field name chage is completed.
		/// </summary>
		/// <param name="f">Field with changed name.</param>
		/// <param name="oldName">Old name of the field.</param>
		public void FieldNameChangeComplete(Field f, string oldName)
		{
			Schema schema = null;

			// A view field only propagates a rename when its view sits in a data set diagram. A
			// view field of a composite definition gets no schema here, so the method returns
			// without notifying the designer.
			if(f is TableViewField)
			{
				TableViewField viewField = ((TableViewField)f);
				if (viewField.TableView != null && viewField.TableView.Diagram != null)
				{
				    if (viewField.TableView.Diagram is DataSetDef)
				        schema = viewField.TableView.Diagram.Schema;
				}
			}
			else if(((TableField)f).Table != null)
				schema = ((TableField)f).Table.Schema;

			if(schema == null)
				return;

			// Copies the new name onto every composite view field that references f. Names of
			// composite fields and data set view fields are handled by ReassignRefFieldNames
			// instead.
			if(!(f is CompositeTableField))
			{
				for(int i = 0; i < schema.Tables.Count; i++)
				{
					if(schema.Tables[i] is CompositeTable)
					{
						CompositeTable composite = (CompositeTable)schema.Tables[i];

						for(int j = 0; j < composite.CompositeTableDef.TableViews.Count; j++)
						{
							TableView tableView = (TableView)composite.CompositeTableDef.TableViews[j];
							for(int k = 0; k < tableView.Fields.Count; k++)
							{
								TableViewField viewField = tableView.Fields[k];
								if(viewField.TableField == f)
								{
									viewField.Name = f.Name;
								}
							}
						}
					}
				}
			}

			if(schema.Designer != null)
				schema.Designer.OnFieldNameChanged(f, oldName);
		}

		/// <summary>
		/// Callback which is executed when TableField PrimaryKey change is completed.
		/// </summary>
		/// <param name="f">TableField with changed PrimaryKey item.</param>
		public void TableFieldPrimaryKeyChangeComplete(TableField f)
		{
			// The table and schema are checked for null up front. Either being missing means there
			// is nothing to update.
			Table t = f.Table;
			if(t == null)
				return;
			Schema schema = t.Schema;
			if(schema == null)
				return;

			for (int i = 0; i < schema.Tables.Count; i++)
			{
				if (schema.Tables[i] is CompositeTable)
				{
					CompositeTable compTable = (CompositeTable)schema.Tables[i];
					CompositeTableDef compositeDef = compTable.CompositeTableDef;
					// Fields are only added when f becomes a primary key. Clearing the flag does
					// not remove anything in this first pass.
					if (f.PrimaryKey)
					{
						for (int j = 0; j < compositeDef.TableViews.Count; j++)
						{
							if (compositeDef.TableViews[j].Table == f.Table)
							{ 
							    TableViewField field = null;

								TableView tableView = compositeDef.TableViews[j];
								for (int k = 0; k < tableView.Fields.Count; k++)
								{
									if (tableView.Fields[k].TableField == f)
									{
										field = tableView.Fields[k];
										break;
									}
								}
								
								bool found = false;
								for (int k = 0; k < compTable.Fields.Count; k++)
								{
									CompositeTableField compField = (CompositeTableField)compTable.Fields[k];
									if (compField.TableViewField == field)
									{
										found = true;
										break;
									}
								}

								// A composite field is created only if none already exposes this
								// view field, and only if the view field is a primary key not
								// hidden by a relation join.
								if (!found && field != null && IsFreePrimaryKeyField(field))
								{
									// The name starts from the view field's name. If that name is
									// taken in the composite table, GetUniqueName picks an
									// alternative built on the name followed by "_".
									CompositeTableField compField = new CompositeTableField(compTable, Schema.GetUniqueName(compTable.Fields, field.Name + "_", field.Name));
									compField.TableViewField = field;
								}
							}
						}
					}
				}
			}

			for (int i = 0; i < schema.DataSetDefs.Count; i++)
			{
				DataSetDef def = (DataSetDef)schema.DataSetDefs[i];
				
				for (int j = 0; j < def.TableViews.Count; j++)
				{
					TableView tableView = (TableView)def.TableViews[j];

					Table table = tableView.Table;

					// Data set views of composite tables get a view field for the composite field
					// that wraps f, but only while that field is a free primary key.
					if (table is CompositeTable)
					{
						bool found = false;
						CompositeTableField field = null; 

						CompositeTable compTable = (CompositeTable)table;
						for (int k = 0; k < compTable.Fields.Count; k++)
						{
							CompositeTableField compField = (CompositeTableField)compTable.Fields[k];
							if (compField.TableViewField != null && compField.TableViewField.TableField == f)
							{
								found = true;
								field = compField;
								break;
							}
						}

                        if (found)
                        {
                            if (IsFreePrimaryKeyField(field))
                            {
                                bool fieldFound = false;
                                for (int k = 0; k < tableView.Fields.Count; k++)
                                {
                                    TableViewField tableField = tableView.Fields[k];
                                    if (tableField.TableField == field)
                                    {
                                        fieldFound = true;
                                        break;
                                    }
                                }
                                if (!fieldFound)
                                {
                                    TableViewField tableField = new TableViewField(tableView);
                                    tableField.TableField = field;
                                    tableField.Name = Schema.GetUniqueName(tableView.Fields, field.Name + "_", field.Name);
                                }
                            }
                        }
					}
					else if (table == f.Table && f.PrimaryKey && !schema.IsExpress)
					{
						bool found = false;
						for (int k = 0; k < tableView.Fields.Count; k++)
						{
							if (tableView.Fields[k].TableField == f)
							{
								found = true;
								break;
							}
						}

						if (!found)
						{
							var tableField = new TableViewField(tableView);
							// The new field is passed to GetUniqueName, presumably so its own name
							// does not count as a clash. TableField is assigned only after the
							// name is chosen.
							tableField.Name = Schema.GetUniqueName(tableView.Fields, f.Name + "_", f.Name, tableField);
							tableField.TableField = f;
						}
					}
				}
			}
			if(f.Table != null && f.Table.Schema != null && f.Table.Schema.Designer != null)
				f.Table.Schema.Designer.OnFieldChanged(f);
		}
		/// <summary>
		/// Callback which is executed when ComplexEntityField diagram entity field change is completed.
		/// </summary>
		/// <param name="f">Changed item.</param>
		public void ComplexEntityFieldDiagramEntityFieldChangeComplete(TableField f)
		{
			if(f.Table == null)
				return;
			Schema schema = f.Table.Schema;
			if(schema == null)
				return;

			// This is done only for primary keys. Every data set view of the field's table is made
			// to contain a view field for f, so keys are always shown.
			if(f.PrimaryKey)
			{	
				for (int i = 0; i < schema.DataSetDefs.Count; i++)
				{
					DataSetDef def = (DataSetDef)schema.DataSetDefs[i];
				
					for (int j = 0; j < def.TableViews.Count; j++)
					{
						TableView tableView = (TableView)def.TableViews[j];

						if (tableView.Table == f.Table)
						{
							bool found = false;
							for (int k = 0; k < tableView.Fields.Count; k++)
							{
								if (tableView.Fields[k].TableField == f)
								{
									found = true;
									break;
								}
							}

							if (!found)
							{
								TableViewField newField = new TableViewField(tableView);
								newField.Name = Schema.GetUniqueName(tableView.Fields, f.Name + "_", f.Name);
								newField.TableField = f;
							}
						}
					}
				}
			}

			if(schema.Designer != null)
				schema.Designer.OnFieldChanged(f);
		}
		#endregion

		#region Diagram
        /// <summary>
        /// Callback which is executed when Diagram insertion is completed.
        /// </summary>
        /// <param name="d">Inserted item.</param>
        public void DiagramsInsertComplete(Diagram d)
        {
            // Composite table definitions are diagrams owned by their composite table and are
            // never given to the designer as diagrams of their own. The same rule applies on
            // removal.
            if (d is CompositeTableDef)
                return;

            Schema schema = d.Schema;
            if (schema == null)
                return;

            if (schema.Designer != null)
                schema.Designer.OnDiagramInserted(d);
        }

        /// <summary>
        /// Callback which is executed when removal of diagrams is completed.
        /// </summary>
        /// <param name="d">Removed item.</param>
        public void DiagramsRemoveComplete(Diagram d)
        {
            if (d is CompositeTableDef)
                return;

            Schema schema = d.Schema;
            if (schema == null)
                return;

            if (schema.Designer != null)
                schema.Designer.OnDiagramRemoved(d);
        }


        /// <summary>
        /// Callback which is executed when diagram name changing is completed.
        /// </summary>
        /// <param name="d">Diagram which name has been changed.</param>
        public void DiagramNameChangeComplete(Diagram d)
		{
			Schema schema = d.Schema;
			if(schema != null && schema.Designer != null)
				schema.Designer.OnDiagramNameChanged(d);
		}

		/// <summary>
		/// Callback which is executed when Diagram Entity insertion is completed.
		/// </summary>
		/// <param name="de">Inserted item.</param>
		public void DiagramEntitiesInsertComplete(TableView de)
		{
			// A view not attached to a diagram is ignored.
			if(de.Diagram == null)
				return;

			// When a bound view is added to a composite definition, each of its free primary key
			// fields is exposed as a new composite field. Hidden related keys are skipped.
			if(de.Table != null && de.Diagram is CompositeTableDef)
			{
				CompositeTable t = ((CompositeTableDef)de.Diagram).CompositeTable;
				for(int i = 0; t != null && i < de.Fields.Count; i++)
				{
					if(IsFreePrimaryKeyField(de.Fields[i]))
					{
						CompositeTableField newField = new CompositeTableField(t, Schema.GetUniqueName(t.Fields, de.Fields[i].Name + "_", de.Fields[i].Name));
						newField.TableViewField = de.Fields[i];
					}
				}
			}

			Schema schema = null;
			// The schema is taken from the data set diagram directly. For a composite definition
			// it comes through the owning composite table, which may be null, and then the
			// designer is not called.
			if(de.Diagram is DataSetDef)
				schema = de.Diagram.Schema;
			else
			{
				Diagram diagram = de.Diagram;
				CompositeTable table = ((CompositeTableDef)diagram).CompositeTable;
				if(table != null)
					schema = table.Schema;
			}

			if(schema != null && schema.Designer != null)
				schema.Designer.OnTableViewInserted(de);
		}

		/// <summary>
		/// Callback which is executed when removal of Diagram Entities is completed.
		/// </summary>
		/// <param name="de">Removed item.</param>
		public void DiagramEntitiesRemoveComplete(TableView de)
		{
			if(de.Diagram == null)
				return;

			// first step: remove all view relations with removed table view
			for(int i = 0; i < de.Diagram.ViewRelations.Count; )
			{
				ViewRelation r = de.Diagram.ViewRelations[i];
				if(r.Parent != null && r.Parent.Equals(de))
					de.Diagram.ViewRelations.RemoveAt(i);
				else if(r.Child != null && r.Child.Equals(de))
					de.Diagram.ViewRelations.RemoveAt(i);
				else
					i++;
			}

			Schema schema = null;
			// second step: if table view is from composite table 
			// process removal of referenced fields from the composite table
			if(de.Diagram is DataSetDef)
				schema = de.Diagram.Schema;
			else
			{
				Diagram d = de.Diagram;
				CompositeTable table = ((CompositeTableDef)d).CompositeTable;
				if(table != null)
					schema = table.Schema;

				// The scan restarts after each removal, so every composite field that referenced
				// any field of the removed view is deleted.
				bool removed = table != null;
				while(removed)
				{
					removed = false;
					// This loop runs only when the definition has a composite table, as the
					// schema lookup above also checks for null.
					for(int i = 0; i < table.Fields.Count; i++)
					{
						CompositeTableField cf = ((CompositeTableField)table.Fields[i]);
						if(cf.TableViewField != null && cf.TableViewField.TableView == de)
						{
							table.Fields.RemoveAt(i);
							removed = true;
							break;
						}
					}
				}
			}

			if(schema != null && schema.Designer != null)
				schema.Designer.OnTableViewRemoved(de);
		}

		/// <summary>
		/// Callback which is executed when Diagram Relationship insertion is completed.
		/// </summary>
		/// <param name="dr">Inserted item.</param>
		public void DiagramRelationshipsInsertComplete(ViewRelation dr)
		{
			if(dr.Diagram == null)
				return;
			Schema schema = null;
			if(dr.Diagram is DataSetDef)
				schema = dr.Diagram.Schema;
			else
			{
				Diagram d = dr.Diagram;
				CompositeTable table = ((CompositeTableDef)d).CompositeTable;
				if(table != null)
					schema = table.Schema;
			}

			if(schema != null && schema.Designer != null)
				schema.Designer.OnViewRelationInserted(dr);
		}

		/// <summary>
		/// Callback which is executed when removal of Diagram Relationships is completed.
		/// </summary>
		/// <param name="dr">Removed item.</param>
		public void DiagramRelationshipsRemoveComplete(ViewRelation dr)
		{
			if(dr.Diagram == null)
				return;
			Schema schema = null;
			if(dr.Diagram is DataSetDef)
				schema = dr.Diagram.Schema;
			else
			{
				// Removing a view relation can turn fields that were hidden back into free primary
				// keys. Both ends are re-evaluated so the composite table exposes them again.
				CheckFreePrimaries(dr.Parent);
				CheckFreePrimaries(dr.Child);
				Diagram d = dr.Diagram;
				CompositeTable table = ((CompositeTableDef)d).CompositeTable;
				if (table != null)
					schema = table.Schema;
			}

			if(schema != null && schema.Designer != null)
				schema.Designer.OnViewRelationRemoved(dr);
		}

		/// <summary>
		/// Callback which is executed when ViewRelation Relation change is completed.
		/// </summary>
		/// <param name="rel">ViewRelation with new Relation.</param>
		public void ViewRelationRelationChangeComplete(ViewRelation rel)
		{
			if(rel.Relation == null || rel.Diagram == null)
				return;
			Schema schema = null;
			if(rel.Diagram is DataSetDef)
				schema = rel.Diagram.Schema;
			else
			{
				// A different relation can change which join fields are hidden, so both ends are
				// re-evaluated.
				CheckFreePrimaries(rel.Parent);
				CheckFreePrimaries(rel.Child);
				Diagram d = rel.Diagram;
				CompositeTable table = ((CompositeTableDef)d).CompositeTable;
				if(table != null)
					schema = table.Schema;
			}

			if(schema != null && schema.Designer != null)
				schema.Designer.OnViewRelationChanged(rel);
		}

		/// <summary>
		/// Callback which is executed when ViewRelation Parent change is completed.
		/// </summary>
		/// <param name="vr">Changed item.</param>
		public void ViewRelationParentChangeComplete(ViewRelation vr)
		{
			// Only composite definitions hold free primary keys, so only they need a recheck. Data
			// set diagrams are not touched and the designer is not notified.
			if(vr.Diagram is CompositeTableDef)
			{
				CheckFreePrimaries(vr.Parent);
				CheckFreePrimaries(vr.Child);
			}
		}

		/// <summary>
		/// Callback which is executed when ViewRelation Child change is completed.
		/// </summary>
		/// <param name="vr">Changed item.</param>
		public void ViewRelationChildChangeComplete(ViewRelation vr)
		{
			if(vr.Diagram is CompositeTableDef)
			{
				CheckFreePrimaries(vr.Parent);
				CheckFreePrimaries(vr.Child);
			}
		}
		
		/// <summary>
		/// Checks free primaries for specified table view.
		/// Used by other functions.
		/// </summary>
		/// <param name="tv">Table view to check.</param>
		protected virtual void CheckFreePrimaries(TableView tv)
		{
			if(tv == null)
				return;
			Schema schema = null;
			// Views outside composite definitions are ignored entirely. The hidden fields must be
			// removed before free keys are added, so a field changes state in one call.
			if(tv.Diagram is CompositeTableDef)	//if diagram is part of composite table
			{
				CompositeTable table = ((CompositeTableDef)tv.Diagram).CompositeTable;
				if(table == null)
					return;
				schema = table.Schema;
				// check if at least one field in table view is hidden related field
				for(int i = 0; i < tv.Fields.Count; i++)
				{
					// A hidden related field is covered by a relation join and must not be
					// exposed. Every composite field that wraps it is deleted.
					if(IsHiddenRelatedField(tv.Fields[i]))
					{
						// remove fields related to TableViewField
						for(int j = 0; j < table.Fields.Count; )
						{
							CompositeTableField ctf = (CompositeTableField)table.Fields[j];
							if(ctf.TableViewField == tv.Fields[i])
							{
								table.Fields.RemoveAt(j);
								continue;
							}
							j++;
						}
					}
				}

				// now add added free primary key to composite table
				for(int i = 0; i < tv.Fields.Count; i++)
				{
					// Any free key that is not yet wrapped gets a new composite field. Existing
					// fields are left alone, so calling this repeatedly adds no duplicates.
					bool isFreePrimary = IsFreePrimaryKeyField(tv.Fields[i]);
					if(isFreePrimary)
					{
						bool found = false;
						for(int j = 0; j < table.Fields.Count; j++)
						{
							CompositeTableField ctf = (CompositeTableField)table.Fields[j];
							if(ctf.TableViewField == tv.Fields[i])
							{
								found = true;
								break;
							}
						}
						if(!found)
						{
							CompositeTableField ctf = new CompositeTableField(table, Schema.GetUniqueName(table.Fields, tv.Fields[i].Name + "_", tv.Fields[i].Name));
							ctf.TableViewField = tv.Fields[i];
						}
					}
				}

				if(schema != null && schema.Designer != null)
					schema.Designer.OnTableViewChanged(tv);
			}
		}

		/// <summary>
		/// Callback which is executed when DiagramEntity name change is completed.
		/// </summary>
		/// <param name="de">The changed DiagramEntity.</param>
		public void DiagramEntityNameChangeComplete(TableView de)
		{
			if(de.Diagram == null)
				return;
			Schema schema = null;
			if(de.Diagram is DataSetDef)
				schema = de.Diagram.Schema;
			else
			{
				Diagram d = de.Diagram;
				CompositeTable table = ((CompositeTableDef)d).CompositeTable;
				if(table != null)
					schema = table.Schema;
			}

			if(schema != null && schema.Designer != null)
				schema.Designer.OnTableViewUpdated(de);
		}

		/// <summary>
		/// Callback which is executed when DiagramEntity entity change is completed.
		/// </summary>
		/// <param name="de">DiagramEntity with changed entity.</param>
		/// <param name="oldValue">Old entity (it can be removed from project).</param>
		public void DiagramEntityEntityDefChangeComplete(TableView de, Table oldValue)
		{
			if(de.Diagram == null)
				return;

			Schema schema = null;

			// remove view relations with the changed entity
			bool restart = true;
			// Only view relations that have a Relation are removed. Those without one stay
			// attached to the view.
			while(restart)
			{
				restart = false;
				for(int i = 0; i < de.Diagram.ViewRelations.Count; i++)
				{
					if(de.Diagram.ViewRelations[i].Parent == de || de.Diagram.ViewRelations[i].Child == de)
					{
						if(de.Diagram.ViewRelations[i].Relation != null)
						{
							de.Diagram.ViewRelations.RemoveAt(i);
							restart = true;
							break;
						}
					}
				}
			}

			// The fields are rebuilt from the new table before the composite fields are recreated,
			// so the new composite fields wrap the new view fields.
			de.RetrieveFields();

			// if part of composite table remove referenced fields for this table view
			if(de.Diagram is CompositeTableDef)
			{
				CompositeTable table = ((CompositeTableDef)de.Diagram).CompositeTable;

				if(table != null)
				{
					// Every composite field wrapping this view is dropped, then one is recreated for
					// each free primary key. Names may change as a result.
					for(int i = 0; i < table.Fields.Count; )
					{
						CompositeTableField field = (CompositeTableField)table.Fields[i];
						if(field.TableViewField != null && field.TableViewField.TableView == de)
						{
							table.Fields.RemoveAt(i);
							continue;
						}
						i++;
					}

					for(int i = 0; i < de.Fields.Count; i++)
					{
						if(IsFreePrimaryKeyField(de.Fields[i]))
						{
							CompositeTableField field = 
								new CompositeTableField(table, Schema.GetUniqueName(table.Fields, de.Fields[i].Name + "_", de.Fields[i].Name));
							field.TableViewField = de.Fields[i];
						}
					}

					schema = table.Schema;
				}
			}
			else
				schema = de.Diagram.Schema;

			if(schema != null && schema.Designer != null)
				schema.Designer.OnTableViewDesignChanged(de);
		}

		/// <summary>
		/// Callback which is executed when DiagramEntity Fields removal is completed.
		/// </summary>
		/// <param name="f">Removed item.</param>
		public void DiagramEntityFieldsRemoveComplete(TableViewField f)
		{
			TableView tv = f.TableView;
			if(tv == null)
				return;

			if(tv.Diagram is CompositeTableDef)
			{
				CompositeTableDef cDef = (CompositeTableDef)tv.Diagram;
				CompositeTable table = cDef.CompositeTable;

				// The scan restarts after each removal, so every composite field wrapping f is
				// removed.
				bool removed = true;
				while(removed)
				{
					removed = false;
					for(int i = 0; i < table.Fields.Count; i++)
					{
						CompositeTableField ctf = (CompositeTableField)table.Fields[i];
						if(ctf.TableViewField == f)
						{
							table.Fields.RemoveAt(i);
							removed = true;
							break;
						}
					}
				}
			}

			if(tv.Schema != null && tv.Schema.Designer != null)
				tv.Schema.Designer.OnTableViewFieldRemoved(f);
		}

		/// <summary>
		/// Callback which is executed when DiagramEntity Fields insertion is completed.
		/// </summary>
		/// <param name="f">Inserted item.</param>
		public void DiagramEntityFieldsInsertComplete(TableViewField f)
		{
			TableView tv = f.TableView;
			if(tv == null)
				return;

			if(tv.Schema != null && tv.Schema.Designer != null)
				tv.Schema.Designer.OnTableViewFieldInserted(f);
		}

		#endregion

		#region Relationships
		/// <summary>
		/// Callback which is executed when removal of relations is completed.
		/// </summary>
		/// <param name="r">Removed item.</param>
		public void RelationshipsRemoveComplete(Relation r)
		{
			// Removing a relation also removes the view relations that use it in composite
			// definitions and in data sets. Composite relations that wrap it lose their link, but
			// the composite relations themselves are kept.
			for (int j = 0; j < r.Schema.Tables.Count;j++ )
            {
				if (r.Schema.Tables[j] is CompositeTable)
				{
					CompositeTable ct = r.Schema.Tables[j] as CompositeTable;
					for(int i = 0; i < ct.CompositeTableDef.ViewRelations.Count;)
					{
						if (ct.CompositeTableDef.ViewRelations[i].Relation == r)
							ct.CompositeTableDef.ViewRelations.RemoveAt(i);
						else
							i++;
					}
				}
            }

			for(int j = 0; j < r.Schema.DataSetDefs.Count;j++ )
            {
				for(int i = 0; i < r.Schema.DataSetDefs[j].ViewRelations.Count;)
				{
					if (r.Schema.DataSetDefs[j].ViewRelations[i].Relation == r)
						r.Schema.DataSetDefs[j].ViewRelations.RemoveAt(i);
					else
						i++;
				}
            }

			if(r is SimpleRelation)
			{
				for (int j = 0; j < r.Schema.Relations.Count; j++)
				{
					if (r.Schema.Relations[j] is CompositeRelation)
					{
						CompositeRelation compRel = r.Schema.Relations[j] as CompositeRelation;
						if (compRel.SimpleRelation == r)
							compRel.SimpleRelation = null;
					}
				}
			}

			if (r.Schema != null && r.Schema.Designer != null)
				r.Schema.Designer.OnRelationRemoved(r);
		}

		/// <summary>
		/// Callback which is executed when relationships insertion is completed.
		/// </summary>
		/// <param name="r">Inserted item.</param>
		public void RelationshipsInsertComplete(Relation r)
		{
			if(r.Schema != null && r.Schema.Designer != null)
				r.Schema.Designer.OnRelationInserted(r);
		}

		/// <summary>
		/// Callback which is executed when relationship name change is completed.
		/// </summary>
		/// <param name="r">Relationship with new name.</param>
		public void RelationshipNameChangeComplete(Relation r)
		{
			if(r == null || r.Schema == null)
				return;

			if(r.Schema.Designer != null)
				r.Schema.Designer.OnRelationChanged(r);
		}

		/// <summary>
		/// Callback which is executed when relationship parent change is completed.
		/// </summary>
		/// <param name="r">Relationship with new parent.</param>
		public void RelationshipParentChangeComplete(Relation r)
		{
			if(r == null || r.Schema == null)
				return;

			if(r.Schema.Designer != null)
				r.Schema.Designer.OnRelationUpdated(r);
		}

		/// <summary>
		/// Callback which is executed when relationship child change is completed.
		/// </summary>
		/// <param name="r">Relationship with new child.</param>
		public void RelationshipChildChangeComplete(Relation r)
		{
			if(r == null || r.Schema == null)
				return;

			if(r.Schema.Designer != null)
				r.Schema.Designer.OnRelationDeleted(r);
		}

		/// <summary>
		/// Callback which is executed when removing of join condition is completed.
		/// </summary>
		/// <param name="join">Removed join condition.</param>
		public void RelationshipJoinsRemoveComplete(JoinCondition join)
		{
			if(join == null || join.Schema == null || join.Schema.Designer == null)
				return;

			join.Schema.Designer.OnJoinChanged(join);
		}

		/// <summary>
		/// Callback which is executed when relationship join parent field change is completed.
		/// </summary>
		/// <param name="join">Join condition for which parent field has been changed.</param>
		public void RelationshipJoinParentFieldChangeComplete(JoinCondition join)
		{
			HandleChangeJoinCondition(join);
		}

		/// <summary>
		/// Callback which is executed when relationship join child field change is completed.
		/// </summary>
		/// <param name="join">Join condition for which child field has been changed.</param>
		public void RelationshipJoinChildFieldChangeComplete(JoinCondition join)
		{
			HandleChangeJoinCondition(join);
		}

		private void HandleChangeJoinCondition(JoinCondition join)
		{
			// Changes made on a cloned join owner are ignored, so editing a copy does not touch
			// the live composite tables.
			if(join.Owner.IsClone)
				return;

			for(int i = 0; i < join.Schema.Tables.Count; i++)
			{
				if(join.Schema.Tables[i] is CompositeTable)
				{
					// A fresh list is kept for each composite table, so each view on either end of
					// a matching view relation is rechecked only once.
					ArrayList diagrams = new ArrayList();

					CompositeTable ct = join.Schema.Tables[i] as CompositeTable;
					for(int j = 0; j < ct.CompositeTableDef.ViewRelations.Count; j++)
					{
						ViewRelation vr = ct.CompositeTableDef.ViewRelations[j];
						if(ct.CompositeTableDef.ViewRelations[j].Relation == join.Owner.Relation)
						{
							if(diagrams.IndexOf(vr.Parent) < 0)
							{
								diagrams.Add(vr.Parent);
								CheckFreePrimaries(ct.CompositeTableDef.ViewRelations[j].Parent);
							}
							if(diagrams.IndexOf(vr.Child) < 0)
							{
								diagrams.Add(vr.Child);
								CheckFreePrimaries(ct.CompositeTableDef.ViewRelations[j].Child);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Connections
		/// <summary>
		/// Callback which is executed when Connection removal is completed.
		/// </summary>
		/// <param name="c">Removed item.</param>
		public void ConnectionsRemoveComplete(Connection c)
		{
			if(c == null || c.Schema == null)
				return;

			if(c.Schema.Designer != null)
				c.Schema.Designer.OnConnectionRemoved(c);
		}

		/// <summary>
		/// Callback which is executed when Connection insertion is completed.
		/// </summary>
		/// <param name="c">Inserted item.</param>
		public void ConnectionsInsertComplete(Connection c)
		{
			if(c == null || c.Schema == null)
				return;

			if(c.Schema.Designer != null)
				c.Schema.Designer.OnConnectionInserted(c);
			
		}

		/// <summary>
		/// Callback which is executed when connection name is changed.
		/// </summary>
		/// <param name="c">Changed item.</param>
		public void ConnectionNameChangeComplete(Connection c)
		{
			if(c == null || c.Schema == null)
				return;

			if(c.Schema.Designer != null)
				c.Schema.Designer.OnConnectionChanged(c);
		}
		#endregion

		#region Design time
		/// <summary>
		/// Callback which is executed when DesignTimeInfo change is completed.
		/// </summary>
		/// <param name="schemaObj">Item with changed DesignTimeInfo object.</param>
		public void DesignTimeInfoChangeComplete(object schemaObj)
		{
			Schema schema = null;
			if(schemaObj is TableView)
			{
				TableView tv = (TableView)schemaObj;
				if(tv.Diagram is DataSetDef)
					schema = tv.Diagram.Schema;
				else if(tv.Diagram is CompositeTableDef)
				{
					CompositeTable table = ((CompositeTableDef)tv.Diagram).CompositeTable;
					schema = table.Schema;
				}

				if(schema != null && schema.Designer != null)
					schema.Designer.OnTableViewDiagramChanged(tv);
			}
			else // table
			{
				Table t = (Table)schemaObj;
				schema = t.Schema;
				if(schema != null && schema.Designer != null)
					schema.Designer.OnEntityChanged(t);
			}
		}
		#endregion

		#region Is in use
		/// <summary>
		/// Only tables, table fields, relations and connections are tracked. Anything else is
		/// reported as not in use.
		/// </summary>
		internal static bool IsObjectInUse(object schemaObj)
		{
			if(schemaObj is Table)
				return IsInUse((Table)schemaObj);
			else if(schemaObj is TableField)
				return IsFieldInUse((TableField)schemaObj);
			else if(schemaObj is Relation)
				return IsInUse((Relation)schemaObj);
			else if(schemaObj is Connection)
				return IsInUse((Connection)schemaObj);

			return false;
		}

		private static bool IsInUse(Table t)
		{
			Schema schema = t.Schema;
			if(schema == null)
				return false;

			// Only database tables are looked for in composite definitions. Every table kind is
			// still checked in data sets and as a relation end.
			if(t is DbTable)
			{
				// check for table in composite tables
				for(int i = 0; i < schema.Tables.Count; i++)
				{
					if(schema.Tables[i] is CompositeTable)
					{
						CompositeTable composite = (CompositeTable)schema.Tables[i];
						for(int j = 0; j < composite.CompositeTableDef.TableViews.Count; j++)
						{
							if(composite.CompositeTableDef.TableViews[j].Table == t)
								return true;
						}
					}
				}
			}
			for(int i = 0; i < schema.DataSetDefs.Count; i++)
			{
				for(int j = 0; j < schema.DataSetDefs[i].TableViews.Count; j++)
				{
					TableView tableView = (TableView)schema.DataSetDefs[i].TableViews[j];
					if(tableView.Table == t)
						return true;
				}
			}
			for(int i = 0; i < schema.Relations.Count; i++)
			{
				if(schema.Relations[i].Parent == t || schema.Relations[i].Child == t)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Determine if specified field is in use.
		/// </summary>
		/// <param name="f">Field to check.</param>
		/// <returns>Returns true if field is in use and false if not.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsFieldInUse(TableField f)
		{
			return IsFieldReferenced(f, false);
		}

		/// <summary>
		/// With ignoreUsage true, composite and data set references are skipped, and only
		/// references from simple relation joins count.
		/// </summary>
		internal static bool IsFieldReferenced(TableField f, bool ignoreUsage)
		{
			Table t = f.Table;
			if(t == null)
				return false;
			Schema schema = t.Schema;
			if(schema == null)
				return false;

			// check if field is in use in composite tables
			if(!ignoreUsage)
			{	
				// A composite field is never wrapped by another composite table, so that check is
				// skipped for it.
				if(!(f is CompositeTableField))
				{	
					for(int i = 0; i < schema.Tables.Count; i++)
					{
						if(schema.Tables[i] is CompositeTable)
						{
							CompositeTable composite = (CompositeTable)schema.Tables[i];
							for(int j = 0; j < composite.Fields.Count; j++)
							{
								CompositeTableField ctf = (CompositeTableField)composite.Fields[j];
								if(ctf.TableViewField != null && ctf.TableViewField.TableField == f)
									return true;
							}
						}
					}
				}

				// check in data sets
				for(int i = 0; i < schema.DataSetDefs.Count; i++)
				{
					for(int j = 0; j < schema.DataSetDefs[i].TableViews.Count; j++)
					{
						TableView tableView = (TableView)schema.DataSetDefs[i].TableViews[j];
						for(int k = 0; k < tableView.Fields.Count; k++)
						{
							if(tableView.Fields[k].TableField == f)
								return true;
						}
					}
				}
		}
			// for simple relations
			for(int i = 0; i < schema.Relations.Count; i++)
			{
				if(schema.Relations[i] is SimpleRelation)
				{
					SimpleRelation rel = (SimpleRelation)schema.Relations[i];
					for(int j = 0; j < rel.Joins.Count; j++)
					{
						if(rel.Joins[j].ParentField == f || rel.Joins[j].ChildField == f)
							return true;
					}
				}
			}

			return false;
		}

		private static bool IsInUse(Relation rel)
		{
			Schema schema = rel.Schema;

			if(schema == null)
				return false;
			// check if relation is in use in composite tables
			for(int i = 0; i < schema.Tables.Count; i++)
			{
				if(schema.Tables[i] is CompositeTable)
				{
					CompositeTable composite = (CompositeTable)schema.Tables[i];
					for(int j = 0; j < composite.CompositeTableDef.ViewRelations.Count; j++)
					{
						if(composite.CompositeTableDef.ViewRelations[j].Relation != null
							&& composite.CompositeTableDef.ViewRelations[j].Relation == rel)
							return true;
					}
				}
			}

			// check in data sets
			for(int i = 0; i < schema.DataSetDefs.Count; i++)
			{
				for(int j = 0; j < schema.DataSetDefs[i].ViewRelations.Count; j++)
				{
					if(schema.DataSetDefs[i].ViewRelations[j].Relation != null
						&& schema.DataSetDefs[i].ViewRelations[j].Relation == rel)
						return true;
				}
			}

			for(int i = 0; i < schema.Relations.Count; i++)
			{
				if(schema.Relations[i] is CompositeRelation)
				{
					CompositeRelation compRel = (CompositeRelation)schema.Relations[i];
					if(compRel.SimpleRelation == rel)
						return true;
				}
			}

			return false;
		}

		private static bool IsInUse(Connection conn)
		{
			Schema schema = conn.Schema;

			if(schema == null)
				return false;
			// check if connection is used by database tables
			for(int i = 0; i < schema.Tables.Count; i++)
			{
				if(schema.Tables[i] is DbTable)
				{
					DbTable table = (DbTable)schema.Tables[i];
					if(table.Connection == conn)
						return true;
				}
			}
			return false;
		}

		#endregion

		#region Free primary key
		/// <summary>
		/// Determine if specified TableViewField is free primary key.
		/// </summary>
		/// <param name="f">Field to check.</param>
		/// <returns>Returns true if specified TableViewField is free primary key.</returns>
		public static bool IsFreePrimaryKeyField(TableViewField f)
		{
			// A free primary key is a key field that no relation join in its composite definition
			// hides.
			if(f.PrimaryKey && !IsHiddenRelatedField(f))
				return true;
			return false;
		}

		/// <summary>
		/// Determine if specified TableField is free primary key.
		/// </summary>
		/// <param name="f">Field to check.</param>
		/// <returns>Returns true if specified TableField is free primary key.</returns>
		public static bool IsFreePrimaryKeyField(TableField f)
		{
			// Only composite fields can be free keys. The check delegates to their wrapped view
			// field.
			if(!(f is CompositeTableField))
				return false;

			CompositeTableField prim = (CompositeTableField)f;
			if(prim.PrimaryKey && !IsHiddenRelatedField(prim))
				return true;
			return false;
		}

		/// <summary>
		/// Determine if a table view field (a field of a view) is secondary primary key.
		/// </summary>
		/// <param name="f">TableViewField to check.</param>
		/// <returns>Returns true if a TableField is secondary primary key and false if not.</returns>
		public static bool IsHiddenRelatedField(TableViewField f)
		{
			if(f == null)
				return false;
			// A field is hidden when its view is the child end of a view relation in a composite
			// definition, and a join of that simple relation uses the field on the side that
			// matches the view's table. Composite relations never hide fields.
			if(f.TableView != null && f.TableView.Diagram is CompositeTableDef)
			{
				TableView child = f.TableView;
				Diagram diagram = child.Diagram;
				for(int i = 0; i < diagram.ViewRelations.Count; i++)
				{
					ViewRelation vr = diagram.ViewRelations[i];
					if(vr.Child == child)
					{
						SimpleRelation relation = null;
						if(vr.Relation is SimpleRelation)
						{
							relation = (SimpleRelation)vr.Relation;
							for(int j = 0; j < relation.Joins.Count; j++)
							{
								if(relation.Joins[j].ChildField == f.TableField
									&& vr.Child != null && vr.Child.Table == relation.Child)
									return true;
								if(relation.Joins[j].ParentField == f.TableField
									&& vr.Child != null && vr.Child.Table == relation.Parent)
									return true;
							}
						}
					}
				}
				return false;
			}
			else 
			{
				// For views outside composite definitions the check falls back to the TableField
				// overload, which returns false unless the field is a composite field.
				return IsHiddenRelatedField(f.TableField);
			}
		}

		/// <summary>
		/// Determine if a composite table field is secondary primary key.
		/// </summary>
		/// <param name="f">Composite table field to check.</param>
		/// <returns>Returns true if a composite table field is secondary primary key and false if not.</returns>
		public static bool IsHiddenRelatedField(TableField f)
		{
			if(!(f is CompositeTableField))
				return false;
			CompositeTableField compField = (CompositeTableField)f;
			TableViewField viewField = compField.TableViewField;
			// A composite field without a view field ends up in the null check above and returns
			// false.
			return IsHiddenRelatedField(viewField);
		}

		#endregion

		#region Other
		/// <summary>
		/// Gets DbTable object with specified DB table name.
		/// </summary>
		/// <param name="conn">Connection that is used to search for the table.</param>
		/// <param name="dbTableName">DB table name to search for.</param>
		/// <returns>Returns DbTable object with specified DB table name or null in case the table doesn't exists.</returns>
		public static DbTable GetDBTable(Connection conn, string dbTableName)
		{
			return GetDBTable(conn, dbTableName, new ArrayList());
		}

		/// <summary>
		/// Gets DbTable object with specified DB table name.
		/// </summary>
		/// <param name="conn">Connection that is used to search for the table.</param>
		/// <param name="dbTableName">DB table name to search for.</param>
		/// <param name="skipThis">Array with tables to skip in the search.</param>
		/// <returns>Returns DbTable object with specified DB table name or null in case the table doesn't exists.</returns>
		public static DbTable GetDBTable(Connection conn, string dbTableName, ArrayList skipThis)
		{
			// Tables are taken from the connection's schema, not the connection itself, so a
			// database table bound to a different connection can still be returned. The first
			// match wins.
			for (int i = 0; i < conn.Schema.Tables.Count; i++)
			{
				Table t = conn.Schema.Tables[i];

				if (t is DbTable && skipThis.IndexOf(t) < 0)
				{
					DbTable dbt = (DbTable)t;
					// Names are compared case-insensitively with the invariant culture, so
					// "Orders" matches "ORDERS" on any system locale.
					if (String.Compare(dbt.DbTableName, dbTableName, true, CultureInfo.InvariantCulture) == 0)
					{
						return dbt;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets DbTableField of specified DbTable.
		/// </summary>
		/// <param name="table">DbTable instance to search in.</param>
		/// <param name="tableFieldName">DB field name to search for.</param>
		/// <returns>Returns DbTableField of specified DbTable with specified field name or null in case it doesn't exists.</returns>
		public static DbTableField GetDBTableField(Table table, string tableFieldName)
		{
			if (!(table is DbTable))
				return null;

			for (int i = 0; i < table.Fields.Count; i++)
			{
				// Every field of a DbTable is cast to DbTableField.
				DbTableField dbf = (DbTableField)table.Fields[i];
				if (String.Compare(dbf.DbFieldName, tableFieldName, true, CultureInfo.InvariantCulture) == 0)
				{
					return dbf;
				}
			}
			return null;
		}

		/// <summary>
		/// Resolves issues with referenced semantic names in the composite tables and diagram table views by changing referenced table field name to new if appropriate.
		/// </summary>
		/// <param name="field">Table field of TableDef object that has been changed.</param>
		public static void ReassignRefFieldNames(TableField field)
		{
			// The new name of the field is pushed into every composite field that wraps it and
			// into every data set view field that references it. Each one is made unique within
			// its own collection, and the field itself is excluded from the clash check.
			Table t = field.Table;
			for(int i = 0; i < t.Schema.Tables.Count; i++)
			{
				if(t.Schema.Tables[i] is CompositeTable)
				{
					CompositeTable cTable = (CompositeTable)t.Schema.Tables[i];
					for(int j = 0; j < cTable.Fields.Count; j++)
					{
						CompositeTableField compField = (CompositeTableField)cTable.Fields[j];
						TableViewField viewField = compField.TableViewField;
						if(viewField != null && viewField.TableField == field)
						{
							string name = field.Name;
							compField.Name = Schema.GetUniqueName(cTable.Fields, name + "_", name, compField);
						}
					}
				}
			}
			for(int i = 0; i < t.Schema.DataSetDefs.Count; i++)
			{
				DataSetDef dataSet = t.Schema.DataSetDefs[i];
				for(int j = 0; j < dataSet.TableViews.Count; j++)
				{
					if(dataSet.TableViews[j].Table == t)
					{
						TableView tableView = (TableView)dataSet.TableViews[j];
						for(int k = 0; k < tableView.Fields.Count; k++)
						{
							if(tableView.Fields[k].TableField == field)
							{
								string name = field.Name;
								tableView.Fields[k].Name = Schema.GetUniqueName(tableView.Fields, name + "_", name, tableView.Fields[k]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Recreates all view relations in specified diagram where they should be according to relations in schema.
		/// </summary>
		/// <param name="def">Diagram to reassign relations in.</param>
		public static void RecreateViewRelations(DataSetDef def)
		{
			//process each table view
			for(int i = 0; i < def.TableViews.Count; i++)
			{
				TableView tv = def.TableViews[i];
				//for each other table view
				for(int j = i+1; j < def.TableViews.Count; j++)
				{
					TableView neighb = def.TableViews[j];
					Table t1 = tv.Table;
					Table t2 = neighb.Table;

					//check for intersections in data sets relations
					for(int k = 0; k < def.Schema.Relations.Count; k++)
					{
						Relation rel = def.Schema.Relations[k];
						bool forward = rel.Parent == t1 && rel.Child == t2;
						if(forward || (rel.Parent == t2 && rel.Child == t1))
						{
							// create new view relation
							ViewRelation vr = new ViewRelation(def, rel);
							vr.Parent = forward ? tv : neighb;
							vr.Child = forward ? neighb : tv;
							// The name is the parent table name, " - ", then the child table name.
							// For example, Orders and Items give "Orders - Items", adjusted
							// through GetUniqueName if that name is already used in the diagram.
							string name = rel.Parent.Name + " - " + rel.Child.Name;
							vr.Name = Schema.GetUniqueName(def.ViewRelations, name + "_", name);
						}
					}
				}
			}
		}
		#endregion
		#endregion
	}
}
