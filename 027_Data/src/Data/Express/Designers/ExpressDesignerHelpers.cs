/*
 * Runs the modal designers and refresh operations behind the Express design-time editing. Each
 * edit method saves the schema to a string before opening its form. When the form is accepted, it
 * notifies IComponentChangeService; when it is cancelled, it rebuilds the schema from that string
 * and reattaches it, undoing changes made in the dialog. The refresh methods re-read table
 * structure from the database, through the SQL path or through a SchemaImporter opened on the
 * table's connection string, and then update the Express field list.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using C1.Data.Design;
using C1.Data.SchemaObjects;
using C1.Data.Express;
using C1.Data.Express.InternalImpl;

namespace C1.Data.Express.Designers
{
	#region ** ExpressDesignerHelpers
	internal class ExpressDesignerHelpers
	{
		// shows the fields editor; the schema is restored when the dialog is cancelled
		internal static bool EditFields(C1ExpressTable table, ISite site)
		{
			// A null site falls back to the table's own site, which is also where the change
			// service is taken from.
			if (site == null)
			{
				site = table.Site;
			}
			IComponentChangeService changeService = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			string savedSchema = C1ExpressDesignTimeHelper.SaveExpressSchemaToString(C1ExpressDesignTimeHelper.Schema(table));

			FieldsEditorForm form = new FieldsEditorForm();
			form.Table = table;
			// Any result other than Cancel counts as accepted.
			if (form.ShowDialog() != DialogResult.Cancel)
			{
				changeService.OnComponentChanged(table, null, null, null);
				return true;
			}

			C1ExpressDesignTimeHelper.AttachToSchema(table.ExpressConnection, C1ExpressDesignTimeHelper.LoadSchemaFromString(table.ExpressConnection, savedSchema));
			return false;
		}

		// shows the composite table designer
		internal static bool EditTableDesign(C1ExpressTable table, ref object value)
		{
			IComponentChangeService changeService = table.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			string savedSchema = C1ExpressDesignTimeHelper.SaveExpressSchemaToString(C1ExpressDesignTimeHelper.Schema(table));
			// The names are saved because the designer can change them; a cancel restores them
			// together with the schema.
			string oldSchemaTableName = table.SchemaTableName;
			string oldTableName = table.TableName;

			CompositeTable composite = null;
			if (C1ExpressDesignTimeHelper.IsComposite(table))
			{
				composite = (CompositeTable)C1ExpressDesignTimeHelper.Schema(table).Tables[table.SchemaTableName];
			}

			SchemaImporter importer = new SchemaImporter(C1ExpressDesignTimeHelper.Schema(table), table.ConnectionType);
			string connectionError = "";
			// A failed Open does not stop the designer: the error message is passed to the form,
			// and the dialog still opens.
			try
			{
				importer.Open(C1ExpressDesignTimeHelper.InternalConnectionString(table));
			}
			catch (Exception ex)
			{
				connectionError = ex.Message;
			}

			TableDesignerForm form = new TableDesignerForm();
			form.Importer = importer;
			form.ConnectionError = connectionError;
			// For a table that is not yet composite, its fields are cleared and a new composite
			// table, given a name unique among the schema tables, is set on it before the form
			// opens. A cancel restores the earlier schema from the saved string.
			if (composite == null)
			{
				// start with a new composite table
				table.Fields.Clear();
				composite = new CompositeTable(C1ExpressDesignTimeHelper.Schema(table));
				composite.Name = Schema.GetUniqueName(C1ExpressDesignTimeHelper.Schema(table).Tables, DesignStrings.CompositeTableName + "_", DesignStrings.CompositeTableName);
				C1ExpressDesignTimeHelper.SetCompositeTable(table, composite);
			}
			form.ExpressTable = table;
			form.Table = composite;

			DialogResult result = form.ShowDialog();
			if (result == DialogResult.OK)
			{
				// On OK the edited value becomes the composite-table marker string.
				value = DesignStrings.CompositeTableValue;
				changeService.OnComponentChanged(table, null, null, null);
				C1ExpressDesignTimeHelper.RefreshExpressFields(table);
			}
			else
			{
				C1ExpressDesignTimeHelper.ResetTableNameTo(table, oldSchemaTableName, oldTableName);
				C1ExpressDesignTimeHelper.AttachToSchema(table.ExpressConnection, C1ExpressDesignTimeHelper.LoadSchemaFromString(table.ExpressConnection, savedSchema));
			}
			// Runs after both outcomes, including after a restore.
			C1ExpressServices.RemoveUnusedSchemaElements(table.ExpressConnection);
			return result == DialogResult.OK;
		}

		// shows the relation designer
		internal static bool EditRelations(C1ExpressConnection connection)
		{
			IComponentChangeService changeService = connection.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			string savedSchema = C1ExpressDesignTimeHelper.SaveExpressSchemaToString(C1ExpressDesignTimeHelper.Schema(connection));

			RelationDesignerForm form = new RelationDesignerForm();
			form.ExpressConnection = connection;
			DialogResult result = form.ShowDialog();
			// Only Cancel restores the schema; any other result notifies the change service, but
			// only OK makes the method return true.
			if (result == DialogResult.Cancel)
			{
				C1ExpressDesignTimeHelper.AttachToSchema(connection, C1ExpressDesignTimeHelper.LoadSchemaFromString(connection, savedSchema));
			}
			else
			{
				changeService.OnComponentChanged(connection, null, null, null);
			}
			C1ExpressServices.RemoveUnusedSchemaElements(connection);
			return result == DialogResult.OK;
		}

		internal static void RefreshConnection(C1ExpressConnection connection)
		{
			RefreshConnectionTables(connection, false);
		}

		/// <summary>
		/// noPrompt true skips the confirmation; RefreshConnection passes false, so the user is
		/// asked once for each table.
		/// </summary>
		internal static void RefreshConnectionTables(C1ExpressConnection connection, bool noPrompt)
		{
			foreach (C1ExpressTable table in connection.ExpressTables)
			{
				RefreshTableWithPrompt(table, noPrompt);
			}
		}

		internal static void RefreshTable(C1ExpressTable table)
		{
			RefreshTableWithPrompt(table, false);
		}

		// reloads the table structure from the database
		internal static void RefreshTableWithPrompt(C1ExpressTable table, bool noPrompt)
		{
			// The checks run in this order: user confirmation, a schema table present, and a
			// connection source. Any failure returns without changing anything.
			if (!noPrompt && MessageBox.Show(DesignStrings.RefreshTablePrompt, DesignStrings.strError, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
			{
				return;
			}

			if (table.TableView.Table == null)
			{
				MessageBox.Show(DesignStrings.NoSchemaTable, DesignStrings.strError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// A table needs either a shared connection component or a non-empty connection string
			// of its own.
			if (table.ConnectionComponent == null && table.ConnectionString.Length == 0)
			{
				MessageBox.Show(DesignStrings.NoConnectionString, DesignStrings.strError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			if (C1ExpressDesignTimeHelper.IsSqlBased(table))
			{
				C1ExpressServices.RefreshSqlTable(table, null, true);
				C1ExpressServices.RetrieveFields(table);
				C1ExpressDesignTimeHelper.RefreshExpressFields(table);
			}
			else
			{
				SchemaImporter importer = new SchemaImporter(C1ExpressDesignTimeHelper.Schema(table), table.ConnectionType);
				// Exceptions from Open are not caught here and reach the caller.
				importer.Open(C1ExpressDesignTimeHelper.InternalConnectionString(table));

				if (C1ExpressDesignTimeHelper.IsComposite(table))
				{
					CompositeTable composite = table.TableView.Table as CompositeTable;
					// The composite's fields are cleared and rebuilt from each member view after
					// that view's source table is refreshed. A view whose table RefreshSimpleTable
					// returns as null is skipped.
					composite.Fields.Clear();

					for (int viewIndex = 0; viewIndex < composite.CompositeTableDef.TableViews.Count; viewIndex++)
					{
						TableView view = composite.CompositeTableDef.TableViews[viewIndex];
						DbTable dbTable = C1ExpressServices.RefreshSimpleTable(composite.Schema, importer, view.Table.Name);
						if (dbTable == null)
						{
							continue;
						}

						for (int fieldIndex = 0; fieldIndex < view.Fields.Count; fieldIndex++)
						{
							if (C1DataSchemaManager.IsHiddenRelatedField(view.Fields[fieldIndex]))
							{
								continue;
							}

							// skip view fields that already have a composite field
							bool found = false;
							// Matching compares references to the view field, not names.
							for (int k = 0; k < composite.Fields.Count; k++)
							{
								CompositeTableField existing = composite.Fields[k] as CompositeTableField;
								if (object.ReferenceEquals(existing.TableViewField, view.Fields[fieldIndex]))
								{
									found = true;
									break;
								}
							}

							if (!found)
							{
								CompositeTableField newField = new CompositeTableField(composite);
								// The name is made unique within the composite fields, starting
								// from the view field's name and using that name plus an
								// underscore as the prefix.
								newField.Name = Schema.GetUniqueName(composite.Fields, view.Fields[fieldIndex].Name + "_", view.Fields[fieldIndex].Name);
								newField.TableViewField = view.Fields[fieldIndex];
							}
						}
					}
				}
				else
				{
					// A simple table is refreshed by its schema table name.
					C1ExpressServices.RefreshSimpleTable(C1ExpressDesignTimeHelper.Schema(table), importer, table.SchemaTableName);
				}
			}

			// Runs after either branch, reading the fields again and then updating the table's
			// Express fields from the refreshed schema.
			C1ExpressServices.RetrieveFields(table);
			C1ExpressDesignTimeHelper.RefreshExpressFields(table);
		}
	}
	#endregion //** ExpressDesignerHelpers
}
