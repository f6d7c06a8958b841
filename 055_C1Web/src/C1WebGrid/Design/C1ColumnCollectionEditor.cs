/*
 * Design-time support for the grid's columns. The collection editor opens the grid designer's
 * property builder as a modal dialog for the grid that owns the edited collection, and returns the
 * same collection object it received. The converter offers the DataField of each bound column in
 * the designer's current schema as a drop-down list. It caches the last list in static fields
 * shared by all instances.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Windows.Forms;

namespace C1.Web.C1WebGrid.Design
{
	internal class C1ColumnCollectionEditor : UITypeEditor 
 	{
		/// <summary>
		/// The editor is modal only when there is an instance being edited; otherwise the base
		/// style applies, which shows no editor button.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;

			return base.GetEditStyle(context);
        }

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
			if (context != null 
				&& context.Instance != null 
				&& provider != null 
				&& value is C1ColumnCollection)
			{
				C1ColumnCollection  columns = value as C1ColumnCollection;
				C1WebGridDesigner	gridDesigner = new C1WebGridDesigner();
				gridDesigner.Initialize(columns.Grid);

				gridDesigner.PropertyBuilder();
			}

			return value;
		}
    }

	/// <summary>
	/// Lists the data fields of the grid's current schema.
	/// </summary>
	internal class BoundFieldConverter : StringConverter
	{
		#region internal Columns management

		/// <summary>
		/// The cached field names and their values collection persist across calls and grids, so
		/// the same collection is returned while the names stay unchanged.
		/// </summary>
		static string[] _arr;					// strings of the last loaded collection
		static StandardValuesCollection _values;// last loaded collection

		#endregion

		#region string[] converter overrides

		/// <summary>
		/// List of common values.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
			{
			return true; 
			}

		/// <summary>
		/// The list is not exclusive, so a field name that is not in the schema can still be typed.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
			{
			return false;
			}

		/// <summary>
		/// Collection of common values.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
			{
			// getting current collection
			C1WebGrid g = null;
			if (ctx.Instance is C1Column) g = ((C1Column)ctx.Instance).Grid;
			if (g == null) return base.GetStandardValues (ctx);

			IDesignerHost host = 
				(IDesignerHost)((IServiceProvider)g.Site).GetService(typeof(IDesignerHost));
			C1WebGridDesigner d = (C1WebGridDesigner)host.GetDesigner(g);
        
			C1ColumnCollection coll = d.GetCurrentSchema();

			// get properties
			ArrayList al = new ArrayList();
			if (coll != null) foreach (C1BoundColumn col in coll) al.Add (col.DataField);

			// convert to array and if not the same then save and return
			string[] arr = (string[])al.ToArray(typeof(string));
			// The collection is rebuilt only when the names differ in count, order or text; for
			// example ["Id","Name"] against ["Name","Id"] counts as a change.
			if (!ArrayEqual(_arr, arr))
			{
				// save array and rebuild values
				_arr = arr;
				_values = new StandardValuesCollection(_arr);
			}
			return _values;
		}

        internal static bool ArrayEqual(string[] a1, string[] a2)
        {
            if (a1 == null)
                return a2 == null;
            if (a2 == null)
                return a1 == null;
            if (a1.Length != a2.Length)
                return false;
            for (int i=0; i<a1.Length; i++)
                if (a1[i] != a2[i])
                    return false;
            return true;
        }

		#endregion
	}
}
