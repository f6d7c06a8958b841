/*
 * Edits a table's select command text: when the edited object's command type is a stored
 * procedure, it shows a drop-down list of procedure names read through SchemaImporter with that
 * object's connection; otherwise it opens SelectSqlEditorForm as a modal dialog. Command type,
 * connection type and connection string come from an IExpressTable or DbTable instance, with fixed
 * defaults for anything else. The editor service is held in a field only while the drop-down is
 * open, so the list's Click handler can close it.
 */
using System;
using C1.Data.SchemaObjects;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Collections.Specialized;
using C1.Data;


namespace C1.Data.Design
{
	public class SelectSqlEditor : System.Drawing.Design.UITypeEditor
	{
        /// <summary>
        /// Set just before the drop-down opens and cleared after DropDownControl returns;
        /// HandleStoredProceduresClick relies on it being set while the list is shown.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService _EditorService;
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
            // Without a context the edited object is unknown, so the modal style is reported and
            // EditValue returns the value untouched.
            if ( context == null ) 
            {
                return UITypeEditorEditStyle.Modal;
            }
            CommandTypeEnum ct = GetCommandType( context.Instance );
            if ( ct == CommandTypeEnum.StoredProcedure ) 
            {
                return UITypeEditorEditStyle.DropDown;
            }
            else 
            {
                return UITypeEditorEditStyle.Modal;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ( context == null ) 
            {
                return value;
            }

            CommandTypeEnum ct = GetCommandType( context.Instance );
            if ( ct == CommandTypeEnum.StoredProcedure ) 
            {
                _EditorService = (System.Windows.Forms.Design.IWindowsFormsEditorService)
                    provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
            	if (_EditorService == null) return value;

				ListBox listBox = new ListBox();
                StringCollection spNames = SchemaImporter.GetStoredProcedures( GetConnectionType( context.Instance ),
                    GetConnectionString( context.Instance ) );
                foreach ( string spName in spNames ) 
                {
                    listBox.Items.Add( spName );
                }
                // Sorting is turned on after filling, so the index of the current value below is
                // looked up in alphabetical order.
                listBox.Sorted = true;
                
                // Attach event that will forse window closing after item selection.
                listBox.Click += new EventHandler( HandleStoredProceduresClick );
                listBox.BorderStyle = BorderStyle.None;

                // Selecting proper item if any.
                int selectedIndex = -1;
            	// The current value is preselected only when it matches a listed name exactly;
            	// otherwise nothing is selected.
            	if ( value != null ) 
                {
                    selectedIndex = listBox.Items.IndexOf( (string) value );
                }
                if ( selectedIndex > -1 ) 
                {
                    // Selecting proper item if we found it.
                    listBox.SelectedIndex = selectedIndex;
                }

                // Showing selection dropdown control.
                _EditorService.DropDownControl( listBox );
                // DropDownControl blocks until the list is closed, so the field can be cleared
                // here.
                _EditorService = null;

                // Processing result.
                if ( listBox.SelectedItem == null ) 
                {
                    // Closing the list without a selection keeps the current value.
                    return value;
                }
                else 
                {
                    return listBox.Items[listBox.SelectedIndex];
				}
            }
            else 
            {
                SelectSqlEditorForm selectForm = new SelectSqlEditorForm();
                if ( context.Instance is SqlDialectInfo ) 
                {
                    selectForm.Text = CommonConst.strLastIdentitySelectCmdCaption;
                }
                selectForm.sqlTextBox.Text = (value != null ? value.ToString() : "");
				// New text is returned only on OK and only when it differs from the old value; a
				// null old value always counts as different.
				if ( selectForm.ShowDialog() == DialogResult.OK && !selectForm.sqlTextBox.Text.Equals(value) )
				{
                	return selectForm.sqlTextBox.Text;
				}
                else 
                {
                    return value;
                }
            }
		}

        /// <summary>
        /// Null and objects of other types fall back to Text, which selects the modal SQL dialog.
        /// </summary>
        private CommandTypeEnum GetCommandType ( object instance ) 
        {
            if ( instance == null ) 
            {
                return CommandTypeEnum.Text;
            }
            if ( instance is IExpressTable ) 
            {
                return ((IExpressTable)instance).CommandType;
            }
            if ( instance is DbTable ) 
            {
                return ((DbTable)instance).SelectCommandType;
            }
            return CommandTypeEnum.Text;
        }

        /// <summary>
        /// A DbTable without a Connection is treated like an unknown object and gets OleDb here and
        /// an empty string from GetConnectionString.
        /// </summary>
        private ConnectionTypeEnum GetConnectionType ( object instance ) 
        {
            if ( instance == null ) 
            {
                return ConnectionTypeEnum.OleDb;
            }
            if ( instance is IExpressTable ) 
            {
                return ((IExpressTable)instance).ConnectionType;
            }
            if ( instance is DbTable 
                && ((DbTable)instance).Connection != null ) 
            {
                return ((DbTable)instance).Connection.ConnectionType;
            }
            return ConnectionTypeEnum.OleDb;
        }

        private string GetConnectionString ( object instance ) 
        {
            if ( instance == null ) 
            {
                return "";
            }
            if ( instance is IExpressTable ) 
            {
                return ((IExpressTable)instance).InternalConnectionString;
            }
            if ( instance is DbTable 
                && ((DbTable)instance).Connection != null ) 
            {
                return ((DbTable)instance).Connection.ConnectionString;
            }
            return "";
        }

        /// <summary>
        /// A single click closes the drop-down; EditValue then reads the clicked item from
        /// SelectedItem.
        /// </summary>
        private void HandleStoredProceduresClick( object sender, EventArgs e)
        {
            _EditorService.CloseDropDown();
        }

    }
}
