using System;
using System.ComponentModel;
using System.Data.Common;
using C1.C1DataExtender.SchemaExtender;

namespace C1.C1DataExtender.Design {
	/// <summary>
	/// The UITypeEditor that creates a drop down list of the DataSetConnectionInfo defined in
	/// a SchemaBase to allow the designer to pick from.
	/// </summary>
    public class SchemaBaseConnectionNameEditor : BaseEnumEditor
    {
        /// <summary>
        /// Placeholder listed first. EditValue compares the picked string by value against this
        /// text and returns null for it, which clears the connection.
        /// </summary>
        private const string strNone = "(none)";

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
		/// object as the value argument.
		/// </returns>
        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            // The base returns the picked item. Any result that is not a string is passed back as
            // it is.
            object newVal = base.EditValue(context, provider, value);

            //Only update the type that it's expecting.
            if (!(newVal is string))
                return newVal;

            string str = (string)newVal;
            //"(none)" is a place holder to identify a special case, which is the Connection is to
            //be set to null.
            if (str == strNone)
                return null;

            // FillListBox lists names only when the instance is a DataTableConnectionExtender with
            // a schema table and data schema, so a picked name other than the placeholder comes
            // from that case.
            DataTableConnectionExtender tableConn =
                context.Instance as DataTableConnectionExtender;
            // The picked name is turned back into its connection object through the
            // ConnectionInfos indexer.
            newVal = tableConn.SchemaTable.DataSchema.ConnectionInfos[str];
            return newVal;
        }

		/// <summary>
		/// Returns all items of the listbox in ascending order.
		/// </summary>
		/// <param name="box">The listbox.</param>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <param name="provider">The service provider object.</param>
		protected override void FillListBox(System.Windows.Forms.ListBox box,
			ITypeDescriptorContext context, IServiceProvider provider)
        {
            DataTableConnectionExtender tableConn = context == null ? null :
                context.Instance as DataTableConnectionExtender;
			if (tableConn == null || tableConn.SchemaTable == null ||
				tableConn.SchemaTable.DataSchema == null)
                return;

            //Add the special option "(none)"
            box.Items.Add(strNone);

            //Add all the other connection names.
            foreach(DataSetConnectionExtender conn in tableConn.SchemaTable.DataSchema.ConnectionInfos)
                box.Items.Add(conn.ConnectionName);
        }
    }
}
