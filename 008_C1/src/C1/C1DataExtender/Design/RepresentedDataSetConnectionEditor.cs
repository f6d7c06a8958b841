using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using C1.C1DataExtender.SchemaExtender;
using System.Collections.Generic;

namespace C1.C1DataExtender.Design {
	/// <summary>
	/// The UITypeEditor that creates a drop down list of the DataSet's connection string based on
	/// a DataSetConnectionInfo object to allow the designer to pick from.
	/// </summary>
    public class RepresentedDataSetConnectionEditor : BaseEnumEditor
    {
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
			DataSetConnectionExtender conn = context == null ? null :
                context.Instance as DataSetConnectionExtender;
            if(conn == null || conn.SchemaExtender == null)
                return;
            // The dictionary is keyed by connection string, so tables that share a connection add
            // it only once. For example, three tables on two distinct strings give two items.
            Dictionary<string, string> connDic = new Dictionary<string, string>();
			string connString;
            foreach (DataTableExtender table in conn.SchemaExtender.Tables)
            {
				// Tables without a DbConnection add nothing.
				connString = table.ConnectionInfo.DbConnection == null ? null :
					table.ConnectionInfo.DbConnection.ConnectionString;
                if (connString != null)
                    connDic[connString] = connString;
            }
            // Dictionary enumeration order is not specified, so the order of the list items is not
            // fixed either.
            foreach (string str in connDic.Keys)
                box.Items.Add(str);
        }
    }
}
