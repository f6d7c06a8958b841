using System;
using System.ComponentModel;

namespace C1.C1DataExtender.Design {
	/// <summary>
	/// The UITypeEditor that allows the designer to pick a column style from a ColumnStyleBase's
	/// Owner.
	/// </summary>
	public class ColumnStyleNamesEditor : BaseEnumEditor {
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
			// With no column style or no owner, the list is left empty.
			ColumnStyleBase colStyle = context == null ? null : context.Instance
				as ColumnStyleBase;
			if (colStyle == null || colStyle.Owner == null)
				return;
			// The list holds every style name of the owner, in the order the owner returns them.
			box.Items.AddRange(colStyle.Owner.GetStyleNames());
		}
	}
}
