/*
 * Acts as an in-memory clipboard for schema designer objects. Each Copy method first empties every
 * held collection through Init and then stores the new selection, so only the most recent copy is
 * kept. Most items are deep-copied by writing them to XML and reading them back. Paste looks at
 * the kind of destination object and pastes whichever held collection fits it, giving each item a
 * name through Schema.GetUniqueName and attaching it to the schema or diagram; in check mode it
 * only reports whether the destination would accept the paste. StoredDataType reports what kind of
 * data is currently held.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using C1.Util.Xml.Serialization;
using C1.Data.Design;
using C1.Data.SchemaObjects;

#pragma warning disable 1591

namespace C1.Data
{
	public class SchemaClipboard
	{
		/// <summary>
		/// Copied Table objects, pasted into the schema, its table collection, a diagram or a
		/// single table view.
		/// </summary>
		ArrayList entityColection;
		ArrayList diagramCollection;
		ArrayList connectionCollection;
		ArrayList diagramEntitiesFieldsCollection;
		/// <summary>
		/// Entry i holds the name of the table field that entry i of diagramEntityFieldsCollection
		/// was bound to, or an empty string if it had none; Paste uses it to rebind pasted view
		/// fields.
		/// </summary>
		StringCollection diagramEntityFieldWhichTableFieldWasSource;
		ArrayList diagramEntityFieldsCollection;
		ArrayList relationshipsCollection;
		/// <summary>
		/// Holds copied table views together with the view relations between them; it is also the
		/// owner passed to AfterDeserialize for those copies.
		/// </summary>
		DataSetDef diagramElementCollection;
		/// <summary>
		/// Holds bare DataTable copies (name, columns, extended properties, primary key, no rows),
		/// which Paste turns into DbTable definitions.
		/// </summary>
		DataSet entityCollection;

		public SchemaClipboard()
        {
			Init();
		}

		/// <summary>
		/// Empties every held collection and creates any that are still null, so a new copy
		/// replaces the previous one instead of adding to it; the DataSet locale is reset to the
		/// invariant culture on every call.
		/// </summary>
		private void Init()
		{
			if (entityColection == null)
			{
				entityColection = new ArrayList();
			}
			else
			{
				entityColection.Clear();
			}
			if (diagramCollection == null)
			{
				diagramCollection = new ArrayList();
			}
			else
			{
				diagramCollection.Clear();
			}
			if (connectionCollection == null)
			{
				connectionCollection = new ArrayList();
			}
			else
			{
				connectionCollection.Clear();
			}
			if (diagramEntitiesFieldsCollection == null)
			{
				diagramEntitiesFieldsCollection = new ArrayList();
			}
			else
			{
				diagramEntitiesFieldsCollection.Clear();
			}
			if (diagramEntityFieldWhichTableFieldWasSource == null)
			{
				diagramEntityFieldWhichTableFieldWasSource = new StringCollection();
			}
			else
			{
				diagramEntityFieldWhichTableFieldWasSource.Clear();
			}
			if (diagramEntityFieldsCollection == null)
			{
				diagramEntityFieldsCollection = new ArrayList();
			}
			else
			{
				diagramEntityFieldsCollection.Clear();
			}			
			if (relationshipsCollection == null)
			{
				relationshipsCollection = new ArrayList();
			}
			else
			{
				relationshipsCollection.Clear();
			}			
			if (diagramElementCollection == null)
			{
				diagramElementCollection = new DataSetDef();
			}
			else
			{
				diagramElementCollection.TableViews.Clear();
				diagramElementCollection.ViewRelations.Clear();
			}
			if (entityCollection == null)
			{
				entityCollection = new DataSet();
			}
			else
			{
				entityCollection.Tables.Clear();
			}
			entityCollection.Locale = System.Globalization.CultureInfo.InvariantCulture;
		}

		/// <summary>
		/// Utility function used to create an object copy.
		/// </summary>
		/// <param name="obj">This is the object whose copy needs to be created</param>
		/// <param name="afterDeserParam">Not used.</param>
		/// <returns>Object copy</returns>
		public object CreateObjectCopy(object obj, object afterDeserParam)
		{
			// Deep-copies obj by serializing it to XML in memory and deserializing a new instance
			// of the same runtime type; afterDeserParam is never read.
			MemoryStream ms = new MemoryStream();

			XmlTextWriter xmlWr;
			C1.Util.Xml.Serialization.Serializer ser = new C1.Util.Xml.Serialization.Serializer();
			ser.Serialize(ms, obj, null, out xmlWr);

			Type objectType = obj.GetType();
			// Writing leaves the stream at its end, so it has to be rewound before the copy can be
			// read back.
			ms.Position = 0;

			object objectCopy = ser.Deserialize(ms, objectType);
			xmlWr.Close();
			return objectCopy;
		}

		public bool Paste(Schema schema, object destObj)
		{
			// Pastes at the default position 10,10.
			return Paste(schema, destObj, 10, 10, false);
		}

		public bool Paste(Schema schema, object destObj, int x, int y)
		{
			return Paste(schema, destObj, x, y, false);
		}

		public bool Paste(Schema schema, object destObj, bool checkMode)
		{
			return Paste(schema, destObj, 0, 0, checkMode);
		}

		/// <summary>
		/// Clears the designer's current object after a real paste; it always returns true, and
		/// every caller here ignores that result.
		/// </summary>
		private bool EndPasteOperation(Schema schema, bool checkMode)
		{
			if (!checkMode)
			{
				if (schema.Designer != null)
				{
					schema.Designer.SetCurrentObject(null);
				}
			}
			return true;
		}

		
		
		/// <summary>
		/// This function is used to paste the copied data. In checkMode, it just check whether the owner
		/// object can accept this information or not without actually pasting the object.
		/// </summary>
		/// <param name="schema">The schema to whose collection entities needs to be pasted</param>
		/// <param name="destObj">The object that owns the paste operation. E.g. if entities need to be
		/// pasted in schema's Table collection, Schema.Table will be passed as owner object.</param>
		/// <param name="x">x coordinate of starting location where table needs to be pasted</param>
		/// <param name="y">y coordinate of starting location where table needs to be pasted</param>
		/// <param name="checkMode">flag specifying whether we just want to check whether the paste
		/// operation will be allowed or not, or we want to really paste the copied data to the specified owner collection</param>
		/// <returns>Boolean value specifying whether the operation will be allowed or not</returns>
		public bool Paste(Schema schema, object destObj, int x, int y, bool checkMode)
		{
			// Selects the destination in the designer while a real paste runs; EndPasteOperation
			// or the end of the method clears it again.
			if (!checkMode)
			{
				if (schema.Designer != null)
				{
					schema.Designer.SetCurrentObject(destObj);
				}
			}

			// The branches below are separate ifs tried in order, not alternatives. Every Copy
			// method clears the other collections through Init, so normally only the branch for
			// the most recently copied kind finds data; destObj is compared by reference.
			if (destObj == schema.Tables && entityColection.Count > 0)
			{
				if (checkMode)
				{
					return true;
				}
				for(int i = 0; i < entityColection.Count; i++)
				{
					string origName = ((Table)entityColection[i]).Name;

					object tblObject = CreateObjectCopy(entityColection[i], schema);
					((Table)tblObject).Name = Schema.GetUniqueName(schema.Tables, origName + "_", origName);
					if (tblObject is CompositeTable)
					{
						//Set the CompositeTableName to the CompositeTable's name
						CompositeTable tbl = (CompositeTable)tblObject;
						tbl.CompositeTableDef.CompositeTableName = tbl.Name;
					}
					schema.Tables.Add((Table)tblObject);
					((Table)tblObject).AfterDeserialize(schema);
				}
				EndPasteOperation(schema, checkMode);
			}

			// Pasting onto the schema itself places every copied table at the same x,y and sets
			// its owner schema before adding it.
			if (destObj == schema && entityColection.Count > 0)
			{
				if (checkMode)
				{
					return true;
				}
				for(int i = 0; i < entityColection.Count; i++)
				{
					string origName = ((Table)entityColection[i]).Name;
					object tblObject = CreateObjectCopy(entityColection[i], schema);
					((Table)tblObject).Name = Schema.GetUniqueName(schema.Tables, origName + "_", origName);
					((Table)tblObject).DesignInfo.Left = x;
					((Table)tblObject).DesignInfo.Top = y;
					((Table)tblObject).OwnerSchema = schema;
					schema.Tables.Add((Table)tblObject);
					((Table)tblObject).AfterDeserialize(schema);
				}
				EndPasteOperation(schema, checkMode);
			}
			// Copied tables are not duplicated into a diagram. Instead, a view is created that
			// points at the schema table with the same name, which is null for a plain diagram
			// when no such table exists.
			if (destObj is Diagram && entityColection.Count > 0)
			{
				bool foundCompositeTable = false;
				int i;
				for(i = 0;i < entityColection.Count; i++)
				{
					if (entityColection[i] is CompositeTable)
					{
						//Found CompositeTable, we can't create the table view with this 
						//table
						foundCompositeTable = true;
						break;
					}
				}
				// A composite definition refuses the whole paste if any held table is composite,
				// in check mode and in real mode alike.
				if (destObj is CompositeTableDef)
				{
					if (foundCompositeTable )
					{
						//If any of the entities belong to CompositeTable, then we can't create table views
						//for the CompositeTable in the CompositeTableDef
						return false;
					}
				}
				int tablesAdded = 0;
				
				Diagram diag = (Diagram)destObj;

				for(i = 0; i < entityColection.Count; i++)
				{
					Table tbl = (Table)entityColection[i];
					string origName = tbl.Name;

					//Find out if this table exist in Schema tables. We need this to attach to the diagram
					Table schemaTable = schema.Tables[origName];
					//If not found in the Schema, the table is skipped for a CompositeTableDef

					if (schemaTable == null)
					{
						if (destObj is CompositeTableDef)
						{
							continue;
						}
					}
					tablesAdded++;
					if (checkMode)
					{
						// In check mode, the first table that would get a view is enough to accept
						// the paste.
						return true;
					}
					if (!checkMode)
					{
						TableView tv;						
						if (diag is CompositeTableDef)
						{
							tv = new CompositeDefView(diag, null);
						}
						else
						{
							tv = new TableView(diag, null);
						}
						tv.Table = schemaTable;
						tv.DesignInfo.Left = x;
						tv.DesignInfo.Top = y;
						// Every new view gets the same x,y; only its name is made unique among the
						// diagram's views.
						tv.Name = Schema.GetUniqueName(diag.TableViews, origName + "_", origName);
					}
				}
				if (checkMode)
				{
					return false;
				}
				EndPasteOperation(schema, checkMode);
			}
			// Dropping exactly one copied table onto a view points that view at the held copy
			// itself, not at a schema table, and then reloads its fields.
			if (destObj is TableView && entityColection.Count == 1)
			{
				TableView tv = (TableView)destObj;
				if (tv.Diagram is CompositeTableDef && entityColection[0] is CompositeTable)
				{//If we are a CompositeTableDef and we are trying to paste a CompositeTable
					//we don't allow it
					return false;
				}

				if (checkMode)
				{
					return true;
				}
				else
				{
					tv.Table = (Table)entityColection[0];
					tv.RetrieveFields();
				}
				EndPasteOperation(schema, checkMode);
			}
			// Pastes copied views and relations. A composite definition rejects them if any copied
			// view is bound to a composite table.
			if (destObj is Diagram && diagramElementCollection.TableViews.Count > 0)
			{
				Diagram diag = (Diagram)destObj;


				if (destObj is CompositeTableDef)
				{
					bool foundComposite = false;
					for (int i = 0; i < diagramElementCollection.TableViews.Count; i++)
					{
						if (diagramElementCollection.TableViews[i].Table is CompositeTable)
						{
							foundComposite = true;
							break;
						}
					}
					if (foundComposite)
					{
						EndPasteOperation(schema, checkMode);
						return false;
					}
				}

				if (checkMode)
				{
					return true;
				}
				else
				{
					// A single view is placed at x,y. When several views are pasted, each keeps
					// the position stored in its copy.
					if (diagramElementCollection.TableViews.Count == 1)
					{
						object tvCopy = diagramElementCollection.TableViews[0];

						object tabViewObject = CreateObjectCopy(tvCopy, diag);

						TableView copyTView = (TableView)tabViewObject;
                        
						copyTView.Name = Schema.GetUniqueName(diag.TableViews, diagramElementCollection.TableViews[0].Name + "_", diagramElementCollection.TableViews[0].Name);
						copyTView.DesignInfo.Left = x;
						copyTView.DesignInfo.Top = y;
						copyTView.AfterDeserialize(diag);

						diag.TableViews.Add(copyTView);
						
					}
					else
					{
						TableViewCollection tViewColl = diagramElementCollection.TableViews;
						ViewRelationCollection vrelColl = diagramElementCollection.ViewRelations;
						// The two lists run in parallel: entry k of originalTableView is the held
						// view whose copy is entry k of newTableView. For example, with held views
						// A and B and a relation whose Parent is B, IndexOf returns 1, so the
						// pasted relation's parent becomes the copy of B.
						ArrayList originalTableView = new ArrayList();
						ArrayList newTableView = new ArrayList();

						for (int i = 0; i < tViewColl.Count; i++)
						{
							object tVObject = CreateObjectCopy(tViewColl[i], diag);
							TableView copyTV = (TableView)tVObject;

							originalTableView.Add(tViewColl[i]);
							newTableView.Add(copyTV);

							copyTV.Name = Schema.GetUniqueName(diag.TableViews, tViewColl[i].Name + "_", tViewColl[i].Name);
							diag.TableViews.Add(copyTV);
							copyTV.AfterDeserialize(diag);
						}

						for (int i = 0; i < vrelColl.Count; i++)
						{
							object viewRelObject = CreateObjectCopy(vrelColl[i], diag);
							ViewRelation copyVR = (ViewRelation)viewRelObject;
							copyVR.Name = Schema.GetUniqueName(diag.ViewRelations, vrelColl[i].Name + "_", vrelColl[i].Name);

							//Set the TableViews
							diag.ViewRelations.Add(copyVR);
							copyVR.AfterDeserialize(diag);
							TableView childTV = null;
							TableView parentTV = null;

							//Find the parentTV and childTV based on the TableViews in the DataSetDef
							object parent = vrelColl[i].Parent;
							int fIndex = originalTableView.IndexOf(parent);
							if (fIndex > -1)
							{
								parentTV = (TableView)newTableView[fIndex];
							}

							object child = vrelColl[i].Child;
							int fIndex1 = originalTableView.IndexOf(child);
							if (fIndex1 > -1)
							{
								childTV = (TableView)newTableView[fIndex1];
							}

							// The copied relation is rewired only when both its parent and its
							// child were among the pasted views; otherwise it keeps whatever
							// AfterDeserialize gave it.
							if (fIndex > -1 && fIndex1 > -1)
							{
								//Assign view relation and table views and give precedence to whatever
								//is in ViewRelation.Parent and ViewRelation.Child
								copyVR.Child = childTV;
								copyVR.Parent = parentTV;

								//Now, we need to check whether the Relation's parent and child to ensure
								//that it is not pointing to different TableView. If it is, set the Relation = null
								if (copyVR.Parent != null && copyVR.Relation != null)
								{
									if (copyVR.Parent.Table != null && copyVR.Relation.Parent != null)
									{
										if (copyVR.Parent.Table != copyVR.Relation.Parent)
										{
											copyVR.Relation = null;
										}
									}
								}

								//Now, we need to check whether the Relation's parent and child to ensure
								//that it is not pointing to different TableView. If it is, set the Relation = null
								if (copyVR.Child != null && copyVR.Relation != null)
								{
									if (copyVR.Child.Table != null && copyVR.Relation.Child != null)
									{
										if (copyVR.Child.Table != copyVR.Relation.Child)
										{
											copyVR.Relation = null;
										}
									}
								}
							}
						}
					}					
				}
				EndPasteOperation(schema, checkMode);
			}
			// Copied table fields pasted onto a table or its field collection are deep-copied
			// again and given names unique among that table's fields.
			if (destObj is TableFieldCollection || destObj is Table)
            {
				if (diagramEntitiesFieldsCollection.Count > 0)
				{
					if (checkMode)
					{
						return true;
					}
					else
					{
						Table tbl = null;
						if (destObj is TableFieldCollection)
						{
							tbl = ((TableFieldCollection)destObj).Table;
						}
						else
						{
							tbl = (Table)destObj;
						}
						for (int i = 0; i < diagramEntitiesFieldsCollection.Count; i++)
						{
							object dfObject = CreateObjectCopy(diagramEntitiesFieldsCollection[i], tbl);
							TableField df = (TableField)dfObject;
							df.Name = Schema.GetUniqueName(tbl.Fields, df.Name + "_", df.Name);
							df.AfterDeserialize(tbl);
							tbl.Fields.Add(df);
									
						}
						EndPasteOperation(schema, checkMode);
					}
				}
			}
			// Copied view fields cannot go into a view of a composite definition; elsewhere each
			// copy is renamed and rebound to the target table's field that has the recorded source
			// name.
			if (destObj is TableViewFieldCollection || destObj is TableView)
			{
				if (diagramEntityFieldsCollection.Count > 0)
				{
					TableView tbView = null;
					if (destObj is TableView)
					{
						tbView = (TableView)destObj;
					}
					else
					{
						tbView = ((TableViewFieldCollection)destObj).TableView;
					}
					if (tbView.Diagram is CompositeTableDef)
					{
						return false;
					}
					if (checkMode)
					{
						return true;
					}
					else
					{
						for (int i = 0; i < diagramEntityFieldsCollection.Count; i++)
						{
							object dfObject = CreateObjectCopy(diagramEntityFieldsCollection[i], tbView);
							TableViewField df = (TableViewField)dfObject;

							string origName = ((TableViewField)diagramEntityFieldsCollection[i]).Name;

							df.Name = Schema.GetUniqueName(tbView.Fields, origName + "_", origName);
							df.AfterDeserialize(tbView);

							if (tbView.Table != null)
							{
								// Entry i of the name list lines up with field i. An empty name,
								// recorded for an unbound field, only binds if the table has a
								// field with that name.
								int index = tbView.Table.Fields.IndexOf(diagramEntityFieldWhichTableFieldWasSource[i]);
								if (index > -1)
								{
									df.TableField = tbView.Table.Fields[index];
								}
							}
							tbView.Fields.Add(df);
						}
						EndPasteOperation(schema, checkMode);
					}
				}
			}
			// Table fields dropped on a view are not copied. A new view field is built from each
			// field's name and type and bound to the same-named field of the view's table when one
			// exists.
			if (destObj is TableViewFieldCollection || destObj is TableView)
			{
				if (diagramEntitiesFieldsCollection.Count > 0)
				{
					TableView tbView = null;
					if (destObj is TableView)
					{
						tbView = (TableView)destObj;
					}
					else
					{
						tbView = ((TableViewFieldCollection)destObj).TableView;
					}
					if (tbView.Diagram is CompositeTableDef)
					{
						return false;
					}
					if (checkMode)
					{
						return true;
					}
					else
					{
						for (int i = 0; i < diagramEntitiesFieldsCollection.Count; i++)
						{
							string name = ((TableField)diagramEntitiesFieldsCollection[i]).Name;

							TableViewField tableView = new TableViewField(tbView);
							tableView.Name = Schema.GetUniqueName(tbView.Fields, name + "_", name);
							tableView.Type = ((TableField)diagramEntitiesFieldsCollection[i]).Type;

							if (tbView.Table != null)
							{
								int index = tbView.Table.Fields.IndexOf(name);
								if (index > -1)
								{
									tableView.TableField = tbView.Table.Fields[index];
								}
							}
						}
						EndPasteOperation(schema, checkMode);
					}
				}
			}
            // CopyRelationships stores references, so the deep copy of each relation is made here,
            // at paste time.
            if (destObj is RelationCollection && relationshipsCollection.Count > 0)
			{
				if (checkMode)
				{
					return true;
				}
				for(int i = 0; i < relationshipsCollection.Count; i++)
				{
					string name = ((Relation)relationshipsCollection[i]).Name;

					object relObj = CreateObjectCopy(relationshipsCollection[i], schema);
					Relation rel =(Relation)relObj;
					rel.Name = Schema.GetUniqueName(schema.Relations, name + "_", name);			
					rel.AfterDeserialize(schema);
					schema.Relations.Add(rel);
							
				}
				EndPasteOperation(schema, checkMode);	
			}
            
			// Connections are likewise held as references and are copied only when pasted.
			if (destObj is ConnectionCollection && connectionCollection.Count > 0)
			{
				if (checkMode)
				{
					return true;
				}
				for(int i = 0; i < connectionCollection.Count; i++)
				{
					string name = ((Connection)connectionCollection[i]).Name;

					object connObj = CreateObjectCopy(connectionCollection[i], schema);
					Connection conn = (Connection)connObj;
					conn.Name = Schema.GetUniqueName(schema.Connections, name + "_", name);			
					conn.AfterDeserialize(schema);
					schema.Connections.Add(conn);
							
				}
				EndPasteOperation(schema, checkMode);	
			}

            // Creates one DbTable per held DataTable, each offset 10 units from the previous one.
            // Pasting onto the schema at (50,50) puts table 2 at (70,70); pasting onto a table
            // collection always starts at 10,10, so table 2 goes to (30,30).
            if ((destObj is TableCollection || destObj is Schema) && entityCollection.Tables.Count > 0)
			{
				if (checkMode)
				{
					return true;
				}
				else
				{
					for(int i = 0; i < entityCollection.Tables.Count; i++)
					{
						DbTable dbTbl = new DbTable(null, null);
												
						if (destObj is Schema)
						{
							dbTbl.DesignInfo.Left = x + i * 10;
							dbTbl.DesignInfo.Top = y + i * 10;
						}
						else
						{
							dbTbl.DesignInfo.Left = 10 + i * 10;
							dbTbl.DesignInfo.Top = 10 + i * 10;
						}
						dbTbl.Name = Schema.GetUniqueName(schema.Tables, entityCollection.Tables[i].TableName + "_", entityCollection.Tables[i].TableName);
						dbTbl.DbTableName = entityCollection.Tables[i].TableName;

						// A DbTableName extended property, if present, overrides the DataTable
						// name as the database table name.
						if (entityCollection.Tables[i].ExtendedProperties.Contains("DbTableName"))
						{
							dbTbl.DbTableName = (string)entityCollection.Tables[i].ExtendedProperties["DbTableName"];
						}
						//Add a field for each column of the copied data table
						for (int k = 0; k < entityCollection.Tables[i].Columns.Count; k++)
						{
							DbTableField tf = new DbTableField(dbTbl);

							DataColumn col = entityCollection.Tables[i].Columns[k];

							C1.Data.Design.SchemaImporter.AssignFieldProperties(tf, col);
							
							
						}
						dbTbl.OwnerSchema = schema;
						schema.Tables.Add(dbTbl);
					}
					EndPasteOperation(schema, checkMode);
				}
            }

			// With exactly one held DataTable whose name equals this DbTable's DbTableName, a
			// field is created for each column, keeping the column name as DbFieldName and using a
			// unique field name.
			if (destObj is DbTable && entityCollection.Tables.Count == 1)
			{
				DbTable dbTbl = (DbTable)destObj;
				if (dbTbl.DbTableName == entityCollection.Tables[0].TableName)
				{
					if (checkMode)
					{
						return true;
					}
					else
					{
						for (int k = 0; k < entityCollection.Tables[0].Columns.Count;k++)
						{
							DbTableField tf = new DbTableField(dbTbl);
							tf.Type = entityCollection.Tables[0].Columns[k].DataType;
							tf.Name = Schema.GetUniqueName(dbTbl.Fields, entityCollection.Tables[0].Columns[k].ColumnName + "_", entityCollection.Tables[0].Columns[k].ColumnName);
							tf.DbFieldName = entityCollection.Tables[0].Columns[k].ColumnName;
						}
					}
				}
				EndPasteOperation(schema, checkMode);
			}
			// Held diagrams are cast to DataSetDef, so only DataSetDef copies can be pasted here.
			if (destObj is DataSetDefCollection && diagramCollection.Count > 0)
			{
				if (checkMode)
				{
					return true;
				}
				for(int i = 0; i < diagramCollection.Count; i++)
				{
					string name = ((Diagram)diagramCollection[i]).Name;

					object diagObj = CreateObjectCopy(diagramCollection[i], schema);
					DataSetDef dat =(DataSetDef)diagObj;
					dat.Name = Schema.GetUniqueName(schema.DataSetDefs, name + "_", name);			
					dat.AfterDeserialize(schema);
					schema.DataSetDefs.Add(dat);
							
				}
				EndPasteOperation(schema, checkMode);	
			}
			if (!checkMode)
			{
				if (schema.Designer != null)
				{
					schema.Designer.SetCurrentObject(null);
				}
			}
			// A real paste ends here even after it succeeds, so true is returned only in check
			// mode, when the destination would accept the paste.
			return false;
		}

		public void CopyEntities(ArrayList entitiesCollection)
		{
			Init();
			for (int i = 0; i < entitiesCollection.Count; i++)
			{
				object tblObject = CreateObjectCopy(entitiesCollection[i], null);
				Table tbl = (Table)tblObject;
				// Each copy is prepared against the schema of its source table, so the items in
				// the list must be Table objects or the casts throw.
				tbl.AfterDeserialize(((Table)entitiesCollection[i]).Schema);
				entityColection.Add(tbl);
			}
		}

		public void CopyDiagrams(ArrayList diagramsCollection)
		{
			Init();
			for (int i = 0; i < diagramsCollection.Count; i++)
			{
				object diagObject = CreateObjectCopy(diagramsCollection[i], null);
				Diagram diag = (Diagram)diagObject;
				diag.AfterDeserialize(((Diagram)diagramsCollection[i]).Schema);
				this.diagramCollection.Add(diag);
			}
		}

		public void CopyDiagramEntityFields(ArrayList diagramFieldsCollection)
		{
			Init();
			for (int i = 0; i < diagramFieldsCollection.Count; i++)
			{
				Object dfObject = CreateObjectCopy(diagramFieldsCollection[i], null);
				// The bound table field's name is read from the source field, since Paste rebinds
				// by name and not by object.
				diagramEntityFieldWhichTableFieldWasSource.Add(((TableViewField)diagramFieldsCollection[i]).TableField == null ? "" : ((TableViewField)diagramFieldsCollection[i]).TableField.Name);
				TableViewField df = (TableViewField)dfObject;
				df.AfterDeserialize(null);
				diagramEntityFieldsCollection.Add(df);
			}
		}

		public void CopyDiagramElements(ArrayList diagramElementsCollection, ArrayList diagramRelationshipsCollection)
		{
			Init();
			for (int i = 0; i < diagramElementsCollection.Count; i++)
			{
				object tvObject = CreateObjectCopy(diagramElementsCollection[i], diagramElementCollection);
				TableView tv = (TableView)tvObject;
				tv.AfterDeserialize(diagramElementCollection);
				// The copied view is then pointed back at the source view's table object, which is
				// shared and not copied.
				tv.Table = ((TableView)diagramElementsCollection[i]).Table;
				this.diagramElementCollection.TableViews.Add(tv);
			}
			for (int i = 0; i < diagramRelationshipsCollection.Count; i++)
			{
				bool addRelationship = true;
				ViewRelation srcRelationship = (ViewRelation)diagramRelationshipsCollection[i];
				// The test does not depend on j, so it only repeats for each view. A relation is
				// kept when both its parent and child names match copied views; if no views are
				// passed, the loop never runs and every relation is kept.
				for (int j = 0; j < diagramElementsCollection.Count; j++)
				{
					if (srcRelationship.Parent == null)
					{
						addRelationship = false;
					}
					else if (this.diagramElementCollection.TableViews.IndexOf(srcRelationship.Parent.Name) < 0)
					{
						addRelationship = false;
					}
					if (srcRelationship.Child == null)
					{
						addRelationship = false;
					}
					else if (this.diagramElementCollection.TableViews.IndexOf(srcRelationship.Child.Name) < 0)
					{
						addRelationship = false;
					}
				}
				if (addRelationship)
				{
					object vrObject = CreateObjectCopy(diagramRelationshipsCollection[i], diagramElementCollection);
					ViewRelation vr = (ViewRelation)vrObject;
					vr.AfterDeserialize(diagramElementCollection);
					// The model relation is shared with the source, not copied.
					vr.Relation = srcRelationship.Relation;
					this.diagramElementCollection.ViewRelations.Add(vr);			
				}
			}
		}


		/// <summary>
		/// Copies relationships
		/// </summary>
		/// <param name="relationshipsCollection">relationship objects collection</param>
		public void CopyRelationships(ArrayList relationshipsCollection)
		{
			// Relations are stored as references; Paste makes the copies.
			Init();
			for (int i = 0; i < relationshipsCollection.Count; i++)
			{
				this.relationshipsCollection.Add(relationshipsCollection[i]);
			}
		}

		public void CopyConnections(ArrayList connectionCollection)
		{
			Init();
			for (int i = 0; i < connectionCollection.Count; i++)
			{
				this.connectionCollection.Add(connectionCollection[i]);
			}
		}

		public void CopyEntityFields(ArrayList fieldsCollection)
		{
			Init();
			for (int i = 0; i < fieldsCollection.Count; i++)
			{
				object dfObject = CreateObjectCopy(fieldsCollection[i], null);
				TableField df = (TableField)dfObject;
				df.AfterDeserialize(null);
				diagramEntitiesFieldsCollection.Add(df);
			}
		}

		public void CopyDataTables(ArrayList dataTablesCollection)
		{
			Init();
			for (int i = 0; i < dataTablesCollection.Count; i++)
			{
				// Builds a fresh table with the name, extended properties and columns (name, type,
				// Unique, extended properties) of the source; rows are not copied.
				DataTable tb = this.entityCollection.Tables.Add();

				DataTable copyTable = (DataTable)dataTablesCollection[i];
				tb.TableName = copyTable.TableName;

				//Now also add the extended properties
				IDictionaryEnumerator ide = copyTable.ExtendedProperties.GetEnumerator();

				while (ide.MoveNext())
				{
					tb.ExtendedProperties.Add(ide.Key, ide.Value);
				}

				for (int j = 0; j < copyTable.Columns.Count; j++)
				{
					DataColumn copyColumn = copyTable.Columns[j];
					DataColumn clmn = new DataColumn();

					clmn.ColumnName = copyColumn.ColumnName;
					clmn.DataType = copyColumn.DataType;
					clmn.Unique = copyColumn.Unique;

					IDictionaryEnumerator ide1 = copyColumn.ExtendedProperties.GetEnumerator();

					while (ide1.MoveNext())
					{
						clmn.ExtendedProperties.Add(ide1.Key, ide1.Value);
					}
					tb.Columns.Add(clmn);
				}
				// Primary-key columns are found again by name in the new table, marked unique, and
				// then set as its key. For example, a source key on Id becomes a key on the new
				// table's own Id column.
				for (int j = 0; j < copyTable.PrimaryKey.GetLength(0); j ++)
				{
					string name = copyTable.PrimaryKey[j].ColumnName;
					if (tb.Columns[name] != null)
					{
						tb.Columns[name].Unique = true;
					}					
				}

				DataColumn[] dc = new DataColumn[copyTable.PrimaryKey.Length];

				for (int j = 0; j < copyTable.PrimaryKey.Length; j++)
				{
					dc[j] = tb.Columns[copyTable.PrimaryKey[j].ColumnName];
				}
				tb.PrimaryKey = dc;
			}
		}


		/// <summary>
		/// Checks the held collections in a fixed order and returns the type of the first non-empty
		/// one, or null when nothing is held. For view elements the container DataSetDef type is
		/// returned, and for data tables the DataSet type.
		/// </summary>
		public Type StoredDataType
		{
			get
			{
				if (entityColection.Count > 0)
				{
					return entityColection[0].GetType();
				}
				if (diagramEntitiesFieldsCollection.Count > 0)
				{
					return diagramEntitiesFieldsCollection[0].GetType();
				}
				if (relationshipsCollection.Count > 0)
				{
					return relationshipsCollection[0].GetType();
				}
				if (connectionCollection.Count > 0)
				{
					return connectionCollection[0].GetType();
				}
				if (diagramEntityFieldsCollection.Count > 0)
				{
					return diagramEntityFieldsCollection[0].GetType();
				}
				if (diagramCollection.Count > 0)
				{
					return diagramCollection[0].GetType();
				}
				// diagramElementCollection is never null after Init, so its content is checked
				// instead, leaving the data-table case below reachable.
				if (diagramElementCollection.TableViews.Count > 0)
				{
					return diagramElementCollection.GetType();
				}
				//Data tables copied
				if (entityCollection.Tables.Count > 0)
				{
					return entityCollection.GetType();
				}
				return null;
			}
		}
	}
}
