using System;
using System.ComponentModel;

namespace C1.C1DataExtender.Design
{
	/// <summary>
	/// The UI type editor that allows user to visually select a C1DataView in
	/// a design time C1ViewSet using a C1ViewRelation object.
	/// </summary>
	public class C1ViewRelationDataViewReferenceEditor : C1DataViewReferenceEditorBase
	{
		/// <summary>
		/// Returns the C1DataViews from the current C1ViewRelation's ViewSet object.
		/// </summary>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <param name="provider">The service provider object.</param>
		protected override C1DataView[] GetViewList(ITypeDescriptorContext context,
			IServiceProvider provider)
		{
			// Without a C1ViewRelation that has a view set, this returns an empty array instead of
			// null, because the base passes the result straight to AddRange.
			C1ViewRelation rel = context == null ? null : context.Instance as C1ViewRelation;
			if (rel == null || rel.ViewSet == null)
				return new C1DataView[0];
			// A snapshot of the view set's views, sized to their count at this moment.
			C1DataView[] list = new C1DataView[rel.ViewSet.Views.Count];
			((System.Collections.ICollection)rel.ViewSet.Views).CopyTo(list, 0);
			return list;
		}
	}
}
