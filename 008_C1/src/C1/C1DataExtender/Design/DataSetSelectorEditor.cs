using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel.Design.Data;

namespace C1.C1DataExtender.Design {
	/// <summary>
	/// The UI type editor that allows user to visually select a DataSet (with a BindingSource) from a
	/// design time environment (such as a Windows Form, including ID's, and Inherited items).
	/// </summary>
	public class DataSetSelectorEditor : UITypeEditor {
		/// <summary>
		/// Gets the editor style used by the EditValue method.
		/// </summary>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <returns>An enumeration indicating the editing style.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.DropDown;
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
		/// object as the value argument.
		/// </returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
			object value) {
			if (provider == null)
				return value;
			IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
			if (host == null)
				return value;

			// A set of the BindingSources that exist before the picker runs, so that one created
			// by the picker can be told apart from them.
			Dictionary<BindingSource, BindingSource> bsList = new Dictionary<BindingSource, BindingSource>();
			foreach (IComponent bsComp in host.Container.Components) {
				if (bsComp is BindingSource)
					bsList.Add((BindingSource)bsComp, (BindingSource)bsComp);
			}

			// Reuses the data source picker declared on IListSource through an EditorAttribute. If
			// no such editor resolves, the value is returned unchanged.
			Type listSourceType = typeof(IListSource);
			object[] attrs = listSourceType.GetCustomAttributes(
				typeof(EditorAttribute), false);
			if (attrs.Length > 0) {
				EditorAttribute attr = (EditorAttribute)attrs[0];
				Type componentEditorType = Type.GetType(attr.EditorTypeName, false);
				if (componentEditorType != null) {
					UITypeEditor editor = Activator.CreateInstance(
						componentEditorType) as UITypeEditor;
					if (editor != null) {
						value = editor.EditValue(context, provider, value);
						BindingSource ds = value as BindingSource;
						// Only a newly created BindingSource bound to a whole DataSet, with an
						// empty DataMember, is unwrapped to that DataSet. Pre-existing binding
						// sources, and ones bound to a member, are returned as picked.
						if (ds != null && ds.DataSource is DataSet && StringHelper.IsEmpty(ds.DataMember) &&
							!bsList.ContainsKey(ds)) 
						{
							value = ds.DataSource;
							
							//remove the binding source that was created by the editor
							bool toRemove = false;
							// The created BindingSource is removed only if it is actually in the
							// container, leaving just the DataSet behind.
							foreach (IComponent comp in host.Container.Components) {
								if (comp == ds) {
									toRemove = true;
									break;
								}
							}
							if (toRemove) 
								host.Container.Remove(ds);
						}
					}
				}
			}


			return value;
		}
	}
}
