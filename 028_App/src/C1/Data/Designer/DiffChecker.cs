/*
 * Compares a designer schema with the structure read from a database connection and reports each
 * difference as a DiffNode posted to a TreeView. Execute drives the run: it calls Open to build a
 * SchemaImporter, then, when enabled, matches imported tables to schema tables and compares their
 * fields, checks the schema tables left unmatched, and matches imported relations with schema
 * relations through CheckRelation. The error and warning counters are shared instance state.
 * Execute resets them, and CheckExtraSchemaTableElements and CheckRelation also increment them, so
 * the closing summary includes what the helpers report. Set the display switches through the
 * properties before Execute runs.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using C1.Data.Design;
using C1.Data.SchemaObjects;
using System.Windows.Forms;
using C1.Data.Designer.Gui;

namespace C1.Data.Designer
{
	/// <summary>
	/// The DiffChecker class checks the C1DataSchema object graph against database.
	/// </summary>
	public class DiffChecker
	{
		#region Fields: Private
		/// <summary>
		/// Connection whose database is compared. Only schema tables and relations bound to this
		/// same instance are checked; all comparisons use reference equality.
		/// </summary>
		private Connection	connection;
		private Schema schema;
		/// <summary>
		/// Created by Open. Execute and the relation checks read the imported tables and relations
		/// from it, so it must not be used before Open succeeds.
		/// </summary>
		private SchemaImporter	schemaImporter;
		/// <summary>
		/// The switches below start true. The constructor sets only _checkTables and
		/// _checkRelations; the others change only through their properties.
		/// </summary>
		private bool _showMissingRelations = true;
		private bool _showMissingFields = true;
		private bool _checkTables = true;
		private bool _checkRelations = true;
		private bool _showMissingTables = true;
		private bool _checkColumnProperties = true;
		private bool _showWarningForEmptyCommandText = true;
		/// <summary>
		/// Indices handed to the importer's AvailableTableTypes in Open. Assign them through
		/// ImportObjects before Open or Execute.
		/// </summary>
		private ArrayList availableTableTypes = new ArrayList();
		/// <summary>
		/// Problem counts for one Execute run. They are reset at its start and reported in the
		/// final summary node.
		/// </summary>
		private int _errorNum;
		private int _wrnNum;
		/// <summary>
		/// Names of field properties compared, read by reflection, for tables matched by name in
		/// the first table pass. They are filled once by the static constructor and shared by all
		/// instances.
		/// </summary>
		private static ArrayList diffColumnPropertyNames;
		private static ArrayList diffSqlColumnPropertyNames;
		#endregion

        #region Static constructor:
        /// <summary>
        /// Fills both property-name lists before any instance exists.
        /// </summary>
        static DiffChecker()
        {
            diffColumnPropertyNames = new ArrayList();
            diffColumnPropertyNames.Add("Type");
            diffColumnPropertyNames.Add("NativeDbType");
            diffColumnPropertyNames.Add("PrimaryKey");
            diffColumnPropertyNames.Add("AutoIncrement");
            diffColumnPropertyNames.Add("DataSourceReadOnly");
            diffColumnPropertyNames.Add("Precision");
            diffColumnPropertyNames.Add("Scale");
            diffColumnPropertyNames.Add("MaxLength");

            // Same as the list above but without PrimaryKey, so SQL-based tables never have their
            // primary key flags compared.
            diffSqlColumnPropertyNames = new ArrayList();
            diffSqlColumnPropertyNames.Add("Type");
            diffSqlColumnPropertyNames.Add("NativeDbType");
            diffSqlColumnPropertyNames.Add("AutoIncrement");
            diffSqlColumnPropertyNames.Add("DataSourceReadOnly");
            diffSqlColumnPropertyNames.Add("Precision");
            diffSqlColumnPropertyNames.Add("Scale");
            diffSqlColumnPropertyNames.Add("MaxLength");
        }
        #endregion

		#region Constructor:
		/// <summary>
		/// There is the only constructor for the DiffChecker class.
		/// </summary>
		/// <param name="schema">C1DataSchema object.</param>
		/// <param name="connection">Database connection.</param>
		/// <param name="checkTables">Specifies if tables should be checked.</param>
		/// <param name="checkRelations">Specifies if relations should be checked.</param>
		public DiffChecker(Schema schema, Connection connection, bool checkTables, bool checkRelations)
		{
			// Only stores the arguments. Nothing touches the database until Open or Execute.
			this.connection = connection;
			this.schema = schema;
			_checkRelations = checkRelations;
			_checkTables = checkTables;
		}
		#endregion

		#region Public members:
		/// <summary>
		/// Opens the schema importer on the database of the connection.
		/// </summary>
		public void Open()
		{
			// The importer is built for the connection's type, given the connection and the chosen
			// table types, then opened. SetCheckedIndices must run before Open so the import uses
			// the selected types.
			schemaImporter = new SchemaImporter(schema, connection.ConnectionType);
			schemaImporter.Connection = connection;
			schemaImporter.AvailableTableTypes.SetCheckedIndices(availableTableTypes);
			schemaImporter.Open(connection.ConnectionString);
		}
		#endregion

		#region Implementation:
		/// <summary>
		/// Reports schema fields that point at columns the database table lacks. It applies only to
		/// bound DbTables on this connection. Fields whose DbFieldName is empty are skipped. Each
		/// missing column adds one error node under tableNode and bumps _errorNum. Example: a field
		/// with DbFieldName "Qty" on a table whose imported columns are "Id" and "Price" gives one
		/// error.
		/// </summary>
		public void CheckExtraSchemaTableElements( Table t1, DataTable table, DiffNode tableNode )
		{
			if ( t1 is DbTable )
			{
				DbTable t = ( DbTable )t1;
				if ( ( t.DataMode == DataModeEnum.Bound ) && ( t.Connection == connection ) )
				{
					for ( int i = 0; i < t.Fields.Count; i++ )
					{
						DbTableField f = ( DbTableField )t.Fields[i];
						if ( f.DbFieldName.Length > 0 )
						{
							// The DataColumnCollection string indexer returns null for an unknown
							// name instead of throwing, which is what the null test relies on.
							DataColumn c = table.Columns[f.DbFieldName];
							if ( c == null )
							{
								DiffNode c1 = tableNode.Add( Consts.C_ERR_NODE_TYPE, SchemaComparisonMessages.BoundFieldInvalidDbNameError, f );
								// The tag points at the owning table, so the node links back to
								// the schema object that holds the bad field.
								c1.Tag = f.Table;
								_errorNum++;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Execute checking and perform output to specified TreeView control
		/// </summary>
		/// <param name="outputControl">TreeView control</param>
		public void Execute(TreeView outputControl)
		{
			// Counters are cleared here because the same instance can run more than once.
			_errorNum = 0;
			_wrnNum = 0;
            DiffNode conNode = new DiffNode(Consts.C_CON_NODE_TYPE, SchemaComparisonMessages.ComparingObjectsMessage, connection);
            // Every tree update goes through BeginInvoke, so it runs on the control's thread and
            // is queued in call order. The sender argument is always null.
            outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(conNode) });
            outputControl.BeginInvoke(new DiffProgressStatusEventHandler(MainForm.OnDiffProgress), new object[2] { null, new DiffProgressEventArgs(SchemaComparisonMessages.ConnectingToDatabaseMessage) });
			try 
			{
				Open();
			}
			catch (Exception ex)
			{
				// A thread abort is passed on so the run can be stopped. Any other failure becomes
				// an error node instead.
				if (ex is System.Threading.ThreadAbortException)
					throw ex;
				DiffNode rootNode = new DiffNode(Consts.C_ERR_NODE_TYPE, SchemaComparisonMessages.ConnectionErrorMessage, connection.Name, ex.Message);
                outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(rootNode) });
				// Nothing can be compared without the imported schema, so the run ends here with
				// no summary node, and the form is told so.
				outputControl.BeginInvoke(new CancelEventHandler(MainForm.OnDiffClosing), new object[2]);
				return;
			}
			// Table phase. The first loop walks database tables and records every schema table it
			// matches in checkedTables. The second loop uses that list to find the schema tables
			// that were left over.
			if (_checkTables)
			{
                outputControl.BeginInvoke(new DiffProgressStatusEventHandler(MainForm.OnDiffProgress), new object[2] { null, new DiffProgressEventArgs(SchemaComparisonMessages.ComparingTablesMessage) });
				ArrayList checkedTables = new ArrayList();

				for (int i = 0; i < schemaImporter.InternalDataSet.Tables.Count; i++) 
				{
					try
					{
						DataTable table = schemaImporter.InternalDataSet.Tables[i];
						// Counts schema tables found for this database table. Only a first lookup
						// that fails (tableIndex 0) is reported as a missing table. A later
						// failure just means every mapped schema table has been handled.
						int tableIndex = 0;
						// Several schema tables can map to one database table. Each pass looks one
						// up while passing the growing checkedTables list, and checks it. The loop
						// ends only when the lookup returns null, so it relies on the lookup not
						// handing back a table already in the list.
						while (true) 
						{
							DiffNode tableNode = new DiffNode();
							string tableName = table.TableName;
							// A database name stored in the extended properties wins over the
							// DataTable's own name when looking up the schema table.
							if (table.ExtendedProperties.Contains("DbTableName")) 
							{
								tableName = (string) table.ExtendedProperties["DbTableName"];
							}
							DbTable dbTable = C1DataSchemaManager.GetDBTable(connection, tableName, checkedTables);
							if (dbTable == null) 
							{
								if (tableIndex == 0 && ShowMissingTables) 
								{
									tableNode.Init(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.TableMissingFromSchemaWarning, table);
									_wrnNum++;
                                    outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(tableNode) });
								}
								break;
							}
							else 
							{
								tableIndex++;
								checkedTables.Add(dbTable);
								for (int c1 = 0; c1 < table.Columns.Count; c1++) 
								{
									// Each imported column is matched to a schema field by name.
									// An unmatched column is a warning only when ShowMissingFields
									// is on.
									DbTableField tabField = C1DataSchemaManager.GetDBTableField(dbTable, table.Columns[c1].ColumnName);
									if (tabField == null)
									{
										if (ShowMissingFields) 
										{
											DiffNode fldNode = tableNode.Add(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.FieldMissingFromSchemaWarning, table, table.Columns[c1].ColumnName);
											fldNode.Tag = dbTable;
											_wrnNum++;
										}
									}
									else 
									{
										if (this.CheckColumnProperties) 
										{
											for (int f1 = 0; f1 < diffColumnPropertyNames.Count; f1++) 
											{
												string propertyName = diffColumnPropertyNames[f1].ToString();
												// A property the field type does not expose is
												// skipped silently.
												System.Reflection.PropertyInfo prp = tabField.GetType().GetProperty(propertyName);
												if (prp != null) 
												{
													if (propertyName == "DefaultValue") 
													{
														prp = tabField.GetType().GetProperty("DefaultValueString");
													}
													// Schema value read by reflection, compared with the
													// importer's value for the same property name.
													object sourceValue = prp.GetValue(tabField, new object[] {});
													object imprValue = SchemaImporter.GetColumnProperty(table.Columns[c1], propertyName);
													// The importer returning null means it has no value
													// for this property, and no comparison is made.
													if (imprValue != null) 
													{
														// imprValueStr is used only in the warning text. The
														// comparison itself uses the raw values.
														string imprValueStr = imprValue.ToString();
														if (propertyName == "NativeDbType") 
														{
															if (imprValue.Equals(-1))
																imprValueStr = "Any(-1)";
															// NativeDbType is shown through the connection's
															// native type enum when there is one. For example,
															// value 22 displays as the enum member's name
															// followed by "(22)", and without an enum as
															// "?(22)".
															Type enumType = tabField.Connection != null ? tabField.Connection.NativeDBTypeEnum : null;
															if (enumType == null)
																imprValueStr = "?(" + imprValue.ToString() + ")";
															else
																imprValueStr = Enum.GetName(enumType, imprValue) + "(" + imprValue.ToString() + ")";
														}
														else
														{
															// Other values are formatted with their
															// TypeConverter in the current UI culture, so the
															// warning reads as the designer shows it.
															TypeConverter tc = TypeDescriptor.GetConverter(imprValue);
															if (tc != null && tc.CanConvertTo(typeof(string)))
																imprValueStr = (string)tc.ConvertToString(null, CultureInfo.CurrentUICulture, imprValue);
														}
														// The values are compared with object.Equals on the
														// boxed values, so they match only when both the
														// type and the value agree. A null schema value is
														// never reported.
														if (sourceValue != null && !sourceValue.Equals(imprValue))
														{
															DiffNode fldNode = tableNode.Add(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.FieldPropertyInconsistentWarning, tabField, propertyName, imprValueStr);
															fldNode.Tag = dbTable;
															_wrnNum++;
														}													
													}                      
												}
											}
											// Nullability is checked in one direction only. A
											// warning is raised when the database column is NOT
											// NULL but the schema field allows nulls. Database
											// true with schema false is not reported.
											object valAl = SchemaImporter.GetColumnProperty(table.Columns[c1], "AllowDbNull");
											if (valAl != null)
											{
												// The value is cast to bool, so the importer must
												// return a bool for AllowDbNull.
												bool alImpr = (bool)valAl;
												if (!alImpr && tabField.AllowDbNull)
												{
													DiffNode fldNode = tableNode.Add(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.FieldPropertyInconsistentWarning, tabField, "AllowDbNull", alImpr.ToString(CultureInfo.CurrentUICulture));
													fldNode.Tag = dbTable;
													_wrnNum++;
												}
											}
										}
									}
								}

								// After the columns are compared against the schema, the check
								// runs the other way: schema fields against the imported columns.
								CheckExtraSchemaTableElements( dbTable, table, tableNode );

								// The table node's header is picked only after its children are
								// added: an issues header when any warning or error was attached,
								// otherwise an OK message.
								if (tableNode.Nodes.Count > 0)
								{
									tableNode.Init(Consts.C_MSG_INF_NODE_TYPE, SchemaComparisonMessages.TableIssuesHeader, dbTable.DbTableName, dbTable.Name);
								}
								else 
								{
									tableNode.Init(Consts.C_NO_ERR_NODE_TYPE, SchemaComparisonMessages.TableOkMessage, dbTable.DbTableName, dbTable.Name);
								}
								tableNode.Tag = dbTable;
                                outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(tableNode) });
							}
						}
					}
					catch (Exception ex)
					{
						if (ex is System.Threading.ThreadAbortException)
							throw ex;
						DiffNode rootNode = new DiffNode(Consts.C_ERR_NODE_TYPE, SchemaComparisonMessages.ErrorMessage, ex.Message);
                        outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(rootNode) });
						_errorNum++;
					}
				}
				// Second pass over schema tables not matched above. Only DbTables on this
				// connection are considered. SQL-based tables are compared with the schema of
				// their select command. A bound table that was never matched means its database
				// table was not imported.
				for (int i2 = 0; i2 < schema.Tables.Count; i2++)
				{
					try
					{
						if (checkedTables.IndexOf(schema.Tables[i2]) == -1
							&& schema.Tables[i2] is DbTable) 
						{
							DbTable checkedTable = (DbTable)schema.Tables[i2];
							if (checkedTable.Connection != connection)
								continue;
							if (checkedTable.DataMode == DataModeEnum.SqlBased)
							{
								DiffNode tblNode = new DiffNode(Consts.C_NO_ERR_NODE_TYPE, SchemaComparisonMessages.TableOkMessage, Consts.C_SQLTable_Name, checkedTable.Name);
								// A SQL table with no select text cannot be queried. With the
								// warning switch on, it gets a single warning node and is skipped.
								// With the switch off, it goes on to fetch the command schema.
								if (string.IsNullOrEmpty(checkedTable.SelectCommandText) && _showWarningForEmptyCommandText)
								{
									tblNode.Init(Consts.C_MSG_INF_NODE_TYPE, SchemaComparisonMessages.TableIssuesHeader, Consts.C_SQLTable_Name, checkedTable);
									tblNode.Tag = checkedTable;
									tblNode.Add(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.EmptySelectCommandWarning, checkedTable);
                                    outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(tblNode) });
                    
									_wrnNum++;
									continue;
								}
								DataTable dt = null;
								try
								{
									// Fetches the column schema the select command would return. A
									// failure here is reported as an error, leaves dt null, and
									// skips the field checks for this table.
									dt = SchemaImporter.GetCommandSchemaTable(checkedTable, null, CommandTypeEnum.Text);
								}
								catch (Exception ex)
								{
									if (ex is System.Threading.ThreadAbortException)
										throw ex;
									DiffNode rootNode = new DiffNode(Consts.C_ERR_NODE_TYPE, SchemaComparisonMessages.FieldRetrievalErrorMessage, checkedTable, ex.Message);
                                    outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(rootNode) });
                        
									_errorNum++;
								}
								if (dt != null)
								{
									// Collects the schema fields matched by a result column, so
									// the loop after this one can flag any field the query does
									// not return.
									ArrayList addedFields = new ArrayList();
									for (int i1 = 0; i1 < dt.Rows.Count; i1++)
									{
										DataRow row = dt.Rows[i1];
										// Each row of the command schema table describes one
										// result column. Fields are looked up by that ColumnName.
										string fieldName = (string)row["ColumnName"];
										DbTableField tabField = (DbTableField)checkedTable.Fields[fieldName];
										// Every matched field is recorded as found; its properties
										// are compared only when column properties are checked.
										if (tabField != null)
											addedFields.Add(tabField);
										if (tabField != null && CheckColumnProperties)
										{
											for (int f1 = 0; f1 < diffSqlColumnPropertyNames.Count; f1++)
											{
												string propertyName = diffSqlColumnPropertyNames[f1].ToString();
												System.Reflection.PropertyInfo prp = tabField.GetType().GetProperty(propertyName);
												if (prp != null)
												{
													object val2 = prp.GetValue(tabField,new object[] {});
													// Same comparison as in the first pass, but the
													// values come from the schema row and the shorter
													// SQL property list is used.
													object imprValue = SchemaImporter.GetRowSchemaValue(row, propertyName);
													if (imprValue != null)
													{
														string imprValueStr = imprValue.ToString();
														if (diffSqlColumnPropertyNames[f1].Equals("NativeDbType"))
														{
															if (imprValue.Equals(-1))
																imprValueStr = "Any(-1)";
															Type enumType = tabField.Connection != null ? tabField.Connection.NativeDBTypeEnum : null;
															if (enumType == null)
																imprValueStr = "?(" + imprValue.ToString() + ")";
															else
																imprValueStr = Enum.GetName(enumType, imprValue) + "(" + imprValue.ToString() + ")";
														}
														else
														{
															TypeConverter converter = TypeDescriptor.GetConverter(imprValue);
															if (converter != null && converter.CanConvertTo(typeof(string)))
																imprValueStr = (string)converter.ConvertToString(null, CultureInfo.CurrentUICulture, imprValue);
														}
														if (val2 != null && !val2.Equals(imprValue))
														{
															DiffNode node = tblNode.Add(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.FieldPropertyInconsistentWarning, tabField, propertyName, imprValueStr);
															node.Tag = checkedTable;
															_wrnNum++;
														}
													}
												}
											}

											object valAl = SchemaImporter.GetRowSchemaValue(row, "AllowDbNull");
											if (valAl != null)
											{
												bool alImpr = (bool)valAl;
												if (!alImpr && tabField.AllowDbNull)
												{
													DiffNode node = tblNode.Add(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.FieldPropertyInconsistentWarning, tabField, "AllowDbNull", alImpr.ToString(CultureInfo.CurrentUICulture));
													node.Tag = checkedTable;
													_wrnNum++;
												}
											}
										}
										else if (tabField == null && ShowMissingFields) 
										{
											tblNode.Add(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.FieldMissingFromSchemaWarning, Consts.C_SQLTable_Name, fieldName);
											_wrnNum++;
										}
									}

									// Every schema field not returned by the query is an error.
									// For example, a field "Total" on a query that returns only
									// "Id" and "Name" adds one error.
									for (int f1 = 0; f1 < checkedTable.Fields.Count; f1++)
									{
										if (addedFields.IndexOf(checkedTable.Fields[f1]) < 0)
										{
											DiffNode app = tblNode.Add(Consts.C_ERR_NODE_TYPE, SchemaComparisonMessages.SqlFieldInvalidDbNameError, checkedTable.Fields[f1]);
											app.Tag = checkedTable;
											_errorNum++;
										}
									}
									// Without children the node keeps the OK message it was
									// created with, and it is still posted.
									if (tblNode.Nodes.Count > 0)
									{
										tblNode.Init(Consts.C_MSG_INF_NODE_TYPE, SchemaComparisonMessages.TableIssuesHeader, Consts.C_SQLTable_Name, checkedTable.Name);
									}
                                    outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(tblNode) });
								}
							}
							else if (checkedTable.DataMode == DataModeEnum.Bound) 
							{
								DiffNode tblNode = new DiffNode(Consts.C_MSG_INF_NODE_TYPE, SchemaComparisonMessages.BoundTableMissingInDatabaseError, checkedTable, checkedTable.DbTableName);
								_errorNum++;
                                outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(tblNode) });
							}
						}
					}
					catch (Exception ex)
					{
						if (ex is System.Threading.ThreadAbortException)
							throw ex;
						DiffNode rootNode = new DiffNode(Consts.C_ERR_NODE_TYPE, SchemaComparisonMessages.ErrorMessage, ex.Message);
                        outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(rootNode) });
                    
						_errorNum++;
					}
				}
			}
			// Relation phase. The first loop walks the imported database relations and records the
			// schema relations that fully match in checkedRelations. The second loop reports on
			// every other SimpleRelation in the schema.
			if (_checkRelations) 
			{
				outputControl.BeginInvoke(new DiffProgressStatusEventHandler(MainForm.OnDiffProgress), new object[2] { null, new DiffProgressEventArgs(SchemaComparisonMessages.ComparingRelationsMessage) });
				ArrayList checkedRelations = new ArrayList();
				foreach (SchemaImporter.RelationInfo relInfo in schemaImporter.ImportedRelations.Values) 
				{
					try
					{
						string rootLabel = relInfo.relationName;
						int relationIndex = 0;

						// All schema tables mapped to the parent's database name and to the
						// child's are collected. Each lookup passes the list built so far, and a
						// null result ends the collection. Every parent–child pair is then tried.
						ArrayList parCol = new ArrayList();
						ArrayList childCol = new ArrayList();
						DbTable dbTable1 = C1DataSchemaManager.GetDBTable(connection, relInfo.parentTableName);
						while (dbTable1 != null) 
						{
							parCol.Add(dbTable1);
							dbTable1 = C1DataSchemaManager.GetDBTable(connection, relInfo.parentTableName, parCol);
						}

						DbTable dbTable2 = C1DataSchemaManager.GetDBTable(connection, relInfo.childTableName);
						while (dbTable2 != null) 
						{
							childCol.Add(dbTable2);
							dbTable2 = C1DataSchemaManager.GetDBTable(connection, relInfo.childTableName, childCol);
						}

						for (int i = 0; i < parCol.Count; i++)
						{
							for (int j = 0; j < childCol.Count; j++) 
							{
								int cnt = 0;
                                DbTable parTable = (DbTable)parCol[i];
                                DbTable childTable = (DbTable)childCol[j];
								SimpleRelation checkedRelation = null;
								// Every SimpleRelation joining this exact table pair that is not
								// already matched is tested. Passing a null node to CheckRelation
								// makes it a silent yes or no test with no counter changes.
								for (int rl = 0; rl < schema.Relations.Count; rl++) 
								{
									if (schema.Relations[rl] is SimpleRelation) 
									{
										SimpleRelation schemaRelation = (SimpleRelation)schema.Relations[rl];
										if (schemaRelation.Parent == parTable && schemaRelation.Child == childTable && checkedRelations.IndexOf(schemaRelation) == -1 && parTable != null && childTable != null) 
										{
											// cnt counts candidate relations between the pair
											// whether or not they match. A pair with candidates
											// that all fail gets no warning here, and those
											// relations are reported by the second loop instead.
											cnt++;                  
											checkedRelation = (SimpleRelation)schema.Relations[rl];
											bool byOrder = true;

											DiffNode checkedRelationNode = new DiffNode();
											byOrder = CheckRelation(checkedRelation, relInfo, null );
											// Only a full match is shown as OK and recorded, so
											// the second loop will not report it again.
											if (byOrder)
											{
												checkedRelationNode.Init(Consts.C_REL_SRV_NODE_TYPE, SchemaComparisonMessages.RelationOkMessage, rootLabel, checkedRelation.Name);
                                                outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(checkedRelationNode) });
                                
												checkedRelations.Add(checkedRelation);
												relationIndex++;
											}
										}
									}
								}
								if (cnt == 0 && this.ShowMissingRelations) 
								{
									DiffNode diffRelationNode = new DiffNode();
									// No schema relation links this pair at all. The warning lists
									// each imported column equation, e.g. "Orders.Id =
									// Lines.OrderId", as child nodes.
									diffRelationNode.Init(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.DbRelationWithoutSchemaBetweenTablesWarning, parTable.Name, childTable.Name, rootLabel);
                                    for (int r1 = 0; r1 < relInfo.parentColumnNames.Count; r1++)
									{
										diffRelationNode.Add(Consts.C_WRN_NODE_TYPE, relInfo.parentTableName + "." + (string)relInfo.parentColumnNames[r1] + " = " + relInfo.childTableName + "." + (string)relInfo.childColumnNames[r1], relInfo);
									}
                                    outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(diffRelationNode) });
									_wrnNum++;
								}
							}
						}
						// relationIndex stays 0 when nothing matched. The no-schema warning fires
						// only when one side has no schema table, because in that case the pair
						// loop above never ran.
						if (relationIndex == 0)
						{
							if (parCol.Count == 0 || childCol.Count == 0) 
							{
								if (this.ShowMissingRelations) 
								{
									DiffNode diffRelationNode = new DiffNode(Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.DbRelationWithoutSchemaWarning, rootLabel);
                                    for (int p = 0; p < relInfo.parentColumnNames.Count; p++)
									{
										diffRelationNode.Add(Consts.C_WRN_NODE_TYPE, relInfo.parentTableName + "." + (string)relInfo.parentColumnNames[p] + " = " + relInfo.childTableName + "." + (string)relInfo.childColumnNames[p], relInfo);
									}
                                    outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(diffRelationNode) });
									_wrnNum++;
								}
							}
						}
					}
					catch (Exception ex)
					{
						if (ex is System.Threading.ThreadAbortException)
							throw ex;
						DiffNode rootNode = new DiffNode(Consts.C_ERR_NODE_TYPE, SchemaComparisonMessages.ErrorMessage, ex.Message);
                        outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(rootNode) });
						_errorNum++;
					}
				}
				// Remaining schema relations, those not matched above. Casting an end that is not
				// a DbTable throws, and the catch below reports it as an error.
				for (int rl = 0; rl < schema.Relations.Count; rl++) 
				{
					try
					{
						if (schema.Relations[rl] is SimpleRelation  && checkedRelations.IndexOf(schema.Relations[rl]) == -1) 
						{
							SimpleRelation schemaRelation = (SimpleRelation)schema.Relations[rl];
							DbTable parTable = (DbTable)schemaRelation.Parent;
							DbTable childTable = (DbTable)schemaRelation.Child;
							// With one end missing, a warning is given only when the existing end
							// is on this connection. Relations belonging to other connections are
							// ignored.
							if (parTable == null || childTable == null) 
							{
								if (childTable != null && childTable.Connection == this.connection || parTable != null && parTable.Connection == this.connection) 
								{
									DiffNode checkedRelationNode = new DiffNode(Consts.C_REL_NODE_TYPE, SchemaComparisonMessages.RelationMissingTableWarning, schemaRelation);
                                    outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(checkedRelationNode) });
                        
									_wrnNum++;
								}
							}
							else
							{
								// Ends on different connections, with exactly one on this
								// connection, cannot be matched with one database and get their
								// own warning.
								if (parTable.Connection != this.connection && childTable.Connection == this.connection
									|| childTable.Connection != this.connection && parTable.Connection == this.connection) 
								{
									DiffNode checkedRelationNode = new DiffNode(Consts.C_REL_NODE_TYPE, SchemaComparisonMessages.RelationDifferentConnectionsWarning, schemaRelation);
                                    outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(checkedRelationNode) });
                        
									_wrnNum++;
								}
								else 
								{
									DiffNode checkedRelationNode = null;
									foreach (SchemaImporter.RelationInfo relInfo in schemaImporter.ImportedRelations.Values) 
									{
										// Database table names are compared without case using the
										// invariant culture. Each imported relation on the same
										// table pair builds an issues node that CheckRelation
										// fills with the exact mismatches.
										if (string.Compare(parTable.DbTableName, relInfo.parentTableName, true, CultureInfo.InvariantCulture) == 0
											&& string.Compare(childTable.DbTableName, relInfo.childTableName, true, CultureInfo.InvariantCulture) == 0) 
										{
											checkedRelationNode = new DiffNode(Consts.C_REL_NODE_TYPE, SchemaComparisonMessages.RelationIssuesHeader, schemaRelation, relInfo.relationName);
											CheckRelation(schemaRelation, relInfo, checkedRelationNode);
										}
									}
									// No imported relation joins these tables, so the schema
									// relation has no counterpart in the database.
									if (checkedRelationNode == null) 
									{
										checkedRelationNode = new DiffNode(Consts.C_REL_NODE_TYPE, SchemaComparisonMessages.SchemaRelationWithoutDbWarning, schemaRelation);
										_wrnNum++;
									}
                                    outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(checkedRelationNode) });
								}
							}
						}
					}
					catch (Exception ex)
					{
						if (ex is System.Threading.ThreadAbortException)
							throw ex;
						DiffNode rootNode = new DiffNode(Consts.C_ERR_NODE_TYPE, SchemaComparisonMessages.ErrorMessage, ex.Message);
                        outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(rootNode) });
                        
						_errorNum++;
					}
				}
			}
			// The summary node carries the final error and warning counts. The closing event is
			// queued after it with both arguments null, so the form handles it only after every
			// node posted before it.
			DiffNode resultNode = new DiffNode();
			resultNode.Init(Consts.C_RES_NODE_TYPE, SchemaComparisonMessages.ComparisonFinishedMessage, _errorNum, _wrnNum);
            outputControl.BeginInvoke(new TreeViewEventHandler(MainForm.AddDiffTreeNode), new object[2] { null, new TreeViewEventArgs(resultNode) });
            outputControl.BeginInvoke(new CancelEventHandler(MainForm.OnDiffClosing), new object[2]);
		}
#endregion

		#region Check relations Between Table
		/// <summary>
		/// Tests whether a schema relation matches an imported relation and returns true only when
		/// all three checks pass. First, every imported column pair must appear as a join. Second,
		/// every join must use database fields found at the same position in both imported column
		/// lists. Third, the cardinality must be OneToMany. When checkedRelationNode is not null,
		/// each failure adds a warning or error under it and bumps the shared counters. With null
		/// it only answers, which is how Execute probes candidates.
		/// </summary>
		internal bool CheckRelation( SimpleRelation checkedRelation, SchemaImporter.RelationInfo relInfo, DiffNode checkedRelationNode )
		{
			DbTable checkedParent = ( DbTable )checkedRelation.Parent;
			DbTable checkedChild = ( DbTable )checkedRelation.Child;
			bool byOrder = true;
			for ( int rl = 0; rl < relInfo.parentColumnNames.Count; rl++ )
			{
				// Imported column names are turned into schema fields of the relation's own
				// tables. The joins are then compared by field reference, so a name that finds no
				// field can only match a join whose side is null.
				DbTableField tabParField = C1DataSchemaManager.GetDBTableField( checkedParent, ( string )relInfo.parentColumnNames[rl] );
				DbTableField tabChildField = C1DataSchemaManager.GetDBTableField( checkedChild, ( string )relInfo.childColumnNames[rl] );
				bool isFoundJoin = false;
				for ( int n1 = 0; n1 < checkedRelation.Joins.Count; n1++ )
				{
					if ( tabParField == checkedRelation.Joins[n1].ParentField && tabChildField == checkedRelation.Joins[n1].ChildField )
					{
						isFoundJoin = true;
						break;
					}
				}
				if ( !isFoundJoin )
				{
					byOrder = false;
					if ( checkedRelationNode != null )
					{
						string sJoin;
                        sJoin = relInfo.parentTableName + "." + (string)relInfo.parentColumnNames[rl] + " = " + relInfo.childTableName + "." + (string)relInfo.childColumnNames[rl];
						checkedRelationNode.Add( Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.RelationConditionMissingWarning, checkedRelation, sJoin );
						_wrnNum++;
					}
				}
			}
			for ( int j = 0; j < checkedRelation.Joins.Count; j++ )
			{
				JoinCondition checkedJoin = checkedRelation.Joins[j];

                if (checkedJoin.ParentField is DbTableField && checkedJoin.ChildField is DbTableField)
				{
                    string impParColName = ((DbTableField)checkedJoin.ParentField).DbFieldName;
                    string impChilColName = ((DbTableField)checkedJoin.ChildField).DbFieldName;
					// The positions must agree so that composite keys pair up correctly. Example:
					// imported parents [A, B] and children [X, Y]; a join B = X gives parIndex 1
					// and childIndex 0, and is flagged. ArrayList.IndexOf compares strings
					// case-sensitively.
					int parIndex = relInfo.parentColumnNames.IndexOf( impParColName );
					int childIndex = relInfo.childColumnNames.IndexOf( impChilColName );

					if ( parIndex == -1 || childIndex == -1 || parIndex != childIndex )
					{
						byOrder = false;
						if ( checkedRelationNode != null )
						{
							DiffNode con = checkedRelationNode.Add( Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.JoinConditionMissingWarning, checkedJoin.ToString() );
							con.Tag = checkedRelation;
							_wrnNum++;
						}
					}
				}
				else 
				{
					byOrder = false;
					if ( checkedRelationNode != null )
					{
						DiffNode con = checkedRelationNode.Add( Consts.C_WRN_NODE_TYPE, SchemaComparisonMessages.JoinConditionMissingWarning, checkedJoin.ToString() );
						con.Tag = checkedRelation;
						_wrnNum++;
					}
				}
			}
			// Cardinality is checked only when the joins already agree, so a relation with join
			// problems is never also flagged for cardinality. Example: joins that all match on a
			// OneToOne relation give false and one error.
			if ( byOrder && ( checkedRelation.Cardinality != RelationCardinalityEnum.OneToMany ) )
			{
				byOrder = false;
				if ( checkedRelationNode != null )
				{
					checkedRelationNode.Add( Consts.C_ERR_NODE_TYPE, SchemaComparisonMessages.CardinalityMismatchError, checkedRelation );
					_errorNum++;
				}
			}
			return byOrder;
		}
		#endregion
		#region Props: Public
		/// <summary>
		/// Specifies the list of import tables.
		/// </summary>
		public ArrayList ImportObjects 
		{
			get { return this.availableTableTypes; } 
			set { this.availableTableTypes = value; }   
		}

		/// <summary>
		/// Specifies if missing tables are reported
		/// </summary>
		public bool ShowMissingTables 
		{
			get { return this._showMissingTables; } 
			set { this._showMissingTables = value; }   
		}
		/// <summary>
		/// Specifies if missing fields are reported
		/// </summary>
		public bool ShowMissingFields 
		{
			get { return this._showMissingFields; } 
			set { this._showMissingFields = value; }   
		}
		/// <summary>
		/// Specifies whether check or no column property
		/// </summary>
		public bool CheckColumnProperties 
		{
			get { return this._checkColumnProperties; } 
			set { this._checkColumnProperties = value; }   
		}
		/// <summary>
		/// Specifies whether missing relations are reported
		/// </summary>
		public bool ShowMissingRelations 
		{
			get { return this._showMissingRelations; } 
			set { this._showMissingRelations = value; }   
		}
        /// <summary>
        /// Specifies wether show warnings for tables with empty command text
        /// </summary>
		public bool ShowWarningForEmptyCommandText
		{
			get { return this._showWarningForEmptyCommandText; }
			set { this._showWarningForEmptyCommandText = value; }
		}
		#endregion
	}
}
