using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Data;
using System.Data.Common;

namespace C1.C1DataExtender.Design
{
	/// <summary>
	/// The UI type editor that allows user to visually build the connection string for the IDbConnection
	/// property.
	/// </summary>
	public class C1DbConnectionEditor : UITypeEditor
    {
		/// <summary>
		/// Gets the editor style used by the EditValue method.
		/// </summary>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <returns>An enumeration indicating the editing style.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The modal style gives an ellipsis button that opens the connection dialog.
            return UITypeEditorEditStyle.Modal;
        }

		/// <summary>
		/// Retrieve an object representing the editor's UI and the contents of the object
		/// being edited.
		/// </summary>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <param name="provider">The service provider object.</param>
		/// <param name="value">The value of the object to edit.</param>
		/// <returns>
		/// Return the new value for the object. typically this method returns the same
		/// object passed in as the value argument.
		/// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
			object value)
        {
            // Each missing service, and a cancelled dialog, returns the original value unchanged.
            if (provider == null)
                return value;
			IUIService uiServ = (IUIService)provider.GetService(typeof(IUIService));
			// IDataEnvironment is looked up on the provider first, with the context as a fallback.
			IDataEnvironment dataEnv = (IDataEnvironment)provider.GetService(typeof(IDataEnvironment));
			if (dataEnv == null && context != null) {
				dataEnv = (IDataEnvironment)context.GetService(typeof(IDataEnvironment));
			}
			if (uiServ == null || dataEnv == null)
				return value;
			// call VS dialog to choose db connection
			DesignerDataConnection conn = dataEnv.BuildConnection(uiServ.GetDialogOwnerWindow(), null);
			// A null result means the dialog was closed without choosing a connection.
			if (conn == null)
				return value;

            // The provider name chosen in the dialog selects the factory. The result is a new
            // connection of that provider's type that carries only the chosen connection string.
            DbProviderFactory factory = DbProviderFactories.GetFactory(conn.ProviderName);
			if (factory == null) {
				throw new ArgumentException("Can't create provider factory.");
			}
            DbConnection dbConn = factory.CreateConnection();
			//Set the connection string
			dbConn.ConnectionString = conn.ConnectionString;

            // A new DbConnection object replaces the old value; the old connection is not
            // modified.
            return dbConn;
        }
    }
}
