using System;
using System.ComponentModel;

namespace C1.C1DataExtender.Design {
	/// <summary>
	/// The abstract base UI type editor that allows user to visually select a C1DataView.
	/// </summary>
	public abstract class C1DataViewReferenceEditorBase : BaseEnumEditor {
		/// <summary>
		/// The inherit class should override this method to return the a list of the C1DataViews
		/// to display for the designer to pick from.
		/// </summary>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <param name="provider">The service provider object.</param>
		protected abstract C1DataView[] GetViewList(ITypeDescriptorContext context,
			IServiceProvider provider);

		/// <summary>
		/// If overridden, returns all items of the listbox in ascending order.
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
			// Items keep the order that GetViewList returns; nothing is sorted here. GetViewList
			// must return an array, not null, since AddRange needs one. An empty array gives an
			// empty list.
			C1DataView[] views = GetViewList(context, provider);
			box.Items.AddRange(views);
		}
	}
}
