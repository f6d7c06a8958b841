/*
 * Edits a table's select command text in the property grid, choosing the UI by the edited object's
 * command type. For a stored procedure it drops down a sorted list of procedure names, fetched
 * through SchemaImporter with the object's connection type and connection string. Otherwise it
 * opens SelectSqlEditorForm with the current text. The three Get helpers accept an IExpressTable
 * or a DbTable, trying IExpressTable first. For anything else they fall back to Text, Undefined or
 * an empty string.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web.UI;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Data;
using C1.Data.Design;
using C1.Data.SchemaObjects;
using C1.Util.Localization;

namespace C1.Data.Design
{
	#region SelectSqlEditor class

	public class SelectSqlEditor : UITypeEditor
	{
		/// <summary>
		/// Held only while the drop-down is open, so DoClose can close it on a list click. It is
		/// cleared once DropDownControl returns.
		/// </summary>
		private IWindowsFormsEditorService	edSvc;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
            if (context == null)
                return UITypeEditorEditStyle.Modal;

            CommandTypeEnum cType = GetSelectCommandType(context.Instance);
			if (cType == CommandTypeEnum.StoredProcedure)
				return UITypeEditorEditStyle.DropDown;
			else
				return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            if (context == null)
                return value;

			CommandTypeEnum cType = GetSelectCommandType(context.Instance);
			if (cType == CommandTypeEnum.StoredProcedure)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc == null)
					return value;
					
				ListBox			box = new ListBox();
				StringCollection list = SchemaImporter.GetStoredProcedures(
					GetConnectionType(context.Instance),
					GetConnectionString(context.Instance));

				foreach (string sp in list)
				{
					box.Items.Add(sp);
				}

				box.Sorted = true;

				box.Click += new EventHandler(DoClose);
				box.BorderStyle = System.Windows.Forms.BorderStyle.None;

				int oldIndex = -1;
				// Preselects the current value when the list contains it. Otherwise IndexOf gives
				// -1 and nothing is selected.
				if (value != null)
					oldIndex = box.Items.IndexOf((string)value);
				if (oldIndex > -1)
					box.SelectedIndex = oldIndex;

				edSvc.DropDownControl(box);
				edSvc = null;

                // Closing the drop-down with no item selected keeps the old value.
                if (box.SelectedItem == null)
					return value;
				else
					return box.Items[box.SelectedIndex];
    				
			}
			else
			{
                SelectSqlEditorForm form = new SelectSqlEditorForm();

                if (context.Instance is SqlDialectInfo)
                {
                    form.Text = CommonConst.strLastIdentitySelectCmdCaption;
                }

                // Always overwrites the form's default text, so a null value opens an empty box.
                form.sqlTextBox.Text = value != null ? value.ToString() : "";

				if (form.ShowDialog() == DialogResult.OK)
				{
					// A string value equal to the edited text comes back unchanged, and any other
					// value is replaced by the new text. Cancel always keeps the old value.
					if (!form.sqlTextBox.Text.Equals(value))
						return form.sqlTextBox.Text;
					else
						return value;

				}
				else
					return value;					
			}
		}

		private CommandTypeEnum GetSelectCommandType(object instance)
		{
			if (instance == null)
				return CommandTypeEnum.Text;

			IExpressTable expressTable = instance as IExpressTable;
			if (expressTable != null)
			{
				return expressTable.CommandType;
			}

			DbTable dbTable = instance as DbTable;
			if (dbTable != null)
			{
				return dbTable.SelectCommandType;
			}

			return CommandTypeEnum.Text;
		}

		private ConnectionTypeEnum GetConnectionType(object instance)
		{
            if (instance == null)
                return ConnectionTypeEnum.Undefined;

			IExpressTable expressTable = instance as IExpressTable;
			if (expressTable != null)
			{
				return expressTable.ConnectionType;
			}

			DbTable dbTable = instance as DbTable;
			if (dbTable != null && dbTable.Connection != null)
			{
				return dbTable.Connection.ConnectionType;
			}

			return ConnectionTypeEnum.Undefined;
		}

		private string GetConnectionString(object instance)
		{
            if (instance == null)
                return "";

			IExpressTable expressTable = instance as IExpressTable;
			if (expressTable != null)
			{
				return expressTable.InternalConnectionString;
			}

			DbTable dbTable = instance as DbTable;
			if (dbTable != null && dbTable.Connection != null)
			{
				return dbTable.Connection.ConnectionString;
			}
			
			return "";
		}

		private void DoClose(object s, EventArgs e)
		{
			edSvc.CloseDropDown();
		}
	}

	#endregion
}
